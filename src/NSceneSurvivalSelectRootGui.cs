/*
 * Runs the survival mode lobby screen. Start asks the survival inventory for fresh info and only
 * refreshes the GUI itself when no request was sent. The buttons lead to the deck setup, the
 * game-ready dialog, the reward panel, the previous stage or a season reward claim. Starting is
 * refused with a notice that offers the deck screen while the death temple troop is empty.
 */
using UnityEngine;


public class NSceneSurvivalSelectRootGui : NSceneRootGuiBase
{
    public static NSceneSurvivalSelectRootGui sm_Instance;

    public GameObject m_StartSurvivalGamePrefab;
    public GameObject m_PanelSurvivalReward;
    public NSurvivalInfoGui m_SurvivalInfoGui;
    public NSurvivalRankerListGui[] m_SurvivalRankListGui;


    public UIToggle[] m_RankToggles;
    public NSurvivalRankerListGui[] m_RankerListGuis;          // 시즌 / 계급 리스트 GUI.

    /// <summary>
    /// Set once a season reward claim is sent, so later clicks on this screen send nothing more.
    /// </summary>
    private bool m_SurvivalReward = false;


    protected override void Awake()
    {
        base.Awake();
        
        sm_Instance = this;
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();

        // A true result from the request means the refresh is not done here; a false result or a
        // missing inventory refreshes at once with the data already held.
        bool bCheck = false;
        if (NSurvivalInven.sm_Instance != null)
            bCheck = NSurvivalInven.sm_Instance.Request_SurvivalInfo();

        if (bCheck == false)
            UpdateGuiBySurvivalInfo();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        sm_Instance = null;
    }

    /// <summary>
    /// Refreshes the info panel and every ranker list in m_SurvivalRankListGui.
    /// </summary>
    public void UpdateGuiBySurvivalInfo()
    {
        if (m_SurvivalInfoGui != null)
        {
            m_SurvivalInfoGui.UpdateGui();
        }

        if (m_SurvivalRankListGui != null)
        {
            int count = m_SurvivalRankListGui.Length;
            for (int i = 0; i < count; ++i)
            {
                // Elements are called without a null check, so every slot in the array must be
                // filled.
                m_SurvivalRankListGui[i].SurvivalInfoSet();
            }
        }
    }

    public void OnClick_PreStage()
    {
        if (NSurvivalManager.sm_Instance != null)
        {
            NSurvivalManager.sm_Instance.ChangeToPreSceneStage();
        }
    }

    public void OnClick_StartSurvival()
    {
        if (NSurvivalInven.sm_Instance != null)
        {
            // 만일 가지고있는게 아무 것도 없다면 되돌려보내라
            if (NCardTroopInven.sm_Instance.TroopDic.EmptyTroop(TroopType.Troop_DeathTemple))
            {
                // The last argument names the callback method on this object, so it has to stay
                // the same as OnNotifyNoDeckSuvivalGame.
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("NeedToSetDeathTempleDeck"), this, "OnNotifyNoDeckSuvivalGame");
                return;
            }

            // These static title and troop labels are set before the ready dialog is pushed, so
            // they are in place when it opens.
            NPanelGameReadyGui.sm_titleName = NUtil.Localize("Label_Survival_Ready");
            NPanelGameReadyGui.sm_troopName = NUtil.Localize("Label_Survival_Mode");
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/raid/NPanelGameReadyGuiPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
    }

    public void OnNotifyNoDeckSuvivalGame()
    {
        if(NSurvivalManager.sm_Instance != null)
        {
            NSurvivalManager.sm_Instance.ChangeToSurvivalDeck();
        }
    }

    public void StartSurvivalGame()
    {
        // Sends the start request for the survival game through the stage instance.
        NStageInstance.sm_Instance.SendStartSurvivalGame();
    }

    public void OnClick_ChangeSurvivalDeck()
    {
        if (NSurvivalManager.sm_Instance != null)
        {
            NSurvivalManager.sm_Instance.ChangeToSurvivalDeck();
        }        
    }

    public void OnClick_RewardInfo()
    {
        if (NSurvivalManager.sm_Instance != null && m_PanelSurvivalReward != null)
        {
            NSurvivalManager.sm_Instance.PushDialog(m_PanelSurvivalReward);
        }
    }

    public void OnClick_SeasonReward()
    {
        if (m_SurvivalReward == true)
            return;

		// A positive m_seasonReward means a reward is waiting; otherwise a notice is shown and the
		// flag stays false, so the player can try again.
		if (NSurvivalInven.sm_Instance.m_DeathTempleInfo.m_seasonReward > 0) // 받을 수 있음!
        {
            m_SurvivalReward = true;
            if (NSurvivalManager.sm_Instance != null)
                NSurvivalManager.sm_Instance.SurvivalSeasonReward();
        }
        else
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Challenge_0001"));
        }
    }

    public void OnClick_Help()
    {
        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Common_ComingSoon"));
    }
}
