/*
 * Runs a four-tab mercenary screen (hire, register, rank, enhance) that shows one frame at a time
 * and reads its data from the NMercenaryInven singleton. Start picks the tab, from a pending
 * Restore value if one was set, and asks the inventory for info, or failing that for profits; if
 * either request goes out, Start does not draw the frame itself. Update watches whether a hire is
 * in effect, shows or hides the remaining-time group, and redraws the current tab whenever that
 * state flips. The register and hire selections are stored here, and UpdateButtons enables buttons
 * from them. Click handlers open confirmation dialogs that call the Try_ methods back by name, and
 * those check balances and start session coroutines.
 */
using UnityEngine;
using System;

public class NMercenaryDlg : NGuiBase
{
	/// <summary>
	/// The values double as indexes into m_TgList and m_FrameList: Hire is 0, Regist 1, Rank 2,
	/// Enhance 3, and None (-1) means no tab.
	/// </summary>
	public enum RestoreGui
	{
		None = -1,
		Hire,
		Regist,
		Rank,
		Enhance,
	};
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null while no dialog exists.
	/// </summary>
	public static NMercenaryDlg sm_Instance;

	/// <summary>
	/// Static, so it outlives the dialog; Start reads it once and resets it to None, so a value set
	/// before the next dialog opens decides the tab that dialog starts on.
	/// </summary>
	public static RestoreGui Restore { get; set; }

	[SerializeField] public UIToggle[] m_TgList;
	/// <summary>
	/// Starts at None so that, without a Restore value, UpdateFrame(-1) returns early and no frame
	/// is forced active.
	/// </summary>
	protected int m_LastSelectIdx = (int)RestoreGui.None;
	[SerializeField] public GameObject[] m_FrameList;

	[SerializeField] public NMercenaryDeckInvenGui m_MercenaryDeckInvenGui;
	[SerializeField] public NHeroDeckInvenGui m_NHeroDeckInvenGui;
	[SerializeField] public NMercenaryRankInvenGui m_NMercenaryRankInvenGui;

	/// <summary>
	/// Makes the hero inventory's filter and sort setup in UpdateRegistMercenary run only on the
	/// first visit to the register tab.
	/// </summary>
	bool m_InitInven = false;

	[SerializeField] public NMercenaryCardGui m_MercenaryHireCurrent;
	[SerializeField] public NMercenaryCardGui m_MercenaryHireSelect;
	[SerializeField] public NMercenaryCardGui m_MercenaryRegiCurrent;
	[SerializeField] public NMercenaryCardGui m_MercenaryRegiSelect;
	/// <summary>
	/// Card picked for registration; picking the same card again clears it.
	/// </summary>
	protected NCardInstance m_RegistSelectCard;
	/// <summary>
	/// Friend mercenary picked for hiring; compared by reference, so picking the same object again
	/// clears it.
	/// </summary>
	protected NMercenaryInven.NMercenaryInfo m_HireSelectInfo;

	[SerializeField] public GameObject m_RemainTimeGroup;
	[SerializeField] public UILabel m_lbRemainHireTime;
	[SerializeField] public UILabel m_lbHireGold;
	[SerializeField] public UILabel m_lbRegistGold;
	[SerializeField] public UILabel m_lbTotlaHireCnt;
	[SerializeField] public UILabel m_lbHireCnt;
	[SerializeField] public UILabel m_lbProfits;
	[SerializeField] public UILabel m_lbCurrentEnhance;
	[SerializeField] public UILabel m_lbCurrentSpawnTime;
	[SerializeField] public UILabel m_lbNextEnhance;
	[SerializeField] public UILabel m_lbNextSpawnTime;
	[SerializeField] public UILabel m_lbEnhancePrice;
	[SerializeField] public UILabel m_lbTryEnhanceCount;

	[SerializeField] public UIButton m_BtnHire;
	[SerializeField] public UIButton m_BtnHireSelectDetail;
	[SerializeField] public UIButton m_BtnFire;
	[SerializeField] public UIButton m_BtnSetDownPayment;
	[SerializeField] public UIButton m_BtnRegist;
	[SerializeField] public UIButton m_BtnUnRegist;
	[SerializeField] public UIButton m_BtnCalcul;

	[SerializeField] public UIButton m_BtnEnhance;
	[SerializeField] public GameObject m_BtnEnhanceMax;

