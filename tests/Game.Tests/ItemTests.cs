using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 7, items: each case enters the item screen from the lobby's item button, taps an item of the inventory grid and the
// buttons of the screens that open, the packet goes to the game-server stand-in, and the reply handler's result is read
// from NItemInven / NUserInstance. Each case goes back to the lobby with no dialog open.
[Collection("Game")]
public class ItemTests
{
	readonly GameFixture m_Fixture;

	public ItemTests(GameFixture fixture)
	{
		m_Fixture = fixture;
		// Each case starts from the inventory of the ItemListAll reply.
		ReloadItems();
	}

	static NItemInven Inven { get { return NItemInven.sm_Instance; } }

	static NItemInstance Item(ulong seq) { return Inven.FindItemInst(seq); }

	// Runs frames until every queued packet has been answered and handled.
	static void Settle()
	{
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "a packet was not answered");
		EngineHost.RunFrames(2);
	}

	static void ReloadItems()
	{
		Inven.UpdateItemInven(null, string.Empty);
		Settle();
	}

	// The item screen, entered from the lobby's item button, on the tab of the category tapped.
	static NSceneItemRootGui EnterItemScreen(NSceneItemRootGui.CategoryItem category = NSceneItemRootGui.CategoryItem.Gear)
	{
		Assert.True(GameFixture.RunUntil(() => NScreenFadeGui.sm_Instance == null));
		NSceneLobbyRootGui.sm_Instance.ChangeToItem();
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Item, 3000), "the item screen was not entered");
		EngineHost.RunFrames(2);
		TapCategory(category);
		return NSceneItemRootGui.sm_Instance;
	}

	// A category tab of the item screen tapped.
	static void TapCategory(NSceneItemRootGui.CategoryItem category)
	{
		NSceneItemRootGui.sm_Instance.m_tgCategory[(int)category].OnClick();
		Settle();
	}

	// Closes what the case left open and leaves for the lobby, from wherever it is.
	static void BackToLobby()
	{
		GameFixture.BackToLobby();
		Assert.True(NPanelItemInfoBaseGui.sm_Instance == null, "an item screen was left open");
	}

	// The item's cell in the inventory grid of the open screen.
	static NUpdateItemInfo Cell(ulong seq)
	{
		NUpdateItemInfo cell = NPanelItemInvenGui.sm_Instance.mGrid.GetComponentsInChildren<NUpdateItemInfo>()
			.FirstOrDefault(c => c.Item_Inst != null && c.Item_Inst.ItemSeq == seq);
		Assert.NotNull(cell);
		return cell;
	}

	// The item screen that a tap on the item's cell opens.
	static NPanelItemInfoDlgGui OpenItemInfo(ulong seq)
	{
		Cell(seq).OnClick_ItemDetail();
		EngineHost.RunFrames(2);
		Assert.NotNull(NPanelItemInfoDlgGui.sm_NPanelItemInfoDlgGui);
		return NPanelItemInfoDlgGui.sm_NPanelItemInfoDlgGui;
	}

	// Yes in the price box.
	static void ConfirmPrice()
	{
		EngineHost.RunFrames(2);
		NYSPriceDlg.sm_Instance.OnClick_Yes();
		Settle();
	}

	// Yes in the yes/no box.
	static void ConfirmYesNo()
	{
		EngineHost.RunFrames(2);
		NMessageBoxYesNo.sm_Instance.OnClick_Yes();
		Settle();
	}

	[Fact]
	public void ItemListAll_RebuildsTheInventoryKeepingNewMarks()
	{
		Item(70101).newItem = true;
		Inven.AddItemInst(new NItemInstance(new NItemInfo { item_seq = 79999, item_index = 8100, item_count = 1 }));
		Inven.Dirty = true;
		try
		{
			// The screen's inventory asks for the whole list while it is dirty.
			EnterItemScreen();

			Assert.Null(Item(79999));
			Assert.Equal(50, Item(70109).m_ItemCount);
			Assert.True(Item(70101).newItem);
			Assert.False(Item(70102).newItem);
			// An entry whose item index has no data is left out.
			Assert.Null(Item(70199));
			Assert.False(Inven.Dirty);
			Assert.Same(Item(70101), Cell(70101).Item_Inst);

			// The accessories' tab shows the ring in place of the gear.
			TapCategory(NSceneItemRootGui.CategoryItem.Accessory);
			Assert.Same(Item(70106), Cell(70106).Item_Inst);
			Assert.DoesNotContain(NPanelItemInvenGui.sm_Instance.mGrid.GetComponentsInChildren<NUpdateItemInfo>(), c => c.Item_Inst == Item(70101));

			// The lobby's inventory entry opens the same screen.
			BackToLobby();
			Assert.True(GameFixture.RunUntil(() => NScreenFadeGui.sm_Instance == null));
			NSceneLobbyRootGui.sm_Instance.ChangeToInventory();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Item, 3000), "the inventory entry did not open the item screen");
		}
		finally
		{
			BackToLobby();
		}
	}

	[Fact]
	public void ItemLock_LocksAndUnlocksFromTheItemScreen()
	{
		EnterItemScreen();
		try
		{
			NPanelItemInfoDlgGui gui = OpenItemInfo(70102);

			gui.OnClick_ItemLock();
			Settle();
			Assert.True(Item(70102).IsLock);

			gui.OnClick_ItemLock();
			Settle();
			Assert.False(Item(70102).IsLock);
		}
		finally
		{
			BackToLobby();
		}
	}

	// The sword is put on the deck's first hero from the item screen: the hero's equip slot offered beside the
	// inventory is tapped. A set item is taken off for rubies, after the price box.
	[Fact]
	public void ItemEquipAndUnEquip_MoveTheSwordBetweenInventoryAndHero()
	{
		NUserInstance.sm_Instance.Ruby = 1000;
		EnterItemScreen();
		try
		{
			NPanelItemViewGui view = NPanelItemViewGui.sm_Instance;
			NCardInstance hero = view.m_ItemInvens[0].CardInst;
			Assert.Equal(11UL, hero.Card_Seq);
			// The hero's slots hold their lock object, as the prefab's do; only the ring and necklace slots can be locked,
			// so the weapon slot's stays hidden.
			foreach (NUpdateItemInfo heroSlot in view.m_ItemInvens[0].mItemInfo)
				heroSlot.m_objLock = NGUITools.AddChild(heroSlot.gameObject, null);
			view.m_ItemInvens[0].ReflashItemInven();
			Assert.False(view.m_ItemInvens[0].mItemInfo[0].m_objLock.activeSelf);

			// A sword already worn goes back to the inventory when another is swapped in, in the comparison.
			OpenItemInfo(70102).OnClick_Equip();
			EngineHost.RunFrames(2);
			view.PanelEquipSelectGuiList.Single(p => p.GetComponentInParent<NItemInvenGui>() == view.m_ItemInvens[0]).OnClick_EquipSelectGui();
			Settle();
			Assert.Equal(70102UL, hero.GetEquipItem(NItemType.Weapon).ItemSeq);

			OpenItemInfo(70101).OnClick_Equip();
			EngineHost.RunFrames(2);
			NPanelEquipSelectGui slot = view.PanelEquipSelectGuiList.Single(p => p.GetComponentInParent<NItemInvenGui>() == view.m_ItemInvens[0]);
			slot.OnClick_EquipSelectGui();
			EngineHost.RunFrames(2);
			NPanelItemInfoComparisonDlgGui compare = UnityEngine.Object.FindObjectOfType<NPanelItemInfoComparisonDlgGui>();
			compare.Try_ItemSwap(compare.m_Item_Comp);
			EngineHost.RunFrames(2);
			NYNMessageBox.sm_Instance.OnClick_Yes();
			Settle();

			NItemInstance sword = hero.GetEquipItem(NItemType.Weapon);
			Assert.Equal(70101UL, sword.ItemSeq);
			Assert.Null(Item(70101));
			Assert.NotNull(Item(70102));
			Assert.Equal(0UL, Item(70102).BaseInfo.card_seq);

			view.m_ItemInvens[0].mItemInfo[0].OnClick_ItemDetail();
			EngineHost.RunFrames(2);
			NPanelItemInfoBaseGui.sm_Instance.GetComponent<NPanelItemInfoDlgGui>().OnClick_UnEquip();
			EngineHost.RunFrames(2);
			NPanelItemUnEquipPopup.sm_Instance.OnClick_NoTicket();
			ConfirmPrice();
			Assert.Null(hero.GetEquipItem(NItemType.Weapon));
			Assert.Equal(0UL, Item(70101).BaseInfo.card_seq);
			Assert.Equal(990, (int)NUserInstance.sm_Instance.Ruby);
		}
		finally
		{
			BackToLobby();
		}
	}

	[Fact]
	public void ItemSell_SpreadsTheCountOverTheSmallestStacksFirst()
	{
		EnterItemScreen();
		try
		{
			OpenItemInfo(70109).OnClick_Sell();
			EngineHost.RunFrames(2);
			NPanelItemSellCountGui count = NPanelItemSellCountGui.sm_Instance;
			for (int i = 1; i < 5; i++)
				count.OnClick_Up();
			count.OnClick_Sell();
			ConfirmPrice();
			NSellRewardGui.sm_Instance.OnClick_Close();

			Assert.Null(Item(70117));
			Assert.Equal(48, Item(70109).m_ItemCount);
			Assert.Equal(100050, (int)NUserInstance.sm_Instance.Gold);
		}
		finally
		{
			BackToLobby();
		}
	}

	[Fact]
	public void ItemSell_LeavesALockedStackOfTheSameItem()
	{
		Item(70117).IsLock = true;
		EnterItemScreen();
		try
		{
			OpenItemInfo(70109).OnClick_Sell();
			EngineHost.RunFrames(2);
			NPanelItemSellCountGui count = NPanelItemSellCountGui.sm_Instance;
			for (int i = 1; i < 5; i++)
				count.OnClick_Up();
			count.OnClick_Sell();
			ConfirmPrice();
			NSellRewardGui.sm_Instance.OnClick_Close();

			Assert.Equal(3, Item(70117).m_ItemCount);
			Assert.Equal(45, Item(70109).m_ItemCount);
		}
		finally
		{
			BackToLobby();
		}
	}

	[Fact]
	public void ItemListSell_SellsTheWholeItem()
	{
		EnterItemScreen();
		try
		{
			OpenItemInfo(70105).OnClick_Sell();
			ConfirmPrice();
			NSellRewardGui.sm_Instance.OnClick_Close();

			Assert.Null(Item(70105));
			Assert.Equal(100500, (int)NUserInstance.sm_Instance.Gold);
		}
		finally
		{
			BackToLobby();
		}
	}

	[Fact]
	public void ItemSell_RefusesALockedItem()
	{
		NItemInstance armour = Item(70105);
		armour.IsLock = true;
		EnterItemScreen();
		try
		{
			OpenItemInfo(70105).OnClick_Sell();
			EngineHost.RunFrames(2);

			Assert.Null(NYSPriceDlg.sm_Instance);
			Assert.Same(armour, Item(70105));
			Assert.NotNull(NOkMessageBox.sm_OkMessageBox);
		}
		finally
		{
			BackToLobby();
		}
	}

	// The item screen's use button on an item of the other items' tab, confirmed in the yes/no box.
	static void UseItem(ulong seq)
	{
		EnterItemScreen(NSceneItemRootGui.CategoryItem.Etc);
		OpenItemInfo(seq).OnClick_ItemBoxUse();
		EngineHost.RunFrames(2);
		NYNMessageBox.sm_Instance.OnClick_Yes();
		Settle();
	}

	[Fact]
	public void InvenBoxExtend_RaisesTheInventorySize()
	{
		try
		{
			UseItem(70113);

			Assert.Null(Item(70113));
			Assert.Equal(110u, (uint)NUserInstance.sm_Instance.BaseInfo.item_inven_max_count);
		}
		finally
		{
			BackToLobby();
		}
	}

	[Fact]
	public void ItemFormationBox_SetsTheFormationLevels()
	{
		try
		{
			UseItem(70114);

			Assert.Null(Item(70114));
			Assert.Equal(2, NUserInstance.sm_Instance.GetCampTypeLevel(NFormationType.FormationType_23));
		}
		finally
		{
			BackToLobby();
		}
	}

	[Fact]
	public void ItemAccountExpItem_SetsTheAccountExp()
	{
		try
		{
			UseItem(70111);

			Assert.Null(Item(70111));
			Assert.Equal(1000u, (uint)NUserInstance.sm_Instance.UserExp);
		}
		finally
		{
			BackToLobby();
		}
	}

	[Fact]
	public void BuffItemUse_AddsTheBuffAndUsesOneItem()
	{
		try
		{
			UseItem(70115);

			Assert.Equal(1, Item(70115).m_ItemCount);
			Assert.True(NNetBuffInven.sm_Instance.ExistBuff(NDataManager.sm_Instance.FindBuffData(201001).GetBuffType()));
		}
		finally
		{
			BackToLobby();
		}
	}

	[Fact]
	public void PeriodItem_RemovesThePeriodForDiamonds()
	{
		Assert.True(Item(70116).GetPeriodCheck());
		EnterItemScreen();
		try
		{
			OpenItemInfo(70116).OnClick_PeriodUnLock();
			EngineHost.RunFrames(3);
			NPeriodCardUnLockPopup.sm_Instance.OnClick_UseDia();
			Settle();

			Assert.False(Item(70116).GetPeriodCheck());
			Assert.Equal(460, (int)NUserInstance.sm_Instance.Diamond);
		}
		finally
		{
			BackToLobby();
		}
	}

	// The breakdown dialog of the item screen, with two swords tapped in the grid.
	[Fact]
	public void ItemDeCombine_BreaksTheSelectedItemsUp()
	{
		NUserInstance.sm_Instance.Gold = 100000;
		NSceneItemRootGui root = EnterItemScreen();
		try
		{
			root.OnClick_OpenDecompositionDlg();
			EngineHost.RunFrames(2);
			NItemDecompositionGui gui = NItemDecompositionGui.sm_Instance;
			Cell(70102).OnClick_ItemDetail();
			Cell(70103).OnClick_ItemDetail();
			Assert.False(gui.IsEmptySelect());

			gui.OnClick_StartItemDecomposition();
			ConfirmPrice();
			// The batch goes out a frame after the confirmation; its reply empties the selection.
			Assert.True(GameFixture.RunUntil(() => gui.IsEmptySelect() && !NSession.IsWait2S), "the decomposition was not answered");
			EngineHost.RunFrames(2);

			Assert.Null(Item(70102));
			Assert.Null(Item(70103));
			Assert.Equal(54, Item(70109).m_ItemCount);
			Assert.Equal(94000, (int)NUserInstance.sm_Instance.Gold);
			NItemDecompositionReusltGui.sm_Instance.OnClick_Close();
			gui.OnClick_Close();
		}
		finally
		{
			BackToLobby();
		}
	}

	// The awaken screen as the item screen's awaken button opens it.
	static NUpdateAwakenItemInfo OpenAwaken(ulong seq)
	{
		NUserInstance.sm_Instance.Gold = 200000;
		EnterItemScreen();
		OpenItemInfo(seq).OnClick_Awaken();
		EngineHost.RunFrames(3);
		return NpanelAwakenItemGui.sm_Instance.m_NUpdateItemInfo;
	}

	[Fact]
	public void ItemAwaken_AddsABuffForStonesAndGold()
	{
		try
		{
			OpenAwaken(70104).OnClick_Awaken();
			ConfirmYesNo();

			Assert.Equal(21001, Item(70104).BaseInfo.buffs[0].buffIdx);
			Assert.Equal(150, Item(70118).m_ItemCount);
			Assert.Equal(100000, (int)NUserInstance.sm_Instance.Gold);
		}
		finally
		{
			BackToLobby();
		}
	}

	[Fact]
	public void ItemBuffChange_RerollsTheBuff()
	{
		try
		{
			OpenAwaken(70119).OnClick_AbilityConvert();
			ConfirmYesNo();

			Assert.Equal(21002, Item(70119).BaseInfo.buffs[0].buffIdx);
			Assert.Equal(175, Item(70118).m_ItemCount);
			Assert.Equal(190000, (int)NUserInstance.sm_Instance.Gold);
		}
		finally
		{
			BackToLobby();
		}
	}

	[Fact]
	public void ItemAmplify_RaisesTheAmplifyLevel()
	{
		try
		{
			OpenAwaken(70119).OnClick_Amplify();
			EngineHost.RunFrames(3);
			NItemAmplifyProtectionGui.sm_Instance.OnClick_Amplify();
			Settle();

			Assert.Equal(1, Item(70119).GetItemAmplify());
			Assert.Equal(190, Item(70118).m_ItemCount);
			Assert.Equal(180000, (int)NUserInstance.sm_Instance.Gold);
		}
		finally
		{
			BackToLobby();
		}
	}

	// With the protection toggle on and a ticket held, a failed amplify uses the ticket and the item is protected.
	[Fact]
	public void ItemAmplify_UsesTheProtectionTicketWhenToggled()
	{
		m_Fixture.Server.SetReply("ItemAmplify", "{ \"result_item_amp_level\": 1, \"IsSucc\": false, \"failType\": 1, \"Gold\": 180000 }");
		try
		{
			NUpdateAwakenItemInfo awaken = OpenAwaken(70119);
			// The next level (2) asks for one ticket.
			Item(70119).SetAmplifyPoint(1);
			Inven.AddItemInst(new NItemInstance(new NItemInfo { item_seq = 79998, item_index = 8302, item_count = 1 }));
			awaken.OnClick_Amplify();
			EngineHost.RunFrames(3);
			Assert.True(NItemAmplifyProtectionGui.sm_Instance.m_btnToggle.value);
			NItemAmplifyProtectionGui.sm_Instance.OnClick_Amplify();
			Settle();

			Assert.True(NpanelAwakenItemGui.sm_Instance.m_isProtection);
			Assert.Equal(0, Inven.GetItemInstCountByType(NItemType.BrokeAmplifyProtect));
		}
		finally
		{
			m_Fixture.Server.SetReply("ItemAmplify", null);
			BackToLobby();
		}
	}

	[Fact]
	public void ItemBuffReset_ClearsTheBuffsForATicket()
	{
		try
		{
			OpenAwaken(70119);
			NpanelAwakenItemGui.sm_Instance.OnClick_AmplifyInitPassAsk();
			EngineHost.RunFrames(2);
			NYNMessageBox.sm_Instance.OnClick_Yes();
			Settle();

			Assert.Null(Item(70119).BaseInfo.buffs);
			Assert.Equal(2, Item(70120).m_ItemCount);
			Assert.Equal(250, Item(70118).m_ItemCount);
			NAchieveRewardResultDlg.sm_Instance.OnClick_Close();
		}
		finally
		{
			BackToLobby();
		}
	}

	// The enhance screen, from the item screen's enhance button; the materials are tapped in its grid.
	[Fact]
	public void ItemEnhancePoint_FeedsTheMaterialsIntoTheItem()
	{
		NUserInstance.sm_Instance.Gold = 200000;
		EnterItemScreen();
		try
		{
			OpenItemInfo(70101).OnClick_Enhance();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_ItemEnhance, 3000), "the enhance screen was not entered");
			EngineHost.RunFrames(2);
			NSceneItemEnhanceRootGui enhance = NSceneItemEnhanceRootGui.sm_Instance;
			Assert.Same(Item(70101), enhance.GetOwnerItemInst());
			Cell(70102).OnClick_ItemDetail();
			Cell(70103).OnClick_ItemDetail();
			Assert.Equal(2, enhance.GetMatCount);

			enhance.OnClick_ItemEnhance();
			Settle();

			Assert.Equal(2, Item(70101).GetItemEnhance());
			Assert.Null(Item(70102));
			Assert.Null(Item(70103));
			Assert.Equal(192320, (int)NUserInstance.sm_Instance.Gold);
			enhance.OnClick_PreStage();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Item, 3000), "the item screen was not entered again");
		}
		finally
		{
			BackToLobby();
		}
	}

	[Fact]
	public void InvenExtend_BuysMoreInventorySlots()
	{
		NUserInstance.sm_Instance.BaseInfo.item_inven_max_count = 100;
		NUserInstance.sm_Instance.Ruby = 1000;
		EnterItemScreen();
		try
		{
			NSceneItemRootGui.sm_Instance.m_ItemInvenGui.OnClick_TryExtend();
			EngineHost.RunFrames(2);
			NOkPriceDlg.sm_Instance.OnClick_Ok();
			Settle();

			Assert.Equal(110u, (uint)NUserInstance.sm_Instance.BaseInfo.item_inven_max_count);
			Assert.Equal(950, (int)NUserInstance.sm_Instance.Ruby);
		}
		finally
		{
			BackToLobby();
		}
	}

	// The crystal's equip button in the item screen asks for a hero of the deck; the hero tapped opens the devil crystal
	// screen, where the crystal's equip button binds it to the hero (for gold) and the bound crystal's unequip button
	// takes it back (for rubies).
	[Fact]
	public void DevilItemContractAndCancel_BindTheCrystalToTheHeroAndBack()
	{
		NUserInstance.sm_Instance.Gold = 200000;
		NUserInstance.sm_Instance.Ruby = 1000;
		EnterItemScreen(NSceneItemRootGui.CategoryItem.DevilCristal);
		try
		{
			NPanelItemViewGui view = NPanelItemViewGui.sm_Instance;
			OpenItemInfo(70107).OnClick_Equip();
			EngineHost.RunFrames(2);
			Assert.NotNull(NItemDevilCristal.sm_Instance);
			view.m_ItemInvens[0].mCardInfo.OnClick_Pic();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_DevilCrystal, 3000), "the devil crystal screen was not entered");
			EngineHost.RunFrames(2);
			NCardInstance hero = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(11UL);

			OpenItemInfo(70107).OnClick_Equip();
			ConfirmPrice();
			NItemInstance crystal = hero.GetEquipItem(NItemType.DevilCrystal);
			Assert.Equal(70107UL, crystal.ItemSeq);
			Assert.Null(Item(70107));
			Assert.Equal(80000, (int)NUserInstance.sm_Instance.Gold);

			// The screen shows the bound crystal once the binding has played.
			NUpdateItemInfo bound = NSceneDevilCrystalRootGui.sm_Instance.m_EquipItemInfo;
			Assert.True(GameFixture.RunUntil(() => bound.Item_Inst == crystal, 300), "the bound crystal was not shown");
			bound.OnClick_ItemDetail();
			EngineHost.RunFrames(2);
			NPanelItemInfoBaseGui.sm_Instance.GetComponent<NPanelItemInfoDlgGui>().OnClick_UnEquip();
			EngineHost.RunFrames(2);
			NPanelItemUnEquipPopup.sm_Instance.OnClick_NoTicket();
			ConfirmPrice();
			Assert.Null(hero.GetEquipItem(NItemType.DevilCrystal));
			Assert.Same(crystal, Item(70107));
			Assert.Equal(940, (int)NUserInstance.sm_Instance.Ruby);
		}
		finally
		{
			BackToLobby();
		}
	}

	// The devil crystal enhance has no screen that sends it: the session's call is the start.
	[Fact]
	public void ItemDevilEnhance_FeedsACrystalIntoAnother()
	{
		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemDevilEnhance(Item(70107), Item(70108)));
		Settle();

		Assert.Equal(54u, (uint)Item(70107).EnhancePoint);
		Assert.Null(Item(70108));
		Assert.Equal(150000, (int)NUserInstance.sm_Instance.Gold);
	}

	// The item make screen, entered from the lobby's button, on the first recipe that can be made (two swords and five
	// stones).
	static NSceneItemMakeRootGuiV3 EnterItemMake()
	{
		NUserInstance.sm_Instance.Gold = 200000;
		Assert.True(GameFixture.RunUntil(() => NScreenFadeGui.sm_Instance == null));
		NSceneLobbyRootGui.sm_Instance.ChangeToItemMake();
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_ItemMake, 3000), "the item make screen was not entered");
		EngineHost.RunFrames(2);
		Assert.Equal(100102, Inven.SelectCombineData.m_ItemCombineIndex);
		return NSceneItemMakeRootGuiV3.sm_Instance;
	}

	// The item dialog's combine of a sword opens the make screen on the recipe that makes it (keyed by the item made).
	[Fact]
	public void ItemCombine2_MakesTheItemFromItsMaterials()
	{
		NUserInstance.sm_Instance.Gold = 200000;
		EnterItemScreen();
		try
		{
			OpenItemInfo(70104).OnClick_Combine();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_ItemMake, 3000), "the item make screen was not entered");
			EngineHost.RunFrames(2);
			NSceneItemMakeRootGuiV3 make = NSceneItemMakeRootGuiV3.sm_Instance;
			Assert.Equal(100102, Inven.SelectCombineData.m_ItemData.m_ItemIndex);

			make.OnClick_Combine();
			Settle();

			Assert.Null(Item(70101));
			Assert.Null(Item(70102));
			Assert.Equal(45, Item(70109).m_ItemCount);
			Assert.Equal(100102, Item(70130).ItemIndex);
			Assert.Equal(199000, (int)NUserInstance.sm_Instance.Gold);
			// The weapons' page, rebuilt after the make, lists its one recipe.
			Assert.NotNull(make.FindItemCombineObject(100102));
			// The screen takes the next order once the result has played.
			Assert.True(GameFixture.RunUntil(() => make.SendDirty, 1500), "the make screen did not take another order");
			make.OnClick_PrepStage();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Item, 3000), "the item screen was not entered again");
			// Entered again, the screen shows its tab's grid and the deck's heroes beside it; the second troop's tab its own.
			Settle();
			Assert.Same(Item(70130), Cell(70130).Item_Inst);
			NPanelItemViewGui view = NPanelItemViewGui.sm_Instance;
			Assert.Equal(11UL, view.m_ItemInvens[0].CardInst.Card_Seq);
			view.m_Toggles[1].OnClick();
			Settle();
			Assert.Equal(601UL, view.m_ItemInvens[0].CardInst.Card_Seq);
		}
		finally
		{
			BackToLobby();
		}
	}

	[Fact]
	public void ItemCombine2_RefusedKeepsTheMaterialsAndTakesAnotherOrder()
	{
		NSceneItemMakeRootGuiV3 make = EnterItemMake();
		m_Fixture.Server.SetReply("ItemCombine2", "{ \"ret_code\": " + (int)WebResultCode.ERROR_ITEM_COMBINE_CHECK_MATERIAL_ITEM + " }");
		try
		{
			make.OnClick_Combine();
			Settle();

			Assert.NotNull(Item(70101));
			Assert.Equal(50, Item(70109).m_ItemCount);
			Assert.Null(Item(70130));
			Assert.True(make.SendDirty);
		}
		finally
		{
			m_Fixture.Server.SetReply("ItemCombine2", System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "replies", "ItemCombine2.json")));
			BackToLobby();
		}
	}
}
