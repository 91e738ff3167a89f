/*
 * Groups a recommendation index with a list of item data records, which starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class NItemRecommandData
{
    public int m_ItemRecommandIndex;

	public List<NItemData> m_ItemData = new List<NItemData>();
}
