using System;
using UnityEngine;
using GameLoad;

//!< @brief 보석 씹고 금(갈레온)으로 바꾸는 Dialog
public class NExchangeWealthDlg : NGuiBase
{
    #region 변수
    public static NExchangeWealthDlg sm_Instance = null;

    public static GameObject sm_EWMessageBox = null;

    //!< @brief Yes 버튼 누르면 나올 메세지를 등록 시켜 주는 곳.
    [HideInInspector]
    public NEventDelegate m_YesMessageBoxEvent = null;

    //!< @brief No 버튼 누르면 나올 메세지를 등록 시켜 주는 곳.
    [HideInInspector]
    public NEventDelegate m_NoMessageBoxEvent = null;

    //!< @brief 사용하는 화폐
    [HideInInspector]
    public WealthType m_Use = WealthType.None;

    //!< @brief 교환하는 화폐
    [HideInInspector]
    public WealthType m_Exchange = WealthType.None;

    //!< @brief 총 필요한 화폐 갯수 //!< 필요한 화폐는 현재 보유량을 빼줌.
    [HideInInspector]
    public uint m_TotalWealthNeed = 0;

    public UILabel m_TxCaption = null;

    //!< @brief MessageBox 멘트
    public UILabel m_Message = null;

    //!< @brief 사용하는 화폐.
    public Transform[] m_Uses = null;

    //!< @brief 교환하는 화폐.
    public Transform[] m_Exchanges = null;

    //!< @brief 사용 화폐 갯수 ui
    public UILabel m_UseCount = null;

    //!< @brief 교환 화폐 갯수 ui
    public UILabel m_ExchangeCount = null;
    #endregion

    #region 함수
    /// <summary>
    /// Works out how many gems to spend and how much gold that buys to cover the shortfall. Both
    /// outputs stay 0 unless use is Ruby and exchange is Gold, or when the gold already held covers
    /// total_need_wealth.
    /// </summary>
    public static void ExchangeWealth(WealthType use, WealthType exchange, uint total_need_wealth, out int use_count, out int exchange_count)
    {
        // The out values are set first so every early exit still leaves them at 0.
        use_count = 0;
        exchange_count = 0;

        //!< 환전 요구 화폐. 
        double use_exchange_rate = 0;
        if (use == WealthType.Ruby)
        {
            use_exchange_rate = NConstantsCS.BasicExchangeRate.RUBY;
        }

        //!< 교환 받을 화폐.
        double exchange_exchange_rate = 0;
        uint exchange_have = 0;
        if (exchange == WealthType.Gold)
        {
            exchange_exchange_rate = NConstantsCS.BasicExchangeRate.GOLD;
            // Without a user instance the gold held counts as 0, so the whole total is treated as
            // missing.
            exchange_have = NUserInstance.sm_Instance != null ? Convert.ToUInt32(NUserInstance.sm_Instance.Gold) : 0;
        }

        if(use_exchange_rate > 0 && exchange_exchange_rate > 0)
        {
            //!< 구입 할 화폐.
            double remain_wealth = 0;
            // The uint subtraction runs only when the need exceeds what is held, so it can never
            // wrap around.
            if (total_need_wealth > exchange_have)
            {
                remain_wealth = Convert.ToDouble(total_need_wealth - exchange_have);
            }
            //!< 구입 할 화폐 수 계산
            int purchase_want_wealth = 0;
            // Gems are rounded up so the gold bought is never less than the shortfall. If 250 gold
            // is missing at a GOLD rate of 100, 2.5 rounds up to 3 gems.
            if (remain_wealth > 0 && exchange_exchange_rate > 0)
            {
                //!< 환전 할 화폐 수 계산하기.
                purchase_want_wealth = Mathf.CeilToInt(Convert.ToSingle(remain_wealth / exchange_exchange_rate));
            }
            use_count = purchase_want_wealth;
            // Gold received is the whole gem count times the rate, so it can be more than the
            // shortfall (3 gems give 300 gold for 250 missing).
            double need_wealth_count = Convert.ToDouble(purchase_want_wealth) * exchange_exchange_rate;
            //!< 환전할 수 계산하기.
            exchange_count = Mathf.CeilToInt(Convert.ToSingle(need_wealth_count));
        }
    }

