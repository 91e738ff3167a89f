/*
 * Shows one hero card's details: its stats, lock state, remaining time-limited period, the troops
 * it belongs to, and troop buttons matching whether it is in the deck being edited. Init binds a
 * card and a player and drives the rest: it fills the detail block, starts the period countdown,
 * copies the lock flag from the inventory, and toggles troop markers and buttons. Update then
 * ticks the countdown each frame while m_bPeriod is set. The click handlers forward to the hero
 * scene root, the session's server coroutines or new dialogs, and several return early when no
 * card is bound.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NHeroDetailInfoGui : NGuiBase {
    //{{---------------------------------------------------------트롭 카드 정보
    public static NHeroDetailInfoGui        sm_Instance = null;

    private NCardInstance                   m_CardInst;
    private NPlayer                         m_Player;

    public NUpdateCardInstInfo              m_CardInfo;
    public NUpdateAbilityInfo               m_AbilityInfo;
    public UISprite                         m_spPeriod;
    
    public UITable[]						m_Tables;

    public UISprite                         m_spLock;
    public UISprite                         m_spUnLock;
    public UILabel                          m_labelLock;

    public UILabel							m_lbPeriodTime;
    /// <summary>
    /// Last remaining period in seconds seen by UpdatePriodTime, stored there as 0 or more; the
    /// label is rebuilt only when this changes or reaches 0.
    /// </summary>
    public double							m_PeriodTime = 0;
    /// <summary>
    /// True only while a countdown runs; InitPeriod sets it only when both the period sprite and
    /// label exist, which lets UpdatePriodTime use the label without a null check.
    /// </summary>
    public bool                             m_bPeriod = false;

    public GameObject                       m_DetailInfoObj;
    public GameObject                       m_MoreFrameObj;
    public GameObject                       m_EditFrameObj;
    public GameObject                       m_LockFrameObj;

    public GameObject                       m_BtnFrameObj;

    public UIGrid                           m_Grid;
    public UISprite                         m_Troop_Base;
    public GameObject                       m_Troop_Pvp;
    public GameObject                       m_Troop_Invade;
    public GameObject                       m_Troop_Guild;
    public GameObject                       m_Troop_Raid;
    public GameObject                       m_Troop_Road;
    public GameObject                       m_Troop_Tower;
    public GameObject                       m_Troop_Dragon;

    public GameObject                       m_btnTroopIn;
    public GameObject                       m_btnTroopOut;
    public GameObject                       m_btnTroopOutAll;
    public GameObject                       m_btnSwap;

    void Awake(){
	    sm_Instance = this;
    }

    protected override void Start(){
        base.Start();
    }

    protected override void OnDestroy(){
        base.OnDestroy();
        sm_Instance = null;
    }

    void Update(){
        if (m_bPeriod) {
            UpdatePriodTime();
        }
    }
    
    // HeroGui에서 호출
    public void Init( NCardInstance cardInst, NPlayer nPlayer ) {
        // A null card stops the countdown and skips every refresh, leaving the widgets as they
        // were.
        m_CardInst = cardInst;
        m_Player = nPlayer;
        if ( m_CardInst == null ) {
            m_bPeriod = false;
            return;
        }

        // 리스트에서 갔을때 레벨 표출
        if (m_DetailInfoObj != null)
        {
            // While the equipment inventory panel is open, the detail block is hidden and its card
            // and ability widgets are not rebound.
            if ( NPanelItemInvenGui.sm_Instance != null )
            {
                //장비 인벤 중일때는 이 부분은 비 활성화
                m_DetailInfoObj.SetActive(false);
            }
            else
            {
                // Under the V3 root the block's active state is left as it is; under any other
                // root it is forced on.
                NSceneHeroV3RootGui tmpV3RootGui = NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui;
                if (tmpV3RootGui == null)
                {
                    m_DetailInfoObj.SetActive(true);
                }
                if ( m_CardInfo != null && cardInst != null ) {
                    m_CardInfo.Card_Inst = cardInst;
                }

                // The ability shown here is the given player's, whereas SetHeroDetailInfo takes it
                // from the real-time hero manager.
                if ( m_AbilityInfo != null && nPlayer != null ) {
                    m_AbilityInfo.Ability = nPlayer.m_Ability;
                }
            }
        }

        // The tables are repositioned after the period and lock widgets are toggled, so the layout
        // uses their new visibility.
        InitPeriod();
        UpdateCardLock();

        if ( m_Tables != null ) {
            foreach ( UITable item in m_Tables ) {
                if ( item == null ) {
                    continue;
                }

                item.Reposition();
            }	
        }

        if ( m_Grid != null ) {
            // Each marker is shown only when the card has troop info for that type; a card in PvP
            // and Raid troops shows those two markers and no others.
            NetCardTroopInfo tBaseTroop = m_CardInst.BaseInfo.FindCardTroopInfo(TroopType.Troop_Base);
            bool bBase = tBaseTroop != null ? true : false;
            bool bPvp = m_CardInst.BaseInfo.FindCardTroopInfo(TroopType.Troop_Pvp) != null ? true : false;
            bool bInvade = m_CardInst.BaseInfo.FindCardTroopInfo(TroopType.Troop_Invade) != null ? true : false;
            bool bRaid = m_CardInst.BaseInfo.FindCardTroopInfo(TroopType.Troop_Raid) != null ? true : false;
            bool bGuild = m_CardInst.BaseInfo.FindCardTroopInfo(TroopType.Troop_GuildGate) != null ? true : false;
            bool bRoad = m_CardInst.BaseInfo.FindCardTroopInfo(TroopType.Troop_RoadTrial) != null ? true : false;
            bool bTower = m_CardInst.BaseInfo.FindCardTroopInfo(TroopType.Troop_Tower) != null ? true : false;
            bool bDragon = m_CardInst.BaseInfo.FindCardTroopInfo(TroopType.Troop_Dragon) != null ? true : false;

            if ( m_Troop_Base != null ) {
                m_Troop_Base.gameObject.SetActive(bBase);
            }
            if ( m_Troop_Pvp != null ) {
                m_Troop_Pvp.SetActive(bPvp);
            }
            if ( m_Troop_Invade != null ) {
                m_Troop_Invade.SetActive(bInvade);
            }
            if ( m_Troop_Guild != null ) {
                m_Troop_Guild.SetActive(bGuild);
            }
            if ( m_Troop_Raid != null ) {
                m_Troop_Raid.SetActive(bRaid);
            }
            if ( m_Troop_Road != null ) {
                m_Troop_Road.SetActive(bRoad);
            }
            if ( m_Troop_Tower != null ) {
                m_Troop_Tower.SetActive(bTower);
            }
            if ( m_Troop_Dragon != null ) {
                m_Troop_Dragon.SetActive(bDragon);
            }

            bool bTroopIn = false;
            List<NCardInstance> tTroopList = null;
            // The deck checked is the one being edited: the hero manager's troop type with the
            // inventory's selected troop number.
            if ( NCardTroopInven.sm_Instance != null && NHeroManager.sm_Instance != null ) {
                tTroopList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(NHeroManager.sm_Instance.GetTroopType(), NCardTroopInven.sm_Instance.SelectedTroopsNo);
            }

            //부대에 없을 시에 부대 넣기 버튼을 보여준다. 부대에 있으면 부대 빼기가 보여진다.
            if ( tTroopList != null && !string.IsNullOrEmpty( NSession.sm_Session.SelectCardGuid ) ) {
                // The card compared is the session's SelectCardGuid, not m_CardInst, converted to
                // ulong to match card_seq.
                NCardInstance tTroopCard = tTroopList.Find( card => (ulong)card.BaseInfo.card_seq == Convert.ToUInt64( NSession.sm_Session.SelectCardGuid ) );
                if ( tTroopCard != null ) {
                    bTroopIn = true;
                }
            }

            // Either Troop In or Troop Out with Swap is shown, never both; Troop Out All starts
            // hidden and can only be turned on below.
            if ( m_btnTroopOutAll ) {
                m_btnTroopOutAll.SetActive(false);
            }
            if ( m_btnTroopIn ) {
                m_btnTroopIn.SetActive(!bTroopIn);
            }
            if ( m_btnTroopOut ) {
                m_btnTroopOut.SetActive(bTroopIn);
            }
            if ( m_btnSwap ) {
                m_btnSwap.SetActive(bTroopIn);
            }
            // When the card is not in this deck but is found in any troop list, Troop Out All is
            // shown as well.
            if ( !bTroopIn ) {
                List<NCardInstance> TroopList = NCardTroopInven.sm_Instance.TroopDic.TroopTotalList();
                if ( TroopList != null && !string.IsNullOrEmpty( NSession.sm_Session.SelectCardGuid ) ) {
                    NCardInstance tTroopCard = TroopList.Find( card => (ulong)card.BaseInfo.card_seq == Convert.ToUInt64( NSession.sm_Session.SelectCardGuid ) );
                    if ( tTroopCard != null && m_btnTroopOutAll ) {
                        m_btnTroopOutAll.SetActive(true);
                    }
                }
            }

            m_Grid.Reposition();
        }
    }

    /// <summary>
    /// Rebuilds the player's ability values first, then restarts the ability widget's refresh
    /// coroutine so it reads the rebuilt numbers; without a player nothing happens.
    /// </summary>
    public void UpdateDetailAbility() {
        if ( m_Player != null ) {
            // 플레이어 어빌리티 정보를 갱신한다
            m_Player.BuildPlayerAbility();

            if ( m_AbilityInfo != null ) {
                m_AbilityInfo.StartUpdateGuiCo();
            }
        }
    }

    //----------------------------------------------------
    public void OnClick_DetailAbility() {
        if ( NSceneHeroRootGui.sm_Instance != null ) {
            NSceneHeroRootGui.sm_Instance.ToggleAbility();
        }
    }

    // 덱 편집
    public void OnClick_DeckEdit() {
        if ( NSceneHeroRootGui.sm_Instance ) {
            NSceneHeroRootGui.sm_Instance.OpenDeckEditdlg();
        }
    }
    // 리더 세팅(오픈 닫기)
    public void OnClick_Leader() {
        if ( m_CardInst == null ) {
            return;
        }

        // The leader dialog opens only for a card with a leader skill whose period has not ended,
        // and only under the V3 root; the other cases show a notice or do nothing.
        NSkillInstance skillInstance = m_CardInst.GetSkillInst(NSKillInstType.Skill_Leader);
        if ( skillInstance == null ) {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_HeroLeader_0004"), null, string.Empty);
            return;
        }

        if (m_CardInst.GetPeriodEndCheck()) {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Period_MSG_CantBeingLeader"), null, string.Empty);
            return;
        }

        NSceneHeroV3RootGui tmpV3RootGui = NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui;
        if ( tmpV3RootGui != null ) {
            tmpV3RootGui.OpenLeaderDlg(m_CardInst);
        }
    }

    public void OnClick_CardLock() {
        if ( m_CardInst != null ) {
            // A locked card sends 0 and an unlocked one sends 1; the coroutine runs on this panel,
            // so Unity stops it if the panel is destroyed or deactivated first.
            if ( m_CardInst.IsLock ) {
                StartCoroutine( NSession.sm_Session.Process_CardLockOrUnLock( m_CardInst.CardGuid, 0 ) );
            }
            else {
                StartCoroutine( NSession.sm_Session.Process_CardLockOrUnLock( m_CardInst.CardGuid, 1 ) );
            }
        }
    }

    //부대 넣기
    public void OnClick_TroopIn() {
        if ( m_CardInst == null ) {
            return;
        }

        //부대에 넣을 수 없는 무사라면 진행하지 않는다.
        if ( !NCardTroopInven.sm_Instance.CheckTroopIn( m_CardInst ) ) {
            return;
        }

        // 무사 카드 부대 넣기(배열 및 ui에 해당 무사 세팅)
        if ( NSceneHeroRootGui.sm_Instance != null && NSceneHeroRootGui.sm_Instance.HeroDetailMode == NSceneHeroRootGui.NHeroDetailMode.Detail ) {
            
            bool bCamDirect = false;
            // Only when a real-time hero manager exists and the session is in HeroDetail: the
            // action is switched to None for the spawn list and direct detail camera calls, then
            // set back to HeroDetail.
            if ( NRtHeroManager.sm_RtInstance != null && NSession.sm_Session.SessionAction == NSessionAction.SessionAction_HeroDetail ) {
                NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
                bCamDirect = true;
            }

            if ( bCamDirect ) {
                NRtHeroManager.sm_RtInstance.SetSpawnDeckList(NRtHeroManager.sm_RtInstance.m_SpawnTroopsNo);
                NRtHeroManager.sm_RtInstance.SetCameraForDirectDetail();
                NSession.sm_Session.SessionAction = NSessionAction.SessionAction_HeroDetail;
            }

            // The mode becomes Deck whenever the root was in Detail mode, whether or not the
            // camera step ran.
            NSceneHeroRootGui.sm_Instance.SetHeroDetailMode(NSceneHeroRootGui.NHeroDetailMode.Deck);
        }

        // Afterwards, in this order, the deck info panel refreshes, the player select GUI is
        // hidden and the troop edit camera is set.
        if ( NHeroDeckInfoGui.sm_Instance != null ) {
            NHeroDeckInfoGui.sm_Instance.UpdateTroopIn();
        }

        // 부대에 넣을 떄 ui를 끈다
        if ( NRtHeroManager.sm_RtInstance != null ) {
            NRtHeroManager.sm_RtInstance.SetActivePlayerSelectGui(false);
        }

        //부대 편집 카메라로 전환
        if ( NRtHeroManager.sm_RtInstance != null ) {
            NRtHeroManager.sm_RtInstance.SetTroopEditCamera();
        }
    }

    //부대 뺴기
    public void OnClick_TroopOut() {
        if ( m_CardInst == null ) {
            return;
        }

        if ( NSession.sm_Session != null ) {
            // In guild castle editing, only the guild master may remove a card, and not while the
            // guild is at war.
            if ( NSession.sm_Session.SessionAction == NSessionAction.SessionAction_GuildCastleEdit ) {
                
                //권한, 길드 전쟁중일 때는 값을 뽑지 못한다.
                if ( NGuildInven.sm_Instance.IsMaster == false ) {
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Guild_Troop_Auth_Master"), null, string.Empty);
                    return;
                }
                else if ( NGuildInven.sm_Instance.MyGuildInst != null && NGuildInven.sm_Instance.MyGuildInst.War_State == NGuildWarState.War ) {
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Guild_Troop_Impossible_GuildWar"), null, string.Empty);
                    return;
                }
            }

            // 무사 카드 빼기
            NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_TroopsCardChange(m_CardInst, NHeroManager.sm_Instance.GetTroopType(), NCardTroopInven.sm_Instance.SelectedTroopsNo, 0) );
        }
    }

    //부대에서 해당 영웅만 제외하기
    public void OnClick_TroopOutAll() {
        GameObject go = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/hero/NTranscendCheckGui.prefab");
        // The check dialog is initialised only when both the dialog and a bound card exist.
        if ( go != null && m_CardInst != null ) {
            NTranscendCheckGui tNGui = go.GetComponent<NTranscendCheckGui>();
            tNGui.InitGui(m_CardInst);
        }
    }

    //무사 대사 보기
    public void OnClick_Emotion() {
        if ( m_CardInst == null ) {
            return;
        }

        NCardEmotionData tCard = null;
        if ( NDataManager.sm_Instance != null ) {
            // Emotion data is looked up by card group, so cards of one group share the same data.
            tCard = NDataManager.sm_Instance.FindCardEmotionData(m_CardInst.CardData.m_CardGroup);
        }

        if ( tCard == null ) {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Emotion_NoData"), null, string.Empty);
            return;
        }

        // No second emotion dialog is opened while one exists.
        if ( NPanelCardEmotionDlg.sm_Instance == null && NHeroManager.sm_Instance != null ) {
            GameObject tObj = NHeroManager.sm_Instance.PushDialog("bundle/gui/emotion/NPanelCardEmotionDlg.prefab");
            if ( tObj != null ) {
                NPanelCardEmotionDlg emoGui = tObj.GetComponent<NPanelCardEmotionDlg>();
                if ( emoGui != null ) {
                    emoGui.CardInst = m_CardInst;
                }
            }
        }
    }

    //-------------------------------------------PERIOD

    public void InitPeriod() {
        // Starts with no countdown, so a card without a period, or a panel missing the period
        // sprite or label, never ticks.
        m_bPeriod = false;

        if ( m_spPeriod != null && m_lbPeriodTime != null ) {
            //카드 남은 시간 체크
            if ( m_CardInst != null ) {
                if ( m_CardInst.GetPeriodCheck() ) {
                    m_bPeriod = true;
                    m_PeriodTime = m_CardInst.GetPeriodSpareTimeSeconds();
                }
            }

            m_spPeriod.gameObject.SetActive(m_bPeriod);
            m_lbPeriodTime.gameObject.SetActive(m_bPeriod);
        }
    }

    public void UpdatePriodTime() {
        string timeStr = "00:00:00";
        // The label is refreshed only when the remaining seconds changed since the last frame or
        // are 0; negative values are stored as 0.
        double timeSec = m_CardInst.GetPeriodSpareTimeSeconds();

        if ( m_PeriodTime != timeSec || timeSec == 0 ) {
            m_PeriodTime = timeSec;
            if ( m_PeriodTime <= 0 ) {
                m_PeriodTime = 0;
            }


            TimeSpan TS = m_CardInst.GetPeriodSpareTimeSpan();
            // Shows the two largest units: 1 day 5 hours uses the day and hour format with 1 and
            // 5, 2 hours 10 minutes the hour and minute format, and so on down to seconds alone.
            if ( TS.Days > 0 ) {
                timeStr = string.Format(NUtil.Localize("Fomat_PeriodTime_D_H"), TS.Days, TS.Hours);
            }
            else if ( TS.Hours > 0 ) {
                timeStr = string.Format(NUtil.Localize("Fomat_PeriodTime_H_M"), TS.Hours, TS.Minutes);
            }
            else if ( TS.Minutes > 0 ) {
                timeStr = string.Format(NUtil.Localize("Fomat_PeriodTime_M_S"), TS.Minutes, TS.Seconds);
            }
            else if ( TS.Seconds > 0 ) {
                timeStr = string.Format(NUtil.Localize("Fomat_PeriodTime_S"), TS.Seconds);
            }
            else {
                // All components at 0 or below, which also covers a negative span, end the period:
                // ticking stops, the label shows 00:00:00 and the V3 detail menu switches to its
                // period frame.
                m_bPeriod = false;
                NSceneHeroV3RootGui tmpV3RootGui = NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui;
                if ( tmpV3RootGui != null && tmpV3RootGui.CurHeroDetailMenuGui != null ) {
                    tmpV3RootGui.CurHeroDetailMenuGui.SetPeriodFrame( true );
                }
            }

            m_lbPeriodTime.text = timeStr;
        }
    }

    //인벤토리의 카드 정보에서 잠금 상태를 가져와 표시한다.
    public void UpdateCardLock() {
        if ( m_CardInst != null && NCardTroopInven.sm_Instance != null ) {
            // The inventory's copy of the card, found by guid, supplies the lock flag; it is
            // copied onto m_CardInst so OnClick_CardLock toggles from the current state. If the
            // inventory lacks the card, nothing changes.
            NCardInstance tmpCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(m_CardInst.m_CardGuid);
            if( tmpCardInst != null ) {
                m_CardInst.IsLock = tmpCardInst.IsLock;

                //귀속
                if ( m_CardInst.IsLock ) {
                    if ( m_spLock != null ) {
                        m_spLock.gameObject.SetActive(true);
                    }
                    if ( m_spUnLock != null ) {
                        m_spUnLock.gameObject.SetActive(false);
                    }
                    if ( m_labelLock != null ) {
                        m_labelLock.text = NUtil.Localize("Label_Common_Lock");
                    }
                } else {
                    if ( m_spLock != null ) {
                        m_spLock.gameObject.SetActive(false);
                    }
                    if ( m_spUnLock != null ) {
                        m_spUnLock.gameObject.SetActive(true);
                    }
                    if ( m_labelLock != null ) {
                        m_labelLock.text = NUtil.Localize("Label_Common_UnLock");
                    }
                }
            }
        }
    }

    public void SetActiveDetailInfo( bool active )
    {
        if (m_DetailInfoObj != null)
        {
            // The bound card and ability are refreshed only when turning the block on.
            m_DetailInfoObj.SetActive(active);
            if (active)
                SetHeroDetailInfo();
        }
    }

    public void SetHeroDetailInfo()
    {
        if (m_DetailInfoObj != null && m_DetailInfoObj.activeSelf)
        {
            if (m_CardInfo != null && m_CardInst != null)
            {
                m_CardInfo.Card_Inst = m_CardInst;
            }

            if (m_AbilityInfo != null && NRtHeroManager.sm_RtInstance != null && NRtHeroManager.sm_RtInstance.PlayerDetail != null)
            {
                // Here the ability comes from the real-time hero manager's PlayerDetail rather
                // than from the player given to Init.
                m_AbilityInfo.Ability = NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ability;
            }
        }
    }

    public void OnClick_GameView() {
        // The session's m_SelectCardLevel is set to -1 before the hero manager switches to the
        // game view.
        NSession.sm_Session.m_SelectCardLevel = -1;
        if ( NHeroManager.sm_Instance ) {
            NHeroManager.sm_Instance.ChangeToGameView();
        }
    }

    public void OnClick_PeriodUnLock() {
        GameObject unLockGo = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/period/NPanelPeriodUnLockGui.prefab");
        if ( unLockGo != null ) {
            NPeriodCardUnLockPopup periodPopup = unLockGo.GetComponent<NPeriodCardUnLockPopup>();
            if ( periodPopup != null ) {
                // The popup's loading coroutine runs on this panel with the bound card and a guide
                // text.
                StartCoroutine( periodPopup.Load_Gui(m_CardInst, NUtil.Localize("Label_TimeLimit_Guide_1")) );
            }
        }
    }

    //}}---------------------------------------------------------트롭 카드 정보*
}
