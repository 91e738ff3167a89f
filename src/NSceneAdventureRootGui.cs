/*
 * Runs the adventure screen: on start it either follows a pending stage redirect or restores the
 * last world, chapter and difficulty, then builds a chapter map with a camera focus and per-stage
 * selector overlays. ChangeWorldChapter writes the chosen world, chapter and difficulty into
 * NUserInstance (LastAdvWorld, LastChapter, LastLevelOfDifficulty) and starts the transition by
 * calling OnNotify_ChapterChangePresent with covering false. A call with covering true rebuilds
 * the whole view from those stored values rather than from arguments. The selectors created in
 * that rebuild live in m_SlotSelectGuiList, which the star total, the slot refresh and the Find
 * methods all read, so they always reflect the most recent rebuild. The star-reward, epic-spawn
 * and reward-item widgets query NAdventureInven for the current chapter and difficulty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NSceneAdventureRootGui : NSceneRootGuiBase
{
	/// <summary>
	/// Singleton handle: assigned in Awake and cleared in OnDestroy, so other code can reach the
	/// screen only while it exists.
	/// </summary>
	public static NSceneAdventureRootGui sm_Instance = null;

	/// <summary>
	/// Entry i previews star reward index i + 1; UpdateRewardItem hides every entry except in
	/// chapter 1 on Easy.
	/// </summary>
	public List<NUpdateItemInfo> m_RewardItemList = new List<NUpdateItemInfo>();

    public NWorldChapterChangePresentGui m_WorldChapterChangePresentGu;

	public NCrystalChargeGui m_CrystalChargeGui = null;

	/// <summary>
	/// Map prefab paths indexed by chapter minus one through GetChapterPath; a chapter with no
	/// entry loads no map.
	/// </summary>
	public string[]		m_ChapterPathList = null;

	/// <summary>
	/// Indexed by the integer value of NLevelOfDifficulty; only the element equal to
	/// LastLevelOfDifficulty is left active.
	/// </summary>
	public GameObject[]	m_DiffcultyObjList = null;

    /// <summary>
    /// Indexed by world value minus one; UpdateWorldInfoGui activates exactly one element.
    /// </summary>
    public GameObject[] m_LandMarkFocusList = null;

	public UILabel		m_txLandMarkName;

	public UILabel		m_txChapterName;

	public UILabel		m_txChapterNo;

    public GameObject	m_SlotSelectGuiPrefab = null;

    public GameObject	m_CrystalSelectGuiPrefab = null;

	public GameObject	m_AdventureDifficultyPrefab = null;

	public GameObject	m_ScrollObjLeft = null;

	public GameObject	m_ScrollObjRight = null;

    public UILabel		m_TotalClearStar;

    /// <summary>
    /// Label i shows the star count NAdventureInven returns for reward index i of the current
    /// chapter and difficulty.
    /// </summary>
    public UILabel[]	m_NeedStarCounts;

	public UISlider		m_TotalClearStarGauge;

	/// <summary>
	/// Arrays 01 to 05 belong to star rewards 1 to 5; inside each, object j is shown when the
	/// reward state's integer value equals j.
	/// </summary>
	public GameObject[]	m_RewardStateIcon01;

	public GameObject[]	m_RewardStateIcon02;

	public GameObject[]	m_RewardStateIcon03;

	public GameObject[]	m_RewardStateIcon04;

	public GameObject[]	m_RewardStateIcon05;

	public UISlider		m_EpicSpawnGauge;

	public UILabel		m_EpicSpawnPer;

	public GameObject m_AdvSlotEff;

	public GameObject m_AdvSlotBossEff;

	[HideInInspector]
	public GameObject m_AdvSlotEffObj = null;

	public GameObject m_objEventBurning = null;

	public GameObject m_objEventBurningList = null;

	public GameObject m_prefabEventBurning = null;

	public UIGrid m_gridEventBurning = null;

	public GameObject m_objTimeViewParent = null;

	public GameObject m_objTimeViewList = null;

	/// <summary>
	/// Chapter map instance, destroyed and replaced on each covering rebuild; it stays null when
	/// the chapter path is empty or the prefab fails to load.
	/// </summary>
	private NAdvWorldMap m_AdvWorldMap = null;

	/// <summary>
	/// Created in Awake; a rebuild adds the crystal selector first, when one exists, then one
	/// selector per stage slot, and UpdateClearStar depends on that order.
	/// </summary>
	private List<GameObject>	m_SlotSelectGuiList = null;

	/// <summary>
	/// Survives only when OnClick_MoveLastStage had to change chapter; the next covering rebuild
	/// consumes it to open the stage dialog after positioning the camera.
	/// </summary>
	private bool		m_MoveToLastStage = false;

	/// <summary>
	/// Stage index stored by ChangeWorldChapter; used as the camera target only when a last-stage
	/// or collect move is pending.
	/// </summary>
	private int		m_SelectedStage = 0;

	/// <summary>
	/// Set from outside through MoveFromCollect and cleared by the next covering rebuild after it
	/// opens a dialog.
	/// </summary>
	private bool		m_MoveFromCollect = false;

	public bool MoveFromCollect
	{
		set { m_MoveFromCollect = value; }
	}

	public NAdvWorldMap AdvWorldMap {
		get { return m_AdvWorldMap; }
	}

	/// <summary>
	/// The singleton is assigned here, in Awake, so it already exists when Start calls
	/// sm_Instance.ChangeWorldChapter.
	/// </summary>
	protected override void Awake()
    {
		base.Awake();

		// singleton
		sm_Instance = this;

		m_SlotSelectGuiList = new List<GameObject>();
    }

	/// <summary>
	/// Difficulty markers are hidden first; the state chosen below switches the correct one back on
	/// through the chapter rebuild.
	/// </summary>
	protected override void Start()
    {
		base.Start();

		// Change World chapter init
		if(m_WorldChapterChangePresentGu != null)
			m_WorldChapterChangePresentGu.gameObject.SetActive(false);

		// level of diffculty
		for (int i = 0; i < m_DiffcultyObjList.Length; i++) {
			if (m_DiffcultyObjList [i] == null)
				continue;

			m_DiffcultyObjList [i].SetActive (false);
		}

		// A session redirect from CheckAdventureGameDlg takes priority; only without one does
		// Start restore saved state.
		if (!CheckAdventureGameDlg()) {
			// With no world save list loaded, world, chapter, stage and difficulty come from
			// GetWorldSaveData instead of the Last* properties.
			if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.m_WorldSaveDataList == null) {
				// client만 가지고 있다.(최초)
				if (sm_Instance != null) {
					NLevelOfDifficulty levelOfDifficulty = (NLevelOfDifficulty)NUserInstance.sm_Instance.GetWorldSaveData (NSaveData.LastPlayDifficulty);

					NAdvStageDepth advWorld = (NAdvStageDepth)NUserInstance.sm_Instance.GetWorldSaveData (NSaveData.LastPlayWorld);
					int advChapter = NUserInstance.sm_Instance.GetWorldSaveData (NSaveData.LastPlayChapter);
					int advStage = NUserInstance.sm_Instance.GetWorldSaveData (NSaveData.LastPlayStage);

					// skipIn true is forwarded to the chapter change presenter on the first entry.
					sm_Instance.ChangeWorldChapter (levelOfDifficulty, advWorld, advChapter, advStage, true);
				}
			} else {

				// 마지막 방문 월드/챕터로 초기화
				NAdvStageDepth advWorld = (NAdvStageDepth)	NUserInstance.sm_Instance.LastAdvWorld;
				int advChapter = 							NUserInstance.sm_Instance.LastChapter;

				NLevelOfDifficulty selectedLevelOfDifficulty = (NLevelOfDifficulty)	NUserInstance.sm_Instance.LastLevelOfDifficulty;
				int selectedStage = NUserInstance.sm_Instance.LastAdvStage;
				// Restores the last visited chapter and stage before any move request opens a
				// dialog on top of it.
				ChangeWorldChapter (selectedLevelOfDifficulty, advWorld, advChapter, selectedStage,true);


				// '이동하기'를 통한 스테이지 이동 처리
				if (NUserInstance.sm_Instance.AdvMoveStage) {
					NStageData moveStageData = NUserInstance.sm_Instance.AdvMoveStageData;
					if (moveStageData.m_GameMode == NGameMode.Adventure) {
						if (NAdventureManager.sm_Instance != null) {
							NAdventureManager.sm_Instance.OpenStartAdventureGameDlg ((int)moveStageData.m_Chapter, (int)moveStageData.m_Slot);
						}
					} else if (moveStageData.m_GameMode == NGameMode.CrystalDungeon) {
						if (NAdventureManager.sm_Instance != null) {
							// This path passes -1 as the last argument, while the collect path
							// below passes the stage's difficulty.
							NAdventureManager.sm_Instance.OpenCrystalDungeonDlg ((int)moveStageData.m_Chapter, 9, -1);
						}
					}
					NUserInstance.sm_Instance.AdvMoveStage = false;
				} else if (NUserInstance.sm_Instance.CollectMoveStage) {
					// Collect move is the second one-shot request; it is checked only when no
					// AdvMoveStage request is pending.
					NStageData lastTryStageData = NUserInstance.sm_Instance.CollectMoveStageData;

                    if (NAdventureManager.sm_Instance != null && lastTryStageData != null && NAdventureManager.sm_Instance != null)
                    {
                        if (lastTryStageData.m_GameMode == NGameMode.Adventure)
                        {
                            NAdventureManager.sm_Instance.OpenStartAdventureGameDlg((int)lastTryStageData.m_Chapter, (int)lastTryStageData.m_Slot);
                        }
                        else if (lastTryStageData.m_GameMode == NGameMode.CrystalDungeon)
                        {
                            NAdventureManager.sm_Instance.OpenCrystalDungeonDlg((int)lastTryStageData.m_Chapter, 9, (int)lastTryStageData.m_LevelOfDifficulty);
                        }
                    }
					// Both the data and the flag are cleared so the redirect fires once even when
					// no dialog could be opened.
					NUserInstance.sm_Instance.CollectMoveStageData = null;
					NUserInstance.sm_Instance.CollectMoveStage = false;
				}
			} // else (not client db read)

		} // if( not CheckAdventureGameDlg )

		// Runs on every Start path, including after a session redirect.
		UpdateRewardItem ();

		if (m_objTimeViewParent != null && m_objTimeViewList != null) {
			NGuiBase.AddChild (m_objTimeViewParent, m_objTimeViewList);
		}
    }

	protected override void OnDestroy()
    {
		base.OnDestroy();

        sm_Instance = null;
    }

	/// <summary>
	/// Returns a preview item for star reward index only while NAdventureInven reports
	/// PossibleTake; any other state, or missing data, yields null. The index is one-based and
	/// clamped, so 0 and 1 both read element 0. Normal reads m_StarReward02, Epic m_StarReward03
	/// and every other difficulty m_StarReward01; for example index 2 on Normal resolves
	/// m_StarReward02[1].reward_id. Only the first entry of m_Rewards is inspected.
	/// </summary>
	private NItemInstance FindRewardItem(int index)
    {
		if (NUserInstance.sm_Instance == null || NAdventureInven.sm_Instance == null)
			return null;

		int selectedChapter = NUserInstance.sm_Instance.LastChapter;
		NLevelOfDifficulty levelOfDifficulty = (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty;

		string strErrMsg = string.Empty;

		NAdventureInven.RewardState rewardState = NAdventureInven.sm_Instance.GetRewardState (selectedChapter, levelOfDifficulty, index, out strErrMsg);

		if (rewardState != NAdventureInven.RewardState.PossibleTake) {
			return null;
		}

		int rewardIndex = index - 1;
		if (rewardIndex < 0) {
			rewardIndex = 0;
		}

		NRewardData rewardData = null;
		if (NDataManager.sm_Instance != null) {
			NChapterData chapterData = NDataManager.sm_Instance.FindChapterData (selectedChapter);

			if (chapterData != null) {
				switch (levelOfDifficulty) {
				case NLevelOfDifficulty.Normal:
					rewardData = (rewardIndex < chapterData.m_StarReward02.Count && chapterData.m_StarReward02 [rewardIndex] != null) ? NDataManager.sm_Instance.FindRewardData (chapterData.m_StarReward02 [rewardIndex].reward_id) : null;
					break;

				case NLevelOfDifficulty.Epic:
					rewardData = (rewardIndex < chapterData.m_StarReward03.Count && chapterData.m_StarReward03 [rewardIndex] != null) ? NDataManager.sm_Instance.FindRewardData (chapterData.m_StarReward03 [rewardIndex].reward_id) : null;
					break;

				default:
					rewardData = (rewardIndex < chapterData.m_StarReward01.Count && chapterData.m_StarReward01 [rewardIndex] != null) ? NDataManager.sm_Instance.FindRewardData (chapterData.m_StarReward01 [rewardIndex].reward_id) : null;
					break;
				}

			}
		}

		NItemData rewardItemData = null;
		int rewardItemCount = 1;
		if (rewardData != null) {
			NRewardData.NRewardBase rewardBase = rewardData.m_Rewards [0];
			if (rewardBase != null) {
				// An item reward yields its first item data; each currency repository listed
				// yields NConstants.GetWealthData; any other repository leaves the item null, so
				// nothing is returned.
				switch (rewardBase.Reposit) {

				case NRewardReposit.ItemInven:
					NItemData[] itemDatas = rewardBase.GetItems();
					if (itemDatas != null && itemDatas.Length > 0) {
						rewardItemData = itemDatas[0];
					}
					break;

				case NRewardReposit.GoldInven:
				case NRewardReposit.RubyInven:
				case NRewardReposit.FlagInven:
				case NRewardReposit.CrystalInven:
				case NRewardReposit.DiamondInven:
				case NRewardReposit.HonorInven:
				case NRewardReposit.LightKeyInven:
				case NRewardReposit.ScalesInven:
				case NRewardReposit.SealInven:
				case NRewardReposit.TrophyInven:
					rewardItemData = NConstants.GetWealthData (rewardBase.Reposit);
					break;
				}
				// The minimum count of the reward range becomes the preview quantity; without
				// reward data the count stays 1.
				rewardItemCount = rewardBase.GetCount( NRewardData.NRewardBase.CountType.Min);
			}
        }

        if ( rewardItemData != null)
        {
			NItemInstance rewardItem = new NItemInstance (rewardItemData);
			rewardItem.m_ItemCount = rewardItemCount;
            return rewardItem;
        }

        return null;
    }

	/// <summary>
	/// Called at the start of each OnNotify_ChapterChangePresent, so both phases of a chapter
	/// change drop the old selectors.
	/// </summary>
	public void ClearSlotSelectGuiList()
	{
		if (m_SlotSelectGuiList != null) {
			foreach( GameObject obj in m_SlotSelectGuiList ) {
				if( obj != null ) { Destroy(obj); }
			}
			m_SlotSelectGuiList.Clear();
		}
	}

    /// <summary>
    /// Normalises the request, records it and starts the transition; the map itself is rebuilt
    /// later by the covering call. Chapter 0 becomes 1 and world 0 becomes World1. A locked world
    /// for a user type below 5 is replaced by World1, Easy, chapter 1, stage 1. Note that
    /// LastAdvStage is not written here; only m_SelectedStage keeps the stage.
    /// </summary>
    public void ChangeWorldChapter(NLevelOfDifficulty levelOfDifficulty, NAdvStageDepth selectedWorld, int selectedChapter, int selectedStageIdx, bool skipIn = false)
    {
		if( 0 == selectedChapter ){ 
			selectedChapter = 1;
		}

		if (0 == (int)selectedWorld) {
			selectedWorld = NAdvStageDepth.World1;
		}

		NWorldData worldData = null;
		if (NDataManager.sm_Instance != null) {
			worldData = NDataManager.sm_Instance.FindWorldDataMap ((int)selectedWorld);
		}

		if( worldData != null && worldData.m_LockWorkd && NUserInstance.sm_Instance != null && (int)NUserInstance.sm_Instance.m_UserType < 5 )
		{
			selectedWorld = NAdvStageDepth.World1;
			levelOfDifficulty = NLevelOfDifficulty.Easy;
			selectedChapter = 1;
			selectedStageIdx = 1;
			worldData = NDataManager.sm_Instance.FindWorldDataMap ((int)selectedWorld);
		}

        // LastAdvWorld still holds the previous world at this point, so the chapter prefab is
        // loaded ahead only when the world did not change.
        if (worldData != null && NUserInstance.sm_Instance.LastAdvWorld == (int)selectedWorld)
        {
            string chapterPath = GetChapterPath(selectedChapter);
            if (!string.IsNullOrEmpty(chapterPath))
            {
                // The loaded prefab is discarded; the covering rebuild loads the same path again.
                AssetLoader.LoadAsset<GameObject>(chapterPath, true, GameLoad.CachingType.Mortality_LoadStep);
            }
        }

		NUserInstance.sm_Instance.LastLevelOfDifficulty = (int)levelOfDifficulty;
		NUserInstance.sm_Instance.LastAdvWorld = (int)selectedWorld;
		NUserInstance.sm_Instance.LastChapter = selectedChapter;


        m_SelectedStage = (int)selectedStageIdx;
        // World, chapter and difficulty are written above before SendWorldSaveData is called, so
        // the call sees the new values.
        NUserInstance.sm_Instance.SendWorldSaveData();
		
		OnNotify_ChapterChangePresent(false, skipIn);
    }

    /// <summary>
    /// Reads the current world and pushes a world map dialog only for World1; any other world does
    /// nothing.
    /// </summary>
    public void OnClick_OpenWorldMap()
    {
        if (NUserInstance.sm_Instance == null)
        {
            return;
        }

        NAdvStageDepth selectWorld = (NAdvStageDepth)NUserInstance.sm_Instance.LastAdvWorld;

		if (selectWorld == NAdvStageDepth.World1) {
			if (NAdventureManager.sm_Instance != null) {
				NAdventureManager.sm_Instance.PushDialog ("bundle/gui/adventure/NAdventureWorld1Dlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
			}
		}
    }

	/// <summary>
	/// Jumps to the stage stored in LastAdvStage. If it lies in another world or chapter,
	/// ChangeWorldChapter runs and m_MoveToLastStage stays set so the rebuild opens the stage
	/// dialog; otherwise the dialog opens here at once.
	/// </summary>
	public void OnClick_MoveLastStage()
	{
		int lastAdvStageIndex = NUserInstance.sm_Instance.LastAdvStage;
		NStageData stageData = NDataManager.sm_Instance.FindStageData(lastAdvStageIndex);

		if (stageData == null) {

			NOkMessageBox.OpenMessageBox (NUtil.Localize ("Label_Common_Notify"), "모험한 장소가 아직 없습니다.");

			return;
		}

		m_MoveToLastStage = true;
		bool bCalCameraMove = true;
		if (NUserInstance.sm_Instance.LastAdvWorld != (int)stageData.m_World ||
			NUserInstance.sm_Instance.LastChapter != (int)stageData.m_Chapter) {
			// ChangeWorldChapter also stores the stage's difficulty, so the difficulty check below
			// normally matches unless the world was locked and redirected.
			ChangeWorldChapter (stageData.m_LevelOfDifficulty, stageData.m_World, (int)stageData.m_Chapter, (int)stageData.m_StageIndex);
			bCalCameraMove = false;
		}

		if (NUserInstance.sm_Instance.LastLevelOfDifficulty != (int)(stageData.m_LevelOfDifficulty)) {
			// Can refuse with a message when the lower difficulties are not cleared, leaving the
			// previous difficulty in place.
			UpdateLevelOfDifficulty (stageData.m_LevelOfDifficulty);
		}

		if (bCalCameraMove) {
			m_MoveToLastStage = false;
			int moveToStageIndex = (int)stageData.m_StageIndex;
			int selectedSlot = -1;
			// Outside Epic the crystal slot is taken when its stage index matches; otherwise stage
			// slots are searched, and -1 is passed when none matches.
			if (NUserInstance.sm_Instance.LastLevelOfDifficulty != (int)NLevelOfDifficulty.Epic &&
				m_AdvWorldMap.m_StageCrystalSlot != null && m_AdvWorldMap.m_StageCrystalSlot.StageIndex == moveToStageIndex) {
				selectedSlot = m_AdvWorldMap.m_StageCrystalSlot.StageSlot;
			} else {
				foreach (NStageSlot stageSlot in m_AdvWorldMap.m_StageSlotList) {
					if (stageSlot == null)
						continue;

					if (moveToStageIndex == stageSlot.StageIndex) {
						selectedSlot = stageSlot.StageSlot;
						break;
					}
				}
			}

			NAdventureManager.sm_Instance.OpenStartAdventureGameDlg ((int)stageData.m_Chapter, selectedSlot);
		}
	}

    /// <summary>
    /// Opens the dialog for world 1 to 3 after two gates: locked worlds for user types below 5 show
    /// a coming-soon message, and any world above World1 needs the preceding world cleared. Values
    /// with no prefab path return without action.
    /// </summary>
    public void OnClick_World(int world)
    {
		NAdvStageDepth selectedWorld = (NAdvStageDepth)world;
		NWorldData worldData = NDataManager.sm_Instance.FindWorldDataMap (world);

		if( worldData != null && worldData.m_LockWorkd && NUserInstance.sm_Instance != null && (int)NUserInstance.sm_Instance.m_UserType < 5 )
		{
			NOkMessageBox.OpenMessageBox (NUtil.Localize ("Label_Common_Notify"), NUtil.Localize ("Message_Common_ComingSoon"));
			return;
		}

        // World 1 -> 2 -> 3
        // 이전 월드를 클리어 했는지 체크
        if (selectedWorld > NAdvStageDepth.World1)
        {
            if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.IsClearAdventure(selectedWorld - 1) == false)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Adventure_0002"));
                return;
            }
        }

        string selectedWorldDlgPrefabPath = string.Empty;
        switch (selectedWorld)
        {
            case NAdvStageDepth.World1: selectedWorldDlgPrefabPath = "bundle/gui/adventure/NAdventureWorld1Dlg.prefab"; break;
            case NAdvStageDepth.World2: selectedWorldDlgPrefabPath = "bundle/gui/adventure/NAdventureWorld2Dlg.prefab"; break;
            case NAdvStageDepth.World3: selectedWorldDlgPrefabPath = "bundle/gui/adventure/NAdventureWorld3Dlg.prefab"; break;

        }
        if (String.IsNullOrEmpty(selectedWorldDlgPrefabPath))
        {
            return;
        }

        if (NManagerBase.sm_BaseInstance)
        {
            NManagerBase.sm_BaseInstance.PushDialog(selectedWorldDlgPrefabPath, GameLoad.CachingType.Mortality_LoadStep);
        }
    }

	/// <summary>
	/// Moves by step chapters from LastChapter, for example step -1 from chapter 1 gives 0 and is
	/// ignored. It does nothing while the presenter is covering, so clicks during a transition
	/// cannot start another. The target world comes from GetAdvStageDepth, and entering a higher
	/// world needs the current one cleared.
	/// </summary>
	public void OnClick_MoveChapter(int step)
	{
		if (m_WorldChapterChangePresentGu != null && m_WorldChapterChangePresentGu.Covering) {
			return;
		}

		NAdvStageDepth lastAdvWorld = (NAdvStageDepth)NUserInstance.sm_Instance.LastAdvWorld;
		int nextChapter = NUserInstance.sm_Instance.LastChapter + step;
		if (nextChapter <= 0) {
			return;
		}

		NAdvStageDepth nextAdvWorld = lastAdvWorld;

		if (NDataManager.sm_Instance != null) {
			nextAdvWorld = NDataManager.sm_Instance.GetAdvStageDepth (nextChapter);
		}

		// World1->World2 넘어가는 체크
		if (nextAdvWorld > lastAdvWorld && NUserInstance.sm_Instance.IsClearAdventure (lastAdvWorld) == false) {
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Adventure_0002"));
			return;
		}

		// Stage 0 is passed, so the camera later aims at the stage after the current progress
		// rather than a stored stage.
		ChangeWorldChapter( (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty, nextAdvWorld, nextChapter, 0);
	}

	/// <summary>
	/// Picks a chapter in the current world and difficulty; chapter 0 and the current chapter are
	/// ignored, and no clear check is made here.
	/// </summary>
	public void OnClick_WorldChapter(int chapter)
	{
		if (chapter == 0)
			return;

		if( chapter == NUserInstance.sm_Instance.LastChapter)
			return;

		ChangeWorldChapter ((NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty, (NAdvStageDepth)NUserInstance.sm_Instance.LastAdvWorld, chapter, 0);
	}

	/// <summary>
	/// Chapter 1 maps to element 0; chapter 0 or a chapter beyond the array gives an empty string,
	/// which callers treat as no map.
	/// </summary>
	private string GetChapterPath(int selectedChapter)
	{
		string chapterPath = string.Empty;
		if (selectedChapter - 1 >= 0 && selectedChapter - 1 < m_ChapterPathList.Length) {
			chapterPath = m_ChapterPathList [selectedChapter - 1];
		}
		return chapterPath;
	}

	/// <summary>
	/// With covering false it shows the presenter and slides the camera from CamFrom, keeping the
	/// current x. With covering true it rebuilds everything from NUserInstance: labels, difficulty,
	/// map, camera target, selectors and star and reward widgets.
	/// </summary>
	public void OnNotify_ChapterChangePresent( bool covering, bool skipIn = false)
	{
		ClearSlotSelectGuiList ();

		if (covering) {
			// Update View

			NAdvStageDepth selectedWorld = (NAdvStageDepth)NUserInstance.sm_Instance.LastAdvWorld;
			NLevelOfDifficulty levelOfDifficulty = (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty;
			int selectedChapter = NUserInstance.sm_Instance.LastChapter;

			// Repeats the chapter 0 to 1 rule of ChangeWorldChapter, so labels and paths never use
			// chapter 0.
			if (selectedChapter == 0) {
				selectedChapter = 1;
			}

			UpdateWorldInfoGui ((int)selectedWorld);
			UpdateChapterInfoGui (selectedWorld, selectedChapter);

			// level of diffculty
			UpdateLevelOfDifficulty ( levelOfDifficulty);

			string chapterPath = GetChapterPath(selectedChapter);
            if (!string.IsNullOrEmpty(chapterPath))
            {
				// The old map is destroyed only when a new path exists; with an empty path the
				// previous map stays.
				if( m_AdvWorldMap != null )
				{
					Destroy( m_AdvWorldMap.gameObject );
					m_AdvWorldMap = null;
				}

				GameObject advWorldMapPrefab = null;
				GameObject advWorldMapObj = null;

				advWorldMapPrefab = AssetLoader.LoadAsset<GameObject> (chapterPath, true, GameLoad.CachingType.Mortality_LoadStep);
				if (advWorldMapPrefab != null) {
					advWorldMapObj = Instantiate (advWorldMapPrefab) as GameObject;
				}

				if (advWorldMapObj != null) {
					m_AdvWorldMap = advWorldMapObj.GetComponent<NAdvWorldMap> ();
				}
			}

			if (m_AdvWorldMap != null) {
				m_AdvWorldMap.UpdateAdvWorldMap (selectedWorld, levelOfDifficulty);

				if (m_CrystalChargeGui != null) {
					if ( levelOfDifficulty == NLevelOfDifficulty.Epic ) {
						m_CrystalChargeGui.gameObject.SetActive (true);
						m_CrystalChargeGui.UpdateCrystalChargeGui (m_AdvWorldMap.m_StageCrystalSlot, selectedChapter);
					} else {
						m_CrystalChargeGui.gameObject.SetActive (false);
					}
				}

				// Update Camera
				if (NAdventureManager.sm_Instance != null &&
					NAdventureManager.sm_Instance.m_MainCamera != null &&
					NAdventureManager.sm_Instance.m_CamFrom != null && NAdventureManager.sm_Instance.m_CamTo != null) {
					// 1. Get Camera Target Position
					int stageDepth = NUserInstance.sm_Instance.GetStageDepth (NStageDepth.Adventure);

					Vector3 camTarPos = Vector3.zero;
					// Camera targeting needs a map with at least one stage slot; otherwise the
					// target stays at the origin and pending move flags stay set.
					if (m_AdvWorldMap != null && m_AdvWorldMap.m_StageSlotList != null && m_AdvWorldMap.m_StageSlotList.Length > 0) {
						int selectedStageIndex = 0;
						// Pending moves aim at the stored stage; otherwise the target is one past
						// GetStageDepth, for example depth 4 aims at stage index 5.
						if (m_MoveToLastStage || m_MoveFromCollect) {
							selectedStageIndex = m_SelectedStage;
						} else {
							// 다음 스테이지
							selectedStageIndex = stageDepth + 1;
						}

						int lastStageIndex = 0;
						// The last slot's stage index marks the chapter's final stage; a null last
						// slot leaves it 0.
						if (m_AdvWorldMap.m_StageSlotList[m_AdvWorldMap.m_StageSlotList.Length - 1] != null) {
							lastStageIndex = m_AdvWorldMap.m_StageSlotList[m_AdvWorldMap.m_StageSlotList.Length - 1].StageIndex;
						}

						int targetSlotIndex = -1;
						// Outside Epic, when progress equals that final stage the camera looks at
						// the crystal slot instead of a stage slot.
						if (levelOfDifficulty != NLevelOfDifficulty.Epic && lastStageIndex == stageDepth) {
							if (m_AdvWorldMap.m_StageCrystalSlot != null) {
								camTarPos = m_AdvWorldMap.m_StageCrystalSlot.transform.position;
							}
						} else {
							foreach (NStageSlot stageSlot in m_AdvWorldMap.m_StageSlotList) {
								if (stageSlot == null)
									continue;

								if (selectedStageIndex == stageSlot.StageIndex) {
									camTarPos = stageSlot.transform.position;
									targetSlotIndex = stageSlot.StageSlot;
									break;
								}
							}

							// x is spread evenly over the map's range by slot index: slot 3 of 10
							// slots with m_X_MinMax 0..20 gives 0.3 and x = 6. With no matching
							// slot the crystal slot's x is used.
							if (targetSlotIndex >= 0) {
								float slotPerDist = (float)targetSlotIndex / (float)m_AdvWorldMap.m_StageSlotList.Length;
								camTarPos.x = m_AdvWorldMap.m_X_MinMax.x + ((m_AdvWorldMap.m_X_MinMax.y - m_AdvWorldMap.m_X_MinMax.x) * slotPerDist);
							} else if (m_AdvWorldMap.m_StageCrystalSlot != null) {
								camTarPos.x = m_AdvWorldMap.m_StageCrystalSlot.transform.position.x;
							}
						}

						// last stage move dialog open
						if (m_MoveToLastStage) {
							m_MoveToLastStage = false;
							if (targetSlotIndex >= 0) {
								NAdventureManager.sm_Instance.StartCoroutine (NAdventureManager.sm_Instance.OpenStartAdventureGameCo (0.6f, selectedChapter, targetSlotIndex) );
							} else {
								NAdventureManager.sm_Instance.StartCoroutine( NAdventureManager.sm_Instance.OpenCrystalDungeonCo(0.6f, selectedChapter, -1) );
							}
						} else if (m_MoveFromCollect) {
							m_MoveFromCollect = false;
							if (targetSlotIndex >= 0) {
								NAdventureManager.sm_Instance.StartCoroutine (NAdventureManager.sm_Instance.OpenStartAdventureGameCo (0.6f, selectedChapter, targetSlotIndex) );
							} else {
								NStageData stageData = NDataManager.sm_Instance.FindStageData (selectedStageIndex);
								NAdventureManager.sm_Instance.StartCoroutine (NAdventureManager.sm_Instance.OpenCrystalDungeonCo (0.6f, selectedChapter, (int)(stageData != null ? stageData.m_LevelOfDifficulty : NLevelOfDifficulty.Max) ) );
							}
						}
					}

					// 2. Set Cam
					Vector3 camPosEx = NAdventureManager.sm_Instance.m_CamTo.transform.position;
					camPosEx.x = camTarPos.x;

					Vector3 camTarPosEx = (NAdventureManager.sm_Instance.m_CamTo.transform.position - NAdventureManager.sm_Instance.m_CamFrom.transform.position).normalized + camPosEx;
					camTarPosEx.x = camTarPos.x;

					if( NCameraDragGui.sm_Instance != null )
					{
						// Drag limits are taken from the new map before clamping, so clamping uses
						// the current chapter's bounds.
						NCameraDragGui.sm_Instance.m_DragMoveMin.x = m_AdvWorldMap.m_X_MinMax.x;
						NCameraDragGui.sm_Instance.m_DragMoveMax.x = m_AdvWorldMap.m_X_MinMax.y;
					}

					// A limit of exactly 0 counts as unset and skips clamping on that side.
					if (NCameraDragGui.sm_Instance != null && NCameraDragGui.sm_Instance.m_DragMoveMin.x != 0.0f) {
						if( camPosEx.x < NCameraDragGui.sm_Instance.m_DragMoveMin.x )
						{
							camPosEx.x = NCameraDragGui.sm_Instance.m_DragMoveMin.x;
						}
						if( camTarPosEx.x < NCameraDragGui.sm_Instance.m_DragMoveMin.x )
						{
							camTarPosEx.x = NCameraDragGui.sm_Instance.m_DragMoveMin.x;
						}
					}

					if (NCameraDragGui.sm_Instance != null && NCameraDragGui.sm_Instance.m_DragMoveMax.x != 0.0f) {
						if( camPosEx.x > NCameraDragGui.sm_Instance.m_DragMoveMax.x )
						{
							camPosEx.x = NCameraDragGui.sm_Instance.m_DragMoveMax.x;
						}
						if( camTarPosEx.x > NCameraDragGui.sm_Instance.m_DragMoveMax.x )
						{
							camTarPosEx.x = NCameraDragGui.sm_Instance.m_DragMoveMax.x;
						}
					}

					// The camera is first snapped to CamFrom at the clamped x with
					// ApplyCamPosition(0.0f), then moved to the CamTo-based position, so the slide
					// runs along a fixed x.
					NAdventureManager.sm_Instance.m_MainCamera.CamPos = NAdventureManager.sm_Instance.m_CamFrom.transform.position;
					NAdventureManager.sm_Instance.m_MainCamera.CamTarPos = camTarPosEx;

					Vector3 camPosEx2 = NAdventureManager.sm_Instance.m_MainCamera.CamPos;
					camPosEx2.x = camPosEx.x;
					NAdventureManager.sm_Instance.m_MainCamera.CamPos = camPosEx2;

					NAdventureManager.sm_Instance.m_MainCamera.ApplyCamPosition (0.0f);

					// change camera
					NAdventureManager.sm_Instance.m_MainCamera.SetCameraMove (camPosEx, camTarPosEx);

				}
			}

			if( m_WorldChapterChangePresentGu ) {
				// The presenter takes a zero-based chapter, so chapter 1 becomes 0.
				m_WorldChapterChangePresentGu.m_ToChapter = selectedChapter - 1;
				m_WorldChapterChangePresentGu.SetChapterChangePresent(false);
			}

			// Add Selected Gui
			if( m_AdvWorldMap != null && m_AdvWorldMap.m_StageCrystalSlot != null && m_CrystalSelectGuiPrefab != null )
			{
				GameObject slotSelectGuiObj = NGuiBase.AddChild( NAdventureManager.sm_Instance.m_UiCam, m_CrystalSelectGuiPrefab);
				if( slotSelectGuiObj != null ) {
					NAdventureCrystalSelectGui crystalSlotSelectGui = slotSelectGuiObj.GetComponent<NAdventureCrystalSelectGui>();
					if (crystalSlotSelectGui != null) {
						crystalSlotSelectGui.m_AttachObj = m_AdvWorldMap.m_StageCrystalSlot.gameObject;

						NStageCrystalSlot slot = crystalSlotSelectGui.m_AttachObj.GetComponent<NStageCrystalSlot>();
						if (slot != null) {
							crystalSlotSelectGui.SetSlotName (slot.ChapterIndex, slot.StageSlot, slot.StageIndex);
						}
					}
					m_SlotSelectGuiList.Add( slotSelectGuiObj);
				}
			}
			if( m_AdvWorldMap != null && m_SlotSelectGuiPrefab != null && m_AdvWorldMap != null && m_AdvWorldMap.m_StageSlotList != null )
			{
				foreach( NStageSlot stageSlot in m_AdvWorldMap.m_StageSlotList ) {
					if( stageSlot == null )
						continue;

					// Each selector is parented under the UI camera and keeps the stage slot it
					// follows in m_AttachObj.
					GameObject slotSelectGuiObj = NGuiBase.AddChild( NAdventureManager.sm_Instance.m_UiCam, m_SlotSelectGuiPrefab);
					if( slotSelectGuiObj != null ) {
						NAdventureSlotSelectGui slotSelectGui = slotSelectGuiObj.GetComponent<NAdventureSlotSelectGui>();
						if (slotSelectGui != null) {
							slotSelectGui.m_AttachObj = stageSlot.gameObject;
							slotSelectGui.SetSlotName (stageSlot.ChapterIndex, stageSlot.StageSlot, stageSlot.StageIndex);
						}
						m_SlotSelectGuiList.Add( slotSelectGuiObj);
					}
				}
			}

			// Must run after the selectors are created, because the star total is summed over
			// them.
			UpdateClearStar ();

			UpdateEpicSpawn ();

			UpdateRewardItem ();

			if (NUserInstance.sm_Instance != null) {
				// Tutorial processing is triggered last, after the view is complete.
				NUserInstance.sm_Instance.ProcessTutorial ();
			}
		} else {
			// Uncovered phase: the presenter starts, skipIn included, and the camera moves back to
			// CamFrom's position at its current x.
			if( m_WorldChapterChangePresentGu )
				m_WorldChapterChangePresentGu.SetChapterChangePresent(true, skipIn);

			if (NAdventureManager.sm_Instance != null &&
				NAdventureManager.sm_Instance.m_MainCamera != null &&
				NAdventureManager.sm_Instance.m_CamFrom != null && NAdventureManager.sm_Instance.m_CamTo != null) {
				Vector3 camPosEx = NAdventureManager.sm_Instance.m_CamFrom.transform.position;
				Vector3 camTargetPos = NAdventureManager.sm_Instance.m_MainCamera.CamTarPos;

				camPosEx.x = NAdventureManager.sm_Instance.m_MainCamera.transform.position.x;

				NAdventureManager.sm_Instance.m_MainCamera.SetCameraMove (camPosEx, camTargetPos);
			}
		}
	}

	/// <summary>
	/// Sums clear stars over the current selectors and caps the sum. On Epic, element 0 is skipped
	/// and the maximum counts Count minus 1 slots; otherwise every selector counts. For example 10
	/// selectors and MAX_CLEAR_STAR 3 give a 30-star maximum, and 11 selectors on Epic also give
	/// 30.
	/// </summary>
	public void UpdateClearStar()
	{
		int targetSlotIndex = 0;
		int lastSlotIndex = 0;
		if (NUserInstance.sm_Instance.LastLevelOfDifficulty == (int)NLevelOfDifficulty.Epic) {
			targetSlotIndex = 1;
			lastSlotIndex = m_SlotSelectGuiList.Count - 1;
		} else {
			// 에픽 던전도 스테이지 카운트가 같아 졌음.
			lastSlotIndex = m_SlotSelectGuiList.Count;
		}

		int totalClearStar = 0;

		for (int i = targetSlotIndex; i < m_SlotSelectGuiList.Count; i++) {
			NAdventureSlotSelectGui slotSelectGui = m_SlotSelectGuiList [i].GetComponent<NAdventureSlotSelectGui> ();
			if (slotSelectGui != null && NUserInstance.sm_Instance != null) {
				totalClearStar = totalClearStar + NUserInstance.sm_Instance.GetStageClearStar (slotSelectGui.StageIndex);
			}
		}

		int stageStarMax = lastSlotIndex * NConstantsCS.AdventureDefine.MAX_CLEAR_STAR;
		if (totalClearStar > stageStarMax) {
			totalClearStar = stageStarMax;
		}

		if (m_TotalClearStar != null) {
			m_TotalClearStar.text = string.Format ("x {0}/{1}", totalClearStar, stageStarMax);
		}

		if (m_TotalClearStarGauge != null) {
			// The fill is the star ratio limited to 0..1, for example 12 of 30 stars gives 0.4.
			float per = Mathf.Clamp( (float)totalClearStar / (float)stageStarMax, 0.0f, 1.0f );
			m_TotalClearStarGauge.value = per;
		}

		if (m_NeedStarCounts != null) {
			for (int i = 0; i < m_NeedStarCounts.Length; i++) {
				if (m_NeedStarCounts [i] == null)
					continue;
				
				int needStar = 0;
				if (NAdventureInven.sm_Instance != null && NUserInstance.sm_Instance != null) {
					needStar = NAdventureInven.sm_Instance.GetNeedStarCount (NUserInstance.sm_Instance.LastChapter, (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty, i);
				}
				m_NeedStarCounts [i].text = needStar.ToString ();
			}
		}

		// 클리어 별 보상 아이콘 오브젝트 표시
		for( int i = 0; i < NConstantsCS.AdventureDefine.STAR_REWARD_DIVISION_FACTOR; i++ ){
			GameObject[] rewardStateIcons = null;
			switch (i) {
			case 0: rewardStateIcons = m_RewardStateIcon01; break;
			case 1: rewardStateIcons = m_RewardStateIcon02; break;
			case 2: rewardStateIcons = m_RewardStateIcon03; break;
			case 3: rewardStateIcons = m_RewardStateIcon04; break;
			case 4: rewardStateIcons = m_RewardStateIcon05; break;
			}

			if (rewardStateIcons == null)
				continue;

			string strErrMsg = string.Empty;

			// Without an inventory the icons show the ImpossibleTake state.
			NAdventureInven.RewardState rewardState = (NAdventureInven.sm_Instance != null) ? NAdventureInven.sm_Instance.GetRewardState (NUserInstance.sm_Instance.LastChapter, (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty, i + 1, out strErrMsg)
				: NAdventureInven.RewardState.ImpossibleTake;

			int selectedState = (int)rewardState;
			for (int j = 0; j < rewardStateIcons.Length; j++) {
				if (rewardStateIcons [j] == null)
					continue;
				
				// A state value at or above the array length leaves every icon of that reward
				// hidden.
				rewardStateIcons [j].SetActive (selectedState == j);
			}
		}
	}

	/// <summary>
	/// The charge is read as a percentage: 45 gives a 0.45 gauge and the label "45%"; above 100 the
	/// gauge stays full while the label shows the raw number.
	/// </summary>
	public void UpdateEpicSpawn()
	{
		int charge = (NAdventureInven.sm_Instance != null) ? NAdventureInven.sm_Instance.GetEpicSpawnCharge (NUserInstance.sm_Instance.LastChapter, (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty) : 0;
		if (m_EpicSpawnGauge != null) {
			m_EpicSpawnGauge.value = Mathf.Clamp( (float)charge / 100.0f, 0.0f, 1.0f);
		}

		if (m_EpicSpawnPer != null) {
			m_EpicSpawnPer.text = string.Format ("{0}%", charge );
		}
	}

	/// <summary>
	/// All preview entries are hidden first, so when the chapter or difficulty check fails none
	/// stay visible from an earlier chapter.
	/// </summary>
	public void UpdateRewardItem()
	{
		for (int i = 0; i < m_RewardItemList.Count; i++) {
			NUpdateItemInfo updateItemInfo = m_RewardItemList [i];

			if (updateItemInfo == null)
				continue;
			
			updateItemInfo.gameObject.SetActive (false);
		}

		// 레벨 디자인 결정 사항. classic지역에서만 보이도록 처리
		int advChapter = NUserInstance.sm_Instance.LastChapter;
		if (advChapter != 1)
			return;

		NLevelOfDifficulty levelOfDifficulty = (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty;
		if (levelOfDifficulty != NLevelOfDifficulty.Easy)
			return;

		for (int i = 0; i < m_RewardItemList.Count; i++) {
			NUpdateItemInfo updateItemInfo = m_RewardItemList [i];

			if (updateItemInfo == null)
				continue;

			updateItemInfo.gameObject.SetActive (true);

			// 스타 리워드는 최대 3개. index(1~3)로 보상 찾기( index 0은 시작하자마자 제공)
			NItemInstance rewardItem = FindRewardItem (i + 1);
			// An entry stays visible only when FindRewardItem returns an item, which requires the
			// reward to be collectable right now.
			updateItemInfo.Item_Inst = rewardItem;
			if (rewardItem == null) {
				updateItemInfo.gameObject.SetActive (false);
			}
		}
	}

    // 모험 갱신
	public void UpdateAdvWorldMap()
    {
		// World Map
		if (m_AdvWorldMap != null) {
			// Refreshes the existing map, crystal charge panel, selectors and star, spawn and
			// reward widgets without rebuilding or moving the camera; UpdateLevelOfDifficulty
			// calls it after each accepted change.
			m_AdvWorldMap.UpdateAdvWorldMap (
				(NAdvStageDepth)NUserInstance.sm_Instance.LastAdvWorld,
				(NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty);

			if (m_CrystalChargeGui != null) {
				// The crystal charge panel is shown only on Epic and is hidden on other
				// difficulties.
				if (NUserInstance.sm_Instance.LastLevelOfDifficulty == (int)NLevelOfDifficulty.Epic) {
					m_CrystalChargeGui.gameObject.SetActive (true);
					m_CrystalChargeGui.UpdateCrystalChargeGui (m_AdvWorldMap.m_StageCrystalSlot, NUserInstance.sm_Instance.LastChapter);
				} else {
					m_CrystalChargeGui.gameObject.SetActive (false);
				}
			}
		}

		// Slot
		foreach (GameObject slot in m_SlotSelectGuiList) {
			if (slot == null)
				continue;
			// The crystal selector is skipped when it has no NAdventureSlotSelectGui component.
			NAdventureSlotSelectGui slotGui = slot.GetComponent<NAdventureSlotSelectGui> ();
			if (slotGui == null)
				continue;
			slotGui.RefreshGui ();
		}

		// Clear Reward 
		UpdateClearStar ();

		// Epic Spawn
		UpdateEpicSpawn ();

		// stage reward item 보상
		UpdateRewardItem ();
    }

	/// <summary>
	/// Unlike UpdateAdvWorldMap, this shows the crystal charge panel on any difficulty and uses the
	/// given chapter instead of LastChapter.
	/// </summary>
	public void UpdateCrystalChargePoint(int selectedChapter)
	{
		// World Map
		if (m_AdvWorldMap != null) {
			m_AdvWorldMap.UpdateAdvWorldMap(
				(NAdvStageDepth)NUserInstance.sm_Instance.LastAdvWorld,
				(NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty);

			if (m_CrystalChargeGui != null) {
				m_CrystalChargeGui.gameObject.SetActive (true);
				m_CrystalChargeGui.UpdateCrystalChargeGui (m_AdvWorldMap.m_StageCrystalSlot, selectedChapter);
			}
		}
	}
		
	public void OnClick_ToLobby()
	{
		if (NAdventureManager.sm_Instance) {
            NAdventureManager.sm_Instance.ChangeToLobby();
		}
    }

	public void OnClick_ChangeToShop()
	{
		if (NAdventureManager.sm_Instance != null) {
			NAdventureManager.sm_Instance.ChangeToShop();
		}
	}

	/// <summary>
	/// Handles a session that came from a next-adventure or collect action: it switches to the
	/// tried stage's world and chapter with the current difficulty and opens the start dialog. The
	/// session action is reset to None so this happens once, and true tells Start to skip its own
	/// restore.
	/// </summary>
	public bool CheckAdventureGameDlg()
	{
		// Adventure로 들어 왔을 경우 다이얼로그 처리
		NStageData selectStageData = null;

		if (NStageInstance.sm_Instance != null) {

			switch (NSession.sm_Session.SessionAction) {

			case NSessionAction.SessionAction_NextAdventure:
			case NSessionAction.SessionAction_CollectToAdventure:

				if( NStageInstance.sm_Instance != null )
				{
					selectStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
				}

				break;
			}

			if (selectStageData != null && NAdventureManager.sm_Instance != null) {
				ChangeWorldChapter (
					(NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty,
					selectStageData.m_World, 
					(int)selectStageData.m_Chapter, 
					(int)selectStageData.m_StageIndex);
				NAdventureManager.sm_Instance.OpenStartAdventureGameDlg ((int)selectStageData.m_Chapter, (int)selectStageData.m_Slot);
				NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
				return true;
			}
		}

		return false;	
	}

	/// <summary>
	/// Easy is always accepted; Normal needs Easy cleared in the current world, and Epic needs Easy
	/// and then Normal. A refusal shows a message and returns false with the difficulty unchanged;
	/// with no difficulty objects it returns false silently. On success the value is stored, the
	/// markers are switched and the map and widgets are refreshed.
	/// </summary>
	public bool UpdateLevelOfDifficulty( NLevelOfDifficulty levelOfDifficulty)
	{
		if (m_DiffcultyObjList == null)
			return false;

		NAdvStageDepth advWorld = (NAdvStageDepth)NUserInstance.sm_Instance.LastAdvWorld;

		switch (levelOfDifficulty) {
		case NLevelOfDifficulty.Easy:
			break;

		case NLevelOfDifficulty.Normal:
			if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.IsClearAdventure (advWorld, NLevelOfDifficulty.Easy) == false) {
				NOkMessageBox.OpenMessageBox (NUtil.Localize ("Label_Common_Notify"), NUtil.Localize ("Message_Adventure_Solve_Easy"));
				return false;
			}
			break;

		case NLevelOfDifficulty.Epic:
			if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.IsClearAdventure (advWorld, NLevelOfDifficulty.Easy) == false) {
				NOkMessageBox.OpenMessageBox (NUtil.Localize ("Label_Common_Notify"), NUtil.Localize ("Message_Adventure_Solve_Easy"));
				return false;
			}
			if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.IsClearAdventure (advWorld, NLevelOfDifficulty.Normal) == false) {
				NOkMessageBox.OpenMessageBox (NUtil.Localize ("Label_Common_Notify"), NUtil.Localize ("Message_Adventure_Solve_Normal"));
				return false;
			}
			break;
		}

		// 난이도 선택은 서버 저장하지 않는다.
		NUserInstance.sm_Instance.LastLevelOfDifficulty = (int)levelOfDifficulty;

		for (int i = 0; i < (int)m_DiffcultyObjList.Length; ++i) {
			if (m_DiffcultyObjList [i] == null)
				continue;

			// Marker i is active only when i equals the stored difficulty value.
			if (i == NUserInstance.sm_Instance.LastLevelOfDifficulty) {
				m_DiffcultyObjList [i].SetActive (true);
			} else {
				m_DiffcultyObjList [i].SetActive (false);
			}
		}

		UpdateAdvWorldMap();

		return true;
	}

	public void OnPopupChange_LevelOfDifficulty()
	{
	}

	/// <summary>
	/// advWorld 2 lights m_LandMarkFocusList element 1 and hides the rest; the name label keeps its
	/// old text when no world data is found.
	/// </summary>
	private void UpdateWorldInfoGui(int advWorld)
	{
		if (m_txLandMarkName != null) {
			NWorldData worldData = null;
			if (NDataManager.sm_Instance != null) {
				worldData = NDataManager.sm_Instance.FindWorldDataMap (advWorld);
			}

			if (worldData != null) {
				m_txLandMarkName.text = NUtil.Localize (worldData.m_WorldName);
			}
		}

        if (m_LandMarkFocusList != null)
        {
            for (int i = 0; i < m_LandMarkFocusList.Length; ++i)
            {
                if (m_LandMarkFocusList[i] == null)
                    continue;
                if (i == advWorld - 1)
                {
                    m_LandMarkFocusList[i].SetActive(true);
                }
                else
                {
                    m_LandMarkFocusList[i].SetActive(false);
                }
            }
        }
	}

	/// <summary>
	/// The chapter number shows as "3." for chapter 3. The scroll arrows are hidden at the world's
	/// first and last chapter indexes, for example with chapters 4..6 chapter 4 hides only the left
	/// arrow; an empty chapter list shows both arrows, and missing world data hides both.
	/// </summary>
	private void UpdateChapterInfoGui(NAdvStageDepth selectedWorld, int chapter)
	{
		if (m_txChapterNo != null) {
			m_txChapterNo.text = chapter.ToString() + ".";
		}

		if (m_txChapterName != null) {
			NChapterData chapterData = null;
			if (NDataManager.sm_Instance != null) {
				chapterData = NDataManager.sm_Instance.FindChapterData (chapter);
			}
			if (chapterData != null) {
				m_txChapterName.text = NUtil.Localize (chapterData.m_ChapterName);
			}
		}

		if (m_ScrollObjLeft != null && m_ScrollObjRight != null && NDataManager.sm_Instance != null ) {
			NWorldData worldData = null;
			if (NDataManager.sm_Instance != null) {
				worldData = NDataManager.sm_Instance.FindWorldDataMap ((int)selectedWorld);
			}

			if (worldData == null) {
				m_ScrollObjLeft.SetActive (false);
				m_ScrollObjRight.SetActive (false);
				return;
			}

			if( worldData.m_ChapterList.Count > 0 && worldData.m_ChapterList[0].m_ChapterIndex >= chapter)
			{
				m_ScrollObjLeft.SetActive (false);
			} else {
				m_ScrollObjLeft.SetActive (true);
			}

			if( worldData.m_ChapterList.Count > 0 && worldData.m_ChapterList[worldData.m_ChapterList.Count - 1].m_ChapterIndex <= chapter) 
			{
				m_ScrollObjRight.SetActive (false);
			} else {
				m_ScrollObjRight.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Returns the first stage selector whose Slot equals slotId, or null when none matches.
	/// </summary>
	public NAdventureSlotSelectGui FindSlotSelectGui( int slotId )
	{
		foreach (GameObject option in m_SlotSelectGuiList) {
			if (option == null)
				continue;

			NAdventureSlotSelectGui optionDlg = option.GetComponent<NAdventureSlotSelectGui>();
			if (optionDlg != null && optionDlg.Slot == slotId)
				return optionDlg;
		}

		return null;
	}

	/// <summary>
	/// Returns the first object with a crystal selector component, or null when the chapter has
	/// none.
	/// </summary>
	public NAdventureCrystalSelectGui FindCrystalSlotSelectGui()
	{
		foreach (GameObject option in m_SlotSelectGuiList) {
			if (option == null)
				continue;

			NAdventureCrystalSelectGui crystalSlotSelectGui = option.GetComponent<NAdventureCrystalSelectGui>();
			if (crystalSlotSelectGui != null) {
				return crystalSlotSelectGui;
			}
		}

		return null;
	}

	public void OnClick_OpenAdventureDiffculy()
	{
		if (m_AdventureDifficultyPrefab != null) {
			NAdventureManager.sm_Instance.PushDialog (m_AdventureDifficultyPrefab);
		}
	}

	/// <summary>
	/// Reward lookup mirrors FindRewardItem, but the representative item is tried first and the
	/// first reward entry is only a fallback. The count is read only in that fallback, otherwise it
	/// stays 1. AlreadyTake shows the message returned by GetRewardState, and ImpossibleTake shows
	/// it with an item preview when one was found. Every other state starts
	/// Process_AdventureStarReward with the unclamped index.
	/// </summary>
	public void OnClick_TakeClearStarReward(int index)
	{
		if (NUserInstance.sm_Instance == null || NAdventureInven.sm_Instance == null)
			return;

		int selectedChapter = NUserInstance.sm_Instance.LastChapter;
		NLevelOfDifficulty levelOfDifficulty = (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty;
	
		int rewardIndex = index - 1;
		if (rewardIndex < 0) {
			rewardIndex = 0;
		}

		// rewardData
		NRewardData rewardData = null;
		if (NDataManager.sm_Instance != null) {
			NChapterData chapterData = NDataManager.sm_Instance.FindChapterData (selectedChapter);

			if (chapterData != null) {
				switch (levelOfDifficulty) {
				case NLevelOfDifficulty.Normal:
					rewardData = (rewardIndex < chapterData.m_StarReward02.Count && chapterData.m_StarReward02 [rewardIndex] != null) ? NDataManager.sm_Instance.FindRewardData (chapterData.m_StarReward02 [rewardIndex].reward_id) : null;
					break;

				case NLevelOfDifficulty.Epic:
					rewardData = (rewardIndex < chapterData.m_StarReward03.Count && chapterData.m_StarReward03 [rewardIndex] != null) ? NDataManager.sm_Instance.FindRewardData (chapterData.m_StarReward03 [rewardIndex].reward_id) : null;
					break;

				default:
					rewardData = (rewardIndex < chapterData.m_StarReward01.Count && chapterData.m_StarReward01 [rewardIndex] != null) ? NDataManager.sm_Instance.FindRewardData (chapterData.m_StarReward01 [rewardIndex].reward_id) : null;
					break;
				}

			}
		}

		NItemData rewardItemData = null;
		int rewardItemCount = 1;
		if (rewardData != null) {
			rewardItemData = NDataManager.sm_Instance.FindItemData (rewardData.m_RepresentativeItemIndex);

			if (rewardItemData == null) {
				NRewardData.NRewardBase rewardBase = rewardData.m_Rewards [0];
				if (rewardBase != null) {
					switch (rewardBase.Reposit) {

					case NRewardReposit.ItemInven:
						NItemData[] itemDatas = rewardBase.GetItems();
						if (itemDatas != null && itemDatas.Length > 0) {
							rewardItemData = itemDatas[0];
						}
						break;

					case NRewardReposit.GoldInven:
					case NRewardReposit.RubyInven:
						case NRewardReposit.FlagInven:
					case NRewardReposit.CrystalInven:
					case NRewardReposit.DiamondInven:
					case NRewardReposit.HonorInven:
					case NRewardReposit.LightKeyInven:
					case NRewardReposit.ScalesInven:
					case NRewardReposit.SealInven:
					case NRewardReposit.TrophyInven:
						rewardItemData = NConstants.GetWealthData (rewardBase.Reposit);
						break;
					}
					rewardItemCount = rewardBase.GetCount( NRewardData.NRewardBase.CountType.Min);
				}
			}
		}

		string strErrMsg = string.Empty;

		switch( NAdventureInven.sm_Instance.GetRewardState( selectedChapter, levelOfDifficulty, index, out strErrMsg ) )
		{
		case NAdventureInven.RewardState.AlreadyTake:
			// Message
			NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify"), strErrMsg);
			return;

			case NAdventureInven.RewardState.ImpossibleTake:
			if (rewardItemData == null)
			{
				// Message
				NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify"), strErrMsg);
			} else {
				NItemInstance	rewardItem = new NItemInstance (rewardItemData);
				rewardItem.m_ItemCount = rewardItemCount;

				NOkMessageBoxV3.OpenMessageBox( NUtil.Localize( "Label_Common_Notify"), strErrMsg, rewardItem );
			}
			return;
		}

		if (NSession.sm_Session != null) {
			NSession.sm_Session.StartCoroutine (NSession.sm_Session.Process_AdventureStarReward (selectedChapter, levelOfDifficulty, index, rewardItemData));
		}
	}

	/// <summary>
	/// Only shows the notice message; nothing in the inventory changes.
	/// </summary>
	public void OnClick_EpicSpawnGauge()
	{
		if (NUserInstance.sm_Instance == null || NAdventureInven.sm_Instance == null)
			return;

		// Epic Stage가 등장합니다. 3/3이 채워질 때마다 순환되며 Epic Stage가 등장합니다. 에픽 스테이지에도 에픽 스테이지가 등장할 수 있습니다. 에픽 스테이지에는 전용 캐릭터와 전통 상자가 있는 모험 스테이지 등점합니다.
		NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify"), NUtil.Localize("Message_Adventure_StarReward_Notice01") );
	}
}
