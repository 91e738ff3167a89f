/*
 * Runs an item-equip tutorial whose steps are chosen by the parent step GUI's TutoElementIndex.
 * BeginTutoElement prepares a step, DoNextTutoElement acts when the player advances, and Update
 * polls inventory state every frame to skip or advance by itself. m_CardGroup and m_ItemMaterial
 * pick the card and the item for every check and for the equip request. Step 0 jumps to the last
 * element if the item is already equipped, step 1 sends the equip request, step 2 waits until the
 * card shows it, and step 4 pays the reward or clears the tutorial. OnFinishTutorial then sets up
 * stage m_StageIdx and requests its start.
 */
using UnityEngine;
using Newtonsoft.Json;

public class NTutoEle_AdvItem : NTutoElementGui
{
	/// <summary>
	/// Used as the material key for GetEquipItemByMaterial on a card and as the index for
	/// NItemInven.FindItemInstByIndex in step 1, so one value has to serve both lookups.
	/// </summary>
	public int m_ItemMaterial = 0;
	public int m_CardGroup = 0;
    /// <summary>
    /// Stage looked up in OnFinishTutorial; when FindStageData returns null for it, finishing the
    /// tutorial starts no game.
    /// </summary>
    public int m_StageIdx;

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        switch(m_TutoStepGui.TutoElementIndex)
        {
        case 0:
            {
                // Looks only at troop 1 of the base troops. With no troop inventory or no deck
                // array, the step stays where it is.
                if (NCardTroopInven.sm_Instance != null)
                {
                    bool isEquipFind = false;
                    NCardInstance[] deskCardArray = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Base, NTroopsNo.TroopsNo_1);
                    if (deskCardArray != null)
                    {
                        foreach (NCardInstance cardInst in deskCardArray)
                        {
                            if (cardInst == null)
                            {
                                continue;
                            }
                            // Null slots and cards of other groups are passed over, so a match
                            // must be a card of m_CardGroup that carries the material.
                            if (cardInst.m_CardData.m_CardGroup != m_CardGroup)
                            {
                                continue;
                            }

                            NItemInstance itemInst = cardInst.GetEquipItemByMaterial(m_ItemMaterial);
                            if (itemInst != null)
                            {
                                isEquipFind = true;
                                break;
                            }
                        }
                    }

                    if (isEquipFind)
                    {
                        // Length - 1 is the index of the last element. With five elements, this
                        // jumps from 0 straight to 4 and skips the equip steps.
                        m_TutoStepGui.SetTutoElement(m_TutoStepGui.m_TutoElementList.Length - 1);
                        return;
                    }
                }
            }
            break;
        // Step 2 advances once the equip sent in step 1 shows up on the card. Here the card is
        // found by group through FindCardInstByGroup, not through the fixed deck that step 0 uses.
        case 2:
            {
                NCardInstance targetCardInst = null;
                if (NCardTroopInven.sm_Instance != null)
                {
                    targetCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInstByGroup(m_CardGroup);
                }

                if (targetCardInst != null)
                {
                    NItemInstance itemInst = targetCardInst.GetEquipItemByMaterial(m_ItemMaterial);
                    if (itemInst != null)
                    {
                        OnClick_NextTutoElement();
                    }
                }
            }
            break;
        }
    }

    public override void BeginTutoElement(NTutoStepGui prentTutoStepGui)
    {
        base.BeginTutoElement(prentTutoStepGui);

        switch(m_TutoStepGui.TutoElementIndex)
        {
        case 0:
            {
                // Step 0 hides the lobby root object, and this class never shows it again.
                if (NSceneLobbyRootGui.sm_Instance != null)
                {
                    NSceneLobbyRootGui.sm_Instance.gameObject.SetActive(false);
                }
            }
            break;
        case 1:
            {
            }
            break;
        case 2:
            {
            }
            break;
        case 3:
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
        // Sets up the try-game in order: last deck 1, target scene game loading, then the stage,
        // game state and story flag in the stage instance's try data, and only after that the
        // start request.
        NStageData stageData = NDataManager.sm_Instance.FindStageData(m_StageIdx);
        if (stageData != null)
        {
            NConfigManager.LastDeck = 1;

            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_GameLoading;

            NStageInstance.sm_Instance.TryGameData.TryStageData = stageData;
            NStageInstance.sm_Instance.TryGameData.m_TryGameState = NTryGameData.NTryGameState.TryGameState_Game;
            NStageInstance.sm_Instance.TryGameData.m_ShowStory = false;
            // The story is shown when any spawn wave has a cut scene id above zero. For example,
            // waves with ids 0, 0 and 7 set it to true at the third wave and stop the loop.
            foreach (var item in stageData.m_SpawnWaveTroopList)
            {
                if (item.m_WaveCutSceneDataId > 0)
                {
                    NStageInstance.sm_Instance.TryGameData.m_ShowStory = true;
                    break;
                }
            }

            // Only Adventure and Event stages send a start request. A stage in another mode gets
            // its try data filled in, but no request is sent.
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
		// Returns true for every step in this class.
		switch(m_TutoStepGui.TutoElementIndex)
		{
		case 0:
			{
			}
			break;
		case 1:
			{
				// Step 1 sends the equip request only when the card, the item and the session are
				// all found. If any of them is missing, it tries to finish the tutorial instead.
				NCardInstance targetCardInst = null;
				if (NCardTroopInven.sm_Instance != null)
				{
					 targetCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInstByGroup(m_CardGroup);
				}

				NItemInstance itemInst = null;
				if(NItemInven.sm_Instance != null)
				{
					itemInst = NItemInven.sm_Instance.FindItemInstByIndex(m_ItemMaterial);
				}

				if(targetCardInst != null && itemInst != null && NSession.sm_Session != null)
				{
					NNotice.OpenNotice(itemInst.GetItemName() + " " + NUtil.Localize("Item"), 0.6f);
					// The request runs as a coroutine on the session, so it completes later.
					// Update's step 2 poll is what notices that the item has been equipped.
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemEquip(targetCardInst.Card_Seq.ToString(),itemInst.m_ItemGuid, false));
				}
				else
				{
					if (NTutorialManagerGui.sm_Instance != null)
					{
						NTutorialManagerGui.sm_Instance.TryFinishTutorial();
					}
				}
			}
			break;
		case 2:
			{
			}
			break;
		case 3:
			{
			}
			break;
		case 4:
			{
                // Step 4 hides the item scene root. It then shows the reward dialog if the
                // tutorial data has a reward, and otherwise sends the clear request.
                if (NSceneItemRootGui.sm_Instance != null)
                {
                    NSceneItemRootGui.sm_Instance.gameObject.SetActive(false);
                }

                if (NTutorialManagerGui.sm_Instance.TutoData.m_TutoReward != null)
                {
                    NTutorialManagerGui.sm_Instance.PushTutoRewardDlg();
                }
                else
                {
                    int tutorialIndex = NTutorialManagerGui.sm_Instance.TutoData.m_TutoIndex;
                    // A tutorial index of 0 sends no clear request.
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
