/*
 * Drives three package-shop panels built on Unity and NGUI. The seven-day attendance panel builds
 * one reward row per attendance step. It then sets its price label and buy button from shop and
 * purchase state, and checks for a day change about once a second. The CRM panel holds product
 * data, a detail and a product instance; setting any of them flags one redraw on the next Update,
 * and on destruction it writes or clears a "not today" timestamp in PlayerPrefs. The dialog walks
 * the shared open-data stack and shows the first entry that resolves, and a limit subclass adds
 * one item per enabled purchase-time event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPackageAttendanceGui : MonoBehaviour
{
	/// <summary>
	/// Product index this panel stands for. UpdateProduct ignores product data with another
	/// m_ProductIndex, and the cash, instance and purchase-limit lookups all use this value.
	/// </summary>
	private int										m_Index = 0;

	public NAddScrollViewItem						m_FrameReward;
	public NPackageAttendanceConditionGui			m_ConditionPrefab;

	public UILabel									m_TxName;
	public UILabel									m_TxDesc;
	public UILabel									m_TxDesc_Detail;

	public UIButton									m_BtnBuy_7Day;
	public UILabel									m_TxPrice_7Day;
	public UISprite 								m_spPriceIcon_7Day;
	public GameObject								m_Obj7Day;

	public UILabel									m_TxPolicy;

	public GameObject								m_PrefabProductContainer;

	/// <summary>
	/// Icon built from the product prefab path. It is destroyed before a new one is created, so
	/// repeated InitGui calls do not stack icons in the container.
	/// </summary>
	private GameObject								m_ObjProductIcon;
	
	private NProductData							m_ProductData;

	/// <summary>
	/// One entry per reward row created in InitGui. It is cleared in Init together with the scroll
	/// view and refreshed row by row in UpdateGui.
	/// </summary>
	private List<NPackageAttendanceConditionGui>	m_ConditionGuiList = new List<NPackageAttendanceConditionGui>();

	public int Index { get { return m_Index; } }

	private NetAttendenceInfo						m_NetAttendenceInfo;

	/// <summary>
	/// Countdown measured with NUtil.UnscaledDeltaTime. It starts at 0, so the first Update calls
	/// UpdateDay at once, and after that it is reset to 1.
	/// </summary>
	private float									m_LastUpdateTime = 0f;

	// Common Cash Package.
	public void Init(int index)
	{
		// Init works in a fixed order: register with the root GUI, store the index, reset the
		// rows, build them in InitGui, then refresh. UpdateGui only reaches the rows that are
		// already in m_ConditionGuiList, so it has to run after InitGui.
		if (NSceneShopPackageRootGui.sm_Instance != null)
		{
			NSceneShopPackageRootGui.sm_Instance.PackageAttendanceGui = this;

		}

		m_Index = index;

		if (NShopInven.sm_Instance != null && m_TxPolicy != null)
		{
			NShopInven.sm_Instance.UpdatePolicyGui(m_TxPolicy);
		}

		if (m_ConditionPrefab != null)
		{
			// The condition template is hidden so it does not show as an extra row next to the
			// clones.
			m_ConditionPrefab.gameObject.SetActive(false);
		}
		
		if (m_FrameReward != null)
		{
			// The scroll view and the row list are emptied before rebuilding, so a second Init
			// does not duplicate reward rows.
			m_FrameReward.ClearScrollView();
		}

		m_ConditionGuiList.Clear();

		if (m_FrameReward != null)
		{
			m_FrameReward.UnActiveChild();
		}

		if (NDataManager.sm_Instance != null)
		{
			NProductData productData = NShopPackageInven.sm_Instance.GetProductDataFromAttenceType(NAttendanceData.NAttendanceType.PackageDay7);

			InitGui(productData);
		}

		UpdateGui();

		if (m_FrameReward != null)
		{
			// The scroll is reset only after the rows are added, so it starts at the top of the
			// new content.
			m_FrameReward.ResetPosition();
		}
	}

	// Use this for initialization
	void Start ()
	{
		UpdateDay();
	}

	void Update()
	{
		// UpdateDay runs about once per second of unscaled time. For example, if each frame
		// subtracts 0.25, the timer goes 1, 0.75, 0.5, 0.25, 0, and UpdateDay fires on every
		// fourth frame.
		if ( m_LastUpdateTime <= 0.0f)
		{
			m_LastUpdateTime = 1.0f;
			UpdateDay();
		}

		m_LastUpdateTime -= NUtil.UnscaledDeltaTime();
	}

	private void UpdateDay()
	{
		if ( NUserInstance.sm_Instance != null)
		{	
			// Refreshes the login-time state when a user instance exists. The inventory call after
			// it has no null check, so NShopPackageInven.sm_Instance must exist from Start onward.
			NUserInstance.sm_Instance.UpdateChangeLoginTime();
		}


		NShopPackageInven.sm_Instance.ProcessAttendenceUpdate();
	}

	private void InitGui(NProductData productData)
	{
		// Rows come from the attendance data of the ruby seven-day constant, not from productData.
		// Rows are therefore built even when productData is null; only the name and icon depend on
		// it.
		uint attendence_7day_ruby = (uint)NShopPackageInven.ATTENDENCE_7DAY_RUBY;

		NAttendanceData attendanceData = NDataManager.sm_Instance.FindAttendanceDataMap(attendence_7day_ruby);
		if (attendanceData != null)
		{
			foreach ( var step_pair in attendanceData.m_Step)
			{
				// Start 0
				int frame_index = (int)(step_pair.Key - 1);
				

				// One clone per step. A null clone skips that step, so fewer rows than steps can
				// appear.
				GameObject ar_childClone = m_FrameReward.AddItemSelf();
				if (ar_childClone == null)
				{
					continue;
				}

				ar_childClone.SetActive(true);

				NPackageAttendanceConditionGui ar_condition_gui = ar_childClone.GetComponent<NPackageAttendanceConditionGui>();
				if (ar_condition_gui != null)
				{
					m_ConditionGuiList.Add(ar_condition_gui);
					// Each row gets the attendance id, its step value and the product data, and is
					// kept in the list for later refreshes.
					ar_condition_gui.UpdateGui(attendence_7day_ruby, step_pair.Value, productData);
				}				

				UIRect uiRect = ar_childClone.GetComponent<UIRect>();
				if (uiRect != null)
				{
					// Anchors the row left and right to the frame and recomputes its size. It then
					// clears the anchors with a null target, so the row keeps the width it just
					// computed but no longer follows the frame.
					uiRect.leftAnchor.target = m_FrameReward.transform;
					uiRect.rightAnchor.target = m_FrameReward.transform;
					
					uiRect.ResetAnchors();
					
					uiRect.UpdateAnchors();

					uiRect.SetAnchor((Transform)null);
				}
			}
		}

		if ( productData != null)
		{
			if (m_TxName != null)
			{
				m_TxName.text = productData.GetProductNameNS();
			}

			if (m_PrefabProductContainer != null)
			{
				// The old icon is destroyed before the new one is created, so only one icon exists
				// under the container.
				if (m_ObjProductIcon != null)
				{
					UnityEngine.Object.Destroy(m_ObjProductIcon);
					m_ObjProductIcon = null;
				}

				m_ObjProductIcon = NManagerBase.sm_BaseInstance.CreateGui(productData.m_ProductPrefabPath, m_PrefabProductContainer, GameLoad.CachingType.Mortality_LoadStep);
			}
		}
	}

	private void UpdateProduct(NProductData productData)
	{
		// Three guards: null data, a selling state of None, or a different product index leave the
		// panel unchanged. Only data that passes all three is stored in m_ProductData.
		if (productData == null)
		{
			return;
		}

		if (productData.m_SellingState == NSellingState.None)
		{
			return;
		}

		if (productData.m_ProductIndex != m_Index)
		{
			return;
		}

		m_ProductData = productData;

		// The seven-day object is hidden first and shown again only for the PackageDay7 attendance
		// type. For any other type the button, label and sprite stay null, and the null checks
		// below skip every widget update.
		if (m_Obj7Day != null)
		{
			m_Obj7Day.SetActive(false);
		}

		if (m_TxDesc != null)
		{
			m_TxDesc.text = NUtil.Localize(productData.m_ProductDesc);
		}

		if (m_TxDesc_Detail != null)
		{
			m_TxDesc_Detail.text = NUtil.Localize(productData.m_ProductDetailDesc);
		}

		UIButton   btnBuyCash = null;
		UILabel    txPriceCash = null;
		UISprite   spPriceIconCash = null;

		NAttendanceData.NAttendanceType attend_type = NShopPackageInven.sm_Instance.GetAttenceTypeFromProduct(productData);
		if (attend_type == NAttendanceData.NAttendanceType.PackageDay7)
		{
			if (m_Obj7Day != null)
			{
				m_Obj7Day.SetActive(true);
			}

			btnBuyCash = m_BtnBuy_7Day;
			txPriceCash = m_TxPrice_7Day;
			spPriceIconCash = m_spPriceIcon_7Day;
		}

		// Cash product info for m_Index selects the real-money branch. There, no product instance
		// means not yet bought, so the button is enabled; an existing instance disables it and
		// shows the complete label. Without cash info the ruby branch below decides from
		// IsEnableBuyAttendence7DayRuby.
		NetCashProductInfo cashProductInfo = NShopInven.sm_Instance.FindCashProductInfo(m_Index);
		if (cashProductInfo != null)
		{
			NProductInstance inst = NShopInven.sm_Instance.FindProductInst(m_Index);
			if (inst == null)
			{
				if (btnBuyCash != null)
				{
					btnBuyCash.enabled = true;
					btnBuyCash.SetState(UIButtonColor.State.Normal, true);
				}
				
				// With a jewel price above zero, the icon is shown and the label moves right by
				// half the icon width. For example, a 40-unit-wide icon puts the label at x = 20.
				// Otherwise the icon is hidden, the label goes back to x = 0 and shows the cash
				// price string.
				if (productData.GetJewelPrice(true) > 0)
				{
					// 프리미엄 캐시일 경우
					float price_width = 0;
					if (spPriceIconCash != null)
					{
						spPriceIconCash.gameObject.SetActive(true);
						price_width = (spPriceIconCash.localSize.x * 0.5f);
					}
					// The implicit Unity bool test is also false for a destroyed label, not only
					// for null.
					if (txPriceCash)
					{
						Vector3 v = txPriceCash.transform.localPosition;
						v.x = price_width;
						txPriceCash.transform.localPosition = v;
						
						txPriceCash.text = string.Format(NUtil.Localize("Label_Purchase_Price"), NUtil.GetMoneyString(productData.GetJewelPrice(true).ToString()));
					}
				}
				else
				{
					// 프리미엄 캐시가 없을 경우
					if (spPriceIconCash != null)
					{
						spPriceIconCash.gameObject.SetActive(false);
					}

					if (txPriceCash)
					{
						Vector3 v = txPriceCash.transform.localPosition;
						v.x = 0;
						txPriceCash.transform.localPosition = v;
					}
			
					// 현금 상품판매 가격.
					if (txPriceCash)
					{
						txPriceCash.text = NShopInven.sm_Instance.GetCashPrice(productData.m_ProductIndex);
					}
				}
			}
			else
			{
				if (btnBuyCash != null)
				{
					btnBuyCash.enabled = false;
					btnBuyCash.SetState(UIButtonColor.State.Disabled, true);
				}
				
				if (txPriceCash != null)
				{
					txPriceCash.text = NUtil.Localize("Label_Purchase_Complete");				
				}
			}
		}
		else
		{
			// Ruby branch. The bought count comes from the instance's BaseInfo.BuyCount and is 0
			// when no instance exists.
			NProductInstance inst = NShopInven.sm_Instance.FindProductInst(m_Index);

			bool b_purchase_day = NShopPackageInven.sm_Instance.IsEnableBuyAttendence7DayRuby((int)m_Index);
			if ( b_purchase_day == false)
			{
				if (btnBuyCash != null)
				{
					btnBuyCash.enabled = false;
					btnBuyCash.SetState(UIButtonColor.State.Disabled, true);
				}

				int ibuy = 0;
				if (inst != null)
				{
					ibuy = inst.BaseInfo.BuyCount;
				}

				// With m_maxBuy above zero, the complete label shows the bought count and the
				// maximum as format arguments; otherwise it shows the plain complete text.
				if (productData.m_maxBuy > 0)
				{
					if (txPriceCash != null)
					{
						txPriceCash.text = string.Format(NUtil.Localize("Label_Purchase_Complete_Count"), ibuy, productData.m_maxBuy);
					}
				}
				else if (txPriceCash != null)
				{
					txPriceCash.text = NUtil.Localize("Label_Purchase_Complete");				
				}
			}
			else
			{
				if (btnBuyCash != null)
				{
					btnBuyCash.enabled = true;
					btnBuyCash.SetState(UIButtonColor.State.Normal, true);
				}

				// Korean uses localized formats with the money string. Other languages use a fixed
				// pattern built with FloatToStr; for a price of 300, 2 bought and a maximum of 5,
				// the arguments fill "{0} ({1}/{2})" as the price text followed by (2/5).
				if (NApplication.GetLanguageCode() == LanguageCode.ko)
				{
					int ibuy = 0;
					if (inst != null)
					{
						ibuy = inst.BaseInfo.BuyCount;
					}

					if (productData.m_maxBuy > 0)
					{
						if (txPriceCash)
						{
							txPriceCash.text = string.Format(NUtil.Localize("Label_Purchase_Price_Count"), NUtil.GetMoneyString(productData.GetJewelPrice(true).ToString()), ibuy, productData.m_maxBuy);
						}
					}
					else if (txPriceCash)
					{
						txPriceCash.text = string.Format(NUtil.Localize("Label_Purchase_Price"), NUtil.GetMoneyString(productData.GetJewelPrice(true).ToString()));
					}

				}
				else
				{
					int ibuy = 0;
					if (inst != null)
					{
						ibuy = inst.BaseInfo.BuyCount;
					}

					if (productData.m_maxBuy > 0)
					{
						if (txPriceCash)
						{
							txPriceCash.text = string.Format("{0} ({1}/{2})", NEncoder.FloatToStr((float)productData.GetJewelPrice(true)), ibuy, productData.m_maxBuy);
						}
					}
					else if (txPriceCash)
					{
						txPriceCash.text = string.Format("{0}", NEncoder.FloatToStr((float)productData.GetJewelPrice(true)));
					}
				}
			}
		}
	}

	public void UpdateGui()
	{
		// Refreshes the product first, then every row. Destroyed rows compare equal to null in
		// Unity and are skipped.
		if (NDataManager.sm_Instance != null)
		{
			// product
			NProductData productData = NShopPackageInven.sm_Instance.GetProductDataFromAttenceType(NAttendanceData.NAttendanceType.PackageDay7);
			if ( productData != null)
			{
				UpdateProduct(productData);
			}
		}

		foreach (NPackageAttendanceConditionGui ar_condition_gui in m_ConditionGuiList)
		{
			if ( ar_condition_gui == null)
			{
				continue;
			}

			ar_condition_gui.UpdateGui();
		}
	}

	public void OnClick_Buy()
	{
		// 13 is the fallback stage requirement, used only when the data manager or its policy data
		// is missing.
		int attendance_need_stage = 13;
				
		if ( NDataManager.sm_Instance != null)
		{
			if ( NDataManager.sm_Instance.PolicyData != null)
			{
				attendance_need_stage = NDataManager.sm_Instance.PolicyData.m_NeedStage7DayPackage;
			}
		}


		// Purchase gate. For example, with a requirement of 13 and a highest cleared index of 12,
		// a notice is shown and nothing is bought.
		if (NUserInstance.sm_Instance.BaseInfo.highest_clear_advstage_index < attendance_need_stage)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Event_Stage23_NeedCondition"), null, string.Empty);
			return;
		}

		NProductData productData = NShopPackageInven.sm_Instance.GetProductDataFromAttenceType(NAttendanceData.NAttendanceType.PackageDay7);
		if ( productData != null)
		{
			// The purchase stops here when the ruby balance check fails.
			if (!NUserInstance.CheckWealthBalance(WealthType.Ruby, productData.GetJewelPrice(true), 2))
			{
				return;
			}

			NProductInstance inst = new NProductInstance(productData);
			if (inst != null)
			{
				// The purchase coroutine runs on the session object, so it keeps running even if
				// this panel is destroyed, because Unity ties a coroutine to the MonoBehaviour
				// that starts it.
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopPurchase(inst, false, null, true));
			}
		}
	}
}

public class NPackageCrmGui : MonoBehaviour
{
	protected NCRMProductData						m_CRMProductData;
	/// <summary>
	/// Each of the three setters raises m_NeedUpdate. When the dialog assigns all three in one
	/// frame, this produces a single UpdateGui on the next Update.
	/// </summary>
	public NCRMProductData CRMProductData
	{
		get { return m_CRMProductData; }
		set { m_CRMProductData = value; m_NeedUpdate = true;}
	}

	protected NCRMProductData.NCRMProductDetail		m_CRMProductDetail;
	public NCRMProductData.NCRMProductDetail CRMProductDetail
	{
		get { return m_CRMProductDetail; }
		set { m_CRMProductDetail = value; m_NeedUpdate = true;}
	}

	protected NProductInstance						m_ProductInst;
	public NProductInstance ProductInst
	{
		get { return m_ProductInst; }
		set { m_ProductInst = value; m_NeedUpdate = true;}
	}


	public UILabel									m_ProductName;
	public NPriceGroupGui							m_PriceGroup;
	public UIToggle									m_ToggleNotViewToDay;

	/// <summary>
	/// When true, OnDestroy leaves the PlayerPrefs keys untouched; NPackageDlg.OnForceClose sets
	/// it.
	/// </summary>
	protected bool									m_ForceClose = false;
	public bool										ForceClose { set { m_ForceClose = value;} }

	protected bool									m_NeedUpdate = false;

	// Use this for initialization
	protected virtual void Start()
	{
		if (m_ToggleNotViewToDay != null)
		{
			// The toggle starts checked, so closing without unchecking it records today's
			// timestamp.
			m_ToggleNotViewToDay.value = true;
		}
	}

	private void OnDestroy()
	{
		if (m_ForceClose == true)
		{
			return;
		}

		if (m_ToggleNotViewToDay != null)
		{
			// Keys are built only when product data, and for the detail key also a detail, is set.
			// An empty key is never written.
			string Product_Key = string.Empty;
			string Detail_Key = string.Empty;
			if (CRMProductData != null)
			{
				Product_Key = CRMProductData.WatchTodayKey();
				if (CRMProductDetail != null)
				{
					Detail_Key = CRMProductData.WatchTodayKey(CRMProductDetail);
				}
			}

			if (m_ToggleNotViewToDay.value)
			{
				if (string.IsNullOrEmpty(Product_Key) == false)
				{
					// Checked stores the current local time as a string under each key; unchecked
					// overwrites the keys with an empty string.
					PlayerPrefs.SetString(Product_Key, DateTime.Now.ToString());
				}


				if (string.IsNullOrEmpty(Detail_Key) == false)
				{
					PlayerPrefs.SetString(Detail_Key, DateTime.Now.ToString());
				}
			}
			else
			{
				if (string.IsNullOrEmpty(Product_Key) == false)
				{
					PlayerPrefs.SetString(Product_Key, string.Empty);
				}

				if (string.IsNullOrEmpty(Detail_Key) == false)
				{
					PlayerPrefs.SetString(Detail_Key, string.Empty);
				}
			}
		}
	}

	protected virtual void Update()
	{
		if (m_NeedUpdate == false)
		{
			return;
		}

		// The flag is cleared before UpdateGui, so property changes made inside UpdateGui schedule
		// one more redraw.
		m_NeedUpdate = false;

		UpdateGui();
	}

	public virtual void UpdateGui()
	{
		if (m_ProductName)
		{
			// The name is empty when the instance or its product data is missing.
			m_ProductName.text = (m_ProductInst != null && m_ProductInst.ProductData != null) ? m_ProductInst.ProductData.GetProductNameNS() : string.Empty;
		}
		UpdatePrice();
	}

	public void UpdatePrice()
	{
		if (m_PriceGroup != null)
		{
			// Hands the instance to the price group, which does the price display.
			m_PriceGroup.ProductInstance = m_ProductInst;
		}
	}

	public void OnClick_Buy()
	{
		// Cash product info for the product index selects the real-money flow; without it the
		// in-game purchase coroutine runs instead.
		if (m_ProductInst == null || m_ProductInst.ProductData == null || NShopInven.sm_Instance == null)
		{
			return;
		}
		
		NetCashProductInfo cashProductInfo = NShopInven.sm_Instance.FindCashProductInfo(m_ProductInst.ProductData.m_ProductIndex);
		if (cashProductInfo != null)
		{
			// A guest login gets the guest-cash message, the open package dialog is closed, and no
			// purchase starts.
			if ( SA.Common.Pattern.Singleton<OneSDK_StoreManager>.Instance.IsGuestLogin() == true )
			{
				NMessageBoxGuestCash.OpenMessagGuestCash(m_ProductInst.ProductData.m_ProductIndex);
				if (NPackageDlg.sm_Instance)
				{
				    NPackageDlg.sm_Instance.OnClick_Close();
				}
				return;
			}		

			// The no-touch popup is opened before the purchase-id request coroutine starts on the
			// session.
			NPopupNoTouchBox.OpenPopupNoTouchBox(true);
			if (NSession.sm_Session)
			{
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopRequestPurchaseID(m_ProductInst.ProductData.m_ProductIndex));
			}			
		}
		else
		{
			// isLimitTime is true only when the event inventory exists and a
			// ShopRepurchaseDiscount event still has time left for this product index.
			bool isLimitTime = NEventInven.sm_Instance != null ? NEventInven.sm_Instance.IsRemainTimeEvent(NEventType.ShopRepurchaseDiscount, m_ProductInst.ProductData.m_ProductIndex) : false;
			if (NSession.sm_Session)
			{
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopPurchase(m_ProductInst, isLimitTime, null, true));
			}
		}
	}

	public void OnClick_Policy()
	{
		if (NShopInven.sm_Instance != null && NShopInven.sm_Instance.IsPolicyGui() == true)
		{
			NShopInven.sm_Instance.OpenWebPagePolicy();
		}
	}
}

public class NPackageDlg : NGuiBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. Only the last dialog to wake can be reached through
	/// it.
	/// </summary>
	public static NPackageDlg sm_Instance = null;

	public GameObject								m_CmdParent;

	/// <summary>
	/// The single panel on screen. Open destroys it before instancing a replacement.
	/// </summary>
	protected NPackageCrmGui						m_CurrentCrm;

	protected void Awake()
	{
		sm_Instance = this;
	}

	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
		StartCoroutine(Open());
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Marks the panel so its OnDestroy skips PlayerPrefs, then closes through OnNotify_Close
	/// without walking the stack.
	/// </summary>
	public void OnForceClose()
	{
		if (m_CurrentCrm != null)
		{
			m_CurrentCrm.ForceClose = true;
		}

		OnNotify_Close();
	}

	public override void OnClick_Close()
	{
		UpdateGui_ByCrmStack(true);
	}

	public void UpdateGui_ByCrmStack(bool from_close = false)
	{
		// Closes plainly when any manager is missing or the stack is empty.
		if (NDataManager.sm_Instance == null || NShopInven.sm_Instance == null || NShopPackageInven.sm_Instance == null || NShopPackageInven.sm_Instance.OpenDataStack.Count <= 0)
		{
			base.OnClick_Close();
			return;
		}

		bool b_close = false;

		// Only the head entry is checked; Open leaves the shown entry at index 0.
		NShopPackageInven.NCRMInstance instance = NShopPackageInven.sm_Instance.OpenDataStack[0];

		if (instance != null && instance.data != null)
		{
			b_close = instance.data.m_PurchaseClose;

			int product_id = 0;

			NCRMProductData.NCRMProductDetail detail = instance.Detail;
			if (detail != null)
			{
				product_id = instance.Detail.m_ProductId;
			}

			// 구매 횟수 제한에 걸렸다면 창을 다시 열어서 다른 상품을 진열한다.  
			if (product_id > 0)
			{
				NProductInstance product_inst = null;

				// Purchase-limit check. For a cash product with sell_restrict above 0, for example
				// a restrict count of 1 with 1 bought, Open runs again without popping, so
				// GetDetail can pick another detail. A non-cash product uses the store data's
				// m_maxBuy instead.
				NetCashProductInfo cash = NShopInven.sm_Instance.FindCashProductInfo(product_id);
				if (cash != null)
				{
					product_inst = NShopInven.sm_Instance.FindProductInst((int)cash.shop_index);
					
					if (product_inst != null)
					{
						if (cash.sell_restrict > 0)
						{
							if (product_inst.BaseInfo.BuyCount >= cash.sell_restrict_cnt)
							{
								StartCoroutine(Open(from_close));
								return;
							}
						}
					}
				}
				else
				{
					product_inst = NShopInven.sm_Instance.FindProductInst(product_id);
					if (product_inst != null)
					{
						NProductData store_product = NDataManager.sm_Instance.FindProductData(product_id);
						if (store_product != null && store_product.m_maxBuy > 0 && product_inst.BaseInfo.BuyCount >= store_product.m_maxBuy)
						{							
							StartCoroutine(Open(from_close));
							return;
						}
					}
				}
			}

		}

		// The head is popped when the user closes or when the entry's m_PurchaseClose is set.
		// Called with from_close false on an entry without m_PurchaseClose, the dialog stays open
		// and only redraws the current panel.
		if (from_close || b_close)
		{
			NShopPackageInven.sm_Instance.OpenDataStack.RemoveAt(0);
		}
		else
		{
			UpdateGui();
			return;
		}
		
		// After a pop, the next queued entry is shown; with none left, the dialog closes.
		if (NShopPackageInven.sm_Instance.OpenDataStack.Count > 0)
		{
			StartCoroutine(Open(from_close));
			return;
		}

		base.OnClick_Close();
	}

	public IEnumerator Open(bool fromClose = false)
	{
		// Every close in Open matches its caller: base.OnClick_Close when fromClose is set, and a
		// notify close otherwise.
		if (NShopPackageInven.sm_Instance == null)
		{
			if (fromClose)
			{
				base.OnClick_Close();
			}
			else
			{
				base.OnNotify_Close();
			}
			yield break;
		}

		if (m_CmdParent == null)
		{
			// Without a parent nothing can be shown, so the whole stack is cleared before closing.
			NShopPackageInven.sm_Instance.OpenDataStack.Clear();
			if (fromClose)
			{
				base.OnClick_Close();
			}
			else
			{
				OnNotify_Close();
			}
			yield break;
		}

		//하이라키에서 강제로 구매창을 끄면 슈크림이 업데이트가 안되기에 동기화를 맞춰준다.
		yield return new WaitForEndOfFrame();

		// Each failed step pops the head and tries the next entry. A successful entry stays on the
		// stack and ends the coroutine, so the head always matches the panel on screen.
		while (NShopPackageInven.sm_Instance.OpenDataStack.Count > 0)
		{
			NShopPackageInven.NCRMInstance instance = NShopPackageInven.sm_Instance.OpenDataStack[0];
			if (instance == null || instance.data == null)
			{
				NShopPackageInven.sm_Instance.OpenDataStack.RemoveAt(0);
				continue;
			}

			NCRMProductData current_data = instance.data;

			// GetDetail is called with -1; a null detail drops the entry.
			NCRMProductData.NCRMProductDetail rand = NShopPackageInven.sm_Instance.GetDetail(current_data, -1);		
			if (rand == null)
			{
				NShopPackageInven.sm_Instance.OpenDataStack.RemoveAt(0);
				continue;
			}

			// step records the position of the chosen detail in m_Details by reference, or -1 if
			// it is absent.
			instance.step = current_data.m_Details.FindIndex(delegate(NCRMProductData.NCRMProductDetail s) 
			{
				return ((s == rand) == true);
			});
		
			NProductInstance pruduct_inst = NShopPackageInven.sm_Instance.FindProduct(rand.m_ProductId);			
			if (pruduct_inst == null)
			{
				NShopPackageInven.sm_Instance.OpenDataStack.RemoveAt(0);
				continue;
			}

			//filter
			GameObject crm_prefab = null;
			if (string.IsNullOrEmpty(rand.m_GuiPath) == false)
			{
				// Waits for the asset-load coroutine, whose callback fills crm_prefab. An empty
				// path leaves it null, so the entry is dropped below.
				yield return AssetLoader.sm_Instance.StartCoroutine(AssetLoader.sm_Instance.Load_Asset<GameObject>(rand.m_GuiPath, (GameObject result) => 
				                                                                                                   { 
					                                           										crm_prefab = result; 
				                                       													}, false, true, GameLoad.CachingType.Mortality_LoadStep));
			}
			
			if (crm_prefab == null || crm_prefab.GetComponent<NPackageCrmGui>() == null)
			{
				NShopPackageInven.sm_Instance.OpenDataStack.RemoveAt(0);
				continue;
			}

			if (m_CurrentCrm != null)
			{
				// The previous panel is destroyed at the end of the frame, and its OnDestroy then
				// writes or clears its "not today" keys unless it was force-closed.
				Destroy(m_CurrentCrm.gameObject);
			}

			GameObject go = AddChild(m_CmdParent, crm_prefab, false);
			NPackageCrmGui pcg = go != null ? go.GetComponent<NPackageCrmGui>() : null;
			if (pcg == null)
			{
				if (go != null)
				{
					Destroy(go);
				}

				NShopPackageInven.sm_Instance.OpenDataStack.RemoveAt(0);
				continue;
			}

			m_CurrentCrm = pcg;

			// The three setters raise m_NeedUpdate, so the new panel draws on its first Update.
			m_CurrentCrm.CRMProductData = current_data;
			m_CurrentCrm.CRMProductDetail = rand;
			m_CurrentCrm.ProductInst = pruduct_inst;

			yield break;
		}

		// The loop ran out of entries, so the dialog closes the same way the caller asked.
		if (fromClose)
		{
			base.OnClick_Close();
		}
		else
		{
			OnNotify_Close();
		}
	}

	public void UpdateGui()
	{
		if (m_CurrentCrm != null)
		{
			m_CurrentCrm.UpdateGui();
		}
	}

	public void OnClick_Policy()
	{
		if (NShopInven.sm_Instance != null && NShopInven.sm_Instance.IsPolicyGui() == true)
		{
			NShopInven.sm_Instance.OpenWebPagePolicy();
		}
	}
}

public class NPackageLimitCrmGui : NPackageCrmGui
{
	public UILabel							m_TxPackageLimitTime;			// 흰눈이 여왕님의 패키지 판매 기간
	public UIScrollView						m_UIScrollView;					// Limit 상품, 스크롤 뷰
	public UIGrid							m_UIGrid;						// Limit 상품, 부모 그리드
	public GameObject						m_Child;						// Limit 상품, Child 원본
	/// <summary>
	/// Rebuilt on each UpdateProductLimit; UpdateGui refreshes the items in it.
	/// </summary>
	private List<NPackageProductLimit>		m_ProductLimitList = new List<NPackageProductLimit>();
	
	protected override void Update()
	{
		// The flag is checked here because base.Update clears it. Without this check,
		// UpdateProductLimit would rebuild the list every frame.
		if (m_NeedUpdate == false)
		{
			return;
		}

		base.Update();
	
		// Limit 상품.
		UpdateProductLimit();
	}

	/// <summary>
	/// 제한 상품.
	/// </summary>
	public void UpdateProductLimit()
	{
		if (m_TxPackageLimitTime != null)
		{
			// The period label uses the begin and end dates of the enabled PurchaseTime event as
			// yyyy/MM/dd.
			NetEventInfo eventInfo = NEventInven.sm_Instance.GetEnableEvent(NEventType.PurchaseTime);
			if (eventInfo != null)
			{
				m_TxPackageLimitTime.text = string.Format(NUtil.Localize("Fomat_Package_Period"), eventInfo.beginDate.ToString("yyyy/MM/dd"), eventInfo.endDate.ToString("yyyy/MM/dd"));
			}
		}

		m_ProductLimitList.Clear();

		List<NetEventInfo> eventInfoList = NEventInven.sm_Instance.GetEnableEventList(NEventType.PurchaseTime);
		for (int i = 0; i < eventInfoList.Count; i++)
		{
			NetEventInfo eventInfo = eventInfoList[i];

			if (eventInfo == null)
			{
				continue;
			}

			if (m_UIGrid != null && m_Child != null)
			{
				// One activated clone of m_Child per non-null enabled event. Each clone's
				// NPackageProductLimit is initialised with that event and added to the list.
				GameObject tcg = NGUITools.AddChild(m_UIGrid.gameObject, m_Child);
				if (tcg != null)
				{
					tcg.SetActive(true);
					NPackageProductLimit packageRichProductLimit = tcg.GetComponent<NPackageProductLimit>();
					if (packageRichProductLimit != null)
					{
						packageRichProductLimit.Init(eventInfo);
						m_ProductLimitList.Add(packageRichProductLimit);
					}
				}
			}
		}

		// The grid is repositioned after the items are added, so the new children are laid out,
		// and then the scroll returns to its start.
		if (m_UIGrid != null)
		{
			m_UIGrid.Reposition();
		}

		if (m_UIScrollView != null)
		{
			m_UIScrollView.ResetPosition();
		}
	}
	
	public override void UpdateGui()
	{
		// Redraws the base name and price first, then each listed item, skipping null entries.
		base.UpdateGui();

		for (int i = 0; i < m_ProductLimitList.Count; i++)
		{
			NPackageProductLimit tpa = m_ProductLimitList[i];
			if (tpa == null)
			{
				continue;
			}
			
			tpa.UpdateGui();
		}
	}
}
