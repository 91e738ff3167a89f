using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Material check of a craft recipe: the material item and every copy of it the player holds.
/// Tapping a copy marks it; the recipe row it was opened from is redrawn when the inventory
/// changes.
/// </summary>
public class NItemCombineUseMaterialGui : NGuiBase
{
	public static NItemCombineUseMaterialGui	sm_Instance = null;

	public NUpdateItemInfo	m_ItemInfo;
	public UIGrid			m_Grid;
	public GameObject		m_ItemPrefab;
	public UILabel			m_TxNoneItem;

	protected NItemCombineObject	m_CombineObject = null;
	protected NItemData				m_ItemData = null;
	protected NItemInstance			m_SelectItemInst = null;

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

	public void UpdateGui(NItemCombineObject combineObject, NItemData itemData)
	{
		m_CombineObject = combineObject;
		m_ItemData = itemData;
		m_SelectItemInst = null;

		if (m_ItemInfo != null)
			m_ItemInfo.Item_Data = itemData;

		UpdateMaterialList();
	}

	void UpdateMaterialList()
	{
		if (m_Grid == null)
			return;

		NGuiBase.UnActiveChild(m_Grid);

		List<NItemInstance> items = null;
		if (m_ItemData != null && NItemInven.sm_Instance != null)
			items = NItemInven.sm_Instance.FindItemInstListByIndex(m_ItemData.m_ItemIndex);

		int count = 0;
		if (items != null)
		{
			foreach (NItemInstance itemInst in items)
			{
				if (itemInst == null)
					continue;

				GameObject obj = NGuiBase.GetUnActiveChild<NUpdateItemInfo>(m_Grid.transform);
				if (obj == null && m_ItemPrefab != null)
					obj = NGuiBase.AddChild(m_Grid.gameObject, m_ItemPrefab);
				if (obj == null)
					continue;

				NUpdateItemInfo itemInfo = obj.GetComponent<NUpdateItemInfo>();
				if (itemInfo != null)
				{
					itemInfo.Item_Inst = itemInst;
					if (itemInfo.m_objSelect != null)
						itemInfo.m_objSelect.SetActive(itemInst == m_SelectItemInst);
				}
				++count;
			}
		}

		if (m_TxNoneItem != null)
			m_TxNoneItem.gameObject.SetActive(count == 0);

		m_Grid.Reposition();
	}

	/// <summary>
	/// Marks the tapped copy; tapping it again unmarks it.
	/// </summary>
	public void CheckMatIteminfo(NUpdateItemInfo itemInfo)
	{
		if (itemInfo == null || itemInfo.Item_Inst == null)
			return;

		m_SelectItemInst = (m_SelectItemInst == itemInfo.Item_Inst) ? null : itemInfo.Item_Inst;

		if (m_Grid == null)
			return;

		for (int i = 0; i < m_Grid.transform.childCount; ++i)
		{
			NUpdateItemInfo child = m_Grid.transform.GetChild(i).GetComponent<NUpdateItemInfo>();
			if (child != null && child.m_objSelect != null)
				child.m_objSelect.SetActive(m_SelectItemInst != null && child.Item_Inst == m_SelectItemInst);
		}
	}

	/// <summary>
	/// After the inventory changed (unlock, period removal): the recipe row's counts and the list.
	/// </summary>
	public void UpdateCombineObjectGui()
	{
		if (m_CombineObject != null)
			m_CombineObject.UpdateGui();

		UpdateMaterialList();
	}

	/// <summary>
	/// Redraws the row of one copy whose state changed.
	/// </summary>
	public void UpdateItemInfo(NItemInstance itemInst)
	{
		if (itemInst == null || m_Grid == null)
			return;

		for (int i = 0; i < m_Grid.transform.childCount; ++i)
		{
			NUpdateItemInfo child = m_Grid.transform.GetChild(i).GetComponent<NUpdateItemInfo>();
			if (child != null && child.gameObject.activeSelf && child.Item_Inst == itemInst)
				child.Item_Inst = itemInst;
		}

		if (m_CombineObject != null)
			m_CombineObject.UpdateGui();
	}
}
