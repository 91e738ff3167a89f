/// <summary>
/// Shows one package product tied to an event and buys it. Init stores the event and calls
/// UpdateGui, which builds the product from the event number, fills the cash price and disables the
/// buy button once one purchase exists. The buy handlers check mileage and either ask through a
/// message box naming OnPackagePurchase or call it directly. OnPackagePurchase checks gold, ruby
/// and honor balances in that order, then starts a store or an in-game purchase.
/// </summary>
public class NPackageProductLimit : NPanelProductPurchaseGui
{
	public UIButton m_BtnBuy;

	private NetEventInfo m_EventInfo;

	public void Init(NetEventInfo eventInfo)
	{
		m_EventInfo = eventInfo;
		if (m_EventInfo != null)
		{
			UpdateGui();
		}
	}

	public void UpdateGui()
	{
		if (m_EventInfo != null)
		{
			// The event number serves as the product index; m_ProdectInst stays null when the
			// product is not on sale, and then every buy handler returns without acting.
			m_ProdectInst = FindProduct((int)m_EventInfo.eventNum);
			if (m_ProdectInst != null && (bool)m_txCash)
			{
				m_txCash.text = NShopInven.sm_Instance.GetCashPrice(m_ProdectInst.ProductData.m_ProductIndex);
			}
			// Purchase limit of one: a buy count of 1 or more disables the button, while missing
			// shop inventory or no owned instance keeps it enabled.
			int num = 1;
			bool flag = true;
			if (NShopInven.sm_Instance != null)
			{
				NProductInstance nProductInstance = NShopInven.sm_Instance.FindProductInst((int)m_EventInfo.eventNum);
				if (nProductInstance != null && nProductInstance.BaseInfo.BuyCount >= num)
				{
					flag = false;
				}
			}
			if (flag)
			{
				if (m_BtnBuy != null)
				{
					m_BtnBuy.enabled = true;
					m_BtnBuy.SetState(UIButtonColor.State.Normal, immediate: true);
				}
			}
			else if (m_BtnBuy != null)
			{
				m_BtnBuy.enabled = false;
				m_BtnBuy.SetState(UIButtonColor.State.Disabled, immediate: true);
			}
		}
	}

	private NProductInstance FindProduct(int productIndex)
	{
		NProductData nProductData = NDataManager.sm_Instance.FindProductData(productIndex);
		// Product data counts only when its selling state is nonzero and its index matches the
		// requested one; otherwise null is returned.
		if (nProductData != null && nProductData.m_SellingState != 0 && nProductData.m_ProductIndex == productIndex)
		{
			NProductInstance nProductInstance = new NProductInstance(nProductData);
			if (nProductInstance != null)
			{
				return nProductInstance;
			}
		}
		return null;
	}

	public void OnClick_CRMBuy()
	{
		if (m_ProdectInst != null)
		{
			// A mileage-saving product bought at or above the maximum grade needs confirmation
			// through the box first.
			if (m_ProdectInst.IsSaveMileage() && NShopInven.GetMileageGrade(NUserInstance.sm_Instance.Mileage) >= NShopInven.MaxMileage)
			{
				NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Shop_Full_MileagePoint"), this, "OnPackagePurchase");
			}
			else
			{
				OnPackagePurchase(isCRM: true);
			}
		}
	}

	public void OnClick_Buy()
	{
		if (m_ProdectInst != null)
		{
			if (m_ProdectInst.IsSaveMileage() && NShopInven.GetMileageGrade(NUserInstance.sm_Instance.Mileage) == NShopInven.MileageGrade.Grade_R)
			{
				NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Shop_Full_MileagePoint"), this, "OnPackagePurchase");
			}
			else
			{
				OnPackagePurchase();
			}
		}
	}

	public void OnPackagePurchase(bool isCRM = false)
	{
		if (m_ProdectInst == null)
		{
			return;
		}
		int goldPrice = m_ProdectInst.GetGoldPrice(true);
		string title = string.Empty;
		string message = string.Empty;
		long countdown = 0L;
		// Each balance check runs only for a positive price; a failed gold or honor check shows
		// the returned message and stops, a failed ruby check just stops.
		if (goldPrice > 0 && !NUserInstance.CheckWealthBalance(WealthType.Gold, goldPrice, out message, out title, out countdown))
		{
			NOkMessageBox.OpenMessageBox(message, title);
			return;
		}
		int jewelPrice = m_ProdectInst.GetJewelPrice(false);
		if (jewelPrice > 0 && !NUserInstance.CheckWealthBalance(WealthType.Ruby, jewelPrice, 2))
		{
			return;
		}
		int honorPrice = m_ProdectInst.GetHonorPrice(false);
		if (honorPrice > 0 && !NUserInstance.CheckWealthBalance(WealthType.Honor, honorPrice, out message, out title))
		{
			NOkMessageBox.OpenMessageBox(message, title);
			return;
		}
		// A cash product entry means a real-money store purchase; without one the price is paid in
		// game currencies.
		NetCashProductInfo netCashProductInfo = NShopInven.sm_Instance.FindCashProductInfo(m_ProdectInst.ProductData.m_ProductIndex);
		if (netCashProductInfo != null)
		{
			if (m_ProdectInst.ProductData != null)
			{
				if (SA.Common.Pattern.Singleton<OneSDK_StoreManager>.Instance.IsGuestLogin())
				{
					NMessageBoxGuestCash.OpenMessagGuestCash(m_ProdectInst.ProductData.m_ProductIndex);
				}
				else
				{
					// The no-touch popup blocks input while the purchase ID request runs.
					NPopupNoTouchBox.OpenPopupNoTouchBox(true);
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopRequestPurchaseID(m_ProdectInst.ProductData.m_ProductIndex));
				}
			}
			if (isCRM && NPackageDlg.sm_Instance != null)
			{
				NPackageDlg.sm_Instance.OnClick_Close();
			}
		}
		else
		{
			// Passes whether a repurchase discount event is still running for this product.
			bool flag = NEventInven.sm_Instance.IsRemainTimeEvent(NEventType.ShopRepurchaseDiscount, m_ProdectInst.ProductData.m_ProductIndex);
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopPurchase(m_ProdectInst, flag, null));
			if (isCRM && NPackageDlg.sm_Instance != null)
			{
				NPackageDlg.sm_Instance.OnClick_Close();
			}
		}
	}
}
