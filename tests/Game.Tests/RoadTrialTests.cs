using System;
using System.Linq;
using Xunit;

// Job 12, road trial: the road trial screen's info, the next gate's rival and another gate's, the
// gate played from the start dialog and ended as the battle's managers report it, the skip, the
// reward and the reset as their dialogs send them, answered by the game-server stand-in
// (replies/RoadTrial*.json), checked in NRoadTrialInven, NUserInstance and the stage's data.
[Collection("Game")]
public class RoadTrialTests
{
	readonly GameFixture m_Fixture;

	public RoadTrialTests(GameFixture fixture)
	{
		m_Fixture = fixture;
	}

	static NRoadTrialInven Trial { get { return NRoadTrialInven.sm_Instance; } }

	// The lobby's battle menu opens the road trial screen, which asks for the trial info.
	static void EnterRoadTrial()
	{
		PvpTests.RunToStage(NSceneStage.SceneStage_Lobby);
		Trial.Clear();
		PvpTests.FromBattleMenu(menu => menu.OnClick_RoadTrial(), NSceneStage.SceneStage_RoadTrial);
	}

	static void LeaveRoadTrial()
	{
		NSceneRoadTrialRootGui.sm_Instance.OnClick_PreStage();
		PvpTests.RunToStage(NSceneStage.SceneStage_Lobby);
	}

