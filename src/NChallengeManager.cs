/// <summary>
/// Drives the PvP challenge scene. Start records the previous stage in ToSceneStage, makes
/// Challenge the current stage and pushes it on the session's stage stack before base.Start. It
/// then calls PushPopup and ProcessTutorial when those singletons exist. Update calls
/// NChallengeInven.Request_PvpInfo every frame, and that method's flag and time checks decide
/// whether a request is actually sent. Each Change method sets ToSceneStage and then calls
/// LoadToSceneStage. ChangeToPreStage does nothing while a screen fade is present, and it replaces
/// the Lobby target with the popped stage. ReqPvpSeasonReward starts the reward coroutine on the
/// session.
/// </summary>
public class NChallengeManager : NManagerBase
{
    public static NChallengeManager sm_Instance = null;

    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
    }

    // Use this for initialization
    protected override void Start()
    {
        if(NSession.sm_Session)
        {
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Challenge;
            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }

		base.Start();

        if (NPopupManager.sm_Instance != null)
        {
            NPopupManager.sm_Instance.PushPopup();
        }

        if (NUserInstance.sm_Instance != null)
        {
            NUserInstance.sm_Instance.ProcessTutorial();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    protected override void Update()
    {
        base.Update();

        if (NChallengeInven.sm_Instance != null)
        {
            NChallengeInven.sm_Instance.Request_PvpInfo();
        }
    }

    public void EnterToGame()
    {
        // 로딩 화면으로 이동
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_GameLoading;
        LoadToSceneStage();
    }

    public void ChangeToPreStage()
    {
        if (IsScreenFadePresent() == true)
        {
            return;
        }
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Lobby;

        if (NSession.sm_Session != null)
        {
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
        }
        
        LoadToSceneStage();
    }

    public void ChangeToChallengeDeck()
    {
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ChallengeDeck;
		LoadToSceneStage();
    }

    public void ChangeToDetail()
    {
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Detail;
		LoadToSceneStage();
    }

    // 시즌 보상 요청
    public void ReqPvpSeasonReward()
    {
        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PvpSeasonReward());
    }
}
