/*
 * Runs the seven-day package dialog. Start builds seven day cells under a grid from a hidden
 * prefab and fills them from an attendance table. It then sets the buy area either to a disabled
 * "purchase complete" state or to a price label. The static sm_Instance lives from Awake to
 * OnDestroy, so reward cells can call SetSelectFx while the dialog exists. Update repeats the
 * login-date refresh about once a second. The buy click checks the shop's purchase condition and
 * the ruby balance, then hands a new product instance to the session's purchase coroutine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NPackage7DayDlg : NGuiBase
{

    /// <summary>
    /// Set in Awake, which runs before Start fills the cells, so reward cells can reach SetSelectFx
    /// through it during filling.
    /// </summary>
    public static NPackage7DayDlg sm_Instance = null;

    public UIGrid m_GridDay;

    public UIButton m_BtnBuy;
    public UILabel m_TxPrice;

    public UILabel m_TxPolicy;

    public NPackage7DayGui m_PackageDayGuiPrefab;
    /// <summary>
    /// Chosen in UpdateGui from the first positive price among gold, jewel, medal and honor. If
    /// none is positive, it keeps its previous value.
    /// </summary>
    private int m_CostValue;

    public GameObject m_SelectFx;

    /// <summary>
    /// Day cells in creation order. Index k holds the cell for attendance step key k+1.
    /// </summary>
    private List<NPackage7DayGui> m_packageDayList = new List<NPackage7DayGui>();

    /// <summary>
    /// Countdown that starts at zero, so the first Update refreshes at once.
    /// </summary>
    private float m_LastUpdateTime = 0.0f;

    protected void Awake()
    {
        sm_Instance = this;
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();

        // Init creates and fills the cells first. UpdateDay then asks the user and shop package
        // inventories to refresh attendance state.
        Init();

        UpdateDay();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    void Update()
    {
        // 접속 날짜 변화에 따른 날짜 업데이트
        if (m_LastUpdateTime <= 0.0f)
        {
            // Re-arms for one second. The next refresh comes once the per-frame amounts from
            // NUtil.UnscaledDeltaTime have used that up.
            m_LastUpdateTime = 1.0f;

            UpdateDay();
        }
        m_LastUpdateTime -= NUtil.UnscaledDeltaTime();
    }

    void UpdateDay()
    {
        // The user instance is null-checked, but the shop package inventory is used directly, so
        // it must exist while this dialog runs.
        if (NUserInstance.sm_Instance != null)
            NUserInstance.sm_Instance.UpdateChangeLoginTime();
        
        NShopPackageInven.sm_Instance.ProcessAttendenceUpdate();
    }

    public void SetSelectFx(Vector3 pos)
    {
        // One shared highlight object is moved to the given world position, so the last caller
        // decides where it shows.
        m_SelectFx.SetActive(true);
        m_SelectFx.transform.position = pos;
    }

    /// <summary>
    /// Puts each step of the attendance table into the cell at index key minus one. Steps whose
    /// index is past the cell count, or whose slot is null, are skipped. For example, key 1 fills
    /// cell 0, and key 8 is skipped with seven cells.
    /// </summary>
    private void InitAttendance(uint AttendanceIndex, bool isTypeRuby)
    {
        if (NDataManager.sm_Instance == null)
            return;

        NAttendanceData attendanceData = null;
        attendanceData = NDataManager.sm_Instance.FindAttendanceDataMap(AttendanceIndex);

        if (attendanceData != null)
        {
            int iter = 0;
            foreach (KeyValuePair<ushort, NAttendanceData.NAttendanceStepData> pair in attendanceData.m_Step)
            {
                iter = pair.Key - 1;
                if (iter >= m_packageDayList.Count) 
                {
                    continue;
                }

                NPackage7DayGui _7dayGui = m_packageDayList[iter];
                if (_7dayGui == null)
                {
                    continue;
                }

                _7dayGui.UpdateGui(AttendanceIndex, pair.Value);
            }
            
        }
    }

    private void Init()
    {
        if (m_TxPolicy != null)
        {
            // The policy line is appended only when the shop inventory reports the policy GUI
            // applies.
            m_TxPolicy.text = NUtil.Localize("Label_Purchase_7DayEvent_Desc");
            // TWN 7Day 구매 시 정책 표시
            if (NShopInven.sm_Instance != null && NShopInven.sm_Instance.IsPolicyGui())
                m_TxPolicy.text += "\n" + NUtil.Localize("Label_Purchase_7DayEvent_Policy");
        }

        if (m_PackageDayGuiPrefab != null)
        {
            // The template itself stays hidden, and each clone is activated after AddChild.
            m_PackageDayGuiPrefab.gameObject.SetActive(false);
            // Seven cells are created, one per day, so attendance steps past the seventh find no
            // cell.
            for (int i = 0; i < 7; ++i)
            {
                GameObject obj = AddChild(m_GridDay.gameObject, m_PackageDayGuiPrefab.gameObject, false);
                if (obj != null)
                {
                    obj.SetActive(true);
                    NPackage7DayGui package7DayGui = obj.GetComponent<NPackage7DayGui>();
                    if (package7DayGui != null)
                    {
                        m_packageDayList.Add(package7DayGui);
                    }
                }
            }
            // The grid lays out the clones once, after all of them are added.
            m_GridDay.Reposition();
        }
        UpdateGui();
    }

    /// <summary>
    /// First refreshes the day cells from attendance index 5. Then, if the shop inventory already
    /// holds an instance of the seven-day event product, the buy button is disabled and labeled
    /// complete. Otherwise the price is shown.
    /// </summary>
    public void UpdateGui()
    {
        // 출첵 7일
        InitAttendance(5u, false);

        // 7일동안 철회 불가능한 패키지 7일
        // 패키지 7일 구매 버튼
        NProductInstance prdInst = null;

        // If no product data is found, neither branch below touches the button or the price label.
        NProductData prdData = NShopPackageInven.sm_Instance.GetProductDataFromAttenceType(NAttendanceData.NAttendanceType.PackageDay7Event);
        if (prdData != null)
        {
            prdInst = NShopInven.sm_Instance.FindProductInst(prdData.m_ProductIndex);
        }

        if (prdInst != null)
        {
            if (m_BtnBuy != null)
            {
                // Turning the component off and forcing the Disabled state together keep the
                // button greyed and unclickable.
                m_BtnBuy.enabled = false;
                m_BtnBuy.SetState(UIButtonColor.State.Disabled, true);
            }

            if (m_TxPrice != null)
            {
                m_TxPrice.text = NUtil.Localize("Label_Purchase_Complete");
            }
        }
        else
        {
            // Every price lookup below passes the ruby flag as true.
            bool isRuby = true;
            if (prdData != null)
            {
                // The first positive price wins, in the order gold, jewel, medal, honor. For
                // example, gold 0 and jewel 300 gives 300.
                if (prdData.GetGoldPrice(isRuby) > 0)
                    m_CostValue = prdData.GetGoldPrice(isRuby);
                else if (prdData.GetJewelPrice(isRuby) > 0)
                    m_CostValue = prdData.GetJewelPrice(isRuby);
                else if (prdData.GetMedalPrice(isRuby) > 0)
                    m_CostValue = prdData.GetMedalPrice(isRuby);
                else if (prdData.GetHonorPrice(isRuby) > 0)
                    m_CostValue = prdData.GetHonorPrice(isRuby);

                if ( m_TxPrice != null )
                {
                    // Shown as the money-formatted cost followed by the localized buy word.
                    m_TxPrice.text = string.Format("{0} {1}", NUtil.GetMoneyString(m_CostValue.ToString()), NUtil.Localize("Label_Shop_Buy"));
                }
            }
        }
    }

    public void OnClick_Buy()
    {
        // When the shop reports the purchase condition unmet, a notice box opens and nothing is
        // bought.
        if (NShopPackageInven.sm_Instance.IsEnablePurchase7Day() == false)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Event_Stage10_NeedCondition"), null, string.Empty);
            return;
        }

        NProductData prdData = NShopPackageInven.sm_Instance.GetProductDataFromAttenceType(NAttendanceData.NAttendanceType.PackageDay7Event);
        if (prdData != null)
        {
            // The ruby balance is checked against the jewel price read with the ruby flag. A false
            // result stops the purchase here.
            if (NUserInstance.CheckWealthBalance(WealthType.Ruby, prdData.GetJewelPrice(true), 2) == false)
            {
                return;
            }

            // The purchase coroutine runs on the session object, so its lifetime is tied to the
            // session rather than to this dialog.
            NProductInstance packageDay7Inst = new NProductInstance(prdData);
            if (packageDay7Inst != null)
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopPurchase(packageDay7Inst, false, null, true));
        }
    }
}
