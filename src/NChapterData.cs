using System;
using System.Collections.Generic;

/// <summary>
/// One adventure chapter of the chapter table: its world, number, name and star rewards. The
/// stages of each difficulty are added when the stage table is built.
/// </summary>
[Serializable]
public class NChapterData
{
	public int m_ChapterIndex;
	public NAdvStageDepth m_World;
	public int m_Chapter;
	public string m_ChapterName;

	// 별 보상
	public List<NClearStarReward> m_StarReward01 = new List<NClearStarReward>();
	public List<NClearStarReward> m_StarReward02 = new List<NClearStarReward>();
	public List<NClearStarReward> m_StarReward03 = new List<NClearStarReward>();

	// 난이도별 스테이지 목록, NLevelOfDifficulty 순서
	public List<NStageData>[] m_StageList = new List<NStageData>[(int)NLevelOfDifficulty.Max];

	/// <summary>
	/// The stages of that difficulty (an NLevelOfDifficulty value) in load order; null when the
	/// chapter has none.
	/// </summary>
	public List<NStageData> GetStagetList(int levelOfDifficulty)
	{
		if (levelOfDifficulty < 0 || levelOfDifficulty >= m_StageList.Length)
			return null;

		return m_StageList[levelOfDifficulty];
	}
}
