/*
 * Runs the hero screen's two modes: a deck view (Deck) and a single-hero view (Detail). It builds
 * on NSceneHeroRootGui, swapping the header label and the mode-specific buttons, fading the deck
 * ability and deck edit panels, and sliding the hero inventory on or off screen. The selected hero
 * is not kept here; each method that needs it looks it up again from
 * NSession.sm_Session.SelectCardGuid through NCardTroopInven's troop dictionary. The detail
 * sub-panels (info, menu, ability, item frame) are spawned from prefabs and held in private
 * fields, and code that closes a panel sets its field back to null so later null checks can tell
 * whether the panel is live. Several panels are created in coroutines that wait for the end of the
 * frame, so their fields stay null until then.
 */
using System.Collections;
using UnityEngine;

public class NSceneHeroV3RootGui : NSceneHeroRootGui
{
    /// <summary>
    /// Alpha tween driven by ShowDeckAbility. SetHeroDetailMode fades it in for deck mode and out
    /// for detail mode.
    /// </summary>
    public TweenAlpha           m_TwAlphaDeckAbility;
    public TweenAlpha           m_TwAlphaDeckEdit;
    /// <summary>
    /// Deck summary panel. SetHeroDetailMode opens it only outside detail mode, and
    /// SetHeroDetailMode_Detail closes it.
    /// </summary>
    public NHeroDeckInfoGui     m_HeroDeckInfoGui;
    public UILabel              m_txModeName;
    /// <summary>
    /// Detail prefabs are instantiated under the matching parent objects below. The info panel and
    /// the item frame share m_HeroDetailInfoParent, which is why the info panel is hidden whenever
    /// the item frame opens.
    /// </summary>
    public GameObject           m_HeroDetailInfoGuiPrefab;
    public GameObject           m_HeroDetailMenuGuiPrefab;
    public GameObject           m_HeroDetailAbilityGuiPrefab;
    public GameObject           m_HeroDetailItemFrameGuiPrefab;

    /// <summary>
    /// Prefab pushed as a dialog by OpenDeckEditdlg.
    /// </summary>
    public GameObject           m_HeroDeckEditPrefab;
    public GameObject           m_HeroDeckInvenGuiPrefab;
    public GameObject           m_HeroDetailInfoParent;
    public GameObject           m_HeroDetailMenuParent;
    public GameObject           m_HeroDetailAbilityParent;
    public GameObject           m_HeroDeckInvenParent;

    /// <summary>
    /// Inventory toggle. OpenHeroInven writes its value and OnChange_HeroInven reads it back into
    /// ShowHeroInven, so setting the value alone does not move the panel.
    /// </summary>
    public UIToggle             m_TgHeroInven;

    /// <summary>
    /// Marker objects whose local positions are the end points of the inventory slide in
    /// ShowHeroInven: the on marker for the shown position, the off marker for the hidden one.
    /// </summary>
    public GameObject           m_wgtHeroInvenOn;      
    public GameObject           m_wgtHeroInvenOff;
    /// <summary>
    /// Last state applied by ShowHeroInven, which returns early when asked for the same state
    /// again. InitHeroDeckInven sets it to true before hiding the inventory so that this early
    /// return does not skip the first hide.
    /// </summary>
    protected bool              m_OpenHeroInven = false;

    /// <summary>
    /// One-shot sounds for the inventory slide. ShowHeroInven plays them only after its first call.
    /// </summary>
    public AudioClip            m_OpenSound;
    public AudioClip            m_CloseSound;

    /// <summary>
    /// Buttons swapped by SetHeroDetailMode. m_BattleTest and m_SkillMacro are active in deck mode;
    /// m_BattleTest_Detail, m_OpenForum and m_Costume are active in detail mode.
    /// </summary>
    public GameObject            m_BattleTest;
    public GameObject            m_BattleTest_Detail;
    public GameObject            m_OpenForum;
    public GameObject            m_SkillMacro;
    public GameObject            m_Costume;

    /// <summary>
    /// Previous/next hero buttons. UpdateNextPrepButton shows them only in detail mode and enables
    /// each one only when a neighbouring card exists in the sort order.
    /// </summary>
    public UIButton              m_btnPreHero;
    public UIButton              m_btnNextHero;

    /// <summary>
    /// Dialog path used by OpenLeaderDlg. When it is null or empty, the dialog is not opened.
    /// </summary>
    public string                       m_LeaderDlgPath;

    /// <summary>
    /// Troop ability panel, refreshed by UpdateGui with the current troop type.
    /// </summary>
    public NHeroDeckAbilityGui          m_HeroDeckAbilityGui;

    // hero detail
    private NHeroDetailInfoGui m_CurHeroDetailInfoGui;
    /// <summary>
    /// Ability panel, opened and closed by ToggleAbility. ClearHeroDetailGui does not close it, so
    /// it can stay open when the rest of the detail GUI is rebuilt.
    /// </summary>
    private NHeroDetailMenuGui m_CurHeroDetailMenuGui;
    private NUpdateAbilityInfo m_CurHeroDetailAbilityGui;
    private NHeroDetailItemFrameGui m_CurHeroDetailItemFrameGui;

    public NHeroDetailInfoGui CurHeroDetailInfoGui { get { return m_CurHeroDetailInfoGui; } }
    public NHeroDetailMenuGui CurHeroDetailMenuGui { get { return m_CurHeroDetailMenuGui; } }
    public NHeroDetailItemFrameGui CurHeroDetailItemFrameGui { get { return m_CurHeroDetailItemFrameGui; } }

    public GameObject       m_PanelTapMenu;     // 탭 메뉴

    /// <summary>
    /// Reset to false in Awake so the first ShowHeroInven call, made during setup, is silent.
    /// ShowHeroInven sets it to true afterwards.
    /// </summary>
    protected bool              m_bInvenSound = false;

    /// <summary>
    /// Side arrows, shown and hidden by ShowHeroInven with alternating states.
    /// </summary>
    public GameObject[]         m_SideArrow;        //  좌우 측면 화살표

    protected NNotice           m_saveNotice;
    protected GameObject        m_uiCam;
    /// <summary>
    /// Latched to true the first time detail mode is entered. From then on, detail mode shows the
    /// inventory's select box.
    /// </summary>
    protected bool              m_bSelect = false;

    /// <summary>
    /// Hidden in deck mode. BuildDetailGui shows it in detail mode and enables it only for cards
    /// that have a showcase id.
    /// </summary>
    public UIButton                m_BtnShowcase;

    //------------------------------------------------------------------------------        
    protected override void Awake()
    {
        base.Awake();

        // Makes sure the first inventory show or hide after the scene loads plays no sound.
        m_bInvenSound = false;
    }
    // ------------------------------------------------------------------------------
    protected override void Start()
    {
        base.Start();

        // Inventory setup is deferred to a coroutine so that it runs after this frame's Start
        // calls have finished.
        StartCoroutine(InitHeroDeckInven());
    }

