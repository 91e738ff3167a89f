/*
 * Scene manager for the raid screen. On Start it stores the current stage as the destination,
 * makes Raid the current stage and pushes it onto the session's stage stack, then shows queued
 * popups and runs the tutorial check. ChangeToPreStage pops that stack to go back, and
 * ChangeToRaidDeck moves to the raid deck scene.
 */
using UnityEngine;

public class NRaidManager : NManagerBase
{
    public static NRaidManager sm_Instance = null;

    protected override void Awake()
    {
        base.Awake();
        sm_Instance = this;
    }

    protected override void Start()
    {
        if (NSession.sm_Session)
        {
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Raid;
            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }

        base.Start();

        if (NPopupManager.sm_Instance != null)
            NPopupManager.sm_Instance.PushPopup();

        if (NUserInstance.sm_Instance != null)
            NUserInstance.sm_Instance.ProcessTutorial();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    public override void SetMainGui()
    {
        base.SetMainGui();
    }

    public void ChangeToPreStage()
    {
        // Clicks are ignored while a screen fade is present.
        if (this.IsScreenFadePresent()) return;

        // Lobby is the default destination; the popped stage replaces it when a session exists.
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Lobby;
        if (NSession.sm_Session != null)
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
        LoadToSceneStage();
    }
    public void ChangeToRaidDeck()
    {
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_RaidDeck;
        LoadToSceneStage();
    }
}
