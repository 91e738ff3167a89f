using System;
using Xunit;

// Job 22, mini-games: the coin dozer of the coin dozer event, entered from the lobby; the coins played
// are synced with the game server (EventCoindozer, answered by replies/EventCoindozer.json) when the
// player leaves, then the game goes back to the lobby.
[Collection("Game")]
public class MiniGameTests
{
	readonly GameFixture m_Fixture;

	public MiniGameTests(GameFixture fixture)
	{
		m_Fixture = fixture;
		// Each test starts once the game has had the answers to what it asked before.
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "the packet was not answered");
	}

	int Received(string packet)
	{
		lock (m_Fixture.Server.ReceivedPackets)
			return m_Fixture.Server.ReceivedPackets.FindAll(p => p == packet).Count;
	}

	[Fact]
	public void CoinDozer_SpendsTheEventsCoinsAndSyncsThemOnLeaving()
	{
		// The running coin dozer event, as the event list gives it: 10 coins, no star.
		NEventInven.sm_Instance.SetEventInfo(new NetEventInfo { eventNum = 3, eventType = NEventType.CoinDozer, rewardId = 1,
			beginDate = new DateTime(2024, 1, 1), endDate = new DateTime(2030, 12, 31), UserData1 = 10 });
		NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_CoinDozer);
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_CoinDozer, 3000), "the coin dozer was not entered");
		NCoinDozerManager dozer = NCoinDozerManager.sm_CoinDozerManager;
		Assert.Equal(10, dozer.NorCoin);

		// The board's lamps light one by one up to the coins held; a tap on the board takes a lamp and
		// a coin. Spending more than held is refused.
		Assert.True(GameFixture.RunUntil(() => Array.TrueForAll(dozer.m_CoinLightList, l => l.activeSelf), 300));
		Assert.True(dozer.UseCoinLight());
		Assert.True(dozer.AddCoin(NCoinDozerManager.NCoinType.NormalCoin, -1));
		Assert.False(dozer.AddCoin(NCoinDozerManager.NCoinType.NormalCoin, -10));
		Assert.Equal(9, dozer.NorCoin);

		// Leaving sends what was played before asking; the event then holds the server's count.
		int synced = Received("EventCoindozer");
		NSceneCoinDozerRootGui.sm_Instance.ChangeToPreSceneStage();
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "the coins were not synced");
		Assert.Equal(synced + 1, Received("EventCoindozer"));
		NetEventInfo coinEvent = NEventInven.sm_Instance.GetEnableEvent(NEventType.CoinDozer);
		Assert.Equal(9, coinEvent.UserData1);
		Assert.Equal(1, coinEvent.UserData2);

		NMessageBoxYesNo.sm_Instance.OnClick_Yes();
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Lobby, 5000), "the lobby was not reached again");
		Assert.Null(NCoinDozerManager.sm_CoinDozerManager);
	}
}
