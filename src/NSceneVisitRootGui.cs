using System;
using UnityEngine;

/// <summary>
/// Root of a visited player's lobby: friend request and honor buttons for the visited player, and
/// the start of a friendly match against them.
/// </summary>
public class NSceneVisitRootGui : NSceneRootGuiBase
{
	public static NSceneVisitRootGui	sm_Instance = null;

	public UILabel		m_TxNickName;
	public GameObject	m_BtnAddFriend;
	public UIButton		m_BtnSendHonor;
	public UILabel		m_TxHonorRemainTime;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		if (NVisitInven.sm_Instance != null && NVisitInven.sm_Instance.m_FriendInfo != null)
		{
			if (m_TxNickName != null)
				m_TxNickName.text = NVisitInven.sm_Instance.m_FriendInfo.nick_name;

			UpdateHonorTime(NVisitInven.sm_Instance.m_FriendInfo.last_send_honor_date);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	/// <summary>
	/// The friend request button shows only while a request can still be sent.
	/// </summary>
	public void UpdateFriendState(NFriendState friendState)
	{
		if (m_BtnAddFriend != null)
			m_BtnAddFriend.SetActive(friendState == NFriendState.Search);
	}

	/// <summary>
	/// Honor can be sent once a day: the button stays off until a day after sendTime, and the
	/// remaining hours or minutes are shown meanwhile.
	/// </summary>
	public void UpdateHonorTime(DateTime sendTime)
	{
		DateTime serverTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
		TimeSpan remain = (sendTime + new TimeSpan(1, 0, 0, 0)) - serverTime;

		bool isSendReady = remain.TotalSeconds <= 0;
		string remainTime = string.Empty;
		if (isSendReady == false)
		{
			if (remain.Hours > 0)
				remainTime = string.Format(NUtil.Localize("Time_Value_Hour"), remain.Hours);
			else if (remain.Minutes > 0)
				remainTime = string.Format(NUtil.Localize("Time_Value_Minute"), remain.Minutes);
		}

		if (m_BtnSendHonor != null)
			m_BtnSendHonor.isEnabled = isSendReady;
		if (m_TxHonorRemainTime != null)
		{
			m_TxHonorRemainTime.gameObject.SetActive(!isSendReady);
			m_TxHonorRemainTime.text = remainTime;
		}
	}

	public void OnClick_AddFriend()
	{
		if (NSession.sm_Session == null || NVisitInven.sm_Instance == null || NVisitInven.sm_Instance.m_FriendInfo == null)
			return;

		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendInviteSend(NVisitInven.sm_Instance.m_FriendInfo.user_seq, NVisitInven.sm_Instance.m_FriendInfo.nick_name));
	}

	public void OnClick_SendHonor()
	{
		if (NSession.sm_Session == null || NVisitInven.sm_Instance == null || NVisitInven.sm_Instance.m_FriendInfo == null)
			return;

		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendSendHonor(NVisitInven.sm_Instance.m_FriendInfo.user_seq));
	}

	/// <summary>
	/// The stage instance checks the pvp deck and sends the friendly match.
	/// </summary>
	public void StartPvpGameWidhFriend()
	{
		if (NStageInstance.sm_Instance != null)
			NStageInstance.sm_Instance.SendStartPvpGameWithFriend();
	}
}
