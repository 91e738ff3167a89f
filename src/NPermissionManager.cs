/*
 * Startup scene logic: Awake registers the singleton. Start copies the screen size into
 * NApplication.PhoneScreen, calls FindOutDeviceName, saves a default "I2 Language" value when none
 * is stored, and then loads "sceneDontDestory" at the end of the frame. ChangeToDontDestory is
 * public, and NPermissionGui also calls it after a permission callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class NPermissionManager : MonoBehaviour {

    public static NPermissionManager sm_Instance = null;
    
    public GameObject	PermissionGui = null;

    //------------------------------------------------------------------------------
    void Awake()
    {
	sm_Instance = this;	//< variable for singleton.
    }
    
    //------------------------------------------------------------------------------
    void Start()
    {
	NApplication.PhoneScreen.x = Screen.width;
	NApplication.PhoneScreen.y = Screen.height;
	
	NConfigManager.FindOutDeviceName();
	
	// Only an empty or missing saved language is replaced, so a choice the user already made is
	// kept.
	if ( string.IsNullOrEmpty( PlayerPrefs.GetString( "I2 Language" ) ) )
	{
	    PlayerPrefs.SetString( "I2 Language", "臺灣語" );
	}
	
	ChangeToDontDestory();
    }
    
    //------------------------------------------------------------------------------
    void OnDestroy()
    {
	sm_Instance = null;
    }
    
    //------------------------------------------------------------------------------
    public void	ChangeToDontDestory()
    {
	StartCoroutine( LoadSceneDontDestory() );
    }
    
    //------------------------------------------------------------------------------
    public IEnumerator	LoadSceneDontDestory()
    {
	yield return new WaitForEndOfFrame();
	SceneManager.LoadScene( "sceneDontDestory" );
    }
}
