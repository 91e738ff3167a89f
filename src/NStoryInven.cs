using System;
using WebPacket;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Story progress the server sent for chapters; each answer is kept as dirty until the story
/// screen takes it in.
/// </summary>
public class NStoryInven : MonoBehaviour
{
	public static NStoryInven sm_Instance = null;

	[HideInInspector]
	public List<NetStoryInfo> m_DirtyStoryInfoList = new List<NetStoryInfo>();

	private void Awake()
	{
		sm_Instance = this;
	}

	private void OnDestroy()
	{
		sm_Instance = null;
	}

	public void Clear()
	{
		m_DirtyStoryInfoList.Clear();
	}

	public void AddStoryInfoDirty(NetStoryInfo storyInfo)
	{
		if (storyInfo == null)
			return;

		m_DirtyStoryInfoList.Add(storyInfo);
	}
}
