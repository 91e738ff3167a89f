using System;
using WebPacket;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The user's mailbox: the posts read from the server (fetched in pages after LastPostSeq), the
/// posts picked for taking, and the post whose lottery choice is in progress.
/// </summary>
public class NPostInven : MonoBehaviour
{
	public static NPostInven sm_Instance = null;

	[HideInInspector]
	protected Dictionary<ulong, NPostInstance> m_PostMap = new Dictionary<ulong, NPostInstance>();

	[HideInInspector]
	protected List<ulong> m_TryPostGuidList = new List<ulong>();

	// 선택 뽑기 진행 중인 우편
	[HideInInspector]
	public NPostInstance m_PostInstanace = null;

	[HideInInspector]
	public NPostInstance m_Send_TakeInstance = null;

	[HideInInspector]
	public int m_SelectIdx = -1;

	/// <summary>
	/// The newest post seq read so far; the next page starts after it.
	/// </summary>
	public ulong LastPostSeq { get; set; }

	/// <summary>
	/// Set when the list is out of date and must be fetched again.
	/// </summary>
	public bool PostDirty { get; set; }

	public bool NewPostFromServer { get; set; }

	/// <summary>
	/// The post group (POST_GROUP) the post box opens on.
	/// </summary>
	public int TryGroupToInt32 { get; set; }

	public Dictionary<ulong, NPostInstance> PostMap
	{
		get { return m_PostMap; }
	}

	public bool IsUnreadPost
	{
		get
		{
			if (NewPostFromServer)
				return true;

			foreach (NPostInstance post in m_PostMap.Values)
			{
				if (post != null && post.m_IsRead == false)
					return true;
			}
			return false;
		}
	}

	private void Awake()
	{
		sm_Instance = this;
		PostDirty = true;
	}

	private void OnDestroy()
	{
		sm_Instance = null;
	}

	public void Clear()
	{
		m_PostMap.Clear();
		m_TryPostGuidList.Clear();
		m_PostInstanace = null;
		m_Send_TakeInstance = null;
		m_SelectIdx = -1;
		LastPostSeq = 0;
		PostDirty = true;
		NewPostFromServer = false;
		TryGroupToInt32 = 0;
	}

	/// <summary>
	/// Asks the server for mail. With bClear the list is read again from the first post;
	/// otherwise only posts newer than LastPostSeq come.
	/// </summary>
	public void Request_GetPostList(bool bClear = true)
	{
		if (NSession.sm_Session == null)
			return;

		if (bClear)
		{
			m_PostMap.Clear();
			m_TryPostGuidList.Clear();
			LastPostSeq = 0;
		}

		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PostAllRequest());
	}

	public void OnRecvPostAllRequest_PostInven(WebPacket.GetPostList.Response recv)
	{
		if (recv == null)
			return;

		if (recv.postList != null)
		{
			foreach (NetPostInfo postInfo in recv.postList)
			{
				if (postInfo == null)
					continue;

				NPostInstance post = null;
				if (m_PostMap.TryGetValue(postInfo.postSeq, out post) == false)
				{
					post = new NPostInstance();
					m_PostMap.Add(postInfo.postSeq, post);
				}
				post.UpdateByPostInstNet(postInfo);

				if (LastPostSeq < postInfo.postSeq)
					LastPostSeq = postInfo.postSeq;
			}
		}

		PostDirty = false;
		NewPostFromServer = recv.haveNewPost;
	}

	public void SendPacket_TakePost(NPostInstance post)
	{
		if (post == null || NSession.sm_Session == null)
			return;

		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PostTake(new ulong[] { post.m_PostGuid }));
	}

	/// <summary>
	/// Drops the taken posts from the box and from the picked list.
	/// </summary>
	public void OnRecvTakePost_PostInven(List<ulong> takeGuids)
	{
		if (takeGuids == null)
			return;

		foreach (ulong guid in takeGuids)
		{
			OnRecvTakePost_PostInven(guid);
		}
	}

	public void OnRecvTakePost_PostInven(ulong takeGuid)
	{
		m_PostMap.Remove(takeGuid);
		m_TryPostGuidList.Remove(takeGuid);

		if (m_Send_TakeInstance != null && m_Send_TakeInstance.m_PostGuid == takeGuid)
			m_Send_TakeInstance = null;
	}

	public NPostInstance[] GetPostInstance(POST_GROUP postGroup)
	{
		List<NPostInstance> list = new List<NPostInstance>();
		foreach (NPostInstance post in m_PostMap.Values)
		{
			if (post != null && post.m_PostGroup == (byte)postGroup)
				list.Add(post);
		}
		return list.ToArray();
	}

	/// <summary>
	/// Removes the posts whose time is over.
	/// </summary>
	public void UpdateExpire()
	{
		DateTime now = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;

		List<ulong> expired = new List<ulong>();
		foreach (KeyValuePair<ulong, NPostInstance> pair in m_PostMap)
		{
			if (pair.Value != null && pair.Value.m_PostExpireTime < now)
				expired.Add(pair.Key);
		}

		foreach (ulong guid in expired)
		{
			m_PostMap.Remove(guid);
			m_TryPostGuidList.Remove(guid);
		}
	}

	/// <summary>
	/// After a post is read, the new-mail mark stays only while some post is still unread.
	/// </summary>
	public void UpdateNewPostFromServer()
	{
		NewPostFromServer = false;
		foreach (NPostInstance post in m_PostMap.Values)
		{
			if (post != null && post.m_IsRead == false)
			{
				NewPostFromServer = true;
				break;
			}
		}
	}

	public void AddTryPostGuidList(ulong guid)
	{
		if (m_TryPostGuidList.Contains(guid) == false)
			m_TryPostGuidList.Add(guid);
	}

	public void RemoveTryPostGuidList(ulong guid)
	{
		m_TryPostGuidList.Remove(guid);
	}
}
