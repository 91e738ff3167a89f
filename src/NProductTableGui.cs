/*
 * Lists a product's rewards in a grid. UpdateGui hides the current grid entries and gathers the
 * rewards that pass the way and reposit tag filters. It splits them into cards and items,
 * replacing any chance-table item with every outcome its tables can produce. Both lists are sorted
 * by grade descending, then index descending, then name. Hidden grid children are reused before
 * new prefabs are added, clickable colliders are turned off, and the grid and scroll view are
 * reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NProductTableGui : NGuiBase
{
	public static NProductTableGui sm_Instance = null;
	
	public GameObject	m_prefabItem;
	public GameObject	m_prefabCard;
	
	/// <summary>
	/// Filters passed to GetRewards; only rewards that match these tags are listed.
	/// </summary>
	public NRewardWay[] m_RewardWayTags;
	public NRewardReposit[] m_NRewardRepositTags;
	
	public UIGrid		m_grid;
	public UIScrollView m_scrollView;
	
	protected void Awake()
	{
		sm_Instance = this;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}
	
	protected override void Start ()
	{
		base.Start();
	}

	void Update ()
	{
	
	}
	
	public IEnumerator UpdateGui(NProductData productdata)
	{
		// Waiting until the end of the frame delays the rebuild until the current frame finishes.
		yield return new WaitForEndOfFrame();
		
		if (m_grid == null)
			yield break;

		// Children are hidden before the null checks, so a missing product or reward set leaves an
		// empty grid rather than stale entries.
		UnActiveChild(m_grid);
		
		if (productdata == null)
			yield break;
		
		NRewardData rewardData = productdata.m_RewardData;
		if (rewardData == null)
			yield break;
		
        NRewardData.RewardInfo[] rewards = rewardData.GetRewards(m_RewardWayTags, m_NRewardRepositTags);
		if (rewards == null)
			yield break;

        List<NCardData> cards = new List<NCardData>();
        List<NItemInstance> items = new List<NItemInstance>();
		
		//  불필요하게 일단 뿌려줌.
		for (int i = 0; i < rewards.Length; ++i)
		{
			if (rewards[i] == null)
				continue;

			switch (rewards[i].reposit)
			{
                case NRewardReposit.CardInven:
                    {
						NCardData cardData = NDataManager.sm_Instance.FindCardData(rewards[i].index);
						if (cardData == null)
							continue;
						
						// Cards are added only once, so a card reached through several rewards
						// appears a single time.
						if (cards.Contains(cardData) == false)
						{
							cards.Add(cardData);
						}
					}
					break;
                case NRewardReposit.ItemInven:
					{
						NItemData itemData = NDataManager.sm_Instance.FindItemData(rewards[i].index);
						if (itemData == null)
							continue;

						// An item with a chance table is not shown itself. Each data id in every
						// chance info of its table is shown instead.
						if (itemData.m_ChanceId > 0)
						{
							NChanceTable chanceTable = NDataManager.sm_Instance.FindChanceTable(itemData.m_ChanceId);
							if (chanceTable == null)
								continue;

							foreach (NChanceTable.NChanceInfo chanceInfo in chanceTable.m_ChanceInfoList)
							{
								if (chanceInfo == null) 
									continue;

								List<NChanceTable.NChanceInfoData> chanceInfoDataList = chanceInfo.m_ChanceInfoData;
								if (chanceInfoDataList == null || chanceInfoDataList.Count <= 0)
									continue;

								foreach (NChanceTable.NChanceInfoData chanceInfoData in chanceInfoDataList)
								{
									if (chanceInfoData == null)
										continue;
						
									NChanceTableData chanceTableData = NDataManager.sm_Instance.FindChanceTableData(chanceInfoData.m_DataId);
									if (chanceTableData == null || chanceTableData.m_DataList == null || chanceTableData.m_DataList.Count <= 0)
										continue;

									foreach (NChanceTableDataInfo chanceTableDataInfo in chanceTableData.m_DataList)
									{
										if (chanceTableDataInfo == null)
											continue;

										int dataId = chanceTableDataInfo.m_DataID;
										if (dataId <= 0)
											continue;

										// The chance table's reposit, not the reward's, decides
										// whether its ids are items or cards.
										switch (chanceTable.m_RewardReposit)
										{
                                            case NRewardReposit.ItemInven:
                                                {
                                                    NItemData data = NDataManager.sm_Instance.FindItemData(dataId);
                                                    if (data == null)
                                                        break;

                                                    NItemInstance inst = new NItemInstance(data);
                                                    // Each chance outcome is shown with count 1. Items,
                                                    // unlike cards, are not deduplicated, so the same
                                                    // item can appear more than once.
                                                    inst.m_ItemCount = 1;  // 최소
                                                    items.Add(inst);
                                                }
												break;
                                            case NRewardReposit.CardInven:
                                                {
                                                    NCardData data = NDataManager.sm_Instance.FindCardData(dataId);
                                                    if (data == null)
                                                        break;
													
                                                    if (cards.Contains(data) == false)
                                                    {
                                                        cards.Add(data);
                                                    }
                                                }
                                                break;
										}
									}
								}
							}
						}
						else
						{
							NItemInstance inst = new NItemInstance(itemData);
							// Rewards given as a range show their minimum count.
							inst.m_ItemCount = rewards[i].min;  // 최소~최대중 최소
							items.Add(inst);
						}
					}
					break;
			}
			
		}
		
		if (cards.Count > 1)
		{
            // Higher m_InitGrade comes first; for example, grade 5 sorts before grade 3. Ties go
            // to the higher m_CardIndex, then to names in ascending order.
            cards.Sort(delegate(NCardData c1, NCardData c2)
			{
				if (c1 == null || c2 == null)
					return 0;

                if (c1.m_InitGrade > c2.m_InitGrade)
					return -1;

                if (c1.m_InitGrade < c2.m_InitGrade)
					return 1;

                if (c1.m_CardIndex > c2.m_CardIndex)
					return -1;

                if (c1.m_CardIndex < c2.m_CardIndex)
					return 1;

                return string.Compare(c1.GetCardNameNS(), c2.GetCardNameNS());
			});
		}
		
		if (items.Count > 1)
		{
            // Same order as cards: higher item grade first, then higher ItemIndex, then names in
            // ascending order.
            items.Sort(delegate(NItemInstance i1, NItemInstance i2)
			{
				if (i1 == null || i2 == null)
					return 0;

                if (i1.GetItemGrade() > i2.GetItemGrade())
					return -1;

                if (i1.GetItemGrade() < i2.GetItemGrade())
					return 1;
				
                if (i1.ItemIndex > i2.ItemIndex)
					return -1;

                if (i1.ItemIndex < i2.ItemIndex)
					return 1;

                return string.Compare(i1.GetItemName(), i2.GetItemName());
			});
		}
		
		for (int i = 0; i < cards.Count; ++i)
		{
            if (cards[i] == null)
				continue;

			// An inactive card child is reused if one exists; a card prefab is instantiated only
			// when none is left.
			GameObject obj = GetUnActiveChild<NUpdateCardInstInfo>(m_grid.transform);
			if (obj == null)
			{
				obj = AddChild (m_grid.gameObject, m_prefabCard, false);
			}

            var cardInfo = obj.GetComponent<NUpdateCardInstInfo>();
            if (cardInfo != null)
            {
                cardInfo.Card_Data = cards[i];
            }
         
			// Colliders are turned off so the entries do not react to clicks.
			BoxCollider collier = obj.GetComponent<BoxCollider>();
			if (collier != null)
			{
				collier.enabled = false;
			}
		}
		
		for (int i = 0; i < items.Count; ++i)
		{
			if (items[i] == null)
				continue;

			// Item entries reuse hidden children in the same way, using the item prefab.
			GameObject obj = GetUnActiveChild<NUpdateItemInfo>(m_grid.transform);
			if (obj == null)
			{
				obj = AddChild (m_grid.gameObject, m_prefabItem, false);
			}

            var itemInfo = obj.GetComponent<NUpdateItemInfo>();
            if (itemInfo != null)
            {
                itemInfo.Item_Inst = items[i];
            }
			
			BoxCollider collier = obj.GetComponent<BoxCollider>();
			if (collier != null)
			{
				collier.enabled = false;
			}
		}

		// The grid is repositioned after all entries are added, and the scroll view is then moved
		// back to its start.
		m_grid.Reposition();
		
		if (m_scrollView != null)
		{
			m_scrollView.ResetPosition();
		}
	}
}
