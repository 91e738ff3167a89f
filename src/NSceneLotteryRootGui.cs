/*
 * Drives the lottery result screen. Start hides the result widgets; UpdateLotteryRootGuiForCard or
 * ForItem then shows the drawn card or item and its grade, and calls SetRetryButton and
 * UpdateSaleGui. SetRetryButton chooses the retry currency and cost and looks up a repurchase
 * discount event. UpdateEvent, run every frame, and OnClick_ReTry read those results, so
 * SetRetryButton must run before a retry is useful. The close and serial-sale handlers clear the
 * tried shop lists and return to the previous scene stage.
 */
using UnityEngine;

public class NSceneLotteryRootGui : NSceneRootGuiBase
{ 
    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy; null while no screen exists.
    /// </summary>
    public static NSceneLotteryRootGui sm_Instance = null;
     
    public NUpdateItemInfo m_ItemInfo;
    public NUpdateItemInfo m_ItemInfo_In;
    public NUpdateCardInstInfo m_CardInfo;
    public UIGrid m_GradeGrid;
    public GameObject m_btnSale;
    public GameObject m_BtnClose;
    public GameObject m_SpGoldIcon;
    public GameObject m_SpJewelIcon;
    public GameObject m_SpSale;
    public UILabel m_TxSaleValue;
    public UILabel m_TxSalePrice;
    public GameObject m_BtnSkip;
    public GameObject m_BtnRetry;
    public UISprite m_spGold;
    public UISprite m_spJewel;
    public UISprite m_spMedal;
    public UISprite m_spHonor;
    public UILabel m_LbRetryCost;
    public GameObject m_WgSale;
    public UILabel m_TxSale;

    /// <summary>
    /// Repurchase discount event for the shown product, set by SetRetryButton; while it is
    /// non-null, Update redraws the countdown and discounted price each frame.
    /// </summary>
    NetEventInfo m_EventInfo = null;

    public NSkillInvenGui m_SkillInvenGui = null;

    /// <summary>
    /// At most one of the m_bShow flags is true after SetRetryButton, chosen in the order gold,
    /// jewel, medal, honor.
    /// </summary>
    [HideInInspector]
    bool m_bShowGold = false;
    [HideInInspector]
    bool m_bShowJewel = false;
    [HideInInspector]
    bool m_bShowMedal = false;
    [HideInInspector]
    bool m_bShowHonor = false;
    /// <summary>
    /// Undiscounted retry price in the chosen currency; 0 means no retry is offered.
    /// </summary>
    [HideInInspector]
    int m_CostValue = 0;

    /// <summary>
    /// The base setup runs first, then this screen registers itself as the instance.
    /// </summary>
    protected override void Awake()
	{
        base.Awake();
        NSceneLotteryRootGui.sm_Instance = this;
    }

    protected override void Start()
	{
        base.Start();

        // Widgets stay hidden until one of the update methods fills them with a result.
        if (m_ItemInfo != null)
        {
            m_ItemInfo.gameObject.SetActive(false);
        }
        if (m_CardInfo != null)
        {
            m_CardInfo.gameObject.SetActive(false);
        }

        if (m_btnSale)
        {
            m_btnSale.SetActive(false);
        }

        if (m_BtnClose)
        {
            m_BtnClose.SetActive(false);
        }

        if (m_GradeGrid != null)
        {
            m_GradeGrid.gameObject.SetActive(false);
        }
        if (m_BtnRetry != null)
        {
            m_BtnRetry.gameObject.SetActive(false);
        }
        if (m_WgSale != null)
        {
            m_WgSale.SetActive(false);
        }
    }

    protected override void OnDestroy()
	{
        base.OnDestroy();
        NSceneLotteryRootGui.sm_Instance = null;
    }

    /// <summary>
    /// Clears the pending shop items and cards, so nothing from this draw is carried back, then
    /// returns to the previous scene stage.
    /// </summary>
    public void OnClick_Close()
	{

        if (NShopInven.sm_Instance != null)
        {
            if (NShopInven.sm_Instance.m_TryShopItems != null)
                NShopInven.sm_Instance.m_TryShopItems.Clear();

            if (NShopInven.sm_Instance.m_TryShopCards != null)
                NShopInven.sm_Instance.m_TryShopCards.Clear();
        }

        if (NLotteryManager.sm_Instance != null)
        {
            NLotteryManager.sm_Instance.ChangeToPreSceneStage();
        }
    }

