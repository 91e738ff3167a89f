// The host's part for the hero, skill and deck scenes: the serialized values that their managers and screens read
// (the prefabs they add and the lists they hold), as the scenes and prefabs would hold them.
using System.Collections.Generic;
using UnityEngine;
using static SceneContent;

public static class HeroContent
{
	const int SpecialComposeSlots = 4;
	const int CostumeBuffLabels = 3;
	const int DeckSlots = 5;
	const int Formations = 4;
	const int CampColumns = 2;
	const int MacroCardSkills = 3;
	const int MacroSlots = 5;

	public static void Fill(GameObject manager)
	{
		NEnhanceManager enhance = manager.GetComponent<NEnhanceManager>();
		if (enhance != null)
		{
			NSceneEnhanceRootGui gui = enhance.m_MainGuiPrefab.GetComponent<NSceneEnhanceRootGui>();
			gui.m_HeroDeckInvenGuiPrefab = HeroInven();
			AddPanels(enhance.m_MainGuiPrefab, typeof(NHeroEnhanceGui));
			// The result the presentation ends in.
			gui.m_ResultDlg = Resources.Load<NEnhanceResultDlg>("NEnhanceResultDlgPreFab").gameObject;
		}

		NHeroComposeManager compose = manager.GetComponent<NHeroComposeManager>();
		if (compose != null)
		{
			compose.m_SelectCharacter = Player(manager, "SelectCharacter");
			compose.m_MaterialCharacter = Player(manager, "MaterialCharacter");
			NSceneHeroComposeGui gui = compose.m_MainGuiPrefab.GetComponent<NSceneHeroComposeGui>();
			gui.m_HeroDeckInvenGuiPrefab = HeroInven();
			gui.m_HeroInven = NoBlank(gui.m_HeroInven);
		}

		NPromoteManager promote = manager.GetComponent<NPromoteManager>();
		if (promote != null)
		{
			promote.m_SelectCharacter = Player(manager, "SelectCharacter");
			promote.m_MaterialCharacter = Player(manager, "MaterialCharacter");
			promote.m_MaterialCore = Player(manager, "MaterialCore");
			NScenePromoteRootGui gui = promote.m_MainGuiPrefab.GetComponent<NScenePromoteRootGui>();
			gui.m_HeroDeckInvenGuiPrefab = HeroInven();
			gui.m_HeroInven = NoBlank(gui.m_HeroInven);
		}

		NTranscendManager transcend = manager.GetComponent<NTranscendManager>();
		if (transcend != null)
		{
			NSceneTranscendRootGui gui = transcend.m_MainGuiPrefab.GetComponent<NSceneTranscendRootGui>();
			gui.m_HeroDeckInvenGuiPrefab = HeroInven();
			// The owner's and the material's card.
			gui.m_CardGuiPrefab = Resources.Load<NUpdateCardInstInfo>("NUpdateCardInstInfo").gameObject;
		}

		// The presentations' heroes: the cards that go in and the card that comes out.
		NHeroComposeDirectionManager composeDirection = manager.GetComponent<NHeroComposeDirectionManager>();
		if (composeDirection != null)
		{
			composeDirection.m_BasePlayer = Player(manager, "BasePlayer");
			composeDirection.m_MaterialPlayer = Player(manager, "MaterialPlayer");
			composeDirection.m_ResultPlayer = Player(manager, "ResultPlayer");
		}

		NPromotePresentManager promotePresent = manager.GetComponent<NPromotePresentManager>();
		if (promotePresent != null)
			promotePresent.m_MainPlayer = Player(manager, "MainPlayer");

		NTranscendPresentManager transcendPresent = manager.GetComponent<NTranscendPresentManager>();
		if (transcendPresent != null)
		{
			transcendPresent.m_MainPlayer = Player(manager, "MainPlayer");
			transcendPresent.m_MatPlayers = Player(manager, "MatPlayer");
		}

		NSuccessorManager successor = manager.GetComponent<NSuccessorManager>();
		if (successor != null)
			successor.m_MainGuiPrefab.GetComponent<NSceneSuccessorRootGui>().m_HeroDeckInvenGuiPrefab = HeroInven();

		NHeroSpecialComposeManager special = manager.GetComponent<NHeroSpecialComposeManager>();
		if (special != null)
		{
			special.m_SelectCharacter = Player(manager, "SelectCharacter");
			// The recipe list, a row per card a recipe gives, and the material slots.
			AddPanels(special.m_MainGuiPrefab, typeof(NHeroSpecialComposeInvenGui));
			special.m_MainGuiPrefab.GetComponentInChildren<NHeroSpecialComposeInvenGui>(true).mChildPrefab = Resources.Load<NUpdateCardInstInfo>("NUpdateCardInstInfo").gameObject;
			NSceneHeroSpecialComposeGui gui = special.m_MainGuiPrefab.GetComponent<NSceneHeroSpecialComposeGui>();
			if (gui.m_matInfos == null)
				gui.m_matInfos = new List<NUpdateSpecialComposeInfo>(Children<NUpdateSpecialComposeInfo>(gui, "MatInfo", SpecialComposeSlots));
		}

		NCostumeManager costume = manager.GetComponent<NCostumeManager>();
		if (costume != null)
		{
			costume.m_DetailPlayer = Player(manager, "DetailPlayer");
			// The costume list, a row per costume.
			NCostumeObjGui row = Resources.Load<NCostumeObjGui>("NCostumeObjGui");
			costume.m_MainGuiPrefab.GetComponent<NSceneCostumeRootGui>().m_CostumeListGui.mChildPrefab = row.gameObject;
			// A label per effect a costume gives.
			if (row.m_TxBuffList.Length == 0)
				row.m_TxBuffList = Children<UILabel>(row, "TxBuff", CostumeBuffLabels);
		}

		NRtHeroManager hero = manager.GetComponent<NRtHeroManager>();
		if (hero != null)
		{
			// The deck's five heroes and, per formation, the five spots they stand on.
			hero.m_PlayerList = new NPlayer[DeckSlots];
			for (int i = 0; i < DeckSlots; i++)
				hero.m_PlayerList[i] = Player(manager, "DeckPlayer" + i);
			hero.m_CampTypeList = new GameObject[Formations];
			for (int f = 0; f < Formations; f++)
			{
				hero.m_CampTypeList[f] = new GameObject("Camp" + (f + 1));
				hero.m_CampTypeList[f].transform.SetParent(manager.transform, false);
				NGameObjList spots = hero.m_CampTypeList[f].AddComponent<NGameObjList>();
				spots.m_GameObjs = new GameObject[DeckSlots];
				for (int i = 0; i < DeckSlots; i++)
				{
					spots.m_GameObjs[i] = new GameObject("Spot" + (i + 1));
					spots.m_GameObjs[i].transform.SetParent(hero.m_CampTypeList[f].transform, false);
					spots.m_GameObjs[i].transform.localPosition = new Vector3(i * 2f, 0f, f);
				}
			}
			// The spot where the hero of the detail stands.
			hero.m_PlayerDetailObj = new GameObject("PlayerDetail");
			hero.m_PlayerDetailObj.transform.SetParent(manager.transform, false);
			NSceneHeroV3RootGui gui = hero.m_MainGuiPrefab.GetComponent<NSceneHeroV3RootGui>();
			gui.m_HeroDeckInvenGuiPrefab = HeroInven();
			// The hero detail's panels and the deck edit dialog.
			gui.m_HeroDetailInfoGuiPrefab = Resources.Load<NHeroDetailInfoGui>("NHeroDetailInfoGui").gameObject;
			gui.m_HeroDetailMenuGuiPrefab = Resources.Load<NHeroDetailMenuGui>("NHeroDetailMenuGui").gameObject;
			gui.m_HeroDetailAbilityGuiPrefab = Resources.Load<NUpdateAbilityInfo>("NUpdateAbilityInfo").gameObject;
			gui.m_HeroDetailItemFrameGuiPrefab = Resources.Load<NHeroDetailItemFrameGui>("NHeroDetailItemFrameGui").gameObject;
			gui.m_HeroDeckEditPrefab = Resources.Load<NHeroDeckEditDlg>("NHeroDeckEditDlg").gameObject;
			// The troop panel's button over each deck spot, to put the hero in.
			gui.m_HeroDeckInfoGui.m_HeroTroopInGuiPrefab = Resources.Load<NHeroTroopInGui>("NHeroTroopInGui").gameObject;
			FillHeroDialogs();
		}

		if (manager.GetComponent<NRtLobbyManager>() != null)
			FillAccountSkillDialog();

		// The lobby's mercenary dialog: the hero list of its register tab.
		if (manager.GetComponent<NRtLobbyManager>() != null)
			SortPopup(AssetLoader.LoadAsset<GameObject>(NConstants.NPanelMercenaryDlg_Path).GetComponent<NMercenaryDlg>().m_NHeroDeckInvenGui);
	}

