using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 20, achievements, collection and books: the achievement list and its rewards through
// NAchieveInven (the list's progress comes in the replies' achievement block), the card library, and
// the collection dialog's take; answered by the game-server stand-in (replies/<Packet>.json).
[Collection("Game")]
public class AchievementTests
{
	readonly GameFixture m_Fixture;

	public AchievementTests(GameFixture fixture)
	{
		m_Fixture = fixture;
		// Each test starts once the game has had the answers to what it asked before.
		Wait();
	}

	static NAchieveInven Achieve { get { return NAchieveInven.sm_Instance; } }

	static void Run(IEnumerator process)
	{
		NSession.sm_Session.StartCoroutine(process);
		Wait();
	}

	static void Wait()
	{
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "the packet was not answered");
	}

	// The list fetched again, as on a new day.
	static void LoadList()
	{
		Achieve.Clear();
		Assert.True(Achieve.Request_AchieveList());
		Wait();
	}

	[Fact]
	public void AchieveListAndTakeReward_GiveTheRewardAndMarkItTaken()
	{
		LoadList();
		NAchieveInven.AchieveInstance done = Achieve.FindAchieveInstances(10001);
		Assert.Equal(NAchieveState.Complete, done.State);
		Assert.Equal(3u, done.Count);
		Assert.Equal(NAchieveState.None, Achieve.FindAchieveInstances(20001).State);
		Assert.True(Achieve.IsRemainAchieveComplete);

		Achieve.Request_TakeAchievementReward(new[] { done });
		Wait();

		Assert.Equal(NAchieveState.Rewarded, Achieve.FindAchieveInstances(10001).State);
		Assert.Equal(1020u, NUserInstance.sm_Instance.Ruby);
		Assert.False(Achieve.IsRemainAchieveComplete);
	}

	// The game counts an achievement's progress itself: a stage-clear achievement completes at the
	// first stage clear after the user's adventure progress has reached its stage.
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

	[Fact]
	public void CardLibraryAndCollection_TakeTheCollectionOfTheOwnedHeroes()
	{
		Run(NSession.sm_Session.Process_ExistedCardList());
		Assert.Equal(new uint[] { 1, 2, 3 }, NUserInstance.sm_Instance.ExistedCardData.Keys.OrderBy(k => k));
		Assert.True(NUserInstance.sm_Instance.ExistedCardData[2].is_max_level);

		NCollectionInven collection = NCollectionInven.sm_Instance;
		collection.RequestCollectInfo(true);
		Wait();
		// Collection 2 was taken before; collection 1 (heroes 1, 2 and 3, all owned) waits.
		Assert.True(collection.IsTake(2));
		Assert.True(collection.IsPossibleTake(1));
		Assert.True(collection.m_NewReward);

		NCollectionDlg dlg = NManagerBase.sm_BaseInstance.PushDialog(NConstants.NCollectionDlg_Path).AddComponent<NCollectionDlg>();
		EngineHost.RunFrames(2);
		Wait();
		Assert.True(dlg.m_BtnTake.isEnabled);
		dlg.OnClick_Take();
		Wait();

		Assert.True(collection.IsTake(1));
		Assert.False(collection.m_NewReward);
		Assert.False(dlg.m_BtnTake.isEnabled);
		dlg.OnClick_Close();
		UnityEngine.Object.Destroy(dlg.gameObject);
	}
}
