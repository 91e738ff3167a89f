/*
 * Drives the results screen of a ten-draw lottery. It follows the lottery manager's cut scene
 * through a small state machine and shows or hides the open-all, close, skip and retry widgets as
 * each state is entered. On Start it takes the product the shop last tried and picks the first
 * nonzero price among gold, jewel and honor; that choice sets the currency flags and cost used by
 * the retry label, the sale banner and the repurchase. Each frame it refreshes the discount
 * display and moves Awake to Opening to Wait_Open as the cut scene starts and then stops, while
 * opening all cards enters End_Open. A retry runs through OnClick_ReTry, an optional mileage
 * warning, Ask_Retry for the balance check and price dialog, and then ReTry, which is handed to
 * that dialog by name and starts the purchase.
 */
using UnityEngine;

public class NSceneLottery10RootGui : NSceneRootGuiBase
{
    /// <summary>
    /// The values are ordered so OnClick_Skip can compare them as integers; None is -1, so it sorts
    /// before Awake.
    /// </summary>
    public enum Lottery10State : int
    {
        None = -1,
        Awake,
        Opening,
        Wait_Open,
        End_Open,
    }

    //////////////////////////////////////////////////////////////////////////
    public static NSceneLottery10RootGui sm_Instance = null;

    public GameObject m_OpenAll;
    public GameObject m_Close;

    // 추가
    public GameObject m_BtnSkip;
    public GameObject m_BtnRetry;
    public UILabel m_LbRetryCost;
    public UISprite m_spGold;
    public UISprite m_spJewel;
    public UISprite m_spMedal;
    public UISprite m_spHonor;

    /// <summary>
    /// At most one of the three currency flags is set by StartLottertCard, checked in the order
    /// gold, jewel, honor; Ask_Retry and ReTry map them to a WealthType in that same order.
    /// </summary>
    [HideInInspector]
    private bool m_bShowGold;
    [HideInInspector]
    private bool m_bShowJewel;
    [HideInInspector]
    private bool m_bShowHonor;
    /// <summary>
    /// Undiscounted price in the chosen currency; when it stays 0, End_Open never shows the retry
    /// button and no currency is chosen.
    /// </summary>
    [HideInInspector]
    private int m_CostValue;

    // 세일 관련
    public GameObject m_WgSale;
    public UILabel m_TxSale;

    /// <summary>
    /// Repurchase discount event looked up once at start; while it is null, UpdateEvent does
    /// nothing and the label keeps the plain price.
    /// </summary>
    private NetEventInfo m_EventInfo = null;

    /// <summary>
    /// Product copied from the shop in Start; when it is null, pricing is skipped and both retry
    /// paths return at once.
    /// </summary>
    private NProductInstance m_TryProduct = null;

    /// <summary>
    ///  스테이지 상태
    /// </summary>
    protected Lottery10State m_Lottery_State = Lottery10State.None;

    //////////////////////////////////////////////////////////////////////////

    public Lottery10State Lottery_State
    {
        get { return m_Lottery_State; }
    }

