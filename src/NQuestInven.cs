using System;
using WebPacket;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The user's quests, read one quest page at a time.
/// </summary>
public class NQuestInven : MonoBehaviour
{
	public static NQuestInven sm_Instance = null;

	// 퀘스트 페이지별 퀘스트
	protected Dictionary<int, List<NQuestInstance>> m_QuestPageMap = new Dictionary<int, List<NQuestInstance>>();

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
		m_QuestPageMap.Clear();
	}

	/// <summary>
	/// The server's quests of one page replace the ones held for it.
	/// </summary>
	public void SetQuestPage(int questPage, List<NetQuestInfo> questInfoList)
	{
		List<NQuestInstance> list = new List<NQuestInstance>();
		if (questInfoList != null)
		{
			foreach (NetQuestInfo questInfo in questInfoList)
			{
				if (questInfo == null)
					continue;

				NQuestInstance questInst = new NQuestInstance(questInfo);
				questInst.QuestPage = questPage;
				list.Add(questInst);
			}
		}
		m_QuestPageMap[questPage] = list;
	}

	public NQuestInstance FindQuestInst(int questPage, int questIndex)
	{
		List<NQuestInstance> list = null;
		if (m_QuestPageMap.TryGetValue(questPage, out list) == false)
			return null;

		return list.Find(s => s.QuestIndex == questIndex);
	}

	public NQuestInstance FindQuestInst(int questIndex)
	{
		foreach (List<NQuestInstance> list in m_QuestPageMap.Values)
		{
			NQuestInstance questInst = list.Find(s => s.QuestIndex == questIndex);
			if (questInst != null)
				return questInst;
		}
		return null;
	}
}
