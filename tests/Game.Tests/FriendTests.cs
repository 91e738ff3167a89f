using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 17, friends and mercenaries: each started where its screen starts it (the friend entry's and the
// mercenary dialog's OnClick_ handlers, confirmed in their message boxes, or the inventory's request),
// answered by the game-server stand-in (replies/<Packet>.json), checked in NFriendInven, NMercenaryInven
// and the user's wealth.
[Collection("Game")]
public class FriendTests
{
	readonly GameFixture m_Fixture;

	public FriendTests(GameFixture fixture)
	{
		m_Fixture = fixture;
		// Each test starts once the game has had the answers to what it asked before.
		Wait();
	}

	static NFriendInven Friends { get { return NFriendInven.sm_Instance; } }

	static void Run(IEnumerator process)
	{
		NSession.sm_Session.StartCoroutine(process);
		Wait();
	}

	static void Wait()
	{
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "the packet was not answered");
	}

	// A screen of the prefab that holds T, as the game instantiates it.
	static T Open<T>(string prefab) where T : Component
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefab));
		return go.AddComponent<T>();
	}

	// One entry of a friend list, showing the friend.
	static NFriendInfoBaseGui Entry(FriendListType type, NFriendInstance friend)
	{
		NFriendInfoBaseGui entry = Open<NFriendInfoBaseGui>("NFriendInfoGui");
		entry.m_FriendType = type;
		entry.SetFriendInst(friend, false);
		return entry;
	}

	static void Yes()
	{
		Assert.NotNull(NYNMessageBox.sm_Instance);
		NYNMessageBox.sm_Instance.OnClick_Yes();
		Wait();
	}

	[Fact]
	public void FriendListAndSendHonor_GiveTheHonorAndStartTheDayWait()
	{
		Friends.SendPacket_FriendList();
		Wait();

		NFriendInstance friend = Friends.m_GameFriendDictionary.Find(f => f.friend_id == "2001");
		Assert.NotNull(friend);
		Assert.Equal("Friend1", friend.friend_name);
		Assert.Equal(1, friend.friend_leader);
		Assert.True(friend.IsSendHonorReady());

		NFriendInfoBaseGui entry = Entry(FriendListType.GameFriend, friend);
		Assert.True(entry.m_btnSendHonor.isEnabled);

		entry.OnClick_FriendSendHonor();
		Yes();

		Assert.Equal(110u, NUserInstance.sm_Instance.Honor);
		// Honor goes to a friend once a day: the entry shows the wait until then.
		Assert.False(friend.IsSendHonorReady());
		entry.SetFriendInst(friend);
		Assert.False(entry.m_btnSendHonor.isEnabled);
		UnityEngine.Object.Destroy(entry.gameObject);
	}

	[Fact]
	public void InviteAccept_MovesTheRequestIntoTheFriends()
	{
		Friends.SendPacket_FriendRequestRecvList();
		Wait();
		NFriendInstance request = Friends.m_RequestRecvFriendDictionary.Find(f => f.friend_id == "2002");
		Assert.NotNull(request);

		NFriendInfoBaseGui entry = Entry(FriendListType.RequestRecv, request);
		entry.OnClick_FriendInviteAccept();
		Yes();
		UnityEngine.Object.Destroy(entry.gameObject);

		Assert.DoesNotContain(request, Friends.m_RequestRecvFriendDictionary);
		NFriendInstance friend = Friends.m_GameFriendDictionary.Find(f => f.friend_id == "2002");
		Assert.Equal("Friend2", friend.friend_name);
		Assert.Equal(2, friend.friend_leader);
		// A new friend can be sent honor at once.
		Assert.True(friend.IsSendHonorReady());

		Friends.m_GameFriendDictionary.Remove(friend);
	}

	[Fact]
	public void SearchInviteAndCancel_MoveTheFoundUserThroughTheSentRequests()
	{
		Run(NSession.sm_Session.Process_FriendSearch("Friend5"));
		NFriendInstance found = Friends.m_RecommendFriendDictionary.Find(f => f.friend_name == "Friend5");
		Assert.NotNull(found);

		NFriendInfoBaseGui entry = Entry(FriendListType.Recommend, found);
		entry.OnClick_FriendInviteSend();
		Yes();

		Assert.DoesNotContain(found, Friends.m_RecommendFriendDictionary);
		Assert.Contains(found, Friends.m_RequestSendFriendDictionary);

		entry.m_FriendType = FriendListType.RequestSend;
		entry.OnClick_FriendInviteCancel();
		Yes();
		UnityEngine.Object.Destroy(entry.gameObject);

		Assert.DoesNotContain(found, Friends.m_RequestSendFriendDictionary);
	}

	// The friend's lobby, then the friend's heroes: a hero's equipment is read when it is first
	// shown. Going back leaves for the lobby.
	[Fact]
	public void VisitAndFriendHeroes_ShowTheFriendsLobbyAndHeroes()
	{
		Friends.SendPacket_FriendList();
		Wait();
		NFriendInfoBaseGui entry = Entry(FriendListType.GameFriend, Friends.m_GameFriendDictionary.Find(f => f.friend_id == "2001"));
		entry.OnClick_Visit();
		UnityEngine.Object.Destroy(entry.gameObject);

		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_LobbyVisit, 5000), "the friend's lobby was not opened");
		Assert.Equal("Friend1", NVisitInven.sm_Instance.m_FriendInfo.nick_name);
		Assert.Equal(1u, NVisitInven.sm_Instance.TroopDic.FindCardInst(201).m_CardIndex);

		Run(NSession.sm_Session.Process_FriendCardInvenInfo("2001"));
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_VisitHero, 5000), "the friend's heroes were not opened");
		NCardInstance hero = NVisitInven.sm_Instance.TroopDic.FindCardInst(201);
		Assert.NotNull(NVisitInven.sm_Instance.TroopDic.FindCardInst(202));
		Assert.True(hero.DirtyFlag);

		NVisitHeroManager.sm_Instance.UpdateVisitPlayer(hero);
		Wait();
		Assert.False(hero.DirtyFlag);
		Assert.Equal(100101, hero.EquipList.Single().m_ItemIndex);

		// Back, once the screen has faded in.
		Assert.True(GameFixture.RunUntil(() => NScreenFadeGui.sm_Instance == null));
		NVisitHeroManager.sm_Instance.ChangeToPreStage();
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Lobby, 5000), "the lobby was not reached again");
	}

	// Only one deck hero is the registered mercenary at a time.
	[Fact]
	public void MercenaryRegisterAndUnregister_MarkTheDeckHero()
	{
		NCardInstance card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(12);
		NCardInstance other = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(13);
		other.IsMercenary = true;

		Run(NSession.sm_Session.Process_MercenaryRegister(12, 300));
		Assert.True(card.IsMercenary);
		Assert.False(other.IsMercenary);
		Assert.Same(card, NMercenaryInven.sm_Instance.RegistInfo.card);
		Assert.Equal(300u, NMercenaryInven.sm_Instance.RegistInfo.downPayment);
		Assert.Equal(99000, NUserInstance.sm_Instance.Gold);

		Run(NSession.sm_Session.Process_MercenaryUnRegister());
		Assert.False(card.IsMercenary);
		Assert.Null(NMercenaryInven.sm_Instance.RegistInfo.card);
	}

	// The ranking goes by hires; the hire list takes the ranked heroes, then the friends' heroes not
	// already in it, never the user's own.
	[Fact]
	public void MercenaryRanksAndHireList_OrderAndMergeTheHeroes()
	{
		NMercenaryInven mercenaries = NMercenaryInven.sm_Instance;
		Assert.True(mercenaries.Request_MercenaryRankInfo(true));
		Wait();
		Assert.Equal(new[] { "Friend1", "Friend3" }, mercenaries.RankList.Select(r => r.nick_name));

		Assert.True(mercenaries.Request_FriendMercenaryList(true));
		Wait();
		Assert.Equal(new ulong[] { 2003, 2001 }, mercenaries.NetFriendInfos.Select(f => f.user_seq));

		Run(NSession.sm_Session.Process_MercenarySpawnEnhance(1));
		Assert.Equal(2, mercenaries.Enhance);
		Assert.Equal(900u, NUserInstance.sm_Instance.Ruby);
	}

	[Fact]
	public void MercenaryDialog_ShowsTheInfoThenHiresAndFiresAFriendsHero()
	{
		NMercenaryInven mercenaries = NMercenaryInven.sm_Instance;
		mercenaries.DirtyInfo = true;
		NMercenaryDlg dlg = NManagerBase.sm_BaseInstance.PushDialog(NConstants.NPanelMercenaryDlg_Path).AddComponent<NMercenaryDlg>();
		Assert.True(GameFixture.RunUntil(() => NSession.IsWait2S, 10));
		Wait();

		Assert.Equal(2u, mercenaries.RegistInfo.card.m_CardIndex);
		Assert.Equal(100u, mercenaries.RegistInfo.downPayment);
		Assert.Equal(500u, mercenaries.ProfitsGold);
		Assert.Equal(1, mercenaries.Enhance);

		// The friend's hero picked in the hire list, then hired for its down payment.
		Run(NSession.sm_Session.Process_FriendMercenaryInfo(2001, 201));
		dlg.OnClick_HireMercenary();
		NOkPriceDlg.sm_Instance.OnClick_Ok();
		Wait();

		Assert.Equal(98000, NUserInstance.sm_Instance.Gold);
		Assert.Equal(1u, mercenaries.HireInfo.card.m_CardIndex);
		Assert.Equal(200u, mercenaries.HireInfo.downPayment);
		// The hire lasts HIRE_TIME_HOUR from now.
		Assert.True(mercenaries.IsEffectiveHire);
		Assert.InRange((mercenaries.m_HireExpire_dt - NSession.sm_Session.GetServerTimeNow()).TotalHours, NConstantsCS.Mercenary.HIRE_TIME_HOUR - 0.1, NConstantsCS.Mercenary.HIRE_TIME_HOUR);

		dlg.OnClick_FireMercenary();
		NMessageBoxYesNo.sm_Instance.OnClick_Yes();
		Wait();

		Assert.Null(mercenaries.HireInfo.card);
		Assert.False(mercenaries.IsEffectiveHire);
		dlg.OnClick_Close();
		UnityEngine.Object.Destroy(dlg.gameObject);
	}
}
