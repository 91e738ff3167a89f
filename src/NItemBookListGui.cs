using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Item book list: every item of the chosen type (m_Type) with the chosen sort, and the details
/// of the tapped item.
/// </summary>
public class NItemBookListGui : NAddScrollViewItem
{
	public static NItemBookListGui	sm_Instance = null;

	public UIPopupList		m_PopupSort;
	public UIToggle			m_HighLow;
	public NUpdateItemInfo	m_SelectItemInfo;

	[HideInInspector]
	public NItemType		m_Type = NItemType.Weapon;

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

	/// <summary>
	/// Fills the sort popup with the sorts of the category; the first named sort is chosen.
	/// </summary>
	public void SetPoupList(GameSort.SortType[] array)
	{
		if (m_PopupSort == null || array == null)
			return;

		m_PopupSort.Clear();
		string firstName = string.Empty;
		foreach (GameSort.SortType sortType in array)
		{
			string sortName = GameSort.SortTool.GetSortString(sortType);
			if (string.IsNullOrEmpty(sortName))
				continue;

			m_PopupSort.AddItem(sortName);
			if (string.IsNullOrEmpty(firstName))
				firstName = sortName;
		}

		if (string.IsNullOrEmpty(firstName) == false)
			m_PopupSort.Set(firstName, false);
	}

	public void OnChange_Sort()
	{
		UpdateGui();
	}

	/// <summary>
	/// Lists the shown items of m_Type. Items carry their stats as buffs, so every sort orders by
	/// grade (high first unless the low toggle is on), then by the table's sort index.
	/// </summary>
	public void UpdateGui()
	{
		ClearScrollView();

		if (NDataManager.sm_Instance == null || NDataManager.sm_Instance.DATA_ITEM_MAP == null)
			return;

		List<NItemData> items = new List<NItemData>();
		foreach (NItemData itemData in NDataManager.sm_Instance.DATA_ITEM_MAP.Values)
		{
			if (itemData != null && itemData.m_ItemType == m_Type && itemData.m_bShow)
				items.Add(itemData);
		}

		bool isHigh = m_HighLow == null || m_HighLow.value;
		items.Sort((a, b) =>
		{
			if (a.m_ItemGrade != b.m_ItemGrade)
				return isHigh ? b.m_ItemGrade.CompareTo(a.m_ItemGrade) : a.m_ItemGrade.CompareTo(b.m_ItemGrade);
			return a.m_SortIndex.CompareTo(b.m_SortIndex);
		});

		foreach (NItemData itemData in items)
		{
			GameObject obj = AddItemSelf();
			if (obj == null)
				continue;

			NUpdateItemInfo itemInfo = obj.GetComponent<NUpdateItemInfo>();
			if (itemInfo != null)
				itemInfo.Item_Data = itemData;
		}

		ResetPosition();
	}

	/// <summary>
	/// Shows the tapped item's details and marks it in the list; null clears the selection.
	/// </summary>
	public void UpdateItemSelect(NUpdateItemInfo selectItemInfo)
	{
		NItemData selectData = selectItemInfo != null ? selectItemInfo.Item_Data : null;

		if (m_SelectItemInfo != null)
		{
			m_SelectItemInfo.gameObject.SetActive(selectData != null);
			if (selectData != null)
				m_SelectItemInfo.Item_Data = selectData;
		}

		if (mGrid == null)
			return;

		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			NUpdateItemInfo itemInfo = mGrid.transform.GetChild(i).GetComponent<NUpdateItemInfo>();
			if (itemInfo != null && itemInfo.m_objSelect != null)
				itemInfo.m_objSelect.SetActive(selectData != null && itemInfo.Item_Data == selectData);
		}
	}
}
