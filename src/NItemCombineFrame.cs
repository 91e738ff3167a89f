using UnityEngine;

/// <summary>
/// Tree view of an item recipe on the item make screen: the recipe on top, and below it one node
/// for each material that is itself made by a recipe.
/// </summary>
public class NItemCombineFrame : MonoBehaviour
{
	public NItemCombineObject m_Root = null;
	public UIGrid m_Grid = null;
	public GameObject m_NodePrefab = null;	// NItemCombineObject

	/// <summary>
	/// With refresh the nodes are drawn again even when they show the same recipe, so inventory
	/// changes appear.
	/// </summary>
	public void UpdateItemCombine(NItemCombineData combine, bool refresh)
	{
		if (m_Root != null)
			m_Root.UpdateGui(combine, refresh);

		if (m_Grid == null)
			return;

		NGuiBase.UnActiveChild(m_Grid);

		if (combine != null && combine.m_ItemCombineMaterialList != null && NDataManager.sm_Instance != null)
		{
			foreach (NItemCombineData.NItemCombineMaterialData material in combine.m_ItemCombineMaterialList)
			{
				if (material == null || material.m_MaterialCombineIndex <= 0)
					continue;

				NItemCombineData subCombine = NDataManager.sm_Instance.FindItemCombineDataMap(material.m_MaterialCombineIndex);
				if (subCombine == null)
					continue;

				GameObject node = NGuiBase.GetUnActiveChild(m_Grid);
				if (node == null && m_NodePrefab != null)
					node = NGuiBase.AddChild(m_Grid.gameObject, m_NodePrefab);
				if (node == null)
					continue;

				NItemCombineObject combineObject = node.GetComponent<NItemCombineObject>();
				if (combineObject != null)
					combineObject.UpdateGui(subCombine, refresh);
			}
		}

		m_Grid.Reposition();
	}
}
