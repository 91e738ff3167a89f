using System;
using UnityEngine;

///////////////////////////////////////////////////////////////
///////////////////////////// Class //////////////////////////////
//////////////////////////////////////////////////////////////////

/////////////////////////////
// GuildWarRewardData - 길드 결전 클랜전 보상 데이터(서버 프로토콜 전용 : UserGuildWar)
///////////////////////////
public class NGuildWarRewardData
{
	public int			m_Index;				// index
	public int			m_MailType;				// 보상메일 타입
	public int			m_RewardType;			// 보상 타입
	/// <summary>
	/// Unsigned, so a negative value cannot be held; rank and point ranges each bound one row.
	/// </summary>
	public uint			m_RankMin;				// rank point minimum value
	public uint			m_RankMax;				// rank point maximum value
	public uint			m_PointMin;				// get point minimum value
	public uint			m_PointMax;				// get point maximum value

	public NRewardData  m_RewardData;			// 보상 데이터
}

/////////////////////////////
// NGuildWarRankPointData - (클라에서 표시되는 전용 : GuildWarRankPoint)
///////////////////////////
[System.Serializable]
public class NGuildWarRankPointData
{
	public int			m_Index;						// index
	public TierGroup	m_TierGroup;					// 티어 그룹
	public Tier			m_Tier;							// 티어
	/// <summary>
	/// Minimum rank point to reach this tier.
	/// </summary>
	public int			m_MMRP_CutLine;					// rank point cut line

	/// <summary>
	/// Unknown or misspelled text becomes TierGroup.None after logging, so callers must treat None
	/// as "not parsed".
	/// </summary>
	public TierGroup StrToTierGroup(string str) 
	{
		// The trimmed value is thrown away; the raw string, spaces included, is parsed
		// case-sensitively.
		NUtil.StrTrim(str, ' ');

		var Type = TierGroup.None;
		try
		{
			Type = (TierGroup)System.Enum.Parse(typeof(TierGroup), str);
		} catch (Exception e) {
			Debug.LogErrorFormat("StrToTierGroup Error, Can not find {0}", str);
			return TierGroup.None;
		}

		return Type;
	}

	/// <summary>
	/// Same fallback rule as StrToTierGroup: any parse failure yields Tier.None.
	/// </summary>
	public Tier StrToTier(string str) 
	{
		NUtil.StrTrim(str, ' ');

		var Type = Tier.None;
		try
		{
			Type = (Tier)System.Enum.Parse(typeof(Tier), str);
		} catch (Exception e) {
			Debug.LogErrorFormat("StrToTier Error, Can not find {0}", str);
			return Tier.None;
		}

		return Type;
	}
}
