/*
 * Serves lookups into the game's static data tables and computes levels, prices and display text
 * from them. Each instance lookup first checks that table's loaded flag and calls its Load method
 * on first use. It then reads the table by dictionary key or by a linear scan for a matching
 * field, and returns null, an empty string, zero or false when nothing matches. The static helpers
 * turn accumulated points into levels by walking per-level thresholds, and derive gold, ruby and
 * point costs from grades and NConstantsCS factors. One helper hashes the XML assets named in a
 * check file with MD5.
 */
using System;
using System.Collections.Generic;
using System.Xml;	// System.Xml.dll
using System.Security.Cryptography;

using UnityEngine;

public partial class NDataManager : MonoBehaviour
{
	/// <summary>
	/// Scans every combine entry for the first one whose result item has the given item index,
	/// skipping entries without item data. When several entries match, the first in dictionary
	/// enumeration order is returned.
	/// </summary>
	public NItemCombineData GetItemCombineDataByCombinedItemData(int itemDataIndex)
	{
		if(m_ItemCombineDataLoad == false)
			LoadItemCombineData();
		foreach(KeyValuePair<int, NItemCombineData> o in m_ItemCombineDataMap)
		{
			NItemCombineData data = o.Value as NItemCombineData;
			if(data.m_ItemData != null && data.m_ItemData.m_ItemIndex == itemDataIndex)
				return data;
		}
		return null;
	}
	/// <summary>
	/// Same scan as the lookup by combined item, but matches the result item's material key; null
	/// when no entry matches.
	/// </summary>
	public NItemCombineData GetItemCombineDataByMaterial(int mtrl)
	{
		if(m_ItemCombineDataLoad == false)
			LoadItemCombineData();
		foreach(KeyValuePair<int, NItemCombineData> o in m_ItemCombineDataMap)
		{
			NItemCombineData data = o.Value as NItemCombineData;
			if(data.m_ItemData != null && data.m_ItemData.m_MaterialKey == mtrl)
				return data;
		}
		return null;
	}
	/// <summary>
	/// Keyed lookup: the loaded flag triggers a one-time load, then TryGetValue returns the stored
	/// entry, or null for an unknown key. The other TryGetValue-based Find methods here follow the
	/// same pattern.
	/// </summary>
	public NItemRecommandData FindItemRecommandData(int keyValue)
	{
		if( m_ItemRecommandDataLoad == false )
			LoadItemRecommandData();

		NItemRecommandData o;
		if( m_ItemRecommandDataMap.TryGetValue( keyValue, out o ) == true )
		{
			return o;
		}

		return null;
	}
	public NTutoData FindTutoData(int keyValue)
	{
		if( m_TutoDataLoad == false )
			LoadTutoData();

		NTutoData o;
		if( m_TutoDataMap.TryGetValue( keyValue, out o ) == true )
		{
			return o;
		}

		return null;
	}
	public NCostumeData FindCostumeData(int keyValue)
	{
		if( m_CostumeDataLoad == false )
			LoadCostumeData();

		NCostumeData o;
		if( m_CostumeDataMap.TryGetValue( keyValue, out o ) == true )
		{
			return o;
		}

		return null;
	}
	public NSuccessorData FindSuccessorData(int keyValue)
	{
		if( m_SuccessorDataLoad == false )
			LoadSuccessorData();

		NSuccessorData o;
		if( m_SuccessorDataMap.TryGetValue( keyValue, out o ) == true )
		{
			return o;
		}

		return null;
	}
	public NAbilityData FindAbilityData(int keyValue)
	{
		if( m_AbilityDataLoad == false )
			LoadAbilityData();

		NAbilityData o;
		if( m_AbilityDataMap.TryGetValue( keyValue, out o ) == true )
		{
			return o;
		}

		return null;
	}
	public NDiceEventData FindDiceEventData(int keyValue)
	{
		if(m_DiceEventDataLoad == false)
			LoadDiceEventData();

		NDiceEventData o;
		if( m_DiceEventDataMap.TryGetValue( keyValue, out o ) == true )
		{
			return o;
		}

		return null;
	}
	/// <summary>
	/// Unlike the other keyed lookups, this one also runs the stage table load if it has not
	/// happened yet, before reading the chapter map.
	/// </summary>
	public NChapterData FindChapterData(int keyValue)
	{
		if( m_ChapterDataLoad == false )
			LoadChapterData();
		if( m_StageDataLoad == false )
			LoadStageData();

		NChapterData o;
		if( m_ChapterDataMap.TryGetValue( keyValue, out o ) == true )
		{
			return o;
		}

		return null;
	}
	/// <summary>
	/// Matches on both world and chapter number by scanning every chapter entry instead of using
	/// the key. Unlike the keyed overload, it does not trigger the stage load.
	/// </summary>
	public NChapterData FindChapterData(NAdvStageDepth world, int keyValue)
	{
		if( m_ChapterDataLoad == false )
			LoadChapterData();

		foreach(KeyValuePair<int, NChapterData> data in m_ChapterDataMap)
		{
			if(data.Value.m_World == world && data.Value.m_Chapter == keyValue)
				return data.Value;
		}
		return null;
	}
	public NWorldData FindWorldDataMap(int keyValue)
	{
		if( m_WorldDataLoad == false )
			LoadWorldData();

		NWorldData o;
		if( m_WorldDataMap.TryGetValue( keyValue, out o ) == true )
		{
			return o;
		}

		return null;
	}
	public int GetAchieveDataMapCnt()
	{
		if(m_AchieveDataLoad == false)
			LoadAchievementData();
		return m_AchieveDataMap.Count;
	}
	/// <summary>
	/// Returns the entry at a zero-based position in dictionary enumeration order. For example,
	/// order 2 walks past two entries and returns the third. An order below zero, or at or above
	/// GetAchieveDataMapCnt, yields null.
	/// </summary>
	public NAchieveData FindAchieveDataMapByOrder(int order)
	{
		if(m_AchieveDataLoad == false)
			LoadAchievementData();
		int count = 0;
		foreach(KeyValuePair<int, NAchieveData> o in m_AchieveDataMap)
		{
			if(count == order)
			{
				// A null value at the requested position ends the scan with null instead of moving
				// on to the next entry.
				NAchieveData data = o.Value as NAchieveData;
				if(data != null)
					return data;
				break;
			}
			count++;
		}
		return null;
	}
	public NAchieveData FindAchieveDataMap(int keyValue)
	{
		if(m_AchieveDataLoad == false)
			LoadAchievementData();
		NAchieveData o;
		if(m_AchieveDataMap.TryGetValue( keyValue, out o ) == true)
		{
			return o;
		}

		return null;
	}
	/// <summary>
	/// Collects every achievement of the given type into a new array; the array is empty, not null,
	/// when none match.
	/// </summary>
	public NAchieveData[] FindAchieveDataMap(NAchieveType type)
	{
		if(m_AchieveDataLoad == false)
			LoadAchievementData();
		List<NAchieveData> list = new List<NAchieveData>();
		foreach(KeyValuePair<int, NAchieveData> o in m_AchieveDataMap)
		{
			if(o.Value.m_AchieveType == type)
				list.Add(o.Value);
		}
		return list.ToArray();
	}
	public NAttendanceData FindAttendanceDataMap(uint keyValue)
	{
		if(m_AttendanceDataLoad == false)
			LoadAttendanceData();
		NAttendanceData o;
		if(m_AttendanceDataMap.TryGetValue( keyValue, out o ) == true)
		{
			return o;
		}

		return null;
	}
	public NAchieveDetailData FindAchieveDetailDataMap(int keyValue)
	{
		if(m_AchieveDetailDataLoad == false)
			LoadAchievementDetailData();
		NAchieveDetailData o;
		if(m_AchieveDetailDataMap.TryGetValue( keyValue, out o ) == true)
		{
			return o;
		}

		return null;
	}
	public NBookInfoData FindBookInfoData(int keyValue)
	{
		if( m_BookInfoDataLoad == false )
			LoadBookInfoData();

		NBookInfoData o;
		if( m_BookInfoDataMap.TryGetValue( keyValue, out o ) == true )
		{
			return o;
		}

		return null;
	}
	/// <summary>
	/// Treats keyValue as a 1-based position among entries with m_Show set. The counter rises on
	/// each shown entry, and the scan stops as soon as it equals keyValue. For example, with
	/// entries shown, hidden, shown, key 2 returns the third entry. Key 0 returns the first entry
	/// only if that entry is not shown. A null map or a key beyond the shown count gives null.
	/// </summary>
	public NSpecialBookInfoData FindSpecialBookInfoData(int keyValue)
	{
        if (m_SpecialBookInfoDataLoad == false)
            LoadSpecialBookInfoData();

        NSpecialBookInfoData o = null;
        int nIdx = 0;
        if (m_SpecialBookInfoDataMap != null)
        {
            foreach (KeyValuePair<int, NSpecialBookInfoData> d in m_SpecialBookInfoDataMap)
            {
                if (d.Value != null
                    && d.Value.m_Show == true)
                {
                    nIdx++;
                }
                if (nIdx == keyValue)
                {
                    o = d.Value as NSpecialBookInfoData;
                    break;
                }
            }
        }
		return o;
	}
    /// <summary>
    /// Counts only entries with m_Show set, which gives the highest position
    /// FindSpecialBookInfoData can resolve; zero when the map is null.
    /// </summary>
    public int GetSpecialBookInfoDataCnt()
    {
        if (m_SpecialBookInfoDataLoad == false)
            LoadSpecialBookInfoData();

        int nCnt = 0;
        if (m_SpecialBookInfoDataMap != null)
        {
            foreach (KeyValuePair<int, NSpecialBookInfoData> d in m_SpecialBookInfoDataMap)
            {
                if (d.Value != null
                    && d.Value.m_Show == true)
                {
                    nCnt++;
                }
            }
        }
        return nCnt;
    }
    public bool IsEpicCard(int group)
    {
        if (m_BookInfoDataLoad == false)
            LoadBookInfoData();

        int nIndex = 0;
        foreach (KeyValuePair<int, NBookInfoData> o in m_BookInfoDataMap)
        {
            // List.Find returns the matching value itself, or default 0 when absent, so any
            // non-zero result means the group was found. A group of 0 therefore always yields
            // false.
            nIndex = o.Value.m_Epic.Find((item) => { return item == group; });
            if (nIndex != 0)
                return true;
        }

        return false;
    }

