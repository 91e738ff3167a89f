using UnityEngine;
using System.Collections.Generic;

using IapError;

public class NInAppBillingManager : MonoBehaviour
{
    protected bool m_TWDirty = true;
    public List<NetTWPurchaseRequestInfo> TWRequestInfos = new List<NetTWPurchaseRequestInfo>();

    public bool TWDirty
    {
        get { return m_TWDirty; }
        set { m_TWDirty = value; }
    }

    static private bool _isInited;
    static private bool ListnersAdded = false;

    public static NInAppBillingManager sm_Instance = null;

    protected void Awake()
    {
        sm_Instance = this;

    }

    protected void Start()
    {
        #if UNITY_ANDROID && !UNITY_EDITOR
        SA.Common.Pattern.Singleton<OneSDK_StoreManager>.Instance.Init();
        #endif
    }

    protected void OnDestroy()
    {
        sm_Instance = null;
    }


    public static bool isInited
    {
        get { return _isInited; }
    }

    /// <summary>
    /// In App Billing 초기화
    /// </summary>
    public static void init()
    {       
        if (!ListnersAdded)
        {
            ListnersAdded = true;
        }

        //구매처리 그동안 안되었던것 가져오기
        if (!_isInited)
        {
            _isInited = true;
            // 구매 가능 하다면 서버에다가 구매리스트를 요청한다.
 
            if (Application.platform == RuntimePlatform.WindowsPlayer
                || Application.platform == RuntimePlatform.OSXPlayer)
            {

                if (NConstants.sm_Instance.UDW_market == MarketType.Steam)
                {
                    NSteamManager.Instance.GetUserInfo();

                    var res = new Steamworks.SteamInventoryResult_t();
                    Steamworks.SteamInventory.GetAllItems(out res);
                    Debug.Log("GetAllItems: " + res);
                }
            }
        }
    }

    /// <summary>
    /// 구매 요청
    /// BillingResult.requestId, productId를 기반으로 서버에 확인요청을 날립니다.
    //// productId(product) 카드+보석 
    /// </summary>
    public static void PurchaseProduct(string productID, string payload, int productIndex)
    {
        if (string.IsNullOrEmpty(productID))
        {
            NPopupNoTouchBox.ClosePopupNoTouchBox();
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_EmptyString_ProductID"), null, string.Empty);
            return;
        }

        if (NDataManager.sm_Instance != null)
        {
            int iUDWSerType = 1;	// 홍콩 서버
            if (NUDWSystemManager.m_UDW != null)
            {
                iUDWSerType = NUDWSystemManager.m_UDW.serverType;
            }

            int onesdkPayType = 0;	// default USD
            switch (iUDWSerType)
            {
                case 1: //US
                    onesdkPayType = 0;
                    break;
                case 2: //JP
                    onesdkPayType = 1;
                    break;
                case 3: //KR
                    onesdkPayType = 2;
                    break;
            }

            NInAppData inAppData = NDataManager.sm_Instance.FindInAppData(productID);
            if (inAppData != null)
            {
                int amount = inAppData.m_InAppPrice * 100;

                if (NShopInven.sm_Instance != null)
                {
                    NetCashProductInfo info = NShopInven.sm_Instance.FindCashProductInfo(productIndex);
                    if (info != null)
                    {
                        amount = (int)info.price * 100;
                    }
                }

                string subject = inAppData.m_ProductTitle;	// 상품명				
                string body = inAppData.m_ProductDesc;		// 상품 상세 						

                int uid = 0;
                uid = NEncoder.StrToInt32(NConfigManager.LastSessionKey);

                #if UNITY_ANDROID && !UNITY_EDITOR
                OneSDK_FiveXignCodeActivityProxy.PaySDK(amount, uid, productID, onesdkPayType, subject, body, payload);
                #endif
            }
        }
    }

    /// <summary>
    /// 구매 내역 확인 처리
    /// </summary>
    public static void PurchaseConsume(NetPurchaseInfo purchaseInfo, ushort currency, double cash_price, double cash_price_kr)
    {
        if (purchaseInfo == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(purchaseInfo.store_prod_id))
        {
            return;
        }

        // 구매중 상태를 끝.
        Debug.Log("ClosePopupNoTouchBox - PurchaseConsume");
        NPopupNoTouchBox.ClosePopupNoTouchBox();

        double dTrackingPrice = cash_price;
        string strCurrency = "USD";
        switch (currency)
        {
            case 1:	// 미국
                dTrackingPrice = cash_price;
                strCurrency = "USD";
                break;
            case 2:	// 한국
                dTrackingPrice = cash_price_kr;
                strCurrency = "KRW";
                break;
            case 3:	// 일본
                dTrackingPrice = cash_price;
                strCurrency = "JPY";
                break;
        }

        string store_name = string.Empty;

        string receiptKey = purchaseInfo.receipt_key;
        if (string.IsNullOrEmpty(receiptKey))
        {
            receiptKey = purchaseInfo.purchase_seq.ToString();
        }
    }
    
    public static void PurchaseEventLog()
    {
    }

    public void ProcessTWRequestInfos()
    {
        if (m_TWDirty && TWRequestInfos.Count > 0)
        {
            m_TWDirty = false;

            NetTWPurchaseRequestInfo info = TWRequestInfos[0];

            // 당사 서버에 영수증 체크.
            if (NSession.sm_Session != null)
            {
                NPopupNoTouchBox.OpenPopupNoTouchBox(true);
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopRequestPurchaseCheckWaitTime(info.order_id_onesdk, 3f, true ));
                TWRequestInfos.RemoveAt(0);
            }
        }
    }
}