	// A hero list's sort popup redraws the list with the sort chosen.
	internal static void SortPopup(NHeroDeckInvenGui inven)
	{
		if (inven.m_PopupSort.onChange.Count == 0)
			inven.m_PopupSort.onChange.Add(new EventDelegate(inven, "UpdateGui"));
	}

	// The lobby's account skill dialog: its page toggle, which shows the page when switched on. The data holds one page
	// (eight skills or fewer), so one toggle; its call names no step, which is the first page's.
	static void FillAccountSkillDialog()
	{
		NPanelAccountSkillListGui dlg = AssetLoader.LoadAsset<GameObject>(NConstants.AccountSkillListDlg_Path).GetComponent<NPanelAccountSkillListGui>();
		if (dlg.m_SkillStepToggles.Length == 0)
		{
			dlg.m_SkillStepToggles = Children<UIToggle>(dlg, "SkillStep", 1);
			dlg.m_SkillStepToggles[0].onChange.Add(new EventDelegate(dlg, "OnChangeStep"));
		}
	}

	// The dialogs the hero screen opens by their paths: the formation picker (its shortcut to the formation's
	// enhance panel, a slot per formation), the enhance panel's figures now and after, the auto deck's row per
	// formation with a role icon per slot, and the skill macro's card per deck slot (a mark per skill) and its
	// macro slots.
	internal static void FillHeroDialogs()
	{
		NPanelHeroCamp camp = AssetLoader.LoadAsset<GameObject>(NConstants.NPanelHeroCamp_Path).GetComponent<NPanelHeroCamp>();
		if (camp.m_CampTypeGui.Length == 0)
		{
			camp.m_ShotCutEnhance = true;
			camp.m_CampTypeGui = Children<NHeroCampTypeGui>(camp, "CampType", Formations);
			for (int f = 0; f < Formations; f++)
				camp.m_CampTypeGui[f].m_CampType = (NFormationType)(f + 1);
			NPanelHeroCampEnhance enhance = Resources.Load<NPanelHeroCampEnhance>("NPanelHeroCampEnhance");
			enhance.m_txLevel = Children<UILabel>(enhance, "TxLevel", CampColumns);
			enhance.m_txLife = Children<UILabel>(enhance, "TxLife", CampColumns);
			enhance.m_txDef = Children<UILabel>(enhance, "TxDef", CampColumns);
			enhance.m_txApReg = Children<UILabel>(enhance, "TxApReg", CampColumns);
			enhance.m_txAdAtk = Children<UILabel>(enhance, "TxAdAtk", CampColumns);
			enhance.m_txApAtk = Children<UILabel>(enhance, "TxApAtk", CampColumns);
			camp.m_HeroCampEnhanceGuiPrefab = enhance.gameObject;
		}

		NPanelAutoDeckDlg autoDeck = AssetLoader.LoadAsset<GameObject>(NConstants.NPanelAutoDeckDlg_Path).GetComponent<NPanelAutoDeckDlg>();
		if (autoDeck.m_AutoDeckTroopList.Length == 0)
		{
			autoDeck.m_AutoDeckTroopList = Children<NAutoDeckTroop>(autoDeck, "AutoDeckTroop", Formations);
			foreach (NAutoDeckTroop troop in autoDeck.m_AutoDeckTroopList)
				troop.m_SpRol = Children<UISprite>(troop, "SpRol", DeckSlots);
		}
		// The invade troop's rows, a role icon per hero slot of the invade troop.
		if (autoDeck.m_AutoDeckInvadeTroopList.Length == 0)
		{
			autoDeck.m_AutoDeckInvadeTroopList = Children<NAutoDeckTroop>(autoDeck, "AutoDeckInvadeTroop", Formations);
			foreach (NAutoDeckTroop troop in autoDeck.m_AutoDeckInvadeTroopList)
				troop.m_SpRol = Children<UISprite>(troop, "SpRol", (int)NConstantsCS.Troops.Invade_Troop_Member_Max);
		}

		NPanelSkillMacroDlg macro = AssetLoader.LoadAsset<GameObject>(NConstants.NPanelSkillMacroDlg_Path).GetComponent<NPanelSkillMacroDlg>();
		if (macro.m_SkillMacroCardGuiList.Length == 0)
		{
			macro.m_SkillMacroCardGuiList = Children<NSkillMacroCardGui>(macro, "MacroCard", DeckSlots);
			foreach (NSkillMacroCardGui card in macro.m_SkillMacroCardGuiList)
				card.m_SkillSelectObjList = Objects(card, "SkillSelect", MacroCardSkills);
			macro.m_SkillMacroGuiList = Children<NSkillMacroGui>(macro, "Macro", MacroSlots);
			foreach (NSkillMacroGui slot in macro.m_SkillMacroGuiList)
				slot.m_SetObj = Objects(slot, "Set", 1)[0];
		}
	}