	/// <summary>
	/// Deposit sent with a registration; DownPaymentSet keeps it within
	/// DOWNPAYMENT_MIN..DOWNPAYMENT_MAX.
	/// </summary>
	protected int m_SetDownPayment = (int)NConstantsCS.Mercenary.DOWNPAYMENT_MIN;
	/// <summary>
	/// How many enhance levels to buy at once; the minus, plus and max handlers keep it between 1
	/// and the levels left below ENHANCE_MAX.
	/// </summary>
	int m_AfterEnchantLevel = 1;

	public int DownPaymentSet
	{
		get { return m_SetDownPayment; }
		// A value below the minimum is stored as DOWNPAYMENT_MIN, and one above the maximum as
		// DOWNPAYMENT_MAX.
		set { m_SetDownPayment = Mathf.Clamp(value, (int)NConstantsCS.Mercenary.DOWNPAYMENT_MIN, (int)NConstantsCS.Mercenary.DOWNPAYMENT_MAX); }
	}
	/// <summary>
	/// Write-only, and stores the value as given, with no clamping.
	/// </summary>
	public int AfterEnchantLevel { set { m_AfterEnchantLevel = value; } }

	/// <summary>
	/// Hire-in-effect state from the previous Update, used to notice changes.
	/// </summary>
	protected bool m_LastUpdate = false;

	protected virtual void Awake () 
	{
		sm_Instance = this;
	}

