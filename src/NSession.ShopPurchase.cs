/*
 * Runs the client side of shop purchases and a ruby-for-gold exchange. The coroutines build
 * WebPacket requests, send them once and return after a single yield, so all results arrive
 * through the success and failure callbacks. Process_ShopRequestPurchaseID gets a market product
 * ID from the server and starts the in-app purchase. Process_ShopRequestPurchaseCheck asks the
 * server to verify an order, and when the pay notify is missing it retries through
 * Process_ShopRequestPurchaseCheckWaitTime, counting attempts in m_RalleTix_PurchaseCheckTryCnt.
 * The successful purchase paths copy the server's wealth totals into NUserInstance and then call
 * ShopPurchase, which applies rewards, picks a notice by scene stage and refreshes any open GUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security;
using System.Security.Cryptography;
using UnityEngine.Events;
using System.Xml.Serialization;
using Func = System.Func<object>;

public partial class NSession : MonoBehaviour
{
	/// <summary>
	/// Applies one purchase response to client state. Rewards and product data are applied first,
	/// then the NShopInven try lists are filled and broadcast, then a notice is shown for the
	/// current scene stage, and finally every open GUI singleton is refreshed. product_id is the
	/// server's ID and is used for lookups whenever productInst ends up null. bRestore only changes
	/// the UI where a branch checks it.
	/// </summary>
	public void ShopPurchase(uint product_id, NetShopInfo productInfo, NProductInstance productInst, List<NetRewardData> packages, List<NetEventInfo> eventInfo, bool bRestore)
	{
		// A null packages or eventInfo list stops everything, including the GUI refresh. Empty
		// lists pass through, but then no rewards are applied and nothing is broadcast.
		if (packages == null || eventInfo == null)
			return;

		// Buying a product whose attendance type is PackageDay7 removes the ATTENDENCE_7DAY_RUBY
		// entry from the package attendance list.
		NProductData productData = NDataManager.sm_Instance.FindProductData((int)product_id);
		if (productData != null)
		{
			NAttendanceData.NAttendanceType attendanceType = NShopPackageInven.sm_Instance.GetAttenceTypeFromProduct(productData);
			if (attendanceType == NAttendanceData.NAttendanceType.PackageDay7)
			{
				if (NShopPackageInven.sm_Instance != null)
					NShopPackageInven.sm_Instance.RemoveAttendenceList(NShopPackageInven.ATTENDENCE_7DAY_RUBY);
			}
		}

		if (packages.Count > 0)
		{
			// ApplyRewardDatas gets a copy of every entry as stored. The card and item loop below
			// skips null entries, but this call does not filter them.
			NUserInstance.ApplyRewardDatas(packages.ToArray());
		}

		if (productInfo != null)
		{
			// Updates the stored instance for this product in place, or inserts a new one keyed by
			// m_ProductIndex. The new instance is stored only when its ProductData resolves.
			NProductInstance nProductInst = NShopInven.sm_Instance.FindProductInst((int)productInfo.ProductId);
			if (nProductInst != null)
			{
				nProductInst.BaseInfo = productInfo;
			}
			else
			{
				NProductInstance newProductInst = new NProductInstance(productInfo);
				if (newProductInst.ProductData != null)
					NShopInven.sm_Instance.ProductInstMap[newProductInst.ProductData.m_ProductIndex] = newProductInst;
			}
		}

		if (productInfo != null)
		{
			// Replaces the caller's productInst with the instance now held in the shop map. If
			// that lookup finds nothing, productInst becomes null, and the stage branches below
			// then fall back to looking up product_id.
			productInst = NShopInven.sm_Instance.FindProductInst((int)productInfo.ProductId);
		}

		if (NEventInven.sm_Instance != null)
		{
			// Passes each event info to SetEventInfo in list order. This is skipped when the event
			// inventory does not exist.
			eventInfo.ForEach(NEventInven.sm_Instance.SetEventInfo);
		}

		if (NSceneShopRootGui.m_Instance != null && NShopInven.sm_Instance != null)
		{
			// The dirty flag is set just before the shop scene GUI updates, and only when that GUI
			// is open.
			NShopInven.sm_Instance.DirtyInfoFlag = true;
			NSceneShopRootGui.m_Instance.UpdateSceneShopRootGui();
		}

		// Appends to m_TryShopCards and m_TryShopItems. Only the CardInven and ItemInven reposits
		// are handled and other reposits are ignored. A card gets no count, while an item takes
		// RewardCount cast to int.
		foreach (NetRewardData data in packages)
		{
			if (data == null)
				continue;

			Debug.LogFormat("NetRewardData :", data.RewardReposit.ToString());
			switch (data.RewardReposit)
			{
				case NRewardReposit.CardInven:
					{
						NCardData cardData = null;
						if (NDataManager.sm_Instance != null)
							cardData = NDataManager.sm_Instance.FindCardData(data.RewardIndex);
						if (cardData != null && NShopInven.sm_Instance != null)
						{
							NCardInstance cardInstance = new NCardInstance(cardData);
							NShopInven.sm_Instance.m_TryShopCards.Add(cardInstance);
						}

					}
					break;
				case NRewardReposit.ItemInven:
					{
						NItemData itemData = null;
						if (NDataManager.sm_Instance != null)
							itemData = NDataManager.sm_Instance.FindItemData(data.RewardIndex);
						if (itemData != null && NShopInven.sm_Instance != null)
						{
							NItemInstance itemInstance = new NItemInstance(itemData);
							itemInstance.m_ItemCount = (int)data.RewardCount;
							NShopInven.sm_Instance.m_TryShopItems.Add(itemInstance);
						}
					}
					break;
			}
		}

		if (NShopInven.sm_Instance != null && packages.Count > 0)
		{
			// Cards take precedence over items when choosing the broadcast type. One entry gives
			// Shop and two or more give ShopTen, so 10 cards give ShopTen. If both lists are empty
			// the broadcast still goes out with None.
			NBroadcastChatWay broadcastType = NBroadcastChatWay.None;
			if (NShopInven.sm_Instance.m_TryShopCards.Count > 0)
			{
				broadcastType = NShopInven.sm_Instance.m_TryShopCards.Count == 1 ? NBroadcastChatWay.Shop : NBroadcastChatWay.ShopTen;
			}
			else if (NShopInven.sm_Instance.m_TryShopItems.Count > 0)
			{
				broadcastType = NShopInven.sm_Instance.m_TryShopItems.Count == 1 ? NBroadcastChatWay.Shop : NBroadcastChatWay.ShopTen;
			}
			NChatManager.Broadcast_Chat(broadcastType, packages.ToArray());
		}

		if (NManagerBase.sm_BaseInstance != null)
		{
			// The chat notice flag is cleared after the broadcast, whatever the stage.
			NManagerBase.sm_BaseInstance.IsChatNoticeView = false;
		}
		Debug.LogFormat("CurrentStage : ", sm_Session.CurrentStage.ToString());
		// Chooses the user notice by scene stage. Each branch reads the product from productInst
		// when it has one, and otherwise from product_id.
		switch (sm_Session.CurrentStage)
		{
			// In the lobby the product is always looked up by product_id. On restore, a message
			// box shows the restore success text and the post message separated by a blank line.
			// Otherwise a PackageDay7Event product gets the purchase-complete notice and every
			// other product gets the post notice.
			case NSceneStage.SceneStage_Lobby:
				NProductData pData = NDataManager.sm_Instance.FindProductData((int)product_id);
				if (pData != null)
				{
					string strNoti = string.Format(NUtil.Localize("Message_Shop_Send_Post"), pData.GetProductNameNS());
					Debug.Log(strNoti);

					if (bRestore)
					{
						string msg_content = string.Format("{0}\n\n{1}", NUtil.Localize("SystemMSG_ResotrePurchase_Success"), strNoti);
						NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), msg_content);
					}
					else
					{
						bool issueCard = false;
						if (productInst != null && productInst.ProductData != null)
						{
							NAttendanceData.NAttendanceType attendanceType = NShopPackageInven.sm_Instance.GetAttenceTypeFromProduct(productInst.ProductData);
							if (attendanceType == NAttendanceData.NAttendanceType.PackageDay7Event)
							{
								issueCard = true;
							}
						}

						if (issueCard)
						{
							NNotice.OpenNotice(string.Format(NUtil.Localize("Message_Shop_Purchase_Complete"), productInst.ProductData.GetProductNameNS()));
						}
						else
						{
							NNotice.OpenNotice(strNoti);
						}
					}
				}
				else
				{
					Debug.Log("Not Found ProductData");
				}

				// Runs even when the product lookup failed, so the restrict count for product_id
				// is still updated.
				NShopInven.sm_Instance.UpdateRestrictCount((int)product_id);
				break;
			// For the shop, guild and shop-package stages, a known productInst picks its text from
			// its shop page and ignores bRestore. Without productInst, the text is built from
			// product_id, and bRestore switches the notice to a message box.
			case NSceneStage.SceneStage_Shop:
			case NSceneStage.SceneStage_Guild:
			case NSceneStage.SceneStage_ShopPackage:
				if (productInst != null)
				{
					if (productInst.ProductData.m_ShopPage == NShopPage.ShopPage_Achievement)
					{
						NNotice.OpenNotice(string.Format(NUtil.Localize("Message_Shop_Purchase_Complete"), productInst.ProductData.GetProductNameNS()));
						Debug.Log(string.Format(NUtil.Localize("Message_Shop_Purchase_Complete"), productInst.ProductData.GetProductNameNS()));
					}
					else if (productInst.ProductData.m_ShopPage == NShopPage.ShopPage_Daily)
					{
						// The daily cost is the Min count of the first reward and stays 0 when
						// rewards are missing. The daily message needs cost > 0 and a DailyRuby or
						// DailyGold type, so a cost of 0 falls back to the purchase-complete text.
						int cost = 0;
						if (productInst.ProductData.m_RewardData != null && productInst.ProductData.m_RewardData.m_Rewards != null && productInst.ProductData.m_RewardData.m_Rewards.Count > 0)
						{
							NRewardData.NRewardBase rdata = productInst.ProductData.m_RewardData.m_Rewards[0];
							if (rdata != null)
							{
								cost = rdata.GetCount(NRewardData.NRewardBase.CountType.Min);
							}
						}
						NAttendanceData.NAttendanceType attendanceType = NShopPackageInven.sm_Instance.GetAttenceTypeFromProduct(productInst.ProductData);
						if (cost > 0 && (attendanceType == NAttendanceData.NAttendanceType.DailyRuby || attendanceType == NAttendanceData.NAttendanceType.DailyGold))
						{
							NNotice.OpenNotice(string.Format(NUtil.Localize("Message_Shop_Purchase_Complete_Daily"), cost));
						}
						else
						{
							NNotice.OpenNotice(string.Format(NUtil.Localize("Message_Shop_Purchase_Complete"), productInst.ProductData.GetProductNameNS()));
						}
					}
					else
					{
						NNotice.OpenNotice(string.Format(NUtil.Localize("Message_Shop_Send_Post"), productInst.ProductData.GetProductNameNS()));
						Debug.Log(string.Format(NUtil.Localize("Message_Shop_Send_Post"), productInst.ProductData.GetProductNameNS()));
					}

					NShopInven.sm_Instance.UpdateRestrictCount(productInst.ProductData.m_ProductIndex);
				}
				else
				{
					// Unlike the productInst branch, this one does not require cost > 0, so a
					// DailyRuby product with no rewards formats the daily message with 0.
					NProductData purchasedData = NDataManager.sm_Instance.FindProductData((int)product_id);
					if (purchasedData != null)
					{
						string strNoti = string.Empty;

						if (purchasedData.m_ShopPage == NShopPage.ShopPage_Achievement)
						{
							strNoti = string.Format(NUtil.Localize("Message_Shop_Purchase_Complete"), purchasedData.GetProductNameNS());
						}
						else if (purchasedData.m_ShopPage == NShopPage.ShopPage_Daily)
						{
							int cost = 0;
							if (purchasedData.m_RewardData != null && purchasedData.m_RewardData.m_Rewards != null && purchasedData.m_RewardData.m_Rewards.Count > 0)
							{
								NRewardData.NRewardBase rdata = purchasedData.m_RewardData.m_Rewards[0];
								if (rdata != null)
								{
									cost = rdata.GetCount(NRewardData.NRewardBase.CountType.Min);
								}
							}

							NAttendanceData.NAttendanceType attendanceType = NShopPackageInven.sm_Instance.GetAttenceTypeFromProduct(purchasedData);
							if (attendanceType == NAttendanceData.NAttendanceType.DailyRuby || attendanceType == NAttendanceData.NAttendanceType.DailyGold)
							{
								strNoti = string.Format(NUtil.Localize("Message_Shop_Purchase_Complete_Daily"), cost);
							}
							else
							{
								strNoti = string.Format(NUtil.Localize("Message_Shop_Purchase_Complete"), purchasedData.GetProductNameNS());
							}
						}
						else
						{
							strNoti = string.Format(NUtil.Localize("Message_Shop_Send_Post"), purchasedData.GetProductNameNS());
							Debug.Log(strNoti);
						}

						if (bRestore)
						{
							string msg_content = string.Format("{0}\n\n{1}", NUtil.Localize("SystemMSG_ResotrePurchase_Success"), strNoti);
							NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), msg_content);
						}
						else
						{
							NNotice.OpenNotice(strNoti);
						}

						// The restrict count is updated only when the product was found. A missing
						// product just logs.
						NShopInven.sm_Instance.UpdateRestrictCount((int)product_id);
					}
					else
					{
						Debug.Log("Not Found ProductData");
					}
				}

				// 우편으로 보내진 아이템이 있어서 우편 정보도 갱신해준다.
				if (NPostInven.sm_Instance != null)
					NPostInven.sm_Instance.Request_GetPostList(true);
				break;
			// For the summon and lottery stages, a Post give type shows the post notice. Any other
			// give type with a known productInst calls TryLotteryPresent instead of showing a
			// notice. Without productInst, the text is chosen as in the shop branch, and this
			// stage group does not refresh the post list.
			case NSceneStage.SceneStage_SummonShop:
			case NSceneStage.SceneStage_Lottery:
			case NSceneStage.SceneStage_LotteryCard_10:
				if (productInst != null && productInst.ProductData.m_GiveType == NGiveType.Post)
				{
					NNotice.OpenNotice(string.Format(NUtil.Localize("Message_Shop_Send_Post"), productInst.ProductData.GetProductNameNS()));
				}
				else if (productInst != null)
				{
					if (NShopInven.sm_Instance != null)
						NShopInven.sm_Instance.TryLotteryPresent(NShopInven.InLotteryForm.Shop);
				}
				else
				{
					NProductData cData = NDataManager.sm_Instance.FindProductData((int)product_id);
					if (cData != null)
					{
						string strNoti = string.Empty;

						if (cData.m_ShopPage == NShopPage.ShopPage_Achievement)
						{
							strNoti = string.Format(NUtil.Localize("Message_Shop_Purchase_Complete"), cData.GetProductNameNS());
						}
						else if (cData.m_ShopPage == NShopPage.ShopPage_Daily)
						{
							int cost = 0;
							if (cData.m_RewardData != null && cData.m_RewardData.m_Rewards != null && cData.m_RewardData.m_Rewards.Count > 0)
							{
								NRewardData.NRewardBase rdata = cData.m_RewardData.m_Rewards[0];
								if (rdata != null)
								{
									cost = rdata.GetCount(NRewardData.NRewardBase.CountType.Min);
								}
							}

							NAttendanceData.NAttendanceType attendanceType = NShopPackageInven.sm_Instance.GetAttenceTypeFromProduct(cData);
							if (attendanceType == NAttendanceData.NAttendanceType.DailyRuby || attendanceType == NAttendanceData.NAttendanceType.DailyGold)
							{
								strNoti = string.Format(NUtil.Localize("Message_Shop_Purchase_Complete_Daily"), cost);
							}
							else
							{
								strNoti = string.Format(NUtil.Localize("Message_Shop_Purchase_Complete"), cData.GetProductNameNS());
							}
						}
						else
						{
							strNoti = string.Format(NUtil.Localize("Message_Shop_Send_Post"), cData.GetProductNameNS());
							Debug.Log(strNoti);
						}

						if (bRestore)
						{
							string msg_content = string.Format("{0}\n\n{1}", NUtil.Localize("SystemMSG_ResotrePurchase_Success"), strNoti);
							NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), msg_content);
						}
						else
						{
							NNotice.OpenNotice(strNoti);
						}

						NShopInven.sm_Instance.UpdateRestrictCount((int)product_id);
					}
					else
					{
						Debug.Log("Not Found ProductData");
					}
				}
				break;
			// For any other stage, the text is chosen from the shop page and then the give type.
			// GameKey products and give types other than Normal or Post show no notice, but still
			// update the restrict count.
			default:
				if (productInst != null)
				{
					switch (productInst.ProductData.m_ShopPage)
					{
						case NShopPage.ShopPage_Achievement:
							NNotice.OpenNotice(string.Format(NUtil.Localize("Message_Shop_Purchase_Complete"), productInst.ProductData.GetProductNameNS()));
							Debug.Log(string.Format(NUtil.Localize("Message_Shop_Purchase_Complete"), productInst.ProductData.GetProductNameNS()));
							break;
						case NShopPage.ShopPage_Daily:
							int cost = 0;
							if (productInst.ProductData.m_RewardData != null && productInst.ProductData.m_RewardData.m_Rewards != null && productInst.ProductData.m_RewardData.m_Rewards.Count > 0)
							{
								NRewardData.NRewardBase rdata = productInst.ProductData.m_RewardData.m_Rewards[0];
								if (rdata != null)
								{
									cost = rdata.GetCount(NRewardData.NRewardBase.CountType.Min);
								}
							}
							NAttendanceData.NAttendanceType attendanceType = NShopPackageInven.sm_Instance.GetAttenceTypeFromProduct(productInst.ProductData);
							if (attendanceType == NAttendanceData.NAttendanceType.DailyRuby || attendanceType == NAttendanceData.NAttendanceType.DailyGold)
							{
								NNotice.OpenNotice(string.Format(NUtil.Localize("Message_Shop_Purchase_Complete_Daily"), cost));
							}
							else
							{
								NNotice.OpenNotice(string.Format(NUtil.Localize("Message_Shop_Purchase_Complete"), productInst.ProductData.GetProductNameNS()));
							}
							break;
						case NShopPage.ShopPage_GameKey:
							break;
						default:
							switch (productInst.ProductData.m_GiveType)
							{
								case NGiveType.Normal:
									NNotice.OpenNotice(string.Format(NUtil.Localize("Message_Shop_Purchase_Complete"), productInst.ProductData.GetProductNameNS()));
									Debug.Log(string.Format(NUtil.Localize("Message_Shop_Purchase_Complete"), productInst.ProductData.GetProductNameNS()));
									break;
								case NGiveType.Post:
									NNotice.OpenNotice(string.Format(NUtil.Localize("Message_Shop_Send_Post"), productInst.ProductData.GetProductNameNS()));
									Debug.Log(string.Format(NUtil.Localize("Message_Shop_Send_Post"), productInst.ProductData.GetProductNameNS()));
									break;
							}
							break;
					}

					NShopInven.sm_Instance.UpdateRestrictCount(productInst.ProductData.m_ProductIndex);
				}
				else
				{
					// With no productInst, this branch always uses the purchase-complete text and
					// does not update the restrict count.
					NProductData cData = NDataManager.sm_Instance.FindProductData((int)product_id);
					if (cData != null)
					{
						NNotice.OpenNotice(string.Format(NUtil.Localize("Message_Shop_Purchase_Complete"), cData.GetProductNameNS()));
					}
				}

				// 우편으로 보내진 아이템이 있어서 우편 정보도 갱신해준다.
				if (NPostInven.sm_Instance != null)
					NPostInven.sm_Instance.Request_GetPostList(true);
				break;
		}


		// Runs after the notice. Each open GUI singleton is refreshed so wealth, mileage and
		// package pages show the new totals, and a closed one is skipped.
		if (NPanelTopMenu.sm_Instance != null)
		{
			NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			NPanelTopMenu.sm_Instance.UpdateWealtInfo();
		}

		if (NWealthChargeMsgBoxGui.sm_Instance != null)
		{
			NWealthChargeMsgBoxGui.sm_Instance.CallBack();
		}

		if (NPanelShopMileageChangeDlg.sm_Instance != null)
		{
			// Closes the mileage change dialog if it is open rather than refreshing it.
			NPanelShopMileageChangeDlg.sm_Instance.OnClick_Close();
		}

		if (NSceneSummonShopRootGui.m_Instance != null)
		{
			NSceneSummonShopRootGui.m_Instance.UpdateMileage();
		}

		if (NSceneShopPackageRootGui.sm_Instance != null)
		{
			NSceneShopPackageRootGui.sm_Instance.UpdatePage();
		}

		if (NPackage7DayRubyDlg.sm_Instance != null)
			NPackage7DayRubyDlg.sm_Instance.UpdatePage();

		if (NPackage7DayDlg.sm_Instance != null)
			NPackage7DayDlg.sm_Instance.UpdateGui();

		if (NEventDlg.sm_Instance)
			NEventDlg.sm_Instance.UpdateGui();

		if (NSceneCostumeRootGui.sm_Instance)
			NSceneCostumeRootGui.sm_Instance.UpdateGui();

		if (NSceneCostumeSetRootGui.sm_Instance)
			NSceneCostumeSetRootGui.sm_Instance.UpdateGui();

		if (NPackageDlg.sm_Instance != null)
			NPackageDlg.sm_Instance.UpdateGui_ByCrmStack(false);
	}

	/// <summary>
	/// Sends the purchase for productInst, or product ID 0 when productInst is null, with UseReTry
	/// off. The coroutine yields once after Send and does not wait for the reply.
	/// </summary>
	public virtual IEnumerator Process_ShopPurchase(NProductInstance productInst, bool bSerialSale, NetPurchaseInfo purchaseInfo, bool isScreenCover = true)
	{
		WebPacket.ShopPurchase rpc = new WebPacket.ShopPurchase();
		rpc.IsScreenCover = isScreenCover;
		rpc.UseReTry = false;
		if (productInst != null)
			rpc.SendPacket.product_id = (uint)productInst.ProductData.m_ProductIndex;
		else
			rpc.SendPacket.product_id = 0;
		rpc.SendPacket.purchase = purchaseInfo;
		rpc.SendPacket.Discount = bSerialSale;
		rpc.Send(() =>
		{
			// 상점 구매 성공
			WebPacket.ShopPurchase.Response recvPacket = rpc.RecvPacket;
			if (NShopInven.sm_Instance != null && rpc.SendPacket.purchase != null)
			{
				// The receipt is consumed only when purchase info was sent and the shop inventory
				// exists, passing the currency and both prices from the server.
				NInAppBillingManager.PurchaseConsume(rpc.SendPacket.purchase, recvPacket.currency, recvPacket.cash_price, recvPacket.cash_price_kr);
				Debug.Log("PurchaseConsume");
			}

			// FirstGatcha11 is cleared only when this purchase moves Mileage from below 45 to 45
			// or more. For example, 40 to 50 clears it, while 45 to 60 leaves it as is. The check
			// must run before Mileage is overwritten below.
			if ((NUserInstance.sm_Instance.Mileage < 45 && recvPacket.after_mileage >= 45) && NConfigManager.FirstGatcha11)
			{
				NConfigManager.FirstGatcha11 = false;
			}

			// 인벤 갱신
			NUserInstance.sm_Instance.Gold = recvPacket.after_gold;
			NUserInstance.sm_Instance.Ruby = recvPacket.after_jewel;
			NUserInstance.sm_Instance.Honor = recvPacket.after_honor;
			NUserInstance.sm_Instance.Trophy = recvPacket.after_trophy;
			NUserInstance.sm_Instance.Diamond = recvPacket.after_diamond;
			NUserInstance.sm_Instance.Scales = recvPacket.after_scales;
			NUserInstance.sm_Instance.Flag = recvPacket.after_flag;
			NUserInstance.sm_Instance.Mileage = recvPacket.after_mileage;
			NUserInstance.sm_Instance.SetAttendenceInfo(recvPacket.attendanceInfo);
		
			if (NShopInven.sm_Instance != null)
			{
				// ClearDummy runs before the try product and serial-sale flag are stored, and all
				// of this happens before ShopPurchase reads the shop inventory.
				NShopInven.sm_Instance.ClearDummy();
				NShopInven.sm_Instance.m_TryShopProductInst = productInst;
				NShopInven.sm_Instance.m_TrySerialSale = bSerialSale;
			}

			bool bRestore = false;
			if (rpc.SendPacket.purchase != null)
				bRestore = rpc.SendPacket.purchase.restore;

			// The caller's productInst is passed on, but ShopPurchase swaps it for the map's
			// instance when productInfo is present.
			ShopPurchase(recvPacket.product_id, recvPacket.productInfo, productInst, recvPacket.packages, recvPacket.eventInfo, bRestore);
		}
		, () =>
		{
			WebPacket.ShopPurchase.Response recvPacket = rpc.RecvPacket;

			// 실패
			switch (recvPacket.ret_code)
			{
				// For these two codes the receipt is still consumed when purchase info was sent. A
				// restore also shows a message box. Other failure codes get no handling here.
				case WebResultCode.ERROR_SHOP_CONSUME_PRODUCT:
				case WebResultCode.ERROR_SHOP_OVERLAP_RECEIPT:
					// 이미 처리된 영수증
					if(rpc.SendPacket.purchase!=null)
					{
						NInAppBillingManager.PurchaseConsume(rpc.SendPacket.purchase, recvPacket.currency, recvPacket.cash_price, recvPacket.cash_price_kr);
						if (rpc.SendPacket.purchase.restore)
						{
							NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("SystemMSG_ResotrePurchase_Already_Post"));
						}
					}
					break;
			}
		});
		yield return null;
	}

	/// <summary>
	/// Asks the server for a purchase sequence and a market product ID, sending the market,
	/// platform, user type, country and language. No failure callback is given.
	/// </summary>
	public virtual IEnumerator Process_ShopRequestPurchaseID(int productIndex)
	{
		WebPacket.ShopRequestPurchaseID rpc = new WebPacket.ShopRequestPurchaseID();
		rpc.IsScreenCover = false;
		rpc.SendPacket.product_id = (uint)productIndex;
		rpc.SendPacket.purchase = new NetPurchaseInfo();
		rpc.SendPacket.purchase.market = NApplication.GetMarketType();
		rpc.SendPacket.purchase.platform = NPlatformLoginManager.PlatformType;
		rpc.SendPacket.purchase.usertype = NUserInstance.sm_Instance.m_UserType;
        rpc.SendPacket.purchase.country = NApplication.GetCountryCode();
        rpc.SendPacket.purchase.language = NApplication.GetLanguageCode();
        rpc.Send(() =>
		{
			// 상점 구매 아이디 요청 성공
			WebPacket.ShopRequestPurchaseID.Response recvPacket = rpc.RecvPacket;
			
			// 받아온 인덱스와 아이템 코드로 인앱구매 요청
			Debug.LogFormat("MaketProductID={0}", recvPacket.market_productid);
			// Starts the in-app purchase with the market product ID, the purchase sequence as a
			// string, and the game's product index.
			NInAppBillingManager.PurchaseProduct(recvPacket.market_productid, recvPacket.purchase_seq.ToString(), productIndex);
		}
		, null);
		yield return null;
	}

	/// <summary>
	/// Asks the server to verify an order by its order ID, sending product ID 0.
	/// </summary>
	public virtual IEnumerator Process_ShopRequestPurchaseCheck(string commonOrderId, bool bRestore = false)
	{
		Debug.LogFormat("Process_ShopRequestPurchaseCheck {0}", commonOrderId);
		WebPacket.ShopRequestPurchaseCheck rpc = new WebPacket.ShopRequestPurchaseCheck();
		rpc.IsScreenCover = false;
		rpc.SendPacket.product_id = (uint)0;
		rpc.SendPacket.order_id_onesdk = commonOrderId;
		rpc.SendPacket.purchase = new NetPurchaseInfo();
		rpc.SendPacket.purchase.market = NApplication.GetMarketType();
		rpc.SendPacket.purchase.platform = NPlatformLoginManager.PlatformType;
		rpc.SendPacket.purchase.usertype = NUserInstance.sm_Instance.m_UserType;
        rpc.SendPacket.purchase.country = NApplication.GetCountryCode();
        rpc.SendPacket.purchase.language = NApplication.GetLanguageCode();
        rpc.Send(() =>
		{
			// On success the no-touch popup is closed and the retry counter resets to 0, so a
			// later check starts with a fresh count of three retries.
			NPopupNoTouchBox.ClosePopupNoTouchBox();
			m_RalleTix_PurchaseCheckTryCnt = 0;
			Debug.Log("Process_ShopRequestPurchaseCheck Success");
			// 상점 구매 검증 아이디 요청 성공
			WebPacket.ShopRequestPurchaseCheck.Response recvPacket = rpc.RecvPacket;

			// 검증완료
			
			// 인벤 갱신
			NUserInstance.sm_Instance.Gold = recvPacket.after_gold;
			NUserInstance.sm_Instance.Ruby = recvPacket.after_jewel;
			NUserInstance.sm_Instance.Honor = recvPacket.after_honor;
			NUserInstance.sm_Instance.Trophy = recvPacket.after_trophy;
			NUserInstance.sm_Instance.Diamond = recvPacket.after_diamond;
			NUserInstance.sm_Instance.Scales = recvPacket.after_scales;
			NUserInstance.sm_Instance.Flag = recvPacket.after_flag;
			NUserInstance.sm_Instance.Mileage = recvPacket.after_mileage;
			NUserInstance.sm_Instance.SetAttendenceInfo(recvPacket.attendanceInfo);

			// productInst is null here, so ShopPurchase relies on productInfo and product_id to
			// find the product.
			ShopPurchase(recvPacket.product_id, recvPacket.productInfo, null, recvPacket.packages, recvPacket.eventInfo, bRestore);

			// TWDirty is set only while TWRequestInfos still holds entries.
			if (NInAppBillingManager.sm_Instance.TWRequestInfos.Count > 0)
				NInAppBillingManager.sm_Instance.TWDirty = true;
		}
		, () =>
		{
			WebPacket.ShopRequestPurchaseCheck.Response recvPacket = rpc.RecvPacket;
			Debug.Log("Process_ShopRequestPurchaseCheck Failed");
			// 실패
			if (recvPacket.ret_code != 0)
			{
				NPopupNoTouchBox.ClosePopupNoTouchBox();
				switch (recvPacket.ret_code)
				{
					case WebResultCode.ERROR_SHOP_NOT_RECEIVE_ONESDK_PAY_NOTIFY:
						Debug.Log("Process_ShopRequestPurchaseCheck : ERROR_SHOP_NOT_RECEIVE_ONESDK_PAY_NOTIFY");
						// The counter is incremented before the test, so there are at most three
						// retries. The first failure makes it 1 and retries, and the fourth
						// failure makes it 4 and stops, leaving the popup closed.
						m_RalleTix_PurchaseCheckTryCnt++;
						if (m_RalleTix_PurchaseCheckTryCnt <= 3)
						{
							// The popup is reopened so it covers the screen during the 5-second
							// wait before the next check.
							NPopupNoTouchBox.OpenPopupNoTouchBox(true);
							StartCoroutine(Process_ShopRequestPurchaseCheckWaitTime(commonOrderId, 5.0f));
						}
						break;
				}
			}
		});
		yield return null;
	}

	/// <summary>
	/// Waits waitTime seconds with WaitForSeconds, which runs on scaled time, then starts a new
	/// check coroutine. m_RalleTix_PurchaseCheckTryCnt is not touched here, so the count carries
	/// across retries.
	/// </summary>
	public IEnumerator Process_ShopRequestPurchaseCheckWaitTime(string commonOrderId, float waitTime, bool brstore = false)
	{
		Debug.LogFormat("Process_ShopRequestPurchaseCheckWaitTime {0} {1}", commonOrderId, waitTime);
		yield return new WaitForSeconds(waitTime);
		StartCoroutine(Process_ShopRequestPurchaseCheck(commonOrderId, brstore));
	}

	// 젬을 골드로 교환(바꾸기)
	public IEnumerator Process_ExchangeGold(uint use_ruby, NEventDelegate method)
	{
		// Spends use_ruby rubies for gold. The success callback sets Gold and Ruby from the reply
		// totals, refreshes the top menu, closes the popup message box and then runs method if
		// given. No failure callback is given.
		WebPacket.ExchangeGold rpc = new WebPacket.ExchangeGold();
		rpc.IsScreenCover = false;
		rpc.SendPacket.spendRubyNum = use_ruby;
		rpc.Send(() =>
		{
			// 교환 성공
			WebPacket.ExchangeGold.Response recvPacket = rpc.RecvPacket;
			// 인벤 갱신
			if (NUserInstance.sm_Instance != null)
			{
				NUserInstance.sm_Instance.Gold = recvPacket.userGold;
				NUserInstance.sm_Instance.Ruby = recvPacket.userRuby;
			}

			if (NPanelTopMenu.sm_Instance != null)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

			NPopupMessageBoxScreenCover.ClosePopupMessageBox();

			if (method != null)
			{
				method.Execute();
			}
		}
		, null);
		yield return null;
	}


}
