/*
 * Describes one combine recipe: a result item, a gold price per craft and a list of material
 * entries, each naming either a plain item or another recipe by index. The check methods walk that
 * list against the player's item instances, matching them by material key or by item index. They
 * report whether the materials cover the requirement, and some also fill a list of stacks to
 * consume or a per-instance map of reserved amounts. Recursive variants fall back to sub-recipes
 * looked up through NDataManager.sm_Instance when held items fall short, adding each sub-recipe's
 * gold to a running total the caller passes in.
 */
using System.Collections.Generic;
using UnityEngine;

public class NItemCombineData
{
	public int m_ItemCombineIndex;

	public bool m_Activity;

	public int m_SortIndex;

	/// <summary>
	/// Result item; its m_ItemCountMax is the upper bound in GetPossible_Count, and a null value
	/// makes that method return 0.
	/// </summary>
	public NItemData m_ItemData;

	/// <summary>
	/// Gold for one craft; GetGoldCost multiplies it, while GetItemCombineProcessRecursive adds it
	/// directly.
	/// </summary>
	public int m_Price;

	/// <summary>
	/// Created empty by the constructor, so loops never meet a null list; most methods skip null
	/// entries in it.
	/// </summary>
	public List<NItemCombineMaterialData> m_ItemCombineMaterialList;

    /// <summary>
    /// One material requirement: m_MaterialItemData names a plain item, m_MaterialCombineIndex
    /// greater than zero names a recipe that can produce it, and m_MaterialItemCount is the amount
    /// needed for a single craft.
    /// </summary>
    public class NItemCombineMaterialData
	{
		public NItemCombineData m_OwnerData;

		public NItemData m_MaterialItemData;

		public int m_MaterialItemCount;
        
        /// <summary>
        /// Serves both as the recipe key passed to FindItemCombineDataMap and as the material key
        /// compared with instances' ItemData.m_MaterialKey.
        /// </summary>
        public int m_MaterialCombineIndex;
    }

	public NItemCombineData()
	{
		m_ItemCombineMaterialList = new List<NItemCombineMaterialData>();
	}

	/// <summary>
	/// For example, a price of 300 with makeCnt 4 gives 1200.
	/// </summary>
	public int GetGoldCost(int makeCnt = 1)
	{
		return m_Price * makeCnt;
	}

	/// <summary>
	/// Starts from the result item's m_ItemCountMax and lowers it to the smallest whole number of
	/// crafts any single material allows. Example: max 99, material A needs 3 and 10 are held
	/// across stacks giving 3, material B needs 2 and 5 are held giving 2, so the result is 2.
	/// </summary>
	public int GetPossible_Count(List<NItemInstance> ItemMap)
	{
		if (m_ItemData == null || NDataManager.sm_Instance == null)
		{
			return 0;
		}

		int max = m_ItemData.m_ItemCountMax;
		foreach (NItemCombineMaterialData data in m_ItemCombineMaterialList)
		{
			if (data == null)
				continue;

			int need_cnt = data.m_MaterialItemCount;
            // The item index is used when item data is set; otherwise the combine index is used.
            int mat_index = data.m_MaterialItemData != null ? data.m_MaterialItemData.m_ItemIndex : data.m_MaterialCombineIndex;

			// Counts from every stack sharing the material key are summed, so split stacks count
			// together.
			List<NItemInstance> list = ItemMap.FindAll((s) => s.ItemData.m_MaterialKey == mat_index);
			if (list == null)
			{
				return 0;
			}

			int has_cnt = 0;
			foreach (NItemInstance item in list)
			{
				if (need_cnt == 0)
					break;

				has_cnt += item.m_ItemCount;
			}
			
			// Integer division drops partial sets; 10 held for 3 needed gives 3.
			int possibles = has_cnt / data.m_MaterialItemCount;
			if (possibles < max)
			{
				max = possibles;
			}
		}

		return max;
	}

