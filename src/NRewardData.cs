/*
 * Models one reward table entry as a list of reward sources and flattens them into RewardInfo
 * rows. Each NRewardBase subclass reports the inventory it pays into and a count range.
 * Chance-based sources also report the items or cards their chance table can yield, looked up
 * through NDataManager.sm_Instance. GetRewardAll turns every source into rows keyed by inventory
 * and index, summing counts for repeated items and cards. GetRewards first filters sources by
 * obtain-way flags and optional inventories, then keeps only the first row per item or card.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NRewardData
{
    /// <summary>
    /// Base for reward sources. The chance-table walk in GetItems and GetCards serves every
    /// subclass that does not override those methods.
    /// </summary>
    public abstract class NRewardBase
    {
        /// <summary>
        /// GetRewards treats this as bit flags and matches a source when any of its bits overlap
        /// the requested ways, so a source left at None never matches.
        /// </summary>
        public NRewardWay m_RewardObtain = NRewardWay.None; //어디서 주는 건가? ex)보스클리어/일반클리어/퍼스트 클리어/미션클리어

        #region abstract function

        /// <summary>
        /// None asks GetCount for a rolled count; Min and Max ask for the bounds, which the
        /// flattening methods use so their rows stay deterministic.
        /// </summary>
        public enum CountType     //계산 방식
        {
            None,
            Min,
            Max
        }

        public abstract int GetCount(CountType ct = CountType.None); //ex) 몇개를 주나

        #endregion

        /// <summary>
        /// Default is ItemInven; GetRewardAll and GetRewards switch on this value to choose between
        /// items, cards and wealth.
        /// </summary>
        public virtual NRewardReposit Reposit //인벤토리 종류를 반환
        { //ex) Gold창고에 주는건지, Item창고에 주는건지
            get { return NRewardReposit.ItemInven; }
        }

        public virtual NChanceTable GetChanceTable() //확률 테이블에 의한 리워드일 경우 null이 아니다.
        {
            return null;
        }

        public virtual bool IsChance
        {
            get { return false; }
        }

        public virtual float Chance
        {
            get { return 0; }
        }

        public virtual NItemData[] GetItems() //ChanceData에 의해 지정해 놓은 Item종류를 반환해준다.
        {
            //ChanceTable를 먼저 찾아온다
            NChanceTable chanceTable = GetChanceTable();
            // Sources without a chance table, such as NRewardAmountInfo, report no items.
            if (chanceTable == null)
                return null;
            //찾아온 ChanceTable 정보에 담겨진 리워드 옵션들을 하나의 리스트에 담는다.
            List<NItemData> itemList = new List<NItemData>();

            List<NChanceTable.NChanceInfo> chanceInfo = null;

            // Only a table whose inventory is ItemInven is walked; any other inventory leaves
            // chanceInfo null and the method returns null.
            if (chanceTable.m_RewardReposit == NRewardReposit.ItemInven)
                chanceInfo = chanceTable.m_ChanceInfoList;

            if (chanceInfo != null && chanceInfo.Count > 0)
            {
                for (int i = 0; i < chanceInfo.Count; i++)
                {
                    NChanceTable.NChanceInfo info = chanceInfo[i];
                    if (info == null)
                        continue;

                    List<NChanceTable.NChanceInfoData> RwdDataList = info.m_ChanceInfoData;

                    //리스트에 모든 리워드 옵션 정보가 담겨졌다면, 조건에 맞는 itemIndex를 리스트에 넣어준다.
                    if (RwdDataList != null && RwdDataList.Count > 0)
                    {
                        for (int j = 0; j < RwdDataList.Count; j++)
                        {
                            NChanceTable.NChanceInfoData rwdInfo = RwdDataList[j];
                            if (rwdInfo == null)
                                continue;

                            // Each entry's m_DataId selects chance data whose list holds the
                            // candidate item ids; the manager is used here without a null check,
                            // so it must exist.
                            NChanceTableData itemData = NDataManager.sm_Instance.FindChanceTableData(rwdInfo.m_DataId);

                            if (itemData != null && itemData.m_DataList != null && itemData.m_DataList.Count > 0)
                            {
                                for (int k = 0; k < itemData.m_DataList.Count; k++)
                                {
                                    // Ids of 0 or below are skipped before any item lookup.
                                    if (itemData.m_DataList[k] != null && itemData.m_DataList[k].m_DataID > 0)
                                    {
                                        NItemData item = NDataManager.sm_Instance.FindItemData(itemData.m_DataList[k].m_DataID);

                                        // An item listed under several entries appears only once
                                        // in the result.
                                        if (item != null && !itemList.Contains(item))
                                            itemList.Add(item);
                                    }
                                }
                            }

                        }
                    }

                }
            }

            // An empty list becomes null, so callers see null both for no table and for a table
            // with no resolvable items.
            return (itemList != null && itemList.Count > 0 ? itemList.ToArray() : null);
        }

        /// <summary>
        /// Mirror of GetItems for tables paying into CardInven: the same three-level walk,
        /// resolving ids with FindCardData and dropping duplicates.
        /// </summary>
        public virtual NCardData[] GetCards() //ChanceData에 의해 지정해 놓은 Card종류를 반환해준다.
        {
            //ChanceTable를 먼저 찾아온다
            NChanceTable chanceTable = GetChanceTable();
            if (chanceTable == null)
                return null;
            //찾아온 ChanceTable 정보에 담겨진 리워드 옵션들을 하나의 리스트에 담는다.
            List<NCardData> cardList = new List<NCardData>();
            //리워드가 card인지 확인 먼저 해준다
            List<NChanceTable.NChanceInfo> chanceInfo = null;

            if (chanceTable.m_RewardReposit == NRewardReposit.CardInven)
                chanceInfo = chanceTable.m_ChanceInfoList;

            if (chanceInfo != null && chanceInfo.Count > 0)
            {
                for (int i = 0; i < chanceInfo.Count; i++)
                {
                    NChanceTable.NChanceInfo info = chanceInfo[i];
                    if (info == null)
                        continue;

                    List<NChanceTable.NChanceInfoData> ChanceInfoDataList = info.m_ChanceInfoData; //리워드 옵션들은 ChanceData안에 있다.

                   //리스트에 모든 리워드 옵션 정보가 담겨졌다면, 조건에 맞는 cardIndex를 리스트에 넣어준다.
                    if (ChanceInfoDataList != null && ChanceInfoDataList.Count > 0)
                    {
                        for (int j = 0; j < ChanceInfoDataList.Count; j++)
                        {
                            NChanceTable.NChanceInfoData rwdInfo = ChanceInfoDataList[j];
                            if (rwdInfo == null)
                                continue;

                            NChanceTableData cardData = NDataManager.sm_Instance.FindChanceTableData(rwdInfo.m_DataId);

                            if (cardData != null && cardData.m_DataList != null && cardData.m_DataList.Count > 0)
                            {
                                for (int k = 0; k < cardData.m_DataList.Count; k++)
                                {
                                    if (cardData.m_DataList[k] != null && cardData.m_DataList[k].m_DataID > 0)
                                    {
                                        NCardData card = NDataManager.sm_Instance.FindCardData(cardData.m_DataList[k].m_DataID);

                                        if (card != null && !cardList.Contains(card))
                                            cardList.Add(card);
                                    }
                                }
                            }
                        }
                    }


                }
            }

            // Also null rather than empty when no card resolves.
            return (cardList != null && cardList.Count > 0 ? cardList.ToArray() : null);
        }
    }

    // 일반 아이템
    public class NRewardBaseItem : NRewardBase
    {
        /// <summary>
        /// Item index that RewardItem resolves again on every access.
        /// </summary>
        public int m_RewardItem;
        public float m_ObtainChance = 0.0f;
        public int m_CountMin;
        public int m_CountMax;

        public NItemData RewardItem
        {
            get { return (NDataManager.sm_Instance != null ? NDataManager.sm_Instance.FindItemData(m_RewardItem) : null); }
        }

        /// <summary>
        /// The table comes from the item's m_ChanceId, which IsChance also checks; the GetItems
        /// override below does not use it.
        /// </summary>
        public override NChanceTable GetChanceTable()
        {
            return (RewardItem != null ? NDataManager.sm_Instance.FindChanceTable(RewardItem.m_ChanceId) : null);
        }

        public override bool IsChance
        {
            get { return (RewardItem != null ? (NDataManager.sm_Instance.FindChanceTable(RewardItem.m_ChanceId) != null) : false); }
        }

        public override float Chance
        {
            get { return m_ObtainChance; }
        }

        public override int GetCount(CountType ct = CountType.None)
        {
            switch (ct)
            {
                case CountType.Min: return m_CountMin;
                case CountType.Max: return m_CountMax;
            }
            // An equal or reversed range returns the minimum without rolling: min 5 and max 2 give
            // 5.
            if (m_CountMin >= m_CountMax) return m_CountMin;
            // Unity's integer Random.Range excludes the upper bound, so one is added and with min 1
            // and max 3 the roll is 1, 2 or 3. A minimum of zero or below always yields 0.
            return (m_CountMin > 0 ? UnityEngine.Random.Range(m_CountMin, m_CountMax + 1) : 0);
        }

        public override NItemData[] GetItems()
        {
            // Yields just this item, bypassing the base chance-table walk; when the index does not
            // resolve the array holds one null entry, which both flattening loops skip.
            return new NItemData[] { RewardItem };
        }
    }

    // 정해진 Chance에 의한 아이템 지급
    public class NRewardChanceItem : NRewardBase
    {
        /// <summary>
        /// Item whose m_ChanceId names the chance table; unlike RewardItem, this lookup does not
        /// test the manager for null.
        /// </summary>
        public int m_RewardChanceItem;
        public int m_Count;

        public NItemData RewardChanceItem
        {
            get { return NDataManager.sm_Instance.FindItemData(m_RewardChanceItem); }
        }

        public override NChanceTable GetChanceTable()
        {
            return (RewardChanceItem != null ? NDataManager.sm_Instance.FindChanceTable(RewardChanceItem.m_ChanceId) : null);
        }

        public override bool IsChance
        {
            get { return (RewardChanceItem != null ? (NDataManager.sm_Instance.FindChanceTable(RewardChanceItem.m_ChanceId) != null) : false); }
        }

        public override int GetCount(CountType ct = CountType.None)
        {
            // Ignores the count type, so Min, Max and a rolled count are all m_Count.
            return m_Count;
        }

        public override NItemData[] GetItems()
        {
            // Null rather than a one-null array when the index does not resolve; Chance stays at
            // the base value 0.
            return (RewardChanceItem != null ? new NItemData[] { RewardChanceItem } : null);
        }
    }

    // 챈스에 의한 보상.
    public class NRewardChance : NRewardBase
    {
        /// <summary>
        /// Held directly; it also decides Reposit, so its inventory steers both flattening
        /// switches.
        /// </summary>
        public NChanceTable m_ChanceTable = null;
        public float m_ObtainChance = 0.0f;
        public int m_CountMin;
        public int m_CountMax;

        public override NChanceTable GetChanceTable()
        {
            return m_ChanceTable;
        }

        public override bool IsChance
        {
            get { return true; }
        }

        public override float Chance
        {
            get { return m_ObtainChance; }
        }

        public override NRewardReposit Reposit
        {
            get
            {
                // Without a table the source reports None, which matches no case in the flattening
                // switches and so adds no rows.
                if (m_ChanceTable != null)
                    return (m_ChanceTable.m_RewardReposit);
                return NRewardReposit.None;
            }
        }

        public override int GetCount(CountType ct = CountType.None)
        {
            switch (ct)
            {
                case CountType.Min: return m_CountMin;
                case CountType.Max: return m_CountMax;
            }
            // Same rule as NRewardBaseItem: equal or reversed bounds give the minimum, and the
            // upper bound is made inclusive.
            if (m_CountMin >= m_CountMax) return m_CountMin;
            return (m_CountMin > 0 ? UnityEngine.Random.Range(m_CountMin, m_CountMax + 1) : 0);
        }
    }

    // 전투력, 집중력, 경력치, 경험치, 골드, 엔젤코인 등등.
    public class NRewardAmountInfo : NRewardBase
    {
        /// <summary>
        /// Wealth inventory paid into, such as GoldInven; the count range carries the amount.
        /// </summary>
        public NRewardReposit m_Reposit = NRewardReposit.None;

        public float m_ObtainChance = 0.0f;
        public int m_CountMin;
        public int m_CountMax;

        public override float Chance
        {
            get { return m_ObtainChance; }
        }

        public override NRewardReposit Reposit
        {
            get { return m_Reposit; }
        }

        public override int GetCount(CountType ct = CountType.None)
        {
            switch (ct)
            {
                case CountType.Min: return m_CountMin;
                case CountType.Max: return m_CountMax;
            }
            // Same count rule as the other ranged sources; a range of 100 to 100 always pays
            // exactly 100.
            if (m_CountMin >= m_CountMax) return m_CountMin;
            return (m_CountMin > 0 ? UnityEngine.Random.Range(m_CountMin, m_CountMax + 1) : 0);
        }
    }

    public int m_RewardIndex;                                   //리워드 인덱스
    /// <summary>
    /// When positive, RepresentativeReward builds an item reward from this index instead of using
    /// the first listed source.
    /// </summary>
    public int m_RepresentativeItemIndex;                       //대표 아이템 인덱스
    public int m_RewardAccountExp;                              //유저 경험치 -> 유저가 얻는 경험치 (계정레벨)
    public int m_RewardCardExp;                                 //카드 경험치 -> 카드가 얻는 경험치 (카드레벨)
    /// <summary>
    /// Order matters: RepresentativeReward falls back to the first entry, and GetReward returns the
    /// first row.
    /// </summary>
    public List<NRewardBase> m_Rewards = new List<NRewardBase>();

    public NRewardData()
    {
    }

    public void AddReward(NRewardBase reward)
    {
        m_Rewards.Add(reward);
    }

    public NRewardBase RepresentativeReward()
    {
        // The built reward is not added to m_Rewards and keeps obtain way None; with min 1 and max
        // left at 0, GetCount() returns 1 while the Max count is 0.
        if (m_RepresentativeItemIndex > 0)
        {
            NRewardBaseItem rewardBaseItem = new NRewardBaseItem();
            rewardBaseItem.m_RewardItem = m_RepresentativeItemIndex;
            rewardBaseItem.m_CountMin = 1;
            return rewardBaseItem;
        }
        else if (m_Rewards.Count > 0)
            return m_Rewards[0];
        return null;
    }

    public static NRewardWay ToRewardObtain(string str)
    {
     
        // Null or empty text maps to None without logging, unlike an unknown name.
        if (string.IsNullOrEmpty(str))
            return NRewardWay.None;

        NRewardWay Types = NRewardWay.None;
        // Enum.Parse also accepts comma-separated names and combines their bits, which matches the
        // flag use in GetRewards.
        try { Types = (NRewardWay)Enum.Parse(typeof(NRewardWay), str); }
        catch (Exception)
        {
            Debug.LogErrorFormat("RewardObtain Error, Can not find {0}", str);
            return NRewardWay.None;
        }

        return Types;

    }

    public static bool IsWealthType(NRewardReposit reposit) //ex) 재물류 리워드는 NRewardReposit(창고)로부터 온다   
    {
        // Covers the same nine inventories as the wealth cases in GetRewardAll and GetRewards;
        // keep the three lists in step.
        switch (reposit)
        {
            case NRewardReposit.GoldInven:
            case NRewardReposit.RubyInven:
            case NRewardReposit.FlagInven:
            case NRewardReposit.CrystalInven:
            case NRewardReposit.DiamondInven:
            case NRewardReposit.HonorInven:
            case NRewardReposit.ScalesInven:
            case NRewardReposit.SealInven:
            case NRewardReposit.TrophyInven:
                return true;
        }
        return false;
    }

    /// <summary>
    /// One flattened row: index is an item index, a card index or a wealth data index, depending on
    /// reposit, and min and max are count bounds, not a rolled count.
    /// </summary>
    public class RewardInfo
    {
        public NRewardWay obtain;
        public NRewardReposit reposit;
        public int index;
        public int min = 0;
        public int max = 0;
    }
    
    public List<RewardInfo> GetRewardAll()
    {
        // Null only when there are no sources; sources that produce no rows give an empty list.
        if (m_Rewards == null || m_Rewards.Count <= 0)
            return null;

        List<RewardInfo> rewardList = new List<RewardInfo>();
        foreach (NRewardBase reward in m_Rewards)
        {
            switch (reward.Reposit) //창고를 돌려 넣는다. ex창고) goldInven, RubyInven, ItemInven, CardInven
            {
                case NRewardReposit.ItemInven:

                    // For a chance source, every item its table can yield gets the source's whole
                    // count range, not a share of it.
                    NItemData[] itemDatas = reward.GetItems(); //chanceData
                    if (itemDatas != null)
                    {
                        foreach (NItemData itemdata in itemDatas)
                        {
                            if (itemdata == null)
                                continue;

                            // Rows are keyed by inventory and index, so the same item from two
                            // sources merges: item 100 paying 1 to 2 and again 3 to 5 becomes one
                            // row of 4 to 7, keeping the first source's obtain way.
                            RewardInfo info = rewardList.Find(s => s.reposit == NRewardReposit.ItemInven && s.index == itemdata.m_ItemIndex);

                            if (info != null)
                            {
                                info.min += reward.GetCount(NRewardBase.CountType.Min);
                                info.max += reward.GetCount(NRewardBase.CountType.Max);
                            }
                            else
                            {
                                info = new RewardInfo();

                                info.index = itemdata.m_ItemIndex;
                                info.obtain = reward.m_RewardObtain;
                                info.reposit = NRewardReposit.ItemInven;
                                info.min = reward.GetCount(NRewardBase.CountType.Min);
                                info.max = reward.GetCount(NRewardBase.CountType.Max);

                                rewardList.Add(info);
                            }
                        }
                    }

                    break;
                case NRewardReposit.CardInven:
                    //카드 종류를 받아옴. (card에 해당되는 정보 중 id(즉 data))
                    NCardData[] cardDatas = reward.GetCards();
                    if (cardDatas != null)
                    {
                        foreach (NCardData carddata in cardDatas)
                        {
                            if (carddata == null)
                                continue;

                            RewardInfo info = rewardList.Find(s => s.reposit == NRewardReposit.CardInven && s.index == carddata.m_CardIndex);
                            //같은 종류에 대한 리워드가 들어와 info가 null값이 아니라면, 수량만 더해주면 된다.
                            if (info != null)
                            {
                                info.min += reward.GetCount(NRewardBase.CountType.Min);
                                info.max += reward.GetCount(NRewardBase.CountType.Max);
                            }
                            //최초로 등록되는 리워드의 경우, 새로 만들어서 리워드 리스트에 추가한다.
                            else
                            {
                                info = new RewardInfo();

                                info.index = carddata.m_CardIndex;
                                info.obtain = reward.m_RewardObtain;
                                info.reposit = NRewardReposit.CardInven;
                                info.min = reward.GetCount(NRewardBase.CountType.Min);
                                info.max = reward.GetCount(NRewardBase.CountType.Max);

                                rewardList.Add(info);
                            }

                        }
                    }

                    break;
                case NRewardReposit.GoldInven:
                case NRewardReposit.RubyInven:
                case NRewardReposit.FlagInven:
                case NRewardReposit.CrystalInven:
                case NRewardReposit.DiamondInven:
                case NRewardReposit.HonorInven:
                case NRewardReposit.ScalesInven:
                case NRewardReposit.SealInven:
                case NRewardReposit.TrophyInven:

                    // Wealth rows are never merged, so two gold sources give two rows; a data
                    // index of 0 or below drops the source.
                    int dataIndex = NConstants.GetWealthDataIndex(reward.Reposit);

                    if (dataIndex > 0)
                    {
                        RewardInfo info = new RewardInfo();

                        info.index = dataIndex;
                        info.obtain = reward.m_RewardObtain;
                        info.reposit = reward.Reposit;
                        info.min = reward.GetCount(NRewardBase.CountType.Min);
                        info.max = reward.GetCount(NRewardBase.CountType.Max);

                        rewardList.Add(info);
                    }


                    break;
            }
        }

        return rewardList;
    }

    public RewardInfo GetReward(NRewardWay[] ways, NRewardReposit[] reposit = null)
    {
        // Only the first row is kept, in m_Rewards order after filtering; null when nothing
        // matches.
        RewardInfo[] rds = GetRewards(ways, reposit);

        if (rds != null && rds.Length > 0)
        {
            return rds[0];
        }

        return null;
    }
    public RewardInfo[] GetRewards(NRewardWay[] ways, NRewardReposit[] reposit = null)
    {
        // The ways are ORed into one flag set, so passing A and B matches any source carrying A or
        // B; a null or empty array leaves None and the result is null.
        NRewardWay mergeWays = NRewardWay.None;
        
        if(ways != null)
        {
            foreach (NRewardWay way in ways)
                mergeWays |= way;
        }

        return GetRewards(mergeWays, reposit);
    }
    public RewardInfo[] GetRewards(NRewardWay ways, NRewardReposit[] reposit = null)
    {
        if (ways == NRewardWay.None)
            return null;

        List<NRewardBase> mergeRewards = null;

        if (reposit == null)
        {
            mergeRewards = m_Rewards.FindAll(s => (s.m_RewardObtain & ways) != 0);
        }
        else
        {
            // When inventories are given, the source's Reposit must equal one of them; an empty
            // array filters out every source and the result is null.
            mergeRewards = m_Rewards.FindAll(s => (s.m_RewardObtain & ways) != 0 && Array.FindIndex(reposit, f => f == s.Reposit) >= 0);
        }
      

        // Null when no source matches; matched sources that yield no rows give an empty array
        // instead.
        if (mergeRewards == null || mergeRewards.Count <= 0)
            return null;

        List<RewardInfo> rewardList = new List<RewardInfo>();
        foreach (NRewardBase reward in mergeRewards)
        {
            switch (reward.Reposit)
            {
                case NRewardReposit.ItemInven:

                    NItemData[] itemDatas = reward.GetItems();
                    if(itemDatas != null)
                    {
                        foreach (NItemData itemdata in itemDatas)
                        {
                            if (itemdata == null)
                                continue;

                            // Unlike GetRewardAll, repeats are not summed: the first source's
                            // counts and obtain way stay, and later sources for the same item are
                            // dropped.
                            if (rewardList.FindIndex(s => s.reposit == NRewardReposit.ItemInven && s.index == itemdata.m_ItemIndex) >= 0)
                                continue;

                            RewardInfo info = new RewardInfo();

                            info.index = itemdata.m_ItemIndex;
                            info.obtain = reward.m_RewardObtain;
                            info.reposit = NRewardReposit.ItemInven;
                            info.min = reward.GetCount(NRewardBase.CountType.Min);
                            info.max = reward.GetCount(NRewardBase.CountType.Max);

                            rewardList.Add(info);
                        }    
                    }
                    
                    break;
                case NRewardReposit.CardInven:

                    NCardData[] cardDatas = reward.GetCards();
                    if(cardDatas != null)
                    {
                        foreach (NCardData carddata in cardDatas)
                        {
                            if (carddata == null)
                                continue;

                            // Cards follow the same first-wins rule as items.
                            if (rewardList.FindIndex(s => s.reposit == NRewardReposit.CardInven && s.index == carddata.m_CardIndex) >= 0)
                                continue;

                            RewardInfo info = new RewardInfo();

                            info.index = carddata.m_CardIndex;
                            info.obtain = reward.m_RewardObtain;
                            info.reposit = NRewardReposit.CardInven;
                            info.min = reward.GetCount(NRewardBase.CountType.Min);
                            info.max = reward.GetCount(NRewardBase.CountType.Max);

                            rewardList.Add(info);
                        }
                    }
                    
                    break;
                case NRewardReposit.GoldInven:
                case NRewardReposit.RubyInven:
                case NRewardReposit.FlagInven:
                case NRewardReposit.CrystalInven:
                case NRewardReposit.DiamondInven:
                case NRewardReposit.HonorInven:
                case NRewardReposit.ScalesInven:
                case NRewardReposit.SealInven:
                case NRewardReposit.TrophyInven:
                    
                    // Wealth rows are neither merged nor deduplicated here either.
                    int dataIndex = NConstants.GetWealthDataIndex(reward.Reposit);

                    if(dataIndex > 0)
                    {
                        RewardInfo info = new RewardInfo();

                        info.index = dataIndex;
                        info.obtain = reward.m_RewardObtain;
                        info.reposit = reward.Reposit;
                        info.min = reward.GetCount(NRewardBase.CountType.Min);
                        info.max = reward.GetCount(NRewardBase.CountType.Max);

                        rewardList.Add(info);
                    }
                    

                    break;
            }
        }
        
        return rewardList.ToArray();
    }
}

/// <summary>
/// Pairs a death temple reward entry with a rank range and mail and reward type codes, and parses
/// tier names with the same None fallback as the rank point classes.
/// </summary>
public class NRewardDeathTempleData
{
    public int m_Index;
    public int m_MailType;
    public int m_RewardType;
    public uint m_RankMin = 0;
    public uint m_RankMax = 0;

    public NRewardData m_RewardData = null;

    //////////////////////////////////////////////////////////////////////
    public TierGroup StrToTierGroup(string str)
    {
        NUtil.StrTrim(str, ' ');

        TierGroup tierGroup = TierGroup.None;
        try { tierGroup = (TierGroup)Enum.Parse(typeof(TierGroup), str); }
        catch (Exception)
        {
            Debug.LogErrorFormat("StrToTierGroup Error, Can not find {0}", str);
            return TierGroup.None;
        }
        return tierGroup;
    }

    public Tier StrToTier(string str)
    {
        NUtil.StrTrim(str, ' ');

        Tier tier = Tier.None;
        try { tier = (Tier)Enum.Parse(typeof(Tier), str); }
        catch (Exception)
        {
            Debug.LogErrorFormat("StrToTier Error, Can not find {0}", str);
            return Tier.None;
        }
        return tier;
    }
}