    private IEnumerator InitHeroDeckInven()
    {
        // Waits for the end of the first frame before touching anchors and positions.
        yield return new WaitForEndOfFrame();

        UIRect deckRect = m_HeroDeckInvenParent.GetComponent<UIRect>();
        if (deckRect != null)
        {
            // Clears the parent's NGUI anchors so they do not override the position set below or
            // the slide tweens started by ShowHeroInven.
            deckRect.SetAnchor(null);
        }

        if (m_TgHeroInven && m_HeroDeckInvenParent && NHeroManager.sm_Instance)
        {
            // Places the inventory in its on-screen position as the starting point.
            m_HeroDeckInvenParent.transform.localPosition = m_wgtHeroInvenOn.transform.localPosition;

            // Deck mode opens the inventory through the toggle. Other modes set m_OpenHeroInven to
            // true first, so that ShowHeroInven(false) passes its same-state check and slides the
            // panel to the off position.
            if (m_HeroDetailMode == NHeroDetailMode.Deck)
            {
                m_TgHeroInven.value = true;
            }
            else
            {
                m_OpenHeroInven = true;
                m_TgHeroInven.value = false;
                ShowHeroInven(false);
            }
        }

        // Creates the inventory only when no NHeroDeckInvenGui singleton exists yet, so a second
        // one is not created.
        if (m_HeroDeckInvenGuiPrefab != null && m_HeroDeckInvenParent != null && NHeroDeckInvenGui.sm_Instance == null)
        {
            GameObject invenObj = NGuiBase.AddChild(m_HeroDeckInvenParent, m_HeroDeckInvenGuiPrefab);
            if (invenObj != null)
            {
                UIRect invenRect = invenObj.GetComponent<UIRect>();
                // Anchors the child's top and bottom to the parent, resolves the anchors once,
                // then detaches them. The child takes the parent's height once and is then left
                // free to move. InitDetailInfo, InitCurHeroDetailAbilityGui and InitHeroDetailItem
                // use the same sequence.
                invenRect.topAnchor.target = m_HeroDeckInvenParent.transform;
                invenRect.bottomAnchor.target = m_HeroDeckInvenParent.transform;

                invenRect.ResetAnchors();
                invenRect.UpdateAnchors();

                invenRect.SetAnchor(null);

                NHeroDeckInvenGui gui = invenObj.GetComponent<NHeroDeckInvenGui>();
                if (gui != null)
                {
                    // Sets the inventory to the default sort and clears the exclusion filters, so
                    // the list is not narrowed by master, guild, training, lock, troop, group or
                    // period state.
                    gui.SetPoupList(GameSort.SortTool.CardInvenDefault);
                    gui.SetFirstNewTopSort(true);
                    gui.SetExceptMasterCard(false);
                    gui.SetExceptSendGuild(false);
                    gui.SetExceptSendTraining(false);
                    gui.SetExceptLockCard(false);
                    gui.SetExceptionTroop(false);
                    gui.SetGroupCheck(false);
                    gui.SetExceptPeriod(false);
                    gui.SetExceptLockCard(false);

                    // Shows or hides the new inventory according to the open state worked out
                    // above.
                    gui.ShowHeroDeckInvenGui(m_OpenHeroInven, true);
                }
            }
        }
    }

    // ------------------------------------------------------------------------------
    public override void OpenDeckEditdlg()
    {
        // Exits quietly when the prefab or the hero manager is missing.
        if (m_HeroDeckEditPrefab == null || NHeroManager.sm_Instance == null)
            return;

        // The dialog is pushed before the selected card is looked up. With no selected card, the
        // dialog stays pushed and Init is never called.
        GameObject dlgObj = NHeroManager.sm_Instance.PushDialog(m_HeroDeckEditPrefab);
        if (dlgObj == null)
            return;

        NHeroDeckEditDlg deckEditdlg = dlgObj.GetComponent<NHeroDeckEditDlg>();
        if (deckEditdlg == null)
            return;

        NCardInstance CurrentSelectCardInst = null;

        if (NCardTroopInven.sm_Instance != null)
        {
            CurrentSelectCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
        }

        TroopType p_type = TroopType.Troop_Base;

        if (NHeroManager.sm_Instance != null)
            p_type = NHeroManager.sm_Instance.GetTroopType();

        // Initialises the edit dialog with the current troop type and the selected card.
        if (CurrentSelectCardInst != null)
            deckEditdlg.Init(p_type, CurrentSelectCardInst);
    }
    //------------------------------------------------------------------------------
    public override void SetHeroDetailMode_Detail()
    {
        // Forces detail mode without the same-mode early return or the deck-model fade that
        // SetHeroDetailMode uses. It also snaps the main camera to the detail position.
        m_HeroDetailMode = NHeroDetailMode.Detail;

        if (m_txModeName != null)
        {
            // Stages not listed here leave the label text unchanged. For the infinity stage, a
            // missing NInfiniteInven falls back to the angel tower label.
            switch (NSession.sm_Session.CurrentStage)
            {
                case NSceneStage.SceneStage_Hero:
                    m_txModeName.text = NUtil.Localize("Label_Hero_Detail");
                    break;
                case NSceneStage.SceneStage_ChallengeDeck:
                    m_txModeName.text = NUtil.Localize("Label_Challenge_Detail");
                    break;
                case NSceneStage.SceneStage_GuildDeck:
                    m_txModeName.text = NUtil.Localize("Label_Guild_Detail");
                    break;
                case NSceneStage.SceneStage_RaidDeck:
                    m_txModeName.text = NUtil.Localize("Label_Raid_Detail");
                    break;
                case NSceneStage.SceneStage_SurvivalDeck:
                    m_txModeName.text = NUtil.Localize("Label_DeathTemple_Deatil");
                    break;
                case NSceneStage.SceneStage_RoadTrialDeck:
                    m_txModeName.text = NUtil.Localize("Label_RoadTrial_Deatil");
                    break;
                case NSceneStage.SceneStage_InfinityDeck:
                    bool bAngelTower = true;
                    if( NInfiniteInven.sm_Instance != null)
                    {
                        bAngelTower = NInfiniteInven.sm_Instance.IsAngelTower;
                    }

                    if (bAngelTower == true)
                        m_txModeName.text = NUtil.Localize("Label_Infinity_Deatil");
                    else
                        m_txModeName.text = NUtil.Localize("Label_Dragon_Deatil");

                    break;
            }
        }       

        if (m_HeroDeckInfoGui != null)
        {
            m_HeroDeckInfoGui.OpneHeroDeckInfoGui(false);
        }     

        // m_DetailModeCollider comes from the base class and is active only in detail mode.
        if (m_DetailModeCollider != null)
            m_DetailModeCollider.SetActive(true);

        // Hides the deck panels and the inventory before rebuilding the detail panels, so both
        // sets are never shown together.
        ShowDeckAbility(false);        
        ShowDeckEdit(false);
        OpenHeroInven(false);

        // Clears before building so the info, menu and item frame panels are not left over from
        // the previous card.
        ClearHeroDetailGui();
        BuildDetailGui();

        if (NRtHeroManager.sm_RtInstance != null)
        {
            if (NRtHeroManager.sm_RtInstance.m_MainCamera != null)
            {
                // Moves the camera to the detail position and aims it at the detail target, then
                // switches the hero manager to the detail camera.
                NRtHeroManager.sm_RtInstance.m_MainCamera.transform.position = NRtHeroManager.sm_RtInstance.m_CamPosDetail.transform.position;
                NRtHeroManager.sm_RtInstance.m_MainCamera.SetCamTarget(NRtHeroManager.sm_RtInstance.m_CamTarDetail.transform);
            }

            NRtHeroManager.sm_RtInstance.SetHeroDetailCamera(true, true);
        }
    }
    //------------------------------------------------------------------------------
    public override void SetHeroDetailMode(NHeroDetailMode openDetailMode, bool heroInven = true, bool twoToggle = false)
    {
        // Re-entering the current mode does nothing in deck mode. In detail mode it rebuilds the
        // GUI for the currently selected card, resets DetailMode to -1, turns deck collision off
        // and plays the intro social animation. The previous/next hero handlers rely on this path.
        if (m_HeroDetailMode == openDetailMode)
        {
            if (openDetailMode == NHeroDetailMode.Detail)
            {               
                // 디테일 정보 GUI 표시
                ClearHeroDetailGui();
                BuildDetailGui();

                if (NRtHeroManager.sm_RtInstance != null)
                {
                    NRtHeroManager.sm_RtInstance.DetailMode = -1;
                    NRtHeroManager.sm_RtInstance.SetHeroDetailCamera(m_HeroDetailMode == NHeroDetailMode.Detail, false);
                    NRtHeroManager.sm_RtInstance.SetHeroDeckCollision(m_HeroDetailMode != NHeroDetailMode.Detail);

                    if (NConstants.sm_Instance != null && NRtHeroManager.sm_RtInstance.PlayerDetail != null && NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ai != null)
                        NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);
                }

                // When the select box is shown and the ability panel is open, the ability panel is
                // closed.
                if (NHeroDeckInvenGui.sm_Instance && m_bSelect)
                {
                    if (NHeroDeckInvenGui.sm_Instance.ShowSelectBox(true) && m_CurHeroDetailAbilityGui != null)
                    {
                        m_CurHeroDetailAbilityGui.OnClick_Close();
                    }
                }
            }

            return;
        }

