/*
 * Maps each difficulty of an epic dungeon to a stage index and resolves that stage through the
 * data manager.
 */
using System.Collections.Generic;

public class NEpicDungeonData
{
	public int m_Index;
	public List<NEpicDungeonDataInfo> m_DungeonDataList = new List<NEpicDungeonDataInfo>();

	public NStageData GetEpicStageData(NLevelOfDifficulty levelOfDifficulty)
	{
		if (NDataManager.sm_Instance == null)
			return null;

		// The first entry with the requested difficulty wins; no match, or no manager, gives null.
		foreach(NEpicDungeonDataInfo Info in m_DungeonDataList)
		{
			if(Info.m_LevelOfDifficulty == levelOfDifficulty)
			{
				return NDataManager.sm_Instance.FindStageData(Info.m_StageIndex);
			}
		}
		return null;
	}

	public class NEpicDungeonDataInfo
	{
		public NLevelOfDifficulty m_LevelOfDifficulty = NLevelOfDifficulty.Easy;
		public int m_StageIndex;

	}

}
