/*
 * Shows the rewards of a combine. Setting Reward stores the list and raises a flag, and the next
 * Update rebuilds the display once. ConvertReward reduces the rewards to item index and count
 * pairs, merging count items that share an index and dropping reward kinds that are not
 * inventories. A single resulting entry is shown in m_SingleInfo, while two or more fill a scroll
 * grid whose inactive children are reused.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPanelCombineRewardGui : NGuiBase
{
	public NUpdateItemInfo m_SingleInfo;
	public GameObject m_ScrollGroup;
	public UIScrollView m_ScrollView;
	public UIGrid m_Grid;

	public GameObject m_Child;

	public static NPanelCombineRewardGui sm_Instance = null;

	/// <summary>
	/// Dirty flag, so several Reward assignments within one frame cause just one rebuild, done in
	/// Update.
	/// </summary>
	private bool m_Update = false;
	private List<NetRewardData> m_Rewards;
	public List<NetRewardData> Reward 
	{ 
		set 
		{
			m_Rewards = value;
			m_Update = true;
		}
	}

	/// <summary>
	/// One displayed reward after merging: the item index and the summed count.
	/// </summary>
	class RewardItemDataInfo
	{
		public uint itemIndex;
		public uint itemCount;
	}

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
		sm_Instance = null;
	}

	void Update()
	{
		if (m_Update == false)
		{ return;}
		m_Update = false;
		
		UpdateGui();
	}

	/// <summary>
	/// Keeps the order in which indexes first appear. For example, a count item with index 7
	/// rewarded twice, with 100 and then 50, becomes one entry of 150; a non-count item gets its
	/// own entry each time, even with a repeated index.
	/// </summary>
	List<RewardItemDataInfo> ConvertReward()
	{
		List<RewardItemDataInfo> result = new List<RewardItemDataInfo>();

		foreach (NetRewardData data in m_Rewards)
		{
			switch (data.RewardReposit)
			{
				// 아이템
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
				{
					NItemData itemData = null;
					if (NDataManager.sm_Instance != null)
					{
						itemData = NDataManager.sm_Instance.FindItemData(data.RewardIndex);
					}

					// A reward whose index has no item data is dropped without notice.
					if (itemData != null)
					{
						if (itemData.IsCountItem())
						{
							RewardItemDataInfo countItem = result.Find( (s) => s.itemIndex == data.RewardIndex);
							if (countItem!=null)
							{
								countItem.itemCount += data.RewardCount;
								// Leaves the switch, skipping the new entry below, because the
								// amount has already been added to the existing one.
								break;
							}
						}
							
						RewardItemDataInfo addItem = new RewardItemDataInfo();
						addItem.itemIndex = data.RewardIndex;
						addItem.itemCount = data.RewardCount;
						result.Add(addItem);
					}
				}
				break;
				// 유닛
				default:
				break;
			}
		}
		return result;
	}

	public void UpdateGui()
	{
		if (m_Rewards == null || m_Rewards.Count <= 0)
		{ return; }

		List<RewardItemDataInfo> listReward = ConvertReward();
		switch (listReward.Count)
		{
			// Nothing convertible, so whatever was displayed before stays as it was.
			case 0:
				return;

			// 1개의 보상이라면, 단일 아이템
			case 1:
			{
				if (m_ScrollGroup != null)
				{
					m_ScrollGroup.SetActive(false);
				}
				if (m_SingleInfo != null)
				{
					m_SingleInfo.gameObject.SetActive(true);

					NItemInstance itemInst = null;
					if (NDataManager.sm_Instance != null && listReward[0] != null)
					{
                        NItemData itemData = NDataManager.sm_Instance.FindItemData(listReward[0].itemIndex);
						if (itemData != null)
						{
							itemInst = new NItemInstance(itemData);
							// The count is kept as uint in the merged data but stored as int on
							// the item instance.
							itemInst.m_ItemCount = (int)listReward[0].itemCount;
						}
					}
					m_SingleInfo.Item_Inst = itemInst;
				}
			}
			break;

			// 여러개의 보상이라면, Grid로...
			default:
			{
				if (m_SingleInfo != null)
				{
					m_SingleInfo.gameObject.SetActive(false);
				}
				if (m_ScrollGroup != null)
				{
					m_ScrollGroup.SetActive(true);
				}
				// Hides every old entry first; AddGui turns them back on one per reward, so
				// leftovers from a longer earlier list stay hidden.
				if (m_Grid != null)
				{
					foreach (Transform gridChild in m_Grid.transform)
					{
						gridChild.gameObject.SetActive(false);
					}
				}

				foreach (RewardItemDataInfo item in listReward)
				{
					if (item == null)
					{ continue;}

					NItemData itemData = null;
					if (NDataManager.sm_Instance != null)
					{
                        itemData = NDataManager.sm_Instance.FindItemData(item.itemIndex);
					}

					if (itemData != null)
					{
						AddGui(itemData, item.itemCount);
					}
				}

				m_Grid.Reposition();
				if (m_ScrollView != null)
				{
					// Runs after Reposition so the scroll view starts from the beginning of the
					// new content.
					m_ScrollView.ResetPosition();
				}
			}
			break;
		}
	}

	/// <summary>
	/// Reuses the first inactive child found by GetUnActiveChild and creates one from m_Child only
	/// when none is free; the child then shows an item instance carrying the given count.
	/// </summary>
	void AddGui(NItemData item_data, uint count)
	{
		if (item_data == null || m_Grid == null)
		{ return;}

		GameObject child = NGuiBase.GetUnActiveChild<UIWidget>(m_Grid.transform);
		if (child == null)
		{ 
			child = AddChild(m_Grid.gameObject, m_Child); 
		}
		child.SetActive(true);

		NUpdateItemInfo updateItem = child.GetComponentInChildren<NUpdateItemInfo>();
		if (updateItem != null)
		{
			NItemInstance itemInst = new NItemInstance(item_data);
			itemInst.m_ItemCount = (int)count;
			updateItem.Item_Inst = itemInst;
		}
	}
}
