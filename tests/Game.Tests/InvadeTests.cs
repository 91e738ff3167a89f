using System;
using System.IO;
using UnityEngine;
using Xunit;

// Invade: the invade scene entered from the lobby, its info, match search, history and revenge, the
// troop view (a hero put in a troop, the auto deck), the mine, the resource extraction and the defence
// tools, answered by the game-server stand-in.
[Collection("Game")]
public class InvadeTests
{
	readonly GameFixture m_Fixture;

	public InvadeTests(GameFixture fixture)
	{
		m_Fixture = fixture;
	}

	static NInvadeInven Inven { get { return NInvadeInven.sm_Instance; } }


	static NTroopDic Troops { get { return NCardTroopInven.sm_Instance.TroopDic; } }

	// The screen's troop button: the troop view with the hero inventory and the troops.
	static NSceneInvadeRootGui TroopMode()
	{
		NSceneInvadeRootGui.sm_Instance.OnClick_TroopMode();
		PvpTests.Settle();
		return NSceneInvadeRootGui.sm_Instance;
	}

	// Takes the cards out of the invade troop again, on this side only.
	static void TakeOut(NTroopsNo troopsNo, params NCardInstance[] cards)
	{
		foreach (NCardInstance card in cards)
		{
			Troops.Withdraw(card, troopsNo);
			card.BaseInfo.RemoveCardTroopInfo(TroopType.Troop_Invade, troopsNo);
			Troops.TroopJoin(card);
		}
	}

	// Enters the invade scene from the lobby's battle menu; its manager asks for the invade info, and the
	// test runs in the scene, which is left for the lobby again (unless the test ends there) whatever
	// the test's outcome.
	void InInvade(Action test)
	{
		Assert.True(GameFixture.RunUntil(() => NLobbyManager.sm_Instance != null && !NLobbyManager.sm_Instance.IsScreenFadePresent()), "the lobby is not ready");
		int infos = m_Fixture.Received("InvadeInfo");
		PvpTests.FromBattleMenu(menu => menu.OnClick_Invade(), NSceneStage.SceneStage_Invade);
		Assert.True(GameFixture.RunUntil(() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Invade && NSceneInvadeRootGui.sm_Instance != null
			&& m_Fixture.Received("InvadeInfo") > infos && !NSession.IsWait2S), "the invade scene did not open with its info");
		try
		{
			test();
		}
		finally
		{
			if (NSceneInvadeRootGui.sm_Instance != null)
			{
				// Back from the troop view is the info view; back from there leaves the scene.
				NSceneInvadeRootGui.sm_Instance.Check_ModeReservation((int)NSceneInvadeRootGui.eMode.Info);
				NSceneInvadeRootGui.sm_Instance.ChangeToPreSceneStage();
			}
			Assert.True(GameFixture.RunUntil(() => NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Lobby
				&& NLobbyManager.sm_Instance != null && !NLobbyManager.sm_Instance.IsScreenFadePresent()), "the lobby was not reached again");
			Assert.True(PvpTests.CloseBattleMenu(), "the battle menu stayed open");
		}
	}

	[Fact]
	public void EnteringTheInvadeSceneLoadsTheInvadeInfo()
	{
		InInvade(() =>
		{
			Assert.Equal(600u, Inven.m_Gold_Ore);
			Assert.Equal(2u, Inven.m_Invade_cnt);
			Assert.Equal(1200u, Inven.m_Lp);
			Assert.Equal(2, Inven.m_MineEnhance);
			Assert.Equal(3, Inven.m_MiningCount);
			// The next gathering is an hour after the server's last ore update.
			Assert.Equal(new DateTime(2024, 5, 1, 9, 30, 0), Inven.m_NextGatheringTime);
			Assert.Equal(2, Inven.WeaponList.Count);
			Assert.Equal(1, Inven.GetSlotDefenceTool(1, NTroopsNo.TroopsNo_1));
			Assert.Equal(NInvadeInven.InvadeState.Peace, Inven.State);
		});
	}

