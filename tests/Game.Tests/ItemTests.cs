using System.Collections;
using UnityEngine;
using Xunit;

// Job 7, items: each case starts from the item screens' handlers (or the inventory's own call) in the lobby, the
// packet goes to the game-server stand-in, and the reply handler's result is read from NItemInven / NUserInstance.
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

	static void Start(IEnumerator process)
	{
		NSession.sm_Session.StartCoroutine(process);
		Settle();
	}

	static void ReloadItems()
	{
		Inven.UpdateItemInven(null, string.Empty);
		Settle();
	}

	// The close button of a dialog that the job leaves open.
	static void Close(NGuiBase dialog)
	{
		if (dialog != null)
			dialog.OnClick_Close();
		EngineHost.RunFrame();
	}

	// Yes in the price box.
	static void ConfirmPrice()
	{
		EngineHost.RunFrames(2);
		NYSPriceDlg box = NYSPriceDlg.sm_Instance;
		box.OnClick_Yes();
		Settle();
	}

	// The item screen as the inventory grid opens it for an item.
	static NPanelItemInfoDlgGui OpenItemInfo(NItemInstance item)
	{
		GameObject dlg = NManagerBase.sm_BaseInstance.PushDialog(NConstants.NPanelItemInfoDlgGui_Path, GameLoad.CachingType.Mortality_LoadStep);
		NPanelItemInfoDlgGui gui = dlg.GetComponent<NPanelItemInfoDlgGui>();
		gui.StartCoroutine(gui.UpdatePanelItemInfoDlgCo(item));
		EngineHost.RunFrames(2);
		return gui;
	}

	[Fact]
	public void ItemListAll_RebuildsTheInventoryKeepingNewMarks()
	{
		Item(70101).newItem = true;
		Inven.AddItemInst(new NItemInstance(new NItemInfo { item_seq = 79999, item_index = 8100, item_count = 1 }));

		ReloadItems();

		Assert.Null(Item(79999));
		Assert.Equal(50, Item(70109).m_ItemCount);
		Assert.True(Item(70101).newItem);
		Assert.False(Item(70102).newItem);
		// An entry whose item index has no data is left out.
		Assert.Null(Item(70199));
		Assert.False(Inven.Dirty);
	}

	[Fact]
	public void ItemLock_LocksAndUnlocksFromTheItemScreen()
	{
		NPanelItemInfoDlgGui gui = OpenItemInfo(Item(70102));

		gui.OnClick_ItemLock();
		Settle();
		Assert.True(Item(70102).IsLock);

		gui.OnClick_ItemLock();
		Settle();
		Assert.False(Item(70102).IsLock);
		Close(gui);
	}

	[Fact]
	public void ItemEquipAndUnEquip_MoveTheSwordBetweenInventoryAndHero()
	{
		NCardInstance hero = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(11UL);
		NSession.sm_Session.SelectCardGuid = "11";
		NSession.sm_Session.m_SelectItemGuid = "70101";
		NManagerBase.sm_BaseInstance.OnNotifyItemEquip();
		Settle();
		NItemInstance sword = hero.GetEquipItem(NItemType.Weapon);
		Assert.Equal(70101UL, sword.ItemSeq);
		Assert.Null(Item(70101));

		// A set item is taken off for rubies, after the price box.
		NPanelItemInfoDlgGui gui = OpenItemInfo(sword);
		gui.OnClick_UnEquip();
		EngineHost.RunFrames(2);
		NPanelItemUnEquipPopup.sm_Instance.OnClick_NoTicket();
		ConfirmPrice();
		Assert.Null(hero.GetEquipItem(NItemType.Weapon));
		Assert.Equal(0UL, Item(70101).BaseInfo.card_seq);
		Assert.Equal(990, (int)NUserInstance.sm_Instance.Ruby);
	}

	[Fact]
	public void ItemSell_SpreadsTheCountOverTheSmallestStacksFirst()
	{
		NPanelItemInfoDlgGui gui = OpenItemInfo(Item(70109));
		gui.OnClick_Sell();
		EngineHost.RunFrames(2);
		NPanelItemSellCountGui count = NPanelItemSellCountGui.sm_Instance;
		count.ContinueCount = 5;
		count.OnClick_Sell();
		ConfirmPrice();
		Close(NSellRewardGui.sm_Instance);

		Assert.Null(Item(70117));
		Assert.Equal(48, Item(70109).m_ItemCount);
		Assert.Equal(100050, (int)NUserInstance.sm_Instance.Gold);
	}

	[Fact]
	public void ItemListSell_SellsTheWholeItem()
	{
		NPanelItemInfoDlgGui gui = OpenItemInfo(Item(70105));
		gui.OnClick_Sell();
		ConfirmPrice();
		Close(NSellRewardGui.sm_Instance);

		Assert.Null(Item(70105));
		Assert.Equal(100500, (int)NUserInstance.sm_Instance.Gold);
	}

	[Fact]
	public void ItemSell_RefusesALockedItem()
	{
		NItemInstance armour = Item(70105);
		armour.IsLock = true;
		NPanelItemInfoDlgGui gui = OpenItemInfo(armour);
		gui.OnClick_Sell();
		EngineHost.RunFrames(2);

		Assert.Null(NYSPriceDlg.sm_Instance);
		Assert.Same(armour, Item(70105));
		Assert.NotNull(NOkMessageBox.sm_OkMessageBox);
		Close(NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>());
		Close(gui);
	}

	// The item screen's use button, confirmed in the yes/no box.
	static void UseItem(ulong seq)
	{
		NPanelItemInfoDlgGui gui = OpenItemInfo(Item(seq));
		gui.OnClick_ItemBoxUse();
		EngineHost.RunFrames(2);
		NYNMessageBox box = NYNMessageBox.sm_Instance;
		box.OnClick_Yes();
		Settle();
	}

	[Fact]
	public void InvenBoxExtend_RaisesTheInventorySize()
	{
		UseItem(70113);

		Assert.Null(Item(70113));
		Assert.Equal(110u, (uint)NUserInstance.sm_Instance.BaseInfo.item_inven_max_count);
	}

	[Fact]
	public void ItemFormationBox_SetsTheFormationLevels()
	{
		UseItem(70114);

		Assert.Null(Item(70114));
		Assert.Equal(2, NUserInstance.sm_Instance.GetCampTypeLevel(NFormationType.FormationType_23));
	}

	[Fact]
	public void ItemAccountExpItem_SetsTheAccountExp()
	{
		UseItem(70111);

		Assert.Null(Item(70111));
		Assert.Equal(1000u, (uint)NUserInstance.sm_Instance.UserExp);
	}

	[Fact]
	public void BuffItemUse_AddsTheBuffAndUsesOneItem()
	{
		UseItem(70115);

		Assert.Equal(1, Item(70115).m_ItemCount);
		Assert.True(NNetBuffInven.sm_Instance.ExistBuff(NDataManager.sm_Instance.FindBuffData(201001).GetBuffType()));
	}

	[Fact]
	public void PeriodItem_RemovesThePeriodForDiamonds()
	{
		Assert.True(Item(70116).GetPeriodCheck());
		NPanelItemInfoDlgGui gui = OpenItemInfo(Item(70116));
		gui.OnClick_PeriodUnLock();
		EngineHost.RunFrames(3);
		NPeriodCardUnLockPopup popup = NPeriodCardUnLockPopup.sm_Instance;
		popup.OnClick_UseDia();
		Settle();
		Close(gui);

		Assert.False(Item(70116).GetPeriodCheck());
		Assert.Equal(460, (int)NUserInstance.sm_Instance.Diamond);
	}

	[Fact]
	public void ItemDeCombine_BreaksTheSelectedItemsUp()
	{
		NUserInstance.sm_Instance.Gold = 100000;
		GameObject dlg = NManagerBase.sm_BaseInstance.PushDialog(NConstants.NItemDecompositionGui_Path, GameLoad.CachingType.Mortality_LoadStep);
		NItemDecompositionGui gui = dlg.GetComponent<NItemDecompositionGui>();
		EngineHost.RunFrame();
		// The grid cells picked in the inventory.
		foreach (ulong seq in new ulong[] { 70102, 70106 })
			gui.AddDecompositionItemInfo(GridCell(Item(seq)));

		gui.OnClick_StartItemDecomposition();
		ConfirmPrice();
		// The batch goes out a frame after the confirmation; its reply empties the selection.
		Assert.True(GameFixture.RunUntil(() => gui.IsEmptySelect() && !NSession.IsWait2S), "the decomposition was not answered");
		EngineHost.RunFrames(2);

		Assert.Null(Item(70102));
		Assert.Null(Item(70106));
		Assert.Equal(54, Item(70109).m_ItemCount);
		Assert.Equal(94000, (int)NUserInstance.sm_Instance.Gold);
		Close(NItemDecompositionReusltGui.sm_Instance);
		Close(gui);
	}

	static NUpdateItemInfo GridCell(NItemInstance item)
	{
		NUpdateItemInfo cell = new GameObject("cell").AddComponent<NUpdateItemInfo>();
		cell.Item_Inst = item;
		return cell;
	}

	// The awaken screen as the item screen's awaken button opens it.
	static NUpdateAwakenItemInfo OpenAwaken(NItemInstance item)
	{
		NUserInstance.sm_Instance.Gold = 200000;
		OpenItemInfo(item).OnClick_Awaken();
		NUpdateAwakenItemInfo info = NpanelAwakenItemGui.sm_Instance.m_NUpdateItemInfo;
		// The prefab's ability labels, one for each buff an item can hold (a blank prefab's arrays are empty).
		info.m_lbCurrentAbility = Labels(4);
		info.m_lbNextAbility = Labels(4);
		EngineHost.RunFrames(3);
		return info;
	}

	static UILabel[] Labels(int count)
	{
		UILabel[] labels = new UILabel[count];
		for (int i = 0; i < count; i++)
			labels[i] = new GameObject("ability").AddComponent<UILabel>();
		return labels;
	}

	static void CloseAwaken()
	{
		Close(NpanelAwakenItemGui.sm_Instance);
	}

	// Yes in the yes/no box.
	static void ConfirmYesNo()
	{
		EngineHost.RunFrames(2);
		NMessageBoxYesNo box = NMessageBoxYesNo.sm_Instance;
		box.OnClick_Yes();
		Settle();
	}

	[Fact]
	public void ItemAwaken_AddsABuffForStonesAndGold()
	{
		OpenAwaken(Item(70104)).OnClick_Awaken();
		ConfirmYesNo();

		Assert.Equal(21001, Item(70104).BaseInfo.buffs[0].buffIdx);
		Assert.Equal(150, Item(70118).m_ItemCount);
		Assert.Equal(100000, (int)NUserInstance.sm_Instance.Gold);
		CloseAwaken();
	}

	[Fact]
	public void ItemBuffChange_RerollsTheBuff()
	{
		OpenAwaken(Item(70119)).OnClick_AbilityConvert();
		ConfirmYesNo();

		Assert.Equal(21002, Item(70119).BaseInfo.buffs[0].buffIdx);
		Assert.Equal(175, Item(70118).m_ItemCount);
		Assert.Equal(190000, (int)NUserInstance.sm_Instance.Gold);
		CloseAwaken();
	}

	[Fact]
	public void ItemAmplify_RaisesTheAmplifyLevel()
	{
		OpenAwaken(Item(70119)).OnClick_Amplify();
		EngineHost.RunFrames(3);
		NItemAmplifyProtectionGui check = NItemAmplifyProtectionGui.sm_Instance;
		check.OnClick_Amplify();
		Settle();

		Assert.Equal(1, Item(70119).GetItemAmplify());
		Assert.Equal(190, Item(70118).m_ItemCount);
		Assert.Equal(180000, (int)NUserInstance.sm_Instance.Gold);
		CloseAwaken();
	}

	[Fact]
	public void ItemBuffReset_ClearsTheBuffsForATicket()
	{
		OpenAwaken(Item(70119));
		NpanelAwakenItemGui.sm_Instance.OnClick_AmplifyInitPassAsk();
		EngineHost.RunFrames(2);
		NYNMessageBox box = NYNMessageBox.sm_Instance;
		box.OnClick_Yes();
		Settle();

		Assert.Null(Item(70119).BaseInfo.buffs);
		Assert.Equal(2, Item(70120).m_ItemCount);
		Assert.Equal(250, Item(70118).m_ItemCount);
		Close(NAchieveRewardResultDlg.sm_Instance);
		CloseAwaken();
	}

	// The item screen, entered from the lobby's item button.
	static void EnterItemScreen()
	{
		NRtLobbyManager.sm_RtInstance.ChangeToItem();
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Item, 3000), "the item screen was not entered");
		EngineHost.RunFrames(2);
	}

	static void BackToLobby()
	{
		NItemManager.sm_Instance.ChangeToLobby();
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Lobby, 3000), "the lobby was not entered again");
	}

	[Fact]
	public void ItemEnhancePoint_FeedsTheMaterialsIntoTheItem()
	{
		NUserInstance.sm_Instance.Gold = 200000;
		EnterItemScreen();
		NPanelItemInfoDlgGui gui = OpenItemInfo(Item(70101));
		gui.OnClick_Enhance();
		Close(gui);
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_ItemEnhance, 3000), "the enhance screen was not entered");
		NSceneItemEnhanceRootGui enhance = NSceneItemEnhanceRootGui.sm_Instance;
		// The base item's widget, which the screen makes from its prefab's item widget (a blank prefab holds none).
		enhance.m_BaseItemInfo = new GameObject("BaseItem").AddComponent<NUpdateItemInfo>();
		EngineHost.RunFrames(2);
		Assert.Same(Item(70101), enhance.GetOwnerItemInst());
		Assert.True(enhance.AddItemInfo(GridCell(Item(70102))));
		Assert.True(enhance.AddItemInfo(GridCell(Item(70103))));

		enhance.OnClick_ItemEnhance();
		Settle();

		Assert.Equal(2, Item(70101).GetItemEnhance());
		Assert.Null(Item(70102));
		Assert.Null(Item(70103));
		Assert.Equal(192320, (int)NUserInstance.sm_Instance.Gold);
		enhance.OnClick_PreStage();
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Item, 3000), "the item screen was not entered again");
		BackToLobby();
	}

	[Fact]
	public void InvenExtend_BuysMoreInventorySlots()
	{
		NUserInstance.sm_Instance.BaseInfo.item_inven_max_count = 100;
		NUserInstance.sm_Instance.Ruby = 1000;
		EnterItemScreen();
		NSceneItemRootGui.sm_Instance.m_ItemInvenGui.OnClick_TryExtend();
		EngineHost.RunFrames(2);
		NOkPriceDlg price = NOkPriceDlg.sm_Instance;
		price.OnClick_Ok();
		Settle();

		Assert.Equal(110u, (uint)NUserInstance.sm_Instance.BaseInfo.item_inven_max_count);
		Assert.Equal(950, (int)NUserInstance.sm_Instance.Ruby);
		BackToLobby();
	}

	[Fact]
	public void DevilItemContractAndCancel_BindTheCrystalToTheHeroAndBack()
	{
		NUserInstance.sm_Instance.Gold = 200000;
		NUserInstance.sm_Instance.Ruby = 1000;
		NSession.sm_Session.SelectCardGuid = "11";
		EnterItemScreen();
		NItemManager.sm_Instance.ChangeToDevilCrystal();
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_DevilCrystal, 3000), "the devil crystal screen was not entered");
		NCardInstance hero = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(11UL);

		NDevilCrystalManager.sm_Instance.AskContract(Item(70107));
		ConfirmPrice();
		NItemInstance crystal = hero.GetEquipItem(NItemType.DevilCrystal);
		Assert.Equal(70107UL, crystal.ItemSeq);
		Assert.Null(Item(70107));
		Assert.Equal(80000, (int)NUserInstance.sm_Instance.Gold);

		NDevilCrystalManager.sm_Instance.AskUnContract(crystal);
		ConfirmPrice();
		Assert.Null(hero.GetEquipItem(NItemType.DevilCrystal));
		Assert.Same(crystal, Item(70107));
		Assert.Equal(940, (int)NUserInstance.sm_Instance.Ruby);

		NDevilCrystalManager.sm_Instance.ChangeToPrep();
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Item, 3000), "the item screen was not entered again");
		BackToLobby();
	}

	// The devil crystal enhance has no screen that sends it: the session's call is the start.
	[Fact]
	public void ItemDevilEnhance_FeedsACrystalIntoAnother()
	{
		Start(NSession.sm_Session.Process_ItemDevilEnhance(Item(70107), Item(70108)));

		Assert.Equal(54u, (uint)Item(70107).EnhancePoint);
		Assert.Null(Item(70108));
		Assert.Equal(150000, (int)NUserInstance.sm_Instance.Gold);
	}

	// The item make screen, entered from the lobby, on the first recipe that can be made (two swords and five stones).
	static NSceneItemMakeRootGuiV3 EnterItemMake()
	{
		NUserInstance.sm_Instance.Gold = 200000;
		NRtLobbyManager.sm_RtInstance.ChangeToItemMake();
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_ItemMake, 3000), "the item make screen was not entered");
		EngineHost.RunFrames(2);
		NSceneItemMakeRootGuiV3 make = NSceneItemMakeRootGuiV3.sm_Instance;
		// The prefab's new marks, one per recipe category (a blank prefab's arrays are empty).
		make.m_NewMarks = new GameObject[4];
		for (int i = 0; i < make.m_NewMarks.Length; i++)
			make.m_NewMarks[i] = new GameObject("NewMark");
		Assert.Equal(1, Inven.SelectCombineData.m_ItemCombineIndex);
		return make;
	}

	static void LeaveItemMake(NSceneItemMakeRootGuiV3 make)
	{
		make.OnClick_PrepStage();
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Lobby, 3000), "the lobby was not entered again");
	}

	[Fact]
	public void ItemCombine2_MakesTheItemFromItsMaterials()
	{
		NSceneItemMakeRootGuiV3 make = EnterItemMake();

		make.OnClick_Combine();
		Settle();

		Assert.Null(Item(70101));
		Assert.Null(Item(70102));
		Assert.Equal(45, Item(70109).m_ItemCount);
		Assert.Equal(100102, Item(70130).ItemIndex);
		Assert.Equal(199000, (int)NUserInstance.sm_Instance.Gold);
		// The screen takes the next order once the result has played.
		Assert.True(GameFixture.RunUntil(() => make.SendDirty, 1500), "the make screen did not take another order");
		LeaveItemMake(make);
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
		}
		finally
		{
			m_Fixture.Server.SetReply("ItemCombine2", System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "replies", "ItemCombine2.json")));
		}

		Assert.NotNull(Item(70101));
		Assert.Equal(50, Item(70109).m_ItemCount);
		Assert.Null(Item(70130));
		Assert.True(make.SendDirty);
		Close(NOkMessageBox.sm_OkMessageBox == null ? null : NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>());
		LeaveItemMake(make);
	}
}
