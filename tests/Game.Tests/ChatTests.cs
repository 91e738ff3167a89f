using System;
using System.Collections;
using System.Text;
using System.Threading;
using Xunit;

// Job 21, chat: the chat server lists asked of the game server (Process_ChatServerList /
// Process_ChatGuildServerList, as the lobby asks when it has none), after which NetManager connects to
// the chosen server and the ChatC2S proxy logs on; a line typed in the lobby's chat window is sent by
// its send tap; the chat-server stand-in takes the messages.
[Collection("Game")]
public class ChatTests
{
	readonly GameFixture m_Fixture;

	public ChatTests(GameFixture fixture)
	{
		m_Fixture = fixture;
		// Each test starts once the game has had the answers to what it asked before.
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "the packet was not answered");
	}

	static void Run(IEnumerator process)
	{
		NSession.sm_Session.StartCoroutine(process);
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "the packet was not answered");
	}

	// The RequestLogon the chat server takes after the count it held before: its room.
	long Logon(int before)
	{
		Assert.True(SpinWait.SpinUntil(() => m_Fixture.Server.Chat.Received.Count > before, TimeSpan.FromSeconds(5)), "no message reached the chat server");
		ChatServerStandIn.Message logon = m_Fixture.Server.Chat.Received[before];
		Assert.Equal(3001, logon.RmiId);

		// authkey, roomId, sessionKey
		Assert.Equal(NApplication.m_Cookie, logon.ReadString(0));
		int room = 4 + Encoding.UTF8.GetByteCount(NApplication.m_Cookie);
		Assert.Equal(NSession.sm_Session.SessoinKey, logon.ReadString(room + 8));
		return BitConverter.ToInt64(logon.Arguments, room);
	}

	[Fact]
	public void ChatServerList_ConnectsToTheFirstServerAndLogsOn()
	{
		NetManager.sm_Instance.Disconnect();
		int before = m_Fixture.Server.Chat.Received.Count;

		Run(NSession.sm_Session.Process_ChatServerList());

		Assert.Equal("127.0.0.1", NSession.sm_Session.CommunityServerIP);
		Assert.True(NetManager.sm_Instance.IsConnect);
		Assert.Equal(0, Logon(before));
		NetManager.sm_Instance.Disconnect();
	}

	[Fact]
	public void ChatGuildServerList_ConnectsOnlyInAGuild_ToTheServerOfItsSeq()
	{
		ulong guildSeq = NGuildInven.sm_Instance.GuildSeq;
		NetManager.sm_Instance.DisconnectGuild();
		NSession.sm_Session.ChatGuildServerIP = string.Empty;
		m_Fixture.Server.SetReply("ChatGuildServerList", "{ \"chatGuildServer\": [ \"127.0.0.2\", \"127.0.0.1\" ] }");
		try
		{
			NGuildInven.sm_Instance.GuildSeq = 0;
			Run(NSession.sm_Session.Process_ChatGuildServerList());
			Assert.Equal(string.Empty, NSession.sm_Session.ChatGuildServerIP);
			Assert.False(NetManager.sm_Instance.IsConnect_Guild);

			// Guild 7 of two servers: the second (7 % 2).
			NGuildInven.sm_Instance.GuildSeq = 7;
			int before = m_Fixture.Server.Chat.Received.Count;
			Run(NSession.sm_Session.Process_ChatGuildServerList());
			Assert.Equal("127.0.0.1", NSession.sm_Session.ChatGuildServerIP);
			Assert.True(NetManager.sm_Instance.IsConnect_Guild);
			Assert.Equal(7, Logon(before));

			// A member deported from the guild is dropped from its chat room.
			NetManager.sm_Instance.RequestUserDeportation(2002);
			Assert.True(SpinWait.SpinUntil(() => m_Fixture.Server.Chat.Received.Count > before + 1, TimeSpan.FromSeconds(5)));
			ChatServerStandIn.Message deportation = m_Fixture.Server.Chat.Received[before + 1];
			Assert.Equal(3005, deportation.RmiId);
			Assert.Equal("2002", deportation.ReadString(0));
		}
		finally
		{
			m_Fixture.Server.SetReply("ChatGuildServerList", null);
			NetManager.sm_Instance.DisconnectGuild();
			NGuildInven.sm_Instance.GuildSeq = guildSeq;
		}
	}

	// The chat tap of the lobby's top menu opens the chat window; its send tap sends the typed line on the community
	// channel (an empty line is not sent) and empties the input.
	[Fact]
	public void ChatWindow_SendsTheTypedLine()
	{
		if (!NetManager.sm_Instance.IsConnect)
			NRtLobbyManager.sm_RtInstance.TryConnectChatServer();
		Assert.True(GameFixture.RunUntil(() => NetManager.sm_Instance.IsConnect), "the chat server was not connected");
		// The top menu the lobby opened, with its chat button.
		NPanelTopMenu menu = NPanelTopMenu.sm_Instance;
		Assert.Equal(NManagerBase.NTopMenu.TopMenu_AS_G_R_D, menu.MenuType);
		NChatWindowGui window = null;
		try
		{
			menu.OpenChatDlg();
			window = NChatWindowGui.sm_Instance;
			Assert.NotNull(window);
			int before = m_Fixture.Server.Chat.Received.Count;
			window.m_InputChat.value = "  ";
			window.OnClick_Send();
			window.m_InputChat.value = "Hello there";
			window.OnClick_Send();

			Assert.True(SpinWait.SpinUntil(() => m_Fixture.Server.Chat.Received.Count > before, TimeSpan.FromSeconds(5)), "no message reached the chat server");
			// The first message after the blank line is the typed one.
			ChatServerStandIn.Message chat = m_Fixture.Server.Chat.Received[before];
			Assert.Equal(3003, chat.RmiId);
			// nick_name, chat_type, get_type, chat
			Assert.Equal(NUserInstance.sm_Instance.m_NickName, chat.ReadString(0));
			int type = 4 + Encoding.UTF8.GetByteCount(NUserInstance.sm_Instance.m_NickName);
			Assert.Equal((byte)NChatType.Normal, chat.Arguments[type]);
			Assert.Equal("Hello there", chat.ReadString(type + 2));
			Assert.Equal(string.Empty, window.m_InputChat.value);
		}
		finally
		{
			if (window != null)
				window.OnClick_Close();
			GameFixture.RunUntil(() => NChatWindowGui.sm_Instance == null, 10);
		}
	}
}
