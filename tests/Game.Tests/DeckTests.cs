using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Job 6, decks and troops: each case starts from the lobby's hero button and the hero screen's taps (the troop
// toggles, the hero detail's troop buttons, the formation picker and the auto deck dialog), the packet goes to the
// game-server stand-in, and the reply handler's result is read from NCardTroopInven, NUserInstance and the screen.
[Collection("Game")]
public class DeckTests
{
	readonly GameFixture m_Fixture;

	public DeckTests(GameFixture fixture)
	{
		m_Fixture = fixture;
	}

	static NTroopDic Troops { get { return NCardTroopInven.sm_Instance.TroopDic; } }

	static List<ulong> Deck(NTroopsNo troopsNo)
	{
		return Troops.GetDeckCardList(TroopType.Troop_Base, troopsNo).ConvertAll(card => card.Card_Seq);
	}

	// The hero screen's formation button: the formation picker over the hero screen.
	static NPanelHeroCamp OpenCamp()
	{
		HeroTests.EnterHero();
		NPanelHeroCamp camp = NManagerBase.sm_BaseInstance.PushDialog(NConstants.NPanelHeroCamp_Path, GameLoad.CachingType.Mortality_LoadStep).GetComponent<NPanelHeroCamp>();
		EngineHost.RunFrame();
		return camp;
	}

	// The troop toggles fetch a troop's deck from the server the first time only, and show it.
	[Fact]
	public void TroopsInfo_FetchesTheSelectedDeckOnce()
	{
		NCardTroopInven.sm_Instance.ClearDirty();
		try
		{
			HeroTests.EnterHero();
			int sent = m_Fixture.Server.ReceivedPackets.Count;
			NHeroDeckInfoGui.sm_Instance.OnChange_TroopNo(2);
			HeroTests.Settle();
			NHeroDeckInfoGui.sm_Instance.OnChange_TroopNo(1);
			HeroTests.Settle();
			NHeroDeckInfoGui.sm_Instance.OnChange_TroopNo(2);
			HeroTests.Settle();

			List<string> packets;
			lock (m_Fixture.Server.ReceivedPackets)
				packets = m_Fixture.Server.ReceivedPackets.GetRange(sent, m_Fixture.Server.ReceivedPackets.Count - sent);
			Assert.Single(packets, "TroopsInfo");
			// A card new to the client joins, and a held card takes the server's placement too; the deck stands on
			// the field.
			Assert.Equal(new List<ulong> { 601, 12 }, Deck(NTroopsNo.TroopsNo_2));
			Assert.Equal(new List<ulong> { 11, 12, 13 }, Deck(NTroopsNo.TroopsNo_1));
			Assert.True(GameFixture.RunUntil(() => NRtHeroManager.sm_RtInstance.m_PlayerList[0].CardInst != null), "the deck was not shown");
			Assert.Equal(601UL, NRtHeroManager.sm_RtInstance.m_PlayerList[0].CardInst.Card_Seq);
		}
		finally
		{
			NHeroDeckInfoGui.sm_Instance?.OnChange_TroopNo(1);
			HeroTests.BackToLobby();
		}
	}

	// The formation picker's buttons, each confirmed in the yes/no box.
	[Fact]
	public void TroopsFormationChange_SetsTheDeckFormation()
	{
		try
		{
			NPanelHeroCamp camp = OpenCamp();

			camp.OnClick_CampType23();
			EngineHost.RunFrame();
			NYNMessageBox.sm_Instance.OnClick_Yes();
			HeroTests.Settle();
			Assert.Equal(NFormationType.FormationType_23, NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_Base, NTroopsNo.TroopsNo_1));

			camp.OnClick_CampType32();
			EngineHost.RunFrame();
			NYNMessageBox.sm_Instance.OnClick_Yes();
			HeroTests.Settle();
			Assert.Equal(NFormationType.FormationType_32, NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_Base, NTroopsNo.TroopsNo_1));
		}
		finally
		{
			HeroTests.BackToLobby();
		}
	}

	// The formation in use, tapped in the picker, opens its enhance panel; its enhance button raises the level.
	[Fact]
	public void CampTypeEnhance_RaisesTheFormationLevel()
	{
		int level = NUserInstance.sm_Instance.GetCampTypeLevel(NFormationType.FormationType_32);
		NUserInstance.sm_Instance.Gold = 100000;
		try
		{
			NPanelHeroCamp camp = OpenCamp();
			camp.OnClick_CampType32();
			EngineHost.RunFrame();
			NPanelHeroCampEnhance.sm_Instance.StartHeroCampEnhance();
			HeroTests.Settle();

			Assert.Equal(2, NUserInstance.sm_Instance.GetCampTypeLevel(NFormationType.FormationType_32));
			Assert.Equal(93000, NUserInstance.sm_Instance.Gold);
		}
		finally
		{
			NUserInstance.sm_Instance.SetCampTypeLevel(NFormationType.FormationType_32, level);
			HeroTests.BackToLobby();
		}
	}

	// The hero detail's troop-out button takes the hero out of the deck; its troop-in button and the button over
	// slot 3 put it back.
	[Fact]
	public void TroopsCardChange_TakesAHeroOutAndPutsItBack()
	{
		NCardInstance hunter = Troops.FindCardInst(13UL);
		try
		{
			HeroTests.OpenDetail(13);
			NSceneHeroV3RootGui hero = (NSceneHeroV3RootGui)NSceneHeroRootGui.sm_Instance;
			Assert.True(GameFixture.RunUntil(() => hero.CurHeroDetailInfoGui != null), "the hero's info did not open");
			hero.CurHeroDetailInfoGui.OnClick_TroopOut();
			HeroTests.Settle();
			Assert.Equal(new List<ulong> { 11, 12 }, Deck(NTroopsNo.TroopsNo_1));
			Assert.Equal(NTroopsNo.TroopsNo_None, hunter.GetTroopNo(TroopType.Troop_Base));

			// Taken out, the screen goes back to the deck; the hero's row opens its detail again.
			Assert.Equal(NSceneHeroRootGui.NHeroDetailMode.Deck, hero.HeroDetailMode);
			HeroTests.Tap(13);
			Assert.True(GameFixture.RunUntil(() => hero.CurHeroDetailInfoGui != null), "the hero's info did not open again");
			hero.CurHeroDetailInfoGui.OnClick_TroopIn();
			EngineHost.RunFrame();
			NHeroTroopInGui slot3 = System.Array.Find(NHeroDeckInfoGui.sm_Instance.GetComponentsInChildren<NHeroTroopInGui>(), slot => slot.DeckSlot == 3);
			slot3.OnClick_TroopIn();
			HeroTests.Settle();
			Assert.Equal(new List<ulong> { 11, 12, 13 }, Deck(NTroopsNo.TroopsNo_1));
			Assert.Equal(3, hunter.GetDeckSlotPos(TroopType.Troop_Base, NTroopsNo.TroopsNo_1));
		}
		finally
		{
			HeroTests.BackToLobby();
		}
	}

	// The auto deck of an empty troop fills it from the last slot with heroes of different groups.
	[Fact]
	public void AutoDeck_FillsAnEmptyDeckFromTheLastSlotWithDifferentHeroes()
	{
		List<NCardInstance> deck = new List<NCardInstance>();
		try
		{
			HeroTests.EnterHero();
			NHeroDeckInfoGui.sm_Instance.OnChange_TroopNo(3);
			HeroTests.Settle();
			Assert.Empty(Deck(NTroopsNo.TroopsNo_3));
			((NSceneHeroV3RootGui)NSceneHeroRootGui.sm_Instance).OnClick_AutoTroop();
			EngineHost.RunFrame();

			NPanelAutoDeckDlg.sm_Instance.OnClick_AutoDeckAll();
			Assert.True(GameFixture.RunUntil(() => m_Fixture.Server.ReceivedPackets.Contains("TroopsCardChangeAll") && !NSession.IsWait2S), "the deck was not sent");
			EngineHost.RunFrames(2);

			deck = Troops.GetDeckCardList(TroopType.Troop_Base, NTroopsNo.TroopsNo_3);
			Assert.InRange(deck.Count, 3, 5);
			// The balanced preset fills from slot 5 down, one hero of each group.
			for (int i = 0; i < deck.Count; i++)
				Assert.Equal(6 - deck.Count + i, deck[i].GetDeckSlotPos(TroopType.Troop_Base, NTroopsNo.TroopsNo_3));
			Assert.Equal(deck.Count, new HashSet<int>(deck.ConvertAll(card => card.CardData.m_CardGroup)).Count);
			Assert.Equal(new List<ulong> { 11, 12, 13 }, Deck(NTroopsNo.TroopsNo_1));
		}
		finally
		{
			foreach (NCardInstance card in deck)
			{
				Troops.Withdraw(card, NTroopsNo.TroopsNo_3);
				card.BaseInfo.RemoveCardTroopInfo(TroopType.Troop_Base, NTroopsNo.TroopsNo_3);
				Troops.TroopJoin(card);
			}
			NHeroDeckInfoGui.sm_Instance?.OnChange_TroopNo(1);
			HeroTests.BackToLobby();
		}
	}

	// The battle point update has no caller in the first commit: the call as written, with the rules it rests on.
	[Fact]
	public void TroopBattlePointUpdate_SendsTheBestDeckBattlePoint()
	{
		NCardInstance hunter = Troops.FindCardInst(13UL);
		uint deck1 = Troops.GetBsetBattlePoint(null, TroopType.Troop_Base, NTroopsNo.TroopsNo_1, 0);
		Assert.True(deck1 > 0);
		// Taking a hero out lowers the deck's battle point, and the best deck is at least deck 1.
		Assert.True(Troops.GetBsetBattlePoint(hunter, TroopType.Troop_Base, NTroopsNo.TroopsNo_1, 0) < deck1);
		Assert.True(Troops.GetBsetBattlePoint(TroopType.Troop_Base) >= deck1);

		HeroTests.Run(NSession.sm_Session.Process_TroopBattlePointUpdate(TroopType.Troop_Base, NTroopsNo.TroopsNo_1));
		Assert.Contains("TroopBattlePointUpdate", m_Fixture.Server.ReceivedPackets);
	}
}
