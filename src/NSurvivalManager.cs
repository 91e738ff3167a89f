using UnityEngine;

/// <summary>
/// Scene manager of the survival (death temple) select screen.
/// </summary>
public class NSurvivalManager : NManagerBase
{
	public static NSurvivalManager sm_Instance = null;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		if (NSession.sm_Session)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Survival;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		base.Start();

		NSession.TimeScale = 1.0f;

		if (NUserInstance.sm_Instance != null)
			NUserInstance.sm_Instance.ProcessTutorial();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Back to the screen that opened survival; coming from a game, the lobby.
	/// </summary>
	public void ChangeToPreSceneStage()
	{
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session != null)
		{
			NSceneStage preStage = NSession.sm_Session.PopSceneStage();
			if (preStage == NSceneStage.SceneStage_Game || preStage == NSceneStage.SceneStage_None)
				preStage = NSceneStage.SceneStage_Lobby;

			NSession.sm_Session.ToSceneStage = preStage;
		}

		LoadToSceneStage();
	}

	public void ChangeToSurvivalDeck()
	{
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session != null)
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_SurvivalDeck;

		LoadToSceneStage();
	}

	// Claims the season reward; the reply shows it.
	public void SurvivalSeasonReward()
	{
		if (NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_SurvivalSeasonReward());
	}
}
