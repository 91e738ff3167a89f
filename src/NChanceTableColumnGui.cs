using UnityEngine;

/// <summary>
/// Column list of the chance table viewer: one row per column of the chosen chance table.
/// </summary>
public class NChanceTableColumnGui : NAddScrollViewItem
{
	public void UpdateChanceTableColumnGui(NChanceTable chanceTable)
	{
		ClearScrollView();

		if (chanceTable == null || chanceTable.m_ChanceColumnList == null)
			return;

		foreach (NChanceTable.NChanceColumn column in chanceTable.m_ChanceColumnList)
		{
			if (column == null)
				continue;

			GameObject obj = AddItemSelf();
			if (obj == null)
				continue;

			NChanceTableColumnObj item = obj.GetComponent<NChanceTableColumnObj>();
			if (item != null)
			{
				item.ChanceColumn = column;
				item.SetSelected(false);
			}
		}

		ResetPosition();
	}
}
