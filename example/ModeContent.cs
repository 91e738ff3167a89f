// The host's part for the battle modes, the adventure and the showcase: serialized values that these scenes give their
// managers and root screens (the prefabs of the dialogs they open, the adventure's chapter maps, the rank lists), as the
// scene files and prefabs would hold them.
using UnityEngine;
using static SceneContent;

public static class ModeContent
{
	// The adventure chapter maps, one per chapter: world 1's chapters 1-3, then world 2's chapter 4.
	static readonly string[] s_ChapterPaths = { "bundle/shape/adventure/chapter_01.prefab", "bundle/shape/adventure/chapter_02.prefab",
		"bundle/shape/adventure/chapter_03.prefab", "bundle/shape/adventure/chapter_04.prefab" };
	// The world map dialogs, one per world, each set to the world whose chapters it shows, with a name and a focus mark
	// per chapter of that world.
	static readonly int[] s_WorldChapters = { 3, 1, 0 };
	// A chapter's stage slots; the crystal (epic) slot comes after them, as slot 9.
	const int StageSlots = 8;
	// The floors a tower shows.
	const int TowerFloors = 5;
	// The rivals the challenge's rival list shows.
	const int RivalRows = 3;
	// The invade troops, and a troop's positions: its heroes', then its two defence tools'.
	const int InvadeTroops = 3;
	const int InvadeTroopPositions = 5;

	public static void Fill(GameObject manager)
	{
		NRtLobbyManager lobby = manager.GetComponent<NRtLobbyManager>();
		if (lobby != null)
			Root<NSceneLobbyRootGui>(lobby).m_BattleMenuDlgPrefab = Prefab("bundle/gui/lobby/NBattleSelectDlgPrefab.prefab");

		NAdventureManager adventure = manager.GetComponent<NAdventureManager>();
		if (adventure != null)
		{
			NSceneAdventureRootGui root = Root<NSceneAdventureRootGui>(adventure);
			root.m_ChapterPathList = s_ChapterPaths;
			root.m_SlotSelectGuiPrefab = Prefab("NAdventureSlotSelectGui");
			root.m_CrystalSelectGuiPrefab = Prefab("NAdventureCrystalSelectGui");
			root.m_AdventureDifficultyPrefab = Prefab("NAdventureDifficulty");
			for (int i = 0; i < s_ChapterPaths.Length; i++)
				FillChapterMap(Prefab(s_ChapterPaths[i]), i + 1);
			for (int world = 1; world <= s_WorldChapters.Length; world++)
			{
				NAdventureWorldMapDlg worldMap = Prefab("bundle/gui/adventure/NAdventureWorld" + world + "Dlg.prefab").GetComponent<NAdventureWorldMapDlg>();
				worldMap.m_SelectWorld = (NAdvStageDepth)world;
				if (worldMap.m_ChapterNameList.Length == 0)
				{
					worldMap.m_ChapterNameList = Children<UILabel>(worldMap, "ChapterName", s_WorldChapters[world - 1]);
					worldMap.m_ChapterFocusList = Objects(worldMap, "ChapterFocus", s_WorldChapters[world - 1]);
				}
			}
		}

		NRaidManager raid = manager.GetComponent<NRaidManager>();
		if (raid != null)
			Root<NSceneRaidRootGui>(raid).m_StartGameReadyDlgPrefab = Prefab(NConstants.NPanelGameReadyGui_Path);

		NInvadeManager invade = manager.GetComponent<NInvadeManager>();
		if (invade != null)
		{
			// The troop view: the hero inventory, each troop's positions with the buttons that put a hero in, and the auto
			// deck dialog it opens; beside the info, the history list, a row per raid.
			NSceneInvadeRootGui root = Root<NSceneInvadeRootGui>(invade);
			root.m_HeroDeckInvenGuiPrefab = HeroContent.HeroInven();
			root.m_HeroTroopInGuiPath = "bundle/gui/hero/NHeroTroopInGui.prefab";
			if (root.m_InvadeTroopGuiList.Length == 0)
			{
				root.m_InvadeTroopGuiList = Children<NInvadeTroopGui>(root, "InvadeTroop", InvadeTroops);
				foreach (NInvadeTroopGui troop in root.m_InvadeTroopGuiList)
				{
					troop.m_DeckParentList = Objects(troop, "Position", InvadeTroopPositions);
					troop.m_CardPrefab = Resources.Load<NUpdateCardInstInfo>("NUpdateCardInstInfo").gameObject;
				}
			}
			HeroContent.FillHeroDialogs();
			AddPanels(invade.m_MainGuiPrefab, typeof(NInvadeHistoryListGui));
			invade.m_MainGuiPrefab.GetComponentInChildren<NInvadeHistoryListGui>(true).m_Child = Resources.Load<NInvadeHistoryGui>("NInvadeHistoryGui").gameObject;
		}

		NInfiniteSelectManager tower = manager.GetComponent<NInfiniteSelectManager>();
		if (tower != null)
		{
			// The towers' floors, each with its gate; a floor tapped shows its info, whose entry opens the start dialog.
			tower.m_AngelTowerFloorList = Floors(tower.transform, "AngelFloor");
			tower.m_DragonTowerFloorList = Floors(tower.transform, "DragonFloor");
			tower.m_TowerSpin = new NInfiniteSelectManager.NTowerSpin();
			tower.m_TowerSpin.m_TowerRoot = new GameObject("TowerRoot");
			NSceneInfiniteSelectRootGui root = Root<NSceneInfiniteSelectRootGui>(tower);
			root.m_TowerEnterPrefab = Prefab("NTowerEnterGui");
			root.m_AngelTowerInfoPrefab = Prefab("NAngelTowerInfoDlg");
			// One floor info panel serves both towers.
			root.m_DragonTowerInfoPrefab = Prefab("NAngelTowerInfoDlg");
		}

		NSurvivalManager survival = manager.GetComponent<NSurvivalManager>();
		if (survival != null)
		{
			// The season's and the tier's rank lists.
			NSceneSurvivalSelectRootGui root = Root<NSceneSurvivalSelectRootGui>(survival);
			if (root.m_SurvivalRankListGui.Length == 0)
			{
				RankingsType[] lists = { RankingsType.High, RankingsType.Tier };
				root.m_SurvivalRankListGui = new NSurvivalRankerListGui[lists.Length];
				for (int i = 0; i < lists.Length; i++)
				{
					GameObject list = EngineHost.CreatePrefab("SurvivalRankList_" + lists[i]);
					list.transform.SetParent(root.transform, false);
					root.m_SurvivalRankListGui[i] = list.AddComponent<NSurvivalRankerListGui>();
					root.m_SurvivalRankListGui[i].m_RankingsType = lists[i];
				}
			}
		}

		NChallengeManager challenge = manager.GetComponent<NChallengeManager>();
		if (challenge != null)
		{
			// A tab per ranking, shown when its tab is chosen.
			NSceneChallengeRootGui root = Root<NSceneChallengeRootGui>(challenge);
			if (root.m_RankerListGuis.Length == 0)
			{
				RankingsType[] tabs = { RankingsType.Tier, RankingsType.High, RankingsType.Friend, RankingsType.HOF, RankingsType.MyRnak };
				root.m_RankerListGuis = new NChallengeRankerListGui[tabs.Length];
				for (int i = 0; i < tabs.Length; i++)
				{
					GameObject tab = EngineHost.CreatePrefab("RankerList_" + tabs[i]);
					tab.transform.SetParent(root.transform, false);
					root.m_RankerListGuis[i] = tab.AddComponent<NChallengeRankerListGui>();
					root.m_RankerListGuis[i].m_RankingsType = tabs[i];
				}
			}
			// The rival list's rows.
			NPanelChallengeSelectMatchGui selectMatch = Prefab("bundle/gui/challenge/NPanelChallengeSelectMatchGui.prefab").GetComponent<NPanelChallengeSelectMatchGui>();
			if (selectMatch.m_MatchObjs.Length == 0)
			{
				selectMatch.m_MatchObjs = new NChallengeSelectMatchObjGui[RivalRows];
				for (int i = 0; i < RivalRows; i++)
				{
					GameObject row = EngineHost.CreatePrefab("Rival" + i);
					row.transform.SetParent(selectMatch.transform, false);
					selectMatch.m_MatchObjs[i] = row.AddComponent<NChallengeSelectMatchObjGui>();
				}
			}
		}
	}

