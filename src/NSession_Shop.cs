/*
 * Requests the shop product list for the store that matches the running platform, then rebuilds
 * NShopInven from the reply inside the Send callback. Cash product lists and marks are replaced,
 * and shop products are re-indexed by product index. The mileage total is updated as well.
 * Afterward, only the GUI for the current scene stage is refreshed, along with any open lobby,
 * package, event and CRM displays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WebPacket;


public partial class NSession
{
	#region Process

	public IEnumerator Process_ShopInfo()
	{
		byte marketCode = 0;
		// iOS maps to the App Store. Android maps to OneStore only when the configured market is
		// OneStore. Every other case, including non-mobile platforms, uses Google Play.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			marketCode = (byte)NetMarketType.APPSTORE;
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			if (NConstants.sm_Instance.UDW_market == MarketType.OneStore)
			{
				marketCode = (byte)NetMarketType.ONESTORE;
			}
			else
			{
				marketCode = (byte)NetMarketType.GOOGLEPLAY;
			}
		}
		else
		{
			marketCode = (byte)NetMarketType.GOOGLEPLAY;
		}

		var sender = new ShopProductInfo();
		// Screen covering is turned off for this request.
		sender.IsScreenCover = false;
		sender.SendPacket.market_code = marketCode;
		sender.Send(delegate ()
		{
			ShopProductInfo.Response recvData = sender.RecvPacket;
			// The dirty flag is cleared and the inventory emptied before the new lists are
			// assigned, so stale products do not remain.
			NShopInven.sm_Instance.DirtyFlag = false;
			NShopInven.sm_Instance.Clear();

			if (NShopInven.sm_Instance != null)
			{
				NShopInven.sm_Instance.NetCashProductInfoList = recvData.cash_product_list;
				NShopInven.sm_Instance.NetProductMarkList = recvData.cash_product_mark_list;
			}

			if (recvData.shopInfo != null)
			{
				foreach (var shopInfo in recvData.shopInfo)
				{
					// Entries whose product data cannot be resolved are dropped. When two entries
					// share a product index, the later one overwrites the earlier.
					var productInstance = new NProductInstance(shopInfo);
					if (productInstance.ProductData != null)
					{
						NShopInven.sm_Instance.ProductInstMap[productInstance.ProductData.m_ProductIndex] = productInstance;
					}
				}
			}
			NUserInstance.sm_Instance.Mileage = recvData.mileage;

			switch (sm_Session.CurrentStage)
			{
				case NSceneStage.SceneStage_Shop:
					if (NSceneShopRootGui.m_Instance != null)
					{
						// The stored shop page is used as a button index. If it is past the end of
						// the list, no tab is toggled, but the GUI is still updated.
						int curIndex = (int)NShopInven.sm_Instance.TryShopPage;
						if (NSceneShopRootGui.m_Instance.m_ShopButtonList != null && curIndex < NSceneShopRootGui.m_Instance.m_ShopButtonList.Length)
						{
							if (NSceneShopRootGui.m_Instance.m_ShopButtonList[curIndex] != null && NSceneShopRootGui.m_Instance.m_ShopButtonList[curIndex].value == false)
								NSceneShopRootGui.m_Instance.m_ShopButtonList[curIndex].value = true;
						}
						NSceneShopRootGui.m_Instance.UpdateSceneShopRootGui();
					}
					break;
				case NSceneStage.SceneStage_Guild:
					if (NPanelGuildShopDlg.sm_Instance != null)
					{
						NPanelGuildShopDlg.sm_Instance.UpdateGuildShopDlg();
					}
					break;
				case NSceneStage.SceneStage_SummonShop:
					if (NSceneSummonShopRootGui.m_Instance != null)
					{
						NSceneSummonShopRootGui.m_Instance.UpdateSceneShopRootGui();
					}
					break;
			}

			if (NSceneLobbyRootGui.sm_Instance != null)
			{
				NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();
			}

			if (NSceneLobbyRootGui.sm_Instance != null)
			{
				NSceneLobbyRootGui.sm_Instance.UpdateDailyEvent();
			}

			if (NPackage7DayDlg.sm_Instance != null)
				NPackage7DayDlg.sm_Instance.UpdateGui();

			if (NEventDlg.sm_Instance != null)		// 재화 구매를 통한 이벤트 시 갱신되서 다시뜨도록..흠..
				NEventDlg.sm_Instance.UpdateGui();

			// CRM packages are shown with no condition type after every shop refresh.
			if (NShopPackageInven.sm_Instance)
				NShopPackageInven.sm_Instance.Show_CRM(NCRMProductData.CONDITION_TYPE.None);
		});

		yield return null;
	}

	#endregion
}
