/*
 * Battle tutorial that teaches the ultimate skill m_BaseSkillId of the ally in card group
 * m_BaseSkillCardGroup. Element 0 hides the tactical and deck info panels, turns auto skill off
 * and raises the camera. Element 1 shows deck info, finds the player and copies the skill's sprite
 * to m_UltimateIcon, and pressing it forces the skill out. During element 2, Update waits for that
 * player's AI to go idle and then moves on. Element 3 restores auto. Element 4 shows the reward
 * dialog or requests tutorial clear. m_TutoPlayer is set in element 1, may be replaced by
 * OnNotify_OnSkill, and is cleared by Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class NTutoEle_UltiSkillBattle10 : NTutoElementGui
{
    /// <summary>
    /// Card group of the ally that casts the skill, set on the component.
    /// </summary>
    public int m_BaseSkillCardGroup;
    /// <summary>
    /// Skill index that is looked up in skill data and matched in OnNotify_OnSkill.
    /// </summary>
    public int m_BaseSkillId;
    /// <summary>
    /// Icon that receives the atlas and sprite name of the deck info's skill sprite.
    /// </summary>
    public UISprite m_UltimateIcon;

    private NPlayer m_TutoPlayer;
    /// <summary>
    /// Skill sprite in the deck info panel, used as the button's anchor in element 1.
    /// </summary>
    private UISprite m_UltimateSprite;
    private NDeckInfoGui m_DeckInfoGui;

	// unity functions
	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();

        switch (m_TutoStepGui.TutoElementIndex)
        {
            case 1:
                {
                    if (m_UltimateSprite != null && m_BtnNextObj != null)
                    {
                        m_BtnNextObj.transform.position = m_UltimateSprite.transform.position;
                    }
                }
                break;

            case 2:
                {
                    if (m_TutoPlayer != null)
                    {
                        // The skill is treated as finished only when no skills are reserved, the
                        // AI state is None and no skill sync is running. Clearing m_TutoPlayer
                        // first means this advance happens once.
                        if (m_TutoPlayer.m_Ai.SkillReserveInfoList.Count == 0 &&
                            m_TutoPlayer.m_Ai.AiState == NAiState.AiState_None &&
                            m_TutoPlayer.m_Ai.IsSkillSync() == false)
                        {
                            m_TutoPlayer = null;
                            m_TutoStepGui.NextTutoElement(1);
                        }
                    }
                }
                break;

            default:
                break;
        }
	}

	// common
	public override void BeginTutoElement(NTutoStepGui prentTutoStepGui)
	{
        base.BeginTutoElement(prentTutoStepGui);

        switch (m_TutoStepGui.TutoElementIndex)
        {
            case 0:
                {
                    if (NSceneGameRootGui.sm_Instance != null)
                    {
                        // Hides tactical, deck info and the auto button, and turns auto skill off,
                        // so only the tutorial button drives the battle.
                        NSceneGameRootGui.sm_Instance.ShowTactical(false);
                    }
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

                    NMainCamera mainCamera = NUtil.GetMainCameraSystem();
                    if (mainCamera != null)
                    {
                        Vector3 v3CurCamPos = mainCamera.CamPos;
                        Vector3 v3CurCamTarPos = mainCamera.CamTarPos;

                        // Keeps the camera's target and position but sets the height to 5, then
                        // switches to the chase state.
                        v3CurCamPos.y = 5.0f;

                        mainCamera.SetCameraMove(v3CurCamPos, v3CurCamTarPos, false, 0.0f);
                        mainCamera.SetNextCameraState(NCameraState.CameraState_Chase);
                    }
                }
                break;

            case 1:
                {
                    if (NSceneGameRootGui.sm_Instance != null)
                    {
                        NSceneGameRootGui.sm_Instance.ShowDeckInfo(true);
                    }

                    if (NDeckManager.sm_Instance)
                    {
                        // The player may be null here, and it is passed to FindDeckInfoGui as it
                        // is.
                        m_TutoPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(m_BaseSkillCardGroup);
                    }

                    NSkillData skillData = null;
                    if (NDataManager.sm_Instance)
                    {
                        skillData = NDataManager.sm_Instance.FindSkillData(m_BaseSkillId);
                    }

                    if (NSceneGameRootGui.sm_Instance)
                    {
                        m_DeckInfoGui = NSceneGameRootGui.sm_Instance.FindDeckInfoGui(m_TutoPlayer);
                    }

                    if (m_DeckInfoGui != null)
                    {
                        m_UltimateSprite = m_DeckInfoGui.FindSkillSprite(skillData);
                        // Copies atlas and sprite name, so the icon shows the same image as the
                        // deck info skill.
                        if (m_UltimateIcon != null && m_UltimateSprite != null)
                        {
                            m_UltimateIcon.atlas = m_UltimateSprite.atlas;
                            m_UltimateIcon.spriteName = m_UltimateSprite.spriteName;
                        }
                    }
                }
                break;
            case 2:
                break;

            case 3:
                {
                    if (NSceneGameRootGui.sm_Instance != null)
                    {
                        NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
                    }
                }
                break;

            case 4:
                break;
        }
	}
	public override void EndTutoElement()
	{
        base.EndTutoElement();
	}

    // event function
    public override void OnFinishTutorial()
    {
	}
    public override void OnFinishTalk()
    {
	}

	public override bool DoNextTutoElement()
	{
        switch (m_TutoStepGui.TutoElementIndex)
        {
            case 0:
                {
                    if (NSceneGameRootGui.sm_Instance != null)
                    {
                        // Pressing on element 0 reveals the ultimate skill in the deck panel
                        // before element 1 points at it.
                        NSceneGameRootGui.sm_Instance.ShowDeckUltimateSkill(true);
                    }
                }
                break;
            case 1:
                {
                    if (m_DeckInfoGui != null)
                    {
                        NSkillData skillData = null;
                        if (NDataManager.sm_Instance)
                        {
                            skillData = NDataManager.sm_Instance.FindSkillData(m_BaseSkillId);
                        }
                        if (skillData != null)
                        {
                            if (m_TutoPlayer != null)
                            {
                                NSkillInstance skillInst = m_TutoPlayer.m_SkillInven.FindSkillInst(skillData);
                                if (skillInst != null)
                                {
                                    // Resets cooling, cool time and cool progress on this player's
                                    // instance of the skill before it is used.
                                    skillInst.Cooling = false;
                                    skillInst.CoolTime = 0.0f;
                                    skillInst.CoolProcTime = 0.0f;
                                }
                            }

                            // Uses the skill through the deck panel and also queues a turn for it
                            // on the game manager, which is then processed at once.
                            m_DeckInfoGui.TryUseSkill(skillData);
                            if (NGameManager.sm_GameManager)
                            {
                                NGameManager.sm_GameManager.AddTurnQueue(m_TutoPlayer, skillData);
                                NGameManager.sm_GameManager.ProcQueue();
                            }
                        }
                    }
                }
                break;
            case 2:
                break;
            case 3:
                {
                    if (NGameOption.sm_Instance != null)
                    {
                        // 자동을 켜준다 
                        NGameOption.sm_Instance.AutoSkill = true;

                    }
                    if (NSceneGameRootGui.sm_Instance != null)
                    {
                        // 켜고 끄는게 오토시스템 토글을 통해 일어나므로 => 갱신만 해준다
                        NSceneGameRootGui.sm_Instance.UpdateAutoToggle();
                    }

                    if (NSceneGameRootGui.sm_Instance != null && NSceneGameRootGui.sm_Instance.m_BtnAutoObj != null)
                    {
                        // Shows the auto button again, which element 0 hid.
                        NSceneGameRootGui.sm_Instance.m_BtnAutoObj.SetActive(true);
                    }

                }
                break;
            case 4:
                {
                    if (NSceneGameRootGui.sm_Instance != null)
                    {
                        NSceneGameRootGui.sm_Instance.ShowDeckInfo(true);
                    }

                    // A tutorial with reward data opens the reward dialog. Otherwise a nonzero
                    // tutorial index is sent through the session's clear coroutine, and index 0
                    // sends nothing.
                    if (NTutorialManagerGui.sm_Instance.TutoData.m_TutoReward != null)
                    {
                        NTutorialManagerGui.sm_Instance.PushTutoRewardDlg();
                    }
                    else
                    {
                        int tutoId = NTutorialManagerGui.sm_Instance.TutoData.m_TutoIndex;
                        if (tutoId != 0)
                        {
                            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TutorialClear(tutoId));
                        }
                    }
                }
                break;
        }
        return true;
    }

	public override void OnNotify_OnSkill(NPlayer nPlayer, NSkillData skillData)
	{
        switch (m_TutoStepGui.TutoElementIndex)
        {
            case 2:
                {
                    // Only during element 2, a skill event for the matching card group and skill
                    // index replaces m_TutoPlayer with the player that fired it. Update then
                    // watches that player's AI.
                    if (nPlayer.CardInst.CardData.m_CardGroup == m_BaseSkillCardGroup &&
                        skillData.m_SkillIndex == m_BaseSkillId)
                    {
                        m_TutoPlayer = nPlayer;
                    }
                }
                break;
        }
	}
}
