using UnityEngine;

/// <summary>
/// Root of the item market scene. The product tab lists the market's items; the my-trade tab
/// lists the player's own listings and registers an item picked from the inventory.
/// </summary>
public class NSceneItemTradeRootGui : NSceneRootGuiBase
{
	public enum eTAB_MODE
	{
		TAB_PRODUCT_LIST = 0,
		TAB_MY_TRADE = 1,
	}

	public static NSceneItemTradeRootGui	sm_Instance = null;

	public GameObject[]		m_TabPages;			// indexed by eTAB_MODE

	public UIGrid			m_ProductGrid;
	public GameObject		m_ProductPrefab;
	public UILabel			m_TxProductCount;

	public UIGrid			m_MyTradeGrid;
	public GameObject		m_MyTradePrefab;

	public NUpdateItemInfo	m_SelectItemInfo;	// item picked for a new listing
	public UIInput			m_InputPrice;
	public NTradeDayType	m_TradeDay = NTradeDayType.Day_7;
	// Listings asked for per market page.
	public int				m_PageSize = 20;

	protected eTAB_MODE		m_TabMode = eTAB_MODE.TAB_PRODUCT_LIST;
	protected NItemInstance	m_SelectItemInst = null;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		// The inventory, from which an item is listed, shows every held item.
		if (NPanelItemInvenGui.sm_Instance != null)
			NPanelItemInvenGui.sm_Instance.SetFilter(null);
		SetTabPage(eTAB_MODE.TAB_PRODUCT_LIST);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	public int GetTabPage()
	{
		return (int)m_TabMode;
	}

	public void OnClick_TabProductList()
	{
		SetTabPage(eTAB_MODE.TAB_PRODUCT_LIST);
	}

	public void OnClick_TabMyTrade()
	{
		SetTabPage(eTAB_MODE.TAB_MY_TRADE);
	}

	/// <summary>
	/// Shows the tab's page and asks the server for its list; the reply redraws it.
	/// </summary>
	void SetTabPage(eTAB_MODE tabMode)
	{
		m_TabMode = tabMode;

		if (m_TabPages != null)
		{
			for (int i = 0; i < m_TabPages.Length; ++i)
			{
				if (m_TabPages[i] != null)
					m_TabPages[i].SetActive(i == (int)tabMode);
			}
		}

		ResetSelectMyItemTradeInfo();

		if (NSession.sm_Session == null)
			return;

		if (tabMode == eTAB_MODE.TAB_PRODUCT_LIST)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TradeProductList(NItemTradeCategory.None, NItemGrade.ItemGrade_None, NTradeFilterType.Price, NTradeFilterOrderType.ASC, 0, m_PageSize));
		else
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TradeProductMyList());
	}

	/// <summary>
	/// An inventory item tapped on the my-trade tab becomes the item of the next listing.
	/// </summary>
	public void SetSelectMyItemTradeInfo(NUpdateItemInfo itemInfo)
	{
		m_SelectItemInst = itemInfo != null ? itemInfo.Item_Inst : null;

		if (m_SelectItemInfo != null)
			m_SelectItemInfo.Item_Inst = m_SelectItemInst;
	}

	public void ResetSelectMyItemTradeInfo()
	{
		m_SelectItemInst = null;

		if (m_SelectItemInfo != null)
			m_SelectItemInfo.Item_Inst = null;
		if (m_InputPrice != null)
			m_InputPrice.value = string.Empty;
	}

	public void OnClick_Register()
	{
		int price = 0;
		if (m_SelectItemInst == null || m_InputPrice == null || int.TryParse(m_InputPrice.value, out price) == false || price <= 0)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Troop_Wrong_Info"));
			return;
		}

		if (NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TradeProductRegister(m_SelectItemInst.m_ItemGuid, price, m_TradeDay));
	}

	/// <summary>
	/// Redraws the player's listings from the trade inventory.
	/// </summary>
	public void UpdateMyItemTradeInvenGuiBySession()
	{
		if (NItemTradeInven.sm_Instance == null)
			return;

		FillGrid(m_MyTradeGrid, m_MyTradePrefab, NItemTradeInven.sm_Instance.m_MyItemTradeMap.Values);
	}

	/// <summary>
	/// Redraws the market page from the trade inventory, with the server's total count.
	/// </summary>
	public void UpdateItemProductListGuiBySession()
	{
		if (NItemTradeInven.sm_Instance == null)
			return;

		FillGrid(m_ProductGrid, m_ProductPrefab, NItemTradeInven.sm_Instance.m_ItemTradeProductMap.Values);

		if (m_TxProductCount != null)
			m_TxProductCount.text = NItemTradeInven.sm_Instance.m_ProductCount.ToString();
	}

	// One item icon per listing; hidden icons are reused before new ones are made.
	void FillGrid(UIGrid grid, GameObject prefab, System.Collections.Generic.IEnumerable<NetTradeProductInfo> infos)
	{
		if (grid == null)
			return;

		NGuiBase.UnActiveChild(grid);

		foreach (NetTradeProductInfo info in infos)
		{
			if (info == null || info.ItemInfo == null)
				continue;

			GameObject obj = NGuiBase.GetUnActiveChild<NUpdateItemInfo>(grid.transform);
			if (obj == null && prefab != null)
				obj = NGuiBase.AddChild(grid.gameObject, prefab);
			if (obj == null)
				continue;

			NUpdateItemInfo itemInfo = obj.GetComponent<NUpdateItemInfo>();
			if (itemInfo != null)
				itemInfo.Item_Inst = new NItemInstance(NItemInfo.ConverToNItemInfo(info.ItemInfo));
		}

		grid.Reposition();
	}
}
