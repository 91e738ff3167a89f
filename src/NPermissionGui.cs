/*
 * Permission prompt: OnClick_PermissionOK asks for external storage read and write access, and
 * Awake subscribes a handler to the static permission callback event. The handler logs every
 * result, saves each permission's status in PlayerPrefs, opens app settings if any result cannot
 * be asked again, destroys this object and asks NPermissionManager to load the next scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPermissionGui : MonoBehaviour
{
    void Awake () {

        // Listen for response
        NPermissionInterface.OnAndroidPermissionCallback += delegate(List<NPermissionRequestResult> requestResult) {

            System.Text.StringBuilder blder = new System.Text.StringBuilder();
            blder.Append("Results for premission request:");
            bool neverAskAgain = false;
            foreach (NPermissionRequestResult result in requestResult)
            {
                blder.Append("\nPermission: " + result.Permission);
                blder.Append(string.Format( ", Result: {0} ({1})", result.Status.ToString(), result.RawStatus));
                blder.Append(", CanNotAskAgain: " + result.NeverAskAgain);

                if (result.NeverAskAgain)
                {
                    neverAskAgain = true;
                }

		// The value saved is GetAndroidPermissionStatus's answer, not result.Status, keyed by the
		// full permission string.
		PlayerPrefs.SetString( result.Permission, NPermissionInterface.GetAndroidPermissionStatus(result.Permission).ToString() );
            }
            Debug.Log(blder.ToString());

            if (neverAskAgain && NPermissionInterface.Instance != null)
            {
                NPermissionInterface.Instance.GotoAppSettings();
            }
	    
	    // Destroy takes effect at the end of the frame, so the scene change below still runs.
	    Destroy( gameObject );
	    
	    if( NPermissionManager.sm_Instance != null )
		NPermissionManager.sm_Instance.ChangeToDontDestory();
        };
    }

    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
    }
    
    //------------------------------------------------------------------------------
    public void	OnClick_PermissionOK()
    {
	Debug.Log( "OnClick_PermissionOK" );
	
	string[] perms = { NPermissionInterface.Permissions.READ_EXTERNAL_STORAGE,
		NPermissionInterface.Permissions.WRITE_EXTERNAL_STORAGE
	    };
        NPermissionInterface.RequestAndroidPermissions(perms);
    }
} //< NPermissionGui