        NHeroDetailMode lastDetailMode = m_HeroDetailMode;
        m_HeroDetailMode = openDetailMode;

        // 플레이어 영입은 페이드 효과 뺀다. (흰빛 처리)
        float fadeTime = 0.4f;
        // Arriving through the SessionAction_HeroDetail session action changes the transition.
        // Entering deck mode clears the action; any other mode skips the fade by setting fadeTime
        // to 0.
        if (NSession.sm_Session != null && NSession.sm_Session.SessionAction == NSessionAction.SessionAction_HeroDetail)
        {
            if (m_HeroDetailMode == NHeroDetailMode.Deck)
            {
                NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
            }
            else            
            {
                fadeTime = 0.0f;
                lastDetailMode = NHeroDetailMode.Deck;
            }
        }

        if (m_HeroDetailMode == NHeroDetailMode.Deck)
        {
            // Entering deck mode closes any open item info panel.
            if (NPanelItemInfoBaseGui.sm_Instance != null)
                NPanelItemInfoBaseGui.sm_Instance.OnClick_Close();
        }

        if (m_txModeName != null)
        {         
            // Detail mode uses the "_Detail"/"_Deatil" label keys and other modes use the
            // "_Manager" keys. Stages not listed leave the text unchanged.
            if (m_HeroDetailMode == NHeroDetailMode.Detail)
            {
                switch (NSession.sm_Session.CurrentStage)
                {
                    case NSceneStage.SceneStage_Hero:
                        m_txModeName.text = NUtil.Localize("Label_Hero_Detail");
                        break;
                    case NSceneStage.SceneStage_ChallengeDeck:
                        m_txModeName.text = NUtil.Localize("Label_Challenge_Detail");
                        break;
                    case NSceneStage.SceneStage_GuildDeck:
                        m_txModeName.text = NUtil.Localize("Label_Guild_Detail");
                        break;
                    case NSceneStage.SceneStage_RaidDeck:
                        m_txModeName.text = NUtil.Localize("Label_Raid_Detail");
                        break;
                    case NSceneStage.SceneStage_SurvivalDeck:
                        m_txModeName.text = NUtil.Localize("Label_DeathTemple_Deatil");
                        break;
                    case NSceneStage.SceneStage_RoadTrialDeck:
                        m_txModeName.text = NUtil.Localize("Label_RoadTrial_Deatil");
                        break;
                    case NSceneStage.SceneStage_InfinityDeck:
                        bool bAngelTower = true;
                        if (NInfiniteInven.sm_Instance != null)
                        {
                            bAngelTower = NInfiniteInven.sm_Instance.IsAngelTower;
                        }

                        if (bAngelTower == true)
                            m_txModeName.text = NUtil.Localize("Label_Infinity_Deatil");
                        else
                            m_txModeName.text = NUtil.Localize("Label_Dragon_Deatil");

                        break;
                }
            }
            else
            {
                switch (NSession.sm_Session.CurrentStage)
                {
                    case NSceneStage.SceneStage_Hero:
                        m_txModeName.text = NUtil.Localize("Label_Hero_Manager");
                        break;
                    case NSceneStage.SceneStage_ChallengeDeck:
                        m_txModeName.text = NUtil.Localize("Label_Challenge_Manager");
                        break;
                    case NSceneStage.SceneStage_GuildDeck:
                        m_txModeName.text = NUtil.Localize("Label_Guild_Manager");
                        break;
                    case NSceneStage.SceneStage_RaidDeck:
                        m_txModeName.text = NUtil.Localize("Label_Raid_Manager");
                        break;
                    case NSceneStage.SceneStage_SurvivalDeck:
                        m_txModeName.text = NUtil.Localize("Label_DeathTemple_Manager");
                        break;
                    case NSceneStage.SceneStage_RoadTrialDeck:
                        m_txModeName.text = NUtil.Localize("Label_RoadTrial_Manager");
                        break;
                    case NSceneStage.SceneStage_InfinityDeck:
                        bool bAngelTower = true;

                        if (NInfiniteInven.sm_Instance != null)
                        {
                            bAngelTower = NInfiniteInven.sm_Instance.IsAngelTower;
                        }

                        if (bAngelTower == true)
                            m_txModeName.text = NUtil.Localize("Label_Infinity_Manager");
                        else
                            m_txModeName.text = NUtil.Localize("Label_Dragon_Manager");
                        break;
                }
            }
        }            

