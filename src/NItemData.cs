/*
 * Holds one item's table data plus the helpers the game uses to read it. Static StrTo* methods
 * turn table strings into enum values and fall back to a default value when parsing fails.
 * Instance members resolve linked skill and buff records through the NDataManager singleton,
 * localize text through NUtil, and load the icon atlas. A family of static enhance methods
 * converts between stored enhance points and enhance levels; all of them derive their numbers from
 * EnhancePointFactor. A second plain class, NTransformationData, only carries transformation
 * fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class NItemData
{
    public int m_ItemIndex; // 인덱스
    public int m_SortIndex;
    public int m_MaterialKey;
	public int m_Price; // 기본가격
    public string m_ItemName; // 이름.
    public string m_ItemDesc; // 문자 설명.
    public int m_ItemCount; // 수량.
    public int m_ItemCountMax; // 최대수량.
    public float m_EnhanceAmp; // 강화ap 기본값 5.0f (*10해서 입력)
    public int m_AccountExp;     // 오늘의 한마디 Exp 증가량
    public bool m_bShow; // 퀵슬롯 아이템바에서 보여질것인지?

    public NItemType m_ItemType; // 아이템 타입.

    public NItemUseType m_ItemUseType; // 아이템 사용처.

    public NJobType m_JobType; // 사용처 제한.

    public NItemTrade m_Trade; // 갱신아이템여부.

    public int m_SetId; // 세트 아이템 구별 ID, 0은 NO SET

    public byte m_ItemGrade; // 아이템 등급 1.노멀2.마법3.희귀4.영웅5.전설6.신화

    public NItemGroup m_ItemGroup; // 아이템 장착위치, 무기, 셋트, 악세

    public int m_ChanceId;

    public string m_MountName;

    public string m_ItemImagePath;

    public int m_SkillDataId;
    /// <summary>
    /// Ids of buff records; m_BuffList resolves them one by one.
    /// </summary>
    public List<int> m_Buffs;

    /// <summary>
    /// Looked up again through the data manager on every read, so the result follows whatever
    /// m_SkillDataId holds at that moment.
    /// </summary>
    public NSkillData m_SkillData
    {
        get { return NDataManager.sm_Instance.FindSkillData(m_SkillDataId); }
    }

    /// <summary>
    /// Builds a new list on every access, with one lookup per id in m_Buffs order. Returns null,
    /// not an empty list, when m_Buffs is null.
    /// </summary>
    public List<NBuffData> m_BuffList
    {
        get
        {
            if (m_Buffs != null)
            {
                List<NBuffData> buffDatas = new List<NBuffData>();

                for (int i = 0; i < m_Buffs.Count; i++)
                {
                    buffDatas.Add(NDataManager.sm_Instance.FindBuffData(m_Buffs[i]));
                }
                return buffDatas;
            }

            return null;
        }
    }

    public string m_IconSpriteName;
    public string m_IconAtlasPath;
    public int m_ItemCombineIndex; // 합성 가능한 아이템인지 구별용, 같은 값만 합성가능

    /// <summary>
    /// Enum.Parse works on the string it is given and is case-sensitive. A null, empty or unknown
    /// name throws, and the catch turns that into a logged error and NItemType.None. A numeric
    /// string parses even if no member has that value.
    /// </summary>
    public static NItemType StrToItemType(string str)
    {
        string strtrim = NUtil.StrTrim(str, ' ');
        NItemType itemType = NItemType.None;
        try
        {
            itemType = (NItemType)Enum.Parse(typeof(NItemType), str);
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("StrToItemType Error, Can not find {0}", str);
            return NItemType.None;
        }

        return itemType;
    }

    /// <summary>
    /// Follows the same parse-or-default pattern as StrToItemType, with NItemGroup.None as the
    /// fallback.
    /// </summary>
    public static NItemGroup StrToTiemGroup(string str)
    {
        string strtrim = NUtil.StrTrim(str, ' ');
        NItemGroup itemGroup = NItemGroup.None;
        try
        {
            itemGroup = (NItemGroup)Enum.Parse(typeof(NItemGroup), str);
        }
        catch (System.Exception ex)
        {
            Debug.LogErrorFormat("StrToTiemGroup Error, Can not find {0}", str);
            return NItemGroup.None;
        }

        return itemGroup;
    }

    /// <summary>
    /// Follows the same parse-or-default pattern, with NItemUseType.None as the fallback.
    /// </summary>
    public static NItemUseType StrToItemUseType(string str)
    {
        string strtrim = NUtil.StrTrim(str, ' ');
        NItemUseType useType = NItemUseType.None;
        try
        {
            useType = (NItemUseType)Enum.Parse(typeof(NItemUseType), str);
        }
        catch (System.Exception ex)
        {
            Debug.LogErrorFormat("StrToItemUseType Error, Can not find {0}", str);
            return NItemUseType.None;
        }

        return useType;
    }

    //텍스쳐 이슈가 있어 카드에 있는 Atlas를 통해 jobtype 스트링을 얻어와서 아이템 스트링으로 작성함으로 되어있다
    public static string JobTypeToStr(NJobType eType)
    {
        string strType = string.Empty;

        string str = NCardData.JobTypeToStr(eType);
        // When the card helper yields no text, the result stays empty and the localized template
        // is not used.
        if (!string.IsNullOrEmpty(str))
        {
            strType = string.Format(NUtil.Localize("JobTypeToStr"), str);
        }

        return strType;
    }

    /// <summary>
    /// Unlike the other parsers, this one falls back to Disable instead of None, so an unreadable
    /// trade value counts as not tradable.
    /// </summary>
    public static NItemTrade StrToTradeType(string str)
    {
        string strtrim = NUtil.StrTrim(str, ' ');
        NItemTrade itemTrade = NItemTrade.Disable;
        try
        {
            itemTrade = (NItemTrade)Enum.Parse(typeof(NItemTrade), str);
        }
        catch (System.Exception ex)
        {
            Debug.LogErrorFormat("StrToTradeType Error, Can not find {0}", str);
            return NItemTrade.Disable;
        }

        return itemTrade;
    }


    public UIAtlas GetItemAtlas()
    {
        UIAtlas itemAtlas = null;

        // Loads the atlas prefab through AssetLoader using the given caching type. The method
        // returns null if the load fails or the object has no UIAtlas component.
        GameObject atlasObject = AssetLoader.LoadAsset<GameObject>(m_IconAtlasPath, true, GameLoad.CachingType.Mortality_LoadStep);
        if (atlasObject != null)
        {
            itemAtlas = atlasObject.GetComponent<UIAtlas>();
        }

        return itemAtlas;
    }

    public string GetItemSpriteName()
    {
        return m_IconSpriteName;
    }

    public string GetItemNameNS()
    {
        // Falls back to the raw m_ItemName key when localization returns null or empty, so a name
        // is always shown. GetItemDescNS has no such fallback.
        string localizeString = NUtil.Localize(m_ItemName);

        if (string.IsNullOrEmpty(localizeString))
            return m_ItemName;
        else 
            return localizeString;
    }

    public string GetItemSetNameNS()
    {
        return NUtil.Localize("Label_Item_Set");
    }

    public string GetItemGradeNameNS()
    {
		// Only grades 1 to 6 have labels; any other byte value yields an empty string.
		switch (this.m_ItemGrade)
        {
		    case 1:
				return NUtil.Localize("Label_Item_Grade_1");
		    case 2:
			    return NUtil.Localize("Label_Item_Grade_2");
		    case 3:
                return NUtil.Localize("Label_Item_Grade_3");
		    case 4:
                return NUtil.Localize("Label_Item_Grade_4");
		    case 5:
                return NUtil.Localize("Label_Item_Grade_5");
		    case 6:
                return NUtil.Localize("Label_Item_Grade_6");
            default:
                return string.Empty;
	    }
    }

    public int GetSellPrice()
    {
        return m_Price;
    }

    /// <summary>
    /// Returns a style name, not a color. It works from the arguments, not this item's own fields.
    /// DevilCrystal overrides any grade, and a grade outside 1 to 6 keeps the initial
    /// "grade_nomal".
    /// </summary>
    public string GetItemGrade(int grade, NItemType type)
    {
        string gradeColor = "grade_nomal";

        if (type == NItemType.DevilCrystal)
        {
            gradeColor = "grade_devil";
        }
        else
        {
            switch (grade)
            {
                case 1:
                    gradeColor = "grade_nomal";
                    break;
                case 2:
                    gradeColor = "grade_Luxury";
                    break;
                case 3:
                    gradeColor = "grade_rare";
                    break;
                case 4:
                    gradeColor = "grade_hero";
                    break;
                case 5:
                    gradeColor = "grade_Legend";
                    break;
                case 6:
                    gradeColor = "grade_myth";
                    break;
            }
        }

        return gradeColor;
    }

    public Color GetItemSetColor()
    {
        return new Color(0, 178 / 255.0f, 75 / 255.0f); // 세트아이템은 무조건 초록
    }

	public Color GetItemGradeColor()
	{
		// Any grade outside 1 to 6, including 0, falls through to white.
		switch(m_ItemGrade)
		{
		case 1: // 흰색
			return Color.white;
		case 2: // 초록
			return Color.green;
		case 3: // 파란색
			return new Color(63 / 255.0f, 188 / 255.0f, 239 / 255.0f, 1); // 희귀는 파란색
		case 4: // 보라색
			return Color.magenta;
		case 5: // 붉은색
			return Color.red;
		case 6: // 노란색
			return Color.yellow;
		}

		return Color.white;
	}

    /// <summary>
    /// A plain cast with no range check, so an out-of-range grade byte gives an enum value that may
    /// have no name.
    /// </summary>
    public NItemGradeName GetItemGrade()
    {
        return (NItemGradeName)m_ItemGrade;
    }

    public string GetItemDescNS()
    {
        return NUtil.Localize(m_ItemDesc);
	}

    /// <summary>
    /// 아이템 등급으로 비교. 정렬 && 큰수 차순
    /// </summary>
    public static int ComparerGradeBig(NItemData a, NItemData b)
    {
        if (a.m_ItemGrade > b.m_ItemGrade)
        {
            return -1;
        }
        else if (a.m_ItemGrade < b.m_ItemGrade)
        {
            return 1;
        }

        return 0;
    } // ComparerGradeBig ()

    /// <summary>
    /// 아이템 등급으로 비교. 정렬 && 작은수 차순
    /// </summary>
    public static int ComparerGradeSmall(NItemData a, NItemData b)
    {
        if (a.m_ItemGrade < b.m_ItemGrade)
        {
            return -1;
        }
        else if (a.m_ItemGrade > b.m_ItemGrade)
        {
            return 1;
        }

        return 0;
    } // ComparerGradeSmall ()

    public bool IsEquipmentItem()
    {
        switch (m_ItemType)
        {
            case NItemType.Weapon:
            case NItemType.Armor:
            case NItemType.Gloves:
            case NItemType.Shose:
            case NItemType.Ring:
            case NItemType.Necklace:
            case NItemType.RuneAd:
            case NItemType.RuneAp:
            case NItemType.RuneArmor:
                return true;
        }

        return false;
    } // IsEquipmentItem ()

    public bool IsRuneItem()
    {
        switch (m_ItemType)
        {
            case NItemType.RuneAd:
            case NItemType.RuneAp:
            case NItemType.RuneArmor:
                return true;
        }

        return false;
    }

    public bool IsLotteryItem()
    {
        switch (m_ItemType)
        {
            case NItemType.HighCardLottery:
            case NItemType.HighItemLottery:
            case NItemType.NorCardLottery:
            case NItemType.NorItemLottery:
            case NItemType.ChoiceItemLottery:
            case NItemType.ChoiceCardLottery:
            case NItemType.PeriodChoiceCardLottery:
            case NItemType.AttendChoiceCardLottery:
            case NItemType.PeriodChoiceItemLottery:
            case NItemType.PeriodCardLottery:
            case NItemType.PeriodItemLottery:
                return true;
        }

        return false;
    } // IsLotteryItem ()

    /// <summary>
    /// Treats both Count and Instant use types as counted items.
    /// </summary>
    public bool IsCountItem()
    {
        return (m_ItemUseType == NItemUseType.Count || m_ItemUseType == NItemUseType.Instant);
    }

    /// <summary>
    /// 스택가능한 재화 아이템.
    /// </summary>
    public bool IsWealthItem()
    {
        switch (m_ItemType)
        {
            case NItemType.Crystal:
            case NItemType.Dagger:
            case NItemType.Flag:
            case NItemType.Gold:
            case NItemType.Ruby:
            case NItemType.Diamond:
            case NItemType.Medal:
            case NItemType.LightKey:
            case NItemType.Portal:
            case NItemType.Skull:
            case NItemType.DailyDungeon:
            case NItemType.Honor:
            case NItemType.Scales:
                return true;
        }


        return false;
    } // IsWealthItem ()

    public bool IsHideBuff {
        get { return (m_ItemType == NItemType.BuffItem); }
    }

    public bool IsDevilCrystal {
        get { return (m_ItemType == NItemType.DevilCrystal); }
    }

    public bool IsEnhanceMaterial
    {
        get { return (m_ItemType == NItemType.MaterialEnhance); }
    }

    public bool IsMaterial()
    {
        switch (m_ItemType)
        {
            case NItemType.Material:
            case NItemType.MaterialDevilStone:
            case NItemType.MatSkillWater:
            case NItemType.MatSkillFire:
            case NItemType.MatSkillWind:
            case NItemType.MatSkillEarth:
            case NItemType.MatSkillDark:
            case NItemType.MatSkillLight:
            case NItemType.MatSkillSuper:
            case NItemType.MaterialAmplify:
            case NItemType.BrokeAmplifyProtect:
            case NItemType.CardPeriodRemove:
            case NItemType.ItemPeriodRemove:
            case NItemType.WePeriodRemove:
            case NItemType.ArPeriodRemove:
            case NItemType.AcPeriodRemove:
            case NItemType.TranscendenceKeep:
            case NItemType.RebornMaterial:
            case NItemType.MoneyMaterial:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Reports enhance materials as Weapon so they fall under the weapon type; every other type
    /// maps to itself.
    /// </summary>
    public NItemType BookItemType
    {
        get
        {
            if (m_ItemType == NItemType.MaterialEnhance)
                return NItemType.Weapon;

            return m_ItemType;
        }
    }

    /// <summary>
    /// Multiplies the grade factor by an amplifier and rounds up. For example, a factor of 90 with
    /// amp 1.05 gives 94.5, which becomes 95.
    /// </summary>
    public static uint EnhancePointFactorXamp(ushort grade, float amp)
    {
        return (uint)Mathf.CeilToInt(EnhancePointFactor(grade) * amp);
    }

    /// <summary>
    /// Points needed per enhance level grow with the square of the grade, and only grades 5 and 6
    /// get an extra multiplier. Grade 3 gives 9 times ITEM_ENHANCE_POINT_FACTOR. Convert.ToUInt32
    /// rounds a fractional product to the nearest whole number and throws OverflowException if the
    /// product is negative or too large. Grade 0 gives 0.
    /// </summary>
    public static uint EnhancePointFactor(ushort grade)
    {
        float factor = 1.0f;
        
        if (grade == 5) factor = (float)NConstantsCS.ItemEnhanceDefine.ITEM_ENHNACE_PINT_5_GRADE_FACTOR;            
        else if (grade == 6) factor = (float)NConstantsCS.ItemEnhanceDefine.ITEM_ENHNACE_PINT_6_GRADE_FACTOR;

        return Convert.ToUInt32((grade * grade * NConstantsCS.ItemEnhanceDefine.ITEM_ENHANCE_POINT_FACTOR * factor));
    }

    /// <summary>
    /// Uses integer division, so partial progress is dropped. With a factor of 90, 200 points gives
    /// level 2. The result is capped at MAX_ITEM_ENHANCE_LEVEL.
    /// </summary>
    public static ushort EnhancePoint2Enhance(ushort grade, uint point)
    {
        if (point == 0)
            return 0;

        uint enhancePointFactor = EnhancePointFactor(grade);

        // A zero factor, for example at grade 0, would otherwise cause a division by zero.
        if (enhancePointFactor == 0)
            return 0;

        return (ushort)Mathf.Clamp((point / enhancePointFactor), 0, NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_LEVEL);
    }

    /// <summary>
    /// The inverse of EnhancePoint2Enhance: the point total at which a level starts. Level 2 with a
    /// factor of 90 starts at 180.
    /// </summary>
    public static uint Enhance2EnhancePoint(ushort grade, ushort enhance)
    {
        return (EnhancePointFactor(grade) * enhance);
    }

    /// <summary>
    /// True only while the points are strictly below the threshold for the maximum level; reaching
    /// it exactly already counts as not possible.
    /// </summary>
    public static bool IsEnhancePossible(ushort grade, uint enhancePoint)
    {
        uint enhanceLimitPoint = Enhance2EnhancePoint(grade, NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_LEVEL);

        if (enhanceLimitPoint > enhancePoint)
            return true;

        return false;
    }

    /// <summary>
    /// Returns, through the ref parameters, the current level and the fraction of progress toward
    /// the next level.
    /// </summary>
    public static void EnhanceCalculator(ushort grade, uint point, ref int enhance, ref float percent)
    {
        ushort enhanceLevel = EnhancePoint2Enhance(grade, point);

        enhance = (int)enhanceLevel;
        percent = 0.0f;

        // At the cap, percent stays 0 because there is no next level to measure against.
        if (enhanceLevel >= NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_LEVEL)
            return;
            
        int enhanceLimitPoint = (int)Enhance2EnhancePoint(grade, enhanceLevel);       
        int enhanceLimitPointNext = (int)Enhance2EnhancePoint(grade, (ushort)(enhanceLevel + 1));

        // Example: a factor of 90 and 200 points give level 2. That level starts at 180 and the
        // next at 270, so the denominator is 90, the numerator is 20 and percent is about 0.22.
        // The clamps keep the numerator between 0 and the denominator, so percent stays between 0
        // and 1.
        int denominator = Mathf.Clamp(enhanceLimitPointNext - enhanceLimitPoint, 0, enhanceLimitPointNext);
        int numerator = Mathf.Clamp((int)point - enhanceLimitPoint, 0, denominator);

        // The denominator is 0 when the factor is 0; percent then stays 0.
        if (denominator != 0)
            percent = Convert.ToSingle(numerator) / Convert.ToSingle(denominator);
    }
}

/// <summary>
/// A data-only record with no methods; each instance only stores the values assigned to its fields.
/// </summary>
public class NTransformationData
{
    public int m_TransformationIndex;
    public string m_TransformationName;
    public string m_TransformationPath;
    public int m_TransformationMana;
    public int m_TransformationLevel;
	public float m_TransformationRemainHpPersent;
}