    //!< 현재 이 함수는 보석-> 골드로 바꾸는 상황 밖에 없기 때문에 수정을 하지 않는다.
    //!< total_need_wealth는 골드 or 갈레온 총액. 즉, 사용하지 보유한 골드 수 만큼 가감해서 넣는다.
    public static void OpenMessageBox(WealthType use, WealthType exchange, uint total_need_wealth, 
        MonoBehaviour yesCallbackObj = null, string yesCallbackFunc = "", MonoBehaviour noCallbackObj = null, string noCallbackFunc = "")
    {
        // Both currencies must be set, or no dialog is opened.
        if (use == WealthType.None || exchange == WealthType.None)
        {
            return;
        }

        // Only one exchange dialog exists at a time, so any earlier one is destroyed before the
        // new one is pushed.
        CloseMessageBox();

        // If the push or the component lookup fails, the method returns with no dialog set up and
        // no callbacks stored.
        sm_EWMessageBox = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shop/NExchangeWealthDlgPreFab.prefab", CachingType.Mortality_LoadStep);
        if (sm_EWMessageBox == null)
        {
            return;
        }

        NExchangeWealthDlg component = sm_EWMessageBox.GetComponent<NExchangeWealthDlg>();
        if (component == null)
        {
            return;
        }

        component.m_Use = use;
        component.m_Exchange = exchange;
        component.m_TotalWealthNeed = total_need_wealth;

        // A callback is kept only when both the object and the method name are given; otherwise
        // Yes and No just close the dialog.
        if (yesCallbackObj != null && string.IsNullOrEmpty(yesCallbackFunc) == false)
        {
            component.m_YesMessageBoxEvent = new NEventDelegate(yesCallbackObj, yesCallbackFunc);
        }

        if (noCallbackObj != null && string.IsNullOrEmpty(noCallbackFunc) == false)
        {
            component.m_NoMessageBoxEvent = new NEventDelegate(noCallbackObj, noCallbackFunc);
        }

        // The counts are worked out when the dialog opens, from the gold held at that moment.
        component.UpdateGui();
    }

    public static void CloseMessageBox()
    {
        if (sm_EWMessageBox != null)
        {
            GameObject.Destroy(sm_EWMessageBox);
            sm_EWMessageBox = null;
        }
    }

    /// <summary>
    /// sm_Instance points to the live dialog while sm_EWMessageBox holds the GameObject that
    /// CloseMessageBox destroys.
    /// </summary>
    void Awake()
    {
        sm_Instance = this;
    }

	protected override void Start()
    {
        base.Start();
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    /// <summary>
    /// Shows the counts, the texts and the one icon matching each currency.
    /// </summary>
    public void UpdateGui()
    {
        //!< 계산하고..!! //!< counting
        int use_count = 0;
        int exchange_count = 0;
        ExchangeWealth(m_Use, m_Exchange, m_TotalWealthNeed, out use_count, out exchange_count);
        
        if (m_UseCount != null)
        {
            m_UseCount.text = NUtil.GetMoneyString(string.Format("{0}", use_count));
        }

        if (m_ExchangeCount != null)
        {
            m_ExchangeCount.text = NUtil.GetMoneyString(string.Format("{0}", exchange_count));
        }

        if (m_TxCaption != null)
        {
            m_TxCaption.text = NUtil.Localize("Exchange_Gold");
        }

        if (m_Message != null)
        {
            m_Message.text = NUtil.Localize("Exchange_Ask");
        }

        //!< active swap here..!!
        if(m_Uses != null)
        {
            //!< use wealth.
            int use_index = (int)m_Use - 1;
            // WealthType.None and any value below 1 fall back to the first icon.
            if(use_index < 0)
            {
                use_index = 0;
            }
            for (int i = 0; i < m_Uses.Length; ++i)
            {
                if (m_Uses[i] == null)
                {
                    continue;
                }

                m_Uses[i].gameObject.SetActive(i == use_index);
            }
        }

        //!< exchange wealth.
        if(m_Exchanges != null)
        {
            //!< exchange wealth.
            int exchange_index = (int)m_Exchange - 1;
            if (exchange_index < 0)
            {
                exchange_index = 0;
            }
            for (int i = 0; i < m_Exchanges.Length; ++i)
            {
                if (m_Exchanges[i] == null)
                {
                    continue;
                }

                m_Exchanges[i].gameObject.SetActive(i == exchange_index);
            }
        }
    }
    #region 버튼 이벤트 처리
    //!< @brief 해당 창이 닫히 때 불려지는 이벤트 함수. HistroyManager에서 pop back을 할 때 불려짐.
    public override void OnNotify_Close()
    {
        // Clears the static handle so a later OpenMessageBox does not destroy a dialog that has
        // already been popped.
        CloseMessageBox();
    }

    public void OnClick_Exchange()
    {
        //!< 교환 진행하기 전에 착각을 방지 하기 위해 계산.
        int use_count = 0;
        int exchange_count = 0;
        // The counts are worked out again on click, because gold held may have changed since the
        // dialog opened.
        ExchangeWealth(m_Use, m_Exchange, m_TotalWealthNeed, out use_count, out exchange_count);

        //!< 사용하는 화폐 보유 검사 후 패킷 보내고 ㄲ.
        if (NUserInstance.CheckWealthBalance(m_Use, use_count, 2) == true && NSession.sm_Session != null)
        {
            //!< 루비->골드 교환 하는지 확인.
            if (m_Use == WealthType.Ruby && m_Exchange == WealthType.Gold)
            {
                // The wait cover is shown before the request starts, and the Yes callback is
                // passed to the server coroutine instead of being run here.
                NPopupMessageBoxScreenCover.OpenPopupMessageBox(NUtil.Localize("SystemMSG_WaitForServer"), true, false);
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ExchangeGold(Convert.ToUInt32(use_count), m_YesMessageBoxEvent));
            }
        }

        //!< 창 닫자.
        OnClick_Close();
    }

    public void OnClick_No()
    {
        if(m_NoMessageBoxEvent != null)
        {
            m_NoMessageBoxEvent.Execute();
        }
        OnClick_Close();
    }
    #endregion
    #endregion
}
