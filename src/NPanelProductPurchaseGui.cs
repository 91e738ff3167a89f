/*
 * Drives a shop purchase popup for one product. Callers store the product and serial-sale flag
 * with InitProductPurchaseGui before Start, Start draws the panel through
 * UpdateProductPurchaseGui, and Update rewrites the price label every frame so a
 * repurchase-discount label can change back to the plain price. Pressing Yes runs the static
 * GlobalShopPurchanse. It may first open a birthday-agreement dialog or a mileage prompt, then
 * checks costume prerequisites and each currency balance. It ends by starting either a store
 * request or an in-game purchase coroutine on the session, and closes the panel. The package
 * arrows swap the shown product for a neighbour in the same need group and redraw everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NPanelProductPurchaseGui : NGuiBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it refers to the live panel only while one exists;
	/// a second panel overwrites it.
	/// </summary>
	public static NPanelProductPurchaseGui sm_Instance;

	/// <summary>
	/// Product that is shown and bought; the package arrow handlers replace it, and every refresh
	/// and the Yes path read it.
	/// </summary>
	protected NProductInstance m_ProdectInst;

	/// <summary>
	/// Passed to every price getter and to the purchase path; set only through
	/// InitProductPurchaseGui.
	/// </summary>
	private bool m_SerialSale;

	public UILabel m_txYes;

	public UIButton m_BtnPurchase;

	public UISprite m_spGold;

	public UISprite m_spJewel;

	public UISprite m_spJewelDia;

	public UISprite m_spHonor;

	public UISprite m_spTrophy;

	public UISprite m_spDia;

	public UISprite m_spFlag;

	public UISprite m_spDragonScales;

	public UISprite m_spCash;

	public UILabel m_txGold;

	public UILabel m_txJewel;

	public UILabel m_txHonor;

	public UILabel m_txTrophy;

	public UILabel m_txDia;

	public UILabel m_txFlag;

	public UILabel m_txDragonScales;

	public UILabel m_txCash;

	public UILabel m_txCashDesc;

	public UILabel m_txJDJewel;

	public UILabel m_txJDDia;

	public UILabel m_txProductName;

	public UILabel m_txGiveCount;

	public UILabel m_txBuyCondition;

	/// <summary>
	/// Parent for the product icon; when it is null no icon is created.
	/// </summary>
	public GameObject m_PrefabContainer;

	/// <summary>
	/// Icon made by the last refresh; it is destroyed before a new one is created, so repeated
	/// refreshes leave a single icon.
	/// </summary>
	private GameObject m_ObjProductIcon;

	/// <summary>
	/// Hidden on each refresh and shown only when the product's shop-bonus reward goes to the
	/// diamond inventory.
	/// </summary>
	public Transform m_DiaBonusBase;

	public UILabel m_txBonusDia;

	public GameObject m_ObjBandHot;

	public GameObject m_ObjBandNew;

	public GameObject m_ObjBandSale;

	public GameObject m_ObjBandBonus;

	public GameObject m_ObjBandEvent;

	public GameObject m_ObjBandRenewal;

	public UILabel m_txPackage;

	public GameObject m_BtnPackagePrev;

	public GameObject m_BtnPackageNext;

	public UILabel m_TxPolicy;

	/// <summary>
	/// Neighbours in the product's need group found by UpdatePackageProduct: the last listed entry
	/// below the current index and the first listed entry above it. The package arrows use them.
	/// </summary>
	private NProductData m_NeedProductPrev;

	private NProductData m_NeedProductNext;

	private void Awake()
	{
		// Registers the panel as soon as it is instantiated, before Start fills it.
		sm_Instance = this;
	}

	protected override void Start()
	{
		// Clears old neighbours; UpdatePackageProduct sets them again only when the product has a
		// need group.
		m_NeedProductPrev = null;
		m_NeedProductNext = null;
		base.Start();
		// Depends on InitProductPurchaseGui having run after instantiation and before this first
		// frame; otherwise the refresh logs a message and returns, and the panel stays empty.
		UpdateProductPurchaseGui(m_ProdectInst, m_SerialSale);
		// The policy label is filled once, at start; package switches do not refresh it.
		if (NShopInven.sm_Instance != null && m_TxPolicy != null)
		{
			NShopInven.sm_Instance.UpdatePolicyGui(m_TxPolicy);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	private void Update()
	{
		// Runs every frame, so the discounted label changes to the plain price once the event
		// window ends, without reopening the panel.
		UpdateEventDiscount();
	}

	public void OnClick_Yes()
	{
		if (m_ProdectInst == null)
			return;

		// When the product saves mileage and the user's grade is already at the maximum, a yes/no
		// box is opened first. The box is handed this panel and the method name ShopPurchanse, so
		// that method's name must stay in step with the string.
		if (m_ProdectInst.IsSaveMileage() && NShopInven.GetMileageGrade(NUserInstance.sm_Instance.Mileage) >= NShopInven.MaxMileage)
		{
			NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Shop_Full_MileagePoint"), this, "ShopPurchanse");
			return;
		} 

		GlobalShopPurchanse(m_ProdectInst, m_SerialSale, this);
	}

	/// <summary>
	/// Continues after the mileage warning; reruns the purchase with the stored product and flag
	/// and skips the mileage check.
	/// </summary>
	public void ShopPurchanse()
    {
		GlobalShopPurchanse(m_ProdectInst, m_SerialSale, this);
	}

	/// <summary>
	/// Static so it can run without a panel; productPurchaseGui may be null and is used only to
	/// close the panel. The steps run in a fixed order, and each failure returns early: birthday
	/// gate, costume prerequisites, one balance check per currency, then a store or in-game
	/// purchase. Example: a Jewel price of 500 with a 15 percent repurchase event checks a balance
	/// of 425.
	/// </summary>
	public static void GlobalShopPurchanse(NProductInstance prodectInst, bool serialSale, NPanelProductPurchaseGui productPurchaseGui)
	{
		if (prodectInst == null)
			return;

		// The birthday gate applies only when the birthday lock is off, the product is a cash
		// product, the session is in the shop stage, no agreement dialog is open and the user has
		// no birthday set.
		if (!NUserInstance.IsLockContent(NPolicyLockContent.BirthDay))
		{
			if (prodectInst.ProductData.IsCashProduct() && NSession.sm_Session != null && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Shop)
			{
				// 생일 동의 UI
				if (NBirthdayAgreementDlg.sm_Instance == null)
				{
					if (!NUserInstance.sm_Instance.IsSetBirthday())
					{
						GameObject popupObject = null;
						if (NManagerBase.sm_BaseInstance != null)
							popupObject = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shop/NBirthdayAgreementDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
						// If no dialog object comes back, control falls through to the normal
						// checks below instead of stopping.
						if (popupObject != null)
						{
							NBirthdayAgreementDlg dlg = popupObject.GetComponent<NBirthdayAgreementDlg>();
							if (dlg != null)
							{
								// The dialog gets the product and serial flag, and the purchase
								// stops here after the panel closes.
								dlg.ProdectInst = prodectInst;
								dlg.SerialSale = serialSale;
							}

							// Unity's object-to-bool conversion is false for a null or destroyed
							// panel, so a panel that is already closed is not touched.
							if (productPurchaseGui)
								productPurchaseGui.OnClick_Close();

							return;
						}
					}
				}
			}
		}

		// Repurchase discount in percent; it stays 0 when the event has no remaining time, so
		// every price below is checked at full value.
		float eventRate = 0;
		bool isRemainTimeEvent = NEventInven.sm_Instance.IsRemainTimeEvent(NEventType.ShopRepurchaseDiscount, prodectInst.ProductData.m_ProductIndex);
		if (isRemainTimeEvent == true)
		{
			NetEventInfo netEvtInfo = NEventInven.sm_Instance.GetEnableEvent(NEventType.ShopRepurchaseDiscount, prodectInst.ProductData.m_ProductIndex);
			if (netEvtInfo != null)
			{
				// A per-user rate takes precedence; a user rate of zero falls back to the event's
				// general rate, the same rule UpdateEvent uses for display.
				eventRate = netEvtInfo.UserData1;
				if (eventRate == 0)
					eventRate = netEvtInfo.Data1;
			}
		}



		// 코스튬 구매 가능 체크
		string checkMessage = string.Empty;
		// Collects the names of heroes the user lacks for a costume or costume set. Any name found
		// blocks the purchase with a message that lists them.
		if (prodectInst.ProductData.m_Costume > 0)
		{
			if (NDataManager.sm_Instance != null)
			{
				NCostumeData costumeData = NDataManager.sm_Instance.FindCostumeData(prodectInst.ProductData.m_Costume);
				if (costumeData != null)
				{
					int cGroup = costumeData.m_CardGroup;
					// True when the user owns any card in the costume's card group; card data is
					// looked up only when none is owned, so an owned hero adds no name.
					bool isExit = false;
					if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
						isExit = NCardTroopInven.sm_Instance.TroopDic.FindCardInstByGroup(cGroup) != null;

					NCardData cardData = null;
					if (!isExit)
						cardData = NDataManager.sm_Instance.FindCardData(cGroup);

					if (cardData != null)
						checkMessage = cardData.GetCardNameNS();
				}
			}
		}
		else if (prodectInst.ProductData.m_CostumeSet != null && prodectInst.ProductData.m_CostumeSet.Count > 0)
		{
			if (NDataManager.sm_Instance != null)
			{
				for (int i = 0; i < prodectInst.ProductData.m_CostumeSet.Count; ++i)
				{
					NCostumeData costumeData = null;
					// Each set entry is a product index whose costume is looked up in turn, and
					// entries with no product or costume are skipped. Example: two missing heroes
					// A and B produce the text "A, B".
					NProductData productData = NDataManager.sm_Instance.FindProductData(prodectInst.ProductData.m_CostumeSet[i]);
					if (productData != null)
						costumeData = NDataManager.sm_Instance.FindCostumeData(productData.m_Costume);

					if (costumeData == null)
						continue;

					int cGroup = costumeData.m_CardGroup;
					bool isExit = false;
					if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
						isExit = NCardTroopInven.sm_Instance.TroopDic.FindCardInstByGroup(cGroup) != null;

					NCardData cardData = null;
					if (!isExit)
						cardData = NDataManager.sm_Instance.FindCardData(cGroup);

					if (cardData != null)
						checkMessage = string.IsNullOrEmpty(checkMessage) ? cardData.GetCardNameNS() : string.Format("{0}, {1}", checkMessage, cardData.GetCardNameNS());
				}
			}
		}

		if (!string.IsNullOrEmpty(checkMessage))
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format("{0}\n({1})", NUtil.Localize("Error_CostumeSet_NotExistHero"), checkMessage));
			return;
		}

		// Gold is checked at full price, without the event discount that the Jewel and Honor
		// checks subtract.
		int price = prodectInst.GetGoldPrice(serialSale);
		string desc;
		string mainTitle;
		long remainTick;
		if (price > 0)
		{
			if (!NUserInstance.CheckWealthBalance(WealthType.Gold, price, out mainTitle, out desc, out remainTick))
			{
				NOkMessageBox.OpenMessageBox(mainTitle, desc);
				return;
			}
		}

		// Jewel
		price = prodectInst.ProductData.m_CostumeSet.Count > 0 ? NCostumeInven.Final_Price_Ruby : prodectInst.GetJewelPrice(serialSale);
		// Costume sets use the NCostumeInven set price instead of the product's own Jewel price.
		// The discount rounds half away from zero: 250 at 10 percent gives 25, leaving 225; 5 at
		// 10 percent gives 0.5, which rounds to 1, leaving 4.
		int eventCalc = (int)Math.Round(price * eventRate / 100.0f, MidpointRounding.AwayFromZero);
		price -= eventCalc;
		if (price > 0)
		{
			// This overload takes a third argument and returns no message text; on a shortage the
			// panel is closed instead of opening a box here.
			if (!NUserInstance.CheckWealthBalance(WealthType.Ruby, price, 2))
			{
				if (productPurchaseGui)
					productPurchaseGui.OnClick_Close();

				return;
			}
		}

		// Honor
		price = prodectInst.GetHonorPrice(serialSale);
		eventCalc = (int)Math.Round(price * eventRate / 100.0f, MidpointRounding.AwayFromZero);
		price -= eventCalc;
		if (price > 0)
		{
			if (!NUserInstance.CheckWealthBalance(WealthType.Honor, price, out mainTitle, out desc))
			{
				NOkMessageBox.OpenMessageBox(mainTitle, desc);
				return;
			}
		}

		// Flag
		price = prodectInst.GetFlagPrice(serialSale);
		if (price > 0)
		{
			if (!NUserInstance.CheckWealthBalance(WealthType.Flag, price, out mainTitle, out desc))
			{
				NOkMessageBox.OpenMessageBox(mainTitle, desc);
				return;
			}
		}

		// DragonScales
		price = prodectInst.GetDragonScalesPrice(serialSale);
		if (price > 0)
		{
			if (!NUserInstance.CheckWealthBalance(WealthType.DragonScales, price, out mainTitle, out desc))
			{
				NOkMessageBox.OpenMessageBox(mainTitle, desc);
				return;
			}
		}

		// Diamond
		price = prodectInst.ProductData.m_CostumeSet.Count > 0 ? NCostumeInven.Final_Price_Dia : prodectInst.GetDiamondPrice(serialSale);
		// Costume sets check the set's diamond total here, matching the paired widget the refresh
		// shows.
		if (price > 0)
		{
			if (!NUserInstance.CheckWealthBalance(WealthType.Diamond, price, out mainTitle, out desc))
			{
				NOkMessageBox.OpenMessageBox(mainTitle, desc);
				return;
			}
		}

		// 현금 상품 정보가 있으면 캐시 과금 구매. 판매 여부는 서버에서 판단.
		NetCashProductInfo cashInfo = NShopInven.sm_Instance.FindCashProductInfo(prodectInst.ProductData.m_ProductIndex);
		// A server cash entry sends the purchase to the store, and guests get the guest-cash
		// message instead of a request. Both paths return, so the in-game purchase coroutine never
		// starts for products with a cash entry.
		if (cashInfo != null)
		{
			if (prodectInst.ProductData != null)
			{
				if (OneSDK_StoreManager.Instance.IsGuestLogin() == true)
				{
					NMessageBoxGuestCash.OpenMessagGuestCash(prodectInst.ProductData.m_ProductIndex);

					if (productPurchaseGui)
						productPurchaseGui.OnClick_Close();
				}
				else
				{
					// Blocks touches before the purchase-ID request starts; the request runs as a
					// coroutine on the session, so it keeps running after this panel closes on the
					// next line.
					NPopupNoTouchBox.OpenPopupNoTouchBox(true);
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopRequestPurchaseID(prodectInst.ProductData.m_ProductIndex));

					if (productPurchaseGui)
						productPurchaseGui.OnClick_Close();
				}
			}
			return;
		}
		else
		{
			// Without a cash entry, a cash product counts as sold out unless it is one of the two
			// listed indices, which go on to the in-game purchase.
			if (prodectInst.ProductData.m_ProductIndex != (int)EnumProduct.Product_0101001 &&
				prodectInst.ProductData.m_ProductIndex != (int)EnumProduct.Product_0104001 &&
				prodectInst.IsCashProduct() == true)
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Shop_SoldOut"));
				return;
			}
		}


		// Passes whether the repurchase event was active, the same flag that turned on the
		// discount in the checks above.
		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopPurchase(prodectInst, isRemainTimeEvent, null,true));

		if (productPurchaseGui)
			productPurchaseGui.OnClick_Close();
	}

	public void InitProductPurchaseGui(NProductInstance proInst, bool serialSale)
	{
		// Only stores the values and draws nothing, so it must run before Start to have any effect
		// on the panel.
		m_ProdectInst = proInst;
		m_SerialSale = serialSale;
	}


	/// <summary>
	/// Writes txPrice only when a repurchase event exists; with no event the label keeps its
	/// previous text. While the window is open it shows the struck-through original next to the
	/// discounted price, and afterwards it shows the plain price. Example: price 1000 at rate 20
	/// shows [s]1000[/s] 800 before money formatting.
	/// </summary>
	void UpdateEvent(NProductInstance productInst, UILabel txPrice, int price)
	{
		if (productInst == null)
			return;

		if (NEventInven.sm_Instance != null)
		{
			NetEventInfo netEvtInfo = NEventInven.sm_Instance.GetEnableEvent(NEventType.ShopRepurchaseDiscount, productInst.ProductData.m_ProductIndex);
			if (netEvtInfo != null)
			{
				float lEventRate = 0;
				lEventRate = netEvtInfo.UserData1;
				if (lEventRate == 0)
					lEventRate = netEvtInfo.Data1;

				string lRemainingTime = string.Empty;
				var nowTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
				// The window ends Data4 minutes after the event's reset date; server time is used
				// when a session exists, local time otherwise.
				var resetTime = netEvtInfo.resetDate.AddMinutes(netEvtInfo.Data4);
				TimeSpan lSpanTime = resetTime - nowTime;
				if (lSpanTime.TotalSeconds > 0)
				{
					lRemainingTime = NUtil.GetTimeString(lSpanTime);
				}
				// A span of zero or less, including the exact end moment, takes the plain-price
				// branch.
				if (nowTime < resetTime && lSpanTime.TotalSeconds > 0)
				{
					if (txPrice != null)
					{
						string lPrePrice = NUtil.GetMoneyString(NEncoder.Int32ToStr(price));

						int lRateCalc = (int)Math.Round(price * lEventRate / 100.0f, MidpointRounding.AwayFromZero);
						int lPriceRepurchaseDiscount = price - lRateCalc;
						string lCurrentPrice = NUtil.GetMoneyString(NEncoder.Int32ToStr(lPriceRepurchaseDiscount));

						if (txPrice != null)
						{
							txPrice.text = string.Format("[s]{0}[/s] {1}", lPrePrice, lCurrentPrice);
						}
					}
				}
				else
				{
					// 한번사고 나서 갱신안되게
					string lNormalPrice = NUtil.GetMoneyString(NEncoder.Int32ToStr(price));
					if (txPrice != null)
					{
						txPrice.text = lNormalPrice;
					}
				}
			}
		}
	}

	/// <summary>
	/// Only the first nonzero currency, in display priority, gets the discount label, except Gold,
	/// which is checked at full price and so shows its plain price. This mirrors
	/// the currency chain in UpdateProductPurchaseGui, except for costume sets and the
	/// Jewel+Diamond pair.
	/// </summary>
	private void UpdateEventDiscount()
	{
		if (m_ProdectInst == null)
			return;

		if (m_ProdectInst.GetGoldPrice(m_SerialSale) > 0)
		{
			// Gold
			int prePrice = m_ProdectInst.GetGoldPrice(m_SerialSale);
			if (m_txGold != null)
				m_txGold.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(prePrice));
		}
		else if (m_ProdectInst.GetJewelPrice(m_SerialSale) > 0)
		{
			// Jewel
			int prePrice = m_ProdectInst.GetJewelPrice(m_SerialSale);
			UpdateEvent(m_ProdectInst, m_txJewel, prePrice);
		}
		else if (m_ProdectInst.GetHonorPrice(m_SerialSale) > 0)
		{
			// Honor
			int prePrice = m_ProdectInst.GetHonorPrice(m_SerialSale);
			UpdateEvent(m_ProdectInst, m_txHonor, prePrice);
		}
		else if (m_ProdectInst.GetTrophyPrice(m_SerialSale) > 0)
		{
			// Trophy
			int prePrice = m_ProdectInst.GetTrophyPrice(m_SerialSale);
			UpdateEvent(m_ProdectInst, m_txTrophy, prePrice);
		}
		else if (m_ProdectInst.GetDiamondPrice(m_SerialSale) > 0)
		{
			// Diamond
			int prePrice = m_ProdectInst.GetDiamondPrice(m_SerialSale);
			UpdateEvent(m_ProdectInst, m_txDia, prePrice);
		}

		else if (m_ProdectInst.GetFlagPrice(m_SerialSale) > 0)
		{
			// Flag
			int prePrice = m_ProdectInst.GetFlagPrice(m_SerialSale);
			UpdateEvent(m_ProdectInst, m_txFlag, prePrice);
		}
		else if (m_ProdectInst.GetDragonScalesPrice(m_SerialSale) > 0)
		{
			// DragonScales
			int prePrice = m_ProdectInst.GetDragonScalesPrice(m_SerialSale);
			UpdateEvent(m_ProdectInst, m_txDragonScales, prePrice);
		}
	}

	/// <summary>
	/// Rebuilds the panel from m_ProdectInst in a fixed order. It first hides every currency, band,
	/// bonus and condition widget, then turns on only what the product needs, so widgets from a
	/// previously shown package do not remain. The proInst argument is used only for the icon
	/// prefab path, and serialSale only selects the caption; every price read uses the stored
	/// fields.
	/// </summary>
	private void UpdateProductPurchaseGui(NProductInstance proInst, bool serialSale)
	{
		if (m_ProdectInst == null)
		{
			Debug.Log("UpdateProductPurchaseGui::m_ProdectInst is null");
			return;
		}

		if (m_ProdectInst.ProductData == null)
		{
			Debug.Log("UpdateProductPurchaseGui::ProductData,m_ItemData is null");
			return;
		}

		// Fills the DragonScales label with discount text first; the currency chain below may
		// overwrite it.
		int prePrice = m_ProdectInst.GetDragonScalesPrice(m_SerialSale);
		UpdateEvent(m_ProdectInst, m_txDragonScales, prePrice);


		// 상품 이름 갱신
		if (m_txProductName != null)
			m_txProductName.text = m_ProdectInst.ProductData.GetProductNameNS();

		if (m_txYes != null)
		{
			if (serialSale)
				m_txYes.text = NUtil.Localize("Label_Shop_Serial_Buy");	// 연속구매
			else
				m_txYes.text = NUtil.Localize("Label_Shop_Buy");			// 텍스트 : 구매
		}

		// 화폐 off
		if (m_spGold)
			m_spGold.gameObject.SetActive(false);

		if (m_spJewel)
			m_spJewel.gameObject.SetActive(false);

		if (m_spJewelDia)
			m_spJewelDia.gameObject.SetActive(false);

		if (m_spHonor)
			m_spHonor.gameObject.SetActive(false);

		if (m_spTrophy)
			m_spTrophy.gameObject.SetActive(false);

		if (m_spDia)
			m_spDia.gameObject.SetActive(false);

		if (m_spFlag)
			m_spFlag.gameObject.SetActive(false);

		if (m_spDragonScales)
			m_spDragonScales.gameObject.SetActive(false);

		if (m_spCash)
			m_spCash.gameObject.SetActive(false);

		// 보너스 off
		if (m_DiaBonusBase != null)
			m_DiaBonusBase.gameObject.SetActive(false);


		// 밴드 off
		if (m_ObjBandHot != null)
			m_ObjBandHot.SetActive(false);

		if (m_ObjBandNew != null)
			m_ObjBandNew.SetActive(false);

		if (m_ObjBandSale != null)
			m_ObjBandSale.SetActive(false);

		if (m_ObjBandBonus != null)
			m_ObjBandBonus.SetActive(false);

		if (m_ObjBandEvent != null)
			m_ObjBandEvent.SetActive(false);

		if (m_ObjBandRenewal != null)
			m_ObjBandRenewal.SetActive(false);

		if (m_txBuyCondition != null)
			m_txBuyCondition.gameObject.SetActive(false);


		// A first-ruby-purchase event with a positive Data1 turns on the event band; a product
		// mark found next hides it again.
		NetEventInfo eventInfo = NEventInven.sm_Instance.GetEnableEvent(NEventType.ShopFirstRubyPurchase, m_ProdectInst.ProductData.m_ProductIndex);
		if (eventInfo != null && eventInfo.Data1 > 0)
		{
			if (m_ObjBandEvent != null)
				m_ObjBandEvent.SetActive(true);
		}

		// 밴드 갱신
		if (NShopInven.sm_Instance != null)
		{
			// A mark hides every band first, so only NEW, HOT or renewal can show; any other mark
			// value leaves all bands off, including the event band.
			NetCashProductMarkInfo productMark = NShopInven.sm_Instance.FindProductMarkInfo(m_ProdectInst.ProductData.m_ProductIndex);
			if (productMark != null)
			{
				if (m_ObjBandHot != null)
					m_ObjBandHot.SetActive(false);

				if (m_ObjBandNew != null)
					m_ObjBandNew.SetActive(false);

				if (m_ObjBandSale != null)
					m_ObjBandSale.SetActive(false);

				if (m_ObjBandBonus != null)
					m_ObjBandBonus.SetActive(false);

				if (m_ObjBandEvent != null)
					m_ObjBandEvent.SetActive(false);

				if (m_ObjBandRenewal != null)
					m_ObjBandRenewal.SetActive(false);

				switch (productMark.mark)
				{
					case (int)NEnumShopProductMark.NEW:
						{
							if (m_ObjBandNew != null)
								m_ObjBandNew.SetActive(true);
						}
						break;
					case (int)NEnumShopProductMark.HOT:
						{
							if (m_ObjBandHot != null)
								m_ObjBandHot.SetActive(true);
						}
						break;
					case (int)NEnumShopProductMark.REVS:
						{
							if (m_ObjBandRenewal != null)
								m_ObjBandRenewal.SetActive(true);
						}
						break;
				}
			}
		}

		// The buy-condition label shows a limit string from NShopInven. Cash-typed products use
		// the cash info together with the owned instance when there is one. Other products with a
		// cash entry pass a count of 0. Products without a cash entry use the owned instance's buy
		// count.
		NetCashProductInfo cashInfo = NShopInven.sm_Instance.FindCashProductInfo(m_ProdectInst.ProductData.m_ProductIndex);
		if (cashInfo != null)
		{
			// 만일 VIP나 카드 상품이라면
			NProductData pData = NDataManager.sm_Instance.FindProductData(m_ProdectInst.ProductData.m_ProductIndex);
			if (pData != null)
			{
				if (pData.m_ProductType == NProductType.Cash)
				{
					string limitStr = string.Empty;
					NProductInstance instanceData = NShopInven.sm_Instance.FindProductInst(m_ProdectInst.ProductData.m_ProductIndex);
					if (instanceData != null)
						limitStr = NShopInven.sm_Instance.GetLimitCount(instanceData, cashInfo);
					else
						limitStr = NShopInven.sm_Instance.GetLimitCount(pData, cashInfo);

					if (m_txBuyCondition != null)
					{
						m_txBuyCondition.gameObject.SetActive(true);
						m_txBuyCondition.text = limitStr;
					}
				}
				else
				{			
					string limitStr = string.Empty;
					limitStr = NShopInven.sm_Instance.GetLimitCount(pData, 0);

					if (m_txBuyCondition != null)
					{
						m_txBuyCondition.gameObject.SetActive(true);
						m_txBuyCondition.text = limitStr;
					}
				}
			}
		}
		else
		{
			if (m_ProdectInst.ProductData != null)
			{
				NProductInstance pInstance = NShopInven.sm_Instance.FindProductInst(m_ProdectInst.ProductData.m_ProductIndex);
				if (pInstance != null)
				{
					// Outside these two selling states the condition label stays hidden.
					if (m_ProdectInst.ProductData.m_SellingState == NSellingState.Selling || m_ProdectInst.ProductData.m_SellingState == NSellingState.ApproachingSoldOut)
					{
						string limitStr = string.Empty;
						limitStr = NShopInven.sm_Instance.GetLimitCount(pInstance.ProductData, (int)pInstance.BaseInfo.BuyCount);
						if (m_txBuyCondition != null)
						{
							m_txBuyCondition.gameObject.SetActive(true);
							m_txBuyCondition.text = limitStr;
						}
					}
				}
				else
				{
					NProductData pData = NDataManager.sm_Instance.FindProductData(m_ProdectInst.ProductData.m_ProductIndex);
					if (pData != null)
					{
						string limitStr = string.Empty;
						limitStr = NShopInven.sm_Instance.GetLimitCount(pData, 0);
						if (m_txBuyCondition != null)
						{
							m_txBuyCondition.gameObject.SetActive(true);
							m_txBuyCondition.text = limitStr;
						}
					}
				}
			}
		}

		// Runs before the currency widgets are drawn; it may disable the buy button and rewrite
		// its caption, and nothing below touches the button again.
		UpdatePackageProduct();

		// 화폐 on
		if (m_ProdectInst.ProductData.m_CostumeSet.Count > 0)
		{
			// Costume sets take priority over per-currency prices and show the set's ruby and
			// diamond totals in the paired widget.
			if (m_spJewelDia) m_spJewelDia.gameObject.SetActive(true);
			if (m_txJDJewel) m_txJDJewel.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(NCostumeInven.Final_Price_Ruby));
			if (m_txJDDia) m_txJDDia.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(NCostumeInven.Final_Price_Dia));
		}
		else if (m_ProdectInst.GetGoldPrice(m_SerialSale) > 0)
		{
			// 골드
			if (m_spGold)
				m_spGold.gameObject.SetActive(true);

			if (m_txGold)
				m_txGold.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(m_ProdectInst.GetGoldPrice(m_SerialSale)));
		}
		else if (m_ProdectInst.GetJewelPrice(m_SerialSale) > 0 && m_ProdectInst.GetDiamondPrice(m_SerialSale) > 0)
		{
			// Jewel and Diamond together use the paired widget; this test comes before the
			// single-Jewel and single-Diamond branches, so both prices stay visible.
			if (m_spJewelDia)
				m_spJewelDia.gameObject.SetActive(true);

			if (m_txJDJewel)
				m_txJDJewel.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(m_ProdectInst.GetJewelPrice(m_SerialSale)));

			if (m_txJDDia)
				m_txJDDia.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(m_ProdectInst.GetDiamondPrice(m_SerialSale)));
		}
		else if (m_ProdectInst.GetJewelPrice(m_SerialSale) > 0)
		{
			// 주얼
			if (m_spJewel)
				m_spJewel.gameObject.SetActive(true);
			if (m_txJewel)
				m_txJewel.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(m_ProdectInst.GetJewelPrice(m_SerialSale)));
		}
		else if (m_ProdectInst.GetHonorPrice(m_SerialSale) > 0)
		{
			// 명예
			if (m_spHonor)
				m_spHonor.gameObject.SetActive(true);

			if (m_txHonor)
				m_txHonor.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(m_ProdectInst.GetHonorPrice(m_SerialSale)));
		}
		else if (m_ProdectInst.GetTrophyPrice(m_SerialSale) > 0)
		{
			// 트로피
			if (m_spTrophy)
				m_spTrophy.gameObject.SetActive(true);

			if (m_txTrophy)
				m_txTrophy.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(m_ProdectInst.GetTrophyPrice(m_SerialSale)));
		}
		else if (m_ProdectInst.GetDiamondPrice(m_SerialSale) > 0)
		{
			// 다이아
			if (m_spDia)
				m_spDia.gameObject.SetActive(true);

			if (m_txDia)
				m_txDia.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(m_ProdectInst.GetDiamondPrice(m_SerialSale)));
		}
		else if (m_ProdectInst.GetFlagPrice(m_SerialSale) > 0)
		{
			// 깃발
			if (m_spFlag)
				m_spFlag.gameObject.SetActive(true);

			if (m_txFlag)
				m_txFlag.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(m_ProdectInst.GetFlagPrice(m_SerialSale)));
		}
		else if (m_ProdectInst.GetDragonScalesPrice(m_SerialSale) > 0)
		{
			// DragonScales
			if (m_spDragonScales)
				m_spDragonScales.gameObject.SetActive(true);

			if (m_txDragonScales)
				m_txDragonScales.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(m_ProdectInst.GetDragonScalesPrice(m_SerialSale)));
		}
		else
		{
			// With no in-game price the panel shows either the store price string or a free label
			// for specific product indices; any other product leaves every currency widget hidden.
			NetCashProductInfo netCPInfo = NShopInven.sm_Instance.FindCashProductInfo(m_ProdectInst.ProductData.m_ProductIndex);
			if (netCPInfo != null)
			{
				if (m_spCash)
					m_spCash.gameObject.SetActive(true);

				if (m_txCash)
					m_txCash.text = NShopInven.sm_Instance.GetCashPrice(m_ProdectInst.ProductData.m_ProductIndex);
			}
			else if (m_ProdectInst.ProductData.m_ProductIndex == (int)EnumProduct.Product_0101001
				|| m_ProdectInst.ProductData.m_ProductIndex == (int)EnumProduct.Product_0201001) // -> 무료 소환 재화에 관련 된 상품 번호
			{
				if (m_spJewel)
					m_spJewel.gameObject.SetActive(true);

				if (m_txJewel)
				{
					m_txJewel.text = NUtil.Localize("Label_Shop_Sale_Free");
					m_txJewel.alignment = NGUIText.Alignment.Center;
				}
			}
			else if (m_ProdectInst.ProductData.m_ProductIndex == (int)EnumProduct.Product_0104001
				|| m_ProdectInst.ProductData.m_ProductIndex == (int)EnumProduct.Product_0204001
				|| m_ProdectInst.ProductData.m_ProductIndex == (int)EnumProduct.Product_0305001) // -> 무료 승급 재화
			{

				if (m_spHonor)
					m_spHonor.gameObject.SetActive(true);

				if (m_txHonor)
				{
					m_txHonor.text = NUtil.Localize("Label_Shop_Sale_Free");
					m_txHonor.alignment = NGUIText.Alignment.Center;
				}
			}
		}

		// Products on the achievement and daily pages show no detail text.
		if (m_ProdectInst.ProductData.m_ShopPage == NShopPage.ShopPage_Achievement || m_ProdectInst.ProductData.m_ShopPage == NShopPage.ShopPage_Daily)
		{
			if (m_txCashDesc != null)
				m_txCashDesc.text = string.Empty;
		}
		else
		{
			// 상품 상세 설명
			if (m_txCashDesc != null)
				m_txCashDesc.text = m_ProdectInst.ProductData.GetProductDetailDescNS();
		}


		// 아이콘 갱신
		if (m_PrefabContainer != null)
		{
			// Destroys the previous icon first, so switching packages leaves a single icon under
			// the container.
			if (m_ObjProductIcon != null)
			{
				UnityEngine.GameObject.Destroy(m_ObjProductIcon);
				m_ObjProductIcon = null;
			}
			m_ObjProductIcon = NManagerBase.sm_BaseInstance.CreateGui(proInst.ProductData.m_ProductPrefabPath, m_PrefabContainer, GameLoad.CachingType.Mortality_LoadStep);
		}

		// 보상 갱신
		NCardData reward_card_data = null;
		NItemData reward_item_data = null;
		int reward_count = 1;
		NRewardData.NRewardBase showReward = null;		// 메인화폐

		NRewardData.NRewardBase bonusReward = null;		// 등급 보너스

		// The first reward counts as the main reward, and the first reward obtained through
		// ShopBonus counts as the bonus. With no rewards both stay null and the bonus widget stays
		// hidden.
		if (m_ProdectInst.ProductData.m_RewardData != null && m_ProdectInst.ProductData.m_RewardData.m_Rewards != null && m_ProdectInst.ProductData.m_RewardData.m_Rewards.Count > 0)
		{
			// 보상 리스트 중 가장 앞에 있는것을 메인화폐로 친다.
			showReward = m_ProdectInst.ProductData.m_RewardData.m_Rewards[0];

			// 다이아 등급 보너스
			bonusReward = m_ProdectInst.ProductData.m_RewardData.m_Rewards.Find(s => s.m_RewardObtain == NRewardWay.ShopBonus);
		}

		if (showReward != null)
		{
			switch (showReward.Reposit)
			{
				case NRewardReposit.ItemInven:
					{
						// 아이템정보.
						NItemData[] items = showReward.GetItems();
						if (items != null && items.Length > 0)
							reward_item_data = items[0];
					}
					break;
				case NRewardReposit.CardInven:
					{
						// 영웅 정보
						NCardData[] cards = showReward.GetCards();
						if (cards != null && cards.Length > 0)
							reward_card_data = cards[0];

					}
					break;
				case NRewardReposit.GoldInven:
				case NRewardReposit.RubyInven:
				case NRewardReposit.FlagInven:
				case NRewardReposit.CrystalInven:
				case NRewardReposit.DiamondInven:
				case NRewardReposit.HonorInven:
				case NRewardReposit.LightKeyInven:
				case NRewardReposit.ScalesInven:
				case NRewardReposit.SealInven:
				case NRewardReposit.TrophyInven:
					{
						// 화폐 정보
						reward_item_data = NConstants.GetWealthData(showReward.Reposit);

					}
					break;
			}

			// Uses the minimum count, so a ranged reward gives its lower bound.
			reward_count = showReward.GetCount(NRewardData.NRewardBase.CountType.Min);
		}


		// 보너스
		if (bonusReward != null && bonusReward.Reposit == NRewardReposit.DiamondInven)
		{
			// Only a diamond bonus is displayed, and the localized format receives the bonus's
			// minimum count as its first argument.
			if (m_DiaBonusBase != null)
				m_DiaBonusBase.gameObject.SetActive(true);

			if (m_txBonusDia != null)
				m_txBonusDia.text = string.Format(NUtil.Localize("Product_NS_Bonus_Dia"), bonusReward.GetCount(NRewardData.NRewardBase.CountType.Min));
		}
	}

	/// <summary>
	/// With normal set, the button is re-enabled with the plain buy caption. Otherwise it is
	/// disabled and captioned cannot-buy, or sold-out when soldout is true. Each call overrides the
	/// previous one, so the call order in UpdatePackageProduct decides the final state.
	/// </summary>
	private void UpdatePurchaseButton(bool normal, bool soldout = false)
	{
		if (normal)
		{
			if (m_BtnPurchase != null)
			{
				m_BtnPurchase.enabled = true;
				m_BtnPurchase.SetState(UIButtonColor.State.Normal, true);
			}

			if (m_txYes != null)
			{
				m_txYes.text = NUtil.Localize("Label_Shop_Buy");
			}
		}
		else
		{
			if (m_BtnPurchase != null)
			{
				m_BtnPurchase.enabled = false;
				m_BtnPurchase.SetState(UIButtonColor.State.Disabled, true);
			}
			if (m_txYes != null)
				m_txYes.text = soldout == false ? NUtil.Localize("Label_Shop_CanNotBuy") : NUtil.Localize("SoldOut");
		}
	}

	private void UpdatePackageProduct()
	{
		// Resets the button to enabled, then applies the package rules in order: the
		// previous-package gate, the current product's sell limit, the next-package hint and the
		// cash sale window. A closed sale window overrides every earlier result.
		NetCashProductInfo netCPInfo = NShopInven.sm_Instance.FindCashProductInfo(m_ProdectInst.ProductData.m_ProductIndex);

		// 동기화
		if (m_BtnPurchase != null)
		{
			m_BtnPurchase.enabled = true;
			m_BtnPurchase.SetState(UIButtonColor.State.Normal, true);
		}
		if (m_txYes != null)
		{
			m_txYes.text = NUtil.Localize("Label_Shop_Buy");
		}


		if (m_txPackage != null)
		{
			m_txPackage.gameObject.SetActive(false);
		}


		if (m_BtnPackagePrev != null)
		{
			m_BtnPackagePrev.SetActive(false);
		}

		if (m_BtnPackageNext != null)
		{
			m_BtnPackageNext.SetActive(false);
		}

		// 이전 패키지와 다음 패키지가 있는지 확인
		if (NShopInven.sm_Instance != null && m_ProdectInst != null && m_ProdectInst.ProductData != null && m_ProdectInst.ProductData.m_needGroup > 0)
		{
			m_NeedProductPrev = null;
			m_NeedProductNext = null;

			// Prev ends up as the last listed entry with a smaller index, and Next as the first
			// with a larger one; when the list is sorted by index, these are the adjacent
			// packages.
			List<NProductData> pDatas = NShopInven.sm_Instance.FindProductListByNeedGroup(m_ProdectInst.ProductData);
			foreach (var pd in pDatas)
			{
				if (pd.m_ProductIndex < m_ProdectInst.ProductData.m_ProductIndex)
					m_NeedProductPrev = pd;
			}

			foreach (var pd in pDatas)
			{
				if (pd.m_ProductIndex > m_ProdectInst.ProductData.m_ProductIndex)
				{
					m_NeedProductNext = pd;
					break;
				}
			}


			// 이전 패키지와 다음 패키지는 cash_product_info에 없으면 구매못함. 20180516

			if (m_NeedProductPrev != null)
			{
				if (m_BtnPackagePrev != null)
				{
					m_BtnPackagePrev.SetActive(true);
				}

				// Not owning the previous package disables the button. When it is owned and the
				// current cash entry is sell-restricted, its buy count must reach the limit.
				// Example: with a limit of 1, a previous package bought 0 times disables the
				// button, and one bought once leaves it enabled.
				NProductInstance nextInst = NShopInven.sm_Instance.FindProductInst(m_NeedProductPrev.m_ProductIndex);
				if (nextInst != null)
				{
					// 판매 가능한건 체크해줘야한다. 20180611
					if (netCPInfo != null && netCPInfo.sell_restrict > 0 && nextInst.BaseInfo.BuyCount < netCPInfo.sell_restrict_cnt)
					{
						UpdatePurchaseButton(false);
					}
				}
				else
				{
					UpdatePurchaseButton(false);
				}
			}
			else
			{
				// No previous package means this is the first in the chain, and the button is
				// enabled at this point.
				UpdatePurchaseButton(true);
			}


			// 다음것만 있을 경우 하나밖에 상품을 구매할수 없는 상품은 상품을 구매했는지 확인하고 Buy버튼을 끈다. 20180630
			NProductInstance myInst = NShopInven.sm_Instance.FindProductInst(m_ProdectInst.ProductData.m_ProductIndex);
			// Reaching the buy limit on the current product disables the button as sold out,
			// overriding the previous-package result.
			if (myInst != null && netCPInfo != null && netCPInfo.sell_restrict > 0 && myInst.BaseInfo.BuyCount >= netCPInfo.sell_restrict_cnt)
			{
				UpdatePurchaseButton(false, true);
			}


			if (m_NeedProductNext != null)
			{
				if (m_BtnPackageNext != null)
				{
					m_BtnPackageNext.SetActive(true);
				}


				// 멤버가 관리하는 버튼 On
				NProductInstance nextInst = NShopInven.sm_Instance.FindProductInst(m_NeedProductNext.m_ProductIndex);
				// The open-next hint appears only while the next package is not owned and the
				// current one is either not owned or still under its sell limit.
				if (nextInst == null)
				{
					// 다음패키지가 구매되었는지 확인해서 구매된것이 없다면 다음을 오픈하겠습니다. 문구가 있는 버튼 On
					if (myInst == null)
					{
						if (m_txPackage != null)
						{
							m_txPackage.text = NUtil.Localize("Label_Shop_NextPackageOpen");
							m_txPackage.gameObject.SetActive(true);
						}
					}

					else
					{
						// 상품은 샀으나 판매가능한것이 남았을 경우 오픈문구를 활성화 해줘야한다. 20180630
						if (myInst != null && netCPInfo != null && netCPInfo.sell_restrict > 0 && myInst.BaseInfo.BuyCount < netCPInfo.sell_restrict_cnt)
						{
							if (m_txPackage != null)
							{
								m_txPackage.text = NUtil.Localize("Label_Shop_NextPackageOpen");
								m_txPackage.gameObject.SetActive(true);
							}
						}
					}
				}
			}
		}


		if (netCPInfo != null)
		{
			DateTime beginDate = DateTime.MinValue;
			DateTime endDate = DateTime.MaxValue;
			// When this call returns false, the button is disabled. The caption is the waiting
			// label for a type-5 entry that is in its show period but has not started, and sold
			// out otherwise.
			bool isSaleStop = NProductInstance.GetProductPossibleBuy(netCPInfo, ref beginDate, ref endDate);
			if (isSaleStop == false)
			{
				bool isReadySale = false;
				if (netCPInfo.product_type == 5u)
				{
					//판매하려는 상품이 콤비일때 보이는 시간도 검사한다.
					DateTime nowTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
					// Waiting means the show date has passed but the start date has not, for
					// example shown since an hour ago and starting in an hour.
					isReadySale = (netCPInfo.start_date > nowTime && netCPInfo.show_start_date <= nowTime);
				}

				// Sets the cannot-buy caption, which the next line replaces whenever the caption
				// label exists.
				UpdatePurchaseButton(false);
				if (m_txYes != null)
					m_txYes.text = isReadySale ? NUtil.Localize("Shop_Product_SelWait") : NUtil.Localize("Label_Shop_SoldOut");
			}
		}
	}

	public void OnClick_PackagePrev()
	{
		if (m_NeedProductPrev == null)
			return;

		// Wraps the previous package's data in a new instance and redraws the whole panel, which
		// also finds the new neighbours.
		NProductInstance temp = new NProductInstance(m_NeedProductPrev);
		if (temp == null)
			return;

		m_ProdectInst = temp;

		UpdateProductPurchaseGui(m_ProdectInst, true);
	}

	public void OnClick_PackageNext()
	{
		if (m_NeedProductNext == null)
			return;

		// Same as the previous-package handler, moving to the next package in the need group.
		NProductInstance temp = new NProductInstance(m_NeedProductNext);
		if (temp == null)
			return;

		m_ProdectInst = temp;

		UpdateProductPurchaseGui(m_ProdectInst, false);
	}

	public void OnClick_Policy()
	{
		// Opens the policy page through NShopInven; does nothing when it is absent.
		if (NShopInven.sm_Instance != null)
		{
			NShopInven.sm_Instance.OpenWebPagePolicy();
		}
	}
}
