using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 19, shop: the shop info, purchases started the way the purchase dialog starts them
// (NPanelProductPurchaseGui.GlobalShopPurchanse), the ruby-to-gold exchange dialog, in-app billing
// (the billing stand-in never pays, so nothing is granted), and the trade market; answered by the
// game-server stand-in (replies/<Packet>.json), checked in NShopInven, NItemTradeInven, NItemInven and
// the user's wealth.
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
	}

	int Received(string packet)
	{
		lock (m_Fixture.Server.ReceivedPackets)
			return m_Fixture.Server.ReceivedPackets.Count(p => p == packet);
	}

	static NProductInstance Product(int index)
	{
		Run(NSession.sm_Session.Process_ShopInfo());
		NProductInstance product = Shop.FindProductInst(index);
		Assert.NotNull(product);
		return product;
	}

	[Fact]
	public void ShopInfoAndRubyPurchase_GiveTheProductForItsPrice()
	{
		NProductInstance gold = Product(20001);
		Assert.Equal(10u, User.Mileage);
		Assert.NotNull(Shop.FindCashProductInfo(40002));
		Assert.Null(Shop.FindCashProductInfo(20001));

		NPanelProductPurchaseGui.GlobalShopPurchanse(gold, false, null);
		Wait();

		Assert.Equal(950u, User.Ruby);
		Assert.Equal(110000, User.Gold);
	}

	[Fact]
	public void ShortRuby_SendsNoPurchase()
	{
		NProductInstance summon = Product(10102);
		uint ruby = User.Ruby;
		int sent = Received("ShopPurchase");
		User.Ruby = 100;
		try
		{
			NPanelProductPurchaseGui.GlobalShopPurchanse(summon, false, null);
			Wait();
			Assert.Equal(sent, Received("ShopPurchase"));
			Assert.Equal(100u, User.Ruby);
		}
		finally
		{
			User.Ruby = ruby;
		}
	}

	// A cash product goes to the store with the purchase id the game server gives; the store stand-in
	// never pays, so no purchase reaches the game server and nothing is granted.
	[Fact]
	public void CashPurchase_GoesToTheStoreAndGrantsNothingUnpaid()
	{
		NProductInstance rubies = Product(40002);
		uint ruby = User.Ruby;
		int asked = Received("ShopRequestPurchaseID");
		int purchases = Received("ShopPurchase") + Received("ShopRequestPurchaseCheck");

		NPanelProductPurchaseGui.GlobalShopPurchanse(rubies, false, null);
		Wait();
		EngineHost.RunFrames(300);

		Assert.Equal(asked + 1, Received("ShopRequestPurchaseID"));
		Assert.Equal(purchases, Received("ShopPurchase") + Received("ShopRequestPurchaseCheck"));
		Assert.Equal(ruby, User.Ruby);
	}

	// The store's order checked with the game server: while the server has had no payment notice it
	// is checked again every 5 seconds, three times, and then given up, with nothing granted.
	[Fact]
	public void PurchaseCheckWithoutPayment_IsRetriedThreeTimesAndGrantsNothing()
	{
		uint ruby = User.Ruby;
		long gold = User.Gold;
		int checks = Received("ShopRequestPurchaseCheck");

		Run(NSession.sm_Session.Process_ShopRequestPurchaseCheck("order-1"));
		Assert.True(GameFixture.RunUntil(() => Received("ShopRequestPurchaseCheck") == checks + 4 && !NSession.IsWait2S, 3000));
		EngineHost.RunFrames(400);

		Assert.Equal(checks + 4, Received("ShopRequestPurchaseCheck"));
		Assert.Equal(ruby, User.Ruby);
		Assert.Equal(gold, User.Gold);
	}

	[Fact]
	public void ExchangeGold_BuysTheMissingGoldWithRuby()
	{
		User.Gold = 1000;
		// 1250 gold needed, 1000 held: 250 short buys one ruby's worth.
		int use, get;
		NExchangeWealthDlg.ExchangeWealth(WealthType.Ruby, WealthType.Gold, 1250, out use, out get);
		Assert.Equal(1, use);
		Assert.Equal(NConstantsCS.BasicExchangeRate.GOLD, get);

		NExchangeWealthDlg.OpenMessageBox(WealthType.Ruby, WealthType.Gold, 1250);
		NExchangeWealthDlg.sm_EWMessageBox.GetComponent<NExchangeWealthDlg>().OnClick_Exchange();
		Wait();

		Assert.Equal(200000, User.Gold);
		Assert.Equal(900u, User.Ruby);
	}

	// A package sold once: its panel's buy button is off once the shop info, asked again after the
	// purchase, counts it bought.
	[Fact]
	public void OnceOnlyPackage_IsNotForSaleAfterItsPurchase()
	{
		Product(40001);
		NPackageProductLimit panel = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("NPackageProductLimit"))).AddComponent<NPackageProductLimit>();
		panel.Init(new NetEventInfo { eventNum = 40001 });
		Assert.True(panel.m_BtnBuy.enabled);
		int infos = Received("ShopProductInfo");

		m_Fixture.Server.SetReply("ShopProductInfo", "{ \"mileage\": 10, \"shopInfo\": [ { \"ProductId\": 40001, \"BuyCount\": 1 } ] }");
		try
		{
			panel.OnClick_Buy();
			Assert.True(GameFixture.RunUntil(() => Received("ShopProductInfo") == infos + 1 && !NSession.IsWait2S));
		}
		finally
		{
			m_Fixture.Server.SetReply("ShopProductInfo", null);
		}
		panel.UpdateGui();
		Assert.False(panel.m_BtnBuy.enabled);
		UnityEngine.Object.Destroy(panel.gameObject);
		Run(NSession.sm_Session.Process_ShopInfo());
	}

	// A hero summon bought in the summon shop: the hero joins the cards and the lottery scene shows
	// it; closing it goes back to the shop, and the shop back to the lobby.
	[Fact]
	public void SummonShopPurchase_ShowsTheSummonedHeroInTheLottery()
	{
		Assert.True(GameFixture.RunUntil(() => NScreenFadeGui.sm_Instance == null));
		NLobbyManager.sm_Instance.ChangeToSummonShop();
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_SummonShop, 3000), "the summon shop was not entered");
		Wait();

		m_Fixture.Server.SetReply("ShopPurchase", "{ \"after_jewel\": 700, \"after_gold\": 100000, \"after_honor\": 100, \"after_diamond\": 500, \"after_mileage\": 11, " +
			"\"packages\": [ { \"RewardReposit\": 1, \"RewardIndex\": 2, \"RewardGuid\": 51001, \"RewardCount\": 1 } ], \"eventInfo\": [] }");
		try
		{
			NPanelProductPurchaseGui.GlobalShopPurchanse(Shop.FindProductInst(10102), false, null);
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Lottery, 3000), "the lottery was not shown");
		}
		finally
		{
			m_Fixture.Server.SetReply("ShopPurchase", null);
		}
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
		NCardTroopInven.sm_Instance.TroopDic.Withdraw(51001);
	}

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

	[Fact]
	public void TradeMarket_RegisterThenTakeBackCancelledSoldAndExpired()
	{
		NItemInstance sword = new NItemInstance(new NItemInfo { item_seq = 6201, item_index = 100101, item_count = 1, tradableCount = 3 });
		NItemInven.sm_Instance.AddItemInst(sword);

		Run(NSession.sm_Session.Process_TradeProductRegister("6201", 1500, NTradeDayType.Day_3));
		Assert.Equal(99500, User.Gold);
		Assert.Null(NItemInven.sm_Instance.FindItemInst("6201"));
		NetTradeProductInfo listed;
		Assert.True(Trade.FindMyItemTradeInfo("604", out listed));
		// Listed for three days; the listing uses one of the item's trades.
		Assert.InRange((listed.ExpireDate - NSession.sm_Session.GetServerTimeNow()).TotalDays, 2.99, 3.0);
		Assert.Equal(2, listed.ItemInfo.tradableCount);

		Run(NSession.sm_Session.Process_TradeProductMyList());
		Assert.Equal(new[] { "601", "602", "603" }, Trade.m_MyItemTradeMap.Keys.OrderBy(k => k));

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
}