    protected override void Awake()
    {
        base.Awake();
        
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        if ( NShopInven.sm_Instance != null )
        {
            // Start runs after Awake, so this reads whatever product the shop stored before this
            // screen loaded; StartLottertCard below depends on it already being set.
            m_TryProduct = NShopInven.sm_Instance.m_TryShopProductInst;
        }

        StartLottertCard();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    public void StartLottertCard()
    {
        // Leaving None for Awake changes no widgets, because UpdateState has no case for Awake;
        // only the state is recorded.
        UpdateState(Lottery10State.Awake);

        // 추가 제구 설정. 상품의 화폐를 보고 선택된 것을 보여준다.
        m_bShowGold = false;
        m_bShowJewel = false;
        m_bShowHonor = false;
        m_CostValue = 0;

        // 세일관련
        if (m_WgSale != null)
        {
            m_WgSale.SetActive(false);
        }

        // All pricing depends on the retry label existing; without it the flags stay false and the
        // cost stays 0, so retry can never be offered.
        if (m_LbRetryCost)
        {
            if (m_TryProduct != null)
            {
                bool buyonce = true;

                // The first nonzero price wins. For example, gold 0 and jewel 300 selects jewel
                // with a cost of 300; if all three are 0, nothing is selected.
                if (m_TryProduct.GetGoldPrice(buyonce) > 0)
                {
                    m_bShowGold = true;
                    m_CostValue = m_TryProduct.GetGoldPrice(buyonce);
                }
                else if (m_TryProduct.GetJewelPrice(buyonce) > 0)
                {
                    m_bShowJewel = true;
                    m_CostValue = m_TryProduct.GetJewelPrice(buyonce);
                }
                else if (m_TryProduct.GetHonorPrice(buyonce) > 0)
                {
                    m_bShowHonor = true;
                    m_CostValue = m_TryProduct.GetHonorPrice(buyonce);
                }
            }

            // 버튼 가격
            if (m_TryProduct != null && NEventInven.sm_Instance != null)
            {
                // The event is found by product index. If NEventInven is absent, the label text is
                // left untouched.
                m_EventInfo = NEventInven.sm_Instance.GetEnableEvent(NEventType.ShopRepurchaseDiscount, m_TryProduct.ProductData.m_ProductIndex);

                if (m_EventInfo != null)
                {
                    // 이벤트
                    UpdateEvent();
                }
                else
                {
                    m_LbRetryCost.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(m_CostValue));
                }
            }
        }

        // 스프라이트 설정
        if (m_spGold)
        {
            // Each currency icon matches its flag, so at most one of them is visible.
            m_spGold.gameObject.SetActive(m_bShowGold);
        }

        if (m_spJewel)
        {
            m_spJewel.gameObject.SetActive(m_bShowJewel);
        }

        if (m_spHonor)
        {
            m_spHonor.gameObject.SetActive(m_bShowHonor);
        }
    }

    private void UpdateEvent()
    {
        if (m_EventInfo != null)
        {
            float discount = 0.0f;

            // The discount is a percentage: UserData1 is used, and Data1 only when UserData1 is
            // exactly 0.
            discount = m_EventInfo.UserData1;
            if (discount == 0.0f)
            {
                discount = m_EventInfo.Data1;

            }

            string remaintime = string.Empty;

            System.TimeSpan span = NEventInven.sm_Instance.GetRemainDateEvent(m_EventInfo);
            // The remaining-time text is built only while time is left; an expired event falls to
            // the plain-price branch below.
            if (span.TotalSeconds > 0.0f)
            {
                remaintime = NUtil.GetTimeString(span);
            }

            // Without the sale text label, neither the banner nor the price label is updated here.
            if (m_TxSale != null)
            {
                if (span.TotalSeconds > 0.0f)
                {
                    if (m_WgSale != null)
                    {
                        m_WgSale.SetActive(true);
                    }
                    // 할인/ 남은시간
                    m_TxSale.text = string.Format(NUtil.Localize("Event_Serial_Lottery_Discount_RemainTime"), discount, remaintime);

                    string costs = NUtil.GetMoneyString(NEncoder.Int32ToStr(m_CostValue));

                    // Worked example: a cost of 1000 at 15 gives 150 off and 850 to pay; a cost of
                    // 75 at 10 gives 7.5, which rounds away from zero to 8, so 67 is paid.
                    int realDisCount = (int)System.Math.Round(m_CostValue * discount / 100.0f, System.MidpointRounding.AwayFromZero);
                    int realCost = m_CostValue - realDisCount;
                    string costsDis = NUtil.GetMoneyString(NEncoder.Int32ToStr(realCost));

                    // Shows the original price inside [s] tags, which NGUI labels draw struck
                    // through, followed by the discounted price.
                    m_LbRetryCost.text = string.Format("[s]{0}[/s] {1}", costs, costsDis);
                }
                else
                {
                    // Once the event runs out while the screen is open, the banner hides and the
                    // label goes back to the full price.
                    if (m_WgSale != null)
                    {
                        m_WgSale.SetActive(false);
                    }

                    string costs = NUtil.GetMoneyString(NEncoder.Int32ToStr(m_CostValue));
                    m_LbRetryCost.text = costs;
                }
            }
        }
    }

