using System;
using System.Collections.Generic;
using Xunit;

// Job 13, survival and the infinity tower: the survival screen's standing, ranks and season reward,
// the survival run and the tower floors (angel and gold) started as their screens start them and
// ended as the battle's managers report them, answered by the game-server stand-in
// (replies/DeathTemple*.json, Infinity*.json), checked in NSurvivalInven, NInfiniteInven,
// NUserInstance and the stage's data.
[Collection("Game")]
public class SurvivalTests
{
	readonly GameFixture m_Fixture;

	public SurvivalTests(GameFixture fixture)
	{
		m_Fixture = fixture;
	}

	static NDeathTempleInfo Temple { get { return NSurvivalInven.sm_Instance.m_DeathTempleInfo; } }

	static void EnterSurvival()
	{
		PvpTests.FromBattleMenu(menu => menu.OnClick_Survival(), NSceneStage.SceneStage_Survival);
	}

	static void EnterTower()
	{
		PvpTests.FromBattleMenu(menu => menu.OnClick_Infinity(), NSceneStage.SceneStage_InfiniteSelect);
	}

	// A floor's gate tapped shows the floor's info, whose entry opens the floor's start dialog; its start begins the floor.
	static void StartFloor(int floor)
	{
		NSceneInfiniteSelectRootGui.sm_Instance.TowerEnterObjList[floor].OnClick_OpenTowerInfo();
		Assert.True(GameFixture.RunUntil(() => UnityEngine.Object.FindObjectOfType<NAngelTowerInfoDlg>() != null
			&& UnityEngine.Object.FindObjectOfType<NAngelTowerInfoDlg>().m_Floor == floor), "the floor's info did not open");
		UnityEngine.Object.FindObjectOfType<NAngelTowerInfoDlg>().OnClick_Enter();
		Assert.True(GameFixture.RunUntil(() => NStartInfiGameDlg.sm_Instance != null), "the start dialog did not open");
		GameFixture.RunUntil(() => false, 2);
		NStageInstance.sm_Instance.TryGameData.m_GameKey = null;
		NStartInfiGameDlg.sm_Instance.OnClick_StartInfiDungeon();
	}

	static void LeaveTower()
	{
		Leave(() => NSceneInfiniteSelectRootGui.sm_Instance.OnClick_ChangeToPreSceneStage());
	}

	static void Leave(Action change)
	{
		change();
		PvpTests.RunToStage(NSceneStage.SceneStage_Lobby);
	}

	static void InDeck(TroopType troop)
	{
		PvpTests.Run(NSession.sm_Session.Process_TroopsCardChange(NCardTroopInven.sm_Instance.TroopDic.FindCardInst(11), troop, NTroopsNo.TroopsNo_1, 1));
	}

	[Fact]
	public void SurvivalScreen_LoadsTheStandingAndTheRanks()
	{
		EnterSurvival();
		try
		{
			// The screen asks for the standing and its rank lists.
			Assert.Equal(340u, Temple.SurvivalPoint);
			Assert.Equal(7ul, Temple.m_myRank);
			Assert.Equal(4u, Temple.m_lastWave);
			Assert.Equal(10u, Temple.m_Skull);
			Assert.Equal(1u, Temple.m_seasonRewardID);

			Assert.Equal(2, NSurvivalInven.sm_Instance.m_RankingDic[RankingsType.Tier].Count);
			Assert.Equal(2, NSurvivalInven.sm_Instance.m_RankingDic[RankingsType.High].Count);

			// The deck button opens the survival deck, which edits the survival troop.
			NSceneSurvivalSelectRootGui.sm_Instance.OnClick_ChangeSurvivalDeck();
			PvpTests.RunToStage(NSceneStage.SceneStage_SurvivalDeck);
			Assert.Equal(TroopType.Troop_DeathTemple, NHeroManager.sm_Instance.GetTroopType());
			Assert.Equal(TroopType.Troop_DeathTemple, NCardTroopInven.sm_Instance.SelectedTroopType);
			NHeroManager.sm_Instance.ChangeToPreStage();
			PvpTests.RunToStage(NSceneStage.SceneStage_Survival);
		}
		finally
		{
			Leave(() => NSceneSurvivalSelectRootGui.sm_Instance.OnClick_PreStage());
		}
	}

