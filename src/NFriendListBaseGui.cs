/*
 * Draws one friend list type from the NFriendInven cache into a scroll-view grid, one
 * NFriendInfoBaseGui row per entry. Refresh_SendPacket is throttled by IsSendReady: it asks the
 * server again when the cache flag is dirty, and otherwise redraws through NSceneFriendRootGui.
 * UpdateGui sorts the shared list in place, fills the rows, writes the count label and then calls
 * UpdateCOC. UpdateCOC scrolls to a user chosen elsewhere through the static
 * NSceneFriendRootGui.m_SelectUserSeq. It also holds the send-honor-to-all flow, which confirms
 * through message boxes that call back by method name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NFriendListBaseGui : NAddScrollViewItem
{
	private enum SortType
	{
		SortTime,
		SortName
	}

	public FriendListType m_FriendType;

	private SortType m_SortType;

	public UILabel m_FriendCount;

	/// <summary>
	/// Static, so the high/low choice is shared by every list instance and survives their
	/// destruction.
	/// </summary>
	[HideInInspector]
	public static bool m_IsLow = false;

	public UIToggle m_ToggleHighLow;

	/// <summary>
	/// Seq of the row UpdateCOC scrolls to; 0 means none. It is taken from NSceneFriendRootGui once
	/// and kept until OnDisable resets it.
	/// </summary>
	protected ulong m_last_coc_seq;

	/// <summary>
	/// Ready once m_WaitRefreshTime seconds have passed since LastUpdateTime. With the default of 5
	/// and a refresh at time t, it is ready from t+5s. LastUpdateTime starts at MinValue, so the
	/// first call is always ready.
	/// </summary>
	public bool IsSendReady
	{
		get
		{
			System.DateTime dateTime = ((!(NSession.sm_Session != null)) ? System.DateTime.Now : NSession.sm_Session.GetServerTimeNow());
			System.DateTime dateTime2 = LastUpdateTime.AddSeconds(m_WaitRefreshTime);
			if (dateTime2 <= dateTime)
			{
				return true;
			}
			return false;
		}
	}

	public float m_WaitRefreshTime = 5f;

	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Searches only rows already present under the grid, comparing friend_id. A null or empty id
	/// returns null without searching.
	/// </summary>
	public NFriendInfoBaseGui FindFriendInfo(string friend_id)
	{
		if (!string.IsNullOrEmpty(friend_id))
		{
			for (int i = 0; i < mGrid.transform.childCount; i++)
			{
				GameObject gameObject = mGrid.transform.GetChild(i).gameObject;
				if (!(gameObject == null))
				{
					NFriendInfoBaseGui component = gameObject.GetComponent<NFriendInfoBaseGui>();
					if (component != null && component.m_FriendInstanace != null && string.Equals(component.m_FriendInstanace.friend_id, friend_id))
					{
						return component;
					}
				}
			}
		}
		return null;
	}

	private System.DateTime LastUpdateTime = System.DateTime.MinValue;

	/// <summary>
	/// Makes the next Refresh_SendPacket pass the throttle immediately.
	/// </summary>
	public void ResetLastUpdateTime()
	{
		LastUpdateTime = System.DateTime.MinValue;
	}

	protected void OnDisable()
	{
		m_last_coc_seq = 0uL;
	}

	/// <summary>
	/// Updates every matching row rather than stopping at the first one.
	/// </summary>
	public void UpdaeFriendInfo(NFriendInstance updatefriendInfo)
	{
		if (updatefriendInfo == null)
		{
			return;
		}
		for (int i = 0; i < mGrid.transform.childCount; i++)
		{
			GameObject gameObject = mGrid.transform.GetChild(i).gameObject;
			if (!(gameObject == null))
			{
				NFriendInfoBaseGui component = gameObject.GetComponent<NFriendInfoBaseGui>();
				if (component != null && component.m_FriendInstanace != null && string.Equals(component.m_FriendInstanace.friend_id, updatefriendInfo.friend_id))
				{
					component.SetFriendInst(updatefriendInfo);
				}
			}
		}
	}

	/// <summary>
	/// Does nothing while this object is inactive. It also stops after UnActiveChild when there is
	/// no scroll view, which leaves the count label and scroll position as they were.
	/// </summary>
	public void UpdateGui()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		UnActiveChild();
		if (mScrollView == null)
		{
			return;
		}
		int num = 0;
		List<NFriendInstance> list = null;
		switch (m_FriendType)
		{
		case FriendListType.GameFriend:
			list = NFriendInven.sm_Instance.m_GameFriendDictionary;
			break;
		case FriendListType.RequestRecv:
			list = NFriendInven.sm_Instance.m_RequestRecvFriendDictionary;
			break;
		case FriendListType.RequestSend:
			list = NFriendInven.sm_Instance.m_RequestSendFriendDictionary;
			break;
		case FriendListType.Recommend:
			list = NFriendInven.sm_Instance.m_RecommendFriendDictionary;
			break;
		default:
			list = NFriendInven.sm_Instance.m_GameFriendDictionary;
			break;
		}
		if (list != null && list.Count > 0)
		{
			// Sorts the NFriendInven list itself, so the new order is also what other readers of
			// that list see. SortTime is ascending by last access time when m_IsLow is false and
			// descending when it is true. SortName is always ascending. A pair with a null entry
			// compares as equal.
			list.Sort(delegate(NFriendInstance a, NFriendInstance b)
			{
				if (a != null && b != null)
				{
					switch (m_SortType)
					{
					case SortType.SortTime:
						if (a.friend_last_access_time > b.friend_last_access_time)
						{
							return (!NFriendListBaseGui.m_IsLow) ? 1 : (-1);
						}
						if (a.friend_last_access_time < b.friend_last_access_time)
						{
							return (!NFriendListBaseGui.m_IsLow) ? (-1) : 1;
						}
						return 0;
					case SortType.SortName:
						if (a.friend_name.CompareTo(b.friend_name) < 0)
						{
							return -1;
						}
						if (a.friend_name.CompareTo(b.friend_name) > 0)
						{
							return 1;
						}
						return 0;
					}
				}
				return 0;
			});
			foreach (NFriendInstance item in list)
			{
				if (item == null)
				{
					continue;
				}
				GameObject gameObject = AddItemSelf();
				if (!(gameObject != null))
				{
					continue;
				}
				gameObject.SetActive(true);
				NFriendInfoBaseGui component = gameObject.GetComponent<NFriendInfoBaseGui>();
				// num counts only rows that carry an NFriendInfoBaseGui, so it can be lower than
				// list.Count when null entries or missing components are skipped.
				if ((bool)component)
				{
					bool bNew = false;
					if (m_FriendType == FriendListType.GameFriend && NFriendManager.sm_Instance != null)
					{
						// A game friend is flagged new if it was registered after the time
						// NFriendManager read from NConfigManager in its Awake.
						bNew = item.friend_reg_time > NFriendManager.sm_Instance.m_LastFriendTime;
					}
					component.m_FriendType = m_FriendType;
					component.SetFriendInst(item, bNew);
					// Anchors the row's left and right edges to the scroll view and applies them
					// once. SetAnchor(null) then detaches the row from further anchor updates.
					UIRect component2 = component.GetComponent<UIRect>();
					component2.leftAnchor.target = mScrollView.transform;
					component2.rightAnchor.target = mScrollView.transform;
					component2.ResetAnchors();
					component2.UpdateAnchors();
					component2.SetAnchor(null);
					num++;
				}
			}
			ResetPosition();
		}
		if ((bool)m_FriendCount)
		{
			switch (m_FriendType)
			{
			case FriendListType.GameFriend:
				// Shown as rows drawn over the list's limit. Recommend and other types clear the
				// label.
				m_FriendCount.text = string.Format(NUtil.Localize("Fomat_Friend_Count"), num, NConstantsCS.Friend.FriendMaxCount);
				break;
			case FriendListType.RequestRecv:
				m_FriendCount.text = string.Format(NUtil.Localize("Fomat_Friend_Count"), num, NConstantsCS.Friend.RequestMaxCount);
				break;
			case FriendListType.RequestSend:
				m_FriendCount.text = string.Format(NUtil.Localize("Fomat_Friend_Count"), num, NConstantsCS.Friend.RequestMaxCount);
				break;
			default:
				m_FriendCount.text = string.Empty;
				break;
			}
		}
		UpdateCOC();
	}

	/// <summary>
	/// Scrolls the panel so the selected row lands at the panel origin, on the axes that can
	/// scroll. For example, a row at y = -300 in panel space with the panel at y = 0 gives a new y
	/// of 300. The delta is 300, so clipOffset.y drops by 300 and the visible area follows the
	/// content. RestrictWithinBounds then clamps the result.
	/// </summary>
	protected void UpdateCOC()
	{
		if (NSceneFriendRootGui.sm_Instance == null)
		{
			return;
		}
		if (m_FriendType == FriendListType.Recommend || mGrid == null || mScrollView == null || mScrollView.panel == null)
		{
			return;
		}
		// Taking the static selection and zeroing it at once lets only one list consume it.
		if (m_last_coc_seq == 0L)
		{
			if (NSceneFriendRootGui.m_SelectUserSeq <= 0)
			{
				return;
			}
			m_last_coc_seq = NSceneFriendRootGui.m_SelectUserSeq;
			NSceneFriendRootGui.m_SelectUserSeq = 0uL;
		}
		GameObject gameObject = null;
		for (int i = 0; i < mGrid.transform.childCount; i++)
		{
			GameObject gameObject2 = mGrid.transform.GetChild(i).gameObject;
			NFriendInfoBaseGui nFriendInfoBaseGui = null;
			if (gameObject2 != null && gameObject2.activeSelf)
			{
				nFriendInfoBaseGui = gameObject2.GetComponent<NFriendInfoBaseGui>();
			}
			if (!(nFriendInfoBaseGui == null) && nFriendInfoBaseGui.m_FriendInstanace != null && nFriendInfoBaseGui.m_FriendInstanace.Seq == m_last_coc_seq)
			{
				gameObject = gameObject2;
				break;
			}
		}
		if (gameObject == null)
		{
			return;
		}
		Vector3 vector = -mScrollView.panel.cachedTransform.InverseTransformPoint(gameObject.transform.position);
		if (!mScrollView.canMoveHorizontally)
		{
			vector.x = mScrollView.panel.cachedTransform.localPosition.x;
		}
		if (!mScrollView.canMoveVertically)
		{
			vector.y = mScrollView.panel.cachedTransform.localPosition.y;
		}
		Vector3 localPosition = mScrollView.panel.cachedTransform.localPosition;
		mScrollView.panel.cachedTransform.localPosition = vector;
		Vector3 vector2 = vector - localPosition;
		Vector2 clipOffset = mScrollView.panel.clipOffset;
		clipOffset.x -= vector2.x;
		clipOffset.y -= vector2.y;
		mScrollView.panel.clipOffset = clipOffset;
		mScrollView.RestrictWithinBounds(true, mScrollView.canMoveHorizontally, mScrollView.canMoveVertically);
	}

	/// <summary>
	/// The timestamp is written whether a request was sent or only a redraw happened, so both paths
	/// restart the throttle.
	/// </summary>
	public void Refresh_SendPacket()
	{
		if (!IsSendReady)
		{
			return;
		}
		switch (m_FriendType)
		{
		case FriendListType.GameFriend:
			if (NFriendInven.sm_Instance.GetDirty(FriendListType.GameFriend))
			{
				NFriendInven.sm_Instance.SetDirty(FriendListType.GameFriend);
				NFriendInven.sm_Instance.SendPacket_FriendList();
			}
			else if (NSceneFriendRootGui.sm_Instance != null)
			{
				NSceneFriendRootGui.sm_Instance.UpdaeFriendList(FriendListType.GameFriend);
			}
			break;
		case FriendListType.RequestRecv:
			if (NFriendInven.sm_Instance.GetDirty(FriendListType.RequestRecv))
			{
				NFriendInven.sm_Instance.SetDirty(FriendListType.RequestRecv);
				NFriendInven.sm_Instance.SendPacket_FriendRequestRecvList();
			}
			else if (NSceneFriendRootGui.sm_Instance != null)
			{
				NSceneFriendRootGui.sm_Instance.UpdaeFriendList(FriendListType.RequestRecv);
			}
			break;
		case FriendListType.RequestSend:
			if (NFriendInven.sm_Instance.GetDirty(FriendListType.RequestSend))
			{
				NFriendInven.sm_Instance.SetDirty(FriendListType.RequestSend);
				NFriendInven.sm_Instance.SendPacket_FriendRequestSendList();
			}
			else if (NSceneFriendRootGui.sm_Instance != null)
			{
				NSceneFriendRootGui.sm_Instance.UpdaeFriendList(FriendListType.RequestSend);
			}
			break;
		case FriendListType.Recommend:
			if (NFriendInven.sm_Instance.GetDirty(FriendListType.Recommend))
			{
				NFriendInven.sm_Instance.SetDirty(FriendListType.Recommend);
				NFriendInven.sm_Instance.SendPacket_FriendRecommendList();
			}
			else if (NSceneFriendRootGui.sm_Instance != null)
			{
				NSceneFriendRootGui.sm_Instance.UpdaeFriendList(FriendListType.Recommend);
			}
			break;
		}
		LastUpdateTime = ((!(NSession.sm_Session != null)) ? System.DateTime.Now : NSession.sm_Session.GetServerTimeNow());
	}

	/// <summary>
	/// Reads the toggle only for time sorting; name sorting ignores m_IsLow.
	/// </summary>
	public void OnClick_SortLastAccessTime()
	{
		m_SortType = SortType.SortTime;
		if ((bool)m_ToggleHighLow)
		{
			m_IsLow = m_ToggleHighLow.value;
		}
		UpdateGui();
	}

	public void OnClick_SortName()
	{
		m_SortType = SortType.SortName;
		UpdateGui();
	}

	/// <summary>
	/// Checks for an eligible friend again, because a confirmation dialog may have passed since the
	/// first check.
	/// </summary>
	public void SendPacket_AllSendHonor()
	{
		if (!IsPossibleSendHonorFriend())
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Friend_NoFriendToHonor"), null, string.Empty);
		}
		else if (NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendAllSendHonor());
		}
	}

	public bool IsPossibleSendHonorFriend()
	{
		List<NFriendInstance> gameFriendDictionary = NFriendInven.sm_Instance.m_GameFriendDictionary;
		if (gameFriendDictionary != null)
		{
			foreach (NFriendInstance item in gameFriendDictionary)
			{
				if (item != null && item.IsSendHonorReady())
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// When honor is already at HONOR_CNT_MAX, a yes/no box asks before sending.
	/// SendPacket_AllSendHonor is passed as a method-name string, so renaming that method must be
	/// matched here.
	/// </summary>
	public void UpdateAllSendHonor()
	{
		if (NUserInstance.sm_Instance.Honor >= NConstantsCS.WealthDefine.HONOR_CNT_MAX)
		{
			NYNMessageBoxV2.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Friend_SendHonorMax"), this, "SendPacket_AllSendHonor", null, string.Empty);
		}
		else
		{
			SendPacket_AllSendHonor();
		}
	}

	/// <summary>
	/// Works only on the game friend list; other list types ignore the click.
	/// </summary>
	public void OnClick_AllSendHonor()
	{
		if (m_FriendType == FriendListType.GameFriend)
		{
			if (IsPossibleSendHonorFriend())
			{
				NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Friend_SendHonorToAll"), this, "UpdateAllSendHonor", null, string.Empty);
			}
			else
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Friend_NoFriendToHonor"), null, string.Empty);
			}
		}
	}
}
