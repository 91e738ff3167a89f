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


	static void Settle()
	{
		GameFixture.RunUntil(() => false, 2);
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "a packet was not answered");
	}

	// Runs the test in the guild scene, entered by the lobby's guild button, and goes back to the lobby by the screen's
	// back button, without a guild and with no dialog open, whatever the test's outcome.
	internal static void InGuild(Action test)
	{
		Assert.True(GameFixture.RunUntil(() => NLobbyManager.sm_Instance != null && !NLobbyManager.sm_Instance.IsScreenFadePresent()), "the lobby is not ready");
		// The held heroes are out of date: the guild scene reloads them as it opens.
		NCardTroopInven.sm_Instance.DirtyFlag = true;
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
			if (NGameManager.sm_GameManager != null)
				NGameManager.sm_GameManager.ChangeToLobby();
			else if (NGuildManager.sm_Instance != null)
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
		// The account holds the 200000 gold that creation costs; the guild's info held is older than its ten minutes.
		NUserInstance.sm_Instance.Gold = 300000;
		Inven.LastGuildInfoTime = DateTime.MinValue;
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
		NSceneGuildRootGui.sm_Instance.m_GuildToggles[(int)menu].GetComponent<UIButton>().OnClick();
		GameFixture.RunUntil(() => false, 2);
	}

	// The dialog a tap pushed, once it has started.
	internal static T Opened<T>() where T : Component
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
			int checks = m_Fixture.Received("GuildNameCheck"), creates = m_Fixture.Received("GuildCreate");
			NSceneNoneGuildRootGui.sm_Instance.m_GuildToggles[2].value = true;
			NPanelGuildCreateDlg dlg = NPanelGuildCreateDlg.sm_Instance;
			dlg.OnClick_OverlapCheck();
			Assert.Equal(NUtil.Localize("Message_Troop_Wrong_Info"), NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>().m_TxContent.text);
			NOkMessageBox.CloseMessageBox();
			dlg.OnClick_Create();
			Assert.NotNull(NOkMessageBox.sm_OkMessageBox);
			NOkMessageBox.CloseMessageBox();
			Settle();
			Assert.Equal(new[] { checks, creates }, new[] { m_Fixture.Received("GuildNameCheck"), m_Fixture.Received("GuildCreate") });

			CreateGuild();
			Assert.Equal(checks + 1, m_Fixture.Received("GuildNameCheck"));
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
			// A listed bad word in other letter case is refused as well: a message, and nothing is sent.
			notice.m_TxGuildNotice.text = "BadWord at noon.";
			notice.OnClick_GuildNotice();
			Assert.Equal(NUtil.Localize("Message_Guild_Edit_Err1"), NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>().m_TxContent.text);
			NOkMessageBox.CloseMessageBox();
			Settle();
			Assert.NotEqual("BadWord at noon.", Inven.MyGuildInst.Notice);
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

	[Fact]
	public void AGuildNeedsTheCreationGold()
	{
		InGuild(() =>
		{
			NUserInstance.sm_Instance.Gold = 100000;
			int creates = m_Fixture.Received("GuildCreate");
			NSceneNoneGuildRootGui.sm_Instance.m_GuildToggles[2].value = true;
			NPanelGuildCreateDlg dlg = NPanelGuildCreateDlg.sm_Instance;
			dlg.m_InputName.value = "Standins";
			dlg.OnClick_OverlapCheck();
			Settle();
			dlg.OnNotify_SelectGuildMark(0, 1);
			dlg.OnNotify_SelectGuildMark(1, 2);
			dlg.OnClick_Create();
			Settle();
			Assert.Equal(creates, m_Fixture.Received("GuildCreate"));
			Assert.False(Inven.ExistGuild);
			dlg.OnClick_Close();
		});
	}

	// The rows a list shows.
	internal static List<T> Rows<T>(NAddScrollViewItem list) where T : Component
	{
		return Rows<T>(list.mGrid);
	}

	internal static List<T> Rows<T>(UIGrid grid) where T : Component
	{
		List<T> rows = new List<T>();
		foreach (Transform row in grid.transform)
			if (row.gameObject.activeSelf)
				rows.Add(row.GetComponent<T>());
		return rows;
	}

	// Leaves the guild from the member tab, as a member listed with the given grade.
	void Secede()
	{
		m_Fixture.Server.SetReply("GuildMemberList", "{\"guild_members\": [" + Tester.Replace("\"guild_member_grade\": 1", "\"guild_member_grade\": 5") + "]}");
		try
		{
			Tab(NSceneGuildRootGui.GuildMenu.GM_MEMBER);
			Settle();
			Assert.Equal(NGuildGrade.Normal, Inven.GuildGrade);
			NPanelGuildMemberDlg.sm_Instance.OnClick_Secede();
			NMessageBoxYesNo.sm_Instance.OnClick_Yes();
			Assert.True(GameFixture.RunUntil(() => !Inven.ExistGuild && NSceneNoneGuildRootGui.sm_Instance != null), "the guild was not left");
		}
		finally
		{
			m_Fixture.Server.SetReply("GuildMemberList", null);
		}
	}

	[Fact]
	public void SearchJoinAPublicGuildAndSecede()
	{
		InGuild(() =>
		{
			// The join tab's search finds the guild; its row joins it at once.
			NSceneNoneGuildRootGui.sm_Instance.m_GuildToggles[0].value = true;
			Settle();
			NGuildFindFrameGui find = NGuildFindFrameGui.sm_Instance;
			find.m_GuildFindInput.value = "Seek";
			find.FindGuild(find.m_GuildFindInput.value);
			Assert.True(GameFixture.RunUntil(() => Inven.SearchInfo == 5002 && !NSession.IsWait2S), "the search found nothing");
			NGuildSRObjectGui row = Rows<NGuildSRObjectGui>(find)[0];
			Assert.Equal("Seekers", row.m_GuildInfo.guild_name);
			row.OnClick_JoinBtn();
			NYNMessageBox.sm_Instance.OnClick_Yes();
			Assert.True(GameFixture.RunUntil(() => Inven.GuildSeq == 5002 && NSceneGuildRootGui.sm_Instance != null && !NSession.IsWait2S), "the public guild was not joined");
			Assert.Equal("Seekers", Inven.MyGuildInst.GuildName);

			Secede();
		});
	}

	[Fact]
	public void JoinByRequestCancelAndBeAccepted()
	{
		InGuild(() =>
		{
			// A closed guild among the recommended takes a request, shown on the request tab.
			NSceneNoneGuildRootGui.sm_Instance.m_GuildToggles[0].value = true;
			Settle();
			NGuildSRObjectGui row = Rows<NGuildSRObjectGui>(NGuildRecommendFrameGui.sm_Instance).Find(r => r.m_GuildInfo.guild_seq == 5003);
			row.OnClick_JoinBtn();
			NYNMessageBox.sm_Instance.OnClick_Yes();
			Assert.True(GameFixture.RunUntil(() => Inven.IsExist_JoinReq(5003) && !NSession.IsWait2S), "no request was made");
			Assert.False(Inven.ExistGuild);
			NSceneNoneGuildRootGui.sm_Instance.m_GuildToggles[3].value = true;
			Settle();
			Assert.Equal("Closed Gate", Rows<NGuildSRObjectGui>(NGuildRequestFrameGui.sm_Instance)[0].m_GuildInfo.guild_name);

			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildJoinReqCancle(5003));
			Assert.True(GameFixture.RunUntil(() => !Inven.IsExist_JoinReq(5003)), "the request was not cancelled");

			// The guild's master accepts a request: the scene's poll of the player's guild, five minutes on, enters it.
			m_Fixture.Server.SetReply("GuildMyInfoUpdate", "{\"guild_seq\": 5003, \"grade\": 5}");
			try
			{
				Inven.LastGuildMyInfoTime = Inven.LastGuildMyInfoTime.AddMinutes(-6);
				Assert.True(GameFixture.RunUntil(() => Inven.GuildSeq == 5003 && NSceneGuildRootGui.sm_Instance != null && !NSession.IsWait2S), "the accepted guild was not entered");
			}
			finally
			{
				m_Fixture.Server.SetReply("GuildMyInfoUpdate", null);
			}
			Assert.Equal("Closed Gate", Inven.MyGuildInst.GuildName);
		});
	}

	// A member's row on the member tab.
	static NGuildMemberObjectGui MemberRow(ulong userSeq)
	{
		return Rows<NGuildMemberObjectGui>(NGuildMemberFrameGui.sm_Instance).Find(r => r.m_MemberInfo.user_seq == userSeq);
	}

	// The option menu of a member's row, and its choice confirmed.
	static void MemberOption(ulong userSeq, Action<NPanelGuildMemberOptDlg> choice)
	{
		MemberRow(userSeq).OnClick_Option();
		choice(Opened<NPanelGuildMemberOptDlg>());
		NMessageBoxYesNo.sm_Instance.OnClick_Yes();
	}

	[Fact]
	public void MembersGradesDeportationRequestsAndPermissions()
	{
		InGuild(() =>
		{
			CreateGuild();
			Tab(NSceneGuildRootGui.GuildMenu.GM_MEMBER);
			Assert.True(GameFixture.RunUntil(() => Rows<NGuildMemberObjectGui>(NGuildMemberFrameGui.sm_Instance).Count == 3 && !NSession.IsWait2S), "no member list arrived");
			Assert.Equal(NGuildGrade.Master, Inven.GetGuildGrade(1001));

			// With members left the master may not close the guild.
			NPanelGuildMemberDlg.sm_Instance.OnClick_Closure();
			Assert.Null(NMessageBoxYesNo.sm_Instance);
			Assert.Equal(NUtil.Localize("Message_NotGuildClosure"), NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>().m_TxContent.text);
			NOkMessageBox.CloseMessageBox();

			MemberOption(1002, opt => opt.OnClick_NominateSubMaster());
			Assert.True(GameFixture.RunUntil(() => Inven.GetGuildGrade(1002) == NGuildGrade.SubMaster), "no sub-master was named");

			MemberOption(1005, opt => opt.OnClick_Deportation());
			Assert.True(GameFixture.RunUntil(() => Inven.Find_GuildMember(5001, 1005) == null), "the member was not deported");
			Assert.Equal(2, Inven.MyGuildInst.Member_Count);

			// The requests to join: rejected, then, asked again as the tab reopens, accepted.
			Assert.True(GameFixture.RunUntil(() => Rows<UILabel>(NGuildRequestRecieveFrameGui.sm_Instance).Count == 2 && !NSession.IsWait2S), "no join requests arrived");
			int accepted = m_Fixture.Received("GuildJoinReqAccept"), rejected = m_Fixture.Received("GuildJoinReqReject");
			NGuildRequestRecieveFrameGui.sm_Instance.OnClick_RejectAll();
			Assert.True(GameFixture.RunUntil(() => Inven.RequestRecvs.Length == 0 && !NSession.IsWait2S), "the requests were not rejected");
			Tab(NSceneGuildRootGui.GuildMenu.GM_LOBBY);
			Tab(NSceneGuildRootGui.GuildMenu.GM_MEMBER);
			Assert.True(GameFixture.RunUntil(() => Rows<UILabel>(NGuildRequestRecieveFrameGui.sm_Instance).Count == 2 && !NSession.IsWait2S), "the requests were not asked again");
			NGuildRequestRecieveFrameGui.sm_Instance.OnClick_AcceptAll();
			Assert.True(GameFixture.RunUntil(() => Inven.RequestRecvs.Length == 0 && !NSession.IsWait2S), "the requests were not accepted");
			Assert.Equal(new[] { accepted + 2, rejected + 2 }, new[] { m_Fixture.Received("GuildJoinReqAccept"), m_Fixture.Received("GuildJoinReqReject") });

			// The sub-masters' permissions, from the lobby tab's management.
			Tab(NSceneGuildRootGui.GuildMenu.GM_LOBBY);
			NPanelGuildLobbyDlg.sm_Instance.OnClick_Management();
			NPanelGuildManagementDlg management = Opened<NPanelGuildManagementDlg>();
			Assert.True(GameFixture.RunUntil(() => Inven.GuildPermission != null && Inven.GuildPermission.notice && !NSession.IsWait2S), "no permissions arrived");
			Assert.False(management.m_TgGold.value);
			management.m_TgGold.value = true;
			management.OnClick_SavePermission();
			Assert.True(GameFixture.RunUntil(() => Inven.GuildPermission.gold && !NSession.IsWait2S), "the permissions were not saved");
			Assert.True(Inven.GuildPermission.notice);
			NOkMessageBox.CloseMessageBox();
			management.OnClick_Close();

			// Handing the guild over: the old master becomes a normal member.
			Tab(NSceneGuildRootGui.GuildMenu.GM_MEMBER);
			Settle();
			MemberOption(1002, opt => opt.OnClick_NominateMaster());
			Assert.True(GameFixture.RunUntil(() => Inven.GetGuildGrade(1002) == NGuildGrade.Master), "the guild was not handed over");
			Assert.Equal(NGuildGrade.Normal, Inven.GuildGrade);
			Assert.Equal("Helper", Inven.MyGuildInst.Master_Nickname);
		});
	}

	[Fact]
	public void AttendanceRewardsRankAndHistory()
	{
		InGuild(() =>
		{
			// The guild's lobby tab checks the day's attendance and the reward state by itself, on a day not yet checked.
			Inven.LastRewardTime = Inven.LastRewardTime.AddDays(-1);
			int attendances = m_Fixture.Received("GuildAttendence");
			CreateGuild();
			Assert.True(GameFixture.RunUntil(() => m_Fixture.Received("GuildAttendence") == attendances + 1 && Inven.m_IsAttendReward && !NSession.IsWait2S), "no attendance was recorded");
			Assert.Equal(NUtil.Localize("Message_Guild_Attend_Complete"), NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>().m_TxContent.text);
			NOkMessageBox.CloseMessageBox();

			NPanelGuildLobbyDlg.sm_Instance.OnClick_Reward();
			NPanelGuildCommonRewardDlg rewards = Opened<NPanelGuildCommonRewardDlg>();
			rewards.OnClick_AttendReward();
			rewards.OnClick_ContributivenessReward();
			rewards.OnClick_TaxReward();
			Assert.True(GameFixture.RunUntil(() => !Inven.m_IsAttendReward && !Inven.m_IsContributivenessReward && !Inven.m_IsTaxReward), "the rewards were not taken");
			Assert.False(Inven.IsReward);
			rewards.OnClick_Close();

			// The rank tab: the player's guild takes its place from the list.
			Tab(NSceneGuildRootGui.GuildMenu.GM_RANK);
			Assert.True(GameFixture.RunUntil(() => Rows<NGuildRankObjGui>(NGuildRankFrameGui.sm_Instance).Count == 3 && !NSession.IsWait2S), "no rank list arrived");
			Assert.Equal(3u, Inven.MyGuildInst.Rank);
			Assert.Equal(1500u, Inven.MyGuildInst.RankPoint);

			// Back on the lobby tab over a minute later, the guild's history is asked again and shown.
			Inven.LastHistoryTime = Inven.LastHistoryTime.AddMinutes(-2);
			Tab(NSceneGuildRootGui.GuildMenu.GM_LOBBY);
			Assert.True(GameFixture.RunUntil(() => Rows<NGuildLogObjGui>(NGuildLogGui.sm_Instance.m_UIGrid).Count == 2 && !NSession.IsWait2S), "no history was shown");
		});
	}

	// An item's row in a list, tapped.
	static void TapItem(NAddScrollViewItem list, ulong itemSeq)
	{
		Assert.True(GameFixture.RunUntil(() => Rows<NUpdateItemInfo>(list).Exists(r => r.Item_Inst.ItemSeq == itemSeq) && !NSession.IsWait2S), "the item is not listed");
		Rows<NUpdateItemInfo>(list).Find(r => r.Item_Inst.ItemSeq == itemSeq).OnClick_ItemDetail();
	}

	[Fact]
	public void GoldAndStorage()
	{
		InGuild(() =>
		{
			CreateGuild();
			Tab(NSceneGuildRootGui.GuildMenu.GM_MEMBER);
			Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.Gold == 500000 && MemberRow(1002) != null && !NSession.IsWait2S), "no members or guild gold arrived");

			// The guild's gold to a member, from the member's options.
			MemberRow(1002).OnClick_Option();
			Opened<NPanelGuildMemberOptDlg>().OnClick_GoldSend();
			NPanelGuildGoldSendDlg send = Opened<NPanelGuildGoldSendDlg>();
			send.OnClick_AddSendGold(5000);
			// The amount edited as the dialog shows it, with its thousands separator, is read back.
			Assert.Equal("5,000", send.m_TxSendGold.text);
			send.OnInput_SendGold(send.m_TxSendGold);
			Assert.Equal("5,000", send.m_TxSendGold.text);
			send.OnClick_SendGuildGold();
			NMessageBoxYesNo.sm_Instance.OnClick_Yes();
			Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.Gold == 495000), "the gold was not sent");
			Assert.Equal(1, Inven.GetSendGoldCount());
			NOkMessageBox.CloseMessageBox();
			send.OnClick_Close();

			// An item put in the storage from the player's bag (nothing else opens the storage's chooser): it costs the
			// player gold, and the storage is fetched again.
			NItemInstance stone = NItemInven.sm_Instance.FindItemInst(70118);
			int stones = stone.m_ItemCount;
			NGuildManager.sm_Instance.PushDialog(NConstants.NGuildStorageOpnerDlg_Path, GameLoad.CachingType.Mortality_LoadStep);
			Opened<NGuildStorageOpnerDlg>().OnClick_Put();
			TapItem(Opened<NGuildStorageDlg>().m_MyInven, 70118);
			Opened<NPanelGuildStorageItemInfoDlg>().OnClick_Send();
			Assert.True(GameFixture.RunUntil(() => Inven.StorageItemMap.Count == 2 && !NSession.IsWait2S), "the storage was not fetched");
			Assert.Equal(53000, NUserInstance.sm_Instance.Gold);
			Assert.Equal(stones - 1, stone.m_ItemCount);
			NGuildStorageDlg.sm_Instance.OnClick_Close();
			GameFixture.RunUntil(() => false, 2);

			// A stored item handed to a member from the member's row, for the guild's gold.
			MemberRow(1002).OnClick_ItemSend();
			TapItem(Opened<NGuildStorageDlg>().m_GuildStorageInven, 70201);
			Opened<NPanelGuildStorageItemInfoDlg>().OnClick_Send();
			Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.Gold == 445000), "the item was not handed out");
			Assert.Equal(1, Inven.Find_GuildMember(5001, 1002).item_recv_cnt);
			NGuildStorageDlg.sm_Instance.OnClick_Close();
		});
	}

	// A laboratory's slot on the laboratory tab.
	static NGuildTechGuiObj LabSlot(NGuildLaboratory lab)
	{
		return Array.Find(NGuildTechGui.sm_Instance.GetComponentsInChildren<NGuildTechGuiObj>(), o => o.LabInfo.labType == lab);
	}

	[Fact]
	public void LaboratorySkillsAndTraining()
	{
		InGuild(() =>
		{
			CreateGuild();
			Tab(NSceneGuildRootGui.GuildMenu.GM_LABORATORY);
			Assert.True(GameFixture.RunUntil(() => LabSlot(NGuildLaboratory.Training) != null && LabSlot(NGuildLaboratory.Training).LabInfo.labLevel == 1
				&& Inven.MyGuildInst.Gold == 500000 && !NSession.IsWait2S), "the laboratories did not arrive");

			// The training ground's research, for the guild's gold; helped with the player's gold; then called off.
			LabSlot(NGuildLaboratory.Training).OnClick_Dev();
			Opened<NPanelGuildTechDevelopDlg>().OnClick_GuildTeckDevelop();
			Assert.True(GameFixture.RunUntil(() => Inven.FindGuildLabinfo(NGuildLaboratory.Training).labState == NGuildLabState.Research), "no research started");
			Assert.Equal(480000u, Inven.MyGuildInst.Gold);
			LabSlot(NGuildLaboratory.Training).OnClick_Assist();
			NPanelGuildLabAssistDlg assist = Opened<NPanelGuildLabAssistDlg>();
			assist.OnClick_GoldUp();
			assist.OnClick_Assist();
			Assert.True(GameFixture.RunUntil(() => NUserInstance.sm_Instance.Gold == 98000), "the research was not assisted");
			Assert.Equal(new DateTime(2024, 5, 1, 11, 0, 0), Inven.FindGuildLabinfo(NGuildLaboratory.Training).labResearchDate);
			LabSlot(NGuildLaboratory.Training).OnClick_DevCancle();
			NMessageBoxYesNo.sm_Instance.OnClick_Yes();
			Assert.True(GameFixture.RunUntil(() => Inven.FindGuildLabinfo(NGuildLaboratory.Training).labState == NGuildLabState.Normal), "the research was not cancelled");

			// The skill tab: the first skill's research, then its help.
			NPanelGuildLaboratoryDlg.sm_Instance.OnToggle_GuildSkill(new GameObject("skill tab").AddComponent<UIToggle>());
			Assert.True(GameFixture.RunUntil(() => Inven.FindGuildSkillinfo(1) != null && !NSession.IsWait2S), "the skills did not arrive");
			NGuildSkillGui.sm_Instance.OnClick_SkillDevelop();
			Opened<NPanelGuildSkillDevelopDlg>().OnClick_EnhanceSkill();
			Assert.True(GameFixture.RunUntil(() => Inven.FindGuildSkillinfo(1).skillState == NGuildSkillState.Research), "no skill research started");
			Assert.Equal(180000u, Inven.MyGuildInst.Gold);
			NGuildSkillGui.sm_Instance.OnClick_SkillDevelopAssist();
			NPanelGuildSkillAssistDlg skillAssist = Opened<NPanelGuildSkillAssistDlg>();
			skillAssist.OnClick_GoldUp();
			skillAssist.OnClick_Assist();
			Assert.True(GameFixture.RunUntil(() => NUserInstance.sm_Instance.Gold == 99000), "the skill research was not assisted");

			// The training ground's shortcut: a hero picked from the player's heroes goes to training, and comes back with
			// the experience it gained. Sending one takes the player's flags.
			NUserInstance.sm_Instance.Flag = 20;
			Tab(NSceneGuildRootGui.GuildMenu.GM_LABORATORY);
			LabSlot(NGuildLaboratory.Training).OnClick_ShotCut();
			NGuildTrainingGui training = Opened<NGuildTrainingGui>();
			Assert.True(GameFixture.RunUntil(() => Inven.TrainingInfoList != null && Rows<NGuildTrainingGuiObj>(training).Count == 2 && !NSession.IsWait2S), "the training did not arrive");
			NHeroDeckInvenGui heroes = training.m_HeroDeckInvenGuiObj.GetComponent<NHeroDeckInvenGui>();
			// The sort popup redraws the list: the element sort puts the troop's heroes first.
			heroes.m_PopupSort.value = GameSort.SortTool.GetSortString(GameSort.SortType.Elemental);
			List<bool> inTroop = Rows<NUpdateCardInstInfo>(heroes).ConvertAll(r => r.Card_Inst.BaseInfo.InTroopCheck());
			Assert.True(inTroop.LastIndexOf(true) < inTroop.IndexOf(false), "the troop's heroes were not listed first");
			// A hero of a troop is not taken: the troop check shows instead.
			Rows<NUpdateCardInstInfo>(heroes).Find(r => r.Card_Inst.Card_Seq == 12).OnClick_Pic();
			Opened<NTranscendCheckGui>().OnClick_Close();
			Assert.Null(NMessageBoxYesNo.sm_Instance);
			NCardInstance card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(14);
			Rows<NUpdateCardInstInfo>(heroes).Find(r => r.Card_Inst.Card_Seq == 14).OnClick_Pic();
			NMessageBoxYesNo.sm_Instance.OnClick_Yes();
			NGuildTrainingGuiObj slot = Rows<NGuildTrainingGuiObj>(training).Find(o => o.CardInst != null && o.CardInst.Card_Seq == 14);
			slot.OnClick_StartTrain();
			Assert.True(GameFixture.RunUntil(() => card.IsSendTraining && Inven.TrainingInfoList.Count == 1), "the card was not sent to training");
			slot.OnClick_StopTrain();
			Opened<NPanelGuildTrainStopDlg>().OnClick_StopTraining();
			Assert.True(GameFixture.RunUntil(() => !card.IsSendTraining && Inven.FindGuildTraininfo(14) == null), "the card did not come back");
			Assert.Equal(300, card.m_CardExp);
		});
	}

	// A hero's row in a list of heroes.
	static NUpdateCardInstInfo HeroRow(NAddScrollViewItem list, ulong cardSeq)
	{
		NUpdateCardInstInfo row = null;
		Assert.True(GameFixture.RunUntil(() => (row = Rows<NUpdateCardInstInfo>(list).Find(r => r.Card_Inst != null && r.Card_Inst.Card_Seq == cardSeq)) != null
			&& !NSession.IsWait2S), "the hero is not listed");
		return row;
	}

	[Fact]
	public void TroopsFormationsAndCastle()
	{
		InGuild(() =>
		{
			CreateGuild();
			// The castle tab: the castle's gates and today's war hours.
			Tab(NSceneGuildRootGui.GuildMenu.GM_CASTLE);
			NGuildCastleInstance gates = Inven.MyGuildInst.GuildCastleInst;
			Assert.True(GameFixture.RunUntil(() => gates.GetGateHP(NGuildGate.GateDoor) == 8000 && !NSession.IsWait2S), "no castle info arrived");
			Assert.Equal(20000, gates.GetGateHPMax(NGuildGate.GateRoom));
			Assert.Equal(12, Inven.WarEnableStart.Hour);
			Assert.Equal(22, Inven.WarEnableEnd.Hour);

			// A hero outside the troops sent to the guild.
			NPanelGuildCastleDlg.sm_Instance.OnClick_SendTroop();
			NPanelGuildSendDeckTroopDlg send = Opened<NPanelGuildSendDeckTroopDlg>();
			HeroRow(send.m_HeroDeckInvenGuiObj.GetComponent<NHeroDeckInvenGui>(), 14).OnClick_Pic();
			send.OnClick_SendDeckTroop();
			NYNMessageBox.sm_Instance.OnClick_Yes();
			Assert.True(GameFixture.RunUntil(() => NCardTroopInven.sm_Instance.TroopDic.FindCardInst(14).IsSendTroop && !NSession.IsWait2S), "no hero was sent");
			NOkMessageBox.CloseMessageBox();
			send.OnClick_Close();

			// The first gate's management (nothing in the castle opens it): the guild's sent heroes; one stands at the gate.
			GameObject dialog = NGuildManager.sm_Instance.PushDialog(NConstants.NPanelGuildGateManagementDlg_Path, GameLoad.CachingType.Mortality_LoadStep);
			dialog.GetComponent<NPanelGuildGateManagementDlg>().GuildGate = NGuildGate.GateDoor;
			NConfigManager.LastGuildGate = (int)NGuildGate.GateDoor;
			Opened<NPanelGuildGateManagementDlg>();
			NTroopDic castle = gates.TroopDic;
			HeroRow(NGuildSendTroopListGui.sm_Instance, 21);
			Assert.Equal(new ulong[] { 11 }, castle.GetDeckCardList(TroopType.Troop_GuildGate, NTroopsNo.TroopsNo_1).ConvertAll(c => c.Card_Seq).ToArray());

			// A member's hero to the gate: its detail, with its equipment from the server, then a place in the troop's back
			// row, where a hero that shoots stands.
			HeroRow(NGuildSendTroopListGui.sm_Instance, 21).OnClick_Pic();
			NPanelGuildHeroDetailDlg detail = Opened<NPanelGuildHeroDetailDlg>();
			Assert.True(GameFixture.RunUntil(() => Inven.Find_CardInst(21).FindEquipItem(7701) != null), "no hero detail arrived");
			detail.OnClick_TroopIn();
			GameFixture.RunUntil(() => false, 2);
			Array.Find(UnityEngine.Object.FindObjectsOfType<NGuildTroopInGui>(), t => t.transform.parent.GetSiblingIndex() == 2).OnClick_GuildTroopIn();
			Assert.Null(NMessageBoxYesNo.sm_Instance);
			Assert.True(GameFixture.RunUntil(() => castle.GetDeckCardList(TroopType.Troop_GuildGate, NTroopsNo.TroopsNo_1).Count == 2), "the hero did not join the gate");
			// The gate's formation.
			NPanelGuildGateManagementDlg.sm_Instance.OnClick_OpenCampSelectDlg();
			Opened<NPanelGuildCamp>().OnClick_CampType23();
			NYNMessageBox.sm_Instance.OnClick_Yes();
			Assert.True(GameFixture.RunUntil(() => gates.GetDeckCampType(NGuildGate.GateDoor) == NFormationType.FormationType_23), "the formation was not changed");
		});
	}

	// The player's own row in a guild's member list.
	const string Tester = "{\"user_seq\": 1001, \"user_nickname\": \"Tester\", \"user_level\": 1, \"master_card_index\": 1, \"guild_member_grade\": 1}";
}