    // 추천(핫) 카드 그룹인지
    public bool IsHotCard(int group)
    {
        if (m_CardHotDataLoad == false)
            LoadCardHotData();

        // Plain membership test on the hot-card list after the lazy load.
        return m_CardHotList.Contains(group);
    }
	/// <summary>
	/// A missing key yields string.Empty rather than null.
	/// </summary>
	public string FindStringDataMap(int keyValue)
	{
		if( m_StringDataLoad == false )
			LoadStringData();

		string o;
		if( m_StringDataMap.TryGetValue( keyValue, out o ) == true )
		{
			return o;
		}
		return string.Empty;
	}
	public NTowerData FindTowerData(int keyValue)
	{
		if( m_TowerDataLoad == false )
			LoadTowerData();

		NTowerData o;
		if( m_TowerDataMap.TryGetValue( keyValue, out o ) == true )
		{
			return o;
		}

		return null;
	}
	public NEpicDungeonData FindEpicDungeonData(int keyValue)
	{
		if(m_EpicDungeonDataLoad == false)
			LoadEpicDungeonData();
		NEpicDungeonData o;
		if(m_EpicDungeonDataMap.TryGetValue(keyValue, out o) == true)
		{
			return o;
		}
		return null;
	}

	public int GetEpicDungeonChargePoint(NLevelOfDifficulty levelOfDifficulty)
	{
		// The cost rises by 10 per difficulty step from a base of 50, using the enum's integer
		// value: value 0 costs 50 and value 2 costs 70.
		return 50 + ((int)levelOfDifficulty) * 10;		// CCU_PENTAGRAM_CHARGE_POINT     50  // 영웅의 전당 매시도당 소모
	}
	// set과 get에 따로 로딩 방식을 적용 시키려니, let의 관계가 있어 처음 시작 함수만 별도로 작성해서 호출 하도록 함
	public NPostSenderData FindPostSenderData(int senderindex)
	{
		// Post senders sit in a sequence rather than a keyed map, so the lookup scans for the
		// first entry with a matching m_SenderIndex and returns null if there is none.
		if(	m_PostSenderDataLoad == false )
			LoadPostSenderData();
		
		foreach(NPostSenderData data in m_PostSenderData)
		{
			if(data.m_SenderIndex == (int)senderindex)
			{
				return data;
			}
		}
		return null;
	}



