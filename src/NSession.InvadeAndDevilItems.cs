/*
 * Client-side handlers for several server requests: invade-mode resource extraction, mine and
 * defence-weapon enhancement, weapon troop slots, item combining, item enhance points, the devil
 * crystal contract, cancel and enhance, skill extraction and item buff reset. Each coroutine fills
 * a WebPacket request from its arguments or from session state, passes a callback to
 * pk.Send.Invoke and then yields once. The callback reads pk.RecvPacket and copies the server's
 * totals (gold, ruby, levels, enhance points) into shared singletons such as NUserInstance,
 * NInvadeInven, NItemInven and NCardTroopInven. Once that data is updated, it refreshes whichever
 * GUI singletons are open, each behind its own null check, and shows a notice or a result dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public partial class NSession : MonoBehaviour
{
	/// <summary>
	/// Sends counts of gold, gold bars, mithril and seals to exchange, each turned into an ore
	/// amount through its InvadeDefine exchange rate, and then stores the server's ore balance and
	/// mining count.
	/// </summary>
	public IEnumerator Process_InvadeResourceExtraction(uint use_cnt, uint toGold, uint toGoldBar, uint toMithril, uint toSeal)
	{
		WebPacket.InvadeResourceExtraction pk = new WebPacket.InvadeResourceExtraction();
		pk.SendPacket.use_cnt = use_cnt;
		// Each product is truncated to a whole number on its own line; for instance, a count of 3
		// at a rate of 2.5 sends 7, not 7.5.
		pk.SendPacket.consume_to_gold = (uint)((float)toGold * NConstantsCS.InvadeDefine.GOLD_EXCHANGE);
		pk.SendPacket.consume_to_goldbar = (uint)((float)toGoldBar * NConstantsCS.InvadeDefine.GOLD_BAR_EXCHANGE);
		pk.SendPacket.consume_to_mithril = (uint)((float)toMithril * NConstantsCS.InvadeDefine.MITHRIL_EXCHANGE);
		pk.SendPacket.consume_to_seal = (uint)((float)toSeal * NConstantsCS.InvadeDefine.SEAL_EXCHANGE);

		pk.Send.Invoke(delegate
		{
			WebPacket.InvadeResourceExtraction.Response rp = pk.RecvPacket;

			// The ore update runs only if the invade inventory exists; rewards below are still
			// applied when it is missing.
			if (NInvadeInven.sm_Instance != null)
			{
				NInvadeInven.sm_Instance.m_Gold_Ore = rp.po_gold_ore;
				NInvadeInven.sm_Instance.m_MiningCount = rp.po_mining_cnt;

				// The local gather total adds the four float products and truncates once, so it
				// can differ from the sum of the sent fields: with two products of 0.5 each, both
				// sent fields are 0 while the total grows by 1.
				uint nTotalAmount = (uint)((float)toGold * NConstantsCS.InvadeDefine.GOLD_EXCHANGE +
									(float)toGoldBar * NConstantsCS.InvadeDefine.GOLD_BAR_EXCHANGE +
									(float)toMithril * NConstantsCS.InvadeDefine.MITHRIL_EXCHANGE +
									(float)toSeal * NConstantsCS.InvadeDefine.SEAL_EXCHANGE);
				NInvadeInven.sm_Instance.m_TotalGatherGoldOreCount += nTotalAmount;
			}

			NetRewardData[] rewardData = rp.packages.ToArray();
			NUserInstance.ApplyRewardDatas(rewardData);

			if (NSceneInvadeRootGui.sm_Instance != null && NSceneInvadeRootGui.sm_Instance.m_InvadeInfoGui != null)
			{
				NSceneInvadeRootGui.sm_Instance.m_InvadeInfoGui.UpdateGui();
			}
			if (NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

			if (NSceneInvadeRootGui.sm_Instance != null && NSceneInvadeRootGui.sm_Instance.InvadeGaterDlg != null)
			{
				NSceneInvadeRootGui.sm_Instance.InvadeGaterDlg.OnClick_Close();
			}

			// The notice is formatted with the raw counts the caller passed in, not with the
			// converted ore amounts that were sent.
			NNotice.OpenNotice(string.Format(NUtil.Localize("Invade_ResourceExtraction"),
				toGold,
				toGoldBar,
				toMithril,
				toSeal));
		});

		yield return null;
	}

	public IEnumerator Process_InvadeMineEnhance(int enchant_num)
	{
		WebPacket.InvadeMineEnhance pk = new WebPacket.InvadeMineEnhance();
		// The cast to byte keeps only the low 8 bits, so an argument of 256 would go out as 0.
		pk.SendPacket.enhance_num = (byte)enchant_num;

		pk.Send.Invoke(delegate
		{
			WebPacket.InvadeMineEnhance.Response rp = pk.RecvPacket;

			if (NUserInstance.sm_Instance != null)
			{
				// Gold and the mine enhance level are replaced with the server's totals, not
				// adjusted locally.
				NUserInstance.sm_Instance.Gold = rp.po_gold;
			}

			if (NInvadeInven.sm_Instance != null)
			{
				NInvadeInven.sm_Instance.m_MineEnhance = rp.po_mine_enhance;
			}

			if (NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}
			if (NPanelInvadeGatheEnhanceDlg.sm_Instance)
			{
				NPanelInvadeGatheEnhanceDlg.sm_Instance.UpdateInvadeGatheEnhanceDlg();
			}

			// 인베이드 정보창 업데이트
			if (NSceneInvadeRootGui.sm_Instance != null && NSceneInvadeRootGui.sm_Instance.m_InvadeInfoGui != null)
			{
				NSceneInvadeRootGui.sm_Instance.m_InvadeInfoGui.UpdateGui();
			}

			NNotice.OpenNotice(string.Format(NUtil.Localize("Fomat_Invade_Mine_Study_Complete"), rp.po_mine_enhance));
		});

		yield return null;
	}

	/// <summary>
	/// Upgrades one defence weapon: enchant_type selects level-up, enchant or evolution, and
	/// matList names the materials to consume.
	/// </summary>
	public IEnumerator Process_InvadeWeaponEnhance(NInvadeDefenceToolData invadeDefenceData, int enchant_type, int enchant_num, int is_ruby, List<NetUseMaterial> matList = null)
	{
		WebPacket.InvadeWeaponEnhance pk = new WebPacket.InvadeWeaponEnhance();
		pk.SendPacket.weapon_index = (uint)invadeDefenceData.m_Index;
		pk.SendPacket.enhance_type = (byte)enchant_type;
		pk.SendPacket.enhance_num = (byte)enchant_num;
		// Because the list is cleared first, a null matList sends an empty list; a non-null one
		// replaces the field with the caller's own list object, which the callback later reads to
		// remove the used items.
		pk.SendPacket.matList.Clear();
		if (null != matList)
		{
			pk.SendPacket.matList = matList;
		}
		pk.SendPacket.is_ruby = (byte)is_ruby;

		pk.Send.Invoke(delegate
		{
			WebPacket.InvadeWeaponEnhance.Response rp = pk.RecvPacket;

			// Ruby and gold are both overwritten from the response, whatever is_ruby was.
			if (NUserInstance.sm_Instance != null)
			{
				NUserInstance.sm_Instance.Ruby = rp.po_ruby;
			}
			if (NUserInstance.sm_Instance != null)
			{
				NUserInstance.sm_Instance.Gold = rp.po_gold;
			}

			// Only the first weapon whose index matches receives the server's level, enhance and
			// evolve values, because break ends the search there.
			foreach (NetInvadeWeapon wep in NInvadeInven.sm_Instance.WeaponList)
			{
				if (wep.weapon_idx == invadeDefenceData.m_Index)
				{
					wep.lv = rp.po_lv;
					wep.enhance = rp.po_weapon_enhance;
					wep.evolve = rp.po_evolve;
					break;
				}
			}

			// Each non-null material is removed by its ItemSeq and UseCount as sent, so the local
			// counts follow the request rather than the response.
			if (NItemInven.sm_Instance != null && pk.SendPacket.matList != null && pk.SendPacket.matList.Count > 0)
			{
				for (int i = 0; i < pk.SendPacket.matList.Count; ++i)
				{
					if (pk.SendPacket.matList[i] == null) continue;

					NItemInven.sm_Instance.RemoveItem(pk.SendPacket.matList[i].ItemSeq, (int)pk.SendPacket.matList[i].UseCount);
				}
			}

			if (NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

			// 인베이드 정보창 업데이트
			if (NSceneInvadeRootGui.sm_Instance != null)
			{
				NSceneInvadeRootGui.sm_Instance.UpdateTroopList();
			}

			if (NPanelInvadeDefenceToolDlg.sm_Instance != null)
				NPanelInvadeDefenceToolDlg.sm_Instance.UpdateWeaponEnchant(rp.po_lv, rp.po_weapon_enhance, rp.po_evolve);

			// No notice appears when the weapon has no card data; any enchant_type other than
			// LevelUp or Enchant falls through to the evolution text.
			NCardData cardData = invadeDefenceData.CardData;
			if (cardData != null)
			{
				if (enchant_type == (int)NConstantsCS.InvadeDefine.eINVADE_ENCHANT_TYPE.LevelUp)
				{
					NNotice.OpenNotice(string.Format(NUtil.Localize("Format_Invade_Defence_LevelUp"), cardData.GetCardNameNS()));
				}
				else if (enchant_type == (int)NConstantsCS.InvadeDefine.eINVADE_ENCHANT_TYPE.Enchant)
				{
					NNotice.OpenNotice(string.Format(NUtil.Localize("Format_Invade_Defence_Enchant"), cardData.GetCardNameNS()));
				}
				else
				{
					NNotice.OpenNotice(string.Format(NUtil.Localize("Format_Invade_Defence_Evolution"), cardData.GetCardNameNS()));
				}
			}
		});

		yield return null;
	}

	public IEnumerator Process_InvadeWeaponTroopChange(int weapon_index, NTroopsNo troop_num, byte slot)
	{

		WebPacket.InvadeWeaponTroopChange pk = new WebPacket.InvadeWeaponTroopChange();
		pk.SendPacket.weapon_index = (uint)weapon_index;
		pk.SendPacket.troop_num = (byte)troop_num;
		pk.SendPacket.troop_slot = slot;

		pk.Send.Invoke(delegate
		{
			WebPacket.InvadeWeaponTroopChange.Response rp = pk.RecvPacket;

			if (NInvadeInven.sm_Instance)
			{
				// The local deck slot is set from the arguments that were sent; no field of the
				// response is used here.
				NInvadeInven.sm_Instance.SetDefenceToolDeckSlot(weapon_index, troop_num, slot);
			}

			if (NPanelInvadeDefenceToolDlg.sm_Instance != null)
			{
				NPanelInvadeDefenceToolDlg.sm_Instance.OnClick_Close();
			}

			if (NSceneInvadeRootGui.sm_Instance)
			{
				NSceneInvadeRootGui.sm_Instance.UpdateModeGui();
			}

		});

		yield return null;
	}

	public IEnumerator Process_ItemCombine2(uint make_cnt, uint itemcombine_index, List<NetUseMaterial> material_item_list)
	{
		WebPacket.ItemCombine2 pk = new WebPacket.ItemCombine2();
		pk.UseReTry = false;
		pk.SendPacket.make_cnt = make_cnt;
		pk.SendPacket.itemcombine_index = itemcombine_index;
		pk.SendPacket.material_item_list = material_item_list;
		pk.Send.Invoke(delegate
		{
			WebPacket.ItemCombine2.Response rp = pk.RecvPacket;

			NUserInstance.sm_Instance.Gold = rp.after_gold;

			string[] mat_seqes = null, mat_counts = null;
			// The response lists the consumed materials as two comma-separated strings that pair
			// up by position: "11,12" with "3,0" leads to UpdateItemCount("11", 3) and
			// UpdateItemCount("12", 0).
			if (!string.IsNullOrEmpty(rp.mat_m_item_seq))
				mat_seqes = rp.mat_m_item_seq.Split(',');
			if (!string.IsNullOrEmpty(rp.mat_m_item_count))
				mat_counts = rp.mat_m_item_count.Split(',');

			// If either string is missing, or the lengths differ (say two seqs and one count), no
			// material count is updated at all; when the lists match, an empty entry skips only
			// its own position.
			if (mat_seqes != null && mat_counts != null && mat_seqes.Length == mat_counts.Length)
			{
				for (int i = 0; i < mat_seqes.Length; ++i)
				{
					if (string.IsNullOrEmpty(mat_seqes[i]) || string.IsNullOrEmpty(mat_counts[i]))
						continue;

					NItemInven.sm_Instance.UpdateItemCount(mat_seqes[i], NEncoder.StrToInt32(mat_counts[i]));
				}
			}

			if (rp.packages != null)
				NUserInstance.ApplyRewardDatas(rp.packages.ToArray());

			if (NItemInven.sm_Instance != null)
				NItemInven.sm_Instance.UpdateItemCombinePossibleList();
			if (NSceneLobbyRootGui.sm_Instance != null)
				NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();

			// 조합 성공시 처리
			if (NSceneItemMakeRootGuiV3.sm_Instance != null)
			{
				NSceneItemMakeRootGuiV3.sm_Instance.UpdateCombineDataSort();
				NSceneItemMakeRootGuiV3.sm_Instance.RefreshLastCombineData();
				NSceneItemMakeRootGuiV3.sm_Instance.UpdatePossibleCombineCategory();

				// The result direction starts with the packages that were already applied to the
				// user, and the selected materials are cleared only after it starts.
				NSceneItemMakeRootGuiV3.sm_Instance.OnStart_Direct(rp.packages);
				NSceneItemMakeRootGuiV3.sm_Instance.ClearNetUserMat();
			}

			if (NPanelTopMenu.sm_Instance != null)
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();

			if (NPanelItemInvenGui.sm_Instance)
				NPanelItemInvenGui.sm_Instance.UpdateItemInvenGuiBySession();
		}, delegate
		{
			// This second callback never reads the response; it only drops the chosen materials
			// and sets SendDirty on the item-make GUI.
			if (NSceneItemMakeRootGuiV3.sm_Instance)
			{
				NSceneItemMakeRootGuiV3.sm_Instance.ClearNetUserMat();
				NSceneItemMakeRootGuiV3.sm_Instance.SendDirty = true;
			}
		});
		yield return null;
	}

	public IEnumerator Process_ItemEnhancePoint()
	{
		// With no material selected, nothing is sent and the coroutine ends without yielding a
		// frame.
		if (m_SelectItemInstList.Count <= 0)
			yield break;

		WebPacket.ItemEnhancePoint pk = new WebPacket.ItemEnhancePoint();
		pk.SendPacket.base_item_seq = Convert.ToUInt64(m_SelectItemGuid);
		// Materials are capped at MAX_ITEM_ENHANCE_METERIAL_CNT: selections past that index are
		// ignored, and null slots are skipped so the sent list has no gaps.
		pk.SendPacket.material_item_seq = new List<ulong>((int)NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_METERIAL_CNT);
		for (int i = 0; i < NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_METERIAL_CNT; ++i)
		{
			if (i < m_SelectItemInstList.Count && m_SelectItemInstList[i] != null)
				pk.SendPacket.material_item_seq.Add(Convert.ToUInt64(m_SelectItemInstList[i].m_ItemGuid));
		}

		pk.Send.Invoke(delegate
		{
			WebPacket.ItemEnhancePoint.Response rp = pk.RecvPacket;

			NUserInstance.sm_Instance.Gold = rp.after_gold;
			if (NPanelTopMenu.sm_Instance)
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();


			// 업데이트
			NItemInstance itemInst = NItemInven.sm_Instance.FindItemInst(pk.SendPacket.base_item_seq);
			// The base item is looked up in the item inventory by the sent seq first, then among
			// hero troop items by the session's m_SelectItemGuid as it stands when the response
			// arrives.
			if (itemInst == null)
				itemInst = NCardTroopInven.sm_Instance.FindItemInst(sm_Session.m_SelectItemGuid);

			// The item keeps its current grade and takes the enhance point from the server.
			if (itemInst != null)
				itemInst.SetEnchancePoint(itemInst.GetItemGrade(), rp.enchance_point);

			uint usedMat = 0;
			// A seq of 0 counts as no material; since a ulong never prints as an empty string,
			// that is the only entry skipped.
			foreach (ulong matInstGuid in pk.SendPacket.material_item_seq)
			{
				string sMatInstGuid = matInstGuid.ToString();
				if (!string.IsNullOrEmpty(sMatInstGuid) && !string.Equals(sMatInstGuid, "0"))
				{
					usedMat++;
					NItemInven.sm_Instance.RemoveItem(sMatInstGuid);
				}
			}

			if (NSceneItemEnhanceRootGui.sm_Instance != null)
			{
				NSceneItemEnhanceRootGui.sm_Instance.m_EnhanceProcess = true;
				NSceneItemEnhanceRootGui.sm_Instance.RefreshGui();
				NSceneItemEnhanceRootGui.sm_Instance.OnStart_Direct();
			}

			if (NPanelTopMenu.sm_Instance != null)
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();

			if (NPanelItemInvenGui.sm_Instance)
				NPanelItemInvenGui.sm_Instance.UpdateItemInvenGuiBySession();
		});
		yield return null;
	}

	public IEnumerator Process_DevilItemContract(string cardGuid, string itemGuid)
	{
		WebPacket.ItemDevilContract pk = new WebPacket.ItemDevilContract();
		pk.SendPacket.card_seq = Convert.ToUInt64(cardGuid);
		pk.SendPacket.item_seq = Convert.ToUInt64(itemGuid);
		pk.Send.Invoke(delegate
		{
			WebPacket.ItemDevilContract.Response rp = pk.RecvPacket;

			// The item leaves the item inventory first; below, it is equipped onto the card only
			// when both the item and the card are found.
			NItemInstance itemInst = NItemInven.sm_Instance.FindItemInst(itemGuid);
			if (itemInst != null)
			{
				NItemInven.sm_Instance.RemoveItem(itemInst);
			}

			NCardInstance card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(cardGuid);
			NItemInstance prevItemInst = null;
			if (card != null && itemInst != null)
			{
				// Whatever the card already wears in the same item type slot is unequipped so the
				// new item can take that slot.
				prevItemInst = card.GetEquipItem(itemInst.ItemData.m_ItemType);
			}
			if (prevItemInst != null)
			{
				card.UnEquip(prevItemInst);
			}

			if (card != null && itemInst != null)
			{
				// card_seq is set before EquipItem, so the item already records its owner when it
				// is equipped.
				itemInst.BaseInfo.card_seq = card.Card_Seq;
				card.EquipItem(itemInst, true);

				if (itemInst.ItemData != null && itemInst.ItemData.m_SkillData != null)
				{
					// The devil skill is attached only if the item has skill data, and it uses the
					// skill info the server returned.
					card.UpdateSkillInstance(NSKillInstType.Skill_Devil, itemInst.ItemData.m_SkillData, itemInst.ItemData, NCardSkillInfo.ConvertToNCardSkillInfo(rp.card_skill), null);
				}
			}

			NUserInstance.sm_Instance.Gold = rp.after_gold;

			if(NSceneDevilCrystalRootGui.sm_Instance != null)
			{
				// StartPresent(true) here pairs with StartPresent(false) in the cancel handler.
				NSceneDevilCrystalRootGui.sm_Instance.StartPresent(true);
			}

			if (NPanelTopMenu.sm_Instance != null)
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
		});
		yield return null;
	}

	public IEnumerator Process_DevilContractCancle(string cardGuid, List<NetUseMaterial> mat)
	{
		WebPacket.DevilContractCancle pk = new WebPacket.DevilContractCancle();
		pk.SendPacket.card_seq = Convert.ToUInt64(cardGuid);
		if (mat != null && mat.Count > 0)
		{
			// Materials are appended to the request's use_material list, which the callback later
			// walks to consume them locally.
			pk.SendPacket.use_material.AddRange(mat);
		}
		pk.Send.Invoke(delegate
		{
			WebPacket.DevilContractCancle.Response rp = pk.RecvPacket;

			if(NUserInstance.sm_Instance != null)
			{
				NUserInstance.sm_Instance.Ruby = rp.after_Ruby;
			}

			NCardInstance card = null;
			NItemInstance devilInst = null;
			if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
				card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(cardGuid);
			if (card != null)
			{
				// The devil skill is removed before the crystal is unequipped, and the crystal's
				// card_seq is reset to 0 so it no longer points at the card.
				card.RemoveSkillInstance(NSKillInstType.Skill_Devil);
				devilInst = card.GetEquipItem(NItemType.DevilCrystal);
				if (devilInst != null)
				{
					card.UnEquip(devilInst);
					if (devilInst.BaseInfo != null)
						devilInst.BaseInfo.card_seq = 0;
				}
			}

			// 소모한 각인석 아이템 삭제, 예외적으로 백업된 데빌서클의 재료는 업데이트 필요 없음.
			foreach (var items in pk.SendPacket.use_material)
			{
				if (items == null)
				{
					continue;
				}

				// 아이템 인벤에서 꺼내서 소모한 것이므로 주의
				NItemInstance tempItemInst = NItemInven.sm_Instance.FindItemInst(items.ItemSeq);
				if (tempItemInst != null)
				{
					// Each material's count drops by UseCount, and the item is removed at zero or
					// below: 5 minus 3 keeps 2, while 3 minus 3 removes it.
					tempItemInst.m_ItemCount -= (int)items.UseCount;
					if( tempItemInst.m_ItemCount <= 0 )
					{
						NItemInven.sm_Instance.RemoveItem(tempItemInst);
					}
				}
			}

			if (NItemInven.sm_Instance != null && devilInst != null)
			{
				// The unequipped crystal goes back into the item inventory only after the
				// materials have been consumed.
				NItemInven.sm_Instance.AddItemInst(devilInst);
			}

			if (NPanelItemInvenGui.sm_Instance != null)
			{
				NPanelItemInvenGui.sm_Instance.UpdateItemInvenGuiBySession();
			}

			if (NPanelTopMenu.sm_Instance != null)
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();

			if( NSceneDevilCrystalRootGui.sm_Instance != null )
			{
				NSceneDevilCrystalRootGui.sm_Instance.StartPresent(false);
			}

			if( NPanelItemInfoBaseGui.sm_Instance != null )
			{
				NPanelItemInfoBaseGui.sm_Instance.OnClick_Close();
			}
		});

		yield return null;
	}

	public IEnumerator Process_SkillExtraction(string cardGuid, List<NetUseMaterial> mat, ulong devil_key, bool isRuby)
	{
		WebPacket.SkillExtraction pk = new WebPacket.SkillExtraction();
		pk.SendPacket.base_card_seq = Convert.ToUInt64(cardGuid);
		pk.SendPacket.devil_item_seq = devil_key;
		pk.SendPacket.use_ruby_flag = isRuby;
		if (mat != null && mat.Count > 0)
		{
			pk.SendPacket.use_material.AddRange(mat);
		}
		pk.Send.Invoke(delegate
		{
			WebPacket.SkillExtraction.Response rp = pk.RecvPacket;

			if (NUserInstance.sm_Instance != null)
			{
				NUserInstance.sm_Instance.Ruby = rp.after_ruby;
			}

			NCardInstance card = null;
			if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
				card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(cardGuid);

			if (card != null)
			{
				// Every skill type in ExtractionTypes is reset to level 1 on the card; what was
				// extracted comes back as reward packages.
				for(int i = 0; i < (int)NConstants.ExtractionTypes.Length; ++i)
				{
					card.SetSkillLevel(NConstants.ExtractionTypes[i], 1);
				}
			}

			// 아이템 인벤에서 꺼내서 소모한 것이므로 주의
			foreach (var items in pk.SendPacket.use_material)
			{
				if (items == null)
				{
					continue;
				}

				// The same consumption rule as in the cancel handler applies: count minus
				// UseCount, with the item removed at zero or below.
				NItemInstance tempItemInst = NItemInven.sm_Instance.FindItemInst(items.ItemSeq);
				if (tempItemInst != null)
				{
					tempItemInst.m_ItemCount -= (int)items.UseCount;
					if (tempItemInst.m_ItemCount <= 0)
					{
						NItemInven.sm_Instance.RemoveItem(tempItemInst);
					}
				}
			}

			if (rp.package != null && rp.package.Count > 0)
			{
				NetRewardData[] receiveItems = rp.package.ToArray();
				NUserInstance.ApplyRewardDatas(receiveItems);

				NAchieveRewardResultDlg achieveDlg = null;
				if (NManagerBase.sm_BaseInstance != null)
				{
					// The result dialog is pushed only when packages exist, and it is filled only
					// if the prefab carries an NAchieveRewardResultDlg component.
					GameObject dlg = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/achievement/NAchieveRewardResultDlgPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);

					if (dlg != null)
						achieveDlg = dlg.GetComponent<NAchieveRewardResultDlg>();
				}

				if (achieveDlg != null)
				{
					achieveDlg.UpdateMessage(NUtil.Localize("SkillStone_Extraction_Complete"), NUtil.Localize("SkillStone_Extraction_Result"));
					achieveDlg.UpdateGui(rp.package);
				}
			}

			if (NPanelItemInvenGui.sm_Instance != null)
			{
				NPanelItemInvenGui.sm_Instance.UpdateItemInvenGuiBySession();
			}

			if (NPanelTopMenu.sm_Instance != null)
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();

			// The as cast gives null unless the hero GUI is the V3 type, and in that case the
			// skill panels are not refreshed.
			NSceneHeroV3RootGui heroGui = NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui;
			if (heroGui != null && heroGui.CurHeroDetailMenuGui != null &&
				heroGui.CurHeroDetailMenuGui.m_SkillInvenGui != null)
			{
				heroGui.CurHeroDetailMenuGui.m_SkillInvenGui.UpdateSkillInvenGui();
				heroGui.CurHeroDetailMenuGui.UpdateSkillExtra();
			}
		});
		yield return null;
	}

	public IEnumerator Process_ItemBuffReset(ulong item_seq, List<NetUseMaterial> mat )
	{
		WebPacket.ItemBuffReset pk = new WebPacket.ItemBuffReset();
		pk.SendPacket.ItemSeq = item_seq;
		if (mat != null && mat.Count > 0)
		{
			pk.SendPacket.use_material.AddRange(mat);
		}
		pk.Send.Invoke(delegate
		{
			WebPacket.ItemBuffReset.Response rp = pk.RecvPacket;

			NItemInstance itemInst = null;
			// Scrolls are consumed only when the item inventory exists; the target item is
			// searched there first and, if it is not found, among hero troop items by its seq as a
			// string.
			if (NItemInven.sm_Instance != null)
			{
				// 아이템 인벤에서 꺼내서 소모한 것이므로 주의
				// 초기화 시에는 주문서 소모만 담당
				foreach (var items in pk.SendPacket.use_material)
				{
					if (items == null)
					{
						continue;
					}

					NItemInstance tempItemInst = NItemInven.sm_Instance.FindItemInst(items.ItemSeq);
					if (tempItemInst != null)
					{
						tempItemInst.m_ItemCount -= (int)items.UseCount;
						if (tempItemInst.m_ItemCount <= 0)
						{
							NItemInven.sm_Instance.RemoveItem(tempItemInst);
						}
					}
				}

				itemInst = NItemInven.sm_Instance.FindItemInst(item_seq);
			}

			if(itemInst == null && NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
			{
				// 아이템 인벤에 없으면 영웅 인벤 검색 처리
				itemInst = NCardTroopInven.sm_Instance.TroopDic.FindItemInst(item_seq.ToString());
			}

			// Amplify point and buff list are reset only when BaseInfo exists, but the awaken
			// panel is refreshed whenever the item is found.
			if(itemInst != null)
			{
				// 버프 옵션 초기화 처리
				if (itemInst.BaseInfo != null)
				{
					itemInst.SetAmplifyPoint(0);	// 증폭 수치 초기화

					itemInst.BaseInfo.buffs = null;	// 버프목록 초기화
				}

				if( NpanelAwakenItemGui.sm_Instance != null )
				{
					NpanelAwakenItemGui.sm_Instance.UpdatePanelItemInfo(itemInst, 0);
					NpanelAwakenItemGui.sm_Instance.UpdateInitAmpInfo();
				}
			}
			 
			// 보상 정보가 있다면 보상 팝업 업데이트
			if (rp.packages != null && rp.packages.Count > 0)
			{
				NUserInstance.ApplyRewardDatas(rp.packages.ToArray());

				NAchieveRewardResultDlg achieveDlg = null;
				if (NManagerBase.sm_BaseInstance != null)
				{
					GameObject dlg = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/achievement/NAchieveRewardResultDlgPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);

					if (dlg != null)
						achieveDlg = dlg.GetComponent<NAchieveRewardResultDlg>();
				}

				if (achieveDlg != null)
				{
					achieveDlg.UpdateMessage(NUtil.Localize("Item_Amplify_Init_Complete"), NUtil.Localize("Item_Amplify_Init_Result"));
					achieveDlg.UpdateGui(rp.packages);
				}
			}

			// UI 업데이트
			if (NPanelItemInvenGui.sm_Instance != null)
			{
				NPanelItemInvenGui.sm_Instance.UpdateItemInvenGuiBySession();
			}

			if (NPanelTopMenu.sm_Instance != null)
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();

			if(NSceneItemRootGui.sm_Instance != null)
			{
				NSceneItemRootGui.sm_Instance.RefreshHeroInven();
			}

			// After the reset, abilities are rebuilt for the card at SelectCardGuid, both on the
			// player detail and on the in-scene player that FindPlayer returns for its Card_Seq.
			if (NRtHeroManager.sm_RtInstance &&
				NRtHeroManager.sm_RtInstance.PlayerDetail != null &&
				NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ability != null)
			{
				NCardInstance card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(SelectCardGuid);
				if (card != null)
				{
					NRtHeroManager.sm_RtInstance.PlayerDetail.m_Ability.BuildAbility(card);
					NPlayer playerInst = NRtHeroManager.sm_RtInstance.FindPlayer(card.Card_Seq);
					if (playerInst != null)
					{
						playerInst.m_Ability.BuildAbility(card);
					}
				}
			}

			if (NSceneHeroRootGui.sm_Instance)
			{
				NSceneHeroRootGui.sm_Instance.UpdateGui();
			}
		});
		yield return null;
	}



	public IEnumerator Process_ItemDevilEnhance(NItemInstance baseInst, NItemInstance matInst)
	{
		WebPacket.ItemDevilEnhance pk = new WebPacket.ItemDevilEnhance();
		// Both seqs are read from BaseInfo while the request is built, so both instances and their
		// BaseInfo must be non-null at this point.
		pk.SendPacket.base_item_seq = (ulong)baseInst.BaseInfo.item_seq;
		pk.SendPacket.material_item_seq = (ulong)matInst.BaseInfo.item_seq;

		pk.Send.Invoke(delegate
		{
			WebPacket.ItemDevilEnhance.Response rp = pk.RecvPacket;

			if (baseInst != null)
			{
				baseInst.SetEnchancePoint(baseInst.GetItemGrade(), (int)rp.item_enhance_point);
				// If the crystal is equipped, the wearer's skill instances are rebuilt so that
				// they pick up the new enhance point.
				if (string.IsNullOrEmpty(baseInst.m_EquipCardGuid) == false &&
					NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
				{
					NCardInstance card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(baseInst.m_EquipCardGuid);
					if (card != null)
					{
						card.BuildSkillInstance();
					}
				}
			}

			if (matInst != null)
			{
				// 완전 소모
				NItemInven.sm_Instance.RemoveItem(matInst);
			}

			if (NUserInstance.sm_Instance != null)
			{
				NUserInstance.sm_Instance.Gold = rp.after_gold;
			}

			if (NSceneDevilCrystalEnhanceRootGui.sm_Instance != null)
			{
				NSceneDevilCrystalEnhanceRootGui.sm_Instance.ClearMat();
				NSceneDevilCrystalEnhanceRootGui.sm_Instance.UpdateResult();
			}

			if (NPanelItemInvenGui.sm_Instance != null)
			{
				NPanelItemInvenGui.sm_Instance.UpdateItemInvenGuiBySession();
			}

			if (NPanelTopMenu.sm_Instance != null)
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
		});
		yield return null;
	}
}
