/*
 * Fills a scrolling grid with the cards and items a stage can drop. SetDropItem stores the stage,
 * writes its title and starts the UpdateGui coroutine. UpdateGui waits for the end of the frame
 * and hides the grid's children. It gathers reward entries filtered by the way and repository tag
 * arrays, turns them into de-duplicated card and item lists and sorts each. It then reuses hidden
 * children or instantiates prefabs for them, placing cards before items, and resets the grid and
 * scroll view last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NAdventureDropItemDlgGui : NGuiBase
{
    public NRewardWay[] m_RewardWayTags;

    public NRewardReposit[] m_NRewardRepositTags;
    public GameObject m_prefabItem;
    public GameObject m_prefabCard;
    public UIGrid m_grid;
    public UIScrollView m_scrollView;
    public UILabel m_StageName;

    private NStageData m_StageData;
    private bool m_bCard;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other code can reach the open dialog; it is null
    /// while no dialog exists.
    /// </summary>
    public static NAdventureDropItemDlgGui sm_Instance = null;

    protected void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();
    }

    public void SetDropItem(NStageData stageData, bool cardView = true)
    {
        m_StageData = stageData;
        m_bCard = cardView;

        string stage_name = string.Empty;
        if (m_StageData != null)
        {
            // Epic stages show only the chapter name. Other stages show the chapter name, the
            // bracketed difficulty name, then chapter-slot, e.g. "-3-5" after the bracket for
            // chapter 3, slot 5.
            if (m_StageData.CheckEpic() == true)
            {
                stage_name = m_StageData.GetChapterName();
            }
            else
            {
                stage_name = string.Format("{0} [{1}]{2}-{3}", m_StageData.GetChapterName(), m_StageData.GetLevelOfDifficultyName(false), m_StageData.m_Chapter, m_StageData.m_Slot);
            }
        }
        if (m_StageName != null)
        {
            m_StageName.text = stage_name;
        }

        StopCoroutine("UpdateGui");
        // The grid is rebuilt in a coroutine, so the work runs after the current frame ends rather
        // than inside this call.
        StartCoroutine(UpdateGui());
    }

    IEnumerator UpdateGui()
    {
        yield return new WaitForEndOfFrame();

        if (m_grid == null)
            yield break;
        // Hiding every current child first lets the loops below find them again with
        // GetUnActiveChild instead of instantiating new ones.
        UnActiveChild(m_grid);

        // reward 
        if (NDataManager.sm_Instance == null ||
            m_StageData == null ||
            m_prefabItem == null ||
            m_prefabCard == null)
            yield break;

        // Only the stage's single reward table is collected here.
        List<NRewardData> rewards = new List<NRewardData>();
        if (m_StageData.m_RewardData != null)
        {
            rewards.Add(m_StageData.m_RewardData);
        }

        if (rewards.Count <= 0)
            yield break;

        List<NRewardData.RewardInfo> reward_infos = new List<NRewardData.RewardInfo>();
        for (int i = 0; i < rewards.Count; ++i)
        {
            NRewardData rewardData = rewards[i];
            if (rewardData == null)
                yield break;

            // The tag arrays filter which reward entries come back; a null or empty result adds
            // nothing.
            NRewardData.RewardInfo[] rewardInfos = rewardData.GetRewards(m_RewardWayTags, m_NRewardRepositTags);
            if (rewardInfos != null && rewardInfos.Length > 0)
            {
                for (int n = 0; n < rewardInfos.Length; ++n)
                {
                    if (rewardInfos[n] == null)
                        continue;
                    // duplicate check 
                    if (reward_infos.Contains(rewardInfos[n]) == true)
                        continue;
                    reward_infos.Add(rewardInfos[n]);
                }
            }
        }

        if (reward_infos.Count <= 0)
            yield break;

        List<NCardData> cards = new List<NCardData>();
        List<NItemInstance> items = new List<NItemInstance>();
        for (int i = 0; i < reward_infos.Count; ++i)
        {
            if (reward_infos[i] == null)
                continue;

            // Entries stored in any repository other than card or item inventory are skipped.
            switch (reward_infos[i].reposit)
            {
                case NRewardReposit.CardInven:
                    {
                        NCardData card = NDataManager.sm_Instance.FindCardData(reward_infos[i].index);
                        if (card == null)
                            continue;

                        // A card that several reward entries point at is added once.
                        if (cards.Contains(card) == false)
                            cards.Add(card);
                    }
                    break;
                case NRewardReposit.ItemInven:
                    {
                        NItemData item = NDataManager.sm_Instance.FindItemData(reward_infos[i].index);
                        if (item == null)
                            continue;

                        // Items are de-duplicated by item index, so the first entry seen sets the
                        // count. E.g. two entries for one item with min 3 and then 5 give a single
                        // item showing 3.
                        if (items.Find(s =>
                            {
                                return s.ItemIndex == item.m_ItemIndex;
                            }) != null)
                            continue;

                        NItemInstance cInst = new NItemInstance(item);
                        // The displayed amount is the entry's minimum count.
                        cInst.m_ItemCount = reward_infos[i].min;
                        items.Add(cInst);
                    }
                    break;
            }

        }

        if (cards.Count > 1)
        {
            // Cards sort by initial grade descending, then card index descending, then name
            // ascending. A null on either side compares as equal.
            cards.Sort((c1, c2) =>
            {
                if (c1 == null || c2 == null)
                    return 0;

                // grade
                if (c1.m_InitGrade > c2.m_InitGrade)
                    return -1;
                if (c1.m_InitGrade < c2.m_InitGrade)
                    return 1;

                // card index
                if (c1.m_CardIndex > c2.m_CardIndex)
                    return -1;
                if (c1.m_CardIndex < c2.m_CardIndex)
                    return 1;

                // NS name
                return string.Compare(c1.GetCardNameNS(), c2.GetCardNameNS());
            });
        }

        if (items.Count > 1)
        {
            // Items follow the same order: grade descending, item index descending, then name
            // ascending.
            items.Sort((i1, i2) =>
            {
                if (i1 == null || i2 == null)
                    return 0;

                // grade
                if (i1.GetItemGrade() > i2.GetItemGrade())
                    return -1;
                if (i1.GetItemGrade() < i2.GetItemGrade())
                    return 1;

                // index
                if (i1.ItemIndex > i2.ItemIndex)
                    return -1;
                if (i1.ItemIndex < i2.ItemIndex)
                    return 1;

                // tid name
                return string.Compare(i1.GetItemName(), i2.GetItemName());
            });
        }

        for (int i = 0; i < cards.Count; ++i)
        {
            if (cards[i] == null)
                continue;

            // A hidden card child is reused when one exists; otherwise a new card prefab instance
            // is added under the grid.
            GameObject item = GetUnActiveChild<NUpdateCardInstInfo>(m_grid.transform);
            if (item == null)
                item = AddChild(m_grid.gameObject, m_prefabCard, false);

            NUpdateCardInstInfo card = item.GetComponent<NUpdateCardInstInfo>();
            if (card != null)
                card.Card_Data = cards[i];
        }

        for (int i = 0; i < items.Count; ++i)
        {
            if (items[i] == null)
                continue;

            // Item slots are filled after all cards, so items always follow cards in the grid.
            GameObject item = GetUnActiveChild<NUpdateItemInfo>(m_grid.transform);
            if (item == null)
                item = AddChild(m_grid.gameObject, m_prefabItem, false);

            NUpdateItemInfo _item = item.GetComponent<NUpdateItemInfo>();
            if (_item != null)
                _item.Item_Inst = items[i];
        }

        // Repositioning after every child is filled lays them out in order, and resetting the
        // scroll view returns it to its start.
        m_grid.Reposition();
        if (m_scrollView != null)
            m_scrollView.ResetPosition();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clearing the static reference stops other code from reaching this dialog after it is
        // destroyed.
        sm_Instance = null;
    }
}
