using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Job 5, skills and runes: skill enhance, extraction and macros started from the hero screens' taps, the account
// skills from the lobby's skill list, the runes with the session call (the first commit joins no screen to them),
// answered by the game-server stand-in, checked in the card and item inventories and the user's data.
[Collection("Game")]
public class SkillTests
{
	readonly GameFixture m_Fixture;

	public SkillTests(GameFixture fixture)
	{
		m_Fixture = fixture;
	}

	// The skill button of a hero's detail opens the skill enhance screen for that skill; its enhance button and the
	// cost box's yes raise the skill of the card, pay the gold and spend the stones.
	[Fact]
	public void SkillEnhance_RaisesThePickedSkill()
	{
		NCardInstance card = HeroTests.Hold(41901, 1);
		NItemInstance stones = new NItemInstance(new NItemInfo { item_seq = 41911, item_index = 8201, item_count = 12 });
		NItemInven.sm_Instance.AddItemInst(stones);
		try
		{
			NHeroDetailMenuGui menu = HeroTests.OpenDetail(41901);
			HeroTests.Enter(() => menu.m_SkillInvenGui.OnClick_Skill(1), NSceneStage.SceneStage_SkillEnhance);
			NSceneSkillEnhanceRootGui gui = NSceneSkillEnhanceRootGui.sm_Instance;
			Assert.Same(card.GetSkillInst(NSKillInstType.Skill_Active1), gui.m_SelectSkill.SkillInst);
			Assert.Equal("Lv.1", gui.m_TxSkillLevel.text);

			gui.OnClick_SkillEnhance();
			EngineHost.RunFrame();
			NPanelSkillEnhanceBoxYesNo.sm_Instance.OnClick_Yes();
			HeroTests.Settle();

			Assert.Equal(2, card.GetSkillLevel(1002));
			Assert.Equal(2, card.GetSkillInst(NSKillInstType.Skill_Active1).SkillLevel);
			Assert.Equal("Lv.2", gui.m_TxSkillLevel.text);
			Assert.Equal(2, stones.m_ItemCount);
			Assert.Equal(92000, NUserInstance.sm_Instance.Gold);
		}
		finally
		{
			HeroTests.BackToLobby();
			HeroTests.Drop(41901);
			NItemInven.sm_Instance.RemoveItem(stones);
		}
	}

	// The stone extraction of a hero's detail, paid in rubies at the price box: the leader, active and ultimate skills
	// go back to level 1 (the base skill stays) and the stones are given.
	[Fact]
	public void SkillExtraction_ResetsTheExtractedSkillsAndGivesTheStones()
	{
		NCardInstance card = HeroTests.Hold(41951, 1);
		m_Fixture.Server.SetReply("CardDetailInfo", "{ \"items\": [], \"skills\": ["
			+ string.Join(",", System.Array.ConvertAll(new[] { 1001, 1002, 1003, 1004, 1005 }, skill => "{ \"card_seq\": 41951, \"skill_index\": " + skill + ", \"skill_level\": 5 }")) + "] }");
		try
		{
			NHeroDetailMenuGui menu = HeroTests.OpenDetail(41951);
			Assert.Equal(5, card.GetSkillLevel(1002));
			menu.OnClick_SkillStoneExtraction();
			EngineHost.RunFrame();
			NPanelHeroSkillStoneExtractionDlg.sm_Instance.OnClick_NoTicket();
			EngineHost.RunFrame();
			NYSPriceDlg.sm_Instance.OnClick_Yes();
			HeroTests.Settle();

			NItemInstance stones = NItemInven.sm_Instance.FindItemInst(42802);
			NItemInven.sm_Instance.RemoveItem(stones);
			Assert.NotNull(NAchieveRewardResultDlg.sm_Instance);
			Assert.Equal(1, card.GetSkillLevel(1002));
			Assert.Equal(1, card.GetSkillLevel(1004));
			Assert.Equal(1, card.GetSkillLevel(1005));
			Assert.Equal(5, card.GetSkillLevel(1001));
			Assert.Equal(2, stones.m_ItemCount);
			Assert.Equal(900u, NUserInstance.sm_Instance.Ruby);
		}
		finally
		{
			m_Fixture.Server.SetReply("CardDetailInfo", null);
			HeroTests.BackToLobby();
			HeroTests.Drop(41951);
		}
	}

