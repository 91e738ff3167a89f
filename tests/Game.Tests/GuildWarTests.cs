using UnityEngine;
using Xunit;

// Guild war: matching, the war against guild 5009 "Rivals" at the castle's first gate, its battle,
// the result, the reward and the ranks, answered by the game-server stand-in.
[Collection("Game")]
public class GuildWarTests
{
	readonly GameFixture m_Fixture;

	public GuildWarTests(GameFixture fixture)
	{
		m_Fixture = fixture;
	}

	static NGuildInven Inven { get { return NGuildInven.sm_Instance; } }

	static T OpenDialog<T>(string path) where T : Component
	{
		T dialog = NGuildManager.sm_Instance.PushDialog(path).GetComponent<T>();
		GameFixture.RunUntil(() => false, 1);
		return dialog;
	}

	static void CreateGuildWithGold()
	{
		GuildTests.CreateGuild();
		Inven.Request_GuildGoldInfoUpdate(true);
		Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.Gold == 500000 && !NSession.IsWait2S), "no guild gold arrived");
	}

	[Fact]
	public void MatchingAndItsCancel()
	{
		GuildTests.InGuild(() =>
		{
			CreateGuildWithGold();

			// Queued for a match: the fee is paid.
			OpenDialog<NPanelGuildWarMatchingDlg>(NConstants.NPanelGuildWarMatchingDlg_Path).OnClick_GuildWarMatching();
			Assert.True(GameFixture.RunUntil(() => Inven.WarState == NGuildWarState.Matching), "the guild was not queued");
			Assert.Equal(450000u, Inven.MyGuildInst.Gold);
			Assert.Null(Inven.GuildWarInst);
			NOkMessageBox.CloseMessageBox();

			OpenDialog<NPanelGuildWarMatchingDlg>(NConstants.NPanelGuildWarMatchingDlg_Path).OnClick_GuildWarMatchingCancle();
			Assert.True(GameFixture.RunUntil(() => Inven.WarState == NGuildWarState.None), "the matching was not cancelled");
			Assert.Equal(500000u, Inven.MyGuildInst.Gold);
			NOkMessageBox.CloseMessageBox();

			// An opponent found at once: the war info follows, with the enemy guild.
			m_Fixture.Server.SetReply("GuildWarMatching", "{\"po_guild_gold\": 450000, \"matchGuildSeq\": 5009}");
			// The war info is asked at most once in GUILD_STATE_WAR_DELAYTIME seconds: the last ask lies further back.
			Inven.LastWarInfoTime = Inven.LastWarInfoTime.AddSeconds(-NConstantsCS.GuildWarDefine.GUILD_STATE_WAR_DELAYTIME);
			try
			{
				OpenDialog<NPanelGuildWarMatchingDlg>(NConstants.NPanelGuildWarMatchingDlg_Path).OnClick_GuildWarMatching();
				Assert.True(GameFixture.RunUntil(() => Inven.WarState == NGuildWarState.War && !NSession.IsWait2S), "the war did not begin");
			}
			finally
			{
				m_Fixture.Server.SetReply("GuildWarMatching", GuildTests.ReplyFile("GuildWarMatching"));
			}
			Assert.Equal(5009u, Inven.EnemyGuildSeq);
			Assert.Equal("Rivals", Inven.Find_GuildInst(5009).GuildName);
			Assert.Equal(NGuildWarState.War, Inven.Find_GuildInst(5009).War_State);
			Assert.Equal(9001u, Inven.GuildWarInst.NetGuildWarInfo.guild_war_seq);
			// Both castles are fetched as the war begins.
			Assert.Equal(8000, Inven.Find_GuildInst(5009).GuildCastleInst.GetGateHP(NGuildGate.GateDoor));
		});
	}

	[Fact]
	public void AttackAGateAndClearTheBattle()
	{
		GuildTests.InGuild(() =>
		{
			CreateGuildWithGold();
			Inven.Request_GuildWarInfo(true);
			Assert.True(GameFixture.RunUntil(() => Inven.WarState == NGuildWarState.War && !NSession.IsWait2S), "no war info arrived");

			// Back in the guild during the war, the scene reopens the screen of the gate the player
			// left from; the attack dialog fetches the gate's defenders and its log.
			Inven.GuildLastScreen = NGuildLastScreen.GuildWar_Door;
			NGuildManager.sm_Instance.ChangeToPreSceneStage();
			PvpTests.RunToStage(NSceneStage.SceneStage_Lobby);
			NLobbyManager.sm_Instance.ChangeToGuild();
			Assert.True(GameFixture.RunUntil(() => NGuildWarAttackDlg.sm_Instance != null && !NSession.IsWait2S), "the attack dialog did not open");
			NGuildInstance enemy = Inven.Find_GuildInst(5009);
			Assert.Equal(2, enemy.GuildCastleInst.TroopDic.GetDeckCardList(TroopType.Troop_GuildGate, NTroopsNo.TroopsNo_1).Count);
			Assert.Equal(2, Inven.WarHistory.Count);
			Assert.Equal(5001, (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);

			// The player's war troop and a seal to enter with.
			PvpTests.Run(NSession.sm_Session.Process_TroopsCardChange(NCardTroopInven.sm_Instance.TroopDic.FindCardInst(11), TroopType.Troop_GuildWar, NTroopsNo.TroopsNo_1, 1));
			NUserInstance.sm_Instance.Seal = 5;
			NStageInstance.sm_Instance.TryGameData.m_GameKey = null;
			NGuildWarAttackDlg.sm_Instance.OnClick_StartGuildWarGame();
			Assert.True(GameFixture.RunUntil(() => NStageInstance.sm_Instance.TryGameData.m_GameKey != null), "the battle did not start");
			Assert.Equal("guildwar-game-1", NStageInstance.sm_Instance.TryGameData.m_GameKey);
			Assert.Equal(4u, NUserInstance.sm_Instance.Seal);
			Assert.Equal(NGuildGate.GateDoor, Inven.EnemyGuildGate);
			PvpTests.WaitForBattle();
			Assert.Equal(NGameMode.GuildWar, NGameManager.sm_GameManager.GetGameMode());

			PvpTests.Run(NSession.sm_Session.Process_GuildWarClearGame(0f, 4000, NGameResult.CLEAR));
			Assert.True(NStageInstance.sm_Instance.ResultGameData.Success);
			Assert.Equal(101500, NUserInstance.sm_Instance.Gold);
			Assert.Equal(6000, enemy.GuildCastleInst.GetGateHP(NGuildGate.GateDoor));
			// The battle's contribution is the damage sent.
			Assert.Equal(4000u, Inven.m_GetWar_Contributiveness);
			Assert.Equal(9000u, Inven.m_TotalWar_contributiveness);
			Assert.Equal(NGuildWarState.War, Inven.LastWarState);
			PvpTests.LeaveBattle();
		});
	}

	[Fact]
	public void ResultRewardRanksAndSimpleInfo()
	{
		GuildTests.InGuild(() =>
		{
			CreateGuildWithGold();

			// No ended war yet: a notice instead of the result.
			m_Fixture.Server.SetReply("GuildWarResult", "{\"result\": {\"guildWarInfo\": {\"guild_war_seq\": 0}}}");
			try
			{
				Inven.m_Dirty_WarResultWait = true;
				Inven.Request_GuildWarResult(false);
				Assert.True(GameFixture.RunUntil(() => NOkMessageBox.sm_OkMessageBox != null && !NSession.IsWait2S), "no notice was shown");
				Assert.Equal(NUtil.Localize("Guild_War_NotExistResult"), NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>().m_TxContent.text);
				Assert.Null(NPanelGuildWarResultlDlg.sm_Instance);
				NOkMessageBox.CloseMessageBox();
			}
			finally
			{
				m_Fixture.Server.SetReply("GuildWarResult", GuildTests.ReplyFile("GuildWarResult"));
			}
			Inven.Request_GuildWarResult(false);
			Assert.True(GameFixture.RunUntil(() => NPanelGuildWarResultlDlg.sm_Instance != null), "the result did not open");
			NPanelGuildWarResultlDlg.sm_Instance.OnClick_Close();

			// The war reward, once the reward info names it.
			Assert.True(GameFixture.RunUntil(() => Inven.m_GuildWarRewardIndex == 1), "no reward info arrived");
			OpenDialog<NPanelGuildWarRewardTableDlg>(NConstants.NPanelGuildWarRewardTableDlg_Path).OnClick_TakeReward();
			Assert.True(GameFixture.RunUntil(() => Inven.m_GuildWarRewardIndex == 0), "the reward was not taken");

			Inven.Request_GuildWarRankList(0, true, true);
			Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.BaseInfo.guild_war_rank == 2), "no war rank arrived");
			Assert.Equal(1025u, Inven.MyGuildInst.BaseInfo.guild_war_lp);

			Inven.Request_GuildWarContributivenessRank();
			Assert.True(GameFixture.RunUntil(() => Inven.ContributivenessRank.Count == 2), "no contribution rank arrived");
			Assert.Equal(9000u, Inven.MyContributivenessRank.guild_war_point);

			// The board's simple info of the wall moves the player's sent card there from the door.
			Inven.Request_GuildCardList(true);
			Assert.True(GameFixture.RunUntil(() => Inven.Find_CardInst(11) != null && !NSession.IsWait2S), "the guild's cards did not arrive");
			NTroopDic castle = Inven.MyGuildInst.GuildCastleInst.TroopDic;
			Assert.Single(castle.GetDeckCardList(TroopType.Troop_GuildGate, NTroopsNo.TroopsNo_1));
			PvpTests.Run(NSession.sm_Session.Process_GuildWarMyCastleTroop(NGuildGate.GateWall));
			Assert.Equal(new ulong[] { 11 }, castle.GetDeckCardList(TroopType.Troop_GuildGate, NTroopsNo.TroopsNo_2).ConvertAll(c => c.Card_Seq).ToArray());
			Assert.Empty(castle.GetDeckCardList(TroopType.Troop_GuildGate, NTroopsNo.TroopsNo_1));
		});
	}
}
