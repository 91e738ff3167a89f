using System;
using UnityEngine;
using Xunit;

// Job 22, mini-games: the coin dozer of the coin dozer event, entered from the lobby's event dialog; a tap on the board
// drops one of the event's coins, and the coins played are synced with the game server (EventCoindozer, answered by
// replies/EventCoindozer.json) when the player leaves, then the game goes back to the lobby.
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


	[Fact]
	public void CoinDozer_FromTheEventDialog_DropsACoinAndSyncsOnLeaving()
	{
		// The day's display gives the running events: the coin dozer's holds 10 coins, no star.
		LobbyTests.SendDisplay();
		NEventDlg events = LobbyTests.OpenEvents();
		try
		{
			LobbyTests.EventTab(events, NEventType.CoinDozer).GetComponent<NEventCoinDozerGui>().OnClick_Shotcut();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_CoinDozer, 3000), "the coin dozer was not entered");
			NCoinDozerManager dozer = NCoinDozerManager.sm_CoinDozerManager;
			Assert.Equal(10, dozer.NorCoin);

			// The board's lamps light one by one up to the coins held; a tap on the board takes a lamp and a coin, and
			// drops the coin there. Spending more than held is refused.
			Assert.True(GameFixture.RunUntil(() => Array.TrueForAll(dozer.m_CoinLightList, l => l.activeSelf), 300));
			int coins = dozer.m_CoinPlatform.GetComponentsInChildren<NCoin>().Length;
			UICamera.lastTouchPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);
			NSceneCoinDozerRootGui.sm_Instance.OnClick_SpawnCoin();
			Assert.Equal(coins + 1, dozer.m_CoinPlatform.GetComponentsInChildren<NCoin>().Length);
			Assert.Equal(9, dozer.NorCoin);
			Assert.False(dozer.AddCoin(NCoinDozerManager.NCoinType.NormalCoin, -10));

			// Leaving sends what was played before asking; the event then holds the server's count.
			int synced = m_Fixture.Received("EventCoindozer");
			NSceneCoinDozerRootGui.sm_Instance.ChangeToPreSceneStage();
			Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "the coins were not synced");
			Assert.Equal(synced + 1, m_Fixture.Received("EventCoindozer"));
			NetEventInfo coinEvent = NEventInven.sm_Instance.GetEnableEvent(NEventType.CoinDozer);
			Assert.Equal(9, coinEvent.UserData1);
			Assert.Equal(1, coinEvent.UserData2);
			NMessageBoxYesNo.sm_Instance.OnClick_Yes();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Lobby, 5000), "the lobby was not reached again");
			Assert.Null(NCoinDozerManager.sm_CoinDozerManager);
		}
		finally
		{
			if (NEventDlg.sm_Instance != null)
				NEventDlg.sm_Instance.OnClick_Close();
			if (NMessageBoxYesNo.sm_Instance != null)
				NMessageBoxYesNo.sm_Instance.OnClick_No();
			if (NCoinDozerManager.sm_CoinDozerManager != null)
			{
				NCoinDozerManager.sm_CoinDozerManager.ExeChangeToPreSceneStage();
				GameHost.RunToStage(NSceneStage.SceneStage_Lobby, 5000);
			}
			GameFixture.RunUntil(() => false, 2);
			LobbyTests.SendDisplay();
		}
	}
}
