using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene manager of the quest mode. The quest page is read from the server on entry; each quest
/// of the page is then done, open (its needed quests done and needed talks seen) or locked.
/// </summary>
public class NQuestManager : NManagerBase
{
	public enum NQuestState
	{
		Lock = 0,
		Open,
		Done,
	}

	public static NQuestManager sm_Instance = null;

	public int m_StartQuestPage = 1;

	[HideInInspector]
	public int m_QuestPage = 0;
	[HideInInspector]
	public List<NQuestData> m_QuestDataList = new List<NQuestData>();
	// State per quest index of the page.
	[HideInInspector]
	public Dictionary<int, NQuestState> m_QuestStateMap = new Dictionary<int, NQuestState>();

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		if (NSession.sm_Session)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Quest;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		base.Start();

		if (NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_QuestPage(m_StartQuestPage));
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	// Takes the page's quests from the quest table.
	public void InitQuest(int questPage)
	{
		m_QuestPage = questPage;
		m_QuestStateMap.Clear();

		m_QuestDataList = (NDataManager.sm_Instance != null) ? NDataManager.sm_Instance.GetQuestDataList(questPage) : new List<NQuestData>();
	}

	/// <summary>
	/// Works out the state of every quest of the page from the quests the server returned.
	/// </summary>
	public void UpdateQuestState()
	{
		m_QuestStateMap.Clear();

		foreach (NQuestData questData in m_QuestDataList)
		{
			if (questData == null)
				continue;

			NQuestState state = NQuestState.Lock;
			if (IsQuestDone(questData.m_QuestIndex))
				state = NQuestState.Done;
			else if (IsQuestOpen(questData))
				state = NQuestState.Open;

			m_QuestStateMap[questData.m_QuestIndex] = state;
		}
	}

	protected bool IsQuestDone(int questIndex)
	{
		if (NQuestInven.sm_Instance == null)
			return false;

		NQuestInstance questInst = NQuestInven.sm_Instance.FindQuestInst(questIndex);
		return questInst != null && questInst.QuestDone;
	}

	protected bool IsQuestOpen(NQuestData questData)
	{
		if (questData.m_NeedQuestList != null)
		{
			foreach (int needQuest in questData.m_NeedQuestList)
			{
				if (needQuest > 0 && !IsQuestDone(needQuest))
					return false;
			}
		}

		if (questData.m_NeedQuestTalk != null && NQuestInven.sm_Instance != null)
		{
			foreach (NQuestData.NNeedQuestTalk needTalk in questData.m_NeedQuestTalk)
			{
				if (needTalk == null)
					continue;

				NQuestInstance talkQuest = NQuestInven.sm_Instance.FindQuestInst(needTalk.m_QuestIndex);
				if (talkQuest == null || !talkQuest.m_QuestSelectList.Exists(s => s.m_CutSceneId == needTalk.m_CutSceneId))
					return false;
			}
		}

		return true;
	}
}
