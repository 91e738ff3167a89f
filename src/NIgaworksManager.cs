/*
 * Keeps one component alive across scene loads through a static instance and starts Firebase
 * analytics in Awake. It logs conversion and deeplink callbacks and records pause state without
 * acting on it.
 */
using UnityEngine;

public class NIgaworksManager : MonoBehaviour {
	
	public static NIgaworksManager sm_Instance;
	
	void Awake()
	{		
		sm_Instance = this;
		DontDestroyOnLoad(gameObject);
		
		FirebaseAnalytics.Init();
	}

	void OnDisable()
	{
	}

	void Start()
	{
	}
	
	void OnDestroy()
	{
		sm_Instance = null;
	}
	
	bool m_bPauseStatus = false;
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
		}
		else if(m_bPauseStatus)
		{
		}
		
		m_bPauseStatus = pauseStatus;
	}

	public void HandleDidSaveConversionKey(string conversionInfo)
	{
		// The text is split on commas and the first two parts are logged; text with no comma
		// throws at infos[1].
		string[] infos = conversionInfo.Split(',');
		Debug.Log("Igaworks : HandleDidSaveConversionKey " + infos[0] + ", " + infos[1]);
	}

	public void HandleDidReceiveDeeplink(string deepLink)
	{
		Debug.Log("Igaworks : HandleDidReceiveDeeplink " + deepLink);
	}

	private void mOnReceiveDeferredLink(string deeplink)
	{
		Debug.Log(string.Format("mOnReceiveDeferredLink deeplink: {0}", deeplink));
	}
}