	// A hero model spot of the scene, on its own object under the manager.
	static NPlayer Player(GameObject manager, string name)
	{
		GameObject player = Object.Instantiate(NConstants.sm_Instance.NPlayerPrefab, manager.transform);
		player.name = name;
		return player.GetComponent<NPlayer>();
	}

	// A reference the prefab leaves empty (the screen sets it to what it makes): none, and no blank in its place.
	static T NoBlank<T>(T blank) where T : Component
	{
		if (blank != null)
			Object.DestroyImmediate(blank.gameObject);
		return null;
	}

	// The hero inventory prefab, a row per card.
	internal static GameObject HeroInven()
	{
		NHeroDeckInvenGui inven = Resources.Load<NHeroDeckInvenGui>("NHeroDeckInvenGui");
		inven.mChildPrefab = Resources.Load<NUpdateCardInstInfo>("NUpdateCardInstInfo").gameObject;
		// Its sell and break-down panels.
		inven.m_HeroSellPrefab = Resources.Load<NHeroSellInfoGui>("NHeroSellInfoGui").gameObject;
		inven.m_HeroDecompositionPrefab = Resources.Load<NHeroDecompositionGui>("NHeroDecompositionGui").gameObject;
		SortPopup(inven);
		return inven.gameObject;
	}
}
