/*
 * One server entry in a list: clicking writes its server to the session's selection and asks the
 * server select screen to refresh.
 */
using UnityEngine;

public class NGameServerInfo : MonoBehaviour {
	
	public NSession.ServerList m_SelectServer;
	public UILabel m_serverName;
	public UIToggle m_Toggle;
	
	void Start () {
	
	}

	void Update () {
	
	}	
	
	public void OnClick_SelectServer()
	{
		if(NSession.sm_Session != null)
		{
			NSession.sm_Session.selecteServer = m_SelectServer;
		}
		
		// Uses Unity's object-to-bool test, so a destroyed screen is skipped.
		if(NServerSelectGui.sm_ServerSelect)
		{
			NServerSelectGui.sm_ServerSelect.UpdateSelectServer();
		}
	}
}
