// The start: does the host's part, what Unity's player does for the game, and no more. It starts
// the game-server stand-in, points the game's HTTP at it, loads the first scene of the build and,
// on each scene load, creates the GameObjects and components that the scene would hold (the scenes
// themselves are not in the repo). Then it runs frames and prints each scene stage the game enters,
// until the lobby opens after login.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GameHost
{
	// The persistent managers that the "sceneDontDestory" scene holds.
	static readonly Type[] s_PersistentComponents =
	{
		typeof(NApplication), typeof(NSession), typeof(AssetLoader), typeof(NDataManager),
		typeof(NUDWSystemManager), typeof(NConstants), typeof(NConfigManager), typeof(NUserInstance),
		typeof(NStageInstance), typeof(NPlatformLoginManager), typeof(NPopupManager), typeof(NAudioManager),
		typeof(NShaderConstants), typeof(NBadWordManager), typeof(NAntiCheaterManager), typeof(NChatManager), typeof(NetManager), typeof(NCheatManager),
		typeof(NItemInven), typeof(NCardTroopInven), typeof(NSkillInven), typeof(NAchieveInven), typeof(NAdventureInven),
		typeof(NChallengeInven), typeof(NCollectionInven), typeof(NCostumeInven), typeof(NCrystalInven),
		typeof(NDailyInven), typeof(NEventInven), typeof(NFriendInven), typeof(NGuildInven), typeof(NHelpInven),
		typeof(NInfiniteInven), typeof(NInvadeInven), typeof(NItemTradeInven), typeof(NMercenaryInven),
		typeof(NNetBuffInven), typeof(NNoticeBoardInven), typeof(NNotifyInven), typeof(NPostInven), typeof(NQuestInven), typeof(NRaidInven),
		typeof(NRepeatGameInven), typeof(NRoadTrialInven), typeof(NShopInven), typeof(NShopPackageInven),
		typeof(NStoryInven), typeof(NSurvivalInven), typeof(NVisitInven),
	};

	// Each scene's manager and the root screen of its main GUI prefab.
	static readonly Dictionary<string, Type[]> s_Scenes = new Dictionary<string, Type[]>
	{
		{ "scenePermission", new[] { typeof(NPermissionManager) } },
		{ "sceneDontDestory", new[] { typeof(NDontDestoryManager) } },
		{ "sceneLogo", new[] { typeof(NLogoManager) } },
		{ "scenePatch", new[] { typeof(NPacthManager) } },
		{ "sceneTitle", new[] { typeof(NTitleManager), typeof(NSceneTitleRootGui) } },
		{ "sceneRegistLoading", new[] { typeof(NRegistLoadingManager) } },
		{ "sceneRegist", new[] { typeof(NRegistManager), typeof(NSceneRegistRootGui) } },
		{ "sceneLobbyLoading", new[] { typeof(NLobbyLoadingManager), typeof(NSceneLoadingRootGui) } },
		{ "sceneLobby", new[] { typeof(NRtLobbyManager), typeof(NSceneLobbyRootGui) } },
		{ "sceneCoindozer", new[] { typeof(NCoinDozerManager), typeof(NSceneCoinDozerRootGui) } },
		{ "sceneSummonShop", new[] { typeof(NSummonShopManager), typeof(NSceneSummonShopRootGui) } },
		{ "sceneLottery", new[] { typeof(NLotteryManager), typeof(NSceneLotteryRootGui) } },
		{ "sceneVisitHero", new[] { typeof(NVisitHeroManager), typeof(NSceneVisitHeroRootGui) } },
		{ "sceneSkillEnhance", new[] { typeof(NSkillEnhanceManager), typeof(NSceneSkillEnhanceRootGui) } },
		{ "sceneHero", new[] { typeof(NRtHeroManager), typeof(NSceneHeroV3RootGui) } },
		{ "sceneHeroDetail", new[] { typeof(NHeroDetailManager), typeof(NSceneHeroDetailRootGui) } },
		{ "sceneDetail", new[] { typeof(NDetailManager), typeof(NSceneDetailRootGui) } },
		{ "sceneEvolutionDetail", new[] { typeof(NSceneEvolutionDetailManager), typeof(NSceneEvolutionDetailRootGui) } },
		{ "sceneEnhance", new[] { typeof(NEnhanceManager), typeof(NSceneEnhanceRootGui) } },
		{ "sceneEnhancePresent", new[] { typeof(NEnhancePresentManager) } },
		{ "sceneHeroCompose", new[] { typeof(NHeroComposeManager), typeof(NSceneHeroComposeGui) } },
		{ "sceneHeroComposeDirection", new[] { typeof(NHeroComposeDirectionManager), typeof(NSceneHeroComposeDirectionGui) } },
		{ "sceneHeroSpecialCompose", new[] { typeof(NHeroSpecialComposeManager), typeof(NSceneHeroSpecialComposeGui) } },
		{ "sceneHeroPromotion", new[] { typeof(NPromoteManager), typeof(NScenePromoteRootGui) } },
		{ "scenePromotePresent", new[] { typeof(NPromotePresentManager), typeof(NScenePromotePresentRootGui) } },
		{ "sceneHeroTranscend", new[] { typeof(NTranscendManager), typeof(NSceneTranscendRootGui) } },
		{ "sceneTranscendPresent", new[] { typeof(NTranscendPresentManager), typeof(NSceneTranscendPresentRootGui) } },
		{ "sceneSuccessor", new[] { typeof(NSuccessorManager), typeof(NSceneSuccessorRootGui) } },
		{ "sceneCostume", new[] { typeof(NCostumeManager), typeof(NSceneCostumeRootGui) } },
		{ "sceneCostumeSet", new[] { typeof(NCostumeSetManager), typeof(NSceneCostumeSetRootGui) } },
		{ "sceneHeroItem", new[] { typeof(NHeroItemManager), typeof(NSceneHeroItemRootGui) } },
		{ "sceneHeroSealPresent", new[] { typeof(NHeroSealPresentManager) } },
		{ "sceneRune", new[] { typeof(NRuneManager), typeof(NSceneRuneRootGui) } },
		{ "sceneItem", new[] { typeof(NItemManager), typeof(NSceneItemRootGui) } },
		{ "sceneItemEnhance", new[] { typeof(NItemEnhanceManager), typeof(NSceneItemEnhanceRootGui) } },
		{ "sceneItemMake", new[] { typeof(NItemMakeManager), typeof(NSceneItemMakeRootGuiV3) } },
		{ "sceneItemCombine", new[] { typeof(NItemCombineManager), typeof(NSceneItemMakeRootGuiV3) } },
		{ "sceneItemEnhancePresnet", new[] { typeof(NItemEnhancePresentManager), typeof(NSceneItemEnhancePresentRootGui) } },
		{ "sceneItemTrade", new[] { typeof(NItemTradeManager), typeof(NSceneItemTradeRootGui) } },
		{ "sceneItemBook", new[] { typeof(NItemBookManager), typeof(NSceneItemBookRootGui) } },
		{ "sceneBook", new[] { typeof(NGameBooksManager), typeof(NGameBooksRootGuiVer2) } },
		{ "sceneBookDetail", new[] { typeof(NBookCharDetailManager), typeof(NSceneBooksDetailRootGui) } },
		{ "sceneSpecialBook", new[] { typeof(NSpecialBooksManager), typeof(NGameSpecialBooksRootGui) } },
		{ "sceneFriend", new[] { typeof(NFriendManager), typeof(NSceneFriendRootGui) } },
		{ "sceneShop", new[] { typeof(NShopManager), typeof(NSceneShopRootGui) } },
		{ "sceneShopPackage", new[] { typeof(NShopPackageManager), typeof(NSceneShopPackageRootGui) } },
		{ "sceneLotterySelect", new[] { typeof(NLotteryManager), typeof(NSceneLotteryRootGui) } },
		{ "sceneLotteryItem", new[] { typeof(NLotteryManager), typeof(NSceneLotteryRootGui) } },
		{ "sceneLotteryCard_10", new[] { typeof(NLotteryManager), typeof(NSceneLottery10RootGui) } },
		{ "sceneLotteryItem_10", new[] { typeof(NLotteryManager), typeof(NSceneLottery10RootGui) } },
		{ "sceneDevilCrystal", new[] { typeof(NDevilCrystalManager), typeof(NSceneDevilCrystalRootGui) } },
		{ "sceneInvade", new[] { typeof(NInvadeManager), typeof(NSceneInvadeRootGui) } },
		{ "sceneGuild_001", new[] { typeof(NRtGuildManager), typeof(NSceneGuildRootGui) } },
		{ "sceneGuildDeck", new[] { typeof(NGuildDeckManager), typeof(NSceneHeroV3RootGui) } },
		{ "sceneChallenge", new[] { typeof(NChallengeManager), typeof(NSceneChallengeRootGui) } },
		{ "sceneRaid", new[] { typeof(NRaidManager), typeof(NSceneRaidRootGui) } },
		{ "sceneRoadTrial", new[] { typeof(NRoadTrialManager), typeof(NSceneRoadTrialRootGui) } },
		{ "sceneSurvivalSelect", new[] { typeof(NSurvivalManager), typeof(NSceneSurvivalSelectRootGui) } },
		{ "sceneInfiniteSelect", new[] { typeof(NInfiniteSelectManager), typeof(NSceneInfiniteSelectRootGui) } },
		{ "sceneAdventure", new[] { typeof(NAdventureManager), typeof(NSceneAdventureRootGui) } },
		{ "sceneLoading", new[] { typeof(NLoadingManager), typeof(NSceneLoadingRootGui) } },
		{ "sceneDailyDungeon", new[] { typeof(NDailyDungeonManager), typeof(NSceneDailyDungeonRootGui) } },
		{ "sceneChallengeDeck", new[] { typeof(NChallengeDeckManager), typeof(NSceneHeroV3RootGui) } },
		{ "sceneRaidDeck", new[] { typeof(NRaidDeckManager), typeof(NSceneHeroV3RootGui) } },
		{ "sceneRoadTrialDeck", new[] { typeof(NRoadTrialDeckManager), typeof(NSceneHeroV3RootGui) } },
		{ "sceneSurvivalDeck", new[] { typeof(NSurvivalDeckManager), typeof(NSceneHeroV3RootGui) } },
		{ "sceneInfinityDeck", new[] { typeof(NInfinityDeckManager), typeof(NSceneHeroV3RootGui) } },
		{ "sceneMulti", new[] { typeof(NMultiManager), typeof(NSceneMultiRootGui) } },
		{ "sceneGameViewLoading", new[] { typeof(NLoadingManager), typeof(NSceneLoadingRootGui) } },
		{ "sceneGameView", new[] { typeof(NPracticeManager), typeof(NScenePracticeRootGui) } },
		{ "sceneShowcaseLoading", new[] { typeof(NShowcaseLoading), typeof(NSceneShowcaseLoadingRootGui) } },
		{ "sceneShowcase", new[] { typeof(NShowcaseManager), typeof(NSceneShowcaseRootGui) } },
		{ "sceneQuest", new[] { typeof(NQuestManager), typeof(NSceneRootGuiBase) } },
		{ "sceneStory", new[] { typeof(NStoryManager), typeof(NSceneStoryRootGui) } },
		{ "Stage_Forest01", new[] { typeof(NRealTurnGameManager), typeof(NSceneGameRootGui) } },
		{ "Stage_Forest02", new[] { typeof(NRealTurnGameManager), typeof(NSceneGameRootGui) } },
		{ "Stage_Dungeon01", new[] { typeof(NRealTurnGameManager), typeof(NSceneGameRootGui) } },
	};

	// Starts the game from its first scene against the game-server stand-in at 127.0.0.1:port.
	public static void Start(int port, string dataFolder)
	{
		EngineHost.HttpHost = "127.0.0.1:" + port;
		EngineHost.DataFolder = dataFolder;
		// BattleContent gets each prefab key first, and TutorialContent only when it returns
		// false. Because || short-circuits, a model or projectile key never reaches the tutorial
		// filler.
		EngineHost.PrefabContent = (key, prefab) => BattleContent.FillPrefab(key, prefab) || TutorialContent.FillStep(key, prefab);
		EngineHost.PrefabScreen = PrefabScreens.Of;
		// UnitPrefabFor returns null until NConstants.sm_Instance exists, so fields of unit type
		// are filled only after the persistent scene has loaded.
		EngineHost.FieldPrefab = BattleContent.UnitPrefabFor;
		// Resources.Load paths resolve under the Resources folder next to the running executable.
		Resources.RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		// The game's language source, an asset of the build: a blank placeholder, so that a term stands for its text.
		I2.Loc.LocalizationManager.Sources.Add(new Dictionary<string, string>());
		// Subscribed before the first LoadScene, so the first scene's load also reaches OpenScene;
		// subscribing later would leave scenePermission without its manager.
		SceneManager.sceneLoaded += (scene, mode) => OpenScene(scene.name);
		// Loading this scene starts the chain of scene loads that the game's own managers carry
		// on.
		SceneManager.LoadScene("scenePermission");
	}

	// Runs frames until the game enters the stage, printing each stage it passes; false if it doesn't within maxFrames.
	public static bool RunToStage(NSceneStage stage, int maxFrames)
	{
		// The predicate runs once per frame and both logs and tests.
		return EngineHost.RunUntil(() =>
		{
			// The session does not exist before the persistent scene's managers are added, so
			// nothing is printed or matched until then. Only changes are printed, so a stage
			// appears once each time it is entered.
			if (NSession.sm_Session != null && NSession.sm_Session.CurrentStage != s_Shown)
			{
				s_Shown = NSession.sm_Session.CurrentStage;
				Console.WriteLine("stage: " + s_Shown);
			}
			// The test reads s_Shown, the last stage printed, so the frame that prints the wanted
			// stage is also the frame that ends the run.
			return s_Shown == stage;
		}, maxFrames);
	}

	/// <summary>
	/// Shared by every RunToStage call: a second call resumes from the last stage printed rather
	/// than reprinting it. Starting at SceneStage_None means a session still in SceneStage_None
	/// prints nothing.
	/// </summary>
	static NSceneStage s_Shown = NSceneStage.SceneStage_None;

	public static int Main(string[] args)
	{
		// The first argument is the port; int.Parse throws on text that is not a number. With no
		// arguments the port is 18080.
		int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
		using (GameServerStandIn server = new GameServerStandIn(port))
		{
			server.Start();
			Start(port, Path.Combine(Path.GetTempPath(), "game-client"));
			// 20000 frames is the whole budget for the boot, patch, title and login scenes before
			// the lobby.
			bool reached = RunToStage(NSceneStage.SceneStage_Lobby, 20000);
			Console.WriteLine(reached ? "the lobby is open" : "the lobby was not reached");
			// The exit code is 0 when the lobby was reached and 1 otherwise.
			return reached ? 0 : 1;
		}
	}

	// The scene's content: its manager, and its main GUI prefab holding the scene's root screen.
	static void OpenScene(string name)
	{
		// Every lobby level scene shares the lobby's content; for example "sceneLobbyLv2" becomes
		// the key "sceneLobby".
		string key = name.StartsWith("sceneLobbyLv") ? "sceneLobby" : name;
		// The persistent managers are added only when this scene loads. The scene also has an
		// entry in s_Scenes, so it falls through and gets NDontDestoryManager as well.
		if (key == "sceneDontDestory")
		{
			GameObject managers = new GameObject("DontDestory");
			// Without DontDestroyOnLoad, the managers would be destroyed by the next single-mode
			// scene load.
			UnityEngine.Object.DontDestroyOnLoad(managers);
			// Components are added in array order, and Unity runs each one's Awake during its
			// AddComponent on an active object. A manager whose Awake reads another one must
			// therefore come after it in s_PersistentComponents.
			foreach (Type type in s_PersistentComponents)
				managers.AddComponent(type);
			// This is set only after every persistent component has been added.
			managers.GetComponent<AssetLoader>().m_TotalPackage = true;
			// The unit prefab is built once and kept on NConstants; UnitPrefabFor and the hero
			// scenes' model spots read it through sm_Instance.
			managers.GetComponent<NConstants>().NPlayerPrefab = BattleContent.CreatePlayerPrefab();
		}
		Type[] content;
		// A scene missing from the table gets no manager object and no SceneContent.Fill call.
		if (!s_Scenes.TryGetValue(key, out content))
			return;
		// The manager object is named after its manager type, for example "NTitleManager".
		GameObject manager = new GameObject(content[0].Name);
		// A second type means the scene has a main GUI prefab, loaded by that type's name. The
		// manager type must then derive from NManagerBase, or the cast below throws
		// InvalidCastException.
		if (content.Length > 1)
		{
			// The prefab is loaded once: its root screen is put on it at the scene's first opening.
			GameObject gui = Resources.Load<GameObject>(content[1].Name);
			gui.GetComponent(content[1]);
			((NManagerBase)manager.AddComponent(content[0])).m_MainGuiPrefab = gui;
		}
		else
			manager.AddComponent(content[0]);
		// This runs after the manager and its m_MainGuiPrefab are set, because the fillers, for
		// example HeroContent and GuildContent, read m_MainGuiPrefab from the manager.
		SceneContent.Fill(manager);
	}
}
