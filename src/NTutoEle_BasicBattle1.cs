/*
 * Scripts a first-battle tutorial. It turns auto skill off and opens tactical mode for a chosen
 * player. The player then picks a skill and its target, then a move, and both actions run through
 * the game manager's turn queue. BeginTutoElement finds the players and tactical GUI pieces for
 * each step and stores them in fields that Update and DoNextTutoElement read later, so a step's
 * Begin has to run before the player advances from it. In step 10, OnNotify_OnSkill picks the
 * player that cast the skill, and Update advances once that player is idle. OnFinishTutorial shows
 * tactical again and gives the camera the living players of both sides to chase.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class NTutoEle_BasicBattle1 : NTutoElementGui
{
	public UIToggle m_TgTactical = null;
	/// <summary>
	/// Its attached object is set to the player the current step points at, in steps 3, 5 and 6.
	/// </summary>
	public NGuiAttachment m_PlayerAttach = null;
	/// <summary>
	/// Copies the atlas and sprite name of the chosen action's skill icon in steps 4 and 7.
	/// </summary>
	public UISprite m_SkillIcon = null;

	/// <summary>
	/// Player the current step works on. It is reassigned in steps 3 to 7, 9 and 10 and by
	/// OnNotify_OnSkill, and set back to null in Update when step 10 ends.
	/// </summary>
	private NPlayer m_TutoPlayer = null;
	public int m_BaseSkillCardGroup = 0;
	public int m_MoveSkillCardGroup = 0;
	public int m_BaseSkillId = 0;
	/// <summary>
	/// Card group of the skill target, searched among deck players first and then among enemies.
	/// </summary>
	public int m_SkillTargetCardGroup = 0;
	/// <summary>
	/// Action button found in step 4 (skill) or step 7 (move). Update puts the next button on it,
	/// and advancing clicks it.
	/// </summary>
	private NTacticalActionGui m_TacticalActionGui = null;
	private NPlayer m_TargetPlayer = null;

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();

		switch(m_TutoStepGui.TutoElementIndex)
		{
		// In steps 4 and 7, the next button follows the action button every frame.
		case 4:
		case 7:
			{
				if (m_TacticalActionGui != null && m_BtnNextObj != null)
				{
					m_BtnNextObj.transform.position = m_TacticalActionGui.transform.position;
				}
			}
			break;
		case 10:
			{
				// Step 10 waits until the player has no reserved skills, is in AI state None and
				// is not syncing a skill. m_TutoPlayer is cleared before advancing one element, so
				// the condition cannot pass again.
				if (m_TutoPlayer != null &&
                    m_TutoPlayer.m_Ai.SkillReserveInfoList.Count == 0 &&
                    m_TutoPlayer.m_Ai.AiState == NAiState.AiState_None &&
					m_TutoPlayer.m_Ai.IsSkillSync() == false)
				{
					m_TutoPlayer = null;
					m_TutoStepGui.NextTutoElement(1);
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
				// Step 0 hides the deck info and the auto button and turns auto skill off.
				// Advancing from step 11 turns auto skill back on and shows the button again.
				if (NSceneGameRootGui.sm_Instance != null)
				{
					NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
				}

				if (NGameOption.sm_Instance != null)
				{
					NGameOption.sm_Instance.AutoSkill = false;
				}

				if (NSceneGameRootGui.sm_Instance != null)
				{
					NSceneGameRootGui.sm_Instance.ShowAutoBtn(false);
					NSceneGameRootGui.sm_Instance.UpdateAutoToggle();
				}

				//Spawn Effect 제거

				GameObject exploGo = null;
				// Every NExplosion object under the spawn root is destroyed. Without the config or
				// the root, nothing is removed.
				if (NCineConfig.sm_Instance != null)
				{
					exploGo = NCineConfig.sm_Instance.GetSpawnRoot(false);
				}

				if (exploGo != null)
				{
					NExplosion[] explos = exploGo.GetComponentsInChildren<NExplosion>();
					if (explos != null && explos.Length > 0)
					{
						for (int idx = 0; idx < explos.Length; ++idx)
						{
							Object.Destroy(explos[idx].gameObject);
						}
					}
				}

                NMainCamera mainCam = NUtil.GetMainCameraSystem();
                if(mainCam != null)
                {
                    Vector3 camPos = mainCam.CamPos;
                    Vector3 camTarPos = mainCam.CamTarPos;
                    // Only the height changes; the camera keeps its x, z and target.
                    camPos.y = 5.0f;
                    mainCam.SetCameraMove(camPos, camTarPos, false, 0f);
                    mainCam.SetNextCameraState(NCameraState.CameraState_Chase);
                }
			}
			break;
		case 1:
			{
			}
			break;
		case 2:
			{
				if (NSceneGameRootGui.sm_Instance != null)
				{
					NSceneGameRootGui.sm_Instance.ShowDeckInfo(true);
				}
			}
			break;
		case 3:
			{
				// Step 3 attaches the marker to the base-skill player and hides the tactical UI.
				if (NDeckManager.sm_Instance)
				{
					m_TutoPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(m_BaseSkillCardGroup);
				}

				if (m_PlayerAttach != null && m_TutoPlayer != null)
				{
					m_PlayerAttach.m_AttachObj = m_TutoPlayer.gameObject;
				}

				if (NSceneGameRootGui.sm_Instance != null)
				{
					NSceneGameRootGui.sm_Instance.ShowTactical(false);
				}
			}
			break;
		case 4:
			{
				// Step 4 finds the command GUI for the base-skill player, and in it the action for
				// m_BaseSkillId. If nothing is found, m_TacticalActionGui keeps its earlier value.
				m_TutoPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(m_BaseSkillCardGroup);
				if (m_TutoPlayer != null)
				{
					if (NTacticalSystemGui.sm_Instance != null)
					{
						NTacticalCommandGui tacticalCommandGui = NTacticalSystemGui.sm_Instance.FindTacticalCommandGui(m_TutoPlayer);
						if (tacticalCommandGui != null)
						{
							m_TacticalActionGui = tacticalCommandGui.FindTacticalActionGuiBySkill(m_BaseSkillId);
						}

						if (m_SkillIcon != null && m_TacticalActionGui != null && m_TacticalActionGui.m_SpSkill != null)
						{
							m_SkillIcon.atlas = m_TacticalActionGui.m_SpSkill.atlas;
							m_SkillIcon.spriteName = m_TacticalActionGui.m_SpSkill.spriteName;
						}
					}
				}
			}
			break;
		case 5:
			{
				if (NDeckManager.sm_Instance)
				{
					m_TutoPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(m_BaseSkillCardGroup);
				}
				if (NDeckManager.sm_Instance)
				{
					m_TargetPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(m_SkillTargetCardGroup);
				}

				// The target search falls back to the enemy manager when no deck player has that
				// card group.
				if (m_TargetPlayer == null)
				{
					if (NEnemyManager.sm_Instance)
					{
						m_TargetPlayer = NEnemyManager.sm_Instance.FindPlayerByCardGroup(m_SkillTargetCardGroup);
					}
				}

				if (m_PlayerAttach != null && m_TargetPlayer != null)
				{
					m_PlayerAttach.m_AttachObj = m_TargetPlayer.gameObject;
				}
			}
			break;
		case 6:
			{
				if (NDeckManager.sm_Instance)
				{
					m_TutoPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(m_MoveSkillCardGroup);
				}

				if (m_PlayerAttach != null && m_TutoPlayer != null)
				{
					m_PlayerAttach.m_AttachObj = m_TutoPlayer.gameObject;
				}
			}
			break;
		case 7:
			{
				// Step 7 does the same for the move action of the move-skill player.
				m_TutoPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(m_MoveSkillCardGroup);
				if (m_TutoPlayer != null)
				{
					if (NTacticalSystemGui.sm_Instance != null)
					{
						NTacticalCommandGui tacticalCommandGui = NTacticalSystemGui.sm_Instance.FindTacticalCommandGui(m_TutoPlayer);
						if (tacticalCommandGui != null)
						{
							m_TacticalActionGui = tacticalCommandGui.FindMoveTacticalActionGui();
						}

						if (m_SkillIcon != null && m_TacticalActionGui != null && m_TacticalActionGui.m_SpSkill != null)
						{
							m_SkillIcon.atlas = m_TacticalActionGui.m_SpSkill.atlas;
							m_SkillIcon.spriteName = m_TacticalActionGui.m_SpSkill.spriteName;
						}
					}
				}
			}
			break;
		case 8:
			{
			}
			break;
		case 9:
			{
				// Step 9 shows the tactical UI again.
				if (NSceneGameRootGui.sm_Instance != null)
				{
					NSceneGameRootGui.sm_Instance.ShowTactical(true);
				}
			}
			break;
		case 10:
			{
				if (NDeckManager.sm_Instance)
				{
					m_TutoPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(m_BaseSkillCardGroup);
				}
			}
			break;
		case 11:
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
		// The chase list takes players from both sides and skips entries that are null, dead or
		// have no player object. Without a game manager, an empty list is still set.
		if (NSceneGameRootGui.sm_Instance != null)
		{
			NSceneGameRootGui.sm_Instance.ShowTactical(true);
		}

        NMainCamera mainCam = NUtil.GetMainCameraSystem();
        if (mainCam != null)
        {
            List<GameObject> chaseList = new List<GameObject>();

            if (NGameManager.sm_GameManager != null)
            {
                if (NDeckManager.sm_Instance != null)
                {
                    foreach (var item in NDeckManager.sm_Instance.m_PlayerList)
                    {
                        if (item == null || item.m_Death || item.m_Player == null)
                        {
                            continue;
                        }

                        chaseList.Add(item.m_Player.gameObject);
                    }
                }

                if (NEnemyManager.sm_Instance != null)
                {
                    foreach (var item in NEnemyManager.sm_Instance.m_PlayerList)
                    {
                        if (item == null || item.m_Death || item.m_Player == null)
                        {
                            continue;
                        }

                        chaseList.Add(item.m_Player.gameObject);
                    }
                }
            }

            mainCam.SetChaseList(chaseList);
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
			}
			break;
		case 2:
			{
                // Advancing from step 2 switches the tactical toggle on.
                if (NSceneGameRootGui.sm_Instance != null && NSceneGameRootGui.sm_Instance.m_TgTactical != null)
                {
                    NSceneGameRootGui.sm_Instance.m_TgTactical.value = true;
                }
			}
            break;
		case 3:
			{
				if (NTacticalSystemGui.sm_Instance != null)
                {
					NTacticalSystemGui.sm_Instance.OpenTacticalModeForPlayer(m_TutoPlayer);
				}
			}
			break;
		case 4:
			{
				// If Begin did not find the action button, this returns false instead of true.
				if (m_TacticalActionGui != null)
				{
					m_TacticalActionGui.OnClick_TacticalAction();
				}
				else
				{
					return false;
				}
			}
			break;
		case 5:
			{
				if (NTacticalSystemGui.sm_Instance != null)
				{
					NTacticalSelectGui tacticalSelectGui = NTacticalSystemGui.sm_Instance.FindTacticalSelectGuiByCardGroup(m_SkillTargetCardGroup);
					if (tacticalSelectGui != null)
					{
						tacticalSelectGui.OnClick_Select();
					}
				}
			}
			break;
		case 6:
			{
				if (NTacticalSystemGui.sm_Instance != null)
				{
					NTacticalSystemGui.sm_Instance.OpenTacticalModeForPlayer(m_TutoPlayer);
				}
			}
			break;
		case 7:
			{
				if (m_TacticalActionGui != null)
				{
					m_TacticalActionGui.OnClick_TacticalAction();
				}
				else
				{
					return false;
				}
			}
			break;
		case 8:
			{
				// Step 8 sends a began touch and then an ended touch at the screen point of the
				// next button. IgnoreGui is on only for these two calls.
				Camera uiCam = NUtil.GetMainCamera();
				if (NSmartPickManager.sm_Instance != null && m_BtnNextObj != null && uiCam != null)
				{
					NSmartPickManager.sm_Instance.IgnoreGui = true;
					NSmartPickManager.sm_Instance.CustumClick(uiCam.WorldToScreenPoint(m_BtnNextObj.transform.localPosition), NTouchPhase.Began);
					NSmartPickManager.sm_Instance.CustumClick(uiCam.WorldToScreenPoint(m_BtnNextObj.transform.localPosition), NTouchPhase.Ended);
					NSmartPickManager.sm_Instance.IgnoreGui = false;
				}
			}
			break;
		case 9:
			{
                // Step 9 turns the tactical toggle off. It then queues the base-skill player with
                // the skill data for m_BaseSkillId, and the move-skill player with no skill,
                // processing the queue after each one. This leaves m_TutoPlayer as the move player
                // until Begin of step 10 sets it back.
                if (NSceneGameRootGui.sm_Instance != null && NSceneGameRootGui.sm_Instance.m_TgTactical != null)
                {
                    NSceneGameRootGui.sm_Instance.m_TgTactical.value = false;
                }

				if (NDeckManager.sm_Instance)
				{
					m_TutoPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(m_BaseSkillCardGroup);
				}

				if (m_TutoPlayer != null)
				{
					if (NGameManager.sm_GameManager != null)
					{
						NSkillData skillData = NDataManager.sm_Instance.FindSkillData(m_BaseSkillId);
						NGameManager.sm_GameManager.AddTurnQueue(m_TutoPlayer, skillData);
						NGameManager.sm_GameManager.ProcQueue();
					}
				}

				if (NDeckManager.sm_Instance)
				{
					m_TutoPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(m_MoveSkillCardGroup);
				}

				if (m_TutoPlayer != null)
				{
					if (NGameManager.sm_GameManager != null)
					{
						NGameManager.sm_GameManager.AddTurnQueue(m_TutoPlayer, null);
						NGameManager.sm_GameManager.ProcQueue();
					}
				}
			}
			break;
		case 10:
			{
			}
			break;
		case 11:
			{
                // Step 11 pays the reward or sends the clear request. It then turns auto skill and
                // acceleration on and shows the auto button again.
                if (NTutorialManagerGui.sm_Instance.TutoData.m_TutoReward != null)
                {
                    NTutorialManagerGui.sm_Instance.PushTutoRewardDlg();
                }
                else
                {
                    int tutorialIndex = NTutorialManagerGui.sm_Instance.TutoData.m_TutoIndex;
                    if (tutorialIndex != 0)
                    {
                        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TutorialClear(tutorialIndex));
                    }
                }

				if (NGameOption.sm_Instance != null && NTutorialManagerGui.sm_Instance)
				{
					NGameOption.sm_Instance.AutoSkill = true;
					NGameOption.sm_Instance.Acceleration = true;
				}

				if (NSceneGameRootGui.sm_Instance != null)
				{
					NSceneGameRootGui.sm_Instance.ShowAutoBtn(true);
					NSceneGameRootGui.sm_Instance.UpdateAutoToggle();
				}
			}
			break;
		}

        return true;
    }

    public override void OnNotify_OnSkill(NPlayer nPlayer, NSkillData skillData)
    {
		// In step 10, a skill cast by the base-skill card group with m_BaseSkillId makes that
		// player m_TutoPlayer, which Update then checks for idleness.
		switch(m_TutoStepGui.TutoElementIndex)
		{
		case 10:
			{
				if (nPlayer.CardInst.CardData.m_CardGroup == m_BaseSkillCardGroup && skillData.m_SkillIndex == m_BaseSkillId)
				{
					m_TutoPlayer = nPlayer;
				}
			}
			break;
		}
    }
}
