// The host's part for the dialog prefabs: the screen that each prefab the game pushes holds, where the prefab's name
// doesn't name it (a prefab named after its screen, "NOkMessageBoxPreFab", holds it already), as the prefab would.
using System;
using System.Collections.Generic;

public static class PrefabScreens
{
	// By the prefab's file name, without extension; a row prefab held in a screen's field by "Screen.m_Field".
	static readonly Dictionary<string, Type> s_Screens = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
	{
		// lobby, items, shop, friends, mail, achievements, books
		{ "NPostBoxPrefab", typeof(NPostBoxGui) },
		{ "NAchievementDlgPrefab", typeof(NAchieveDlgGui) },
		{ "NPanelMercenaryDlg", typeof(NMercenaryDlg) },
		{ "NGameOptionDlgPreFab", typeof(NGameOptionGui) },
		{ "NGameOptionCouponPopupPreFab", typeof(NGameOptionCouponDlg) },
		{ "NEventPromotionWebPage", typeof(NEventWebpage) },
		{ "NPlayerDetailHeadUpGuiPrefab", typeof(NPlayerDetailShortCutGui) },
		{ "NPanelGrowStrongImgGuiTWPrefab", typeof(NPanelGrowStrongImgGui) },
		{ "NPanelAdvSchoolDlgPrefab", typeof(NAdventureSchoolDlgGui) },
		{ "NAchieveDetailDlgPrefab", typeof(NAchieveDetailDlgGui) },
		{ "NAchieveDetailDlgV2Prefab", typeof(NAchieveDetailDlgGui) },
		{ "NPostReadBoxPrefab", typeof(NPostReadMessage) },
		{ "NPostSendBoxPrefab", typeof(NPostSendMessage) },
		{ "NPostItemChoiceRootGui", typeof(NPostItemChoiceGui) },
		{ "NPostHeroChoiceRootGui", typeof(NPostHeroChoiceGui) },
		{ "NPanelSimpleItemInfoDlgGuiPrefab", typeof(NPanelItemInfoDlgGui) },
		{ "NPanelFriendItemInfoDlg", typeof(NPanelItemInfoDlgGui) },
		{ "pfSimpleItemInfoDlgInBooks", typeof(NSimpleItemInfoDlgInBooks) },
		{ "NCompareItemInfoDlgGuiPrefab", typeof(NPanelItemInfoComparisonDlgGui) },
		{ "NPanelEquipSelectGuiPreGab", typeof(NPanelEquipSelectGui) },
		{ "NPanelAmplifyCheckGuiPrefab", typeof(NItemAmplifyProtectionGui) },
		{ "NPanelItemGetDlg", typeof(NPanelGetItemDlgGui) },
		{ "NItemDecompositionResultDlg", typeof(NItemDecompositionReusltGui) },
		{ "NPanelItemMakeInfoDlgPreFab", typeof(NItemCombineInfoDlg) },
		{ "NRecommendItemDlg", typeof(NRecommandItemDlg) },
		{ "NPanelPeriodUnLockGui", typeof(NPeriodCardUnLockPopup) },
		{ "NPurchaseGuiPreFab", typeof(NPanelProductPurchaseGui) },
		{ "NPurchaseV2GuiPreFab", typeof(NPanelProductPurchaseGui) },
		{ "NPanelProductTableDlgGuiPrefab", typeof(NProductTableGui) },
		{ "NPanelShopMileageRewardTableDlg", typeof(NShopMileageRewardTableDlg) },
		// rows and dialogs held in a screen's field, by "Screen.m_Field"
		{ "NPostBoxGui.m_PostPrefab", typeof(NPostObjectGui) },
		{ "NPostItemChoiceGui.mChildPrefab", typeof(NUpdateItemInfo) },
		{ "NAchieveDlgGui.mChildPrefab", typeof(NAchieveObjectGui) },
		{ "NCollectionDlg.mChildPrefab", typeof(NCollectGroupGui) },
		{ "NPanelItemInvenGui.mChildPrefab", typeof(NUpdateItemInfo) },
		{ "NSceneItemRootGui.m_ItemSellPrefab", typeof(NItemSellInfoGui) },
		{ "NSceneItemRootGui.m_ItemDevilcristalPrefab", typeof(NItemDevilCristal) },
		{ "NSceneItemRootGui.m_ItemEquipPrefab", typeof(NItemEquipGui) },
		{ "NSceneItemRootGui.m_ItemSellRewardGui", typeof(NSellRewardGui) },
		{ "NSceneItemEnhanceRootGui.m_objInfoPrefab", typeof(NUpdateItemInfo) },
		{ "NFriendListBaseGui.mChildPrefab", typeof(NFriendInfoBaseGui) },
		{ "NMercenaryDeckInvenGui.m_Prefab", typeof(NMercenaryCardGui) },
		{ "NHeroDeckInvenGui.mChildPrefab", typeof(NUpdateCardInstInfo) },
		{ "NShopProductFrameGui.mChildPrefab", typeof(NShopProductGui) },
		{ "NGameBooksRootGuiVer2.m_Child", typeof(NUpdateCardInstInfo) },
		{ "NSceneShopPackageRootGui.m_TabPrefab", typeof(NPackageTabGui) },
		// login, tutorial, chat
		{ "NChatWindowV3PreFab", typeof(NChatWindowGui) },
		// heroes, skills, decks
		{ "NAccountSkillDlgPrefab", typeof(NPanelAccountSkillListGui) },
		{ "NAccountSkillDetailDlgPrefab", typeof(NPanelAccountSkillInfoGui) },
		{ "NPanelAccountSkillListGui.m_ChildObject", typeof(NUpdateAccountSkillInfoGui) },
		{ "NComposeResultDlgPreFab", typeof(NPanelHeroDetailDlg) },
		// battle modes, adventure, PvP, raid, road trial, survival, invade
		{ "NBattleSelectDlgPrefab", typeof(NBattleSelectDlgGui) },
		{ "NAdventureWorld1Dlg", typeof(NAdventureWorldMapDlg) },
		{ "NAdventureWorld2Dlg", typeof(NAdventureWorldMapDlg) },
		{ "NAdventureWorld3Dlg", typeof(NAdventureWorldMapDlg) },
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