	/// <summary>
	/// Takes stacks greedily in list order for make_cnt crafts, adding one NetUseMaterial per stack
	/// used. It returns false at the first material that cannot be fully covered. Entries already
	/// added to matlist stay there when it returns false. Example: need 2 × 3 = 6 from stacks of 4
	/// and 5, giving uses of 4 and then 2.
	/// </summary>
	public bool GetPossible_Material(int make_cnt, List<NItemInstance> ItemMap, ref List<NetUseMaterial> matlist)
	{
		if (ItemMap == null || NDataManager.sm_Instance == null)
		{
			return false;
		}

		if (matlist == null)
		{
			matlist = new List<NetUseMaterial>();
		}

		foreach (NItemCombineMaterialData data in m_ItemCombineMaterialList)
		{
			if (data == null)
				continue;

			int need_cnt = data.m_MaterialItemCount * make_cnt;
            int mat_index = data.m_MaterialItemData != null ? data.m_MaterialItemData.m_ItemIndex : data.m_MaterialCombineIndex;

            List<NItemInstance> list = ItemMap.FindAll((s) => s.ItemData.m_MaterialKey == mat_index);

			if (list == null)
			{
				return false;
			}

			foreach(NItemInstance item in list)
			{
				if (need_cnt == 0)
					break;

				NetUseMaterial mat = new NetUseMaterial() ;
				mat.ItemSeq = item.ItemSeq;

				// A stack exactly equal to the remaining need goes through the else branch, uses
				// the whole stack and drops need to 0, so the loop stops on the next pass.
				if (need_cnt < item.m_ItemCount)
				{
					mat.UseCount = (uint)need_cnt;
					need_cnt = 0;
				}
				else
				{
					mat.UseCount = (uint)item.m_ItemCount;
					need_cnt -= item.m_ItemCount;
				}
				matlist.Add(mat);
			}

			if (need_cnt > 0)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Sums the per-craft counts of every entry whose item index or positive combine index equals
	/// index, so duplicate entries add up; returns 0 when none match.
	/// </summary>
	public int GetMaterialCount(int index)
	{
		List<NItemCombineMaterialData> list = m_ItemCombineMaterialList.FindAll(
			(NItemCombineMaterialData s) => (s.m_MaterialItemData != null && s.m_MaterialItemData.m_ItemIndex == index) || (s.m_MaterialCombineIndex > 0 && s.m_MaterialCombineIndex == index));

		if (list == null || list.Count <= 0)
		{
			return 0;
		}

		int result = 0;

		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] == null)
				continue;

			result += list[i].m_MaterialItemCount;
		}

