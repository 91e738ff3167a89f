using System;
using System.Collections;
using System.Collections.Generic;
using Xunit;

// Job 4, heroes: each operation started with the session call its screen or manager makes, answered
// by the game-server stand-in (replies/<Packet>.json), checked in the card and item inventories and
// the user's wealth. Cards 41xxx are held for one test only; 42xxx are the ones the replies give.
[Collection("Game")]
public class HeroTests
{
	readonly GameFixture m_Fixture;

	public HeroTests(GameFixture fixture)
	{
		m_Fixture = fixture;
	}

	static NTroopDic Cards { get { return NCardTroopInven.sm_Instance.TroopDic; } }

	// A card the user holds outside the troops, as the server lists it; held once the packets in
	// flight are answered, as a card list reload drops it.
	internal static NCardInstance Hold(ulong seq, uint index)
	{
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "the packets in flight were not answered");
		Cards.PlacementCard(new NetCardInfo { user_seq = 1001, card_seq = seq, card_index = index });
		return Cards.FindCardInst(seq);
	}

	internal static void Drop(params ulong[] seqs)
	{
		foreach (ulong seq in seqs)
			Cards.Withdraw(seq);
	}

	// Starts the session call and runs frames until its reply has been handled.
	internal static void Run(IEnumerator process)
	{
		NSession.sm_Session.StartCoroutine(process);
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "the packet was not answered");
	}

	[Fact]
	public void CardAllListAndDetail_ReloadTheHeldCards()
	{
		Hold(41001, 2);

		Run(NSession.sm_Session.Process_CardAllList());

		Assert.Null(Cards.FindCardInst(41001));
		Assert.Contains(Cards.FindCardInst(11), Cards.GetTroopInfoList(NTroopsNo.TroopsNo_1));
		Assert.NotNull(Cards.FindCardInst(13));

		NCardInstance card = Hold(41002, 1);
		m_Fixture.Server.SetReply("CardDetailInfo", "{ \"items\": [], \"skills\": [ { \"card_seq\": 41002, \"skill_index\": 1002, \"skill_level\": 3 } ] }");
		try
		{
			Run(NSession.sm_Session.Process_CardDetailInfo(41002));
		}
		finally
		{
			m_Fixture.Server.SetReply("CardDetailInfo", null);
			Drop(41002);
		}

		Assert.Equal(3, card.GetSkillLevel(1002));
		Assert.Equal(3, card.GetSkillInst(NSKillInstType.Skill_Active1).SkillLevel);
	}

	// Cards held outside the troops before the reload and listed again are marked as new.
	[Fact]
	public void CardInvenInfo_MarksTheHeldUnplacedCardsNew()
	{
		Hold(41011, 3);
		m_Fixture.Server.SetReply("CardInvenInfo", "{ \"card_list\": [ { \"user_seq\": 1001, \"card_seq\": 41011, \"card_index\": 3 } ] }");
		try
		{
			Run(NSession.sm_Session.Process_CardInvenInfo());
			Assert.True(Cards.FindCardInst(41011).newCard);
			Assert.NotNull(Cards.FindCardInst(11));
		}
		finally
		{
			m_Fixture.Server.SetReply("CardInvenInfo", null);
			Drop(41011);
		}
	}

	[Fact]
	public void CardEnhance_RaisesTheTargetAndUsesUpTheMaterials()
	{
		NCardInstance target = Hold(41101, 1);
		NSession.sm_Session.SelectCardGuid = target.m_CardGuid;
		NSession.sm_Session.m_SelectCardInstList.Clear();
		NSession.sm_Session.m_SelectCardInstList.Add(Hold(41102, 2));
		NSession.sm_Session.m_SelectCardInstList.Add(Hold(41103, 3));

		Run(NSession.sm_Session.Process_CardEnhance());
		Drop(41101, 41102, 41103);

		Assert.Equal(150u, target.EnhancePoint);
		Assert.Equal(99000, NUserInstance.sm_Instance.Gold);
		Assert.Null(Cards.FindCardInst(41102));
		Assert.Empty(NSession.sm_Session.m_SelectCardInstList);
	}

	[Fact]
	public void CardComposeAndRetry_ReplaceTheCardsWithTheResult()
	{
		Hold(41201, 1);
		Hold(41202, 1);

		Run(NSession.sm_Session.Process_CardCompose("41201", "41202", null));

		NCardInstance result = Cards.FindCardInst(42401);
		Assert.NotNull(result);
		Assert.Null(Cards.FindCardInst(41201));
		Assert.Null(Cards.FindCardInst(41202));
		Assert.Equal("42401", NSession.sm_Session.SelectCardGuid);
		Assert.Equal(96000, NUserInstance.sm_Instance.Gold);
		Assert.Equal(0, NCardTroopInven.sm_Instance.m_CardComposeDiretionType);

		Run(NSession.sm_Session.Process_CardComposeRetry(result));
		Drop(42401, 42402);

		Assert.Null(Cards.FindCardInst(42401));
		Assert.Equal("42402", NSession.sm_Session.SelectCardGuid);
		Assert.Equal(400u, NUserInstance.sm_Instance.Diamond);
		Assert.Equal(1, NCardTroopInven.sm_Instance.m_CardComposeDiretionType);
	}

	[Fact]
	public void CardSpecialCompose_GivesTheTargetCardForTheMaterials()
	{
		Hold(41251, 1);
		Hold(41252, 1);

		Run(NSession.sm_Session.Process_CardSpecialCompose(false, 4, new List<ulong> { 41251, 41252 }, null, null));
		NCardInstance result = Cards.FindCardInst(42501);
		Drop(42501);

		Assert.Equal(4u, result.m_CardIndex);
		Assert.Null(Cards.FindCardInst(41251));
		Assert.Null(Cards.FindCardInst(41252));
		Assert.Equal(95000, NUserInstance.sm_Instance.Gold);
	}

	[Fact]
	public void CardPromote_TurnsTheCardIntoItsPromotedCard()
	{
		NCardInstance card = Hold(41301, 1);
		Hold(41302, 2);

		Run(NSession.sm_Session.Process_CardPromote("41301", "41302", null));
		Drop(41301);

		Assert.Equal(4u, card.m_CardIndex);
		Assert.Equal(4, card.CardData.m_CardIndex);
		Assert.Equal(4, card.GetCardGrade());
		Assert.Null(Cards.FindCardInst(41302));
		Assert.Equal(97000, NUserInstance.sm_Instance.Gold);
	}

	[Fact]
	public void CardTranscend_RaisesTheStepAndSpendsTheItems()
	{
		NCardInstance card = Hold(41401, 1);
		Hold(41402, 1);
		NItemInstance stones = new NItemInstance(new NItemInfo { item_seq = 41801, item_index = 8100, item_count = 5 });
		NItemInven.sm_Instance.AddItemInst(stones);

		Run(NSession.sm_Session.Process_CardTranscend("41401", "41402", new List<NetUseMaterial> { new NetUseMaterial { ItemSeq = 41801, UseCount = 2 } }));
		Drop(41401, 41402);
		NItemInven.sm_Instance.RemoveItem(stones);

		Assert.Equal(1, card.m_CardTranscendence);
		Assert.Equal(3, stones.m_ItemCount);
		Assert.Equal(98000, NUserInstance.sm_Instance.Gold);
	}

	[Fact]
	public void CardHeirEnhance_GivesTheSuccessorPointsAndLevel()
	{
		NCardInstance heir = Hold(41501, 1);
		NSession.sm_Session.m_SelectCardInstList.Clear();
		NSession.sm_Session.m_SelectCardInstList.Add(Hold(41502, 1));

		Run(NSession.sm_Session.Process_CardHeirEnhance(41501, new List<ulong> { 41502 }, false));
		Drop(41501);

		Assert.Equal(30u, heir.SuccessorPoint);
		Assert.Equal(1u, heir.SuccessorLevel);
		Assert.Null(Cards.FindCardInst(41502));
		Assert.Empty(NSession.sm_Session.m_SelectCardInstList);
		Assert.Equal(94000, NUserInstance.sm_Instance.Gold);
	}

	[Fact]
	public void CardDeCombine_TakesTheCardAndGivesTheItems()
	{
		Hold(41551, 2);

		Run(NSession.sm_Session.Process_CardDeCombine(new List<ulong> { 41551 }));
		NItemInstance reward = NItemInven.sm_Instance.FindItemInst(42801);
		NItemInven.sm_Instance.RemoveItem(reward);

		Assert.Null(Cards.FindCardInst(41551));
		Assert.Equal(8100, reward.m_ItemIndex);
		Assert.Equal(3, reward.m_ItemCount);
	}

	[Fact]
	public void CardLockAndSell_LockTheCardThenSellIt()
	{
		NCardInstance card = Hold(41561, 3);

		Run(NSession.sm_Session.Process_CardLockOrUnLock("41561", 1));
		Assert.True(card.IsLock);
		Run(NSession.sm_Session.Process_CardLockOrUnLock("41561", 0));
		Assert.False(card.IsLock);

		Run(NSession.sm_Session.Process_CardListSell(new List<ulong> { 41561 }));
		Drop(41561);
		Assert.True(GameFixture.RunUntil(() => NSellRewardGui.sm_Instance != null), "the sell result did not open");
		// Closed as its close tween ends.
		NSellRewardGui.sm_Instance.OnNotify_Close();

		Assert.Null(Cards.FindCardInst(41561));
		Assert.Equal(101000, NUserInstance.sm_Instance.Gold);
	}

	[Fact]
	public void CardCostume_ListsTheOwnedCostumesAndDressesTheCard()
	{
		NCardInstance card = Hold(41701, 1);

		NCostumeInven.sm_Instance.Request_CardCostumeList((uint)card.CardData.m_CardGroup);
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S));
		Run(NSession.sm_Session.Process_CardCostumeEquip(41701, 1));
		Drop(41701);

		Assert.True(NCostumeInven.sm_Instance.ExistCostume(1));
		Assert.Equal(1u, card.BaseInfo.costume_index);
	}

	[Fact]
	public void CardMasterChange_MakesTheCardTheLeader()
	{
		NCardInstance leader = NUserInstance.sm_Instance.MasterCardInst;

		Run(NSession.sm_Session.Process_CardMasterChange(leader.Card_Seq, 12));
		NCardInstance changed = NUserInstance.sm_Instance.MasterCardInst;
		Run(NSession.sm_Session.Process_CardMasterChange(12, leader.Card_Seq));

		Assert.Equal(12u, changed.Card_Seq);
		Assert.Equal(leader.Card_Seq, NUserInstance.sm_Instance.MasterCardInst.Card_Seq);
	}

	// A leader the inventory doesn't hold is refused with a message; the leader stays.
	[Fact]
	public void CardMasterChange_ToACardNotHeld_KeepsTheLeader()
	{
		NCardInstance leader = NUserInstance.sm_Instance.MasterCardInst;

		Run(NSession.sm_Session.Process_CardMasterChange(leader.Card_Seq, 49999));

		Assert.Same(leader, NUserInstance.sm_Instance.MasterCardInst);
		Assert.Equal("leader chage error.", NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>().m_TxContent.text);
		NOkMessageBox.CloseMessageBox();
	}

	[Fact]
	public void CampTypeEnhance_RaisesTheFormationLevel()
	{
		int level = NUserInstance.sm_Instance.GetCampTypeLevel(NFormationType.FormationType_32);

		Run(NSession.sm_Session.Process_CampTypeEnhance(NFormationType.FormationType_32, 1));
		int enhanced = NUserInstance.sm_Instance.GetCampTypeLevel(NFormationType.FormationType_32);
		NUserInstance.sm_Instance.SetCampTypeLevel(NFormationType.FormationType_32, level);

		Assert.Equal(2, enhanced);
		Assert.Equal(93000, NUserInstance.sm_Instance.Gold);
	}

	[Fact]
	public void PeriodCard_LiftsTheTimeLimitForDiamonds()
	{
		Cards.PlacementCard(new NetCardInfo { user_seq = 1001, card_seq = 41601, card_index = 2, expire_type = NItemExpireType.PeriodEnable, expire_date = DateTime.Now.AddDays(1) });
		NCardInstance card = Cards.FindCardInst(41601);
		Assert.True(card.GetPeriodCheck());

		Run(NSession.sm_Session.Process_PeriodCard(card, false));
		Drop(41601);

		Assert.False(card.GetPeriodCheck());
		Assert.Equal(300u, NUserInstance.sm_Instance.Diamond);
	}
}
