/*
 * Drives the costume-set shop screen. Start resolves the set product, asks the costume inventory
 * for the card costume list, and collects the set's costume products. It then builds the grid and
 * selects the first entry. Selecting an index updates the preview costume, the costume set
 * manager, the card info and the grid highlights. UpdateGui shows either regular or discounted
 * pricing and enables the buy button from NCostumeInven's static counts and prices.
 * OnClick_Purchase checks selling state and buy limits before opening the purchase dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NSceneCostumeSetRootGui : NSceneRootGuiBase
{
	public static NSceneCostumeSetRootGui sm_Instance;

	public NUpdateCardInstInfo m_CardInfo;

	public UIWidget m_WgCamCenter;

	public NCostumeObjGui m_SelectCostume;

	public UILabel m_SetName;

	public UIScrollView m_UIScrollView;

	public UIGrid m_UIGrid;

	public GameObject m_Prefab;

	public GameObject m_NoneSaleObject;

	public GameObject m_SaleObject;

	public UILabel[] m_lbPricePerUnitRuby;

	public UILabel[] m_lbPricePerUnitDia;

	public UILabel m_lbCutPriceRuby;

	public UILabel m_lbCutPriceDia;

	public UILabel m_lbCutPercent;

	public UILabel[] m_lbExistDeductionPriceRuby;

	public UILabel[] m_lbExistDeductionPriceDia;

	public UILabel m_lbFinalPriceRuby;

	public UILabel m_lbFinalPriceDia;

	protected NProductData m_CostumeSetProductData;

	public UIButton m_BuyButton;

	/// <summary>
	/// Costume products in the order of the set; SetSelectIndex uses the same index to mark
	/// m_NCostumeObjGuis entries.
	/// </summary>
	protected List<NProductData> m_CostumeProductdatas = new List<NProductData>();

	protected List<NCostumeObjGui> m_NCostumeObjGuis = new List<NCostumeObjGui>();

	/// <summary>
	/// Starting at -1 lets the first SetSelectIndex(0) in Start pass the change guard.
	/// </summary>
	protected int m_SelectCostumeIndex = -1;

	public NSceneCostumeSetRootGui()
		: base()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		if (NDataManager.sm_Instance != null)
		{
			m_CostumeSetProductData = NDataManager.sm_Instance.FindProductData(NCostumeSetManager.ProductID);
		}
		if (NCostumeInven.sm_Instance != null)
		{
			NCostumeInven.sm_Instance.Request_CardCostumeList(m_CostumeSetProductData);
		}
		if (m_CostumeSetProductData != null)
		{
			for (int i = 0; i < m_CostumeSetProductData.m_CostumeSet.Count; i++)
			{
				NProductData nProductData = null;
				if (NDataManager.sm_Instance != null)
				{
					nProductData = NDataManager.sm_Instance.FindProductData(m_CostumeSetProductData.m_CostumeSet[i]);
				}
				// Unresolved IDs and duplicates are dropped, so this list can be shorter than
				// m_CostumeSet.
				if (!(nProductData == null) && !m_CostumeProductdatas.Contains(nProductData))
				{
					m_CostumeProductdatas.Add(nProductData);
				}
			}
		}
		// The grid is built before the first selection, so the grid entries exist when their
		// highlight is set.
		UpdateGui();
		SetSelectIndex(0);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	public void SetSelectCostumData(NCostumeData data)
	{
		if (data == null)
		{
			return;
		}
		// FindIndex yields -1 when no product matches. SetSelectIndex then pushes null costume
		// data to the preview, the manager and the card info, and clears every highlight.
		int num = m_CostumeProductdatas.FindIndex((NProductData s) => s.m_Costume == data.m_CostumeIndex);
		SetSelectIndex(num);
	}

	/// <summary>
	/// An unchanged index does nothing. An out-of-range index still updates, with null costume
	/// data.
	/// </summary>
	public void SetSelectIndex(int index)
	{
		if (m_SelectCostumeIndex != index)
		{
			m_SelectCostumeIndex = index;
			NCostumeData nCostumeData = null;
			if (NDataManager.sm_Instance != null && m_SelectCostumeIndex >= 0 && m_SelectCostumeIndex < m_CostumeProductdatas.Count)
			{
				nCostumeData = NDataManager.sm_Instance.FindCostumeData(m_CostumeProductdatas[m_SelectCostumeIndex].m_Costume);
			}
			if (m_SelectCostume != null)
			{
				m_SelectCostume.CostumeData = nCostumeData;
			}
			if (NCostumeSetManager.sm_Instance != null)
			{
				NCostumeSetManager.sm_Instance.SetCostumeData(nCostumeData);
			}
			if (m_CardInfo != null)
			{
				NCardData card_Data = null;
				if (NDataManager.sm_Instance != null && nCostumeData != null)
				{
					card_Data = NDataManager.sm_Instance.FindCardData(nCostumeData.m_CardGroup);
				}
				m_CardInfo.Card_Data = card_Data;
			}
			for (int i = 0; i < m_NCostumeObjGuis.Count; i++)
			{
				if (m_NCostumeObjGuis[i] != null)
				{
					m_NCostumeObjGuis[i].SetSelect(m_SelectCostumeIndex == i);
				}
			}
		}
	}

	public void OnClick_Back()
	{
		if ((bool)NCostumeSetManager.sm_Instance)
		{
			NCostumeSetManager.sm_Instance.ChangeToPreSceneStage();
		}
	}

	public void UpdateGui()
	{
		if (m_CostumeSetProductData == null)
		{
			return;
		}
		if (NCostumeInven.sm_Instance != null)
		{
			// Runs before the static NCostumeInven price fields are read further down.
			NCostumeInven.sm_Instance.ReprocessSetProductPrice(m_CostumeSetProductData);
		}
		// Old grid children are deactivated and reused through GetUnActiveChild, and new prefab
		// instances are added only when none is free.
		NGuiBase.UnActiveChild(m_UIGrid);
		m_NCostumeObjGuis.Clear();
		for (int i = 0; i < m_CostumeProductdatas.Count; i++)
		{
			if (m_CostumeProductdatas[i] == null)
			{
				continue;
			}
			NCostumeData nCostumeData = null;
			if (NDataManager.sm_Instance != null)
			{
				nCostumeData = NDataManager.sm_Instance.FindCostumeData(m_CostumeProductdatas[i].m_Costume);
			}
			if (m_UIGrid != null && m_Prefab != null && nCostumeData != null)
			{
				GameObject gameObject = NGuiBase.GetUnActiveChild(m_UIGrid.transform);
				if (gameObject == null)
				{
					gameObject = NGuiBase.AddChild(m_UIGrid.gameObject, m_Prefab, false);
				}
				NCostumeObjGui component = gameObject.GetComponent<NCostumeObjGui>();
				if (!(component == null))
				{
					component.CostumeData = nCostumeData;
					m_NCostumeObjGuis.Add(component);
				}
			}
		}
		if (m_UIGrid != null)
		{
			m_UIGrid.Reposition();
		}
		if (m_UIScrollView != null)
		{
			m_UIScrollView.ResetPosition();
		}
		// The sale panel shows only when the set has a discount and
		// NCostumeInven.NotExistCostumeCnt exceeds 1. For example, m_SerialSale 0.1 with a count
		// of 3 shows the sale, while a count of 1 shows the regular panel.
		bool flag = m_CostumeSetProductData.m_SerialSale > 0f && NCostumeInven.NotExistCostumeCnt > 1;
		if (m_NoneSaleObject != null)
		{
			m_NoneSaleObject.SetActive(!flag);
		}
		if (m_SaleObject != null)
		{
			m_SaleObject.SetActive(flag);
		}
		if ((bool)m_SetName)
		{
			m_SetName.text = m_CostumeSetProductData.GetProductNameNS();
		}
		if (m_lbPricePerUnitRuby != null)
		{
			SetPriceString(m_CostumeSetProductData.GetJewelPrice(false), ref m_lbPricePerUnitRuby);
		}
		if (m_lbPricePerUnitDia != null)
		{
			SetPriceString(m_CostumeSetProductData.GetDiamondPrice(false), ref m_lbPricePerUnitDia);
		}
		if ((bool)m_lbCutPriceRuby)
		{
			m_lbCutPriceRuby.text = NUtil.GetMoneyString(NCostumeInven.Sale_Price_Ruby.ToString());
		}
		if ((bool)m_lbCutPriceDia)
		{
			m_lbCutPriceDia.text = NUtil.GetMoneyString(NCostumeInven.Sale_Price_Dia.ToString());
		}
		if ((bool)m_lbCutPercent)
		{
			// m_SerialSale is a fraction, so 0.15 is formatted as 15.
			m_lbCutPercent.text = string.Format(NUtil.Localize("Shop_DiscountPercent"), m_CostumeSetProductData.m_SerialSale * 100f);
		}
		if (m_lbExistDeductionPriceRuby != null)
		{
			// Deductions are negated before display, so 300 is shown as -300.
			SetPriceString(NCostumeInven.Deduction_Price_Ruby * -1, ref m_lbExistDeductionPriceRuby);
		}
		if (m_lbExistDeductionPriceDia != null)
		{
			SetPriceString(NCostumeInven.Deduction_Price_Dia * -1, ref m_lbExistDeductionPriceDia);
		}
		if ((bool)m_lbFinalPriceRuby)
		{
			m_lbFinalPriceRuby.text = NUtil.Localize(NCostumeInven.Final_Price_Ruby.ToString());
		}
		if ((bool)m_lbFinalPriceDia)
		{
			m_lbFinalPriceDia.text = NUtil.Localize(NCostumeInven.Final_Price_Dia.ToString());
		}
		if ((bool)m_BuyButton)
		{
			// Purchase is enabled while NotExistCostumeCnt is at least 1, and the button state is
			// applied immediately without a color transition.
			bool flag2 = NCostumeInven.NotExistCostumeCnt > 0;
			m_BuyButton.enabled = flag2;
			m_BuyButton.SetState(flag2 ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, immediate: true);
		}
	}

	/// <summary>
	/// Formats the number once and writes the same text to every non-null label.
	/// </summary>
	protected void SetPriceString(int price, ref UILabel[] lbs)
	{
		if (lbs == null || lbs.Length <= 0)
		{
			return;
		}
		string text = NUtil.Localize(price.ToString());
		for (int i = 0; i < lbs.Length; i++)
		{
			if (!(lbs[i] == null))
			{
				lbs[i].text = text;
			}
		}
	}

	public void OnClick_Purchase()
	{
		if (m_CostumeSetProductData == null)
		{
			Debug.LogError("OnClick_Purchase::m_ProductData is null.");
			return;
		}
		// Only the Selling and ApproachingSoldOut states continue. SoldOut and Ready show a
		// notice, and any other state returns without a message.
		if (m_CostumeSetProductData.m_SellingState != NSellingState.Selling && m_CostumeSetProductData.m_SellingState != NSellingState.ApproachingSoldOut)
		{
			if (m_CostumeSetProductData.m_SellingState == NSellingState.SoldOut)
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Shop_SoldOut"), null, string.Empty);
			}
			else if (m_CostumeSetProductData.m_SellingState == NSellingState.Ready)
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Shop_Ready"), null, string.Empty);
			}
			return;
		}
		// With cash product info, the limit is sell_restrict_cnt on the instance found by
		// shop_index, checked only when sell_restrict > 0. Without it, the limit is m_maxBuy on
		// the instance found by product index, checked when it is above 0. For example, m_maxBuy 1
		// with BuyCount 1 blocks the purchase. Without NShopInven, no limit is checked.
		if (NShopInven.sm_Instance != null)
		{
			NetCashProductInfo netCashProductInfo = NShopInven.sm_Instance.FindCashProductInfo(m_CostumeSetProductData.m_ProductIndex);
			if (netCashProductInfo != null)
			{
				NProductInstance nProductInstance = NShopInven.sm_Instance.FindProductInst((int)netCashProductInfo.shop_index);
				if (nProductInstance != null && netCashProductInfo.sell_restrict > 0 && nProductInstance.BaseInfo.BuyCount >= netCashProductInfo.sell_restrict_cnt)
				{
					NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_SHOP_MAX_BUY_COUNT"), null, string.Empty);
					return;
				}
			}
			else
			{
				NProductInstance nProductInstance2 = NShopInven.sm_Instance.FindProductInst(m_CostumeSetProductData.m_ProductIndex);
				if (nProductInstance2 != null)
				{
					NProductData nProductData = NDataManager.sm_Instance.FindProductData(m_CostumeSetProductData.m_ProductIndex);
					if (nProductData != null && nProductData.m_maxBuy > 0 && nProductInstance2.BaseInfo.BuyCount >= nProductData.m_maxBuy)
					{
						NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_SHOP_MAX_BUY_COUNT"), null, string.Empty);
						return;
					}
				}
			}
		}
		if (NManagerBase.sm_BaseInstance != null)
		{
			// The dialog receives a fresh instance wrapping the set product, not one looked up
			// from the shop inventory.
			NProductInstance productInstance = new NProductInstance(m_CostumeSetProductData);
			GameObject gameObject = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shop/NPurchaseGuiPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
			if (gameObject != null)
			{
				NPanelProductPurchaseGui component = gameObject.GetComponent<NPanelProductPurchaseGui>();
				if (component != null)
				{
					component.InitProductPurchaseGui(productInstance, true);
				}
			}
		}
	}
}
