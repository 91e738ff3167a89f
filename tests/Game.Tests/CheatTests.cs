using System;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

// Job 23, cheat commands: NSession.Process_Cheat sends the zcheat packet only for a test account,
// which the game knows from the user type of its login reply; the command's reply (replies/zCheat.json:
// "god") is run by NCheatManager.
[Collection("Game")]
public class CheatTests
{
	readonly GameFixture m_Fixture;
	readonly LobbyTests m_Lobby;

	public CheatTests(GameFixture fixture)
	{
		m_Fixture = fixture;
		m_Lobby = new LobbyTests(fixture);
	}

	// Logs in again, the server naming the account of the given type.
	void Login(UserType userType)
	{
		JsonObject reply = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "replies", "UserLogin.json"))).AsObject();
		reply["user_type"] = (int)userType;
		m_Fixture.Server.SetReply("UserLogin", userType == UserType.Normal ? null : reply.ToJsonString());
		LobbyTests.Run(NSession.sm_Session.Process_UserLogin(NConfigManager.UserGuid));
		Assert.Equal(userType, NUserInstance.sm_Instance.m_UserType);
	}

	[Fact]
	public void Cheat_RunsOnlyForTestAccounts()
	{
		Assert.Equal(UserType.Normal, NUserInstance.sm_Instance.m_UserType);
		m_Lobby.ForgetReceived();

		LobbyTests.Run(NSession.sm_Session.Process_Cheat("god"));

		Assert.False(m_Lobby.Received("zCheat"));
		Assert.False(NCheatManager.sm_Instance.IsGod(true));

		try
		{
			Login(UserType.Test);

			LobbyTests.Run(NSession.sm_Session.Process_Cheat("god"));
			Assert.True(m_Lobby.Received("zCheat"));
			Assert.True(NCheatManager.sm_Instance.IsGod(true));
			Assert.False(NCheatManager.sm_Instance.IsGod(false));

			// The same command again turns it off.
			LobbyTests.Run(NSession.sm_Session.Process_Cheat("god"));
			Assert.False(NCheatManager.sm_Instance.IsGod(true));

			// A refused command is reported in chat.
			m_Fixture.Server.SetReply("zCheat", "{ \"ret_code\": " + (int)WebResultCode.ERROR_CHEAT_NO_PERMISSION + " }");
			LobbyTests.Run(NSession.sm_Session.Process_Cheat("god"));
			Assert.False(NCheatManager.sm_Instance.IsGod(true));
			Assert.Contains("Faild Request", NChatDataManager.sm_ChatList[NChatDataManager.sm_ChatList.Count - 1].chat);
		}
		finally
		{
			m_Fixture.Server.SetReply("zCheat", null);
			NOkMessageBox.CloseMessageBox();
			Login(UserType.Normal);
		}
	}
}
