using System;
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

	static void Enter(Action change, NSceneStage stage)
	{
		PvpTests.RunToStage(NSceneStage.SceneStage_Lobby);
		change();
		PvpTests.RunToStage(stage);
	}

	static void EnterSurvival()
	{
		Enter(() => NLobbyManager.sm_Instance.ChangeToSurvival(), NSceneStage.SceneStage_Survival);
	}

	static void EnterTower()
	{
		Enter(() => NLobbyManager.sm_Instance.ChangeToInfinity(), NSceneStage.SceneStage_InfiniteSelect);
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
			// The screen asks once; the inventory's request as it sends it.
			PvpTests.Run(NSession.sm_Session.Process_SurvivalInfo());
			Assert.Equal(340u, Temple.SurvivalPoint);
			Assert.Equal(7ul, Temple.m_myRank);
			Assert.Equal(4u, Temple.m_lastWave);
			Assert.Equal(10u, Temple.m_Skull);
			Assert.Equal(1u, Temple.m_seasonRewardID);

			PvpTests.Run(NSession.sm_Session.Process_SurvivalRank(RankingsType.Tier));
			Assert.Equal(2, NSurvivalInven.sm_Instance.m_RankingDic[RankingsType.Tier].Count);
		}
		finally
		{
			Leave(() => NSceneSurvivalSelectRootGui.sm_Instance.OnClick_PreStage());
		}
	}

	// The season reward button claims the reward once; it then arrives by mail.
	[Fact]
	public void SeasonReward_ClaimsTheRewardOnce()
	{
		EnterSurvival();
		try
		{
			Temple.m_seasonReward = 1;
			Temple.m_seasonRewardID = 1;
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

	// The run from the ready dialog, ended as the enemy manager reports it.
	[Fact]
	public void SurvivalStartAndClear_TakeTheNewStanding()
	{
		EnterSurvival();
		try
		{
			InDeck(TroopType.Troop_DeathTemple);
			NStageInstance.sm_Instance.TryGameData.m_GameKey = null;

			NSceneSurvivalSelectRootGui.sm_Instance.StartSurvivalGame();
			Assert.True(GameFixture.RunUntil(() => NStageInstance.sm_Instance.TryGameData.m_GameKey != null), "the run did not start");

			Assert.Equal("survival-game-key", NStageInstance.sm_Instance.TryGameData.m_GameKey);
			Assert.Equal(9u, Temple.m_Skull);
			Assert.Equal(9u, NUserInstance.sm_Instance.SkulStamina);
			PvpTests.WaitForBattle();
			Assert.Equal(NGameMode.DeathTemple, NGameManager.sm_GameManager.GetGameMode());

			PvpTests.Run(NSession.sm_Session.Process_SurvivalClear(12, 0f, NGameResult.CLEAR));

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
			Assert.Equal(1, NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Dragon));
			Assert.Equal(5u, NUserInstance.sm_Instance.TowerKey);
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

	// A floor of the angel tower cleared by wiping out its wave (one game toward the repeat count), a floor of the gold
	// tower lost by the deck's wipe: each sends infinity_clear.
	[Fact]
	public void TowerFloors_ClearedAndLost_SendInfinityClear()
	{
		NRepeatGameInven repeat = NRepeatGameInven.sm_Instance;
		repeat.SetRepeatGame(NGameMode.Infinity);
		repeat.AddStopOption(NRepeatGameInven.RepeatStopOption.StopOption.RepeatCount, 5);
		int clears = Received("InfinityClear");
		EnterTower();
		try
		{
			InDeck(TroopType.Troop_Tower);
			NStageInstance.sm_Instance.TryGameData.m_GameKey = null;
			NStageInstance.sm_Instance.SendStartInfinityTowerGame(81001);
			Assert.True(GameFixture.RunUntil(() => NStageInstance.sm_Instance.TryGameData.m_GameKey != null), "the floor did not start");
			Assert.Equal("tower-game-key", NStageInstance.sm_Instance.TryGameData.m_GameKey);
			Assert.Equal(4u, NUserInstance.sm_Instance.TowerKey);
			PlayToTheEnd(false);
			Assert.Equal(NGameMode.Infinity, NGameManager.sm_GameManager.GetGameMode());
			Assert.True(NStageInstance.sm_Instance.ResultGameData.Success);
			Assert.Equal(clears + 1, Received("InfinityClear"));
			Assert.Equal(1, repeat.GetStopOptionCurrent(NRepeatGameInven.RepeatStopOption.StopOption.RepeatCount));
			PvpTests.BackToLobby(LeaveTower);

			EnterTower();
			NStageInstance.sm_Instance.TryGameData.m_GameKey = null;
			NStageInstance.sm_Instance.SendStartInfinityDragonGame(92001);
			Assert.True(GameFixture.RunUntil(() => NStageInstance.sm_Instance.TryGameData.m_GameKey != null), "the gold floor did not start");
			Assert.Equal("gold-tower-game-key", NStageInstance.sm_Instance.TryGameData.m_GameKey);
			PlayToTheEnd(true);
			Assert.Equal(NGameMode.Dragon, NGameManager.sm_GameManager.GetGameMode());
			Assert.False(NStageInstance.sm_Instance.ResultGameData.Success);
			Assert.Equal(clears + 2, Received("InfinityClear"));
		}
		finally
		{
			repeat.Clear();
			PvpTests.BackToLobby(LeaveTower);
		}
	}

	// Wipes out the losing side's units (the enemy's or the deck's), as blows of the other side, until the battle sends
	// its result and the answer is in (the result screen, a few seconds on, is not waited for).
	void PlayToTheEnd(bool deckLoses)
	{
		int clears = Received("InfinityClear");
		PvpTests.WaitForBattle();
		Assert.True(GameFixture.RunUntil(() =>
		{
			NCardManager losers = deckLoses ? NDeckManager.sm_Instance : NEnemyManager.sm_Instance;
			NCardManager winners = deckLoses ? NEnemyManager.sm_Instance : NDeckManager.sm_Instance;
			if (NGameManager.sm_GameManager.GetGameState() == NGameState.NGameState_BattleBegin && losers.GetEnablePlayerList().Count > 0 && winners.GetEnablePlayerList().Count > 0)
				foreach (NPlayer player in losers.GetEnablePlayerList())
					player.TakeDamage(NVitalDealType.AdDamage, (int)player.m_Ability.Hp, 0, true, winners.GetEnablePlayerList()[0], null);
			return Received("InfinityClear") > clears;
		}, 6000), "the battle sent no result");
		PvpTests.Settle();
	}

	int Received(string packet)
	{
		lock (m_Fixture.Server.ReceivedPackets)
			return m_Fixture.Server.ReceivedPackets.FindAll(p => p == packet).Count;
	}
}
