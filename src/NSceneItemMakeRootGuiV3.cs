/*
 * Runs an item-combine screen. Start takes a snapshot of every combine recipe from NDataManager,
 * restores the page, filter and grade stored on NItemInven, and selects a recipe. Toggle and popup
 * handlers write their choices back to NItemInven, and UpdateCombineDataSort then rebuilds the
 * recipe list shown in m_ListGui. The selected recipe lives on a stack of combine indices, and
 * each push or pop redraws the detail or tree panel through UpdateCombineDetail. A combine request
 * is checked for materials and gold and blocked by SendDirty until the reply's cutscene, counted
 * down in Update, has finished and the result dialog has opened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CinemaDirector;
using System.Linq;

public class NSceneItemMakeRootGuiV3 : NSceneRootGuiBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it points to the screen only while the screen
    /// exists.
    /// </summary>
    public static NSceneItemMakeRootGuiV3 sm_Instance = null;

    /// <summary>
    /// Indexed 0 to 3 by UpdatePossibleCombineCategory: weapon, armor/gloves/shoes, ring/necklace,
    /// everything else.
    /// </summary>
    public GameObject[] m_NewMarks;

    /// <summary>
    /// Each array is indexed by the integer value of its enum (NCombineCategory, NCombineFilter,
    /// NCombineGrade), and the change handlers cast the index straight back to the enum.
    /// </summary>
    public UIToggle[] m_tgCategory;
    public UIToggle[] m_tgFilter;
    public UIToggle[] m_tgGrade;

    public UIPopupList m_Sort;

    /// <summary>
    /// Per-category ability lists; SetPopupList reads only element 0 of each, which is Grade in all
    /// four.
    /// </summary>
    [HideInInspector]
    public MakeItemSort[] WeapoinSort = new[]   { MakeItemSort.Grade, MakeItemSort.Attack, MakeItemSort.Magic, MakeItemSort.Critical };
    [HideInInspector]
    public MakeItemSort[] AmorSort = new[]      { MakeItemSort.Grade, MakeItemSort.Defence, MakeItemSort.Regist, MakeItemSort.Life };
    [HideInInspector]
    public MakeItemSort[] AccessoriesSort = new[] { MakeItemSort.Grade, MakeItemSort.Attack, MakeItemSort.Magic, MakeItemSort.Defence, MakeItemSort.Regist, MakeItemSort.Life, MakeItemSort.Mana, MakeItemSort.Critical };
    [HideInInspector]
    public MakeItemSort[] EtcSort = new[]       { MakeItemSort.Grade, MakeItemSort.DevilCristal, MakeItemSort.HeroItem };
    /// <summary>
    /// Order matters: InitPoupList adds popup items in this order and UpdateCombineDataSort maps
    /// the popup's item position back to a grade through this array.
    /// </summary>
    [HideInInspector]
    public NCombineGrade[] GradeSort = new[]    { NCombineGrade.All, NCombineGrade.Myth, NCombineGrade.Legend, NCombineGrade.Hero };

    [HideInInspector]
    private List<string> m_WeapoinSortName = new List<string>();
    [HideInInspector]
    private List<string> m_AmorSortName = new List<string>();
    [HideInInspector]
    private List<string> m_AccessoriesSortName = new List<string>();
    [HideInInspector]
    private List<string> m_EtcSortName = new List<string>();
    /// <summary>
    /// Parallel to GradeSort as long as no grade name came out empty; SetPopupList indexes it by
    /// GradeSort position.
    /// </summary>
    [HideInInspector]
    private List<string> m_SortName = new List<string>();

    [HideInInspector]
    protected bool m_bGuiUpdate = false;

    public NItemCombineListGui m_ListGui = null;
    public NItemCombineObject m_Detail = null;
    public NItemCombineFrame m_TreeView = null;
    public GameObject m_NoneData = null;

    public UIButton m_CombineButton = null;
    public UILabel m_CombineGold = null;
    public UIButton m_PrepButton = null;

    /// <summary>
    /// Stack of m_ItemCombineIndex values, with the last entry as the recipe shown; m_PrepButton is
    /// visible only when there is an earlier entry to go back to.
    /// </summary>
    [HideInInspector]
    public List<int> m_History = new List<int>();

    public CinemaDirector.Cutscene m_DirectCutscene = null;
    public Animation m_HammerAni = null;
    public GameObject m_DirectObj = null;

    public NItemCombineResultDlg m_ResultDlg = null;

    private bool isTreeVeiw;
    public GameObject[] gradeNewMark;

    /// <summary>
    /// Resolves the top history entry through the data manager; null when the history is empty or
    /// no data manager exists.
    /// </summary>
    private NItemCombineData LastCombineData
    {
        get
        {
            NItemCombineData data = null;
            if (NDataManager.sm_Instance != null)
            {
                if (m_History.Count > 0)
                {
                    data = NDataManager.sm_Instance.FindItemCombineDataMap(m_History[m_History.Count - 1]);
                }
            }

            return data;
        }
    }

    /// <summary>
    /// Filled once in Start with every recipe from DATA_ITEMCOMBINE_MAP; UpdateCombineDataSort
    /// filters this array and never reloads it.
    /// </summary>
    private NItemCombineData[] Datas { get; set; }
    /// <summary>
    /// Set by OnStart_Direct, read by Open_ItemCombineResult and cleared in OnEnd_Direct, so it is
    /// non-null only during one combine presentation.
    /// </summary>
    private List<NetRewardData> CombinedResultRewards { get; set; }
    /// <summary>
    /// None means idle, Start means the cutscene is counting down, and End makes OnProcess_Direct
    /// finish the presentation.
    /// </summary>
    private DirectStep Step { get; set; }
    private float DirectDuration { get; set; }
    protected GameObject m_ResultObj { get; set; }

    /// <summary>
    /// True means a combine may be sent. TrySendCombine sets it false before starting the request
    /// and OnEnd_Direct sets it true again, so repeated taps are ignored until the result has been
    /// shown.
    /// </summary>
    private bool m_SendDirty = true;
    public bool SendDirty
    {
        get { return m_SendDirty; }
        set { m_SendDirty = value; }
    }

    /// <summary>
    /// Set in OnClick_Combine and read in Open_ItemCombineResult to choose between the multi-reward
    /// panel and the single-item dialog.
    /// </summary>
    private bool IsCountCombine { get; set; }

    protected override void Awake()
    {
        base.Awake();
        sm_Instance = this;
    }

    /// <summary>
    /// Grade is reset to All before UpdateTab runs, so the popup selection made inside SetPopupList
    /// starts from All; every piece of presentation state is reset before the first recipe is
    /// pushed.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        if (null != NSession.sm_Session)
            NSession.sm_Session.SetTryItemDetailGuid(string.Empty, 0);

        if (null != NDataManager.sm_Instance)
        {
            Datas = NDataManager.sm_Instance.DATA_ITEMCOMBINE_MAP.Values.ToArray();
        }

        CombinedResultRewards = null;
        Step = DirectStep.None;
        DirectDuration = 0f;

        InitPoupList();

        if (gradeNewMark != null)
        {
            for (int i = 0; i < gradeNewMark.Length; i++)
            {
                if (gradeNewMark[i] != null)
                {
                    gradeNewMark[i].SetActive(false);
                }
            }
        }

        if ( null != NItemInven.sm_Instance )
            NItemInven.sm_Instance.TryCombineGrade = NCombineGrade.All;

        if (m_DirectObj != null)
        { m_DirectObj.SetActive(false); }

        UpdateTab();

        // Falls back to the first combinable recipe; isFirst clears the history so this recipe
        // becomes its only entry, or a null recipe leaves it empty and shows m_NoneData.
        NItemCombineData combine = NItemInven.sm_Instance.SelectCombineData;
        if (combine == null)
        {
            combine = NItemInven.sm_Instance.GetFirstCombinePossibleData();
        }
        SetCombineData(combine, true);
    }

    /// <summary>
    /// The category toggle comes from the selected recipe's result type rather than the stored
    /// page; for example, a selected necklace recipe turns on Accessory even when TryCombinePage is
    /// Weapons. The filter toggle comes from TryCombineFilter, and SetPopupList receives the stored
    /// page.
    /// </summary>
    public void UpdateTab()
    {
        int cate = (int)NItemInven.sm_Instance.TryCombinePage;
        int filter = (int)NItemInven.sm_Instance.TryCombineFilter;

        NItemCombineData selectData = NItemInven.sm_Instance.SelectCombineData;
        if (selectData == null)
            selectData = NItemInven.sm_Instance.GetFirstCombinePossibleData();

        if (selectData != null && selectData.m_ItemData != null)
        {
            // Writes the fallback back so that later reads of SelectCombineData see the same
            // recipe.
            NItemInven.sm_Instance.SelectCombineData = selectData;

            switch (selectData.m_ItemData.m_ItemType)
            {
                case NItemType.Weapon: cate = (int)NCombineCategory.Weapons; break;
                case NItemType.Armor:
                case NItemType.Gloves:
                case NItemType.Shose: cate = (int)NCombineCategory.Armors; break;
                case NItemType.Ring:
                case NItemType.Necklace: cate = (int)NCombineCategory.Accessory; break;
                default: cate = (int)NCombineCategory.Etc; break;
            }
        }

        // The bounds and null checks let a missing toggle skip the whole tab update instead of
        // throwing.
        if (m_tgCategory != null && cate < m_tgCategory.Length && m_tgCategory[cate] != null)
        {
            m_tgCategory[cate].value = true;
            if (m_tgFilter != null && filter < m_tgFilter.Length && m_tgFilter[filter] != null)
                m_tgFilter[filter].value = true;
            SetPopupList(NItemInven.sm_Instance.TryCombinePage);
        }
    }

    /// <summary>
    /// The shared selection and tab state are reset only when no session action is pending;
    /// otherwise they stay as they are for the next time the screen opens.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;

        if (NSession.sm_Session != null && NItemInven.sm_Instance != null)
        {
            if ((NSessionAction.SessionAction_None == NSession.sm_Session.SessionAction))
            {
                NItemInven.sm_Instance.SelectCombineData = null;
                NItemInven.sm_Instance.TryCombinePage = NCombineCategory.Weapons;
                NItemInven.sm_Instance.TryCombineFilter = NCombineFilter.All;
                NItemInven.sm_Instance.TryCombineGrade = NCombineGrade.All;
            }
        }
    }

    /// <summary>
    /// Drives the post-combine cutscene countdown once per frame.
    /// </summary>
    protected void Update()
    {
        OnProcess_Direct();
    }

    #region Use NetWork ( History List )

    /// <summary>
    /// Filled through ref by CombineCheck or GetPossible_Material and then sent as the material
    /// list by TrySendCombine.
    /// </summary>
    protected List<NetUseMaterial> m_LastSelectNetUseMat;

    public void ClearNetUserMat()
    {
        m_LastSelectNetUseMat.Clear();
    }

    /// <summary>
    /// A value of 0 selects the tree view and anything else selects the detail panel; the current
    /// recipe is then redrawn in the chosen view.
    /// </summary>
    public void SetTreeView(int tree_view)
    {
        isTreeVeiw = tree_view == 0 ? true : false;
        RefreshLastCombineData();
    }

    public void RefreshLastCombineData()
    {
        NItemCombineData combine = LastCombineData;
        if (combine != null)
        {
            UpdateCombineDetail(combine, true);
        }
    }

    /// <summary>
    /// An index of 0 is treated as no recipe and changes nothing; an index the data manager cannot
    /// resolve is ignored the same way.
    /// </summary>
    public void SetCombineData(int CombineDataindex)
    {
        if (CombineDataindex == 0)
            return;

        NItemCombineData combine = null;
        if (NDataManager.sm_Instance != null)
        {
            combine = NDataManager.sm_Instance.FindItemCombineDataMap(CombineDataindex);
        }
        if (combine != null)
        {
            SetCombineData(combine);
        }
    }

    /// <summary>
    /// With isFirst, the history is cleared first so the pushed recipe becomes the sole entry.
    /// </summary>
    public void SetCombineData(NItemCombineData combine, bool isFirst = false)
    {
        if (isFirst == true)
            ClearHistory();

        PushHistory(combine);
    }

    /// <summary>
    /// The gold cost comes back through ref from CombineCheck_I_G, and isPossible is further
    /// limited by the user's gold. With no recipe or no inventory, gold stays 0 and the label shows
    /// that. The detail panel and the tree view are mutually exclusive, chosen by isTreeVeiw.
    /// </summary>
    void UpdateCombineDetail(NItemCombineData combine, bool refresh = false)
    {
        int gold = 0;
        bool isPossible = false;
        if (NItemInven.sm_Instance != null)
        {
            if (combine != null)
            {
                // Keeps the inventory's selection in step with what is drawn, since the combine
                // and send paths read SelectCombineData.
                NItemInven.sm_Instance.SelectCombineData = combine;

                var enhance_items = new Dictionary<ulong, int>();
                isPossible = combine.CombineCheck_I_G(NItemInven.sm_Instance.m_ItemMap, ref enhance_items, ref gold, false);
            }
        }

        if (NUserInstance.sm_Instance != null)
        {
            if (isPossible == true)
            {
                isPossible = NUserInstance.sm_Instance.Gold >= gold;
            }
        }

        if (m_CombineButton != null)
            m_CombineButton.gameObject.SetActive(combine != null);

        if (m_CombineGold != null)
            m_CombineGold.text = NUtil.GetMoneyString(gold.ToString());

        if (m_PrepButton != null)
            m_PrepButton.gameObject.SetActive(m_History.Count > 1);

        if (m_NoneData != null)
            m_NoneData.SetActive(combine == null);

        if (m_Detail != null)
        {
            m_Detail.gameObject.SetActive(combine != null && isTreeVeiw != true);
            // activeSelf is checked after SetActive, so a hidden panel is not updated with a null
            // or unused recipe.
            if (m_Detail.gameObject.activeSelf)
                m_Detail.UpdateGui(combine, refresh);
        }

        if (m_TreeView != null)
        {
            m_TreeView.gameObject.SetActive(combine != null && isTreeVeiw);
            if (m_TreeView.gameObject.activeSelf)
                m_TreeView.UpdateItemCombine(combine, refresh);
        }
    }

    /// <summary>
    /// A recipe equal to the top entry is not pushed twice and returns before any redraw. A null
    /// recipe is not pushed but still redraws, which shows the none-data state.
    /// </summary>
    void PushHistory(NItemCombineData combine)
    {
        if (combine != null)
        {
            if (m_History.Count > 0)
            {
                if (m_History[m_History.Count - 1] == combine.m_ItemCombineIndex)
                    return;
            }

            if (NItemInven.sm_Instance && combine != null)
                NItemInven.sm_Instance.SelectCombineData = combine;

            m_History.Add(combine.m_ItemCombineIndex);
        }

        UpdateCombineDetail(combine, true);
    }

    /// <summary>
    /// Drops the current entry and shows the new top. For example, history [5, 9] becomes [5] and
    /// recipe 5 is shown; if the stack becomes empty, null is drawn and m_NoneData appears.
    /// </summary>
    public void PopHistory()
    {
        NItemCombineData combine = null;
        if (m_History.Count > 0)
        {
            int popIndex = m_History.Count - 1;
            m_History.RemoveAt(popIndex);
            if (m_History.Count > 0)
            {
                popIndex = m_History.Count - 1;
                if (NDataManager.sm_Instance != null)
                {
                    combine = NDataManager.sm_Instance.FindItemCombineDataMap(m_History[popIndex]);
                }
            }
        }
        UpdateCombineDetail(combine, true);
    }

    void ClearHistory()
    {
        m_History.Clear();
    }
    #endregion

    public void OnClick_PrepStage()
    {
        if (NItemMakeManager.sm_Instance != null)
        {
            NItemMakeManager.sm_Instance.ChangeToPreSceneStage();
        }
    }

    /// <summary>
    /// A stackable result with a maximum count above 1 goes through the count panel: the panel is
    /// pushed and the method returns. If the panel already exists, execution falls through to the
    /// single-combine path, which resets IsCountCombine and sends a count of 1.
    /// </summary>
    public void OnClick_Combine()
    {
        if (NItemInven.sm_Instance == null || NItemInven.sm_Instance.SelectCombineData == null || NItemInven.sm_Instance.SelectCombineData.m_ItemData == null) return;

        List<NetUseMaterial> useMats = null;

        var IsCountItem = NItemInven.sm_Instance.SelectCombineData.m_ItemData.IsCountItem() &&
            NItemInven.sm_Instance.SelectCombineData.m_ItemData.m_ItemCountMax > 1;

        if (IsCountItem)
        {
            IsCountCombine = true;

            int gold = 0;
            int ruby = 0;
            // Used here only as a gate; useMats is discarded, and SendCombine1 or the count
            // panel's path recomputes the materials.
            var isPossible = NItemInven.sm_Instance.CombineCheck(ref gold,  ref useMats, ref ruby);

            if (isPossible == false)
            {
                return;
            }

            if (NPanelItemCombineCountGui.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
            { 
                NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/itemmake/NPanelItemCombineCountGui.prefab");

                return;
            }          
        }

        IsCountCombine = false;

        NItemInven.sm_Instance.SelectCombineCnt = 1;

        SendCombine1();
    }

    /// <summary>
    /// Recomputes the materials into m_LastSelectNetUseMat, then checks them against the inventory
    /// by ItemSeq. The first material found with enhance or amp points opens a yes/no box whose yes
    /// calls TrySendCombine; otherwise the request is sent directly.
    /// </summary>
    public void SendCombine1()
    {
        if (NItemInven.sm_Instance == null) return;

        if (SendDirty == false) return;

        if (NItemInven.sm_Instance.SelectCombineData == null) return;

        if (NItemInven.sm_Instance.SelectCombineCnt <= 0) return;

        int gold = 0; int ruby = 0;
        var isPossible = NItemInven.sm_Instance.CombineCheck(ref gold,  ref m_LastSelectNetUseMat, ref ruby);

        if (isPossible == false) return;

        for (int i = 0; i < m_LastSelectNetUseMat.Count; i++)
        {
            var netUseMat = m_LastSelectNetUseMat[i];
            if (netUseMat == null) continue;

            NItemInstance item = NItemInven.sm_Instance.m_ItemMap.Find(s => s.ItemSeq == netUseMat.ItemSeq);

            if (item == null) continue;

            if (item.EnhancePoint > 0 || item.AmpPoint > 0)
            {
                NMessageBoxYesNo.OpenMessageBoxYesNo(
                    NUtil.Localize("ItemCombine_EnhanceItem_UseMat"),
                    new NEventDelegate(this, "TrySendCombine")
                );

                return;
            }
        }

        TrySendCombine();
    }

    /// <summary>
    /// Picks materials for SelectCombineCnt combines through GetPossible_Material and shows a
    /// missing-material message when that fails.
    /// </summary>
    public void SendCombine2()
    {
        if (NItemInven.sm_Instance == null) return;

        if (SendDirty == false) return;

        if (NItemInven.sm_Instance.SelectCombineData == null) return;

        if (NItemInven.sm_Instance.SelectCombineCnt <= 0) return;

        bool check = NItemInven.sm_Instance.SelectCombineData.GetPossible_Material(NItemInven.sm_Instance.SelectCombineCnt, NItemInven.sm_Instance.m_ItemMap, ref m_LastSelectNetUseMat);

        if (!check) {
            NOkMessageBox.OpenMessageBox(
			NUtil.Localize( "Label_Common_Notify"),
			NUtil.Localize("Message_HeroEvo_NeedMaterialErr"),
			null, "");
            return;
        }

        TrySendCombine();
    }

    /// <summary>
    /// Repeats the guards because it is also reached from message-box callbacks after the state may
    /// have changed. A gold shortfall opens the exchange dialog with this method as its callback,
    /// so the send is retried after the exchange.
    /// </summary>
    public void TrySendCombine()
    {
        if (NItemInven.sm_Instance == null)
            return;
        if (SendDirty == false)
            return;
        if (NItemInven.sm_Instance.SelectCombineData == null)
            return;
        if (m_LastSelectNetUseMat == null || m_LastSelectNetUseMat.Count <= 0)
            return;

        int gold = NItemInven.sm_Instance.SelectCombineData.GetGoldCost(NItemInven.sm_Instance.SelectCombineCnt);
        if (!NUserInstance.CheckWealthBalance(WealthType.Gold, gold))
        {
            NExchangeWealthDlg.OpenMessageBox(WealthType.Ruby, WealthType.Gold, (uint)gold, this, "TrySendCombine", null, "");
            return;
        }

        if (NSession.sm_Session != null)
        {
            // Cleared before the coroutine starts, so no second request can begin until
            // OnEnd_Direct sets the flag again.
            SendDirty = false;

            NSession.sm_Session.StartCoroutine(
                NSession.sm_Session.Process_ItemCombine2(
                    (uint)NItemInven.sm_Instance.SelectCombineCnt,
                    (uint)NItemInven.sm_Instance.SelectCombineData.m_ItemCombineIndex,
                    m_LastSelectNetUseMat
                    )
                );
        }
    }

    /// <summary>
    /// Marks the scene as presenting, which CheckResultDlgCo clears after the result dialog closes,
    /// and keeps the rewards for the result dialog.
    /// </summary>
    public void OnStart_Direct(List<NetRewardData> rewards)
    {
        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.IsScenePresentation = true;
        }

        CombinedResultRewards = rewards;
        Start_Direct();
    }

    private void Start_Direct()
    {
        // Without a cutscene, the presentation finishes at once and the result dialog opens in the
        // same call.
        if (m_DirectCutscene == null)
        {
            OnEnd_Direct();
            return;
        }

        if (m_HammerAni != null)
            m_HammerAni.Rewind();

        // The duration is read before Stop and Play so that the countdown matches one full run
        // from the beginning.
        DirectDuration = m_DirectCutscene.Duration;
        m_DirectCutscene.Stop();
        m_DirectCutscene.Play();
        Step = DirectStep.Start;
    }

    /// <summary>
    /// Ends only when the countdown has run out and the cutscene's RunningTime is back at 0; if it
    /// is still running after the countdown, the check repeats each frame. With no cutscene at that
    /// point, Step stays Start.
    /// </summary>
    private void OnProcess_Direct()
    {
        if (Step == DirectStep.None || Step == DirectStep.End)
            return;

        DirectDuration -= Time.deltaTime;
        if (DirectDuration <= 0f)
        {
            if (m_DirectCutscene != null)
            {
                if (m_DirectCutscene.RunningTime == 0f)
                {
                    Step = DirectStep.End;
                }
            }
        }

        if (Step == DirectStep.End)
        {
            OnEnd_Direct();
        }
    }

    private void OnEnd_Direct()
    {
        // Must run before CombinedResultRewards is cleared, because the dialog reads it.
        Open_ItemCombineResult();

        CombinedResultRewards = null;
        Step = DirectStep.None;
        DirectDuration = 0f;
        SendDirty = true;
        if (m_DirectCutscene != null)
            m_DirectCutscene.Stop();
    }

    /// <summary>
    /// The count path passes the whole reward list to the reward panel. The single path builds a
    /// fresh item instance from the first reward that goes to the item inventory and passes null
    /// when there is none. Both paths need m_ResultDlg set.
    /// </summary>
    public void Open_ItemCombineResult()
    {
        if (null == CombinedResultRewards )
            return;

        if (IsCountCombine)
        {
            NPanelCombineRewardGui combineResultDlg = null;

            if (NManagerBase.sm_BaseInstance != null && m_ResultDlg != null)
            {
                m_ResultObj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/itemmake/NPanelCombineRewardGui.prefab");
                if (m_ResultObj != null)
                {
                    combineResultDlg = m_ResultObj.GetComponent<NPanelCombineRewardGui>();
                }
            }

            if (combineResultDlg != null)
            {
                combineResultDlg.Reward = CombinedResultRewards;
            }
        }
        else
        {
            NItemCombineResultDlg combineResultDlg = null;

            if (NManagerBase.sm_BaseInstance != null && m_ResultDlg != null)
            {
                m_ResultObj = NManagerBase.sm_BaseInstance.PushDialog(m_ResultDlg.gameObject);
                if (m_ResultObj != null)
                {
                    combineResultDlg = m_ResultObj.GetComponent<NItemCombineResultDlg>();
                }
            }

            if (combineResultDlg != null)
            {
                NItemInstance resultItem = null;

                NetRewardData reward = CombinedResultRewards.Find(s => s.RewardReposit == NRewardReposit.ItemInven);
                if (reward != null && NDataManager.sm_Instance != null)
                {
                    NItemData resultBase = NDataManager.sm_Instance.FindItemData(reward.RewardIndex);
                    if (resultBase != null) resultItem = new NItemInstance(resultBase);
                }

                combineResultDlg.Result(resultItem);
            }
        }

        // The presentation flag stays set until the opened dialog object goes away.
        StartCoroutine(CheckResultDlgCo());
    }

    /// <summary>
    /// Polls once per frame end; a destroyed Unity object compares equal to null, which ends the
    /// loop.
    /// </summary>
    IEnumerator CheckResultDlgCo()
    {
        while (m_ResultObj != null)
        {
            yield return new WaitForEndOfFrame();
        }

        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.IsScenePresentation = false;
        }
    }

    public NItemCombineObject FindItemCombineObject(int combineId)
    {
        if (m_ListGui != null)
            return m_ListGui.FindItemCombineObject(combineId);

        return null;
    }

    #region Update CombineList
    /// <summary>
    /// Toggle callbacks also fire when a toggle turns off, so only a toggle that is now on and
    /// differs from the stored page acts. It clears the history, updates the popup and list, and
    /// re-selects the stored recipe or shows none. The new-marks are refreshed in every case.
    /// </summary>
    public void OnChange_Category(int index)
    {
        NCombineCategory oldCategory = NItemInven.sm_Instance.TryCombinePage;
        if (m_tgCategory != null)
        {
            if (index < m_tgCategory.Length && m_tgCategory[index].value == true)
            {
                NCombineCategory newCategory = (NCombineCategory)(index);
                if (oldCategory != newCategory)
                {
                    ClearHistory();
                    NItemInven.sm_Instance.TryCombinePage = newCategory;

                    SetPopupList(newCategory);
                    UpdateCombineDataSort(true);

                    if (NItemInven.sm_Instance.SelectCombineData != null)
                        SetCombineData(NItemInven.sm_Instance.SelectCombineData); 
                    else
                        UpdateCombineDetail(null, true);
                }
            }
        }

        UpdatePossibleCombineCategory();
    }

    /// <summary>
    /// Same pattern as the category change, but it leaves the popup untouched.
    /// </summary>
    public void OnChange_Grade(int index)
    {
        NCombineGrade oldGrade = NItemInven.sm_Instance.TryCombineGrade;
        if (m_tgGrade != null)
        {
            if (index < m_tgGrade.Length && m_tgGrade[index].value == true)
            {
                NCombineGrade newGrade = (NCombineGrade)(index);
                if (oldGrade != newGrade)
                {
                    ClearHistory();
                    NItemInven.sm_Instance.TryCombineGrade = newGrade;

                    UpdateCombineDataSort(true);
                    if (NItemInven.sm_Instance.SelectCombineData != null)
                        SetCombineData(NItemInven.sm_Instance.SelectCombineData);
                    else
                        UpdateCombineDetail(null, true);
                }
            }
        }

        UpdatePossibleCombineCategory();
    }

    /// <summary>
    /// A filter change rebuilds only the list; the history and the selected recipe stay as they
    /// are.
    /// </summary>
    public void OnChage_Filter(int index)
    {
        NCombineFilter oldFilter = NItemInven.sm_Instance.TryCombineFilter;
        if (m_tgFilter != null)
        {
            if (index < m_tgFilter.Length && m_tgFilter[index].value == true)
            {
                NCombineFilter newFilter = (NCombineFilter)(index);
                if (oldFilter != newFilter)
                {
                    NItemInven.sm_Instance.TryCombineFilter = newFilter;

                    UpdateCombineDataSort(true);
                }
            }
        }

        UpdatePossibleCombineCategory();
    }

    /// <summary>
    /// Hides every mark and then lights the category of each combinable recipe, using the same
    /// type-to-category mapping as UpdateTab and the list filter.
    /// </summary>
    public void UpdatePossibleCombineCategory()
    {
        if (m_NewMarks != null)
        {
            for (int i = 0; i < m_NewMarks.Length; i++)
            {
                if (m_NewMarks[i] != null)
                {
                    m_NewMarks[i].SetActive(false);
                }
            }

            List<NItemInven.NItemCombineNotify> combinePossibleList = null;
            if (NItemInven.sm_Instance != null)
            {
                combinePossibleList = NItemInven.sm_Instance.ItemCombinePossibleList;
            }

            if (combinePossibleList != null && NDataManager.sm_Instance != null)
            {
                for (int i = 0; i < combinePossibleList.Count; i++)
                {
                    if (combinePossibleList[i] == null) continue;
                    if (combinePossibleList[i].m_ItemCombine == null) continue;
                    NItemData resultItem = combinePossibleList[i].m_ItemCombine.m_ItemData;
                    if (resultItem == null) continue;

                    int index = -1;
                    switch (resultItem.m_ItemType)
                    {
                        case NItemType.Weapon: index = 0; break;
                        case NItemType.Armor:
                        case NItemType.Gloves:
                        case NItemType.Shose: index = 1; break;
                        case NItemType.Ring:
                        case NItemType.Necklace: index = 2; break;
                        default: index = 3; break;
                    }

                    if (index >= 0 && m_NewMarks[index] != null)
                        m_NewMarks[index].SetActive(true);
                }
            }
        }
    }

    #endregion

    #region PopupList
    /// <summary>
    /// Adds one localized name per GradeSort entry to both m_SortName and the popup in the same
    /// order and skips empty names, which keeps the two lists aligned.
    /// </summary>
    public void InitPoupList()
    {
        if (null == m_Sort)
            return;

        for (int i = 0; i < GradeSort.Length; i++)
        {
            NCombineGrade grade = GradeSort[i];
            string name = string.Empty;
            switch (grade)
            {
                case NCombineGrade.All: 
                    name = NUtil.Localize("Item_Type_All");
                    break;
                case NCombineGrade.Myth: 
                    name = NUtil.Localize("Label_Item_Grade_6");
                    break;
                case NCombineGrade.Legend: 
                    name = NUtil.Localize("Label_Item_Grade_5");
                    break;
                case NCombineGrade.Hero: 
                    name = NUtil.Localize("Label_Item_Grade_4");
                    break;
                case NCombineGrade.Rare: 
                    name = NUtil.Localize("Label_Item_Grade_3");
                    break;
            }

            if (string.IsNullOrEmpty(name))
                continue;

            m_SortName.Add(name);

            m_Sort.AddItem(name);
        }
    }

    /// <summary>
    /// Selects the popup item for the stored grade. For example, Legend is at position 2 in
    /// GradeSort, so m_SortName[2] is chosen. The category's first sort ability is then stored on
    /// the inventory.
    /// </summary>
    public void SetPopupList(NCombineCategory category)
    {
        if (null == m_Sort)
            return;

        if (m_SortName != null)
        {
            NCombineGrade sort_grade = NCombineGrade.All;
            if (NItemInven.sm_Instance != null) {
                sort_grade = NItemInven.sm_Instance.TryCombineGrade;
            }
            var newSortId = Array.FindIndex(GradeSort, s => s == sort_grade);
            if (newSortId >= 0 && newSortId < m_SortName.Count)
            {
                SetSortAbility(m_SortName[newSortId]);
            }
        }

        switch (category)
        {
            case NCombineCategory.Weapons:
                if (WeapoinSort != null)
                    SetSortAbility(WeapoinSort[0]);
                break;
            case NCombineCategory.Armors:
                if (AmorSort != null)
                    SetSortAbility(AmorSort[0]);
                break;
            case NCombineCategory.Accessory:
                if (AccessoriesSort != null)
                    SetSortAbility(AccessoriesSort[0]);
                break;
            case NCombineCategory.Etc:
                if (EtcSort != null)
                    SetSortAbility(EtcSort[0]);
                break;
        }        
    }

    /// <summary>
    /// Sets the popup only when the text matches an existing item, so an unknown name leaves the
    /// selection unchanged.
    /// </summary>
    public void SetSortAbility(string sortAbility)
    {
        if (m_Sort != null && m_Sort.items.Find(
            s => s.Equals(sortAbility)) != null)
        {
            m_Sort.Set(sortAbility);
        }
    }

    public void SetSortAbility(MakeItemSort sort)
    {
        if (NItemInven.sm_Instance != null)
        {
            if (NItemInven.sm_Instance.TryCombineAbility != sort)
            {
                NItemInven.sm_Instance.TryCombineAbility = sort;
            }
        }
    }

    /// <summary>
    /// A dirty inventory triggers a full item-list request and returns without rebuilding the list.
    /// Otherwise the popup's position is mapped to a grade; a changed grade clears the history and
    /// the selection and shows none. The snapshot is then filtered by page and then by the combine
    /// filter.
    /// </summary>
    public void UpdateCombineDataSort(bool refresh = false)
    {
        if (null == NItemInven.sm_Instance)
            return;

        if (NItemInven.sm_Instance.Dirty)
        {
            NSession.sm_Session.StartCoroutine(
                NSession.sm_Session.Process_ItemListAll()
            );

            return;
        }

        if (m_Sort != null && string.IsNullOrEmpty(m_Sort.value) == false)
        {
            int index = m_Sort.items.IndexOf(m_Sort.value);
            NCombineGrade oldGrade = NItemInven.sm_Instance.TryCombineGrade;

            if (index >= 0 && GradeSort != null &&
                index < GradeSort.Length)
            {
                NCombineGrade newGrade = GradeSort[index];
                if (oldGrade != newGrade)
                {
                    ClearHistory();

                    NItemInven.sm_Instance.SelectCombineData = null;
                    NItemInven.sm_Instance.TryCombineGrade = newGrade;

                    UpdateCombineDetail(null, true);
                }
            }
        }

        if (Datas == null)
            return;

        // The page test uses the same type grouping as UpdateTab, so an item type not listed there
        // lands on the Etc page.
        var filteredArray = Array.FindAll(Datas, s =>
        {
            var flag = false;
            if (s.m_ItemData != null) {
                switch (s.m_ItemData.m_ItemType) {
                    case NItemType.Weapon: flag = NItemInven.sm_Instance.TryCombinePage == NCombineCategory.Weapons; break;
                    case NItemType.Armor:
                    case NItemType.Gloves:
                    case NItemType.Shose: flag = NItemInven.sm_Instance.TryCombinePage == NCombineCategory.Armors; break;
                    case NItemType.Ring:
                    case NItemType.Necklace: flag = NItemInven.sm_Instance.TryCombinePage == NCombineCategory.Accessory; break;
                    default: flag = NItemInven.sm_Instance.TryCombinePage == NCombineCategory.Etc; break;
                }
            }
            if (flag == false)
                return false;

            return true;
        });

        var candidates = new List<NItemCombineData>();

        #region Filter by possible/possesion
        if (null!=filteredArray && filteredArray.Length > 0)
        {
            // Reused for every recipe and cleared before each check; y only receives the gold cost
            // and is not read.
            Dictionary<ulong, int> enhance_items = new Dictionary<ulong, int>();
            int y = 0;
            switch (NItemInven.sm_Instance.TryCombineFilter)
            {
                case NCombineFilter.Possible:
                    foreach (var x in filteredArray)
                    {
                        if (x != null && x.m_ItemData != null)
                        {
                            enhance_items.Clear();
                            var check = x.CombineCheck_I_G(NItemInven.sm_Instance.m_ItemMap, ref enhance_items, ref y, false);
                            if (check)
                            {
                                candidates.Add(x);
                            }
                        }
                    }
                    break;
                case NCombineFilter.Possesion:
                    foreach (var x in filteredArray)
                    {
                        if (x != null && x.m_ItemData != null)
                        {
                            enhance_items.Clear();
                            var check = x.CombinePossesion(NItemInven.sm_Instance.m_ItemMap, ref enhance_items);
                            if (check)
                                candidates.Add(x);
                        }
                    }
                    break;
                default:
                    foreach (var x in filteredArray)
                    {
                        if (x != null && x.m_ItemData != null)
                        {
                            candidates.Add(x);
                        }
                    }
                    break;
            }
        }
        #endregion

        // UpdateGui receives the filtered recipes; an empty array is passed when nothing matches.
        if (null != m_ListGui && null!=candidates)
            m_ListGui.UpdateGui(candidates.ToArray(), refresh);
    }

    #endregion

    /// <summary>
    /// True only while a cutscene is assigned and reports that it is playing.
    /// </summary>
    public bool IsPresentCut()
    {
        if (m_DirectCutscene != null && m_DirectCutscene.IsPlaying)
        {
            return true;
        }

        return false;
    }

    enum DirectStep
    {
        None = 0,
        Start,
        End,
    }
}
