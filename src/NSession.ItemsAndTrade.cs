/*
 * Sends item and trade requests to the server and applies each response to the client's local
 * state. Every coroutine builds a WebPacket request, fills its SendPacket, and calls Send with a
 * success callback, and some also pass a failure callback. After that the coroutine only yields
 * once, so all state changes happen inside the callback. Each callback reads the response and the
 * request it captured, updates shared singletons such as NItemInven, NUserInstance,
 * NCardTroopInven and NItemTradeInven, and only then refreshes whichever GUI singletons currently
 * exist. Because each GUI is refreshed after the data it shows has changed, moving a refresh above
 * the data update would redraw stale values.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class NSession : MonoBehaviour
{
    /// <summary>
    /// Equips itemGuid onto cardGuid. Both ids are parsed with Convert.ToUInt64, which throws
    /// FormatException for non-numeric text and returns 0 for a null string. isClose only decides
    /// whether the item info panel is closed after a successful equip.
    /// </summary>
    public IEnumerator Process_ItemEquip(string cardGuid, string itemGuid, bool isClose = false)
    {
        WebPacket.ItemEquip sender = new WebPacket.ItemEquip();
        sender.SendPacket.card_seq = Convert.ToUInt64(cardGuid);
        sender.SendPacket.item_seq = Convert.ToUInt64(itemGuid);

        // Works in a fixed order: take the new item out of the inventory, send the card's current
        // item of the same type back to the inventory, stamp the new item with the card's seq,
        // then equip it. For example, equipping item 500 onto card 7, which already wears item 400
        // of the same type, leaves 400 in the inventory with card_seq 0 and 500 on card 7 with
        // card_seq 7.
        sender.Send(delegate
        {
            WebPacket.ItemEquip.Response response = sender.RecvPacket;

            // The lookup must come before RemoveItem, because after removal the inventory can no
            // longer find the item by its guid.
            NItemInstance item_inst = NItemInven.sm_Instance.FindItemInst(itemGuid);
			if (item_inst != null)
			{
				NItemInven.sm_Instance.RemoveItem(item_inst);
			}

            // trans card instance 
            NCardInstance card_inst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(cardGuid);
            // A displaced item is looked up only when both the card and the new item are known
            // locally, and it is matched by the new item's m_ItemType, so only the slot being
            // replaced is emptied.
            NItemInstance unequip_item_inst = null;
            if (card_inst != null && item_inst != null)
            {
                unequip_item_inst = card_inst.GetEquipItem(item_inst.ItemData.m_ItemType);
            }
            if (unequip_item_inst != null)
            {
                card_inst.UnEquip(unequip_item_inst);
                // card_seq 0 is how an item is marked as not worn before it goes back into the
                // inventory list.
                unequip_item_inst.BaseInfo.card_seq = 0;
                NItemInven.sm_Instance.AddItemInst(unequip_item_inst);
            }

            // trans card seq
            if (item_inst != null)
                item_inst.BaseInfo.card_seq = Convert.ToUInt64(cardGuid);

            // EquipItem runs after UnEquip, so at no point are two items of the same type attached
            // to the card.
            if (card_inst != null && item_inst != null)
            {
                card_inst.EquipItem(item_inst, true);
            }

            // rebuild ability
            if (NRtHeroManager.sm_RtInstance && NRtHeroManager.sm_RtInstance.PlayerDetail != null && NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ability != null)
			{
				NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ability.BuildAbility(card_inst);
                
				NPlayer spawn_player = NRtHeroManager.sm_RtInstance.FindPlayer(card_inst.Card_Seq);
				if (spawn_player != null)
				{
					spawn_player.m_Ability.BuildAbility(card_inst);
				}
			}

            // Runs only when the caller asked for it and the item info panel exists.
            if (isClose == true && NPanelItemInfoBaseGui.sm_Instance != null)
            {
                NPanelItemInfoBaseGui.sm_Instance.OnClick_Close();
            }

            // Every panel below is refreshed only if its singleton exists, so this callback works
            // from any scene. The refresh coroutines run on the panels' own MonoBehaviours, which
            // means they stop if that panel is destroyed.
            if (NPanelItemInvenGui.sm_Instance != null)
            {
                // Passes null and the newly equipped item to the inventory refresh coroutine.
                NPanelItemInvenGui.sm_Instance.StartCoroutine(NPanelItemInvenGui.sm_Instance.ReflashItemInvenGuiCo(null, item_inst));
            }

            if (NPanelItemViewGui.sm_Instance != null)
            {
                NPanelItemViewGui.sm_Instance.StartCoroutine(NPanelItemViewGui.sm_Instance.ReflashPanelItemViewCo());
            }

            if (NPanelCharDetail.sm_Instance != null)
            {
                NPanelCharDetail.sm_Instance.StartCoroutine(NPanelCharDetail.sm_Instance.ReflashPanelCharDetailCo());
            }

            // The equip picker is closed unconditionally once the equip succeeds, unlike the info
            // panel above.
            if (NItemEquipGui.sm_Instance != null)
            {
                NItemEquipGui.sm_Instance.OnClick_Close();
            }

            if (NDetailManager.sm_Instance)
            {
                NDetailManager.sm_Instance.UpdatePlayer();
            }
            if (NHeroItemManager.sm_Instance)
            {
                NHeroItemManager.sm_Instance.UpdatePlayer();
            }

            if (NSceneHeroRootGui.sm_Instance)
            {
                NSceneHeroRootGui.sm_Instance.UpdateGui();
            }

            if (NScenePromoteRootGui.sm_Instance)
            {
                NScenePromoteRootGui.sm_Instance.RefreshGui();
            }

            if (NSceneRuneRootGui.sm_Instance)
            {
                NSceneRuneRootGui.sm_Instance.RefreshGui();
            }

            if (NSceneDetailRootGui.sm_Instance)
            {
                NSceneDetailRootGui.sm_Instance.UpdateGui();
            }

            // The sound is tagged with this session object's name.
            NAudioManager.sm_Instance.Play("bundle/sound/ui/ui_equip.mp3", null, this.name, 1f);

            if (NSceneItemRootGui.sm_Instance != null)
            {
                NSceneItemRootGui.sm_Instance.UpdateNewMark();
            }
        });

        // Yields one frame and then ends, without waiting for the callback.
        yield return null;
    }

    /// <summary>
    /// Replaces the whole local inventory with the server's list while keeping the "new" marks that
    /// the player has not yet seen.
    /// </summary>
    public IEnumerator Process_ItemListAll()
    {
        WebPacket.ItemListAll sender = new WebPacket.ItemListAll();

        sender.Send(delegate
        {
            WebPacket.ItemListAll.Response response = sender.RecvPacket;

            // Only item seqs are saved, not the instances, because Clear discards the old
            // instances. For example, if items 101 and 205 carried newItem before the reload, both
            // get the mark again if the server still returns them. An item missing from the server
            // list simply loses its mark.
            List<ulong> NewItemGuidList = new List<ulong>();
            List<NItemInstance> oldInstanceList = NItemInven.sm_Instance.m_ItemMap;
            if (oldInstanceList != null)
            {
                foreach (NItemInstance instance in oldInstanceList)
                {
                    if (instance.newItem == true)
                    {
                        NewItemGuidList.Add(instance.ItemSeq);
                    }
                }
            }

            // clear
            NItemInven.sm_Instance.Clear();
            // Clears Dirty right after the rebuild starts, so the inventory counts as in step with
            // the server.
            NItemInven.sm_Instance.Dirty = false;


            // 아이템목록에 저장
            foreach (NetItemInfo o in response.item_inven_list)
            {
                // Null entries and entries whose item_index has no NItemData are skipped, and the
                // latter are logged. Such items never reach the local inventory.
                if (o == null)
                {
                    continue;
                }

                NItemData data = NDataManager.sm_Instance.FindItemData(o.item_index);
                if (data == null)
                {
                    Debug.Log("Process_ItemListAll:: item_index " + o.item_index.ToString() + " item data cnt find.");
                    continue;
                }

                NItemInstance item_inst = new NItemInstance(NItemInfo.ConverToNItemInfo(o));
                NItemInven.sm_Instance.AddItemInst(item_inst);
            }

            if (NewItemGuidList != null)
            {
                foreach (ulong guid in NewItemGuidList)
                {
                    // Uses the ulong overload of FindItemInst, because the saved seqs are numbers,
                    // not strings.
                    NItemInstance instance = NItemInven.sm_Instance.FindItemInst(guid);
                    if (instance != null)
                    {
                        instance.newItem = true;
                    }
                }
            }

            // my item instance list
            if (NItemInven.sm_Instance != null)
            {
                // Recomputes which items can be combined, then sets m_Notify on every entry so the
                // lobby marks below can show them.
                NItemInven.sm_Instance.UpdateItemCombinePossibleList();
                for (int idx = 0; idx < NItemInven.sm_Instance.ItemCombinePossibleList.Count; idx++)
                {
                    NItemInven.sm_Instance.ItemCombinePossibleList[idx].m_Notify = true;
                }
            }

            // refresh notify
            if (NSceneLobbyRootGui.sm_Instance != null)
            {
                NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();
            }

            if (NManagerBase.sm_BaseInstance)
            {
                // Tells the active manager the reload has finished. This call comes after the
                // inventory and notify flags are rebuilt.
                NManagerBase.sm_BaseInstance.OnProcess_ItemListAll();
            }
        });

        yield return null;
    }

    /// <summary>
    /// Sells part or all of several stacks. Each NetUseMaterial gives an ItemSeq and a UseCount. A
    /// failure callback is passed as well, so the screen cover is closed whether the request
    /// succeeds or fails.
    /// </summary>
    public IEnumerator Process_ItemSell(List<NetUseMaterial> netUseMat)
    {
        WebPacket.ItemSell sender = new WebPacket.ItemSell();
        sender.SendPacket.item_list = netUseMat;
        sender.Send(delegate
        {
            WebPacket.ItemSell.Response response = sender.RecvPacket;
            // Gold from before the sale is kept so that a newly opened result dialog can show both
            // the old and new totals. It stays 0 if NUserInstance is missing.
            long BeforeSellCoin = 0;
            if (NUserInstance.sm_Instance)
            {
                BeforeSellCoin = NUserInstance.sm_Instance.Gold;
                NUserInstance.sm_Instance.Gold = response.after_gold;
            }

            // 매각 완료 
            List<NItemInstance> SellItemList = new List<NItemInstance>();
            if (NItemInven.sm_Instance)
            {
                // Walks the request's own item_list, not the response, so the amounts taken off
                // each stack are the amounts that were asked for.
                foreach (NetUseMaterial mat in sender.SendPacket.item_list)
                {
                    if (mat == null)
                        continue;

                    NItemInstance targetInst = NItemInven.sm_Instance.FindItemInst(mat.ItemSeq);
                    if (targetInst != null)
                    {
                        // The result list gets a new NItemInstance built from the stored one, with
                        // its count set to the amount sold, while the stored stack is reduced.
                        // Selling 3 from a stack of 10 puts a 3-count entry in the results and
                        // leaves 7 in the inventory.
                        NItemInstance SellItemInst = new NItemInstance(targetInst);
                        SellItemInst.m_ItemCount = (int)mat.UseCount;
                        SellItemList.Add(SellItemInst);

                        // count
                        targetInst.m_ItemCount -= (int)mat.UseCount;
                        // A stack that reaches 0 or below is taken off the grid before it is taken
                        // out of the inventory, and the grid is then repositioned. A stack that
                        // still has items just has its grid cell updated.
                        if (targetInst.m_ItemCount <= 0)
                        {
                            // remove grid
                            if (NPanelItemInvenGui.sm_Instance)
                            {
                                NPanelItemInvenGui.sm_Instance.RemoveItemInstToGrid(targetInst);
                                NPanelItemInvenGui.sm_Instance.RePosition(false);
                            }

                            NItemInven.sm_Instance.RemoveItem(targetInst);
                        }
                        else
                        {
                            if (NPanelItemInvenGui.sm_Instance)
                                NPanelItemInvenGui.sm_Instance.UpdateItemInfo(targetInst);
                        }
                    }
                }
            }

            if (NPanelItemInvenGui.sm_Instance)
                NPanelItemInvenGui.sm_Instance.UpdateItemCounter();

            // top profile refresh
            if (NPanelTopMenu.sm_Instance)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }

            // item limit
            NItemInven.sm_Instance.UpdateItemCombinePossibleList();

            // refresh notify
            if (NSceneLobbyRootGui.sm_Instance != null)
            {
                NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();
            }

            // finish message box
            NPopupMessageBoxScreenCover.ClosePopupMessageBox();

            // 판매 결과
            if (NSellRewardGui.sm_Instance == null)
            {
                if (NManagerBase.sm_BaseInstance != null)
                {
                    UnityEngine.GameObject sellResult = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/etc/NSellRewardGui.prefab", GameLoad.CachingType.Mortality_LoadStep);
                    if (sellResult != null)
                    {
                        NSellRewardGui sellRewardGui = sellResult.GetComponent<NSellRewardGui>();
                        if (sellRewardGui != null)
                        {
                            sellRewardGui.UpdateSellItemResult((long)BeforeSellCoin, NUserInstance.sm_Instance.Gold);
                            sellRewardGui.AddMat(SellItemList);
                        }
                    }
                }
            }
            else
            {
                NSellRewardGui.sm_Instance.UpdateSellItemResult(NUserInstance.sm_Instance.Gold);
                NSellRewardGui.sm_Instance.AddMat(SellItemList);
            }

            if(NSceneItemRootGui.sm_Instance != null)
            {
                NSceneItemRootGui.sm_Instance.UpdateNewMark();
            }
        },
        delegate
        {
        // finish message box
        NPopupMessageBoxScreenCover.ClosePopupMessageBox();
        });

        yield return null;
    }

    /// <summary>
    /// Sells whole items by seq and does not show the request's own screen cover. It also drives
    /// the repeat selling of the sell info panel, which stays open.
    /// </summary>
    public IEnumerator Process_ItemListSell(List<UInt64> ItemSeqList)
    {
        WebPacket.ItemListSell sender = new WebPacket.ItemListSell();
        sender.IsScreenCover = false;

        // Each seq is copied into the request's list, so item_sell_list holds the same seqs in the
        // same order as ItemSeqList.
        foreach (UInt64 itemSeq in ItemSeqList)
        {
            sender.SendPacket.item_sell_list.Add(itemSeq);
        }

        sender.Send(delegate
        {
            WebPacket.ItemListSell.Response response = sender.RecvPacket;
            long BeforeSellCoin = NUserInstance.sm_Instance.Gold;
            NUserInstance.sm_Instance.Gold = response.after_gold;

            // 매각 완료 
            List<NItemInstance> SellItemList = new List<NItemInstance>();

            // Each sold seq is removed from the inventory, from the grid, and from the sell info
            // panel's selection. The seq is removed from the selection even when the item is no
            // longer in the local inventory, so the selection always gets shorter.
            for (int idx = 0; idx < sender.SendPacket.item_sell_list.Count; ++idx)
            {
                // inst delete
                NItemInstance instance = NItemInven.sm_Instance.FindItemInst(sender.SendPacket.item_sell_list[idx]);
                if (instance != null)
                {
                    // The whole stack is sold, so the stored instance goes into the result list as
                    // it is. It is still referenced there after RemoveItem.
                    SellItemList.Add(instance);
                    NItemInven.sm_Instance.RemoveItem(instance);

                    if (NPanelItemInvenGui.sm_Instance)
                        NPanelItemInvenGui.sm_Instance.RemoveItemInstToGrid(instance);
                }

                // ItemSell
                if (NItemSellInfoGui.sm_Instance)
                {
                    NItemSellInfoGui.sm_Instance.RemoveSellItemInfo(sender.SendPacket.item_sell_list[idx]);
                }
            }

            if (NPanelItemInvenGui.sm_Instance)
            {
                // The grid is repositioned once after the loop, not once per removed item.
                NPanelItemInvenGui.sm_Instance.RePosition(false);
                NPanelItemInvenGui.sm_Instance.UpdateItemCounter();
            }

            // top profile refresh
            if (NPanelTopMenu.sm_Instance)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }

            // item limit
            NItemInven.sm_Instance.UpdateItemCombinePossibleList();

            // refresh notify
            if (NSceneLobbyRootGui.sm_Instance != null)
            {
                NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();
            }

            // finish message box
            NPopupMessageBoxScreenCover.ClosePopupMessageBox();

            //Info Gui 반복 판매
            if (NItemSellInfoGui.sm_Instance != null)
            {
                if (NItemSellInfoGui.sm_Instance.IsEmptySelect() == false)
                {
                    NItemSellInfoGui.sm_Instance.StartItemSell();
                }
            }

            // 판매 결과
            if (NSellRewardGui.sm_Instance == null)
            {
                if (NManagerBase.sm_BaseInstance != null)
                {
                    UnityEngine.GameObject sellResult = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/etc/NSellRewardGui.prefab", GameLoad.CachingType.Mortality_LoadStep);
                    if (sellResult != null)
                    {
                        NSellRewardGui sellRewardGui = sellResult.GetComponent<NSellRewardGui>();
                        if (sellRewardGui != null)
                        {
                            sellRewardGui.UpdateSellItemResult(BeforeSellCoin, NUserInstance.sm_Instance.Gold);
                            sellRewardGui.AddMat(SellItemList);
                        }
                    }
                }
            }
            else
            {
                NSellRewardGui.sm_Instance.UpdateSellItemResult(NUserInstance.sm_Instance.Gold);
                NSellRewardGui.sm_Instance.AddMat(SellItemList);
            }

            if (NSceneItemRootGui.sm_Instance != null)
            {
                NSceneItemRootGui.sm_Instance.UpdateNewMark();
            }
        },
        delegate
        {
        // finish message box
        NPopupMessageBoxScreenCover.ClosePopupMessageBox();
        });

        yield return null;
    }

    /// <summary>
    /// Takes item_seq off card_seq. mat lists optional materials spent on the unequip, and the
    /// response sets gold, ruby and diamond to their new values.
    /// </summary>
    public IEnumerator Process_ItemUnEquip(ulong card_seq, ulong item_seq, List<NetUseMaterial> mat)
    {
        WebPacket.ItemUnEquip sender = new WebPacket.ItemUnEquip();
        sender.SendPacket.card_seq = card_seq;
        sender.SendPacket.item_seq = item_seq;
        // use_material is filled only when mat has entries. A null or empty mat adds nothing to
        // the request.
        if (mat != null && mat.Count > 0)
        {
            if (sender.SendPacket.use_material == null)
                sender.SendPacket.use_material = new List<NetUseMaterial>();
            sender.SendPacket.use_material.AddRange(mat);
        }
        sender.Send(delegate
        {
            WebPacket.ItemUnEquip.Response response = sender.RecvPacket;
            NUserInstance.sm_Instance.Gold = response.gold;
            NUserInstance.sm_Instance.Ruby = response.ruby;
            NUserInstance.sm_Instance.Diamond = response.diamond;

            // Takes each material's UseCount off its stack and removes any stack that drops to 0
            // or below. For example, a stack of 2 with UseCount 2 is removed.
            foreach (NetUseMaterial send_mat in sender.SendPacket.use_material)
            {
                if (send_mat == null)
                    continue;
                NItemInstance itemInst = NItemInven.sm_Instance.FindItemInst(send_mat.ItemSeq);
                if (itemInst != null)
                {
                    // count
                    itemInst.m_ItemCount -= (int)send_mat.UseCount;
                    if (itemInst.m_ItemCount <= 0)
                    {
                        NItemInven.sm_Instance.RemoveItem(itemInst);
                    }
                }
            }

            // trans card inst
            NItemInstance unequipItemInst = null;

            NCardInstance cInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(sender.SendPacket.card_seq);
            if (cInst != null)
            {
                // The card's equipped item is found by guid text, so item_seq is turned into its
                // decimal string. The item goes back to the inventory with card_seq 0, as in
                // Process_ItemEquip.
                unequipItemInst = cInst.GetEquipItemByGuid(item_seq.ToString());
                if (unequipItemInst != null)
                {
                    cInst.UnEquip(unequipItemInst);
                    unequipItemInst.BaseInfo.card_seq = 0;
                    NItemInven.sm_Instance.AddItemInst(unequipItemInst);
                }
            }

            // rebuild buff/ability
            if (NRtHeroManager.sm_RtInstance && NRtHeroManager.sm_RtInstance.PlayerDetail != null && NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ability != null)
            {
                NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ability.UnEquipBuff(unequipItemInst);
                NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ability.FlushBuffInst();
                NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ability.BuildAbility(cInst);

                NPlayer spawn_player = NRtHeroManager.sm_RtInstance.FindPlayer(cInst.Card_Seq);
                if (spawn_player != null)
                {
                    spawn_player.m_Ability.UnEquipBuff(unequipItemInst);
                    spawn_player.m_Ability.FlushBuffInst();
                    spawn_player.m_Ability.BuildAbility(cInst);
                }
            }


            if (NPanelTopMenu.sm_Instance)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }

            if (NPanelItemInvenGui.sm_Instance)
            {
                // This panel is refreshed with UpdateItemInvenGuiBySession, whereas
                // Process_ItemEquip starts a refresh coroutine on it.
                NPanelItemInvenGui.sm_Instance.UpdateItemInvenGuiBySession();
            }

            if (NPanelItemViewGui.sm_Instance != null)
            {
                NPanelItemViewGui.sm_Instance.StartCoroutine(NPanelItemViewGui.sm_Instance.ReflashPanelItemViewCo());
            }

            if (NPanelCharDetail.sm_Instance != null)
            {
                NPanelCharDetail.sm_Instance.StartCoroutine(NPanelCharDetail.sm_Instance.ReflashPanelCharDetailCo());
            }

            if (NDetailManager.sm_Instance)
            {
                NDetailManager.sm_Instance.UpdatePlayer();
            }

            if (NHeroItemManager.sm_Instance)
            {
                NHeroItemManager.sm_Instance.UpdatePlayer();
            }

            if (NSceneHeroRootGui.sm_Instance)
            {
                NSceneHeroRootGui.sm_Instance.UpdateGui();
            }

            if (NScenePromoteRootGui.sm_Instance)
            {
                NScenePromoteRootGui.sm_Instance.RefreshGui();
            }

            if (NSceneRuneRootGui.sm_Instance)
            {
                NSceneRuneRootGui.sm_Instance.RefreshGui();
            }
        });

        yield return null;
    }

    /// <summary>
    /// Lists an inventory item on the trade market for 1, 3 or 7 days. itemPrice is sent as a uint,
    /// so it is expected to be non-negative.
    /// </summary>
    public IEnumerator Process_TradeProductRegister(string itemGuid, int itemPrice, NTradeDayType tradeDay)
    {
        WebPacket.TradeProductRegister sender = new WebPacket.TradeProductRegister();
        sender.SendPacket.item_seq = Convert.ToUInt64(itemGuid);
        sender.SendPacket.product_price = (uint)itemPrice;
        sender.SendPacket.sales_day = tradeDay;

        sender.Send(delegate
        {
            WebPacket.TradeProductRegister.Response response = sender.RecvPacket;

            NUserInstance.sm_Instance.Gold = response.after_gold;

            // 아이템 정보 
            NItemInstance itemInst = null;
            if (NItemInven.sm_Instance != null)
            {
                itemInst = NItemInven.sm_Instance.FindItemInst(itemGuid);
            }

            // Builds the player's own listing locally from the request and the returned
            // product_seq, instead of fetching the list again. SalesCompleted starts at 0.
            NetTradeProductInfo netTradeProductInfo = new NetTradeProductInfo();
            netTradeProductInfo.ProductSeq = response.product_seq.ToString();
            netTradeProductInfo.ProductPrice = (uint)itemPrice;
            netTradeProductInfo.SalesCompleted = 0;
            // Expiry is the server's current time plus the chosen period. Registering with Day_3
            // at 10:00 on the server gives an expiry 3 days later at 10:00. Any other
            // NTradeDayType leaves ExpireDate at its default value.
            DateTime dateTime = sm_Session.GetServerTimeNow();
            switch (tradeDay)
            {
                case NTradeDayType.Day_1:
                    netTradeProductInfo.ExpireDate = dateTime.AddDays(1);
                    break;
                case NTradeDayType.Day_3:
                    netTradeProductInfo.ExpireDate = dateTime.AddDays(3);
                    break;
                case NTradeDayType.Day_7:
                    netTradeProductInfo.ExpireDate = dateTime.AddDays(7);
                    break;
            }
            if (itemInst != null)
            {
                // The listing holds the item's info with tradableCount lowered by 1, so the listed
                // copy already counts this trade.
                netTradeProductInfo.ItemInfo = itemInst.BaseInfo.ToNetItemInfo();
                netTradeProductInfo.ItemInfo.tradableCount -= 1;
            }
            if (NItemTradeInven.sm_Instance != null)
            {
                NItemTradeInven.sm_Instance.AddMyItemTradeInfo(netTradeProductInfo);
            }

            if (NItemInven.sm_Instance != null)
            {
                // Runs after the listing is added, so the item moves from the inventory into the
                // player's trade list.
                NItemInven.sm_Instance.RemoveItem(itemInst);
            }

            // top profile refresh
            if (NPanelTopMenu.sm_Instance)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }

            if (NSceneItemTradeRootGui.sm_Instance != null)
            {
                // Clears the selected listing before the list is redrawn.
                NSceneItemTradeRootGui.sm_Instance.ResetSelectMyItemTradeInfo();
                NSceneItemTradeRootGui.sm_Instance.UpdateMyItemTradeInvenGuiBySession();
            }
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_ItemTrade_0003"));
        });

        yield return null;
    }

    /// <summary>
    /// Replaces the player's own listings with the server's list. MyTradeDirtyFlag is false while
    /// the request is out and true once the response has been applied.
    /// </summary>
    public IEnumerator Process_TradeProductMyList()
    {
        WebPacket.TradeProductMyList sender = new WebPacket.TradeProductMyList();
        NItemTradeInven.sm_Instance.MyTradeDirtyFlag = false;
        sender.Send(delegate
        {
            WebPacket.TradeProductMyList.Response response = sender.RecvPacket;

            NItemTradeInven.sm_Instance.MyTradeDirtyFlag = true;

            if (NItemTradeInven.sm_Instance != null)
            {
                // The map is cleared on every response, so listings the server no longer returns
                // disappear from the client. Null entries are skipped.
                NItemTradeInven.sm_Instance.m_MyItemTradeMap.Clear();

                List<NetTradeProductInfo> list = response.productList;
                foreach(NetTradeProductInfo info in list)
                {
                    if(info != null)
                        NItemTradeInven.sm_Instance.AddMyItemTradeInfo(info);
                }
            }
            if (NSceneItemTradeRootGui.sm_Instance != null)
            {
                NSceneItemTradeRootGui.sm_Instance.UpdateMyItemTradeInvenGuiBySession();
            }
        });

        yield return null;
    }

    /// <summary>
    /// Cancels one of the player's listings and gives the item back to the inventory.
    /// </summary>
    public IEnumerator Process_TradeProductCancle(string ProductSeq)
    {
        WebPacket.TradeProductCancle sender = new WebPacket.TradeProductCancle();
        sender.SendPacket.product_seq = Convert.ToUInt64(ProductSeq);

        sender.Send(delegate
        {
            WebPacket.TradeProductCancle.Response response = sender.RecvPacket;

            //등록 취소된 아이템 인벤에 추가 
            if (NItemTradeInven.sm_Instance != null)
            {
                NetTradeProductInfo netTradeProductInfo;
                // The item is rebuilt from the listing's stored ItemInfo. For a listing made by
                // Process_TradeProductRegister, that info carries the tradableCount that was
                // lowered at registration.
                NItemTradeInven.sm_Instance.FindMyItemTradeInfo(ProductSeq, out netTradeProductInfo);

                if (netTradeProductInfo != null)
                {
                    NItemInstance itemInst = new NItemInstance(NItemInfo.ConverToNItemInfo(netTradeProductInfo.ItemInfo));
                    if (NItemInven.sm_Instance != null)
                    {
                        NItemInven.sm_Instance.AddItemInst(itemInst);
                    }
                }
                // The listing is removed even when it was not found locally, so the local list can
                // never keep a cancelled seq.
                NItemTradeInven.sm_Instance.RemoveMyItemTradeInfo(ProductSeq);
            }

            if (NSceneItemTradeRootGui.sm_Instance != null)
            {
                NSceneItemTradeRootGui.sm_Instance.UpdateMyItemTradeInvenGuiBySession();
            }
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_ItemTrade_0008"));
        });
        yield return null;
    }

    /// <summary>
    /// Loads one page of market listings. min and max set the range the server returns, and
    /// TradeProductDirtyFlag is false while the request is out.
    /// </summary>
    public IEnumerator Process_TradeProductList(NItemTradeCategory itemTradeCategory, NItemGrade itemGrade, NTradeFilterType filterType, NTradeFilterOrderType filterOrderType, int min, int max)
    {
        WebPacket.TradeProductList sender = new WebPacket.TradeProductList();
        sender.SendPacket.itemTradeCategory = itemTradeCategory;
        sender.SendPacket.itemGrade = itemGrade;
        sender.SendPacket.tradeFilterType = filterType;
        sender.SendPacket.tradeFilterOrderType = filterOrderType;
        sender.SendPacket.min = min;
        sender.SendPacket.max = max;
        NItemTradeInven.sm_Instance.TradeProductDirtyFlag = false;
        sender.Send(delegate
        {
            WebPacket.TradeProductList.Response response = sender.RecvPacket;

            NItemTradeInven.sm_Instance.TradeProductDirtyFlag = true;

            if (NItemTradeInven.sm_Instance != null)
            {
                // A request with min 0 is treated as the first page and clears the map. Any other
                // min appends, so asking for 0 to 20 and then 20 to 40 leaves both pages in the
                // map.
                if (min == 0)
                    NItemTradeInven.sm_Instance.m_ItemTradeProductMap.Clear();

                // m_ProductCount takes the server's count from the response rather than the number
                // of listings held locally.
                NItemTradeInven.sm_Instance.m_ProductCount = (int)response.count;
                List<NetTradeProductInfo> list = response.productList;
                foreach (NetTradeProductInfo info in list)
                {
                    if (info != null)
                        NItemTradeInven.sm_Instance.AddItemTradeProductInfo(info);
                }

                if (NSceneItemTradeRootGui.sm_Instance != null)
                {
                    NSceneItemTradeRootGui.sm_Instance.UpdateItemProductListGuiBySession();
                }
            }
        });

        yield return null;
    }

    /// <summary>
    /// Searches the market for one itemIndex and uses the same paging rule as
    /// Process_TradeProductList, clearing only when min is 0. It does not touch
    /// TradeProductDirtyFlag.
    /// </summary>
    public IEnumerator Process_TradeProductSearch(uint itemIndex, NTradeFilterType TradeFilterType, NTradeFilterOrderType TradeFilterOrderType, int min, int max)
    {
        WebPacket.TradeProductSearch sender = new WebPacket.TradeProductSearch();
        sender.SendPacket.ItemIndex = itemIndex;
        sender.SendPacket.TradeFilterType = TradeFilterType;
        sender.SendPacket.tradeFilterOrderType = TradeFilterOrderType;
        sender.SendPacket.min = min;
        sender.SendPacket.max = max;

        sender.Send(delegate
        {
            WebPacket.TradeProductSearch.Response response = sender.RecvPacket;

            if (NItemTradeInven.sm_Instance != null)
            {
                if (min == 0)
                    NItemTradeInven.sm_Instance.m_ItemTradeProductMap.Clear();

                // The search results share m_ItemTradeProductMap with the category list, so a
                // search replaces or extends whatever list was shown before.
                NItemTradeInven.sm_Instance.m_ProductCount = (int)response.count;
                List<NetTradeProductInfo> list = response.productList;
                foreach (NetTradeProductInfo info in list)
                {
                    if (info != null)
                        NItemTradeInven.sm_Instance.AddItemTradeProductInfo(info);
                }

                if (NSceneItemTradeRootGui.sm_Instance != null)
                {
                    NSceneItemTradeRootGui.sm_Instance.UpdateItemProductListGuiBySession();
                }
            }
        });

        yield return null;
    }

    /// <summary>
    /// Collects an expired listing. Its local handling is the same as Process_TradeProductCancle:
    /// rebuild the item from the listing into the inventory, then drop the listing.
    /// </summary>
    public IEnumerator Process_TradeProductGetExpireProduct(string ProductSeq)
    {
        WebPacket.TradeProductGetExpireProduct sender = new WebPacket.TradeProductGetExpireProduct();
        sender.SendPacket.product_seq = Convert.ToUInt64(ProductSeq);

        sender.Send(delegate
        {
            WebPacket.TradeProductGetExpireProduct.Response response = sender.RecvPacket;

            //기간만료된 아이템 인벤에 추가 
            if (NItemTradeInven.sm_Instance != null)
            {
                NetTradeProductInfo netTradeProductInfo;
                NItemTradeInven.sm_Instance.FindMyItemTradeInfo(ProductSeq, out netTradeProductInfo);

                if (netTradeProductInfo != null)
                {
                    NItemInstance itemInst = new NItemInstance(NItemInfo.ConverToNItemInfo(netTradeProductInfo.ItemInfo));
                    if (NItemInven.sm_Instance != null)
                    {
                        NItemInven.sm_Instance.AddItemInst(itemInst);
                    }
                }
                // As with cancelling, the listing is removed whether or not it was found.
                NItemTradeInven.sm_Instance.RemoveMyItemTradeInfo(ProductSeq);
            }
            if (NSceneItemTradeRootGui.sm_Instance != null)
            {
                NSceneItemTradeRootGui.sm_Instance.UpdateMyItemTradeInvenGuiBySession();
            }
            // Uses the same message key as a cancel.
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_ItemTrade_0008"));
        });
        yield return null;
    }

    /// <summary>
    /// Buys a market listing. Locally only the gold total and the market list change, and the
    /// inventory is not touched in this callback.
    /// </summary>
    public IEnumerator Process_TradeProductBuy(string ProductSeq)
    {
        WebPacket.TradeProductBuy sender = new WebPacket.TradeProductBuy();
        sender.SendPacket.product_seq = Convert.ToUInt64(ProductSeq);

        sender.Send(delegate
        {
            WebPacket.TradeProductBuy.Response response = sender.RecvPacket;

            int BeforeCoin = (int)(NUserInstance.sm_Instance.Gold);
            // The gold after the purchase comes from the server, not from subtracting the price on
            // the client.
            NUserInstance.sm_Instance.Gold = response.after_gold;

            //trade 리스트에서 삭제 
            if (NItemTradeInven.sm_Instance != null)
            {
                // The listing is removed from the market map by its seq, so the redraw below no
                // longer shows it.
                NItemTradeInven.sm_Instance.RemoveItemTradeProductInfo(ProductSeq);
            }

            // 최상단 프로필 갱신
            if (NPanelTopMenu.sm_Instance)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }

            if (NSceneItemTradeRootGui.sm_Instance != null)
            {
                NSceneItemTradeRootGui.sm_Instance.UpdateItemProductListGuiBySession();
            }
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_ItemTrade_0001"));

        });

        yield return null;
    }
}
