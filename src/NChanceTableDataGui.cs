using UnityEngine;

/// <summary>
/// Reward list of one chance data entry in the chance table viewer: each reward's icon and its
/// amount range.
/// </summary>
public class NChanceTableDataGui : NAddScrollViewItem
{
	/// <summary>
	/// The table's repository tells whether the data ids are cards or items.
	/// </summary>
	public void UpdateChanceTableDataGui(NRewardReposit reposit, NChanceTableData chanceData)
	{
		ClearScrollView();

		if (chanceData == null || chanceData.m_DataList == null)
			return;

		foreach (NChanceTableDataInfo dataInfo in chanceData.m_DataList)
		{
			if (dataInfo == null)
				continue;

			GameObject obj = AddItemSelf();
			if (obj == null)
				continue;

			if (reposit == NRewardReposit.CardInven)
			{
				NUpdateCardInstInfo cardInfo = obj.GetComponent<NUpdateCardInstInfo>();
				if (cardInfo != null)
					cardInfo.Card_Data = NDataManager.sm_Instance.FindCardData(dataInfo.m_DataID);
			}
			else
			{
				NUpdateItemInfo itemInfo = obj.GetComponent<NUpdateItemInfo>();
				if (itemInfo != null)
					itemInfo.Item_Data = NDataManager.sm_Instance.FindItemData(dataInfo.m_DataID);
			}

			UILabel countLabel = obj.GetComponentInChildren<UILabel>();
			if (countLabel != null)
				countLabel.text = string.Format("{0} ~ {1}", dataInfo.m_Min, dataInfo.m_Max);
		}

		ResetPosition();
	}
}
