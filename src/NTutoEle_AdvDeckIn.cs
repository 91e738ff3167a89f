using UnityEngine;

/// <summary>
/// Deck step: puts a card of m_CardGroup into slot m_DeckSlot of base troop 1, then starts stage
/// m_StageIdx.
/// </summary>
public class NTutoEle_AdvDeckIn : NTutoElementGui
{
    public int m_DeckSlot;
    public int m_CardGroup;

    public int m_StageIdx;  // 아래 '게임 시작하기'를 눌렀을 때 진행할 스테이지

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        int ElementIndex = m_TutoStepGui.TutoElementIndex;
        switch( ElementIndex )
        {
            // If deck 1 already holds the group, all remaining steps are skipped straight to the
            // last element.
            case 0:
                {
                    if( NCardTroopInven.sm_Instance != null )
                    {
                        bool hasCard = false;

                        NCardInstance[] cardInstArray = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray( TroopType.Troop_Base, NTroopsNo.TroopsNo_1 );

                        if( null != cardInstArray )
                        {
                            foreach( NCardInstance item in cardInstArray )
                            {
                                if( item != null )
                                {
                                    if( item.m_CardData.m_CardGroup == m_CardGroup )
                                    {
                                        hasCard = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if( hasCard == true )
                        {
                            m_TutoStepGui.SetTutoElement( m_TutoStepGui.m_TutoElementList.Length - 1 );
                        }
                    }
                }
                break;

            // This advances once for every matching deck card, and it checks every base deck, not
            // only troop 1.
            case 2: // 하트가 아직 가득차 있는 상태에서 다음으로 넘어가는 경우가 있어서 한번더 체크.
                {
                    NCardInstance[] cardInstArray = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray( TroopType.Troop_Base );
                    if( null != cardInstArray )
                    {
                        foreach( NCardInstance item in cardInstArray )
                        {
                            if( item != null && item.CardData.m_CardGroup == m_CardGroup )
                            {
                                m_TutoStepGui.OnClick_NextTutoElement();
                            }
                        }
                    }
                }
                break;
        }
    }

    public override void BeginTutoElement( NTutoStepGui prentTutoStepGui )
    {
        base.BeginTutoElement( prentTutoStepGui );

        int ElementIndex = m_TutoStepGui.TutoElementIndex;
        switch( ElementIndex )
        {
            case 0:
                {
                    // 영웅 소개 화면으로 바꾸기 전에 라운지 화면을 가린다.
                    if( NSceneLobbyRootGui.sm_Instance != null )
                    {
                        // Hidden first so the lounge does not show under the hero screen.
                        NSceneLobbyRootGui.sm_Instance.gameObject.SetActive( false );
                    }
                }
                break;

            case 1:
                {
                }
                break;

            case 2:
                break;

            case 3:
                {
                    // 보루는 튜토리얼 씬별로 다 달라져서 위치를 바꿀 수가 없기 때문에, 어쩔수 없이 가볍게?게 로비에 있는 배치 초기화 부분만 불러온다
                    // NTutoEle_AdvEnhance 에서 연출 할 때처럼 load 메소드까지 부르면 부하가 생기기 때문에 함수로 따로 빼놨던거 실행하자구...
                    if( NLobbyManager.sm_Instance != null )
                        NLobbyManager.sm_Instance.SpawnMainTroops();
                }
                break;
        }
    }

    public override void EndTutoElement()
    {
        base.EndTutoElement();
    }

    /// <summary>
    /// Sends a start request for m_StageIdx; an unknown index does nothing.
    /// </summary>
    public override void OnFinishTutorial()
    {
        // 튜토리얼의 씬로딩이 완료된 것이면 튜토리얼을 시작해본다.
        // 에피소드의 보상이 지급되었다고 판단.
        NStageData stageData = NDataManager.sm_Instance.FindStageData( m_StageIdx );
        if( stageData != null )
        {
            // Deck 1 is used because the tutorial card was placed there.
            NConfigManager.LastDeck = 1;

            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_GameLoading;
            NStageInstance.sm_Instance.TryGameData.TryStageData = stageData;
            NStageInstance.sm_Instance.TryGameData.m_TryGameState = NTryGameData.NTryGameState.TryGameState_Game;
            // Story stays off unless a wave has a cutscene id above 0.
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

            // Modes other than Adventure or Event send no start request.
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
            case 0:
                break;

            case 1:
                {
                    // 모험하기 전에 덱을 만들어줌
                    NCardInstance cardInst = null;
                    if( NCardTroopInven.sm_Instance != null )
                        cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInstByGroup( m_CardGroup );

                    // Without the card or a session, the tutorial ends at once.
                    if( cardInst != null && NSession.sm_Session != null )
                        NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_TroopsCardChange( cardInst, TroopType.Troop_Base, NTroopsNo.TroopsNo_1, m_DeckSlot, true ) );
                    else if( NTutorialManagerGui.sm_Instance != null )
                        NTutorialManagerGui.sm_Instance.TryFinishTutorial();    // 별다른 처리가 필요없으면 바로 종료
                }
                break;

            case 2:     // 카드 소개 이후 영웅으로 넘어가이 전에 코칭 대사를 보여준다.
                break;

            case 3:     // 영웅소개 연출 (카드 소개 화면 이미지가 튜토 창이랑 많이 겹치기 때문에
                break;

            case 4:     // 마무리
                {
                    if( NSceneHeroRootGui.sm_Instance != null )
                    {
                        NSceneHeroRootGui.sm_Instance.gameObject.SetActive( false );
                    }

                    // 튜토리얼 진행중 보상이 있는 경우 관리클래스에서 보상창에 사용합니다.
                    if( NTutorialManagerGui.sm_Instance.TutoData.m_TutoReward != null )
                        NTutorialManagerGui.sm_Instance.PushTutoRewardDlg();
                    else
                    {
                        int tutoKey = NTutorialManagerGui.sm_Instance.TutoData.m_TutoIndex;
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

        return true;
    }
}
