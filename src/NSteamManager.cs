using UnityEngine;

/// <summary>
/// Steam client wrapper for the Windows store build. The Steam client API is not part of this
/// build, so it never reports itself initialised and has no user to read.
/// </summary>
public class NSteamManager : MonoBehaviour
{
	private static NSteamManager sm_Instance = null;

	private bool m_Initialized = false;

	// Lazily found in the scene or created, and kept across scene loads.
	public static NSteamManager Instance
	{
		get
		{
			if (sm_Instance == null)
			{
				sm_Instance = GameObject.FindObjectOfType(typeof(NSteamManager)) as NSteamManager;
				if (sm_Instance == null)
				{
					sm_Instance = new GameObject("NSteamManager", typeof(NSteamManager)).GetComponent<NSteamManager>();
					DontDestroyOnLoad(sm_Instance.gameObject);
				}
			}
			return sm_Instance;
		}
	}

	public static bool Initialized
	{
		get { return Instance.m_Initialized; }
	}

	private void Awake()
	{
		if (sm_Instance == null)
			sm_Instance = this;

		// Only the Windows player ships with the Steam client; it is absent here.
		m_Initialized = false;
	}

	private void OnDestroy()
	{
		if (sm_Instance == this)
			sm_Instance = null;
	}

	/// <summary>
	/// Reads the signed-in Steam user; without an initialised client there is none to read.
	/// </summary>
	public void GetUserInfo()
	{
		if (!m_Initialized)
			Debug.LogWarning("NSteamManager::GetUserInfo - Steam is not initialized.");
	}
}
