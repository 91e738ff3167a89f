/*
 * Drives a tutorial step that takes the player through card enhancement and then into a stage.
 * Element 0 hides the lobby root before the enhance screen is used. Pressing Next at element 2
 * hides the enhance root and either shows the reward dialog or asks the server to clear the
 * tutorial. When the tutorial finishes, the stage m_StageIdx is prepared as the next game and a
 * start request is sent for its game mode.
 */
using UnityEngine;

public class NTutoEle_AdvEnhance : NTutoElementGui
{
    public int m_CardGroup;
    public int m_MatCardDataIdx;
    public int m_StageIdx;  // 아래 '게임 시작하기'를 눌렀을 때 진행할 스테이지

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void BeginTutoElement( NTutoStepGui prentTutoStepGui )
    {
        base.BeginTutoElement( prentTutoStepGui );

        switch( m_TutoStepGui.TutoElementIndex )
        {
            case 0:
                {
                    // 강화 전용창으로 이동하기 전에 라운지 화면을 가린다.
                    if( NSceneLobbyRootGui.sm_Instance != null )
                    {
                        // Deactivated rather than destroyed, so the lobby GUI object remains in
                        // the scene.
                        NSceneLobbyRootGui.sm_Instance.gameObject.SetActive( false );
                    }
                }
                break;

            case 1:
                break;

            case 2:
                break;
        }
    }

    public override void EndTutoElement()
    {
        base.EndTutoElement();
    }

    public override void OnFinishTutorial()
    {
        // 튜토리얼의 씬로딩이 완료된 것이면 튜토리얼을 시작해본다.
        // 에피소드의 보상이 지급되었다고 판단.
        NStageData stageData = NDataManager.sm_Instance.FindStageData( m_StageIdx );
        // An unknown stage index does nothing: no scene change is set and no game starts.
        if( stageData != null )
        {
            // The tutorial game always uses deck 1.
            NConfigManager.LastDeck = 1;

            // Only sets the scene the session should move to next; the start request further down
            // sends the game.
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_GameLoading;
            NStageInstance.sm_Instance.TryGameData.TryStageData = stageData;
            NStageInstance.sm_Instance.TryGameData.m_TryGameState = NTryGameData.NTryGameState.TryGameState_Game;
            // Starts as false and becomes true when any wave has a cutscene id above 0; for wave
            // ids 0, 0 and 12 the story is shown.
            NStageInstance.sm_Instance.TryGameData.m_ShowStory = false;
            // 스테이지 웨이브간 컷신이 있는 경우에는 바로 스토리로 진입할 수 있도록
            foreach( var item in stageData.m_SpawnWaveTroopList )
            {
                if( item.m_WaveCutSceneDataId > 0 )
                {
                    NStageInstance.sm_Instance.TryGameData.m_ShowStory = true;
                    break;
                }
            }

            // Only the adventure and event modes send a start request; any other mode leaves
            // TryGameData filled but starts nothing.
            if( stageData.m_GameMode == NGameMode.Adventure )
            {
                NStageInstance.sm_Instance.SendStartAdventureGame();
            }
            else if( stageData.m_GameMode == NGameMode.Event )
            {
                NStageInstance.sm_Instance.SendStartEventGame();
            }
        }
    }

    public override void OnFinishTalk()
    {
    }

    public override bool DoNextTutoElement()
    {
        int ElementIndex = m_TutoStepGui.TutoElementIndex;
        switch( ElementIndex )
        {
            case 2:     // 스테이지 시작 준비
                {
                    if( NSceneEnhanceRootGui.sm_Instance != null )
                    {
                        // The enhance root is hidden before the reward dialog or the clear
                        // request, so neither appears over the enhance screen.
                        NSceneEnhanceRootGui.sm_Instance.gameObject.SetActive( false );
                    }

                    // 튜토리얼 진행중 보상이 있는 경우 관리클래스에서 보상창에 사용합니다.
                    if( NTutorialManagerGui.sm_Instance.TutoData.m_TutoReward != null )
                        NTutorialManagerGui.sm_Instance.PushTutoRewardDlg();
                    else
                    {
                        int tutoKey = NTutorialManagerGui.sm_Instance.TutoData.m_TutoIndex;
                        // A tutorial index of 0 sends no clear request.
                        if( tutoKey != 0 )
                        {
                            // 튜토이벤트가 성공하면 반드시 전처리되는 부분은 끝나기 때문에
                            // 다음 진행에 대한 요청은 서버로 보낸다.
                            NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_TutorialClear( tutoKey ) );
                        }
                    }
                }
                break;
        }

        // Every element, including those with no case, advances when Next is pressed.
        return true;
    }
}
