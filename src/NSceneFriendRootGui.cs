/*
 * Drives the friend scene. A top row of toggles switches between frames, and a second row switches
 * between the sent and received request lists. Each list GUI in m_FriendListGuis sits at the index
 * of its FriendListType value. The selected tab indices are static, so Start restores them
 * whenever the scene is built again. They are cleared only when leaving for the lobby with no
 * session action pending.
 */
using UnityEngine;

/*
 * 
 * 친구 관련
 * 
 * */

public class NSceneFriendRootGui : NSceneRootGuiBase
{
	/// <summary>
	/// Set in Awake before the base Awake runs and cleared in OnDestroy, so callers find null once
	/// the scene is gone.
	/// </summary>
	public static NSceneFriendRootGui sm_Instance = null;

	public UIToggle[] m_TgMenuList = null;			// 친구목록, 추천친구, 친구검색
	public UIToggle[] m_TgReqList = null;			// 친구 요청 보냄, 친구 요청 받음

	public UIWidget[] m_FriendFrameList = null;
	public NFriendListBaseGui[] m_FriendListGuis = null;
	public GameObject m_FriendRecvNewmark = null;
	public GameObject m_FriendRecvTabNewmark = null;
	public UIInput m_InputSearch = null;

	/// <summary>
	/// Static so the chosen tabs outlive this object, together with m_SelectReqIndex and
	/// m_SelectUserSeq.
	/// </summary>
	protected static int m_SelectMenuIndex = 0;
	protected static int m_SelectReqIndex = 0;
	public static ulong m_SelectUserSeq = 0;

