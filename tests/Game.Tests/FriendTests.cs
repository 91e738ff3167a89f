using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 17, friends and mercenaries: the friend screen entered from the lobby's friend button (its tabs, its lists' rows
// and their buttons, confirmed in their message boxes) and the mercenary dialog opened from the lobby's button (its
// tabs and buttons); answered by the game-server stand-in (replies/<Packet>.json), checked in NFriendInven,
// NMercenaryInven and the user's wealth. Each case goes back to the lobby with no dialog open.
[Collection("Game")]
public class FriendTests
{
	readonly GameFixture m_Fixture;
	readonly LobbyTests m_Lobby;

	public FriendTests(GameFixture fixture)
	{
		m_Fixture = fixture;
		m_Lobby = new LobbyTests(fixture);
		// Each test starts once the game has had the answers to what it asked before.
		Wait();
	}

	static NFriendInven Friends { get { return NFriendInven.sm_Instance; } }

	static void Wait()
	{
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "the packet was not answered");
		EngineHost.RunFrames(2);
	}

	// The friend screen, entered from the lobby's friend button, with the lists asked for again.
	static NSceneFriendRootGui EnterFriends()
	{
		for (FriendListType type = FriendListType.GameFriend; type < FriendListType.Max; type++)
			Friends.SetDirty(type, true);
		Assert.True(GameFixture.RunUntil(() => NScreenFadeGui.sm_Instance == null));
		NSceneLobbyRootGui.sm_Instance.ChangeToFriend();
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Friend, 3000), "the friend screen was not entered");
		Wait();
		return NSceneFriendRootGui.sm_Instance;
	}

	// A tab of the friend screen tapped: 1 the friends, 2 the recommended users; a request tab: 1 the received
	// requests, 2 the sent ones.
	static void Menu(NSceneFriendRootGui root, int menuNo)
	{
		root.m_TgMenuList[menuNo - 1].value = true;
		root.OnToggle_FriendMenu(menuNo);
		Wait();
	}

	static void RequestMenu(NSceneFriendRootGui root, int menuNo)
	{
		root.m_TgReqList[menuNo - 1].value = true;
		root.OnToggle_ReqMenu(menuNo);
		Wait();
	}

	// The row of a user in a list of the friend screen.
	static NFriendInfoBaseGui Row(NSceneFriendRootGui root, FriendListType type, string name)
	{
		return root.m_FriendListGuis[(int)type].mGrid.GetComponentsInChildren<NFriendInfoBaseGui>()
			.FirstOrDefault(r => r.m_FriendInstanace != null && r.m_FriendInstanace.friend_name == name);
	}

	static void Yes()
	{
		Assert.NotNull(NYNMessageBox.sm_Instance);
		NYNMessageBox.sm_Instance.OnClick_Yes();
		Wait();
	}

	// Closes what the case left open and leaves for the lobby, from wherever it is.
	static void BackToLobby()
	{
		GameFixture.BackToLobby();
		Assert.True(NMercenaryDlg.sm_Instance == null, "the mercenary dialog was left open");
	}

	[Fact]
	public void FriendListAndSendHonor_GiveTheHonorAndStartTheDayWait()
	{
		NSceneFriendRootGui root = EnterFriends();
		try
		{
			Menu(root, 1);
			NFriendInfoBaseGui row = Row(root, FriendListType.GameFriend, "Friend1");
			NFriendInstance friend = row.m_FriendInstanace;
			Assert.Equal("2001", friend.friend_id);
			Assert.Equal(1, friend.friend_leader);
			Assert.True(row.m_btnSendHonor.isEnabled);

			row.OnClick_FriendSendHonor();
			Yes();

			Assert.Equal(110u, NUserInstance.sm_Instance.Honor);
			// Honor goes to a friend once a day: the row shows the wait until then, and honor to all finds no one.
			Assert.False(friend.IsSendHonorReady());
			Assert.False(row.m_btnSendHonor.isEnabled);
			m_Lobby.ForgetReceived();
			root.m_FriendListGuis[(int)FriendListType.GameFriend].OnClick_AllSendHonor();
			Assert.Null(NYNMessageBox.sm_Instance);
			Assert.NotNull(NOkMessageBox.sm_OkMessageBox);
			Assert.False(m_Lobby.Received("FriendAllSendHonor"));
		}
		finally
		{
			BackToLobby();
		}
	}

	[Fact]
	public void AllSendHonor_GivesTheHonorOfEveryReadyFriend()
	{
		NSceneFriendRootGui root = EnterFriends();
		try
		{
			Menu(root, 1);
			Assert.True(Row(root, FriendListType.GameFriend, "Friend1").m_FriendInstanace.IsSendHonorReady());

			root.m_FriendListGuis[(int)FriendListType.GameFriend].OnClick_AllSendHonor();
			Yes();

			Assert.Equal(120u, NUserInstance.sm_Instance.Honor);
			Assert.False(Row(root, FriendListType.GameFriend, "Friend1").m_FriendInstanace.IsSendHonorReady());
		}
		finally
		{
			BackToLobby();
		}
	}

	// A search with no name is refused; a found user is invited from the recommended list, and the invitation is
	// taken back from the sent requests.
	[Fact]
	public void SearchInviteAndCancel_MoveTheFoundUserThroughTheSentRequests()
	{
		NSceneFriendRootGui root = EnterFriends();
		try
		{
			RequestMenu(root, 2);
			Menu(root, 2);
			m_Lobby.ForgetReceived();
			root.m_InputSearch.value = string.Empty;
			root.OnClick_FriendSearch();
			Wait();
			Assert.False(m_Lobby.Received("FriendSearch"));
			Assert.NotNull(NOkMessageBox.sm_OkMessageBox);
			NOkMessageBox.CloseMessageBox();

			root.m_InputSearch.value = "Friend5";
			root.OnClick_FriendSearch();
			Wait();
			NFriendInfoBaseGui found = Row(root, FriendListType.Recommend, "Friend5");
			NFriendInstance user = found.m_FriendInstanace;

			found.OnClick_FriendInviteSend();
			Yes();
			Assert.DoesNotContain(user, Friends.m_RecommendFriendDictionary);
			Assert.Contains(user, Friends.m_RequestSendFriendDictionary);

			Row(root, FriendListType.RequestSend, "Friend5").OnClick_FriendInviteCancel();
			Yes();
			Assert.DoesNotContain(user, Friends.m_RequestSendFriendDictionary);
			Assert.Null(Row(root, FriendListType.RequestSend, "Friend5"));
		}
		finally
		{
			BackToLobby();
		}
	}

	// A received request accepted makes a friend, who can be sent honor at once; deleted, the friend is gone.
	[Fact]
	public void InviteAcceptThenDelete_MoveTheUserIntoTheFriendsAndOut()
	{
		NSceneFriendRootGui root = EnterFriends();
		try
		{
			Menu(root, 1);
			RequestMenu(root, 1);
			NFriendInstance request = Row(root, FriendListType.RequestRecv, "Friend2").m_FriendInstanace;

			Row(root, FriendListType.RequestRecv, "Friend2").OnClick_FriendInviteAccept();
			Yes();

			Assert.DoesNotContain(request, Friends.m_RequestRecvFriendDictionary);
			NFriendInstance friend = Friends.m_GameFriendDictionary.Find(f => f.friend_id == "2002");
			Assert.Equal(2, friend.friend_leader);
			Assert.True(friend.IsSendHonorReady());

			Row(root, FriendListType.GameFriend, "Friend2").OnClick_FriendDelete();
			Yes();
			Assert.DoesNotContain(friend, Friends.m_GameFriendDictionary);
			Assert.Null(Row(root, FriendListType.GameFriend, "Friend2"));
		}
		finally
		{
			BackToLobby();
		}
	}

	[Fact]
	public void InviteReject_DropsTheRequest()
	{
		NSceneFriendRootGui root = EnterFriends();
		try
		{
			RequestMenu(root, 1);
			Row(root, FriendListType.RequestRecv, "Friend2").OnClick_FriendInviteReject();
			Yes();

			Assert.DoesNotContain(Friends.m_RequestRecvFriendDictionary, f => f.friend_id == "2002");
			Assert.DoesNotContain(Friends.m_GameFriendDictionary, f => f.friend_id == "2002");
			Assert.Null(Row(root, FriendListType.RequestRecv, "Friend2"));
		}
		finally
		{
			BackToLobby();
		}
	}

	// The friend's lobby, from the friend's row; going back returns to the friend screen.
	[Fact]
	public void Visit_ShowsTheFriendsLobby()
	{
		NSceneFriendRootGui root = EnterFriends();
		try
		{
			Menu(root, 1);
			Row(root, FriendListType.GameFriend, "Friend1").OnClick_Visit();

			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_LobbyVisit, 5000), "the friend's lobby was not opened");
			Assert.Equal("Friend1", NVisitInven.sm_Instance.m_FriendInfo.nick_name);
			Assert.Equal(1u, NVisitInven.sm_Instance.TroopDic.FindCardInst(201).m_CardIndex);
			// The friend's deck stands on the lobby's field.
			Assert.True(GameFixture.RunUntil(() => System.Array.Exists(NLobbyManager.sm_Instance.m_SpawnObjList, p => p.gameObject.activeSelf && p.CardInst != null && p.CardInst.m_CardGuid == "201")), "the friend's heroes were not shown");

			Assert.True(GameFixture.RunUntil(() => NScreenFadeGui.sm_Instance == null));
			NLobbyManager.sm_Instance.ChangePreStage();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Friend, 5000), "the friend screen was not entered again");
		}
		finally
		{
			BackToLobby();
		}
	}

	// The mercenary dialog, opened from the lobby's button, shows the user's mercenary info.
	static NMercenaryDlg OpenMercenaries()
	{
		NMercenaryInven.sm_Instance.DirtyInfo = true;
		NSceneLobbyRootGui.sm_Instance.OnClick_Mecenary();
		Assert.True(GameFixture.RunUntil(() => NSession.IsWait2S, 10));
		Wait();
		Assert.NotNull(NMercenaryDlg.sm_Instance);
		return NMercenaryDlg.sm_Instance;
	}

	// The info on opening, the profits taken, and the ranking by hires on its tab.
	[Fact]
	public void MercenaryDialog_ShowsTheInfoTakesTheProfitsAndRanks()
	{
		NMercenaryInven mercenaries = NMercenaryInven.sm_Instance;
		try
		{
			NMercenaryDlg dlg = OpenMercenaries();
			Assert.Equal(2u, mercenaries.RegistInfo.card.m_CardIndex);
			Assert.Equal(100u, mercenaries.RegistInfo.downPayment);
			Assert.Equal(500u, mercenaries.ProfitsGold);
			Assert.Equal(1, mercenaries.Enhance);

			dlg.OnClick_Calcul();
			Wait();
			Assert.Equal(100450, NUserInstance.sm_Instance.Gold);

			dlg.OnClick_Tab((int)NMercenaryDlg.RestoreGui.Rank);
			Wait();
			Assert.Equal(new[] { "Friend1", "Friend3" }, mercenaries.RankList.Select(r => r.nick_name));
		}
		finally
		{
			BackToLobby();
		}
	}

	// A deck hero tapped on the register tab is registered for its down payment; only one hero is the registered
	// mercenary at a time. Unregistered, it is free again.
	[Fact]
	public void MercenaryRegisterAndUnregister_MarkTheDeckHero()
	{
		NCardInstance card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(12);
		NCardInstance other = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(13);
		other.IsMercenary = true;
		try
		{
			NMercenaryDlg dlg = OpenMercenaries();
			// The tab's first view: its sort popup draws the hero list.
			dlg.OnClick_Tab((int)NMercenaryDlg.RestoreGui.Regist);
			Wait();
			dlg.m_NHeroDeckInvenGui.mGrid.GetComponentsInChildren<NUpdateCardInstInfo>().Single(c => c.Card_Inst == card).OnClick_Pic();
			dlg.OnClick_RegistMercenary();
			EngineHost.RunFrames(2);
			// The confirmation shows the registration fee that is charged, not the down payment.
			Assert.Equal((int)NConstantsCS.Mercenary.REGIST_PRICE, NOkPriceDlg.sm_Instance.GetPrice(WealthType.Gold).m_Price);
			NOkPriceDlg.sm_Instance.OnClick_Ok();
			Wait();

			Assert.True(card.IsMercenary);
			Assert.False(other.IsMercenary);
			Assert.Same(card, NMercenaryInven.sm_Instance.RegistInfo.card);
			Assert.Equal(99000, NUserInstance.sm_Instance.Gold);

			dlg.OnClick_UnRegistMercenary();
			NMessageBoxYesNo.sm_Instance.OnClick_Yes();
			Wait();
			Assert.False(card.IsMercenary);
			Assert.Null(NMercenaryInven.sm_Instance.RegistInfo.card);
		}
		finally
		{
			BackToLobby();
		}
	}

	// A friend's hero picked in the hire list is hired for its down payment, for HIRE_TIME_HOUR; fired, it is gone.
	// The hire list takes the ranked heroes, then the friends' heroes not already in it, never the user's own.
	[Fact]
	public void MercenaryHireAndFire_TakeAFriendsHeroForTheHireTime()
	{
		NMercenaryInven mercenaries = NMercenaryInven.sm_Instance;
		try
		{
			NMercenaryDlg dlg = OpenMercenaries();
			dlg.OnClick_Tab((int)NMercenaryDlg.RestoreGui.Hire);
			Wait();
			Assert.Equal(new ulong[] { 2003, 2001 }, mercenaries.NetFriendInfos.Select(f => f.user_seq));

			NMercenaryCardGui hero = dlg.m_MercenaryDeckInvenGui.m_UIGrid.GetComponentsInChildren<NMercenaryCardGui>()
				.Single(c => c.MercenaryInfo.owenr_seq == 2001);
			hero.OnClick_SelectMercenary();
			Wait();
			dlg.OnClick_HireMercenary();
			NOkPriceDlg.sm_Instance.OnClick_Ok();
			Wait();

			Assert.Equal(98000, NUserInstance.sm_Instance.Gold);
			Assert.Equal(1u, mercenaries.HireInfo.card.m_CardIndex);
			Assert.Equal(200u, mercenaries.HireInfo.downPayment);
			Assert.True(mercenaries.IsEffectiveHire);
			Assert.InRange((mercenaries.m_HireExpire_dt - NSession.sm_Session.GetServerTimeNow()).TotalHours, NConstantsCS.Mercenary.HIRE_TIME_HOUR - 0.1, NConstantsCS.Mercenary.HIRE_TIME_HOUR);

			dlg.OnClick_FireMercenary();
			NMessageBoxYesNo.sm_Instance.OnClick_Yes();
			Wait();
			Assert.Null(mercenaries.HireInfo.card);
			Assert.False(mercenaries.IsEffectiveHire);
		}
		finally
		{
			BackToLobby();
		}
	}

	[Fact]
	public void MercenarySpawnEnhance_RaisesTheEnhanceForRubies()
	{
		NUserInstance.sm_Instance.Ruby = 1000;
		try
		{
			NMercenaryDlg dlg = OpenMercenaries();
			dlg.OnClick_Tab((int)NMercenaryDlg.RestoreGui.Enhance);
			dlg.OnClick_Enhance();
			EngineHost.RunFrames(2);
			NYSPriceDlg.sm_Instance.OnClick_Yes();
			Wait();

			Assert.Equal(2, NMercenaryInven.sm_Instance.Enhance);
			Assert.Equal(900u, NUserInstance.sm_Instance.Ruby);
		}
		finally
		{
			BackToLobby();
		}
	}
}