    private void Update()
    {
        // Runs every frame, so the countdown text is rebuilt each frame for as long as an event
        // was found.
        UpdateEvent();

        //--------------------------------
        if (NLotteryManager.sm_Instance == null ||
            NLotteryManager.sm_Instance.m_CutScene == null)
        {
            // With no manager or cut scene, the state is forced to Wait_Open every frame;
            // UpdateState ignores the repeats after the first.
            UpdateState(Lottery10State.Wait_Open);
            return;
        }
        // None and End_Open have no cases here; End_Open is entered only through OnClick_OpenAll.
        switch (m_Lottery_State)
        {
            case Lottery10State.Awake:
                // Awake waits for the cut scene to start playing, and Opening then waits for it to
                // stop.
                if (NLotteryManager.sm_Instance.m_CutScene.IsPlaying)
                {
                    UpdateState(Lottery10State.Opening);
                }
                break;
            case Lottery10State.Opening:
                if (NLotteryManager.sm_Instance != null &&
                    NLotteryManager.sm_Instance.m_CutScene != null &&
                    !NLotteryManager.sm_Instance.m_CutScene.IsPlaying)
                {
                    UpdateState(Lottery10State.Wait_Open);
                }
                break;
            case Lottery10State.Wait_Open:
                break;
        }
    }

    public void UpdateState(Lottery10State state)
    {
        // This early return is what keeps the per-frame calls from Update from replaying the fades
        // and widget toggles.
        if (m_Lottery_State == state)
        {
            return;
        }

        m_Lottery_State = state;

        switch (m_Lottery_State)
        {
            case Lottery10State.None:
            // None and Opening hide open-all, close and retry, so nothing can be pressed while the
            // cut scene plays.
            case Lottery10State.Opening:
                if (m_OpenAll != null)
                {
                    m_OpenAll.SetActive(false);
                }
                if (m_Close != null)
                {
                    m_Close.SetActive(false);
                }
                
                // 재시도
                if (m_BtnRetry != null)
                {
                    m_BtnRetry.SetActive(false);
                }
                break;
            case Lottery10State.Wait_Open:
                // skip 버튼 종료
                if (m_BtnSkip)
                {
                    m_BtnSkip.SetActive(false);
                }

                // 스킵 리셋
                NSession.TimeScale = 1.0f;

                if (m_OpenAll != null)
                {
                    m_OpenAll.SetActive(true);
                    var tw = m_OpenAll.GetComponent<TweenAlpha>();
                    if (tw != null)
                    {
                        tw.from = 0.0f;
                        tw.to = 1.0f;
                        // Resetting the factor to 0 makes the fade replay from fully transparent,
                        // even if the tween has already finished once.
                        tw.tweenFactor = 0.0f;
                        tw.enabled = true;
                    }
                }
                if (m_Close != null)
                {
                    m_Close.SetActive(false);
                }
                break;
            // Swaps the open-all widget for close, shows retry only when a cost was found, then
            // calls Show_CRM_From_Lottery on the package inventory if one exists.
            case Lottery10State.End_Open:
                if (m_OpenAll != null)
                {
                    m_OpenAll.SetActive(false);
                }
                if (m_Close != null)
                {
                    m_Close.SetActive(true);
                    var tw = m_Close.GetComponent<TweenAlpha>();
                    if (tw != null)
                    {
                        tw.from = 0.0f;
                        tw.to = 1.0f;
                        tw.tweenFactor = 0.0f;
                        tw.enabled = true;
                    }
                }
                // 재시도
                if (m_BtnRetry != null && m_CostValue > 0)
                {
                    m_BtnRetry.SetActive(true);
                    var tw = m_BtnRetry.GetComponent<TweenAlpha>();
                    if (tw != null)
                    {
                        tw.from = 0.0f;
                        tw.to = 1.0f;
                        tw.tweenFactor = 0.0f;
                        tw.enabled = true;
                    }
                }

                if (NShopPackageInven.sm_Instance)
                {
                    NShopPackageInven.sm_Instance.Show_CRM_From_Lottery();
                }
                break;
        }
    }

