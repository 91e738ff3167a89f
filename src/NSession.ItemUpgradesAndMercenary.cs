/*
 * Sends item-upgrade, item-use and mercenary requests to the server through WebPacket classes,
 * then copies the server's reply into the shared client singletons and refreshes whichever GUI
 * singletons exist. Each coroutine fills the request fields, hands Send a callback that applies
 * the response, yields once and ends. It does not wait for the reply, so every state change
 * happens inside the callback. Gold, ruby, inventory counts and mercenary data are overwritten
 * with the server's values rather than computed locally. Item consumption, on the other hand, is
 * applied locally by subtracting counts or removing the instance found by its sequence number.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;

using WebPacket;


public partial class NSession : MonoBehaviour
{
    /// <summary>
    /// Claims the gold from a sold trade listing. The seq string is parsed to ulong for the
    /// request, but the original string is kept as the key for the local trade-inventory lookup.
    /// </summary>
    public IEnumerator Process_TradeProductProfit(string ProductSeq)
    {
        WebPacket.TradeProductProfit packet = new WebPacket.TradeProductProfit();
        packet.SendPacket.product_seq = Convert.ToUInt64(ProductSeq);
        packet.Send(() =>
        {
            WebPacket.TradeProductProfit.Response recvPakcet = packet.RecvPacket;

            // Gold is read before the profit is added so the dialog can show the balance on both
            // sides. For example, gold 1000, getGold 90 and tax 10 give total 100, before 1000 and
            // after 1090. Only the net profit is added; the tax is shown but never subtracted
            // here.
            uint before = (uint)NUserInstance.sm_Instance.Gold;
            uint profit = recvPakcet.getGold;
            uint tax = recvPakcet.tax;
            // uint addition in the default unchecked context wraps around instead of throwing if
            // profit plus tax exceeds uint.MaxValue.
            uint total = profit + tax;
            NUserInstance.sm_Instance.Gold = NUserInstance.sm_Instance.Gold + profit;
            uint after = (uint)NUserInstance.sm_Instance.Gold; ;

            NetTradeProductInfo netInfo = null;
            // The listing is removed from the local trade inventory only when it is found. A
            // missing entry is ignored, and the gold update above still stands.
            NItemTradeInven.sm_Instance.FindMyItemTradeInfo(ProductSeq, out netInfo);
            if (netInfo != null)
            {
                NItemTradeInven.sm_Instance.RemoveMyItemTradeInfo(ProductSeq);
            }

            if (NPanelTopMenu.sm_Instance)
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();


            if (NSceneItemTradeRootGui.sm_Instance != null)
                NSceneItemTradeRootGui.sm_Instance.UpdateMyItemTradeInvenGuiBySession();

            if (NItemTradeManager.sm_Instance != null)
                NItemTradeManager.sm_Instance.OpenItemTradeProfitDlg(before, after, total, tax, profit);
        }, null);
        yield return null;
    }

    #region Awaken
    /// <summary>
    /// Awakens an item by consuming the listed materials. UseReTry is turned off for this request.
    /// On reply, gold is taken from the server, material counts are reduced locally, and the item's
    /// amp point and buffs are replaced by the server's result item. The hero abilities of the card
    /// picked by SelectCardGuid are then rebuilt.
    /// </summary>
    public IEnumerator Process_ItemAwaken(NItemInstance mItemData, List<NetUseMaterial> useMaterials)
    {
        WebPacket.ItemAwaken packet = new WebPacket.ItemAwaken();
        packet.UseReTry = false;
        packet.SendPacket.ItemSeq = Convert.ToUInt64(mItemData.m_ItemGuid);
        packet.SendPacket.use_material = useMaterials;
        packet.Send(() =>
        {
            WebPacket.ItemAwaken.Response recvPakcet = packet.RecvPacket;
            NUserInstance.sm_Instance.Gold = recvPakcet.Gold;

            if (NItemInven.sm_Instance != null)
            {
                // Each material's UseCount is subtracted from the inventory entry keyed by its
                // ItemSeq as a string, so the local counts track what the server consumed.
                for (int i = 0; i < useMaterials.Count; i++)
                {
                    NItemInven.sm_Instance.UpdateItemSubCount(useMaterials[i].ItemSeq.ToString(), (int)useMaterials[i].UseCount);
                }
            }

            // top meny update (gold ruby)
            if (NPanelTopMenu.sm_Instance)
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();

            NItemInstance itemUpdate = mItemData;
            // The item is changed only when the server returned a result item. Otherwise the gold
            // and material updates still apply, but the item keeps its old stats.
            if (recvPakcet.ResultItem != null && itemUpdate != null)
            {
                // SetOldItemInfo is called before the amp point and buffs are overwritten.
                // Whatever it reads from the item is therefore still the pre-awaken state that the
                // result panel compares against.
                NpanelAwakenItemGui.sm_Instance.SetOldItemInfo(itemUpdate);

                itemUpdate.BaseInfo.item_amp_point = (CodeStage.AntiCheat.ObscuredTypes.ObscuredUInt)recvPakcet.ResultItem.item_amp_point;
                itemUpdate.BaseInfo.buffs = recvPakcet.ResultItem.buffs;

                if (NpanelAwakenItemGui.sm_Instance != null)
                    NpanelAwakenItemGui.sm_Instance.ItemAwakePresent(itemUpdate);
            }

            // Abilities are rebuilt both for the detail view and for the live player whose
            // Card_Seq matches. This keeps the stats shown in both places in line with the item's
            // new buffs. Nothing is rebuilt when no card matches SelectCardGuid.
            if (NRtHeroManager.sm_RtInstance && NRtHeroManager.sm_RtInstance.PlayerDetail != null && NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ability != null)
            {
                NCardInstance card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(SelectCardGuid);
                if (card != null)
                {
                    NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ability.BuildAbility(card);

                    NPlayer updatePlayer = NRtHeroManager.sm_RtInstance.FindPlayer(card.Card_Seq);
                    if (updatePlayer != null)
                        updatePlayer.m_Ability.BuildAbility(card);
                }
            }

            if (NSceneHeroRootGui.sm_Instance)
            {
                NSceneHeroRootGui.sm_Instance.UpdateGui();
            }
        }, null);
        yield return null;
    }
    #endregion

    #region Amplify
    /// <summary>
    /// Amplifies an item using materials and optional protection items. The server decides success:
    /// IsSucc and failType come from the reply, and the item's amplify level is always set to
    /// result_item_amp_level, whatever the outcome.
    /// </summary>
    public IEnumerator Process_ItemAmplify(NItemInstance mItemData, List<NetUseMaterial> useMaterials, List<NetUseMaterial> useProtect)
    {
        WebPacket.ItemAmplify packet = new WebPacket.ItemAmplify();
        packet.UseReTry = false;
        packet.SendPacket.ItemSeq = Convert.ToUInt64(mItemData.m_ItemGuid);
        packet.SendPacket.use_material = useMaterials;
        packet.SendPacket.use_protect = useProtect;
        packet.Send(() =>
        {
            WebPacket.ItemAmplify.Response recvPakcet = packet.RecvPacket;
            NUserInstance.sm_Instance.Gold = recvPakcet.Gold;

            if (NItemInven.sm_Instance != null)
            {
                // Materials are consumed on success and on failure alike. Unlike awaken, a null
                // material list is tolerated here.
                if (useMaterials != null)
                {
                    for (int i = 0; i < useMaterials.Count; i++)
                    {
                        NItemInven.sm_Instance.UpdateItemSubCount(useMaterials[i].ItemSeq.ToString(), (int)useMaterials[i].UseCount);
                    }
                }

                // Failed
                if (recvPakcet.failType > 0)
                {
                    if (useProtect != null && useProtect.Count > 0)
                    {
                        NpanelAwakenItemGui.sm_Instance.m_isProtection = true;

                        for (int i = 0; i < useProtect.Count; i++)
                        {
                            NItemInven.sm_Instance.UpdateItemSubCount(useProtect[i].ItemSeq.ToString(), (int)useProtect[i].UseCount);
                        }
                    }
                }
            }

            // top meny update (gold ruby)
            if (NPanelTopMenu.sm_Instance)
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();

            NItemInstance itemUpdate = mItemData;
            if (itemUpdate != null)
            {
                // The old state is captured before SetAmplifyPoint changes the item, for the same
                // before/after comparison as awaken.
                NpanelAwakenItemGui.sm_Instance.SetOldItemInfo(itemUpdate);

                itemUpdate.SetAmplifyPoint(recvPakcet.result_item_amp_level);

                if (NpanelAwakenItemGui.sm_Instance != null)
                    NpanelAwakenItemGui.sm_Instance.ItemAmplifyPresent(recvPakcet.IsSucc, recvPakcet.failType, itemUpdate);
            }

            if (NRtHeroManager.sm_RtInstance && NRtHeroManager.sm_RtInstance.PlayerDetail != null && NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ability != null)
            {
                NCardInstance card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(SelectCardGuid);
                if (card != null)
                {
                    NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ability.BuildAbility(card);

                    NPlayer updatePlayer = NRtHeroManager.sm_RtInstance.FindPlayer(card.Card_Seq);
                    if (updatePlayer != null)
                        updatePlayer.m_Ability.BuildAbility(card);
                }
            }

            if (NSceneHeroRootGui.sm_Instance)
            {
                NSceneHeroRootGui.sm_Instance.UpdateGui();
            }
        }, null);

        yield return null;
    }
    #endregion

    #region BuffChange
    /// <summary>
    /// Rerolls an item's buffs with materials. Apart from the final presentation call, it follows
    /// the same reply handling as awaken: server gold, local material subtraction, and amp point
    /// and buffs replaced from ResultItem.
    /// </summary>
    public IEnumerator Process_ItemBuffChange(NItemInstance mItemData, List<NetUseMaterial> useMaterials)
    {
        WebPacket.ItemBuffChange packet = new WebPacket.ItemBuffChange();
        packet.UseReTry = false;
        packet.SendPacket.ItemSeq = Convert.ToUInt64(mItemData.m_ItemGuid);
        packet.SendPacket.use_material = useMaterials;
        packet.Send(() =>
        {
            WebPacket.ItemBuffChange.Response recvPakcet = packet.RecvPacket;
            NUserInstance.sm_Instance.Gold = recvPakcet.Gold;

            if (NItemInven.sm_Instance != null)
            {
                for (int i = 0; i < useMaterials.Count; i++)
                {
                    NItemInven.sm_Instance.UpdateItemSubCount(useMaterials[i].ItemSeq.ToString(), (int)useMaterials[i].UseCount);
                }
            }

            // top meny update (gold ruby)
            if (NPanelTopMenu.sm_Instance)
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();

            NItemInstance itemUpdate = mItemData;
            if (recvPakcet.ResultItem != null && itemUpdate != null)
            {
                // The pre-change item is recorded first, so the presentation shows the old buffs
                // next to the new ones.
                NpanelAwakenItemGui.sm_Instance.SetOldItemInfo(itemUpdate);

                itemUpdate.BaseInfo.item_amp_point = (CodeStage.AntiCheat.ObscuredTypes.ObscuredUInt)recvPakcet.ResultItem.item_amp_point;
                itemUpdate.BaseInfo.buffs = recvPakcet.ResultItem.buffs;

                if (NpanelAwakenItemGui.sm_Instance != null)
                    NpanelAwakenItemGui.sm_Instance.ChangeAwalePresent(itemUpdate);
            }

            // The selected card's abilities are recomputed because its item buffs just changed.
            if (NRtHeroManager.sm_RtInstance && NRtHeroManager.sm_RtInstance.PlayerDetail != null && NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ability != null)
            {
                NCardInstance card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(SelectCardGuid);
                if (card != null)
                {
                    NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ability.BuildAbility(card);

                    NPlayer updatePlayer = NRtHeroManager.sm_RtInstance.FindPlayer(card.Card_Seq);
                    if (updatePlayer != null)
                        updatePlayer.m_Ability.BuildAbility(card);
                }
            }

            if (NSceneHeroRootGui.sm_Instance)
            {
                NSceneHeroRootGui.sm_Instance.UpdateGui();
            }
        }, null);

        yield return null;
    }
    #endregion

    /// <summary>
    /// Sets or clears an item's lock. A zero itemLock byte means unlock and any other value means
    /// lock; for example, 2 locks the item. Local state changes only when the server answers with
    /// ret_code 0, so a refused request leaves every GUI as it was.
    /// </summary>
    public IEnumerator Process_ItemLockOrUnLock(string itemGuid, byte itemLock)
    {
        WebPacket.ItemLockOrUnLock packet = new WebPacket.ItemLockOrUnLock();
        packet.SendPacket.ItemSeq = Convert.ToUInt64(itemGuid);
        packet.SendPacket.IsLock = (itemLock == 0 ? false : true);
        packet.Send(() =>
        {
            WebPacket.ItemLockOrUnLock.Response recvPacket = packet.RecvPacket;



            if (recvPacket.ret_code == 0) // success
            {
                if (NItemInven.sm_Instance != null)
                {
                    // Both the inventory instance and the grid entry's Item_Inst are assigned the
                    // new lock value, and the grid entry is redrawn afterward.
                    NItemInstance inst = NItemInven.sm_Instance.FindItemInst(itemGuid);
                    if (inst != null)
                    {
                        inst.IsLock = (itemLock == 0 ? false : true);
                    }
                }

                if (NPanelItemInfoBaseGui.sm_Instance != null)
                {
                    NPanelItemInfoBaseGui.sm_Instance.UpdateItemLock();
                }

                if (NPanelItemInvenGui.sm_Instance != null)
                {
                    NUpdateItemInfo item = NPanelItemInvenGui.sm_Instance.FindItemInfo(itemGuid);
                    if (item != null)
                    {
                        item.Item_Inst.IsLock = (itemLock == 0 ? false : true);
                        item.ReflashItem();
                    }
                }

                // Combine and special-compose material screens are refreshed so their lists
                // reflect the new lock state of this item.
                if (NItemCombineUseMaterialGui.sm_Instance != null)
                {
                    NItemCombineUseMaterialGui.sm_Instance.UpdateCombineObjectGui();
                }

                if (NSpecialComposeUseMaterialGui.sm_Instance != null)
                {
                    NSpecialComposeUseMaterialGui.sm_Instance.UpdateGui();
                }
            }
        }, null);

        yield return null;
    }

    /// <summary>
    /// Decomposes a batch of items for rewards. The isRuby flag is sent with the request and passed
    /// on when another round is started. IsScreenCover is off for this request. The popup screen
    /// cover is closed in both callbacks given to Send.
    /// </summary>
    public IEnumerator Process_ItemDeCombine(List<ulong> ItemSeqList, bool isRuby)
    {
        WebPacket.ItemDeCombine packet = new WebPacket.ItemDeCombine();
        packet.IsScreenCover = false;
        // The seqs are copied into the packet's own list, and the callback iterates that copy.
        // Later changes to the caller's list therefore do not affect which items are removed.
        packet.SendPacket.ItemSeqList = new List<ulong>();
        packet.SendPacket.ItemSeqList.AddRange(ItemSeqList);
        packet.SendPacket.isRuby = isRuby;
        packet.Send(() =>
        {
            WebPacket.ItemDeCombine.Response recvPacket = packet.RecvPacket;

            for (int i = 0; i < packet.SendPacket.ItemSeqList.Count; ++i)
            {
                // Each decomposed item is removed from the inventory and from the grid when it is
                // found locally. Its entry is removed from the decomposition screen even if no
                // local instance exists.
                NItemInstance inst = NItemInven.sm_Instance.FindItemInst(packet.SendPacket.ItemSeqList[i]);
                if (inst != null)
                {
                    NItemInven.sm_Instance.RemoveItem(inst);
                    if (NPanelItemInvenGui.sm_Instance)
                        NPanelItemInvenGui.sm_Instance.RemoveItemInstToGrid(inst);
                }

                if (NItemDecompositionGui.sm_Instance)
                    NItemDecompositionGui.sm_Instance.RemoveDecompositionItemInfo(packet.SendPacket.ItemSeqList[i]);
            }

            // Gold and ruby are replaced with the server's totals instead of adding the reward
            // amounts locally.
            NUserInstance.sm_Instance.Gold = recvPacket.po_gold;
            NUserInstance.sm_Instance.Ruby = recvPacket.po_ruby;

            // Rewards are applied once in either branch. If a result GUI is already open it
            // receives the new rewards; otherwise the result dialog prefab is pushed and filled.
            // With no packages, neither happens.
            if (NItemDecompositionReusltGui.sm_Instance != null)
            {
                if (packet.RecvPacket.packages != null && packet.RecvPacket.packages.Count > 0)
                {
                    NUserInstance.ApplyRewardDatas(packet.RecvPacket.packages.ToArray());
                    NItemDecompositionReusltGui.sm_Instance.addReward(packet.RecvPacket.packages);
                }
            }
            else
            {
                if (packet.RecvPacket.packages != null && packet.RecvPacket.packages.Count > 0)
                {
                    NUserInstance.ApplyRewardDatas(packet.RecvPacket.packages.ToArray());
                    GameObject go = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/NItemDecompositionResultDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
                    if (go != null)
                    {
                        NItemDecompositionReusltGui gui = go.GetComponent<NItemDecompositionReusltGui>();
                        gui.addReward(packet.RecvPacket.packages);
                    }
                }
            }

			if (NPanelItemInvenGui.sm_Instance)
				NPanelItemInvenGui.sm_Instance.UpdateItemInven();

			if (NPanelTopMenu.sm_Instance)
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();

			NItemInven.sm_Instance.UpdateItemCombinePossibleList();

            if (NSceneLobbyRootGui.sm_Instance != null)
            {
                NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();
            }

            NPopupMessageBoxScreenCover.ClosePopupMessageBox();

            // When the decomposition screen still has selected items, StartDecomposition is called
            // again with the same isRuby flag. The success notice appears only once the selection
            // is empty.
            if (NItemDecompositionGui.sm_Instance != null)
            {
                if (NItemDecompositionGui.sm_Instance.IsEmptySelect())
                {

                    NNotice.OpenNotice(NUtil.Localize("Label_Decomposition_Succecss"));
                }
                else
                    NItemDecompositionGui.sm_Instance.StartDecomposition(isRuby);
            }

            if (NSceneItemRootGui.sm_Instance != null)
                NSceneItemRootGui.sm_Instance.UpdateNewMark();
        },
        () =>
        {
            NPopupMessageBoxScreenCover.ClosePopupMessageBox();
        });

        yield return null;
    }

    /// <summary>
    /// Uses an inventory-extension item. The item and card inventory caps are both replaced with
    /// the server's values, and the used item is removed outright rather than having its count
    /// decreased.
    /// </summary>
    public IEnumerator Process_InvenBoxExtend(NItemInstance item)
    {
        WebPacket.InvenBoxExtend packet = new WebPacket.InvenBoxExtend();
        packet.SendPacket.ItemSeq = item.ItemSeq;
        packet.SendPacket.itemType = item.GetItemType();
        packet.Send(() =>
        {
            WebPacket.InvenBoxExtend.Response recvPacket = packet.RecvPacket;

            NUserInstance.sm_Instance.BaseInfo.item_inven_max_count = (CodeStage.AntiCheat.ObscuredTypes.ObscuredUInt)recvPacket.item_inven_max_count;
            NUserInstance.sm_Instance.BaseInfo.card_inven_max_count = (CodeStage.AntiCheat.ObscuredTypes.ObscuredUInt)recvPacket.card_inven_max_count;

            NItemInstance inst = NItemInven.sm_Instance.FindItemInst(packet.SendPacket.ItemSeq);
            if (inst != null)
            {
                NItemInven.sm_Instance.RemoveItem(inst);
                if (NPanelItemInvenGui.sm_Instance)
                    NPanelItemInvenGui.sm_Instance.RemoveItemInstToGrid(inst);
            }

            // The full inventory view is refreshed only for the InvenBox item type. The passed
            // item is still checked here even though it was removed above.
            if (item.GetItemType() == NItemType.InvenBox)
            {
                if (NPanelItemInvenGui.sm_Instance)
                    NPanelItemInvenGui.sm_Instance.UpdateItemInven();
            }

            NNotice.OpenNotice(NUtil.Localize("Message_Result_InvenExtend"));
        }, null);

        yield return null;
    }

    /// <summary>
    /// Uses a formation box. All four formation types get their levels from the server reply, and
    /// the box item is removed from the inventory.
    /// </summary>
    public IEnumerator Process_ItemFormationBox(NItemInstance item)
    {
        WebPacket.ItemFormationBox packet = new WebPacket.ItemFormationBox();
        packet.SendPacket.ItemSeq = item.ItemSeq;
        packet.Send(() =>
        {
            WebPacket.ItemFormationBox.Response recvPacket = packet.RecvPacket;
            NUserInstance.sm_Instance.SetCampTypeLevel(NFormationType.FormationType_32, recvPacket.formationLevel.Formation_32);
            NUserInstance.sm_Instance.SetCampTypeLevel(NFormationType.FormationType_23, recvPacket.formationLevel.Formation_23);
            NUserInstance.sm_Instance.SetCampTypeLevel(NFormationType.FormationType_41, recvPacket.formationLevel.Formation_41);
            NUserInstance.sm_Instance.SetCampTypeLevel(NFormationType.FormationType_14, recvPacket.formationLevel.Formation_14);

            NItemInstance inst = NItemInven.sm_Instance.FindItemInst(packet.SendPacket.ItemSeq);
            if (inst != null)
            {
                NItemInven.sm_Instance.RemoveItem(inst);
                if (NPanelItemInvenGui.sm_Instance)
                    NPanelItemInvenGui.sm_Instance.RemoveItemInstToGrid(inst);
            }

            if (NPanelHeroCamp.sm_Instance != null)
            {
                NPanelHeroCamp.sm_Instance.UpdateForcus();
            }

			if (NSceneHeroRootGui.sm_Instance != null)
			{
				NSceneHeroRootGui.sm_Instance.UpdateCampType();
			}

            // The extra UpdateGui runs only when the hero root GUI is the V3 subtype; the cast
            // yields null otherwise.
            NSceneHeroV3RootGui gui = NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui;
            if (gui != null)
            {
                gui.UpdateGui();
            }

            NNotice.OpenNotice(NUtil.Localize("Message_Result_FormationEnhance"));
        }, null);

        yield return null;
    }

    /// <summary>
    /// Uses an account-experience item. Experience is set to the server's total, truncated to uint,
    /// and the item is removed entirely.
    /// </summary>
    public IEnumerator Process_ItemAccountExpItem(NItemInstance item)
    {
        WebPacket.ItemAccountExpUse packet = new WebPacket.ItemAccountExpUse();
        packet.SendPacket.ItemSeq = item.ItemSeq;
        packet.SendPacket.itemType = item.GetItemType();
        packet.Send(() =>
        {
            WebPacket.ItemAccountExpUse.Response recvPacket = packet.RecvPacket;

            if (NUserInstance.sm_Instance != null)
            {
                NUserInstance.sm_Instance.UserExp = (uint)recvPacket.userExp;
            }

            if (NSceneLobbyRootGui.sm_Instance != null && NSceneLobbyRootGui.sm_Instance.m_UserInfoGui != null)
            {
                NSceneLobbyRootGui.sm_Instance.m_UserInfoGui.UpdateGui();
                // UserLevel is read after UserExp has been assigned, so the label is built from
                // the updated experience.
                NSceneLobbyRootGui.sm_Instance.m_UserInfoGui.UserLevel = NUserInstance.sm_Instance.UserLevel.ToString();
            }

            NItemInstance inst = NItemInven.sm_Instance.FindItemInst(packet.SendPacket.ItemSeq);
            if (inst != null)
            {
                NItemInven.sm_Instance.RemoveItem(inst);
                if (NPanelItemInvenGui.sm_Instance)
                    NPanelItemInvenGui.sm_Instance.RemoveItemInstToGrid(inst);
            }

            NNotice.OpenNotice(NUtil.Localize("Message_Result_AccountExpItem"));
        }, null);

        yield return null;
    }

    /// <summary>
    /// Uses a buff item. The buff from the reply is added to the buff inventory, and one item is
    /// consumed locally.
    /// </summary>
    public IEnumerator Process_BuffItemUse(NItemInstance item)
    {
        WebPacket.BuffItemUse packet = new WebPacket.BuffItemUse();
        packet.SendPacket.ItemSeq = item.ItemSeq;
        packet.Send(() =>
        {
            WebPacket.BuffItemUse.Response recvPacket = packet.RecvPacket;
            if (NNetBuffInven.sm_Instance != null)
            {
                NNetBuffInven.sm_Instance.AddBuffInst(recvPacket.buffInfo);
            }

            if (NSceneLobbyRootGui.sm_Instance != null)
            {
                NSceneLobbyRootGui.sm_Instance.UpdateBuff();
            }

            NItemInstance inst = NItemInven.sm_Instance.FindItemInst(packet.SendPacket.ItemSeq);
            if (inst != null)
            {
                // The count drops by one. For example, a count of 3 becomes 2 and only the grid
                // entry is updated, while a count of 1 becomes 0 and the item is removed. The
                // notice is shown only when the item was found locally.
                inst.m_ItemCount -= 1;
                if (inst.m_ItemCount <= 0)
                {
                    NItemInven.sm_Instance.RemoveItem(inst);
                    if (NPanelItemInvenGui.sm_Instance)
                        NPanelItemInvenGui.sm_Instance.RemoveItemInstToGrid(inst);
                }
                else
                {
                    if (NPanelItemInvenGui.sm_Instance)
                        NPanelItemInvenGui.sm_Instance.UpdateItemInfo(inst);
                }

                NNotice.OpenNotice(string.Format(NUtil.Localize("Message_Result_BuffItem"), inst.GetItemName()));
            }
        }, null);

        yield return null;
    }


    // Mercenary
    public IEnumerator Process_MercenaryInfo()
    {
        WebPacket.MercenaryInfo packet = new WebPacket.MercenaryInfo();
        packet.Send(() =>
        {
            WebPacket.MercenaryInfo.Response recvPacket = packet.RecvPacket;

            if (NMercenaryInven.sm_Instance)
            {
                // NetCardInfo -> NCardInstance
				if (recvPacket.mercenary_card_info != null)
				{
					NCardInstance cardRegist = new NCardInstance(NCardInfo.ConverToNCardInfo(recvPacket.mercenary_card_info));
					NMercenaryInven.sm_Instance.SetRegistMercenary(cardRegist, recvPacket.mercenary_price);
				}

                if (recvPacket.hire_card_info != null)
				{
					NCardInstance cardHire = new NCardInstance(NCardInfo.ConverToNCardInfo(recvPacket.hire_card_info));
					NMercenaryInven.sm_Instance.SetHireMercenary(cardHire, recvPacket.hire_price);
				}

                // Counters, enhance value and hire expiry are overwritten on every reply, whether
                // or not any card info was present.
                NMercenaryInven.sm_Instance.ProfitsGold = recvPacket.profits_gold;
                NMercenaryInven.sm_Instance.TotalHireCount = recvPacket.total_hired_cnt;
                NMercenaryInven.sm_Instance.HireCount = recvPacket.hired_cnt;
                NMercenaryInven.sm_Instance.Enhance = recvPacket.mercenary_spawn_enhance;

                NMercenaryInven.sm_Instance.m_HireExpire_dt = recvPacket.hire_expire_dt;
            }

            if (NMercenaryDlg.sm_Instance)
            {
                NMercenaryDlg.sm_Instance.UpdateLastFrame();
            }
        }, () =>
        {
            if (NMercenaryInven.sm_Instance)
            {
                NMercenaryInven.sm_Instance.DirtyInfo = true;
            }
        });

        yield return null;
    }

    /// <summary>
    /// Refreshes only the profit and hire counters, leaving the registered and hired cards
    /// untouched.
    /// </summary>
    public IEnumerator Process_MercenaryProfits()
    {
        WebPacket.MercenaryProfits packet = new WebPacket.MercenaryProfits();
        packet.Send(() =>
        {
            WebPacket.MercenaryProfits.Response recvPacket = packet.RecvPacket;

            if (NMercenaryInven.sm_Instance)
            {
                NMercenaryInven.sm_Instance.ProfitsGold = recvPacket.profits_gold;
                NMercenaryInven.sm_Instance.TotalHireCount = recvPacket.total_hired_cnt;
                NMercenaryInven.sm_Instance.HireCount = recvPacket.hired_cnt;
            }

            if (NMercenaryDlg.sm_Instance)
            {
                NMercenaryDlg.sm_Instance.UpdateLastFrame();
            }
        }, null);

        yield return null;
    }


    // 용병데이터
    public IEnumerator Process_FriendMercenaryList()
    {
        WebPacket.FriendMercenaryList packet = new WebPacket.FriendMercenaryList();
        packet.Send(() =>
        {
            WebPacket.FriendMercenaryList.Response recvPacket = packet.RecvPacket;
            if (NMercenaryInven.sm_Instance)
            {
                NMercenaryInven.sm_Instance.SetHireList(recvPacket.friend_list, recvPacket.rankList);
            }

            if (NMercenaryDlg.sm_Instance)
            {
                NMercenaryDlg.sm_Instance.UpdateLastFrame();
            }
        }, null);

        yield return null;
    }

    /// <summary>
    /// Fetches one friend's mercenary offer. An offer is built only when the mercenary inventory
    /// exists and the reply has card info with card_index above zero. In every other case a notice
    /// box is shown instead of selecting anything.
    /// </summary>
    public IEnumerator Process_FriendMercenaryInfo(ulong friend_seq, ulong card_seq)
    {
        WebPacket.FriendMercenaryInfo packet = new WebPacket.FriendMercenaryInfo();
        packet.SendPacket.friend_seq = friend_seq;
        packet.SendPacket.card_seq = card_seq;
        packet.Send(() =>
        {
            WebPacket.FriendMercenaryInfo.Response recvPacket = packet.RecvPacket;

            NMercenaryInven.NMercenaryInfo info = null;
            if (NMercenaryInven.sm_Instance && recvPacket.netCardInfo != null && recvPacket.netCardInfo.card_index > 0)
            {
                info = new NMercenaryInven.NMercenaryInfo();
                // The friend seq is the one sent in the request, not a value read from the reply.
                info.owenr_seq = friend_seq;
                info.card = new NCardInstance(NCardInfo.ConverToNCardInfo(recvPacket.netCardInfo));
                info.downPayment = recvPacket.mercenary_price;

                NMercenaryInven.sm_Instance.SetFriendMercenaryInfo(info);
            }

            if (info == null)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Mercenary_NoneRegistHero"));
            }
            else
            {
                if (NMercenaryDlg.sm_Instance)
                {
                    NMercenaryDlg.sm_Instance.SetHireSelectMercenary(info);
                }
            }          
        }, null);
        
        yield return null;
    }

    /// <summary>
    /// Registers a deck card as this player's mercenary at the given price. Gold is taken from the
    /// server, and the local mercenary flag is moved to the registered card.
    /// </summary>
    public IEnumerator Process_MercenaryRegister(ulong card_seq, uint mercenary_price)
    {
        WebPacket.MercenaryRegister packet = new WebPacket.MercenaryRegister();
        packet.SendPacket.card_seq = card_seq;
        packet.SendPacket.mercenary_price = mercenary_price;
        packet.Send(() =>
        {
            WebPacket.MercenaryRegister.Response recvPacket = packet.RecvPacket;

            if (NUserInstance.sm_Instance)
            {
                NUserInstance.sm_Instance.Gold = recvPacket.po_gold;
            }

            // 흔적 남기기
            NCardInstance card = null;
            if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
            {
                List<NCardInstance> deckCardList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList();
                if (deckCardList != null)
                {
                    // Every deck card other than the one matching card_seq loses its IsMercenary
                    // flag. The match is flagged afterward, so previous registrations are cleared
                    // from the deck. If no deck card matches, card stays null and null is
                    // registered below.
                    for (int i = 0; i < deckCardList.Count; ++i)
                    {
                        if (deckCardList[i] == null)
                            continue;
						
						if (card_seq == deckCardList[i].Card_Seq)
						{
							card = deckCardList[i];
						}
						else if (deckCardList[i].IsMercenary)
						{
							deckCardList[i].IsMercenary = false;
						}
                    }
                }
            }
			
			if (card != null)
			{
				card.IsMercenary = true;
			}

            if (NMercenaryInven.sm_Instance)
            {
                // The price registered is the requested one, not a value from the reply.
                NMercenaryInven.sm_Instance.SetRegistMercenary(card, mercenary_price);
            }

            if (NMercenaryDlg.sm_Instance)
            {
                NMercenaryDlg.sm_Instance.ClearRegistSelectMercenary();
                NMercenaryDlg.sm_Instance.UpdateLastFrame();
            }

            if (NPanelTopMenu.sm_Instance)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }
        }, null);

        yield return null;
    }

    /// <summary>
    /// Withdraws the registered mercenary. Every deck card's IsMercenary flag is cleared, and the
    /// registration is reset to no card with a price of zero.
    /// </summary>
    public IEnumerator Process_MercenaryUnRegister()
    {
        WebPacket.MercenaryUnRegister packet = new WebPacket.MercenaryUnRegister();
        packet.Send(() =>
        {
            WebPacket.MercenaryUnRegister.Response recvPacket = packet.RecvPacket;

            if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
            {
                List<NCardInstance> deckCardList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList();
                if (deckCardList != null)
                {
                    for (int i = 0; i < deckCardList.Count; ++i)
                    {
                        if (deckCardList[i] == null)
                            continue;

                        if (deckCardList[i].IsMercenary)
                        {
                            deckCardList[i].IsMercenary = false;
                        }
                    }
                }
            }

            if (NMercenaryInven.sm_Instance)
            {
                NMercenaryInven.sm_Instance.SetRegistMercenary(null, 0);
            }

            if (NMercenaryDlg.sm_Instance)
            {
                NMercenaryDlg.sm_Instance.UpdateLastFrame();
            }
        }, null);

        yield return null;
    }
}