	protected override void Awake() 
	{		
		sm_Instance = this;
		
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();

		// Every frame starts hidden, so only the selected menu's frame is shown later.
		foreach(var fnFrame in m_FriendFrameList)
		{
			if(fnFrame != null) fnFrame.gameObject.SetActive(false); 
		}
		
		if(NFriendInven.sm_Instance != null) {
			// Marks the recommend list dirty each time the scene starts.
			NFriendInven.sm_Instance.SetDirty(FriendListType.Recommend,true);

			// The new-mark badges show when a relation-received time has been recorded, meaning it
			// differs from DateTime.MinValue.
			bool bIsRecvResponse = NFriendInven.sm_Instance.m_RelationRecv != System.DateTime.MinValue;
			if(m_FriendRecvNewmark) m_FriendRecvNewmark.SetActive(bIsRecvResponse);
			if(m_FriendRecvTabNewmark) m_FriendRecvTabNewmark.SetActive(bIsRecvResponse);	
		}

		// The range and null checks keep a saved static index from indexing past a toggle array of
		// a different length.
		if(((m_SelectMenuIndex >= 0) && (m_TgMenuList != null)) && (m_SelectMenuIndex < m_TgMenuList.Length) && (m_TgMenuList[m_SelectMenuIndex] != null)) {
			m_TgMenuList[m_SelectMenuIndex].value = true;
		}
		if(((m_SelectReqIndex >= 0) && (m_TgReqList != null)) && (m_SelectReqIndex < m_TgReqList.Length) && (m_TgReqList[m_SelectReqIndex] != null)) {
			m_TgReqList[m_SelectReqIndex].value = true;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;

		// Selections are kept on the way to any other stage or during a session action, so coming
		// back restores the same tabs.
		if(NSession.sm_Session != null && NSession.sm_Session.ToSceneStage == NSceneStage.SceneStage_Lobby && NSession.sm_Session.SessionAction == NSessionAction.SessionAction_None) {
			m_SelectMenuIndex = 0;
			m_SelectReqIndex = 0;
			m_SelectUserSeq = 0;
		}
	}

	void Update()
	{
		if(NFriendInven.sm_Instance != null) {
			NFriendInven.sm_Instance.UpdateDirtyNotify();
		}
	}

	public void OnClick_PrepStage()
	{
		if(NFriendManager.sm_Instance)
			NFriendManager.sm_Instance.ChangeToPreSceneStage();
	}

	public void OnClick_FriendSearch()
	{
		string strSearch = string.Empty;
		if(m_InputSearch != null) {
			strSearch = m_InputSearch.value;
		}

		// An empty query shows a notice and sends nothing. The search coroutine runs on the
		// session object, not on this one.
		if(string.IsNullOrEmpty(strSearch)) {
			NOkMessageBox.OpenMessageBox( NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_NickName_Err1"), null );
			return;
		}

		if(NSession.sm_Session != null) {
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendSearch(strSearch));
		}
	}

	public void UpdaeFriendList(FriendListType friendType)
	{
		// The FriendListType value is used as the index into m_FriendListGuis; values past its end
		// are skipped.
		int iFriendType = (int)friendType;
		if(iFriendType < m_FriendListGuis.Length && m_FriendListGuis[iFriendType] != null) {
			m_FriendListGuis[iFriendType].UpdateGui();
		}

		// Only the received-request list drives the new-mark badges.
		if(friendType == FriendListType.RequestRecv) {
			UpdateNewmark();
		}
	}

	public void UpdaeFriendInfo(FriendListType friendType, NFriendInstance friendInfo)
	{
		int iFriendType = (int)friendType;
		if(iFriendType < m_FriendListGuis.Length && m_FriendListGuis[iFriendType] != null) {
			m_FriendListGuis[iFriendType].UpdaeFriendInfo(friendInfo);
		}
	}

	public void ResetLastUpdateTime(FriendListType friendType)
	{
		int iFriendType = (int)friendType;
		if(iFriendType < m_FriendListGuis.Length && m_FriendListGuis[iFriendType] != null) {
			m_FriendListGuis[iFriendType].ResetLastUpdateTime();
		}
	}	

	public void UpdateAllSendHonor()
	{
		// Targets slot 0, the same slot the friend-list menu refreshes.
		int iFriendType = 0;
		if(iFriendType < m_FriendListGuis.Length && m_FriendListGuis[iFriendType] != null) {
			m_FriendListGuis[iFriendType].UpdateAllSendHonor();
		}
	}

	#region Friend

	public void OnToggle_FriendMenu(int menuNo)
	{
		if((m_FriendFrameList != null) && (m_TgMenuList != null)) {
			// menuNo counts from 1. The Clamp maps 1 and anything below it to 0, and for example
			// turns 2 into 1.
			int iIndex = Mathf.Clamp(menuNo - 1,0,menuNo);	// 0 ~
			if(iIndex < m_TgMenuList.Length && m_TgMenuList[iIndex] != null) {
				if(iIndex < m_FriendFrameList.Length && m_FriendFrameList[iIndex] != null) {
					// The handler runs for the toggle turning on and for the one turning off. Only
					// the one turning on is recorded, shown and refreshed; the other just hides
					// its frame.
					if(m_TgMenuList[iIndex].value) {
						m_SelectMenuIndex = iIndex;
						m_FriendFrameList[iIndex].gameObject.SetActive(true);
					
						if(iIndex == 0) {		// 1번: 친구 목록
							int iSubIndex = 0;
							if(iSubIndex < m_FriendListGuis.Length) {
								m_FriendListGuis[iSubIndex].Refresh_SendPacket();
							}
						}
						else {					// 2번: 추천 친구
							// Every menu other than the first refreshes list slot 3.
							int iSubIndex = 3;
							if(iSubIndex < m_FriendListGuis.Length) {
								m_FriendListGuis[iSubIndex].Refresh_SendPacket();
							}
						}
					}
					else {
						m_FriendFrameList[iIndex].gameObject.SetActive(false);
					}
				}
			}
		}
	}

	public void OnToggle_ReqMenu(int menuNo)
	{
		if(m_TgReqList != null) {
			int iIndex = Mathf.Clamp(menuNo - 1,0,menuNo);	// 0 ~
			if(iIndex < m_TgReqList.Length && m_TgReqList[iIndex] != null) {
				if(m_TgReqList[iIndex].value) {
					m_SelectReqIndex = iIndex;
					// The first request tab shows and refreshes slot 1 and hides slot 2. The
					// second tab does the reverse.
					if(iIndex == 0) {		// 신청 / 취소
						int iSubIndex = 1;
						if(iSubIndex < m_FriendListGuis.Length) {
							m_FriendListGuis[iSubIndex].gameObject.SetActive(true);
							m_FriendListGuis[iSubIndex].Refresh_SendPacket();
						}

						iSubIndex = 2;
						if(iSubIndex < m_FriendListGuis.Length) {
							m_FriendListGuis[iSubIndex].gameObject.SetActive(false);
						}
					}
					else {					// 수락 / 삭제
						int iSubIndex = 1;
						if(iSubIndex < m_FriendListGuis.Length) {
							m_FriendListGuis[iSubIndex].gameObject.SetActive(false);
						}
						
						iSubIndex = 2;
						if(iSubIndex < m_FriendListGuis.Length) {
							m_FriendListGuis[iSubIndex].gameObject.SetActive(true);
							m_FriendListGuis[iSubIndex].Refresh_SendPacket();
						}
					}
				}
			}
		}
	}

	#endregion

	public void UpdateNewmark()
	{
		if(NFriendInven.sm_Instance != null) {
			bool bIsRecvSomething = false;
			
			// Here the badges follow whether any received request is stored, whereas Start uses
			// the relation-received time.
			if(NFriendInven.sm_Instance.m_RequestRecvFriendDictionary != null && NFriendInven.sm_Instance.m_RequestRecvFriendDictionary.Count > 0) {
				bIsRecvSomething = true;
			}

			m_FriendRecvNewmark.SetActive(bIsRecvSomething);
			m_FriendRecvTabNewmark.SetActive(bIsRecvSomething);
		}
	}


	public void OnClick_OpenSelfIntroduction()
	{
		GameObject dlgObj = null;
		if(NManagerBase.sm_BaseInstance != null) {
			// Pushes the self-introduction dialog through the shared manager with the
			// Mortality_LoadStep caching mode; nothing opens when no manager instance exists.
			dlgObj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/friend/NPanelSelfIntroductionDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
	}
}
