using System;
using System.Collections.Generic;

/// <summary>
/// One adventure world of the world table: its name, whether it is locked to players, and its
/// chapters (added when the stage table is built).
/// </summary>
[Serializable]
public class NWorldData
{
	public int m_WorldIndex;
	public string m_WorldName;
	public bool m_LockWorkd;
	public List<NChapterData> m_ChapterList = new List<NChapterData>();

	/// <summary>
	/// The chapter of this world with that chapter number.
	/// </summary>
	public NChapterData FindContainChapter(int chapter)
	{
		return m_ChapterList.Find(s => s != null && s.m_Chapter == chapter);
	}

	public string GetWorldName()
	{
		return NUtil.Localize(m_WorldName);
	}
}