	public static int GetGuildMemberCount(int level)
	{
        // The bonus is twice the level, clamped to 10..50, plus a base of 10. Level 3 gives 6,
        // raised to 10, for 20 members. Level 12 gives 34. Level 25 and above give 60.
        int adjust = Mathf.Clamp(level * 2, 10, 50);
		return 10 + adjust;
	}

	/// <summary>
	/// Walks levels upward from 1 and returns the first level whose next-level requirement exceeds
	/// guildPoint, which is the highest level already reached. MaxGuildLevel is returned once
	/// reached, whatever the points. Without a manager instance it reports level 1.
	/// </summary>
	public static int GetGuildLevel(ulong guildPoint)
	{
		if (NDataManager.sm_Instance == null)
			return 1;

		int max = (int)NConstantsCS.Restriction.MaxGuildLevel + 1;
		for (int target = 1; target < max; ++target)
		{
			if (guildPoint < GetGuildLevelExp(target + 1))
				return target;
			else if (target == (int)NConstantsCS.Restriction.MaxGuildLevel)
				return target;
		}
		return 1;
	}

	/// <summary>
	/// Total experience needed to reach a level is GUILD_EXP_FACTOR times (level - 1) squared, with
	/// the level clamped to MaxGuildLevel. For example, level 4 needs 9 times the factor. Once
	/// (level - 1) reaches INCREASE_OF_GUILD_EXP_LEVEL, the result is also multiplied by
	/// INCREASE_OF_GUILD_EXP_MUL. Levels 1 and below need 0.
	/// </summary>
	public static uint GetGuildLevelExp(int level)
	{
		if (level <= 1)
			return 0;

		uint zeroBase = (uint)(Mathf.Clamp(level, 1, (int)NConstantsCS.Restriction.MaxGuildLevel) - 1);
		uint reqs = (uint)NConstantsCS.ExpDefine.GUILD_EXP_FACTOR * (zeroBase * zeroBase);
        if (zeroBase >= NConstantsCS.ExpDefine.INCREASE_OF_GUILD_EXP_LEVEL)
			reqs *= (uint)NConstantsCS.ExpDefine.INCREASE_OF_GUILD_EXP_MUL;
		return reqs;
	}

	/// <summary>
	/// Same threshold walk as the guild level, using gate requirements and capped at
	/// MaxGuildGateLevel.
	/// </summary>
	public static int GetGuildGateLevel(ulong gatePoint)
	{
		if (NDataManager.sm_Instance == null)
			return 1;

		int max = (int)NConstantsCS.Restriction.MaxGuildGateLevel + 1;
		for (int target = 1; target < max; ++target)
		{
			if (gatePoint < GetGuildGateLevelExp(target + 1))
				return target;
			else if (target == (int)NConstantsCS.Restriction.MaxGuildGateLevel)
				return target;
		}
		return 1;
	}

	public static uint GetGuildGateLevelExp(int level)
	{
		if (level <= 1)
			return 0;

		// The gate requirement is GUILD_GATE_EXP_FACTOR times (level - 1) squared, with no step
		// multiplier; the level is clamped by MaxGuildLevel before squaring.
		uint zeroBase = (uint)(Mathf.Clamp(level, 1, (int)NConstantsCS.Restriction.MaxGuildLevel) - 1);
		return (uint)NConstantsCS.ExpDefine.GUILD_GATE_EXP_FACTOR * (zeroBase * zeroBase);
	}

