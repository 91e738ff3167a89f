/*
 * Battle tutorial that steers the player through tactical mode so the ally in m_BaseSkillCardGroup
 * uses skill m_BaseSkillId on the unit in m_SkillTargetCardGroup. BeginTutoElement prepares each
 * element: it clears explosions and sets the camera, attaches m_PlayerAttach to the caster and
 * then to the target, and finds the tactical action widget. DoNextTutoElement opens tactical mode,
 * picks the action, selects the target, then closes tactical and forces the skill through the turn
 * queue. Update keeps the button on the action widget and waits for the caster's AI to go idle.
 * OnFinishTutorial resets the camera's chase list to the living units.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NTutoEle_UltiSkillTactic : NTutoElementGui
{
    /// <summary>
    /// Card group of the ally that owns the skill.
    /// </summary>
    public int m_BaseSkillCardGroup;
    public int m_BaseSkillId;
    /// <summary>
    /// Card group of the unit the skill is aimed at. It is searched among allies first, then among
    /// enemies.
    /// </summary>
    public int m_SkillTargetCardGroup;

    public UIToggle m_TgTactical;
    /// <summary>
    /// Marker that is attached first to the caster in element 2, then to the target in element 4.
    /// </summary>
    public NGuiAttachment m_PlayerAttach;
    public GameObject m_DragTargetObj;
    public UISprite m_SkillIcon;

    private NPlayer m_TutoPlayer;
    /// <summary>
    /// Unit found for m_SkillTargetCardGroup in element 4.
    /// </summary>
    private NPlayer m_TargetPlayer;
    /// <summary>
    /// Tactical action widget for m_BaseSkillId, found in element 3 and pressed on next.
    /// </summary>
    private NTacticalActionGui m_TacticalActionGui;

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
            case 3:
                {
                    if (m_TacticalActionGui != null && m_BtnNextObj != null)
                    {
                        m_BtnNextObj.transform.position = m_TacticalActionGui.transform.position;
                    }
                }
                break;

            case 6:
                {
                    if (m_TutoPlayer != null)
                    {
                        // The step ends once the caster has no reserved skills, no AI state and no
                        // skill sync. Clearing m_TutoPlayer first makes the advance happen once.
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
                    GameObject spawnRoot = null;
                    if (NCineConfig.sm_Instance != null)
                    {
                        // Destroys every NExplosion object under the spawn root, so the scene is
                        // free of effects when the tutorial starts.
                        spawnRoot = NCineConfig.sm_Instance.GetSpawnRoot(false);
                    }

                    if (spawnRoot != null)
                    {
                        NExplosion[] expList = spawnRoot.GetComponentsInChildren<NExplosion>();
                        if (expList != null && expList.Length > 0)
                        {
                            for (int i = 0; i < expList.Length; ++i)
                            {
                                MonoBehaviour.Destroy(expList[i].gameObject);
                            }
                        }
                    }

                    NMainCamera mainCamera = NUtil.GetMainCameraSystem();
                    if (mainCamera != null)
                    {
                        Vector3 v3CurCamPos = mainCamera.CamPos;
                        Vector3 v3CurCamTarPos = mainCamera.CamTarPos;

                        // Raises the camera to height 5 while keeping its target, then switches to
                        // chase.
                        v3CurCamPos.y = 5.0f;

                        mainCamera.SetCameraMove(v3CurCamPos, v3CurCamTarPos, false, 0.0f);
                        mainCamera.SetNextCameraState(NCameraState.CameraState_Chase);
                    }
                }
                break;

            case 1:
                break;

            case 2:
                {
                    if (NDeckManager.sm_Instance)
                    {
                        m_TutoPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(m_BaseSkillCardGroup);
                    }
                    if (m_PlayerAttach != null)
                    {
                        // Anchors the attachment to the caster found just above.
                        m_PlayerAttach.m_AttachObj = m_TutoPlayer.gameObject;
                    }
                }
                break;

            case 3:
                {
                    // Looks up the caster again, then finds the widget through its tactical
                    // command GUI by skill id.
                    m_TutoPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(m_BaseSkillCardGroup);
                    if (m_TutoPlayer != null && NTacticalSystemGui.sm_Instance != null)
                    {
                        NTacticalCommandGui tacticalCommandGui = NTacticalSystemGui.sm_Instance.FindTacticalCommandGui(m_TutoPlayer);
                        if (tacticalCommandGui != null)
                        {
                            m_TacticalActionGui = tacticalCommandGui.FindTacticalActionGuiBySkill(m_BaseSkillId);
                        }

                        // Copies the widget's skill sprite, so m_SkillIcon shows the same image.
                        if (m_SkillIcon != null && m_TacticalActionGui != null && m_TacticalActionGui.m_SpSkill != null)
                        {
                            m_SkillIcon.atlas = m_TacticalActionGui.m_SpSkill.atlas;
                            m_SkillIcon.spriteName = m_TacticalActionGui.m_SpSkill.spriteName;
                        }
                    }
                }
                break;

            case 4:
                {
                    if (NDeckManager.sm_Instance)
                    {
                        m_TutoPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(m_BaseSkillCardGroup);
                    }
                    if (NDeckManager.sm_Instance)
                    {
                        m_TargetPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(m_SkillTargetCardGroup);
                    }
                    // The target is looked up among allies first, and enemies are searched only if
                    // none match.
                    if (m_TargetPlayer == null && NEnemyManager.sm_Instance)
                    {
                        m_TargetPlayer = NEnemyManager.sm_Instance.FindPlayerByCardGroup(m_SkillTargetCardGroup);
                    }

                    if (m_PlayerAttach != null && m_TargetPlayer != null)
                    {
                        m_PlayerAttach.m_AttachObj = m_TargetPlayer.gameObject;
                    }
                }
                break;

            case 5:
                break;

            case 6:
                {
                    if (NDeckManager.sm_Instance)
                    {
                        m_TutoPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(m_BaseSkillCardGroup);
                    }
                }
                break;

            case 7:
                {
                    if (NSmartPickManager.sm_Instance != null)
                    {
                        // Turns smart-pick GUI handling back on for the final element.
                        NSmartPickManager.sm_Instance.IgnoreGui = false;
                    }
                }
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
        NMainCamera mainCamera = NUtil.GetMainCameraSystem();

        if (mainCamera != null)
        {
            // Collects each non-null, living entry that has a player object, from both the deck
            // and enemy managers. Without a game manager, an empty list is still passed to the
            // camera.
            List<GameObject> gameObjList = new List<GameObject>();
            if (NGameManager.sm_GameManager != null)
            {
                if (NDeckManager.sm_Instance != null)
                {
                    foreach (NPlayerStateInfo player in NDeckManager.sm_Instance.m_PlayerList)
                    {
                        if (player == null || player.m_Death == true || player.m_Player == null)
                        {
                            continue;
                        }

                        gameObjList.Add(player.m_Player.gameObject);
                    }
                }

                if (NEnemyManager.sm_Instance != null)
                {
                    foreach (NPlayerStateInfo player in NEnemyManager.sm_Instance.m_PlayerList)
                    {
                        if (player == null || player.m_Death == true || player.m_Player == null)
                        {
                            continue;
                        }

                        gameObjList.Add(player.m_Player.gameObject);
                    }
                }
            }

            mainCamera.SetChaseList(gameObjList);
        }
    }
    public override void OnFinishTalk()
    {
	}

	public override bool DoNextTutoElement()
	{
        switch (m_TutoStepGui.TutoElementIndex)
        {
            case 0:
                break;

            case 1:
                {
                    if (NSceneGameRootGui.sm_Instance != null && NSceneGameRootGui.sm_Instance.m_TgTactical != null)
                    {
                        NSceneGameRootGui.sm_Instance.m_TgTactical.value = true;
                    }

                    // Analytics
                    if (NConfigManager.RALLETIX_Toturial_begin)
                    {
                        // The static flag is cleared before the event is sent, so the event goes
                        // out once until the flag is set again.
                        NConfigManager.RALLETIX_Toturial_begin = false;

                        OneSDK_FiveXignCodeActivityProxy.Event("Toturial_begin");
                    }
                }
                break;

            case 2:
                {
                    if (NTacticalSystemGui.sm_Instance != null)
                    {
                        // Opens tactical mode for the caster stored when element 2 began.
                        NTacticalSystemGui.sm_Instance.OpenTacticalModeForPlayer(m_TutoPlayer);
                    }
                }
                break;

            case 3:
                {
                    if (m_TacticalActionGui != null)
                    {
                        m_TacticalActionGui.OnClick_TacticalAction();
                    }
                    else
                    {
                        // Reports false when element 3 found no action widget to press.
                        return false;
                    }
                }
                break;

            case 4:
                {
                    if (NTacticalSystemGui.sm_Instance != null)
                    {
                        // The select widget is found by the target's card group, not through
                        // m_TargetPlayer.
                        NTacticalSelectGui selectGui = NTacticalSystemGui.sm_Instance.FindTacticalSelectGuiByCardGroup(m_SkillTargetCardGroup);
                        if (selectGui != null)
                        {
                            selectGui.OnClick_Select();
                        }
                    }
                }
                break;

            case 5:
                {
                    if (NSceneGameRootGui.sm_Instance != null && NSceneGameRootGui.sm_Instance.m_TgTactical != null)
                    {
                        NSceneGameRootGui.sm_Instance.m_TgTactical.value = false;
                    }

                    // 튜토리얼에서 궁극기 발동코드는 궁극기를 누르고 선택을 끝내도 필드감지로 자동발동 안하게 되어있어서 강제로 발동
                    if (NDeckManager.sm_Instance)
                    {
                        m_TutoPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(m_BaseSkillCardGroup);
                    }
                    if (m_TutoPlayer != null && NGameManager.sm_GameManager != null)
                    {
                        // The skill is looked up by m_BaseSkillId, queued as a turn for the
                        // caster, and the queue is processed immediately.
                        NSkillData skillData = NDataManager.sm_Instance.FindSkillData(m_BaseSkillId);
                        NGameManager.sm_GameManager.AddTurnQueue(m_TutoPlayer, skillData);
                        NGameManager.sm_GameManager.ProcQueue();
                    }
                }
                break;

            case 6:
                {
                    // Shows the reward dialog when reward data exists. Otherwise it requests clear
                    // for a nonzero tutorial index.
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

                    if (NGameOption.sm_Instance != null && NTutorialManagerGui.sm_Instance)
                    {
                        // h오토시스템이랑 다른게
                        // 튜토리얼이 끝나면 => 튜토리얼씬을 빠져나감 => 오토와 배속은 로비에서 리셋이되므로 괜찮다

                        // 자동을 켜주고 
                        NGameOption.sm_Instance.AutoSkill = true;
                        // 배속도 켜준다 
                        NGameOption.sm_Instance.Acceleration = true;
                    }
                    if (NSceneGameRootGui.sm_Instance != null)
                    {
                        // Shows the auto button again and refreshes its toggle to match the
                        // options set above.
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
        switch (m_TutoStepGui.TutoElementIndex)
        {
            case 6:
                {
                    // Only during element 6, a skill event for the matching card group and skill
                    // index sets m_TutoPlayer. Update watches that player until the skill ends.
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
