/// <summary>
/// Handles the buttons of a growth-guide panel. The Hero, Item and Shop buttons ask the game
/// manager to change scene, then copy the manager's resulting stage into the session and push it
/// onto the session's stage stack. The Adventure button first records the world, chapter and stage
/// of the user's last stage, then switches to the adventure scene but records and pushes Lobby.
/// OnClick_OpenImgPanel opens an image dialog whose sprite name is built from the index.
/// </summary>
public class NPanelGrowStrongGui : NGuiBase
{
    protected override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClick_Hero()
    {
        if (NGameManager.sm_GameManager != null && NSession.sm_Session)
        {
            NGameManager.sm_GameManager.ChangeSceneNotify(NSceneStage.SceneStage_Hero);
            // The stage is read back from the manager after the notify rather than taken from the
            // request, so the session records whatever the manager reports.
            NSession.sm_Session.CurrentStage = NGameManager.sm_GameManager.GetSceneStage();
            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }
    }

    public void OnClick_Itme()
    {
        if (NGameManager.sm_GameManager != null && NSession.sm_Session)
        {
            NGameManager.sm_GameManager.ChangeSceneNotify(NSceneStage.SceneStage_Item);
            NSession.sm_Session.CurrentStage = NGameManager.sm_GameManager.GetSceneStage();
            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }
    }

    public void OnClick_Shop()
    {
        if (NGameManager.sm_GameManager != null && NSession.sm_Session)
        {
            NGameManager.sm_GameManager.ChangeSceneNotify(NSceneStage.SceneStage_SummonShop);
            NSession.sm_Session.CurrentStage = NGameManager.sm_GameManager.GetSceneStage();
            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }
    }

    public void OnClick_Adventure()
    {
        if (NGameManager.sm_GameManager != null && NSession.sm_Session)
        {
            if (NUserInstance.sm_Instance)
            {
                NStageData data = null;
                // Both instances must exist; otherwise the last-position fields keep their old
                // values.
                if (NDataManager.sm_Instance != null && NStageInstance.sm_Instance != null)
                {
                    data = NDataManager.sm_Instance.FindStageData(NUserInstance.sm_Instance.LastStageIdx);
                    if (data != null)
                    {
                        NUserInstance.sm_Instance.LastAdvWorld = (int)data.m_World;
                        NUserInstance.sm_Instance.LastChapter = (int)data.m_Chapter;
                        NUserInstance.sm_Instance.LastAdvStage = (int)data.m_StageIndex;
                    }
                }
            }

            NGameManager.sm_GameManager.ChangeSceneNotify(NSceneStage.SceneStage_Aventure);
            // Lobby, not the adventure stage, is recorded and pushed, unlike the other buttons.
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Lobby;
            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }
    }

    public void OnClick_OpenImgPanel(int index)
    {
        // Index 2 gives "strong_02"; because the 0 is fixed text, index 10 gives "strong_010".
        NPanelGrowStrongImgGui.Open(string.Format("strong_0{0}", index));
    }
}
