/*
 * Drives one shop product tile: it shows the product's price, badges, purchase limits, sold-out
 * state and sale countdown, and it routes a tap to a purchase dialog. UpdateProduct fills the tile
 * from product data. It reads cash product info, mark info, product instances and event info from
 * the shop and event inventories. OnClick_Purchase and OnClick_ShowList act on the stored data,
 * and Update refreshes the timer every frame. UpdateProduct must have run before either click
 * handler or the timer does anything, because they all return early while m_ProductData is null.
 */
using UnityEngine;
using System;
using GameLoad;

public class NShopProductGui : MonoBehaviour
{
	/// <summary>
	/// Set only by the instance overload of UpdateProduct. If present, OnClick_Purchase passes it
	/// to the purchase dialog; otherwise a fresh instance is built from m_ProductData.
	/// </summary>
	private NProductInstance m_ProductInst = null;
	/// <summary>
	/// The product this tile shows; null until UpdateProduct runs and again after Clear, which
	/// disables purchase, list and timer handling.
	/// </summary>
	private NProductData m_ProductData = null;
	/// <summary>
	/// Each price base is a container that UpdateProduct turns on for at most one price kind, after
	/// ClearPriceBase has turned all of them off.
	/// </summary>
	public Transform m_BuyBase = null;
	public Transform m_GoldPriceBase = null;
	public Transform m_JewelDiaPriceBase = null;
	public Transform m_JewelPriceBase = null;
	public Transform m_HonorPriceBase = null;
	public Transform m_TrophyPriceBase = null;
	public Transform m_DiaPriceBase = null;
	public Transform m_FlagPriceBase = null;
	public Transform m_DragonScalesPriceBase = null;
	public Transform m_CashPriceBase = null;
	public UILabel m_txGoldPrice = null;
	public UILabel m_txJewelPrice = null;
	public UILabel m_txHonorPrice = null;
	public UILabel m_txTrophyPrice = null;
	public UILabel m_txDiaPrice = null;
	public UILabel m_txFlagPrice = null;
	public UILabel m_txDragonScalesPrice = null;
	public UILabel m_txCashPrice = null;
	public UILabel m_txJDJewelPrice = null;
	public UILabel m_txJDDiaPrice = null;
	public Transform m_DiaBonusBase = null;
	public UILabel m_txBonusDia = null;
	public Transform m_SoldoutBase = null;
	public UILabel m_txSoldout = null;
	public Transform m_SelWaitBase = null;
	public UILabel m_txProductDesc = null;
	public UILabel m_txProductName = null;
	public UILabel m_txProductCount = null;
	public UILabel m_txBuyCondition = null;
	public UILabel m_txBuyTimer = null;
	public UILabel m_txSellingState_RemainCount = null;
	public UILabel m_txSellingState_SellingState = null;
	public GameObject m_objTableBtn = null;
	public GameObject m_objEvent = null;
	public UILabel m_txEventCount = null;
	public GameObject m_ObjBandHot = null;
	public GameObject m_ObjBandNew = null;
	public GameObject m_ObjBandSale = null;
	public GameObject m_ObjBandBonus = null;
	public GameObject m_ObjBandEvent = null;
	public GameObject m_ObjBandRenewal = null;
	/// <summary>
	/// Product prefab pushed under this tile by the last UpdateProduct; it is destroyed before the
	/// next one is pushed so repeated updates do not stack prefabs.
	/// </summary>
	private GameObject m_ProductPrefabObj = null;

	////////////////////////////////////////////////////////////////////////////////
    // Unity

	void Start()
	{
	}

	void Update()
	{
		// Runs every frame so the countdown text and the sale window state stay current.
		UpdateTimer();
	}

	////////////////////////////////////////////////////////////////////////////////
	// method

	public void Clear()
	{
		// Only the references are dropped; the pushed product prefab and the visible UI stay as
		// they are until the next UpdateProduct.
		m_ProductInst = null;
		m_ProductData = null;
	}
	