        // Called after m_HeroDetailMode is updated, so the previous/next buttons follow the new
        // mode.
        UpdateNextPrepButton();

        // pcModel is true exactly when the new mode is Detail. The button, panel and collider
        // changes below all follow from it.
        bool pcModel = false;
    
        if (m_HeroDetailMode == NHeroDetailMode.Detail)
        {
            pcModel = true;
        }

        // 영지 에서 처음 로비에 진입 시 선택 박스 표시
        if (m_bSelect == false && pcModel == true)
        {
            m_bSelect = true;
        }

        // Refreshes the lock display on the detail info panel and the inventory.
        HeroLock(pcModel);

        // Detail mode shows the detail test, forum and costume buttons. Deck mode shows the battle
        // test and skill macro buttons and hides the showcase button.
        if (pcModel)
        {            
            if (m_BattleTest != null)
                m_BattleTest.SetActive(false);
            if (m_BattleTest_Detail != null)
                m_BattleTest_Detail.SetActive(true);
            if (m_OpenForum != null)
                m_OpenForum.SetActive(true);
            if (m_SkillMacro != null)
                m_SkillMacro.SetActive(false);
            if (m_Costume != null)
                m_Costume.SetActive(true);
        }
        else
        {
            if (m_BattleTest != null)
                m_BattleTest.SetActive(true);
            if (m_BattleTest_Detail != null)
                m_BattleTest_Detail.SetActive(false);
            if (m_OpenForum != null)
                m_OpenForum.SetActive(false);
            if (m_SkillMacro != null)
                m_SkillMacro.SetActive(true);
            if (m_Costume != null)
                m_Costume.SetActive(false);

            // The showcase button is hidden only here. BuildDetailGui shows it again for a
            // selected card.
            if (m_BtnShowcase != null)
                m_BtnShowcase.gameObject.SetActive(false);

        }

        if (pcModel)
        {
            if (NHeroDeckInfoGui.sm_Instance)
            {
                // Entering detail mode clears the deck info panel's troop list.
                NHeroDeckInfoGui.sm_Instance.ClearTroopInGuiList();
            }
        }

        if (pcModel == false)
        {
            // Leaving detail mode closes the ability panel.
            if (m_CurHeroDetailAbilityGui != null)
                m_CurHeroDetailAbilityGui.OnClick_Close();
        }

        if (m_HeroDeckInfoGui != null)
            m_HeroDeckInfoGui.OpneHeroDeckInfoGui(!pcModel);

        if (NHeroDeckInvenGui.sm_Instance)
        {
            // The select box is shown only in detail mode after m_BattleTest_Detail... after
            // m_bSelect has latched to true.
            if (m_bSelect && pcModel)
                NHeroDeckInvenGui.sm_Instance.ShowSelectBox(true);
            else
                NHeroDeckInvenGui.sm_Instance.ShowSelectBox(false);
        }          

        if (m_DetailModeCollider != null)
            m_DetailModeCollider.SetActive(pcModel);

        // The deck ability panel fades in for every mode except Detail.
        bool abilityShow = m_HeroDetailMode == NHeroDetailMode.Detail ? false : true;

        ShowDeckAbility(abilityShow);        
        ShowDeckEdit(false);
        OpenHeroInven(m_HeroDetailMode == NHeroDetailMode.Detail ? false : true);

        // Detail panels are cleared in both directions. In detail mode this method does not call
        // BuildDetailGui; it only starts loading the selected hero's model assets.
        ClearHeroDetailGui();

        UpdateCampType();

        if (NRtHeroManager.sm_RtInstance)
        {
            // Fades the deck model. fadeTime is 0 when arriving through the hero detail session
            // action.
            NRtHeroManager.sm_RtInstance.FadeDeckModel(m_HeroDetailMode == NHeroDetailMode.Detail, fadeTime);
        }

