/*
 * Loading step for the showcase scene. Its SetCurrentStage override keeps the session's previous
 * stage in ToSceneStage while marking ShowcaseLoading as current. RegistLoad queues the selected
 * card's showcase asset for preload and starts the download. Once bundles are downloaded,
 * OnNotify_OnDownLoadBundle points the session at Showcase and starts the asset loader's pre-load
 * for it.
 */
using System.Collections.Generic;
using UnityEngine;


public class NShowcaseLoading : NLoadingBase
{
	public static NShowcaseLoading sm_Instance = null;

	public NShowcaseLoading() : base()
	{}

	protected override void Awake ()
	{
		base.Awake ();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		if(NSession.sm_Session) {
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_ShowcaseLoading;
		}

		NScreenFadeGui.StartScreenFadeGuiIn();
	}

	protected override void OnDestroy()
	{		
		sm_Instance = null;
		base.OnDestroy();
	}

	protected override void SetCurrentStage(NSceneStage curStage)
	{
		// 상위 스테이지 변경안함
		if(NSession.sm_Session) {
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage; // 상위스테이지 보관
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_ShowcaseLoading; // block을 위해 currentSceneStage는 변경함
		}
	}

	protected override void RegistLoad()
	{		
		// Download List Initialize
		AssetLoader.CurrentStep = GameLoad.LoadAndDownloadStep.RegistLoad;
		// Resets the download list and empties the pooling and preload lists before this stage
		// adds its own entries.
		if(AssetLoader.sm_Instance!=null) {
			AssetLoader.sm_Instance.Create_WWW_DownLoadList();
			AssetLoader.sm_Instance.PoolingList.Clear();
			AssetLoader.sm_Instance.PreloadObject.Clear();
		}

		NCardData cardData = null;

		if(NDataManager.sm_Instance!=null && NSession.sm_Session!=null) {
			cardData = NDataManager.sm_Instance.FindCardData(NSession.sm_Session.m_SelectCardDataIndex);
		}

		// Cards with a showcase id of zero or below add nothing, and the download still starts.
		// The asset key is the string mapped to the showcase id, the same key NShowcaseManager
		// loads later.
		if(cardData != null && cardData.m_ShowcaseId > 0 && NDataManager.sm_Instance != null) {
			AddPreload(NDataManager.sm_Instance.FindStringDataMap(cardData.m_ShowcaseId), false, true, GameLoad.CachingType.Mortality_LoadStep, GameLoad.LoadingType.Block);
		}

		// 실재 다운로드 시작
		this.StartDownloadAndLoad();
	}

	public override void OnNotify_OnDownLoadBundle()
	{
		// Both target fields are set to Showcase before the pre-load coroutine reads ToSceneStage.
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Showcase;
		NSession.sm_Session.ToSubSceneStage = NSceneStage.SceneStage_Showcase;
		AssetLoader.sm_Instance.StartCoroutine(AssetLoader.sm_Instance.OnPre_Load(NSession.sm_Session.ToSceneStage, string.Empty));
	}
}
