using UnityEngine;

/// <summary>
/// Offers to buy a missing currency (crystal, dagger, skull) with another one (ruby) through its
/// shop product. After the purchase reply the session calls CallBack, which runs the yes callback,
/// usually the retry of the action that lacked the currency.
/// </summary>
public class NWealthChargeMsgBoxGui : NGuiBase
{
	public static NWealthChargeMsgBoxGui	sm_Instance = null;

	public UILabel		m_TxCaption;
	public UILabel		m_TxContent;
	public UILabel		m_TxChargeCount;
	public UILabel		m_TxPrice;
	// Indexed by WealthType, like NYSPriceDlg.m_WealthIcons.
	public GameObject[]	m_ChargeIcons;
	public GameObject[]	m_PriceIcons;

	protected WealthType	m_ChargeType = WealthType.None;
	protected uint			m_ChargeCount = 0;
	protected WealthType	m_PriceType = WealthType.None;
	protected uint			m_Price = 0;
	protected EventDelegate	m_YesEvent = null;
	protected EventDelegate	m_NoEvent = null;
	protected bool			m_WaitPurchase = false;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	/// <summary>
	/// contentFormat takes the charged count as {0} and the price as {1}.
	/// </summary>
	public static NWealthChargeMsgBoxGui Open(string cationText, string contentFormat, WealthType chargeType, uint chargeCount, WealthType priceType, uint price, EventDelegate yesEvent, EventDelegate noEvent)
	{
		if (sm_Instance != null)
		{
			Destroy(sm_Instance.gameObject);
			sm_Instance = null;
		}

		if (NManagerBase.sm_BaseInstance == null)
			return null;

		GameObject boxObj = NManagerBase.sm_BaseInstance.PushDialog(NConstants.WealthChargeMsgBoxGui_Path, GameLoad.CachingType.Mortality_LoadStep);
		if (boxObj == null)
			return null;

		NWealthChargeMsgBoxGui box = boxObj.GetComponent<NWealthChargeMsgBoxGui>();
		if (box == null)
			box = boxObj.AddComponent<NWealthChargeMsgBoxGui>();

		sm_Instance = box;

		box.m_ChargeType = chargeType;
		box.m_ChargeCount = chargeCount;
		box.m_PriceType = priceType;
		box.m_Price = price;
		box.m_YesEvent = yesEvent;
		box.m_NoEvent = noEvent;

		if (box.m_TxCaption != null)
			box.m_TxCaption.text = cationText;
		if (box.m_TxContent != null)
			box.m_TxContent.text = string.Format(contentFormat, NUtil.GetMoneyString(chargeCount.ToString()), NUtil.GetMoneyString(price.ToString()));

		box.UpdateGui();
		return box;
	}

	public void UpdateGui()
	{
		if (m_TxChargeCount != null)
			m_TxChargeCount.text = NUtil.GetMoneyString(m_ChargeCount.ToString());
		if (m_TxPrice != null)
			m_TxPrice.text = NUtil.GetMoneyString(m_Price.ToString());

		ShowIcon(m_ChargeIcons, m_ChargeType);
		ShowIcon(m_PriceIcons, m_PriceType);
	}

	static void ShowIcon(GameObject[] icons, WealthType wealthType)
	{
		if (icons == null)
			return;

		for (int i = 0; i < icons.Length; ++i)
		{
			if (icons[i] != null)
				icons[i].SetActive(i == (int)wealthType);
		}
	}

	// The shop product that sells each chargeable currency for rubies.
	static int GetChargeProductIndex(WealthType chargeType)
	{
		switch (chargeType)
		{
			case WealthType.Crystal:	return 10401;
			case WealthType.Dagger:		return 10402;
			case WealthType.Skull:		return 10404;
		}
		return 0;
	}

	/// <summary>
	/// Buys the charge product; a short price balance opens the shortage dialog instead.
	/// </summary>
	public void OnClick_Yes()
	{
		if (m_WaitPurchase)
			return;

		if (NUserInstance.CheckWealthBalance(m_PriceType, (int)m_Price, 2) == false)
			return;

		NProductData productData = NDataManager.sm_Instance.FindProductData(GetChargeProductIndex(m_ChargeType));
		if (productData == null || NSession.sm_Session == null)
		{
			Debug.LogError("NWealthChargeMsgBoxGui - no charge product for " + m_ChargeType);
			return;
		}

		m_WaitPurchase = true;
		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopPurchase(new NProductInstance(productData), false, null, true));
	}

	public void OnClick_No()
	{
		EventDelegate noEvent = m_NoEvent;
		m_YesEvent = null;
		m_NoEvent = null;

		base.OnClick_Close();

		if (noEvent != null)
			noEvent.Execute();
	}

	public override void OnClick_Close()
	{
		OnClick_No();
	}

	/// <summary>
	/// Called after a shop purchase: the box closes and the yes callback runs once, now that the
	/// currency has been charged.
	/// </summary>
	public void CallBack()
	{
		if (m_WaitPurchase == false)
			return;

		EventDelegate yesEvent = m_YesEvent;
		m_WaitPurchase = false;
		m_YesEvent = null;
		m_NoEvent = null;

		if (sm_Instance == this)
			sm_Instance = null;

		base.OnClick_Close();

		if (yesEvent != null)
			yesEvent.Execute();
	}
}