	//! - user level
	public static int GetUserLevel( int nTotalExp )
	{
		// Same threshold walk as the guild level, comparing total experience against
		// GetUserLevelExp of the next level and stopping at MaxUserLevel.
		if( NDataManager.sm_Instance == null )
			return 1;
		
		int max = (int)NConstantsCS.Restriction.MaxUserLevel + 1;
		for (int target = 1; target < max; ++target)
		{
			if (nTotalExp < GetUserLevelExp(target + 1))
				return target;
			else if (target == (int)NConstantsCS.Restriction.MaxUserLevel)
				return target;
		}
		return 1;
	}
	
	//! - card level
	public static int GetCardLevel(int grade, uint nTotalExp, byte Transcendence)
	{
		// The unsigned total is cast to int before delegating, so totals above int.MaxValue wrap
		// to negative values.
		return GetCardLevel(grade, (int)nTotalExp, Transcendence);
	}

	public static int GetCardLevel(int grade, int nTotalExp, byte Transcendence)
	{
		if( NDataManager.sm_Instance == null )
			return 1;

		// Two passes. The first finds the highest normal level whose requirement is met, up to
		// MaxCardLevel. Only when that cap is reached does the second pass extend the range by
		// CARD_TRANSCENDENCE_ADD_LEVEL per transcendence step, using transcendence requirements.
		// With Transcendence 2, the result can reach MaxCardLevel plus twice that add-level.
		int nLevel = 1;

		{
			int max = (int)NConstantsCS.Restriction.MaxCardLevel;
			for (int target = 1; target < (1 + max); ++target)
			{
				// Every level in the range is tested without stopping early, so nLevel ends at the
				// last level whose requirement is met.
				if (nTotalExp >= GetCardLevelExp(target, grade))
					nLevel = target;
			}
		}

		if (nLevel >= (int)NConstantsCS.Restriction.MaxCardLevel)
		{
			// Starts at the capped level, so that level is checked again against the transcendence
			// requirement.
			for (int target = nLevel; target < (int)(1 + NConstantsCS.Restriction.MaxCardLevel) + ((int)Transcendence * NConstantsCS.CardTranscendenceDefine.CARD_TRANSCENDENCE_ADD_LEVEL); ++target)
			{
				if (nTotalExp >= GetTranscendenceCardLevelExp(target, grade))
					nLevel = target;
			}
		}
		return nLevel;
	}
	//! - item enhance level
	public static int GetItemEnhance(int grade, uint enhancePoint)
	{
		// Without a manager instance, or with zero points, the level is 0.
		if( NDataManager.sm_Instance == null )
			return 0;

		if( enhancePoint == 0 )
			return 0;

		int nLevel = 0;
        // One step is the point cost of enhance level 1 for this grade, and level n needs n steps,
        // up to MAX_ITEM_ENHANCE_LEVEL. With a step of 100, 250 points give level 2 and 99 points
        // give level 0.
        uint defaultExpOfGrade = NItemData.Enhance2EnhancePoint((ushort)grade, 1);
        for (int i = 0; i < NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_LEVEL; ++i)
        {
            uint requiredExp = defaultExpOfGrade * (uint)(i + 1);
            if (enhancePoint >= requiredExp)
                nLevel = i + 1;
        }

		return nLevel;
	}

	//! - item skill level
	public static int GetItemSkillLevel(int grade, uint enhancePoint)
	{
		if( NDataManager.sm_Instance == null )
			return 0;

		if( enhancePoint == 0 )
			return 0;

		int nLevel = 0;

        // Same step counting as the enhance level, capped at MAX_SKILL_LEVEL instead.
        uint defaultExpOfGrade = NItemData.Enhance2EnhancePoint((ushort)grade, 1);
        for (int i = 0; i < NConstantsCS.SkillDefine.MAX_SKILL_LEVEL; ++i)
        {
            uint requiredExp = defaultExpOfGrade * (uint)(i + 1);
            if (enhancePoint >= requiredExp)
                nLevel = i + 1;
        }
		return nLevel;
	}

	//! - item enhance level to enhance point
	public static int GetItemEnhancePoint(int grade, int enhance)
	{
		if( NDataManager.sm_Instance == null )
			return 0;

		// Returns one step times (enhance + 1): enhance 0 gives one step and enhance 2 gives
		// three.
		int nPoint = (int)NItemData.Enhance2EnhancePoint((ushort)grade, 1);
		return nPoint * (enhance + 1);
	}

	public static int GetItemAmplify( int amplifyPoint )
	{
		// Keeps the amplify level within 0 and ITEM_BUFF_MAX_AMPLIFY_LEVEL; negative input becomes
		// 0.
		return Mathf.Clamp(amplifyPoint, 0, (int)NConstantsCS.ItemBuffAwaken.ITEM_BUFF_MAX_AMPLIFY_LEVEL);
	}

	//! - guild EP message
	public static int GetPriceCampEnhance( int Lv )
	{
		return 0;
	}
	
	//! - item upgrade cost
	public static int GetPriceItemCombine( int grade )
	{
		// Grade squared times the combine factor, truncated to int; grade 3 costs 9 times the
		// factor.
		return (int)(grade * grade * NConstantsCS.ItemCombineDefine.ITEM_COMBINE_NEED_GOLD_FACTOR);
	}

	//! - item unequip
	public static NPriceItemUnEquip GetPriceItemUnEquip( int grade )
	{
		// Reads the singleton's table directly, so sm_Instance must already be set; an unknown
		// grade gives null.
		if (sm_Instance.PriceItemUnEquipDataMap.ContainsKey(grade))
			return sm_Instance.PriceItemUnEquipDataMap[grade];

		return null;
	}
	


