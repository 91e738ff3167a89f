using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Job 4, heroes: each operation started from the lobby's hero button and the taps on the hero screens (the card's
// row, the detail menu, the screen's buttons and the yes box), answered by the game-server stand-in
// (replies/<Packet>.json), checked in the card and item inventories, the user's wealth and the screens. Cards 41xxx
// are held for one test only; 42xxx are the ones the replies give.
[Collection("Game")]
public class HeroTests
{
	readonly GameFixture m_Fixture;

	public HeroTests(GameFixture fixture)
	{
		m_Fixture = fixture;
	}

	static NTroopDic Cards { get { return NCardTroopInven.sm_Instance.TroopDic; } }

	// A card the user holds outside the troops, as the server lists it (exp and enhance points as given); held once
	// the packets in flight are answered, as a card list reload drops it.
	internal static NCardInstance Hold(ulong seq, uint index, uint exp = 0, uint enhancePoint = 0, byte transcendence = 0)
	{
		Quiet();
		Cards.PlacementCard(new NetCardInfo { user_seq = 1001, card_seq = seq, card_index = index, card_exp = exp, card_enhance_point = enhancePoint, card_transcendence = transcendence });
		return Cards.FindCardInst(seq);
	}

	// A card at level 30 and enhanced to 5, as compose, promote and transcend ask.
	static NCardInstance HoldGrown(ulong seq, uint index)
	{
		return Hold(seq, index, 100000, 10000);
	}

	// Runs frames until no packet has been queued for a few frames (the screen that has just opened sends its own).
	internal static void Quiet()
	{
		int quiet = 0;
		Assert.True(GameFixture.RunUntil(() => (quiet = NSession.IsWait2S ? 0 : quiet + 1) >= 5), "the packets in flight were not answered");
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
		Settle();
	}