		return result;
	}

	/// <summary>
	/// Adds one craft's gold to the caller's total before checking materials, so needGold grows
	/// even when the check then fails.
	/// </summary>
	public bool CheckPossible_Material_Gold(List<NItemInstance> ItemMap, ref int needGold)
	{
		if (ItemMap == null || NDataManager.sm_Instance == null)
		{
			return false;
		}

		needGold += GetGoldCost();

		return CheckPossible_Material(ItemMap);
	}

	/// <summary>
	/// Uses the same matching as GetPossible_Material but only subtracts stack sizes. Need can go
	/// negative after a large stack, and only a positive remainder fails.
	/// </summary>
	public bool CheckPossible_Material(List<NItemInstance> ItemMap, int make_cnt = 1)
	{
        if (ItemMap == null || NDataManager.sm_Instance == null)
		{
			return false;
		}

		foreach (NItemCombineMaterialData data in m_ItemCombineMaterialList)
		{
			if (data == null)
				continue;

			int need_cnt = data.m_MaterialItemCount * make_cnt;
            int mat_index = data.m_MaterialItemData != null ? data.m_MaterialItemData.m_ItemIndex : data.m_MaterialCombineIndex;

            List<NItemInstance> list = ItemMap.FindAll((s) => s.ItemData.m_MaterialKey == mat_index);

			if (list == null)
			{
				return false;
			}

			foreach (NItemInstance item in list)
			{
				if (need_cnt == 0)
					break;

				need_cnt -= item.m_ItemCount;
			}

			if (need_cnt > 0)
			{
				return false;
			}
		}

		return true;
    }

    /// <summary>
    /// Reserves amounts per instance in mat_seq_cnt, keyed by ItemSeq, so stacks already claimed by
    /// earlier materials or sub-recipes are not counted twice. Recipe-type entries match by
    /// material key and plain entries by item index. When held stacks fall short and the entry
    /// names a recipe, one craft of that sub-recipe must pass recursively, adding its gold.
    /// Reservations made before a false return remain in the dictionary.
    /// </summary>
    public bool CombineCheck_All_G(List<NItemInstance> ItemMap, ref Dictionary<ulong , int> mat_seq_cnt, ref int needGold) 
	{
		if (ItemMap == null || mat_seq_cnt == null || NDataManager.sm_Instance == null)
		{
			return false;
		}

		needGold += GetGoldCost();

		foreach (NItemCombineMaterialData mtrlData in m_ItemCombineMaterialList) 
		{
				if (mtrlData == null)
					continue;

				List<NItemInstance> list = null;
				if (mtrlData.m_MaterialCombineIndex > 0) 
				{
					list = ItemMap.FindAll ((s) => s.ItemData.m_MaterialKey == mtrlData.m_MaterialCombineIndex);
				} 
				else if (mtrlData.m_MaterialItemData != null) 
				{
					list = ItemMap.FindAll ((s) => s.ItemData.m_ItemIndex == mtrlData.m_MaterialItemData.m_ItemIndex);
				} 
				else 
				{
					Debug.LogError ("ItemCombineMaterialList Error");
				}

				int need_cnt = mtrlData.m_MaterialItemCount;
				if (list != null) 
				{
					foreach (NItemInstance item in list) {
						if (need_cnt == 0)
							break;

						if (!mat_seq_cnt.ContainsKey (item.ItemSeq)) {
							mat_seq_cnt.Add (item.ItemSeq, 0);
						}

						// A stack that is already fully reserved offers nothing more.
						if (mat_seq_cnt [item.ItemSeq] == item.m_ItemCount) 
						{
							continue;
						}
							
						// Example: a stack of 10 with 7 reserved and a need of 5 gives valid 3.
						// The stack becomes fully reserved and a need of 2 remains.
						int valid_cnt = item.m_ItemCount - mat_seq_cnt [item.ItemSeq];
						if (valid_cnt >= need_cnt) {
							mat_seq_cnt [item.ItemSeq] += need_cnt;
							need_cnt = 0;
						} else {
							mat_seq_cnt [item.ItemSeq] = item.m_ItemCount;
							need_cnt -= valid_cnt;
						}
					}
				} 

				if (need_cnt == 0) {
					continue;
				}

				// A plain item with a shortfall has no recipe to fall back on.
				if (mtrlData.m_MaterialCombineIndex <= 0) {
					return false;
				}

				NItemCombineData comb_data = NDataManager.sm_Instance.FindItemCombineDataMap (mtrlData.m_MaterialCombineIndex);
				if (comb_data == null) 
				{
					return false;
				}

				if (!comb_data.CombineCheck_All_G (ItemMap, ref mat_seq_cnt, ref needGold))
				{
					return false;
				}
		}

		return true;
	}

    /// <summary>
    /// Adds one craft's gold, then delegates to CombineCheck_I.
    /// </summary>
    public bool CombineCheck_I_G(List<NItemInstance> ItemMap, ref Dictionary<ulong, int> mat_seq_cnt, ref int needGold, bool bException = false)
    {
        if (ItemMap == null || mat_seq_cnt == null || NDataManager.sm_Instance == null)
        {
            return false;
        }

        needGold += GetGoldCost();
        
        return CombineCheck_I(ItemMap, ref mat_seq_cnt, bException);
    }

    /// <summary>
    /// 합성 가능여부 체크
    /// </summary>
    /// <param name="ItemMap">물품맵</param>
    /// <param name="mat_seq_cnt">possible합성계산 값</param>
    /// <returns>합성 가능 여부</returns>
    public bool CombineCheck_I(List<NItemInstance> ItemMap, ref Dictionary<ulong, int> mat_seq_cnt, bool bException = false)
    {
        // Checks only held stacks, one level deep, with no sub-recipe fallback. It goes through
        // every material before returning, and an empty ItemMap fails at once. With bException,
        // locked stacks, enhanced stacks (GetItemEnhance() > 0) and stacks that pass
        // GetPeriodCheck are passed over. Amounts are written into mat_seq_cnt by assignment,
        // replacing earlier values.
        if (ItemMap == null || ItemMap.Count == 0 || mat_seq_cnt == null || NDataManager.sm_Instance == null)
        {
            return false;
        }
        
        bool bPosible = true;
        foreach (NItemCombineMaterialData mtrlData in m_ItemCombineMaterialList)
        {
            if (mtrlData == null)
                continue;

            List<NItemInstance> list = null;
            if (mtrlData.m_MaterialCombineIndex > 0)
            {
                list = ItemMap.FindAll((s) => s.ItemData.m_MaterialKey == mtrlData.m_MaterialCombineIndex);
            }
            else if (mtrlData.m_MaterialItemData != null)
            {
                list = ItemMap.FindAll((s) => s.ItemData.m_ItemIndex == mtrlData.m_MaterialItemData.m_ItemIndex);
            }
            else
            {
                Debug.LogError("ItemCombineMaterialList Error");
            }

            // An entry with neither item data nor a positive combine index only logs an error. Its
            // list stays null, so it does not fail the check.
            int need_cnt = mtrlData.m_MaterialItemCount;
            if (list != null)
            {
                foreach (NItemInstance item in list)
                {
                    if (need_cnt == 0)
                        break;

                    if (bException)
                    {
                        if (item.IsLock == true)
                            continue;
                        if (item.GetItemEnhance() > 0)
                            continue;
                        if (item.GetPeriodCheck() == true)
                            continue;
                    }

                    if (!mat_seq_cnt.ContainsKey(item.ItemSeq))
                    {
                        mat_seq_cnt.Add(item.ItemSeq, 0);
                    }

                    // Example: need 5 from stacks of 3 and 8 records 3 and then 2.
                    if (item.m_ItemCount >= need_cnt)
                    {
                        mat_seq_cnt[item.ItemSeq] = need_cnt;
                        need_cnt = 0;
                        break;
                    }
                    else
                    {
                        mat_seq_cnt[item.ItemSeq] = item.m_ItemCount;
                        need_cnt -= item.m_ItemCount;
                    }
                }

                if (need_cnt != 0)
                {
                    bPosible = false;
                }
            }
        }

        return bPosible;
    }

	/// <summary>
	/// Counts the plain-item entries for which at least one instance with that item index is held;
	/// entries that only name a recipe are never counted. It returns true when at least one entry
	/// is counted, except when exactly one is counted and a matched instance has an item index from
	/// 5000 to 5045.
	/// </summary>
	public bool CombinePossesion(List<NItemInstance> ItemMap, ref Dictionary<ulong , int> mat_seq_cnt) 
	{
		if (ItemMap == null || mat_seq_cnt == null || NDataManager.sm_Instance == null)
		{
			return false;
		}

		bool bighand = false;
		int matCount = 0;
		foreach (NItemCombineMaterialData mtrlData in m_ItemCombineMaterialList) 
		{
			if (mtrlData == null)
				continue;

			List<NItemInstance> list = null;
			if (mtrlData.m_MaterialItemData != null) 
			{
				list = ItemMap.FindAll ((s) => s.ItemData.m_ItemIndex == mtrlData.m_MaterialItemData.m_ItemIndex);
			} 

			if (list != null && list.Count > 0) 
			{
				matCount++;
				for (int i = 0; i < list.Count; i++ )
				{
					if (list[i].m_ItemIndex >= 5000 && list[i].m_ItemIndex <= 5045)
						bighand = true;
				}
			}
		}

		if (matCount == 1 && bighand)
		{
			//대감합으로 대감합 재료를 합성할 수는 없다 
			return false;
		}

		if (matCount > 0)
		{
			//재료가 1개라도 있으면 합성시킨다
			return true;
		}
		else
		{
			//재료가 하나도 없다면 합성불가능
			return false;
		}
	}

	/// <summary>
	/// Totals gold for this recipe, consuming counts from items (item index to count) for plain
	/// materials. Example for a need of 2: holding 5 leaves 3, holding 2 removes the key, and
	/// holding 1 leaves it unchanged and falls back to the sub-recipe's gold against the same
	/// dictionary. Entries without item data are skipped entirely, even when they name a recipe. A
	/// sub-recipe that cannot be found is logged and skipped.
	/// </summary>
	public int GetItemCombineNeedGoldRecursive(Dictionary<int, int> items)
	{
		int gold = GetGoldCost();

		foreach (NItemCombineMaterialData data in m_ItemCombineMaterialList)
		{
			if (data == null)
				continue;
			
			if (data.m_MaterialItemData == null) 
			{
				continue;
			}

			bool find = false;

			if (items.ContainsKey(data.m_MaterialItemData.m_ItemIndex))
			{
				if (items[data.m_MaterialItemData.m_ItemIndex] > data.m_MaterialItemCount)
				{
					items[data.m_MaterialItemData.m_ItemIndex] -= data.m_MaterialItemCount;
					find = true;
				}
				else if (items[data.m_MaterialItemData.m_ItemIndex] == data.m_MaterialItemCount)
				{
					items.Remove(data.m_MaterialItemData.m_ItemIndex);
					find = true;
				}
			}

			if (find || data.m_MaterialCombineIndex <= 0)
			{
				continue;
			}

			NItemCombineData mat_item_combine = NDataManager.sm_Instance.FindItemCombineDataMap(data.m_MaterialCombineIndex);
			if (mat_item_combine == null)
			{
				Debug.LogError(string.Format("Can not find NItemCombineData, index = {0}", data.m_MaterialCombineIndex));
				continue;
			}

			gold += mat_item_combine.GetItemCombineNeedGoldRecursive(items);
		}

		return gold;
	}

	/// <summary>
	/// For each plain-item entry, claims the first matching instance and accumulates the claimed
	/// amount per m_ItemGuid in material_count. A non-count-type instance that is already claimed
	/// is skipped so another one must be found. When no instance is found, the entry's sub-recipe
	/// is checked recursively and its price added; with no sub-recipe index, it fails.
	/// </summary>
	public bool GetItemCombineProcessRecursive(Dictionary<string, int> material_count, List<NItemInstance> ItemMap, ref int needGold)
	{
		if (ItemMap == null || material_count == null || NDataManager.sm_Instance == null)
		{
			return false;
		}

		needGold += m_Price;

		foreach (NItemCombineMaterialData data in m_ItemCombineMaterialList)
		{
			if (data == null)
				continue;

			if (data.m_MaterialItemData == null) 
			{
				continue;
			}

			bool find = false;

			foreach(NItemInstance item in ItemMap)
			{
				if (item == null)
					continue;
				
				if (item.ItemData == null)
					continue;

				if (item.ItemData.m_ItemIndex != data.m_MaterialItemData.m_ItemIndex)
					continue;

				bool add = material_count.ContainsKey(item.m_ItemGuid);
				if (add && item.ItemData.m_ItemUseType != NItemUseType.Count)
				{
					continue;
				}
				
				if (!add)
				{
					material_count.Add(item.m_ItemGuid, 0);
				}

				material_count[item.m_ItemGuid] += data.m_MaterialItemCount;

				// Example: a count-type stack of 4 claimed by two entries needing 3 each reaches
				// 6, which is more than 4, so it returns false.
				if (item.ItemData.m_ItemUseType == NItemUseType.Count && item.m_ItemCount < material_count[item.m_ItemGuid])
				{
					return false;
				}

				find = true;
				break;
			}

			if (find)
			{
				continue;
			}
				
			if (data.m_MaterialCombineIndex <= 0)
			{
				return false;
			}

			NItemCombineData mat_item_combine = NDataManager.sm_Instance.FindItemCombineDataMap(data.m_MaterialCombineIndex);
			if (mat_item_combine == null)
			{
				Debug.LogError(string.Format("Can not find NItemCombineData, index = {0}", data.m_MaterialCombineIndex));
				continue;
			}
				
			if (!mat_item_combine.GetItemCombineProcessRecursive(material_count, ItemMap, ref needGold))
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Flattens the recipe into base item indices, one element per unit needed. Example: a recipe
	/// needing 2 of a sub-recipe that needs 3 of item 10 yields six 10s.
	/// </summary>
	public List<int> GetMaterialItemIndexList()
	{
		List<int> list = new List<int>();

		GetMaterialItemIndexListRecursive(this, list);

		return list;
	}

	private void GetMaterialItemIndexListRecursive(NItemCombineData combineData, List<int> itemIdxs)
	{
		if (combineData == null)
		{
			return;
		}

		foreach (NItemCombineMaterialData data in combineData.m_ItemCombineMaterialList)
		{
			// A positive combine index takes precedence over item data here. A sub-recipe that
			// cannot be found adds nothing.
			if (data.m_MaterialCombineIndex > 0)
			{
				NItemCombineData mat_item_combine = null;

				if (NDataManager.sm_Instance)
				{
					mat_item_combine = NDataManager.sm_Instance.FindItemCombineDataMap(data.m_MaterialCombineIndex);
				}

				if (mat_item_combine != null)
				{
					for (int i = 0; i < data.m_MaterialItemCount; i++)
					{
						GetMaterialItemIndexListRecursive(mat_item_combine, itemIdxs);
					}
				}
			}
			else if (data.m_MaterialItemData != null)
			{
				for (int i = 0; i < data.m_MaterialItemCount; i++)
				{
					itemIdxs.Add(data.m_MaterialItemData.m_ItemIndex);
				}
			}
		}
	}
}