	//! - rune combine cost
	public static int GetPriceRuneCombine( int grade )
	{
		return 0;
	}

	//! - rune conversion cost
	public static int GetPriceRuneConversion( int grade )
	{
		return 0;
	}

	//! - skillstone extraction cost
	public static int GetPriceSkillStoneExtraction( int grade )
	{
		return 100;
	}




	//! - devil crystal cost
	public static int GetPriceDevilContract( int grade )
	{
		// Grade times the contract gold factor; the uncontract cost below uses the ruby factor the
		// same way.
		return (int)grade * NConstantsCS.ItemDevilCrystalDefine.DEVIL_CONTRACT_GOLD_FACTOR;
	}

	//! - devil crystal disassemble cost
	public static int GetPriceDevilUnContract( int grade )
	{
		return (int)grade * NConstantsCS.ItemDevilCrystalDefine.DEVIL_UNCONTRACT_RUBY_FACTOR;
	}

	//! - hero enhance
	public static int GetHeroEnhanceAddPoint(List<NCardInstance> cardInstList)
	{
		// Sums each card's enhance point for its grade, scaled by the card data's m_EnhanceAmp. A
		// null list gives 0, and null entries are skipped.
		if (cardInstList == null)
			return 0;

		int addEnhancePoint = 0;
		foreach (NCardInstance instace in cardInstList)
		{
			if (instace == null)
				continue;
			
			int enhancePoint = (int)NCardData.EnhancePoint((ushort)instace.GetCardGrade(), (float)instace.CardData.m_EnhanceAmp);
			addEnhancePoint += enhancePoint;
		}
		return addEnhancePoint;
	}

	//! - hero enhance gold (강화 성공공식 수수료 공식)
	public static int GetPriceHeroEnhanceGold(NCardInstance owner, List<NCardInstance> cardInstList, bool bAmpChcek = true, bool bResult = false)
	{
		if (owner == null || cardInstList == null)
			return 0;

		int cost = 0;
		foreach (NCardInstance card in cardInstList)
		{
			if (card == null)
				continue;

			// Each material card contributes its grade's base enhance point at amplifier 1.0. The
			// summed points then go through the point-based overload for capping and pricing.
			int point = (int)(NCardData.EnhancePoint((ushort)card.GetCardGrade(), 1.0f));
			if (card.CardData != null && bAmpChcek == true)
				point *= (int)card.CardData.m_EnhanceAmp;

			cost += point;
		}
		return GetPriceHeroEnhanceGold(owner, cost, bResult);
	}

	//! - hero enhance point
	public static int GetPriceHeroEnhanceGold(NCardInstance owner, int point, bool bResult)
	{
		if (owner == null)
			return 0;

		// bResult switches the baseline from the card's current enhance points to
		// NEnhanceManager.sm_LastSelectEnhancePoint.
		uint exp = bResult ? (uint)NEnhanceManager.sm_LastSelectEnhancePoint : owner.EnhancePoint;
		// min is the headroom left before MAX_CARD_ENHANCE_LEVEL; points beyond it are not
		// charged.
		uint min = NCardData.Enhance2EnhancePoint((ushort)owner.GetCardGrade(), NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL) - exp;
		if (min < point)
			point = (int)min;

		if (point < 0)
			point = 0;

		// Gold is points times CARD_ENHANCE_GOLD_FACTOR divided by 0.8 + 0.2 × grade, so grade 1
		// divides by 1.0 and grade 6 by 2.0. The result is rounded to the nearest 10 with halves
		// away from zero: 1234.5 becomes 1230 and 1235 becomes 1240.
		double result = point * NConstantsCS.CardEnhanceDefine.CARD_ENHANCE_GOLD_FACTOR / (0.8 + 0.2 * owner.GetCardGrade());
		return Convert.ToInt32(Math.Round(result / 10, MidpointRounding.AwayFromZero) * 10);
	}

	//! - item enhance
	public static int GetPriceItemEnhanceGold(NItemInstance owner, int point)
	{
		if (owner == null)
			return 0;

		//! - stuff point
		uint stuffPoint = NItemData.Enhance2EnhancePoint((ushort)owner.GetItemGrade(), (byte)NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_LEVEL) - owner.EnhancePoint;

		if (stuffPoint < point)
			point = (int)stuffPoint;

		//! - cost
		int cost = 0;
		if (point > 0)
		{
			double temp = point * (double)NConstantsCS.ItemEnhanceDefine.ITEM_ENHANCE_GOLD_FACTOR;
			// Convert.ToInt32 rounds to the nearest integer with ties to even, so 2.5 becomes 2
			// and 3.5 becomes 4.
			cost = Convert.ToInt32(temp);
		}
		return cost;
	}
	



	//! - hero promote
	public static int GetPriceHeroPromoteGold(int grade)
	{
		return (int)grade * NConstantsCS.CardPromoteDefine.CARD_PROMOTE_GOLD_FACTOR;
	}

