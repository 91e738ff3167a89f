/*
 * Holds PvP data objects. There is a ranking-entry view over either a live ranking record or a
 * hall-of-fame record, an opponent's profile and troops for a match, and the player's own PvP
 * record. NPvpInfo keeps the win and loss counters and season times, and it derives tier and tier
 * group from league points whenever PvpPoint is set. The static GetTierNames and ConvertTierNum
 * turn a tier into emblem sprite names and a numeral for the UI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public	class	NPvpUserRankInfo
{
	/// <summary>
	/// May be null, and then every getter returns 0 or an empty string.
	/// </summary>
	NetPvpRankingInfo _PvPRankingInfo;
	
	public NPvpUserRankInfo(NetPvpRankingInfo info)
	{
		_PvPRankingInfo = info;
	}
	
	public	virtual	ulong		rank
	{
		get { return _PvPRankingInfo != null ? _PvPRankingInfo.rank : 0; }
	}
	
	public	virtual	ulong		user_seq
	{
		get { return _PvPRankingInfo != null ? _PvPRankingInfo.user_seq : 0; }
	}
	
	public	virtual	uint		user_exp
	{
		get { return _PvPRankingInfo != null ? _PvPRankingInfo.user_exp : 0; }
	}
	
	public	virtual	uint		lp_point
	{
		get { return _PvPRankingInfo != null ? _PvPRankingInfo.lp_point : 0; }
	}
	
	public	virtual	uint		master_card_index
	{
		get { return _PvPRankingInfo != null ? _PvPRankingInfo.master_card_index : 0; }
	}
	
	public	virtual	string		nick_name
	{
		get { return _PvPRankingInfo != null ? _PvPRankingInfo.nick_name : string.Empty; }
	}
	
	public	virtual	double		last_time
	{
		get { return _PvPRankingInfo != null ? _PvPRankingInfo.last_time : 0.0; }
	}
	
	public	virtual	string		guild_name
	{
		get { return _PvPRankingInfo != null ? _PvPRankingInfo.guild_name : string.Empty; }
	}
	
	/// <summary>
	/// The base type reports season 0; only the hall-of-fame subtype returns a real season number.
	/// </summary>
	public	virtual	uint		SeasonNumber
	{
		get { return 0; }
	}
}

public class NPvpHofRankInfo : NPvpUserRankInfo
{
	NetHallOfFameInfo _HallOfFameInfo;
	
	/// <summary>
	/// The base record is null, so last_time, which is not overridden, returns 0.0 for hall-of-fame
	/// entries.
	/// </summary>
	public NPvpHofRankInfo(NetHallOfFameInfo hof) : base(null)
	{
		_HallOfFameInfo = hof;
	}
		
	public	override	ulong		rank
	{
		get { return _HallOfFameInfo.rank; }
	}
		
	public	override	ulong		user_seq
	{
		get { return _HallOfFameInfo.user_seq; }
	}
	
	public	override	uint		user_exp
	{
		get { return _HallOfFameInfo.user_exp; }
	}
	
	public	override	uint		lp_point
	{
		get { return _HallOfFameInfo.lp_point; }
	}
	
	public	override	uint		master_card_index
	{
		get{ return _HallOfFameInfo.master_card_index; }
	}
	
	public	override	string		nick_name
	{
		get { return _HallOfFameInfo.nick_name; }
	}
	
	public	override	string		guild_name
	{
		get { return _HallOfFameInfo.guild_name; }
	}
	
	public	override	uint		SeasonNumber
	{
		get { return _HallOfFameInfo.season_number; }
	}
}

public class NPvpEnemyInfo
{
	public	ulong			m_Seq;
	public	string			m_NickName;
	public	int				m_UserExp;
	public	uint			m_UserSkill;		// 리더스킬
	public	uint			m_UserSpecialSkill;	// 특수 리더스킬 //	zodiac
	public	uint			m_PvpPoint;
	public	NFormationType		m_FormationType;
	public	byte			m_FormationLevel;
	public	List<NetGuildSkillSimpleInfo>	m_GuildSkillInfoList;
	
	public	NCardInstance	m_MasterCardInst;
	
	public	NTroopDic		m_TroopDic;
	
	public List<NetSkillMacroInfo>	m_PvpSkillMacroInfoList; // 자동전투 설정 스킬

	public	NPvpEnemyInfo()
	{
		m_TroopDic = new NTroopDic();
	}
	
	/// <summary>
	/// Resets identity, experience, points and skills, and empties m_TroopDic. The formation, guild
	/// skill, master card and skill macro fields keep their values.
	/// </summary>
	public	void	Clear()
	{
		m_Seq = 0;
		m_NickName = string.Empty;
		m_UserExp = 0;
		m_PvpPoint = 0;
		m_UserSkill = 0;
		m_UserSpecialSkill = 0;
		
		m_TroopDic.Clear();
	}
};

public class NPvpInfo
{
	public	ulong			m_SeasonID;

	public	long			m_PvpOverallRank;	// 전체 순위
	public	long			m_PvpTireRank;		// 티어 순위
	
	public	uint			m_WinCount;			// 승리회수
	public	uint			m_LoseCount;		// 패배회수
	public	uint			m_DrawCount;		// 무승부
	public	uint			m_SuccessiveWinCount;	// 연승 회수
	public	uint			m_SuccessiveLoseCount;	// 연패 회수
	public	uint			m_SeasonWinCount;
	public	uint			m_SeasonLoseCount;
	public	uint			m_SeasonRewardDataId;
	public	uint			m_SeasonRewardId;
	public	uint			m_SeasonRewardDataId2;
	public	uint			m_SeasonRewardId2;
	public	bool			m_SeasonJoin;
	public  System.DateTime m_SeasonStartTime;
	public  System.DateTime m_SeasonEndTime;
	public  System.DateTime m_CalculateEndTime;
	
	protected	uint			m_PvpPoint;
	
	public	NPvpInfo()
	{
	}
	
	/// <summary>
	/// Both bounds are inclusive. It reads the season times of NChallengeInven's shared m_PvpInfo,
	/// not this instance's own fields.
	/// </summary>
	public	bool	IsSeason
	{
		get 
		{
			System.DateTime curTime = ( NSession.sm_Session != null ) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
			System.DateTime startTime = NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonStartTime;
			System.DateTime endTime = NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonEndTime;
			return curTime <= endTime && curTime >= startTime;
		}
	}
	
	public	uint			PvpPoint
	{
		get { return m_PvpPoint; }
		set
		{
			// Tier and group are derived before the points are stored, so after a set through this
			// property the three values agree.
			PvpTier = NDataManager.FindPvpTierByLP( value );
			PvpTierGroup = NDataManager.FindPvpTierGroupByLP( value );
			m_PvpPoint = value;
		}
	}
	
	public	Tier			PvpTier
	{
		get;
		set;
	}
	
	public	TierGroup		PvpTierGroup
	{
		get;
		set;
	}
	
	public	uint			TotlaGameCount
	{
		// Draws count toward the total, so a win rate over this count includes drawn games.
		get { return m_WinCount + m_LoseCount + m_DrawCount; }
	}
	
	public	bool			IsNewbie
	{
		// A player counts as a newbie while fewer games than NewbieDuelMaxCount have been played.
		get { return (long)TotlaGameCount < NConstantsCS.Pvp.NewbieDuelMaxCount ? true : false; }
	}
	
	public	void	Clear()
	{
		m_PvpOverallRank = 0;
		m_PvpTireRank = 0;
		
		m_WinCount = 0;
		m_LoseCount = 0;
		m_DrawCount = 0;
		m_SuccessiveWinCount = 0;
		m_SuccessiveLoseCount = 0;
		m_SeasonWinCount = 0;
		m_SeasonLoseCount = 0;
		m_SeasonRewardId = 0;
		m_SeasonJoin = false;
		// Set through the field, bypassing the setter, which is why tier and group are reset
		// explicitly below.
		m_PvpPoint = 0;
		
		PvpTier = Tier.None;
		PvpTierGroup = TierGroup.None;
		
		m_SeasonStartTime = DateTime.MinValue;
		m_SeasonEndTime = DateTime.MinValue;
		m_CalculateEndTime = DateTime.MinValue;
	}
	
	public	static	void	GetTierNames( TierGroup group, Tier tier, out string group_sprite, out string tier_sprite )
	{
		group_sprite = string.Empty;
		tier_sprite = string.Empty;
		
		TierSprite tierSprite = TierSprite.None;
		
		// Each group shifts the tier value toward the range used for bronze, e.g. a silver tier
		// with value 8 becomes 8 - 6 + 1 = 3.
		switch( group ) {
		case TierGroup.Brons:
			group_sprite = "challenge_bronze";
			tierSprite = (TierSprite)tier;
			break;
		case TierGroup.Silver:
			group_sprite = "challenge_silver";
			tierSprite = (TierSprite)((int)tier - 6 + 1);
			break;
		case TierGroup.Gold:
			group_sprite = "challenge_gold";
			tierSprite = (TierSprite)((int)tier - 11 + 1);
			break;
		case TierGroup.Platinum:
			group_sprite = "challenge_platinum";
			tierSprite = (TierSprite)((int)tier - 16 + 1);
			break;
		case TierGroup.Diamond:
			group_sprite = "challenge_diamond";
			tierSprite = (TierSprite)((int)tier - 21 + 1);
			break;
		case TierGroup.Champion:
			group_sprite = "challenge_challenge";
			break;
		default:
			group_sprite = "challenge_unRank";
			break;
		}
		
		// Champion and unranked leave the sprite at None, and values of 6 or more are rejected, so
		// both give an empty tier sprite.
		tier_sprite = tierSprite != TierSprite.None && (int)tierSprite < 6 ? tierSprite.ToString() : string.Empty;
	}

	public static int ConvertTierNum(Tier tier)
	{
		// Returns the numeral within a group, from 1 to 5. Champion gives 1 and any other tier 0,
		// which NChallengeInfoGui uses to hide the numeral.
		switch (tier)
		{
			case Tier.Brons_5	:	return 5;
			case Tier.Silver_5	:	return 5;
			case Tier.Gold_5	:	return 5;
			case Tier.Platinum_5	:	return 5;
			case Tier.Diamond_5	:	return 5;
		
			case Tier.Brons_4	:	return 4;
			case Tier.Silver_4	:	return 4;
			case Tier.Gold_4	:	return 4;
			case Tier.Platinum_4:		return 4;
			case Tier.Diamond_4:	return 4;
			
			case Tier.Brons_3	:	return 3;
			case Tier.Silver_3	:	return 3;
			case Tier.Gold_3	:	return 3;
			case Tier.Platinum_3:		return 3;
			case Tier.Diamond_3:	return 3;
		
			case Tier.Brons_2	:	return 2;
			case Tier.Silver_2	:	return 2;
			case Tier.Gold_2	:	return 2;
			case Tier.Platinum_2:		return 2;
			case Tier.Diamond_2:	return 2;
		
			case Tier.Brons_1	:	return 1;
			case Tier.Silver_1	:	return 1;
			case Tier.Gold_1	:	return 1;
			case Tier.Platinum_1:		return 1;
			case Tier.Diamond_1:	return 1;
			
			case Tier.Champion	:	return 1;
		
			default				:	return 0;
		}
	}
}
