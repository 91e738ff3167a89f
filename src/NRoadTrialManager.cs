/*
 * Scene manager for the road trial map. On Start it records the stage change in the session and
 * runs tutorial processing. Unless a screen fade is running, it switches to the previous stage or
 * to the deck scene. It answers stage questions for the GUI from the stage data table and the road
 * trial inventory.
 */
using UnityEngine;

public class NRoadTrialManager : NManagerBase
{
	public static NRoadTrialManager sm_Instance = null;

	public GameObject m_CurGateEffPreFab;
	GameObject m_CurGateEff;

	public NRoadTrialManager() { }

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		if (null != NSession.sm_Session)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_RoadTrial;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		if (NUserInstance.sm_Instance)
		{
			NUserInstance.sm_Instance.ProcessTutorial();
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	public void ChangeToPreStage()
	{
		// While a fade is already running, the request is dropped.
		if (IsScreenFadePresent())
			return;

		if (null != NSession.sm_Session)
		{
			// Takes the target from the session's stage stack. Without a session, LoadToSceneStage
			// uses whatever ToSceneStage already holds.
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
		}
		LoadToSceneStage();
	}

	public void ChangeToRoadTrialDeck()
	{
		if (IsScreenFadePresent())
			return;

		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_RoadTrialDeck;
		LoadToSceneStage();
	}

	/// 다음 스테이지 정보 있는지 여부.
	public bool EnableNextStageData()
	{
		if (NRoadTrialInven.sm_Instance != null)
		{
			if (NConstantsCS.RoadTrialDefine.MAX_STAGE_INDEX <= NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex)
				return false;
			
			// For example, with stageClearIndex 2 the next stage id is START_STAGE_INDEX + 2. The
			// result is true only if that id exists and is a RoadTrial stage.
			int next_stage_index = NConstantsCS.RoadTrialDefine.START_STAGE_INDEX + NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex;
			NStageData next_stage_data = NDataManager.sm_Instance.FindStageData(next_stage_index);
			return next_stage_data != null && next_stage_data.m_GameMode == NGameMode.RoadTrial;
		}
		return false;
	}

	public int GetStageCount()
	{
		int nCount = 0;
		
		var dic = NDataManager.sm_Instance.DATA_STAGE_MAP;
		foreach (var item in dic)
		{
			if (null == item.Value)
				continue;
			
			if (item.Value.m_GameMode == NGameMode.RoadTrial)
				++nCount;
		}
		return nCount;
	}

	public GameObject CreateGateEff()
	{
		if (m_CurGateEffPreFab != null)
		{
			return (GameObject)GameObject.Instantiate(m_CurGateEffPreFab);
		}
		return null;
	}
}