	// A tower's floor anchors, from the first floor up.
	static GameObject[] Floors(Transform parent, string name)
	{
		GameObject[] floors = new GameObject[TowerFloors];
		for (int i = 0; i < floors.Length; i++)
		{
			floors[i] = new GameObject(name + i);
			floors[i].transform.SetParent(parent, false);
			floors[i].transform.localPosition = new Vector3(0f, 5f * i, 0f);
		}
		return floors;
	}

	// A chapter's map: its stage slots in a row and, at the end, the chapter's crystal (epic) slot.
	static void FillChapterMap(GameObject map, int chapter)
	{
		NAdvWorldMap worldMap = map.GetComponent<NAdvWorldMap>();
		if (worldMap.m_StageSlotList.Length > 0)
			return;
		worldMap.m_Chapter = chapter;
		worldMap.m_StageSlotList = new NStageSlot[StageSlots];
		for (int i = 0; i < worldMap.m_StageSlotList.Length; i++)
		{
			GameObject slot = EngineHost.CreatePrefab("StageSlot" + (i + 1));
			slot.transform.SetParent(map.transform, false);
			slot.transform.localPosition = new Vector3(10f * i, 0f, 0f);
			worldMap.m_StageSlotList[i] = slot.AddComponent<NStageSlot>();
		}
		worldMap.m_StageCrystalSlot.transform.localPosition = new Vector3(10f * StageSlots, 0f, 0f);
		worldMap.m_X_MinMax = new Vector2(0f, 10f * StageSlots);
	}

	// The scene's root screen, on its main GUI prefab.
	static T Root<T>(NManagerBase manager) where T : Component
	{
		return manager.m_MainGuiPrefab.GetComponent<T>();
	}
}
