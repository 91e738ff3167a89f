/*
 * Registers itself as the shared instance while alive; SendSyncPacket does nothing and
 * RecvSyncPacket returns null.
 */
using UnityEngine;

public class NNetSyncManager : MonoBehaviour
{
    #region Singleton & Monobehaviour

    public static NNetSyncManager sm_Instance = null;

    // Use this for initialization
    void Awake()
    {
		// The last instance to wake becomes the shared one; OnDestroy clears it.
		sm_Instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    void OnDestroy()
    {
		sm_Instance = null;
    }

	#endregion Singleton & Monobehaviour

    #region Public methods
	public void SendSyncPacket(NSyncPacket syncPacket)
    {

    }

    public NSyncPacket RecvSyncPacket()
    {
        return null;
    }
    #endregion Public methods
}
