using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Job 19, shop: the shop, the summon shop and the package shop entered from the lobby's buttons, a product's row and the
// purchase dialog's yes (NPanelProductPurchaseGui), a package shop's tab and its page, the lottery that shows a summon,
// in-app billing (the billing stand-in never pays, so nothing is granted), the ruby-to-gold exchange asked for by a gold
// shortfall, and the trade market entered from the lobby manager; answered by the game-server stand-in
// (replies/<Packet>.json), checked in NShopInven, NItemTradeInven, NItemInven and the user's wealth. Each case goes back
// to the lobby with no dialog open.
[Collection("Game")]
public class ShopTests
{
	readonly GameFixture m_Fixture;

	public ShopTests(GameFixture fixture)
	{
		m_Fixture = fixture;
		// Each test starts once the game has had the answers to what it asked before.
		Wait();
	}

	static NShopInven Shop { get { return NShopInven.sm_Instance; } }
	static NItemTradeInven Trade { get { return NItemTradeInven.sm_Instance; } }
	static NUserInstance User { get { return NUserInstance.sm_Instance; } }

	static void Run(IEnumerator process)
	{
		NSession.sm_Session.StartCoroutine(process);
		Wait();
	}

	static void Wait()
	{
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "the packet was not answered");
		EngineHost.RunFrames(2);
	}


	static void Enter(Action tap, NSceneStage stage)
	{
		Assert.True(GameFixture.RunUntil(() => NScreenFadeGui.sm_Instance == null));
		tap();
		Assert.True(GameHost.RunToStage(stage, 3000), stage + " was not entered");
		Wait();
	}

	// The shop, entered from the lobby's shop button, which asks for the shop info; the page's tab tapped.
	static NSceneShopRootGui EnterShop(NShopPage page)
	{
		Shop.DirtyFlag = true;
		Enter(() => NSceneLobbyRootGui.sm_Instance.ChangeToShop(), NSceneStage.SceneStage_Shop);
		NSceneShopRootGui root = NSceneShopRootGui.m_Instance;
		root.m_ShopButtonList[(int)page].value = true;
		root.OnChangeToggle_ShopPage((int)page);
		return root;
	}

	// The purchase dialog of the page's product (one a page here), as its row's buy button opens it.
	static NPanelProductPurchaseGui OpenProduct(NSceneShopRootGui root)
	{
		root.m_ShopProductFrameGui.mGrid.GetComponentsInChildren<NShopProductGui>().Single().OnClick_Purchase();
		EngineHost.RunFrames(2);
		Assert.NotNull(NPanelProductPurchaseGui.sm_Instance);
		return NPanelProductPurchaseGui.sm_Instance;
	}

	// Closes what the case left open and leaves for the lobby, from wherever it is.
	static void BackToLobby()
	{
		GameFixture.BackToLobby();
		Assert.True(NPanelProductPurchaseGui.sm_Instance == null, "the purchase dialog was left open");
	}

	[Fact]
	public void ShopInfoAndGoldPurchase_GiveTheProductForItsRubies()
	{
		int infos = m_Fixture.Received("ShopProductInfo");
		try
		{
			NSceneShopRootGui root = EnterShop(NShopPage.ShopPage_Gold);
			Assert.Equal(infos + 1, m_Fixture.Received("ShopProductInfo"));
			Assert.Equal(10u, User.Mileage);
			Assert.NotNull(Shop.FindCashProductInfo(40002));
			Assert.Null(Shop.FindCashProductInfo(20001));

			OpenProduct(root).OnClick_Yes();
			Wait();

			Assert.Equal(950u, User.Ruby);
			Assert.Equal(110000, User.Gold);
		}
		finally
		{
			BackToLobby();
		}
	}

	// The summon shop's hero summon with too few rubies sends no purchase.
	[Fact]
	public void ShortRuby_SendsNoPurchase()
	{
		uint ruby = User.Ruby;
		User.Ruby = 100;
		try
		{
			Enter(() => NSceneLobbyRootGui.sm_Instance.ChangeToSummonShop(), NSceneStage.SceneStage_SummonShop);
			int sent = m_Fixture.Received("ShopPurchase");
			NSceneSummonShopRootGui.m_Instance.OnClick_PurchaseProduct(10102);
			EngineHost.RunFrames(2);
			NPanelProductPurchaseGui.sm_Instance.OnClick_Yes();
			Wait();

			Assert.Equal(sent, m_Fixture.Received("ShopPurchase"));
			Assert.Equal(100u, User.Ruby);
		}
		finally
		{
			User.Ruby = ruby;
			BackToLobby();
		}
	}

	// A cash product goes to the store with the purchase id the game server gives; the store stand-in never pays, so
	// no purchase reaches the game server and nothing is granted.
	[Fact]
	public void CashPurchase_GoesToTheStoreAndGrantsNothingUnpaid()
	{
		DateTime birthday = User.BaseInfo.birthday;
		User.BaseInfo.birthday = new DateTime(1990, 1, 1);
		try
		{
			NSceneShopRootGui root = EnterShop(NShopPage.ShopPage_Ruby);
			uint ruby = User.Ruby;
			int asked = m_Fixture.Received("ShopRequestPurchaseID");
			int purchases = m_Fixture.Received("ShopPurchase") + m_Fixture.Received("ShopRequestPurchaseCheck");

			OpenProduct(root).OnClick_Yes();
			Wait();
			EngineHost.RunFrames(300);

			Assert.Equal(asked + 1, m_Fixture.Received("ShopRequestPurchaseID"));
			Assert.Equal(purchases, m_Fixture.Received("ShopPurchase") + m_Fixture.Received("ShopRequestPurchaseCheck"));
			Assert.Equal(ruby, User.Ruby);
		}
		finally
		{
			User.BaseInfo.birthday = birthday;
			BackToLobby();
		}
	}

	// The store's order checked with the game server (as the store's payment notice starts it; the store stand-in
	// gives none): while the server has had no payment notice it is checked again every 5 seconds, three times, and
	// then given up, with nothing granted.
	[Fact]
	public void PurchaseCheckWithoutPayment_IsRetriedThreeTimesAndGrantsNothing()
	{
		uint ruby = User.Ruby;
		long gold = User.Gold;
		int checks = m_Fixture.Received("ShopRequestPurchaseCheck");

		Run(NSession.sm_Session.Process_ShopRequestPurchaseCheck("order-1"));
		Assert.True(GameFixture.RunUntil(() => m_Fixture.Received("ShopRequestPurchaseCheck") == checks + 4 && !NSession.IsWait2S, 3000));
		EngineHost.RunFrames(400);

		Assert.Equal(checks + 4, m_Fixture.Received("ShopRequestPurchaseCheck"));
		Assert.Equal(ruby, User.Ruby);
		Assert.Equal(gold, User.Gold);
	}

	// Registering a mercenary with too little gold asks for the missing gold in rubies first (250 short buys one ruby's
	// worth); the exchange then goes on with the registration.
	[Fact]
	public void ExchangeGold_BuysTheMissingGoldWithRubyAndGoesOn()
	{
		User.Gold = 750;
		User.Ruby = 1000;
		try
		{
			NSceneLobbyRootGui.sm_Instance.OnClick_Mecenary();
			Wait();
			NMercenaryDlg dlg = NMercenaryDlg.sm_Instance;
			dlg.OnClick_Tab((int)NMercenaryDlg.RestoreGui.Regist);
			dlg.OnClick_Tab((int)NMercenaryDlg.RestoreGui.Hire);
			dlg.OnClick_Tab((int)NMercenaryDlg.RestoreGui.Regist);
			Wait();
			dlg.m_NHeroDeckInvenGui.mGrid.GetComponentsInChildren<NUpdateCardInstInfo>().First(c => c.Card_Inst != null && c.Card_Inst.Card_Seq == 12).OnClick_Pic();
			dlg.OnClick_RegistMercenary();
			EngineHost.RunFrames(2);
			NOkPriceDlg.sm_Instance.OnClick_Ok();
			EngineHost.RunFrames(2);

			int use, get;
			NExchangeWealthDlg.ExchangeWealth(WealthType.Ruby, WealthType.Gold, NConstantsCS.Mercenary.REGIST_PRICE, out use, out get);
			Assert.Equal(1, use);
			Assert.Equal(NConstantsCS.BasicExchangeRate.GOLD, get);
			int registers = m_Fixture.Received("MercenaryRegister");
			NExchangeWealthDlg.sm_EWMessageBox.GetComponent<NExchangeWealthDlg>().OnClick_Exchange();
			Wait();

			Assert.Equal(900u, User.Ruby);
			Assert.Equal(registers + 1, m_Fixture.Received("MercenaryRegister"));
			Assert.Equal(99000, User.Gold);
		}
		finally
		{
			BackToLobby();
		}
	}

	// The package shop from the lobby's package button: a tab for each package on sale (the adventure and level packages,
	// the daily ruby and the seven-day package), opening on the tab last shown (the daily ruby); the seven-day tab tapped,
	// its page buys it once for rubies, then its first day's reward is taken.
	[Fact]
	public void SevenDayPackage_IsBoughtOnceThenItsDayRewardTaken()
	{
		User.Ruby = 1000;
		NShopPackageInven.sm_Instance.LastTabIndex = 40101;
		// Sold once the stage the contents data names (1002) is cleared.
		uint cleared = User.BaseInfo.highest_clear_advstage_index;
		User.BaseInfo.highest_clear_advstage_index = 1002;
		m_Fixture.Server.SetReply("ShopPurchase", "{ \"after_jewel\": 700, \"after_gold\": 100000, \"after_honor\": 100, \"after_diamond\": 500, \"after_mileage\": 10, " +
			"\"productInfo\": { \"ProductId\": 40102, \"BuyCount\": 1 }, \"attendanceInfo\": { \"AttendenceIndex\": 6, \"Day\": 1, \"Attendence\": 1 }, " +
			"\"packages\": [], \"eventInfo\": [] }");
		// A package sold a limited number of times asks for the shop info again after its purchase.
		m_Fixture.Server.SetReply("ShopProductInfo", "{ \"mileage\": 10, \"shopInfo\": [ { \"ProductId\": 40102, \"BuyCount\": 1 } ] }");
		try
		{
			Enter(() => NSceneLobbyRootGui.sm_Instance.OnClick_PackageShop(), NSceneStage.SceneStage_ShopPackage);
			NSceneShopPackageRootGui root = NSceneShopPackageRootGui.sm_Instance;
			NPackageTabGui[] tabs = root.GetComponentsInChildren<NPackageTabGui>();
			Assert.Equal(4, tabs.Length);
			Assert.Equal(40101, root.PackageRuvyGui.Index);
			Assert.True(root.PackageRuvyGui.gameObject.activeInHierarchy);

			tabs[3].GetComponent<UIToggle>().OnClick();
			NPackageAttendanceGui page = root.PackageAttendanceGui;
			Assert.False(root.PackageRuvyGui.gameObject.activeInHierarchy);
			Assert.True(page.m_BtnBuy_7Day.enabled);

			page.OnClick_Buy();
			Wait();
			Assert.Equal(700u, User.Ruby);
			Assert.Equal(1, Shop.FindProductInst(40102).BaseInfo.BuyCount);
			Assert.False(page.m_BtnBuy_7Day.enabled);

			NPackageAttendanceConditionGui day1 = page.m_FrameReward.mGrid.GetComponentsInChildren<NPackageAttendanceConditionGui>().First();
			Assert.True(day1.m_ObjGet.activeSelf);
			day1.OnClick_Get();
			Wait();
			Assert.Equal(101000, User.Gold);
			Assert.True(day1.m_TxGetComplete.gameObject.activeSelf);
		}
		finally
		{
			User.BaseInfo.highest_clear_advstage_index = cleared;
			m_Fixture.Server.SetReply("ShopPurchase", null);
			m_Fixture.Server.SetReply("ShopProductInfo", null);
			Run(NSession.sm_Session.Process_ShopInfo());
			BackToLobby();
		}
	}

	// The package shop opens on its first tab, the adventure package (bought): a row for each of its goals, the met one's
	// reward taken from its row; the level package's tab shows its own goals.
	[Fact]
	public void AchievementPackages_ShowTheirGoalsAndGiveAMetGoalsReward()
	{
		User.Ruby = 1000;
		NShopPackageInven.sm_Instance.LastTabIndex = 0;
		NAchieveInven.sm_Instance.Clear();
		Assert.True(NAchieveInven.sm_Instance.Request_AchieveList());
		Wait();
		// The adventure package bought before, as the server's shop info tells (billing here answers unpaid).
		JsonNode info = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "replies", "ShopProductInfo.json")));
		info["shopInfo"].AsArray().Add(new JsonObject { ["ProductId"] = 40201, ["BuyCount"] = 1 });
		m_Fixture.Server.SetReply("ShopProductInfo", info.ToJsonString());
		NShopInven.sm_Instance.DirtyFlag = true;
		NShopInven.sm_Instance.Request_ShopInfo();
		Wait();
		// The server's answer marks goal 90001 rewarded and gives its 20 rubies.
		m_Fixture.Server.SetReply("TakeAchievementReward", "{ \"achievement\": { \"deleteList\": [], \"updateRawData\": \"CggIkb8FGAIgAQ==\" }, " +
			"\"packages\": [ { \"RewardReposit\": 4, \"RewardCount\": 20, \"FinalCount\": 1020 } ] }");
		try
		{
			Enter(() => NSceneLobbyRootGui.sm_Instance.OnClick_PackageShop(), NSceneStage.SceneStage_ShopPackage);
			NSceneShopPackageRootGui root = NSceneShopPackageRootGui.sm_Instance;
			NPackageTabGui[] tabs = root.GetComponentsInChildren<NPackageTabGui>();
			NPackageAdvantureGui page = root.PackageAdvantureGui;
			Assert.Equal(40201, page.Index);
			Assert.True(page.m_ObjAdvanture.activeSelf);
			Assert.True(tabs[0].m_ObjNewMark.activeSelf);
			NPackageAdvantureConditionGui[] rows = page.m_FrameReward.mGrid.GetComponentsInChildren<NPackageAdvantureConditionGui>();
			Assert.Equal(new[] { 90001, 90002 }, rows.Select(r => r.ArchiveData.m_AchieveDataIndex));
			Assert.True(rows[0].m_ObjGet.activeSelf);
			Assert.True(rows[1].m_ObjGetDisable.activeSelf);

			rows[0].OnClick_Get();
			Wait();
			Assert.Equal(1020u, User.Ruby);
			Assert.Equal(NAchieveState.Rewarded, NAchieveInven.sm_Instance.FindAchieveInstances(90001).State);
			Assert.True(page.m_FrameReward.mGrid.GetComponentsInChildren<NPackageAdvantureConditionGui>()[0].m_TxGetComplete.gameObject.activeSelf);

			// A goal whose reward names a representative item shows that item alone.
			NDataManager.sm_Instance.FindRewardData(3002).m_RepresentativeItemIndex = 8100;
			tabs[1].GetComponent<UIToggle>().OnClick();
			Assert.Equal(40202, page.Index);
			Assert.True(page.m_ObjLevel.activeSelf);
			rows = page.m_FrameReward.mGrid.GetComponentsInChildren<NPackageAdvantureConditionGui>();
			Assert.Equal(new[] { 90101, 90102 }, rows.Select(r => r.ArchiveData.m_AchieveDataIndex));
			Assert.Single(rows[0].m_GridReward.GetComponentsInChildren<NPackageRewardGui>());
		}
		finally
		{
			NDataManager.sm_Instance.FindRewardData(3002).m_RepresentativeItemIndex = 0;
			m_Fixture.Server.SetReply("TakeAchievementReward", null);
			m_Fixture.Server.SetReply("ShopProductInfo", null);
			NAchieveInven.sm_Instance.Clear();
			BackToLobby();
		}
	}

	// A hero summon bought in the summon shop: the hero joins the cards and the lottery scene shows it; closing it goes
	// back to the shop, and the shop back to the lobby.
	[Fact]
	public void SummonShopPurchase_ShowsTheSummonedHeroInTheLottery()
	{
		User.Ruby = 1000;
		m_Fixture.Server.SetReply("ShopPurchase", "{ \"after_jewel\": 700, \"after_gold\": 100000, \"after_honor\": 100, \"after_diamond\": 500, \"after_mileage\": 11, " +
			"\"packages\": [ { \"RewardReposit\": 1, \"RewardIndex\": 2, \"RewardGuid\": 51001, \"RewardCount\": 1 } ], \"eventInfo\": [] }");
		try
		{
			Enter(() => NSceneLobbyRootGui.sm_Instance.ChangeToSummonShop(), NSceneStage.SceneStage_SummonShop);
			NSceneSummonShopRootGui.m_Instance.OnClick_PurchaseProduct(10102);
			EngineHost.RunFrames(2);
			NPanelProductPurchaseGui.sm_Instance.OnClick_Yes();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Lottery, 3000), "the lottery was not shown");

			NCardInstance hero = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(51001);
			Assert.Equal(2u, hero.m_CardIndex);
			Assert.Equal(700u, User.Ruby);
			Assert.True(GameFixture.RunUntil(() => NSceneLotteryRootGui.sm_Instance.m_CardInfo.Card_Inst != null, 600));
			Assert.Equal(2u, NSceneLotteryRootGui.sm_Instance.m_CardInfo.Card_Inst.m_CardIndex);

			Assert.True(GameFixture.RunUntil(() => NScreenFadeGui.sm_Instance == null));
			NSceneLotteryRootGui.sm_Instance.OnClick_Close();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_SummonShop, 3000), "the summon shop was not shown again");
			Assert.Empty(Shop.m_TryShopCards);
			Assert.True(GameFixture.RunUntil(() => NScreenFadeGui.sm_Instance == null));
			NSceneSummonShopRootGui.m_Instance.OnClick_ChangePreStage();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Lobby, 5000), "the lobby was not reached again");
		}
		finally
		{
			m_Fixture.Server.SetReply("ShopPurchase", null);
			NCardTroopInven.sm_Instance.TroopDic.Withdraw(51001);
			BackToLobby();
		}
	}

	// The market's browsing, search and buying have no screen that sends them: the session's calls are the start.
	[Fact]
	public void TradeMarket_BrowseSearchAndBuy()
	{
		Run(NSession.sm_Session.Process_TradeProductList(NItemTradeCategory.None, NItemGrade.ItemGrade_None, NTradeFilterType.Price, NTradeFilterOrderType.ASC, 0, 20));
		Assert.Equal(2, Trade.m_ProductCount);
		Assert.Equal(new[] { "501", "502" }, Trade.m_ItemTradeProductMap.Keys.OrderBy(k => k));

		// A search starts a new result set.
		Run(NSession.sm_Session.Process_TradeProductSearch(100101, NTradeFilterType.Price, NTradeFilterOrderType.ASC, 0, 20));
		Assert.Equal(new[] { "501" }, Trade.m_ItemTradeProductMap.Keys);

		Run(NSession.sm_Session.Process_TradeProductBuy("501"));
		Assert.Equal(97000, User.Gold);
		Assert.Empty(Trade.m_ItemTradeProductMap);
	}

	// An item of the inventory tapped on the market's my-trade tab is listed for the price typed; the listings are then
	// taken back cancelled, sold (the profit) and expired (the latter have no screen that sends them).
	[Fact]
	public void TradeMarket_RegisterThenTakeBackCancelledSoldAndExpired()
	{
		NItemInstance sword = new NItemInstance(new NItemInfo { item_seq = 6201, item_index = 100101, item_count = 1, tradableCount = 3 });
		NItemInven.sm_Instance.AddItemInst(sword);
		try
		{
			Enter(() => NLobbyManager.sm_Instance.ChangeToTrade(), NSceneStage.SceneStage_ItemTrade);
			NSceneItemTradeRootGui root = NSceneItemTradeRootGui.sm_Instance;
			root.OnClick_TabMyTrade();
			Wait();
			Assert.Equal(new[] { "601", "602", "603" }, Trade.m_MyItemTradeMap.Keys.OrderBy(k => k));

			// The sword tapped in the inventory, its price typed, three days kept.
			NPanelItemInvenGui.sm_Instance.mGrid.GetComponentsInChildren<NUpdateItemInfo>().First(c => c.Item_Inst == sword).OnClick_ItemDetail();
			root.m_InputPrice.value = "1500";
			root.m_TradeDay = NTradeDayType.Day_3;
			root.OnClick_Register();
			Wait();

			Assert.Equal(99500, User.Gold);
			Assert.Null(NItemInven.sm_Instance.FindItemInst("6201"));
			NetTradeProductInfo listed;
			Assert.True(Trade.FindMyItemTradeInfo("604", out listed));
			// Listed for three days; the listing uses one of the item's trades.
			Assert.InRange((listed.ExpireDate - NSession.sm_Session.GetServerTimeNow()).TotalDays, 2.99, 3.0);
			Assert.Equal(2, listed.ItemInfo.tradableCount);

			Run(NSession.sm_Session.Process_TradeProductMyList());
			Run(NSession.sm_Session.Process_TradeProductCancle("601"));
			Run(NSession.sm_Session.Process_TradeProductProfit("602"));
			Assert.Equal(99500 + 3600, User.Gold);
			Run(NSession.sm_Session.Process_TradeProductGetExpireProduct("603"));

			Assert.Empty(Trade.m_MyItemTradeMap);
			NItemInstance ring = NItemInven.sm_Instance.FindItemInst("6101");
			NItemInstance expired = NItemInven.sm_Instance.FindItemInst("6103");
			Assert.Equal(100501, ring.m_ItemIndex);
			Assert.Equal(100101, expired.m_ItemIndex);
			Assert.Null(NItemInven.sm_Instance.FindItemInst("6102"));
			NItemInven.sm_Instance.RemoveItem(ring);
			NItemInven.sm_Instance.RemoveItem(expired);
		}
		finally
		{
			BackToLobby();
		}
	}
}
