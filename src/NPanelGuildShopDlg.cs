/*
 * Fills the guild shop page with product items. Start and UpdateGuildShopDlg both run
 * CoUpdateGuildShopDlg, which waits for the end of the frame and clears the product frame. It then
 * adds one item per guild-page product whose selling state is not None, built from the player's
 * product instance when the shop inventory has one and from the product data otherwise. The grid
 * is laid out and, a frame later, the scroll view is reset and its panel refreshed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPanelGuildShopDlg : NGuiBase
{
	public NShopProductFrameGui m_ShopProductFrameGui;
	public UIWidget m_ScrollWidget;

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		StartCoroutine(CoUpdateGuildShopDlg());
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	public void UpdateGuildShopDlg()
	{
		StartCoroutine(CoUpdateGuildShopDlg());
	}

	IEnumerator CoUpdateGuildShopDlg()
	{
		yield return new WaitForEndOfFrame();
		
		if (m_ShopProductFrameGui == null)
		{
			yield break;
		}

		m_ShopProductFrameGui.UnActiveChild();

		//길드 상점 페이지의 상품 목록 가져오기
		List<NProductData> prodList = NDataManager.sm_Instance.FindProductDataList(NShopPage.ShopPage_Guild);
		if (prodList != null)
		{
			foreach (NProductData prodData in prodList)
			{
				// 판매중이 아니면 넘어감
				if (prodData.m_SellingState == NSellingState.None)
					continue;

				NProductInstance prodInst = NShopInven.sm_Instance.FindProductInst(prodData.m_ProductIndex);
				if (prodInst != null)
				{
					GameObject prodGuiObj = m_ShopProductFrameGui.AddItemSelf();
					// A null item stops the whole loop, so later products are not shown.
					if (prodGuiObj == null)
						break;

					NShopProductGui prodGui = prodGuiObj.GetComponent<NShopProductGui>();
					if (prodGui != null)
					{
						prodGui.Clear();
						prodGui.UpdateProduct(prodInst);
					}
				}
				else
				{
					GameObject prodGuiObj = m_ShopProductFrameGui.AddItemSelf();
					if (prodGuiObj == null)
						break;

					NShopProductGui prodGui = prodGuiObj.GetComponent<NShopProductGui>();
					if (prodGui != null)
					{
						prodGui.Clear();
						prodGui.UpdateProduct(prodData);
					}
				}
			}

			if (m_ShopProductFrameGui.mGrid != null)
			{
				m_ShopProductFrameGui.mGrid.repositionNow = true;
				m_ShopProductFrameGui.mGrid.Reposition();
			}
			
			// The extra frame lets the new grid layout take effect before the scroll view resets
			// its position.
			yield return new WaitForEndOfFrame();
			if (m_ShopProductFrameGui.mScrollView != null)
			{
				m_ShopProductFrameGui.mScrollView.ResetPosition();

				if (m_ShopProductFrameGui.mScrollView.panel != null)
					m_ShopProductFrameGui.mScrollView.panel.Refresh();
			}
		}
	}

	public static NPanelGuildShopDlg sm_Instance = null;
}
