// The host's part: serialized values that a scene gives its manager beyond the main GUI prefab (the prefabs of the dialogs
// it opens, the battle field of a stage scene), as the scene file would hold them.
using UnityEngine;

public static class SceneContent
{
	public static void Fill(GameObject manager)
	{
		HeroContent.Fill(manager);
		// The lobby opens with its top menu (the one the visit lobby sets too).
		NRtLobbyManager lobby = manager.GetComponent<NRtLobbyManager>();
		if (lobby != null)
		{
			lobby.m_TopMenu = NManagerBase.NTopMenu.TopMenu_AS_G_R_D;
			// A hero stands on the lobby's field for each deck slot.
			lobby.m_SpawnObjList = new NPlayer[5];
			for (int i = 0; i < lobby.m_SpawnObjList.Length; i++)
			{
				GameObject hero = Object.Instantiate(NConstants.sm_Instance.NPlayerPrefab);
				hero.transform.SetParent(manager.transform, false);
				hero.transform.position = new Vector3(i * 2f, 0f, 0f);
				lobby.m_SpawnObjList[i] = hero.GetComponent<NPlayer>();
			}
			FillCollectionDialog();
		}

		NAdventureManager adventure = manager.GetComponent<NAdventureManager>();
		if (adventure != null)
		{
			adventure.m_StartAdventureGamePrefab = Resources.Load<NStartAdventureGameDlg>(NConstants.NStartAdventureGameDlg_Path).gameObject;
			adventure.m_CrystalDungeonGuiPrefab = Resources.Load<NStartCrystalDungeonDlg>(NConstants.NStartCrystalDungeonDlgPreFab_Path).gameObject;
		}

		ShopContent.Fill(manager);
		NRegistManager regist = manager.GetComponent<NRegistManager>();
		if (regist != null)
			regist.m_UserRegistDlgPreFab = Resources.Load<NUserRegistDlg>("NUserRegistDlgPreFab").gameObject;

		ModeContent.Fill(manager);
		NCoinDozerManager dozer = manager.GetComponent<NCoinDozerManager>();
		if (dozer != null)
		{
			// The board's lamps, lit one by one up to the coins held.
			dozer.m_CoinLightList = new GameObject[5];
			for (int i = 0; i < dozer.m_CoinLightList.Length; i++)
			{
				dozer.m_CoinLightList[i] = new GameObject("CoinLight" + i);
				dozer.m_CoinLightList[i].transform.SetParent(manager.transform, false);
			}
			// The board the coins drop on, on the layer that the screen's taps aim at, under the main camera looking down.
			const int BoardLayer = 8;
			dozer.m_CoinPlatform = new GameObject("CoinPlatform") { layer = BoardLayer };
			dozer.m_CoinPlatform.AddComponent<BoxCollider>().size = new Vector3(2f, 0.1f, 2f);
			dozer.m_MainGuiPrefab.GetComponent<NSceneCoinDozerRootGui>().m_SpawnMask = 1 << BoardLayer;
			GameObject cameraObj = new GameObject("Main Camera");
			cameraObj.transform.position = new Vector3(0f, 5f, 0f);
			cameraObj.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			dozer.m_MainCamera = cameraObj.AddComponent<NMainCamera>();
			dozer.m_MainCamera.m_Camera = cameraObj.AddComponent<Camera>();
			// A coin per kind of coin, in the order of NCoinType.
			dozer.m_CoinPrefabList = new GameObject[(int)NCoinDozerManager.NCoinType.BoxCoin + 1];
			for (int i = 0; i < dozer.m_CoinPrefabList.Length; i++)
			{
				dozer.m_CoinPrefabList[i] = EngineHost.CreatePrefab("Coin" + (NCoinDozerManager.NCoinType)i);
				dozer.m_CoinPrefabList[i].AddComponent<NCoin>().m_CoinType = (NCoinDozerManager.NCoinType)i;
			}
		}

		GuildContent.Fill(manager);

		NRaidManager raid = manager.GetComponent<NRaidManager>();
		if (raid != null)
		{
			AddPanels(raid.m_MainGuiPrefab, typeof(NRaidBossInvenGui), typeof(NRaidInfoGui), typeof(NRaidDetailInfo), typeof(NRaidRankGui));
			// The boss list's row.
			NRaidBossInvenGui bosses = raid.m_MainGuiPrefab.GetComponentInChildren<NRaidBossInvenGui>(true);
			bosses.mChildPrefab = Resources.Load<NUpdateRaidBossInfo>("NUpdateRaidBossInfo").gameObject;
			// The detail and rank tabs, each showing its panel, and the boss list's running and ended tabs.
			NRaidInfoGui info = raid.m_MainGuiPrefab.GetComponentInChildren<NRaidInfoGui>(true);
			if (info.m_tgRaidTab.Count == 0)
			{
				info.m_tgRaidTab.AddRange(IndexedTabs(info, "OnChange_RaidMenu", 2));
				info.m_objInfoList = new[] { raid.m_MainGuiPrefab.GetComponentInChildren<NRaidDetailInfo>(true).gameObject,
					raid.m_MainGuiPrefab.GetComponentInChildren<NRaidRankGui>(true).gameObject };
				bosses.m_ToggleSort = IndexedTabs(bosses, "OnChange_RaidSort", 2);
			}
		}

		NGameManager gameManager = manager.GetComponent<NGameManager>();
		if (gameManager != null)
			BattleContent.OpenStage(gameManager);
	}

