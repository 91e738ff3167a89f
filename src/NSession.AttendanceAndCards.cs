/*
 * Holds the NSession coroutines that send attendance and hero-card requests and apply their
 * results. Each coroutine builds a WebPacket request, fills its SendPacket from the arguments or
 * from session fields such as m_SelectCardGuid and m_SelectCardInstList, calls Send with a success
 * callback (and sometimes a failure callback), then yields once. The callbacks read RecvPacket and
 * update the shared singletons (NUserInstance for gold, diamonds, attendance and the master card;
 * NCardTroopInven.TroopDic for cards; NItemInven for items). After that they refresh whichever GUI
 * singletons currently exist. Card changes are applied to TroopDic before the GUIs redraw, so the
 * views read the updated inventory.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WebPacket;

// Scene Session의 주체들
public partial class NSession : MonoBehaviour
{
	/// <summary>
	/// Sends the attendance indices. On success it merges the returned check entries into
	/// NUserInstance.m_AttendenceCheckList and refreshes the lobby, 7-day and shop views. No
	/// failure callback is passed.
	/// </summary>
	public IEnumerator Process_AttendenceCheckList(List<UInt32> attendenceIndexList)
	{
		WebPacket.AttendenceCheckList sender = new WebPacket.AttendenceCheckList();
		sender.SendPacket.attendence_index_list = attendenceIndexList;
		sender.Send(() =>
		{
			//Hide
			if(NShopPackageInven.sm_Instance != null)
			{
				// Both package-inventory dirty flags are cleared before the response is looked at,
				// whatever check_list contains.
				NShopPackageInven.sm_Instance.Dirty7DayEvent = false;
				NShopPackageInven.sm_Instance.Dirty7DayRuby = false;
			}

			WebPacket.AttendenceCheckList.Response res = sender.RecvPacket;
			//Dirty update
			if(NUserInstance.sm_Instance != null)
			{
				foreach(NetAttendenceCheckInfo checkinfo in res.check_list)
				{
					// Null entries in the response list are skipped, not added.
					if(checkinfo == null)
						continue;

					NetAttendenceCheckInfo attendInfo = null;
					// Entries are keyed by the pair (AttendenceIndex, Day). An entry that already
					// exists is left as it is, including its reg_dt. For example, if the local
					// list holds (3,1) and the server returns (3,1) and (3,2), only (3,2) is
					// appended.
					attendInfo = NUserInstance.sm_Instance.FindAttendenceCheckInfo(checkinfo.AttendenceIndex, checkinfo.Day);
					if(attendInfo == null)
					{
						attendInfo = new NetAttendenceCheckInfo();
						if(attendInfo != null)
						{
							attendInfo.AttendenceIndex = checkinfo.AttendenceIndex;
							attendInfo.Day = checkinfo.Day;
							attendInfo.reg_dt = checkinfo.reg_dt;
							NUserInstance.sm_Instance.m_AttendenceCheckList.Add(attendInfo);
						}
					}
				}
			}

			//Root GUI
			if (NSceneLobbyRootGui.sm_Instance != null)
			{
				// The lobby badges are recomputed after the merge, so they see the newly added
				// days.
				NSceneLobbyRootGui.sm_Instance.UpdateEvent7Day();	
				NSceneLobbyRootGui.sm_Instance.UpdateEvent7DayRuby();				
			}

			//7Day
			if (NPackage7DayDlg.sm_Instance != null)
			{
				NPackage7DayDlg.sm_Instance.UpdateGui();
			}

			if(NSceneShopPackageRootGui.sm_Instance != null)
			{
				NSceneShopPackageRootGui.sm_Instance.UpdatePage();
			}

			//7DayRUby
			if(NPackage7DayRubyDlg.sm_Instance != null)
			{
				NPackage7DayRubyDlg.sm_Instance.UpdatePage();
			}
		}, null);

		yield return null;
	}

	/// <summary>
	/// Checks in one attendance index. The success path stores the returned info, records the
	/// checked day, applies reward packages and notifies the attendance dialogs. The failure path
	/// only releases the attendance dialog's WaitForServer flag.
	/// </summary>
	public IEnumerator Process_AttendenceCheck(uint attendenceIndex)
	{
		WebPacket.AttendenceCheck sender = new WebPacket.AttendenceCheck();
		sender.SendPacket.attendence_index = attendenceIndex;
		sender.Send(() =>
		{
			WebPacket.AttendenceCheck.Response res = sender.RecvPacket;
			if (NUserInstance.sm_Instance != null && res.attendenceInfo != null)
			{
				// SetAttendenceInfo is called before the check list is updated. The duplicate test
				// below uses the Day from this same response.
				NUserInstance.sm_Instance.SetAttendenceInfo(res.attendenceInfo);

				// 패키지 출석은 체크한 날을 기록한다
				if (NUserInstance.sm_Instance.FindAttendenceCheckInfo(attendenceIndex, res.attendenceInfo.Day) == null)
				{
					NetAttendenceCheckInfo checkInfo = new NetAttendenceCheckInfo();
					checkInfo.AttendenceIndex = attendenceIndex;
					checkInfo.Day = res.attendenceInfo.Day;
					checkInfo.reg_dt = GetServerTimeNow();
					NUserInstance.sm_Instance.m_AttendenceCheckList.Add(checkInfo);
				}
			}

			// A null or empty packages list gives no rewards. Otherwise the list is passed as an
			// array to ApplyRewardDatas.
			if (res.packages != null && res.packages.Count > 0)
			{
				NUserInstance.ApplyRewardDatas(res.packages.ToArray());
			}

			if (NAttendanceDlg.sm_Instance != null)
			{
				// WaitForServer is released before RecvReward runs, on success here and on failure
				// in the second callback.
				NAttendanceDlg.sm_Instance.WaitForServer = false;
				NAttendanceDlg.sm_Instance.RecvReward();
			}

			if (NEventAttendanceDlg.sm_Instance != null)
			{
				NEventAttendanceDlg.sm_Instance.RecvReward();
			}

			//7Day
			if (NPackage7DayDlg.sm_Instance != null)
			{
				NPackage7DayDlg.sm_Instance.UpdateGui();
			}

			if (NSceneShopPackageRootGui.sm_Instance != null)
			{
				NSceneShopPackageRootGui.sm_Instance.UpdatePage();
			}

			//7DayRUby
			if (NPackage7DayRubyDlg.sm_Instance != null)
			{
				NPackage7DayRubyDlg.sm_Instance.UpdatePage();
			}

			// Unity objects convert to bool, which is true only when the instance exists and has
			// not been destroyed. The other checks without != null in this file rely on the same
			// conversion.
			if (NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}
		}, () =>
		{
			// On failure only the waiting flag is reset. Attendance data and rewards are left
			// untouched.
			if (NAttendanceDlg.sm_Instance != null)
			{
				NAttendanceDlg.sm_Instance.WaitForServer = false;
			}
		});

		yield return null;
	}

	// 출석 리스트 갱신
	public IEnumerator Process_AttendenceUpdate()
	{
		// The request carries no fields. The whole attendance state comes from res.attendInfoList,
		// which is handed to NUserInstance.Recv_UpdateAttendence before any view is refreshed.
		WebPacket.AttendenceUpdate sender = new WebPacket.AttendenceUpdate();
		sender.Send(() =>
		{
			WebPacket.AttendenceUpdate.Response res = sender.RecvPacket;

			if (NUserInstance.sm_Instance != null)
			{
				NUserInstance.sm_Instance.Recv_UpdateAttendence(res.attendInfoList);
			}

			if (NAttendanceDlg.sm_Instance != null)
			{
				NAttendanceDlg.sm_Instance.RefreshGui();
			}

			//Root GUI
			if (NSceneLobbyRootGui.sm_Instance != null)
			{
				NSceneLobbyRootGui.sm_Instance.UpdateEvent7Day();
				NSceneLobbyRootGui.sm_Instance.UpdateEvent7DayRuby();
			}

			//7Day
			if (NPackage7DayDlg.sm_Instance != null)
			{
				NPackage7DayDlg.sm_Instance.UpdateGui();
			}

			if (NSceneShopPackageRootGui.sm_Instance != null)
			{
				NSceneShopPackageRootGui.sm_Instance.UpdatePage();
			}

			//7DayRUby
			if (NPackage7DayRubyDlg.sm_Instance != null)
			{
				NPackage7DayRubyDlg.sm_Instance.UpdatePage();
			}
		}, null);

		yield return null;
	}

	public IEnumerator Process_AttendenceTestNextDay()
	{
		yield return null;
	}

	/// <summary>
	/// Rebuilds the full card inventory from the server list. NCardTroopInven.sm_Instance is used
	/// without a check, so it must exist when the response arrives.
	/// </summary>
	public IEnumerator Process_CardAllList()
	{
		WebPacket.CardAllList sender = new WebPacket.CardAllList();
		sender.Send(() =>
		{
			WebPacket.CardAllList.Response res = sender.RecvPacket;
			NCardTroopInven.sm_Instance.DirtyFlag = false;
			// Clear runs before PlacementCard, so any card missing from card_list drops out of
			// every troop instead of lingering locally.
			NCardTroopInven.sm_Instance.TroopDic.Clear();
			NCardTroopInven.sm_Instance.TroopDic.PlacementCard(res.card_list.ToArray());

			// 매칭길드 보내오는 덱 dirty가 있음.
			if (NGuildInven.sm_Instance != null)
			{
				NGuildInven.sm_Instance.Update_MySendTroops();
			}

            // 길드 매칭에 보낸 출진 업데이트
            NTroopsNo  selectTroop = NCardTroopInven.sm_Instance.SelectedTroopsNo;
            // With no troop selected, the deck view falls back to troop 1.
            if (selectTroop == NTroopsNo.TroopsNo_None) selectTroop = NTroopsNo.TroopsNo_1;
            if (NHeroDeckInfoGui.sm_Instance) NHeroDeckInfoGui.sm_Instance.SetDeckInfoGui(selectTroop);

            // 내 영웅 리스트 업데이트
            if (NHeroDeckInvenGui.sm_Instance)   NHeroDeckInvenGui.sm_Instance.UpdateHeroDeckInvenBySession();

            // 길드 패배시 유지해야할 부대리스트
            if (NPanelGuildSendDeckTroopDlg.sm_Instance) NPanelGuildSendDeckTroopDlg.sm_Instance.UpdateGuildSendDeckTroopDlg();
		}, null);

		yield return null;
	}

	/// <summary>
	/// Refreshes only the unassigned cards (TroopsNo_None). It then flags as new every card whose
	/// seq was unassigned before the refresh and is still in the inventory after it.
	/// </summary>
	public IEnumerator Process_CardInvenInfo()
	{
		WebPacket.CardInvenInfo sender = new WebPacket.CardInvenInfo();
        sender.Send(() =>
            {
                WebPacket.CardInvenInfo.Response res = sender.RecvPacket;
                NCardTroopInven.sm_Instance.DirtyFlag = false;

	            // 새카드 표시
	            List<UInt64> holdCardSeq = new List<UInt64>();
	            // The unassigned seqs are copied out before ClearTroops empties that group. The
	            // instances themselves are replaced by PlacementCard.
	            List<NCardInstance> unTroopInsts = NCardTroopInven.sm_Instance.TroopDic.GetTroopInfoList(NTroopsNo.TroopsNo_None);
				if(unTroopInsts != null)
				{
					foreach (var inst in unTroopInsts)
		            	holdCardSeq.Add(inst.Card_Seq);
				}
	            NCardTroopInven.sm_Instance.TroopDic.ClearTroops(NTroopsNo.TroopsNo_None);
	            // Only the unassigned group was cleared, so cards already placed in numbered
	            // troops keep their current instances here.
	            NCardTroopInven.sm_Instance.TroopDic.PlacementCard(res.card_list.ToArray());

	            // 전투 완료 보상 카드
				if(holdCardSeq != null)
				{
					// For example, suppose the seqs unassigned before were {10, 11}, the master
					// card is 11, and the response holds 10, 11 and 12. Then only 10 gets newCard
					// = true: 11 is skipped as the master, and 12 was not in the held set.
					foreach (var seq in holdCardSeq)
		            {
		                // 용병은 새로운 카드 리스트에 추가 X && 참모는 새로운 카드에 추가.
		                if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.MasterCardInst.Card_Seq == seq)
		                    continue;

		                NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(seq);
		                if (cardInst != null)
		                    cardInst.newCard = true;
		            }
				}

	            // 매칭길드 보내오는 덱 dirty가 있음.
	            if (NGuildInven.sm_Instance != null)
	            {
	                NGuildInven.sm_Instance.Update_MySendTroops();
	            }

	            // 길드 매칭에 보낸 출진 업데이트
	            NTroopsNo selectTroop = NCardTroopInven.sm_Instance.SelectedTroopsNo;
	            if (selectTroop == NTroopsNo.TroopsNo_None) selectTroop = NTroopsNo.TroopsNo_1;
	            if (NHeroDeckInfoGui.sm_Instance)   NHeroDeckInfoGui.sm_Instance.SetDeckInfoGui(selectTroop);

	            // 내 영웅 리스트 업데이트
	            if (NHeroDeckInvenGui.sm_Instance)   NHeroDeckInvenGui.sm_Instance.UpdateHeroDeckInvenBySession();

	            // 길드 패배시 유지해야할 부대리스트
	            if (NPanelGuildSendDeckTroopDlg.sm_Instance) NPanelGuildSendDeckTroopDlg.sm_Instance.UpdateGuildSendDeckTroopDlg();
				//HeroBook
	            if(NSceneBooksDetailRootGui.sm_Instance)    NSceneBooksDetailRootGui.sm_Instance.OnClick_SpecialCompose();
	            if(NHeroSpecialComposeInvenGui.sm_Instance) NHeroSpecialComposeInvenGui.sm_Instance.UpdateHeroDeckInvenBySession();

				if(NGuildTrainingGui.sm_Instance) NGuildTrainingGui.sm_Instance.UpdateGuildTrainingGui();		
	        }, null);

		yield return null;
	}

	/// <summary>
	/// Fetches equipment and skills for one card and writes them into the local instance that has
	/// the same seq. If that card is not in the inventory, the response is ignored and only the
	/// detail views refresh.
	/// </summary>
	public IEnumerator Process_CardDetailInfo(ulong seq)
	{
		WebPacket.CardDetailInfo sender = new WebPacket.CardDetailInfo();
		sender.SendPacket.card_seq = seq;
		sender.Send(() =>
		{
			WebPacket.CardDetailInfo.Response res = sender.RecvPacket;

			// Inven 목록 카드 Instance
			NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(seq);
			if (cardInst != null)
			{
				// Both BaseInfo lists are replaced before BuildEquipItem and BuildSkillInstance
				// run, so the rebuilt objects come from this response.
				cardInst.DirtyFlag = false;
	            cardInst.BaseInfo.equip_items = NItemInfo.ConverToNItemInfoList(res.items);
				cardInst.BaseInfo.card_skill_info = NCardSkillInfo.ConvertToList(res.skills);

                cardInst.BuildEquipItem();
                cardInst.BuildSkillInstance(null);

				// NUserInstance의 Master 카드 Instance
				if (NUserInstance.sm_Instance != null
					&& NUserInstance.sm_Instance.MasterCardInst != null
					&& NUserInstance.sm_Instance.MasterCardInst.Card_Seq == seq)
				{
					// If the master card has this seq, MasterCardInst is pointed at the inventory
					// instance. Both references then share the freshly built equipment and skills.
					NUserInstance.sm_Instance.MasterCardInst = cardInst;
				}
			}

			if (NDetailManager.sm_Instance)
			{
				NDetailManager.sm_Instance.UpdatePlayer();
			}

			if (NRtHeroManager.sm_RtInstance)
			{
				NRtHeroManager.sm_RtInstance.UpdateDetailPlayer();
			}

		}, null);

		yield return null;
	}

	/// <summary>
	/// Enhances the card named by m_SelectCardGuid, using every card in m_SelectCardInstList as
	/// material. Both are read when the request is built. Convert.ToUInt64 throws if the guid
	/// string is not a number.
	/// </summary>
	public IEnumerator Process_CardEnhance()
	{
		WebPacket.CardEnhance sender = new WebPacket.CardEnhance();
		sender.SendPacket.enhance_card_seq = Convert.ToUInt64(m_SelectCardGuid);
		foreach(NCardInstance inst in m_SelectCardInstList)
		{
			sender.SendPacket.mat_card_seq_list.Add(inst.Card_Seq);
		}

		sender.Send(() =>
		{
			WebPacket.CardEnhance.Response res = sender.RecvPacket;
			// Gold is set to the server's after_gold, not adjusted locally.
			NUserInstance.sm_Instance.Gold = res.after_gold;

			NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(m_SelectCardGuid);
			if (cardInst != null)
			{
				// The old point is read before SetEnchancePoint overwrites it. For example, 40
				// before and a response of 55 leaves Last = 40 and Next = 55 for the enhance
				// presentation.
				NEnhanceManager.sm_LastSelectEnhancePoint = Convert.ToInt32(cardInst.BaseInfo.card_enhance_point);
				NEnhanceManager.sm_NextSelectEnhancePoint = Convert.ToInt32(res.enhance_point);
				
				cardInst.SetEnchancePoint((int)res.enhance_point);
            }

			// Each material is withdrawn from TroopDic here, but the list itself is kept until it
			// has been copied for the result dialog below.
			foreach (NCardInstance matcard in sm_Session.m_SelectCardInstList)
			{
				NCardTroopInven.sm_Instance.TroopDic.Withdraw(matcard);
			}

			if (NHeroDeckInvenGui.sm_Instance != null)
			{
				NHeroDeckInvenGui.sm_Instance.UpdateGui();
			}

			if (NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

			// 강화한 카드에 대한 시각화
			if (NEnhanceManager.sm_Instance)
			{
				// BackUp_MaterialCards runs while the material list still holds its entries and
				// before it is cleared.
				NEnhanceManager.sm_Instance.BackUp_MaterialCards();
				NEnhanceManager.sm_Instance.StartEnhancePresent();
			}

			// If Stage is currently in the main game, show the result!
			if (sm_Session.CurrentStage == NSceneStage.SceneStage_Game)
			{
				// The result dialog is pushed only in the game stage. It gets its own copy of the
				// material list, so the Clear below does not empty what it shows.
				var resultObject = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/heroenhance/NEnhanceResultDlgPreFab.prefab");
				if (resultObject != null)
				{
					List<NCardInstance> matList = new List<NCardInstance>();
					matList.AddRange(sm_Session.m_SelectCardInstList);

					NEnhanceResultDlg resultGui = resultObject.GetComponent<NEnhanceResultDlg>();
					if (resultGui != null)
						resultGui.UpdateGui(matList.ToArray());
				}
			}

			// 재료 리스트 비우기.
			sm_Session.m_SelectCardInstList.Clear();

            // 업적
            if(NAchieveInven.sm_Instance != null)
                NAchieveInven.sm_Instance.UpdateAchieveCondition(NAchieveDetailType.Deck_Strength, 0, 1);

			// 강화 가능 카드 초기화
			if (NSceneEnhanceRootGui.sm_Instance != null)
			{
			    // ClearMat and UpdateCount run after the list is cleared, so the enhance screen
			    // redraws with no materials selected.
			    NSceneEnhanceRootGui.sm_Instance.ClearMat();
				NSceneEnhanceRootGui.sm_Instance.UpdateCount();
			}

		}, null);

		yield return null;
	}

	/// <summary>
	/// Transcends a card using one material card and a list of material items. Both seq strings
	/// must parse as UInt64. The item list is sent as given and is reused by the callback to deduct
	/// counts.
	/// </summary>
	public IEnumerator Process_CardTranscend(string cardGuid, string matGuid, List<NetUseMaterial> material_item)
	{
		WebPacket.CardTranscendence2 sender = new WebPacket.CardTranscendence2();
		sender.SendPacket.base_card_seq = Convert.ToUInt64(cardGuid);
		sender.SendPacket.material_card_seq = Convert.ToUInt64(matGuid);

		sender.SendPacket.material_item = material_item;

		sender.Send(() =>
		{
			WebPacket.CardTranscendence2.Response res = sender.RecvPacket;

			//Gold
			if (NUserInstance.sm_Instance)
			{
				// Gold is set to the server's po_gold total.
				NUserInstance.sm_Instance.Gold = res.po_gold;
			}

			if (NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

			//Item
			List<NItemInstance> resultItems = new List<NItemInstance>();
			if (NItemInven.sm_Instance && sender.SendPacket.material_item != null)
			{
				foreach (var mitem in sender.SendPacket.material_item)
				{
					if (mitem == null) continue;

					NItemInstance inst = NItemInven.sm_Instance.FindItemInst(mitem.ItemSeq);
					if (inst != null)
					{
						// Each used item stack is reduced by UseCount and removed once it reaches
						// zero or below. For example, holding 5 and using 3 leaves 2; using 5
						// removes the item.
						inst.m_ItemCount = inst.m_ItemCount - (int)mitem.UseCount;
						if (inst.m_ItemCount <= 0)
						{
							NItemInven.sm_Instance.RemoveItem(inst);
						}
					}
				}
			}

			//Card
			NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst( cardGuid );
			if (cardInst != null)
			{
				// The new transcendence level is written only if the base card is still in the
				// inventory. The Hero_Transcend achievement uses that card's index.
				cardInst.m_CardTranscendence = res.card_transcendence;
                // 업적
                if (NAchieveInven.sm_Instance != null)
                    NAchieveInven.sm_Instance.UpdateAchieveCondition(NAchieveDetailType.Hero_Transcend, cardInst.m_CardIndex, 1);
			}

			if (NTranscendManager.sm_Instance)
			{
				NTranscendManager.sm_Instance.ChangeToTranscendPresent();
			}

            // 업적
            if (NAchieveInven.sm_Instance != null)
                NAchieveInven.sm_Instance.UpdateAchieveCondition(NAchieveDetailType.Deck_Strength, 0, 1);

		}, null);

		yield return null;
	}

	/// <summary>
	/// Sells one batch of cards. The callback withdraws them, shows the result window and, if cards
	/// are still selected, starts the next batch. IsScreenCover is turned off, and the callback
	/// closes the screen-cover popup itself.
	/// </summary>
	public IEnumerator Process_CardListSell(List<UInt64> HeroSeqList)
	{
		WebPacket.CardListSell sender = new WebPacket.CardListSell();
		sender.IsScreenCover = false;
		sender.SendPacket.card_sell_list.AddRange(HeroSeqList);
		sender.Send(() =>
		{
			WebPacket.CardListSell.Response res = sender.RecvPacket;

			// Gold before the sale is kept so a newly opened result window can show the before and
			// after amounts. For example, 1000 before and a total_gold of 1500 gives 1000 and
			// 1500.
			Int64 holdSellBefore = NUserInstance.sm_Instance.Gold;
			NUserInstance.sm_Instance.Gold = res.total_gold;

			List<NCardInstance> matList = new List<NCardInstance>();
			// Every requested seq is removed from the sell-info GUI, even one no longer in
			// TroopDic. Only cards that were found are withdrawn and collected for the result
			// window.
			for (int i = 0; i < sender.SendPacket.card_sell_list.Count; ++i)
			{
				NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(sender.SendPacket.card_sell_list[i]);
				if (cardInst != null)
				{
					matList.Add(cardInst);
					NCardTroopInven.sm_Instance.TroopDic.Withdraw(cardInst);
				}

				if (NHeroSellInfoGui.sm_Instance != null)
				{
					NHeroSellInfoGui.sm_Instance.RemoveSellHeroInfo(sender.SendPacket.card_sell_list[i]);
				}
			}

			if (NHeroDeckInvenGui.sm_Instance != null)
			{
				NHeroDeckInvenGui.sm_Instance.UpdateGui();
			}

			if (NHeroDeckInvenGui.sm_Instance != null)
			{
				NHeroDeckInvenGui.sm_Instance.RePosition();
			}

			if (NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

			NPopupMessageBoxScreenCover.ClosePopupMessageBox();

			// open sell result gui
			if (NSellRewardGui.sm_Instance == null)
			{
				if (NManagerBase.sm_BaseInstance != null)
				{
					// A new result window gets both the old and the new gold. An existing one,
					// from an earlier batch, gets only the new total. The sold cards are added to
					// it either way.
					UnityEngine.GameObject sellRewardObj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/etc/NSellRewardGui.prefab");
					if (sellRewardObj != null)
					{
						NSellRewardGui sellRewardGui = sellRewardObj.GetComponent<NSellRewardGui>();
						if (sellRewardGui != null)
						{
							sellRewardGui.UpdateSellItemResult(holdSellBefore, NUserInstance.sm_Instance.Gold);
							sellRewardGui.AddMat(matList);
						}
					}
				}
			}
			else
			{
				NSellRewardGui.sm_Instance.UpdateSellItemResult(NUserInstance.sm_Instance.Gold);
				NSellRewardGui.sm_Instance.AddMat(matList);
			}

			// sendPacket size가 0이 아니라면 판매 아이템 전송을 더 하자~.
			if (NHeroSellInfoGui.sm_Instance != null)
			{
				// Chaining works like this: while the sell-info GUI still has a selection,
				// StartCardSell sends the next request, and that request's callback comes back
				// here.
				if (NHeroSellInfoGui.sm_Instance.IsEmptySelect() == false)
				{
					NHeroSellInfoGui.sm_Instance.StartCardSell();
				}
			}

		}, null);

		yield return null;
	}

	/// <summary>
	/// Decomposes one batch of cards. Rewards are applied and the cards are withdrawn. The
	/// decomposition GUI then either starts the next batch or, when nothing is left selected, opens
	/// the collected rewards. On failure only the screen-cover popup is closed.
	/// </summary>
	public IEnumerator Process_CardDeCombine(List<UInt64> HeroSeqList)
	{
		WebPacket.CardDeCombine sender = new WebPacket.CardDeCombine();
		sender.IsScreenCover = false;
		sender.SendPacket.cardSeqList.AddRange(HeroSeqList);
		sender.Send(() =>
		{
			WebPacket.CardDeCombine.Response res = sender.RecvPacket;

			// Rewards are applied before the cards are withdrawn. The packages list may be
			// null, so it is checked before use here as well as later.
			if (res.packages != null && res.packages.Count > 0)
			{
				NUserInstance.ApplyRewardDatas(res.packages.ToArray());
			}
			for (int i = 0; i < sender.SendPacket.cardSeqList.Count; ++i)
			{
				NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(sender.SendPacket.cardSeqList[i]);
				if (cardInst != null)
				{
					NCardTroopInven.sm_Instance.TroopDic.Withdraw(cardInst);
				}

				if (NHeroDecompositionGui.sm_Instance != null)
				{
					// The GUI entry is removed for every requested seq, whether or not the card
					// was still in TroopDic.
					NHeroDecompositionGui.sm_Instance.RemoveDecompositionHeroInfo(sender.SendPacket.cardSeqList[i]);
				}
			}

			if (NHeroDeckInvenGui.sm_Instance != null)
			{
				NHeroDeckInvenGui.sm_Instance.UpdateGui();
			}

			if (NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

			NPopupMessageBoxScreenCover.ClosePopupMessageBox();

			// 분해가 완료 되었다면, 선택된 카드가 아따나? 리턴해주자~!
			if (NHeroDecompositionGui.sm_Instance != null)
			{
				if (res.packages != null && res.packages.Count > 0)
				{
					// Each batch's packages are added to the GUI's reward list before OpenReward,
					// so the last batch shows the rewards of every batch that reached this point.
					NHeroDecompositionGui.sm_Instance.AddReward(res.packages);
				}
				
				if (NHeroDecompositionGui.sm_Instance.IsEmptySelect() == false)
				{
					NHeroDecompositionGui.sm_Instance.StartCardDecomposition();
				}
				else
				{
					NHeroDecompositionGui.sm_Instance.OpenReward();
				}
			}
		}, () =>
		{
			NPopupMessageBoxScreenCover.ClosePopupMessageBox();
		});

		yield return null;
	}

	/// <summary>
	/// Changes the leader card. The response is not read. The new master is looked up by the
	/// new_card_seq that was sent, and if that card is not in the local inventory only an error box
	/// is shown.
	/// </summary>
	public IEnumerator Process_CardMasterChange(UInt64 old_card_seq, UInt64 new_card_seq)
	{
		WebPacket.CardMasterChange sender = new WebPacket.CardMasterChange();
		sender.SendPacket.old_card_seq = old_card_seq;
		sender.SendPacket.new_card_seq = new_card_seq;

		sender.Send(() =>
		{
			NCardInstance new_master_card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(sender.SendPacket.new_card_seq);
			if (new_master_card != null)
			{
				// MasterCardInst is replaced before the ability and GUI refreshes, which all read
				// the current master.
				NUserInstance.sm_Instance.MasterCardInst = new_master_card;

                if (NHeroManager.sm_Instance != null && NHeroManager.sm_Instance.PlayerDetail != null)
				{
					NHeroManager.sm_Instance.PlayerDetail.m_Ability.BuildAbility(NHeroManager.sm_Instance.PlayerDetail.CardInst);
				}

				if (NRtHeroManager.sm_RtInstance != null)
				{
					NRtHeroManager.sm_RtInstance.UpdateDeckAbility();
				}

				if (NSceneDetailRootGui.sm_Instance != null)
				{
					NSceneDetailRootGui.sm_Instance.UpdateGui();
				}

				if (NSceneHeroRootGui.sm_Instance != null)
				{
					NSceneHeroRootGui.sm_Instance.UpdateGui();
				}

				// NHeroDeckInvenGui.cs의 NUserInstance.sm_Instance.MasterCardInst.Card_Seq != inst.Card_Seq로 Sort하므로.
				if (NHeroDeckInvenGui.sm_Instance != null)
				{
					NHeroDeckInvenGui.sm_Instance.UpdateHeroDeckInvenBySession();
				}

				if (NHeroDetailInfoGui.sm_Instance != null)
				{
					NHeroDetailInfoGui.sm_Instance.UpdateDetailAbility();
				}

				//NSceneHeroRootGui 이면 변경됨 1.23함수 노출 해제함.
				if(NSceneHeroRootGui.sm_Instance)
					NNotice.OpenNotice(NUtil.Localize("Message_Change_Leader"));
			}
			else
			{
				NOkMessageBox.OpenMessageBox( NUtil.Localize("Label_Common_Notify"), "leader chage error.", null, string.Empty);
			}

		}, null);

		yield return null;
	}

	/// <summary>
	/// Promotes a card by consuming one material card and optional keep items. It copies the
	/// promoted card's new index, exp, promotion, transcendence and enhance point from the
	/// response.
	/// </summary>
	public IEnumerator Process_CardPromote(string card_seq, string mat_card_seq, List<NetUseMaterial> keepitem_list)
	{
		WebPacket.CardPromote sender = new WebPacket.CardPromote();
		sender.SendPacket.card_seq = Convert.ToUInt64(card_seq);
		sender.SendPacket.mat_card_seq = Convert.ToUInt64(mat_card_seq);
		sender.SendPacket.keepitem_list = keepitem_list;
		sender.Send(() =>
		{
			WebPacket.CardPromote.Response res = sender.RecvPacket;
			NUserInstance.sm_Instance.Gold = res.after_gold;
			int addTier = 0;
			
			if (res.promote_card != null)
			{
				NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(res.promote_card.card_seq);
				if (cardInst != null)
				{
                    cardInst.BaseInfo.card_index = res.promote_card.card_index;
					// CardData is looked up again for the new card_index before GetCardGrade is
					// used below. Level is computed last, from that grade, the new exp and
					// m_CardTranscendence.
					cardInst.CardData = NDataManager.sm_Instance.FindCardData(cardInst.BaseInfo.card_index);

					cardInst.BaseInfo.card_exp = res.promote_card.card_exp;
					cardInst.BaseInfo.card_promotion = (Byte)res.promote_card.card_promotion;
					cardInst.BaseInfo.card_transcendence = (Byte)res.promote_card.card_transcendence;
					cardInst.SetEnchancePoint((int)res.promote_card.card_enhance_point);
					cardInst.Level = NDataManager.GetCardLevel(cardInst.GetCardGrade(), res.promote_card.card_exp, cardInst.m_CardTranscendence);

					if (NUserInstance.sm_Instance != null)
					{
						// UpdateExistedCard is given the instance after all of its fields are
						// rewritten.
						NUserInstance.sm_Instance.UpdateExistedCard(cardInst);
					}
					
					if (NUserInstance.sm_Instance.MasterCardInst != null && NUserInstance.sm_Instance.MasterCardInst.Card_Seq == cardInst.Card_Seq)
						NUserInstance.sm_Instance.MasterCardInst = cardInst;

                    if (NAchieveInven.sm_Instance != null)
                        NAchieveInven.sm_Instance.UpdateAchieveCondition(NAchieveDetailType.Deck_Strength, 0, 1);

                    //HeroPromote
					if( NConstantsCS.Chat.BROADCAST_HERO_GRADE <= cardInst.GetCardGrade())
						NChatManager.Broadcast_Chat( NBroadcastChatWay.Evolution, NChatType.GainCard, res.promote_card.card_index );

					if(cardInst.GetCardGrade() == 6)
						addTier = 1;
				}

				// Only set when the promoted card was found in the local inventory.
				if (cardInst != null)
					sm_Session.SelectCardGuid = cardInst.m_CardGuid;
			}

			// 합성에 사용하는 메테리얼 카드 인벤토리에서 제거
			NCardInstance matInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(mat_card_seq);
			if (matInst != null)
			{
				NCardTroopInven.sm_Instance.TroopDic.Withdraw(matInst);
			}
			

			if (NHeroDeckInvenGui.sm_Instance != null)
			{
				NHeroDeckInvenGui.sm_Instance.UpdateGui();
			}

			if(sender.SendPacket.keepitem_list != null)
			{
				for (int i = 0; i < sender.SendPacket.keepitem_list.Count; i++)
				{
					// Each keep item is removed by its UseCount through NItemInven.RemoveItem.
					NItemInven.sm_Instance.RemoveItem( sender.SendPacket.keepitem_list[i].ItemSeq, (int)sender.SendPacket.keepitem_list[i].UseCount );
				}
			}

			if (NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

            if (NPromoteManager.sm_Instance)
            {
                NPromoteManager.sm_Instance.ChangeToPromotePresent();
            }

		}, null);

		yield return null;
	}

	/// <summary>
	/// Composes a base and a material card into a result card. The result is added through
	/// ApplyRewardCard, then both input cards are withdrawn, and an optional free item is consumed.
	/// </summary>
	public IEnumerator Process_CardCompose(string card_seq, string mat_card_seq, NetUseMaterial freeitem)
	{
		WebPacket.CardCompose sender = new WebPacket.CardCompose();
		sender.SendPacket.base_card_seq = Convert.ToUInt64(card_seq);
		sender.SendPacket.material_card_seq = Convert.ToUInt64(mat_card_seq);
		sender.SendPacket.freeitem = freeitem;
		sender.Send(() =>
		{
			WebPacket.CardCompose.Response res = sender.RecvPacket;
			NUserInstance.sm_Instance.Gold = res.after_gold;

			int addTier = 0;
			// 합성 보상으로 받은 카드 세팅
			if (res.result_card_info != null)
			{
				// The result card is added before the lookup below, which needs it in TroopDic to
				// select it and check its grade.
				NUserInstance.ApplyRewardCard(res.result_card_info);

				NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(res.result_card_info.card_seq);
				if (cardInst != null)
				{
					sm_Session.SelectCardGuid = cardInst.m_CardGuid;

                    if (NAchieveInven.sm_Instance != null)
                        NAchieveInven.sm_Instance.UpdateAchieveCondition(NAchieveDetailType.Deck_Strength, 0, 1);

					if(NConstantsCS.Chat.BROADCAST_HERO_GRADE <= cardInst.GetCardGrade())
						NChatManager.Broadcast_Chat( NBroadcastChatWay.Compose, NChatType.GainCard, res.result_card_info.card_index );


					if(cardInst.GetCardGrade() == 6)
						addTier = 1;
				}
			}

			// 합성에 사용하는 베이스 카드 인벤토리에서 제거
            NCardInstance baseInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(sender.SendPacket.base_card_seq);
            if (baseInst != null)
            {
                NCardTroopInven.sm_Instance.TroopDic.Withdraw(baseInst);
            }

			// 합성에 사용하는 메테리얼 카드 인벤토리에서 제거
			NCardInstance matInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(sender.SendPacket.material_card_seq);
			if (matInst != null)
			{
				NCardTroopInven.sm_Instance.TroopDic.Withdraw(matInst);
			}

			if (NHeroDeckInvenGui.sm_Instance != null)
			{
				NHeroDeckInvenGui.sm_Instance.UpdateGui();
			}

			// 합성에 사용했던 아이템 제거
			if (sender.SendPacket.freeitem != null)
			{
				NItemInven.sm_Instance.RemoveItem(sender.SendPacket.freeitem.ItemSeq, (int)sender.SendPacket.freeitem.UseCount);
			}

			if (NCardTroopInven.sm_Instance != null)
			{
				// The compose direction type is set to 0 for a normal compose. The retry path sets
				// it to 1 before its own presentation starts.
				NCardTroopInven.sm_Instance.m_CardComposeDiretionType = 0;
			}

			if (NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

			if (NHeroComposeManager.sm_Instance)
			{
				NHeroComposeManager.sm_Instance.ChangeToComposeDirection();
			}

		}, null);

		yield return null;
	}

	/// <summary>
	/// Retries a compose on an existing card and spends diamonds. The new card from the response is
	/// placed and marked new, and the retried card becomes the only entry in m_SelectCardInstList
	/// before it is withdrawn.
	/// </summary>
	public IEnumerator Process_CardComposeRetry(NCardInstance cardInst)
	{
		WebPacket.CardComposeRetry sender = new WebPacket.CardComposeRetry();
		// UseReTry is turned off for this request only.
		sender.UseReTry = false;
		sender.SendPacket.cardSeq = cardInst.Card_Seq;
		sender.SendPacket.cardIndex = cardInst.m_CardIndex;
		sender.Send(() =>
		{
			WebPacket.CardComposeRetry.Response res = sender.RecvPacket;
			// Diamond is set to the server's after_diamond total.
			NUserInstance.sm_Instance.Diamond = res.after_diamond;

			if (res.result_card_info != null)
			{
				// The result card is placed directly with PlacementCard rather than through
				// ApplyRewardCard as in a normal compose.
				NCardTroopInven.sm_Instance.TroopDic.PlacementCard(res.result_card_info);

				NCardInstance newCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(res.result_card_info.card_seq);
				if (newCardInst != null)
				{
					newCardInst.newCard = true;
					sm_Session.SelectCardGuid = newCardInst.m_CardGuid;

					if (NUserInstance.sm_Instance != null)
					{
						NUserInstance.sm_Instance.UpdateExistedCard(newCardInst);
					}

                    if (NAchieveInven.sm_Instance != null)
                        NAchieveInven.sm_Instance.UpdateAchieveCondition(NAchieveDetailType.Deck_Strength, 0, 1);

					if(NConstantsCS.Chat.BROADCAST_HERO_GRADE <= newCardInst.GetCardGrade())
						NChatManager.Broadcast_Chat( NBroadcastChatWay.Compose, NChatType.GainCard, res.result_card_info.card_index );
				}
			}

			//Clear Session
			if (m_SelectCardInstList != null)
			{
				m_SelectCardInstList.Clear();	
				// The retried card is stored in the selection list before being withdrawn by guid,
				// so the list still refers to it after it leaves TroopDic.
				m_SelectCardInstList.Add(cardInst);

				//Remove Instance
				NCardTroopInven.sm_Instance.TroopDic.Withdraw(cardInst.CardGuid);
			}

			if (NHeroDeckInvenGui.sm_Instance != null)
			{
				NHeroDeckInvenGui.sm_Instance.UpdateGui();
			}

			if (NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

			if (NCardTroopInven.sm_Instance != null)
			{
				// The value 1 marks the retry path, in contrast to the 0 set by
				// Process_CardCompose.
				NCardTroopInven.sm_Instance.m_CardComposeDiretionType = 1;
			}

			if (NHeroComposeDirectionManager.sm_Instance)
			{
				NHeroComposeDirectionManager.sm_Instance.ChangeToCardComposeReTry();
			}
			
		}, null);

		yield return null;
	}

}
