/*
 * Turns each reward of the last death temple run into an item row in this scroll view. Currency
 * rewards are recognised by the repository they go to and shown with that currency's item data.
 * Any other reward is looked up by its RewardIndex. Each row gets a new NItemInstance that carries
 * the reward count.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reward list of a finished death temple run: one row per reward in NSurvivalInven.m_RewardList;
/// currencies are shown with their currency item.
/// </summary>
public class NSurvivalRewardGui : NAddScrollViewItem
{
	public GameObject	m_prefabItem;

	/// <summary>
	/// Maps a currency repository to its item type, for example RubyInven to Ruby. Any other
	/// repository gives None, which makes UpdateRewardData look the item up by index instead.
	/// </summary>
	static NItemType GetWealthItemType(NRewardReposit reposit)
	{
		switch (reposit)
		{
			case NRewardReposit.GoldInven:		return NItemType.Gold;
			case NRewardReposit.CrystalInven:	return NItemType.Crystal;
			case NRewardReposit.RubyInven:		return NItemType.Ruby;
			case NRewardReposit.DiamondInven:	return NItemType.Diamond;
			case NRewardReposit.HonorInven:		return NItemType.Honor;
			case NRewardReposit.ScalesInven:	return NItemType.Scales;
			case NRewardReposit.SealInven:		return NItemType.Seal;
			case NRewardReposit.TrophyInven:	return NItemType.Trophy;
		}
		return NItemType.None;
	}

	/// <summary>
	/// The caller empties the reward list afterwards.
	/// </summary>
	public void UpdateRewardData()
	{
		if (NSurvivalInven.sm_Instance == null || NDataManager.sm_Instance == null)
			return;

		List<NetRewardData> rewardList = NSurvivalInven.sm_Instance.m_RewardList;
		foreach (NetRewardData reward in rewardList)
		{
			if (reward == null)
				continue;

			NItemType wealthType = GetWealthItemType(reward.RewardReposit);
			NItemData itemData = wealthType != NItemType.None ?
				NDataManager.sm_Instance.FindItemDataByType(wealthType) :
				NDataManager.sm_Instance.FindItemData(reward.RewardIndex);
			// A reward whose item data can't be found gets no row, so the list can be shorter than
			// m_RewardList.
			if (itemData == null)
				continue;

			NItemInstance itemInst = new NItemInstance(itemData);
			itemInst.m_ItemCount = (int)reward.RewardCount;

			GameObject obj = AddItem(m_prefabItem);
			if (obj == null)
				continue;

			// The added row is switched on here because the prefab may be stored inactive.
			obj.SetActive(true);
			NUpdateItemInfo itemInfo = obj.GetComponent<NUpdateItemInfo>();
			if (itemInfo != null)
				itemInfo.Item_Inst = itemInst;
		}

		// Runs once after all rows are added, so the list is laid out from its start.
		if (mScrollView != null)
			mScrollView.ResetPosition();
	}
}
