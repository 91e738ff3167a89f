/*
 * Drives the invade scene's root UI. It switches between an Info panel and a Troop panel, starting
 * from a static one-shot mode reservation read in Start. Back steps from Troop to Info and then
 * leaves the stage. Troop mode fills the troop widgets and builds a fresh hero deck inventory.
 * Each frame it refreshes the login time and sends an invade info request when asked. The match
 * and consecutive-invade buttons pass through confirmation boxes for an active shield and for full
 * gold ore storage before the session or inventory request is made. The troop selection found at
 * Start is written back on destroy.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

public class NSceneInvadeRootGui : NSceneRootGuiBase
{
    public static NSceneInvadeRootGui sm_Instance = null;

    public enum eMode { Info = 0, Troop, Max }

    /// <summary>
    /// Static, so it can be set before this scene opens. Check_ModeReservation reads it once and
    /// resets it to Info.
    /// </summary>
    public static eMode m_ModeReservation = eMode.Info;
    public static eMode ModeReservation { get { return m_ModeReservation; } set { m_ModeReservation = value; } }

    protected eMode Current_Mode { get; set; }

    public UILabel m_lbBack;
    /// <summary>
    /// Indexed by eMode: entry 0 is the Info panel and entry 1 is the Troop panel.
    /// </summary>
    public UnityEngine.GameObject[] m_ModeGuis;
    /// <summary>
    /// Entry i shows troop number i + 1.
    /// </summary>
    public NInvadeTroopGui[] m_InvadeTroopGuiList;

    public UnityEngine.GameObject m_HeroDeckInvenGuiParent = null;
    public UnityEngine.GameObject m_HeroDeckInvenGuiPrefab = null;
    protected UnityEngine.GameObject m_HeroDeckInvenGuiObj = null;

    public NInvadeInfoGui m_InvadeInfoGui;
    public string m_HeroTroopInGuiPath;

    /// <summary>
    /// Holds the widgets made by UpdateInvadeTroopIn. ClearTroopInGuiList destroys them all.
    /// </summary>
    protected List<UnityEngine.GameObject> m_TroopInGuiList;
    public List<UnityEngine.GameObject> TroopInGuiList { get { return m_TroopInGuiList; } }

    private NPanelInvadeGatherDlg m_InvadeGaterDlg = null;
    public NPanelInvadeGatherDlg InvadeGaterDlg {get {return m_InvadeGaterDlg;}}

    /// <summary>
    /// The selection from Start, put back on destroy so that changes made in this scene do not
    /// carry over.
    /// </summary>
    private NTroopsNo m_RestoreTroopNo;
    private int m_TabIndex = 0;
    public int TabIndex { get { return m_TabIndex; } }

    /// <summary>
    /// Set from outside and consumed, then cleared, by the next Update.
    /// </summary>
    private bool m_RefreshInfo = false;
    public bool RefreshInfo { set { m_RefreshInfo = value; } }

    protected override void Awake()
    {
        base.Awake();
        sm_Instance = this;

        // Created in Awake because Start can already reach ClearTroopInGuiList through the Info
        // mode setup.
        m_TroopInGuiList = new List<UnityEngine.GameObject>();
    }
    protected override void Start()
    {
        base.Start();

        if (NCardTroopInven.sm_Instance != null)
        {
            m_RestoreTroopNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;
        }
        Check_ModeReservation();
    }
    protected override void OnDestroy()
    {
        if (NCardTroopInven.sm_Instance != null)
        {
            NCardTroopInven.sm_Instance.SelectedTroopsNo = m_RestoreTroopNo;
        }
        base.OnDestroy();
        sm_Instance = null;
    }
    void Update()
    {
        if (NUserInstance.sm_Instance != null)
            NUserInstance.sm_Instance.UpdateChangeLoginTime();

        UpdateGather();
    }
    /// <summary>
    /// From Troop this goes back to Info. From Info it hands off to the invade manager.
    /// </summary>
    public void ChangeToPreSceneStage()
    {
        if (Current_Mode > eMode.Info)// 모드 전환.
        {
            Check_ModeReservation((int)Current_Mode - 1);
        }
        else
        {
            if (NInvadeManager.sm_Instance != null)// 스테이지 씬 전환.
            {
                NInvadeManager.sm_Instance.ChangeToPreSceneStage();
            }
        }
    }

    /// <summary>
    /// force_index 를 입력해 주면 강제로 모드 변경.
    /// </summary>
    public void Check_ModeReservation(int force_index = -1)
    {
        // An out-of-range index is ignored and the stored reservation is used. A value of 1 forces
        // Troop, a value of 5 is ignored.
        if (force_index >= 0 && force_index < (int)eMode.Max)
        {
            ModeReservation = (eMode)force_index;
        }

        // The reservation is read and then reset, so it applies to a single mode change only.
        eMode mode = ModeReservation;
        if (ModeReservation != eMode.Info)
        {
            ModeReservation = eMode.Info;
        }

        SetModeGui(mode);
    }
    protected void SetModeGui(eMode mode)
    {
        Current_Mode = mode;
        int mode_index = (int)Current_Mode;
        // Only the panel at the mode index stays active. The activeSelf check skips needless
        // SetActive calls.
        for (int i = 0; i < m_ModeGuis.Length; i++)
        {
            if (m_ModeGuis[i] == null) continue;

            bool setActive = (i == mode_index);

            if (m_ModeGuis[i].activeSelf != setActive)
                m_ModeGuis[i].SetActive(setActive);
        }
        UpdateModeGui();
    }

    public void UpdateModeGui()
    {
        switch (Current_Mode)
        {
            case eMode.Info:
                {
                    // Leaving for Info destroys any troop widgets created in Troop mode.
                    ClearTroopInGuiList();
                    UpdateGuiInfo();

                    if (m_lbBack)
                        m_lbBack.text = NUtil.Localize("Label_Invade");
                }
                break;
            case eMode.Troop:
                {
                    UpdateTroopList();

                    if (m_lbBack)
                        m_lbBack.text = NUtil.Localize("Label_Invade_Manager");

                    // Without the prefab or the parent, Troop mode still shows its troops and
                    // label but gets no deck inventory.
                    if(m_HeroDeckInvenGuiPrefab == null || m_HeroDeckInvenGuiParent == null)
                        return;

                    // The old instance is destroyed first, so entering Troop mode again does not
                    // stack copies.
                    if(m_HeroDeckInvenGuiObj != null)
                    {
                        UnityEngine.Object.Destroy(m_HeroDeckInvenGuiObj);
                        m_HeroDeckInvenGuiObj = null;
                    }

                    m_HeroDeckInvenGuiObj = NGuiBase.AddChild(m_HeroDeckInvenGuiParent, m_HeroDeckInvenGuiPrefab, false);
                    if(m_HeroDeckInvenGuiObj != null)
                    {
                        // The top and bottom are anchored to the parent and the anchors are
                        // applied once. SetAnchor with null then removes the anchors, so the rect
                        // keeps that layout without following the parent afterwards.
                        UIRect right = m_HeroDeckInvenGuiObj.GetComponent<UIRect>();
                        right.topAnchor.target = m_HeroDeckInvenGuiParent.transform;
                        right.bottomAnchor.target = m_HeroDeckInvenGuiParent.transform;
                        right.ResetAnchors();
                        right.UpdateAnchors();
                        right.SetAnchor((UnityEngine.Transform)null);

                        NHeroDeckInvenGui heroDeckInvenGui = m_HeroDeckInvenGuiObj.GetComponent<NHeroDeckInvenGui>();
                        if (heroDeckInvenGui != null)
                        {
                            // The filters are set before UpdateHeroDeckInven, so the first fill
                            // already uses them.
                            heroDeckInvenGui.SetPoupList(GameSort.SortTool.CardInvenDefault);
                            heroDeckInvenGui.SetExceptMasterCard(false);
                            heroDeckInvenGui.SetExceptSendGuild(true);
                            heroDeckInvenGui.SetExceptSendTraining(true);
                            heroDeckInvenGui.SetGroupCheck(false);
                            heroDeckInvenGui.SetExceptPeriod(false);
                            heroDeckInvenGui.SetExceptEndPeriod(false);
                            heroDeckInvenGui.SetExceptionTroop(false);
                            heroDeckInvenGui.SetExceptLockCard(false);
                            heroDeckInvenGui.SetExceptionMaxLevel(false);

                            heroDeckInvenGui.UpdateHeroDeckInven();
                        }
                    }
                }
                break;
        }
    }

    public void UpdateGuiInfo()
    {
        if (m_InvadeInfoGui != null)
            m_InvadeInfoGui.UpdateGui();
    }

    public void UpdateTroopList()
    {
        if (m_InvadeTroopGuiList != null && NCardTroopInven.sm_Instance != null)
        {
            for (int i = 0; i < m_InvadeTroopGuiList.Length; ++i)
            {
                // Passes the whole troop dictionary together with troop number i + 1, with no move
                // mode.
                if (m_InvadeTroopGuiList[i] != null)
                    m_InvadeTroopGuiList[i].UpdateInvadeTroopGui(NCardTroopInven.sm_Instance.TroopDic, (NTroopsNo)(i + 1), false);
            }
        }
    }
    private void UpdateGather()
    {
        // One coroutine per flag set, no matter how many frames pass before Update sees it.
        if (m_RefreshInfo)
        {
            m_RefreshInfo = false;
            if (NSession.sm_Session)
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InvadeInfo());
        }
    }

    /// <summary>
    /// If the shield end time is later than the server time (local time when there is no session),
    /// the shield release is confirmed first. If gold ore is at or above storage max, that is
    /// confirmed too. Otherwise the search starts at once.
    /// </summary>
    public void OnClick_FindTheMatch()
    {
        System.DateTime time = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
        if (NInvadeInven.sm_Instance.m_ShieldTime > time)
        {
            NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_Invade_Shield_Release"), new NEventDelegate(this, "OnFindTheMatch_ShieldRelease_Yes"), null);
            return;
        }
        if (NInvadeInven.sm_Instance.m_Gold_Ore >= NInvadeInven.sm_Instance.GetGoldOreStorageMax())
        {
            NYNMessageBoxV2.OpenMessageBox(NUtil.Localize("Label_Invade"), NUtil.Localize("Message_Invade_Already_GoldOre_Max"), this, "OnFindTheMatch_Yes");
            return;
        }
        OnFindTheMatch_Yes();
    }
    /// <summary>
    /// Second step after the shield confirmation, repeating the gold ore check.
    /// </summary>
    public void OnFindTheMatch_ShieldRelease_Yes()
    {
        if (NInvadeInven.sm_Instance.m_Gold_Ore >= NInvadeInven.sm_Instance.GetGoldOreStorageMax())
        {
            NYNMessageBoxV2.OpenMessageBox(NUtil.Localize("Label_Invade"), NUtil.Localize("Message_Invade_Already_GoldOre_Max"), this, "OnFindTheMatch_Yes");
            return;
        }
        OnFindTheMatch_Yes();
    }
    /// <summary>
    /// Clears the revenge state and the previous target before asking the session for a new match.
    /// </summary>
    public void OnFindTheMatch_Yes()
    {
        if (NInvadeInven.sm_Instance != null)
        {
            NInvadeInven.sm_Instance.IsRevengeState = false;
            NInvadeInven.sm_Instance.InvadeTargetInfo.Clear();
        }

        if (NSession.sm_Session)
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InvadeFindMatch(false));
    }

    public void ClearTroopInGuiList()
    {
        foreach (UnityEngine.GameObject obj in m_TroopInGuiList)
        {
            UnityEngine.Object.Destroy(obj);
        }
        m_TroopInGuiList.Clear();
    }

    /// <summary>
    /// Loads the widget prefab from m_HeroTroopInGuiPath. An empty path or a failed load leaves the
    /// current widgets in place. It then clones one widget per deck slot for each troop, with slot
    /// and troop numbers starting at 1. Troop index 1, slot 0 gives InitTroopIn(1, troop 2).
    /// </summary>
    public void UpdateInvadeTroopIn(bool forMove)
    {
        UnityEngine.GameObject o = null;
        if (!string.IsNullOrEmpty(m_HeroTroopInGuiPath))
            o = AssetLoader.LoadAsset<UnityEngine.GameObject>(m_HeroTroopInGuiPath, true, GameLoad.CachingType.Mortality_LoadStep);

        if (!o)
            return;

        ClearTroopInGuiList(); //일단 다지워안해서 미리 뺐음.

        if (m_InvadeTroopGuiList == null)
            return;

        for (int troop = 0; troop < m_InvadeTroopGuiList.Length; ++troop)
        {
            NInvadeTroopGui temp = m_InvadeTroopGuiList[troop];
            if (temp == null)
                continue;
            for (int deckslot = 0; deckslot < temp.m_DeckParentList.Length; ++deckslot)
            {
                // At most three slots per troop, even if more parents exist.
                if(deckslot >= 3)
                    break;

                UnityEngine.GameObject parent = temp.m_DeckParentList[deckslot];
                if (parent == null)
                    continue;

                UnityEngine.GameObject child = NGuiBase.AddChild(parent, o, false);
                if (child != null)
                {
                    NHeroTroopInGui troopIn = child.GetComponent<NHeroTroopInGui>();
                    if (troopIn != null)
                    {
                        troopIn.InitTroopIn(deckslot + 1, (NTroopsNo)(troop + 1));
                    }
                    m_TroopInGuiList.Add(child);
                }
            }
        }
    }

    public void SetDeckInfoGui(NTroopsNo troopsNo, int deckSlot)
    {

        // The troop number becomes an index: troop 1 is entry 0. Anything out of range is ignored.
        int troop = ((int)troopsNo) - 1;
        if (troop>=0 && troop < m_InvadeTroopGuiList.Length)
        {
            NInvadeTroopGui temp = m_InvadeTroopGuiList[troop];

            if (temp != null && NCardTroopInven.sm_Instance != null)
            {
                temp.UpdateInvadeTroopGui(NCardTroopInven.sm_Instance.TroopDic, troopsNo, false);
            }
        }
    }

    /// <summary>
    /// Refreshes only the entry for this card, not the whole inventory.
    /// </summary>
    public void UpdateHeroDeckInvenGui(NCardInstance cardInst)
    {
        if(m_HeroDeckInvenGuiObj != null && cardInst != null)
        {
            NHeroDeckInvenGui heroDeckInvenGui = m_HeroDeckInvenGuiObj.GetComponent<NHeroDeckInvenGui>();
            if(heroDeckInvenGui != null)
            {
                NUpdateCardInstInfo cardInstGui = heroDeckInvenGui.FindCharCardGui(cardInst);
                if (cardInstGui != null)
                    cardInstGui.UpdateByCardInst();
            }
        }
    }
    public void OnClick_TroopMode()
    {
        Check_ModeReservation((int)eMode.Troop);
    }

    public void OnClick_OpenGatheringEnhance()
    {
        if (NInvadeManager.sm_Instance != null)
        {
            NInvadeManager.sm_Instance.PushDialog("bundle/gui/invade/NPanelInvadeGatheEnhanceDlg.prefab");
        }
    }
    public void OnClick_OpenGather()
    {
        if(NInvadeManager.sm_Instance != null)
        {
            UnityEngine.GameObject gameOb = NInvadeManager.sm_Instance.PushDialog("bundle/gui/invade/NPanelInvadeGatherDlg.prefab");
            if (gameOb != null)
            {
                // Keeps the component, which InvadeGaterDlg exposes to other code.
                m_InvadeGaterDlg = gameOb.GetComponent<NPanelInvadeGatherDlg>();
            }
        }
    }
    public void OnClick_AutoTroop(int troopNo)
    {
        if (NInvadeManager.sm_Instance != null)
        {
            NInvadeManager.sm_Instance.PushDialog("bundle/gui/hero/NPanelAutoDeckDlg.prefab");
            // Setting the troop depends on the pushed dialog having already assigned its static
            // instance.
            if (NPanelAutoDeckDlg.sm_Instance != null)
            {
                NPanelAutoDeckDlg.sm_Instance.SelectedTroopsNo = (NTroopsNo)troopNo;
            }
        }
    }

    /// <summary>
    /// Chain of confirmations: shield release, then AskShieldRelease_Yes, then the gold ore max
    /// check, then the AskAutoSet confirmation, and finally AutoSet.
    /// </summary>
    public void OnClick_Consecutively()
    {
        System.DateTime time = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
        if (NInvadeInven.sm_Instance.m_ShieldTime > time)
        {
            NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_Invade_Shield_Release"), new NEventDelegate(this, "AskShieldRelease_Yes"), null);
            return;
        }
        AskShieldRelease_Yes();
    }

    public void AskShieldRelease_Yes()
    {
        if(NInvadeInven.sm_Instance.m_Gold_Ore >= NInvadeInven.sm_Instance.GetGoldOreStorageMax())
        {
            NYNMessageBoxV2.OpenMessageBox(NUtil.Localize("Label_Invade"), NUtil.Localize("Message_Invade_Already_GoldOre_Max"), this, "AskAutoSet");
            return;
        }
        AskAutoSet();
    }
    public void AskAutoSet()
    {
        NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Invade_Consecutively_condition"), new NEventDelegate(this, "AutoSet"), null);
    }

    /// <summary>
    /// Sets up repeat play for Invade with two stop conditions, the maximum repeat count and
    /// GoldOreMax with a value of 1, and then starts automatic matching.
    /// </summary>
    public void AutoSet()
    {
        if (NRepeatGameInven.sm_Instance != null)
        {
            NRepeatGameInven.sm_Instance.SetRepeatGame(NGameMode.Invade);
            NRepeatGameInven.sm_Instance.AddStopOption(NRepeatGameInven.RepeatStopOption.StopOption.RepeatCount, NConstants.INVADE_REPEAT_COUNT_MAX);
            NRepeatGameInven.sm_Instance.AddStopOption(NRepeatGameInven.RepeatStopOption.StopOption.GoldOreMax, 1);
        }

        if (NInvadeInven.sm_Instance != null)
        {
            NInvadeInven.sm_Instance.AutoInvadeMatch();
        }
    }
}
