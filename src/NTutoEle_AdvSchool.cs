/*
 * Leads the player to the adventure school dialog and then starts a stage. Advancing from step 1
 * opens the dialog through the lobby root. Advancing from step 2 switches the lobby folder toggle
 * off, then shows the tutorial reward dialog or sends the clear request. OnFinishTutorial looks up
 * stage m_StageIdx and, if it is found, fills the stage instance's try data and asks for an
 * Adventure or Event game to start.
 */
using UnityEngine;
using Newtonsoft.Json;

public class NTutoEle_AdvSchool : NTutoElementGui
{
    /// <summary>
    /// Stage looked up when the tutorial finishes; if FindStageData returns null for it, no game is
    /// started.
    /// </summary>
    public int m_StageIdx = 0;

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

	public override void BeginTutoElement(NTutoStepGui prentTutoStepGui)
	{
		base.BeginTutoElement(prentTutoStepGui);

		switch(m_TutoStepGui.TutoElementIndex)
		{
		case 0:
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
        NStageData stageData = NDataManager.sm_Instance.FindStageData(m_StageIdx);
        if (stageData != null)
        {
            NConfigManager.LastDeck = 1;

            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_GameLoading;

            NStageInstance.sm_Instance.TryGameData.TryStageData = stageData;
            NStageInstance.sm_Instance.TryGameData.m_TryGameState = NTryGameData.NTryGameState.TryGameState_Game;
            NStageInstance.sm_Instance.TryGameData.m_ShowStory = false;
            // The story flag turns true as soon as any spawn wave has a cut scene id greater than
            // zero.
            foreach (var item in stageData.m_SpawnWaveTroopList)
            {
                if (item.m_WaveCutSceneDataId > 0)
                {
                    NStageInstance.sm_Instance.TryGameData.m_ShowStory = true;
                    break;
                }
            }

            // Stages in other game modes get their try data set, but no start request is sent.
            if (stageData.m_GameMode == NGameMode.Adventure)
            {
                NStageInstance.sm_Instance.SendStartAdventureGame();
            }
            else if (stageData.m_GameMode == NGameMode.Event)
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
		switch(m_TutoStepGui.TutoElementIndex)
		{
		case 0:
			{
			}
			break;
		case 1:
			{

                // Uses Unity's object truth test, so a destroyed lobby root counts as missing and
                // the dialog is not opened.
                if (NSceneLobbyRootGui.sm_Instance)
                {
                    NSceneLobbyRootGui.sm_Instance.OnClick_AdvSchoolDlg();
                }
			}
			break;
		case 2:
			{
                // The toggle is switched off before the reward or clear step; a missing lobby or
                // toggle skips only this part.
                if (NSceneLobbyRootGui.sm_Instance != null && NSceneLobbyRootGui.sm_Instance.m_TgRtFolder != null)
                {
                    NSceneLobbyRootGui.sm_Instance.m_TgRtFolder.value = false;
                }

                if (NTutorialManagerGui.sm_Instance.TutoData.m_TutoReward != null)
                {
                    NTutorialManagerGui.sm_Instance.PushTutoRewardDlg();
                }
                else
                {
                    // A tutorial index of 0 means no clear request is sent.
                    int tutorialIndex = NTutorialManagerGui.sm_Instance.TutoData.m_TutoIndex;
                    if (tutorialIndex != 0)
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
