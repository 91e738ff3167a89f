using System;
using System.Collections;
using System.Collections.Generic;
using Xunit;

// Job 10, PvP: the challenge screen and the challenge inventory's requests, the rival match and the
// friendly match started as the screens start them and ended as the battle's managers report them,
// answered by the game-server stand-in (replies/Pvp*.json, FriendlyMatch.json), checked in
// NChallengeInven, NUserInstance and the stage's try and result data.
[Collection("Game")]
public class PvpTests
{
	readonly GameFixture m_Fixture;

	public PvpTests(GameFixture fixture)
	{
		m_Fixture = fixture;
	}

	static NChallengeInven Challenge { get { return NChallengeInven.sm_Instance; } }

	// Runs frames until every packet sent has been answered.
	internal static void Settle()
	{
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "the packet was not answered");
	}

	internal static void Run(IEnumerator process)
	{
		NSession.sm_Session.StartCoroutine(process);
		Settle();
	}

	// Runs frames until the stage is entered, its screen has started and its requests are answered. Back in the lobby, the
	// battle menu that a mode's entry queued to show again is closed.
	internal static void RunToStage(NSceneStage stage)
	{
		Assert.True(GameFixture.RunUntil(() => NSession.sm_Session.CurrentStage == stage && NManagerBase.sm_BaseInstance != null
			&& !NManagerBase.sm_BaseInstance.IsScreenFadePresent()), "the stage " + stage + " was not reached");
		GameFixture.RunUntil(() => false, 3);
		Settle();
		if (stage == NSceneStage.SceneStage_Lobby)
			Assert.True(CloseBattleMenu(), "the battle menu stayed open");
	}

	// Closes the battle menu if it shows again in the lobby; false if it stays open.
	internal static bool CloseBattleMenu()
	{
		if (!GameFixture.RunUntil(() => NBattleSelectDlgGui.sm_Instance != null, 30))
			return true;
		NBattleSelectDlgGui.sm_Instance.OnClick_Close();
		return GameFixture.RunUntil(() => NBattleSelectDlgGui.sm_Instance == null);
	}

	// The lobby's battle button, then the mode's entry in its menu, tapped by a user whose level opens every mode.
	internal static void FromBattleMenu(Action<NBattleSelectDlgGui> entry, NSceneStage stage)
	{
		RunToStage(NSceneStage.SceneStage_Lobby);
		NSceneLobbyRootGui.sm_Instance.OnClick_Battle();
		Assert.True(GameFixture.RunUntil(() => NBattleSelectDlgGui.sm_Instance != null), "the battle menu did not open");
		uint exp = NUserInstance.sm_Instance.BaseInfo.user_exp;
		NUserInstance.sm_Instance.BaseInfo.user_exp = 100000000;
		try
		{
			entry(NBattleSelectDlgGui.sm_Instance);
		}
		finally
		{
			NUserInstance.sm_Instance.BaseInfo.user_exp = exp;
		}
		RunToStage(stage);
	}

	// Runs frames until the started game's battle is open.
	internal static void WaitForBattle()
	{
		Assert.True(GameFixture.RunUntil(() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Game && NGameManager.sm_GameManager != null),
			"the battle did not open");
	}

	// Leaves the ended battle as its result screen's lobby button does.
	internal static void LeaveBattle()
	{
		NGameManager.sm_GameManager.ChangeToLobby();
		RunToStage(NSceneStage.SceneStage_Lobby);
	}

	// Back to the lobby: from the battle as its result screen's lobby button goes, else from the
	// mode's screen.
	internal static void BackToLobby(Action leaveScreen)
	{
		if (NGameManager.sm_GameManager != null)
			LeaveBattle();
		else if (NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Lobby)
		{
			leaveScreen();
			RunToStage(NSceneStage.SceneStage_Lobby);
		}
	}

	// The card in the PvP deck's slot, as the deck screen puts it there.
	internal static void PvpDeckIn(string cardSeq, int slot)
	{
		NSession.sm_Session.SelectCardGuid = cardSeq;
		Run(NSession.sm_Session.Process_PvpDeckIn(slot));
	}

	internal static void PvpDeckOut(string cardSeq)
	{
		NSession.sm_Session.SelectCardGuid = cardSeq;
		Run(NSession.sm_Session.Process_PvpDeckOut());
	}

	// The lobby's battle menu opens the challenge screen, which asks for the PvP info.
	static void EnterChallenge()
	{
		FromBattleMenu(menu => menu.OnClick_Pvp(), NSceneStage.SceneStage_Challenge);
		// The new season's notice.
		NOkMessageBox.CloseMessageBox();
	}

	// The rival list from the challenge screen's button; its rows once the list has arrived.
	static NChallengeSelectMatchObjGui[] OpenRivals()
	{
		NSceneChallengeRootGui.sm_Instance.OnClick_SelectMatch();
		Assert.True(GameFixture.RunUntil(() => NPanelChallengeSelectMatchGui.sm_Instance != null), "the rival list did not open");
		GameFixture.RunUntil(() => false, 3);
		Settle();
		return NPanelChallengeSelectMatchGui.sm_Instance.m_MatchObjs;
	}

	static void LeaveChallenge()
	{
		NChallengeManager.sm_Instance.ChangeToPreStage();
		RunToStage(NSceneStage.SceneStage_Lobby);
	}

	[Fact]
	public void ChallengeScreen_LoadsThePvpInfo()
	{
		Challenge.m_PvpInfo.Clear();
		EnterChallenge();
		try
		{
			NPvpInfo info = Challenge.m_PvpInfo;
			Assert.Equal(3ul, info.m_SeasonID);
			Assert.True(info.m_SeasonJoin);
			Assert.True(info.IsSeason);
			Assert.Equal(1200u, info.PvpPoint);
			Assert.Equal(TierGroup.Silver, info.PvpTierGroup);
			Assert.Equal(5u, info.m_WinCount);
			Assert.Equal(12L, info.m_PvpOverallRank);
			Assert.Equal(5u, NUserInstance.sm_Instance.Dagger);
			Assert.True(NSceneChallengeRootGui.sm_Instance.m_btnSelectMatch.isEnabled);
		}
		finally
		{
			LeaveChallenge();
		}
	}

	// Below the PvP level the battle menu says so and stays in the lobby.
	[Fact]
	public void BattleMenu_BelowThePvpLevelStaysInTheLobby()
	{
		RunToStage(NSceneStage.SceneStage_Lobby);
		Assert.True(NUserInstance.sm_Instance.UserLevel < NConstantsCS.ContentsLock.pvpUserLevel);
		NSceneLobbyRootGui.sm_Instance.OnClick_Battle();
		Assert.True(GameFixture.RunUntil(() => NBattleSelectDlgGui.sm_Instance != null), "the battle menu did not open");
		try
		{
			NBattleSelectDlgGui.sm_Instance.OnClick_Pvp();
			GameFixture.RunUntil(() => false, 5);

			Assert.Equal(NSceneStage.SceneStage_Lobby, NSession.sm_Session.CurrentStage);
			Assert.NotNull(NOkMessageBox.sm_OkMessageBox);
		}
		finally
		{
			NOkMessageBox.CloseMessageBox();
			NBattleSelectDlgGui.sm_Instance.OnClick_Close();
			Assert.True(GameFixture.RunUntil(() => NBattleSelectDlgGui.sm_Instance == null), "the battle menu stayed open");
		}
	}

	// Not joined yet: the inventory registers the player for the season; a refused registration
	// leaves it unjoined and lets it try again.
	[Fact]
	public void Register_JoinsTheSeason()
	{
		m_Fixture.Server.SetReply("PvpInfo", "{ \"IsSeasonJoin\": 0, \"StartDT\": \"2024-04-01T00:00:00\", \"EndDT\": \"2030-12-31T00:00:00\" }");
		try
		{
			Assert.True(Challenge.Request_PvpInfo(true));
			Settle();
		}
		finally
		{
			m_Fixture.Server.SetReply("PvpInfo", null);
		}
		Assert.False(Challenge.m_PvpInfo.m_SeasonJoin);

		m_Fixture.Server.SetReply("PvpRegister", "{ \"ret_code\": " + (int)WebResultCode.ERROR_PVP_SEASON_REGISTER + " }");
		try
		{
			Challenge.Request_PvpRegister();
			Settle();
		}
		finally
		{
			m_Fixture.Server.SetReply("PvpRegister", null);
		}
		Assert.False(Challenge.m_PvpInfo.m_SeasonJoin);
		Assert.True(Challenge.GetDirtyFlag(NChallengeInven.NChallengeFlag.PvpRegist));
		NOkMessageBox.CloseMessageBox();

		Challenge.Request_PvpRegister();
		Settle();
		Assert.True(Challenge.m_PvpInfo.m_SeasonJoin);
	}

	// The challenge screen's ranking tabs, each asking for its list when shown: each list is kept sorted by rank, the hall
	// of fame by season.
	[Fact]
	public void RankTabs_FillTheRankingLists()
	{
		Challenge.ClearDirtyFlag(NChallengeInven.NChallengeFlag.PvpRankFriend);
		Challenge.ClearDirtyFlag(NChallengeInven.NChallengeFlag.PvpRankHOF);
		EnterChallenge();
		try
		{
			foreach (NChallengeRankerListGui tab in NSceneChallengeRootGui.sm_Instance.m_RankerListGuis)
			{
				tab.gameObject.SetActive(true);
				GameFixture.RunUntil(() => false, 2);
				Settle();
				tab.gameObject.SetActive(false);
			}

			foreach (RankingsType type in new[] { RankingsType.Tier, RankingsType.High, RankingsType.Friend, RankingsType.MyRnak })
			{
				NPvpUserRankInfo[] rankers = Challenge.GetRankers(type);
				Assert.Equal(2, rankers.Length);
				Assert.Equal(1ul, rankers[0].rank);
				Assert.Equal("Rival", rankers[0].nick_name);
			}
			NPvpUserRankInfo[] hof = Challenge.GetRankers(RankingsType.HOF);
			Assert.Equal(new uint[] { 1, 2 }, new[] { hof[0].SeasonNumber, hof[1].SeasonNumber });

			// A friend list already held is not asked for again.
			Assert.False(Challenge.Request_PvpFriendRank());

			// Clearing the info's or the registration's bit leaves the ranking lists as held.
			Challenge.ClearDirtyFlag(NChallengeInven.NChallengeFlag.PvpInfo);
			Challenge.ClearDirtyFlag(NChallengeInven.NChallengeFlag.PvpRegist);
			Assert.Equal(2, Challenge.GetRankers(RankingsType.High).Length);
			Assert.Equal(2, Challenge.GetRankers(RankingsType.Friend).Length);
		}
		finally
		{
			LeaveChallenge();
		}
	}

	// The rival list: the free list leaves the ruby alone; a rival's detail is kept on its entry.
	[Fact]
	public void SelectMatch_ListsTheRivalsAndTheirDecks()
	{
		PvpDeckIn("11", 1);
		EnterChallenge();
		try
		{
			uint ruby = NUserInstance.sm_Instance.Ruby;
			Challenge.ClearSelectMatchList();
			NChallengeSelectMatchObjGui[] rows = OpenRivals();

			Assert.Equal(2, Challenge.SelectMatchList.Count);
			Assert.Equal(2001ul, Challenge.SelectMatchList[0].net.user_seq);
			Assert.Same(Challenge.SelectMatchList[0], rows[0].PvpNetRivalInfo);
			Assert.Null(rows[2].PvpNetRivalInfo);
			Assert.Equal(ruby, NUserInstance.sm_Instance.Ruby);
			// A list held is used again without asking.
			Assert.False(Challenge.Request_PvpSelectMatch());

			// The rival's detail button asks for its deck.
			rows[0].OnClick_Detail();
			Settle();

			NChallengeInven.RivalInstance rival = Challenge.SelectMatchList[0];
			Assert.True(rival.dirty);
			Assert.Equal(NFormationType.FormationType_32, rival.fmt);
			Assert.Equal(201ul, rival.rival_card_list[0].card_seq);
			Assert.False(Challenge.SelectMatchList[1].dirty);
		}
		finally
		{
			LeaveChallenge();
			PvpDeckOut("11");
		}
	}

	// The PvP deck: a card put in and taken out again.
	[Fact]
	public void DeckInAndOut_MoveTheCardInThePvpDeck()
	{
		NTroopDic troops = NCardTroopInven.sm_Instance.TroopDic;

		PvpDeckIn("11", 3);
		try
		{
			Assert.Equal(troops.FindCardInst(11), troops.FindCardInst(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1, 3));
			Assert.NotNull(troops.FindCardInst(11).BaseInfo.FindCardTroopInfo(TroopType.Troop_Base, NTroopsNo.TroopsNo_1));
		}
		finally
		{
			PvpDeckOut("11");
		}

		Assert.Null(troops.FindCardInst(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1, 3));
		Assert.Null(troops.FindCardInst(11).BaseInfo.FindCardTroopInfo(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1));
	}

	// The rival match as the challenge screen starts it, ended by a win as the enemy manager
	// reports it; then the friendly match as the friend's screen starts it.
	[Fact]
	public void Matches_PlayTheRivalAndTheFriend()
	{
		PvpDeckIn("11", 1);
		EnterChallenge();
		try
		{
			uint wins = Challenge.m_PvpInfo.m_WinCount;
			NStageInstance.sm_Instance.TryGameData.m_GameKey = null;
			// With no daggers the start offers the dagger product (five for 50 rubies); bought, the start goes on.
			NUserInstance.sm_Instance.Dagger = 0;
			m_Fixture.Server.SetReply("ShopPurchase", "{ \"after_jewel\": 950, \"after_gold\": 100000, \"after_honor\": 100, " +
				"\"after_diamond\": 500, \"after_mileage\": 10, \"packages\": [ { \"RewardReposit\": 12, \"RewardCount\": 5, \"FinalCount\": 5 } ], \"eventInfo\": [] }");

			OpenRivals()[0].OnClick_StartGame();
			Assert.True(GameFixture.RunUntil(() => NWealthChargeMsgBoxGui.sm_Instance != null), "the dagger charge did not open");
			Assert.Equal("5", NWealthChargeMsgBoxGui.sm_Instance.m_TxChargeCount.text);
			Assert.Equal("50", NWealthChargeMsgBoxGui.sm_Instance.m_TxPrice.text);
			NWealthChargeMsgBoxGui.sm_Instance.OnClick_Yes();
			Assert.True(GameFixture.RunUntil(() => NStageInstance.sm_Instance.TryGameData.m_GameKey != null), "the match did not start");

			NPvpEnemyInfo enemy = Challenge.m_PvpEnemyInfo;
			Assert.Equal(0ul, Challenge.TrySelectMatchSeq);
			Assert.Equal(2001ul, enemy.m_Seq);
			Assert.Equal("Rival", enemy.m_NickName);
			Assert.Equal(1150u, enemy.m_PvpPoint);
			Assert.Equal(2u, enemy.m_MasterCardInst.m_CardIndex);
			Assert.Equal(2, enemy.m_TroopDic.GetDeckCardList(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1).Count);
			Assert.Equal("pvp-game-key", NStageInstance.sm_Instance.TryGameData.m_GameKey);
			Assert.Equal(4u, NUserInstance.sm_Instance.Dagger);
			WaitForBattle();
			Assert.Equal(NGameMode.Challenge, NGameManager.sm_GameManager.GetGameMode());

			Run(NSession.sm_Session.Process_PvpClearGame(NGameResult.WIN, 0f));

			NResultGameData result = NStageInstance.sm_Instance.ResultGameData;
			Assert.True(result.Success);
			Assert.Equal(1200u, result.PvpLastPoint);
			Assert.Equal(30, result.PvpLastGetPoint);
			Assert.Equal(5u, result.LastTrophy);
			Assert.Equal(1230u, Challenge.m_PvpInfo.PvpPoint);
			Assert.Equal(15u, NUserInstance.sm_Instance.Trophy);
			Assert.Equal(wins + 1, Challenge.m_PvpInfo.m_WinCount);
			Assert.Equal(0u, Challenge.m_PvpInfo.m_SuccessiveLoseCount);
			BackToLobby(LeaveChallenge);

			NVisitInven.sm_Instance.SetFriendInfo(new NetFriendInfo { user_seq = "3001", nick_name = "Friend", user_exp = 300, master_card_index = 2 });
			NStageInstance.sm_Instance.SendStartPvpGameWithFriend();
			Settle();

			Assert.Equal(3001ul, enemy.m_Seq);
			Assert.Equal("Friend", enemy.m_NickName);
			Assert.Equal(0u, enemy.m_PvpPoint);
			Assert.Equal(1001u, enemy.m_UserSkill);
			Assert.Equal(2u, enemy.m_MasterCardInst.m_CardIndex);
			Assert.NotNull(enemy.m_TroopDic.FindCardInst(301));
			WaitForBattle();
		}
		finally
		{
			m_Fixture.Server.SetReply("ShopPurchase", null);
			BackToLobby(LeaveChallenge);
			PvpDeckOut("11");
		}
	}

	// A lost match counts as a loss and breaks the winning streak.
	[Fact]
	public void Clear_LossBreaksTheStreak()
	{
		PvpDeckIn("11", 1);
		EnterChallenge();
		try
		{
			uint losses = Challenge.m_PvpInfo.m_LoseCount;
			OpenRivals()[0].OnClick_StartGame();
			WaitForBattle();

			Run(NSession.sm_Session.Process_PvpClearGame(NGameResult.LOSE, 0f));

			Assert.False(NStageInstance.sm_Instance.ResultGameData.Success);
			Assert.Equal(losses + 1, Challenge.m_PvpInfo.m_LoseCount);
			Assert.Equal(0u, Challenge.m_PvpInfo.m_SuccessiveWinCount);
		}
		finally
		{
			BackToLobby(LeaveChallenge);
			PvpDeckOut("11");
		}
	}

	// The challenge deck's hero shows its showcase, loaded by the showcase's loading scene; back through the deck.
	[Fact]
	public void ChallengeDeck_ShowsTheHerosShowcase()
	{
		EnterChallenge();
		try
		{
			NSceneChallengeRootGui.sm_Instance.OnClick_ChangeChallengeDeck();
			RunToStage(NSceneStage.SceneStage_ChallengeDeck);
			Assert.Equal(TroopType.Troop_Pvp, NHeroManager.sm_Instance.GetTroopType());

			NSession.sm_Session.SelectCardGuid = "11";
			((NSceneHeroV3RootGui)NSceneHeroRootGui.sm_Instance).OnClick_Showcase();
			RunToStage(NSceneStage.SceneStage_Showcase);
			Assert.NotNull(NShowcaseManager.sm_Instance);
			Assert.Equal(1, NSession.sm_Session.m_SelectCardDataIndex);

			NShowcaseManager.sm_Instance.ChangeToPreSceneStage();
			RunToStage(NSceneStage.SceneStage_ChallengeDeck);
		}
		finally
		{
			// The deck comes back in its hero's detail, which the first back closes.
			for (int i = 0; i < 3 && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_ChallengeDeck; i++)
			{
				NHeroManager.sm_Instance.ChangeToPreStage();
				GameFixture.RunUntil(() => NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_ChallengeDeck, 100);
			}
			RunToStage(NSceneStage.SceneStage_Challenge);
			LeaveChallenge();
		}
	}

	// The season reward button claims the reward once; it then arrives by mail.
	[Fact]
	public void SeasonReward_ClaimsTheRewardOnce()
	{
		EnterChallenge();
		try
		{
			Assert.Equal(2u, Challenge.m_PvpInfo.m_SeasonRewardId);
			NPostInven.sm_Instance.PostDirty = false;

			NSceneChallengeRootGui.sm_Instance.OnClick_PvpSeasonReward();
			Settle();

			Assert.Equal(0u, Challenge.m_PvpInfo.m_SeasonRewardId);
			Assert.Equal(0u, Challenge.m_PvpInfo.m_SeasonRewardDataId);
			Assert.True(NPostInven.sm_Instance.PostDirty);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<NChallengeRewardNoticeGui>());
		}
		finally
		{
			LeaveChallenge();
		}
	}
}
