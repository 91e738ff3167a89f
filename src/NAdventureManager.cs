/*
 * Scene manager for the adventure screen. It records the adventure stage in the session's scene
 * stack, switches to other scenes, and opens the start dialogs for adventure stages and the
 * crystal dungeon. Each ChangeTo method sets NSession's ToSceneStage before calling
 * LoadToSceneStage, which loads that target. The dialog openers look up the stage for the chosen
 * chapter, slot and last difficulty, and refuse stages beyond the next playable one. They then
 * store the choice in NStageInstance and push the dialog prefab; the coroutines call them after an
 * optional wait.
 */
using UnityEngine;
using System.Collections;

public class NAdventureManager : NManagerBase
{
    public static NAdventureManager sm_Instance = null;

    public GameObject m_StartAdventureGamePrefab;   //스타트 어드벤쳐 게임팝업
    public GameObject m_CrystalDungeonGuiPrefab;    //에픽 던전 입장 화면

    public NMainCamera m_MainCamera;                // 	게임 매니저용 메인 카메라
    public GameObject m_CamFrom; // 	트랜지션시 이전 카메라
    public GameObject m_CamTo;   // 	트랜지션시 이후 카메라

    // Use this for initialization
    protected override void Start()
    {
        // The stage being left becomes ToSceneStage before CurrentStage is switched to adventure
        // and pushed, so ChangeToLobby can later pop back to it.
        if ((bool)NSession.sm_Session)
        {
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Aventure;
            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }
        base.Start();

        // 팝업 관리 새로 초기화
        if (NPopupManager.sm_Instance != null)
            NPopupManager.sm_Instance.PushPopup();

        //2015-07-24 아동 버그가 연속으로 발생. 아동에서 시작하게 되면 TimeScale이 0으로 되는 오류가 리포트 되어 무조건 초기화
        NSession.TimeScale = 1.0f;
    }
    /// <summary>
    /// sm_Instance is set in Awake and cleared in OnDestroy, so static callers such as the
    /// coroutines see null once the manager is gone.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public void ChangeToInfiniteSelect()
    {
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_InfiniteSelect;

		LoadToSceneStage();
	}

	public void ChangeToSurvivalSelect()
	{
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Survival;

		LoadToSceneStage();
	}

	public void ChangeToDetail()
	{
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_BooksDetail;

		LoadToSceneStage();
	}

	public void ChangeToLobby()
    {
        // Ignored while a screen fade is running.
        if(true == IsScreenFadePresent())
        {
            return;
        }

        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Lobby;
		// The popped stage becomes the return target unless it is the game scene, in which case
		// the lobby set above is kept.
		NSceneStage sceneStage = NSession.sm_Session.PopSceneStage();

		if (NSession.sm_Session != null && sceneStage != NSceneStage.SceneStage_Game)
		{
			NSession.sm_Session.ToSceneStage = sceneStage;
		}

		LoadToSceneStage();
    }

    public virtual void OpenStartAdventureGameDlg(int chpater, int slot)
    {
        // Only one start dialog at a time; a call while it exists does nothing.
        if (NStartAdventureGameDlg.sm_Instance)
        {
            return;
        }

        NStageData stage_data = NDataManager.sm_Instance.FindStageData(chpater, slot, (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty);
        if (stage_data == null)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Adventure_0001"), null, string.Empty);
            return;
        }

        int stage_depth = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure);        

        // Example: with adventure depth 5, stage 6 can be opened and stage 7 shows a locked
        // message. Slot 10 with AdvMoveStage set returns silently instead.
        if (stage_data.m_StageIndex > (stage_depth + 1))
        {
            //교재로 단계 인지 확인 
            //NUserInstance.sm_Instance.AdvMoveStage가 true면 교재단계 임.
            //교재단계일 경우 위로 이동 가능(이동 단계는 마스터 단계 (마지막 스테이지) 이기 때문에 그 이상 단계도 위로이동 가능함)
            if (NUserInstance.sm_Instance.AdvMoveStage && (slot == 10)) return;

            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Adventure_0003"), null, string.Empty);
            return;
        }

