/*
 * Fills a scroll list with views of the rewards in one reward table entry. Card rewards become
 * card views, and item-like rewards (items, gold, ruby, diamond, seal, trophy) become item views.
 * A notice is shown instead when the reward id is not positive. Views are appended through
 * AddItem, and nothing here removes the views from earlier calls.
 */
using UnityEngine;

public class NGuildWarMemberRewardGui : NAddScrollViewItem
{
    public GameObject   m_objNotice;
    public GameObject   m_PrefabItem;
    public GameObject   m_PrefabCard;

    // Use this for initialization 
    private void Awake()
    {
        // The notice starts hidden and only UpdateRewardData shows it.
        if (m_objNotice)
            m_objNotice.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A reward id of 0 or below shows the notice. Otherwise each reward of the entry is drawn, and
    /// repositories not listed in the switch add nothing.
    /// </summary>
    public void UpdateRewardData(int rewardId)
    {
        if (rewardId > 0)
        {
            NRewardData retRewardData = NDataManager.sm_Instance.FindRewardData(rewardId);
            if (retRewardData != null && retRewardData.m_Rewards != null)
            {
                for (int i = 0; i < retRewardData.m_Rewards.Count; ++i)
                {
                    switch (retRewardData.m_Rewards[i].Reposit)
                    {
                        case NRewardReposit.CardInven:
                            // Each card data in the reward gets its own card view.
                            NCardData[] cdataArray = retRewardData.m_Rewards[i].GetCards();
                            if (cdataArray != null)
                            {
                                foreach (NCardData data in cdataArray)
                                {
                                    if (m_PrefabCard != null)
                                    {
                                        GameObject retViewObj = AddItem(m_PrefabCard, false);
                                        if (retViewObj != null)
                                        {
                                            NUpdateCardInstInfo uci = retViewObj.GetComponent<NUpdateCardInstInfo>();

                                            if (uci != null)
                                            {
                                                retViewObj.SetActive(true);
                                                uci.Card_Data = data;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case NRewardReposit.ItemInven:
                        case NRewardReposit.GoldInven:
                        case NRewardReposit.RubyInven:
                        case NRewardReposit.DiamondInven:
                        case NRewardReposit.SealInven:
                        case NRewardReposit.TrophyInven:
                            NItemData[] idataArray = null;
                            int curCount = 0;

                            // Amount shown on the item view. For currency rewards it comes from
                            // the reward; for example, a gold reward of 500 shows one gold item
                            // with count 500.
                            curCount = curCount = retRewardData.m_Rewards[i].GetCount(NRewardData.NRewardBase.CountType.None);

                            if (retRewardData.m_Rewards[i].Reposit == NRewardReposit.ItemInven)
                            {
                                // Item rewards list their items directly and show no count.
                                curCount = 0;
                                idataArray = retRewardData.m_Rewards[i].GetItems();
                            }
                            else
                            {
                                NItemType ItemType = NItemType.None;
                                switch (retRewardData.m_Rewards[i].Reposit)
                                {
                                    case NRewardReposit.GoldInven: ItemType = NItemType.Gold; break;
                                    case NRewardReposit.RubyInven: ItemType = NItemType.Ruby; break;
                                    case NRewardReposit.DiamondInven: ItemType = NItemType.Diamond; break;
                                    case NRewardReposit.HonorInven: ItemType = NItemType.Honor; break;
                                    case NRewardReposit.ScalesInven: ItemType = NItemType.Scales; break;
                                    case NRewardReposit.SealInven: ItemType = NItemType.Seal; break;
                                    case NRewardReposit.TrophyInven: ItemType = NItemType.Trophy; break;
                                    case NRewardReposit.GoodsInven: break;
                                }

                                // A currency is drawn as the single item data registered for its
                                // item type.
                                if (ItemType != NItemType.None)
                                {
                                    idataArray = new NItemData[1];
                                    idataArray[0] = NDataManager.sm_Instance.FindItemDataByType(ItemType);
                                }
                            }
                            if (idataArray != null)
                            {
                                foreach (NItemData data in idataArray)
                                {
                                    if (m_PrefabCard != null)
                                    {
                                        GameObject retViewObj = AddItem(m_PrefabItem, false);
                                        if (retViewObj != null)
                                        {
                                            NUpdateItemInfo uci = retViewObj.GetComponent<NUpdateItemInfo>();

                                            if (uci != null)
                                            {
                                                retViewObj.SetActive(true);
                                                uci.Item_Data = data;
                                                // A count of 0 or less leaves the view's count
                                                // unset.
                                                if (curCount > 0)
                                                    uci.SetItemCount(curCount);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }
        else if (m_objNotice)
        {
            // The notice appears only for reward ids that are not positive.
            m_objNotice.SetActive(true);
        }
    }
}