	// The last season's reward, read on each visit, is claimed by its button once; it then arrives by mail.
	[Fact]
	public void SeasonReward_ClaimsTheRewardOnce()
	{
		Temple.m_seasonReward = 0;
		EnterSurvival();
		try
		{
			Assert.Equal(1u, Temple.m_seasonReward);
			NPostInven.sm_Instance.PostDirty = false;

			NSceneSurvivalSelectRootGui.sm_Instance.OnClick_SeasonReward();
			PvpTests.Settle();

			Assert.Equal(0u, Temple.m_seasonReward);
			Assert.Equal(0u, Temple.m_seasonRewardID);
			Assert.True(NPostInven.sm_Instance.PostDirty);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<NSurvivalRewardNoticeGui>());
		}
		finally
		{
			Leave(() => NSceneSurvivalSelectRootGui.sm_Instance.OnClick_PreStage());
		}
	}

	// The start button opens the ready dialog, whose start begins the run; each wave wiped out brings the next wave's stage
	// until the interval panel, whose stop ends the run with the clear.
	[Fact]
	public void SurvivalStartAndClear_TakeTheNewStanding()
	{
		EnterSurvival();
		try
		{
			InDeck(TroopType.Troop_DeathTemple);
			NStageInstance.sm_Instance.TryGameData.m_GameKey = null;
			// The run keeps to the clock: the clear's speed check compares the game's time with it.
			UnityEngine.EngineHost.KeepRealTime = true;

			NSceneSurvivalSelectRootGui.sm_Instance.OnClick_StartSurvival();
			Assert.True(GameFixture.RunUntil(() => NPanelGameReadyGui.sm_Instance != null), "the ready dialog did not open");
			NPanelGameReadyGui.sm_Instance.OnClick_GameStart();
			Assert.True(GameFixture.RunUntil(() => NStageInstance.sm_Instance.TryGameData.m_GameKey != null), "the run did not start");

			Assert.Equal("survival-game-key", NStageInstance.sm_Instance.TryGameData.m_GameKey);
			Assert.Equal(9u, Temple.m_Skull);
			Assert.Equal(9u, NUserInstance.sm_Instance.SkulStamina);
			PvpTests.WaitForBattle();
			Assert.Equal(NGameMode.DeathTemple, NGameManager.sm_GameManager.GetGameMode());

			// Each wave's stage, as the waves bring them.
			SortedSet<int> stages = new SortedSet<int>();
			WipeEnemiesUntil(() =>
			{
				stages.Add((int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
				return NPanelSurvivalIntervalGui.sm_Instance != null;
			});
			Assert.Equal(NConstantsCS.Survival.SuvivalInterval, NEnemyManager.sm_Instance.m_WaveIndex);
			Assert.Equal(new[] { 70000, 70001, 70002, 70003, 70004 }, stages);
			int clears = m_Fixture.Received("DeathTemplelClearGame");
			NPanelSurvivalIntervalGui.sm_Instance.OnClick_Stop();
			Assert.True(GameFixture.RunUntil(() => NGameManager.sm_GameManager.GetGameState() == NGameState.NGameState_GameClear), "the run was not cleared");
			Assert.Equal(clears + 1, m_Fixture.Received("DeathTemplelClearGame"));

			Assert.True(NStageInstance.sm_Instance.ResultGameData.Success);
			Assert.Equal(400u, Temple.SurvivalPoint);
			Assert.Equal(5u, Temple.m_lastWave);
			Assert.Equal(5ul, Temple.m_myRank);
			Assert.Equal(1ul, Temple.m_tierRank);
			Assert.Single(NSurvivalInven.sm_Instance.m_RewardList);
			Assert.Equal(65u, NUserInstance.sm_Instance.Crystal);
		}
		finally
		{
			UnityEngine.EngineHost.KeepRealTime = false;
			PvpTests.BackToLobby(() => NSceneSurvivalSelectRootGui.sm_Instance.OnClick_PreStage());
		}
	}

	[Fact]
	public void TowerScreen_LoadsTheTower()
	{
		NInfiniteInven.sm_Instance.Clear();
		EnterTower();
		try
		{
			Assert.Equal(1, NInfiniteInven.sm_Instance.TowerData.m_TowerIndex);
			Assert.Equal(new DateTime(2030, 12, 31), NInfiniteInven.sm_Instance.NextUpdateTime);
			Assert.Equal(3, NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Infinity));
			Assert.Equal(2, NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Dragon));
			Assert.Equal(5u, NUserInstance.sm_Instance.TowerKey);

			// The tower's deck, as the start dialog's hero button opens it.
			NInfiniteSelectManager.sm_Instance.ChangeTowerDeck();
			PvpTests.RunToStage(NSceneStage.SceneStage_InfinityDeck);
			Assert.Equal(TroopType.Troop_AngelTower, NHeroManager.sm_Instance.GetTroopType());
			Assert.Equal(TroopType.Troop_AngelTower, NCardTroopInven.sm_Instance.SelectedTroopType);
			NHeroManager.sm_Instance.ChangeToPreStage();
			PvpTests.RunToStage(NSceneStage.SceneStage_InfiniteSelect);
		}
		finally
		{
			LeaveTower();
		}
	}

	// A tower of another pattern starts its floors over.
	[Fact]
	public void TowerInfo_NewPatternStartsOver()
	{
		NInfiniteInven.sm_Instance.TowerData = NDataManager.sm_Instance.FindTowerData(1);
		m_Fixture.Server.SetReply("InfinityTowerInfo", "{ \"infinity_clear_stage\": 3, \"dragon_clear_stage\": 1, \"monster_pattern\": 2, \"next_update_time\": \"2030-12-31T00:00:00\" }");
		try
		{
			PvpTests.Run(NSession.sm_Session.Process_InfinityTowerInfo());
		}
		finally
		{
			m_Fixture.Server.SetReply("InfinityTowerInfo", null);
		}

		Assert.Equal(0, NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Infinity));
		Assert.Equal(0, NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Dragon));
		PvpTests.Run(NSession.sm_Session.Process_InfinityTowerInfo());
		Assert.Equal(3, NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Infinity));
	}

	// The second floor of the angel tower and of the gold tower, each cleared by wiping out its wave (one game toward the
	// repeat count), then the gold floor lost by the deck's wipe: each sends infinity_clear.
	[Fact]
	public void TowerSecondFloors_ClearedAndLost_SendInfinityClear()
	{
		NRepeatGameInven repeat = NRepeatGameInven.sm_Instance;
		repeat.SetRepeatGame(NGameMode.Infinity);
		repeat.AddStopOption(NRepeatGameInven.RepeatStopOption.StopOption.RepeatCount, 5);
		int clears = m_Fixture.Received("InfinityClear");
		EnterTower();
		try
		{
			InDeck(TroopType.Troop_Tower);
			StartFloor(2);
			Assert.True(GameFixture.RunUntil(() => NStageInstance.sm_Instance.TryGameData.m_GameKey != null), "the floor did not start");
			Assert.Equal(81002, (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
			Assert.Equal("tower-game-key", NStageInstance.sm_Instance.TryGameData.m_GameKey);
			Assert.Equal(4u, NUserInstance.sm_Instance.TowerKey);
			PlayToTheEnd();
			Assert.Equal(NGameMode.Infinity, NGameManager.sm_GameManager.GetGameMode());
			Assert.True(NStageInstance.sm_Instance.ResultGameData.Success);
			Assert.Equal(clears + 1, m_Fixture.Received("InfinityClear"));
			Assert.Equal(1, repeat.GetStopOptionCurrent(NRepeatGameInven.RepeatStopOption.StopOption.RepeatCount));
			PvpTests.BackToLobby(LeaveTower);

			// The gold tower, chosen by its switch.
			EnterTower();
			InDeck(TroopType.Troop_Gold_Tower);
			NSceneInfiniteSelectRootGui.sm_Instance.m_tgSwitchTower.value = true;
			NSceneInfiniteSelectRootGui.sm_Instance.OnToggle_SwitchTower();
			StartFloor(2);
			Assert.True(GameFixture.RunUntil(() => NStageInstance.sm_Instance.TryGameData.m_GameKey != null), "the gold floor did not start");
			Assert.Equal("gold-tower-game-key", NStageInstance.sm_Instance.TryGameData.m_GameKey);
			Assert.Equal(92002, (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
			PlayToTheEnd();
			Assert.Equal(NGameMode.Dragon, NGameManager.sm_GameManager.GetGameMode());
			Assert.True(NStageInstance.sm_Instance.ResultGameData.Success);
			Assert.Equal(clears + 2, m_Fixture.Received("InfinityClear"));
			PvpTests.BackToLobby(LeaveTower);

			EnterTower();
			StartFloor(2);
			Assert.True(GameFixture.RunUntil(() => NStageInstance.sm_Instance.TryGameData.m_GameKey != null), "the gold floor did not start again");
			PlayToTheEnd(true);
			Assert.False(NStageInstance.sm_Instance.ResultGameData.Success);
			Assert.Equal(clears + 3, m_Fixture.Received("InfinityClear"));
		}
		finally
		{
			repeat.Clear();
			PvpTests.BackToLobby(LeaveTower);
			NConfigManager.LastTower = true;
			NInfiniteInven.sm_Instance.IsAngelTower = true;
		}
	}

	// Wipes out the losing side's units (the enemy's or the deck's), as blows of the other side, until the battle sends its
	// result and the answer is in (the result screen, a few seconds on, is not waited for).
	void PlayToTheEnd(bool deckLoses = false)
	{
		int clears = m_Fixture.Received("InfinityClear");
		PvpTests.WaitForBattle();
		WipeEnemiesUntil(() => m_Fixture.Received("InfinityClear") > clears, deckLoses);
		PvpTests.Settle();
	}

	// Wipes out the losing side's units each time they stand, until done.
	internal static void WipeEnemiesUntil(Func<bool> done, bool deckLoses = false)
	{
		Assert.True(GameFixture.RunUntil(() =>
		{
			List<NPlayer> losers = (deckLoses ? (NCardManager)NDeckManager.sm_Instance : NEnemyManager.sm_Instance).GetEnablePlayerList();
			List<NPlayer> winners = (deckLoses ? (NCardManager)NEnemyManager.sm_Instance : NDeckManager.sm_Instance).GetEnablePlayerList();
			if (NGameManager.sm_GameManager.GetGameState() == NGameState.NGameState_BattleBegin && losers.Count > 0 && winners.Count > 0)
				foreach (NPlayer player in losers)
					player.TakeDamage(NVitalDealType.AdDamage, (int)player.m_Ability.Hp, 0, true, winners[0], null);
			return done();
		}, 6000), "the battle did not get there");
	}

}
