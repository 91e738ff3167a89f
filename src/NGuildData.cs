/*
 * Defines three serializable guild table rows. A dungeon row has an attribute, four stage indices,
 * a sprite and a gold cost. A skill row has a type, a lab enhance level, a parent link, a step and
 * a buff index. A reward row links a point type and a rank band to a reward id.
 */
using System;
using ObscuredTypes = CodeStage.AntiCheat.ObscuredTypes;

///////////////////////////////////////////////////////////////
///////////////////////////// Class //////////////////////////////
//////////////////////////////////////////////////////////////////

///////////////////////////////////////////////////////////////
///////////////////////////// GuildDungeonData //////////////////////////////
//////////////////////////////////////////////////////////////////
[Serializable]
public class NGuildDungeonData
{
	public int m_GuildDungeonIndex;
	public NAttribute m_Attribute;

	/// <summary>
	/// Four fixed stage slots, kept as separate fields rather than a list.
	/// </summary>
	public int m_StageIndex0;
	public int m_StageIndex1;
	public int m_StageIndex2;
	public int m_StageIndex3;

	public string m_SpriteName;
	public int m_AtlasIndex;

	public int m_NeedGold;
}

///////////////////////////////////////////////////////////////
///////////////////////////// GuildSkillData //////////////////////////////
//////////////////////////////////////////////////////////////////
[Serializable]
public class NGuildSkillData
{
	public int								m_GuildSkillIndex;
	public NGuildSkillType					m_GuildSkillType;
	public int								m_LabEnhance;

	public int								m_ParentId;
	public int								m_ParentEnhance;

	public int								m_Step;

	/// <summary>
	/// GetBuffData resolves this index through the NDataManager singleton on every call, so the
	/// manager must already exist, and the result is not cached here.
	/// </summary>
	public ObscuredTypes.ObscuredInt		m_Buff;

	public NBuffData GetBuffData()
	{
		return NDataManager.sm_Instance.FindBuffData(m_Buff);
	}
}

///////////////////////////////////////////////////////////////
///////////////////////////// GuildRewardData //////////////////////////////
//////////////////////////////////////////////////////////////////
[Serializable]
public class NGuildRewardData
{
	public int			m_Id;
	public byte			m_PointType;
	public int			m_RankMin;
	public int			m_RankMax;
	public int			m_RewardId;
};
