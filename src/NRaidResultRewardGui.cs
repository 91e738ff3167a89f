/*
 * Turns the pending raid rewards held in NRaidInven.m_RewardList into item rows in a scroll view.
 * A currency reward is resolved to an item by its type, and any other reward by its RewardIndex.
 * Each resolved reward adds a row with a count label such as "X1500". The shared list is cleared
 * at the end, so a second call adds no rows until new rewards arrive.
 */
using System.Collections.Generic;
using UnityEngine;

public class NRaidResultRewardGui : NAddScrollViewItem
{
	public GameObject m_prefabItem;

	public void UpdateRewardData()
	{
		List<NetRewardData> rewardList = NRaidInven.sm_Instance.m_RewardList;
		int count = rewardList.Count;
		for (int i = 0; i < count; i++)
		{
			NItemInstance nItemInstance = null;
			NItemType nItemType = NItemType.None;
			// GoodsInven and unlisted repositories leave the type as None, so they are looked up
			// by RewardIndex below.
			switch (rewardList[i].RewardReposit)
			{
			case NRewardReposit.GoldInven:
				nItemType = NItemType.Gold;
				break;
			case NRewardReposit.CrystalInven:
				nItemType = NItemType.Crystal;
				break;
			case NRewardReposit.RubyInven:
				nItemType = NItemType.Ruby;
				break;
			case NRewardReposit.DiamondInven:
				nItemType = NItemType.Diamond;
				break;
			case NRewardReposit.HonorInven:
				nItemType = NItemType.Honor;
				break;
			case NRewardReposit.ScalesInven:
				nItemType = NItemType.Scales;
				break;
			case NRewardReposit.SealInven:
				nItemType = NItemType.Seal;
				break;
			case NRewardReposit.TrophyInven:
				nItemType = NItemType.Trophy;
				break;
			case NRewardReposit.GoodsInven:
				break;
			default:
				break;
			}
			if (nItemType != NItemType.None)
			{
				// When no item data is found, nItemInstance stays null and the reward is skipped
				// without a row.
				NItemData nItemData = NDataManager.sm_Instance.FindItemDataByType(nItemType);
				if (nItemData != null)
					nItemInstance = new NItemInstance(nItemData);

				if (nItemInstance != null)
				{
					nItemInstance.m_ItemCount = (int)rewardList[i].RewardCount;
				}
			}
			else
			{
				NItemData nItemData2 = NDataManager.sm_Instance.FindItemData(rewardList[i].RewardIndex);
				if (nItemData2 != null)
					nItemInstance = new NItemInstance(nItemData2);

				if (nItemInstance != null)
				{
					nItemInstance.m_ItemCount = (int)rewardList[i].RewardCount;
				}
			}
			if (nItemInstance != null)
			{
				GameObject gameObject = this.AddItem(this.m_prefabItem);
				if (null != gameObject)
				{
					NUpdateItemInfo component = gameObject.GetComponent<NUpdateItemInfo>();
					if (null != component)
					{
						gameObject.SetActive(true);
						component.Item_Inst = nItemInstance;
						component.TxCount.text = string.Format("X{0}", nItemInstance.m_ItemCount.ToString());
						component.TxGrad.text = string.Empty;
					}
				}
			}
		}
		this.mScrollView.ResetPosition();
		// Clearing the shared list after display stops the same rewards from being shown again.
		rewardList.Clear();
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}
