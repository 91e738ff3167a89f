// The host's part for the dialog prefabs: the screen that each prefab the game pushes holds, where the prefab's name
// doesn't name it (a prefab named after its screen, "NOkMessageBoxPreFab", holds it already), as the prefab would.
using System;
using System.Collections.Generic;

public static class PrefabScreens
{
	// By the prefab's file name, without extension.
	static readonly Dictionary<string, Type> s_Screens = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
	{
		// lobby, items, shop, friends, mail, achievements, books
		{ "NPostBoxPrefab", typeof(NPostBoxGui) },
		{ "NAchievementDlgPrefab", typeof(NAchieveDlgGui) },
		{ "NPanelMercenaryDlg", typeof(NMercenaryDlg) },
		// heroes, skills, decks
		// battle modes, adventure, PvP, raid, road trial, survival, invade
		// guild, guild war, events
		{ "NGuildStorageItemDlg", typeof(NPanelGuildStorageItemInfoDlg) },
		{ "NPanelGuildTrainingDlg", typeof(NGuildTrainingGui) },
		{ "NPanelGuildSkillLabDlg", typeof(NGuildSkillGui) },
	};

	// The screen the prefab holds (EngineHost.PrefabScreen).
	public static Type Of(string prefabName)
	{
		Type screen;
		return s_Screens.TryGetValue(prefabName, out screen) ? screen : null;
	}
}
