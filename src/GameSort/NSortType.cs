/*
 * Defines item filter and sort categories and the static helpers that turn them into localized
 * labels, item-type lists and comparison results. The two comparers match the Comparison<T> shape,
 * where a negative result puts the first argument earlier, so they can drive a List sort.
 * SortNetMember reads its key and direction from the static fields sm_MemberSort and
 * sm_MemberSortHigh, so those must be set before a sort starts and left alone while it runs.
 * CardAbilitySort takes its key and direction as arguments instead. ConvertFilterToItem only adds
 * to the caller's list, so several filters can be merged into one item-type set.
 */
using System;
using System.Collections.Generic;

namespace GameSort
{
    /// <summary>
    /// 필터 유형
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        /// All has no case in ConvertFilterToItem, so it adds no item types. Etc collects every
        /// item type that the other members don't claim.
        /// </summary>
        All,
        Weapon,
        Armor,
        Gloves,
        Shose,
        Ring,
        Necklace,
        Devil,
        Etc,
    }

    /// <summary>
    /// 정렬 유형
    /// </summary>
    public enum SortType
    {
        /// <summary>
        /// None through Job fall to the default branch of CardAbilitySort and order cards by
        /// initial grade. Attack through Mana multiply a stat by a card factor, and Critical uses
        /// the raw initial value.
        /// </summary>
        None,
        Grade,		// 등급
        Elemental,	// 속성
        Job,		// 직업
        Attack,		// 물리공격력

        Magic,		// 마법공격력
        Defence,	// 물리방어력
        Regist,		// 마법방어력
        Life,		// 체력
        Mana,		// 마나

        Critical,	// 크리티컬 확률
    }

    /// <summary>
    /// 정렬 방식
    /// </summary>
    public static class SortTool
    {
        // Members 정렬할때 쓰는 함수
        public static int SortNetMember(NetGuildMemberInfo m1, NetGuildMemberInfo m2)
        {
            // A null argument sorts after any non-null one, so null members end up at the end of
            // the list.
            if(m1 == null)
            {
                return 1;
            }

            if(m2 == null)
            {
                return -1;
            }

            // Both keys start at 0, so a sm_MemberSort value with no case below leaves them equal
            // and the order is decided by nickname alone.
            double c1p = 0;
            double c2p = 0;

            switch(sm_MemberSort)
            {
            // Authority ranks Master as 5 and SubMaster as 4. Every other grade scores 0, so
            // ordinary members tie and fall through to the nickname comparison.
            case NGuildMemberSort.Authority:
                switch (m1.guild_member_grade)
                {
                case NGuildGrade.Master:
                    c1p = 5;
                    break;
                case NGuildGrade.SubMaster:
                    c1p = 4;
                    break;
                default:
                    c1p = 0;
                    break;
                }

                switch (m2.guild_member_grade)
                {
                case NGuildGrade.Master:
                    c2p = 5;
                    break;
                case NGuildGrade.SubMaster:
                    c2p = 4;
                    break;
                default:
                    c2p = 0;
                    break;
                }
                break;
            case NGuildMemberSort.BattlePoint:
                c1p = m1.battle_point;
                c2p = m2.battle_point;
                break;
            case NGuildMemberSort.Contribution:
                c1p = m1.contributiveness;
                c2p = m2.contributiveness;
                break;
            case NGuildMemberSort.Tax:
                c1p = m1.tax;
                c2p = m2.tax;
                break;
            }

            // With sm_MemberSortHigh set, the larger key comes first. For battle points 900 and
            // 700 this returns -1, and the 900 member is placed ahead.
            if(c1p > c2p)
            {
                return sm_MemberSortHigh ? -1 : 1;
            }

            if(c1p < c2p)
            {
                return sm_MemberSortHigh ? 1 : -1;
            }

            // Equal Contribution or Tax values are broken by their update time. In High mode the
            // member with the earlier update is placed first.
            if(sm_MemberSort == NGuildMemberSort.Contribution)
            {
                if(DateTime.Compare(m1.contributiveness_update_dt, m2.contributiveness_update_dt) < 0)
                {
                    return sm_MemberSortHigh ? -1 : 1;
                }
                else if(DateTime.Compare(m1.contributiveness_update_dt, m2.contributiveness_update_dt) > 0)
                {
                    return sm_MemberSortHigh ? 1 : -1;
                }
            }
            else if(sm_MemberSort == NGuildMemberSort.Tax)
            {
                if(DateTime.Compare(m1.tax_update_dt, m2.tax_update_dt) < 0)
                {
                    return sm_MemberSortHigh ? -1 : 1;
                }
                else if(DateTime.Compare(m1.tax_update_dt, m2.tax_update_dt) > 0)
                {
                    return sm_MemberSortHigh ? 1 : -1;
                }
            }

            // The nickname is the last resort. string.Compare gives ascending names in High mode
            // and the sign is flipped otherwise, so names run opposite to the numeric keys.
            int sort = string.Compare(m1.user_nickname, m2.user_nickname);
            if (!sm_MemberSortHigh)
                sort *= -1;

            return sort;
        }

        /// <summary>
        /// Maps each filter to a localization key passed to NUtil.Localize. Devil uses a key from
        /// the item-making sort labels, and any value outside the listed cases returns
        /// string.Empty.
        /// </summary>
        public static string GetFilterString(FilterType eType)
        {
            switch (eType)
            {
            case FilterType.All :
                return NUtil.Localize("Label_Item_All");

            case FilterType.Weapon :
                return NUtil.Localize("Label_Item_Weapon");

            case FilterType.Armor :
                return NUtil.Localize("Label_Item_Armor");

            case FilterType.Gloves :
                return NUtil.Localize("Label_Item_Gloves");

            case FilterType.Shose :
                return NUtil.Localize("Label_Item_Shoes");

            case FilterType.Ring :
                return NUtil.Localize("Label_Item_Ring");

            case FilterType.Necklace :
                return NUtil.Localize("Label_Item_Necklace");

            case FilterType.Devil :
                return NUtil.Localize("Label_MakeItem_Sort_9");

            case FilterType.Etc :
                return NUtil.Localize("Label_Item_Category_Etc");
            }

            return string.Empty;
        }

        /// <summary>
        /// Adds the NItemType values covered by a filter to itemtypes, checking Contains first so
        /// repeated calls never create duplicates. A null list throws for every filter except All,
        /// which has no case and leaves the list unchanged.
        /// </summary>
        public static void ConvertFilterToItem(FilterType eType, ref List<NItemType> itemtypes)
        {
            switch (eType)
            {
            case FilterType.Weapon :
                if(!itemtypes.Contains(NItemType.Weapon)) {
                    itemtypes.Add(NItemType.Weapon);
                }
                // 강화재료에 무기용이 있으므로 함께 표시해 준다.
                if(!itemtypes.Contains(NItemType.MaterialEnhance)) {
                    itemtypes.Add(NItemType.MaterialEnhance);
                }
                break;

            case FilterType.Armor :
                if(!itemtypes.Contains(NItemType.Armor)) {
                    itemtypes.Add(NItemType.Armor);
                }
                break;

            case FilterType.Gloves :
                if(!itemtypes.Contains(NItemType.Gloves)) {
                    itemtypes.Add(NItemType.Gloves);
                }
                break;

            case FilterType.Shose :
                if(!itemtypes.Contains(NItemType.Shose)) {
                    itemtypes.Add(NItemType.Shose);
                }
                break;

            case FilterType.Ring :
                if(!itemtypes.Contains(NItemType.Ring)) {
                    itemtypes.Add(NItemType.Ring);
                }
                break;

            case FilterType.Necklace :
                if(!itemtypes.Contains(NItemType.Necklace)) {
                    itemtypes.Add(NItemType.Necklace);
                }
                break;

            case FilterType.Devil :
                if(!itemtypes.Contains(NItemType.DevilCrystal)) {
                    itemtypes.Add(NItemType.DevilCrystal);
                }
                break;

            case FilterType.Etc :
                // Walks every value from None up to Max, excluding Max. None is included, and
                // every type not mapped by another filter lands in Etc.
                for(NItemType eIndex = NItemType.None;eIndex < NItemType.Max;++eIndex)
                {
                    // These eight types are exactly the ones the other filter cases add, so Etc
                    // never overlaps them. A new filter case needs its type added here as well.
                    if(eIndex == NItemType.Weapon ||
                       eIndex == NItemType.MaterialEnhance ||
                       eIndex == NItemType.Armor ||
                       eIndex == NItemType.Gloves ||
                       eIndex == NItemType.Shose ||
                       eIndex == NItemType.Ring ||
                       eIndex == NItemType.Necklace ||
                       eIndex == NItemType.DevilCrystal)
                        continue;
                    if(!itemtypes.Contains(eIndex)) {
                        itemtypes.Add(eIndex);
                    }
                }
                break;
            }
        }

        /// <summary>
        /// Uses the same lookup pattern as GetFilterString, but for sort labels. Attack through
        /// Critical reuse the item-making sort keys numbered 2 to 8.
        /// </summary>
        public static string GetSortString(SortType eType)
        {
            switch (eType)
            {
            case SortType.None :
                return NUtil.Localize("Label_Hero_Sort_0");

            case SortType.Grade :
                return NUtil.Localize("Label_Hero_Sort_1");

            case SortType.Elemental :
                return NUtil.Localize("Label_Hero_Sort_Elemental");

            case SortType.Job :
                return NUtil.Localize("Label_Hero_Sort_Job");

            case SortType.Attack :
                return NUtil.Localize("Label_MakeItem_Sort_2");

            case SortType.Magic :
                return NUtil.Localize("Label_MakeItem_Sort_3");

            case SortType.Defence :
                return NUtil.Localize("Label_MakeItem_Sort_4");

            case SortType.Regist :
                return NUtil.Localize("Label_MakeItem_Sort_5");

            case SortType.Life :
                return NUtil.Localize("Label_MakeItem_Sort_6");

            case SortType.Mana :
                return NUtil.Localize("Label_MakeItem_Sort_7");

            case SortType.Critical :
                return NUtil.Localize("Label_MakeItem_Sort_8");
            }

            return string.Empty;
        }

        // 카드 인벤 기본
        public static SortType[] CardInvenDefault = new SortType[]{
            SortType.None,
            SortType.Grade,
            SortType.Elemental,
            SortType.Job,
        };

        // 카드 성장재료
        public static SortType[] CardInvenMaterial = new SortType[]{
            SortType.Grade,
            SortType.Elemental,
            SortType.Job,
        };

        // 카드 인벤 특성
        public static SortType[] CardInvenSpecial = new SortType[]{
            SortType.Grade,
            SortType.Attack,
            SortType.Magic,
            SortType.Defence,
            SortType.Regist,
            SortType.Life,
            SortType.Mana,
            SortType.Critical,
        };

        #region NCardInvenGui Sort

        /// <summary>
        /// These are process-wide settings read by SortNetMember on every comparison, and true
        /// means larger values first. Changing them between sorts changes the order of every list
        /// sorted with that comparer.
        /// </summary>
        public static bool sm_MemberSortHigh = true;
        public static NGuildMemberSort sm_MemberSort = NGuildMemberSort.Authority;

        /// <summary>
        /// Orders two cards by the stat chosen with eSortType, largest first when isHigh is true.
        /// Missing card, ability or factor data, or the same card on both sides, returns 0, so such
        /// pairs are treated as equal.
        /// </summary>
        public static int CardAbilitySort(NCardData a, NCardData b, SortType eSortType, bool isHigh)
        {
            if (a == null || a.m_AbilityData == null || a.m_CardFactor == null || 
                b == null || b.m_AbilityData == null || b.m_CardFactor == null)
                return 0;

            if (a.Equals(b))
                return 0;

            float fa = 0;
            float fb = 0;

            switch(eSortType)
            {
            case SortType.Attack:
                // Each stat is the initial value cast to int and then scaled by the card's factor.
                // With an initial attack of 120 and a factor of 1.5, the key is 180.
                fa = (int)a.m_AbilityData.m_InitAD * a.m_CardFactor.m_FactorAD;
                fb = (int)b.m_AbilityData.m_InitAD * b.m_CardFactor.m_FactorAD;
                break;

            case SortType.Magic:
                fa = (int)a.m_AbilityData.m_InitAP * a.m_CardFactor.m_FactorAP;
                fb = (int)b.m_AbilityData.m_InitAP * b.m_CardFactor.m_FactorAP;
                break;

            case SortType.Defence:
                fa = (int)a.m_AbilityData.m_InitArmor * a.m_CardFactor.m_FactorArmor;
                fb = (int)b.m_AbilityData.m_InitArmor * b.m_CardFactor.m_FactorArmor;
                break;

            case SortType.Regist:
                fa = (int)a.m_AbilityData.m_InitResist * a.m_CardFactor.m_FactorResist;
                fb = (int)b.m_AbilityData.m_InitResist * b.m_CardFactor.m_FactorResist;
                break;

            case SortType.Life:
                fa = (int)a.m_AbilityData.m_InitHP * a.m_CardFactor.m_FactorHP;
                fb = (int)b.m_AbilityData.m_InitHP * b.m_CardFactor.m_FactorHP;
                break;

            case SortType.Mana:
                fa = (int)a.m_AbilityData.m_InitMana * a.m_CardFactor.m_FactorMana;
                fb = (int)b.m_AbilityData.m_InitMana * b.m_CardFactor.m_FactorMana;
                break;

            case SortType.Critical:
                // Critical compares the initial fatal chance directly, with no factor applied.
                fa = a.m_AbilityData.m_InitFatalChance;
                fb = b.m_AbilityData.m_InitFatalChance;
                break;

            default:
                // None, Grade, Elemental and Job all land here and compare initial grade.
                fa = a.m_InitGrade;
                fb = b.m_InitGrade;
                break;
            }

            // 어빌리티 수치가 같거나 등급 소팅이면 등급으로 비교
            if (fa == fb || eSortType == SortType.Grade) {
                fa = a.m_InitGrade;
                fb = b.m_InitGrade;
            }

            // Equal keys, including equal grades after the fallback, return 0. The float
            // comparison is exact, so 180 and 180.0001 are not a tie and grade is not consulted.
            if (fa > fb)
                return isHigh ? -1 : 1;
            else if (fa < fb)
                return isHigh ? 1 : -1;

            return 0;
        }

        #endregion
    }
}
