/*
 * Loading stage that runs before the registration scene. It publishes itself as the static
 * instance, marks the session stage and queues every non-empty sync path of the configured cut
 * scene for blocking preload. It then starts the download. When the bundle download is reported,
 * it sets the target stage to Regist and has the asset loader pre-load that stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class NRegistLoadingManager : NLoadingBase 
{
	public static NRegistLoadingManager	sm_Instance = null;

	public int		m_RegistCutSceneId;

	private Dictionary<string, bool> m_ModelPaths = new Dictionary<string, bool>();

	protected override void Awake()
	{
		base.Awake();

		sm_Instance = this;
	}

	// Use this for initialization
	protected override void Start () 
	{
		base.Start();

		if(NSession.sm_Session)
		{
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_RegistLoading;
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
		
		// An id of zero or less skips the cut-scene preload, but StartDownloadAndLoad still runs.
		if(m_RegistCutSceneId > 0)
		{
			NCutSceneData cutSceneData = NDataManager.sm_Instance.FindCutSceneData(m_RegistCutSceneId);
			if(cutSceneData != null)
			{
				foreach(NCutSceneData.NCutStep cutStep in cutSceneData.m_CutStepList)
				{
					// Null steps and null syncs are skipped rather than ending the scan.
					if(cutStep == null)
						continue;

					foreach(NCutSceneData.NCutSync cutSync in cutStep.m_CutSyncList)
					{
						if(cutSync == null)
							continue;

						if(string.IsNullOrEmpty(cutSync.m_SyncPath) == false)
						{
							AddPreload(cutSync.m_SyncPath, false, true,
							           GameLoad.CachingType.Mortality_LoadStep, GameLoad.LoadingType.Block);
						}
					}
				}
			}
		}

		StartDownloadAndLoad();
	}

	public override void OnNotify_OnDownLoadBundle()
	{
		// The target stage must be set before OnPre_Load is started with it. This assumes both the
		// session and the asset loader exist.
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Regist;
		AssetLoader.sm_Instance.StartCoroutine(
			AssetLoader.sm_Instance.OnPre_Load(NSession.sm_Session.ToSceneStage));
	}
}
