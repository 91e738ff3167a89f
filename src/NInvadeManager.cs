/*
 * Scene manager for the invade screen, built on NManagerBase. Start marks the session's current
 * stage as invade and pushes it onto the stage stack. It then requests invade info, handles any
 * pending troop session action, and runs the tutorial check. Each navigation method sets
 * ToSceneStage and calls the base LoadToSceneStage.
 */
using UnityEngine;

public class NInvadeManager : NManagerBase
{
	public static NInvadeManager sm_Instance = null;
	
	[HideInInspector] public NSceneInvadeRootGui	rootGui;
	protected float m_InvadeWaitTime = 0.0f;

	//===================================================================================================
	protected override void Awake()
	{
		base.Awake();

		sm_Instance = this;
	}
	
	//===================================================================================================
	protected override void Start()
	{
		base.Start();

		if(NSession.sm_Session)
		{
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Invade;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		if(NSession.sm_Session)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InvadeInfo());
		}

		if(NSession.sm_Session != null)
		{
			// Troop in and troop move refresh the troop display with false and true respectively,
			// and troop out only clears the action. Each handled action is reset to None so it is
			// processed once; other actions are left as they are.
			switch(NSession.sm_Session.SessionAction)
			{
			case NSessionAction.SessionAction_TroopIn:
				if(NSceneInvadeRootGui.sm_Instance)
				{
					NSceneInvadeRootGui.sm_Instance.UpdateInvadeTroopIn(false);
				}
				NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
				break;
			case NSessionAction.SessionAction_TroopOut:
				NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
				break;
			case NSessionAction.SessionAction_TroopMove:
				if(NSceneInvadeRootGui.sm_Instance)
				{
					NSceneInvadeRootGui.sm_Instance.UpdateInvadeTroopIn(true);
				}
				NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
				break;
			}
		}

		if(NUserInstance.sm_Instance)
		{
			NUserInstance.sm_Instance.ProcessTutorial();
		}
	}
	
	//===================================================================================================
	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}
	
	// Update is called once per frame
	protected override void Update ()
	{
		base.Update();
	}
	
	//===================================================================================================
	public void ChangeToPreSceneStage()
	{
		// Ignored while a screen fade is present. Otherwise it pops the previous stage from the
		// stack pushed in Start and loads it.
		if (IsScreenFadePresent())
		{
			return;
		}

		if(NSession.sm_Session)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
		}

		LoadToSceneStage();
	}
	
	//===================================================================================================
	public void ChangeLobbyInvadeStage()
	{
		if(NSession.sm_Session)
		{
			// Records the invade action on the session together with the target stage before
			// loading.
			NSession.sm_Session.SessionAction = NSessionAction.SessionAction_Invade;
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_LobbyInvade;
		}

		LoadToSceneStage();
	}

	//===================================================================================================
	public void ChangeToDetail()
	{
		// This method and EnterToGame dereference the session without a null check, so a session
		// must exist when they are called.
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Hero;
		LoadToSceneStage();
	}
	
	//===================================================================================================
	public void EnterToGame()
	{
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_GameLoading;
		LoadToSceneStage();
	}
}
