using UnityEngine;

/// <summary>
/// Recipe dialog of a craftable item: the item and the list of its materials, each showing
/// whether the player holds enough.
/// </summary>
public class NItemCombineInfoDlg : NGuiBase
{
	public static NItemCombineInfoDlg	sm_Instance = null;

	public NUpdateItemInfo		m_ItemInfo;
	public NItemCombineListGui	m_MaterialList;

	protected NItemData	m_ItemData = null;

	public NItemData ItemData
	{
		get { return m_ItemData; }
		set
		{
			m_ItemData = value;
			if (m_ItemInfo != null)
				m_ItemInfo.Item_Data = value;
		}
	}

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

	public void UpdateGui(NItemCombineData.NItemCombineMaterialData[] matData, NItemType itemType, bool refresh)
	{
		if (m_MaterialList != null)
			m_MaterialList.UpdateGui(matData, itemType, refresh);
	}
}