        // 디테일 정보 GUI 표시
        if (m_HeroDetailMode == NHeroDetailMode.Detail)
        {
            NCardInstance CurrentSelectCardInst = null;

            if (NCardTroopInven.sm_Instance != null)
            {
                CurrentSelectCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
            }

            if (CurrentSelectCardInst != null)
            {
                // The costume index is passed on with the card data and the successor flag to
                // select the model variant to load.
                uint costumeIndex = (uint)CurrentSelectCardInst.BaseInfo.costume_index;
                NHeroManager.sm_Instance.StartInstanceAssetModelLoading(CurrentSelectCardInst.m_CardData, (int)costumeIndex, CurrentSelectCardInst.IsSuccessor);
            }
        }
        else
        {
            // In deck mode BuildDetailGui despawns the detail player, restores the deck camera and
            // turns deck collision back on.
            BuildDetailGui();
        }
    }

    /// <summary>
    /// Starts the fade from the widget's current alpha, so a fade reversed midway continues without
    /// a jump. For example, at alpha 0.4 with show false, the tween runs from 0.4 to 0. Without a
    /// UIWidget, the tween starts from the fully opposite value.
    /// </summary>
    public void ShowDeckAbility(bool show)
    {
        if (m_TwAlphaDeckAbility != null)
        {
            UIWidget uiWidget = m_TwAlphaDeckAbility.gameObject.GetComponent<UIWidget>();
            if (uiWidget != null)
            {
                m_TwAlphaDeckAbility.from = uiWidget.color.a;
            }
            else
            {
                if (show)
                    m_TwAlphaDeckAbility.from = 0;
                else
                    m_TwAlphaDeckAbility.from = 1;
            }

            if (show)
            {
                m_TwAlphaDeckAbility.to = 1;
            }
            else
            {
                m_TwAlphaDeckAbility.to = 0;
            }

            // Resetting tweenFactor to 0 and enabling the tween restarts it from its start value.
            m_TwAlphaDeckAbility.tweenFactor = 0.0f;
            m_TwAlphaDeckAbility.enabled = true;
        }
    }

    /// <summary>
    /// Same fade logic as ShowDeckAbility, applied to the deck edit panel.
    /// </summary>
    public void ShowDeckEdit(bool show)
    {
        if (m_TwAlphaDeckEdit != null)
        {
            UIWidget uiWidget = m_TwAlphaDeckEdit.gameObject.GetComponent<UIWidget>();
            if (uiWidget != null)
            {
                m_TwAlphaDeckEdit.from = uiWidget.color.a;
            }
            else
            {
                if (show)
                    m_TwAlphaDeckEdit.from = 0;
                else
                    m_TwAlphaDeckEdit.from = 1;
            }

            if (show)
            {
                m_TwAlphaDeckEdit.to = 1;
            }
            else
            {
                m_TwAlphaDeckEdit.to = 0;
            }

            m_TwAlphaDeckEdit.tweenFactor = 0.0f;
            m_TwAlphaDeckEdit.enabled = true;
        }
    }

    //------------------------------------------------------------------------------
    private void ClearHeroDetailGui()
    {
        if (m_CurHeroDetailInfoGui != null)
        {
            m_CurHeroDetailInfoGui.OnNotify_Close();
            m_CurHeroDetailInfoGui = null;
        }

        if (m_CurHeroDetailMenuGui != null)
        {
            m_CurHeroDetailMenuGui.OnNotify_Close();
            m_CurHeroDetailMenuGui = null;
        }

        if (m_CurHeroDetailItemFrameGui != null)
        {
            m_CurHeroDetailItemFrameGui.OnNotify_Close();
            m_CurHeroDetailItemFrameGui = null;
        }
    }
   
    //------------------------------------------------------------------------------
    public override void BuildDetailGui()
    {
        // Outside detail mode this only despawns the detail player, sets the deck camera and turns
        // deck collision on.
        if (m_HeroDetailMode != NHeroDetailMode.Detail)
        {
            if (NRtHeroManager.sm_RtInstance != null)
                NRtHeroManager.sm_RtInstance.SpawnPlayerDetail(null);

            if (NRtHeroManager.sm_RtInstance != null)
            {
                NRtHeroManager.sm_RtInstance.SetHeroDetailCamera(m_HeroDetailMode == NHeroDetailMode.Detail, true);
                NRtHeroManager.sm_RtInstance.SetHeroDeckCollision(m_HeroDetailMode != NHeroDetailMode.Detail);
            }

            return;
        }

        // 슬롯인벤토리  
        if (NHeroSellInfoGui.sm_Instance != null)
            NHeroSellInfoGui.sm_Instance.OnClick_Close();
        if (NHeroDecompositionGui.sm_Instance != null)
            NHeroDecompositionGui.sm_Instance.OnClick_Close();


        NCardInstance CurrentSelectCardInst = null;

        if (NCardTroopInven.sm_Instance != null)
        {
            CurrentSelectCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
        }

        // When the card's data is marked dirty, this asks the session to fetch fresh detail info
        // for the card and returns without building anything here.
        if (CurrentSelectCardInst != null && CurrentSelectCardInst.DirtyFlag == true && NSession.sm_Session != null)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardDetailInfo(CurrentSelectCardInst.Card_Seq));
            return;
        }

        // 캐릭터 생성 
        if (CurrentSelectCardInst != null && NRtHeroManager.sm_RtInstance != null )
        {
            // Respawns the detail player only when the current one belongs to a different card.
            // Re-entering detail mode for the same card keeps the existing model.
            if (NRtHeroManager.sm_RtInstance.PlayerDetail != null)
            {
                if (NRtHeroManager.sm_RtInstance.PlayerDetail.CardInst != CurrentSelectCardInst)
                {
                    NRtHeroManager.sm_RtInstance.SpawnPlayerDetail(CurrentSelectCardInst);
                }
            }
            else
            {
                NRtHeroManager.sm_RtInstance.SpawnPlayerDetail(CurrentSelectCardInst);
            }
        }

        if (NRtHeroManager.sm_RtInstance != null)
        {
            // Switches to the detail camera and turns deck collision off while the detail view is
            // active.
            NRtHeroManager.sm_RtInstance.SetHeroDetailCamera(m_HeroDetailMode == NHeroDetailMode.Detail, true);
            NRtHeroManager.sm_RtInstance.SetHeroDeckCollision(m_HeroDetailMode != NHeroDetailMode.Detail);
        }

        NPlayer PlayerDetail = null;

        if (NRtHeroManager.sm_RtInstance != null)
        {
            PlayerDetail = NRtHeroManager.sm_RtInstance.PlayerDetail;
        }     

        // The info panel is created at the end of the frame by a coroutine, while the menu below
        // is created immediately.
        OpenDetailInfo(CurrentSelectCardInst);

        if (CurrentSelectCardInst != null)
        {
            // 디테일 메뉴 GUI 표시
            if (m_HeroDetailMenuGuiPrefab != null)
            {
                // Closes any existing menu before a new one is created for this card.
                if (m_CurHeroDetailMenuGui != null)
                {
                    m_CurHeroDetailMenuGui.OnClick_Close();
                    m_CurHeroDetailMenuGui = null;
                }

                GameObject menuObj = NGuiBase.AddChild(m_HeroDetailMenuParent, m_HeroDetailMenuGuiPrefab);
                if (menuObj != null)
                {
                    m_CurHeroDetailMenuGui = (NHeroDetailMenuGui)menuObj.GetComponent<NHeroDetailMenuGui>();
                    if (m_CurHeroDetailMenuGui != null)
                    {
                        m_CurHeroDetailMenuGui.Init(CurrentSelectCardInst, PlayerDetail);
                    }
                }
            }
        }
                
        // An open ability panel is given the ability data of the newly built player.
        if (PlayerDetail != null && m_CurHeroDetailAbilityGui != null)
        {
            m_CurHeroDetailAbilityGui.Ability = PlayerDetail.m_Ability;
        }

        if (CurrentSelectCardInst != null && CurrentSelectCardInst.m_CardData != null && m_BtnShowcase != null)
        {
            m_BtnShowcase.gameObject.SetActive(true);
            // The button is shown for any selected card with data, but it is clickable only when
            // m_ShowcaseId is greater than 0.
            m_BtnShowcase.isEnabled = CurrentSelectCardInst.m_CardData.m_ShowcaseId > 0;            
        }
    }
    //------------------------------------------------------------------------------
    public void OpenDetailInfo(NCardInstance cardInst)
    {
        // Needs both a card and the prefab. It closes the item frame and the old info panel,
        // because they share the same parent, before the coroutine creates the new info panel.
        if (cardInst != null && m_HeroDetailInfoGuiPrefab != null)
        {
            if (m_CurHeroDetailItemFrameGui != null)
            {
                m_CurHeroDetailItemFrameGui.OnNotify_Close();
                m_CurHeroDetailItemFrameGui = null;
            }

            if (m_CurHeroDetailInfoGui != null)
            {
                m_CurHeroDetailInfoGui.OnNotify_Close();
                m_CurHeroDetailInfoGui = null;
            }

            StartCoroutine(InitDetailInfo(cardInst));
        }
    }

    private IEnumerator InitDetailInfo(NCardInstance cardInst)
    {
        // Until this wait finishes, m_CurHeroDetailInfoGui is null, so UpdateGui and HeroLock skip
        // the info panel during that window.
        yield return new WaitForEndOfFrame();

        GameObject heroDetailInfoObj = NGuiBase.AddChild(m_HeroDetailInfoParent, m_HeroDetailInfoGuiPrefab);
        if (heroDetailInfoObj != null)
        {
            m_CurHeroDetailInfoGui = (NHeroDetailInfoGui)heroDetailInfoObj.GetComponent<NHeroDetailInfoGui>();
            if (m_CurHeroDetailInfoGui != null)
            {
                UIRect itemRect = m_CurHeroDetailInfoGui.GetComponent<UIRect>();
                // Sizes the panel to its parent once, then detaches the anchors, as in
                // InitHeroDeckInven.
                itemRect.topAnchor.target = m_HeroDetailInfoParent.transform;
                itemRect.bottomAnchor.target = m_HeroDetailInfoParent.transform;

                itemRect.ResetAnchors();
                itemRect.UpdateAnchors();

                itemRect.SetAnchor(null);

                NPlayer PlayerDetail = null;

                if (NRtHeroManager.sm_RtInstance != null)
                {
                    PlayerDetail = NRtHeroManager.sm_RtInstance.PlayerDetail;
                }

                // PlayerDetail can be null here if no detail player has been spawned yet.
                m_CurHeroDetailInfoGui.Init(cardInst, PlayerDetail);
            }
        }
    }
    //------------------------------------------------------------------------------
    public void SetActiveDetailInfo(bool active)
    {
        // Showing the info panel first closes the item frame, which occupies the same parent.
        // Hiding it leaves the item frame alone.
        if (active == true && m_CurHeroDetailItemFrameGui != null)
        {
            m_CurHeroDetailItemFrameGui.OnClick_Close();
            m_CurHeroDetailItemFrameGui = null;
        }

        if (m_CurHeroDetailInfoGui != null)
            m_CurHeroDetailInfoGui.SetActiveDetailInfo(active);
    }
    //------------------------------------------------------------------------------
    public override void UpdateGui()
    {
        NCardInstance CurrentSelectCardInst = null;

        // Skips the card lookup when the selected GUID is null or empty.
        if (NCardTroopInven.sm_Instance != null && string.IsNullOrEmpty(NSession.sm_Session.SelectCardGuid) == false)
        {
            CurrentSelectCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
        }


        NPlayer PlayerDetail = null;

        if (NRtHeroManager.sm_RtInstance != null)
        {
            PlayerDetail = NRtHeroManager.sm_RtInstance.PlayerDetail;
        }

        // The info and menu panels are re-initialised only when both a card and a detail player
        // exist. The ability, item frame and deck ability panels below are refreshed regardless.
        if (CurrentSelectCardInst != null && PlayerDetail != null)
        {
            if (m_CurHeroDetailInfoGui != null)
            {
                m_CurHeroDetailInfoGui.Init(CurrentSelectCardInst, PlayerDetail);
            }

            if (m_CurHeroDetailMenuGui != null)
            {
                m_CurHeroDetailMenuGui.Init(CurrentSelectCardInst, PlayerDetail);
            }
        }        

        if (m_CurHeroDetailAbilityGui != null)
        {
            m_CurHeroDetailAbilityGui.StartUpdateGuiCo();
        }

        if (m_CurHeroDetailItemFrameGui != null)
        {
            m_CurHeroDetailItemFrameGui.UpdateGui();
        }

        if (m_HeroDeckAbilityGui != null)
        {
            // Uses NHeroManager.sm_Instance without a null check.
            m_HeroDeckAbilityGui.UpdateHeroDeckAbilityGui(NHeroManager.sm_Instance.GetTroopType(), false);
        }
    }

    // ------------------------------------------------------------------------------
    public override void UpdateUnLockGui()
    {
        // Unlike UpdateGui, this calls Init on the info panel even when the card or the player is
        // null, then rechecks the menu's period state.
        NCardInstance CurrentSelectCardInst = null;

        if (NCardTroopInven.sm_Instance != null)
        {
            CurrentSelectCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
        }


        NPlayer PlayerDetail = null;

        if (NRtHeroManager.sm_RtInstance != null)
        {
            PlayerDetail = NRtHeroManager.sm_RtInstance.PlayerDetail;
        }

        if (m_CurHeroDetailInfoGui != null)
        {
            m_CurHeroDetailInfoGui.Init(CurrentSelectCardInst, PlayerDetail);
        }

        if (m_CurHeroDetailMenuGui != null)
        {
            m_CurHeroDetailMenuGui.PeriodCheck(CurrentSelectCardInst);
        }
    }
    //------------------------------------------------------------------------------
    public void OpenLeaderDlg(NCardInstance leadCardInst)
    {
        // Checks run in this order: a null card opens an error box; a card with the same Card_Seq
        // as the master card opens the leader error; a missing path or hero manager returns
        // without a message.
        if (leadCardInst == null)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Incorrect_Information"));
            return;
        }

        // Master Card인 경우 
        NCardInstance masterCardInst = null;

        if (NUserInstance.sm_Instance != null)
        {
            masterCardInst = NUserInstance.sm_Instance.MasterCardInst;
        }

        if (masterCardInst != null)
        {
            if (masterCardInst.Card_Seq == leadCardInst.Card_Seq)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_LeaderSetErr_Name"), NUtil.Localize("Message_Hero_LeaderSetErr"));
                return;
            }
        }

        if (string.IsNullOrEmpty(m_LeaderDlgPath) == true)
            return;

        if (NHeroManager.sm_Instance == null)
            return;

        // Loads the leader dialog by path with the Mortality_LoadStep caching type, then fills it
        // with the chosen card.
        GameObject dlgObj = NHeroManager.sm_Instance.PushDialog(m_LeaderDlgPath, GameLoad.CachingType.Mortality_LoadStep);
        if (dlgObj == null)
            return;

        NPanelLeaderDlg dlg = dlgObj.GetComponent<NPanelLeaderDlg>();
        if (dlg != null)
        {
            dlg.UpdateLeaderDlg(leadCardInst);
        }
    }

    //------------------------------------------------------------------------------
    public override void ToggleAbility()
    {
        // Closes the ability panel if it is open. Otherwise it opens the panel, but only when a
        // detail player exists to supply the ability data.
        if (m_CurHeroDetailAbilityGui != null)
        {
            m_CurHeroDetailAbilityGui.OnClick_Close();
            m_CurHeroDetailAbilityGui = null;
        }
        else
        {
            if (NRtHeroManager.sm_RtInstance != null && NRtHeroManager.sm_RtInstance.PlayerDetail != null)
            {
                StartCoroutine(InitCurHeroDetailAbilityGui());
            }
        }
    }

    private IEnumerator InitCurHeroDetailAbilityGui()
    {
        // The panel is created one frame end later, so m_CurHeroDetailAbilityGui stays null until
        // then.
        yield return new WaitForEndOfFrame();

        if (m_HeroDetailAbilityGuiPrefab != null)
        {
            if (m_HeroDetailAbilityParent != null)
            {
                // Rechecked after the wait. If two toggles start coroutines in the same frame, the
                // first one creates the panel and the second sees a non-null field and skips, so
                // only one panel is created.
                if (m_CurHeroDetailAbilityGui == null)
                {
                    GameObject abilityObj = NGuiBase.AddChild(m_HeroDetailAbilityParent, m_HeroDetailAbilityGuiPrefab);
                    if (abilityObj != null)
                    {
                        UIRect abilityRect = abilityObj.GetComponent<UIRect>();
                        abilityRect.topAnchor.target = m_HeroDetailAbilityParent.transform;
                        abilityRect.bottomAnchor.target = m_HeroDetailAbilityParent.transform;

                        abilityRect.ResetAnchors();
                        abilityRect.UpdateAnchors();

                        abilityRect.SetAnchor(null);

                        m_CurHeroDetailAbilityGui = abilityObj.GetComponent<NUpdateAbilityInfo>();
                        if (m_CurHeroDetailAbilityGui != null)
                        {
                            // Binds the panel to the detail player's ability data.
                            m_CurHeroDetailAbilityGui.Ability = NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ability;
                        }
                    }
                }
            }
        }
    }
    
    //------------------------------------------------------------------------------
    public override void OpenItemInven()
    {
        // Works only in detail mode. It replaces any open item frame and hides the info panel
        // before the frame is created at the end of the frame.
        if (m_HeroDetailMode == NHeroDetailMode.Detail)
        {
            if (m_CurHeroDetailItemFrameGui != null)
            {
                m_CurHeroDetailItemFrameGui.OnClick_Close();
                m_CurHeroDetailItemFrameGui = null;
            }

            if (m_CurHeroDetailInfoGui != null)
            {
                m_CurHeroDetailInfoGui.SetActiveDetailInfo(false);
            }

            StartCoroutine(InitHeroDetailItem());
        }        
    }

    private IEnumerator InitHeroDetailItem()
    {
        yield return new WaitForEndOfFrame();

        // Rechecked after the wait so that calls made in the same frame create only one frame.
        if (m_CurHeroDetailItemFrameGui == null)
        {
            if (m_HeroDetailItemFrameGuiPrefab != null)
            {
                // Uses the info panel's parent, which is why the info panel is hidden again once
                // the frame exists.
                GameObject itemObj = NGuiBase.AddChild(m_HeroDetailInfoParent, m_HeroDetailItemFrameGuiPrefab);
                if (itemObj != null)
                {
                    m_CurHeroDetailItemFrameGui = (NHeroDetailItemFrameGui)itemObj.GetComponent<NHeroDetailItemFrameGui>();
                    if (m_CurHeroDetailItemFrameGui != null)
                    {
                        UIRect itemRect = m_CurHeroDetailItemFrameGui.GetComponent<UIRect>();
                        itemRect.topAnchor.target = m_HeroDetailInfoParent.transform;
                        itemRect.bottomAnchor.target = m_HeroDetailInfoParent.transform;

                        itemRect.ResetAnchors();
                        itemRect.UpdateAnchors();

                        itemRect.SetAnchor(null);
                    }

                    if (m_CurHeroDetailInfoGui != null)
                    {
                        m_CurHeroDetailInfoGui.SetActiveDetailInfo(false);
                    }
                }
            }
        }
    }
    //------------------------------------------------------------------------------
    public void CloseItemInven()
    {
        // Closes only the item frame. SetActiveDetailInfo(true) is the path that also shows the
        // info panel again.
        if (m_CurHeroDetailItemFrameGui != null)
        {
            m_CurHeroDetailItemFrameGui.OnClick_Close();
            m_CurHeroDetailItemFrameGui = null;
        }
    }
    // ------------------------------------------------------------------------------
    public override bool CheckOpenInven()
    {
        // Returns true once the item frame exists. During the frame in which InitHeroDetailItem is
        // still waiting, it returns false.
        if (m_CurHeroDetailItemFrameGui != null)
            return true;

        return false;
    }    
    // ------------------------------------------------------------------------------
    public override void UpdateCampType()
    {
        // Uses NCardTroopInven.sm_Instance and NUserInstance.sm_Instance without null checks.
        TroopType troopType = NCardTroopInven.sm_Instance.SelectedTroopType;
        NTroopsNo troopNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;
        NFormationType campType = NCardTroopInven.sm_Instance.GetCampFormation(troopType, troopNo);

        // A troop with no formation is shown as FormationType_32.
        if (campType == NFormationType.FormationType_None)
            campType = NFormationType.FormationType_32;

        int level = NUserInstance.sm_Instance.GetCampTypeLevel(campType);

        // A level of 0 or less is displayed as 1.
        if (level <= 0)
        {
            level = 1;
        }

        if (m_HeroCampLevel)
        {
            m_HeroCampLevel.text = level.ToString();
        }

        string campName = NConstants.GetCampName(campType);

        if (m_HeroCampType)
        {
            m_HeroCampType.text = campName;
        }
    }
    //------------------------------------------------------------------------------
    public void OpenHeroInven(bool show)
    {
        // Sets only the toggle value. The panel moves when OnChange_HeroInven passes that value to
        // ShowHeroInven.
        if (m_TgHeroInven)
        {
            m_TgHeroInven.value = show;
        }
    }
    //------------------------------------------------------------------------------
    public void OnChange_HeroInven()
    {
        if (m_TgHeroInven)
        {
            ShowHeroInven(m_TgHeroInven.value);
        }
    }
    //------------------------------------------------------------------------------
    public void ShowHeroInven(bool show)
    {
        // Repeat requests for the current state are ignored, which also skips the sound and the
        // inventory GUI update.
        if (m_OpenHeroInven == show)
            return;

        // Slides from the panel's current position, so reversing during a slide continues from
        // where the panel is. Without a TweenPosition the panel does not move, but the state and
        // sounds below still change.
        TweenPosition tweenPos = m_HeroDeckInvenParent.GetComponent<TweenPosition>();
        if (tweenPos != null)
        {
            if (show)
            {
                tweenPos.from = m_HeroDeckInvenParent.transform.localPosition;
                tweenPos.to = m_wgtHeroInvenOn.transform.localPosition;
                tweenPos.tweenFactor = 0.0f;

                tweenPos.enabled = true;
            }
            else
            {
                tweenPos.from = m_HeroDeckInvenParent.transform.localPosition;
                tweenPos.to = m_wgtHeroInvenOff.transform.localPosition;
                tweenPos.tweenFactor = 0.0f;

                tweenPos.enabled = true;
            }
        }

        // Silent on the first call after Awake, then plays the open or close sound.
        if (m_bInvenSound == true)
        {
            if (show == true)
            {
                if (NAudioManager.sm_Instance != null && m_OpenSound != null)
                    NAudioManager.sm_Instance.Play(m_OpenSound, Vector3.zero, name, NAudioManager.AudioKind.oneshot);
            }
            else
            {
                if (NAudioManager.sm_Instance != null && m_CloseSound != null)
                    NAudioManager.sm_Instance.Play(m_CloseSound, Vector3.zero, name, NAudioManager.AudioKind.oneshot);
            }
        }

        m_bInvenSound = true;
        m_OpenHeroInven = show;

        if (NHeroDeckInvenGui.sm_Instance != null)
        {
            // Passes the new visibility to the inventory GUI and refreshes its contents.
            NHeroDeckInvenGui.sm_Instance.ShowHeroDeckInvenGui(show, false);
            NHeroDeckInvenGui.sm_Instance.UpdateInvenoGui();
        }        

        if (m_SideArrow != null)
        {
            // Arrow states alternate, starting opposite to show. For three arrows, show false
            // gives active, inactive, active; show true gives inactive, active, inactive.
            bool isShow = !show ? true : false;

            for (int i = 0; i < m_SideArrow.Length; ++i)
            {
                m_SideArrow[i].SetActive(isShow);
                isShow = isShow ? false : true;
            }
        }
    }
    //------------------------------------------------------------------------------
    public void ShowHeroInvenFinish()
    {
        if (m_OpenHeroInven == true)
        {
        }
    }
    // ------------------------------------------------------------------------------
    public void OnClick_HeroLock()
    {
        // Uses NCardTroopInven and the session without null checks.
        NCardInstance CurrentSelectCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
        if (CurrentSelectCardInst != null)
        {
            if (CurrentSelectCardInst.IsLock == true)
            {
                // A locked card sends 0 to unlock it; an unlocked card sends 1 to lock it.
                StartCoroutine(NSession.sm_Session.Process_CardLockOrUnLock(CurrentSelectCardInst.CardGuid, 0));
            }
            else
            {
                StartCoroutine(NSession.sm_Session.Process_CardLockOrUnLock(CurrentSelectCardInst.CardGuid, 1));
            }
        }
    }
    //------------------------------------------------------------------------------
    public override void HeroLock(bool show = true, NCardInstance cardInst = null)
    {
        if (m_CurHeroDetailInfoGui != null)
        {
            m_CurHeroDetailInfoGui.UpdateCardLock();
        }

        if (NHeroDeckInvenGui.sm_Instance != null)
        {
            NHeroDeckInvenGui.sm_Instance.UpdateHeroDeckInven(cardInst);
        }
    }
    //------------------------------------------------------------------------------
    public void OnClick_OpenForum()
    {
        NCardInstance CurrentSelectCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
        if (CurrentSelectCardInst != null)
        {
            // Opens the hero forum page for the card's index.
            NForumWebpage.OpenForum(NForumWebpage.ForumType.Forum_Hero, (int)CurrentSelectCardInst.m_CardIndex);
        }
    }
    //------------------------------------------------------------------------
    public void OnClick_AutoTroop()
    {
        // Auto troop is refused with a message while the sell or decomposition panel is open.
        if(NHeroSellInfoGui.sm_Instance != null)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_SELL_TROOP_AUTO"));
            return;
        }

        if (NHeroDecompositionGui.sm_Instance != null)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_DECOMPOSITION_TROOP_AUTO"));
            return;
        }

        if (NHeroManager.sm_Instance != null)
        {
            NHeroManager.sm_Instance.PushDialog("bundle/gui/hero/NPanelAutoDeckDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
            // Sets the troop number only when the dialog singleton exists after the push.
            if (NPanelAutoDeckDlg.sm_Instance != null)
            {
                NPanelAutoDeckDlg.sm_Instance.SelectedTroopsNo = NCardTroopInven.sm_Instance.GetTroopsNo();
            }
        }
    }
    //------------------------------------------------------------------------
    public void OnClick_SkillMacro()
    {
        if (NManagerBase.sm_BaseInstance != null)
        {
            // Pushes the skill macro dialog through the base manager instance rather than the hero
            // manager.
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/hero/NPanelSkillMacroDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
    }
    // ------------------------------------------------------------------------------
    public void OnClick_Costume()
    {
        if (NHeroManager.sm_Instance != null)
            NHeroManager.sm_Instance.ChangeToCostume();
    }
    // -----------------------------------------------------------------------------
    public void OnClick_PrepHero()
    {
        if (NCardTroopInven.sm_Instance == null || NSession.sm_Session == null)
            return;

        // Looks up the previous card in the current sort order. A null or empty result leaves the
        // selection unchanged.
        string prepCardGuid = NCardTroopInven.sm_Instance.FindPrepSortCard(NSession.sm_Session.SelectCardGuid);
        if (string.IsNullOrEmpty(prepCardGuid) == false)
        {
            NSession.sm_Session.SelectCardGuid = prepCardGuid;

            // Already in detail mode, this goes through the same-mode branch, which rebuilds the
            // detail view for the new card. That branch returns before updating the buttons, so
            // the call below is needed.
            SetHeroDetailMode(NHeroDetailMode.Detail);

            UpdateNextPrepButton();
        }
    }

    // ------------------------------------------------------------------------------
    public void OnClick_NextHero()
    {
        if (NCardTroopInven.sm_Instance == null || NSession.sm_Session == null)
            return;

        // Same as OnClick_PrepHero, moving forward in the sort order.
        string nextCardGuid = NCardTroopInven.sm_Instance.FindNextSortCard(NSession.sm_Session.SelectCardGuid);
        if (string.IsNullOrEmpty(nextCardGuid) == false)
        {
            NSession.sm_Session.SelectCardGuid = nextCardGuid;

            SetHeroDetailMode(NHeroDetailMode.Detail);
            UpdateNextPrepButton();
        }
    }

    // ------------------------------------------------------------------------------
    public void UpdateNextPrepButton()
    {
        bool buttonShow = false;

        // The previous/next buttons are visible only in detail mode. In deck mode they are hidden
        // and their enabled state is left unchanged.
        if (m_HeroDetailMode == NHeroDetailMode.Detail)
            buttonShow = true;

        // prep
        {
            if (m_btnPreHero != null)
            {
                m_btnPreHero.gameObject.SetActive(buttonShow);

                if (buttonShow == true)
                {
                    bool buttonEnable = false;
                    if (NCardTroopInven.sm_Instance != null && NSession.sm_Session != null)
                        buttonEnable = (NCardTroopInven.sm_Instance.FindPrepSortCard(NSession.sm_Session.SelectCardGuid) != null);

                    m_btnPreHero.isEnabled = buttonEnable;

                    // Applies the matching colour state immediately instead of tweening to it.
                    m_btnPreHero.SetState(buttonEnable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
                }
            }
        }

        // next
        {
            if (m_btnNextHero != null)
            {
                m_btnNextHero.gameObject.SetActive(buttonShow);
                if (buttonShow == true)
                {
                    bool buttonEnable = false;
                    if (NCardTroopInven.sm_Instance != null && NSession.sm_Session != null)
                        buttonEnable = (NCardTroopInven.sm_Instance.FindNextSortCard(NSession.sm_Session.SelectCardGuid) != null);

                    m_btnNextHero.isEnabled = buttonEnable;

                    m_btnNextHero.SetState(buttonEnable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
                }
            }
        }
    }

    public void OnClick_Showcase()
    {
        // Does nothing while the showcase content is locked for the user.
        if (NUserInstance.IsLockContent(NPolicyLockContent.ShowCase))
            return;

        if (NHeroManager.sm_Instance)
        {
            NHeroManager.sm_Instance.ChangeToShowcase();
        }
    }
}
