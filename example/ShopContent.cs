// The host's part for the item, item enhance, devil crystal, item make, shop, package shop, summon shop, trade, friend and
// book scenes: the serialized values their managers and screens read beyond what a blank prefab holds (tabs, marks, panels,
// the prefabs and voices a manager is given), as the scene and its prefabs would hold them.
using System;
using UnityEngine;
using static SceneContent;

public static class ShopContent
{
	// A hero's equipment slots, in the order of NCardInstance.GetItemEquipPartIndex.
	static readonly NItemType[] s_EquipSlots = { NItemType.Weapon, NItemType.Armor, NItemType.Gloves, NItemType.Shose, NItemType.Ring, NItemType.Necklace };

	public static void Fill(GameObject manager)
	{
		NItemManager item = manager.GetComponent<NItemManager>();
		if (item != null)
		{
			NSceneItemRootGui root = item.m_MainGuiPrefab.GetComponent<NSceneItemRootGui>();
			// The category tabs (gear, accessories, devil crystals, others), each applying its filter, and their new marks.
			if (root.m_tgCategory.Length == 0)
			{
				root.m_tgCategory = IndexedTabs(root, "OnChange_Category", (int)NSceneItemRootGui.CategoryItem.Max);
				root.m_newItemCategory = Array.ConvertAll(Children<UIWidget>(root, "NewMark", (int)NSceneItemRootGui.CategoryItem.Max), w => w.gameObject);
				Inventory(root.m_ItemInvenGui);
			}
			// The deck's heroes beside the inventory, one equipment panel per deck slot, and the deck tabs, each loading its
			// troop by the troop's number (the first tab troop 1).
			if (root.GetComponentInChildren<NPanelItemViewGui>(true) == null)
			{
				NPanelItemViewGui view = Child<NPanelItemViewGui>(root, "ItemView");
				view.m_Toggles = IndexedTabs(view, "OnChange_Troop", (int)NTroopsNo.TroopsNo_Max - 1);
				foreach (UIToggle tab in view.m_Toggles)
					tab.GetComponent<NParamComp>().m_ParamA++;
				view.m_ItemInvens = Children<NItemInvenGui>(view, "HeroItems", 4);
				foreach (NItemInvenGui hero in view.m_ItemInvens)
				{
					hero.mCardInfo = Child<NUpdateCardInstInfo>(hero, "Card");
					hero.mItemInfo = Children<NUpdateItemInfo>(hero, "Slot", 6);
					for (int i = 0; i < hero.mItemInfo.Length; i++)
						hero.mItemInfo[i].m_EquipType = s_EquipSlots[i];
				}
			}
			// The awaken screen's ability lines, one for each buff an item can hold.
			NUpdateAwakenItemInfo awaken = Prefab(NConstants.NAwakenItemGui_Path).GetComponent<NpanelAwakenItemGui>().m_NUpdateItemInfo;
			if (awaken.m_lbCurrentAbility.Length == 0)
			{
				awaken.m_lbCurrentAbility = Children<UILabel>(awaken, "CurrentAbility", 4);
				awaken.m_lbNextAbility = Children<UILabel>(awaken, "NextAbility", 4);
			}
		}

		NItemEnhanceManager enhance = manager.GetComponent<NItemEnhanceManager>();
		if (enhance != null)
			Inventory(enhance.m_MainGuiPrefab.GetComponent<NSceneItemEnhanceRootGui>().m_ItemInvenGui);

		NDevilCrystalManager devil = manager.GetComponent<NDevilCrystalManager>();
		if (devil != null && devil.m_MainGuiPrefab.GetComponent<NSceneDevilCrystalRootGui>() != null)
			Inventory(devil.m_MainGuiPrefab.GetComponent<NSceneDevilCrystalRootGui>().m_ItemInvenGui);

		NFriendManager friend = manager.GetComponent<NFriendManager>();
		if (friend != null)
		{
			// The menu tabs (friends, recommended) and their frames, the request tabs, and a list for each FriendListType.
			NSceneFriendRootGui root = friend.m_MainGuiPrefab.GetComponent<NSceneFriendRootGui>();
			if (root.m_FriendListGuis.Length == 0)
			{
				root.m_TgMenuList = Children<UIToggle>(root, "Menu", 2);
				root.m_FriendFrameList = Children<UIWidget>(root, "Frame", 2);
				root.m_TgReqList = Children<UIToggle>(root, "Request", 2);
				root.m_FriendListGuis = new NFriendListBaseGui[(int)FriendListType.Max];
				for (int i = 0; i < root.m_FriendListGuis.Length; i++)
				{
					root.m_FriendListGuis[i] = Panel<NFriendListBaseGui>(root, "FriendList" + i);
					root.m_FriendListGuis[i].m_FriendType = (FriendListType)i;
				}
			}
		}

		NShopManager shop = manager.GetComponent<NShopManager>();
		if (shop != null)
		{
			shop.m_PurchaseGuiPreFab = Prefab("bundle/gui/shop/NPurchaseGuiPreFab.prefab");
			// A tab for each shop page.
			NSceneShopRootGui root = shop.m_MainGuiPrefab.GetComponent<NSceneShopRootGui>();
			if (root.m_ShopButtonList.Length == 0)
				root.m_ShopButtonList = Children<UIToggle>(root, "Page", Enum.GetValues(typeof(NShopPage)).Length);
		}

		NShopPackageManager package = manager.GetComponent<NShopPackageManager>();
		if (package != null)
		{
			// The tabs switch as one group; the pages are prefabs of their own, made when a tab of their kind is chosen.
			NSceneShopPackageRootGui root = package.m_MainGuiPrefab.GetComponent<NSceneShopPackageRootGui>();
			root.m_TabPrefab.GetComponent<UIToggle>().group = 1;
			root.m_PackageRubyPrefab = Prefab("bundle/gui/shopPackage/NPackageRubyGui.prefab");
			root.m_PackageAdvanturePrefab = Prefab("bundle/gui/shopPackage/NPackageAdvantureGui.prefab");
			root.m_PackageAttendancePrefab = Prefab("bundle/gui/shopPackage/NPackageAttendanceGui.prefab");
			// The daily page's controls for each kind of daily package (ruby, gold, the two buffs).
			NPackageRubyGui ruby = root.m_PackageRubyPrefab.GetComponent<NPackageRubyGui>();
			if (ruby.m_ControlTypeList.Count == 0)
			{
				for (int i = 0; i < 4; i++)
					ruby.m_ControlTypeList.Add(Panel<NPackageRubyControlType>(ruby, "ControlType" + i));
			}
			// The goal and day lists make their rows from the page's row.
			NPackageAdvantureGui advanture = root.m_PackageAdvanturePrefab.GetComponent<NPackageAdvantureGui>();
			advanture.m_FrameReward.mChildPrefab = advanture.m_ConditionPrefab.gameObject;
			NPackageAttendanceGui attendance = root.m_PackageAttendancePrefab.GetComponent<NPackageAttendanceGui>();
			attendance.m_FrameReward.mChildPrefab = attendance.m_ConditionPrefab.gameObject;
		}

		NSummonShopManager summon = manager.GetComponent<NSummonShopManager>();
		if (summon != null)
		{
			// The purchase dialog, and the shop keeper's voices.
			summon.m_PurchaseGuiPreFab = Prefab("bundle/gui/shop/NPurchaseGuiPreFab.prefab");
			summon.m_IntroVoiceList = new[] { AudioClip.Create("IntroVoice", 44100, 1, 44100, false) };
			summon.m_TouchVoiceList = new[] { AudioClip.Create("TouchVoice", 44100, 1, 44100, false) };
		}

		NItemTradeManager trade = manager.GetComponent<NItemTradeManager>();
		if (trade != null)
		{
			// The inventory whose items are put on the market.
			NSceneItemTradeRootGui root = trade.m_MainGuiPrefab.GetComponent<NSceneItemTradeRootGui>();
			if (root.GetComponentInChildren<NPanelItemInvenGui>(true) == null)
				Inventory(Panel<NPanelItemInvenGui>(root, "ItemInven"));
		}

		NGameBooksManager books = manager.GetComponent<NGameBooksManager>();
		if (books != null)
		{
			// The book's tabs, the core heroes' tab last, and a tab for each job.
			NGameBooksRootGuiVer2 root = books.m_MainGuiPrefab.GetComponent<NGameBooksRootGuiVer2>();
			if (root.m_Toggles.Length == 0)
			{
				root.m_Toggles = Children<UIToggle>(root, "Book", 2);
				root.m_CoreToggleIndex = 1;
				root.m_Jobs = Children<UIToggle>(root, "Job", (int)NGameBooksRootGuiVer2.SortJob.Max);
			}
		}

		NItemMakeManager make = manager.GetComponent<NItemMakeManager>();
		if (make != null)
		{
			// The new marks of the recipe categories.
			NSceneItemMakeRootGuiV3 makeRoot = make.m_MainGuiPrefab.GetComponent<NSceneItemMakeRootGuiV3>();
			if (makeRoot.m_NewMarks.Length == 0)
				makeRoot.m_NewMarks = Array.ConvertAll(Children<UIWidget>(makeRoot, "NewMark", 4), w => w.gameObject);
		}
	}

	// An item inventory panel: its filter popup redraws the grid.
	static void Inventory(NPanelItemInvenGui inven)
	{
		if (inven.m_PopupFilter.onChange.Count == 0)
			inven.m_PopupFilter.onChange.Add(new EventDelegate(inven, "UpdateGui"));
	}

	// A panel of the prefab holding T, its references filled as a blank prefab's are (each panel has a name of its own).
	static T Panel<T>(Component parent, string name) where T : Component
	{
		T panel = Resources.Load<T>(parent.GetType().Name + "_" + name);
		panel.transform.SetParent(parent.transform, false);
		return panel;
	}
}
