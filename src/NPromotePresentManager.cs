/*
 * Runs the hero evolution presentation. Start marks the scene as presenting, pushes the
 * promote-present stage onto the session, builds the main player from the first selected card at
 * full HP, and starts PromotePresent with the cutscene's duration as the wait. After the wait,
 * PromotePresent hides the skip button and rebuilds the player from the inventory card matching
 * the session's SelectCardGuid. It then refreshes the card GUI, moves the camera to the end point,
 * restores time scale, shows a success notice and clears IsScenePresentation. ChangeToPreStage
 * pops the pushed stage and loads the hero detail stage, unless a screen fade is present.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 진화 연출
/// </summary>
public class NPromotePresentManager : NManagerBase
{
	// - variables
	public static NPromotePresentManager sm_Instance = null;
	public NPlayer m_MainPlayer;
	public NPlayer m_MaterialPlayer;
    public CinemaDirector.Cutscene m_CutScene;
	public NMainCamera m_MainCamera;
	public GameObject m_EndCamPos;
	public GameObject m_EndCamTar;

	// --
	//--------------------------------------------------------------------------------
	// behaviour functions --
	//--------------------------------------------------------------------------------
	protected override void Awake()
	{
		// you have to call
		base.Awake();

		// The static handle is set here and cleared in OnDestroy, so it is null whenever no
		// manager is alive.
		sm_Instance = this;
	}

	protected override void Start()
	{
		// you have to call
		base.Start();

		// This stays true until PromotePresent finishes its work after the wait.
		IsScenePresentation = true;

		if ( NSession.sm_Session )
		{
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_PromotePresent;

			// The stage is pushed here so that ChangeToPreStage can pop it when leaving.
			NSession.sm_Session.PushSceneStage( NSession.sm_Session.CurrentStage );
		}

		// Until the wait ends, the model shows the first card in the session's selection list;
		// PromotePresent later rebuilds it from SelectCardGuid.
		if ( null != m_MainPlayer && NSession.sm_Session.m_SelectCardInstList.Count > 0 )
		{
			NCardInstance card = NSession.sm_Session.m_SelectCardInstList[ 0 ];
			if ( null != card )
			{
				m_MainPlayer.BuildPlayer( card, false );
				if ( null != m_MainPlayer.m_Ai )
				{
					m_MainPlayer.m_Ai.AniState_Stand( 1 );
					m_MainPlayer.m_Ai.PlayAniState( "idlestand" );
				}
				if ( null != m_MainPlayer.m_Ability )
				{
					m_MainPlayer.m_Ability.Hp = m_MainPlayer.m_Ability.GetTotalLifeMax(); // Full HP!
				}
			}
		}

		// Without a cutscene the wait is 3 s; otherwise it is the cutscene's Duration, e.g. a 5.5
		// s cutscene waits 5.5 s.
		float maxWaitTime = 3.0f;
		if ( null != m_CutScene )
		{
			maxWaitTime = m_CutScene.Duration;
		}

		StartCoroutine( PromotePresent( maxWaitTime ) );
	}

	protected override void OnDestroy()
	{
		// you have to call.
		base.OnDestroy();

		sm_Instance = null;
	}

	//--------------------------------------------------------------------------------
	// control function --
	//--------------------------------------------------------------------------------
	public void ChangeToPreStage()
	{
		// A request made while a screen fade is present is ignored.
		if ( IsScreenFadePresent() )
			return;

		if ( null != NSession.sm_Session )
		{
			// Undoes the push made in Start before the hero detail stage is set as the
			// destination.
			NSession.sm_Session.PopSceneStage();

			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Hero;
			NSession.sm_Session.SessionAction = NSessionAction.SessionAction_HeroDetail;

			LoadToSceneStage();
		}
	}

	//--------------------------------------------------------------------------------
	public IEnumerator PromotePresent( float waitTime )
	{
		if ( NScenePromotePresentRootGui.sm_Instance )
		{
			// The skip button is shown only for the duration of the wait below.
			NScenePromotePresentRootGui.sm_Instance.SetActiveSkipButton( true );
		}

		// 타임아웃 체크
		if ( 0.0f < waitTime )
		{
			// A zero or negative waitTime skips the delay, so the remaining steps run on the
			// coroutine's first step.
			yield return new WaitForSeconds( waitTime );
		}

		if ( NScenePromotePresentRootGui.sm_Instance )
		{
			NScenePromotePresentRootGui.sm_Instance.SetActiveSkipButton( false );
		}

		if ( m_MainPlayer )
		{
			// The lookup uses the troop inventory by GUID, not the selection list used in Start;
			// if no card is found, the earlier model stays.
			NCardInstance newCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst( NSession.sm_Session.SelectCardGuid );
			if ( null != newCardInst )
			{
				m_MainPlayer.BuildPlayer( newCardInst, false );
				if ( null != m_MainPlayer.m_Ai )
				{
					m_MainPlayer.m_Ai.AniState_Stand( 1 );
					m_MainPlayer.m_Ai.PlayAniState( "idlestand" );
					// Unlike Start, the rebuilt player also plays the intro social animation.
					m_MainPlayer.m_Ai.AniState_Social( NConstants.sm_Instance.Social_Intro );
				}
				if ( null != m_MainPlayer.m_Ability )
				{
					m_MainPlayer.m_Ability.Hp = m_MainPlayer.m_Ability.GetTotalLifeMax(); // Full HP!
				}
			}

			if ( NScenePromotePresentRootGui.sm_Instance )
			{
				NScenePromotePresentRootGui.sm_Instance.UpdatePromotePresentRootGuiForCard( m_MainPlayer );
			}
		}

		if ( null != m_MainCamera && null != m_EndCamPos && null != m_EndCamTar )
		{
			// This runs only when the camera and both end markers are assigned; it moves toward
			// the end position, aims at the end target, then sets the camera to idle.
			m_MainCamera.SetCameraMove( m_EndCamPos.transform.position, m_EndCamTar.transform.position, false, 0.0f );
			m_MainCamera.SetNextCameraState( NCameraState.CameraState_Idle );
		}

		NSession.TimeScale = 1.0f;

		NNotice.OpenNotice( NUtil.Localize( "Label_Hero_Evolution_Success" ) );

		// The presentation flag is cleared only after the notice has been opened.
		IsScenePresentation = false;

		yield return null;
	}

} // end NPromotePresentManager