	public void OnClick_Purchase()
	{
		if (m_ProductData == null)
		{
			Debug.LogError("OnClick_Purchase::m_ProductData is null.");
			return;
		}

		// Only products in the Selling or ApproachingSoldOut state can be bought; SoldOut and
		// Ready only show a notice, and any other state does nothing.
		if (m_ProductData.m_SellingState == NSellingState.Selling || m_ProductData.m_SellingState == NSellingState.ApproachingSoldOut )
		{
			if (NShopInven.sm_Instance != null)
			{
				// A cash product's limit comes from the server cash info (sell_restrict and
				// sell_restrict_cnt); other products use the data table's m_maxBuy. For example,
				// with sell_restrict_cnt 3 and BuyCount 3, the purchase stops with the max-count
				// message.
				NetCashProductInfo netCashProductInfo = NShopInven.sm_Instance.FindCashProductInfo(m_ProductData.m_ProductIndex);
				if (netCashProductInfo != null)
				{
					// The instance is looked up by the cash info's shop_index, not by the product
					// index used in the non-cash branch.
					NProductInstance productIns = NShopInven.sm_Instance.FindProductInst((int)(netCashProductInfo.shop_index));
					if (productIns != null && netCashProductInfo.sell_restrict > 0 && productIns.BaseInfo.BuyCount >= netCashProductInfo.sell_restrict_cnt)
					{
						NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_SHOP_MAX_BUY_COUNT"));
						return;
					}
				}
				else
				{
					NProductInstance productIns = NShopInven.sm_Instance.FindProductInst(m_ProductData.m_ProductIndex);
					if( productIns != null)
					{
						NProductData productData = NDataManager.sm_Instance.FindProductData(m_ProductData.m_ProductIndex);
						if(productData != null && productData.m_maxBuy > 0 && productIns.BaseInfo.BuyCount >= productData.m_maxBuy)
						{
							NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_SHOP_MAX_BUY_COUNT"));
							return;
						}
					}
				}
			}

			// Products with a costume set skip the purchase dialog: the product id is handed to
			// the costume set manager and the scene switches to the costume set stage. When no
			// base manager exists, the code falls through to the normal dialog path.
			if (m_ProductData.m_CostumeSet.Count > 0) {
				NCostumeSetManager.ProductID = m_ProductData.m_ProductIndex;
				if (NManagerBase.sm_BaseInstance != null) {
					if (NSession.sm_Session) {
						NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_CostumeSet;
					}
					NManagerBase.sm_BaseInstance.LoadToSceneStage();
					return;
				}
			}

			// m_ProductInst
			NProductInstance productInst = m_ProductInst;
			if (productInst == null)
			{
				productInst = new NProductInstance(m_ProductData);
			}

			// Dialog
			GameObject dialog = null;
			if (NSession.sm_Session != null)
			{
				// The dialog host depends on the current scene stage; in any other stage no dialog
				// is created and the tap does nothing further.
				switch (NSession.sm_Session.CurrentStage)
				{
				case NSceneStage.SceneStage_Guild:
					if (NManagerBase.sm_BaseInstance)
					{
						dialog = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shop/NPurchaseGuiPreFab.prefab", CachingType.Mortality_LoadStep);
					}
					break;
				case NSceneStage.SceneStage_Shop:
					if (NShopManager.sm_Instance)
					{
						dialog = NShopManager.sm_Instance.PushDialog(NShopManager.sm_Instance.m_PurchaseGuiPreFab);
					}
					break;
				case NSceneStage.SceneStage_SummonShop:
					if (NSummonShopManager.sm_Instance)
					{
						dialog = NSummonShopManager.sm_Instance.PushDialog(NSummonShopManager.sm_Instance.m_PurchaseGuiPreFab);
					}
					break;
				}
			}

			if (dialog != null)
			{
				NPanelProductPurchaseGui purchaseGui = dialog.GetComponent<NPanelProductPurchaseGui>();
				if (purchaseGui != null)
				{
					// The second argument is always true from this tile.
					purchaseGui.InitProductPurchaseGui(productInst, true);
				}
			}
		}
		else if (m_ProductData.m_SellingState == NSellingState.SoldOut)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Shop_SoldOut"));
		}
		else if (m_ProductData.m_SellingState == NSellingState.Ready)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Shop_Ready"));
		}

	}
	
	/// <summary>
	/// Shows the first-purchase event counter when an enabled ShopFirstRubyPurchase event with a
	/// positive Data1 exists for this product. The counter is remaining over total: Data1 5 and
	/// UserData1 2 give "3/5". A UserData1 above Data1 is clamped to 0 so the count never goes
	/// negative.
	/// </summary>
	private void	UpdateEvent(NProductData prodData)
	{
		NetEventInfo eventInfo = NEventInven.sm_Instance.GetEnableEvent(NEventType.ShopFirstRubyPurchase, prodData.m_ProductIndex);
		if (eventInfo != null && eventInfo.Data1 > 0)
		{
			if (m_objEvent != null)
			{
				m_objEvent.SetActive(true);
			}

			int count = eventInfo.Data1 - eventInfo.UserData1;
			if (count < 0)
				count = 0;

			if (m_txEventCount != null)
			{
				m_txEventCount.text = string.Format("{0}/{1}", count, eventInfo.Data1);
			}
		}
		else
		{
			if (m_objEvent != null)
			{
				m_objEvent.SetActive(false);
			}

			// The event band is hidden here; UpdateProduct turns it on again later with the same
			// event test.
			if (m_ObjBandEvent != null)
			{
				m_ObjBandEvent.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Resets the tile to a blank state: it hides every price base, the bonus, sold-out and wait
	/// bases, all badge bands and the list button. Later sold-out handling calls it again, which
	/// also removes badges already shown.
	/// </summary>
	private void	ClearPriceBase()
	{
		if (m_BuyBase != null)
		{
			m_BuyBase.gameObject.SetActive(false);
		}

		if (m_GoldPriceBase != null)
		{
			m_GoldPriceBase.gameObject.SetActive(false);
		}

		if (m_JewelDiaPriceBase != null)
		{
			m_JewelDiaPriceBase.gameObject.SetActive(false);
		}

		if (m_JewelPriceBase != null)
		{
			m_JewelPriceBase.gameObject.SetActive(false);
		}

		if (m_HonorPriceBase != null)
		{
			m_HonorPriceBase.gameObject.SetActive(false);
		}

		if (m_TrophyPriceBase != null)
		{
			m_TrophyPriceBase.gameObject.SetActive(false);
		}

		if (m_DiaPriceBase != null)
			m_DiaPriceBase.gameObject.SetActive(false);

		if (m_FlagPriceBase != null)
			m_FlagPriceBase.gameObject.SetActive(false);

		if (m_DragonScalesPriceBase != null)
			m_DragonScalesPriceBase.gameObject.SetActive(false);

		if (m_CashPriceBase != null)
		{
			m_CashPriceBase.gameObject.SetActive(false);
		}

		if ( m_DiaBonusBase != null )
			m_DiaBonusBase.gameObject.SetActive( false );

		if ( m_SoldoutBase != null )
			m_SoldoutBase.gameObject.SetActive( false );

		if ( m_SelWaitBase != null )
			m_SelWaitBase.gameObject.SetActive( false );

		if ( m_ObjBandHot != null )
			m_ObjBandHot.SetActive( false );
		if ( m_ObjBandNew != null )
			m_ObjBandNew.SetActive( false );
		if ( m_ObjBandSale != null )
			m_ObjBandSale.SetActive( false );
		if ( m_ObjBandBonus != null )
			m_ObjBandBonus.SetActive( false );
		if ( m_ObjBandEvent != null )
			m_ObjBandEvent.SetActive( false );

		if (m_objTableBtn != null)
		{
			m_objTableBtn.SetActive(false);
		}

		if (m_ObjBandRenewal != null)
		{
			m_ObjBandRenewal.SetActive(false);
		}
	}

	/// <summary>
	/// A null product is stored and returns before anything is cleared, so the tile keeps showing
	/// its previous content.
	/// </summary>
	public void UpdateProduct(NProductData prodData)
	{
		m_ProductData = prodData;

		if (prodData == null)
			return;

		// UI 끄기
		ClearPriceBase();

		UpdateEvent(prodData);

		// Only one price kind is shown, picked in a fixed order: gold, then jewel together with
		// diamond, jewel, honor, trophy, diamond, flag and dragon scales. For example, jewel 100
		// with diamond 0 shows the jewel base alone, while both positive show the combined base.
		// When every price is zero, the cash price from the shop inventory is used, but only if
		// cash info exists.
		if (prodData.GetGoldPrice(true) > 0)
		{
			if (m_GoldPriceBase != null)
			{
				m_GoldPriceBase.gameObject.SetActive(true);
			}

			if (m_txGoldPrice)
			{
				string coinString = NUtil.GetMoneyString(prodData.GetGoldPrice(true).ToString());
				m_txGoldPrice.text = coinString;
			}
		}
		else if (prodData.GetJewelPrice(true) > 0 && prodData.GetDiamondPrice(true) > 0)
		{
			if (m_JewelDiaPriceBase != null)
			{
				m_JewelDiaPriceBase.gameObject.SetActive(true);
			}

			if (m_txJDJewelPrice)
			{
				m_txJDJewelPrice.text = NUtil.GetMoneyString(prodData.GetJewelPrice(true).ToString());
			}

			if (m_txJDDiaPrice)
			{
				m_txJDDiaPrice.text = NUtil.GetMoneyString(prodData.GetDiamondPrice(true).ToString());
			}
		}
		else if (prodData.GetJewelPrice(true) > 0)
		{
			if (m_JewelPriceBase != null)
			{
				m_JewelPriceBase.gameObject.SetActive(true);
			}

			if (m_txJewelPrice)
			{
				m_txJewelPrice.text = NUtil.GetMoneyString(prodData.GetJewelPrice(true).ToString());
			}
		}
		else if (prodData.GetHonorPrice(true) > 0)
		{
			if (m_HonorPriceBase != null)
			{
				m_HonorPriceBase.gameObject.SetActive(true);
			}

			if (m_txHonorPrice)
			{
				m_txHonorPrice.text = NUtil.GetMoneyString(prodData.GetHonorPrice(true).ToString());
			}
		}
		else if (prodData.GetTrophyPrice(true) > 0)
		{
			if (m_TrophyPriceBase != null)
			{
				m_TrophyPriceBase.gameObject.SetActive(true);
			}

			if (m_txTrophyPrice)
			{
				m_txTrophyPrice.text = NUtil.GetMoneyString(prodData.GetTrophyPrice(true).ToString());
			}
		}
		else if (prodData.GetDiamondPrice(true) > 0)
		{
			if (m_DiaPriceBase != null)
				m_DiaPriceBase.gameObject.SetActive(true);

			if (m_txDiaPrice)
				m_txDiaPrice.text = NUtil.GetMoneyString(prodData.GetDiamondPrice(true).ToString());
		}
		else if (prodData.GetFlagPrice(true) > 0)
		{
			if (m_FlagPriceBase != null)
				m_FlagPriceBase.gameObject.SetActive(true);

			if (m_txFlagPrice)
				m_txFlagPrice.text = NUtil.GetMoneyString(prodData.GetFlagPrice(true).ToString());
		}
		else if (prodData.GetDragonScalesPrice(true) > 0)
		{
			if (m_DragonScalesPriceBase != null)
				m_DragonScalesPriceBase.gameObject.SetActive(true);

			if (m_txDragonScalesPrice)
				m_txDragonScalesPrice.text = NUtil.GetMoneyString(prodData.GetDragonScalesPrice(true).ToString());
		}
		else
		{
			// 유료 다이아 상품
			NetCashProductInfo cashProductInfo = NShopInven.sm_Instance.FindCashProductInfo(prodData.m_ProductIndex);
			if (cashProductInfo != null)
			{
				if ( m_CashPriceBase != null)
				{
					m_CashPriceBase.gameObject.SetActive(true);
				}

				if ( m_txCashPrice)
				{
					m_txCashPrice.text = NShopInven.sm_Instance.GetCashPrice(prodData.m_ProductIndex);
				}
			}
		}

		// A costume set product hides whatever price was chosen above and shows the plain buy base
		// instead.
		if (prodData.m_CostumeSet.Count > 0) {
			ClearPriceBase();
			if (m_BuyBase != null) {
				m_BuyBase.gameObject.SetActive(true);
			}
		}

		if (m_txProductDesc != null)
		{
			m_txProductDesc.text = prodData.GetProductDescNS();
		}
		if (m_objTableBtn != null)
		{
			// The list button appears only when the product data asks for it.
			m_objTableBtn.SetActive(prodData.m_ShowList);
		}
		if (m_txProductName != null)
		{
			m_txProductName.text = prodData.GetProductNameNS();
		}

		// Both selling-state labels and the buy condition start hidden; UpdateLimitCount turns the
		// condition label on where a limit applies.
		if ( m_txSellingState_RemainCount )
		{
			m_txSellingState_RemainCount.gameObject.SetActive( false );
		}

		if ( m_txSellingState_SellingState )
		{
			m_txSellingState_SellingState.gameObject.SetActive( false );
		}

		// 구매 조건 라벨
		if ( m_txBuyCondition != null )
		{
			m_txBuyCondition.gameObject.SetActive( false );
		}

		// 뱃지) 이벤트 상품
		NetEventInfo eventInfo = NEventInven.sm_Instance.GetEnableEvent( NEventType.ShopFirstRubyPurchase, prodData.m_ProductIndex );
		// This repeats UpdateEvent's test, because ClearPriceBase above has hidden the event band.
		if ( eventInfo != null && eventInfo.Data1 > 0 )
		{
			if ( m_ObjBandEvent != null )
				m_ObjBandEvent.SetActive( true );
		}

		// 뱃지
		if ( NShopInven.sm_Instance != null )
		{
			// Mark info replaces all badges, including the event band just turned on. Mark 1 shows
			// New, 2 shows Hot and 3 shows Renewal; any other value leaves no badge.
			NetCashProductMarkInfo netCashProductMarkInfo = NShopInven.sm_Instance.FindProductMarkInfo( prodData.m_ProductIndex );
			if ( netCashProductMarkInfo != null )
			{
				if ( m_ObjBandHot != null )		m_ObjBandHot.SetActive( false );
				if ( m_ObjBandNew != null )		m_ObjBandNew.SetActive( false );
				if ( m_ObjBandSale != null )	m_ObjBandSale.SetActive( false );
				if ( m_ObjBandBonus != null )	m_ObjBandBonus.SetActive( false );
				if ( m_ObjBandEvent != null )	m_ObjBandEvent.SetActive( false );
				if ( m_ObjBandRenewal != null ) m_ObjBandRenewal.SetActive(false);

				switch( netCashProductMarkInfo.mark )
				{
					case 1:
						if ( m_ObjBandNew != null )		m_ObjBandNew.SetActive( true );
						break;

					case 2:
						if ( m_ObjBandHot != null )		m_ObjBandHot.SetActive( true );
						break;

					case 3:
						if (m_ObjBandRenewal != null)		m_ObjBandRenewal.SetActive(true);
						break;
				}
			}
		}

		// Limit text source: for Cash-type products with cash info, the server restriction is
		// used, with the remaining count when an instance exists. For other products, the data
		// table's m_maxBuy is used.
		NetCashProductInfo cashInfo = NShopInven.sm_Instance.FindCashProductInfo( prodData.m_ProductIndex );
		if (cashInfo != null)
		{
			NProductData prod = NDataManager.sm_Instance.FindProductData(prodData.m_ProductIndex);
			if (prod != null)
			{
				if (prod.m_ProductType == NProductType.Cash)
				{
					// 구매 횟수와 남은 횟수 표시
					NProductInstance prodInst = NShopInven.sm_Instance.FindProductInst(m_ProductData.m_ProductIndex);
					if (prodInst != null)
					{
						UpdateLimitCount(prodInst, cashInfo);
					}
					else
					{
						// With no instance there is no purchase count, so the total limit fills
						// both the remaining and the total slots.
						UpdateLimitCount(prod, cashInfo);
					}


				}
				else
				{
					if (m_txBuyCondition != null)
					{
						m_txBuyCondition.gameObject.SetActive( true );
						// This non-cash product is shown with a purchase count of 0, so the full
						// m_maxBuy appears as remaining.
						UpdateLimitCount(prod, 0);
					}
				}
			}
		}
		else
		{
			// ProductInstance 전용 제한 정보
			if (m_ProductData != null)
			{
				NProductInstance productIns = NShopInven.sm_Instance.FindProductInst(m_ProductData.m_ProductIndex);
				if (productIns != null)
				{                    // 판매 중인 상품인 경우.
					// The limit is shown from the instance's own purchase count only while the
					// product can be bought; otherwise the condition label stays hidden.
					if (m_ProductData.m_SellingState == NSellingState.Selling || m_ProductData.m_SellingState == NSellingState.ApproachingSoldOut)
					{
						UpdateLimitCount(productIns.ProductData, (int)productIns.BaseInfo.BuyCount);
					}
				}
				else
				{
					NProductData productData = NDataManager.sm_Instance.FindProductData(prodData.m_ProductIndex);
					if (productData != null)
					{
						UpdateLimitCount(productData, 0);
					}
				}
			}
		}




		// 구매 제한 판매 완료 처리
		if ( cashInfo != null )
		{
			NProductInstance productIns  = NShopInven.sm_Instance.FindProductInst( m_ProductData.m_ProductIndex );
				
			if( cashInfo.sell_restrict > 0 && productIns != null )
			{
				// Remaining purchases are the restriction count minus purchases made: 3 minus 1
				// leaves 2, while 3 minus 5 is clamped to 0 and marks the tile sold out.
				int leftCnt = (int)cashInfo.sell_restrict_cnt - productIns.BaseInfo.BuyCount;
				
				// 0 보다 작아지는 경우는 예외 처리.
				if( leftCnt < 0 ) leftCnt = 0;

				if ( leftCnt <= 0 )
				{
					// Sold out by limit hides every price, badge and the list button before the
					// sold-out base is shown.
					ClearPriceBase();

					if ( m_SoldoutBase != null )
					{
						m_SoldoutBase.gameObject.SetActive( true );
						if ( m_txSoldout != null )
						{
							m_txSoldout.text = NUtil.Localize( "Label_Shop_SoldOut" ) ;
						}
					}
				}
			}
				
		}
		else
		{
			NProductInstance productIns  = NShopInven.sm_Instance.FindProductInst( m_ProductData.m_ProductIndex );
			
			// Non-cash products use the same remaining-count rule, based on m_maxBuy; an m_maxBuy
			// of 0 means no limit and never sells out here.
			if( productIns != null && productIns.ProductData.m_maxBuy > 0 )
			{
				int leftCnt = productIns.ProductData.m_maxBuy - productIns.BaseInfo.BuyCount;
				
				// 0 보다 작아지는 경우는 예외 처리.
				if( leftCnt < 0 ) leftCnt = 0;

				if ( leftCnt <= 0 )
				{
					ClearPriceBase();

					if ( m_SoldoutBase != null )
					{
						m_SoldoutBase.gameObject.SetActive( true );
						if ( m_txSoldout != null )
						{
							m_txSoldout.text = NUtil.Localize( "Label_Shop_SoldOut" ) ;
						}
					}
				}
			}
		}



		// 보상 정보 배치
		NCardData cardData = null;
		NItemData itemData = null;
		int countData = 1;
		NRewardData.NRewardBase firstRewardData = null;
		NRewardData.NRewardBase rewardBonus = null;

		if (prodData.m_RewardData != null && prodData.m_RewardData.m_Rewards != null)
		{
			if (prodData.m_RewardData.m_Rewards.Count > 0)
			{
				firstRewardData = prodData.m_RewardData.m_Rewards[0];

				// The bonus is the first reward obtained as ShopBonus, which may be the first
				// reward itself.
				rewardBonus = prodData.m_RewardData.m_Rewards.Find(
						delegate(NRewardData.NRewardBase match)
						{
							return (match.m_RewardObtain == NRewardWay.ShopBonus);
						}
					);
			}
		}

		if (firstRewardData != null)
		{
			switch (firstRewardData.Reposit)
			{
			case NRewardReposit.ItemInven:
				{
					NItemData[] items = firstRewardData.GetItems();
					if (items != null && items.Length > 0)
					{
						itemData = items[0];						
					}
				}
				break;
			case NRewardReposit.CardInven:
				{
					NCardData[] cards = firstRewardData.GetCards();
					if (cards != null && cards.Length > 0)
					{
						cardData = cards[0];
					}
				}
				break;
			case NRewardReposit.GoldInven:
			case NRewardReposit.RubyInven:
			case NRewardReposit.FlagInven:
			case NRewardReposit.CrystalInven:
			case NRewardReposit.DiamondInven:
			case NRewardReposit.HonorInven:
			case NRewardReposit.LightKeyInven:
			case NRewardReposit.ScalesInven:
			case NRewardReposit.SealInven:
			case NRewardReposit.TrophyInven:
				itemData = NConstants.GetWealthData(firstRewardData.Reposit);
				break;
			}

			countData = firstRewardData.GetCount(NRewardData.NRewardBase.CountType.Min);
		}

		// Only a diamond bonus is shown; its amount uses the minimum count and is formatted into
		// the localized bonus text.
		if ( rewardBonus != null && rewardBonus.Reposit == NRewardReposit.DiamondInven )
		{
			if ( m_DiaBonusBase != null )
				m_DiaBonusBase.gameObject.SetActive( true );

			if ( m_txBonusDia != null )
				m_txBonusDia.text = string.Format( NUtil.Localize("Product_NS_Bonus_Dia"), rewardBonus.GetCount(NRewardData.NRewardBase.CountType.Min));
			
		}

		if (m_txProductCount)
		{
			m_txProductCount.text = string.Empty;
		}

		// 이전 프리팹 제거
		if (m_ProductPrefabObj != null)
		{
			Destroy(m_ProductPrefabObj);
			m_ProductPrefabObj = null;
		}

		// 프로덕트 프리팹 출력
		m_ProductPrefabObj = NManagerBase.sm_BaseInstance.PushDialog(prodData.m_ProductPrefabPath, this.gameObject, CachingType.Mortality_LoadStep);
	}

	/// <summary>
	/// Shows the server restriction text when no purchase count is known. sell_restrict picks the
	/// month, week, day or one-per-account text, per the existing labels; any other value clears
	/// the text while the label stays visible.
	/// </summary>
	private void UpdateLimitCount(NProductData productData, NetCashProductInfo netCashProductInfo )
	{
		if ( m_txBuyCondition == null )	return;

		m_txBuyCondition.gameObject.SetActive( true );

		switch ( netCashProductInfo.sell_restrict )
		{
			case 1:		// 월 
				m_txBuyCondition.text = string.Format( NUtil.Localize("Product_Restrict_Month")		, netCashProductInfo.sell_restrict_cnt, netCashProductInfo.sell_restrict_cnt ); 
				break;

			case 2:		//주 
				m_txBuyCondition.text = string.Format( NUtil.Localize("Product_Restrict_Week")		, netCashProductInfo.sell_restrict_cnt, netCashProductInfo.sell_restrict_cnt ); 
				break;

			case 3:
				m_txBuyCondition.text = string.Format( NUtil.Localize("Product_Restrict_Day")	    , netCashProductInfo.sell_restrict_cnt, netCashProductInfo.sell_restrict_cnt ); 
				break;

			case 4:		// 아이디당 1
				m_txBuyCondition.text = string.Format( NUtil.Localize("Product_Restrict_One")		, netCashProductInfo.sell_restrict_cnt );
				break;

			default:
				m_txBuyCondition.text = string.Empty;
				break;
		}
		
		if ( m_txSellingState_SellingState )
		{
			m_txSellingState_SellingState.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Shows the server restriction with the remaining count, clamped at 0: a limit of 5 with 2
	/// bought formats as 3 and 5. The one-per-account text receives only the remaining count.
	/// </summary>
	private void UpdateLimitCount(NProductInstance productInst, NetCashProductInfo netCashProductInfo)
	{
		if ( m_txBuyCondition == null )	return;

		m_txBuyCondition.gameObject.SetActive( true );

		int leftCnt = (int)netCashProductInfo.sell_restrict_cnt - productInst.BaseInfo.BuyCount;
		if ( leftCnt < 0 ) leftCnt = 0;

		switch ( netCashProductInfo.sell_restrict )
		{
			case 1:		// 월 
				m_txBuyCondition.text = string.Format( NUtil.Localize("Product_Restrict_Month"), leftCnt, netCashProductInfo.sell_restrict_cnt); 
				break;

			case 2:		//주 
				m_txBuyCondition.text = string.Format( NUtil.Localize("Product_Restrict_Week")	, leftCnt, netCashProductInfo.sell_restrict_cnt ); 
				break;

			case 3:
				m_txBuyCondition.text = string.Format( NUtil.Localize("Product_Restrict_Day")	, leftCnt, netCashProductInfo.sell_restrict_cnt ); 
				break;

			case 4:		// 아이디당 1
				m_txBuyCondition.text = string.Format( NUtil.Localize("Product_Restrict_One")	, leftCnt );
				break;

			default:
				m_txBuyCondition.text = string.Empty;
				break;
		}
	}

	/// <summary>
	/// Limit text for products limited by the data table: the product type picks the period text,
	/// and remaining is m_maxBuy minus buyCount, clamped at 0. Cash-type products return before the
	/// label is touched, because their limits come from server cash info.
	/// </summary>
	private void UpdateLimitCount(NProductData productData, int buyCount)
	{
		if (productData.m_ProductType == NProductType.Cash)
		{
			return;
		}

		if ( m_txBuyCondition == null )	return;

		m_txBuyCondition.gameObject.SetActive( true );

		int leftCnt = productData.m_maxBuy - buyCount;
		if ( leftCnt < 0 ) leftCnt = 0;

		switch ( productData.m_ProductType)
		{
			case NProductType.LimitCountMonth:		// 월 
				m_txBuyCondition.text = string.Format( NUtil.Localize("Product_Restrict_Month"), leftCnt, productData.m_maxBuy); 
				break;

			case NProductType.LimitCountWeek:		//주 
				m_txBuyCondition.text = string.Format( NUtil.Localize("Product_Restrict_Week")	, leftCnt, productData.m_maxBuy ); 
				break;

			case NProductType.LimitCountDay:
				m_txBuyCondition.text = string.Format( NUtil.Localize("Product_Restrict_Day")	, leftCnt, productData.m_maxBuy ); 
				break;

			case NProductType.LimitCountAccount:		// 아이디당 1
				m_txBuyCondition.text = string.Format( NUtil.Localize("Product_Restrict_One")	, leftCnt );
				break;

			default:
				m_txBuyCondition.text = string.Empty;
				break;


		}
	}

	/// <summary>
	/// Keeps the instance so a later purchase reuses it, then renders from its product data; the
	/// instance must not be null.
	/// </summary>
	public void UpdateProduct(NProductInstance productInst)
	{
		m_ProductInst = productInst;
		UpdateProduct(m_ProductInst.ProductData);
	}
	
	public void OnClick_ShowList()
	{
		if (m_ProductData == null)
			return;

		// Reuses an open product table if one exists; otherwise it pushes the table dialog and
		// takes its component.
		NProductTableGui tableGui = NProductTableGui.sm_Instance;
		if (NProductTableGui.sm_Instance == null)
		{
			if (NManagerBase.sm_BaseInstance != null)
			{
				GameObject dialog = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shop/NPanelProductTableDlgGuiPrefab.prefab", CachingType.Mortality_LoadStep);
				if (dialog != null)
				{
					tableGui = dialog.GetComponent<NProductTableGui>();
				}
			}
		}

		if (tableGui != null)
		{
			// The coroutine runs on the table's own component, so it stops with that object and
			// not with this tile.
			tableGui.StartCoroutine(tableGui.UpdateGui(m_ProductData));
		}
	}

	public void UpdateTimer()
	{
		// Skips inactive tiles and tiles without data; otherwise the timer text is cleared and
		// rebuilt on every call.
		if ( m_ProductData == null || !gameObject.activeInHierarchy  )
			return;

		if (m_txBuyTimer != null)
		{
			m_txBuyTimer.text = string.Empty;
		}		

		// 상품이 기간제 상품인 경우 남은 시간을 보여준다.
		NetCashProductInfo cashProductInfo  = NShopInven.sm_Instance.FindCashProductInfo( m_ProductData.m_ProductIndex );
		// Only products with server cash info have sale windows and countdowns.
		if (cashProductInfo == null)
			return;

		DateTime ProductStart = DateTime.MinValue;
		DateTime ProductEnd = DateTime.MaxValue;

		// bPossible tells whether the product can be bought now; the call fills ProductStart and
		// ProductEnd, which start as the widest possible range.
		bool bPossible = NProductInstance.GetProductPossibleBuy(cashProductInfo, ref ProductStart, ref ProductEnd);

		DateTime ProductShowStart = DateTime.MinValue;
		DateTime ProductShowEnd = DateTime.MaxValue;
		bool bEnable = NProductInstance.GetProductEnable(cashProductInfo, ref ProductShowStart, ref ProductShowEnd);
		// 상품 활성화 시간이 되서 상품판매 시간으로 변경되는 상품은 통신
		if( bEnable == false )
		if(NSceneShopRootGui.m_Instance != null)
		{
			NSceneShopRootGui.m_Instance.UpdateSceneShopRootGui();
		}

		// Outside the buy window the prices are hidden. A type 5 product whose show start has
		// passed but whose sale start has not yet come counts as before sale. It shows a countdown
		// to start_date and the wait base instead of sold out; all other cases show sold out.
		if (bPossible == false)
		{
			ClearPriceBase();

			bool bBeforeSale = false;
			if (cashProductInfo.product_type == 5u)
            {
				// Server time is preferred; the local clock is used only when no session exists.
				DateTime now = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
				bBeforeSale = cashProductInfo.start_date > now && cashProductInfo.show_start_date <= now;
				if (bBeforeSale)
				{
					TimeSpan leftTime = cashProductInfo.start_date - now;

					if (m_txBuyTimer)
					{
						m_txBuyTimer.text = NUtil.GetTimeString(leftTime);
					}
				}
			}

			if ( m_SoldoutBase != null )
			{
				m_SoldoutBase.gameObject.SetActive(!bBeforeSale);
				if (m_txSoldout != null)
				{
					m_txSoldout.text = NUtil.Localize("Label_Shop_SoldOut");
				}
			}

			if ( m_SelWaitBase != null )
				m_SelWaitBase.gameObject.SetActive( bBeforeSale );
		}
		else
		{
			if (cashProductInfo.product_type == 5u)
            {
				DateTime now = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
				// While buyable, a type 5 product counts down to the end of its buy window.
				TimeSpan leftTime = ProductEnd - now;

				if (m_txBuyTimer)
				{
					m_txBuyTimer.text = NUtil.GetTimeString(leftTime);
				}
			}
		}
	}
}
