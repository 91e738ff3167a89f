using UnityEngine;

/// <summary>
/// Scene manager of the story mode; the root GUI picks the chapter.
/// </summary>
public class NStoryManager : NManagerBase
{
	public static NStoryManager sm_Instance = null;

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
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Story;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		base.Start();

		NSession.TimeScale = 1.0f;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Back to the screen that opened the story; coming from a game, the lobby.
	/// </summary>
	public void ChangePreStage()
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
}
