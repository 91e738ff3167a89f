/*
 * Reward batches are merged into one running tally keyed by item data index, with currencies
 * mapped to the item data that stands for them, and the grid is rebuilt from the tally after each
 * merge. Rows reuse inactive grid children and are created from the prefab only when none is free.
 * Each row shows a new instance carrying the summed count.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Result dialog of an item decomposition. Every batch's rewards are added to it; the same item or
/// currency shows once with the summed count.
/// </summary>
public class NItemDecompositionReusltGui : NGuiBase
{
	public static NItemDecompositionReusltGui	sm_Instance = null;

	public UIScrollView	m_ScrollView;
	public UIGrid		m_Grid;
	public GameObject	m_ItemPrefab;

	// Item data index to total count, in the order first received.
	protected List<int>				m_RewardOrder = new List<int>();
	/// <summary>
	/// Holds the count for each index in m_RewardOrder. Both grow together and nothing here clears
	/// them, so totals build up over every addReward call for the component's lifetime.
	/// </summary>
	protected Dictionary<int, int>	m_RewardCounts = new Dictionary<int, int>();

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	// Currencies are shown by their item data.
	static int GetRewardItemIndex(NetRewardData reward)
	{
		if (reward.RewardReposit == NRewardReposit.ItemInven)
			return (int)reward.RewardIndex;
		return NConstants.GetWealthDataIndex(reward.RewardReposit);
	}

	public void addReward(List<NetRewardData> rewards)
	{
		if (rewards == null)
			return;

		foreach (NetRewardData reward in rewards)
		{
			if (reward == null)
				continue;

			int itemIndex = GetRewardItemIndex(reward);
			// Indexes of zero or less are skipped and never get a row.
			if (itemIndex <= 0)
				continue;

			if (m_RewardCounts.ContainsKey(itemIndex) == false)
			{
				m_RewardOrder.Add(itemIndex);
				m_RewardCounts.Add(itemIndex, 0);
			}
			// Example: 5 gold, then 3 gold from the next batch, leave one gold entry with 8.
			m_RewardCounts[itemIndex] += (int)reward.RewardCount;
		}

		UpdateGui();
	}

	void UpdateGui()
	{
		if (m_Grid == null)
			return;

		NGuiBase.UnActiveChild(m_Grid);

		foreach (int itemIndex in m_RewardOrder)
		{
			// An index with no item data keeps its total but gets no row.
			NItemData itemData = NDataManager.sm_Instance != null ? NDataManager.sm_Instance.FindItemData(itemIndex) : null;
			if (itemData == null)
				continue;

			GameObject obj = NGuiBase.GetUnActiveChild<NUpdateItemInfo>(m_Grid.transform);
			if (obj == null && m_ItemPrefab != null)
				obj = NGuiBase.AddChild(m_Grid.gameObject, m_ItemPrefab);
			if (obj == null)
				continue;

			// A fresh instance built from table data holds the summed count, so no inventory item
			// is touched.
			NItemInstance itemInst = new NItemInstance(itemData);
			itemInst.m_ItemCount = m_RewardCounts[itemIndex];

			NUpdateItemInfo itemInfo = obj.GetComponent<NUpdateItemInfo>();
			if (itemInfo != null)
				itemInfo.Item_Inst = itemInst;

			// Linking the row to the scroll view lets dragging a row scroll the list.
			UIDragScrollView dragScrollView = obj.GetComponent<UIDragScrollView>();
			if (dragScrollView != null)
				dragScrollView.scrollView = m_ScrollView;
		}

		m_Grid.Reposition();
	}
}
