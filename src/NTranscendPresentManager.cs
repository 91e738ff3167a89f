/*
 * Runs the scene that presents a card transcendence. Start flags the scene as a presentation,
 * records this stage on the session's stage stack, and builds two players. The main player comes
 * from the card selected in the session, and the material player from the first card in the
 * session's selection list. Each is set to an idle stand with HP at its total maximum. Two
 * coroutines then run side by side: one fades the material model after 0.6 seconds, the other
 * waits for the cutscene's length before showing the result and clearing the presentation flag.
 * The skip handler removes the material cards, pops the previous stage and loads it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 초월 연출 씬관리자.
/// </summary>
public class NTranscendPresentManager : NManagerBase
{
    /// <summary>
    /// Assigned after base.Awake and cleared in OnDestroy.
    /// </summary>
    public static NTranscendPresentManager sm_Instance = null;

    public NPlayer m_MainPlayer;
    public NPlayer m_MatPlayers;
    public CinemaDirector.Cutscene m_CutScene;

    protected override void Awake()
    {
        base.Awake();
        sm_Instance = this;
    }

    protected override void Start()
    {
        // Set before base.Start, so the flag is already on while the base start runs;
        // TranscendPresent turns it off again.
        IsScenePresentation = true; // 연출씬 플래그.

        base.Start();

        if( NSession.sm_Session )
        {
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_TranscendPresent;
            // ChangeToPreStage later pops the session's stage stack to choose where to return.
            NSession.sm_Session.PushSceneStage( NSession.sm_Session.CurrentStage );
        }

        if( m_MainPlayer != null )
        {
            NCardInstance inst = null;

            // 연출씬으로 초월 카드생성.
            if( NCardTroopInven.sm_Instance != null )
                inst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst( NSession.sm_Session.SelectCardGuid );

            // When the selected card is not in the troop inventory, the main player is left
            // unbuilt.
            if( inst != null )
            {
                m_MainPlayer.BuildPlayer( inst, false );

                if( m_MainPlayer.m_Ai != null )
                {
                    m_MainPlayer.m_Ai.AniState_Stand( 1 );
                    m_MainPlayer.m_Ai.PlayAniState( "idlestand", 0, 0.0f );
                }

                // 연출 주인공에 대한 실시간 최종 체력 셋팅. (NSceneComputation.AddRuneTwinkleCo 갱신루틴 참조함)
                if( m_MainPlayer.m_Ability != null )
                    m_MainPlayer.m_Ability.Hp = m_MainPlayer.m_Ability.GetTotalLifeMax();
            }
        }

        // 연출씬 초월 재료연출.
        if( m_MatPlayers != null && NSession.sm_Session != null && NSession.sm_Session.m_SelectCardInstList.Count > 0 )
        {
            m_MatPlayers.BuildPlayer( NSession.sm_Session.m_SelectCardInstList[0] );

            if( m_MatPlayers.m_Ai != null )
            {
                m_MatPlayers.m_Ai.AniState_Stand(1);
                m_MatPlayers.m_Ai.PlayAniState( "idlestand", 0, 0.0f );
                // The flash colour goes above 1 in every channel, with red twice the others, so
                // the material model flashes an overbright red tint for 0.5 seconds.
                m_MatPlayers.SetFlash( new Color( 5.0f, 2.5f, 2.5f), 0.5f ); 
            }

            // 연출 재료 주인공에 대한 실시간 최종 체력 셋팅. (NSceneComputation.AddRuneTwinkleCo 갱신루틴 참조함)
            if( m_MatPlayers.m_Ability != null )
                m_MatPlayers.m_Ability.Hp = m_MatPlayers.m_Ability.GetTotalLifeMax();
        }

        // Falls back to 3 seconds when no cutscene is assigned; otherwise the result waits exactly
        // as long as the cutscene.
        float loadUpWaitTime = 3.0f;
        if( m_CutScene != null )
            loadUpWaitTime = m_CutScene.Duration;

        // Both coroutines start in the same frame, so the material fade at 0.6 seconds does not
        // depend on the cutscene length.
        StartCoroutine( FadeOutMatPlayerCo( 0.6f  ) );
        StartCoroutine( TranscendPresent( loadUpWaitTime ) );
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    // 연출 스킵 버튼 이벤트 처리부.
    public void ChangeToPreStage()
    {
        // 이전 버튼이 비활성화 되어 있으면 종료.
        if( IsScreenFadePresent() ) return;

        // 재료 카드는 삭제 처리한다.
        Process_RemoveMatCard();

        if( NSession.sm_Session )
        {
            // The previous stage becomes the destination, and the session action tells it to open
            // hero detail.
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
            NSession.sm_Session.SessionAction = NSessionAction.SessionAction_HeroDetail;
        }

        // 화면 전환.
        LoadToSceneStage();
    }

    public IEnumerator FadeOutMatPlayerCo( float waitTime )
    {
        // A wait of zero or less fades the material model at once.
        if( 0.0f < waitTime )
            yield return new WaitForSeconds( waitTime );

        if( m_MatPlayers != null )
            m_MatPlayers.SetFadeModel( true, 0.6f, false );

        yield return null;
    }

    public IEnumerator TranscendPresent( float loadUpWaitTime )
    {
        // The skip button is shown only while the wait runs and is hidden before the result is
        // shown.
        if( NSceneTranscendPresentRootGui.sm_Instance )
            NSceneTranscendPresentRootGui.sm_Instance.SetActiveSkipButton( true );

        if( 0.0f < loadUpWaitTime )
            yield return new WaitForSeconds( loadUpWaitTime );

        if( NSceneTranscendPresentRootGui.sm_Instance )
            NSceneTranscendPresentRootGui.sm_Instance.SetActiveSkipButton( false );

        if( null != NSceneTranscendPresentRootGui.sm_Instance )
            NSceneTranscendPresentRootGui.sm_Instance.UpdateTranscendPresentRootGuiForCard( m_MainPlayer );

        // Time scale is reset to 1 before the completion notice, and only after the wait, so
        // skipping through ChangeToPreStage never reaches this line.
        NSession.TimeScale = 1.0f;
        NNotice.OpenNotice( NUtil.Localize( "Message_Transcend_Complete" ) );

        IsScenePresentation = false; // 연출씬 플래그.

        yield return null;
    }

    // 재료카드는 삭제처리
    void Process_RemoveMatCard()
    {
        // Withdraws every selected material card from the troop inventory by guid, then empties
        // the list, so a second call finds nothing to remove.
        if( NSession.sm_Session != null )
        {
            // 재료 카드 인스턴스 삭제 처리.
            foreach( var item in NSession.sm_Session.m_SelectCardInstList )
                    NCardTroopInven.sm_Instance.TroopDic.Withdraw( item.CardGuid );

            // 재료 카드 리스트 삭제.
            NSession.sm_Session.m_SelectCardInstList.Clear();
        }
    }
}
