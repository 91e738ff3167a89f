/*
 * Manages the registration scene. Start records the session stage and tints every renderer under
 * m_StageProb whose material has _RimColor with the scene rim color. EnterLobby pushes the lobby
 * stage, then starts a quest or stage game from the configured startup indices, or else changes
 * the scene to the lobby. GotoTitleCo returns to the title after an optional delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class NRegistManager : NManagerBase 
{
	public static NRegistManager	sm_Instance = null;

	public int 			m_StartupStageIndex;
	public int 			m_StartupQuestIndex = 0;

	public GameObject	m_StageProb = null;

	public int			m_StartupCutSceneId;

	public GameObject 	m_UserRegistDlgPreFab;

	protected override void Awake()
	{
		base.Awake();

		sm_Instance = this;
	}

	protected override void Start () 
	{
		base.Start();

		if(NSession.sm_Session)
		{
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Regist;
		}

		if(m_StageProb != null)
		{
			Renderer[] renderers = m_StageProb.GetComponentsInChildren<Renderer>();
			foreach(Renderer renderer in renderers)
			{
				if(renderer == null)
					continue;
				
				// Reading renderer.material gives each renderer its own material instance, so the
				// tint does not change the shared material asset.
				if( renderer.material != null ) 
				{
					if( renderer.material.HasProperty("_RimColor") )
					{
						renderer.material.SetColor("_RimColor", m_SceneRimColor);
					}
				}
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}


	public void EnterLobby()
	{
		NSession.sm_Session.PushSceneStage(NSceneStage.SceneStage_Lobby);

		// A quest index above zero takes precedence over the stage index. If its quest data is not
		// found, the stage index is not tried and control falls through to the lobby change.
		if(this.m_StartupQuestIndex > 0)
		{
			NQuestData questData = NDataManager.sm_Instance.FindQuestDataMap(this.m_StartupQuestIndex);
			if(questData != null)
			{
				NStageInstance.sm_Instance.SendStartQuestGame();
				return;
			}
		}
		else if(this.m_StartupStageIndex > 0)
		{
			NStageData stageData = NDataManager.sm_Instance.FindStageData(this.m_StartupStageIndex);
			if(stageData != null)
			{
				// The stage data is stored before the start request. A mode other than Adventure
				// or Event sends nothing, but it still returns without changing the scene.
				NStageInstance.sm_Instance.TryGameData.TryStageData = stageData;
				if(stageData.m_GameMode == NGameMode.Adventure)
				{					
					NStageInstance.sm_Instance.SendStartAdventureGame();
				}
				else if(stageData.m_GameMode == NGameMode.Event)
				{
					NStageInstance.sm_Instance.SendStartEventGame();
				}
				return;
			}
		}

		ChangeSceneNotify(NSceneStage.SceneStage_Lobby);
	}

	public IEnumerator GotoTitleCo(float waitTime)
	{
		if(waitTime > 0.0f)
		{
			yield return new WaitForSeconds(waitTime);
		}

		ChangeSceneNotify(NSceneStage.SceneStage_Title);

		yield return null;
	}
}