	//! - hero compose(영웅조합 골드 소모...비용 계산)
	public static int GetPriceCardComposeGold(int grade)
	{
		// grade * (grade - 1) is computed in int first, so grade 4 gives 12, before the three
		// compose factors apply. The total is rounded to the nearest 10000 with halves away from
		// zero: 25000 becomes 30000. Grade 6 ignores the formula and uses the fixed
		// CARD_COMPOSE_6GRADE_NEED_GOLD.
		double result = grade * (grade - 1) / NConstantsCS.CardComposeDefine.CARD_COMPOSE_FACTOR_1 * NConstantsCS.CardComposeDefine.CARD_COMPOSE_FACTOR_2 + NConstantsCS.CardComposeDefine.CARD_COMPOSE_FACTOR_3;
		int cost = Convert.ToInt32(Math.Round(result / 10000, MidpointRounding.AwayFromZero) * 10000);
		if (grade == 6)
			cost = (int)NConstantsCS.CardComposeDefine.CARD_COMPOSE_6GRADE_NEED_GOLD;

		return cost;
	}

	//! - hero special compose(영웅특수조합 골드 소모...비용 계산)
	public static int GetPriceSpecialCardComposeGold(int grade)
	{
		// Same formula and 10000 rounding as normal composition, with the special factors and no
		// fixed grade-6 price.
		double result = grade * (grade - 1) / NConstantsCS.CardSpecialComposeDefine.CARD_SPECIAL_COMPOSE_FACTOR_1 * NConstantsCS.CardSpecialComposeDefine.CARD_SPECIAL_COMPOSE_FACTOR_2 + NConstantsCS.CardSpecialComposeDefine.CARD_SPECIAL_COMPOSE_FACTOR_3;
		int cost = Convert.ToInt32(Math.Round(result / 10000, MidpointRounding.AwayFromZero) * 10000);

		return cost;
	}

	//! - hero compose retry
	public static int GetPriceComposeRetry()
	{
		return (int)NConstantsCS.CardComposeDefine.CARD_COMPOSE_NEED_DIA;
	}

	//! - hero compose retry
	public static int GetPrice6GradeComposeRetry()
	{
		return (int)NConstantsCS.CardComposeDefine.CARD_COMPOSE_6GRADE_NEED_DIA;
	}

	//! - hero transcendence
	public static int GetPricePriceHeroTranscendenceGold(int transcendenceCount)
	{
		// Each further transcendence costs one more unit: count 0 costs one
		// CARD_TRANSCENDENCE_NEED_GOLD, and count 2 costs three.
		return (int)(transcendenceCount + 1) * (int)NConstantsCS.CardTranscendenceDefine.CARD_TRANSCENDENCE_NEED_GOLD;
	}

	//! - hero sell
	public static int GetPriceHeroSellGold(int grade, int enhant)
	{
		// Grade squared times GOLD over VARIABLE_2, times (2 + enhance), floored. Grade 3 at
		// enhance 1 scales the rate by 9 × 3 = 27.
		return Mathf.FloorToInt( (float)(grade * grade * NConstantsCS.BasicExchangeRate.GOLD / NConstantsCS.CardSellDefine.VARIABLE_2 * (2 + enhant)) );
	}

	//! - item sell
	public static int GetPricItemSellGold(int grade, int enhant)
	{
		// Same sell formula as heroes, using the item sell divisor.
		return Mathf.FloorToInt((float)(grade * grade * NConstantsCS.BasicExchangeRate.GOLD / NConstantsCS.ItemSellDefine.VARIABLE_2 * (2 + enhant)));
	}

	public static string GetWealthNs(WealthType wealthType)
	{
		// Localizes a key built from the enum name, such as WealthType_Gold; Unknown returns an
		// empty string without any lookup.
		return wealthType == WealthType.Unknown ? string.Empty : NUtil.Localize( string.Format( "WealthType_{0}", wealthType.ToString() ) );
	}


	public static int GetWealthToRuby(WealthType wealthType, int short_wealth)
	{
		int result = 0;
		switch(wealthType)
		{
			// Only gold converts; every other wealth type yields 0. Gold is divided by the ruby
			// rate and floored, so at a rate of 100, 250 gold counts as 2 rubies.
			case WealthType.Gold: result = Mathf.FloorToInt((float)short_wealth / (float)Convert.ToInt32(NConstantsCS.BasicExchangeRate.ONE_RUBY_TO_GOLD)); break;
		}

		return result;
	}
	public static int GetRubyToWealth(WealthType wealthType, int rubyCount)
	{
		int result = 0;
		switch(wealthType)
		{
			// The reverse conversion multiplies by the rate and floors; non-gold types again yield
			// 0.
			case WealthType.Gold: result = Mathf.FloorToInt(rubyCount * (float)NConstantsCS.BasicExchangeRate.ONE_RUBY_TO_GOLD); break;
		}

		return result;
	}

    //! - item amplify
    public int GetSuccessPersent(int amplify )
	{
		// Each amplify getter loads the table on first use, then linearly scans for the row whose
		// amplifyId equals the given level. It returns that row's field as an int, or 0 when no
		// row matches.
		if(m_NItemAmplifyDataLoad == false)
			LoadItemAmplifyData();
		foreach(NItemAmplifyData data in m_NItemAmplifyData)
		{
			if(amplify == (int)data.amplifyId )
			{
				return (int)data.successRate;
			}
		}
		return 0;
	}

	public int GetFailPersent( int amplify )
	{
		if(m_NItemAmplifyDataLoad == false)
			LoadItemAmplifyData();
		foreach(NItemAmplifyData data in m_NItemAmplifyData)
		{
			if(amplify == (int)data.amplifyId )
			{
				return (int)data.failRate;
			}
		}
		return 0;
	}

