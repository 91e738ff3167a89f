/*
 * Keeps one component alive across scene loads through a static instance and logs when its init
 * callback runs; its pause handler does nothing.
 */
using UnityEngine;

public class NFacebookManager : MonoBehaviour {

	public static NFacebookManager sm_Instance;

	void Awake()
	{
		sm_Instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	void Start ()
	{

	}

	void OnDestroy()
	{
		sm_Instance = null;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus){
		}
	}
	
	#region RESULT CALLBACK
	private void OnFaceBookInit()
	{
		Debug.Log("OnFaceBookInit");
	}
	#endregion
}