	// The lobby's collection dialog: its row's slots, a required hero or job each (its card or job icon and its achieved
	// mark), as many as a deck holds heroes.
	static void FillCollectionDialog()
	{
		NCollectGroupGui row = AssetLoader.LoadAsset<GameObject>(NConstants.NCollectionDlg_Path).GetComponent<NCollectionDlg>().mChildPrefab.GetComponent<NCollectGroupGui>();
		if (row.m_CollectObject.Length > 0)
			return;
		row.m_CollectObject = Children<NCollectObjGui>(row, "CollectObject", 5);
		foreach (NCollectObjGui slot in row.m_CollectObject)
		{
			slot.m_CardInfo = Child<NUpdateCardInstInfo>(slot, "Card");
			slot.m_SpJob = Child<UISprite>(slot, "SpJob");
			slot.m_Achieve = Objects(slot, "Achieve", 1)[0];
		}
	}

	// The panels that a GUI prefab holds beside its root screen, each on a child of its own (the prefab is loaded once).
	internal static void AddPanels(GameObject gui, params System.Type[] panels)
	{
		foreach (System.Type panel in panels)
		{
			if (gui.GetComponentInChildren(panel, true) != null)
				continue;
			GameObject child = Resources.Load<GameObject>(panel.Name);
			child.transform.SetParent(gui.transform, false);
			child.GetComponent(panel);
		}
	}

	// A screen's tabs, one group, each calling the handler with its index when it changes (a NParamComp on the tab holds it).
	internal static UIToggle[] IndexedTabs(MonoBehaviour screen, string handler, int count)
	{
		UIToggle[] tabs = Children<UIToggle>(screen, handler, count);
		for (int i = 0; i < count; i++)
		{
			tabs[i].group = handler.GetHashCode();
			NParamComp index = tabs[i].gameObject.AddComponent<NParamComp>();
			index.m_ParamA = i;
			EventDelegate call = new EventDelegate(screen, handler);
			call.parameters[0] = new EventDelegate.Parameter(index, "m_ParamA");
			tabs[i].onChange.Add(call);
		}
		return tabs;
	}

	// A prefab as the game loads it by its asset path (Resources keys are lower case, without extension).
	internal static GameObject Prefab(string path)
	{
		string key = path.ToLowerInvariant();
		int dot = key.LastIndexOf('.');
		return Resources.Load<GameObject>(dot > key.LastIndexOf('/') ? key.Substring(0, dot) : key);
	}

	// Objects of a prefab, children of it.
	internal static GameObject[] Objects(Component parent, string name, int count)
	{
		GameObject[] objects = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			objects[i] = EngineHost.CreatePrefab(name + i);
			objects[i].transform.SetParent(parent.transform, false);
		}
		return objects;
	}

	// A child object of the prefab holding a component.
	internal static T Child<T>(Component parent, string name) where T : Component
	{
		return Objects(parent, name, 1)[0].AddComponent<T>();
	}

	// Widgets of a prefab, each on a child of its own.
	internal static T[] Children<T>(Component parent, string name, int count) where T : Component
	{
		return System.Array.ConvertAll(Objects(parent, name, count), child => child.AddComponent<T>());
	}
}
