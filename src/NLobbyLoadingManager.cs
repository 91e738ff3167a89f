using UnityEngine;

/// <summary>
/// Loading scene on the way into the lobby (after login, or on leaving a game): loads what was
/// registered, then moves on to the stage that was kept as ToSubSceneStage.
/// </summary>
public class NLobbyLoadingManager : NLoadingBase
{
	public static NLobbyLoadingManager sm_Instance = null;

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
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_LobbyLoading;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

	protected override void RegistLoad()
	{
		base.RegistLoad();

		StartDownloadAndLoad();
	}

	/// <summary>
	/// Called when bundle download finishes; the kept stage becomes the target before preloading,
	/// since OnPre_Load reads it.
	/// </summary>
	public override void OnNotify_OnDownLoadBundle()
	{
		NSession.sm_Session.ToSceneStage = NSession.sm_Session.ToSubSceneStage;
		AssetLoader.sm_Instance.StartCoroutine(
			AssetLoader.sm_Instance.OnPre_Load(NSession.sm_Session.ToSceneStage));
	}
}
