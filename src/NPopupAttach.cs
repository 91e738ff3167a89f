using UnityEngine;

/// <summary>
/// Marks the popup the popup manager has opened: while it lives the manager holds back the next
/// queued popup, and once it is destroyed the queue goes on.
/// </summary>
public class NPopupAttach : MonoBehaviour
{
	public static NPopupAttach	sm_Instance = null;

	void Awake()
	{
		sm_Instance = this;
	}

	void OnDestroy()
	{
		if (sm_Instance == this)
			sm_Instance = null;
	}
}
