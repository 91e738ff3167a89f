/*
 * Leads the player from the lobby into the adventure school, then starts stage m_StageIdx. At
 * element 1, the next button tracks the lobby's school button. The element advances by itself once
 * NAdventureSchoolDlgGui.sm_Instance exists, whether it already does at BeginTutoElement or
 * appears later in Update. Advancing from element 1 opens that dialog, and element 2 folds
 * m_TgRtFolder and completes the tutorial. OnFinishTutorial then fills TryGameData and sends the
 * start request.
 */
using UnityEngine;

public class NTutoEle_LobbySchool : NTutoElementGui
{
	public int m_StageIdx;

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
		switch (m_TutoStepGui.TutoElementIndex)
		{
			case 1 :
				{
					if(m_BtnNextObj != null && NSceneLobbyRootGui.sm_Instance != null && NSceneLobbyRootGui.sm_Instance.m_BtnSchool != null)
					{
						m_BtnNextObj.transform.position = NSceneLobbyRootGui.sm_Instance.m_BtnSchool.transform.position;
					}

					if(NAdventureSchoolDlgGui.sm_Instance != null)
					{
						OnClick_NextTutoElement();
					}
				}
				break;
			
		}
	}

	/// <summary>
	/// Reports true for every element.
	/// </summary>
	public override bool TutorialClearStep()
	{
		return true;
	}

	public override void BeginTutoElement(NTutoStepGui prentTutoStepGui)
	{
		base.BeginTutoElement(prentTutoStepGui);

		switch (m_TutoStepGui.TutoElementIndex)
		{
			case 0 :
				{

				}
				break;
			case 1 :
				{
					// If the dialog is already open when element 1 begins, the button is hidden
					// and the element is skipped at once.
					if(NAdventureSchoolDlgGui.sm_Instance != null)
					{
						if(m_BtnNextObj != null)
						{
							m_BtnNextObj.SetActive(false);
						}
						OnClick_NextTutoElement();
					}
				}
				break;
			case 2 :
				{
				}
				break;
		}
	}

	public override void EndTutoElement()
	{
		base.EndTutoElement();
	}

	public override void OnFinishTutorial()
	{
		NStageData Stage = NDataManager.sm_Instance.FindStageData(m_StageIdx);

		if(Stage != null)
		{
			NConfigManager.LastDeck = 1;
		
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_GameLoading;

			NStageInstance.sm_Instance.TryGameData.TryStageData = Stage;
			NStageInstance.sm_Instance.TryGameData.m_TryGameState = NTryGameData.NTryGameState.TryGameState_Game;
			NStageInstance.sm_Instance.TryGameData.m_ShowStory = false;
			
			// m_ShowStory starts false and becomes true if any spawn wave troop has a cutscene id
			// above 0; the loop stops at the first such troop.
			foreach(NSpawnTroopData troopData in Stage.m_SpawnWaveTroopList)
			{
				if (troopData.m_WaveCutSceneDataId > 0)
				{
					NStageInstance.sm_Instance.TryGameData.m_ShowStory = true;
					break;
				}
			}
			
			// Only Adventure and Event modes send a start request; any other mode leaves
			// TryGameData filled but sends nothing. A stage index with no data does nothing at
			// all.
			if(Stage.m_GameMode == NGameMode.Adventure)
			{
				NStageInstance.sm_Instance.SendStartAdventureGame();
			}
			else if(Stage.m_GameMode == NGameMode.Event)
			{
				NStageInstance.sm_Instance.SendStartEventGame();
			}
		}
	}

	public override void OnFinishTalk()
	{

	}

	public override bool DoNextTutoElement()
	{
		switch (m_TutoStepGui.TutoElementIndex)
		{
			case 0 :
				{

				}
				break;
			case 1 :
				{
					if(NSceneLobbyRootGui.sm_Instance)
					{
						NSceneLobbyRootGui.sm_Instance.OnClick_AdvSchoolDlg();
					}
				}
				break;
			case 2 :
				{
					if(NSceneLobbyRootGui.sm_Instance != null)
					{
						if(NSceneLobbyRootGui.sm_Instance.m_TgRtFolder != null)
						{
							NSceneLobbyRootGui.sm_Instance.m_TgRtFolder.value = false;
						}
					}
					
					if(NTutorialManagerGui.sm_Instance.TutoData.m_TutoReward != null)
					{
						NTutorialManagerGui.sm_Instance.PushTutoRewardDlg();
					}
					else
					{
						int tutorialIndex = NTutorialManagerGui.sm_Instance.TutoData.m_TutoIndex;
						if(tutorialIndex != 0)
						{
							NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TutorialClear(tutorialIndex));
						}
					}
				}
				break;
		}
		return true;
    }
}
