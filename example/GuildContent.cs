// The host's part for the guild scenes and the lobby's events: the values the guild scene gives its manager and the
// content of the guild's and the event dialog's prefabs (their tabs wired to the screen's handlers, the panels and rows
// they hold), as the scene and the prefabs would hold them.
using System;
using UnityEngine;
using static SceneContent;

public static class GuildContent
{
	const string GuildFolder = "bundle/gui/guild/";

	public static void Fill(GameObject manager)
	{
		if (manager.GetComponent<NLobbyManager>() != null)
		{
			// The lobby's event dialog: a tab per running event, one group.
			NEventDlg events = Resources.Load<GameObject>("bundle/gui/event/neventdlg").GetComponent<NEventDlg>();
			if (events.m_TabPrefab.GetComponent<NEventTab>() == null)
			{
				events.m_TabPrefab = EngineHost.CreatePrefab("EventTab");
				events.m_TabPrefab.AddComponent<UIToggle>().group = typeof(NEventDlg).Name.GetHashCode();
				events.m_TabPrefab.AddComponent<NEventTab>();
			}
		}

		NRtGuildManager guild = manager.GetComponent<NRtGuildManager>();
		if (guild != null)
		{
			NSceneGuildRootGui root = guild.m_MainGuiPrefab.GetComponent<NSceneGuildRootGui>();
			Tabs(root, ref root.m_GuildToggles, true, "OnToggle_Lobby", "OnToggle_Member", "OnToggle_Castle", "OnToggle_Dungeon", "OnToggle_Laboratory",
				"OnToggle_Shop", "OnToggle_Rank");
			// The guild's info above the tabs.
			Panel<NGuildInfoGui>(root.gameObject);

			// A player without a guild gets the screen to join or create one.
			guild.m_NoneGuildMenberGuiPath = GuildFolder + "NSceneNoneGuildRootGui.prefab";
			NSceneNoneGuildRootGui none = Prefab<NSceneNoneGuildRootGui>("NSceneNoneGuildRootGui");
			Tabs(none, ref none.m_GuildToggles, false, "OnToggle_GuildJoin", "OnToggle_GuildRank", "OnToggle_GuildCreate", "OnToggle_GuildRequest");
			// Joining: the recommended guilds and the search on one tab, the player's requests on another.
			GameObject join = Prefab<NPanelGuildJoinDlg>("NPanelGuildJoinDlg").gameObject;
			Rows(Panel<NGuildRecommendFrameGui>(join), typeof(NGuildSRObjectGui));
			Rows(Panel<NGuildFindFrameGui>(join), typeof(NGuildSRObjectGui));
			Rows(Panel<NGuildRequestFrameGui>(Prefab<NPanelGuildRequestDlg>("NPanelGuildRequestDlg").gameObject), typeof(NGuildSRObjectGui));
			// The member tab: the members, and the requests to join the guild.
			GameObject members = Prefab<NPanelGuildMemberDlg>("NPanelGuildMemberDlg").gameObject;
			Rows(Panel<NGuildMemberFrameGui>(members), typeof(NGuildMemberObjectGui));
			Rows(Panel<NGuildRequestRecieveFrameGui>(members), typeof(UILabel));
			// The lobby tab shows the guild's history; the rank tab the guilds' ranks.
			NGuildLogGui log = Panel<NGuildLogGui>(Prefab<NPanelGuildLobbyDlg>("NPanelGuildLobbyDlg").gameObject);
			if (log.m_Prefab.GetComponent<NGuildLogObjGui>() == null)
				log.m_Prefab = Resources.Load<GameObject>("NGuildLogObjGui");
			Rows(Panel<NGuildRankFrameGui>(Prefab<NPanelGuildRankDlg>("NPanelGuildRankDlg").gameObject), typeof(NGuildRankObjGui));
			// The storage: the guild's items and the player's, each a row of an item.
			NGuildStorageDlg storage = Prefab<NGuildStorageDlg>("NGuildStorageDlg");
			Rows(storage.m_GuildStorageInven, typeof(NUpdateItemInfo));
			Rows(storage.m_MyInven, typeof(NUpdateItemInfo));
			// The laboratory tab: a slot per laboratory and per guild skill.
			NPanelGuildLaboratoryDlg lab = Prefab<NPanelGuildLaboratoryDlg>("NPanelGuildLaboratoryDlg");
			if (lab.m_GuildTechGui.m_TechParentList.Length == 0)
			{
				lab.m_GuildTechGui.m_GuildTechGuiPrefab = Resources.Load<GameObject>("NGuildTechGuiObj");
				lab.m_GuildTechGui.m_TechParentList = Objects(lab.m_GuildTechGui, "Slot", (int)NGuildLaboratory.Max);
				lab.m_GuildSkillGui.m_GuildSkillGuiPrefab = Resources.Load<GameObject>("NGuildSkillGuiObj");
				lab.m_GuildSkillGui.m_SkillParentList = Objects(lab.m_GuildSkillGui, "Slot", 2);
			}
			// The training: its slots, and the player's heroes to pick from.
			NGuildTrainingGui training = Prefab<NGuildTrainingGui>("NPanelGuildTrainingDlg");
			Rows(training, typeof(NGuildTrainingGuiObj));
			training.m_HeroDeckInvenGuiPrefab = HeroInven();
			training.m_HeroDeckInvenGuiObj = null;
			// The castle tab: sending heroes to the guild, a slot per hero sent, from the player's heroes.
			NPanelGuildSendDeckTroopDlg send = Prefab<NPanelGuildSendDeckTroopDlg>("NPanelGuildSendDeckTroopDlgPreFab");
			Prefab<NPanelGuildCastleDlg>("NPanelGuildCastleDlg").m_GuildSendDeckTroopPrefab = send.gameObject;
			if (send.m_CardInstInfoList.Length == 0)
			{
				send.m_CardInstInfoList = Children<NUpdateCardInstInfo>(send, "Slot", 5);
				Rows(Panel<NHeroDeckInvenGui>(send.gameObject), typeof(NUpdateCardInstInfo));
				HeroContent.SortPopup(send.GetComponentInChildren<NHeroDeckInvenGui>(true));
				send.m_HeroDeckInvenGuiObj = send.GetComponentInChildren<NHeroDeckInvenGui>(true).gameObject;
			}
			// A gate's management: the guild's sent heroes, the gate's troop of five places, the formations.
			NPanelGuildGateManagementDlg gate = Prefab<NPanelGuildGateManagementDlg>("NPanelGuildGateManagementDlg");
			Rows(Panel<NGuildSendTroopListGui>(gate.gameObject), typeof(NUpdateCardInstInfo));
			if (gate.m_TroopList.Length == 0)
			{
				gate.m_TroopList = Objects(gate, "Slot", 1);
				Objects(gate.m_TroopList[0].transform, "Slot", 5);
				gate.m_GuildCampPrefab = Resources.Load<GameObject>("NPanelGuildCamp");
			}
			// The war's ranks and its reward table.
			Rows(Prefab<NPanelGuildWarRankDlg>("NPanelGuildWarRankDlg"), typeof(NGuildRankObjGui));
			NPanelGuildWarRewardTableDlg rewards = Prefab<NPanelGuildWarRewardTableDlg>("NPanelGuildWarRewardTableDlg");
			if (rewards.m_ChildPrefab.GetComponent<NGuildRankRewardGui>() == null)
				rewards.m_ChildPrefab = Resources.Load<GameObject>("NGuildRankRewardGui");
			// The emblem picker, its frame and symbol rows each an emblem of two layers.
			NPanelGuildMarkSelectGui picker = Prefab<NPanelGuildMarkSelectGui>("NPanelGuildMarkSelectGui");
			Prefab<NPanelGuildCreateDlg>("NPanelGuildCreateDlg").m_GuildMarkSelectPrefab = picker.gameObject;
			if (picker.m_FramePrefab.GetComponent<NGuildMark>() == null)
			{
				picker.m_FramePrefab = Mark("FrameRow");
				picker.m_SymbolPrefab = Mark("SymbolRow");
			}
		}
	}