    /// <summary>
    /// Same cleanup as closing, but the session action is set to serial purchase before leaving.
    /// </summary>
    public void OnClick_SerialSale()
    {
        if (NShopInven.sm_Instance != null)
        {
            if (NShopInven.sm_Instance.m_TryShopItems != null)
                NShopInven.sm_Instance.m_TryShopItems.Clear();

            if (NShopInven.sm_Instance.m_TryShopCards != null)
                NShopInven.sm_Instance.m_TryShopCards.Clear();
        }

        if (NSession.sm_Session != null)
        {
            NSession.sm_Session.SessionAction = NSessionAction.SessionAction_SerialPurchase;
        }

        if (NLotteryManager.sm_Instance != null)
        {
            NLotteryManager.sm_Instance.ChangeToPreSceneStage();
        }
    }

	/// <summary>
	/// A null card is logged and the screen is left unchanged; a null product is allowed and only
	/// disables the retry cost display.
	/// </summary>
	public void UpdateLotteryRootGuiForCard(NProductInstance proInst, NCardInstance cardInst, NPlayer player)
	{
		if (cardInst == null)
		{
			Debug.Log("UpdateLotteryRootGuiForCard::wrong param");
			return;
		}

		if (m_ItemInfo != null)
		{
			m_ItemInfo.gameObject.SetActive(false);
		}
		if (m_CardInfo != null)
		{
			m_CardInfo.gameObject.SetActive(true);
			m_CardInfo.Card_Inst = cardInst;
		}
        if (m_SkillInvenGui != null)
        {
            m_SkillInvenGui.Player = player;
            m_SkillInvenGui.UpdateSkillInvenGui();
        }
        if (m_BtnSkip)
        {
            m_BtnSkip.SetActive(false);
        }
        // Resets any 4x speed-up from OnClick_Skip now that the result is shown.
        NSession.TimeScale = 1.0f;
        if (m_GradeGrid != null)
		{
			// The grade sets how many grid children are lit: grade 3 on a five-child grid turns on
			// children 0 to 2 and hides 3 and 4.
			int rgrade = cardInst.GetCardGrade();
			m_GradeGrid.gameObject.SetActive(true);
			
			for (int i=0;i<m_GradeGrid.transform.childCount;i++)
			{
				GameObject child = m_GradeGrid.transform.GetChild(i).gameObject;
				if (child != null)
				{
					if (rgrade > i)
					{
						child.SetActive(true);
					}
					else
					{
						child.SetActive(false);
					}
				}
			}
			
			// Reposition lays out the grid again after its children are switched on or off.
			m_GradeGrid.Reposition();
		}

        // Retry runs before sale so the currency flags and cost are settled first; both depend on
        // where the lottery came from.
        SetRetryButton(proInst);

        // UI Setting for Sell Button
        UpdateSaleGui(proInst);

        if (NShopPackageInven.sm_Instance)
        {
            NShopPackageInven.sm_Instance.Show_CRM_From_Lottery();
        }
    }
	