	internal static void Settle()
	{
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "the packet was not answered");
		EngineHost.RunFrames(2);
	}

	// The lobby's hero button; the hero list shows the held cards once the screen has opened.
	internal static void EnterHero()
	{
		NSceneLobbyRootGui.sm_Instance.ChangeToHero();
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Hero, 3000), "the hero screen was not entered");
		Assert.True(GameFixture.RunUntil(() => NHeroDeckInvenGui.sm_Instance != null), "the hero list did not open");
		Quiet();
	}

	// A tap on the card's row of the open hero list.
	internal static void Tap(ulong seq)
	{
		NUpdateCardInstInfo row = NHeroDeckInvenGui.sm_Instance.FindCharCardGui(seq);
		Assert.True(row != null, "the card is not listed");
		row.OnClick_Pic();
		EngineHost.RunFrame();
	}

	static NSceneHeroV3RootGui HeroScreen { get { return (NSceneHeroV3RootGui)NSceneHeroRootGui.sm_Instance; } }

	// The hero screen, and the detail of the card tapped in its list.
	internal static NHeroDetailMenuGui OpenDetail(ulong seq)
	{
		EnterHero();
		Tap(seq);
		Assert.True(GameFixture.RunUntil(() => HeroScreen.CurHeroDetailMenuGui != null && !NSession.IsWait2S), "the hero detail did not open");
		EngineHost.RunFrames(2);
		return HeroScreen.CurHeroDetailMenuGui;
	}

	// A screen's button that leads to another scene.
	internal static void Enter(Action button, NSceneStage stage)
	{
		button();
		Assert.True(GameHost.RunToStage(stage, 3000), "the screen " + stage + " was not entered");
		EngineHost.RunFrames(3);
	}

	// The yes of the confirmation box, and the reply.
	static void Yes()
	{
		EngineHost.RunFrame();
		NYNMessageBox.sm_Instance.OnClick_Yes();
		Settle();
	}

	// The back key, until the lobby is back (a dialog open is closed first, a detail goes back to the list).
	internal static void BackToLobby()
	{
		for (int i = 0; i < 12 && NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Lobby; i++)
		{
			GameFixture.RunUntil(() => !NSession.IsWait2S && !NManagerBase.sm_BaseInstance.IsScenePresentation && !NManagerBase.sm_BaseInstance.IsScreenFadePresent());
			// The successor screen's back button, as the back key has no case for it.
			if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Successor)
				NSceneSuccessorRootGui.sm_Instance.OnClick_PreSceneStage();
			else
				NApplication.sm_Instance.QuestionAppQuit();
			GameFixture.RunUntil(() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Lobby, 30);
		}
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Lobby, 3000), "the lobby was not reached again");
		Assert.True(GameFixture.RunUntil(() => NLobbyManager.sm_Instance != null && !NLobbyManager.sm_Instance.IsScreenFadePresent() && !NSession.IsWait2S), "the lobby is not ready");
	}

	// The hero list shows the held cards; a card's detail fetches its items and skills.
	[Fact]
	public void HeroListAndDetail_ListTheCardsAndFetchTheDetail()
	{
		NCardInstance card = Hold(41002, 2);
		m_Fixture.Server.SetReply("CardDetailInfo", "{ \"items\": [], \"skills\": [ { \"card_seq\": 41002, \"skill_index\": 2002, \"skill_level\": 3 } ] }");
		try
		{
			Assert.True(card.DirtyFlag);
			OpenDetail(41002);

			Assert.NotNull(NHeroDeckInvenGui.sm_Instance.FindCharCardGui(11UL));
			Assert.Same(card, NRtHeroManager.sm_RtInstance.PlayerDetail.CardInst);
			Assert.Equal(NSceneHeroRootGui.NHeroDetailMode.Detail, HeroScreen.HeroDetailMode);
			Assert.Equal("41002", NSession.sm_Session.SelectCardGuid);
			Assert.False(card.DirtyFlag);
			Assert.Equal(3, card.GetSkillLevel(2002));
			Assert.Equal(3, card.GetSkillInst(NSKillInstType.Skill_Active1).SkillLevel);
		}
		finally
		{
			m_Fixture.Server.SetReply("CardDetailInfo", null);
			BackToLobby();
			Drop(41002);
		}
	}

	// The list as the server gives it: the held cards, placed in the troops as listed.
	[Fact]
	public void CardAllList_ReloadsTheHeldCards()
	{
		Hold(41001, 2);

		Run(NSession.sm_Session.Process_CardAllList());

		Assert.Null(Cards.FindCardInst(41001));
		Assert.Contains(Cards.FindCardInst(11), Cards.GetTroopInfoList(NTroopsNo.TroopsNo_1));
		Assert.NotNull(Cards.FindCardInst(13));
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
	public void HeroLock_LocksAndUnlocksTheCardOfTheDetail()
	{
		NCardInstance card = Hold(41561, 3);
		try
		{
			OpenDetail(41561);

			HeroScreen.OnClick_HeroLock();
			Settle();
			Assert.True(card.IsLock);
			HeroScreen.OnClick_HeroLock();
			Settle();
			Assert.False(card.IsLock);
		}
		finally
		{
			BackToLobby();
			Drop(41561);
		}
	}

	// The enhance with two materials; its presentation, played over the materials, ends in the result dialog (the
	// target from +0 to +1), and closing it ends the presentation.
	[Fact]
	public void CardEnhance_RaisesTheTargetAndUsesUpTheMaterials()
	{
		NCardInstance target = Hold(41101, 1);
		Hold(41102, 2);
		Hold(41103, 3);
		try
		{
			NHeroDetailMenuGui menu = OpenDetail(41101);
			Enter(menu.OnClick_Enhance, NSceneStage.SceneStage_Enhance);
			Tap(41102);
			Tap(41103);
			NSceneEnhanceRootGui.sm_Instance.OnClick_Enhance();
			Yes();

			Assert.Equal(150u, target.EnhancePoint);
			Assert.Equal(99000, NUserInstance.sm_Instance.Gold);
			Assert.Null(Cards.FindCardInst(41102));
			Assert.Null(Cards.FindCardInst(41103));
			Assert.Empty(NSession.sm_Session.m_SelectCardInstList);

			Assert.True(NEnhanceManager.sm_Instance.IsScenePresentation);
			NEnhanceResultDlg result = null;
			Assert.True(GameFixture.RunUntil(() => (result = UnityEngine.Object.FindObjectOfType<NEnhanceResultDlg>()) != null), "the enhance result did not open");
			Assert.Equal("+0", result.m_TxFromEnhance.text);
			Assert.Equal("+1", result.m_TxToEnhance.text);
			result.OnClick_Close();
			EngineHost.RunFrame();
			Assert.False(NEnhanceManager.sm_Instance.IsScenePresentation);
		}
		finally
		{
			BackToLobby();
			Drop(41101, 41102, 41103);
		}
	}

	// The compose of two grown cards: the result card replaces them; its presentation ends on the result hero, whose
	// dialog's close leads back to the compose screen, on the result card.
	[Fact]
	public void CardCompose_ReplacesTheCardsWithTheResult()
	{
		HoldGrown(41201, 1);
		HoldGrown(41202, 1);
		try
		{
			NHeroDetailMenuGui menu = OpenDetail(41201);
			Enter(menu.OnClick_CardCompose, NSceneStage.SceneStage_Compose);
			Assert.Equal(41201UL, NSceneHeroComposeGui.sm_Instance.m_OwnerCard.Card_Seq);
			Tap(41202);
			NSceneHeroComposeGui.sm_Instance.OnClick_CardCompose();
			Yes();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_ComposeDirection, 3000), "the compose presentation did not open");
			Assert.True(GameFixture.RunUntil(() => !NHeroComposeDirectionManager.sm_Instance.IsScenePresentation), "the compose presentation did not end");

			NCardInstance result = Cards.FindCardInst(42401);
			Assert.NotNull(result);
			Assert.Null(Cards.FindCardInst(41201));
			Assert.Null(Cards.FindCardInst(41202));
			Assert.Equal("42401", NSession.sm_Session.SelectCardGuid);
			Assert.Equal(96000, NUserInstance.sm_Instance.Gold);
			Assert.Equal(0, NCardTroopInven.sm_Instance.m_CardComposeDiretionType);
			Assert.Same(result, NHeroComposeDirectionManager.sm_Instance.m_ResultPlayer.CardInst);
			NPanelHeroDetailDlg resultDlg = NPanelHeroDetailDlg.sm_Instance;
			Assert.True(resultDlg != null, "the compose result did not open");
			EngineHost.RunFrame();
			Assert.Same(result, resultDlg.m_Player.CardInst);
			resultDlg.OnClick_Close();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Compose, 3000), "the compose screen was not entered again");
			Assert.True(GameFixture.RunUntil(() => NSceneHeroComposeGui.sm_Instance != null && NSceneHeroComposeGui.sm_Instance.m_OwnerCard != null), "the compose screen did not open");
			Assert.Same(result, NSceneHeroComposeGui.sm_Instance.m_OwnerCard);

			// The paid retry (no screen of the first commit calls it) replaces the result.
			Run(NSession.sm_Session.Process_CardComposeRetry(result));
			Assert.Null(Cards.FindCardInst(42401));
			Assert.Equal("42402", NSession.sm_Session.SelectCardGuid);
			Assert.Equal(400u, NUserInstance.sm_Instance.Diamond);
			Assert.Equal(1, NCardTroopInven.sm_Instance.m_CardComposeDiretionType);
		}
		finally
		{
			BackToLobby();
			Drop(41201, 41202, 42401, 42402);
		}
	}

	// The promote of a grown card with a core of its attribute: the card becomes its promoted card; its presentation ends
	// on the promoted card's row, whose Next leads back to the card's detail.
	[Fact]
	public void CardPromote_TurnsTheCardIntoItsPromotedCard()
	{
		NCardInstance card = HoldGrown(41301, 1);
		HoldGrown(41302, 5);
		NUserInstance.sm_Instance.Gold = 200000;
		try
		{
			NHeroDetailMenuGui menu = OpenDetail(41301);
			Enter(menu.OnClick_HeroPromote, NSceneStage.SceneStage_Promote);
			Tap(41302);
			NScenePromoteRootGui.sm_Instance.OnClick_CardPromote();
			Settle();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_PromotePresent, 3000), "the promote presentation did not open");

			Assert.Equal(4u, card.m_CardIndex);
			Assert.Equal(4, card.CardData.m_CardIndex);
			Assert.Equal(4, card.GetCardGrade());
			Assert.Null(Cards.FindCardInst(41302));
			Assert.Equal(97000, NUserInstance.sm_Instance.Gold);

			NScenePromotePresentRootGui present = NScenePromotePresentRootGui.sm_Instance;
			Assert.True(GameFixture.RunUntil(() => !NPromotePresentManager.sm_Instance.IsScenePresentation), "the promote presentation did not end");
			Assert.Same(card, present.m_UpdateCardInstInfo.Card_Inst);
			Assert.True(present.m_BtnNext.activeSelf);
			present.OnClick_Next();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Hero, 3000), "the hero screen was not entered again");
			Assert.True(GameFixture.RunUntil(() => NRtHeroManager.sm_RtInstance != null && NRtHeroManager.sm_RtInstance.PlayerDetail.CardInst == card), "the promoted card's detail did not open");
		}
		finally
		{
			BackToLobby();
			Drop(41301, 41302);
		}
	}

	// The transcend of a grade 6 card with a lower card of its group: the step rises and the stones for the grade
	// between them are spent; its presentation ends on the card's max level before and after, and its button leads back
	// to the transcend screen on the card, the material gone.
	[Fact]
	public void CardTranscend_RaisesTheStepAndSpendsTheStones()
	{
		NCardInstance card = HoldGrown(41401, 6);
		HoldGrown(41402, 4);
		NItemInstance stones = new NItemInstance(new NItemInfo { item_seq = 41801, item_index = 8110, item_count = 5 });
		NItemInven.sm_Instance.AddItemInst(stones);
		NUserInstance.sm_Instance.Gold = 400000;
		try
		{
			NHeroDetailMenuGui menu = OpenDetail(41401);
			Enter(menu.OnClick_Transcend, NSceneStage.SceneStage_Transcend);
			Tap(41402);
			NSceneTranscendRootGui.sm_Instance.OnClick_Transcend();
			Yes();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_TranscendPresent, 3000), "the transcend presentation did not open");

			Assert.Equal(1, card.m_CardTranscendence);
			Assert.Equal(3, stones.m_ItemCount);
			Assert.Equal(98000, NUserInstance.sm_Instance.Gold);

			NSceneTranscendPresentRootGui present = NSceneTranscendPresentRootGui.sm_Instance;
			Assert.True(GameFixture.RunUntil(() => !NTranscendPresentManager.sm_Instance.IsScenePresentation), "the transcend presentation did not end");
			Assert.Equal((card.MaxLevel - 2).ToString(), present.m_lbBeforeLevel.text);
			Assert.Equal(card.MaxLevel.ToString(), present.m_lbAfterLevel.text);
			present.OnClick_ChangeToPreStage();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Transcend, 3000), "the transcend screen was not entered again");
			Assert.True(GameFixture.RunUntil(() => NSceneTranscendRootGui.sm_Instance != null && NSceneTranscendRootGui.sm_Instance.m_OwnerCard.Card_Inst == card), "the transcend screen did not open on the card");
			Assert.Null(Cards.FindCardInst(41402));
		}
		finally
		{
			BackToLobby();
			Drop(41401, 41402);
			NItemInven.sm_Instance.RemoveItem(stones);
		}
	}

	// The successor points of a grade 6 card transcended to level 40, fed a card of its group.
	[Fact]
	public void CardHeirEnhance_GivesTheSuccessorPointsAndLevel()
	{
		NCardInstance heir = Hold(41501, 6, 100000, 10000, 5);
		Hold(41502, 1);
		try
		{
			NHeroDetailMenuGui menu = OpenDetail(41501);
			Enter(menu.OnClick_Successor, NSceneStage.SceneStage_Successor);
			Tap(41502);
			NSceneSuccessorRootGui.sm_Instance.OnClick_SuccessorPoint();
			Settle();

			Assert.Equal(30u, heir.SuccessorPoint);
			Assert.Equal(1u, heir.SuccessorLevel);
			Assert.Null(Cards.FindCardInst(41502));
			Assert.Empty(NSession.sm_Session.m_SelectCardInstList);
			Assert.Equal(94000, NUserInstance.sm_Instance.Gold);
		}
		finally
		{
			BackToLobby();
			Drop(41501, 41502);
		}
	}

	// The special compose from the lobby: the recipe picked on its page, paid with the soul stones it asks.
	[Fact]
	public void CardSpecialCompose_GivesTheRecipesCardForTheSoulStones()
	{
		NUserInstance.sm_Instance.Gold = 400000;
		try
		{
			Quiet();
			int souls = NItemInven.sm_Instance.GetHaveItemCount(8201);
			Enter(NSceneLobbyRootGui.sm_Instance.ChangeToSpecialCompose, NSceneStage.SceneStage_SpecialCompose);
			NHeroSpecialComposeInvenGui.sm_Instance.OnClick_ToggleSort(1);
			EngineHost.RunFrame();
			UnityEngine.Transform recipes = NHeroSpecialComposeInvenGui.sm_Instance.mGrid.transform;
			Assert.Equal(1, recipes.childCount);
			NUpdateCardInstInfo recipe = recipes.GetChild(0).GetComponent<NUpdateCardInstInfo>();
			Assert.Equal(4, recipe.Card_Data.m_CardIndex);
			recipe.OnClick_Pic();
			Assert.True(GameFixture.RunUntil(() => NSceneHeroSpecialComposeGui.sm_Instance.m_btnCompose.isEnabled), "the recipe's materials were not complete");
			NSceneHeroSpecialComposeGui.sm_Instance.OnClick_CardCompose();
			Yes();

			NCardInstance result = Cards.FindCardInst(42501);
			Assert.Equal(4u, result.m_CardIndex);
			Assert.Equal("42501", NSession.sm_Session.SelectCardGuid);
			Assert.Equal(souls - 5, NItemInven.sm_Instance.GetHaveItemCount(8201));
			Assert.Equal(95000, NUserInstance.sm_Instance.Gold);
		}
		finally
		{
			BackToLobby();
			Drop(42501);
		}
	}

	// The costume screen of a hero's detail: the costume picked in its list is put on the card.
	[Fact]
	public void CardCostume_DressesTheCardInThePickedCostume()
	{
		NCardInstance card = Hold(41701, 1);
		try
		{
			OpenDetail(41701);
			Enter(HeroScreen.OnClick_Costume, NSceneStage.SceneStage_Costume);
			Assert.True(GameFixture.RunUntil(() => NCostumeManager.sm_Instance.m_DetailPlayer.CardInst != null && !NSession.IsWait2S), "the hero was not shown");
			Assert.True(NCostumeInven.sm_Instance.ExistCostume(1));
			UnityEngine.Transform list = NSceneCostumeRootGui.sm_Instance.m_CostumeListGui.mGrid.transform;
			list.GetChild(1).GetComponent<NCostumeObjGui>().OnClick_Select();
			NSceneCostumeRootGui.sm_Instance.OnClick_ApplyCostume();
			Settle();

			Assert.Equal(1u, card.BaseInfo.costume_index);
		}
		finally
		{
			BackToLobby();
			Drop(41701);
		}
	}

	// The sell panel of the hero list: the card tapped in it is sold at the price box's confirm.
	[Fact]
	public void CardSell_SellsTheCardsPickedInTheSellPanel()
	{
		Hold(41571, 3);
		try
		{
			EnterHero();
			NHeroDeckInvenGui.sm_Instance.OnClick_OnpenHeroSellDlg();
			EngineHost.RunFrame();
			Tap(41571);
			NHeroSellInfoGui.sm_Instance.OnClick_StartHeroSell();
			EngineHost.RunFrame();
			NYSPriceDlg.sm_Instance.OnClick_Yes();
			Assert.True(GameFixture.RunUntil(() => NSellRewardGui.sm_Instance != null), "the sell result did not open");

			Assert.Null(Cards.FindCardInst(41571));
			Assert.Equal(101000, NUserInstance.sm_Instance.Gold);
		}
		finally
		{
			BackToLobby();
			Drop(41571);
		}
	}

	// The break-down panel of the hero list: the card tapped in it gives its items.
	[Fact]
	public void CardDeCombine_TakesTheCardAndGivesTheItems()
	{
		Hold(41551, 2);
		try
		{
			EnterHero();
			NHeroDeckInvenGui.sm_Instance.OnClick_OpenDecompositionDlg();
			EngineHost.RunFrame();
			Tap(41551);
			NHeroDecompositionGui.sm_Instance.OnClick_StartHeroDecomposition();
			Yes();
			Assert.True(GameFixture.RunUntil(() => NAchieveRewardResultDlg.sm_Instance != null), "the items given were not shown");

			NItemInstance reward = NItemInven.sm_Instance.FindItemInst(42801);
			NItemInven.sm_Instance.RemoveItem(reward);
			Assert.Null(Cards.FindCardInst(41551));
			Assert.Equal(8100, reward.m_ItemIndex);
			Assert.Equal(3, reward.m_ItemCount);
		}
		finally
		{
			BackToLobby();
			Drop(41551);
		}
	}

	// Leader change has no screen in the first commit: the call as written.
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

		try
		{
			Run(NSession.sm_Session.Process_CardMasterChange(leader.Card_Seq, 49999));

			Assert.Same(leader, NUserInstance.sm_Instance.MasterCardInst);
			Assert.Equal("leader chage error.", NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>().m_TxContent.text);
		}
		finally
		{
			NOkMessageBox.CloseMessageBox();
		}
	}

	// The time limit of a period card, lifted from its detail for diamonds.
	[Fact]
	public void PeriodCard_LiftsTheTimeLimitForDiamonds()
	{
		Quiet();
		Cards.PlacementCard(new NetCardInfo { user_seq = 1001, card_seq = 41601, card_index = 2, expire_type = NItemExpireType.PeriodEnable, expire_date = DateTime.Now.AddDays(1) });
		NCardInstance card = Cards.FindCardInst(41601);
		try
		{
			Assert.True(card.GetPeriodCheck());
			NHeroDetailMenuGui menu = OpenDetail(41601);
			menu.OnClick_PeriodUnLock();
			EngineHost.RunFrames(2);
			NPeriodCardUnLockPopup.sm_Instance.OnClick_UseDia();
			Settle();

			Assert.False(card.GetPeriodCheck());
			Assert.Equal(300u, NUserInstance.sm_Instance.Diamond);
		}
		finally
		{
			BackToLobby();
			Drop(41601);
		}
	}
}
