using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Guild: the guild scene entered from the lobby, a guild created, joined, run and left through its
// screens, answered by the game-server stand-in (the player's guild is 5001 "Standins").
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
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "a packet was not answered");
	}

	// Runs the test in the guild scene, entered the way the lobby does and left for the lobby again
	// (unless the test ends there), without a guild, whatever the test's outcome.
	internal static void InGuild(Action test)
	{
		Assert.True(GameFixture.RunUntil(() => NLobbyManager.sm_Instance != null && !NLobbyManager.sm_Instance.IsScreenFadePresent()), "the lobby is not ready");
		NLobbyManager.sm_Instance.ChangeToGuild();
		Assert.True(GameFixture.RunUntil(() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Guild && NGuildManager.sm_Instance != null
			&& !NSession.IsWait2S), "the guild scene did not open");
		try
		{
			test();
		}
		finally
		{
			if (Inven.ExistGuild)
			{
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildSecede());
				GameFixture.RunUntil(() => !Inven.ExistGuild);
			}
			if (NGuildManager.sm_Instance != null)
				NGuildManager.sm_Instance.ChangeToPreSceneStage();
			Assert.True(GameFixture.RunUntil(() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Lobby
				&& NLobbyManager.sm_Instance != null && !NLobbyManager.sm_Instance.IsScreenFadePresent()), "the lobby was not reached again");
		}
	}

	// Creates "Standins" through the creation dialog: a name check first, then the creation.
	internal static void CreateGuild()
	{
		// The account holds the 200000 gold that creation costs.
		NUserInstance.sm_Instance.Gold = 300000;
		NPanelGuildCreateDlg dlg = OpenCreateDialog();
		dlg.m_InputName.value = "Standins";
		dlg.OnClick_OverlapCheck();
		Settle();
		dlg.OnNotify_SelectGuildMark(0, 1);
		dlg.OnNotify_SelectGuildMark(1, 2);
		dlg.OnClick_Create();
		Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst != null && NSceneGuildRootGui.sm_Instance != null), "the guild was not created");
		Settle();
		if (NOkMessageBox.sm_OkMessageBox != null)
			NOkMessageBox.CloseMessageBox();
		dlg.OnClick_Close();
	}

	// The creation tab of the scene without a guild opens the creation dialog.
	static NPanelGuildCreateDlg OpenCreateDialog()
	{
		NPanelGuildCreateDlg dlg = NGuildManager.sm_Instance.CreateGui(NConstants.NGuildCreateDlg_Path).GetComponent<NPanelGuildCreateDlg>();
		GameFixture.RunUntil(() => false, 1);
		return dlg;
	}

	// The player's own row in a guild's member list.
	const string Tester = "{\"user_seq\": 1001, \"user_nickname\": \"Tester\", \"user_level\": 1, \"master_card_index\": 1, \"guild_member_grade\": 1}";

	internal static string ReplyFile(string packet)
	{
		return System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "replies", packet + ".json"));
	}

	// Opens a dialog and lets it start, as it would before the player touches it.
	static T OpenDialog<T>(string path) where T : Component
	{
		T dialog = NGuildManager.sm_Instance.PushDialog(path).GetComponent<T>();
		GameFixture.RunUntil(() => false, 1);
		return dialog;
	}

	[Fact]
	public void CreateEditAndCloseAGuild()
	{
		InGuild(() =>
		{
			int checks = Received("GuildNameCheck");
			CreateGuild();
			Assert.Equal(checks + 1, Received("GuildNameCheck"));
			Assert.Equal(5001u, Inven.GuildSeq);
			Assert.Equal(NGuildGrade.Master, Inven.GuildGrade);
			NGuildInstance guild = Inven.MyGuildInst;
			Assert.Equal("Standins", guild.GuildName);
			Assert.Equal("Tester", guild.Master_Nickname);
			Assert.Equal(1, guild.Member_Count);
			Assert.Equal(new byte[] { 1, 2 }, new[] { guild.BaseInfo.guild_mark_layer1, guild.BaseInfo.guild_mark_layer2 });
			Assert.Equal(100000, NUserInstance.sm_Instance.Gold);

			// The guild's own info from the server.
			Inven.Request_GuildInfo(5001, true);
			Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.Notice == "Attend daily."), "the guild info did not arrive");
			Assert.Equal(5, guild.TaxRatio);

			// A new notice; the intro and the join conditions go back unchanged.
			NPanelGuildNoticeDlg notice = OpenDialog<NPanelGuildNoticeDlg>(NConstants.NPanelGuildNoticeDlg_Path);
			notice.m_TxGuildNotice.text = "War at noon.";
			notice.OnClick_GuildNotice();
			Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.Notice == "War at noon."), "the notice was not changed");
			Assert.Equal("We stand in.", Inven.MyGuildInst.Intro);
			Assert.Equal(5, Inven.MyGuildInst.TaxRatio);

			// The tax rate from the slider: 0.2 of the 50% maximum.
			NPanelGuildTexDlg tax = OpenDialog<NPanelGuildTexDlg>(NConstants.NPanelGuildTexDlg_Path);
			tax.m_TexSlider.value = 0.2f;
			tax.OnClick_TexApply();
			Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.TaxRatio == 10), "the tax rate was not changed");
			Assert.Equal("War at noon.", Inven.MyGuildInst.Notice);

			// The master closes the guild, its last member.
			m_Fixture.Server.SetReply("GuildMemberList", "{\"guild_members\": [" + Tester + "]}");
			try
			{
				NPanelGuildMemberDlg members = OpenDialog<NPanelGuildMemberDlg>(NConstants.NPanelGuildMemberDlg_Path);
				Settle();
				members.OnClick_Closure();
				NMessageBoxYesNo.sm_Instance.OnClick_Yes();
			}
			finally
			{
				m_Fixture.Server.SetReply("GuildMemberList", ReplyFile("GuildMemberList"));
			}
			Assert.True(GameFixture.RunUntil(() => !Inven.ExistGuild), "the guild was not closed");
			Assert.Null(Inven.MyGuildInst);
			Assert.Equal(NGuildGrade.Normal, Inven.GuildGrade);
		});
	}

	[Fact]
	public void AGuildNeedsTheCreationGold()
	{
		InGuild(() =>
		{
			NUserInstance.sm_Instance.Gold = 100000;
			int creates = Received("GuildCreate");
			NPanelGuildCreateDlg dlg = OpenCreateDialog();
			dlg.m_InputName.value = "Standins";
			dlg.OnClick_OverlapCheck();
			Settle();
			dlg.OnNotify_SelectGuildMark(0, 1);
			dlg.OnNotify_SelectGuildMark(1, 2);
			dlg.OnClick_Create();
			Settle();
			Assert.Equal(creates, Received("GuildCreate"));
			Assert.False(Inven.ExistGuild);
			dlg.OnClick_Close();
		});
	}

	[Fact]
	public void MembersGradesDeportationAndClosureRule()
	{
		InGuild(() =>
		{
			CreateGuild();
			Inven.Request_GuildMemberList(5001, true);
			Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.Member_Count == 3), "no member list arrived");
			Assert.Equal(NGuildGrade.Master, Inven.GetGuildGrade(1001));

			// With members left the master may not close the guild.
			NPanelGuildMemberDlg members = OpenDialog<NPanelGuildMemberDlg>(NConstants.NPanelGuildMemberDlg_Path);
			Settle();
			members.OnClick_Closure();
			Assert.Null(NMessageBoxYesNo.sm_Instance);
			Assert.Equal(NUtil.Localize("Message_NotGuildClosure"), NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>().m_TxContent.text);
			NOkMessageBox.CloseMessageBox();

			NPanelGuildMemberOptDlg opt = OpenDialog<NPanelGuildMemberOptDlg>(NConstants.NPanelGuildMemberOptDlg_Path);
			opt.MemberInfo = Inven.Find_GuildMember(5001, 1002);
			opt._NominateSubMaster();
			Assert.True(GameFixture.RunUntil(() => Inven.GetGuildGrade(1002) == NGuildGrade.SubMaster), "no sub-master was named");

			// Handing the guild over: the old master becomes a normal member.
			opt = OpenDialog<NPanelGuildMemberOptDlg>(NConstants.NPanelGuildMemberOptDlg_Path);
			opt.MemberInfo = Inven.Find_GuildMember(5001, 1002);
			opt._NominateMaster();
			Assert.True(GameFixture.RunUntil(() => Inven.GetGuildGrade(1002) == NGuildGrade.Master), "the guild was not handed over");
			Assert.Equal(NGuildGrade.Normal, Inven.GuildGrade);
			Assert.Equal(NGuildGrade.Normal, Inven.GetGuildGrade(1001));
			Assert.Equal("Helper", Inven.MyGuildInst.Master_Nickname);

			opt = OpenDialog<NPanelGuildMemberOptDlg>(NConstants.NPanelGuildMemberOptDlg_Path);
			opt.MemberInfo = Inven.Find_GuildMember(5001, 1005);
			opt._Deportation();
			Assert.True(GameFixture.RunUntil(() => Inven.Find_GuildMember(5001, 1005) == null), "the member was not deported");
			Assert.Equal(2, Inven.MyGuildInst.Member_Count);

			// The scene's poll of the members finds a pending join request and marks it.
			Assert.True(GameFixture.RunUntil(() => Inven.m_IsGuildReqMember), "the join request mark was not set");
		});
	}

	[Fact]
	public void SearchJoinAPublicGuildAndSecede()
	{
		InGuild(() =>
		{
			NGuildFindFrameGui find = new GameObject("find").AddComponent<NGuildFindFrameGui>();
			find.FindGuild("Seek");
			Assert.True(GameFixture.RunUntil(() => Inven.SearchInfo == 5002), "the search found nothing");
			UnityEngine.Object.Destroy(find.gameObject);

			NGuildSRObjectGui row = new GameObject("guild row").AddComponent<NGuildSRObjectGui>();
			row.m_GuildInfo = Inven.Find_NetGuildInfo(5002);
			row.OnClick_JoinBtn();
			NYNMessageBox.sm_Instance.OnClick_Yes();
			Assert.True(GameFixture.RunUntil(() => Inven.GuildSeq == 5002), "the public guild was not joined");
			Assert.Equal("Seekers", Inven.MyGuildInst.GuildName);
			Assert.NotEqual(NGuildGrade.Master, Inven.GuildGrade);
			UnityEngine.Object.Destroy(row.gameObject);
			Settle();

			// The member list shows the player as a member of the guild, who may leave.
			m_Fixture.Server.SetReply("GuildMemberList", "{\"guild_members\": [" + Tester.Replace("\"guild_member_grade\": 1", "\"guild_member_grade\": 5") + "]}");
			try
			{
				NPanelGuildMemberDlg members = OpenDialog<NPanelGuildMemberDlg>(NConstants.NPanelGuildMemberDlg_Path);
				Settle();
				Assert.Equal(NGuildGrade.Normal, Inven.GuildGrade);
				members.OnClick_Secede();
				NMessageBoxYesNo.sm_Instance.OnClick_Yes();
			}
			finally
			{
				m_Fixture.Server.SetReply("GuildMemberList", ReplyFile("GuildMemberList"));
			}
			Assert.True(GameFixture.RunUntil(() => !Inven.ExistGuild), "the guild was not left");
		});
	}

	[Fact]
	public void JoinByRequestCancelAndBeAccepted()
	{
		InGuild(() =>
		{
			Inven.Request_GuildRecommendList();
			Assert.True(GameFixture.RunUntil(() => Inven.Find_NetGuildInfo(5003) != null), "no recommended guilds arrived");

			NGuildSRObjectGui row = new GameObject("guild row").AddComponent<NGuildSRObjectGui>();
			row.m_GuildInfo = Inven.Find_NetGuildInfo(5003);
			// A closed guild takes a request.
			row.OnClick_JoinBtn();
			NYNMessageBox.sm_Instance.OnClick_Yes();
			Assert.True(GameFixture.RunUntil(() => Inven.IsExist_JoinReq(5003)), "no request was made");
			Assert.False(Inven.ExistGuild);
			UnityEngine.Object.Destroy(row.gameObject);

			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildJoinReqCancle(5003));
			Assert.True(GameFixture.RunUntil(() => !Inven.IsExist_JoinReq(5003)), "the request was not cancelled");

			// The guild's master accepts a request: the player's guild info names the guild.
			m_Fixture.Server.SetReply("GuildMyInfoUpdate", "{\"guild_seq\": 5003, \"grade\": 5}");
			try
			{
				Inven.Request_GuildMyInfoUpdate(true);
				Assert.True(GameFixture.RunUntil(() => Inven.GuildSeq == 5003 && NSceneGuildRootGui.sm_Instance != null), "the accepted guild was not entered");
				Assert.Equal("Closed Gate", Inven.MyGuildInst.GuildName);
			}
			finally
			{
				m_Fixture.Server.SetReply("GuildMyInfoUpdate", "{}");
			}
			Settle();
		});
	}

	[Fact]
	public void TheMasterAnswersJoinRequestsAndSetsSubMasterPermissions()
	{
		InGuild(() =>
		{
			CreateGuild();
			Inven.Request_GuildJoinReqRecvList();
			Assert.True(GameFixture.RunUntil(() => Inven.RequestRecvs.Length == 2), "no join requests arrived");

			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildJoinReqAccept(Inven.RequestRecvs[0]));
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildJoinReqReject(1004));
			Assert.True(GameFixture.RunUntil(() => Inven.RequestRecvs.Length == 0), "the requests were not answered");

			NPanelGuildManagementDlg management = OpenDialog<NPanelGuildManagementDlg>(NConstants.NPanelGuildManagementDlg_Path);
			Inven.Request_GuildSubMasterPermission();
			Assert.True(GameFixture.RunUntil(() => Inven.GuildPermission != null && Inven.GuildPermission.notice), "no permissions arrived");
			Assert.False(Inven.GuildPermission.gold);

			management.m_TgGold.value = true;
			management.OnClick_SavePermission();
			Assert.True(GameFixture.RunUntil(() => Inven.GuildPermission.gold), "the permissions were not saved");
			Assert.True(Inven.GuildPermission.notice);
			NOkMessageBox.CloseMessageBox();
			management.OnClick_Close();
		});
	}

	[Fact]
	public void AttendanceRewardsRankAndHistory()
	{
		InGuild(() =>
		{
			// The guild scene checks the day's attendance and the reward state by itself.
			CreateGuild();
			Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.RankPoint == 1210 && Inven.m_IsAttendReward), "no attendance was recorded");
			Assert.Equal(120u, Inven.MyGuildInst.Exp);
			Assert.True(Inven.m_IsContributivenessReward);
			Assert.True(Inven.m_IsTaxReward);

			NPanelGuildCommonRewardDlg rewards = OpenDialog<NPanelGuildCommonRewardDlg>(NConstants.NPanelGuildCommonRewardDlg_Path);
			rewards.OnClick_AttendReward();
			rewards.OnClick_ContributivenessReward();
			rewards.OnClick_TaxReward();
			Assert.True(GameFixture.RunUntil(() => !Inven.m_IsAttendReward && !Inven.m_IsContributivenessReward && !Inven.m_IsTaxReward), "the rewards were not taken");
			Assert.False(Inven.IsReward);
			rewards.OnClick_Close();

			// The player's guild takes its place from the rank page.
			Inven.Request_GuildRankList(0, false, true);
			Assert.True(GameFixture.RunUntil(() => Inven.RankList.Count == 3), "no rank list arrived");
			Assert.Equal(3u, Inven.MyGuildInst.Rank);
			Assert.Equal(1500u, Inven.MyGuildInst.RankPoint);

			int histories = Received("GuildHistory");
			Inven.Request_GuildHistory(true);
			Assert.True(GameFixture.RunUntil(() => Received("GuildHistory") > histories && !NSession.IsWait2S), "no history arrived");
			Assert.Equal(2, Inven.GuildHistoryList.Count);
		});
	}

	[Fact]
	public void GoldSupportAndStorage()
	{
		InGuild(() =>
		{
			CreateGuild();
			Inven.Request_GuildMemberList(5001, true);
			Inven.Request_GuildGoldInfoUpdate(true);
			Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.Gold == 500000 && Inven.MyGuildInst.Member_Count == 3), "no guild gold arrived");

			NPanelGuildGoldSendDlg send = OpenDialog<NPanelGuildGoldSendDlg>(NConstants.NPanelGuildGoldSendDlg_Path);
			send.ToUserSeq = 1002;
			send.NickName = "Helper";
			send.OnClick_AddSendGold(5000);
			send.OnClick_SendGuildGold();
			NMessageBoxYesNo.sm_Instance.OnClick_Yes();
			Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.Gold == 495000), "the gold was not sent");
			Assert.Equal(1, Inven.GetSendGoldCount());
			NOkMessageBox.CloseMessageBox();
			send.OnClick_Close();

			NPanelSupportGoldDlg support = OpenDialog<NPanelSupportGoldDlg>(NConstants.NPanelSupportGoldDlg_Path);
			support.OnClick_Ok();
			Assert.True(GameFixture.RunUntil(() => NUserInstance.sm_Instance.Gold == 103000), "no support gold arrived");

			// Depositing one item costs the player 50000 gold; the storage is fetched again.
			NItemInstance stone = NItemInven.sm_Instance.FindItemInst(70118);
			int stones = stone.m_ItemCount;
			NGuildStorageDlg.OpenStorage(NGuildStorageDlg.NGuildStorageMode.In);
			NGuildStorageDlg.sm_Instance.SendItem(stone, 1);
			Assert.True(GameFixture.RunUntil(() => Inven.StorageItemMap.Count == 2 && !NSession.IsWait2S), "the storage was not fetched");
			Assert.Equal(53000, NUserInstance.sm_Instance.Gold);
			Assert.Equal(stones - 1, stone.m_ItemCount);

			// Handing a stored item to a member takes 50000 of the guild's gold.
			NGuildStorageDlg.sm_Instance.SetMode(NGuildStorageDlg.NGuildStorageMode.Out, 1002);
			NGuildStorageDlg.sm_Instance.SendItem(Inven.StorageItemMap.Find(i => i.ItemSeq == 70118), 1);
			Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.Gold == 445000), "the item was not handed out");
			Assert.Equal(1, Inven.Find_GuildMember(5001, 1002).item_recv_cnt);
			NGuildStorageDlg.sm_Instance.OnClick_Close();
			Settle();
		});
	}

	[Fact]
	public void LaboratorySkillsAndTraining()
	{
		InGuild(() =>
		{
			CreateGuild();
			// A skill study costs the guild 300000 gold at level 2: a new guild has none.
			int studies = Received("GuildSkillResearch");
			NPanelGuildSkillDevelopDlg skill = OpenDialog<NPanelGuildSkillDevelopDlg>(NConstants.NPanelGuildSkillDevelopDlg_Path);
			skill.GuildSkillInfo = new NetGuildSkillInfo { skillSeq = 1, skillLevel = 1 };
			skill.OnClick_EnhanceSkill();
			Settle();
			Assert.Equal(studies, Received("GuildSkillResearch"));
			Assert.NotNull(NOkMessageBox.sm_OkMessageBox);
			NOkMessageBox.CloseMessageBox();

			// The laboratory, skill and training tabs ask for their state.
			Inven.Request_GuildGoldInfoUpdate(true);
			Inven.Request_GuildLabInfo(true);
			Inven.Request_GuildSkillInfo(true);
			Inven.Request_GuildTrainingInfo(true);
			Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.Gold == 500000 && Inven.FindGuildLabinfo(NGuildLaboratory.Training) != null
				&& Inven.FindGuildSkillinfo(1) != null && Inven.TrainingInfoList != null && Inven.TrainingInfoList.Count == 1), "the laboratory, skill and training info did not arrive");
			Assert.Equal(2, Inven.FindGuildLabinfo(NGuildLaboratory.Castle).labLevel);

			NPanelGuildTechDevelopDlg develop = OpenDialog<NPanelGuildTechDevelopDlg>(NConstants.NPanelGuildTechDevelopDlg_Path);
			develop.GuildLabInfo = Inven.FindGuildLabinfo(NGuildLaboratory.Training);
			develop.OnClick_GuildTeckDevelop();
			Assert.True(GameFixture.RunUntil(() => Inven.FindGuildLabinfo(NGuildLaboratory.Training).labState == NGuildLabState.Research), "no research started");
			Assert.Equal(480000u, Inven.MyGuildInst.Gold);

			// The research is helped with the player's gold.
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildLabReasearchAssist(NGuildLaboratory.Training, 2, 60000, 0));
			Assert.True(GameFixture.RunUntil(() => NUserInstance.sm_Instance.Gold == 98000), "the research was not assisted");
			Assert.Equal(new DateTime(2024, 5, 1, 7, 0, 0), Inven.FindGuildLabinfo(NGuildLaboratory.Training).labResearchDate);

			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildLabResearchCancel(NGuildLaboratory.Training));
			Assert.True(GameFixture.RunUntil(() => Inven.FindGuildLabinfo(NGuildLaboratory.Training).labState == NGuildLabState.Normal), "the research was not cancelled");

			skill.GuildSkillInfo = Inven.FindGuildSkillinfo(1);
			skill.OnClick_EnhanceSkill();
			Assert.True(GameFixture.RunUntil(() => Inven.FindGuildSkillinfo(1).skillState == NGuildSkillState.Research), "no skill research started");
			Assert.Equal(180000u, Inven.MyGuildInst.Gold);
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildSkillResearchAssist(1, 2, 1000, 0));
			Assert.True(GameFixture.RunUntil(() => NUserInstance.sm_Instance.Gold == 99000), "the skill research was not assisted");

			// A card goes to training and comes back with the experience it gained.
			NCardInstance card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(12);
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildCardSendTraining(12, 1));
			Assert.True(GameFixture.RunUntil(() => card.IsSendTraining && Inven.TrainingInfoList.Count == 2), "the card was not sent to training");
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildCardSendTraining(12, 0));
			Assert.True(GameFixture.RunUntil(() => !card.IsSendTraining && Inven.FindGuildTraininfo(12) == null), "the card did not come back");
			Assert.Equal(300, card.m_CardExp);
		});
	}

	[Fact]
	public void TroopsFormationsAndCastle()
	{
		InGuild(() =>
		{
			CreateGuild();
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildCardSend(new ulong[] { 11, 12 }));
			Assert.True(GameFixture.RunUntil(() => NCardTroopInven.sm_Instance.TroopDic.FindCardInst(12).IsSendTroop), "no troop was sent");
			Assert.True(NCardTroopInven.sm_Instance.TroopDic.FindCardInst(11).IsSendTroop);
			Assert.False(NCardTroopInven.sm_Instance.TroopDic.FindCardInst(13).IsSendTroop);
			NOkMessageBox.CloseMessageBox();

			// The guild's sent cards; the one with a slot stands at the castle's first gate.
			Inven.Request_GuildCardList(true);
			Assert.True(GameFixture.RunUntil(() => Inven.Find_CardInst(21) != null), "the guild's cards did not arrive");
			NTroopDic castle = Inven.MyGuildInst.GuildCastleInst.TroopDic;
			Assert.Equal(new ulong[] { 11 }, castle.GetDeckCardList(TroopType.Troop_GuildGate, NTroopsNo.TroopsNo_1).ConvertAll(c => c.Card_Seq).ToArray());

			NSession.sm_Session.SelectCardGuid = "21";
			NConfigManager.LastGuildGate = (int)NGuildGate.GateDoor;
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildTroopIn(2));
			Assert.True(GameFixture.RunUntil(() => castle.GetDeckCardList(TroopType.Troop_GuildGate, NTroopsNo.TroopsNo_1).Count == 2), "the card did not join the gate");
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildTroopOut(11));
			Assert.True(GameFixture.RunUntil(() => castle.GetDeckCardList(TroopType.Troop_GuildGate, NTroopsNo.TroopsNo_1).Count == 1), "the card did not leave the gate");
			Assert.Equal(21u, castle.GetDeckCardList(TroopType.Troop_GuildGate, NTroopsNo.TroopsNo_1)[0].Card_Seq);

			NGuildCastleInstance gates = Inven.MyGuildInst.GuildCastleInst;
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildTroopsFormationChange(NGuildGate.GateDoor, NFormationType.FormationType_23));
			Assert.True(GameFixture.RunUntil(() => gates.GetDeckCampType(NGuildGate.GateDoor) == NFormationType.FormationType_23), "the formation was not changed");
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildTroopFormationEnhance(NFormationType.FormationType_23));
			Assert.True(GameFixture.RunUntil(() => Inven.MyGuildInst.Gold == 40000), "the formation was not enhanced");
			Assert.Equal(2, gates.GetDeckCampLevel(NFormationType.FormationType_23));

			// The server's formations, gate by gate.
			Inven.Request_MyGuildTroopFormationInfo(true);
			Assert.True(GameFixture.RunUntil(() => gates.GetDeckCampType(NGuildGate.GateRoom) == NFormationType.FormationType_14), "no formation info arrived");
			Assert.Equal(NFormationType.FormationType_32, gates.GetDeckCampType(NGuildGate.GateDoor));

			// The castle's gates and today's war hours.
			Inven.RefreshCastleInfo();
			Assert.True(GameFixture.RunUntil(() => gates.GetGateHP(NGuildGate.GateDoor) == 8000), "no castle info arrived");
			Assert.Equal(20000, gates.GetGateHPMax(NGuildGate.GateRoom));
			Assert.Equal(12, Inven.WarEnableStart.Hour);
			Assert.Equal(22, Inven.WarEnableEnd.Hour);

			int engineers = Received("GuildCastleEngineerSend");
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildCastleEngineerSend(NGuildGate.GateDoor, new List<ulong> { 13 }));
			Assert.True(GameFixture.RunUntil(() => Received("GuildCastleEngineerSend") > engineers && !NSession.IsWait2S), "no engineer was sent");

			// A member's card in detail: its equipment from the server.
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildCardDetailInfo(1002, 21));
			Assert.True(GameFixture.RunUntil(() => Inven.Find_CardInst(21).FindEquipItem(7701) != null), "no card detail arrived");

			// Leaving the guild frees the sent cards.
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildClosure());
			Assert.True(GameFixture.RunUntil(() => !Inven.ExistGuild), "the guild was not closed");
			Assert.False(NCardTroopInven.sm_Instance.TroopDic.FindCardInst(11).IsSendTroop);
		});
	}
}