	/// <summary>
	/// Follows the card path, but the item is also pushed to m_ItemInfo_In and to the lottery
	/// manager's item info.
	/// </summary>
	public void UpdateLotteryRootGuiForItem(NProductInstance proInst, NItemInstance itemInst)
	{
		if (itemInst == null)
		{
			Debug.Log("UpdateLotteryRootGuiForItem::wrong param");
			return;
		}
		
		if (m_CardInfo != null)
		{
			m_CardInfo.gameObject.SetActive(false);
		}
		if (m_ItemInfo != null)
		{
			m_ItemInfo.gameObject.SetActive(true);
			m_ItemInfo.Item_Inst = itemInst;
		}
		if (m_ItemInfo_In != null)
		{
			m_ItemInfo_In.Item_Inst = itemInst;
		}

        if (NLotteryManager.sm_Instance != null)
        {
            if (NLotteryManager.sm_Instance.m_UpdateItemInfo != null)
                NLotteryManager.sm_Instance.m_UpdateItemInfo.Item_Inst = itemInst;
        }

        if (m_BtnSkip)
        {
            m_BtnSkip.SetActive(false);
        }
        NSession.TimeScale = 1.0f;
        if (m_GradeGrid != null)
		{
			int rgrade = itemInst.GetItemGrade();
			m_GradeGrid.gameObject.SetActive(true);
			
			for (int i=0;i<m_GradeGrid.transform.childCount;i++)
			{
				GameObject child = m_GradeGrid.transform.GetChild(i).gameObject;
				if (child != null)
				{
					if (rgrade > i)
					{
						child.SetActive(true);
					}
					else
					{
						child.SetActive(false);
					}
				}
			}
			
			m_GradeGrid.Reposition();
		}

        SetRetryButton(proInst);

        // UI Setting for Sell Button
        UpdateSaleGui(proInst);
        
        if (NShopPackageInven.sm_Instance)
        {
            NShopPackageInven.sm_Instance.Show_CRM_From_Lottery();
        }
    }

