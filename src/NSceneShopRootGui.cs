/*
 * Root of the shop scene. Awake shows the chance and item table buttons only to Test users or
 * higher, and Start selects the current tab. Once per second of unscaled time, Update refreshes
 * the login time and re-requests shop info after a day change. Selecting a tab sets TryShopPage
 * and rebuilds the product list. The list drops products by selling state, use flag, date window
 * and prerequisite purchase. It is sorted with sold-out products last, then by mark, then by page
 * slot. Finally the top menu's currency layout is set for the page.
 */
using UnityEngine;
using System.Collections.Generic;

public class NSceneShopRootGui : NSceneRootGuiBase 
{
	/// <summary>
	/// Read by OnChangeToggle_ShopPage; cleared in OnDestroy.
	/// </summary>
	public static NSceneShopRootGui	m_Instance = null;
	
	public UIToggle[] m_ShopButtonList;
	public NShopProductFrameGui	m_ShopProductFrameGui = null;

	/// <summary>
	/// Countdown in seconds until the next UpdateShopInfo call. It starts at 0, so the first Update
	/// runs that call at once.
	/// </summary>
	private float 		m_LastUpdateTime = 0.0f;

	public GameObject m_BtnChanceObj;
	public GameObject m_BtnItemObj;
	
	protected override void Awake()
	{
		base.Awake();
		
		m_Instance = this;

		// Chance and item table buttons show only for Test users or higher.
		if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.m_UserType >= UserType.Test)
		{
			if (m_BtnChanceObj != null)
				m_BtnChanceObj.SetActive(true);

			if (m_BtnItemObj != null)
				m_BtnItemObj.SetActive(true);
		}
		else
		{
			if (m_BtnChanceObj != null)
				m_BtnChanceObj.SetActive(false);
			
			if (m_BtnItemObj != null)
				m_BtnItemObj.SetActive(false);
		}
	}
	
	protected override void Start()
	{
		base.Start();
		UpdateTabPage();
		
		if (m_ShopProductFrameGui != null)
			StartCoroutine(m_ShopProductFrameGui.ResetPositionCo());
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_Instance = null;
	}
	
	void Update()
	{
		if (m_LastUpdateTime <= 0.0f)
		{
			m_LastUpdateTime = 1.0f;
			UpdateShopInfo();
		}
		
		// Unscaled time keeps the one-second poll running even when the time scale is zero.
		m_LastUpdateTime -= NUtil.UnscaledDeltaTime();
	}
	
	void UpdateShopInfo()
	{
		if (NUserInstance.sm_Instance != null)
		{
			NUserInstance.sm_Instance.UpdateChangeLoginTime();
		}

		if (NShopInven.sm_Instance != null && NShopInven.sm_Instance.DirtyDay == true)
		{
			// DirtyDay is cleared before the request, so it is sent once per day change.
			// DirtyInfoFlag makes the next rebuild keep the scroll position rather than reset it.
			NShopInven.sm_Instance.DirtyDay = false;
			NShopInven.sm_Instance.DirtyInfoFlag = true;
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopInfo());
		}
		
	}

	public void OnClick_ChangePreStage()
	{
		if (NShopManager.sm_Instance != null)
		{
			NShopManager.sm_Instance.ChangePreStage();
		}
	}

	public void OnChangeToggle_ShopPage(int tabPage)
	{
		// The tab index is cast directly to NShopPage, so toggle order must match the enum order.
		if (m_Instance.m_ShopButtonList != null && tabPage < m_Instance.m_ShopButtonList.Length)
		{
			// Only the toggle that turns on acts, so the off event from the previous tab is
			// ignored.
			if (m_Instance.m_ShopButtonList[tabPage] != null && m_Instance.m_ShopButtonList[tabPage].value == true) 
			{
				NShopInven.sm_Instance.TryShopPage = (NShopPage)tabPage;
				if (NShopPackageInven.sm_Instance != null) {
					UpdateSceneShopRootGui ();
					NShopPackageInven.sm_Instance.Show_CRM (NCRMProductData.CONDITION_TYPE.None, null);
				} else {
					UpdateSceneShopRootGui ();
				}
			}
		}
	}
	
	public void UpdateTabPage()
	{
		// With no page chosen yet, the Event page is used.
		if (NShopInven.sm_Instance.TryShopPage == NShopPage.ShopPage_None)
		{
			NShopInven.sm_Instance.TryShopPage = NShopPage.ShopPage_Event;
		}

		int shopIndex = (int)NShopInven.sm_Instance.TryShopPage;
		
		if (m_ShopButtonList != null && shopIndex < m_ShopButtonList.Length)
		{
			if (m_ShopButtonList[shopIndex] != null && m_ShopButtonList[shopIndex].value == false) 
			{
				// Turning the toggle on fires OnChangeToggle_ShopPage, which builds the list.
				m_ShopButtonList[shopIndex].value = true;
			}
		}
	}
	
	/// <summary>
	/// A product is sold out when its purchase limit is used up for a limited type. The server's
	/// cash product info overrides the table's m_maxBuy. For example, a limit of 3 with 3 bought
	/// leaves 0, which is sold out. Unlimited types are never sold out.
	/// </summary>
	bool IsSoldOut(NProductData prodData)
	{
		if (prodData == null)
			return false;

		NProductInstance inst = NShopInven.sm_Instance.FindProductInst(prodData.m_ProductIndex);
		NetCashProductInfo info = NShopInven.sm_Instance.FindCashProductInfo(prodData.m_ProductIndex);


		if (info != null)
		{
			if (inst != null)
			{
				int srcNumber = (int)info.sell_restrict_cnt - inst.BaseInfo.BuyCount;
				if (srcNumber < 0)
					srcNumber = 0;
				
				switch (info.sell_restrict)
				{
				case (int)NLimitCount.LimitCountByMonth:
				case (int)NLimitCount.LimitCountByWeek:
				case (int)NLimitCount.LimitCountByDay:
				case (int)NLimitCount.LimitCountByAccount:
					{
						if (srcNumber <= 0)
							return true;
					}
					break;
				}
			}		
		}
		else if (inst != null)
		{
			int srcNumber = prodData.m_maxBuy - inst.BaseInfo.BuyCount;
			if (srcNumber < 0)
				srcNumber = 0;
			
			switch (prodData.m_ProductType)
			{
			case NProductType.LimitCountMonth:
			case NProductType.LimitCountWeek:
			case NProductType.LimitCountDay:
			case NProductType.LimitCountAccount:
				{
					if (srcNumber <= 0)
						return true;
				}
				break;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Comparator for the product list: items that are not sold out come first, then by mark, then
	/// by ascending m_PageSlot.
	/// </summary>
	int SortProduct (NProductData p1, NProductData p2)
	{
		bool isSoldOut1 = IsSoldOut(p1);
		bool isSoldOut2 = IsSoldOut(p2);
		
		if (isSoldOut1 && !isSoldOut2) 
			return +1;
		
		if (!isSoldOut1 && isSoldOut2) 
			return -1;

		byte p1_mark = 0;
		NetCashProductMarkInfo info_p1 = NShopInven.sm_Instance.FindProductMarkInfo(p1.m_ProductIndex);
		if (info_p1 != null)
		{
			p1_mark = info_p1.mark;
		}

		byte p2_mark = 0;
		NetCashProductMarkInfo info_p2 = NShopInven.sm_Instance.FindProductMarkInfo(p2.m_ProductIndex);
		if (info_p2 != null)
		{
			p2_mark = info_p2.mark; 
		}
		
		// Any nonzero mark sorts before no mark. Among marked products, mark 1 comes first, then
		// 3, then 2, then any other value.
		if (p1_mark != 0 && p2_mark == 0) return -1;
		if (p1_mark == 0 && p2_mark != 0) return +1;

		if (p1_mark != 0 && p2_mark != 0)
		{
			if (p1_mark == 1 && p2_mark != 1) return -1;
			if (p1_mark != 1 && p2_mark == 1) return +1;

			if (p1_mark == 3 && p2_mark != 3) return -1;
			if (p1_mark != 3 && p2_mark == 3) return +1;

			if (p1_mark == 2 && p2_mark != 2) return -1;
			if (p1_mark != 2 && p2_mark == 2) return +1;
		}

	
		if (p1.m_PageSlot > p2.m_PageSlot) return +1;
		if (p1.m_PageSlot < p2.m_PageSlot) return -1;

		return 0;
	}
	
	public void UpdateSceneShopRootGui()
	{
		if (m_ShopProductFrameGui == null)
			return;

		m_ShopProductFrameGui.UnActiveChild();
		
		System.Collections.Generic.List<NProductData> prodDataList = NDataManager.sm_Instance.FindProductDataList(NShopInven.sm_Instance.TryShopPage);

		if (prodDataList != null)
		{
			List<NProductData> prodList = new List<NProductData>();
			prodList.Clear();
			
			foreach(NProductData prod in prodDataList)
			{
				if (prod.m_SellingState == NSellingState.None)
					continue;

				NetCashProductInfo info = NShopInven.sm_Instance.FindCashProductInfo(prod.m_ProductIndex);
				// Hidden when the server record's use_yn is anything but "y", in any letter case.
				// Products with no server record are not filtered here.
				if(info != null && info.use_yn.ToLower() != "y")
				{
					continue;
				}

				System.DateTime start = System.DateTime.MinValue;
				System.DateTime end = System.DateTime.MaxValue;
				// Products outside their show window are skipped.
				if (!NProductInstance.GetProductEnable(info, ref start, ref end))
				{
					continue;
				}

				// A product with a prerequisite appears only after the prerequisite has been
				// bought at least once, and it then replaces that prerequisite in the list. The
				// prerequisite is removed only if it came earlier in prodDataList.
				if (prod.m_needProduct > 0)
				{					
					NProductInstance instNeed = NShopInven.sm_Instance.FindProductInst(prod.m_needProduct);
					if (instNeed != null && instNeed.BaseInfo != null && instNeed.BaseInfo.BuyCount > 0)
					{
						foreach (NProductData needprod in prodList)
						{
							if (needprod.m_ProductIndex == prod.m_needProduct)
							{
								prodList.Remove(needprod);
								break;
							}
						}
					}
					else
					{
						continue;
					}
				}
				
				prodList.Add(prod);
			}

			prodList.Sort(SortProduct);
			
			foreach(NProductData prod in prodList)
			{
				NProductInstance inst = NShopInven.sm_Instance.FindProductInst(prod.m_ProductIndex);

				GameObject obj = m_ShopProductFrameGui.AddItemSelf();
				// If the frame cannot supply another slot, the remaining products are not shown.
				if (obj == null)
					break;
				
				NShopProductGui shopGui = obj.GetComponent<NShopProductGui>();
				if (shopGui != null)
				{
					shopGui.Clear();
					
					// A purchase instance is used when one exists, so purchase counts are shown.
					// Otherwise only the table data is shown.
					if (inst != null)
						shopGui.UpdateProduct(inst);
					else
						shopGui.UpdateProduct(prod);
				}
			}

			// After a shop info refresh, the scroll keeps its place with momentum and spring
			// stopped. Otherwise the scroll is reset to its start.
			if (NShopInven.sm_Instance.DirtyInfoFlag == true)
			{
				NShopInven.sm_Instance.DirtyInfoFlag = false;
				// 초기위치가 약간 밑으로 되어있는것 픽스.
				if (m_ShopProductFrameGui.mScrollView != null)
				{
					m_ShopProductFrameGui.mScrollView.currentMomentum = Vector2.zero;
					m_ShopProductFrameGui.mScrollView.DisableSpring();
				}
			}
			else
			{
				m_ShopProductFrameGui.ResetPosition();
			}
		}
		
			if (NPanelTopMenu.sm_Instance != null)
			{
				// The Ticket and Trophy pages each get their own top menu layout, and every other
				// page shares one. Refresh is called only when the layout changes.
				if (NShopInven.sm_Instance.TryShopPage == NShopPage.ShopPage_Ticket)
				{
					if (NPanelTopMenu.sm_Instance.MenuType != NManagerBase.NTopMenu.TopMenu_AS_G_R_H)
					{
						NPanelTopMenu.sm_Instance.MenuType = NManagerBase.NTopMenu.TopMenu_AS_G_R_H;
						NPanelTopMenu.sm_Instance.Refresh();
					}
				}
				else if (NShopInven.sm_Instance.TryShopPage == NShopPage.ShopPage_Trophy)
				{
					if (NPanelTopMenu.sm_Instance.MenuType != NManagerBase.NTopMenu.TopMenu_AS_R_H_T_DS)
					{
						NPanelTopMenu.sm_Instance.MenuType = NManagerBase.NTopMenu.TopMenu_AS_R_H_T_DS;
						NPanelTopMenu.sm_Instance.Refresh();
					}
				}
				else
				{
					if (NPanelTopMenu.sm_Instance.MenuType != NManagerBase.NTopMenu.TopMenu_AS_G_R_D)
					{
						NPanelTopMenu.sm_Instance.MenuType = NManagerBase.NTopMenu.TopMenu_AS_G_R_D;
						NPanelTopMenu.sm_Instance.Refresh();
					}
				}
			}
	}

	#region LS_OnClick_Button
	public void OnClick_ShowChanceTable()
	{
		if (NManagerBase.sm_BaseInstance != null)
		{
			NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/etc/NPanelChanceTableDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
	}

	public void OnClick_ShowItemTable()
	{
		if (NManagerBase.sm_BaseInstance != null)
		{
			NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/etc/NPanelItemTableDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
	}
	#endregion
}
