using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Costume list of the costume screen: the hero's own look first, then every costume of the hero's
/// card group. One entry is selected at a time; index 0 stands for the own look.
/// </summary>
public class NCostumeListGui : NAddScrollViewItem
{
	public void UpdateGui(int cardGroup)
	{
		ClearScrollView();

		NCardInstance cardInst = NCostumeManager.sm_Instance != null ? NCostumeManager.sm_Instance.CardInstance : null;

		GameObject ownObj = AddItemSelf();
		if (ownObj != null && cardInst != null)
		{
			NCostumeObjGui ownGui = ownObj.GetComponent<NCostumeObjGui>();
			if (ownGui != null)
				ownGui.StartCoroutine(ownGui.UpdateCostumeObjGuiByCardDataCo(cardInst.CardData));
		}

		if (NDataManager.sm_Instance != null && NDataManager.sm_Instance.DATA_COSTUME_MAP != null)
		{
			List<NCostumeData> costumes = new List<NCostumeData>();
			foreach (NCostumeData data in NDataManager.sm_Instance.DATA_COSTUME_MAP.Values)
			{
				if (data != null && data.m_CardGroup == cardGroup)
					costumes.Add(data);
			}
			costumes.Sort((a, b) => a.m_CostumeIndex.CompareTo(b.m_CostumeIndex));

			foreach (NCostumeData data in costumes)
			{
				GameObject obj = AddItemSelf();
				if (obj == null)
					continue;

				NCostumeObjGui gui = obj.GetComponent<NCostumeObjGui>();
				if (gui != null)
					gui.CostumeData = data;
			}
		}

		ResetPosition();

		if (cardInst != null && cardInst.BaseInfo != null)
			SelectCostume(cardInst.BaseInfo.costume_index);
	}

	/// <summary>
	/// Marks the entry of the costume index and previews it on the hero.
	/// </summary>
	public void SelectCostume(uint costumeIndex)
	{
		if (mGrid == null)
			return;

		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			NCostumeObjGui gui = mGrid.transform.GetChild(i).GetComponent<NCostumeObjGui>();
			if (gui == null || gui.gameObject.activeSelf == false)
				continue;

			uint index = gui.CostumeData != null ? (uint)gui.CostumeData.m_CostumeIndex : 0;
			gui.SetSelect(index == costumeIndex);
		}
	}
}