    /// <summary>
    /// Close is always shown. The sale button and serial sale panel appear only when the lottery
    /// came from the shop.
    /// </summary>
    public void UpdateSaleGui(NProductInstance proInst)
    {
        if (m_BtnClose)
        {
            m_BtnClose.SetActive(true);
        }

		// From Shop
		bool fromShop = false;

		if (NShopInven.sm_Instance != null)
        {
			if (NShopInven.sm_Instance.LotteryFrom == NShopInven.InLotteryForm.Shop)
			{
				fromShop = true;
			}
		}

        if (m_btnSale != null)
		{
			m_btnSale.SetActive(fromShop);
		}

		if (!fromShop)
		{
			return;
		}

        // The sale button is already active from the step above when this returns on a missing
        // product.
        if ((proInst == null) || (proInst.ProductData == null))
        {
            Debug.Log("UpdateSaleGui::proInst.ProductData is null");
            return;
        }

        if (m_btnSale)
        {
			m_btnSale.SetActive(true);
        }

		// Serial Sale UI Area
        if ((NLotteryManager.sm_Instance != null) && (NSession.sm_Session.ToSceneStage == NSceneStage.SceneStage_Shop))
        {
            // The serial sale panel shows only when the session is heading to the shop and the
            // product has a positive m_SerialSale; 0.2 is shown as 20%.
            if (proInst.ProductData.m_SerialSale > 0.0f)
            {
                if (m_SpSale != null)
                {
                    m_SpSale.SetActive(true);
                    if (m_TxSaleValue != null)
                    {
                        m_TxSaleValue.text = (proInst.ProductData.m_SerialSale * 100).ToString() + "%";
                    }

                    // A positive jewel price is preferred; otherwise the gold price is shown with
                    // the gold icon.
                    int price = proInst.GetJewelPrice(true);
                    if (price > 0)
                    {
                        // Jewel
                        if (m_SpJewelIcon != null)
                        {
                            m_SpJewelIcon.SetActive(true);
                        }

                        if (m_SpGoldIcon != null)
                        {
                            m_SpGoldIcon.SetActive(false);
                        }

                        if (m_TxSalePrice != null)
                        {
                            m_TxSalePrice.text = NEncoder.Int32ToStr(price);
                        }
                    }
                    else
                    {
                        // Gold
                        int gPrice = proInst.GetGoldPrice(true);
                        if (m_SpJewelIcon != null)
                        {
                            m_SpJewelIcon.SetActive(false);
                        }

                        if (m_SpGoldIcon != null)
                        {
                            m_SpGoldIcon.SetActive(true);
                        }

                        if (m_TxSalePrice != null)
                        {
                            m_TxSalePrice.text = NEncoder.Int32ToStr(gPrice);
                        }
                    }
                }
                else
                {
                    if (m_SpSale != null)
                    {
                        m_SpSale.SetActive(false);
                    }
                }
            }
            else
            {
                if (m_SpSale != null)
                {
                    m_SpSale.SetActive(false);
                }
            }
        }
        else
        {
            if (m_SpSale != null)
            {
                m_SpSale.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The rate is a percentage taken from UserData1, or from Data1 when that is 0.
    /// </summary>
    void UpdateEvent()
    {
        if (m_EventInfo != null)
        {
            float rate = 0.0f;
            rate = m_EventInfo.UserData1;
            if (rate == 0.0f)
            {
                rate = m_EventInfo.Data1;
            }

            string strDate = string.Empty;
            System.TimeSpan ts = NEventInven.sm_Instance.GetRemainDateEvent(m_EventInfo);
            // The time is formatted only while some remains; once the event has run out, the badge
            // is hidden and the full cost is shown.
            if (ts.TotalSeconds > 0.0f)
            {
                strDate = NUtil.GetTimeString(ts);
            }
            
            if (m_TxSale != null)
            {
                if (ts.TotalSeconds > 0.0f)
                {
                    if (m_WgSale != null) m_WgSale.SetActive(true);
                    m_TxSale.text = string.Format(NUtil.Localize("Event_Serial_Lottery_Discount_RemainTime"), rate, strDate);
                    
                    string costValue1 = NUtil.GetMoneyString(NEncoder.Int32ToStr(m_CostValue));
                    
                    // Cost 150 at rate 15 gives 22.5, rounded away from zero to 23, so 150 is
                    // shown struck through next to 127.
                    int discountValue = (int)System.Math.Round((m_CostValue * rate / 100f), System.MidpointRounding.AwayFromZero);
                    int discountCostValue = m_CostValue - discountValue;
                    
                    string costValue2 = NUtil.GetMoneyString(NEncoder.Int32ToStr(discountCostValue));
                    m_LbRetryCost.text = string.Format("[s]{0}[/s] {1}", costValue1, costValue2);
                }
                else
                {
                    if (m_WgSale != null) m_WgSale.SetActive(false);
                    string costValue = NUtil.GetMoneyString(NEncoder.Int32ToStr(m_CostValue));
                    m_LbRetryCost.text = costValue;
                }
            }
        }
    }

    /// <summary>
    /// Runs every frame but does nothing until SetRetryButton has found an event.
    /// </summary>
    void Update()
    {
        UpdateEvent();
    }

    /// <summary>
    /// Speeds the session up fourfold; the next result update puts it back to 1.
    /// </summary>
    public void OnClick_Skip()
    {
        NSession.TimeScale = 4.0f;
    }

    /// <summary>
    /// Buys the same product again using the currency and cost that SetRetryButton chose.
    /// </summary>
    public void OnClick_ReTry()
    {
        if (NShopInven.sm_Instance != null)
        {
            if (NShopInven.sm_Instance.m_TryShopItems != null)
                NShopInven.sm_Instance.m_TryShopItems.Clear();

            if (NShopInven.sm_Instance.m_TryShopCards != null)
                NShopInven.sm_Instance.m_TryShopCards.Clear();
        }

        // Medal has no mapping here, so a medal-priced retry leaves the type at None and nothing
        // happens.
        WealthType type = WealthType.None;
        if (m_bShowGold)
        {
            type = WealthType.Gold;
        }
        else if (m_bShowJewel)
        {
            type = WealthType.Ruby;
        }
        else if (m_bShowHonor)
        {
            type = WealthType.Honor;
        }

        NProductInstance proInst = NShopInven.sm_Instance.m_TryShopProductInst;
        if (type != WealthType.None)
        {
            // 이벤트 확인
            float rate = 0.0f;
            // The discount applies only while the event still has time left; otherwise the rate
            // stays 0 and the full cost is charged.
            bool remainTime = NEventInven.sm_Instance.IsRemainTimeEvent(NEventType.ShopRepurchaseDiscount, proInst.ProductData.m_ProductIndex);
			if (remainTime)
            {
                NetEventInfo eventInfo = NEventInven.sm_Instance.GetEnableEvent(NEventType.ShopRepurchaseDiscount, proInst.ProductData.m_ProductIndex);
                if (eventInfo != null)
                {
                    rate = eventInfo.UserData1;
                    if (rate == 0.0f)
                    {
                        rate = eventInfo.Data1;
                    }
                }
            }

            int value = m_CostValue;

            // Same rounding as the display: 150 at 15 percent charges 127.
            int discountValue = (int)System.Math.Round((value * rate / 100f), System.MidpointRounding.AwayFromZero);
            value = value - discountValue;

            // With a positive price and not enough balance, the retry ends here.
            if (value > 0)
            {
                if (NUserInstance.CheckWealthBalance(type, value, 1) == false)
                {
                    return;
                }
            }

            // Check Balance!!!
            if (NUserInstance.CheckWealthBalance(type, value, 1) == true)
            {
                int productIndex = NShopInven.sm_Instance.m_TryShopProductInst.ProductData.m_ProductIndex;
                // Whether the discount event was live is stored on the shop inventory and passed
                // to the purchase.
                if (remainTime)
                {
                    NShopInven.sm_Instance.m_TrySerialSale = true;
                }
                else
                {
                    NShopInven.sm_Instance.m_TrySerialSale = false;
                }

                // The purchase runs as a coroutine on the session object with the product that was
                // tried before.
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopPurchase(
                    NShopInven.sm_Instance.m_TryShopProductInst, NShopInven.sm_Instance.m_TrySerialSale, null, true));
            }
        }
    }

    /// <summary>
    /// Clears the previous choice, then offers a retry only for lotteries started from the shop.
    /// The retry button is only switched on here; Start is what hides it.
    /// </summary>
    public void SetRetryButton(NProductInstance proInst)
    {
        // Init
        m_bShowGold = false;
        m_bShowJewel = false;
        m_bShowMedal = false;
        m_bShowHonor = false;
        m_CostValue = 0;

        if (NShopInven.sm_Instance != null)
        {
            if (NShopInven.sm_Instance.LotteryFrom == NShopInven.InLotteryForm.Shop)
            {
                // Prices are queried with the flag true; the first currency with a positive price
                // wins, so gold 0 and jewel 50 selects jewel at 50.
                bool isFree = true;
                if (proInst != null)
                {
                    if (proInst.GetGoldPrice(isFree) > 0)
                    {
                        m_bShowGold = true;
                        m_CostValue = proInst.GetGoldPrice(isFree);
                    }
                    else if (proInst.GetJewelPrice(isFree) > 0)
                    {
                        m_bShowJewel = true;
                        m_CostValue = proInst.GetJewelPrice(isFree);
                    }
                    else if (proInst.GetMedalPrice(isFree) > 0)
                    {
                        m_bShowMedal = true;
                        m_CostValue = proInst.GetMedalPrice(isFree);
                    }
                    else if (proInst.GetHonorPrice(isFree) > 0)
                    {
                        m_bShowHonor = true;
                        m_CostValue = proInst.GetHonorPrice(isFree);
                    }
                }

                if (m_CostValue > 0)
                {
                    if (m_BtnRetry != null)
                    {
                        m_BtnRetry.gameObject.SetActive(true);
                    }
                }
            }
        }

        // Icons follow the flags, so all of them stay hidden when there is no shop origin or no
        // price.
        if (m_spGold)
        {
            m_spGold.gameObject.SetActive(m_bShowGold);
        }

        if (m_spJewel)
        {
            m_spJewel.gameObject.SetActive(m_bShowJewel);
        }

        if (m_spMedal)
        {
            m_spMedal.gameObject.SetActive(m_bShowMedal);
        }

        if (m_spHonor)
        {
            m_spHonor.gameObject.SetActive(m_bShowHonor);
        }

        if (m_LbRetryCost && proInst != null)
        {
            // With an active event, UpdateEvent draws the discount at once; without one, the sale
            // text is cleared and the full cost is shown.
            m_EventInfo = NEventInven.sm_Instance.GetEnableEvent(NEventType.ShopRepurchaseDiscount, proInst.ProductData.m_ProductIndex);
            if (m_EventInfo != null)
            {
                UpdateEvent();
            }
            else
            {
                m_WgSale.SetActive(false);
                m_TxSale.text = string.Empty;
                m_LbRetryCost.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(m_CostValue));
            }
        }
    }
}
