using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 20, achievements, collection and books: the lobby's achievement dialog (its list and a row's reward), the
// survey event button that completes an achievement the server is told of, the collection dialog's take and the hero
// book screen with the card library, and the practice its card detail leads to (job 22); answered by the game-server
// stand-in (replies/<Packet>.json). Each case goes back to the lobby with no dialog open.
[Collection("Game")]
public class AchievementTests
{
	readonly GameFixture m_Fixture;
	readonly LobbyTests m_Lobby;

	public AchievementTests(GameFixture fixture)
	{
		m_Fixture = fixture;
		m_Lobby = new LobbyTests(fixture);
		// Each test starts once the game has had the answers to what it asked before.
		Wait();
	}

	static NAchieveInven Achieve { get { return NAchieveInven.sm_Instance; } }

	static void Wait()
	{
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "the packet was not answered");
		EngineHost.RunFrames(2);
	}

	// The list fetched again, as on a new day.
	static void LoadList()
	{
		Achieve.Clear();
		Assert.True(Achieve.Request_AchieveList());
		Wait();
	}

	// The lobby's achievement button: the dialog asks for the list on opening and draws its rows (the daily tab).
	[Fact]
	public void AchieveListAndTakeReward_GiveTheRewardAndMarkItTaken()
	{
		Achieve.Clear();
		NAchieveDlgGui dlg = null;
		try
		{
			NSceneLobbyRootGui.sm_Instance.OnClick_AchieveDlg();
			EngineHost.RunFrame();
			Wait();
			dlg = NAchieveDlgGui.sm_Instance;
			NAchieveObjectGui row = dlg.mGrid.GetComponentsInChildren<NAchieveObjectGui>().Single();
			NAchieveInven.AchieveInstance daily = row.Unit;
			Assert.Equal(20001u, daily.Data_ID);
			Assert.Equal(NAchieveState.Complete, daily.State);
			Assert.Equal(NAchieveState.Complete, Achieve.FindAchieveInstances(10001).State);
			Assert.Equal(3u, Achieve.FindAchieveInstances(10001).Count);
			Assert.True(Achieve.IsRemainAchieveComplete);

			row.OnClick_TakeReward();
			Wait();

			Assert.Equal(NAchieveState.Rewarded, Achieve.FindAchieveInstances(20001).State);
			Assert.Equal(1020u, NUserInstance.sm_Instance.Ruby);
		}
		finally
		{
			if (NAchieveRewardResultDlg.sm_Instance != null)
				NAchieveRewardResultDlg.sm_Instance.OnClick_Close();
			if (dlg != null)
				dlg.OnClick_Close();
			EngineHost.RunFrames(2);
			Assert.True(NAchieveDlgGui.sm_Instance == null, "the achievement dialog was left open");
		}
	}

	// The lobby's survey event completes the survey achievement, which the game reports to the server itself.
	[Fact]
	public void SurveyEvent_CompletesTheSurveyAchievementAndReportsIt()
	{
		LoadList();
		Assert.Equal(NAchieveState.None, Achieve.FindAchieveInstances(40001).State);
		m_Lobby.ForgetReceived();

		NSceneLobbyRootGui.sm_Instance.OnClick_SurvayEvent();
		Wait();

		Assert.Equal(NAchieveState.Complete, Achieve.FindAchieveInstances(40001).State);
		Assert.True(m_Lobby.Received("AchievementForceComplete"));
	}

	// The game counts an achievement's progress itself: a stage-clear achievement completes at the first stage clear
	// after the user's adventure progress has reached its stage.
	[Fact]
	public void StageClear_CompletesTheAchievementOnceTheProgressReachesItsStage()
	{
		LoadList();
		NAchieveInven.AchieveInstance stage = Achieve.FindAchieveInstances(30001);
		Assert.Equal(NAchieveState.None, stage.State);
		int depth = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure);
		try
		{
			NUserInstance.sm_Instance.SetStageDepth(NStageDepth.Adventure, 0, false);
			Achieve.UpdateAchieveCondition(NAchieveDetailType.Adven_StageClear, 1001u);
			Assert.Equal(NAchieveState.None, stage.State);

			NUserInstance.sm_Instance.SetStageDepth(NStageDepth.Adventure, 1001, false);
			Achieve.UpdateAchieveCondition(NAchieveDetailType.Adven_StageClear, 1001u);
			Assert.Equal(NAchieveState.Complete, stage.State);
		}
		finally
		{
			NUserInstance.sm_Instance.SetStageDepth(NStageDepth.Adventure, depth, false);
		}
	}

	// The lobby's collection button: the dialog asks for the collection info and shows a row per collection; collection
	// 2 was taken before, collection 1 (heroes 1, 2 and 3, all owned) waits. A row tapped is chosen, and the chosen
	// collection 1 is taken.
	[Fact]
	public void Collection_TakesTheCollectionOfTheOwnedHeroes()
	{
		NCollectionInven collection = NCollectionInven.sm_Instance;
		collection.Clear();
		NCollectionDlg dlg = null;
		try
		{
			NSceneLobbyRootGui.sm_Instance.OnClick_OpenCollection();
			EngineHost.RunFrame();
			Wait();
			dlg = NCollectionDlg.sm_Instance;
			NCollectGroupGui[] rows = dlg.mGrid.GetComponentsInChildren<NCollectGroupGui>();
			NCollectGroupGui waiting = rows.Single(r => r.Data.m_Index == 1);
			NCollectGroupGui taken = rows.Single(r => r.Data.m_Index == 2);
			Assert.True(taken.m_Clear.activeSelf);
			Assert.True(waiting.m_TakeAble.activeSelf);
			NCollectObjGui[] slots = waiting.m_CollectObject.Where(s => s.gameObject.activeSelf).ToArray();
			Assert.Equal(new[] { 1, 2, 3 }, slots.Select(s => s.m_CardInfo.Card_Data.m_CardIndex));
			Assert.All(slots, s => Assert.True(s.m_Achieve.activeSelf));
			Assert.True(collection.m_NewReward);

			taken.OnClick_SelectGroup();
			Assert.True(taken.m_TgSelected.value);
			Assert.False(waiting.m_TgSelected.value);
			Assert.Equal("Collect_Name_2", dlg.m_TxSelectName.text);
			Assert.False(dlg.m_BtnTake.isEnabled);

			waiting.OnClick_SelectGroup();
			Assert.True(waiting.m_TgSelected.value);
			Assert.True(dlg.m_BtnTake.isEnabled);
			dlg.OnClick_Take();
			Wait();

			Assert.True(collection.IsTake(1));
			Assert.True(waiting.m_Clear.activeSelf);
			Assert.False(waiting.m_TakeAble.activeSelf);
			Assert.False(collection.m_NewReward);
			Assert.False(dlg.m_BtnTake.isEnabled);
		}
		finally
		{
			if (dlg != null)
				dlg.OnClick_Close();
			EngineHost.RunFrames(2);
			Assert.True(NCollectionDlg.sm_Instance == null, "the collection dialog was left open");
		}
	}

	// The lobby's book button: the book's card rows.
	static NUpdateCardInstInfo[] EnterBook()
	{
		Assert.True(GameFixture.RunUntil(() => NScreenFadeGui.sm_Instance == null));
		NSceneLobbyRootGui.sm_Instance.ChangeToBooks();
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Books, 3000), "the book was not entered");
		EngineHost.RunFrames(3);
		return NGameBooksRootGuiVer2.sm_Instance.m_UIGrid.GetComponentsInChildren<NUpdateCardInstInfo>();
	}

	// A card's row tapped in the book: its detail.
	static void OpenDetail(NUpdateCardInstInfo card)
	{
		Assert.True(GameFixture.RunUntil(() => NScreenFadeGui.sm_Instance == null));
		card.OnClick_Pic();
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_BooksDetail, 3000), "the card's detail was not opened");
		Assert.True(GameFixture.RunUntil(() => NScreenFadeGui.sm_Instance == null));
		EngineHost.RunFrames(3);
	}

	// The hero book, entered from the lobby's book button, shows the kings' cards marked by the card library that the
	// lobby asked for (heroes 1, 2 and 3 owned, 2 at its top level); a card tapped opens its detail, and back returns to
	// the book.
	[Fact]
	public void HeroBook_ShowsTheCardLibraryAndOpensACardsDetail()
	{
		Assert.Equal(new uint[] { 1, 2, 3 }, NUserInstance.sm_Instance.ExistedCardData.Keys.OrderBy(k => k));
		Assert.True(NUserInstance.sm_Instance.ExistedCardData[2].is_max_level);
		try
		{
			// The kings' kind: hero 1, owned, and heroes 4, 5 and 6 of its group, not.
			NUpdateCardInstInfo[] cards = EnterBook();
			Assert.Equal(new[] { 1, 4, 5, 6 }, cards.Select(c => c.Card_Data.m_CardIndex).OrderBy(i => i));
			NUpdateCardInstInfo card = cards.Single(c => c.Card_Data.m_CardIndex == 1);
			Assert.True(card.m_IsExist);
			Assert.False(cards.Single(c => c.Card_Data.m_CardIndex == 4).m_IsExist);

			OpenDetail(card);
			Assert.Equal(1, NSession.sm_Session.m_SelectCardDataIndex);

			NSceneBooksDetailRootGui.sm_Instance.OnClick_Back();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Books, 3000), "the book was not entered again");
		}
		finally
		{
			GameFixture.BackToLobby();
		}
	}

	// The practice of a card's detail in the book: the practice scene (the game view of its stage) opens with the card
	// on both sides of the field, and the battle begins.
	[Fact]
	public void BookPractice_SetsTheCardAgainstItself()
	{
		try
		{
			OpenDetail(EnterBook().Single(c => c.Card_Data.m_CardIndex == 1));
			NSceneBooksDetailRootGui.sm_Instance.Onclick_Practice();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_GameView, 3000), "the practice was not entered");
			NPracticeManager practice = NPracticeManager.sm_Instance;
			Assert.True(GameFixture.RunUntil(() => practice.m_GameState == NGameState.NGameState_BattleBegin), "the practice battle did not begin");

			Assert.Equal(1, practice.EnemyDeckList.Single().CardData.m_CardIndex);
			Assert.Equal(1, NDeckManager.sm_Instance.m_PlayerList.Single().m_Player.CardInst.CardData.m_CardIndex);
			Assert.Equal(1, NEnemyManager.sm_Instance.m_PlayerList.Single().m_Player.CardInst.CardData.m_CardIndex);
		}
		finally
		{
			if (NPracticeManager.sm_Instance != null)
				NPracticeManager.sm_Instance.ChangeToLobby();
			GameFixture.BackToLobby();
		}
	}
}
