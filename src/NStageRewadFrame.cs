/*
 * Shows what a stage rewards. Awake builds one hidden item view and one hidden card view under
 * m_objClearFrame for the first-clear reward. UpdateGui runs through StartUpdateGui after
 * m_StageData is set. It hides the existing rows of the three grids so they can be reused, fills
 * the exp and clear-gold labels, and shows the first-clear reward and the first-clear marker. It
 * then fetches the rewards matching the way and repository tag arrays, sorts cards first, and
 * fills either the combined grid alone or the separate item and card grids. OnClick_DropItemDlg
 * opens the drop-item dialog for the same stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NStageRewadFrame : NGuiBase {

    public NRewardWay[] m_RewardWayTags;
    public NRewardReposit[] m_NRewardRepositTags;
    [HideInInspector]
    public NStageData       m_StageData;

    public GameObject        m_PrefabItem;
    public GameObject        m_PrefabCard;
    public UIScrollView      m_ScrollViewAll;
    public UIGrid            m_GridAll;

    public UIScrollView      m_ScrollViewItem;
    public UIGrid            m_GridItem;

    public UIScrollView      m_ScrollViewCard;
    public UIGrid            m_GridCard;

    public UILabel           m_RewardClearGold;
    public UILabel           m_RewardAccountExp;
    public UILabel           m_RewardCardExp;

    /// <summary>
    /// Created in Awake. UpdateGui shows at most one of these two for the single First-way reward,
    /// and skips that part unless both exist.
    /// </summary>
    protected NUpdateItemInfo m_FirstItem;
    protected NUpdateCardInstInfo m_FirstCard;

    public GameObject        m_FirstClearComplete;   //아이템은 컴포넌트를 검사해서 문제가 없지만, 카드는 타입이 다르다. 그래서 기존카드까지 검사하지 않는다.


    public GameObject        m_objClearFrame;

    protected void ResetPosition(UIScrollView scroll, UIGrid grid)
    {
        if(grid != null)
            grid.Reposition();
        
        if(scroll != null)
            scroll.ResetPosition();
    }
    public void Awake()
    {   //하위 자식을 생성시킨후, UnActive 시킨다.
        // Both views start hidden so nothing shows until UpdateGui decides which one fits the
        // reward.
        if (m_objClearFrame && m_PrefabItem)
        {
            var obj = AddChild(m_objClearFrame, m_PrefabItem, false);
            
            if (obj != null)
            {
                m_FirstItem = obj.GetComponent<NUpdateItemInfo>();
                obj.SetActive(false);
            }
        }
        if (m_objClearFrame && m_PrefabCard)
        {
            var obj = AddChild(m_objClearFrame, m_PrefabCard, false);
            
            if (obj != null)
            {
                m_FirstCard = obj.GetComponent<NUpdateCardInstInfo>();
                obj.SetActive(false);
            }
        }
    }

	// Use this for initialization
	protected override void Start () 
	{
        base.Start();
	}

	public void StartUpdateGui()
	{
		StopCoroutine("UpdateGui");
		StartCoroutine(UpdateGui());
	}
	
	IEnumerator UpdateGui()
	{
        yield return new WaitForEndOfFrame();

        // Rows are only deactivated, not destroyed. The fill loops below look them up again
        // through GetUnActiveChild before adding new copies from the prefabs.
        NGuiBase.UnActiveChild(m_GridAll);
        NGuiBase.UnActiveChild(m_GridItem);
        NGuiBase.UnActiveChild(m_GridCard);
		
		if(NDataManager.sm_Instance == null) yield break;

        if (m_StageData == null) yield break;

        NRewardData rewardData = m_StageData.m_RewardData;
        if (rewardData == null) yield break;

        //Exp
        if(m_RewardAccountExp != null)
            m_RewardAccountExp.text = rewardData.m_RewardAccountExp.ToString();

        if(m_RewardCardExp != null)
            m_RewardCardExp.text = rewardData.m_RewardCardExp.ToString();

        //Gold
        if (m_RewardClearGold != null)
        {
            int itemScore = 0;
            // Clear gold is the sum of the minimum counts of every Clear-way reward stored in the
            // gold inventory. For example, two such rewards with minimums 100 and 50 show 150.
            List<NRewardData.NRewardBase> RewardList = rewardData.m_Rewards.FindAll(s => s.m_RewardObtain == NRewardWay.Clear &&
                                                                                         s.Reposit == NRewardReposit.GoldInven);
            if(RewardList != null)
            {
                foreach (NRewardData.NRewardBase reward in RewardList)
                {
                    if (reward == null)
                        continue;

                    itemScore += reward.GetCount(NRewardData.NRewardBase.CountType.Min);
                }
            }
            m_RewardClearGold.text = itemScore.ToString();
        }

        // 최초 클리어 보상(총 하나)
        if (m_FirstItem != null && m_FirstCard != null)
        {
            NRewardData.RewardInfo reward = rewardData.GetReward(new NRewardWay[] { NRewardWay.First }, null);

            NItemData itemData = null;
            NCardData cardData = null;
            int count = 1;

            if (reward != null)
            {
                // A card reward is looked up as card data. Every listed inventory kind, currencies
                // included, is looked up as item data by the same index and shown with the
                // reward's minimum count. Any other repository leaves both lookups null.
                switch (reward.reposit)
                {
                    case NRewardReposit.CardInven:
                    cardData = NDataManager.sm_Instance.FindCardData(reward.index);
                    break;
                    case NRewardReposit.ItemInven:
                    case NRewardReposit.GoldInven:
                    case NRewardReposit.RubyInven:
                    case NRewardReposit.FlagInven:
                    case NRewardReposit.CrystalInven:
                    case NRewardReposit.DiamondInven:
                    case NRewardReposit.HonorInven:
					case NRewardReposit.ScalesInven:
					case NRewardReposit.SealInven:
					case NRewardReposit.TrophyInven:
					
                    itemData = NDataManager.sm_Instance.FindItemData(reward.index);
                    count = reward.min;
                    break;
                }
            }
            // When there is no reward or no matching data, both views are hidden.
            if (itemData != null)
            {  //아이템 클리어 보상
                m_FirstItem.gameObject.SetActive(true);
                m_FirstCard.gameObject.SetActive(false);
                NItemInstance item_inst = new NItemInstance(itemData);
                item_inst.m_ItemCount = count;
                m_FirstItem.Item_Inst = item_inst;
            }
            else if (cardData != null)
            {   //카드 클리어 보상
                m_FirstItem.gameObject.SetActive(false);
                m_FirstCard.gameObject.SetActive(true);
                m_FirstCard.Card_Data = cardData;
            }
            else
            {
                m_FirstItem.gameObject.SetActive(false);
                m_FirstCard.gameObject.SetActive(false);
            }
        }

        if(m_FirstClearComplete != null)
        {
            bool isFirstClear = false;
            int playGameStage = 0;
            if (NUserInstance.sm_Instance != null)
                playGameStage = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure);
            // The marker shows when this stage's index is at or below the user's adventure stage
            // depth. With depth 12, stages 1 to 12 show it and stage 13 does not.
            if ((int)m_StageData.m_StageIndex <= playGameStage)
                isFirstClear = true;

            
            m_FirstClearComplete.SetActive(isFirstClear);
        }


        //보상(아이템, 카드)을 정렬시킨 후 스크롤 뷰에 하위자식에 추가시켜준다.
        NRewardData.RewardInfo[] rewards = rewardData.GetRewards(m_RewardWayTags, m_NRewardRepositTags);
        // When nothing matches the tags, the grids keep all their rows hidden.
        if (rewards == null) yield break;
		
		//정렬
		System.Array.Sort(rewards, delegate(NRewardData.RewardInfo r1, NRewardData.RewardInfo r2)
		{
			//우선순위 카드
			if(r2.reposit == NRewardReposit.CardInven)
			{
				// The comparator puts card rewards before all others and treats every other pair
				// as equal. Array.Sort is not stable, so the order inside each group is not kept.
				return r1.reposit == NRewardReposit.CardInven ? 0 : 1;
			}
			else
			{
				if(r1.reposit == NRewardReposit.CardInven)
					return -1;
				else
					return 0;
			}
		});

        // When the combined grid is set up, it alone is filled and the method ends, so the item
        // and card grids stay hidden.
        if (m_ScrollViewAll != null && m_GridAll != null)
        {   // 보상 All Grid

            List<NCardData> cardDataList = new List<NCardData>();
            List<NItemData> itemDataList = new List<NItemData>();
            foreach (NRewardData.RewardInfo r in rewards)
            {
                // 카드 ////////////
                if (r.reposit == NRewardReposit.CardInven)
                {
                    NCardData cardData = NDataManager.sm_Instance.FindCardData(r.index);
					if(cardData == null)
						continue;
					
	                // Cards are kept one per card group, with the highest m_InitGrade winning.
	                // Rewards of grades 3 and 5 in one group leave only the grade 5 card. Items
	                // below are reduced the same way: one per m_ItemType, by m_ItemGrade.
	                NCardData existCard = cardDataList.Find(s => s.m_CardGroup == cardData.m_CardGroup);
	                if (existCard != null)
	                {
	                    if (existCard.m_InitGrade < cardData.m_InitGrade)
	                    {
	                        cardDataList.Remove(existCard);
	                        cardDataList.Add(cardData);
	                    }
	                }
	                else
	                {
	                    cardDataList.Add(cardData);
	                }

                }
                // 아이템 //////////
                else if (r.reposit == NRewardReposit.ItemInven)
                {
                    NItemData itemData = NDataManager.sm_Instance.FindItemData(r.index);
                    if (itemData == null)
                        continue;

                    NItemData existItem = itemDataList.Find(s => s.m_ItemType == itemData.m_ItemType);
                    if (existItem != null)
                    {
                        if (existItem.m_ItemGrade < itemData.m_ItemGrade)
                        {
                            itemDataList.Remove(existItem);
                            itemDataList.Add(itemData);
                        }
                    }
                    else
                    {
                        itemDataList.Add(itemData);
                    }
                }
            }


            //-----
            foreach(NRewardData.RewardInfo reward in rewards)
            {
                // The second pass walks the sorted rewards again. It places a row only for rewards
                // whose index survived the reduction, so the grid keeps the card-first order.
                GameObject obj = null;
                if (reward.reposit == NRewardReposit.CardInven)
                {
                    if (m_PrefabCard == null) continue;

                    NCardData cardData = cardDataList.Find(s => s.m_CardIndex == reward.index);
                    if (cardData == null) continue;

                    // An inactive row holding the matching component is reused before a new prefab
                    // copy is added.
                    obj = NGuiBase.GetUnActiveChild<NUpdateCardInstInfo>(m_GridAll.transform);
                    if (obj == null)
                        obj = NGuiBase.AddChild(m_GridAll.gameObject, m_PrefabCard, false);

                    NUpdateCardInstInfo cardInfo = obj.GetComponent<NUpdateCardInstInfo>();
                    if (cardInfo != null)
                        cardInfo.Card_Data = cardData;
                }
                else if (reward.reposit == NRewardReposit.ItemInven)
                {
                    if (m_PrefabItem == null) continue;

                    NItemData itemData = itemDataList.Find(s => s.m_ItemIndex == reward.index);
                    if (itemData == null) continue;


                    NItemInstance item_inst = new NItemInstance(itemData);
                    // The displayed item count is the reward's minimum amount.
                    item_inst.m_ItemCount = reward.min;
                    
                    obj = NGuiBase.GetUnActiveChild<NUpdateItemInfo>(m_GridAll.transform);
                    if (obj == null)
                        obj = NGuiBase.AddChild(m_GridAll.gameObject, m_PrefabItem, false);

                    NUpdateItemInfo info = obj.GetComponent<NUpdateItemInfo>();
                    if (info != null)
                        info.Item_Inst = item_inst;
                }
            }
            
            ResetPosition(m_ScrollViewAll, m_GridAll);

            yield break;
        }

        // Without a combined grid, every item reward gets its own row in the item grid, with no
        // grouping by type or grade.
        if (m_ScrollViewItem != null && m_GridItem != null && m_PrefabItem != null)
        {   // 보상 Item Grid
            foreach (NRewardData.RewardInfo r in rewards)
            {
                ////////////// character
                if (r.reposit != NRewardReposit.ItemInven)
                    continue;

                NItemData itemData = NDataManager.sm_Instance.FindItemData(r.index);
                if (itemData == null)
                    continue;

                NItemInstance item_inst = new NItemInstance(itemData);
                item_inst.m_ItemCount = r.min;

                GameObject obj = NGuiBase.GetUnActiveChild<NUpdateItemInfo>(m_GridItem.transform);
                if(obj == null)
                    obj = NGuiBase.AddChild(m_GridItem.gameObject, m_PrefabItem, false);

                NUpdateItemInfo info = obj.GetComponent<NUpdateItemInfo>();
                if (info != null)
                    info.Item_Inst = item_inst;
            }
            ResetPosition(m_ScrollViewItem, m_GridItem);
        }

        // The card grid likewise lists every card reward found in the data, without the group
        // reduction.
        if (m_ScrollViewCard != null && m_GridCard != null && m_PrefabCard != null)
        {   // 보상 Card Grid
            foreach (NRewardData.RewardInfo r in rewards)
            {
                ////////////// character
                if (r.reposit != NRewardReposit.CardInven)
                    continue;

                NCardData cardData = NDataManager.sm_Instance.FindCardData(r.index);
                if (cardData == null)
                    continue;

                GameObject obj = NGuiBase.GetUnActiveChild<NUpdateCardInstInfo>(m_GridCard.transform);
                if (obj == null)
                    obj = NGuiBase.AddChild(m_GridCard.gameObject, m_PrefabCard, false);

                NUpdateCardInstInfo cardInfo = obj.GetComponent<NUpdateCardInstInfo>();
                if (cardInfo != null)
                    cardInfo.Card_Data = cardData;
            }
            ResetPosition(m_ScrollViewCard, m_GridCard);
        }
	}

    // DropItem Dlg
    public void OnClick_DropItemDlg()
    {
        if (NManagerBase.sm_BaseInstance != null)
        {
            // Opens the drop-item dialog from its bundle prefab path and hands it this stage's
            // data. That call is skipped when m_StageData or the dialog component is missing.
            GameObject dialog = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/adventure/NAdventureDropItemDlgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
            NAdventureDropItemDlgGui dropItemDialog = dialog.GetComponent<NAdventureDropItemDlgGui>();
            if (dropItemDialog != null && m_StageData != null)
            {
                dropItemDialog.SetDropItem(m_StageData, true);
            }
        }
    }
}
