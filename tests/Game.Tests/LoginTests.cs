using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

// Job 2, log in and register: UserLogin from the title, nickname registration, the tutorial list, start, clear and skip,
// the account restore.
[Collection("Game")]
public class LoginTests
{
	readonly GameFixture m_Fixture;

	public LoginTests(GameFixture fixture)
	{
		m_Fixture = fixture;
	}

	static NSceneStage Stage
	{
		get { return NSession.sm_Session.CurrentStage; }
	}

	// The title's sign-in sends UserLogin; its reply makes the user (session key, wealth, cards, troops, master card),
	// the lobby opens and asks for the tutorial list.
	[Fact]
	public void Login_FromTitle_OpensLobbyWithUserState()
	{
		Relogin();

		NUserInstance user = NUserInstance.sm_Instance;
		Assert.Equal("1001:stand-in", NSession.sm_Session.SessoinKey);
		Assert.Equal("1001", NConfigManager.LastSessionKey);
		Assert.Equal("Tester", user.BaseInfo.nick_name);
		Assert.Equal(100000L, user.Gold);
		Assert.Equal(1000u, user.Ruby);
		Assert.Equal(11ul, user.MasterCardInst.Card_Seq);
		ulong[] deck = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Base, NTroopsNo.TroopsNo_1)
			.Where(c => c != null).Select(c => c.Card_Seq).OrderBy(s => s).ToArray();
		Assert.Equal(new ulong[] { 11, 12, 13 }, deck);
		Assert.NotNull(NRtLobbyManager.sm_RtInstance);
		Assert.NotNull(NSceneLobbyRootGui.sm_Instance);

