using UnityEngine;

public class NRoadTrialGateGui : MonoBehaviour
{
	public	GameObject		m_OpenObj;
	public	GameObject		m_CloseObj;
	public	GameObject		m_PortalObj;
	public	UILabel			m_TxGateName;
	private int				m_Gate;

	public	int				Gate				{	get { return m_Gate; }	}

	// Use this for initialization
	void Start () 
	{

	}

	// 몇번째 관문인지 번호를 넘긴다. 
	public void UpdateRoadTrialGateGui( int gateDepth )
	{
		// gateDepth is 0-based, while m_Gate and the label are 1-based.
		m_Gate					=	gateDepth + 1;
		// 관문 이름 출력
		if ( m_TxGateName != null ) {	m_TxGateName.text = string.Format( NUtil.Localize("Fomat_RoadTrial_Gate"), gateDepth+1 );	}
		if( NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialInfo != null )
		{
			// 해당 관문이 열려있는지, 클리어중인지, 최초로 도전할 관문인지 보여주자.
			// 클리어 한 것 , 오픈 되어 있는 건 그냥 제공하고 오픈 되어 있지 않은 것 닫아 주자.
			if ( NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex > gateDepth )
			{
				if ( m_OpenObj != null ) {	m_OpenObj.SetActive( true );	}
				if ( m_PortalObj != null ) {	m_PortalObj.SetActive( true );	}
				if ( m_CloseObj != null )	{	m_CloseObj.SetActive( false );	}
			}
			else if ( NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex == gateDepth )
			{
				if ( m_OpenObj != null ) {	m_OpenObj.SetActive( true );	}
				if ( m_PortalObj != null ) {	m_PortalObj.SetActive( false );	}
				if ( m_CloseObj != null )	{	m_CloseObj.SetActive( false );	}
			}
			else
			{
				// The portal is left untouched on locked gates, so its state comes from the prefab
				// or an earlier call.
				if ( m_OpenObj != null ) {	m_OpenObj.SetActive( false );	}
				if ( m_CloseObj != null )	{	m_CloseObj.SetActive( true );	}
			}
		}
	}

	public void OnClick_GateInfo()
	{
		// 해당 gate 번호를 넘겨주자.
		if ( NSceneRoadTrialRootGui.sm_Instance ) 
		{
			NSceneRoadTrialRootGui.sm_Instance.OpenGateInfo(m_Gate);
		}
	}
}
