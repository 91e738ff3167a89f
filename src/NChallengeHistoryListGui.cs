/*
 * Lists the player's PvP match history in a scrolling grid. Enabling the object sets a flag, so
 * the next Update asks NChallengeInven for the history once. The list overload of
 * UpdateGuiByPvpHistoryList fills the grid, reusing inactive rows before cloning m_Child.
 */
using UnityEngine;
using System.Collections.Generic;

public class NChallengeHistoryListGui : MonoBehaviour
{
	public	static	NChallengeHistoryListGui	sm_Instance = null;
	
	public	UIScrollView						m_Scroll;
	public	UIGrid								m_Grid;
	public	GameObject							m_Child;
	
	public	GameObject							m_NoneRankObj;
	
	bool 										m_Update = false;
		
	public	NChallengeHistoryListGui()
	{
		
	}
		
	protected void Awake()
	{
		sm_Instance = this;
	}
	
	private void Start()
	{
	}
	
	protected void OnDestroy()
	{
		sm_Instance = null;
	}
	
	protected void OnEnable()
	{
		// Deferred to Update so the request goes out once per enable rather than during
		// activation.
		m_Update = true;
	}
	
	protected void Update()
	{
		if( !m_Update ) {
			return;
		}
		
		m_Update = false;
		
		UpdateGuiByPvpHistoryList();
	}
	
	public void UpdateGuiByPvpHistoryList()
	{
		bool rv = false;
		if( NChallengeInven.sm_Instance != null ) {
			rv = NChallengeInven.sm_Instance.Request_PvpHistoryInfo();
		}
		
		if( rv )
			return;
	}
	
	public void UpdateGuiByPvpHistoryList(System.Collections.Generic.List<NetPvpHistoryInfo> list)
	{
		if( m_Child == null || m_Grid == null ) {
			return;
		}
		
		// 자식 비활성화	
		NGuiBase.UnActiveChild(m_Grid);
		
		// 전적 기록이 없는 경우
		if( m_NoneRankObj != null ) {
			// A null or empty list shows the no-record object instead of rows.
			bool bActive = list != null && list.Count > 0;
			m_NoneRankObj.SetActive( !bActive );
		}
		
		// 현 노드 수만큼 갱신
		if( list != null ) {
			for( int i = 0; i < list.Count; ++i ) {
				NetPvpHistoryInfo pInfo = list[i];
				if( pInfo == null )
					continue;
				
				// Rows hidden by UnActiveChild are reused first, and a new clone of m_Child is
				// added only when none is free.
				GameObject childObj = NGuiBase.GetUnActiveChild<NChallengeRankObjGui>(m_Grid.transform);
				if( childObj == null ) {
					childObj = NGuiBase.AddChild( m_Grid.gameObject, m_Child, false );
				}
				
				if( childObj == null )
					continue;
				
				childObj.SetActive(true);
				// Uses the list index, so skipped null entries leave gaps in the numbering.
				childObj.name = string.Format("History{0}", i);
				
				NChallengeHistoryObjGui pHistoryObjGui = childObj.GetComponent<NChallengeHistoryObjGui>();
				if( pHistoryObjGui != null ) {
					pHistoryObjGui.PvpHistoryInfo = pInfo;
				}
				
				if( m_Scroll != null ) {
					UIRect pRect = childObj.GetComponent<UIRect>();
					// Anchoring both edges to the scroll view, updating, then clearing the anchor
					// sizes the row to the scroll width once instead of tracking it afterwards.
					pRect.leftAnchor.target = m_Scroll.transform;
					pRect.rightAnchor.target = m_Scroll.transform;
					pRect.ResetAnchors();
					pRect.UpdateAnchors();	
					pRect.SetAnchor( (Transform)null );
				}
			}
			
			m_Grid.Reposition();
			if( m_Scroll != null ) {
				m_Scroll.ResetPosition();
			}
		}
	}
}
