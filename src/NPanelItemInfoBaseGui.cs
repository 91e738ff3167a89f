/*
 * Abstract base for item-info panels that turns each item action (enhance, awaken, combine, equip,
 * unequip, sell, use, swap, lock, collection, forum) into the right manager call, dialog or
 * session coroutine. Most actions run in two phases: a Try_ method checks the item, stores what
 * the next step needs (the session's selected item guid, or m_SelItemInst and m_SellCount), and
 * opens a confirmation dialog that names its callback by a method-name string. That callback
 * (SendUnEquip, SendSellItem, SendUseBox and the like) looks the item up again and starts the
 * matching NSession coroutine. A single static instance is set in Awake and cleared on close.
 * Subclasses supply UpdateItemLock and UpdatePriodTime, and LateUpdate calls the latter every
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class NPanelItemInfoBaseGui : NGuiBase
{
    /// <summary>
    /// Single static slot. Each Awake overwrites it, so when two panels are alive only the one that
    /// woke last is reachable here, and Close acts on that one.
    /// </summary>
    public static NPanelItemInfoBaseGui    sm_Instance = null;

    //  아이템 정보 오픈할때 사용하는 변수들...
    NItemInstance   m_SelItemInst = null;
    /// <summary>
    /// m_SelItemInst (above) and this count carry the chosen item across the sell confirmation
    /// dialogs, because those dialogs call back by method name with no arguments. Only
    /// Try_SellCount sets the count; Try_Sell leaves it as it was.
    /// </summary>
    uint            m_SellCount = 0;

	public virtual void Awake()
	{
		// Registers this panel as the live instance. A later Awake on another panel replaces it.
		sm_Instance = this;
	}

    /// <summary>
    /// Only forwards to the base. The static slot is cleared in Close and OnNotify_Close, not here.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Destroys the game object of whatever sm_Instance points to, which may not be this component.
    /// Then the slot is emptied, so a second call does nothing.
    /// </summary>
    public virtual void Close()
    {
        if(sm_Instance != null)
        {
            Destroy(sm_Instance.gameObject);
        }
        sm_Instance = null;
    }

    public override void OnNotify_Close()
    {
        // The slot is cleared before the base close runs, so code that runs during the base close
        // already sees no live panel.
        sm_Instance = null;
        base.OnNotify_Close();
    }

	/// <summary>
	/// Runs once per frame after every Update, so subclasses can refresh time-limited item displays
	/// in UpdatePriodTime.
	/// </summary>
	public void		LateUpdate()
	{
		this.UpdatePriodTime();
	}

	public abstract void UpdateItemLock();

    public abstract void UpdatePriodTime();

	//////////////////////////////////////////////////////////////////////////
	// 강화
	public void     Try_Enhance(NItemInstance item_inst)
    {
        // A null item is ignored with no message.
        if(item_inst == null)
        {
            return;
		}

        // Devil crystals take the skill-enhance path, and only when an NDevilCrystalManager
        // exists. Without one, the call does nothing.
        if(item_inst.IsDevilCrystal())
        {
            if(NDevilCrystalManager.sm_Instance != null)
            {
                //  스킬 강화 대상 Skill의 인덱스를 셋팅해주고..
                if (NSession.sm_Session && item_inst.ItemData != null && item_inst.ItemData.m_SkillData != null)
                {
                    // The skill index is written to the session before the Core check below, so it
                    // stays set even when that check rejects the request.
                    NSession.sm_Session.m_SelectSkillIndex = item_inst.ItemData.m_SkillData.m_SkillIndex;
                }

                // 코어 데빌조각 체크
                if (NCardTroopInven.sm_Instance.TroopDic.FindCardInst(item_inst.m_EquipCardGuid) != null &&
                    NCardTroopInven.sm_Instance.TroopDic.FindCardInst(item_inst.m_EquipCardGuid).GetJobType() == NJobType.Core)
                {
                    // A crystal equipped on a card whose job type is Core cannot have its skill
                    // enhanced. The notice is shown and no screen change happens.
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Core_SkillEnhance_Not"));
                    return;
                }
                NDevilCrystalManager.sm_Instance.ChangeToSkillEnhance();
            }
        }
        else
        {
			// 강화 가능한지 조건 확인하고, 어떤층에서 장비를 강화할 건지 * 코어는 스킬강화만 하므로 아이템 강화 불가능
			if (item_inst.GetItemEnhance() >= NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_LEVEL)
            {
                // Items already at MAX_ITEM_ENHANCE_LEVEL are refused here; Try_Awaken requires
                // exactly that level instead.
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("CantEnhanceItemNoMore"));
                return;
            }

            //  시도할 아이템 디테일 정보 세팅해주고...
			if (NSession.sm_Session)
			{
				// Stores the item guid and item index on the session so the enhance screen can
				// read which item to work on.
				NSession.sm_Session.SetTryItemDetailGuid(item_inst.m_ItemGuid, item_inst.ItemData.m_ItemIndex);
			}

            // The first manager that exists, in this order, handles the switch. If none exists,
            // the session guid is set but no screen opens.
            if (NItemManager.sm_Instance != null)
            {
                NItemManager.sm_Instance.ChangeToItemEnhance();
            }
            else if (NItemCombineManager.sm_Instance != null)
            {
                NItemCombineManager.sm_Instance.ChangeToItemEnhance();
            }
            else if (NHeroItemManager.sm_Instance != null)
            {
                NHeroItemManager.sm_Instance.ChangeToItemEnhance();
            }
            else if (NDetailManager.sm_Instance != null)
            {
                NDetailManager.sm_Instance.ChangeToItemEnhance();
            }
            else if (NHeroManager.sm_Instance != null)
            {
                NHeroManager.sm_Instance.ChangeToItemEnhance();
            }
        }
	}

    public void     Try_Awaken(NItemInstance item_inst)
    {
        // Null is ignored. Otherwise grade must be at least 3 and enhancement must be at the
        // maximum, each failure showing its own notice.
        if (item_inst == null)
        {
            return;
        }

        //  등급 낮으면 어웨이크닝 불가...
        if (item_inst.GetItemGrade() < 3)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Amplify_0038"));
            return;
        }

        //  강화 최대치 아니면 어웨이크닝 불가...
        if (item_inst.GetItemEnhance() < NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_LEVEL)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Item_Full_Enhant_For_Awaken"));
            return;
        }

		if (NSession.sm_Session)
		{
			NSession.sm_Session.SetTryItemDetailGuid(item_inst.m_ItemGuid, item_inst.ItemData.m_ItemIndex);
		}

		// This panel closes before the awaken dialog is pushed. The dialog's load coroutine is
		// still started on this component.
		this.OnClick_Close();

        // Pushes the awaken dialog prefab and starts its item-info load for this item.
        GameObject goDlg = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/NPanelAwakenItemGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
        NpanelAwakenItemGui dlg = goDlg.GetComponent<NpanelAwakenItemGui>();
		this.StartCoroutine(dlg.UpdatePanelItemInfoCo(item_inst));

		// 선택목록은 올라간 상태이므로 초기화
		if (NPanelItemViewGui.sm_Instance != null)
			NPanelItemViewGui.sm_Instance.ClearPanelEquipSelectGuiList();
    }

	public void     Try_Combine(NItemInstance	item_inst)
    {
        // Combining depends on combine data found by item index; missing data or an inactive entry
        // blocks the request with a notice.
        if (item_inst == null)
        {
            return;
        }

        NItemCombineData	combineData = null;
        if (NDataManager.sm_Instance != null)
        {
            combineData = NDataManager.sm_Instance.FindItemCombineDataMap(item_inst.ItemData.m_ItemIndex);
        }

        //  제작대를 이용할 수 없는 일반 아이템은 제작대 연계 막음...
        if (combineData == null || !combineData.m_Activity)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
				NUtil.Localize("Message_ItemBook_NoInfo_ItemMake"));
            return;
        }
		
		// 이미 모험에서 가방열었으면 바로 연결
		if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Aventure &&
			NStageInstance.sm_Instance != null &&
			NStageInstance.sm_Instance.TryGameData != null &&
			NStageInstance.sm_Instance.TryGameData.TryStageData != null)
		{
			// In the adventure stage with a pending stage attempt, the adventure start dialog is
			// queued so it can reopen after the item-make scene.
			NPopupManager.sm_Instance.Add_Adventure("bundle/gui/adventure/NStartAdventureGameDlgPreFab.prefab", NStageInstance.sm_Instance.TryGameData.TryStageData);
		}

        if (NItemInven.sm_Instance)
        {
            // The inventory keeps the chosen recipe so the item-make scene can open on it.
            NItemInven.sm_Instance.SelectCombineData = combineData;
        }

        if (NSession.sm_Session)
        {
            NSession.sm_Session.SetTryItemDetailGuid(item_inst.m_ItemGuid, item_inst.ItemData.m_ItemIndex);
        }

        // The scene only changes when not already in item make. Inside item make, the recipe and
        // guid are set but this panel stays open.
        if (NSession.sm_Session != null &&
            NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_ItemMake)
        {
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ItemMake;
            NManagerBase.sm_BaseInstance.LoadToSceneStage();

            OnClick_Close();
        }
    }

    /// <summary>
    /// Same flow as Try_Combine but starts from item data without an instance, so no item guid is
    /// stored on the session.
    /// </summary>
    public void     Try_CombineData(NItemData itemData)
    {
        if(itemData == null)
        {
            return;
        }

        NItemCombineData combineData = null;
        if (NDataManager.sm_Instance != null)
        {
            combineData = NDataManager.sm_Instance.FindItemCombineDataMap(itemData.m_ItemIndex);
        }

        //  제작대를 이용할 수 없는 일반 아이템은 제작대 연계 막음...
        if (combineData == null || !combineData.m_Activity)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                    NUtil.Localize("Message_ItemBook_NoInfo_ItemMake"));
            // A null session would throw at the stage check below; the later null checks do not
            // cover that check.
            return;
        }
		
		// 이미 모험에서 가방열었으면 바로 연결
		if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Aventure &&
			NStageInstance.sm_Instance != null &&
			NStageInstance.sm_Instance.TryGameData != null &&
			NStageInstance.sm_Instance.TryGameData.TryStageData != null)
		{
			NPopupManager.sm_Instance.Add_Adventure("bundle/gui/adventure/NStartAdventureGameDlgPreFab.prefab", NStageInstance.sm_Instance.TryGameData.TryStageData);
		}

        if (NItemInven.sm_Instance)
        {
            NItemInven.sm_Instance.SelectCombineData = combineData;
        }

        if (NSession.sm_Session != null &&
            NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_ItemMake)
        {
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ItemMake;
            NManagerBase.sm_BaseInstance.LoadToSceneStage();

            OnClick_Close();
        }
    }

	public void     Try_Equip(NItemInstance item_inst)
	{
        // The panel closes first, so it is gone even when the item is null or the equip is
        // refused.
        OnClick_Close();

		if (item_inst == null)
		{
			NOkMessageBox.OpenMessageBox("Error",
				"OnClick_Equip::no ItemInstance.");
			return;
		}

        // With no session the item scene is assumed. The branches below still read the session
        // directly in places.
        NSceneStage eCurScene = NSceneStage.SceneStage_Item;
        if(NSession.sm_Session != null)
        {
            eCurScene = NSession.sm_Session.CurrentStage;
        }

        switch (eCurScene)
        {
            // Inventory scene: the item view chooses the hero. The equip dialog opens only when
            // the item view reports that a hero selection was opened.
            case NSceneStage.SceneStage_Item:
                if(item_inst.IsDevilCrystal())
                {
                    // The crystal is kept on the session for the devil crystal dialog, which opens
                    // only after the item view opens hero selection.
                    NSession.sm_Session.DevilcrystalInst = item_inst;
                    bool isOpenHero = false;
                    if (NPanelItemViewGui.sm_Instance != null)
                        isOpenHero = NPanelItemViewGui.sm_Instance.OpenHeroSelected();

                    if (NSceneItemRootGui.sm_Instance != null && isOpenHero)
                    {
                        NSceneItemRootGui.sm_Instance.OnClick_OpenItemDevilcristalDlg();
                    }
                }
                else
                {
                    // Non-crystal items go through the item view's TryItemEquip, and the equip
                    // dialog opens only when that returns true.
                    bool isOpenHero = false;
                    if (NPanelItemViewGui.sm_Instance != null)
                        isOpenHero = NPanelItemViewGui.sm_Instance.TryItemEquip(item_inst);

                    if (NSceneItemRootGui.sm_Instance != null && isOpenHero)
                    {
                        NSceneItemRootGui.sm_Instance.OnClick_OpenItemEquipDlg();
                    }
                }
                break;
            //  영웅 정보씬(Hero, Detail)은 영웅에 장착.
            // NSceneStage.SceneStage_HeroItem 도 영웅에 장착인데 인벤에서 들어오면 무조건 NSceneStage.SceneStage_Item에서 들어와서 상관 없다.
            case NSceneStage.SceneStage_Hero:
            // Hero and deck scenes equip straight onto the card chosen in the session.
            case NSceneStage.SceneStage_Detail:
            case NSceneStage.SceneStage_HeroItem:
            case NSceneStage.SceneStage_Promote:                // 승진탭
            case NSceneStage.SceneStage_SurvivalDeck:           // 사냥터
            case NSceneStage.SceneStage_ChallengeDeck:          // 도전
            case NSceneStage.SceneStage_Rune:
            case NSceneStage.SceneStage_GuildDeck:          	// 길드레이드
            case NSceneStage.SceneStage_RaidDeck:          	    // 레이드
            case NSceneStage.SceneStage_RoadTrialDeck:          // 영웅의 길
            case NSceneStage.SceneStage_InfinityDeck:          // 황혼의 도서관
                if (NSession.sm_Session != null )
                {
					// The rune scene needs a chosen hero. Without one, a notice is shown and the
					// switch is left.
					if (eCurScene == NSceneStage.SceneStage_Rune && string.IsNullOrEmpty(NSession.sm_Session.SelectCardGuid))
					{
						NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), "장착할 영웅이 선택되어 있지 않습니다.");
						break;
					}

					// 시도할 영웅 찾기.
					NCardInstance card_inst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
					// If no card matches the selected guid, nothing happens and no message is
					// shown.
					if (card_inst != null)
					{
						// 장착 가능한 영웅인지 확인

						// 반지, 목걸이는 영웅 레벨 확인해서 장착 불가
						switch (item_inst.GetItemType())
						{
							case NItemType.Ring :
								// Rings and necklaces need a minimum hero level. The notice fills
								// in that level, and the method returns.
								if (card_inst.Level < NConstantsCS.ItemLockLevel.ITEM_LOCKLEVEL_RING)
								{
									NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
										// 영웅레벨이 부족합니다.
										string.Format(NUtil.Localize("Message_EquLock_30"), NConstantsCS.ItemLockLevel.ITEM_LOCKLEVEL_RING));
									return;
								}
								break;
							case NItemType.Necklace:
								if (card_inst.Level < NConstantsCS.ItemLockLevel.ITEM_LOCKLEVEL_NECKLACE)
								{
									NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
										// 영웅레벨이 부족합니다.
										string.Format(NUtil.Localize("Message_EquLock_32"), NConstantsCS.ItemLockLevel.ITEM_LOCKLEVEL_NECKLACE));
									return;
								}
								break;
						}

						// Items already equipped on some card are only logged; there is no swap
						// from here.
						if (!string.IsNullOrEmpty(item_inst.m_EquipCardGuid))
						{
							Debug.Log("OnClick_EquipSelectGui::Item Already equipement.");
						}
						else
						{
							// 장착 시도한 영웅에게 아이템을 착용시킬 수 있는가?

							if (card_inst.EquipItemPermission(item_inst))
							{
								// 장착 하고있던 아템이 없다면 바로 착용에 성공.
								NItemInstance oldItem = card_inst.GetEquipItem(item_inst.ItemData.m_ItemType);
								// Empty slot. A Core card first asks for confirmation; other cards
								// equip at once through the session coroutine.
								if (oldItem == null)
								{
									if (card_inst.GetJobType() == NJobType.Core)
									{
										// The confirmation callback OnNotifyItemEquip runs on
										// NManagerBase and reads the item from m_SelectItemGuid,
										// so the guid must be set before the dialog opens.
										NSession.sm_Session.m_SelectItemGuid = item_inst.m_ItemGuid;
										//  스왑여부 물어보기...
										// 코어에 장착하면 반지만 스킬 강화슬롯 열리니까 알려주자...
										NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
																								NUtil.Localize("Message_Item_Equ_Core"),
																								NManagerBase.sm_BaseInstance,
																								"OnNotifyItemEquip");
									}
									else
										NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemEquip(card_inst.m_CardGuid, item_inst.m_ItemGuid));
								}
								else
								{
									//  스왑여부 물어보기...
									NSession.sm_Session.m_SelectItemGuid = item_inst.m_ItemGuid;
									// Occupied slot: asks before replacing, again passing the item
									// through m_SelectItemGuid.
									NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
																							NUtil.Localize("Message_Item_Equip_0002"),
																							NManagerBase.sm_BaseInstance,
																							"OnNotifyItemEquip");
								}
							}
							else
							{
								// The card refuses this item, so only a notice is shown.
								NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
									NUtil.Localize("Message_Item_Equip_0003"));
							}
						}
					}
				}
				break;
			// Devil crystal scene: the manager asks for a contract on this item. Any scene not
			// listed does nothing.
			case NSceneStage.SceneStage_DevilCrystal:
				if (NDevilCrystalManager.sm_Instance != null)
				{
					NDevilCrystalManager.sm_Instance.AskContract(item_inst);
				}

				OnClick_Close();
                break;
        }
    }

    public void     Try_UnEquip(NItemInstance item_inst)
    {
        // The guid is stored first because every unequip path, direct or through the popup, reads
        // the item back from the session.
        if(item_inst == null)
        {
            return;
        }

        if (NSession.sm_Session != null)
        {
            NSession.sm_Session.m_SelectItemGuid = item_inst.m_ItemGuid;
        }

		// Non-crystal items look up the unequip price by item grade. The price index is 1 for set
		// items (m_SetId > 0) and 0 otherwise.
		if (item_inst.GetItemType() != NItemType.DevilCrystal)
		{
			// 해제하기에 필요한 재화량을 찾는다
			WealthType wealthType = WealthType.None;
			int itemCount = 0;
			NPrice priceData = null;
			NPriceItemUnEquip itemUnEquipPrice = NDataManager.GetPriceItemUnEquip(item_inst.GetItemGrade());
			if (itemUnEquipPrice != null)
			{
				int index = item_inst.ItemData.m_SetId > 0 ? 1 : 0;
				priceData = itemUnEquipPrice.GetPrice(index);
			}

			if(priceData != null)
			{
				wealthType = priceData.m_Type;
				itemCount = priceData.m_Price;
			}
        
			// Only a Gold price of 0 skips the popup and unequips at once. Any other currency or
			// amount, or a missing price, opens the popup.
			if (wealthType == WealthType.Gold && itemCount == 0)
			{
				SendUnEquip();
			}
			else
			{
				NPanelItemUnEquipPopup.OpenUnEquipPopup(item_inst, this);
			}
		}
		else
		{
			// Devil crystals always go through the unequip popup.
			NPanelItemUnEquipPopup.OpenUnEquipPopup(item_inst, this);
		}
	}

	public virtual void SendUnEquipByFreeTicket()
	{
		// The item is found again through the troop data by the session's selected guid, so
		// Try_UnEquip must have run first.
		NItemInstance itemInst = null;
		if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
			itemInst = NCardTroopInven.sm_Instance.TroopDic.FindItemInst(NSession.sm_Session.m_SelectItemGuid);

		if (itemInst == null)
		{
			return;
		}

		// An item whose card_seq is 0 is logged as an error and nothing is sent.
		if (itemInst.BaseInfo.card_seq == 0)
		{
			Debug.LogError("SendUnEquip::Item card_seq is zero.");
			return;
		}

		// 장착해제 아이템리스트 만들어주기
		List<NetUseMaterial> itemCardListNeeded = new List<NetUseMaterial>();

		// The required ticket count starts at NEED_FREE_TICKET_MIN and is taken from UnEquipFree
		// stacks.
		int needFreeTicket = NConstantsCS.ItemUnEquip.NEED_FREE_TICKET_MIN;
		if (NItemInven.sm_Instance != null)
		{
			List<NItemInstance> itemInstListFreeTIcket = NItemInven.sm_Instance.FindItemInstListByType(NItemType.UnEquipFree);
			if (itemInstListFreeTIcket != null)
			{
				// 가지고 있는 패스권이 적은 순으로 정렬
				itemInstListFreeTIcket.Sort((NItemInstance s1, NItemInstance s2) =>
				{
					if (s1.m_ItemCount > s2.m_ItemCount)
						return 1;
					else if (s1.m_ItemCount < s2.m_ItemCount)
						return -1;
					else
						return 0;
				});

				// Stacks are used smallest first. Example: needing 3 with stacks of 1 and 5 uses 1
				// from the first and 2 from the second, then stops.
				for (int i = 0; i < itemInstListFreeTIcket.Count; i++)
				{
					if (itemInstListFreeTIcket[i] == null)
						continue;
					// 필요수량이 패스권 모두 소모함.
					if (needFreeTicket <= 0)
						break;
					// 장착해제 패스권 수량 가져오기
					NetUseMaterial itemCard = new NetUseMaterial();
					itemCard.ItemSeq = itemInstListFreeTIcket[i].ItemSeq;
					itemCard.UseCount = (uint)(needFreeTicket <= itemInstListFreeTIcket[i].m_ItemCount ? needFreeTicket : itemInstListFreeTIcket[i].m_ItemCount);
					needFreeTicket -= (int)itemCard.UseCount;
					itemCardListNeeded.Add(itemCard);
				}
			}
		}

		// If the stacks together hold fewer tickets than needed, a shortage notice is shown and
		// nothing is sent.
		if (itemCardListNeeded.Count <= 0 || needFreeTicket > 0)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Item_UnEquip_ShotAgeFreePass"));
			return;
		}

		// 장착해제 패스권과 수량을 실어 보냄
		if (NSession.sm_Session != null )
		{
			// Sends the card and item sequence numbers along with the ticket list to pay with.
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemUnEquip(itemInst.BaseInfo.card_seq, itemInst.BaseInfo.item_seq, itemCardListNeeded));
		}

		OnClick_Close();
	}

	/// <summary>
	/// Pays the unequip price in currency instead of tickets, using the same grade and set-item
	/// price lookup as Try_UnEquip.
	/// </summary>
	public virtual void SendUnEquip()
    {
		NItemInstance itemInst = null;
		if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
			itemInst = NCardTroopInven.sm_Instance.TroopDic.FindItemInst(NSession.sm_Session.m_SelectItemGuid);

        if (itemInst == null)
        {
            return;
        }

        if (itemInst.BaseInfo.card_seq == 0)
        {
            Debug.LogError("SendUnEquip::Item card_seq is zero.");
            return;
        }

        WealthType wealthType = WealthType.None;
        int itemCount = 0;
        NPrice priceData = null;
        NPriceItemUnEquip itemUnEquipPrice = NDataManager.GetPriceItemUnEquip(itemInst.GetItemGrade());
        if (itemUnEquipPrice != null)
        {
            int index = itemInst.ItemData.m_SetId > 0 ? 1 : 0;
            priceData = itemUnEquipPrice.GetPrice(index);
        }
        if (priceData != null)
        {
            wealthType = priceData.m_Type;
            itemCount = priceData.m_Price;
        }

        // Not enough Gold opens the Ruby-to-Gold exchange with this method as the callback, so
        // after an exchange the unequip is tried again.
        if (wealthType == WealthType.Gold)
        {
            if (!NUserInstance.CheckWealthBalance(wealthType, itemCount))
            {
                //  재화처리 여유 있는 점검...
                NExchangeWealthDlg.OpenMessageBox(WealthType.Ruby, WealthType.Gold, (uint)itemCount, this, "SendUnEquip");
                return;
            }
        }
        else
        {
            // For other currencies the balance check also gets a count of 1. A failed check
            // returns with no further action here.
            if (!NUserInstance.CheckWealthBalance(wealthType, itemCount, 1))
            {
                return;
            }
        }

        if (NSession.sm_Session != null)
        {
            // A null material list means the price is paid in currency and no tickets are used.
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemUnEquip(itemInst.BaseInfo.card_seq, itemInst.BaseInfo.item_seq, null));
        }

        OnClick_Close();
    }

	public void     Try_Sell(NItemInstance item_inst)
    {
        // Rejects null, locked and equipped items, each with its own message.
        if (item_inst == null)
        {
            Debug.Log("OnClick_Sell::m_ItemInst is null.");
            return;
        }

        if(item_inst.IsLock == true)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                NUtil.Localize("Message_ItemSell_0001"));
            return;
        }

        if (!string.IsNullOrEmpty(item_inst.m_EquipCardGuid))
        {
		    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
				NUtil.Localize("Message_Cant_SellEquipItem"));
		    return;
	    }

        // Kept for OnTrySell, which may instead run later as the skip dialog's callback.
        m_SelItemInst = item_inst;

		// 판매 메시지.
		int totalPrice = m_SelItemInst.GetTotalSellPrice();

		// 판매시 Gold 최대치를 넘어가는 지 확인
		int curGoldCnt = (int)NUserInstance.sm_Instance.Gold;
		NItemData itemDataGold = NDataManager.sm_Instance.FindItemDataByType(NItemType.Gold);
		// Example: Gold 990, cap 1000, price 30 gives 1020, which is over the cap, so the
		// skip-wealth dialog comes first and calls OnTrySell afterwards.
		if (itemDataGold != null && curGoldCnt + totalPrice > itemDataGold.m_ItemCountMax)
		{
			// 스킵 메시지가 있으면 우선 처리해야 한다
			NSkipWealthDlg.OpenMessageBox(WealthType.Gold, this, "OnTrySell");
			return;
		}

		// Under the cap, the confirmation opens at once.
		OnTrySell();
	}

	public void OnTrySell()
	{
		if (m_SelItemInst == null)
			return;

		// The price shown is clamped to what still fits under the Gold cap. Storing the guid lets
		// SendSellItem find the item.
		int totalPrice = GetTotalSellPrice();
		if (NSession.sm_Session != null)
			NSession.sm_Session.m_SelectItemGuid = m_SelItemInst.m_ItemGuid;

		string title = string.Format(NUtil.Localize("Message_Common_SellChk_Name"), m_SelItemInst.GetItemName());
        string message = string.Format(NUtil.Localize("Message_Common_SellChk"), m_SelItemInst.GetItemName(), totalPrice);
		NYSPriceDlg.OpenNYSPriceDlg(title,
					message,
					NUtil.Localize("Label_Common_Sell"),
					WealthType.Gold,
					totalPrice,
					this,
					"SendSellItem");
	}

	/// <summary>
	/// Returns the sell price cut down to the room left under the Gold cap. Example: Gold 990, cap
	/// 1000, price 30 gives 30 − (1020 − 1000) = 10. If Gold is already over the cap, the result
	/// goes negative and is clamped to 0.
	/// </summary>
	int GetTotalSellPrice()
	{
		if (m_SelItemInst == null)
			return 0;

		int totalPrice = m_SelItemInst.GetTotalSellPrice();

		// 판매 금액을 획득했는데 Gold가 넘어가면, Gold 최대치까지만 주고 남는 금액은 버린다
		int ret = totalPrice;
		int curGoldCnt = (int)NUserInstance.sm_Instance.Gold;
		NItemData itemDataGold = NDataManager.sm_Instance.FindItemDataByType(NItemType.Gold);
		if (itemDataGold != null && curGoldCnt + totalPrice > itemDataGold.m_ItemCountMax)
			ret = ret - (curGoldCnt + totalPrice - itemDataGold.m_ItemCountMax);

		return ret < 0 ? 0 : ret;
	}

	public virtual void SendSellItem()
	{
		// The wait cover opens only after the lookup finds the item, so an early return never
		// leaves it up.
		NItemInstance itemInst = null;
        if (NItemInven.sm_Instance != null)
            itemInst = NItemInven.sm_Instance.FindItemInst(NSession.sm_Session.m_SelectItemGuid);

        if (itemInst == null)
            return;

		NPopupMessageBoxScreenCover.OpenPopupMessageBox(NUtil.Localize("SystemMSG_WaitForServer"), true, false);

        // The whole item is sold by its single item sequence number.
        List<ulong> listItemSeqs = new List<ulong>();
        listItemSeqs.Add(itemInst.BaseInfo.item_seq);
        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemListSell(listItemSeqs));
        OnClick_Close();
    }

    public void     Try_SellCount(NItemInstance item_inst, uint count)
    {
        // Same lock and equip checks as Try_Sell, then the count must be between 1 and the
        // selected stack's own count.
        if (item_inst == null)
        {
            Debug.Log("OnClick_Sell::m_ItemInst is null.");
            return;
        }

        if(item_inst.IsLock == true)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                NUtil.Localize("Message_ItemSell_0001"));
            return;
        }

        if (!string.IsNullOrEmpty(item_inst.m_EquipCardGuid))
        {
		    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
				NUtil.Localize("Message_Cant_SellEquipItem"));
		    return;
	    }

        // count is unsigned, so the first test only catches 0.
        if(count <= 0 || count > item_inst.m_ItemCount)
        {
            return;
        }

        m_SelItemInst = item_inst;
        m_SellCount = count;

        // ItemCountLimitOver
        {
            // The room check goes through CheckRepositAvailableSpace for the Gold store. If the
            // price does not fit, the skip dialog opens and calls OnTrySellCount.
            int totalPrice = m_SelItemInst.GetSellPrice((int)m_SellCount);

            // 판매 금액을 획득했는데 Gold 최대치를 넘어가차단하도록 한다.
            if (NUserInstance.CheckRepositAvailableSpace(NRewardReposit.GoldInven, totalPrice) != WebResultCode.OK)
            {
                NSkipWealthDlg.OpenMessageBox(WealthType.Gold, this, "OnTrySellCount");
				return;
			}
		}

		// 메시지를 자연스럽게 띄워보자
		OnTrySellCount();
	}

	public void OnTrySellCount()
	{
		if (m_SelItemInst == null || m_SellCount <= 0)
			return;

		// Unlike OnTrySell, the price shown here is not clamped to the Gold cap.
		int totalPrice = m_SelItemInst.GetSellPrice((int)m_SellCount);

		string title = string.Format(NUtil.Localize("Message_Common_SellChk_Name"),
			   m_SelItemInst.GetItemName());
		// The item line reads as the name followed by "x" and the count, for example a count of 3
		// gives the name then "x3".
		string nameStr = string.Format("{0}x{1}", m_SelItemInst.GetItemName(), m_SellCount);
		string message = string.Format(NUtil.Localize("Message_Common_SellChk"),
			nameStr,
			totalPrice);
		NYSPriceDlg.OpenNYSPriceDlg(title,
					message,
					NUtil.Localize("Label_Common_Sell"),
					WealthType.Gold,
					totalPrice,
					this,
					"SendSellCountItem");
	}

    public virtual void SendSellCountItem()
    {
        // Needs the inventory, the stored item with its data, and a non-zero count from
        // Try_SellCount.
        if (NItemInven.sm_Instance == null || m_SelItemInst == null || m_SelItemInst.ItemData == null || m_SellCount <= 0)
            return;

        List<NetUseMaterial> sellMaterials = new List<NetUseMaterial>();
        // Gathers every stack with the same item index, not just the selected instance.
        List<NItemInstance> selItemInstList = NItemInven.sm_Instance.FindItemInstListByIndex(m_SelItemInst.ItemData.m_ItemIndex);
        if(selItemInstList != null && selItemInstList.Count > 0)
        {
            // 가지고있는 아이템이 적은 수부터 정렬
            selItemInstList.Sort((NItemInstance s1, NItemInstance s2) =>
            {
                if (s1.m_ItemCount > s2.m_ItemCount)
                    return 1;
                else if(s1.m_ItemCount < s2.m_ItemCount)
                    return -1;
                else
                    return 0;
            });

            // The requested count is spread over every unlocked, unequipped stack with the same item index, smallest
            // first. It is not taken only from the selected instance. For example, selling 7 from
            // stacks of 3 and 10 sends 3 from the first and 4 from the second.
            int tempSellCount = (int)m_SellCount;
            for (int i = 0; i < selItemInstList.Count; i++)
            {
                // 필요수량 모두 충족함.
                if(tempSellCount <= 0)
                    break;

                if (selItemInstList[i] == null)
                    continue;
                // Locked and equipped stacks are skipped, so they are never sold here.
                if (selItemInstList[i].IsLock || !string.IsNullOrEmpty(selItemInstList[i].m_EquipCardGuid))
                    continue;
                NetUseMaterial temp = new NetUseMaterial();
                temp.ItemSeq = selItemInstList[i].ItemSeq;
                if (tempSellCount <= selItemInstList[i].m_ItemCount)
                {
                    temp.UseCount = (uint)tempSellCount;
                    tempSellCount = 0;
                }
                else
                {
                    temp.UseCount = (uint)selItemInstList[i].m_ItemCount;
                    tempSellCount -= selItemInstList[i].m_ItemCount;
                }
                // If the usable stacks hold fewer than the requested count, the loop ends with
                // some count left, and the smaller amount found is still sent.
                sellMaterials.Add(temp);
            }
        }

        // When nothing sellable was found, the method returns before the wait cover opens and
        // leaves the panel open.
        if (sellMaterials.Count <= 0)
            return;

        NPopupMessageBoxScreenCover.OpenPopupMessageBox(NUtil.Localize("SystemMSG_WaitForServer"), true, false);

        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemSell(sellMaterials));
        OnClick_Close();
	}

    public void     Try_Collect_Inst(NItemInstance item_inst)
    {
        // Forwards the instance's item data; a null instance does nothing.
        if(item_inst == null)
        {
            return;
        }

        Try_Collect_Data(item_inst.ItemData);
    }

    public void     Try_Collect_Data(NItemData item_data)
    {
        if(item_data == null)
        {
            return;
        }

        string errMsg = string.Empty;
        // The collection dialog reports failure through errMsg, which is shown under the
        // collection title.
        if (NCollectDlg.OpenColletDlg(item_data, out errMsg) == false)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Collection_Item"), errMsg);
            return;
        }
    }

    public void Try_PeriodUnLock(NItemInstance item_inst)
    {
        if (item_inst == null)
        {
            return;
        }

        // Pushes the period-unlock dialog and starts its load with this item and a guide text. A
        // missing dialog or component ends silently.
        GameObject goDlg = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/period/NPanelPeriodUnLockGui.prefab", GameLoad.CachingType.Mortality_LoadStep);
        if (goDlg != null)
        {
            NPeriodCardUnLockPopup popUp = goDlg.GetComponent<NPeriodCardUnLockPopup>();

            if (popUp != null)
            {
                this.StartCoroutine(popUp.Load_Gui(item_inst, NUtil.Localize("Label_TimeLimit_Guide_1")));
            }
        }
    }

    public void Try_ItemUse(NItemInstance item_inst)
    {
        if (item_inst == null)
		{
			return;
		}

		// 확인창 메시지 및 확인 델리게이트 체계 확인
		string	msg = string.Empty;
        string  strCallback = string.Empty;

        // Only inventory boxes, formation boxes, account EXP items and buff items get a message
        // and a callback name. Any other type ends at the empty-callback check.
        if (item_inst != null)
        {
            // 확인창 메시지도 각 경우에 맞추어서 처리함...
            if (item_inst.GetItemType() == NItemType.InvenBox)
            {
                msg = NUtil.Localize("Message_Question_InvenExtend");
                strCallback = "SendUseBox";

            }
            else if (item_inst.GetItemType() == NItemType.FormationBox)
            {
                msg = NUtil.Localize("Message_Question_FormationEnhance");
                strCallback = "SendUseBox";
            }
            else if(item_inst.GetItemType() == NItemType.AccountExpItem)
            {
                msg = string.Format(NUtil.Localize("Message_Question_AccountExpItem"), item_inst.GetItemName());
                strCallback = "SendUseBox";
            }
            else if(item_inst.GetItemType() == NItemType.BuffItem)
            {
                // Buff items reuse the account EXP confirmation text but go to SendUseBuff.
                msg = string.Format(NUtil.Localize("Message_Question_AccountExpItem"), item_inst.GetItemName());
                strCallback = "SendUseBuff";
            }
        }

        if (string.IsNullOrEmpty(strCallback))
            return;

        if (NSession.sm_Session != null)
        {
            // The callbacks find the item again by this guid.
            NSession.sm_Session.m_SelectItemGuid = item_inst.m_ItemGuid;
        }

        // The yes/no dialog is titled with the item name and calls the chosen method on this
        // panel.
        NYNMessageBox.OpenMessageBox(item_inst.GetItemName(), msg, this, strCallback);
	}

	/// <summary>
	/// Dispatches by item type to the matching session coroutine. Buff items never reach here,
	/// since Try_ItemUse sends them to SendUseBuff.
	/// </summary>
	public virtual void SendUseBox()
	{
        // 실제로 사용.
        NItemInstance itemInst = null;
        if (NItemInven.sm_Instance != null)
            itemInst = NItemInven.sm_Instance.FindItemInst(NSession.sm_Session.m_SelectItemGuid);

        if (NSession.sm_Session != null &&
            itemInst != null)
        {
            // 인벤확장, 밸런스창, 계정경험치는 각각 다른 리스폰스(Process)문으로 들어가지만 TryItemInst는 각각 따로읽도록 처리했으니 여기서 갈리도록 처리하자...

            if (itemInst.GetItemType() == NItemType.InvenBox)
            {
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InvenBoxExtend(itemInst));
            }
            else if (itemInst.GetItemType() == NItemType.FormationBox)
            {
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemFormationBox(itemInst));
            }
            else if (itemInst.GetItemType() == NItemType.AccountExpItem)
            {
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemAccountExpItem(itemInst));
            }
        }

        // The panel closes even when the item was not found.
        OnClick_Close();
    }


    /// <summary>
    /// Starts the buff-use coroutine for the item stored by Try_ItemUse, then closes.
    /// </summary>
    public virtual void SendUseBuff()
    {
        // 실제로 사용.
        NItemInstance itemInst = null;
        if (NItemInven.sm_Instance != null)
            itemInst = NItemInven.sm_Instance.FindItemInst(NSession.sm_Session.m_SelectItemGuid);

        if (NSession.sm_Session != null &&
            itemInst != null)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_BuffItemUse(itemInst));
        }

        OnClick_Close();
    }

	/// <summary>
	/// Like Try_Equip but with no hero-level check, no already-equipped check and no rune hero
	/// check. The confirmation calls SendItemSwap on this panel, and the panel is not closed first.
	/// </summary>
	public virtual void Try_ItemSwap(NItemInstance item_inst)
    {
        if (item_inst == null)
        {
            NOkMessageBox.OpenMessageBox("Error", "Try_ItemSwap::no ItemInstance.");
            return;
        }

        NSceneStage eCurScene = NSceneStage.SceneStage_Item;
        if (NSession.sm_Session != null)
        {
            eCurScene = NSession.sm_Session.CurrentStage;
        }

        switch (eCurScene)
        {
            case NSceneStage.SceneStage_Item:
                // In the inventory scene the item view handles equipping, and its result is
                // ignored here.
                if (NPanelItemViewGui.sm_Instance != null)
                    NPanelItemViewGui.sm_Instance.TryItemEquip(item_inst);
                break;
            //  영웅 정보씬(Hero, Detail)은 영웅에 장착.
            case NSceneStage.SceneStage_Hero:
            case NSceneStage.SceneStage_Detail:
            case NSceneStage.SceneStage_HeroItem:
            case NSceneStage.SceneStage_Promote:                // 승진탭
            case NSceneStage.SceneStage_SurvivalDeck:           // 사냥터
            case NSceneStage.SceneStage_ChallengeDeck:          // 도전
            case NSceneStage.SceneStage_Rune:
            case NSceneStage.SceneStage_GuildDeck:              // 길드레이드
            case NSceneStage.SceneStage_RaidDeck:          	    // 레이드
            case NSceneStage.SceneStage_RoadTrialDeck:               // 영웅의 길
                case NSceneStage.SceneStage_InfinityDeck:          // 황혼의 도서관
                    if (NSession.sm_Session != null)
                {
                    // 시도할 영웅 찾기.
                    NCardInstance card_inst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
                    if (card_inst != null)
                    {
                        // The guid is stored before the permission check, so it stays set even
                        // when the card refuses the item.
                        NSession.sm_Session.m_SelectItemGuid = item_inst.m_ItemGuid;
                        {
                                // 장착 가능한 영웅인지 확인
                                if (card_inst.EquipItemPermission(item_inst))
                            {
                                //  스왑여부 물어보기...
                                NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                                                                                        NUtil.Localize("Message_Item_Equip_0002"),
                                                                                        this,
                                                                                        "SendItemSwap");
                            }
                            else
                            {
                                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                                    NUtil.Localize("Message_Item_Equip_0003"));
                            }
                        }
                    }
                }
                break;

            case NSceneStage.SceneStage_DevilCrystal:
                if (NDevilCrystalManager.sm_Instance != null)
                {
                    NDevilCrystalManager.sm_Instance.AskContract(item_inst);
                }

                OnClick_Close();
                break;
        }
    }

    public virtual void SendItemSwap()
    {
        // Finds the card and item again from the session's selected guids and returns silently if
        // either is gone.
        NCardInstance card_inst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
        if (card_inst == null)
            return;

        NItemInstance item_inst = NItemInven.sm_Instance.FindItemInst(NSession.sm_Session.m_SelectItemGuid);
        if (item_inst == null)
            return;

        // Calls the same equip coroutine as Try_Equip but adds a true third argument. The panel
        // stays open.
        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemEquip(card_inst.m_CardGuid, item_inst.m_ItemGuid, true));
    }

    public void Try_ItemLock(NItemInstance item_inst)
    {
        if(item_inst == null)
		{
			return;
		}

        // Equipped items are ignored.
        if(string.IsNullOrEmpty(item_inst.m_EquipCardGuid) == false)
        {
            return;
        }

        // Sends 0 when the item is locked and 1 when it is not, so each call asks for the opposite
        // of the current state.
        if(item_inst.IsLock == true)
        {
            this.StartCoroutine(NSession.sm_Session.Process_ItemLockOrUnLock(item_inst.m_ItemGuid, 0));
        }
        else
        {
            this.StartCoroutine(NSession.sm_Session.Process_ItemLockOrUnLock(item_inst.m_ItemGuid, 1));
        }
    }

    public void Try_OpenForum_Inst(NItemInstance item_inst)
    {
        // A null instance is ignored; otherwise its item data goes to the forum lookup.
        if (item_inst != null)
        {
            Try_OpenForum_Data(item_inst.ItemData);
        }
    }

    public void Try_OpenForum_Data(NItemData data)
    {
        if(data == null)
        {
            return;
        }


        // Opens the item forum page keyed by the item index.
        NForumWebpage.OpenForum(NForumWebpage.ForumType.Forum_Item, data.m_ItemIndex);
    }

}
