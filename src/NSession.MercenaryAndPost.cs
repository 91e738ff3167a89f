/*
 * Wraps mercenary, timed hero and item, mail and push-setting requests as coroutines on the
 * session object. Each coroutine fills a request packet, calls Send with a callback that reads
 * send.RecvPacket, then yields one frame and ends without waiting for that callback. The callbacks
 * copy server values such as gold, ruby, diamonds, expiry times and reward lists into singleton
 * inventories. They then refresh whichever GUI singletons exist, null-checking each one so that a
 * closed window is skipped. The mail methods also read NPostInven for paging and hand lottery
 * rewards to NShopInven, which TryLotteryPresent later shows.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using WebPacket;

public partial class NSession : MonoBehaviour
{
    #region 용병

    // 용병 고용
    public IEnumerator Process_MercenaryHire(ulong friend_seq, ulong card_seq)
    {
        // Sends the chosen friend and card. On reply, gold comes from the server total, the hired
        // friend is recorded, and the hire expiry is computed locally from server time; for
        // example, an HIRE_TIME_HOUR of 24 gives the current server time plus 24 hours.
        var send = new MercenaryHire();
        send.SendPacket.friend_seq = friend_seq;
        send.SendPacket.card_seq = card_seq;
        send.Send(() =>
        {
            MercenaryHire.Response response = send.RecvPacket;

            // Each singleton is checked separately, so gold is still synced when the mercenary
            // inventory or dialog is not loaded.
            if (NUserInstance.sm_Instance)
            {
                // 골드 동기화
                NUserInstance.sm_Instance.Gold = response.po_gold;
            }
            
            if (NMercenaryInven.sm_Instance)
            {
                // 고용된 용병 설정
                NMercenaryInven.sm_Instance.SetHireMercenary(friend_seq);
                // 용병고용만료시간 계산
                NMercenaryInven.sm_Instance.m_HireExpire_dt = GetServerTimeNow().AddHours(NConstantsCS.Mercenary.HIRE_TIME_HOUR);
            }

            // The dialog's hire selection is cleared only after the inventory holds the new
            // mercenary, so the redraw in UpdateLastFrame shows the hired state.
            if (NMercenaryDlg.sm_Instance)
            {
                // 용병리스트 초기화
                NMercenaryDlg.sm_Instance.ClearHireSelectMercenary();

                NMercenaryDlg.sm_Instance.UpdateLastFrame();
            }

            // The top menu is redrawn last so that it shows the gold value just written above.
            if (NPanelTopMenu.sm_Instance)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }
        });
        yield return null;
    }

    // 용병 해고
    public IEnumerator Process_MercenaryFire()
    {
        // The fire request carries no fields, and the response is read but not used; only local
        // state is reset.
        var send = new MercenaryFire();
        send.Send(() =>
        {
            MercenaryFire.Response response = send.RecvPacket;

            // The explicit (NCardInstance)null cast picks the card-based SetHireMercenary
            // overload, so the hired card is set to null and its number to 0u instead of going
            // through the friend_seq overload.
            if (NMercenaryInven.sm_Instance)
            {
                // 고용된 용병 제거
                NMercenaryInven.sm_Instance.SetHireMercenary((NCardInstance)null, 0u);
            }

            if (NMercenaryDlg.sm_Instance)
            {
                NMercenaryDlg.sm_Instance.UpdateLastFrame();
            }
        });
        yield return null;
    }

    // 용병 랭크들 불러옴
    public IEnumerator Process_MercenaryRankInfo()
    {
        // Requests the rank list and passes response.rankList straight to the inventory, replacing
        // what SetRanks held before the dialog redraws.
        var send = new MercenaryRankInfo();
        send.Send(() =>
        {
            MercenaryRankInfo.Response response = send.RecvPacket;
            
            if (NMercenaryInven.sm_Instance)
            {
                // 용병 랭크 Set
                NMercenaryInven.sm_Instance.SetRanks(response.rankList);
            }

            if (NMercenaryDlg.sm_Instance)
            {
                NMercenaryDlg.sm_Instance.UpdateLastFrame();
            }
        });
        yield return null;
    }

    // 수익 정산 받기
    public IEnumerator Process_GetMercenaryProfits()
    {
        // Collects accumulated mercenary profits. Gold is replaced by the server total, the local
        // pending profit is set to 0, and a price dialog explains the payout.
        var send = new GetMercenaryProfits();
        send.Send(() =>
        {
            GetMercenaryProfits.Response response = send.RecvPacket;

            if (NUserInstance.sm_Instance)
            {
                // 골드 동기화
                NUserInstance.sm_Instance.Gold = response.po_gold;
            }

            // Reset to 0 rather than reduced, because the whole pending amount is settled in one
            // request.
            if (NMercenaryInven.sm_Instance)
            {
                 // 수익금 초기화
                NMercenaryInven.sm_Instance.ProfitsGold = 0;
            }

            if (NMercenaryDlg.sm_Instance)
            {
                NMercenaryDlg.sm_Instance.UpdateLastFrame();
            }

            if (NPanelTopMenu.sm_Instance)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }

            // Ok다이얼로그 뿌려줌
            if (NManagerBase.sm_BaseInstance != null)
            {
                // The dialog is optional; if the manager, prefab object or NOkPriceDlg component
                // is missing, the settlement still applies and only the popup is skipped.
                GameObject objDlg = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shop/NOkPriceDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                if (objDlg != null)
                {
                    NOkPriceDlg OkDlg = objDlg.GetComponent<NOkPriceDlg>();
                    if (OkDlg != null)
                    {
                        OkDlg.m_strCaption = NUtil.Localize("Mercenary_Calcul_Complete");
                        OkDlg.m_strBtnDesc = NUtil.Localize("Label_Button_OK");

                        // 받은 수익골드 - 보유 수익골드 = 세금(수수료)
                        int tax = (int)(response.po_profits_gold - response.v_profits_gold);
                        // Tax is the gap between the two response fields. For example, a
                        // po_profits_gold of 1000 and a v_profits_gold of 900 give a tax of 100.
                        // The rate is shown as a whole percent through Mathf.Abs, so a PROFITS_TAX
                        // of -0.1 or 0.1 both display 10.
                        OkDlg.m_strContent = string.Format(NUtil.Localize("Mercenary_Calcul_Do_Ask"), response.v_profits_gold, tax, Mathf.Abs(NConstantsCS.Mercenary.PROFITS_TAX * 100f));
                        // The price row shows po_profits_gold, the larger figure in the example
                        // above, cast to int.
                        OkDlg.AddPrice(WealthType.Gold, (int)response.po_profits_gold);
                    }
                }
            }
        });
        yield return null;
    }
    // 용병고용 주기 감소 강화
    public IEnumerator Process_MercenarySpawnEnhance(byte enhance_level)
    {
        // Buys the spawn enhancement level given by the caller and pays in ruby. The applied level
        // comes back in po_mercenary_spawn_enhance, and that value, not enhance_level, is stored
        // and announced.
        var send = new MercenarySpawnEnhance();
        send.SendPacket.enhance_level = enhance_level;
        send.Send(() =>
        {
            MercenarySpawnEnhance.Response response = send.RecvPacket;

            if (NUserInstance.sm_Instance)
            {
                // 루비 동기화
                NUserInstance.sm_Instance.Ruby = response.po_ruby;
            }

            if (NMercenaryInven.sm_Instance)
            {
                // 강화단계 설정
                NMercenaryInven.sm_Instance.Enhance = response.po_mercenary_spawn_enhance;
            }

            // AfterEnchantLevel goes back to 1 so the dialog's next enhancement choice starts over
            // after a purchase.
            if (NMercenaryDlg.sm_Instance)
            {
                // 강화 선택한 단계 초기화
                NMercenaryDlg.sm_Instance.AfterEnchantLevel = 1;
                NMercenaryDlg.sm_Instance.UpdateLastFrame();
            }

            if (NPanelTopMenu.sm_Instance)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }

            NNotice.OpenNotice(string.Format(NUtil.Localize("Mercenary_Enhance_Complete"), response.po_mercenary_spawn_enhance));
        });
        yield return null;
    }
    #endregion

    #region 영웅 기간제
    public IEnumerator Process_PeriodCard(NCardInstance card, bool type)
    {
        // type true pays with a period-removal ticket and type false pays with diamonds; the same
        // flag later decides whether diamonds or item counts are synced.
        var send = new RemovePeriodOfCard();
        send.SendPacket.CardSeq = card.Card_Seq;
        send.SendPacket.UseTicket = type;
        send.SendPacket.session_key = this.SessoinKey;

        // 아이템 이용권 
        List<NetUseMaterial> use_materials = null;

        if (type == true)
        {
            // Only the ticket path asks the item inventory for one CardPeriodRemove material; on
            // the diamond path use_material is sent as null.
            use_materials = NItemInven.sm_Instance.GetNetUseMaterials(NItemType.CardPeriodRemove, 1);
        }
        send.SendPacket.use_material = use_materials;

        // use_materials is captured by the callback so the same ticket list that was sent is what
        // gets deducted locally.
        send.Send(() =>
        {
            var Response = send.RecvPacket;
            // 영웅의 기간 해제 여부
            NCardInstance card_instance = null;

            // 다이아몬드 재화 업데이트
            if (NUserInstance.sm_Instance != null && type == false)
            {
                // Diamonds are overwritten with the server's count only on the diamond path,
                // because ticket use does not spend diamonds.
                NUserInstance.sm_Instance.BaseInfo.diamond = Response.DiamondCount;
            }

            // The card is looked up by the sequence the server returns. If it is not in TroopDic,
            // nothing below runs, including the ticket count update and the success notice.
            if( NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null )
                card_instance = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(Response.ResultCardInfo.card_seq);

            if (card_instance != null)
            {
                // 기간제 정보 갱신
                card_instance.SetPeriodTime(Response.ResultCardInfo.expire_type, Response.ResultCardInfo.expire_date);

                // Each used material is subtracted locally; an item whose count reaches 0 or below
                // is removed from the inventory grid, and any other item is redrawn with its new
                // count.
                if (NItemInven.sm_Instance != null && type == true && use_materials != null)
                {
                    for (int i = 0; i < use_materials.Count; i++)
                    {
                        NItemInstance itemInst = NItemInven.sm_Instance.UpdateItemSubCount(use_materials[i].ItemSeq.ToString(), (int)use_materials[i].UseCount);
                        if (itemInst != null && NPanelItemInvenGui.sm_Instance != null)
                        {
                            bool bZero = itemInst.m_ItemCount <= 0;
                            if (bZero == true)
                            {
                                NPanelItemInvenGui.sm_Instance.RemoveItemInstToGrid(itemInst);
                            }
                            else
                            {
                                NPanelItemInvenGui.sm_Instance.UpdateItemInfo(itemInst);
                            }
                        }
                    }
                }

                if (NPanelTopMenu.sm_Instance != null)
                {
                    NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
                }

                // 영웅창
                if ((NSceneHeroRootGui.sm_Instance) != null)
                {
                    NSceneHeroRootGui.sm_Instance.UpdateUnLockGui();
                }

                // 인벤창
                if ((NSceneItemRootGui.sm_Instance) != null)
                {
                    NSceneItemRootGui.sm_Instance.RefreshHeroInven();
                }

                // Only the hero currently selected in the hero manager re-reads its period data;
                // other card views rely on the root GUI refreshes above.
                if ( NHeroManager.sm_Instance != null && NHeroManager.sm_Instance.m_selectCard != null)
                {
                    NHeroManager.sm_Instance.m_selectCard.InitPeriod();
                }

                if( NItemCombineUseMaterialGui.sm_Instance != null )
                {
                    NItemCombineUseMaterialGui.sm_Instance.UpdateCombineObjectGui();
                }

                if (NSpecialComposeUseMaterialGui.sm_Instance != null)
                {
                    // The special compose window gets the updated card so a material slot holding
                    // it shows the new period state.
                    NSpecialComposeUseMaterialGui.sm_Instance.UpdateMatInfo(card_instance);
                }
                
                NNotice.OpenNotice(NUtil.Localize("Period_MSG_LimitUnlock"));
            }
        });
        yield return null;
    }
    public IEnumerator Process_PeriodItem(NItemInstance item, bool type)
    {
        // Same flow as Process_PeriodCard for one item, except that the ticket type depends on the
        // item's slot.
        var send = new RemovePeriodOfItem();
        send.SendPacket.ItemSeq = item.ItemSeq;
        send.SendPacket.UseTicket = type;
        send.SendPacket.session_key = this.SessoinKey;

        // 아이템 이용권 
        List<NetUseMaterial> use_materials = null;
        if (type == true)
        {
            // Weapons use WePeriodRemove, armor, gloves and shoes use ArPeriodRemove, and rings
            // and necklaces use AcPeriodRemove; any other item type leaves use_materials null even
            // when type is true.
            switch (item.GetItemType())
            {
                case NItemType.Weapon:
                    use_materials = NItemInven.sm_Instance.GetNetUseMaterials(NItemType.WePeriodRemove, 1);
                    break;
                case NItemType.Armor:
                case NItemType.Gloves:
                case NItemType.Shose:
                    use_materials = NItemInven.sm_Instance.GetNetUseMaterials(NItemType.ArPeriodRemove, 1);
                    break;
                case NItemType.Ring:
                case NItemType.Necklace:
                    use_materials = NItemInven.sm_Instance.GetNetUseMaterials(NItemType.AcPeriodRemove, 1);
                    break;
            }
        }
        send.SendPacket.use_material = use_materials;

        send.Send(() =>
        {
            var Response = send.RecvPacket;

            NItemInstance itemInst = null;

            if (NUserInstance.sm_Instance != null && type == false)
            {
                NUserInstance.sm_Instance.BaseInfo.diamond = Response.DiamondCount;
            }

            // The item inventory is searched first, then the card troop inventory, so an item
            // equipped on a hero is still found and updated.
            if( NItemInven.sm_Instance != null)
                itemInst = NItemInven.sm_Instance.FindItemInst(Response.ResultItemInfo.item_seq);
            if (itemInst == null && NCardTroopInven.sm_Instance != null)
                itemInst = NCardTroopInven.sm_Instance.FindItemInst(Response.ResultItemInfo.item_seq);

            if (itemInst != null)
            {
                // 기간제 정보 갱신
                itemInst.SetPeriodTime(Response.ResultItemInfo.expire_type, Response.ResultItemInfo.expire_date);

                // Ticket items are deducted the same way as in the card path, with a count of 0 or
                // below removing the grid entry.
                if (NItemInven.sm_Instance != null && type == true && use_materials != null)
                {
                    for (int i = 0; i < use_materials.Count; i++)
                    {
                        NItemInstance itemInst2 = NItemInven.sm_Instance.UpdateItemSubCount((use_materials[i].ItemSeq.ToString()), (int)use_materials[i].UseCount);
                        if (itemInst2 != null && NPanelItemInvenGui.sm_Instance != null)
                        {
                            bool bZero = itemInst2.m_ItemCount <= 0;
                            if (bZero == true)
                            {
                                NPanelItemInvenGui.sm_Instance.RemoveItemInstToGrid(itemInst2);
                            }
                            else
                            {
                                NPanelItemInvenGui.sm_Instance.UpdateItemInfo(itemInst2);
                            }
                        }
                    }
                }
                // 다이아몬드 재화 업데이트
                if (NPanelTopMenu.sm_Instance != null)
                {
                    NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
                }

                // The item view panel is refreshed when present; otherwise, if the hero root is
                // the V3 variant, its current hero detail item frame is redrawn instead.
                if (NPanelItemViewGui.sm_Instance != null)
                {
                    NPanelItemViewGui.sm_Instance.StartCoroutine(NPanelItemViewGui.sm_Instance.ReflashPanelItemViewCo());
                }
				else
				{
					NSceneHeroV3RootGui heroV3RootGui = NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui;
					if (heroV3RootGui != null)
					{
						heroV3RootGui.CurHeroDetailItemFrameGui.UpdateGui();
					}
				}
                if (NPanelItemInvenGui.sm_Instance)
                {
                    NPanelItemInvenGui.sm_Instance.UpdateItemInfo(itemInst);
                }
                if (NItemCombineUseMaterialGui.sm_Instance)
                {
                    NItemCombineUseMaterialGui.sm_Instance.UpdateItemInfo(itemInst);
                }
                if ((NPanelItemInfoDlgGui.sm_NPanelItemInfoDlgGui != null))
                {
                    // The info dialog refresh runs as a coroutine on the dialog itself, so it
                    // continues only while that dialog object is active.
                    NPanelItemInfoDlgGui.sm_NPanelItemInfoDlgGui.StartCoroutine(NPanelItemInfoDlgGui.sm_NPanelItemInfoDlgGui.UpdatePanelItemInfoDlgCo(itemInst));
                }

                if (NSpecialComposeUseMaterialGui.sm_Instance != null)
                {
                    NSpecialComposeUseMaterialGui.sm_Instance.UpdateMatInfo(itemInst);
                }

                if (NPanelItemInfoComparisonDlgGui.sm_NPanelItemInfoComparisonDlgGui != null)
                {
                    NPanelItemInfoComparisonDlgGui.sm_NPanelItemInfoComparisonDlgGui.RefreshPriodTime();
                }

                // The notice is shown only when the item was found locally, just as the card
                // version does.
                NNotice.OpenNotice(NUtil.Localize("Period_MSG_LimitUnlock"));
            }
        });
        yield return null;
    }
    #endregion

    #region 우편
    public void SetOpnePost(bool state, int tab = -1)
    {
        // Stores the requested mail state for a later CheckPost or GetPostTab call; tab defaults
        // to -1.
        this.m_IsPostOpen = state;
        this.m_PostTab = tab;
    }

    public bool CheckPost()
    {
        // A negative tab counts as not open, so SetOpnePost(true) called without a tab makes
        // CheckPost return false; a call such as SetOpnePost(true, 2) makes it return true.
        if (this.m_PostTab < 0)
            return false;

        return this.m_IsPostOpen;
    }

    public int GetPostTab()
    {
        return this.m_PostTab;
    }

    // 우편 목록 요청해서 갱신
    public IEnumerator Process_PostAllRequest()
    {
        // Fetches mail after NPostInven.LastPostSeq, so each call asks the server for the next
        // page after the mail already held.
        var send = new GetPostList();
        send.SendPacket.session_key = SessoinKey;
        send.SendPacket.lastPostSeq = NPostInven.sm_Instance.LastPostSeq;
        send.Send(() =>
        {
            var recv = send.RecvPacket;
            // The inventory is updated before any GUI refresh, so the post box and lobby new-marks
            // read the new list.
            NPostInven.sm_Instance.OnRecvPostAllRequest_PostInven(recv);

            if (NPostBoxGui.sm_NPostBoxGui != null)
            {
                NPostBoxGui.sm_NPostBoxGui.UpdateGui();
            }
            if (NSceneLobbyRootGui.sm_Instance != null)
            {
                NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();
            }
            if (NPanelRoadTrialRewardDlg.sm_Instance != null)
            {
                NPanelRoadTrialRewardDlg.sm_Instance.UpdateRoadTrialRewardDlg();
            }

            // A pending achievement shortcut runs once and is then cleared, so later mail
            // refreshes do not fire it again.
            if (NAchieveInven.sm_Instance != null && NAchieveInven.sm_Instance.AchieveObjectGuiForShortCut != null)
            {
                NAchieveInven.sm_Instance.AchieveObjectGuiForShortCut.OnClick_ShortCut();
                NAchieveInven.sm_Instance.AchieveObjectGuiForShortCut = null;
            }

            // A page holding at least ReadPostCount entries is treated as possibly full, so the
            // post box starts loading the next page on the session object. A shorter page ends the
            // chain.
            if (
                (NPostBoxGui.sm_NPostBoxGui != null) &&
                (recv.postList.Count >= NConstantsCS.Restriction.ReadPostCount) &&
                (sm_Session != null)
            )
            {
                sm_Session.StartCoroutine(NPostBoxGui.sm_NPostBoxGui.UpdateNextPostList());
            }
        });
        yield return null;
    }

    // 우편 보내기
    public IEnumerator Process_PostSend(NetFriendInfo friendInfo, string sendMessage)
    {
        // Sends the friend's user_seq, nickname and text. The callback does nothing, so no local
        // mail state changes after sending.
        var send = new PostSend();
        send.SendPacket.friend_seq = friendInfo.user_seq;
        send.SendPacket.friend_nick_name = friendInfo.nick_name;
        send.SendPacket.post_text = sendMessage;
        send.Send(() =>
        {
            return;
        });
        yield return null;
    }

    // 우편 수령
    public IEnumerator Process_PostTake(ulong[] guids, bool isExceeding = true, bool isLetter = false)
    {
        // A null or empty array ends the coroutine before any packet is built.
        if (guids == null || guids.Length <= 0)
            yield break;

        var send = new PostTake();
        send.SendPacket.postSeqList.AddRange(guids);
        send.Send(() =>
        {
            var recv = send.RecvPacket;

            // Rewards are applied to the user's holdings before the post inventory and GUIs
            // update, so the top menu refresh below shows the new values.
            NUserInstance.ApplyRewardDatas(recv.packages.ToArray());

            // The server's takeSeqList, not the requested guids, decides which mails are removed,
            // so mail that was not taken stays in the list.
            List<ulong> takeGuids = send.RecvPacket.takeSeqList;

            if (NPostInven.sm_Instance != null)
            {
                NPostInven.sm_Instance.OnRecvTakePost_PostInven(takeGuids);
            }
            if (NPostBoxGui.sm_NPostBoxGui != null && takeGuids != null)
            {
                NPostBoxGui.sm_NPostBoxGui.UpdateGuiByRemove(takeGuids.ToArray());
                NPostBoxGui.sm_NPostBoxGui.UpdateGuiByRemoveForLetter(takeGuids.ToArray());
            }
            if (NSceneLobbyRootGui.sm_Instance != null)
            {
                NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();
            }
            if (NPanelTopMenu.sm_Instance != null)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }

            // When rewards came back, a result dialog lists them and isExceeding is passed to its
            // message. With no rewards, a letter take reports how many mails were removed, and any
            // other take shows the ERROR_NOT_ENOUGH_WEALTH_INVENTORY message.
            if (recv.packages != null && recv.packages.Count > 0)
            {
                NAchieveRewardResultDlg rewardDlg = null;
                if (NManagerBase.sm_BaseInstance != null)
                {
                    GameObject objDlg = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/achievement/NAchieveRewardResultDlgPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                    if (objDlg != null)
                    {
                        rewardDlg = objDlg.GetComponent<NAchieveRewardResultDlg>();
                    }
                }
                if (rewardDlg != null)
                {
                    rewardDlg.UpdateMessage(isExceeding, false);
                    rewardDlg.UpdateGui(recv.packages);
                }
            }
            else
            {
                if (isLetter)
                {
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("Label_Post_Letter_Delete"), send.RecvPacket.takeSeqList.Count));
                }
                else
                {
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_NOT_ENOUGH_WEALTH_INVENTORY"));
                }
            }
        });
        yield return null;
    }

    // 우편에서 보상받을때 상점에 쓰는 NPostInstance를 참조해서 상점의 더미를 채움
    public IEnumerator Process_PostTakelottery(NPostInstance inst, byte selectIdx = 0, bool chiose = false)
    {
        // Takes one lottery or choice mail; selectIdx tells the server which option was picked,
        // and chiose switches between the choice flow and the shop lottery presentation.
        var send = new PostTakeLottery();
        send.SendPacket.postSeq = inst.m_PostGuid;
        send.SendPacket.selectIndex = selectIdx;
        send.Send(() =>
        {
            // Rewards are applied to holdings first, so the lookups below find the newly granted
            // cards and items by RewardGuid.
            NUserInstance.ApplyRewardDatas(send.RecvPacket.packages.ToArray());
            
            if (NShopInven.sm_Instance != null)
            {
                // The shop dummy lists are emptied so the presentation started later shows only
                // this mail's rewards.
                NShopInven.sm_Instance.ClearDummy();
            }

            // In choice mode the package list goes through NUtil.BringTogether before the loop;
            // otherwise the raw list is used.
            List<NetRewardData> lstNetReward = chiose == true ? NUtil.BringTogether(send.RecvPacket.packages) : send.RecvPacket.packages;

            if (lstNetReward != null)
            {
                foreach (NetRewardData netInfo in lstNetReward)
                {
                    // Entries with a RewardGuid or RewardIndex of 0 or below are skipped, so they
                    // produce no notice, broadcast or shop entry.
                    if (netInfo.RewardGuid <= 0 || netInfo.RewardIndex <= 0)
                    {
                        continue;
                    }

                    switch (netInfo.RewardReposit)
                    {
                        case NRewardReposit.CardInven:   // 영웅
                            {
                                NCardInstance instCard = null;
                                if( NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null )
                                    instCard = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(netInfo.RewardGuid);
                                if (instCard != null)
                                {
                                    // Choice mode shows a gain notice right away; lottery mode
                                    // queues the card in m_TryShopCards for the shop presentation.
                                    // Both broadcast to chat when the card's initial grade is at
                                    // least BROADCAST_HERO_GRADE, using the SelectItem or
                                    // LotteryItem way.
                                    if (chiose == true)
                                    {
                                        NNotice.OpenNotice($"{instCard.GetCardName()} {NUtil.Localize("Tag_Hero_Get_N_1")}");
                                        NCardData pData = NDataManager.sm_Instance.FindCardData(netInfo.RewardIndex);
                                        if (pData != null && NConstantsCS.Chat.BROADCAST_HERO_GRADE <= pData.m_InitGrade)
                                        {
                                            NChatManager.Broadcast_Chat(NBroadcastChatWay.SelectItem, NChatType.GainCard, netInfo.RewardIndex);
                                        }
                                    }
                                    else
                                    {
                                        if (NShopInven.sm_Instance != null)
                                            NShopInven.sm_Instance.m_TryShopCards.Add(instCard);

                                        NCardData pData = NDataManager.sm_Instance.FindCardData(netInfo.RewardIndex);
                                        if (pData != null && NConstantsCS.Chat.BROADCAST_HERO_GRADE <= pData.m_InitGrade)
                                        {
                                            NChatManager.Broadcast_Chat(NBroadcastChatWay.LotteryItem, NChatType.GainCard, netInfo.RewardIndex);
                                        }
                                    }

                                    // Period data from the reward is copied onto the card only
                                    // when it has an expiry type, so permanent cards keep their
                                    // current state.
                                    if (netInfo.expireType != NItemExpireType.None)
                                        instCard.SetPeriodTime(netInfo.expireType, netInfo.expireDate);
                                }

                                // The post inventory's selected mail and index are reset to null
                                // and -1 for each card reward entry.
                                if (NPostInven.sm_Instance)
                                {
                                    NPostInven.sm_Instance.m_PostInstanace = null;
                                    NPostInven.sm_Instance.m_SelectIdx = -1;
                                }
                            }
                            break;
                        case NRewardReposit.ItemInven:   // 아이템
                            {
                                NItemInstance instItem = null;

                                if (NItemInven.sm_Instance != null)
                                    instItem = NItemInven.sm_Instance.FindItemInst(netInfo.RewardGuid);

                                if (instItem != null)
                                {
                                    if (chiose == true)
                                    {
                                        // A count above 1 shows the name with an "xN" suffix; for
                                        // example, a count of 3 shows the name followed by x3,
                                        // while a count of 1 shows the name alone.
                                        if (1 < netInfo.RewardCount)
                                        {
                                            string itemDatatName = $"{instItem.GetItemName()} x{netInfo.RewardCount}";
                                            NNotice.OpenNotice(string.Format(NUtil.Localize("Label_Item_Get"), itemDatatName));
                                        }
                                        else
                                        {
                                            NNotice.OpenNotice(string.Format(NUtil.Localize("Label_Item_Get"), instItem.GetItemName()));
                                        }
                                    }
                                    else
                                    {
                                        // A separate NItemInstance is built from the found item
                                        // with RewardCount as its count, so the shop entry carries
                                        // this reward's quantity without changing instItem's own
                                        // count.
                                        NItemInstance newItem = new NItemInstance(instItem);
                                        newItem.m_ItemCount = (int)netInfo.RewardCount;
                                        if (NShopInven.sm_Instance != null)
                                            NShopInven.sm_Instance.m_TryShopItems.Add(newItem);
                                        newItem = null;
                                    }

                                    NItemData data = NDataManager.sm_Instance.FindItemData(netInfo.RewardIndex);
                                    // Only equipment at or above BROADCAST_ITEM_GRADE is
                                    // broadcast, always with the LotteryItem way, even in choice
                                    // mode.
                                    if (data != null && data.IsEquipmentItem() == true)
                                    {
                                        if (NConstantsCS.Chat.BROADCAST_ITEM_GRADE <= data.m_ItemGrade)
                                        {
                                            NChatManager.Broadcast_Chat(NBroadcastChatWay.LotteryItem, NChatType.GainItem, netInfo.RewardIndex);
                                        }
                                    }

                                    if (netInfo.expireType != NItemExpireType.None)
                                        instItem.SetPeriodTime(netInfo.expireType, netInfo.expireDate);
                                }
                            }
                            break;
                        case NRewardReposit.GoldInven:   // 재화
                        case NRewardReposit.RubyInven:
                        case NRewardReposit.FlagInven:
                        case NRewardReposit.CrystalInven:
                        case NRewardReposit.DiamondInven:
                        case NRewardReposit.HonorInven:
                        case NRewardReposit.DaggerInven:
                        case NRewardReposit.LightKeyInven:
                        case NRewardReposit.PortalInven:
                        case NRewardReposit.SkullInven:
                        case NRewardReposit.ScalesInven:
                        case NRewardReposit.GoodsInven:
                        case NRewardReposit.SealInven:
                        case NRewardReposit.TrophyInven:
                        {
                                // Currency rewards have no inventory instance, so one is built
                                // from item data with the reward count. These entries join
                                // m_TryShopItems in both modes, and a missing data entry adds
                                // nothing.
                                NItemData data = null;
                                if (NDataManager.sm_Instance != null)
                                    data = NDataManager.sm_Instance.FindItemData(netInfo.RewardIndex);

                                NItemInstance wealthInst = null;

                                if (data != null)
                                {
                                    wealthInst = new NItemInstance(data);
                                    wealthInst.m_ItemCount = (int)netInfo.RewardCount;
                                }

                                if (NShopInven.sm_Instance != null && wealthInst != null)
                                    NShopInven.sm_Instance.m_TryShopItems.Add(wealthInst);
                            }
                            break;
                    }
                    
                }
            }

            // Choice mode closes the hero and item choice windows; lottery mode starts the shop
            // presentation of the dummies filled above.
            if (chiose == true)
            {
                if (NPostHeroChoiceGui.sm_Instance)
                    NPostHeroChoiceGui.sm_Instance.OnClick_Close();

                if (NPostItemChoiceGui.sm_Instance)
                    NPostItemChoiceGui.sm_Instance.OnClick_Close();
            }
            else
            {
                if (NShopInven.sm_Instance != null)
                    NShopInven.sm_Instance.TryLotteryPresent(NShopInven.InLotteryForm.Post);
            }
           
            if (NPostInven.sm_Instance != null)
            {
                // The mail is removed locally by the guid that was sent, because this response
                // carries no take list.
                NPostInven.sm_Instance.OnRecvTakePost_PostInven(inst.m_PostGuid);
            }
            if (NPostBoxGui.sm_NPostBoxGui != null)
            {
                NPostBoxGui.sm_NPostBoxGui.UpdateGuiBySession();
            }
            if (NSceneLobbyRootGui.sm_Instance != null)
            {
                NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();
            }
            if (NPanelTopMenu.sm_Instance != null)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }

            // 튜토리얼 계속진행 중이면 재개
            if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.m_ContinueTuto)
            {
                NUserInstance.sm_Instance.m_ContinueTuto = false;
                NUserInstance.sm_Instance.StartCoroutine(NUserInstance.sm_Instance.ProcessTutorialCo());
            }
        });
        yield return null;
    }

    // 즉시 읽음 처리
    public IEnumerator Process_PostRead(ulong[] guids)
    {
        // Marks mail read on the server; the callback updates the post box with the caller's
        // guids, not with any list from the response.
        var send = new PostRead();
        send.SendPacket.readPostList.AddRange(guids);
        send.Send(() =>
        {
            if (NPostBoxGui.sm_NPostBoxGui != null && guids != null)
            {
                NPostBoxGui.sm_NPostBoxGui.UpdateGuiByRead(guids);
            }
        });
        yield return null;
    }

    #endregion

    #region Process_Push

    // 푸쉬 정보 전송
    public IEnumerator Process_PushEventCheck()
    {
        // Sends an empty push-check packet and ignores the reply.
        var send = new PushEventCheck();
        
        send.Send(() =>
        {
            return;
        });
        yield return null;
    }

    // 푸쉬 수신 옵션 변경
    public IEnumerator Process_PushOption(int nPush)
    {
        var send = new PushOption();

        // The four checks map the pushDay and pushNight flags of 0 or 1 to one receive code, and
        // push and sms always get the same code. A flag with any other value matches no branch and
        // leaves the packet's fields unset.
        if(NConfigManager.pushDay == 0 && NConfigManager.pushNight == 0)// 둘다 거부 
        {
            send.SendPacket.push = PushRecvCode.Refuse;
            send.SendPacket.sms = PushRecvCode.Refuse;
        }
        if(NConfigManager.pushDay == 0 && NConfigManager.pushNight == 1)// 야간만 수신
        {
            send.SendPacket.push = PushRecvCode.OnlyNight;
            send.SendPacket.sms = PushRecvCode.OnlyNight;
        }
        if (NConfigManager.pushDay == 1 && NConfigManager.pushNight == 1)// 둘다 수신
        {
            send.SendPacket.push = PushRecvCode.Allow;
            send.SendPacket.sms = PushRecvCode.Allow;
        }
        if (NConfigManager.pushDay == 1 && NConfigManager.pushNight == 0)// 주간만 수신
        {
            send.SendPacket.push = PushRecvCode.OnlyDay;
            send.SendPacket.sms = PushRecvCode.OnlyDay;
        }

        send.Send(() =>
        {
            DateTime serverTime = NSession.sm_Session.GetServerTimeNow();

            // The date is built from server time as year.month.day with no zero padding, so month
            // 3 prints as 3.
            string date = string.Format("{0}.{1}.{2}",serverTime.Year,serverTime.Month,serverTime.Day);
            // The notice text is chosen by nPush, where 0 means rejection and any other value
            // means acceptance; the config flags used for the packet play no part here.
            if (nPush == 0)
            {
                string str = string.Format(NUtil.Localize("Message_Push_Rejection"), date);
                NNotice notice = NNotice.OpenNotice(str);
                // The notice returned by OpenNotice has its wait time set to 2, and the accept
                // branch below does the same.
                notice.m_WaitTime = 2;
            }
            else
            {
                string str = string.Format(NUtil.Localize("Message_Push_Accept"), date);
                NNotice notice = NNotice.OpenNotice(str);
                notice.m_WaitTime = 2;
            }
            return;
        });
        yield return null;
    }
    #endregion
}