	// The template of a guild prefab (as loaded by its path) and the screen it holds.
	static T Prefab<T>(string name) where T : Component
	{
		return Resources.Load<GameObject>((GuildFolder + name).ToLowerInvariant()).GetComponent<T>();
	}

	// The panel a prefab holds beside its screen, on a child of its own (a template of the guild's own).
	static T Panel<T>(GameObject prefab) where T : Component
	{
		T panel = prefab.GetComponentInChildren<T>(true);
		if (panel != null)
			return panel;
		GameObject child = Resources.Load<GameObject>((GuildFolder + typeof(T).Name).ToLowerInvariant());
		child.transform.SetParent(prefab.transform, false);
		return child.GetComponent<T>();
	}

	// A list's row prefab, holding the row's screen.
	static void Rows(NAddScrollViewItem list, Type row)
	{
		if (list.mChildPrefab == null || list.mChildPrefab.GetComponent(row) == null)
			list.mChildPrefab = Resources.Load<GameObject>(row.Name);
	}

	// The player's heroes to pick from, a row per hero (the training's own prefab).
	static GameObject HeroInven()
	{
		GameObject inven = Resources.Load<GameObject>((GuildFolder + "Training/NHeroDeckInvenGui").ToLowerInvariant());
		Rows(inven.GetComponent<NHeroDeckInvenGui>(), typeof(NUpdateCardInstInfo));
		HeroContent.SortPopup(inven.GetComponent<NHeroDeckInvenGui>());
		return inven;
	}

	// A row prefab holding an emblem of two layers, the frame and the symbol.
	static GameObject Mark(string name)
	{
		GameObject row = EngineHost.CreatePrefab(name);
		NGuildMark mark = row.AddComponent<NGuildMark>();
		mark.m_GuildMarkLayerList = new UISprite[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject layer = EngineHost.CreatePrefab("Layer" + i);
			layer.transform.SetParent(row.transform, false);
			mark.m_GuildMarkLayerList[i] = layer.AddComponent<UISprite>();
		}
		return row;
	}

	// A screen's tab toggles, one group, each calling its handler when it changes, or when tapped (its button) where the
	// handler sets the toggles itself (once: the prefab is loaded once).
	static void Tabs(MonoBehaviour screen, ref UIToggle[] toggles, bool tapped, params string[] handlers)
	{
		if (toggles.Length == handlers.Length)
			return;
		toggles = new UIToggle[handlers.Length];
		for (int i = 0; i < handlers.Length; i++)
		{
			GameObject tab = EngineHost.CreatePrefab(handlers[i]);
			tab.transform.SetParent(screen.transform, false);
			toggles[i] = tab.AddComponent<UIToggle>();
			toggles[i].group = screen.GetType().Name.GetHashCode();
			if (tapped)
				tab.AddComponent<UIButton>().onClick.Add(new EventDelegate(screen, handlers[i]));
			else
				toggles[i].onChange.Add(new EventDelegate(screen, handlers[i]));
		}
	}
}
