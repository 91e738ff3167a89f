using System;
using UnityEngine;
using Xunit;

// Adventure: the adventure scene entered from the lobby, a stage started from its start dialog, played on the client to
// the clear, and the clear that the game-server stand-in answers applied to the account.
[Collection("Game")]
public class AdventureTests
{
	readonly GameFixture m_Fixture;

	public AdventureTests(GameFixture fixture)
	{
		m_Fixture = fixture;
	}


	// Enters the adventure scene from the lobby, runs the test there and goes back to the lobby, from wherever the test
	// left the game.
	internal static void InAdventure(Action test)
	{
		InScene(() => NSceneLobbyRootGui.sm_Instance.ChangeToAventure(),
			() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Aventure && NAdventureManager.sm_Instance != null && NSceneAdventureRootGui.sm_Instance != null,
			test);
	}

	static void InScene(Action open, Func<bool> opened, Action test)
	{
		Assert.True(GameFixture.RunUntil(() => NSceneLobbyRootGui.sm_Instance != null && NLobbyManager.sm_Instance != null
			&& !NLobbyManager.sm_Instance.IsScreenFadePresent()), "the lobby is not ready");
		open();
		Assert.True(GameFixture.RunUntil(opened), "the scene did not open");
		bool passed = false;
		try
		{
			test();
			passed = true;
		}
		finally
		{
			EngineHost.KeepRealTime = false;
			GameFixture.RunUntil(() => NManagerBase.sm_BaseInstance != null && !NManagerBase.sm_BaseInstance.IsScreenFadePresent());
			if (NGameManager.sm_GameManager != null)
				NGameManager.sm_GameManager.ChangeToLobby();
			else if (NAdventureManager.sm_Instance != null)
				NAdventureManager.sm_Instance.ChangeToLobby();
			else if (NDailyDungeonManager.sm_Instance != null)
				NDailyDungeonManager.sm_Instance.ChangeToLobby();
			else if (NStoryManager.sm_Instance != null)
				NStoryManager.sm_Instance.ChangePreStage();
			else if (NManagerBase.sm_BaseInstance != null)
				NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Lobby);
			bool back = GameFixture.RunUntil(() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Lobby
				&& NLobbyManager.sm_Instance != null && !NLobbyManager.sm_Instance.IsScreenFadePresent(), 6000) && PvpTests.CloseBattleMenu();
			if (passed)
				Assert.True(back, "the lobby was not reached again");
		}
	}

	// The chapter's map shown, once the screen has built it.
	static bool ShowsChapter(int chapter)
	{
		return GameFixture.RunUntil(() => !NAdventureManager.sm_Instance.IsScreenFadePresent() && NSceneAdventureRootGui.sm_Instance.AdvWorldMap != null
			&& (chapter == 0 || NSceneAdventureRootGui.sm_Instance.AdvWorldMap.m_Chapter == chapter));
	}

	// Taps the stage's slot on the chapter's map, which opens its start dialog; a stage of another chapter is shown by the
	// world map's tap on its chapter.
	internal static void OpenStage(int stageIndex)
	{
		Assert.True(ShowsChapter(0), "the chapter's map was not built");
		int chapter = (int)NDataManager.sm_Instance.FindStageData(stageIndex).m_Chapter;
		if (NSceneAdventureRootGui.sm_Instance.AdvWorldMap.m_Chapter != chapter)
		{
			NSceneAdventureRootGui.sm_Instance.OnClick_OpenWorldMap();
			Assert.True(GameFixture.RunUntil(() => NAdventureWorldMapDlg.sm_Instance != null), "the world map did not open");
			NAdventureWorldMapDlg.sm_Instance.OnClick_MoveChapter(chapter);
			Assert.True(ShowsChapter(chapter), "the world map's chapter was not shown");
		}
		NAdventureSlotSelectGui slot = Array.Find(UnityEngine.Object.FindObjectsOfType<NAdventureSlotSelectGui>(),
			s => s.StageIndex == stageIndex && !(s is NAdventureCrystalSelectGui));
		Assert.NotNull(slot);
		slot.OnClick_SelectSlot();
		Assert.True(GameFixture.RunUntil(() => NStartAdventureGameDlg.sm_Instance != null), "the start dialog did not open");
		GameFixture.RunUntil(() => false, 2);
	}

	// The stage tapped on the map, started from its dialog with the selected troop.
	internal static void StartStage(int stageIndex)
	{
		OpenStage(stageIndex);
		NStartAdventureGameDlg.sm_Instance.OnClick_StartAdventureGame();
	}

	// The battle begun, its wave's enemies fall to the first hero.
	static void FellTheWave()
	{
		Assert.True(GameFixture.RunUntil(() => NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.GetGameState() == NGameState.NGameState_BattleBegin
			&& NEnemyManager.sm_Instance.GetEnablePlayerList().Count > 0, 3000), "the battle did not begin");
		NPlayer attacker = NDeckManager.sm_Instance.GetEnablePlayerList()[0];
		foreach (NPlayer enemy in NEnemyManager.sm_Instance.GetEnablePlayerList())
			enemy.TakeDamage(NVitalDealType.AdDamage, (int)enemy.m_Ability.Hp, 0, true, attacker, null);
	}

	// The result screen's buttons, once shown after its wait (its start hides them first).
	static NGameResultButtonContainer ResultButtons()
	{
		Assert.True(GameFixture.RunUntil(() => NPanelRewardGui.sm_Instance != null && !NPanelRewardGui.sm_Instance.m_ButtonContainer.gameObject.activeSelf),
			"the result screen did not open");
		Assert.True(GameFixture.RunUntil(() => NPanelRewardGui.sm_Instance.m_ButtonContainer.gameObject.activeSelf), "the result screen did not show its buttons");
		return NPanelRewardGui.sm_Instance.m_ButtonContainer;
	}

	[Fact]
	public void AdventureStageWonOnTheClientAppliesTheClear()
	{
		InAdventure(() =>
		{
			// The account has cleared stage 1001 only (the login's account has cleared chapter 3).
			int depth = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure);
			NUserInstance.sm_Instance.SetStageDepth(NStageDepth.Adventure, 1001, false);
			int clears = m_Fixture.Received("AdventureClear");
			// The game checks the battle's time against the clock when the stage is cleared: the battle runs in real time.
			EngineHost.KeepRealTime = true;
			// The first stage's dialog steps on to the next stage and back, and on again.
			OpenStage(1001);
			NStartAdventureGameDlg.sm_Instance.OnClick_AfterStage();
			Assert.Equal(1002, (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
			NStartAdventureGameDlg.sm_Instance.OnClick_BeforeStage();
			Assert.Equal(1001, (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
			NStartAdventureGameDlg.sm_Instance.OnClick_AfterStage();
			NStartAdventureGameDlg.sm_Instance.OnClick_StartAdventureGame();
			Assert.True(GameFixture.RunUntil(() => NGameManager.sm_GameManager != null
				&& NGameManager.sm_GameManager.GetGameState() >= NGameState.NGameState_GameReward, 4000), "the stage was not cleared");
			EngineHost.KeepRealTime = false;

			Assert.Equal(NGameMode.Adventure, NGameManager.sm_GameManager.GetGameMode());
			Assert.Equal(1002, (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
			Assert.Equal(2, NEnemyManager.sm_Instance.m_WaveIndex);
			Assert.Equal(clears + 1, m_Fixture.Received("AdventureClear"));
			Assert.True(NStageInstance.sm_Instance.ResultGameData.Success);
			// The start took the stage's crystals; the clear opened the next stage, with the stars of the tutorial
			// stages, and gave the gold, the enhance stones and the heroes' experience.
			Assert.Equal(45u, NUserInstance.sm_Instance.Crystal);
			Assert.Equal(1002, NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure));
			NUserInstance.sm_Instance.SetStageDepth(NStageDepth.Adventure, depth, false);
			Assert.Equal(3, NUserInstance.sm_Instance.GetStageClearStar(1002));
			Assert.Equal(100300, (long)NUserInstance.sm_Instance.Gold);
			Assert.Equal(2, NItemInven.sm_Instance.FindItemInst(9201ul).m_ItemCount);
			Assert.Equal(150, NCardTroopInven.sm_Instance.TroopDic.FindCardInst(11ul).m_CardExp);

			// The result screen's next stage is the first of chapter 2, started from the dialog it opens and cleared.
			ResultButtons().OnClick_NextStage();
			Assert.True(GameFixture.RunUntil(() => NStartAdventureGameDlg.sm_Instance != null), "the next stage's dialog did not open");
			Assert.Equal(1003, (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
			EngineHost.KeepRealTime = true;
			NStartAdventureGameDlg.sm_Instance.OnClick_StartAdventureGame();
			// Its only wave falls.
			FellTheWave();
			Assert.True(GameFixture.RunUntil(() => NGameManager.sm_GameManager != null && m_Fixture.Received("AdventureClear") == clears + 2
				&& NGameManager.sm_GameManager.GetGameState() >= NGameState.NGameState_GameReward, 4000), "the next stage was not cleared");
			EngineHost.KeepRealTime = false;
			Assert.Equal(1003, (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
			Assert.True(NStageInstance.sm_Instance.ResultGameData.Success);

			// Back to the adventure, on the saved chapter's map.
			ResultButtons();
			NPanelRewardGui.sm_Instance.OnClick_RewardNext();
			Assert.True(GameFixture.RunUntil(() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Aventure && NAdventureManager.sm_Instance != null),
				"the adventure scene did not open again");
			Assert.Equal(2, NUserInstance.sm_Instance.LastChapter);
			Assert.True(ShowsChapter(2), "the saved chapter's map was not shown");
		});
	}

	// A heartbeat answered while the battle runs moves the session's server clock no further than the game's own: the
	// stage won on the client shows its result, and the game stays on it.
	[Fact]
	public void HeartBeatDuringTheBattleKeepsTheWonStageInTheGame()
	{
		InAdventure(() =>
		{
			int hacks = m_Fixture.Received("HackingUser");
			EngineHost.KeepRealTime = true;
			StartStage(1003);
			Assert.True(GameFixture.RunUntil(() => NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.GetGameState() == NGameState.NGameState_BattleBegin, 3000),
				"the battle did not begin");
			// The interval since the last heartbeat has passed: the session sends one and sets its clock from the answer.
			const System.Reflection.BindingFlags field = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
			System.Reflection.FieldInfo received = typeof(NSession).GetField("m_RecvHeartBeatTime", field);
			object answered = received.GetValue(NSession.sm_Session);
			typeof(NSession).GetField("m_LastHeartBeatTime", field).SetValue(NSession.sm_Session, DateTime.Now.AddSeconds(-NConstantsCS.CommunicationContract.HEAR_BEAT_TIME - 1));
			Assert.True(GameFixture.RunUntil(() => !answered.Equals(received.GetValue(NSession.sm_Session)), 1000),
				"the heartbeat was not answered");
			FellTheWave();
			ResultButtons();
			EngineHost.KeepRealTime = false;
			Assert.True(NStageInstance.sm_Instance.ResultGameData.Success);
			Assert.Equal(hacks, m_Fixture.Received("HackingUser"));
			Assert.Equal(NSceneStage.SceneStage_Game, NSession.sm_Session.CurrentStage);
		});
	}

	// The world map's chapter tap shows the chapter, whose stage is started from its map.
	[Fact]
	public void StageOfAnotherChapterStartsFromTheWorldMap()
	{
		InAdventure(() =>
		{
			int starts = m_Fixture.Received("AdventureStart");
			OpenStage(1001);
			NStartAdventureGameDlg.sm_Instance.OnClick_Close();
			StartStage(1003);
			Assert.True(GameFixture.RunUntil(() => NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.GetGameState() >= NGameState.NGameState_IntroWave, 3000),
				"the stage did not begin");
			Assert.Equal(starts + 1, m_Fixture.Received("AdventureStart"));
			Assert.Equal(NGameMode.Adventure, NGameManager.sm_GameManager.GetGameMode());
			Assert.Equal(1003, (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
		});
	}

	// A chapter tapped on the world map while the scene's entry cover still fades out (it takes a second) is shown.
	[Fact]
	public void ChapterTappedRightAfterEnteringIsShown()
	{
		InAdventure(() =>
		{
			Assert.True(ShowsChapter(0), "the chapter's map was not built");
			float shown = Time.time;
			int chapter = NSceneAdventureRootGui.sm_Instance.AdvWorldMap.m_Chapter == 1 ? 2 : 1;
			NSceneAdventureRootGui.sm_Instance.OnClick_OpenWorldMap();
			Assert.True(GameFixture.RunUntil(() => NAdventureWorldMapDlg.sm_Instance != null && Time.time >= shown + 0.7f), "the world map did not open");
			Assert.True(NSceneAdventureRootGui.sm_Instance.m_WorldChapterChangePresentGu.gameObject.activeSelf, "the entry cover had faded out");
			NAdventureWorldMapDlg.sm_Instance.OnClick_MoveChapter(chapter);
			Assert.True(ShowsChapter(chapter), "the tapped chapter was not shown");
		});
	}

	// World 1's Epic stage, chosen by its difficulty and won, opens world 2, whose chapter's stage starts from its map.
	[Fact]
	public void World1EpicClearOpensWorld2()
	{
		InAdventure(() =>
		{
			// The account has cleared world 1 up to its Normal stage.
			int depth = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure);
			int chapter = NUserInstance.sm_Instance.LastChapter;
			NUserInstance.sm_Instance.SetStageDepth(NStageDepth.Adventure, 1005, false);
			try
			{
				Assert.True(ShowsChapter(0), "the chapter's map was not built");
				NSceneAdventureRootGui.sm_Instance.OnClick_OpenAdventureDiffculy();
				Assert.True(GameFixture.RunUntil(() => UnityEngine.Object.FindObjectOfType<NAdventureDifficulty>() != null), "the difficulty dialog did not open");
				UnityEngine.Object.FindObjectOfType<NAdventureDifficulty>().OnClick_SelectDifficulty((int)NLevelOfDifficulty.Epic);
				Assert.Equal((int)NLevelOfDifficulty.Epic, NUserInstance.sm_Instance.LastLevelOfDifficulty);
				EngineHost.KeepRealTime = true;
				int clears = m_Fixture.Received("AdventureClear");
				StartStage(1006);
				FellTheWave();
				Assert.True(GameFixture.RunUntil(() => m_Fixture.Received("AdventureClear") == clears + 1
					&& NGameManager.sm_GameManager.GetGameState() >= NGameState.NGameState_GameReward, 4000), "the Epic stage was not cleared");
				EngineHost.KeepRealTime = false;
				Assert.True(NUserInstance.sm_Instance.IsClearAdventure(NAdvStageDepth.World1));

				// Back on the adventure, on world 2's chapter; the world 2 tap opens its map, which names and marks the chapter,
				// and the chapter's stage starts.
				ResultButtons();
				NPanelRewardGui.sm_Instance.OnClick_RewardNext();
				Assert.True(GameFixture.RunUntil(() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Aventure && NSceneAdventureRootGui.sm_Instance != null),
					"the adventure scene did not open again");
				Assert.True(ShowsChapter(4), "world 2's chapter was not shown");
				NSceneAdventureRootGui.sm_Instance.OnClick_World(2);
				Assert.True(GameFixture.RunUntil(() => NAdventureWorldMapDlg.sm_Instance != null), "world 2's map did not open");
				Assert.Equal("4. ChapterName_4", NAdventureWorldMapDlg.sm_Instance.m_ChapterNameList[0].text);
				Assert.True(NAdventureWorldMapDlg.sm_Instance.m_ChapterFocusList[0].activeSelf);
				NAdventureWorldMapDlg.sm_Instance.OnClick_Close();
				int starts = m_Fixture.Received("AdventureStart");
				StartStage(1007);
				Assert.True(GameFixture.RunUntil(() => NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.GetGameState() >= NGameState.NGameState_IntroWave, 3000),
					"world 2's stage did not begin");
				Assert.Equal(starts + 1, m_Fixture.Received("AdventureStart"));
				Assert.Equal(1007, (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
			}
			finally
			{
				NUserInstance.sm_Instance.SetStageDepth(NStageDepth.Adventure, depth, false);
				NUserInstance.sm_Instance.LastAdvWorld = (int)NAdvStageDepth.World1;
				NUserInstance.sm_Instance.LastLevelOfDifficulty = (int)NLevelOfDifficulty.Easy;
				NUserInstance.sm_Instance.LastChapter = chapter;
			}
		});
	}

	// Short of the stage's crystals, the start offers to charge them for ruby.
	[Fact]
	public void StageWithoutCrystalsOffersTheCharge()
	{
		InAdventure(() =>
		{
			uint crystal = NUserInstance.sm_Instance.Crystal;
			NUserInstance.sm_Instance.Crystal = 0;
			try
			{
				StartStage(1001);
				Assert.True(GameFixture.RunUntil(() => NWealthChargeMsgBoxGui.sm_Instance != null), "the charge box did not open");
				Assert.Equal(NSceneStage.SceneStage_Aventure, NSession.sm_Session.CurrentStage);
				NWealthChargeMsgBoxGui.sm_Instance.OnClick_No();
			}
			finally
			{
				NUserInstance.sm_Instance.Crystal = crystal;
			}
		});
	}

	[Fact]
	public void DailyDungeonClearedAppliesItsRewards()
	{
		InScene(() => PvpTests.FromBattleMenu(menu => menu.OnClick_Daily(), NSceneStage.SceneStage_Daily),
			() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Daily && NDailyDungeonManager.sm_Instance != null && m_Fixture.Received("DailyDungeonInfo") > 0,
			() =>
			{
				Assert.True(GameFixture.RunUntil(() => NDailyDungeonManager.sm_Instance.PlayCount == 1), "the dungeon's info was not applied");

				// The screen's start opens the dungeon's start dialog on its stage.
				NSceneDailyDungeonRootGui.sm_Instance.OnClick_StartDailyGame();
				Assert.True(GameFixture.RunUntil(() => NStartDailyGameDlg.sm_Instance != null), "the start dialog did not open");
				Assert.Equal(7001, (int)NStartDailyGameDlg.sm_TryStageData.m_StageIndex);

				EngineHost.KeepRealTime = true;
				NStartDailyGameDlg.sm_Instance.OnClick_StartDailyGame();
				// Its only wave falls: the dungeon is cleared and its rewards are given.
				FellTheWave();
				Assert.Equal("daily-game-1", NStageInstance.sm_Instance.TryGameData.m_GameKey);
				Assert.True(GameFixture.RunUntil(() => NGameManager.sm_GameManager.GetGameState() >= NGameState.NGameState_GameClear, 3000), "the dungeon was not cleared");
				EngineHost.KeepRealTime = false;
				Assert.True(NStageInstance.sm_Instance.ResultGameData.Success);
				Assert.Equal(100200, NUserInstance.sm_Instance.Gold);
				Assert.Equal(1, NItemInven.sm_Instance.FindItemInst(9202ul).m_ItemCount);
			});
	}

	// A seen talk opens the quest, whose stage then plays as a quest: the start and the clear of a quest are sent.
	[Fact]
	public void QuestPageLoadsItsQuestsAndTheOpenedQuestPlaysAsAQuest()
	{
		InScene(() => NLobbyManager.sm_Instance.ChangeToQuest(),
			() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Quest && NQuestManager.sm_Instance != null,
			() =>
			{
				// The page's first quest is held; it waits for its talk to be seen, and the second for the first.
				Assert.True(GameFixture.RunUntil(() => NQuestManager.sm_Instance.m_QuestStateMap.Count == 2), "the quest page was not loaded");
				Assert.NotNull(NQuestInven.sm_Instance.FindQuestInst(1, 1));
				Assert.Equal(NQuestManager.NQuestState.Lock, NQuestManager.sm_Instance.m_QuestStateMap[1]);
				Assert.Equal(NQuestManager.NQuestState.Lock, NQuestManager.sm_Instance.m_QuestStateMap[2]);

				int selects = m_Fixture.Received("QuestTalkSelect");
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_QuestTalkSelect(1, 1, 1, 2));
				Assert.True(GameFixture.RunUntil(() => NQuestInven.sm_Instance.FindQuestInst(1).m_QuestSelectList.Count == 1), "the talk choice was not kept");
				Assert.Equal(selects + 1, m_Fixture.Received("QuestTalkSelect"));
				Assert.Equal(2, NQuestInven.sm_Instance.FindQuestInst(1).m_QuestSelectList[0].m_TalkSlot);
				NQuestManager.sm_Instance.UpdateQuestState();
				Assert.Equal(NQuestManager.NQuestState.Open, NQuestManager.sm_Instance.m_QuestStateMap[1]);
				Assert.Equal(NQuestManager.NQuestState.Lock, NQuestManager.sm_Instance.m_QuestStateMap[2]);

				// The quest scene holds no start button: the quest's stage, from the quest table, is started by the
				// stage instance's quest start, as the game starts a quest; the battle keeps to the clock, which the
				// game's speed check compares with the game's time.
				int starts = m_Fixture.Received("QuestStageStart"), clears = m_Fixture.Received("QuestStageClear");
				EngineHost.KeepRealTime = true;
				NStageInstance.sm_Instance.TryGameData.TryStageData = NDataManager.sm_Instance.FindQuestDataMap(1).m_StageData;
				NStageInstance.sm_Instance.SendStartQuestGame();
				Assert.True(GameFixture.RunUntil(() => NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.GetGameState() == NGameState.NGameState_BattleBegin
					&& NEnemyManager.sm_Instance.GetEnablePlayerList().Count > 0, 3000), "the quest's battle did not begin");
				Assert.Equal(starts + 1, m_Fixture.Received("QuestStageStart"));
				Assert.Equal(NGameMode.Quest, NGameManager.sm_GameManager.GetGameMode());
				Assert.Equal("quest-game-1", NStageInstance.sm_Instance.TryGameData.m_GameKey);
				Assert.Equal(40u, NUserInstance.sm_Instance.Crystal);

				// Its only wave falls: the quest's clear is sent.
				NPlayer attacker = NDeckManager.sm_Instance.GetEnablePlayerList()[0];
				foreach (NPlayer enemy in NEnemyManager.sm_Instance.GetEnablePlayerList())
					enemy.TakeDamage(NVitalDealType.AdDamage, (int)enemy.m_Ability.Hp, 0, true, attacker, null);
				Assert.True(GameFixture.RunUntil(() => m_Fixture.Received("QuestStageClear") > clears, 3000), "the quest's clear was not sent");
				Assert.True(NStageInstance.sm_Instance.ResultGameData.Success);
			});
	}

	[Fact]
	public void StoryOpensTheSavedChapterWithItsProgress()
	{
		int dirty = NStoryInven.sm_Instance.m_DirtyStoryInfoList.Count;
		int infos = m_Fixture.Received("AdventureStoryInfo");
		InScene(() => NSceneLobbyRootGui.sm_Instance.ChangeToStory(),
			() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Story && NSceneStoryRootGui.sm_Instance != null,
			() =>
			{
				// No chapter saved yet: the first chapter's progress is asked and kept, and the chapter is shown.
				Assert.True(GameFixture.RunUntil(() => NStoryInven.sm_Instance.m_DirtyStoryInfoList.Count > dirty), "the chapter's progress was not kept");
				Assert.Equal(infos + 1, m_Fixture.Received("AdventureStoryInfo"));
				Assert.Equal(1, NUserInstance.sm_Instance.LastStoryChapter);
				Assert.Equal("1.", NSceneStoryRootGui.sm_Instance.m_TxChapterNo.text);
			});
	}

	[Fact]
	public void StoryStageStartedFromTheStoryScreenIsCleared()
	{
		InScene(() => NSceneLobbyRootGui.sm_Instance.ChangeToStory(),
			() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Story && NSceneStoryRootGui.sm_Instance != null,
			() =>
			{
				int starts = m_Fixture.Received("AdventureStoryStart");
				int clears = m_Fixture.Received("AdventureStoryClear");
				int depth = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Story);
				Assert.True(GameFixture.RunUntil(() => NSceneStoryRootGui.sm_Instance.m_TxChapterNo.text == "1."), "the chapter was not shown");
				// The chapter's first stage opens the ready dialog; its hero is in troop 1, so the dialog's start starts it at once.
				NSceneStoryRootGui.sm_Instance.OnClick_Stage(1);
				Assert.True(GameFixture.RunUntil(() => NPanelGameReadyGui.sm_Instance != null), "the ready dialog did not open");
				EngineHost.KeepRealTime = true;
				NPanelGameReadyGui.sm_Instance.OnClick_GameStart();
				Assert.True(GameFixture.RunUntil(() => NGameManager.sm_GameManager != null && m_Fixture.Received("AdventureStoryClear") == clears + 1
					&& NGameManager.sm_GameManager.GetGameState() >= NGameState.NGameState_GameClear, 4000), "the story stage was not cleared");
				EngineHost.KeepRealTime = false;
				Assert.Equal(starts + 1, m_Fixture.Received("AdventureStoryStart"));
				Assert.Equal(NGameMode.Story, NGameManager.sm_GameManager.GetGameMode());
				Assert.Equal("story-game-1", NStageInstance.sm_Instance.TryGameData.m_GameKey);
				Assert.Equal(1, (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
				Assert.Equal(40u, NUserInstance.sm_Instance.Crystal);
				Assert.Equal(1, NUserInstance.sm_Instance.LastStoryStage);
				// The clear is the first: the story's depth reaches the stage, which opens the next.
				Assert.True(NStageInstance.sm_Instance.ResultGameData.Success);
				Assert.Equal(1, NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Story));

				// Back on the story screen, the chapter's second stage starts.
				ResultButtons().OnClick_AdventrueWorld();
				Assert.True(GameFixture.RunUntil(() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Story && NSceneStoryRootGui.sm_Instance != null
					&& NSceneStoryRootGui.sm_Instance.m_TxChapterNo.text == "1."), "the story screen did not open again");
				NSceneStoryRootGui.sm_Instance.OnClick_Stage(2);
				Assert.True(GameFixture.RunUntil(() => NPanelGameReadyGui.sm_Instance != null), "the second stage's ready dialog did not open");
				NPanelGameReadyGui.sm_Instance.OnClick_GameStart();
				Assert.True(GameFixture.RunUntil(() => NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.GetGameState() >= NGameState.NGameState_IntroWave, 3000),
					"the second story stage did not begin");
				Assert.Equal(starts + 2, m_Fixture.Received("AdventureStoryStart"));
				Assert.Equal(2, (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
				NUserInstance.sm_Instance.SetStageDepth(NStageDepth.Story, depth, false);
			});
	}

	[Fact]
	public void LimitedCardEventRewardIsClaimedFromTheSummonShop()
	{
		InScene(() => NLobbyManager.sm_Instance.ChangeToSummonShop(),
			() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_SummonShop && NSceneSummonShopRootGui.m_Instance != null,
			() =>
			{
				// The running limited-card event whose summons have reached the target.
				NEventInven.sm_Instance.SetEventInfo(new NetEventInfo { eventNum = 1, eventType = NEventType.LimitCard,
					beginDate = new DateTime(2000, 1, 1), endDate = new DateTime(2099, 1, 1), Data2 = 10, UserData1 = 10 });
				int clears = m_Fixture.Received("EventClear");
				int posts = m_Fixture.Received("GetPostList");

				NSceneSummonShopRootGui.m_Instance.OnClick_EventLimitReward();
				Assert.True(GameFixture.RunUntil(() => NEventInven.sm_Instance.GetEnableEvent(NEventType.LimitCard).UserData2 == 1), "the event was not updated");
				Assert.Equal(clears + 1, m_Fixture.Received("EventClear"));
				// The reward goes to the post box, which is asked for again.
				Assert.True(GameFixture.RunUntil(() => m_Fixture.Received("GetPostList") > posts), "the post box was not asked for");
			});
	}
}