	// The macros the lobby loads; the hero screen's macro dialog: a skill of a deck card put on the second macro slot
	// and saved replaces the troop's macros.
	[Fact]
	public void SkillMacroInfoAndSave_LoadAndReplaceTheTroopsMacros()
	{
		HeroTests.Run(NSession.sm_Session.Process_SkillMacroInfo());
		List<NetSkillMacroInfo> macros = NUserInstance.sm_Instance.GetSkillMacro(TroopType.Troop_Base, NTroopsNo.TroopsNo_1);
		Assert.Contains(macros, s => s.macro_order == 1 && s.card_group == 1 && s.skill_index == 1004);
		try
		{
			HeroTests.EnterHero();
			((NSceneHeroV3RootGui)NSceneHeroRootGui.sm_Instance).OnClick_SkillMacro();
			EngineHost.RunFrame();
			NPanelSkillMacroDlg dlg = NPanelSkillMacroDlg.sm_Instance;
			Assert.Equal(12UL, dlg.m_SkillMacroCardGuiList[1].CardInst.Card_Seq);
			dlg.m_SkillMacroCardGuiList[1].OnClick_SkillMacro1();
			dlg.m_SkillMacroGuiList[1].OnClick_Skill();
			dlg.OnClick_SetMacro();
			HeroTests.Settle();

			Assert.Same(macros, NUserInstance.sm_Instance.GetSkillMacro(TroopType.Troop_Base, NTroopsNo.TroopsNo_1));
			Assert.Equal(2, macros.Count);
			NetSkillMacroInfo set = macros.Find(s => s.macro_order == 2);
			Assert.Equal(2, set.card_group);
			Assert.Equal(NDataManager.sm_Instance.FindCardData(2).m_ActiveSkillDataId0, set.skill_index);
		}
		finally
		{
			HeroTests.BackToLobby();
		}
	}

	// The lobby's account skill button opens the skill list: the normal line's next skill, within the user's level, is
	// learned by its tap; the special line's is paid in trophies, asked by the yes box. Each line goes one skill further.
	[Fact]
	public void AccountSkill_LearnsTheNextSkillOfEachLine()
	{
		NUserInstance user = NUserInstance.sm_Instance;
		uint skill = user.SkillIndex, special = user.SpecialSkillIndex, trophy = user.Trophy, exp = user.BaseInfo.user_exp;
		user.BaseInfo.user_exp = (uint)NDataManager.GetUserLevelExp(10);
		try
		{
			NSceneLobbyRootGui.sm_Instance.OnClick_OpenAccountSkillDlg();
			EngineHost.RunFrames(2);
			NPanelAccountSkillListGui dlg = NPanelAccountSkillListGui.sm_Instance;
			NUpdateAccountSkillInfoGui normal = dlg.m_DefaultTable.GetComponentInChildren<NUpdateAccountSkillInfoGui>();
			NUpdateAccountSkillInfoGui paid = dlg.m_EnhanceTable.GetComponentInChildren<NUpdateAccountSkillInfoGui>();
			Assert.Equal(NUpdateAccountSkillInfoGui.AccountSkillState.Possible, normal.m_ASState);
			Assert.Equal(NUpdateAccountSkillInfoGui.AccountSkillState.ShortageLevel, paid.m_ASState);

			normal.OnClick_SkillActive();
			HeroTests.Settle();
			Assert.Equal(skill + 1, user.SkillIndex);
			Assert.Equal(special, user.SpecialSkillIndex);
			Assert.Equal(NUpdateAccountSkillInfoGui.AccountSkillState.Active, normal.m_ASState);

			user.Trophy = 2000;
			paid.OnClick_SkillActive();
			EngineHost.RunFrame();
			NMessageBoxYesNo.sm_Instance.OnClick_Yes();
			HeroTests.Settle();
			Assert.Equal(special + 1, user.SpecialSkillIndex);
			Assert.Equal(50u, user.Trophy);
			Assert.Equal(NUpdateAccountSkillInfoGui.AccountSkillState.Active, paid.m_ASState);
		}
		finally
		{
			if (NPanelAccountSkillListGui.sm_Instance != null)
				NPanelAccountSkillListGui.sm_Instance.OnClick_Close();
			EngineHost.RunFrames(2);
			user.SkillIndex = skill;
			user.SpecialSkillIndex = special;
			user.Trophy = trophy;
			user.BaseInfo.user_exp = exp;
		}
	}

	// The rune packets are sent and answered; their reply handlers keep nothing.
	[Fact]
	public void Runes_ChangeEquipAndRoulettAreAnswered()
	{
		int sent = m_Fixture.Server.ReceivedPackets.Count;

		HeroTests.Run(NSession.sm_Session.Process_RuneChange());
		HeroTests.Run(NSession.sm_Session.Process_RuneEquip());
		HeroTests.Run(NSession.sm_Session.Process_RuneRoulett());

		List<string> packets;
		lock (m_Fixture.Server.ReceivedPackets)
			packets = m_Fixture.Server.ReceivedPackets.GetRange(sent, m_Fixture.Server.ReceivedPackets.Count - sent);
		Assert.Contains("RuneChange", packets);
		Assert.Contains("RuneEquip", packets);
		Assert.Contains("RuneRoulett", packets);
	}
}
