using System;
using WebPacket;
using System.Collections.Generic;

/// <summary>
/// One quest of the user: the server's quest info, whether it is done and the talk choices made
/// in its cut-scenes.
/// </summary>
public class NQuestInstance
{
	/// <summary>
	/// A choice made in a quest talk: which cut-scene, which step of it and which answer.
	/// </summary>
	public class QuestSelectElement
	{
		public int m_CutSceneId;
		public int m_TalkStep;
		public int m_TalkSlot;
	}

	public NetQuestInfo BaseInfo { get; set; }

	public int QuestPage { get; set; }

	public bool QuestDone { get; set; }

	public List<QuestSelectElement> m_QuestSelectList = new List<QuestSelectElement>();

	public int QuestIndex
	{
		get { return BaseInfo != null ? BaseInfo.quest_index : 0; }
	}

	public NQuestInstance(NetQuestInfo baseInfo)
	{
		BaseInfo = baseInfo;
	}

	/// <summary>
	/// A new answer to the same talk step replaces the earlier one.
	/// </summary>
	public void AddQuestSelectElement(int cutSceneId, int talkStep, int talkSlot)
	{
		m_QuestSelectList.RemoveAll(s => s.m_CutSceneId == cutSceneId && s.m_TalkStep == talkStep);

		QuestSelectElement element = new QuestSelectElement();
		element.m_CutSceneId = cutSceneId;
		element.m_TalkStep = talkStep;
		element.m_TalkSlot = talkSlot;
		m_QuestSelectList.Add(element);
	}
}
