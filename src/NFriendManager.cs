/*
 * Friend-scene manager that records the scene stage and handles leaving the scene. Awake publishes
 * sm_Instance and takes a snapshot of the last friend registration time, which the list GUI uses
 * to flag new friends. Start pushes the friend stage onto the session's stage stack, and
 * ChangeToPreSceneStage pops that stack to choose where to load next.
 */
using System;
using UnityEngine;

public class NFriendManager : NManagerBase
{
	public static NFriendManager sm_Instance = null;

	public System.DateTime m_LastFriendTime { get; set; }

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
		// A snapshot: later writes to NConfigManager.LastFriendRegTime by NFriendInven do not
		// change this value.
		m_LastFriendTime = NConfigManager.LastFriendRegTime;
	}

	protected override void Start()
	{
		base.Start();
		if ((bool)NSession.sm_Session)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Friend;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Ignored while a screen fade is present, so a double tap during a transition does not pop the
	/// stack twice.
	/// </summary>
	public void ChangeToPreSceneStage()
	{
		if (!IsScreenFadePresent())
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
			LoadToSceneStage();
		}
	}

	public void ChangeLobbyInvadeStage()
	{
		NSession.sm_Session.SessionAction = NSessionAction.SessionAction_Invade;
		NSession.sm_Session.PushSceneStage(NSceneStage.SceneStage_Invade);
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_LobbyInvade;
		LoadToSceneStage();
	}
}
