using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Item list of the item make screen: every item of m_ViewType that an active recipe crafts, in
/// the recipes' sort order.
/// </summary>
public class NItemDataViewGui : NAddScrollViewItem
{
	[HideInInspector]
	public NItemType	m_ViewType = NItemType.Weapon;

	public void UpdateGui()
	{
		ClearScrollView();

		if (NDataManager.sm_Instance == null || NDataManager.sm_Instance.DATA_ITEMCOMBINE_MAP == null)
			return;

		List<NItemCombineData> recipes = new List<NItemCombineData>();
		foreach (NItemCombineData combineData in NDataManager.sm_Instance.DATA_ITEMCOMBINE_MAP.Values)
		{
			if (combineData == null || combineData.m_Activity == false || combineData.m_ItemData == null)
				continue;
			if (combineData.m_ItemData.m_ItemType != m_ViewType)
				continue;

			recipes.Add(combineData);
		}
		recipes.Sort((a, b) => a.m_SortIndex.CompareTo(b.m_SortIndex));

		foreach (NItemCombineData combineData in recipes)
		{
			GameObject obj = AddItemSelf();
			if (obj == null)
				continue;

			NUpdateItemInfo itemInfo = obj.GetComponent<NUpdateItemInfo>();
			if (itemInfo != null)
				itemInfo.Item_Data = combineData.m_ItemData;
		}

		ResetPosition();
	}
}
