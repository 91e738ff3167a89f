using System;
using UnityEngine;
using Xunit;

// Job 16, guild war: from the guild's castle tab, matching and its cancel, the war against guild 5009 "Rivals" at the
// castle's first gate (its defenders, the guild deck, the battle and its clear), the result, the reward and the ranks,
// answered by the game-server stand-in.
[Collection("Game")]
public class GuildWarTests
{
	readonly GameFixture m_Fixture;

	public GuildWarTests(GameFixture fixture)
	{
		m_Fixture = fixture;
	}

	static NGuildInven Inven { get { return NGuildInven.sm_Instance; } }


	// The castle tab's war button: the matching dialog.
	static NPanelGuildWarMatchingDlg Matching()
	{
		GuildTests.Tab(NSceneGuildRootGui.GuildMenu.GM_CASTLE);
		NPanelGuildCastleDlg.sm_Instance.OnClicl_GuildWar();
		return GuildTests.Opened<NPanelGuildWarMatchingDlg>();
	}

	// A match found at once: the castle tab asks for the war info, with the enemy guild.
	void StartWar()
	{
		m_Fixture.Server.SetReply("GuildWarMatching", "{\"po_guild_gold\": 450000, \"matchGuildSeq\": 5009}");
		// The war info is asked at most once in GUILD_STATE_WAR_DELAYTIME seconds: the last ask lies further back.
		Inven.LastWarInfoTime = DateTime.MinValue;
		try
		{
			Matching().OnClick_GuildWarMatching();
			Assert.True(GameFixture.RunUntil(() => Inven.WarState == NGuildWarState.War && !NSession.IsWait2S), "the war did not begin");
		}
		finally
		{
			m_Fixture.Server.SetReply("GuildWarMatching", null);
		}
		NOkMessageBox.CloseMessageBox();
	}

