/*
 * Runs the summon shop screen. Start fills the price labels from product data. The screen keeps
 * the free-summon buttons and their countdown labels in step with server time, and every frame it
 * refreshes the discount, bonus and limited-card event banners. Update runs a repeating timer,
 * m_LastEventDisplayTime, that the event methods read: on the one frame it reaches zero, the
 * discount banners and message objects swap visibility, and on the other frames event texts and
 * prices are rewritten. The selected sale page lives in a static field so it can outlive this
 * object; OnDestroy resets it to High unless the shop inventory records a lottery origin other
 * than None. The mileage display and the dialog-opening handlers read the user and shop singletons
 * directly.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NSceneSummonShopRootGui : NSceneRootGuiBase {

	/// <summary>
	/// Awake stores the newest instance here and OnDestroy sets it back to null, so code reading it
	/// sees null once the screen is gone.
	/// </summary>
	public static NSceneSummonShopRootGui m_Instance = null;

	/// <summary>
	/// Each paid summon button has a _Free twin, and the code shows one of the pair while hiding
	/// the other. The _Free one appears once the product's cooldown has passed.
	/// </summary>
	public UIButton m_SummonHighHero_1;
	public UIButton m_SummonHighHero_1_Free;
	public UIButton m_SummonLowHero_1;
	public UIButton m_SummonLowHero_1_Free;

	public UIButton m_SummonHighItem_1;
	public UIButton m_SummonHighItem_1_Free;
	public UIButton m_SummonLowItem_1;
	public UIButton m_SummonLowItem_1_Free;

	public UIButton m_SummonLowDevil_1;
	public UIButton m_SummonLowDevil_1_Free;


	/// <summary>
	/// Start fills these price labels. The four high-tier ones for products 10102, 10103, 10202 and
	/// 10203 are also rewritten by SetEventDiscount, which shows a struck-out original price while
	/// a repurchase discount runs.
	/// </summary>
	public UILabel m_Label_HighHero_01_Price;
	public UILabel m_Label_HighHero_10_Price;
	public UILabel m_Label_NormalHero_01_Price;
	public UILabel m_Label_NormalHero_10_Price;
	public UILabel m_Label_EventHero_10_Price;

	public UILabel m_Label_HighItem_01_Price;
	public UILabel m_Label_HighItem_10_Price;
	public UILabel m_Label_NormalItem_01_Price;
	public UILabel m_Label_NormalItem_10_Price;

	public UILabel m_Label_HighDevil_01_Price;
	public UILabel m_Label_HighDevil_10_Price;
	public UILabel m_Label_LowDevil_01_Price;

	/// <summary>
	/// These labels show the time left until the matching free button appears, and each is
	/// rewritten once per second by its own coroutine.
	/// </summary>
	public UILabel m_Label_HighHero_Free_RemainTime;
	public UILabel m_Label_LowHero_Free_RemainTime;

	public UILabel m_Label_HighItem_Free_RemainTime;
	public UILabel m_Label_LowItem_Free_RemainTime;

	public UILabel m_Label_LowDevil_Free_RemainTime;

	/// <summary>
	/// UpdateMileage fills these widgets: the grade letter, the progress within the current grade
	/// as a 0..1 slider value and a percent, and the raw point count.
	/// </summary>
	public UILabel m_MileageGrade;
	public UISlider m_sliderMileage;
	public UILabel m_MileagePercent;
	public UILabel m_MileagePoint;

	/// <summary>
	/// While a discount runs, these message objects alternate with the single-pull discount
	/// banners; otherwise they stay visible with their alpha tween stopped.
	/// </summary>
	public GameObject m_ObjMessageHero1;
	public GameObject m_ObjMessageHeroFree;
	public GameObject m_ObjMessageItem1;
	public GameObject m_ObjMessageItemFree;

	/// <summary>
	/// These banner objects and their text labels are passed in pairs to SetEventDiscount. The
	/// 10-pack banners stay on for the whole discount, while the single-pull ones blink.
	/// </summary>
	public GameObject m_EventHighHero10;
	public UILabel m_TxEventHighHero10;
	public GameObject m_EventHighHero1;
	public UILabel m_TxEventHighHero1;
	public GameObject m_EventHighHeroFree;
	public UILabel m_TxEventHighHeroFree;

	public GameObject m_EventHighItem10;
	public UILabel m_TxEventHighItem10;
	public GameObject m_EventHighItem1;
	public UILabel m_TxEventHighItem1;
	public GameObject m_EventHighItemFree;
	public UILabel m_TxEventHighItemFree;

	/// <summary>
	/// Update and the event methods share this countdown in seconds. A value above zero means a
	/// refresh frame, and zero marks the one frame per period on which SetEventDiscount toggles
	/// banners, before Update reloads the value from m_EventDisplayTime.
	/// </summary>
	private float m_LastEventDisplayTime = 0f;

	/// <summary>
	/// Start hides these new-markers, and only m_SummonNewHero is switched back on, by
	/// UpdateSceneShopRootGui when the shop reports a free hero summon.
	/// </summary>
	public GameObject m_SummonNewHero;
	public GameObject m_SummonNewItem;
	public GameObject m_SummonNewDevil;

	/// <summary>
	/// UpdateEventOnePlus and UpdateEventNewDevilRateUp show these badges while a matching event
	/// for product 10103 or 10304 is enabled.
	/// </summary>
	public GameObject m_EventHeroOnePlus;
	public GameObject m_EventJewelRateUp;

	public NEventWeekAttributeDayGui m_AttributeDayEvent;

	/// <summary>
	/// These hold the server-time moments at which each free summon becomes available. They stay
	/// MinValue until UpdateSceneShopRootGui sets one, and the countdown coroutines read them.
	/// </summary>
	private System.DateTime m_HighHero_Free_Time = System.DateTime.MinValue;
	private System.DateTime m_LowHero_Free_Time = System.DateTime.MinValue;

	private System.DateTime m_HighItem_Free_Time = System.DateTime.MinValue;
	private System.DateTime m_LowItem_Free_Time = System.DateTime.MinValue;

	private System.DateTime m_LowDevil_Free_Time = System.DateTime.MinValue;

	/// <summary>
	/// This is the length in seconds of one banner cycle, and the alpha tween in SetEventTween runs
	/// for half of it.
	/// </summary>
	public float m_EventDisplayTime = 2.0f;


	///////////////////////////////////////////////////////////////
	/// Sale Page
	///////////////////////////////////////////////////////////////
	public enum NSalePage
	{
		/// <summary>
		/// The values are cast to int and used as indices into m_SaleTab and the ad sprite arrays,
		/// so their order lines up with those arrays.
		/// </summary>
		High,
		Honnor,
		EventLimit,
	}
	/// <summary>
	/// This is static so the chosen page survives this object being destroyed and rebuilt.
	/// SetSelectSalePage never stores EventLimit while no limited-card event is enabled.
	/// </summary>
	public static NSceneSummonShopRootGui.NSalePage sm_SelectSalePage = NSalePage.High;

	public UIToggle[] m_SaleTab;
	public UIScrollView m_SaleScrollView;
	public UIGrid m_SaleGrid;

	public GameObject m_FrameAds; // If you want to modify, bring a artist.
	public GameObject m_FrameAds_RALLETIX; // If you want to modify, bring a artist.
	public UISprite[] m_ImgAds;
	public UISprite[] m_ImgAds_RALLETIX;

	public GameObject m_EventLimit;
	public GameObject m_wgEventLimit;
	public UILabel m_EventLimitCount;
	public UILabel m_EventLimitReward;
	public UIButton m_BtnEventLimitRewardTake;
	///////////////////////////////////////////////////////////////
	/// 
	///////////////////////////////////////////////////////////////

	protected override void	Awake()
	{
		base.Awake();
        m_Instance = this;
	}

	protected override void Start () {

		base.Start ();

		// All new-markers start hidden; the hero marker can be turned back on later in this method
		// by UpdateSceneShopRootGui.
		if(m_SummonNewHero != null){
			m_SummonNewHero.SetActive (false);
		}

		if( m_SummonNewItem != null ){
			m_SummonNewItem.SetActive(false);
		}

		if( m_SummonNewDevil != null ){
			m_SummonNewDevil.SetActive(false);
		}

		// The message objects start visible with their alpha tween stopped and the sprite at full
		// alpha, which is the same state SetEventDiscount restores when no discount runs.
		if (m_ObjMessageHero1 != null) {
			m_ObjMessageHero1.SetActive (true);
			SetEventTween (m_ObjMessageHero1, false);
		}
		if (m_ObjMessageHeroFree != null) {
			m_ObjMessageHeroFree.SetActive (true);
			SetEventTween (m_ObjMessageHeroFree, false);
		}
		if (m_ObjMessageItem1 != null) {
			m_ObjMessageItem1.SetActive (true);
			SetEventTween(m_ObjMessageItem1, false);
		}
		if (m_ObjMessageItemFree != null) {
			m_ObjMessageItemFree.SetActive (true);
			SetEventTween(m_ObjMessageItemFree, false);
		}

		// Each price label is filled from its product's price, and a missing product leaves the
		// label as authored. All products are read the same way and differ only in price kind
		// (jewel or honor) and in the flag passed to the price getter.
		NProductData productdata_Hero_High_01 = NDataManager.sm_Instance.FindProductData(10102);
		if( productdata_Hero_High_01 != null ){
			int highlottery_01_jewel = productdata_Hero_High_01.GetJewelPrice(true);
			if(m_Label_HighHero_01_Price != null)
				m_Label_HighHero_01_Price.text = NUtil.GetMoneyString(highlottery_01_jewel.ToString());
		}

		NProductData productdata_Hero_High_10 = NDataManager.sm_Instance.FindProductData(10103);
		if( productdata_Hero_High_10 != null ){
			int highlottery_10_jewel = productdata_Hero_High_10.GetJewelPrice(true);
			if(m_Label_HighHero_10_Price != null)
				m_Label_HighHero_10_Price.text = NUtil.GetMoneyString(highlottery_10_jewel.ToString());
		}

		NProductData productdata_Hero_Normal_01 = NDataManager.sm_Instance.FindProductData(10105);
		if( productdata_Hero_Normal_01 != null ){
			int normallottery_01_honor = productdata_Hero_Normal_01.GetHonorPrice(true);
			if(m_Label_NormalHero_01_Price != null)
				m_Label_NormalHero_01_Price.text = NUtil.GetMoneyString(normallottery_01_honor.ToString());
		}

		NProductData productdata_Hero_Event_10 = NDataManager.sm_Instance.FindProductData(10107);
		if( productdata_Hero_Event_10 != null ){
			int event_cost_jewel = productdata_Hero_Event_10.GetJewelPrice(true);
			if(m_Label_EventHero_10_Price != null)
				m_Label_EventHero_10_Price.text = NUtil.GetMoneyString(event_cost_jewel.ToString());
		}

		NProductData productdata_Hero_Normal_10 = NDataManager.sm_Instance.FindProductData(10106);
		if( productdata_Hero_Normal_10 != null ){
			int normallottery_10_honor = productdata_Hero_Normal_10.GetHonorPrice(true);
			if(m_Label_NormalHero_10_Price != null)
				m_Label_NormalHero_10_Price.text = NUtil.GetMoneyString(normallottery_10_honor.ToString());
		}

		NProductData productdata_Item_High_01 = NDataManager.sm_Instance.FindProductData(10202);
		if( productdata_Item_High_01 != null ){
			int highlottery_01_jewel = productdata_Item_High_01.GetJewelPrice(true);
			if(m_Label_HighItem_01_Price != null)
				m_Label_HighItem_01_Price.text = NUtil.GetMoneyString(highlottery_01_jewel.ToString());
		}

		NProductData productdata_Item_High_10 = NDataManager.sm_Instance.FindProductData(10203);
		if( productdata_Item_High_10 != null ){
			int highlottery_10_jewel = productdata_Item_High_10.GetJewelPrice(true);
			if(m_Label_HighItem_10_Price != null)
				m_Label_HighItem_10_Price.text = NUtil.GetMoneyString(highlottery_10_jewel.ToString());
		}
		
		NProductData productdata_Item_Normal_01 = NDataManager.sm_Instance.FindProductData(10205);
		if( productdata_Item_Normal_01 != null ){
			int normallottery_01_honor = productdata_Item_Normal_01.GetHonorPrice(true);
			if(m_Label_NormalItem_01_Price != null)
				m_Label_NormalItem_01_Price.text = NUtil.GetMoneyString(normallottery_01_honor.ToString());
		}
		
		NProductData productdata_Item_Normal_10 = NDataManager.sm_Instance.FindProductData(10206);
		if( productdata_Item_Normal_10 != null ){
			int normallottery_10_honor = productdata_Item_Normal_10.GetHonorPrice(true);
			if(m_Label_NormalItem_10_Price != null)
				m_Label_NormalItem_10_Price.text = NUtil.GetMoneyString(normallottery_10_honor.ToString());
		}

		NProductData productdata_Devil_High_01 = NDataManager.sm_Instance.FindProductData(10302);
		if( productdata_Devil_High_01 != null ){
			// Unlike the other jewel prices in Start, this one is read with false.
			int devillottery_jewel = productdata_Devil_High_01.GetJewelPrice(false);
			if(m_Label_HighDevil_01_Price != null)
				m_Label_HighDevil_01_Price.text = NUtil.GetMoneyString(devillottery_jewel.ToString());
		}

		NProductData productdata_Devil_High_10 = NDataManager.sm_Instance.FindProductData(10304);
		if( productdata_Devil_High_10 != null ){
			int high10lottery_jewel = productdata_Devil_High_10.GetJewelPrice(true);
			if(m_Label_HighDevil_10_Price != null)
				m_Label_HighDevil_10_Price.text = NUtil.GetMoneyString(high10lottery_jewel.ToString());
		}

		NProductData productdata_Devil_Low_01 = NDataManager.sm_Instance.FindProductData(10301);
		if( productdata_Devil_Low_01 != null ){
			// The low devil price is read through GetHonorPrice.
			int low_cost_mileage = productdata_Devil_Low_01.GetHonorPrice(true);
			if(m_Label_LowDevil_01_Price != null)
				m_Label_LowDevil_01_Price.text = NUtil.GetMoneyString(low_cost_mileage.ToString());
		}

		// The point label stays hidden unless UpdateMileage finds a user type of at least Normal.
		if (m_MileagePoint != null) {
			m_MileagePoint.gameObject.SetActive (false);
		}
		UpdateMileage ();

		// The attribute-day panel is shown and set to today only while a WeekAttribute event is
		// enabled.
		if (m_AttributeDayEvent != null) {
			m_AttributeDayEvent.gameObject.SetActive (false);
			NetEventInfo titleEvent = NEventInven.sm_Instance != null ? NEventInven.sm_Instance.GetEnableEvent(NEventType.WeekAttribute) : null;
			if (titleEvent != null) {
				m_AttributeDayEvent.gameObject.SetActive (true);
				m_AttributeDayEvent.SetToDay ();
			}
		}

		// This applies the stored page, falling back to High when it is EventLimit and no
		// limited-card event is enabled, and it syncs the tab and the ad images.
		SetSelectSalePage (sm_SelectSalePage);

		UpdateSceneShopRootGui();

		// Clearing the lottery origin here means OnDestroy will reset the sale page, unless
		// something records another origin before this screen is destroyed.
		if (NShopInven.sm_Instance != null) {
			NShopInven.sm_Instance.LotteryFrom = NShopInven.InLotteryForm.None;
		}

		// Both ad frames are hidden first, so at most one is shown for the current publisher.
		if (m_FrameAds != null) {
			m_FrameAds.SetActive (false);
		}
		if (m_FrameAds_RALLETIX != null) {
			m_FrameAds_RALLETIX.SetActive (false);
		}
		switch (NSession.sm_Session.m_publisher) {
		case NSession.Publisher.RALLETIX:
			if (m_FrameAds_RALLETIX != null) {
				m_FrameAds_RALLETIX.SetActive (true);
			}
			break;
		default:
			if (m_FrameAds != null) {
				m_FrameAds.SetActive (true);
			}
			break;
		}
	}

	protected override void	OnDestroy()
	{
		base.OnDestroy();
        m_Instance = null;

		// The static page is kept only when the screen is left with a recorded lottery origin, so
		// Start can restore that page later; any other exit makes the next visit start on High.
		if (NShopInven.sm_Instance != null && 
			NShopInven.sm_Instance.LotteryFrom == NShopInven.InLotteryForm.None) {
			sm_SelectSalePage = NSalePage.High;
		}
	}

	/// <summary>
	/// The order of steps matters: the timer is decremented and clamped before the event methods
	/// read it, and reloaded only afterwards, so they see one zero-valued frame per period. For
	/// example, with m_EventDisplayTime at 2, the value falls toward 0 over about two seconds, one
	/// frame sees 0 and toggles banners, and then it is set back to 2. The first frame also sees 0,
	/// because the timer starts at zero.
	/// </summary>
	void Update(){

		if(m_LastEventDisplayTime > 0f){
			m_LastEventDisplayTime -= Time.deltaTime;
			
			if(m_LastEventDisplayTime < 0f){
				m_LastEventDisplayTime = 0f;
			}
		}

		UpdateEventDiscount ();
		UpdateEventOnePlus ();
		UpdateEventNewDevilRateUp ();
		UpdateEventLimit ();

		if (m_LastEventDisplayTime <= 0f) {
			m_LastEventDisplayTime = m_EventDisplayTime;
		}
	}

	/// <summary>
	/// This runs every frame. It shows the limited-card tab while a LimitCard event is enabled, and
	/// only while the EventLimit page is selected it refreshes the claim button, progress and
	/// reward text.
	/// </summary>
	void UpdateEventLimit()
	{
		NetEventInfo titleEvent = NEventInven.sm_Instance != null ? 
			NEventInven.sm_Instance.GetEnableEvent(NEventType.LimitCard) : null;
		bool flag_EventLimitDisplay = titleEvent != null;

		if (m_EventLimit != null) {
			bool curActive = m_EventLimit.activeInHierarchy;
			// Toggling the tab changes the grid's contents, so the grid is repositioned and the
			// scroll view reset only when visibility actually changes, not on every frame.
			if (flag_EventLimitDisplay != curActive) {
				m_EventLimit.SetActive (flag_EventLimitDisplay);
				if (m_SaleGrid != null) {
					m_SaleGrid.Reposition ();
				}
				if (m_SaleScrollView != null) {
					m_SaleScrollView.ResetPosition ();
				}
			}
		}

        if (m_wgEventLimit)
        {
			bool curActive = m_wgEventLimit.activeInHierarchy;
            // This widget is only ever hidden here, once the event has ended.
            if (!flag_EventLimitDisplay && curActive)
            {
                m_wgEventLimit.SetActive(false);
            }
        }

		if (sm_SelectSalePage != NSalePage.EventLimit) {
			return;
		}
		// If the event ended while its page was open, the page falls back to High.
		if (!flag_EventLimitDisplay) {
			SetSelectSalePage (NSalePage.High);
			return;
		}

		if (m_BtnEventLimitRewardTake != null) {
			// The button is enabled when UserData1 has reached Data2 and UserData2 is still below
			// Data3. For example, with Data2 at 5 and Data3 at 1, UserData1 5 and UserData2 0
			// enable it, while UserData2 1 disables it.
			bool isEnable = titleEvent != null && titleEvent.UserData1 >= titleEvent.Data2 && 
				(titleEvent.UserData2 < titleEvent.Data3);
			m_BtnEventLimitRewardTake.SetState (isEnable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
			m_BtnEventLimitRewardTake.isEnabled = isEnable;
		}
		if (m_EventLimitCount != null) {
			// Progress is shown as, for example, 3 / 5.
			m_EventLimitCount.text = string.Format ("{0} / {1}", titleEvent.UserData1, titleEvent.Data2);
		}
		if (m_EventLimitReward != null) {
			string cardName = string.Empty;
			if (NDataManager.sm_Instance != null) {
				NRewardData.NRewardBase firstReward = null;
				// Data1 is used as the reward data key. Only the representative reward is named,
				// with the first card or item's grade placed in front of its name.
				NRewardData rewardData = NDataManager.sm_Instance.FindRewardData (titleEvent.Data1);
				if (rewardData != null) {
					firstReward = rewardData.RepresentativeReward ();
				}
				if (firstReward != null) {
					switch (firstReward.Reposit) {
					case NRewardReposit.CardInven:
						NCardData[] cards = firstReward.GetCards ();
						if (cards != null && cards.Length > 0 && cards [0] != null) {
							cardName = string.Format ("{0} {1}", cards[0].GetCardGradeNS(), cards[0].GetCardNameNS());
						}
						break;
					case NRewardReposit.ItemInven:
						NItemData[] items = firstReward.GetItems ();
						if (items != null && items.Length > 0 && items [0] != null) {
							cardName = string.Format ("{0} {1}", items[0].GetItemGradeNameNS(), items[0].GetItemNameNS());
						}
						break;
					}
				}
			}

			string cardDescription = string.Empty;
			// With no name found, the label is cleared rather than showing the localized template
			// with an empty slot.
			if (!string.IsNullOrEmpty (cardName)) {
				cardDescription = string.Format (NUtil.Localize ("Shop_Summon_EventLimit_Reward"), cardName);
			}
			m_EventLimitReward.text = cardDescription;
		}
	}

	/// <summary>
	/// Only the four products with discount banners are checked, and each call both toggles a
	/// banner and rewrites the matching price label.
	/// </summary>
	void UpdateEventDiscount () {
		SetEventDiscount (10102, m_EventHighHero1, m_TxEventHighHero1, m_Label_HighHero_01_Price);
		SetEventDiscount (10103, m_EventHighHero10, m_TxEventHighHero10, m_Label_HighHero_10_Price);
		SetEventDiscount (10202, m_EventHighItem1, m_TxEventHighItem1, m_Label_HighItem_01_Price);
		SetEventDiscount (10203, m_EventHighItem10, m_TxEventHighItem10, m_Label_HighItem_10_Price);
	}

	/// <summary>
	/// This acts only on refresh frames, when the timer is above zero: it hides the badge, then
	/// shows it again if a ShopPlusOne event is enabled for product 10103. On the zero frame the
	/// badge keeps its last state.
	/// </summary>
	void UpdateEventOnePlus () {
		if(m_LastEventDisplayTime > 0f && m_EventHeroOnePlus != null){
			m_EventHeroOnePlus.SetActive(false);
			
			if(NEventInven.sm_Instance != null){
				NetEventInfo event_info = NEventInven.sm_Instance.GetEnableEvent(NEventType.ShopPlusOne, 0);
				if(event_info != null && event_info.Data1 == 10103 && NEventInven.IsEnable(event_info)){
					
					m_EventHeroOnePlus.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// This follows the same pattern as UpdateEventOnePlus, for a ShopRateUp event tied to product
	/// 10304.
	/// </summary>
	void UpdateEventNewDevilRateUp () {
		if(m_LastEventDisplayTime > 0f && m_EventJewelRateUp != null){
			m_EventJewelRateUp.SetActive(false);
			
			if(NEventInven.sm_Instance != null){
				NetEventInfo event_info = NEventInven.sm_Instance.GetEnableEvent(NEventType.ShopRateUp, 0);
				if(event_info != null && event_info.Data1 == 10304 && NEventInven.IsEnable(event_info)){
					
					m_EventJewelRateUp.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Play gives the alpha fade half the display period, so with m_EventDisplayTime at 2 it lasts
	/// one second. Stopping also forces the sprite back to full alpha, so a half-faded object does
	/// not stay dim. The scale tween is restarted from the beginning in both cases.
	/// </summary>
	void SetEventTween (UnityEngine.GameObject objEvent, bool play) {
		if (objEvent != null) {
			TweenAlpha tween = objEvent.GetComponent<TweenAlpha> ();
			if (tween != null) {
				if (play) {
					tween.duration = m_EventDisplayTime * 0.5f;
					tween.enabled = true;
					tween.PlayForward ();
					tween.ResetToBeginning ();
				} else {
					tween.enabled = false;
					tween.ResetToBeginning ();
					UISprite objSprite = objEvent.GetComponent<UISprite> ();
					if (objSprite != null) {
						objSprite.alpha = 1f;
					}
				}
			}
			TweenScale tweenScale = objEvent.GetComponent<TweenScale> ();
			if (tweenScale != null) {
				tweenScale.enabled = true;
				tweenScale.PlayForward ();
				tweenScale.ResetToBeginning ();
			}
		}
	}

	/// <summary>
	/// This drives one product's banner, banner text and price label from its
	/// ShopRepurchaseDiscount event, where a positive remaining time means the discount is running.
	/// </summary>
	void SetEventDiscount(int productIndex, GameObject objEvent, UILabel txEvent, UILabel txPrice){

		NetEventInfo event_info = NEventInven.sm_Instance.GetEnableEvent(NEventType.ShopRepurchaseDiscount, productIndex);
		System.TimeSpan remain_time = NEventInven.sm_Instance.GetRemainDateEvent(event_info);

		// On Display Event Info

		if(remain_time.TotalSeconds > 0){
			
			// The 10-pack banners are simply switched on for the whole discount, with their tweens
			// still.
			if(productIndex == 10103 || productIndex == 10203){
				if(objEvent != null && objEvent.activeSelf == false){
					objEvent.SetActive (true);
					SetEventTween (objEvent, false);
				}
			}
			
			// On refresh frames, the banner text and the discounted price are rewritten.
			if(m_LastEventDisplayTime > 0f){
				
				float add_percent = 0f;
				// A non-zero UserData1 overrides the event's default percent in Data1.
				if(event_info.UserData1 == 0f){
					add_percent = event_info.Data1;
				} else {
					add_percent = event_info.UserData1;
				}
				
				string timeText = string.Empty;
				if(remain_time.TotalSeconds>0)
					timeText = NUtil.GetTimeString(remain_time);
				
				if(txEvent != null){
					txEvent.text = string.Format(NUtil.Localize("Event_Serial_Lottery_Discount_RemainTime"), add_percent, timeText);
				}
				
				// The price is looked up by the event's eventNum, not by productIndex.
				NProductData data = NDataManager.sm_Instance.FindProductData((int)event_info.eventNum);
				if(data != null){
					
					int origin = data.GetJewelPrice(true);
					string originPrice = NUtil.GetMoneyString(NEncoder.Int32ToStr(origin));
					// The discount rounds half away from zero. For example, origin 250 at 15%
					// gives 37.5, which rounds to 38, so the label shows 250 struck out followed
					// by 212.
					int addPrice = System.Convert.ToInt32(System.Math.Round(origin*add_percent/100f, MidpointRounding.AwayFromZero));
					int discountPrice =  origin - addPrice;
					string price = NUtil.GetMoneyString(NEncoder.Int32ToStr(discountPrice));
					if(txPrice != null){
						txPrice.text = string.Format("[s]{0}[/s] {1}", originPrice, price);
					}
				}
				
			} else if(productIndex == 10102 || productIndex == 10202){
				
				// On the zero frame for the single-pull products, the banner flips visibility and
				// the message objects take the opposite state, so banner and messages alternate
				// once per display period.
				bool activeState = !objEvent.activeSelf;
				
				objEvent.SetActive(activeState);
				
				if(activeState)
				{
					SetEventTween(objEvent, true);
				}
				
				// Event : Toggle
				if(productIndex == 10102){
					if(m_ObjMessageHero1 != null){
						m_ObjMessageHero1.SetActive(!activeState);
					}
					if(!activeState) {
						// Messages coming back into view have their alpha tween played.
						SetEventTween(m_ObjMessageHero1, true);
					}
					// New Hero Free
					if(m_ObjMessageHeroFree != null){
						m_ObjMessageHeroFree.SetActive(!activeState);
					}
					if(!activeState) {
						SetEventTween(m_ObjMessageHeroFree, true);
					}
				} else if(productIndex == 10202){
					if(m_ObjMessageItem1 != null){
						m_ObjMessageItem1.SetActive(!activeState);
					}
					if(!activeState) {
						SetEventTween(m_ObjMessageItem1, true);
					}
					// New Item Free
					if(m_ObjMessageItemFree != null){
						m_ObjMessageItemFree.SetActive(!activeState);
					}
					if(!activeState) {
						SetEventTween(m_ObjMessageItemFree, true);
					}
				}
			}
			
		} else {
			// When the discount is over or absent, the banner is hidden, the messages are restored
			// in their still state and the undiscounted price for productIndex is put back.
			if(objEvent != null && objEvent.activeSelf){
				
				objEvent.SetActive(false);
			}
			
			// Event : Toggle
			if(productIndex == 10102){
				if(m_ObjMessageHero1 != null && m_ObjMessageHero1.activeSelf == false){
					m_ObjMessageHero1.SetActive(true);
					SetEventTween(m_ObjMessageHero1, false);
				}
				// New Hero Free
				if(m_ObjMessageHeroFree != null && m_ObjMessageHeroFree.activeSelf == false){
					m_ObjMessageHeroFree.SetActive(true);
					SetEventTween(m_ObjMessageHeroFree, false);
				}
			} else if(productIndex == 10202){
				
				if(m_ObjMessageItem1 != null && m_ObjMessageItem1.activeSelf == false){
					m_ObjMessageItem1.SetActive(true);
					SetEventTween(m_ObjMessageItem1, false);
				}
				// New Item Free
				if(m_ObjMessageItemFree != null && m_ObjMessageItemFree.activeSelf == false){
					m_ObjMessageItemFree.SetActive(true);
					SetEventTween(m_ObjMessageItemFree, false);
				}
			}
			
			NProductData data = NDataManager.sm_Instance.FindProductData(productIndex);
			if(data != null){
				
				int origin = data.GetJewelPrice(true);
				string price = NUtil.GetMoneyString(NEncoder.Int32ToStr(origin));
				
				if(txPrice != null){
					txPrice.text = price;
				}
			}
		}
	}

	/// <summary>
	/// The back action is handed to the summon shop manager when one exists.
	/// </summary>
	public void OnClick_ChangePreStage(){
		if (NSummonShopManager.sm_Instance != null) {
			NSummonShopManager.sm_Instance.ChangePreStage ();
		}
	}
	
	public void OnChangeToggle_ShopPage(int tabPage)
	{
	}
	
	/// <summary>
	/// This first resets both hero button pairs to paid. For products 10101 and 10104 it then
	/// chooses paid or free from the cooldown, starting a per-second countdown coroutine while the
	/// cooldown is still running. A product without an instance counts as free, and one whose type
	/// is not CoolTimeFirstBuy or whose waitMin is zero keeps the paid button.
	/// </summary>
	public void UpdateSceneShopRootGui()
	{
		if( m_SummonHighHero_1 != null ){
			m_SummonHighHero_1.gameObject.SetActive(true);
		}
		if( m_SummonHighHero_1_Free != null ){
			m_SummonHighHero_1_Free.gameObject.SetActive(false);
		}

		if( m_SummonLowHero_1 != null ){
			m_SummonLowHero_1.gameObject.SetActive(true);
		}
		if( m_SummonLowHero_1_Free != null ){
			m_SummonLowHero_1_Free.gameObject.SetActive(false);
		}
		
		NProductInstance prodinst_highhero_01 = NShopInven.sm_Instance.FindProductInst(10101);
		if(prodinst_highhero_01 != null){
			if(prodinst_highhero_01.ProductData.m_ProductType == NProductType.CoolTimeFirstBuy &&
			   prodinst_highhero_01.ProductData.m_waitMin > 0){
				
				System.DateTime startcooltime = prodinst_highhero_01.BaseInfo.StartCooltime;
				// The free time is the cooldown start plus waitMin minutes. For example, a start
				// at 12:00 with waitMin 480 frees the product at 20:00, so at server time 19:30
				// the remaining 30 minutes keep the paid button and start the countdown.
				System.DateTime addtime = startcooltime.AddMinutes((double)prodinst_highhero_01.ProductData.m_waitMin);
				System.DateTime servertime = NSession.sm_Session.GetServerTimeNow();
				System.TimeSpan remaindata = addtime - servertime;
				
				if(remaindata.TotalSeconds <= 0){
					if(m_SummonHighHero_1 != null){
						m_SummonHighHero_1.gameObject.SetActive(false);
					}
					if( m_SummonHighHero_1_Free != null ){
						m_SummonHighHero_1_Free.gameObject.SetActive(true);
					}
				} else {
					if(m_SummonHighHero_1 != null){
						m_SummonHighHero_1.gameObject.SetActive(true);
					}
					if( m_SummonHighHero_1_Free != null ){
						m_SummonHighHero_1_Free.gameObject.SetActive(false);
					}
					
					// The coroutine reads this value each second, and its first step runs at once
					// because waitTime is 0.
					m_HighHero_Free_Time = addtime;
					
					StartCoroutine(UpdateHighHeroRemainTimeCo(0f));
				}
			}
		} else {
			
			if(m_SummonHighHero_1 != null){
				m_SummonHighHero_1.gameObject.SetActive(false);
			}
			if( m_SummonHighHero_1_Free != null ){
				m_SummonHighHero_1_Free.gameObject.SetActive(true);
			}
		}

		NProductInstance prodinst_lowhero_01 = NShopInven.sm_Instance.FindProductInst(10104);
		if(prodinst_lowhero_01 != null){
			if(prodinst_lowhero_01.ProductData.m_ProductType == NProductType.CoolTimeFirstBuy &&
			   prodinst_lowhero_01.ProductData.m_waitMin > 0){
				
				System.DateTime startcooltime = prodinst_lowhero_01.BaseInfo.StartCooltime;
				System.DateTime addtime = startcooltime.AddMinutes((double)prodinst_lowhero_01.ProductData.m_waitMin);
				System.DateTime servertime = NSession.sm_Session.GetServerTimeNow();
				System.TimeSpan remaindata = addtime - servertime;
				
				if(remaindata.TotalSeconds <= 0){
					if(m_SummonLowHero_1 != null){
						m_SummonLowHero_1.gameObject.SetActive(false);
					}
					if( m_SummonLowHero_1_Free != null ){
						m_SummonLowHero_1_Free.gameObject.SetActive(true);
					}
				} else {
					if(m_SummonLowHero_1 != null){
						m_SummonLowHero_1.gameObject.SetActive(true);
					}
					if( m_SummonLowHero_1_Free != null ){
						m_SummonLowHero_1_Free.gameObject.SetActive(false);
					}
					
					m_LowHero_Free_Time = addtime;
					
					StartCoroutine(UpdateLowHeroRemainTimeCo(0f));
				}
			}
		} else {
			
			if(m_SummonLowHero_1 != null){
				m_SummonLowHero_1.gameObject.SetActive(false);
			}
			if( m_SummonLowHero_1_Free != null ){
				m_SummonLowHero_1_Free.gameObject.SetActive(true);
			}
		}

		// Forcing the timer to zero makes the next Update a toggle frame, so the banners react to
		// the refreshed state at once.
		if(m_LastEventDisplayTime > 0f){
			m_LastEventDisplayTime = 0f;
		}

		if( m_SummonNewHero != null ){
			if( NShopInven.sm_Instance != null && NShopInven.sm_Instance.IsFreeSummonHeroProduct() ){
				m_SummonNewHero.SetActive(true);
			} else {
				m_SummonNewHero.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// This maps a tab index to a shop page, and any index outside 0..2 falls back to card lottery.
	/// </summary>
	public NShopPage GetShopPage(int nTabPage)
	{
		NShopPage nShopPage = NShopPage.ShopPage_CardLottery;
		switch (nTabPage)
		{
			case 0:
				nShopPage = NShopPage.ShopPage_CardLottery;
				break;
			case 1:
				nShopPage = NShopPage.ShopPage_ItemLottery;
				break;
			case 2:
				nShopPage = NShopPage.ShopPage_DevilLottery;
				break;
		default:
				nShopPage = NShopPage.ShopPage_CardLottery;
				break;
		}
		
		return nShopPage;
	}
	
	/// <summary>
	/// This is the inverse of GetShopPage, and pages not listed map to tab 0.
	/// </summary>
	public int GetTabPage(NShopPage nShopPage)
	{
		int nTabPage = 0;
		switch (nShopPage)
		{
		case NShopPage.ShopPage_CardLottery:
			nTabPage = 0;
			break;
		case NShopPage.ShopPage_ItemLottery:
			nTabPage = 1;
			break;
		case NShopPage.ShopPage_DevilLottery:
			nTabPage = 2;
			break;
		}
		
		return nTabPage;
	}

	/// <summary>
	/// This pushes the purchase dialog and initializes it with a new instance built from the
	/// product data. If the product or the component is missing, the dialog stays pushed without
	/// being initialized.
	/// </summary>
	public void OnClick_PurchaseProduct( int productIndex ){
		
		GameObject obj;
		obj = obj = NSummonShopManager.sm_Instance.PushDialog( NSummonShopManager.sm_Instance.m_PurchaseGuiPreFab );
		
		if( obj != null ){
			NProductData findProductData = NDataManager.sm_Instance.FindProductData(productIndex);
			if( findProductData != null ){
				
				NProductInstance findproductinst = new NProductInstance(findProductData);
				
				if(findproductinst != null){
					
					NPanelProductPurchaseGui ingredreditempucrase_script = obj.GetComponent<NPanelProductPurchaseGui>();
					
					if( ingredreditempucrase_script != null ){
						
						ingredreditempucrase_script.InitProductPurchaseGui( findproductinst, true );
					}
				}
			}
		}
	}
		
	/// <summary>
	/// Each run of this countdown reads server time, writes the remaining time and starts a new
	/// copy of itself with a one-second wait. The int cast truncates, so a remainder under one
	/// second already counts as finished and shows the free button.
	/// </summary>
	IEnumerator  UpdateHighHeroRemainTimeCo( float waitTime ){
		
		if(waitTime > 0f){
			yield return new WaitForSeconds(waitTime);
		}
		
		System.DateTime curTime = NSession.sm_Session.GetServerTimeNow();
		System.TimeSpan span = m_HighHero_Free_Time-curTime;
		
		int lastTime = (int)span.TotalSeconds;
		
		if(lastTime > 0){
			
			if(m_Label_HighHero_Free_RemainTime != null)
				m_Label_HighHero_Free_RemainTime.text = NEncoder.TimeToString( span );
			
		} else {
			
			OnHighHeroEndTimer();
			yield break;
		}
		
		StartCoroutine(UpdateHighHeroRemainTimeCo(1f));
	}
	
	/// <summary>
	/// This is also the end step of the high-hero countdown: it swaps to the free button.
	/// </summary>
	public void OnHighHeroEndTimer(){
		
		if(m_SummonHighHero_1 != null){
			m_SummonHighHero_1.gameObject.SetActive(false);
		}
		if( m_SummonHighHero_1_Free != null ){
			m_SummonHighHero_1_Free.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// This is the same countdown as the high-hero one, driven by m_LowHero_Free_Time.
	/// </summary>
	IEnumerator  UpdateLowHeroRemainTimeCo( float waitTime ){
		
		if(waitTime > 0f){
			yield return new WaitForSeconds(waitTime);
		}
		
		System.DateTime curTime = NSession.sm_Session.GetServerTimeNow();
		System.TimeSpan span = m_LowHero_Free_Time-curTime;
		
		int lastTime = (int)span.TotalSeconds;
		
		if(lastTime > 0){
			
			if(m_Label_LowHero_Free_RemainTime != null)
				m_Label_LowHero_Free_RemainTime.text = NEncoder.TimeToString( span );
			
		} else {
			
			OnLowHeroEndTimer();
			yield break;
		}
		
		StartCoroutine(UpdateLowHeroRemainTimeCo(1f));
	}
	
	public void OnLowHeroEndTimer(){
		
		if(m_SummonLowHero_1 != null){
			m_SummonLowHero_1.gameObject.SetActive(false);
		}
		if( m_SummonLowHero_1_Free != null ){
			m_SummonLowHero_1_Free.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// This is the same countdown pattern, for m_HighItem_Free_Time and the high item buttons.
	/// </summary>
	IEnumerator  UpdateHighItemRemainTimeCo( float waitTime ){
		
		if(waitTime > 0f){
			yield return new WaitForSeconds(waitTime);
		}
		
		System.DateTime curTime = NSession.sm_Session.GetServerTimeNow();
		System.TimeSpan span = m_HighItem_Free_Time-curTime;
		
		int lastTime = (int)span.TotalSeconds;
		
		if(lastTime > 0){
			
			if(m_Label_HighItem_Free_RemainTime != null)
				m_Label_HighItem_Free_RemainTime.text = NEncoder.TimeToString( span );
			
		} else {
			
			OnHighItemEndTimer();
			yield break;
		}
		
		StartCoroutine(UpdateHighItemRemainTimeCo(1f));
	}
	
	public void OnHighItemEndTimer(){
		
		if(m_SummonHighItem_1 != null){
			m_SummonHighItem_1.gameObject.SetActive(false);
		}
		if( m_SummonHighItem_1_Free != null ){
			m_SummonHighItem_1_Free.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// This is the same countdown pattern, for m_LowItem_Free_Time and the low item buttons.
	/// </summary>
	IEnumerator  UpdateLowItemRemainTimeCo( float waitTime ){
		
		if(waitTime > 0f){
			yield return new WaitForSeconds(waitTime);
		}
		
		System.DateTime curTime = NSession.sm_Session.GetServerTimeNow();
		System.TimeSpan span = m_LowItem_Free_Time-curTime;
		
		int lastTime = (int)span.TotalSeconds;
		
		if(lastTime > 0){
			
			if(m_Label_LowItem_Free_RemainTime != null)
				m_Label_LowItem_Free_RemainTime.text = NEncoder.TimeToString( span );
			
		} else {
			
			OnLowItemEndTimer();
			yield break;
		}
		
		StartCoroutine(UpdateLowItemRemainTimeCo(1f));
	}
	
	public void OnLowItemEndTimer(){
		
		if(m_SummonLowItem_1 != null){
			m_SummonLowItem_1.gameObject.SetActive(false);
		}
		if( m_SummonLowItem_1_Free != null ){
			m_SummonLowItem_1_Free.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// This is the same countdown pattern, for m_LowDevil_Free_Time and the low devil buttons.
	/// </summary>
	IEnumerator  UpdateLowDevilRemainTimeCo( float waitTime ){
		
		if(waitTime > 0f){
			yield return new WaitForSeconds(waitTime);
		}
		
		System.DateTime curTime = NSession.sm_Session.GetServerTimeNow();
		System.TimeSpan span = m_LowDevil_Free_Time-curTime;
		
		int lastTime = (int)span.TotalSeconds;
		
		if(lastTime > 0){
			
			if(m_Label_LowDevil_Free_RemainTime != null)
				m_Label_LowDevil_Free_RemainTime.text = NEncoder.TimeToString( span );
			
		} else {
			
			OnLowDevilEndTimer();
			yield break;
		}
		
		StartCoroutine(UpdateLowDevilRemainTimeCo(1f));
	}
	
	public void OnLowDevilEndTimer(){
		
		if(m_SummonLowDevil_1 != null){
			m_SummonLowDevil_1.gameObject.SetActive(false);
		}
		if( m_SummonLowDevil_1_Free != null ){
			m_SummonLowDevil_1_Free.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// The help dialog is opened only when none is open already.
	/// </summary>
	public void OnClick_OpenMileageHelp()
	{
		if (NPanelShopMileageRewardHelpDlg.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.PushDialog(
				"bundle/gui/shop/NPanelShopMileageRewardHelpDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
	}

	/// <summary>
	/// GetMileageProduct picks the product for the current mileage. Null means there are not enough
	/// points, and a notice is shown instead of the exchange dialog.
	/// </summary>
	public void OnClick_ChangeMileage() {
		NProductData prodata = NShopInven.GetMileageProduct( NUserInstance.sm_Instance.Mileage );
		
		if( prodata != null ){
			if (NPanelShopMileageChangeDlg.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
				NManagerBase.sm_BaseInstance.PushDialog(
					"bundle/gui/shop/NPanelShopMileageChangeDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
		} else {
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Shop_NotEnough_MileagePoint"), null, string.Empty);
		}
	}

	/// <summary>
	/// Each range is computed as the next grade's threshold minus the current one (R above SS, S, A
	/// and B), and progress is the distance covered within it. For example, with B at 100 and A at
	/// 300, a mileage of 250 gives 150 / 200 = 0.75, so the slider is 0.75 and the label reads 75%.
	/// </summary>
	public void UpdateMileage() {

		NShopInven.MileageGrade grade = NShopInven.GetMileageGrade (NUserInstance.sm_Instance.Mileage);

		// The raw point count is shown only to users of type Normal or higher.
		if (NUserInstance.sm_Instance != null && 
            NUserInstance.sm_Instance.m_UserType >= UserType.Normal && 
			m_MileagePoint != null) {
			m_MileagePoint.gameObject.SetActive (true);
			m_MileagePoint.text = string.Format ("M : {0}", NUserInstance.sm_Instance.Mileage);
		}

		switch (grade) {
		// The top grade has no next threshold, so the bar is simply full.
		case NShopInven.MileageGrade.Grade_R:
			if(m_MileageGrade)
				m_MileageGrade.text = "R";
			if (m_sliderMileage != null) {
				m_sliderMileage.value = 1f;
			}
			if (m_MileagePercent != null) {
				m_MileagePercent.text = "100%";
			}
			break;
		case NShopInven.MileageGrade.Grade_SS:
			if(m_MileageGrade)
				m_MileageGrade.text = "SS";

			int range_ss = (int)(NConstantsCS.Shop_Mileage.R_Grade_Mileage - NConstantsCS.Shop_Mileage.SS_Grade_Mileage);
			int value_ss = (int)(NUserInstance.sm_Instance.Mileage - NConstantsCS.Shop_Mileage.SS_Grade_Mileage);
			float value_float_ss = (float)value_ss/(float)range_ss;
			// The percent is truncated, so 0.756 shows as 75%.
			int percent_int_ss = (int)(value_float_ss*100f);

			if (m_sliderMileage != null) {
				m_sliderMileage.value = value_float_ss;
			}

			if (m_MileagePercent != null) {
				m_MileagePercent.text = string.Format ("{0}%", percent_int_ss);
			}
			break;
		case NShopInven.MileageGrade.Grade_S:
			if(m_MileageGrade)
				m_MileageGrade.text = "S";

			int range_s = (int)(NConstantsCS.Shop_Mileage.SS_Grade_Mileage - NConstantsCS.Shop_Mileage.S_Grade_Mileage);
			int value_s = (int)(NUserInstance.sm_Instance.Mileage - NConstantsCS.Shop_Mileage.S_Grade_Mileage);
			float value_float_s = (float)value_s/(float)range_s;
			int percent_int_s = (int)(value_float_s*100f);

			if (m_sliderMileage != null) {
				m_sliderMileage.value = value_float_s;
			}
			
			if (m_MileagePercent != null) {
				m_MileagePercent.text = string.Format ("{0}%", percent_int_s);
			}
			break;
		case NShopInven.MileageGrade.Grade_A:
			if(m_MileageGrade)
				m_MileageGrade.text = "A";

			int range_a = (int)(NConstantsCS.Shop_Mileage.S_Grade_Mileage - NConstantsCS.Shop_Mileage.A_Grade_Mileage);
			int value_a = (int)(NUserInstance.sm_Instance.Mileage - NConstantsCS.Shop_Mileage.A_Grade_Mileage);
			float value_float_a = (float)value_a/(float)range_a;
			int percent_int_a = (int)(value_float_a*100f);

			if (m_sliderMileage != null) {
				m_sliderMileage.value = value_float_a;
			}
			
			if (m_MileagePercent != null) {
				m_MileagePercent.text = string.Format ("{0}%", percent_int_a);
			}
			break;
		case NShopInven.MileageGrade.Grade_B:
			if(m_MileageGrade)
				m_MileageGrade.text = "B";

			int range_b = (int)(NConstantsCS.Shop_Mileage.A_Grade_Mileage - NConstantsCS.Shop_Mileage.B_Grade_Mileage);
			int value_b = (int)(NUserInstance.sm_Instance.Mileage - NConstantsCS.Shop_Mileage.B_Grade_Mileage);
			float value_float_b = (float)value_b/(float)range_b;
			int percent_int_b = (int)(value_float_b*100f);

			if (m_sliderMileage != null) {
				m_sliderMileage.value = value_float_b;
			}
			
			if (m_MileagePercent != null) {
				m_MileagePercent.text = string.Format ("{0}%", percent_int_b);
			}
			break;
		case NShopInven.MileageGrade.Grade_None:
			if(m_MileageGrade)
				m_MileageGrade.text = "";

			// Below the first grade, progress is measured from zero up to B and shown with one
			// decimal, so B at 100 and a mileage of 37 show 37.0%.
			int range_none = (int)(NConstantsCS.Shop_Mileage.B_Grade_Mileage);
			int value_none = (int)(NUserInstance.sm_Instance.Mileage);

			float value_float_none = (float)value_none/(float)range_none;

			if (m_sliderMileage != null) {
				m_sliderMileage.value = value_float_none;
			}
			if (m_MileagePercent != null) {
				m_MileagePercent.text = string.Format ("{0:F1}%", value_float_none*100f);
			}
			break;

		}

		
		
	}

	/// <summary>
	/// Selecting the page that is already current does nothing.
	/// </summary>
	public void OnClick_SalePage(int index){
		NSalePage to_page = (NSalePage)index;
		if (sm_SelectSalePage == to_page) {
			return;
		}

		SetSelectSalePage (to_page);
	}

	/// <summary>
	/// This stores the page, checks its tab and shows the ad image with the same index.
	/// </summary>
	public void SetSelectSalePage(NSalePage toPage){
		NSalePage to_page = toPage;
		if (toPage == NSalePage.EventLimit) {
			NetEventInfo titleEvent = NEventInven.sm_Instance != null ? 
				NEventInven.sm_Instance.GetEnableEvent(NEventType.LimitCard) : null;
			bool flag_EventLimitDisplay = titleEvent != null;
			if (!flag_EventLimitDisplay) {
				to_page = NSalePage.High;
			}
		}

		sm_SelectSalePage = to_page;
		int iPage = (int)to_page;

		// The index is bounds-checked against the tab array, so a shorter array simply leaves the
		// tab unchanged.
		if (m_SaleTab != null && iPage < m_SaleTab.Length && m_SaleTab [iPage] != null) {
			m_SaleTab [iPage].value = true;
		}
		SetImgAd(iPage);
	}

	/// <summary>
	/// Only the ad sprite whose index equals the page index in the publisher's array is activated,
	/// the rest are hidden, and null entries are skipped.
	/// </summary>
	public void SetImgAd(int array_index){
		switch (NSession.sm_Session.m_publisher) {
		case NSession.Publisher.RALLETIX:
			if (m_ImgAds_RALLETIX == null)
				return;
			for (int i = 0; i < m_ImgAds_RALLETIX.Length; ++i) {
				if (m_ImgAds_RALLETIX [i] == null)
					continue;
				m_ImgAds_RALLETIX [i].gameObject.SetActive (array_index == i);
			}
			break;
		default:
			if (m_ImgAds == null)
				return;
			for (int i = 0; i < m_ImgAds.Length; ++i) {
				if (m_ImgAds [i] == null)
					continue;
				m_ImgAds [i].gameObject.SetActive (array_index == i);
			}
			break;
		}

	}

	/// <summary>
	/// Only the UserData1 against Data2 condition is rechecked here, while the UserData2 against
	/// Data3 condition lives in the button state set by UpdateEventLimit. The clear request runs as
	/// a coroutine on the session object, so its lifetime follows the session rather than this
	/// screen.
	/// </summary>
	public void OnClick_EventLimitReward()
	{
		NetEventInfo titleEvent = NEventInven.sm_Instance != null ? 
			NEventInven.sm_Instance.GetEnableEvent (NEventType.LimitCard) : null;
		if (titleEvent == null) {
			return;
		}
		if (titleEvent.UserData1 < titleEvent.Data2) {
			return;
		}

		if (NSession.sm_Session != null) {
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GameEventClear( NEventType.LimitCard, (int)titleEvent.eventNum, 0 ));
		}
	}

	/// <summary>
	/// The lottery table dialog is opened only when none is open already.
	/// </summary>
	public void OnClick_GetTableView(){
		if (NPanelLotteryTableGui.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.PushDialog(
				"bundle/gui/shop/NPanelLotteryTableGui.prefab", GameLoad.CachingType.Mortality_LoadStep);
	}
}
