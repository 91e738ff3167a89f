using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Job 15, guild: entered by the lobby's guild button; a guild created, joined, run and left through its screens'
// handlers, answered by the game-server stand-in (the player's guild is 5001 "Standins").
[Collection("Game")]
public class GuildTests
{
	readonly GameFixture m_Fixture;

	public GuildTests(GameFixture fixture)
	{
		m_Fixture = fixture;
	}

	static NGuildInven Inven { get { return NGuildInven.sm_Instance; } }

	int Received(string packet)
	{
		lock (m_Fixture.Server.ReceivedPackets)
			return m_Fixture.Server.ReceivedPackets.FindAll(p => p == packet).Count;
	}

	static void Settle()
	{
		GameFixture.RunUntil(() => false, 2);
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "a packet was not answered");
	}

	internal static string ReplyFile(string packet)
	{
		return System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "replies", packet + ".json"));
	}

	// Runs the test in the guild scene, entered by the lobby's guild button, and goes back to the lobby by the screen's
	// back button, without a guild and with no dialog open, whatever the test's outcome.
	internal static void InGuild(Action test)
	{
		Assert.True(GameFixture.RunUntil(() => NLobbyManager.sm_Instance != null && !NLobbyManager.sm_Instance.IsScreenFadePresent()), "the lobby is not ready");
		NSceneLobbyRootGui.sm_Instance.ChangeToGuild();
		Assert.True(GameFixture.RunUntil(() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Guild && NGuildManager.sm_Instance != null
			&& !NGuildManager.sm_Instance.IsScreenFadePresent() && !NSession.IsWait2S), "the guild scene did not open");
		try
		{
			test();
		}
		finally
		{
			NOkMessageBox.CloseMessageBox();
			if (Inven.ExistGuild)
			{
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildSecede());
				GameFixture.RunUntil(() => !Inven.ExistGuild);
			}
			NOkMessageBox.CloseMessageBox();
			if (NGuildManager.sm_Instance != null)
				NGuildManager.sm_Instance.ChangeToPreSceneStage();
			Assert.True(GameFixture.RunUntil(() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Lobby
				&& NLobbyManager.sm_Instance != null && !NLobbyManager.sm_Instance.IsScreenFadePresent()), "the lobby was not reached again");
			Assert.False(NLobbyManager.sm_Instance.ExistDialogGui());
			Assert.Null(NOkMessageBox.sm_OkMessageBox);
		}
	}

	// The no-guild screen's creation tab: a name checked, an emblem from the picker, then the creation.
	internal static void CreateGuild()
	{
		// The account holds the 200000 gold that creation costs.
		NUserInstance.sm_Instance.Gold = 300000;
		NSceneNoneGuildRootGui.sm_Instance.m_GuildToggles[2].value = true;
		NPanelGuildCreateDlg dlg = NPanelGuildCreateDlg.sm_Instance;
		dlg.m_InputName.value = "Standins";
		dlg.OnClick_OverlapCheck();
		Settle();
		// The emblem: the picker's second frame and third symbol.
		dlg.OnNotify_SelectGuildMark(0, "");
		GameFixture.RunUntil(() => false, 2);
		NPanelGuildMarkSelectGui picker = NPanelGuildMarkSelectGui.sm_Instance;
		picker.m_FrameGrid.transform.GetChild(1).GetComponent<NGuildMark>().OnClick_Click();
		picker.m_SymbolGrid.transform.GetChild(2).GetComponent<NGuildMark>().OnClick_Click();
		picker.OnClick_Ok();
		dlg.OnClick_Create();
		Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst != null && NSceneGuildRootGui.sm_Instance != null && !NSession.IsWait2S), "the guild was not created");
		Assert.Null(NPanelGuildCreateDlg.sm_Instance);
	}

	// A tab of the guild screen, tapped.
	internal static void Tab(NSceneGuildRootGui.GuildMenu menu)
	{
		NSceneGuildRootGui.sm_Instance.m_GuildToggles[(int)menu].value = true;
		GameFixture.RunUntil(() => false, 2);
	}

	// The dialog a tap pushed, once it has started.
	static T Opened<T>() where T : Component
	{
		T dialog = null;
		Assert.True(GameFixture.RunUntil(() => (dialog = UnityEngine.Object.FindObjectOfType<T>()) != null, 5), typeof(T).Name + " did not open");
		GameFixture.RunUntil(() => false, 2);
		return dialog;
	}

	[Fact]
	public void CreateEditAndCloseAGuild()
	{
		InGuild(() =>
		{
			// A name is needed: an empty one is refused before anything is sent.
			int checks = Received("GuildNameCheck");
			NSceneNoneGuildRootGui.sm_Instance.m_GuildToggles[2].value = true;
			NPanelGuildCreateDlg dlg = NPanelGuildCreateDlg.sm_Instance;
			dlg.OnClick_OverlapCheck();
			Assert.Equal(NUtil.Localize("Message_Troop_Wrong_Info"), NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>().m_TxContent.text);
			NOkMessageBox.CloseMessageBox();
			Settle();
			Assert.Equal(checks, Received("GuildNameCheck"));

			CreateGuild();
			Assert.Equal(checks + 1, Received("GuildNameCheck"));
			Assert.Equal(5001u, Inven.GuildSeq);
			Assert.Equal(NGuildGrade.Master, Inven.GuildGrade);
			NGuildInstance guild = Inven.MyGuildInst;
			Assert.Equal("Standins", guild.GuildName);
			Assert.Equal("Tester", guild.Master_Nickname);
			Assert.Equal(new byte[] { 2, 3 }, new[] { guild.BaseInfo.guild_mark_layer1, guild.BaseInfo.guild_mark_layer2 });
			Assert.Equal(100000, NUserInstance.sm_Instance.Gold);

			// The guild screen opens on its lobby tab, which asks for the guild's day.
			Assert.NotNull(NPanelGuildLobbyDlg.sm_Instance);

			// A new notice from the lobby tab; the intro goes back unchanged.
			NPanelGuildLobbyDlg.sm_Instance.OnClick_Notice();
			NPanelGuildNoticeDlg notice = Opened<NPanelGuildNoticeDlg>();
			notice.m_TxGuildNotice.text = "War at noon.";
			notice.OnClick_GuildNotice();
			Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.Notice == "War at noon."), "the notice was not changed");

			// The tax rate, from the tax help's edit: 0.2 of the maximum.
			NGuildManager.sm_Instance.PushDialog(NConstants.NPanelGuildTexHelpDlg_Path, GameLoad.CachingType.Mortality_LoadStep);
			Opened<NPanelGuildTexHelpDlg>().OnClick_GuildTexEdit();
			NPanelGuildTexDlg tax = Opened<NPanelGuildTexDlg>();
			tax.m_TexSlider.value = 0.2f;
			tax.OnClick_TexApply();
			Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.TaxRatio == NConstantsCS.GuildDefine.TAX_RATIO_MAX / 5), "the tax rate was not changed");
			Assert.Equal("War at noon.", Inven.MyGuildInst.Notice);

			// The master, its last member, closes the guild from the member tab.
			m_Fixture.Server.SetReply("GuildMemberList", "{\"guild_members\": [" + Tester + "]}");
			try
			{
				Tab(NSceneGuildRootGui.GuildMenu.GM_MEMBER);
				Settle();
				NPanelGuildMemberDlg.sm_Instance.OnClick_Closure();
				NMessageBoxYesNo.sm_Instance.OnClick_Yes();
				Assert.True(GameFixture.RunUntil(() => !Inven.ExistGuild && NSceneNoneGuildRootGui.sm_Instance != null), "the guild was not closed");
			}
			finally
			{
				m_Fixture.Server.SetReply("GuildMemberList", null);
			}
			Assert.Equal(NGuildGrade.Normal, Inven.GuildGrade);
		});
	}

	// The player's own row in a guild's member list.
	const string Tester = "{\"user_seq\": 1001, \"user_nickname\": \"Tester\", \"user_level\": 1, \"master_card_index\": 1, \"guild_member_grade\": 1}";
}