	public int GetDownPersent( int amplify)
	{
		if(m_NItemAmplifyDataLoad == false)
			LoadItemAmplifyData();
		foreach(NItemAmplifyData data in m_NItemAmplifyData)
		{
			if(amplify == (int)data.amplifyId )
			{
				return (int)data.downRate;
			}
		}
		return 0;
	}

	public int GetResetPersent( int amplify )
	{
		if(m_NItemAmplifyDataLoad == false)
			LoadItemAmplifyData();
		foreach(NItemAmplifyData data in m_NItemAmplifyData)
		{
			if( amplify == (int)data.amplifyId )
			{
				return (int)data.resetRate;
			}
		}

		return 0;
	}

	public int GetDestoryPersent( int amplify )
	{
		if(m_NItemAmplifyDataLoad == false)
			LoadItemAmplifyData();
		foreach(NItemAmplifyData data in m_NItemAmplifyData)
		{
			if(amplify == (int)data.amplifyId )
			{
				return (int)data.destroyRate;
			}
		}
		return 0;
	}

	/// <summary>
	/// Same scan as the rate getters, returning the row's useProtectTicket value.
	/// </summary>
	public int UseProtectTicket(int amplify)
	{
		if(m_NItemAmplifyDataLoad == false)
			LoadItemAmplifyData();
		foreach(NItemAmplifyData data in m_NItemAmplifyData)
		{
			if(amplify == (int)data.amplifyId )
			{
				return (int)data.useProtectTicket;
			}
		}

		return 0;
	}

	public string GetItemBuffText(NBuffData buff, float randAmp, int Enhance, int Amplification, int skillLevel, int EnhanceType = 0, string textColor = "")
	{
        string color = string.Empty;
        // An explicit textColor wins. Otherwise EnhanceType picks a localized colour prefix for 0,
        // 1 or 3, and any other value leaves no prefix.
        if (textColor.Length > 0)
        {
            color = textColor;
        }
        else
        {
			switch( EnhanceType )
			{
				case 0: color = NUtil.Localize("Color_LightGreen"); break;
				case 1: color = NUtil.Localize("Color_Purple"); break;
				case 3: color = NUtil.Localize("Color_DarkGreen"); break;
			}
		}

		if( buff == null || buff.m_BuffTypeData == null )
        {
			// The fallback text is the enum member's name from ToString, not a localized string,
			// still prefixed by the chosen colour.
			return string.Format("{0}{1}", color, TextID.NotExistBuff.ToString());
        }
		string buffString = buff.GetBuffTypeDesc(randAmp, Enhance, Amplification, skillLevel);// 버프 정보 읽기 
		return string.Format("{0}{1}", color, buffString);
	}

	public double GetItemBuffValue(NBuffData buff, float randAmp, int Enhance, int Amplification)		// 버프값은 숫자만 표기
	{
		// Missing buff data or a None type gives 0. Otherwise the base value times the amplifier
		// from GetItemAmp is floored: base 15 with amp 1.3 gives 19.
		double buffValue = 0.0f;
		if( buff == null || buff.m_BuffTypeData == null ||
		    buff.GetBuffType() == NBuffType.None )
		{
			return buffValue;
		}

		// cf: NBuffData::GetItemAmp
		float itemAmp = buff.GetItemAmp(randAmp, Enhance, Amplification);
		buffValue = System.Math.Floor((float)buff.m_BuffValue * itemAmp);			// 버프 증폭치 %

		return buffValue;
	}

	public Dictionary<int, string> GetStringDataMap( )
	{
		// Returns the singleton's dictionary itself, not a copy, so changes made through it affect
		// FindStringDataMap.
		return NDataManager.sm_Instance.m_StringDataMap as Dictionary<int, string>;
	}

	#region
	// 속성에 맞는 스킬카드&룬 아이템 타입 반환
	public NItemType GetAttributeToItemType(NAttribute attr)
	{
		// Maps each listed attribute to its skill material item type; any other attribute falls
		// through to NItemType.None.
		NItemType itemType = NItemType.None;
        switch (attr)
        {
            case NAttribute.Dark: itemType = NItemType.MatSkillDark;  break;
            case NAttribute.Earth: itemType = NItemType.MatSkillEarth;    break;
            case NAttribute.Fire: itemType = NItemType.MatSkillFire;   break;
            case NAttribute.Light: itemType = NItemType.MatSkillLight;  break;
            case NAttribute.Water: itemType = NItemType.MatSkillWater;  break;
            case NAttribute.Wind: itemType = NItemType.MatSkillWind;   break;
            case NAttribute.Super: itemType = NItemType.MatSkillSuper;  break;
        }
		return itemType;
	}
	#endregion

	#region 신전
	public static string GetTimeText(double dTime, bool bLongText = false)
	{
		string strResult = string.Empty;

		// The fraction of a second is dropped. day and hour are whole totals, while minute and
		// second are remainders within the hour. The day branch runs first, so the other branches
		// only see spans under a day.
		int day = (int)dTime / (24 * 60 * 60);
		int hour = (int)dTime / (60 * 60);
		int minute = ((((int)dTime) % (60 * 60)) / 60);
		int second = ((((int)dTime) % (60 * 60)) % 60);

		// Short form shows only the largest non-zero unit. Long form always shows hours, minutes
		// and seconds. For example, 3725 seconds gives "1 hour" in short form and 1 hour, 2
		// minutes, 5 seconds in long form. Spans of a day or more give days in both forms.
		if (day > 0)
			strResult = string.Format(NUtil.Localize(NTextID.Time_Value_Day), day);
		else if (bLongText == false)
		{
			if (hour > 0)
				strResult = string.Format(NUtil.Localize(NTextID.Time_Value_Hour), hour);
			else if (minute > 0)
				strResult = string.Format(NUtil.Localize(NTextID.Time_Value_D2_Minute), minute);
			else
				strResult = string.Format(NUtil.Localize(NTextID.Time_Value_D2_Second), second);
		}
		else
		{
			var h = string.Format(NUtil.Localize(NTextID.Time_Value_Hour), hour);
			var m = string.Format(NUtil.Localize(NTextID.Time_Value_D2_Minute), minute);
			var s = string.Format(NUtil.Localize(NTextID.Time_Value_D2_Second), second);
			strResult = h + " " + m + " " + s;
		}

		return strResult;
	}
	#endregion

