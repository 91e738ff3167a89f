/*
 * Drives a lobby dialog for choosing a battle mode. Each mode gets a lock overlay and a
 * required-level label, shown or hidden by comparing the player's level with that mode's
 * threshold. New-content and notification markers are toggled, and button clicks are routed to
 * lobby mode changes. The static sm_Instance is set in Awake and cleared in OnDestroy.
 * InitBattleMenu runs once from Start but is public, so it can be called again to refresh the
 * menu. Each click handler repeats the same level gate, asks the lobby manager to switch mode,
 * then registers this dialog's prefab with the popup manager.
 */
using UnityEngine;

public class NBattleSelectDlgGui : NGuiBase
{
    /// <summary>
    /// Refers to the live dialog between Awake and OnDestroy, so other code reaching it through
    /// here must expect null when no dialog exists.
    /// </summary>
    public static NBattleSelectDlgGui sm_Instance = null;
    /// <summary>
    /// Each lock overlay pairs with a level label below; if an overlay is null, InitBattleMenu
    /// skips that mode entirely.
    /// </summary>
    public GameObject m_Lock_InfiTower = null;
    public GameObject m_Lock_PvP = null;
    public GameObject m_Lock_Daily = null;
    public GameObject m_Lock_Invade = null;
    public GameObject m_Lock_Survival = null;
    public GameObject m_Lock_Raid = null;
    public GameObject m_Lock_RoadTrial = null;
    /// <summary>
    /// A null label only skips the text and its visibility; the matching overlay is still toggled.
    /// </summary>
    public UILabel m_LockLevel_InfiTower = null;
    public UILabel m_LockLevel_PvP = null;
    public UILabel m_LockLevel_Daily = null;
    public UILabel m_LockLevel_Invade = null;
    public UILabel m_LockLevel_Survival = null;
    public UILabel m_LockLevel_Raid = null;
    public UILabel m_LockLevel_RoadTrial = null;

    /// <summary>
    /// These markers are driven by user and road-trial flags, not by level thresholds.
    /// </summary>
    public GameObject m_objNewRaid = null;
    public GameObject m_objNewRoadTrial = null;

    /// <summary>
    /// Shown only while the real-time lobby manager exists and holds an invade list.
    /// </summary>
    public GameObject m_InvadeNotify;

