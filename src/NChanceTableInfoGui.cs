using UnityEngine;

/// <summary>
/// Entry list of one column of the chance table viewer: the data ids the column can give and
/// their chances.
/// </summary>
public class NChanceTableInfoGui : NAddScrollViewItem
{
	/// <summary>
	/// columnId is zero-based, the position of the column in the table.
	/// </summary>
	public void UpdateChanceTableInfoGui(NChanceTable chanceTable, int columnId)
	{
		ClearScrollView();

		if (chanceTable == null || chanceTable.m_ChanceInfoList == null || columnId < 0 || columnId >= chanceTable.m_ChanceInfoList.Count)
			return;

		NChanceTable.NChanceInfo info = chanceTable.m_ChanceInfoList[columnId];
		if (info == null || info.m_ChanceInfoData == null)
			return;

		foreach (NChanceTable.NChanceInfoData data in info.m_ChanceInfoData)
		{
			if (data == null)
				continue;

			GameObject obj = AddItemSelf();
			if (obj == null)
				continue;

			NChanceTableInfoObj item = obj.GetComponent<NChanceTableInfoObj>();
			if (item != null)
			{
				item.ChanceInfoData = data;
				item.SetSelected(false);
			}
		}

		ResetPosition();
	}
}