		// The lobby's tutorial list: the forced tutorials are cleared.
		Assert.True(GameFixture.RunUntil(() => user.m_Tutolist != null, 600));
		Assert.Equal(45, user.GetLastTutorialIndex());
		Assert.False(user.IsForceTutorial());
	}

	// A new user (no nickname, no tutorial) goes from the title to registration: the prologue is skipped, the nickname
	// dialog sends UserNickRegist; the lobby, set up once the forced tutorial's requests are answered, opens with the new
	// name and plays the first tutorial.
	[Fact]
	public void NewUser_RegistersAndEntersTheForcedTutorialInTheLobby()
	{
		JsonObject login = StoredReply("UserLogin");
		login["user_info"]["nick_name"] = "";
		m_Fixture.Server.SetReply("UserLogin", login.ToJsonString());
		m_Fixture.Server.SetReply("TutorialList", "{ \"tutolist\": [] }");
		int regists = Count("UserNickRegist"), crystalInfos = Count("AdventureCrystalInfo");
		try
		{
			NManagerBase.ChangeStage(NSceneStage.SceneStage_Title);
			Assert.True(GameFixture.RunUntil(() => Stage == NSceneStage.SceneStage_Regist, 3000), "registration did not open");
			Assert.NotNull(NSceneRegistRootGui.sm_Instance);

			// The prologue question: skip it, the nickname dialog opens.
			Assert.True(GameFixture.RunUntil(() => NMessageBoxYesNo.sm_Instance != null, 100));
			NMessageBoxYesNo.sm_Instance.OnClick_Yes();
			NUserRegistDlg dialog = null;
			Assert.True(GameFixture.RunUntil(() => (dialog = UnityEngine.Object.FindObjectOfType<NUserRegistDlg>()) != null, 100));

			dialog.RegistID = "NewHero";
			dialog.OnClick_TryRegist();
			Assert.NotNull(NYNMessageBox.sm_Instance);
			NYNMessageBox.sm_Instance.OnClick_Yes();

			Assert.True(GameFixture.RunUntil(() => Stage == NSceneStage.SceneStage_Lobby, 3000), "the lobby did not open");
			Assert.Equal("NewHero", NUserInstance.sm_Instance.BaseInfo.nick_name);
			Assert.Equal(regists + 1, Count("UserNickRegist"));
			Assert.Equal(crystalInfos + 1, Count("AdventureCrystalInfo"));
			Assert.True(NUserInstance.sm_Instance.IsForceTutorial());
			Assert.True(GameFixture.RunUntil(() => NTutorialManagerGui.sm_Instance != null, 300), "the forced tutorial did not start");
			Assert.Equal(1, NTutorialManagerGui.sm_Instance.TutoIndex);
		}
		finally
		{
			m_Fixture.Server.SetReply("UserLogin", null);
			m_Fixture.Server.SetReply("TutorialList", null);
		}
		Relogin();
	}

	// The login reply of a left account asks whether to restore it: yes sends AccountRestore, and confirming its notice
	// logs in again.
	[Fact]
	public void Login_OfLeftAccount_RestoresAndLogsIn()
	{
		m_Fixture.Server.SetReply("UserLogin", "{\"ret_code\": " + (int)WebResultCode.ERROR_LEAVE_ACCOUNT + "}");
		try
		{
			NManagerBase.ChangeStage(NSceneStage.SceneStage_Title);
			Assert.True(GameFixture.RunUntil(() => NMessageBoxYesNo.sm_Instance != null, 3000), "no restore question");
			Assert.Equal(NSceneStage.SceneStage_Title, Stage);
		}
		finally
		{
			m_Fixture.Server.SetReply("UserLogin", null);
		}
		int restores = Count("AccountRestore");
		NMessageBoxYesNo.sm_Instance.OnClick_Yes();
		Assert.True(GameFixture.RunUntil(() => NOkMessageBox.sm_OkMessageBox != null, 300), "no restore notice");
		Assert.Equal(restores + 1, Count("AccountRestore"));
		NOkMessageBox notice = NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>();
		Assert.Equal(NUtil.Localize("Member_Leave_Retraction_OK"), notice.m_TxContent.text);

		notice.OnClick_Close();
		Assert.True(GameFixture.RunUntil(() => Stage == NSceneStage.SceneStage_Lobby, 3000), "the lobby did not open");
	}

	// The tutorial manager plays a tutorial: TutorialStart hands out the game key; the last element's reward dialog
	// sends TutorialClear with it, and the reply's reward is applied.
	[Fact]
	public void Tutorial_StartAndClear_ThroughTutorialManager()
	{
		ReloadTutorialList("[ { \"TutorialIndex\": 10, \"TutorialState\": 6 }, { \"TutorialIndex\": 45, \"TutorialState\": 6 } ]");
		NUserInstance user = NUserInstance.sm_Instance;
		Assert.False(user.IsTutorialClear(1));

		NTutorialManagerGui.PlayTutorial(1, 2);
		NTutorialManagerGui manager = NTutorialManagerGui.sm_Instance;
		Assert.True(manager != null && manager.IsTutoPlaying());
		Assert.True(GameFixture.RunUntil(() => manager.m_TutoGameKey == "tutorial-game-key", 300), "no game key");
		Assert.Equal(NTutorialState.TutorialStart, user.GetTutorialInfo(1).TutorialState);

		// Through the step's elements; the last one opens the reward dialog, whose OK sends the clear.
		for (int i = 0; i < 4; i++)
			manager.OnClick_NextTutoElement();
		Assert.NotNull(NTutoRewardDlg.sm_Instance);
		NTutoRewardDlg.sm_Instance.OnClick_Ok();

		Assert.True(GameFixture.RunUntil(() => NTutorialManagerGui.sm_Instance == null, 300), "the tutorial did not end");
		Assert.True(user.IsTutorialClear(1));
		Assert.Equal(1, NConfigManager.LastClearTutorialIndex);
		Assert.Equal(101000L, user.Gold);
		Assert.Null(NTutoRewardDlg.sm_Instance);
		ReloadTutorialList(null);
	}

	// The skip tap of a playing tutorial's step opens the skip dialog up to the index its tutorial data gives; the
	// dialog sends TutorialSkip for the tutorials from it up to there; they are started and cleared, and the tutorial
	// ends.
	[Fact]
	public void Tutorial_Skip_ClearsTheSkippedTutorials()
	{
		ReloadTutorialList("[ { \"TutorialIndex\": 45, \"TutorialState\": 6 } ]");
		NUserInstance user = NUserInstance.sm_Instance;

		NTutorialManagerGui.PlayTutorial(1, 2);
		Assert.NotNull(NTutorialManagerGui.sm_Instance);
		NTutorialManagerGui.sm_Instance.TutoStepGui.OnClick_Skip();
		NPanelSkipTutorialDlg skip = NPanelSkipTutorialDlg.sm_Instance;
		Assert.NotNull(skip);
		Assert.Equal(10, skip.m_ClearTutoIndex);
		skip.OnClick_TutoSkip();

		Assert.True(GameFixture.RunUntil(() => NTutorialManagerGui.sm_Instance == null, 300), "the tutorial did not end");
		Assert.Equal(NTutorialState.TutorialStart | NTutorialState.TutorialClear, user.GetTutorialInfo(1).TutorialState);
		Assert.Equal(NTutorialState.TutorialStart | NTutorialState.TutorialClear, user.GetTutorialInfo(10).TutorialState);
		ReloadTutorialList(null);
	}

	// The lobby asks for the tutorial list again (as after a login) with the given list (null: the stored reply).
	void ReloadTutorialList(string tutolist)
	{
		m_Fixture.Server.SetReply("TutorialList", tutolist == null ? null : "{ \"tutolist\": " + tutolist + " }");
		List<NetTutorialInfo> before = NUserInstance.sm_Instance.m_Tutolist;
		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TutorialList());
		Assert.True(GameFixture.RunUntil(() => NUserInstance.sm_Instance.m_Tutolist != before, 300), "no tutorial list");
		m_Fixture.Server.SetReply("TutorialList", null);
	}

	// Back to the title, whose sign-in logs in again.
	static void Relogin()
	{
		NManagerBase.ChangeStage(NSceneStage.SceneStage_Title);
		Assert.True(GameFixture.RunUntil(() => Stage == NSceneStage.SceneStage_Title, 600), "the title did not open");
		Assert.True(GameFixture.RunUntil(() => Stage == NSceneStage.SceneStage_Lobby, 3000), "the lobby did not open");
	}

	static JsonObject StoredReply(string packet)
	{
		return JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "replies", packet + ".json"))).AsObject();
	}

	int Count(string packet)
	{
		lock (m_Fixture.Server.ReceivedPackets)
			return m_Fixture.Server.ReceivedPackets.Count(p => p == packet);
	}
}