        if (null != NStageInstance.sm_Instance)
        {
            NStageInstance.sm_Instance.TryGameData.TryStageData = stage_data;
        }

        if (m_StartAdventureGamePrefab != null)
        {
            PushDialog(m_StartAdventureGamePrefab);
        }
    }

    //에픽 보상 받기용 함수
    public void OpenStartCrystalDungeonDlg(int selectedStep)
    {
    }

    //아다 메인에서 에픽 챕터 선택시 호출되는 함수
    public virtual void OpenCrystalDungeonDlg(int chpater, int slot, int difficulty = -1)
    {
        // The stage is looked up with the last chosen difficulty; the difficulty argument only
        // sets the dialog's step.
        NStageData stage_data = NDataManager.sm_Instance.FindStageData(chpater, slot, (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty);
        if (stage_data == null)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Adventure_0001"), null, string.Empty);
            return;
        }

        int stage_depth = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure);

        if (stage_data.m_StageIndex > (stage_depth + 1))
        {
            // Unlike the adventure dialog, a locked chapter is refused only when no tutorial GUI
            // exists; during a tutorial the dialog opens anyway.
            if (NTutorialManagerGui.sm_Instance == null)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_EpicDungeon_ConditionErr_Name"), string.Format(NUtil.Localize("Message_EpicDungeon_ConditionErr"), (chpater)), null, string.Empty);
                return;
            }
        }

        if (null != NStageInstance.sm_Instance)
        {
            NStageInstance.sm_Instance.TryCrystalChapter = chpater;
        }

        if (m_CrystalDungeonGuiPrefab != null)
        {
            GameObject popup = PushDialog(m_CrystalDungeonGuiPrefab);
            // A difficulty of -1 leaves the dialog's crystal step as it is; any other value is
            // passed to Change_CrystalStep.
            if (-1 != difficulty && null != popup)
            {
                NStartCrystalDungeonDlg comp = popup.GetComponent<NStartCrystalDungeonDlg>();
                if (null != comp)
                {
                    comp.Change_CrystalStep(difficulty);
                }
            }
        }
    }

    // NSceneManager와 동일해서 참조
    public void ChangeToShop()
    {
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Shop;

		LoadToSceneStage();
    }

    public override void ChangeToHero()
    {
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Hero;

		LoadToSceneStage();
    }
	
    public void ChangeToItem()
    {
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Item;
		
		LoadToSceneStage();
    }

    /// <summary>
    /// Same target as ChangeToInfiniteSelect.
    /// </summary>
    public void ChangeToInfinity()
    {
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_InfiniteSelect;

		LoadToSceneStage();
	}

	public void ChangeToRune()
	{
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Rune;

		LoadToSceneStage();
	}

	public void ChangeToItemMake()
	{
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ItemMake;

		LoadToSceneStage();
	}

	//신전 버튼용
	public void ChangeToTemple()
    {        
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Temple;

		LoadToSceneStage();
    }

    public IEnumerator OpenStartAdventureGameCo(float waitTime, int chapter, int slotId)
    {
        // A wait of 0 or less opens the dialog on the first step without delay. The call goes
        // through sm_Instance, so nothing opens if the manager was destroyed during the wait.
        if (waitTime > 0.0f)
        {
            yield return new WaitForSeconds(waitTime);
        }

        if (sm_Instance != null)
        {
            sm_Instance.OpenStartAdventureGameDlg(chapter, slotId);
        }

        yield return null;
    }

    public IEnumerator OpenCrystalDungeonCo(float waitTime, int chapter, int diff = -1)
    {
        if (waitTime > 0.0f)
        {
            yield return new WaitForSeconds(waitTime);
        }

        if (sm_Instance != null)
        {
            // This coroutine always opens slot 9 of the given chapter.
            sm_Instance.OpenCrystalDungeonDlg(chapter, 9, diff);
        }

        yield return null;
    }
}