	[Fact]
	public void InvadeInfoWithoutSavedToolsGivesEachFirstGradeToolAndMineLevelOne()
	{
		m_Fixture.Server.SetReply("InvadeInfo", "{\"mine_enhance\": 0, \"weapon_list\": [], \"weapon_troop_list\": []}");
		try
		{
			InInvade(() =>
			{
				Assert.Equal(1, Inven.m_MineEnhance);
				Assert.Equal(new uint[] { 1, 2 }, Inven.WeaponList.ConvertAll(w => w.weapon_idx).ToArray());
				Assert.All(Inven.WeaponList, w => Assert.Equal(1, w.lv));
			});
		}
		finally
		{
			m_Fixture.Server.SetReply("InvadeInfo", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "replies", "InvadeInfo.json")));
		}
	}

	[Fact]
	public void FindingAMatchFillsTheTarget()
	{
		InInvade(() =>
		{
			NSceneInvadeRootGui.sm_Instance.OnClick_FindTheMatch();
			Assert.True(GameFixture.RunUntil(() => Inven.InvadeTargetInfo.ExistMatchInfo() && NPanelInvadeStartDlg.sm_Instance != null), "no target was found");

			NInvadeInfoInstance target = Inven.InvadeTargetInfo;
			Assert.Equal("Raider", target.m_Nick_name);
			Assert.Equal("Northmen", target.m_Guild_name);
			Assert.Equal(340u, target.m_GoldOreCount);
			Assert.Equal(1u, target.m_MasterInst.m_CardIndex);
			Assert.Equal(2, target.m_TroopDic.GetDeckCardList(TroopType.Troop_Invade, NTroopsNo.TroopsNo_1).Count);
			Assert.Equal(2, Inven.m_SearchCount);
			Assert.Same(target, Inven.FindInvadeInfo());
			NPanelInvadeStartDlg.sm_Instance.OnClick_Close();
		});
	}

	// The scene's history list asks for the history and shows a row per raid; the raid on the player offers its revenge.
	[Fact]
	public void HistoryIsNewestFirstAndRevengeLoadsTheRaider()
	{
		InInvade(() =>
		{
			Assert.True(GameFixture.RunUntil(() => Inven.InvadeHistoryList.Count == 2 && !NSession.IsWait2S), "no history arrived");
			// The reply lists the older raid first.
			Assert.Equal(72u, Inven.InvadeHistoryList[0].history_seq);
			NInvadeHistoryGui[] rows = NInvadeHistoryListGui.sm_Instance.GetComponentsInChildren<NInvadeHistoryGui>();
			Assert.Equal(2, rows.Length);

			NetInvadeHistory raidOnMe = Inven.InvadeHistoryList[1];
			NInvadeHistoryGui row = Array.Find(rows, r => r.m_BtnRevenge.activeSelf);
			Assert.Same(raidOnMe, row.NetHistory);
			row.OnClick_Revenge();
			Assert.True(GameFixture.RunUntil(() => Inven.IsRevengeState && NPanelInvadeStartDlg.sm_Instance != null), "the revenge target did not arrive");

			Assert.Same(raidOnMe, Inven.NetRevenge);
			Assert.Equal("Avenged", Inven.InvadeRevengeInfo.m_Nick_name);
			Assert.Equal(2u, Inven.InvadeRevengeInfo.m_MasterInst.m_CardIndex);
			Assert.Same(Inven.InvadeRevengeInfo, Inven.FindInvadeInfo());

			Inven.IsRevengeState = false;
			NPanelInvadeStartDlg.sm_Instance.OnClick_Close();
		});
	}

	[Fact]
	public void MineEnhanceAndResourceExtraction()
	{
		InInvade(() =>
		{
			// The mine study dialog aims one level up; its confirm sends the number of steps.
			NSceneInvadeRootGui.sm_Instance.OnClick_OpenGatheringEnhance();
			Assert.True(GameFixture.RunUntil(() => NPanelInvadeGatheEnhanceDlg.sm_Instance != null));
			NPanelInvadeGatheEnhanceDlg.sm_Instance.SendPacketMiningEnhance();
			Assert.True(GameFixture.RunUntil(() => Inven.m_MineEnhance == 3), "the mine was not enhanced");
			Assert.Equal(82000, NUserInstance.sm_Instance.Gold);
			NPanelInvadeGatheEnhanceDlg.sm_Instance.OnClick_Close();

			// One step of gold costs 10000 * 0.025 = 250 ore.
			NSceneInvadeRootGui.sm_Instance.OnClick_OpenGather();
			NPanelInvadeGatherDlg gather = NSceneInvadeRootGui.sm_Instance.InvadeGaterDlg;
			gather.OnClick_Gold_Up();
			gather.OnClick_Generate();
			Assert.True(GameFixture.RunUntil(() => Inven.m_Gold_Ore == 350), "no ore was extracted");
			Assert.Equal(2, Inven.m_MiningCount);
			Assert.Equal(750u, Inven.m_TotalGatherGoldOreCount);
			Assert.Equal(110000, NUserInstance.sm_Instance.Gold);
			Assert.True(GameFixture.RunUntil(() => gather == null), "the gather dialog stayed open");
		});
	}

	[Fact]
	public void DefenceToolEnhanceAndPlacement()
	{
		InInvade(() =>
		{
			NInvadeDefenceToolData tool = NDataManager.sm_Instance.FindInvadeDefenceToolData(1);
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InvadeWeaponEnhance(tool, (int)NConstantsCS.InvadeDefine.eINVADE_ENCHANT_TYPE.LevelUp, 1, 0));
			Assert.True(GameFixture.RunUntil(() => Inven.FindInvadeWeapon(1).lv == 3), "the tool did not level up");
			Assert.Equal(95000, NUserInstance.sm_Instance.Gold);

			// The troop view shows the first troop's tool after its heroes; tapped, it opens the tool dialog on it, whose
			// second slot places it there too; the reply closes the dialog.
			NUpdateCardInstInfo card = TroopMode().m_InvadeTroopGuiList[0].m_DeckParentList[3].GetComponentInChildren<NUpdateCardInstInfo>();
			card.OnClick_Pic();
			Assert.True(GameFixture.RunUntil(() => NPanelInvadeDefenceToolDlg.sm_Instance != null), "the tool dialog did not open");
			EngineHost.RunFrames(2);
			NPanelInvadeDefenceToolDlg.sm_Instance.OnClick_TroopIn(2);
			Assert.True(GameFixture.RunUntil(() => Inven.GetSlotDefenceTool(2, NTroopsNo.TroopsNo_1) == 1), "the tool was not placed");
			Assert.Equal(1, Inven.GetSlotDefenceTool(1, NTroopsNo.TroopsNo_1));
			Assert.True(GameFixture.RunUntil(() => NPanelInvadeDefenceToolDlg.sm_Instance == null), "the dialog stayed open");
		});
	}

	// In the troop view a hero of the inventory, tapped, opens its troop dialog; its troop-in shows a button per hero
	// position of each troop, and the second troop's first puts the hero there.
	[Fact]
	public void TroopModePutsAHeroInATroop()
	{
		NCardInstance hero = Troops.FindCardInst(14);
		InInvade(() =>
		{
			try
			{
				NSceneInvadeRootGui root = TroopMode();
				NUpdateCardInstInfo[] rows = root.GetComponentInChildren<NHeroDeckInvenGui>().GetComponentsInChildren<NUpdateCardInstInfo>();
				Array.Find(rows, row => row.Card_Inst == hero).OnClick_Pic();
				Assert.True(GameFixture.RunUntil(() => UnityEngine.Object.FindObjectOfType<NPanelInvadeTroopDlg>() != null), "the troop dialog did not open");
				UnityEngine.Object.FindObjectOfType<NPanelInvadeTroopDlg>().OnClick_TroopIn();
				root.TroopInGuiList[3].GetComponent<NHeroTroopInGui>().OnClick_TroopIn();
				// The warning of a hero out of its row, answered yes.
				if (NMessageBoxYesNo.sm_Instance != null)
					NMessageBoxYesNo.sm_Instance.OnClick_Yes();
				PvpTests.Settle();
				Assert.Equal(NTroopsNo.TroopsNo_2, hero.GetTroopNo(TroopType.Troop_Invade));
				Assert.Equal(1, hero.GetDeckSlotPos(TroopType.Troop_Invade, NTroopsNo.TroopsNo_2));
			}
			finally
			{
				TakeOut(NTroopsNo.TroopsNo_2, hero);
			}
		});
	}

	// The troop view's auto deck for the second troop fills its three hero positions.
	[Fact]
	public void AutoDeckFillsAnInvadeTroop()
	{
		InInvade(() =>
		{
			int sent = m_Fixture.Received("TroopsCardChangeAll");
			try
			{
				TroopMode().OnClick_AutoTroop(2);
				EngineHost.RunFrame();
				NPanelAutoDeckDlg.sm_Instance.OnClick_AutoDeckAll();
				Assert.True(GameFixture.RunUntil(() => m_Fixture.Received("TroopsCardChangeAll") > sent && !NSession.IsWait2S), "the deck was not sent");
				EngineHost.RunFrames(2);
				Assert.Equal(3, Troops.GetDeckCardList(TroopType.Troop_Invade, NTroopsNo.TroopsNo_2).Count);
			}
			finally
			{
				TakeOut(NTroopsNo.TroopsNo_2, Troops.GetDeckCardList(TroopType.Troop_Invade, NTroopsNo.TroopsNo_2).ToArray());
			}
		});
	}

	[Fact]
	public void StartAndClearAnInvasion()
	{
		// The invade troop, as the troop screen sets it.
		PvpTests.Run(NSession.sm_Session.Process_TroopsCardChange(NCardTroopInven.sm_Instance.TroopDic.FindCardInst(11), TroopType.Troop_Invade, NTroopsNo.TroopsNo_1, 1));
		InInvade(() =>
		{
			NSceneInvadeRootGui.sm_Instance.OnClick_FindTheMatch();
			Assert.True(GameFixture.RunUntil(() => NPanelInvadeStartDlg.sm_Instance != null && Inven.InvadeTargetInfo.ExistMatchInfo()), "no target was found");
			NStageInstance.sm_Instance.TryGameData.m_GameKey = null;
			NPanelInvadeStartDlg.sm_Instance.OnClick_StartInvade();
			Assert.True(GameFixture.RunUntil(() => NStageInstance.sm_Instance.TryGameData.m_GameKey != null), "the invasion did not start");
			Assert.Equal("invade-game-1", NStageInstance.sm_Instance.TryGameData.m_GameKey);
			Assert.Equal(NConstantsCS.InvadeDefine.START_INVADE_STAGE, (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
			// A matched target is used once: its name is cleared, the last name kept.
			Assert.Equal(string.Empty, Inven.InvadeTargetInfo.m_Nick_name);
			Assert.Equal("Raider", Inven.InvadeTargetInfo.m_Last_Nick_name);
			PvpTests.WaitForBattle();
			Assert.Equal(NGameMode.Invade, NGameManager.sm_GameManager.GetGameMode());

			PvpTests.Run(NSession.sm_Session.Process_InvadeClear(0f, 60, NGameResult.CLEAR));
			Assert.True(NStageInstance.sm_Instance.ResultGameData.Success);
			Assert.Equal(60, NStageInstance.sm_Instance.ResultGameData.InvadeClearStep);
			Assert.Equal(660u, Inven.m_Gold_Ore);
			PvpTests.LeaveBattle();
		});
	}
}
