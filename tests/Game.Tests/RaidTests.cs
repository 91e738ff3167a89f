using System;
using Xunit;

// Job 11, raid: the raid screen's list, detail and rank tabs, the raid played from its ready dialog
// and ended as the battle's managers report it, and the reward, answered by the game-server stand-in
// (replies/Raid*.json), checked in NRaidInven, the raid screen's panels and the stage's result data.
[Collection("Game")]
public class RaidTests
{
	readonly GameFixture m_Fixture;

	public RaidTests(GameFixture fixture)
	{
		m_Fixture = fixture;
	}

	static NRaidInven Raids { get { return NRaidInven.sm_Instance; } }

	// The lobby's battle menu opens the raid screen; its boss list asks for the raids.
	static void EnterRaid()
	{
		PvpTests.FromBattleMenu(menu => menu.OnClick_Raid(), NSceneStage.SceneStage_Raid);
	}

	// A tap on a tab of the raid's panel, which shows that tab's panel.
	static void Tab(NRaidInfoGui.RaidDetailType tab)
	{
		NRaidInfoGui.sm_Instance.m_tgRaidTab[(int)tab].OnClick();
		PvpTests.Settle();
	}

	static void LeaveRaid()
	{
		NSceneRaidRootGui.sm_Instance.OnClick_PreStage();
		PvpTests.RunToStage(NSceneStage.SceneStage_Lobby);
	}

	[Fact]
	public void RaidScreen_ListsTheRaidsWithTheirDetailAndRanks()
	{
		Raids.m_SelectRaidSeq = 0;
		EnterRaid();
		try
		{
			NRaidInstance raid = Raids.FindToIndex(501);
			Assert.NotNull(raid);
			Assert.Equal(RaidProgress.Progress, raid.RaidData.IsProgress);
			Assert.Equal(10000, raid.RaidData.CurHP);
			// No raid was chosen: the first one still running is opened.
			Assert.Equal(501ul, Raids.m_SelectRaidSeq);
			NUpdateRaidBossInfo boss = NRaidBossInvenGui.sm_Instance.RaidInfoList[0];

			Tab(NRaidInfoGui.RaidDetailType.R_DetailInfo);
			Assert.Equal(1200ul, boss.RaidDetailInfo.Damage);
			Assert.Same(boss.RaidDetailInfo, NRaidDetailInfo.sm_Instance.m_Detailinfo);
			Assert.True(NRaidDetailInfo.sm_Instance.gameObject.activeSelf);

			Tab(NRaidInfoGui.RaidDetailType.R_Rank);
			Assert.False(NRaidDetailInfo.sm_Instance.gameObject.activeSelf);
			Assert.True(NRaidRankGui.sm_Instance.gameObject.activeSelf);
			Assert.Equal(2, boss.RankList.Count);
			Assert.Equal("Rival", boss.RankList[0].nick_name);
		}
		finally
		{
			LeaveRaid();
		}
	}

	// The raid screen's start button opens the ready dialog, whose start begins the raid; cleared with 300 damage, the
	// points are the rise of the total.
	[Fact]
	public void StartAndClear_CountTheDamageAndTheAttack()
	{
		Raids.m_SelectRaidSeq = 0;
		EnterRaid();
		try
		{
			Tab(NRaidInfoGui.RaidDetailType.R_DetailInfo);
			PvpTests.Run(NSession.sm_Session.Process_TroopsCardChange(NCardTroopInven.sm_Instance.TroopDic.FindCardInst(11), TroopType.Troop_Raid, NTroopsNo.TroopsNo_1, 1));
			NStageInstance.sm_Instance.TryGameData.m_GameKey = null;

			NSceneRaidRootGui.sm_Instance.OnClick_StartRaidGame();
			Assert.True(GameFixture.RunUntil(() => NPanelGameReadyGui.sm_Instance != null), "the ready dialog did not open");
			NPanelGameReadyGui.sm_Instance.OnClick_GameStart();
			Assert.True(GameFixture.RunUntil(() => NStageInstance.sm_Instance.TryGameData.m_GameKey != null), "the raid did not start");

			Assert.Equal("raid-game-key", NStageInstance.sm_Instance.TryGameData.m_GameKey);
			Assert.Equal(1200, NStageInstance.sm_Instance.ResultGameData.Raid_LastPoint);
			PvpTests.WaitForBattle();
			Assert.Equal(NGameMode.Raid, NGameManager.sm_GameManager.GetGameMode());

			PvpTests.Run(NSession.sm_Session.Process_RaidGameClear(0f, 300, NGameResult.CLEAR));

			NResultGameData result = NStageInstance.sm_Instance.ResultGameData;
			Assert.True(result.Success);
			Assert.Equal(300, result.Raid_Damage);
			Assert.Equal(300, result.Raid_CurPoint);
			Assert.Equal(1500, result.Raid_LastPoint);
			Assert.Equal(8500ul, result.Raid_BossHp);
			NRaidInstance raid = Raids.FindToIndex(501);
			Assert.Equal(1, raid.RaidData.AttackCount);
			Assert.Equal(8500, raid.RaidData.CurHP);
			Assert.Single(Raids.m_RewardList);
			Assert.Equal(60u, NUserInstance.sm_Instance.Crystal);
			Assert.Equal(1000u, NUserInstance.sm_Instance.Ruby);
		}
		finally
		{
			PvpTests.BackToLobby(LeaveRaid);
		}
	}

	// An ended raid's reward, claimed from the detail panel.
	[Fact]
	public void Reward_IsMarkedReceived()
	{
		m_Fixture.Server.SetReply("RaidInfo", "{ \"raidList\": [ { \"RaidSeq\": 502, \"RaidIdx\": 1, \"RaidLevel\": 1, \"IsProgress\": 2, \"CurHP\": 0, \"MaxHP\": 10000, \"AttackCount\": 2, \"CanRecvReward\": true } ] }");
		try
		{
			Raids.m_SelectRaidSeq = 0;
			EnterRaid();
			// The boss list's tab of ended raids.
			NRaidBossInvenGui.sm_Instance.m_ToggleSort[(int)NRaidBossInvenGui.RaidToggleType.RT_END].OnClick();
			PvpTests.Settle();
			Tab(NRaidInfoGui.RaidDetailType.R_DetailInfo);
			Assert.Equal(502ul, Raids.m_SelectRaidSeq);
			Assert.True(NRaidDetailInfo.sm_Instance.m_btnReward.isEnabled);

			NRaidDetailInfo.sm_Instance.OnClick_Reward();
			PvpTests.Settle();

			Assert.True(NRaidDetailInfo.sm_Instance.m_Detailinfo.IsRecvReward);
			Assert.False(NRaidDetailInfo.sm_Instance.m_btnReward.isEnabled);
			Assert.NotNull(NOkMessageBox.sm_OkMessageBox);
			NOkMessageBox.CloseMessageBox();
		}
		finally
		{
			m_Fixture.Server.SetReply("RaidInfo", null);
			LeaveRaid();
		}
	}
}
