using System;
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

	// The next gate tapped finds its rival and opens the start dialog, whose start begins the gate; cleared, the trial
	// moves on a gate.
	[Fact]
	public void StartAndClear_MoveOnAGate()
	{
		EnterRoadTrial();
		try
		{
			PvpTests.Run(NSession.sm_Session.Process_TroopsCardChange(NCardTroopInven.sm_Instance.TroopDic.FindCardInst(11), TroopType.Troop_RoadTrial, NTroopsNo.TroopsNo_1, 1));
			NStageInstance.sm_Instance.TryGameData.m_GameKey = null;

			NSceneRoadTrialRootGui.sm_Instance.OpenGateInfo(1);
			PvpTests.Settle();
			NSceneRoadTrialRootGui.sm_Instance.OnClick_StartGame();
			Assert.True(GameFixture.RunUntil(() => NPanelRoadTrialStartDlg.sm_Instance != null), "the start dialog did not open");
			PvpTests.Settle();
			NPanelRoadTrialStartDlg.sm_Instance.OnClick_Start();
			Assert.True(GameFixture.RunUntil(() => NStageInstance.sm_Instance.TryGameData.m_GameKey != null), "the gate did not start");

			Assert.Equal("road-trial-game-key", NStageInstance.sm_Instance.TryGameData.m_GameKey);
			Assert.Equal(71001, (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
			PvpTests.WaitForBattle();
			Assert.Equal(NGameMode.RoadTrial, NGameManager.sm_GameManager.GetGameMode());

			PvpTests.Run(NSession.sm_Session.Process_RoadTrialClearGame(0f, NGameResult.CLEAR));

			Assert.True(NStageInstance.sm_Instance.ResultGameData.Success);
			Assert.Equal(1, Trial.RoadTrialInfo.stageClearIndex);
			Assert.Equal(2, Trial.RoadTrialInfo.difficulty.Count);
		}
		finally
		{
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