	/// <summary>
	/// Returns the card index itself when it is a key of the special rebirth table. Otherwise it
	/// returns the m_Index of the first entry whose m_CheckIndexList contains the index, or -1 when
	/// the table is null or nothing matches.
	/// </summary>
	public int GetSpecialRebirthCardIndex(int cardIndex)
	{
		if (DATA_CARDPECIALREBIRTHDATA_MAP != null)
		{
			if (DATA_CARDPECIALREBIRTHDATA_MAP.ContainsKey(cardIndex))
				return cardIndex;
			else
			{
				foreach (KeyValuePair<int, NCardSpecialRebirth> iter in DATA_CARDPECIALREBIRTHDATA_MAP)
				{
					if (iter.Value != null)
					{
						if (iter.Value.m_CheckIndexList != null)
						{
							for (int i = 0; i < iter.Value.m_CheckIndexList.Count; ++i)
							{
								if(iter.Value.m_CheckIndexList[i] == cardIndex)
									return iter.Value.m_Index;
							}
						}
					}
				}
			}
		}

		return -1;
	}
	/// <summary>
	/// True when the card index appears as a material card in any entry's m_MatCardList; false for
	/// a null table.
	/// </summary>
	public bool SpecialRebirthCheck(uint cardIndex)
	{
		if (DATA_CARDPECIALREBIRTHDATA_MAP != null)
		{
			foreach (KeyValuePair<int, NCardSpecialRebirth> iter in DATA_CARDPECIALREBIRTHDATA_MAP)
			{
				if (iter.Value != null)
				{
					if (iter.Value.m_MatCardList != null)
					{
						for (int i = 0; i < iter.Value.m_MatCardList.Count; ++i)
						{
							if(iter.Value.m_MatCardList[i].index == cardIndex)
								return true;
						}
					}
				}
			}
		}

		return false;
	}

    public NSkillData FindFormationSkillData(NFormationType formationType, byte slot)
    {
        NSkillData data = null;
        
        // Each formation type splits slots into a leading group and all remaining slots, each with
        // its own skill id. For example, FormationType_32 uses one skill for slots 1 and 2 and
        // another for every other slot. Formation types not listed leave the result null.
        switch (formationType)
        {
            case NFormationType.FormationType_32:
                if (slot == 1 || slot == 2)
                    data = FindSkillData(989050);
                else
                    data = FindSkillData(989051);
                break;
            case NFormationType.FormationType_23:
                if (slot == 1 || slot == 2 || slot == 3)
                    data = FindSkillData(989052);
                else
                    data = FindSkillData(989053);
                break;
            case NFormationType.FormationType_41:
                    if (slot == 1)
                    data = FindSkillData(989054);
                else
                    data = FindSkillData(989055);
                break;
            case NFormationType.FormationType_14:
                    if (slot == 1 || slot == 2 || slot == 3 || slot == 4)
                    data = FindSkillData(989056);
                else
                    data = FindSkillData(989057);
                break;
        }

        return data;
    }

	public void WriteXmlMd5List()
	{
	}

	public List<string> GetXmlMd5List()
	{
		List<string> strList = new List<string>();

		// Reads the check file at m_XmlCheckLoadingPath; a missing or empty file logs an error and
		// returns an empty list.
		TextAsset asset = AssetLoader.LoadAsset<TextAsset>(m_XmlCheckLoadingPath, false, GameLoad.CachingType.Mortality_LoadStep);
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			Debug.LogError("GetXmlMd5List::"+m_XmlCheckLoadingPath+" cant loading.");
			return strList;
		}

		XmlDocument doc = new XmlDocument();
		//! - load
		doc.LoadXml(asset.text);
		XmlNode node = doc.DocumentElement;
		// Treats each child node's inner text as an asset path and hashes that asset's bytes.
		// Assets that fail to load are skipped, so the list can be shorter than the number of
		// children, and positions need not match them.
		for(XmlNode o = node.FirstChild; o != null; o = o.NextSibling)
		{
			TextAsset textAsset = AssetLoader.LoadAsset<TextAsset>(string.Format("{0}", (o as XmlNode).InnerText), false, GameLoad.CachingType.Mortality_LoadStep);
			if(textAsset == null)
				continue;
       		var bytes = new MD5CryptoServiceProvider().ComputeHash(textAsset.bytes);
			string fileName = string.Empty;
            for (int ii = 0; ii < bytes.Length; ii++)
            {
				// Each byte becomes two lowercase hex digits, and PadLeft keeps the leading zero,
				// e.g. byte 10 becomes 0a. Every hash string is therefore 32 characters long.
				fileName += Convert.ToString(bytes[ii], 16).PadLeft(2, '0');
            }

			strList.Add(fileName);
		}

		return strList;
	}
};