    private void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();
        // Runs after the base setup, so the locks match the player's level when the dialog first
        // appears.
        InitBattleMenu();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Cleared after the base teardown, so sm_Instance never points at a destroyed dialog.
        sm_Instance = null;
    }

    /// <summary>
    /// Applies one rule per mode: a level strictly below the threshold shows the overlay and fills
    /// the label from the localized lock template with that threshold; otherwise both are hidden.
    /// For example, at level 8 with a threshold of 10 the lock shows with 10 in its text, while at
    /// level 10 it hides. If either singleton is missing, nothing changes and the prefab's default
    /// states remain.
    /// </summary>
    public void InitBattleMenu()
    {
        if (NUserInstance.sm_Instance != null && NConstants.sm_Instance)
        {
            if (m_Lock_InfiTower != null)
            {
                if (NUserInstance.sm_Instance.UserLevel < NConstantsCS.ContentsLock.infiTowerUserLevel)
                {
                    m_Lock_InfiTower.SetActive(true);

                    if (m_LockLevel_InfiTower != null)
                    {
                        m_LockLevel_InfiTower.gameObject.SetActive(true);
                        m_LockLevel_InfiTower.text = string.Format(NUtil.Localize("Label_BattleMenu_Lock_Level"), NConstantsCS.ContentsLock.infiTowerUserLevel);
                    }
                }
                else
                {
                    m_Lock_InfiTower.SetActive(false);

                    if (m_LockLevel_InfiTower != null)
                        m_LockLevel_InfiTower.gameObject.SetActive(false);
                }
            }

            if (m_Lock_PvP != null)
            {
                if (NUserInstance.sm_Instance.UserLevel < NConstantsCS.ContentsLock.pvpUserLevel)
                {
                    m_Lock_PvP.SetActive(true);

                    if (m_LockLevel_PvP != null)
                    {
                        m_LockLevel_PvP.gameObject.SetActive(true);
                        m_LockLevel_PvP.text = string.Format(NUtil.Localize("Label_BattleMenu_Lock_Level"), NConstantsCS.ContentsLock.pvpUserLevel);
                    }
                }
                else
                {
                    m_Lock_PvP.SetActive(false);

                    if (m_LockLevel_PvP != null)
                        m_LockLevel_PvP.gameObject.SetActive(false);
                }
            }

            if (m_Lock_Daily != null)
            {
                if (NUserInstance.sm_Instance.UserLevel < NConstantsCS.ContentsLock.dailyUserLevel)
                {
                    m_Lock_Daily.SetActive(true);

                    if (m_LockLevel_Daily != null)
                    {
                        m_LockLevel_Daily.gameObject.SetActive(true);
                        m_LockLevel_Daily.text = string.Format(NUtil.Localize("Label_BattleMenu_Lock_Level"), NConstantsCS.ContentsLock.dailyUserLevel);
                    }
                }
                else
                {
                    m_Lock_Daily.SetActive(false);

                    if (m_LockLevel_Daily != null)
                        m_LockLevel_Daily.gameObject.SetActive(false);
                }
            }

            if (m_Lock_Invade != null)
            {
                if (NUserInstance.sm_Instance.UserLevel < NConstantsCS.ContentsLock.invadeUserLevel)
                {
                    m_Lock_Invade.SetActive(true);

                    if (m_LockLevel_Invade != null)
                    {
                        m_LockLevel_Invade.gameObject.SetActive(true);
                        m_LockLevel_Invade.text = string.Format(NUtil.Localize("Label_BattleMenu_Lock_Level"), NConstantsCS.ContentsLock.invadeUserLevel);
                    }
                }
                else
                {
                    m_Lock_Invade.SetActive(false);

                    if (m_LockLevel_Invade != null)
                        m_LockLevel_Invade.gameObject.SetActive(false);
                }
            }

            if(m_InvadeNotify != null)
            {
                // Both conditions are required: the manager may be absent, and a null list also
                // hides the marker.
                m_InvadeNotify.SetActive(NRtLobbyManager.sm_RtInstance != null && NRtLobbyManager.sm_RtInstance.InvadeBurnList != null);
            }

            if (m_Lock_Survival != null)
            {
                if (NUserInstance.sm_Instance.UserLevel < NConstantsCS.ContentsLock.roadTrialLevel)
                {
                    m_Lock_Survival.SetActive(true);

                    if (m_LockLevel_Survival != null)
                    {
                        m_LockLevel_Survival.gameObject.SetActive(true);
                        m_LockLevel_Survival.text = string.Format(NUtil.Localize("Label_BattleMenu_Lock_Level"), NConstantsCS.ContentsLock.roadTrialLevel);
                    }
                }
                else
                {
                    m_Lock_Survival.SetActive(false);

                    if (m_LockLevel_Survival != null)
                        m_LockLevel_Survival.gameObject.SetActive(false);
                }
            }

            if (m_Lock_Raid != null)
            {
                if (NUserInstance.sm_Instance.UserLevel < NConstantsCS.ContentsLock.raidUserLevel)
                {
                    m_Lock_Raid.SetActive(true);

                    if (m_LockLevel_Raid != null)
                    {
                        m_LockLevel_Raid.gameObject.SetActive(true);
                        m_LockLevel_Raid.text = string.Format(NUtil.Localize("Label_BattleMenu_Lock_Level"), NConstantsCS.ContentsLock.raidUserLevel);
                    }
                }
                else
                {
                    m_Lock_Raid.SetActive(false);

                    if (m_LockLevel_Raid != null)
                        m_LockLevel_Raid.gameObject.SetActive(false);
                }
            }

            // This only sets the marker's visibility; the raid lock itself is handled in the block
            // above.
            if(m_objNewRaid)
            {
                m_objNewRaid.SetActive(NUserInstance.sm_Instance.ShowRaid);
            }

            //RoadTrial
            if(m_objNewRoadTrial)
            {
                // Shows the road-trial marker while the road-trial inventory reports a new reward.
                m_objNewRoadTrial.SetActive(NRoadTrialInven.sm_Instance.NewRewardFlag);
            }
        }
    }

    /// <summary>
    /// Outside the editor, a non-test user is stopped here when UserLevelMessage returns true for
    /// the infinite tower threshold. A missing user or constants singleton logs an error and
    /// aborts. In the editor, neither the singleton check nor the level gate runs.
    /// </summary>
    public void OnClick_Infinity()
    {
        if (!Application.isEditor)
        {
            if (NUserInstance.sm_Instance != null && NConstants.sm_Instance)
            {
                // The ordering of UserType matters here: any value at or above Test bypasses the
                // level check.
                if (NUserInstance.sm_Instance.m_UserType < UserType.Test)
                {
                    if (NUserInstance.sm_Instance.UserLevelMessage(NUtil.Localize("Label_BattleMenu_Infinity"), NConstantsCS.ContentsLock.infiTowerUserLevel) == true)
                    {
                        return;
                    }
                }
            }
            else
            {
                Debug.LogError("OnClick_Infinity NUserInstance.sm_Instance is null");
                return;
            }
        }

        // Without a lobby manager the mode switch is skipped silently, but the popup is still
        // registered below.
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToInfinity();
        }

        // Registration happens after the switch and queues this dialog's prefab for the lobby
        // stage.
        RegistPopup();
    }

    /// <summary>
    /// Uses the same gate as OnClick_Infinity, with the PvP threshold and label, then switches the
    /// lobby to the challenge mode.
    /// </summary>
    public void OnClick_Pvp()
    {
        if (!Application.isEditor)
        {
            if (NUserInstance.sm_Instance != null && NConstants.sm_Instance)
            {
                if (NUserInstance.sm_Instance.m_UserType < UserType.Test)
                {
                    if (NUserInstance.sm_Instance.UserLevelMessage(NUtil.Localize("Label_BattleMenu_PvP"), NConstantsCS.ContentsLock.pvpUserLevel) == true)
                    {
                        return;
                    }
                }
            }
            else
            {
                Debug.LogError("OnClick_Pvp NUserInstance.sm_Instance is null");
                return;
            }
        }

        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToChallenge();
        }

        RegistPopup();
    }


    /// <summary>
    /// Uses the same gate with the daily threshold and label before switching to daily mode.
    /// </summary>
    public void OnClick_Daily()
    {
        if (!Application.isEditor)
        {
            if (NUserInstance.sm_Instance != null && NConstants.sm_Instance)
            {
                if (NUserInstance.sm_Instance.m_UserType < UserType.Test)
                {
                    if (NUserInstance.sm_Instance.UserLevelMessage(NUtil.Localize("Label_BattleMenu_Daily"), NConstantsCS.ContentsLock.dailyUserLevel) == true)
                    {
                        return;
                    }
                }
            }
            else
            {
                Debug.LogError("OnClick_Raid NUserInstance.sm_Instance is null");
                return;
            }
        }

        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToDaily();
        }

        RegistPopup();
    }

    /// <summary>
    /// Uses the same gate with the invade threshold and label before switching to invade mode.
    /// </summary>
    public void OnClick_Invade()
    {

        if (!Application.isEditor)
        {
            if (NUserInstance.sm_Instance != null && NConstants.sm_Instance)
            {
                if (NUserInstance.sm_Instance.m_UserType < UserType.Test)
                {
                    if (NUserInstance.sm_Instance.UserLevelMessage(NUtil.Localize("Label_BattleMenu_Invade"), NConstantsCS.ContentsLock.invadeUserLevel) == true)
                    {
                        return;
                    }
                }
            }
            else
            {
                Debug.LogError("OnClick_Invade NUserInstance.sm_Instance is null");
                return;
            }
        }

        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToInvade();
        }

        RegistPopup();
    }

    /// <summary>
    /// Uses the same gate, checked against deathTowerUserLevel with the temple label, before
    /// switching to survival.
    /// </summary>
    public void OnClick_Survival()
    {

        if (!Application.isEditor)
        {
            if (NUserInstance.sm_Instance != null && NConstants.sm_Instance)
            {
                if (NUserInstance.sm_Instance.m_UserType < UserType.Test)
                {
                    if (NUserInstance.sm_Instance.UserLevelMessage(NUtil.Localize("Label_BattleMenu_Temple"), NConstantsCS.ContentsLock.deathTowerUserLevel) == true)
                    {
                        return;
                    }
                }
            }
            else
            {
                Debug.LogError("OnClick_Survival NUserInstance.sm_Instance is null");
                return;
            }
        }

        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToSurvival();
        }


        RegistPopup();
    }

    /// <summary>
    /// Uses the same gate with the raid threshold and label before switching to raid mode.
    /// </summary>
    public void OnClick_Raid()
    {
        if (!Application.isEditor)
        {
            if (NUserInstance.sm_Instance != null && NConstants.sm_Instance)
            {
                if (NUserInstance.sm_Instance.m_UserType < UserType.Test)
                {
                    if (NUserInstance.sm_Instance.UserLevelMessage(NUtil.Localize("Label_BattleMenu_Raid"), NConstantsCS.ContentsLock.raidUserLevel) == true)
                    {
                        return;
                    }
                }
            }
            else
            {
                Debug.LogError("OnClick_Raid NUserInstance.sm_Instance is null");
                return;
            }
        }

        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToRaid();
        }

        RegistPopup();
    }

    /// <summary>
    /// Uses the same gate with the road-trial threshold and label before switching to road-trial
    /// mode.
    /// </summary>
    public void OnClick_RoadTrial()
    {
        if (!Application.isEditor)
        {
            if(NUserInstance.sm_Instance != null && NConstants.sm_Instance)
            {
                if(NUserInstance.sm_Instance.m_UserType < UserType.Test)
                {
                    if(NUserInstance.sm_Instance.UserLevelMessage(NUtil.Localize("Label_BattleMenu_RoadTrial"), NConstantsCS.ContentsLock.roadTrialLevel) == true)
                    {
                        return;
                    }
                }
            }
            else
            {
                Debug.LogError("OnClick_RoadTrial NUserInstance.sm_Instance is null");
                return;
            }
        }

        if(NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToRoadTrial();
        }

        RegistPopup();
    }

    /// <summary>
    /// Queues the battle-select prefab path for the lobby scene stage, passing 0.2f; without a
    /// popup manager nothing is registered.
    /// </summary>
    private void RegistPopup()
    {
        if (NPopupManager.sm_Instance != null)
        {
            NPopupManager.sm_Instance.Add_Popup("bundle/gui/lobby/NBattleSelectDlgPrefab.prefab", NSceneStage.SceneStage_Lobby, 0.2f);
        }
    }
}
