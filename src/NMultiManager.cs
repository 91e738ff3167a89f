/*
 * Runs the multiplayer scene: on Start it records the session's current stage as the target, makes
 * Multi the current stage and pushes it onto the session's stage stack. The Change methods set a
 * target stage and load it.
 */
using UnityEngine;
using WebPacket;

public class NMultiManager : NManagerBase
{
	public static NMultiManager sm_Instance = null;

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
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Multi;	// 멀티
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

	public void ChangeToPreSceneStage()
	{
		// Requests made while a screen fade is present are ignored.
		if(IsScreenFadePresent())
		{
			return;
		}

		// Lobby is the default target, replaced by the stage popped from the session's stack.
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Lobby;
		if (NSession.sm_Session != null) {
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
		}

		LoadToSceneStage();
	}

	public void ChangeToGuild()
	{
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Guild;
		LoadToSceneStage();
	}

	public void ChangeToInvade()
	{
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Invade;
		LoadToSceneStage();
	}


}
