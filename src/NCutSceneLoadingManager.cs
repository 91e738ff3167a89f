using UnityEngine;

/// <summary>
/// Loading scene before a stage cut scene (start or clear cut scene of the stage being tried):
/// preloads the cut scene's GUIs, voices and syncs, and names the scene the cut scene plays in,
/// which the screen fade then loads.
/// </summary>
public class NCutSceneLoadingManager : NLoadingBase
{
	public static NCutSceneLoadingManager sm_Instance = null;

	// 컷씬이 연출될 씬 경로
	public string m_CutScenePath = string.Empty;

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
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_CutSceneLoading;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

	protected NCutSceneData GetTryCutSceneData(NStageData stageData)
	{
		if (stageData == null || NStageInstance.sm_Instance == null)
			return null;

		if (NStageInstance.sm_Instance.TryGameData.m_TryGameState == NTryGameData.NTryGameState.TryGameState_StartCutScene)
			return stageData.m_StartCutScene;

		return stageData.m_WaveClearCutScene;
	}

	protected override void RegistLoad()
	{
		base.RegistLoad();

		NStageData stageData = null;
		if (NStageInstance.sm_Instance != null)
			stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

		NCutSceneData cutSceneData = GetTryCutSceneData(stageData);

		// A cut scene without its own scene plays in the stage scene.
		if (cutSceneData != null && cutSceneData.m_ScenePathId > 0)
			m_CutScenePath = NDataManager.sm_Instance.FindStringDataMap(cutSceneData.m_ScenePathId);
		else if (stageData != null)
			m_CutScenePath = stageData.GetStageScenePath(NStageInstance.sm_Instance.TryGameData.m_RandStageIdx);

		if (cutSceneData != null)
		{
			foreach (NCutSceneData.NCutStep cutStep in cutSceneData.m_CutStepList)
			{
				if (cutStep == null)
					continue;

				if (cutStep.m_CutGuiPath > 0)
					AddPreload(cutStep.m_CutGuiPath, false, true, GameLoad.CachingType.Mortality_LoadStep, GameLoad.LoadingType.Block);

				foreach (NCutSceneData.NCutText cutText in cutStep.m_CutTextList)
				{
					if (cutText != null && cutText.m_VoicePath > 0)
						AddPreload(cutText.m_VoicePath, false, true, GameLoad.CachingType.Mortality_LoadStep, GameLoad.LoadingType.Block);
				}

				foreach (NCutSceneData.NCutSync cutSync in cutStep.m_CutSyncList)
				{
					if (cutSync != null && string.IsNullOrEmpty(cutSync.m_SyncPath) == false)
						AddPreload(cutSync.m_SyncPath, false, true, GameLoad.CachingType.Mortality_LoadStep, GameLoad.LoadingType.Block);
				}
			}
		}

		StartDownloadAndLoad();
	}

	public override void OnNotify_OnDownLoadBundle()
	{
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_CutScene;
		AssetLoader.sm_Instance.StartCoroutine(
			AssetLoader.sm_Instance.OnPre_Load(NSession.sm_Session.ToSceneStage));
	}
}
