using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of the package shop scene: a tab for each package on sale, and the page of the tab chosen.
/// Each package page registers itself here when it is set up, so a purchase or reward reply can
/// redraw the pages and the tab marks through UpdatePage.
/// </summary>
public class NSceneShopPackageRootGui : NSceneRootGuiBase
{
	public static NSceneShopPackageRootGui	sm_Instance = null;

	public NPackageAttendanceGui	PackageAttendanceGui { get; set; }
	public NPackageAdvantureGui		PackageAdvantureGui { get; set; }
	public NPackageRubyGui			PackageRuvyGui { get; set; }

	// The tab row; a tab is an NPackageTabGui with its toggle.
	public UIGrid					m_GridTab;
	public GameObject				m_TabPrefab;

	// The pages, made under the page parent the first time a tab of their kind is chosen.
	public GameObject				m_PageParent;
	public GameObject				m_PackageRubyPrefab;		// daily ruby, gold and buff packages
	public GameObject				m_PackageAdvanturePrefab;	// adventure and level packages
	public GameObject				m_PackageAttendancePrefab;	// the seven-day package

	private Dictionary<UIToggle, NProductData>	m_TabList = new Dictionary<UIToggle, NProductData>();
	private Dictionary<GameObject, GameObject>	m_PageList = new Dictionary<GameObject, GameObject>();	// by page prefab

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		InitTabs();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	/// <summary>
	/// One tab for each adventure, level and daily package that has a page, in the order the
	/// package inventory reads them; the shop opens on the tab last shown, else on the first.
	/// </summary>
	private void InitTabs()
	{
		if (NDataManager.sm_Instance == null || NShopPackageInven.sm_Instance == null || m_GridTab == null || m_TabPrefab == null)
			return;

		List<NProductData> productList = NDataManager.sm_Instance.FindProductDataList(NShopPage.ShopPage_Achievement);
		productList.AddRange(NDataManager.sm_Instance.FindProductDataList(NShopPage.ShopPage_Daily));

		UIToggle openTab = null;
		foreach (NProductData productData in productList)
		{
			if (productData == null || GetPagePrefab(productData) == null)
				continue;

			GameObject obj = NGuiBase.AddChild(m_GridTab.gameObject, m_TabPrefab, false);
			if (obj == null)
				continue;
			obj.SetActive(true);

			NPackageTabGui tab = obj.GetComponent<NPackageTabGui>();
			UIToggle toggle = obj.GetComponent<UIToggle>();
			if (tab == null || toggle == null)
				continue;

			tab.SetData(productData);
			m_TabList.Add(toggle, productData);
			EventDelegate.Add(toggle.onChange, OnChangeToggle_Tab);

			if (openTab == null || productData.m_ProductIndex == NShopPackageInven.sm_Instance.LastTabIndex)
				openTab = toggle;
		}

		m_GridTab.Reposition();

		// Switching the tab on shows its page through OnChangeToggle_Tab.
		if (openTab != null)
			openTab.value = true;
	}

	/// <summary>
	/// The page that shows a package: adventure and level packages by their first achievement,
	/// the seven-day and daily packages by their attendance; null for any other product.
	/// </summary>
	private GameObject GetPagePrefab(NProductData productData)
	{
		switch (NShopPackageInven.sm_Instance.GetArchiveTypeFromProduct(productData))
		{
		case NAchieveType.AdventurePackage:
		case NAchieveType.LevelPackage:
			return m_PackageAdvanturePrefab;
		}

		switch (NShopPackageInven.sm_Instance.GetAttenceTypeFromProduct(productData))
		{
		case NAttendanceData.NAttendanceType.PackageDay7:
			return m_PackageAttendancePrefab;
		case NAttendanceData.NAttendanceType.DailyRuby:
		case NAttendanceData.NAttendanceType.DailyGold:
		case NAttendanceData.NAttendanceType.DailyExpGoldBuff:
		case NAttendanceData.NAttendanceType.DailyAdApBuff:
			return m_PackageRubyPrefab;
		}
		return null;
	}

	/// <summary>
	/// A tab's toggle changed; the toggle callback also fires on the tab switched off, so only the
	/// tab switched on shows its page.
	/// </summary>
	public void OnChangeToggle_Tab()
	{
		UIToggle toggle = UIToggle.current;
		if (toggle == null || toggle.value == false || !m_TabList.ContainsKey(toggle))
			return;

		ShowPage(m_TabList[toggle]);
	}

	/// <summary>
	/// Hides the other pages and sets up the package's page for it; the product is remembered as
	/// the tab to open on next time.
	/// </summary>
	private void ShowPage(NProductData productData)
	{
		GameObject pagePrefab = GetPagePrefab(productData);
		if (pagePrefab == null)
			return;

		NShopPackageInven.sm_Instance.LastTabIndex = productData.m_ProductIndex;

		foreach (KeyValuePair<GameObject, GameObject> kvp in m_PageList)
		{
			if (kvp.Value != null)
				kvp.Value.SetActive(false);
		}

		GameObject page = null;
		if (!m_PageList.TryGetValue(pagePrefab, out page) || page == null)
		{
			page = NManagerBase.sm_BaseInstance.CreateGui(pagePrefab, m_PageParent);
			if (page == null)
				return;
			m_PageList[pagePrefab] = page;
		}
		page.SetActive(true);

		if (pagePrefab == m_PackageAdvanturePrefab)
			page.GetComponent<NPackageAdvantureGui>().Init(productData.m_ProductIndex);
		else if (pagePrefab == m_PackageAttendancePrefab)
			page.GetComponent<NPackageAttendanceGui>().Init(productData.m_ProductIndex);
		else
			page.GetComponent<NPackageRubyGui>().Init(productData.m_ProductIndex);
	}

	/// <summary>
	/// Rebuilds the shown package pages for their product and refreshes the new marks of the
	/// tabs. Pages set up again register themselves anew.
	/// </summary>
	public void UpdatePage()
	{
		if (PackageAdvantureGui != null && PackageAdvantureGui.gameObject.activeInHierarchy)
			PackageAdvantureGui.Init(PackageAdvantureGui.Index);

		if (PackageAttendanceGui != null && PackageAttendanceGui.gameObject.activeInHierarchy)
			PackageAttendanceGui.UpdateGui();

		if (PackageRuvyGui != null && PackageRuvyGui.gameObject.activeInHierarchy)
			PackageRuvyGui.Init(PackageRuvyGui.Index);

		NPackageTabGui[] tabs = GetComponentsInChildren<NPackageTabGui>(true);
		if (tabs != null)
		{
			foreach (NPackageTabGui tab in tabs)
			{
				if (tab != null)
					tab.UpdateGui();
			}
		}
	}
}
