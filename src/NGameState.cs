using UnityEngine;

public enum NGameState
{
    /// <summary>
    /// The values are positions, so the order sets the numbers. GameBegin is 1, as its comment
    /// notes.
    /// </summary>
    NGameState_None = 0,
    NGameState_GameBegin,               // = 1 게임 시작
    NGameState_IntroStage,              // 스테이지 소개
    NGameState_IntroWave,               // 웨이브 소개
    NGameState_WaveCutScene,            // 웨이브중 컷씬일때      
    NGameState_WaveClearCutScene,       // 웨이브 클리어 후 컷신    

    NGameState_CutScene,                // 컷씬중
    /// <summary>
    /// Per its comment, BattleBegin is used only when attacking first.
    /// </summary>
    NGameState_BattleBegin,             // 선공일때만 배틀시작할때.
    NGameState_BattleEnd,               // 주인공 죽었을때.
    NGameState_SpawnTroop,              // 소환씬(소환만 한다)
    /// <summary>
    /// Per the comments, each wait state comes just before its result: GameOverWait before GameOver
    /// and GameClearWait before GameClear.
    /// </summary>
    NGameState_GameOverWait,            // 게임오바 대기( 실패, 성공 연출 대기 기다림)
    NGameState_GameOver,                // 실패
    /// <summary>
    /// GameFail has no comment. It sits between GameOver (11) and GameClearWait, at 12.
    /// </summary>
    NGameState_GameFail,
    NGameState_GameClearWait,           // 게임클리어 대기( 실패, 성공 연출 대기 기다림)
    NGameState_GameClear,               // 성공

    NGameState_GameItemReward,          // 아이템 보상 팝업 대기(아이템 획득시)
    NGameState_GameReward,              // 성공 모든 보상 계산, 사운드 출력
    /// <summary>
    /// WaitFor is 17 and GameEnd is 18, the last value.
    /// </summary>
    NGameState_WaitFor,					// 몇초 대기코루틴 때릴때.		:2013/10/15 유료 소환 추가
    NGameState_GameEnd,                 // 종료 후 정리
}