    public void OnClick_Close()
    {
        if (NShopInven.sm_Instance != null)
        {
            if (NShopInven.sm_Instance.m_TryShopItems != null)
            {
                // The shop's tried item and card lists are emptied before the lottery manager
                // changes to the previous scene stage.
                NShopInven.sm_Instance.m_TryShopItems.Clear();
            }

            if (NShopInven.sm_Instance.m_TryShopCards != null)
            {
                NShopInven.sm_Instance.m_TryShopCards.Clear();
            }            
        }

        // 배치된 결과를 보여준다.
        if (NLotteryManager.sm_Instance)
        {
            NLotteryManager.sm_Instance.ChangeToPreSceneStage();
        }
    }

    public void OnClick_OpenAll()
    {
        if (NLotteryManager.sm_Instance)
        {
            NLotteryManager.sm_Instance.OpenAll();
        }
        // End_Open is entered even when no lottery manager exists, so the close button still
        // appears.
        UpdateState(Lottery10State.End_Open);
    }

    public void OnClick_Skip()
    {
        // Skip only works in None, Awake or Opening, whose values sort below Wait_Open.
        if ((int)m_Lottery_State >= (int)Lottery10State.Wait_Open)
        {
            return;
        }

        // 매우 빠르게 감는다.
        NSession.TimeScale = 4.0f;
    }

    public void OnClick_ReTry()
    {
        // At the maximum mileage grade, a yes/no box names Ask_Retry as its callback; otherwise
        // Ask_Retry runs at once.
        if (NShopInven.GetMileageGrade(NUserInstance.sm_Instance.Mileage) >= NShopInven.MaxMileage)
        {
            NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Shop_Full_MileagePoint"), this, "Ask_Retry", null, string.Empty);
        }
        else
        {
            Ask_Retry();
        }
    }

