using System;
using System.Collections.Generic;

/// <summary>
/// One quest of the quest table: its page, the quests and card groups it needs, the stage it
/// plays, the talks that must come first and the rewards the player chooses from.
/// </summary>
[Serializable]
public class NQuestData
{
	/// <summary>
	/// A cut-scene talk that must be seen before the quest opens.
	/// </summary>
	[Serializable]
	public class NNeedQuestTalk
	{
		public int m_QuestIndex;
		public int m_CutSceneId;
		public int m_CutTalkId;
	}

	/// <summary>
	/// One reward the player may pick on clearing the quest.
	/// </summary>
	[Serializable]
	public class NSelectReward
	{
		public NItemData m_ItemData;
		public int m_Count;
	}

	public int m_QuestIndex;
	public int m_QuestPage;
	public int[] m_NeedQuestList;
	public int[] m_NeedCardGroupList;
	public string m_Subject;				// 제목 NS
	public string m_Desc;					// 설명 NS
	public string m_SpriteName;
	public int m_AtlasID;
	public NStageData m_StageData;

	public List<NNeedQuestTalk> m_NeedQuestTalk;
	public List<NSelectReward> m_SelectRewardList;
}