	protected override void Start () 
	{
		base.Start();
		
		if(Restore != RestoreGui.None)
		{
			// The enum value is used directly as the tab index.
			m_LastSelectIdx = (int)Restore;
		}
		Restore = RestoreGui.None;

		bool request = false;
		if(NMercenaryInven.sm_Instance != null)
		{
			// The profits request is made only when the info request was not sent, so at most one
			// request goes out here.
			request = NMercenaryInven.sm_Instance.Request_MercenaryInfo(false);
			if(request == false)
			{
				request = NMercenaryInven.sm_Instance.Request_MercenaryProfits(false);
			}
		}
		
		if(request == false)
		{
			// Runs when no request was sent or the inventory singleton is missing; with
			// m_LastSelectIdx still None this draws nothing.
			UpdateFrame(m_LastSelectIdx);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	
		sm_Instance = null;
	}

	void Update ()
	{
		bool bEffective = false;
		if(NMercenaryInven.sm_Instance != null)
		{
			bEffective = NMercenaryInven.sm_Instance.IsEffectiveHire;
		}
		// SetActive is called only when the state differs, not every frame.
		if(m_RemainTimeGroup != null && m_RemainTimeGroup.activeInHierarchy != bEffective)
		{
			m_RemainTimeGroup.SetActive(bEffective);
		}

		if(m_LastUpdate != bEffective)
		{
			// Redraws the current tab whenever IsEffectiveHire changes in either direction, so the
			// hired card and the fire button follow it.
			UpdateLastFrame();
		}
		m_LastUpdate = bEffective;

		if(bEffective == false)
		{
			return;
		}

		if(m_lbRemainHireTime != null)
		{
			TimeSpan remainTime = NMercenaryInven.sm_Instance != null ? 
				NMercenaryInven.sm_Instance.RemainTime : 
				TimeSpan.MinValue;
			// Days are folded into hours, so 1 day, 3 hours and 5 minutes shows as "27:05"; hours
			// are padded to two digits but not capped, so 100 or more hours shows three digits.
			int hourTemp = remainTime.Days * 24 + remainTime.Hours;
			string hour = hourTemp < 10 ? 
				string.Format("0{0}", hourTemp) : 
				string.Format("{0}", hourTemp);
			string minute = remainTime.Minutes < 10 ?
				string.Format("0{0}", remainTime.Minutes) : 
				string.Format("{0}", remainTime.Minutes);
			
			m_lbRemainHireTime.text = string.Format("{0}:{1}", hour, minute);
		}
	}

	public void OnClick_Tab(int frame_idx)
	{
		// Clicks on the tab already shown are ignored; UpdateLastFrame forces a redraw of that
		// tab.
		if(m_LastSelectIdx != frame_idx)
		{
			UpdateFrame(frame_idx);
		}
	}

	public void UpdateLastFrame()
	{
		UpdateFrame(m_LastSelectIdx);
	}

	void UpdateFrame(int frameIdx)
	{
		// None (-1) or any negative index leaves the screen as it is.
		if(frameIdx < 0)
		{
			return;
		}
		
		// The toggle is set only when the index falls inside m_TgList; the frames below are still
		// switched either way.
		if(m_TgList != null && frameIdx < m_TgList.Length && m_TgList[frameIdx] != null)
		{
			m_TgList[frameIdx].value = true;
		}
		
		if(m_FrameList != null)
		{
			for(int index = 0; index < m_FrameList.Length; ++ index)
			{
				if(m_FrameList[index] == null)
				{
					continue;
				}
				
				// Exactly the frame at frameIdx is active; an index past the list leaves every
				// frame inactive.
				bool active = (frameIdx == index);
				if(m_FrameList[index].activeInHierarchy != active)
				{
					m_FrameList[index].SetActive(active);
				}
			}
		}
		
		// On a tab change the selection of the tab being left is dropped: the deck inventory's
		// highlight for Hire, the register card for Regist. Both stored selections are then
		// cleared whatever the old tab was, including None on the first draw.
		bool last_update = (m_LastSelectIdx != frameIdx);
		if(last_update == true)
		{
			switch(m_LastSelectIdx)
			{
				case (int)RestoreGui.Hire:
				{
					if(m_MercenaryDeckInvenGui != null)
					{
						m_MercenaryDeckInvenGui.SetSelect(null);
					}
				}
				break;
				case (int)RestoreGui.Regist:
				{
					m_RegistSelectCard = null;
				}
				break;
			}
			
			ClearRegistSelectMercenary();
			ClearHireSelectMercenary();
		}
		
		m_LastSelectIdx = frameIdx;
		
		// An index with no matching case gets no content refresh, but UpdateButtons still runs.
		switch(frameIdx)
		{
		case (int)RestoreGui.Hire:
			{
				UpdateHireMercenary();
			}
			break;
		case (int)RestoreGui.Regist:
			{
				UpdateRegistMercenary();
			}
			break;
		case (int)RestoreGui.Rank:
			{
				UpdateRankMercenary();
			}
			break;
		case (int)RestoreGui.Enhance:
			{
				UpdateEnhanceMercenary();
			}
			break;
		}
		
		UpdateButtons();
	}

	void UpdateButtons()
	{
		// Each button gets its enabled flag and its drawn state set together, so a disabled button
		// also looks disabled.
		if(m_BtnSetDownPayment != null)
		{
			bool enable = m_RegistSelectCard != null;
			m_BtnSetDownPayment.enabled = enable;
			m_BtnSetDownPayment.SetState(enable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
		}
		if(m_BtnRegist != null)
		{
			bool enable = m_RegistSelectCard != null;
			m_BtnRegist.enabled = enable;
			m_BtnRegist.SetState(enable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
		}
		if(m_BtnUnRegist != null)
		{
			bool enable = NMercenaryInven.sm_Instance != null ? 
				(NMercenaryInven.sm_Instance.RegistInfo != null && NMercenaryInven.sm_Instance.RegistInfo.card != null) : 
				false;
			m_BtnUnRegist.enabled = enable;
			m_BtnUnRegist.SetState(enable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
		}
		if(m_BtnFire != null)
		{
			// Fire needs a hired card and a hire still in effect.
			bool enable = NMercenaryInven.sm_Instance != null ? 
				(NMercenaryInven.sm_Instance.HireInfo != null && NMercenaryInven.sm_Instance.HireInfo.card != null && NMercenaryInven.sm_Instance.IsEffectiveHire == true) : 
					false;
			m_BtnFire.enabled = enable;
			m_BtnFire.SetState(enable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
		}
		if(m_BtnHireSelectDetail != null)
		{
			bool enable = m_HireSelectInfo != null;
			m_BtnHireSelectDetail.enabled = enable;
			m_BtnHireSelectDetail.SetState(enable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
		}
		if(m_BtnHire != null)
		{
			bool enable = m_HireSelectInfo != null;
			m_BtnHire.enabled = enable;
			m_BtnHire.SetState(enable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
		}
		if(m_BtnCalcul != null)
		{
			// Settling is possible only when ProfitsGold is non-zero.
			bool enable = NMercenaryInven.sm_Instance != null ? 
				NMercenaryInven.sm_Instance.ProfitsGold != 0 : 
				false;
			m_BtnCalcul.enabled = enable;
			m_BtnCalcul.SetState(enable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
		}
		// At ENHANCE_MAX the enhance button is hidden, not disabled, and the max marker shows in
		// its place; without the inventory both are hidden.
		if(m_BtnEnhance)
		{
			bool enable = NMercenaryInven.sm_Instance != null ? 
				NMercenaryInven.sm_Instance.Enhance < NConstantsCS.Mercenary.ENHANCE_MAX : 
					false;
			m_BtnEnhance.gameObject.SetActive(enable);
		}
		if(m_BtnEnhanceMax)
		{
			bool enable = NMercenaryInven.sm_Instance != null ? 
				NMercenaryInven.sm_Instance.Enhance >= NConstantsCS.Mercenary.ENHANCE_MAX : 
					false;
			m_BtnEnhanceMax.SetActive(enable);
		}
	}

	public void UpdateHireMercenary()
	{
		if(m_lbHireGold != null)
		{
			// The fixed hire fee is shown even when the list request below goes out.
			m_lbHireGold.text = NUtil.GetMoneyString(string.Format("{0}", NConstantsCS.Mercenary.HIRE_PRICE));
		}

		bool request = false;
		if(NMercenaryInven.sm_Instance != null)
		{
			// When the friend mercenary list is requested, the cards and list are not filled now.
			request = NMercenaryInven.sm_Instance.Request_FriendMercenaryList(false);
		}
		if(request == true)
		{
			return;
		}

		NMercenaryInven.NMercenaryInfo hireInfo = NMercenaryInven.sm_Instance != null ? 
			NMercenaryInven.sm_Instance.HireInfo : 
			null;
		if(m_MercenaryHireCurrent)
		{
			bool effective = false;
			if(NMercenaryInven.sm_Instance != null)
			{
				effective = NMercenaryInven.sm_Instance.IsEffectiveHire;
			}
			// The current hire card is shown only while the hire is in effect, even if HireInfo
			// still holds a card.
			m_MercenaryHireCurrent.MercenaryInfo = effective ? hireInfo : null;
		}
		if(m_MercenaryHireSelect)
		{
			m_MercenaryHireSelect.MercenaryInfo = m_HireSelectInfo;
		}

		if(m_MercenaryDeckInvenGui != null)
		{
			m_MercenaryDeckInvenGui.UpdateGui();
		}
	}

	public void UpdateRegistMercenary()
	{
		if(m_NHeroDeckInvenGui != null)
		{
			// The first visit sets the filter flags and the sort once; because of the else branch
			// that first visit does not call UpdateGui here, and later visits only refresh.
			if(m_InitInven == false)
			{
				m_InitInven = true;

				m_NHeroDeckInvenGui.SetPoupList(GameSort.SortTool.CardInvenDefault);
				m_NHeroDeckInvenGui.SetFirstEnhanceAmpTopSort(true);
				
				m_NHeroDeckInvenGui.SetExceptSendGuild(true);
				m_NHeroDeckInvenGui.SetExceptSendTraining(true);
				m_NHeroDeckInvenGui.SetExceptPeriod(true);
				m_NHeroDeckInvenGui.SetExceptMasterCard(false);
				m_NHeroDeckInvenGui.SetGroupCheck(false);
				m_NHeroDeckInvenGui.SetExceptionTroop(false);
				m_NHeroDeckInvenGui.SetExceptLockCard(false);

				m_NHeroDeckInvenGui.SetMercenary(true);
				m_NHeroDeckInvenGui.SetExceptCardClass(NCardClass.R);
				m_NHeroDeckInvenGui.SetExceptCardClass(NCardClass.SR);
				m_NHeroDeckInvenGui.SetSortType(GameSort.SortType.Grade);
			}
			else if(m_NHeroDeckInvenGui != null)
			{
				m_NHeroDeckInvenGui.UpdateGui();
			}
		}
		if(m_MercenaryRegiCurrent != null)
		{
			// Shows the card this user currently has registered, or nothing when the inventory is
			// missing.
			m_MercenaryRegiCurrent.MercenaryInfo = NMercenaryInven.sm_Instance != null ? 
				NMercenaryInven.sm_Instance.RegistInfo : 
				null;
		}
		if(m_MercenaryRegiSelect != null)
		{
			NCardInstance select_card = m_RegistSelectCard != null ? m_RegistSelectCard : null;
			m_MercenaryRegiSelect.SetCard(select_card);
		}
		if(m_lbRegistGold)
		{
			m_lbRegistGold.text = NUtil.GetMoneyString(string.Format("{0}", NConstantsCS.Mercenary.REGIST_PRICE));
		}
	}

	public void UpdateRankMercenary()
	{
		if(m_lbTotlaHireCnt != null)
		{
			// The labels are filled from the values already held before the rank request below,
			// which can return early.
			int cnt = (int)(NMercenaryInven.sm_Instance != null ? NMercenaryInven.sm_Instance.TotalHireCount : 0);
			m_lbTotlaHireCnt.text = NUtil.GetMoneyString(string.Format("{0}", cnt));
		}
		if(m_lbHireCnt != null)
		{
			int cnt = (int)(NMercenaryInven.sm_Instance != null ? NMercenaryInven.sm_Instance.HireCount : 0);
			m_lbHireCnt.text = NUtil.GetMoneyString(string.Format("{0}", cnt));
		}
		if(m_lbProfits != null)
		{
			int gold = (int)(NMercenaryInven.sm_Instance != null ? NMercenaryInven.sm_Instance.ProfitsGold : 0);
			m_lbProfits.text = NUtil.GetMoneyString(string.Format("{0}", gold));
		}

		bool request = false;
		if(NMercenaryInven.sm_Instance != null)
		{
			// If the rank info request goes out, the rank list is not refreshed now.
			request = NMercenaryInven.sm_Instance.Request_MercenaryRankInfo(false);
		}
		if(request == true)
		{
			return;
		}

		if(m_NMercenaryRankInvenGui != null)
		{
			m_NMercenaryRankInvenGui.UpdateGui();
		}
	}

	public void UpdateEnhanceMercenary()
	{
		// Without the inventory, the level reads as 0.
		byte enhance = NMercenaryInven.sm_Instance != null ? NMercenaryInven.sm_Instance.Enhance : (byte)0;

		if(m_lbCurrentEnhance != null)
		{
			m_lbCurrentEnhance.text = string.Format("Lv.{0}", enhance);
		}
		if(m_lbCurrentSpawnTime)
		{
			float spawnTime = NMercenaryInven.GetSpawnTime(enhance);
			m_lbCurrentSpawnTime.text = string.Format(NUtil.Localize("Fomat_Time_S"),(int)spawnTime);
		}
		
		// The next level is the current level plus the levels to buy, capped at ENHANCE_MAX; for
		// example, current 3 with 2 to buy shows Lv.5 when the maximum is at least 5. At the
		// maximum, the next level equals the current one.
		byte nextEnhance = enhance >= NConstantsCS.Mercenary.ENHANCE_MAX ? 
			enhance : 
			(byte)Mathf.Clamp(enhance + m_AfterEnchantLevel, 0, NConstantsCS.Mercenary.ENHANCE_MAX);
		if(m_lbNextEnhance != null)
		{
			m_lbNextEnhance.text = string.Format("Lv.{0}", nextEnhance);
		}
		if(m_lbNextSpawnTime)
		{
			float spawnTime = NMercenaryInven.GetSpawnTime(nextEnhance);
			m_lbNextSpawnTime.text = string.Format(NUtil.Localize("Fomat_Time_S"),(int)spawnTime);
		}

		if(m_lbTryEnhanceCount)
		{
			// At the maximum the count reads "0" even though m_AfterEnchantLevel stays at least 1.
			m_lbTryEnhanceCount.text = enhance >= NConstantsCS.Mercenary.ENHANCE_MAX ? "0" : m_AfterEnchantLevel.ToString();
		}

		if(m_lbEnhancePrice != null)
		{
			// The price is looked up by the number of levels bought, not by the target level.
			int price = NMercenaryInven.GetEnhanceRuby(m_AfterEnchantLevel);
			m_lbEnhancePrice.text = NUtil.GetMoneyString( string.Format("{0}", price));
		}
	}

	public void SetDownPayment(int payment)
	{
		// DownPaymentSet clamps the stored value, while the card display below is handed payment
		// as passed in.
		DownPaymentSet = payment;

		if(m_MercenaryRegiSelect != null)
		{
			m_MercenaryRegiSelect.SetPayment((uint)payment);
		}
	}

	/// <summary>
	/// Toggles the register selection and returns true only when a card ends up selected; null
	/// input changes nothing and returns false.
	/// </summary>
	public bool SetRegistSelectMercenary(NUpdateCardInstInfo try_select)
	{
		if(try_select == null || try_select.Card_Inst == null)
		{
			return false;
		}

		NCardInstance card = null;
		if(try_select.Card_Inst == m_RegistSelectCard)
		{
			m_RegistSelectCard = null;
			card = null;
		}
		else
		{
			// When switching to another card, the previous one is unmarked in the troop inventory
			// first.
			if(NCardTroopInven.sm_Instance != null && m_RegistSelectCard != null)
			{
				NCardTroopInven.sm_Instance.SetSelected(m_RegistSelectCard.Card_Seq, false);
			}
			
			m_RegistSelectCard = try_select.Card_Inst;
			card = try_select.Card_Inst;
		}
		
		if(m_MercenaryRegiSelect != null)
		{
			m_MercenaryRegiSelect.SetCard(card);
		}

		// Refreshes the down-payment and register buttons, which depend on this selection.
		UpdateButtons();

		return card != null;
	}

	public void ClearRegistSelectMercenary()
	{
		m_RegistSelectCard = null;
	}

	/// <summary>
	/// Picking the current selection again, or passing null, leaves nothing selected; the deck
	/// inventory highlight, the stored info and the card display are kept in step. Always returns
	/// true.
	/// </summary>
	public bool SetHireSelectMercenary(NMercenaryInven.NMercenaryInfo info)
	{
		bool isSame = (m_HireSelectInfo != null && m_HireSelectInfo == info);
		NMercenaryInven.NMercenaryInfo select = 
			m_HireSelectInfo != null && m_HireSelectInfo == info ? 
			null : 
			info;

		if(m_MercenaryDeckInvenGui != null)
		{
			m_MercenaryDeckInvenGui.SetSelect(select);
		}
		
		m_HireSelectInfo = select;
		if(m_MercenaryHireSelect)
		{
			m_MercenaryHireSelect.MercenaryInfo = m_HireSelectInfo;
		}

		UpdateButtons();

		return true;
	}

	public void ClearHireSelectMercenary()
	{
		m_HireSelectInfo = null;
	}

	public void OnClick_OpenDownPayment()
	{
		if(NManagerBase.sm_BaseInstance == null)
		{
			return;
		}
		
		// Only one down-payment dialog is pushed at a time.
		if(NPanelMercenaryDownPaymentDlg.sm_Instance == null)
		{
			NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/mercenary/NPanelMercenaryDownPaymentDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
	}

	public void OnClick_RegistMercenary()
	{
		if(m_RegistSelectCard == null)
		{
			NOkMessageBox.OpenMessageBox(
				NUtil.Localize("Label_Common_Notify"), 
				NUtil.Localize("Message_Troop_Wrong_Info"));
			return;
		}
		
		if(NManagerBase.sm_BaseInstance != null)
		{
			GameObject dlg = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shop/NOkPriceDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
			if(dlg != null)
			{
				NOkPriceDlg priceDlg = dlg.GetComponent<NOkPriceDlg>();
				if(priceDlg != null)
				{
					// On confirm the price dialog calls Try_RegistMercenary on this object by
					// name.
					priceDlg.SetEvent(this, "Try_RegistMercenary");
					priceDlg.m_strCaption = NUtil.Localize("Mercenary_Regist");
					priceDlg.m_strBtnDesc = NUtil.Localize("Mercenary_Regist_Do");
					priceDlg.m_strContent = NUtil.Localize("Mercenary_Regist_Do_Ask");
					// The confirmation shows the registration fee as the gold price.
					priceDlg.AddPrice(WealthType.Gold, (int)NConstantsCS.Mercenary.REGIST_PRICE);
				}
			}
		}
	}

	public void Try_RegistMercenary()
	{
		// If the fee cannot be paid, an exchange dialog is offered from rubies to gold for the
		// fee, with this method's name as its callback, and nothing is sent.
		if(NUserInstance.CheckWealthBalance(WealthType.Gold, 
		                                    (int)NConstantsCS.Mercenary.REGIST_PRICE) == false)
		{
			NExchangeWealthDlg.OpenMessageBox(WealthType.Ruby, WealthType.Gold, 
			                                  NConstantsCS.Mercenary.REGIST_PRICE, 
			                                  this, "Try_RegistMercenary");
			return;
		}
		
		// The selection is checked again because this runs later, from a dialog callback.
		if(m_RegistSelectCard == null)
		{
			NOkMessageBox.OpenMessageBox(
				NUtil.Localize("Label_Common_Notify"), 
				NUtil.Localize("Message_Troop_Wrong_Info"));
			return;
		}
		
		if(NSession.sm_Session != null)
		{
			// Sends the clamped down payment held by DownPaymentSet.
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_MercenaryRegister(m_RegistSelectCard.Card_Seq, (uint)DownPaymentSet));
		}
	}

	public void OnClick_UnRegistMercenary()
	{
		// Same condition that enables the unregister button.
		bool checkEnable = 
			NMercenaryInven.sm_Instance != null ? 
			(NMercenaryInven.sm_Instance.RegistInfo != null && NMercenaryInven.sm_Instance.RegistInfo.card != null) : 
			false;
		
		if(checkEnable)
		{
			NMessageBoxYesNo.OpenMessageBoxYesNo(
				NUtil.Localize("Mercenary_UnRegist_Do_Ask"),
				new NEventDelegate(this, "Try_UnRegistMercenary"), null);
		}
		else
		{
			return;
		}
	}

	public void Try_UnRegistMercenary()
	{
		if(NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_MercenaryUnRegister());
		}
	}

	public void OnClick_HireMercenary()
	{
		if(m_HireSelectInfo == null)
		{
			return;
		}
		
		if(NManagerBase.sm_BaseInstance != null)
		{
			GameObject dlg = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shop/NOkPriceDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
			if(dlg != null)
			{
				NOkPriceDlg priceDlg = dlg.GetComponent<NOkPriceDlg>();
				if(priceDlg != null)
				{
					priceDlg.SetEvent(this, "Try_HireMercenary");
					priceDlg.m_strCaption = NUtil.Localize("Mercenary_Hire");
					priceDlg.m_strBtnDesc = NUtil.Localize("Mercenary_Hire_Do");
					priceDlg.m_strContent = NUtil.Localize("Mercenary_Hire_Do_Ask");
					// The confirmation shows only the mercenary's down payment; Try_HireMercenary
					// adds HIRE_PRICE on top.
					priceDlg.AddPrice(WealthType.Gold, (int)m_HireSelectInfo.downPayment);
				}
			}
		}
	}

	public void Try_HireMercenary()
	{
		if(m_HireSelectInfo == null || m_HireSelectInfo.card == null)
		{
			return;
		}
		
		// For example, a down payment of 500 and a hire price of 100 require 600 gold.
		uint price = m_HireSelectInfo.downPayment + NConstantsCS.Mercenary.HIRE_PRICE;
		if(NUserInstance.CheckWealthBalance(WealthType.Gold, 
		                                    (int)price) == false)
		{
			// The exchange dialog is given this method's name as its callback.
			NExchangeWealthDlg.OpenMessageBox(WealthType.Ruby, WealthType.Gold, 
			                                  price, 
			                                  this, "Try_HireMercenary");
			return;
		}
		
		if(NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_MercenaryHire(m_HireSelectInfo.owenr_seq, m_HireSelectInfo.card.Card_Seq));
		}
	}

	public void OnClick_FireMercenary()
	{
		// Unlike the fire button, this does not check IsEffectiveHire.
		bool checkEnable = 
			NMercenaryInven.sm_Instance != null ? 
			(NMercenaryInven.sm_Instance.HireInfo != null && NMercenaryInven.sm_Instance.HireInfo.card != null) : 
				false;
		
		if(checkEnable)
		{
			NMessageBoxYesNo.OpenMessageBoxYesNo(
				NUtil.Localize("Mercenary_Dismiss_Do_Ask"),
				new NEventDelegate(this, "Try_FireMercenary"), null);
		}
		else
		{
			return;
		}
	}

	public void Try_FireMercenary()
	{
		if(NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_MercenaryFire());
		}
	}

	public void OnClick_HireSelect_Detail()
	{
		// Opens the hero detail scene for the selected friend's card.
		if(m_HireSelectInfo != null && m_HireSelectInfo.card != null)
		{
			if(NSession.sm_Session != null)
			{
				switch(NSession.sm_Session.CurrentStage)
				{
				// In the game stage the detail view is refused with a notice.
				case NSceneStage.SceneStage_Game:
				{
					NOkMessageBox.OpenMessageBox(
						NUtil.Localize("Label_Common_Notify"), 
						NUtil.Localize("Message_InGame_Cant_To_MercenaryDetail"));
					
					return;
				}
				case NSceneStage.SceneStage_Lobby:
				{
					if(NPopupManager.sm_Instance != null)
					{
						// In the lobby, this dialog's prefab is handed to the popup manager for
						// the lobby stage before leaving; in other stages no popup is added.
						NPopupManager.sm_Instance.Add_Popup("bundle/gui/mercenary/NPanelMercenaryDlg.prefab", NSceneStage.SceneStage_Lobby, 0.2f);
					}
				}
				break;
				}
			}
			
			// The card is handed over through a static before the scene changes.
			NHeroDetailManager.CardInstance = m_HireSelectInfo.card;
			if(NSession.sm_Session != null)
			{
				NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_HeroDetail;
			}
			if(NManagerBase.sm_BaseInstance != null)
			{
				NManagerBase.sm_BaseInstance.LoadToSceneStage();
			}
		}
	}

	public void OnClick_Calcul()
	{
		if(NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GetMercenaryProfits());
		}
	}

	public void OnClick_EnchantMinus()
	{
		byte enhance = NMercenaryInven.sm_Instance != null ? NMercenaryInven.sm_Instance.Enhance : (byte)0;
		if(enhance >= NConstantsCS.Mercenary.ENHANCE_MAX)
		{
			return;
		}
		
		// Never drops below 1.
		--m_AfterEnchantLevel;
		if(m_AfterEnchantLevel < 1)
		{
			m_AfterEnchantLevel = 1;
		}
		
		UpdateEnhanceMercenary();
	}

	public void OnClick_EnchantPlus()
	{
		byte enhance = NMercenaryInven.sm_Instance != null ? NMercenaryInven.sm_Instance.Enhance : (byte)0;
		if(enhance >= NConstantsCS.Mercenary.ENHANCE_MAX)
		{
			return;
		}
		
		// For example, at level 7 with ENHANCE_MAX of 10, remain is 3, so plus stops at 3.
		int remain = NConstantsCS.Mercenary.ENHANCE_MAX - enhance;
		++m_AfterEnchantLevel;
		if(m_AfterEnchantLevel >= remain)
		{
			m_AfterEnchantLevel = remain;
		}
		
		UpdateEnhanceMercenary();
	}

	public void OnClick_EnchantMax()
	{
		byte enhance = NMercenaryInven.sm_Instance != null ? NMercenaryInven.sm_Instance.Enhance : (byte)0;
		if(enhance >= NConstantsCS.Mercenary.ENHANCE_MAX)
		{
			return;
		}
		
		int remain = NConstantsCS.Mercenary.ENHANCE_MAX - enhance;
		// Buys every level left in one step.
		m_AfterEnchantLevel = remain;
		
		UpdateEnhanceMercenary();
	}

	public void OnClick_Enhance()
	{
		byte enhance = NMercenaryInven.sm_Instance != null ? NMercenaryInven.sm_Instance.Enhance : (byte)0;
		if(enhance >= NConstantsCS.Mercenary.ENHANCE_MAX)
		{
			return;
		}

		int remain = NConstantsCS.Mercenary.ENHANCE_MAX - enhance;
		// Clamped again because the stored count may be stale if Enhance changed since it was set,
		// or may have come in unclamped through AfterEnchantLevel.
		int tempLevel = Mathf.Clamp(m_AfterEnchantLevel, 1, remain);
		int price = NMercenaryInven.GetEnhanceRuby(tempLevel);

		// Stops here when the balance check fails; the confirmation is not opened.
		if(NUserInstance.CheckWealthBalance(WealthType.Ruby, price, 2) == false)
		{
			return;
		}

		// The confirmation calls TryEnhance by name.
		NYSPriceDlg.OpenNYSPriceDlg(
			NUtil.Localize("Mercenary_Enhance"),
			NUtil.Localize("Mercenary_Enhance_Ask"),
			string.Empty,
			WealthType.Ruby, price,
			this, "TryEnhance");
	}

	public void TryEnhance()
	{
		// The level is read and clamped again, since the inventory may have changed between the
		// confirmation opening and the confirm click.
		byte enhance = NMercenaryInven.sm_Instance != null ? NMercenaryInven.sm_Instance.Enhance : (byte)0;
		if(enhance >= NConstantsCS.Mercenary.ENHANCE_MAX)
		{
			return;
		}
		
		int remain = NConstantsCS.Mercenary.ENHANCE_MAX - enhance;
		int tempLevel = Mathf.Clamp(m_AfterEnchantLevel, 1, remain);

		if(NSession.sm_Session)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_MercenarySpawnEnhance((byte)tempLevel));
		}
	}

	public void OnClick_Help()
	{
		if(NManagerBase.sm_BaseInstance != null)
		{
			// Pushes the help dialog; nothing happens without the manager instance.
			NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/mercenary/NPanelMercenaryHelpDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
	}

}
