/*
 * Drives a guild castle panel that shows the player's guild castle and, during a guild war, the
 * opposing guild's castle, with gate widgets, breakthrough ratio bars, banned nation labels and
 * war timers. Awake publishes the singleton and requests guild-war troop info. Start builds the
 * display once through UpdateGuildCastleDlg and then asks for castle data. Each frame, Update
 * refreshes the enable-time label and match button, asks NGuildInven whether castle data needs
 * refreshing, and otherwise counts down to the current war phase's deadline, requesting fresh war
 * info when a deadline passes. Button handlers push other dialogs through NGuildManager, and each
 * opens only while that dialog's own singleton is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NPanelGuildCastleDlg : NGuiBase
{
    // Player Guild Castle
    public GameObject[]         m_StateContainers;

    /// <summary>
    /// Shown only while the war state is Ready or War.
    /// </summary>
    public GameObject           m_WarOurFalg;

    public NGuildMark           m_GuildMark;                    // Guild Mark

    public UILabel              m_lbGuildName;                  // Guild Name

    /// <summary>
    /// Toggled opposite to m_EnemyGateParent, so exactly one of the two gate groups is visible when
    /// both are assigned.
    /// </summary>
    public GameObject           m_OurGateParent;

    /// <summary>
    /// Entry i is paired with entry i of the guild manager's gate marker list when that marker
    /// exists. Null entries are skipped.
    /// </summary>
    public NGuildCastleGateGui[]    m_GateList;

    /// <summary>
    /// Receives the castle HP value as a fraction; the text label shows the same value multiplied
    /// by 100 as a percent.
    /// </summary>
    public UISlider             m_usBreakthroughRatio;          // Breakthrough Ratio
    public UILabel              m_lbBreakthroughRatio;          // Breakthrough Ratio Text
    public UILabel              m_lbBanNation;                  // Ban Nation Text

    // Enemy or Other Guild Castle
    public NGuildMark           m_EnemyGuildMark;               // Guild Mark

    public UILabel              m_lbEnemyGuildName;             // Guild Name

    public GameObject           m_EnemyGateParent;

    public NGuildCastleGateGui[] m_EnemyGateList;

    public UISlider             m_usEnemyBreakthroughRatio;     // Breakthrough Ratio
    public UILabel              m_lbEnemyBreakthroughRatio;     // Breakthrough Ratio Text
    public UILabel              m_lbEnemyBanNation;             // Ban Nation Text

    // War Match 
    public UIButton             m_btnWarMatchBtn;

    public UILabel              m_lbWarMatchState;
    public UILabel[]            m_lbWarStates;

    public UILabel              m_TxGuildWarTime;               // Guild War Left Time
    public UILabel              m_TxGuildWarEnableTime;         // Guild War Enable Time

	public GameObject           m_NewGuildWarReward;
    /// <summary>
    /// Seeded from NGuildInven in Awake and overwritten in UpdateGuildCastleDlg whenever the state
    /// is Ready or War and differs.
    /// </summary>
    [HideInInspector] private NGuildWarState    m_GuildWarState;

    public GameObject           m_GuildSendDeckTroopPrefab;     // Guild Send Troop Prefab
    public GameObject           m_GuildGateManagementPrefab;    // Guild Gate Management Prefab

    /// <summary>
    /// Written by SelectGuild before the panel is rebuilt.
    /// </summary>
    private bool m_IsSelectedOurGuild = true;


    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so a non-null value means a panel currently exists.
    /// </summary>
    public static NPanelGuildCastleDlg sm_Instance = null;
    
    protected virtual void Awake()
    {
        NPanelGuildCastleDlg.sm_Instance = this;

        if (NGuildInven.sm_Instance != null)
            m_GuildWarState = NGuildInven.sm_Instance.WarState;

        if (NCardTroopInven.sm_Instance != null)
            NCardTroopInven.sm_Instance.Request_TroopsInfo(TroopType.Troop_GuildWar);
    }

	protected override void Start ()
    {
        base.Start();

        // Builds the whole panel from the current inventory state first, then requests castle data
        // with the time check enabled.
        UpdateGuildCastleDlg();
        RefreshCastleInfo(true);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Clearing the singleton lets other code that checks sm_Instance for null treat the panel
        // as closed.
        NPanelGuildCastleDlg.sm_Instance = null;
    }

	private void Update ()
    {
        UpdateTimer();
        
        // When either castle refresh reports true, the rest of the frame is skipped, so the war
        // time label keeps its previous text until a later frame.
        bool isRefreshCastle = UpdateCastleInfos();
        if (isRefreshCastle)
            return;
            
        NGuildWarState warState = NGuildWarState.None;
        NGuildWarInstance curGuildWarInst = null;
        if (NGuildInven.sm_Instance != null)
        {
            warState = NGuildInven.sm_Instance.WarState;
            curGuildWarInst = NGuildInven.sm_Instance.GuildWarInst;
        }
            
        // War Left Time 
        string lbTimeString = string.Empty;
        // Falls back to the local clock when no session exists.
        DateTime serverNow = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        TimeSpan remainTs = TimeSpan.Zero;
            
        // Example: in Ready with ready_dt ten minutes ahead, remainTs is 10 minutes and the label
        // shows the localized prefix plus the time. At 30 seconds ahead, TotalMinutes is 0.5, so
        // "start soon" text appears. Once the deadline passes, remainTs is clamped to zero and a
        // refresh is flagged.
        switch (warState)
        {
        case NGuildWarState.Matching:
            isRefreshCastle = true;
            break;
                
        case NGuildWarState.Ready:
            if (curGuildWarInst != null)
            {
                remainTs = curGuildWarInst.NetGuildWarInfo.ready_dt - serverNow;
                if (remainTs <= TimeSpan.Zero)
                {
                    isRefreshCastle = true;
                    remainTs = TimeSpan.Zero;
                }

                if (remainTs.TotalMinutes < 1)
                {
                    lbTimeString = NUtil.Localize("Guild_War_StartSoon");
                }
                else
                {
                    lbTimeString = string.Format("{0} {1}", NUtil.Localize("Fomat_PeriodTime_Colon"), NUtil.GetTimeString(remainTs));
                }
            }
            break;
                
        case NGuildWarState.War:
            if (curGuildWarInst != null)
            {
                remainTs = curGuildWarInst.NetGuildWarInfo.war_dt - serverNow;
                if (remainTs <= TimeSpan.Zero)
                {
                    isRefreshCastle = true;
                    remainTs = TimeSpan.Zero;
                }

                if (remainTs.TotalMinutes < 1)
                {
                    lbTimeString = NUtil.Localize("Guild_War_EndSoon");
                }
                else
                {
                    lbTimeString = string.Format("{0} {1}", NUtil.Localize("Fomat_PeriodTime_Colon"), NUtil.GetTimeString(remainTs));
                }
            }
            break;
                
            // Unlike Ready and War, Rest has no "soon" text, so after the deadline it shows the
            // formatted zero span.
            case NGuildWarState.Rest:
            if (curGuildWarInst != null)
            {
                remainTs = curGuildWarInst.NetGuildWarInfo.rest_dt - serverNow;
                if (remainTs <= TimeSpan.Zero)
                {
                    isRefreshCastle = true;
                    remainTs = TimeSpan.Zero;
                }

                lbTimeString = string.Format("{0} {1}", NUtil.Localize("Fomat_PeriodTime_Colon"), NUtil.GetTimeString(remainTs));
            }
            break;
        }
        
        // Runs whenever matching is in progress or a phase deadline has passed, so in those states
        // Request_GuildWarInfo(false) is called on each frame that gets this far.
        if (NGuildInven.sm_Instance && isRefreshCastle)
            NGuildInven.sm_Instance.Request_GuildWarInfo(false);
        
        // In None, or when no war instance exists, the label is set to an empty string.
        if (m_TxGuildWarTime != null)
            m_TxGuildWarTime.text = lbTimeString;
	}

    /// <summary>
    /// Both refreshes are evaluated before the result is combined, and the enemy refresh is
    /// attempted only in Ready or War. bForce is passed through unchanged to both calls.
    /// </summary>
    public bool UpdateCastleInfos(bool bForce = false)
    {
        bool isRefreshCastle = false;
        if (NGuildInven.sm_Instance != null)
            isRefreshCastle = NGuildInven.sm_Instance.RefreshCastleInfo(bForce);

        bool isRefreshEnemyCastle = false;
        if (NGuildInven.sm_Instance != null)
        {
            NGuildWarState curState = NGuildInven.sm_Instance.WarState;
            if (curState == NGuildWarState.Ready || curState == NGuildWarState.War)
                isRefreshEnemyCastle = NGuildInven.sm_Instance.RefreshEnemyCastleInfo(bForce);
        }

        if (isRefreshCastle || isRefreshEnemyCastle)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Ties the match button's enabled flag and visual state to the guild enable-time check. The
    /// match state label is written only for None and Matching; in other states it keeps its last
    /// text.
    /// </summary>
    public void UpdateTimer()
    {
        // Guild War Time
        bool bEnableTime = false;
        string lbTimeString = string.Empty;
        if (NGuildInven.sm_Instance != null)
        {        
            bEnableTime = NGuildInven.sm_Instance.IsGuildEnableTime();
            lbTimeString = NGuildInven.sm_Instance.GetGuildEnableTimeString();
        }
        
        if (m_TxGuildWarEnableTime)
            m_TxGuildWarEnableTime.text = lbTimeString;
        
        if (m_btnWarMatchBtn != null)
        {
            m_btnWarMatchBtn.enabled = bEnableTime;
            m_btnWarMatchBtn.SetState(bEnableTime ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
        }
        
        NGuildWarState warState = NGuildWarState.None;
        if (NGuildInven.sm_Instance != null)
            warState = NGuildInven.sm_Instance.WarState;
        
        if (m_lbWarMatchState)
        {
            switch (warState)
            {
            case NGuildWarState.None:
                m_lbWarMatchState.text = NUtil.Localize((bEnableTime) ? "GuildWar_EnableWar" : "GuildWar_None");
                break;
            case NGuildWarState.Matching:
                m_lbWarMatchState.text = NUtil.Localize("GuildWar_Matching");
                break;
            }
        }
    }

    /// <summary>
    /// Rebuilds the panel from a snapshot of NGuildInven: own gates first, then a state switch that
    /// decides the UI container index and whether our castle or the enemy's is shown, then
    /// visibility, labels and guild marks.
    /// </summary>
    public void UpdateGuildCastleDlg()
    {
        NRtGuildManager rtGuilManager = NGuildManager.sm_Instance as NRtGuildManager;

        ulong myGuildSeq                = 0;
        NGuildInstance ourGuildInst    = null;
        NGuildWarInstance curGuildWarInst = null;
        bool rewardCheck = false;
        if (NGuildInven.sm_Instance != null)
        {
            myGuildSeq      = NGuildInven.sm_Instance.GuildSeq;
            ourGuildInst    = NGuildInven.sm_Instance.Find_GuildInst(myGuildSeq);
            curGuildWarInst = NGuildInven.sm_Instance.GuildWarInst;
            // The reward badge shows whenever the stored reward index is above zero.
            rewardCheck     = NGuildInven.sm_Instance.m_GuildWarRewardIndex > 0;
        }

        if (m_NewGuildWarReward != null)
            m_NewGuildWarReward.SetActive(rewardCheck);

        // 본 길드
        if (m_GateList != null)
        {
            for (int i = 0; i < m_GateList.Length; ++i)
            {
                if (m_GateList[i] == null)
                    continue;

                // A gate only gets a marker when the marker list has a non-null entry at the same
                // index; otherwise its previous m_AttachObj stays in place.
                if (rtGuilManager.m_GateMarkerList != null && i < rtGuilManager.m_GateMarkerList.Length)
                {
                    if (rtGuilManager.m_GateMarkerList[i] != null)
                    {
                        m_GateList[i].m_AttachObj = rtGuilManager.m_GateMarkerList[i];
                    }
                }

                m_GateList[i].UpdateGuildCastleGateGui(myGuildSeq);
            }
        }

        NGuildWarState curState = NGuildWarState.None;
        if (NGuildInven.sm_Instance != null)
            curState = NGuildInven.sm_Instance.WarState;

        // Outside Ready and War, these defaults mean container 0 and our castle.
        int uistate = 0;
        bool isOur = true;
        switch (curState)
        {
        case NGuildWarState.None:
        case NGuildWarState.Matching:
        case NGuildWarState.Rest:
            uistate = 0;
            isOur = true;
            // Passes 0 to SetGateEff outside Ready and War.
            if (NGuildManager.sm_Instance != null)
                NGuildManager.sm_Instance.SetGateEff(0);

            // While matching, war info is also requested here, in addition to the per-frame
            // request in Update.
            if (NGuildInven.sm_Instance != null && curState == NGuildWarState.Matching)
                NGuildInven.sm_Instance.Request_GuildWarInfo(false);

            break;
        case NGuildWarState.Ready:
        case NGuildWarState.War:
            uistate = 1;

            bool reqInfo = false;
            if (NGuildInven.sm_Instance != null)
                reqInfo = NGuildInven.sm_Instance.Request_GuildWarInfo(false);
            
            if (m_GuildWarState != curState)
            {
                m_GuildWarState = curState;
            }
            
            byte    ourBanCountry   = 0;
            byte    enemyBanCountry = 0;
            // Stays 0 when no war info has arrived, and the enemy gates and enemy castle lookup
            // below then use 0.
            UInt64  enemySeq = 0;
            

            if (curGuildWarInst != null && curGuildWarInst.NetGuildWarInfo != null)
            {
                enemySeq = curGuildWarInst.NetGuildWarInfo.enemy_guild_seq;

                ourBanCountry   = curGuildWarInst.NetGuildWarInfo.ban_country;
                enemyBanCountry = curGuildWarInst.NetGuildWarInfo.enemy_guild_ban_country;
            }
            

            float hpValue = 0;
            if (ourGuildInst != null && ourGuildInst.GuildCastleInst != null)
                hpValue = NGuildInven.GetGuildHpValue(ourGuildInst.GuildCastleInst);
            

            if (m_usBreakthroughRatio != null)
                m_usBreakthroughRatio.value = hpValue;
            

            if (m_lbBreakthroughRatio)
            {
                // Example: an HP value of 0.004 gives 0.4, which is raised to 1 so a nonzero
                // castle never reads "0%". A value of 0.125 gives 12.5, which Convert.ToInt32
                // rounds to the even 12, shown as "12%".
                float hp = hpValue * 100;
                if (hp > 0 && hp < 1)
                    hp = 1;

                m_lbBreakthroughRatio.text = string.Format("{0}%", Convert.ToInt32(hp));
            }
            

            if (m_lbBanNation)
            {
                // Leaves the label empty when the byte maps to none of the five nations in
                // GetNationString.
                string strNation = GetNationString(ourBanCountry);
                string strString = string.Empty;
                if (!string.IsNullOrEmpty(strNation))
                    strString = string.Format("{0} : [ff0000]{1}[ffffff]", NUtil.Localize("Guild_War_BanNation"), strNation);

                m_lbBanNation.text = strString;
            }

            // 적 길드
                if (m_EnemyGateList != null)
                {
                    for (int i =0; i < m_EnemyGateList.Length; ++i)
                    {
                        if (m_EnemyGateList[i] == null)
                            continue;

                        if (rtGuilManager.m_GateMarkerList != null && i < rtGuilManager.m_GateMarkerList.Length)
                        {
                            if (rtGuilManager.m_GateMarkerList[i] != null)
                            {
                                m_EnemyGateList[i].m_AttachObj = rtGuilManager.m_GateMarkerList[i];
                            }
                        }

                        m_EnemyGateList[i].UpdateGuildCastleGateGui(enemySeq);
                    }
                }

                NGuildInstance enemyGuildInst = null;
                if (NGuildInven.sm_Instance != null)
                    enemyGuildInst = NGuildInven.sm_Instance.Find_GuildInst(enemySeq);

                float enemyHpValue = 0;
                if (enemyGuildInst != null && enemyGuildInst.GuildCastleInst != null)
                    enemyHpValue = NGuildInven.GetGuildHpValue(enemyGuildInst.GuildCastleInst);

                if (m_usEnemyBreakthroughRatio != null)
                    m_usEnemyBreakthroughRatio.value = enemyHpValue;

                if (m_lbEnemyBreakthroughRatio)
                {
                    float hp = enemyHpValue * 100;
                    if (hp > 0 && hp < 1)
                        hp = 1;
                    m_lbEnemyBreakthroughRatio.text = string.Format("{0}%", Convert.ToInt32(hp));
                }
                
                if (m_lbEnemyBanNation)
                {
                    string strNation = GetNationString(enemyBanCountry);
                    string strString = string.Empty;
                    if (!string.IsNullOrEmpty(strNation))
                        strString = string.Format("{0} : [ff0000]{1}[ffffff]", NUtil.Localize("Guild_War_BanNation"), strNation);

                    m_lbEnemyBanNation.text = strString;
                }
            // The enemy castle is shown only in War and only after its castle info has been
            // received. In Ready, or in War before that data arrives, our castle stays visible.
            isOur = (curState == NGuildWarState.War) ? false : true;
            {
                bool bRecv = false;
                if (enemyGuildInst != null && enemyGuildInst.GuildCastleInst != null)
                    bRecv = enemyGuildInst.GuildCastleInst.RecvCastleInfo;
                if (!isOur && !bRecv)
                    isOur = true;
            }

            // Gate effects follow whichever guild's castle is being shown.
            if (NGuildManager.sm_Instance != null)
            {
                if (isOur)
                    NGuildManager.sm_Instance.SetGateEff(myGuildSeq);
                else
                    NGuildManager.sm_Instance.SetGateEff(enemySeq);
            }
            break;
        }

        // 우리 or 적 성체크
        if (m_OurGateParent != null)
            m_OurGateParent.SetActive(isOur);

        if (m_EnemyGateParent != null)
            m_EnemyGateParent.SetActive(!isOur);

        // 우리길드 신호기
        if (m_WarOurFalg)
            m_WarOurFalg.SetActive((curState == NGuildWarState.Ready || curState == NGuildWarState.War));

        // Label State
        if (m_lbWarStates != null)
        {
            // The localization key is built from the enum name, for example "GuildWar_Ready", and
            // the same text goes into every non-null label.
            string lbString = NUtil.Localize(string.Format("GuildWar_{0}", curState.ToString()));
            for (int i = 0; i < m_lbWarStates.Length; ++i)
            {
                if (m_lbWarStates[i] == null)
                    continue;

                m_lbWarStates[i].text = lbString;
            }
        }

        // UI Parent Objects
        if (m_StateContainers != null)
        {
            for (int i = 0; i < m_StateContainers.Length; ++i)
            {
                if (m_StateContainers[i] == null)
                    continue;

                m_StateContainers[i].SetActive((i == uistate));
            }
        }

        // Guild View Common
        if (ourGuildInst != null)
        {
            if (m_lbGuildName != null)
                m_lbGuildName.text = ourGuildInst.GuildName;

            if (m_GuildMark != null)
            {
                // Layer order matters: layer1 is added before layer2 when the mark is built.
                List<int> layers = new List<int>();
                layers.Add(ourGuildInst.BaseInfo.guild_mark_layer1);
                layers.Add(ourGuildInst.BaseInfo.guild_mark_layer2);

                m_GuildMark.InitGuildMark(layers.ToArray());
            }
        }

        // Enemy name and mark are filled whenever war info exists, not only in Ready or War.
        if (curGuildWarInst != null && curGuildWarInst.NetGuildWarInfo != null)
        {
            if (m_lbEnemyGuildName != null)
                m_lbEnemyGuildName.text = curGuildWarInst.NetGuildWarInfo.enemy_guild_name;

            if (m_EnemyGuildMark != null)
            {
                List<int> layers = new List<int>();
                layers.Add(curGuildWarInst.NetGuildWarInfo.enemy_guild_mark_layer1);
                layers.Add(curGuildWarInst.NetGuildWarInfo.enemy_guild_mark_layer2);
                
                m_EnemyGuildMark.InitGuildMark(layers.ToArray());
            }
        }
    }

    public void OnClick_OurGuild()
    {
        SelectGuild(true);
    }

    public void OnClick_EnemyGuild()
    {
        SelectGuild(false);
    }

    /// <summary>
    /// Stores the choice and then rebuilds the whole panel, including its server requests and gate
    /// effects.
    /// </summary>
    private void SelectGuild(bool isOur)
    {
        m_IsSelectedOurGuild = isOur;
        UpdateGuildCastleDlg();
    }

    public void OnClick_SendTroop()
    {
	    // Opens the troop dispatch dialog only when none is already open, the guild manager exists
	    // and a prefab is assigned.
	    if (NPanelGuildSendDeckTroopDlg.sm_Instance == null && NGuildManager.sm_Instance != null && m_GuildSendDeckTroopPrefab)
		    NGuildManager.sm_Instance.PushDialog(m_GuildSendDeckTroopPrefab);
    }

    public void OnClick_GuildSupportGold()
    {
        // Shows a notification box with the localized "coming soon" message.
        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Common_ComingSoon"), null, string.Empty);
    }
    
    public void OnClicl_GuildWar()
    {
        // Returns early while the Guild_War content is locked for the user.
        if (NUserInstance.IsLockContent (NPolicyLockContent.Guild_War)) return; 			// 개방 조건이 안되면 사용하지 못 하도록 막기.
        if (NPanelGuildWarMatchingDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
            NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildWarMatchingDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
    }
    
    public void OnClicl_CastleWar()
    {
        if (NPanelGuildWarMatchingDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
            NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildWarMatchingDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
    }

    public void OnClicl_GuildWarHelp()
    {
        if (NPanelGuildWarHelpDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
            NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildWarHelpDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
    }

    public void OnClicl_TroopSendHelp()
    {
        if (NPanelGuildTroopSendHelpDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
            NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildTroopSendHelpDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
    }

    public void OnClick_GuildWarReward()
    {
    }

    /// <summary>
    /// Forwards timeCheck to NGuildInven's method of the same name. Start calls it with true.
    /// </summary>
    public void RefreshCastleInfo(bool timeCheck = true)
    {
        if (NGuildInven.sm_Instance != null)
            NGuildInven.sm_Instance.RefreshCastleInfo(timeCheck);
    }

    /// <summary>
    /// Enemy counterpart of RefreshCastleInfo that forwards timeCheck the same way.
    /// </summary>
    public void RefreshEnemyCastleInfo(bool timeCheck = true)
    {
        if (NGuildInven.sm_Instance != null)
            NGuildInven.sm_Instance.RefreshEnemyCastleInfo(timeCheck);
    }

    /// <summary>
    /// Casts the byte to NCountry and returns the localized name. Any other value returns an empty
    /// string, which the ban labels use to leave their text blank.
    /// </summary>
    public string GetNationString(byte nation)
    {
        switch ((NCountry)nation)
        {
        case NCountry.Akain:
            return NUtil.Localize("Label_Akain");
        case NCountry.Tanatos:
            return NUtil.Localize("Label_Thanatos");
        case NCountry.Urk:
            return NUtil.Localize("Label_Uruk");
        case NCountry.Hestia:
            return NUtil.Localize("Label_Hestia");
        case NCountry.Zen:            
            return NUtil.Localize("Label_Zen");
        }
        return string.Empty;
    }
    // rank
    public void OnClicl_GuildWarRank()
    {
	    if (NPanelGuildWarRankDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
		    NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildWarRankDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
    }

    public void OnClick_ContributivenessRank()
    {
	    if (NPanelGuildWarContributivenessRankDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
		    NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildWarContributivenessRankDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
    }

	public void OnClick_GoGuildDeck()
	{
		// The castle menu reservation and the session's target stage are both set before
		// LoadToSceneStage starts the scene change.
		NSceneGuildRootGui.ToggleReservation = NSceneGuildRootGui.GuildMenu.GM_CASTLE;
		if ( NSession.sm_Session != null )
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_GuildDeck;
		if(NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
	}
}