	[Fact]
	public void MatchingAndItsCancel()
	{
		GuildTests.InGuild(() =>
		{
			GuildTests.CreateGuild();
			Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.Gold == 500000 && !NSession.IsWait2S), "no guild gold arrived");

			// Queued for a match: the fee is paid; the castle tab asks for the war's state while the guild waits.
			m_Fixture.Server.SetReply("GuildWarInfo", "{\"netGuildWarInfo\": {\"guild_war_seq\": 0}, \"war_state\": 1}");
			try
			{
				int infos = m_Fixture.Received("GuildWarInfo");
				Matching().OnClick_GuildWarMatching();
				Assert.True(GameFixture.RunUntil(() => Inven.WarState == NGuildWarState.Matching && m_Fixture.Received("GuildWarInfo") > infos && !NSession.IsWait2S), "the guild was not queued");
				Assert.Equal(450000u, Inven.MyGuildInst.Gold);
				NOkMessageBox.CloseMessageBox();

				Matching().OnClick_GuildWarMatchingCancle();
				Assert.True(GameFixture.RunUntil(() => Inven.WarState == NGuildWarState.None && !NSession.IsWait2S), "the matching was not cancelled");
				Assert.Equal(500000u, Inven.MyGuildInst.Gold);
				NOkMessageBox.CloseMessageBox();
			}
			finally
			{
				m_Fixture.Server.SetReply("GuildWarInfo", null);
			}

			StartWar();
			Assert.Equal(5009u, Inven.EnemyGuildSeq);
			Assert.Equal("Rivals", Inven.Find_GuildInst(5009).GuildName);
			Assert.Equal(NGuildWarState.War, Inven.Find_GuildInst(5009).War_State);
			Assert.Equal(9001u, Inven.GuildWarInst.NetGuildWarInfo.guild_war_seq);
			// Both castles are fetched as the war begins.
			Assert.True(GameFixture.RunUntil(() => Inven.Find_GuildInst(5009).GuildCastleInst.GetGateHP(NGuildGate.GateDoor) == 8000), "the enemy castle did not arrive");
		});
	}

	// Runs frames until the stage is entered and its screen's requests are answered.
	static void RunToStage(NSceneStage stage)
	{
		Assert.True(GameFixture.RunUntil(() => NSession.sm_Session.CurrentStage == stage && NManagerBase.sm_BaseInstance != null
			&& !NManagerBase.sm_BaseInstance.IsScreenFadePresent()), "the stage " + stage + " was not reached");
		GameFixture.RunUntil(() => false, 3);
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "a packet was not answered");
	}

	[Fact]
	public void AttackAGateWithTheGuildDeckAndClearTheBattle()
	{
		GuildTests.InGuild(() =>
		{
			GuildTests.CreateGuild();
			StartWar();

			// Back in the guild during the war, the guild screen opens the gate's screen the player left from (the enemy's
			// first gate); the attack screen fetches the gate's defenders and its log.
			Inven.GuildLastScreen = NGuildLastScreen.GuildWar_Door;
			NSceneGuildRootGui.sm_Instance.OnClick_ChangeToPreSceneStage();
			RunToStage(NSceneStage.SceneStage_Lobby);
			NSceneLobbyRootGui.sm_Instance.ChangeToGuild();
			Assert.True(GameFixture.RunUntil(() => NGuildWarAttackDlg.sm_Instance != null && !NSession.IsWait2S), "the attack dialog did not open");
			NGuildInstance enemy = Inven.Find_GuildInst(5009);
			Assert.True(GameFixture.RunUntil(() => enemy.GuildCastleInst.TroopDic.GetDeckCardList(TroopType.Troop_GuildGate, NTroopsNo.TroopsNo_1).Count == 2
				&& Inven.WarHistory.Count == 2 && !NSession.IsWait2S), "the gate's defenders and log did not arrive");

			// Its hero button: the guild deck, where the war troop takes a hero; back, the gate's screen opens again.
			NGuildWarAttackDlg.sm_Instance.OnClick_ChangeHeroDetail();
			RunToStage(NSceneStage.SceneStage_GuildDeck);
			Assert.Equal(TroopType.Troop_GuildWar, NHeroManager.sm_Instance.GetTroopType());
			NHeroTroopInGui place = new GameObject("TroopIn").AddComponent<NHeroTroopInGui>();
			place.InitTroopIn(1, NTroopsNo.TroopsNo_1);
			NSession.sm_Session.SelectCardGuid = "11";
			place.OnClick_TroopIn();
			Assert.True(GameFixture.RunUntil(() => NCardTroopInven.sm_Instance.TroopDic.FindCardInst(11).GetTroopNo(TroopType.Troop_GuildWar) == NTroopsNo.TroopsNo_1
				&& !NSession.IsWait2S), "the war troop did not take the hero");
			UnityEngine.Object.Destroy(place.gameObject);
			NHeroManager.sm_Instance.ChangeToPreStage();
			RunToStage(NSceneStage.SceneStage_Guild);
			Assert.True(GameFixture.RunUntil(() => NGuildWarAttackDlg.sm_Instance != null && !NSession.IsWait2S), "the attack dialog did not open again");
			Assert.Equal(5001, (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
			// The power shown is the war troop's (867, its base deck's is 2,486), graded against the gate's defenders (634).
			Assert.Equal("867", NGuildWarAttackDlg.sm_Instance.m_lbMyDeckTroopPower.text);
			Assert.Equal("Combat_LevelOfDifficulty_2", NGuildWarAttackDlg.sm_Instance.m_lbDeckTotalPower.text);

			// The attack, for a seal: the battle at the gate.
			NUserInstance.sm_Instance.Seal = 5;
			NStageInstance.sm_Instance.TryGameData.m_GameKey = null;
			EngineHost.KeepRealTime = true;
			try
			{
				NGuildWarAttackDlg.sm_Instance.OnClick_StartGuildWarGame();
				Assert.True(GameFixture.RunUntil(() => NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.GetGameState() == NGameState.NGameState_BattleBegin
					&& NEnemyManager.sm_Instance.GetEnablePlayerList().Count > 0, 3000), "the battle did not begin");
				Assert.Equal("guildwar-game-1", NStageInstance.sm_Instance.TryGameData.m_GameKey);
				Assert.Equal(4u, NUserInstance.sm_Instance.Seal);
				Assert.Equal(NGuildGate.GateDoor, Inven.EnemyGuildGate);
				Assert.Equal(NGameMode.GuildWar, NGameManager.sm_GameManager.GetGameMode());

				// The gate's defenders fall: the battle's clear sends the damage done.
				int clears = m_Fixture.Received("GuildWarClearGame");
				NPlayer attacker = NDeckManager.sm_Instance.GetEnablePlayerList()[0];
				foreach (NPlayer defender in NEnemyManager.sm_Instance.GetEnablePlayerList())
					defender.TakeDamage(NVitalDealType.AdDamage, (int)defender.m_Ability.Hp, 0, true, attacker, null);
				Assert.True(GameFixture.RunUntil(() => m_Fixture.Received("GuildWarClearGame") > clears && !NSession.IsWait2S, 3000), "the battle was not cleared");
			}
			finally
			{
				EngineHost.KeepRealTime = false;
			}
			Assert.True(NStageInstance.sm_Instance.ResultGameData.Success);
			Assert.Equal(101500, NUserInstance.sm_Instance.Gold);
			Assert.Equal(6000, enemy.GuildCastleInst.GetGateHP(NGuildGate.GateDoor));
			// The battle's contribution is the damage the battle sent, not the server's figure.
			Assert.InRange(Inven.m_GetWar_Contributiveness, 1u, 3999u);
			Assert.Equal(9000u, Inven.m_TotalWar_contributiveness);
		});
	}

	[Fact]
	public void ResultRewardAndRanks()
	{
		GuildTests.InGuild(() =>
		{
			GuildTests.CreateGuild();
			// The lobby tab's reward info names the war's reward.
			Assert.True(GameFixture.RunUntil(() => Inven.m_GuildWarRewardIndex == 1 && !NSession.IsWait2S), "no reward info arrived");

			// The castle tab's war ranks open on the player's guild.
			GuildTests.Tab(NSceneGuildRootGui.GuildMenu.GM_CASTLE);
			NPanelGuildCastleDlg.sm_Instance.OnClicl_GuildWarRank();
			NPanelGuildWarRankDlg ranks = GuildTests.Opened<NPanelGuildWarRankDlg>();
			Assert.True(GameFixture.RunUntil(() => GuildTests.Rows<NGuildRankObjGui>(ranks).Count == 2 && !NSession.IsWait2S), "no war rank arrived");
			Assert.Equal(2u, Inven.MyGuildInst.BaseInfo.guild_war_rank);
			Assert.Equal(1025u, Inven.MyGuildInst.BaseInfo.guild_war_lp);

			// The last war's result: none ended yet gives a notice, then the ended war's result.
			m_Fixture.Server.SetReply("GuildWarResult", "{\"result\": {\"guildWarInfo\": {\"guild_war_seq\": 0}}}");
			try
			{
				ranks.OnClick_LastWarResult();
				Assert.True(GameFixture.RunUntil(() => NOkMessageBox.sm_OkMessageBox != null && !NSession.IsWait2S), "no notice was shown");
				Assert.Equal(NUtil.Localize("Guild_War_NotExistResult"), NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>().m_TxContent.text);
				Assert.Null(NPanelGuildWarResultlDlg.sm_Instance);
				NOkMessageBox.CloseMessageBox();
			}
			finally
			{
				m_Fixture.Server.SetReply("GuildWarResult", null);
			}
			ranks.OnClick_LastWarResult();
			Assert.True(GameFixture.RunUntil(() => NPanelGuildWarResultlDlg.sm_Instance != null && !NSession.IsWait2S), "the result did not open");
			NPanelGuildWarResultlDlg.sm_Instance.OnClick_Close();

			// The reward, taken from the ranks' reward table by the master.
			ranks.OnClick_RankReward();
			GuildTests.Opened<NPanelGuildWarRewardTableDlg>().OnClick_TakeReward();
			Assert.True(GameFixture.RunUntil(() => Inven.m_GuildWarRewardIndex == 0 && !NSession.IsWait2S), "the reward was not taken");
			NOkMessageBox.CloseMessageBox();
			NPanelGuildWarRewardTableDlg.sm_Instance.OnClick_Close();
			ranks.OnClick_Close();

			// The members' contributions to the war.
			NPanelGuildCastleDlg.sm_Instance.OnClick_ContributivenessRank();
			GuildTests.Opened<NPanelGuildWarContributivenessRankDlg>();
			Assert.True(GameFixture.RunUntil(() => Inven.ContributivenessRank.Count == 2 && !NSession.IsWait2S), "no contribution rank arrived");
			Assert.Equal(9000u, Inven.MyContributivenessRank.guild_war_point);
		});
	}
}