	// The dialog pushed last, once it has started.
	static T Dialog<T>() where T : UnityEngine.Component
	{
		Assert.True(GameFixture.RunUntil(() => UnityEngine.Object.FindObjectOfType<T>() != null), typeof(T).Name + " did not open");
		GameFixture.RunUntil(() => false, 2);
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	[Fact]
	public void RoadTrialScreen_LoadsTheInfoAndTheGatesRivals()
	{
		EnterRoadTrial();
		try
		{
			Assert.Equal(1ul, Trial.SeasonId);
			Assert.Equal(0, Trial.RoadTrialInfo.stageClearIndex);
			Assert.Equal(1, Trial.LevelOfDifficulty);
			Assert.Equal(new DateTime(2030, 12, 31), Trial.EndDT);

			// A gate further on, tapped, shows its rival at full strength.
			NSceneRoadTrialRootGui.sm_Instance.OpenGateInfo(3);
			PvpTests.Settle();
			NRoadTrialInven.NRoadTrialMatchInfo match = Trial.RoadTrialMatchInfo;
			Assert.Equal(3, match.m_Gate);
			Assert.Equal(100, match.m_TroopDic.FindCardInst(201).BaseInfo.road_trial_hp_rate);
			Assert.True(Trial.IsSearchState());

			// The start button finds the next gate's rival.
			NSceneRoadTrialRootGui.sm_Instance.OnClick_StartGame();
			PvpTests.Settle();
			Assert.Equal(1, match.m_Gate);
			Assert.Equal(1, Trial.RoadTrialInfo.roadTrialState);
			Assert.Equal("Rival", match.m_Nick_name);
			Assert.Equal(2u, match.m_Master_card.card_index);
			Assert.Equal(2, match.m_TroopDic.GetDeckCardList(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1).Count);
			Assert.False(Trial.IsSearchState());
		}
		finally
		{
			LeaveRoadTrial();
		}
	}

	// The server's trial with some gates cleared: the difficulty of each cleared gate and of the next one.
	static string TrialAt(int cleared)
	{
		string difficulty = string.Join(", ", Enumerable.Repeat("1", cleared + 1));
		return "{ \"roadTrialInfo\": { \"stageClearIndex\": " + cleared + ", \"difficulty\": [ " + difficulty + " ], \"roadTrialState\": 0, \"isReward\": false, "
			+ "\"initCount\": 0, \"roadTrialEnterDate\": \"2024-05-01T08:00:00\" }, \"SeasonId\": 1, \"StartDT\": \"2024-04-01T00:00:00\", "
			+ "\"EndDT\": \"2030-12-31T00:00:00\", \"CalculateEndDT\": \"2031-01-01T00:00:00\" }";
	}

	// The next gate tapped finds its rival and opens the start dialog, whose start begins the gate.
	static void PlayGate(int gate)
	{
		NStageInstance.sm_Instance.TryGameData.m_GameKey = null;
		NSceneRoadTrialRootGui.sm_Instance.OpenGateInfo(gate);
		Assert.True(GameFixture.RunUntil(() => NPanelRoadTrialStartDlg.sm_Instance != null), "the start dialog did not open");
		PvpTests.Settle();
		Assert.Equal(gate, (int)Trial.RoadTrialMatchInfo.m_Gate);
		NPanelRoadTrialStartDlg.sm_Instance.OnClick_Start();
		Assert.True(GameFixture.RunUntil(() => NStageInstance.sm_Instance.TryGameData.m_GameKey != null), "the gate did not start");
		Assert.Equal("road-trial-game-key", NStageInstance.sm_Instance.TryGameData.m_GameKey);
		Assert.Equal(71001, (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
		PvpTests.WaitForBattle();
		Assert.Equal(NGameMode.RoadTrial, NGameManager.sm_GameManager.GetGameMode());
	}

	// A trial with two gates cleared plays the third; cleared, the trial moves on a gate, and the gate after it plays.
	[Fact]
	public void StartAndClear_MoveOnAGateAndTheNextGatePlays()
	{
		m_Fixture.Server.SetReply("RoadTrialInfo", TrialAt(2));
		m_Fixture.Server.SetReply("RoadTrialClearGame", TrialAt(3));
		EnterRoadTrial();
		try
		{
			PvpTests.Run(NSession.sm_Session.Process_TroopsCardChange(NCardTroopInven.sm_Instance.TroopDic.FindCardInst(11), TroopType.Troop_RoadTrial, NTroopsNo.TroopsNo_1, 1));
			PlayGate(3);

			// The rival's deck wiped out: the battle sends the clear.
			int clears = m_Fixture.Received("RoadTrialClearGame");
			SurvivalTests.WipeEnemiesUntil(() => m_Fixture.Received("RoadTrialClearGame") > clears);
			PvpTests.Settle();

			Assert.True(NStageInstance.sm_Instance.ResultGameData.Success);
			Assert.Equal(3, Trial.RoadTrialInfo.stageClearIndex);
			Assert.Equal(4, Trial.RoadTrialInfo.difficulty.Count);

			m_Fixture.Server.SetReply("RoadTrialInfo", TrialAt(3));
			PvpTests.LeaveBattle();
			EnterRoadTrial();
			PlayGate(4);
		}
		finally
		{
			m_Fixture.Server.SetReply("RoadTrialInfo", null);
			m_Fixture.Server.SetReply("RoadTrialClearGame", null);
			PvpTests.BackToLobby(LeaveRoadTrial);
		}
	}

	// The skip and the reset are paid with ruby, each confirmed in its dialog; the reset starts the trial over; the
	// reward, taken in its dialog, is marked taken.
	[Fact]
	public void SkipRewardAndReset_ChangeTheProgress()
	{
		EnterRoadTrial();
		try
		{
			NSceneRoadTrialRootGui.sm_Instance.OpenGateInfo(1);
			PvpTests.Settle();
			NRoadTrialManager.sm_Instance.PushDialog(NConstants.NPanelRoadTrialSkipConfirmDlg_Path);
			Dialog<NPanelRoadTrialSkipConfirmDlg>().OnClick_Skip();
			PvpTests.Settle();
			Assert.Equal(3, Trial.RoadTrialInfo.stageClearIndex);
			Assert.Equal(900u, NUserInstance.sm_Instance.Ruby);

			NSceneRoadTrialRootGui.sm_Instance.OnClick_GetReward();
			Dialog<NPanelRoadTrialRewardDlg>().OnClick_GetReward();
			PvpTests.Settle();
			Assert.True(Trial.RoadTrialInfo.isReward);

			Trial.RoadTrialInit = false;
			NSceneRoadTrialRootGui.sm_Instance.OnClick_Reset();
			Dialog<NPanelRoadTrialResetDlg>().OnClick_Reset();
			Dialog<NPanelRoadTrialResetConfirmDlg>().OnClick_Reset();
			PvpTests.Settle();
			Assert.Equal(0, Trial.RoadTrialInfo.stageClearIndex);
			Assert.False(Trial.RoadTrialInfo.isReward);
			Assert.Equal(1, Trial.RoadTrialInfo.initCount);
			Assert.Equal(950u, NUserInstance.sm_Instance.Ruby);
			Assert.True(Trial.RoadTrialInit);
		}
		finally
		{
			LeaveRoadTrial();
		}
	}
}
