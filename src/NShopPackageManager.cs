/*
 * Scene manager for the shop package screen. On Start it records ShopPackage as the session's
 * current stage, pushes it onto the session's stage stack and reports the AchievementShop
 * first-time event to the user instance. ChangePreStage later uses the stage popped from that
 * stack to choose where to go.
 */
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// NShopPackageManager
/// </summary>
public class NShopPackageManager : NManagerBase
{
    public static NShopPackageManager sm_Instance;

    public NShopPackageManager() : base() {}

    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        if (NSession.sm_Session)
        {
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_ShopPackage;

            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }

        if(NUserInstance.sm_Instance != null){
            NUserInstance.sm_Instance.Account1stDone(NAccount1st.AchievementShop);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    public void ChangePreStage()
    {
        // Ignored while a screen fade is showing, so clicks during a transition do nothing.
        if (IsScreenFadePresent() == true)
            return;

        NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();

        // Returning to Game is redirected through lobby loading, with Lobby as the sub-stage.
        if (NSession.sm_Session.ToSceneStage == NSceneStage.SceneStage_Game)
        {
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_LobbyLoading;
            NSession.sm_Session.ToSubSceneStage = NSceneStage.SceneStage_Lobby;
        }

        LoadToSceneStage();
    }
}
