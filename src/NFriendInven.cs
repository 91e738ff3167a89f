/*
 * Keeps the client-side cache of four friend lists (game friends, received requests, sent
 * requests, recommendations). Each SendPacket_ method starts a coroutine on the session, and each
 * RecvPacket_ method takes a server response, empties its list, merges the entries through
 * AddFriendInst and asks the open friend GUI to redraw that list. sm_Instance is set in Awake and
 * cleared in OnDestroy, so other code can only reach the cache while this component exists. A
 * dirty flag per list, raised again by UpdateDirtyNotify after 60 seconds, lets the list GUI
 * choose between asking the server and redrawing from the cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NFriendInven : MonoBehaviour
{
	public static NFriendInven sm_Instance = null;

	[HideInInspector]
	public DateTime m_FriendLast;

	[HideInInspector]
	public DateTime m_RelationRecv;

	[HideInInspector]
	public DateTime m_RelationReq;

	[HideInInspector]
	public List<NFriendInstance> m_GameFriendDictionary;

	[HideInInspector]
	public List<NFriendInstance> m_RequestRecvFriendDictionary;

	[HideInInspector]
	public List<NFriendInstance> m_RequestSendFriendDictionary;

	[HideInInspector]
	public List<NFriendInstance> m_RecommendFriendDictionary;

	public string m_TryReceiverGuid { get; set; }

	/// <summary>
	/// True when m_RelationRecv holds any value other than DateTime.MinValue, or when the newest
	/// friend registration time seen here is later than the one stored in NConfigManager.
	/// </summary>
	public bool IsNew
	{
		get
		{
			return !(m_RelationRecv == DateTime.MinValue) || NConfigManager.LastFriendRegTime < m_FriendLast;
		}
	}

	/// <summary>
	/// The lists are created here, so Clear, AddFriendInst and the count methods assume Awake has
	/// already run.
	/// </summary>
	private void Awake()
	{
		sm_Instance = this;
		m_GameFriendDictionary = new List<NFriendInstance>();
		m_RequestRecvFriendDictionary = new List<NFriendInstance>();
		m_RequestSendFriendDictionary = new List<NFriendInstance>();
		m_RecommendFriendDictionary = new List<NFriendInstance>();
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
		sm_Instance = null;
	}

	/// <summary>
	/// Empties every list in place without replacing it, so GUI code that holds a reference to a
	/// list sees it empty.
	/// </summary>
	public void Clear()
	{
		m_TryReceiverGuid = string.Empty;
		m_GameFriendDictionary.Clear();
		m_RequestRecvFriendDictionary.Clear();
		m_RequestSendFriendDictionary.Clear();
		m_RecommendFriendDictionary.Clear();
	}

	/// <summary>
	/// Merges by identity: an entry whose friend_id equals the incoming user_seq is updated in
	/// place, and only an unmatched one is appended. Sending the same friend twice therefore leaves
	/// one entry. A null packet is logged and ignored.
	/// </summary>
	public void AddFriendInst(NetFriendInfo instNet, ref List<NFriendInstance> friendList)
	{
		if (instNet == null)
		{
			UnityEngine.Debug.Log("AddFriendInst::friendInst is null.");
			return;
		}
		NFriendInstance nFriendInstance = friendList.Find((NFriendInstance f) => string.Compare(f.friend_id, instNet.user_seq) == 0);
		if (nFriendInstance != null)
		{
			nFriendInstance.UpdateInstNet(instNet);
			return;
		}
		NFriendInstance nFriendInstance2 = new NFriendInstance();
		nFriendInstance2.UpdateInstNet(instNet);
		friendList.Add(nFriendInstance2);
	}

	/// <summary>
	/// Routes to the list for the given type; a type outside the four cases adds nothing.
	/// </summary>
	public void AddFriendInst(NetFriendInfo instNet, FriendListType friendType)
	{
		switch (friendType)
		{
		case FriendListType.GameFriend:
			AddFriendInst(instNet, ref m_GameFriendDictionary);
			break;
		case FriendListType.RequestRecv:
			AddFriendInst(instNet, ref m_RequestRecvFriendDictionary);
			break;
		case FriendListType.RequestSend:
			AddFriendInst(instNet, ref m_RequestSendFriendDictionary);
			break;
		case FriendListType.Recommend:
			AddFriendInst(instNet, ref m_RecommendFriendDictionary);
			break;
		}
	}
	public void SendPacket_FriendList()
	{
		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendList());
	}

	/// <summary>
	/// While merging, keeps the latest reg_date found. For example, entries registered at 10:00 and
	/// 11:30 give 11:30. An empty or all-null response leaves MinValue, which is then replaced by
	/// the server time when a session exists. The result goes to both m_FriendLast and
	/// NConfigManager.LastFriendRegTime, so the second clause of IsNew is false right after this
	/// call.
	/// </summary>
	public void RecvPacket_FriendList(WebPacket.FriendList.Response resultObject)
	{
		m_GameFriendDictionary.Clear();
		DateTime dateTime = DateTime.MinValue;
		foreach (NetFriendInfo item in resultObject.friend_list)
		{
			if (item != null)
			{
				if (dateTime < item.reg_date)
				{
					dateTime = item.reg_date;
				}
				AddFriendInst(item, ref m_GameFriendDictionary);
			}
		}
		if (dateTime <= DateTime.MinValue && NSession.sm_Session != null)
		{
			dateTime = NSession.sm_Session.GetServerTimeNow();
		}
		m_FriendLast = dateTime;
		NConfigManager.LastFriendRegTime = dateTime;
		if (NSceneFriendRootGui.sm_Instance != null)
		{
			NSceneFriendRootGui.sm_Instance.UpdaeFriendList(FriendListType.GameFriend);
		}
		if (NPostSendSelect.sm_Instance != null)
		{
			NPostSendSelect.sm_Instance.UpdateGuiFrame();
		}
	}

	public void SendPacket_FriendRequestRecvList()
	{
		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendRequestRecvList());
		}
	}

	public void RecvPacket_FriendRequestRecvList(WebPacket.FriendRequestRecvList.Response resultObject)
	{
		m_RequestRecvFriendDictionary.Clear();
		foreach (NetFriendInfo item in resultObject.friend_list)
		{
			if (item != null)
			{
				AddFriendInst(item, ref m_RequestRecvFriendDictionary);
			}
		}
		if (NSceneFriendRootGui.sm_Instance != null)
		{
			NSceneFriendRootGui.sm_Instance.UpdaeFriendList(FriendListType.RequestRecv);
		}
	}

	public void SendPacket_FriendRequestSendList()
	{
		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendRequestSendList());
		}
	}

	public void RecvPacket_FriendRequestSendList(WebPacket.FriendRequestSendList.Response resultObject)
	{
		m_RequestSendFriendDictionary.Clear();
		foreach (NetFriendInfo item in resultObject.friend_list)
		{
			if (item != null)
			{
				AddFriendInst(item, ref m_RequestSendFriendDictionary);
			}
		}
		if (NSceneFriendRootGui.sm_Instance != null)
		{
			NSceneFriendRootGui.sm_Instance.UpdaeFriendList(FriendListType.RequestSend);
		}
	}

	public void SendPacket_FriendRecommendList()
	{
		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendRecommendList());
	}

	public void RecvPacket_FriendRecommendList(WebPacket.FriendRecommendList.Response resultObject)
	{
		m_RecommendFriendDictionary.Clear();
		foreach (NetFriendInfo item in resultObject.friend_list)
		{
			if (item != null)
			{
				AddFriendInst(item, ref m_RecommendFriendDictionary);
			}
		}
		if (NSceneFriendRootGui.sm_Instance != null)
		{
			NSceneFriendRootGui.sm_Instance.UpdaeFriendList(FriendListType.Recommend);
		}
	}

	/// <summary>
	/// Reuses the recommendation list to show a single search hit. The list is emptied first, so a
	/// missing result or an empty user_seq leaves it empty and returns without telling either GUI
	/// to redraw.
	/// </summary>
	public void RecvPacket_FriendSearch(WebPacket.FriendSearch.Response resultObject)
	{
		m_RecommendFriendDictionary.Clear();
		if (resultObject.friendInfo == null || resultObject.friendInfo.user_seq == string.Empty)
		{
			return;
		}
		AddFriendInst(resultObject.friendInfo, ref m_RecommendFriendDictionary);

		if (NSceneFriendRootGui.sm_Instance != null)
		{
			NSceneFriendRootGui.sm_Instance.UpdaeFriendList(FriendListType.Recommend);
		}

		if (NPostSendSelect.sm_Instance != null)
		{
			NPostSendSelect.sm_Instance.UpdateGuiFrame();
		}
	}

	/// <summary>
	/// Matches on friend_name, not friend_id, and returns the first hit. Recommend and any other
	/// type return null because no list is chosen for them.
	/// </summary>
	public NFriendInstance FindFriend(FriendListType friendType, string frinedNickName)
	{
		List<NFriendInstance> list = null;
		switch (friendType)
		{
		case FriendListType.GameFriend:
			list = m_GameFriendDictionary;
			break;
		case FriendListType.RequestRecv:
			list = m_RequestRecvFriendDictionary;
			break;
		case FriendListType.RequestSend:
			list = m_RequestSendFriendDictionary;
			break;
		}
		if (list == null)
		{
			return null;
		}
		foreach (NFriendInstance item in list)
		{
			if (item != null && string.Equals(frinedNickName, item.friend_name))
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Recommend is not counted and returns 0.
	/// </summary>
	public int GetFriendCount(FriendListType friendType)
	{
		switch (friendType)
		{
		case FriendListType.GameFriend:
			return m_GameFriendDictionary.Count;
		case FriendListType.RequestRecv:
			return m_RequestRecvFriendDictionary.Count;
		case FriendListType.RequestSend:
			return m_RequestSendFriendDictionary.Count;
		default:
			return 0;
		}
	}

	/// <summary>
	/// One flag per list, indexed by the FriendListType value cast to int. Every flag starts true,
	/// so the first refresh of each list goes to the server.
	/// </summary>
	[HideInInspector]
	protected bool[] m_Dirty = new bool[4] { true, true, true, true };

	/// <summary>
	/// These entries start at DateTime's default value, so the first UpdateDirtyNotify finds more
	/// than 60 seconds elapsed and marks every list dirty.
	/// </summary>
	protected DateTime[] LastDirtyTime = new DateTime[4];

	/// <summary>
	/// A type whose index is past the array reads as not dirty.
	/// </summary>
	public bool GetDirty(FriendListType friendType)
	{
		if ((int)friendType < m_Dirty.Length)
		{
			return m_Dirty[(int)friendType];
		}
		return false;
	}

	/// <summary>
	/// bDirty defaults to false, so SetDirty(type) alone clears the flag; this is how
	/// Refresh_SendPacket marks a list as requested.
	/// </summary>
	public void SetDirty(FriendListType friendType, bool bDirty = false)
	{
		if ((int)friendType < m_Dirty.Length)
		{
			m_Dirty[(int)friendType] = bDirty;
		}
	}

	/// <summary>
	/// Uses server time when a session exists and local time otherwise. For example, a list stamped
	/// 70 seconds ago is marked dirty and restamped, while one stamped 30 seconds ago that is not
	/// dirty keeps its stamp. A list that stays dirty is restamped on every call.
	/// </summary>
	public void UpdateDirtyNotify()
	{
		DateTime dateTime = ((!(NSession.sm_Session != null)) ? DateTime.Now : NSession.sm_Session.GetServerTimeNow());
		for (int i = 0; i < LastDirtyTime.Length; i++)
		{
			if ((dateTime - LastDirtyTime[i]).TotalSeconds > 60.0)
			{
				m_Dirty[i] = true;
			}
			if (m_Dirty[i])
			{
				LastDirtyTime[i] = dateTime;
			}
		}
	}
}