    public void Ask_Retry()
    {
        //재구매
        if (m_TryProduct == null)
        {
            return;
        }

        // With no currency flag set, the whole method does nothing.
        WealthType tryhave = WealthType.None;

        if (m_bShowGold)
        {
            tryhave = WealthType.Gold;
        }
        else if (m_bShowJewel)
        {
            tryhave = WealthType.Ruby;
        }
        else if (m_bShowHonor)
        {
            tryhave = WealthType.Honor;
        }

        if (tryhave != WealthType.None)
        {
            // 할인값
            float discount = 0.0f;

            // 상품이 할인 상품이면..
            if (NEventInven.sm_Instance)
            {
                // 이벤트
                bool isEvent = NEventInven.sm_Instance.IsRemainTimeEvent(NEventType.ShopRepurchaseDiscount, m_TryProduct.ProductData.m_ProductIndex);
                if (isEvent == true)
                {

                    NetEventInfo itemEventInfo = NEventInven.sm_Instance.GetEnableEvent(NEventType.ShopRepurchaseDiscount, m_TryProduct.ProductData.m_ProductIndex);
                    if (itemEventInfo != null)
                    {
                        discount = itemEventInfo.UserData1;
                        if (discount == 0.0f)
                        {
                            discount = itemEventInfo.Data1;

                        }

                    }
                }
            }

            // 가격 표시
            int price = m_CostValue;
            {
                // 할인율 적용
                int disCount = (int)System.Math.Round(price * discount / 100.0f, System.MidpointRounding.AwayFromZero);
                price -= disCount;
            }

            // 조건 확인
            bool tryhave1 = NUserInstance.CheckWealthBalance(tryhave, price, 1);

            // Only a positive price can fail here; a price of 0 or less skips the balance error
            // and goes on to the dialog.
            if (price > 0 && !tryhave1)
            {
                // 에러처리
                string key = string.Empty;
                // Each currency has its own localized not-enough message key.
                switch (tryhave)
                {
                    case WealthType.Gold: key = "ERROR_NOT_ENOUGH_GOLD"; break;
                    case WealthType.Ruby: key = "ERROR_NOT_ENOUGH_RUBY"; break;
                    case WealthType.Honor: key = "ERROR_NOT_ENOUGH_HONOR"; break;
                }

                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                        NUtil.Localize(key), null, string.Empty);
                // 경고
                return;
            }

            if (NManagerBase.sm_BaseInstance != null)
            {
                // The price dialog registers ReTry by name as its confirm handler and shows the
                // discounted price in the chosen currency.
                GameObject pDlgObj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shop/NOkPriceDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                if (pDlgObj != null)
                {
                    NOkPriceDlg pDlg = pDlgObj.GetComponent<NOkPriceDlg>();
                    if (pDlg != null)
                    {
                        pDlg.SetEvent(this, "ReTry");
                        pDlg.m_strCaption = m_TryProduct.ProductData.GetProductNameNS();
                        pDlg.m_strBtnDesc = NUtil.Localize("Label_Shop_Buy");
                        pDlg.m_strContent = NUtil.Localize("Message_Shop_Buy");

                        pDlg.AddPrice(tryhave, price);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works out the currency and discount again rather than reusing what Ask_Retry found, so the
    /// price charged is the one in effect when confirm is pressed.
    /// </summary>
    public void ReTry()
    {
        //재구매
        if (m_TryProduct == null)
        {
            return;
        }

        if (NShopInven.sm_Instance != null)
        {
            // The tried item and card lists are cleared before the purchase starts, just as on
            // close.
            if (NShopInven.sm_Instance.m_TryShopItems != null)
            {
                NShopInven.sm_Instance.m_TryShopItems.Clear();
            }

            if (NShopInven.sm_Instance.m_TryShopCards != null)
            {
                NShopInven.sm_Instance.m_TryShopCards.Clear();
            }
        }

        WealthType tryhave = WealthType.None;


        if (m_bShowGold)
        {
            tryhave = WealthType.Gold;
        }
        else if (m_bShowJewel)
        {
            tryhave = WealthType.Ruby;
        }
        else if (m_bShowHonor)
        {
            tryhave = WealthType.Honor;
        }

        if (tryhave != WealthType.None)
        {
            float discount = 0.0f;

            // 상품이 할인 상품이면..
            bool isEvent = NEventInven.sm_Instance.IsRemainTimeEvent(NEventType.ShopRepurchaseDiscount, m_TryProduct.ProductData.m_ProductIndex);
            if (isEvent == true)
            {

                NetEventInfo itemEventInfo = NEventInven.sm_Instance.GetEnableEvent(NEventType.ShopRepurchaseDiscount, m_TryProduct.ProductData.m_ProductIndex);
                if (itemEventInfo != null)
                {
                    discount = itemEventInfo.UserData1;
                    if (discount == 0.0f)
                    {
                        discount = itemEventInfo.Data1;

                    }

                }
            }

            // 가격 표시
            int price = m_CostValue;
            {
                // 할인율 적용
                int disCount = (int)System.Math.Round(price * discount / 100.0f, System.MidpointRounding.AwayFromZero);
                price -= disCount;
            }


            // 조건 확인
            if (price > 0)
            {
                // Together with the check below, the purchase starts only when CheckWealthBalance
                // passes for the final price, whatever that price is.
                if (!NUserInstance.CheckWealthBalance(tryhave, price, 1))
                {
                    return;
                }
            }

            if (NUserInstance.CheckWealthBalance(tryhave, price, 1))
            {
                if (isEvent == true)
                {
                    // Records whether the repurchase discount applied; the same value is passed to
                    // the purchase coroutine.
                    NShopInven.sm_Instance.m_TrySerialSale = true;
                }
                else
                {
                    NShopInven.sm_Instance.m_TrySerialSale = false;
                }

                if (NSession.sm_Session)
                {
                    // The coroutine is started on the session object, so its lifetime is tied to
                    // the session rather than to this screen.
                    NSession.sm_Session.StartCoroutine(
                        NSession.sm_Session.Process_ShopPurchase(m_TryProduct, NShopInven.sm_Instance.m_TrySerialSale, null, true));
                }

            }
        }
    }
}
