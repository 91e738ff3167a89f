using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Job 6, decks and troops: each case starts from the deck screens' handlers (or the troop inventory's own call) in
// the lobby, the packet goes to the game-server stand-in, and the reply handler's result is read from
// NCardTroopInven.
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

	// Runs frames until every queued packet has been answered and handled.
	static void Settle()
	{
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "a packet was not answered");
		EngineHost.RunFrames(2);
	}

	// The close button of a dialog that the job leaves open.
	static void Close(NGuiBase dialog)
	{
		if (dialog != null)
			dialog.OnClick_Close();
		EngineHost.RunFrame();
	}

	static T Open<T>(string prefab) where T : NGuiBase
	{
		GameObject dlg = NManagerBase.sm_BaseInstance.PushDialog(prefab, GameLoad.CachingType.Mortality_LoadStep);
		return dlg.GetComponent<T>();
	}

	[Fact]
	public void TroopsInfo_FetchesTheSelectedDeckOnce()
	{
		int lastDeck = NConfigManager.LastDeck;
		NCardTroopInven.sm_Instance.ClearDirty();
		NConfigManager.LastDeck = 2;
		try
		{
			Assert.True(NCardTroopInven.sm_Instance.Request_TroopsInfo(TroopType.Troop_Base));
			Settle();
			Assert.False(NCardTroopInven.sm_Instance.Request_TroopsInfo(TroopType.Troop_Base));
		}
		finally
		{
			NConfigManager.LastDeck = lastDeck;
		}

		// A card new to the client joins, and a held card takes the server's placement too.
		Assert.Equal(new List<ulong> { 601, 12 }, Deck(NTroopsNo.TroopsNo_2));
		Assert.Equal(new List<ulong> { 11, 12, 13 }, Deck(NTroopsNo.TroopsNo_1));
	}

	// The formation screen's button for a formation, confirmed in the yes/no box.
	static void ChooseFormation(NPanelHeroCamp camp, System.Action<NPanelHeroCamp> button)
	{
		button(camp);
		EngineHost.RunFrame();
		NYNMessageBox box = NYNMessageBox.sm_Instance;
		box.OnClick_Yes();
		Settle();
	}

	[Fact]
	public void TroopsFormationChange_SetsTheDeckFormation()
	{
		NPanelHeroCamp camp = Open<NPanelHeroCamp>(NConstants.NPanelHeroCamp_Path);
		EngineHost.RunFrame();

		ChooseFormation(camp, c => c.OnClick_CampType23());
		Assert.Equal(NFormationType.FormationType_23, NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_Base, NTroopsNo.TroopsNo_1));

		ChooseFormation(camp, c => c.OnClick_CampType32());
		Assert.Equal(NFormationType.FormationType_32, NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_Base, NTroopsNo.TroopsNo_1));
		Close(camp);
	}

	[Fact]
	public void TroopsCardChange_TakesAHeroOutAndPutsItBack()
	{
		NCardInstance hunter = Troops.FindCardInst(13UL);
		NHeroDeckEditDlg edit = NManagerBase.sm_BaseInstance.PushDialog(Resources.Load<GameObject>("NHeroDeckEditDlg")).GetComponent<NHeroDeckEditDlg>();
		edit.Init(TroopType.Troop_Base, hunter);
		edit.OnClick_TroopOut();
		Settle();
		Assert.Equal(new List<ulong> { 11, 12 }, Deck(NTroopsNo.TroopsNo_1));
		Assert.Equal(NTroopsNo.TroopsNo_None, hunter.GetTroopNo(TroopType.Troop_Base));

		// The troop-in button over slot 3, with the hero selected.
		NHeroTroopInGui slot = new GameObject("TroopIn").AddComponent<NHeroTroopInGui>();
		slot.InitTroopIn(3, NTroopsNo.TroopsNo_1);
		NSession.sm_Session.SelectCardGuid = "13";
		slot.OnClick_TroopIn();
		Settle();
		Assert.Equal(new List<ulong> { 11, 12, 13 }, Deck(NTroopsNo.TroopsNo_1));
		Assert.Equal(3, hunter.GetDeckSlotPos(TroopType.Troop_Base, NTroopsNo.TroopsNo_1));
		Object.Destroy(slot.gameObject);
	}

	[Fact]
	public void AutoDeck_FillsAnEmptyDeckFromTheLastSlotWithDifferentHeroes()
	{
		NPanelAutoDeckDlg dlg = Open<NPanelAutoDeckDlg>(NConstants.NPanelAutoDeckDlg_Path);
		// The prefab's role icons, a row per formation and an icon per slot (a blank prefab's arrays are empty).
		dlg.m_AutoDeckTroopList = new NAutoDeckTroop[4];
		for (int row = 0; row < dlg.m_AutoDeckTroopList.Length; row++)
		{
			NAutoDeckTroop troop = new GameObject("Troop").AddComponent<NAutoDeckTroop>();
			troop.transform.SetParent(dlg.transform);
			troop.m_SpRol = new UISprite[5];
			for (int slot = 0; slot < troop.m_SpRol.Length; slot++)
				troop.m_SpRol[slot] = new GameObject("Rol").AddComponent<UISprite>();
			dlg.m_AutoDeckTroopList[row] = troop;
		}
		dlg.SelectedTroopsNo = NTroopsNo.TroopsNo_3;
		EngineHost.RunFrame();
		Assert.Empty(Deck(NTroopsNo.TroopsNo_3));

		dlg.OnClick_AutoDeckAll();
		Assert.True(GameFixture.RunUntil(() => m_Fixture.Server.ReceivedPackets.Contains("TroopsCardChangeAll") && !NSession.IsWait2S), "the deck was not sent");
		EngineHost.RunFrames(2);

		List<NCardInstance> deck = Troops.GetDeckCardList(TroopType.Troop_Base, NTroopsNo.TroopsNo_3);
		try
		{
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
			Close(dlg);
		}
	}

	[Fact]
	public void TroopBattlePointUpdate_SendsTheBestDeckBattlePoint()
	{
		NCardInstance hunter = Troops.FindCardInst(13UL);
		uint deck1 = Troops.GetBsetBattlePoint(null, TroopType.Troop_Base, NTroopsNo.TroopsNo_1, 0);
		Assert.True(deck1 > 0);
		// Taking a hero out lowers the deck's battle point, and the best deck is at least deck 1.
		Assert.True(Troops.GetBsetBattlePoint(hunter, TroopType.Troop_Base, NTroopsNo.TroopsNo_1, 0) < deck1);
		Assert.True(Troops.GetBsetBattlePoint(TroopType.Troop_Base) >= deck1);

		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopBattlePointUpdate(TroopType.Troop_Base, NTroopsNo.TroopsNo_1));
		Settle();
		Assert.Contains("TroopBattlePointUpdate", m_Fixture.Server.ReceivedPackets);
	}
}
