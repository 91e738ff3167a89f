/*
 * Shows the mileage grade that the user's current mileage reaches, and lets the user exchange the
 * mileage for that grade's product. Start hides all five grade objects, then UpdateMileageInfo
 * turns on the one that matches NShopInven.GetMileageGrade. The change button opens a yes/no
 * confirmation box. Its callback, ChangeMileage, starts the purchase coroutine on the session.
 * sm_Instance points to the live dialog from Awake until OnDestroy.
 */
using UnityEngine;

public class NPanelShopMileageChangeDlg : NGuiBase 
{
	public static NPanelShopMileageChangeDlg sm_Instance = null;

	public GameObject m_Mileage_R_Grade;
	public GameObject m_Mileage_SS_Grade;
	public GameObject m_Mileage_S_Grade;
	public GameObject m_Mileage_A_Grade;
	public GameObject m_Mileage_B_Grade;

	protected virtual void Awake()
	{
		sm_Instance = this;
	}
	
	protected override void Start ()
	{
		base.Start ();

		// All grade objects are hidden first, so at most one of them is visible after
		// UpdateMileageInfo.
		if (m_Mileage_R_Grade != null)
			m_Mileage_R_Grade.SetActive(false);
		
		if (m_Mileage_SS_Grade != null)
			m_Mileage_SS_Grade.SetActive(false);

		if (m_Mileage_S_Grade != null)
			m_Mileage_S_Grade.SetActive(false);

		if (m_Mileage_A_Grade != null)
			m_Mileage_A_Grade.SetActive(false);

		if (m_Mileage_B_Grade != null)
			m_Mileage_B_Grade.SetActive(false);

		UpdateMileageInfo();
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();

		sm_Instance = null;
	}
	
	void UpdateMileageInfo()
	{
		NShopInven.MileageGrade grade = NShopInven.GetMileageGrade(NUserInstance.sm_Instance.Mileage);

		// A grade with no case here, such as none, leaves every grade object hidden.
		switch(grade)
		{
		case NShopInven.MileageGrade.Grade_R:
			if (m_Mileage_R_Grade != null)
				m_Mileage_R_Grade.SetActive(true);
			break;
			
		case NShopInven.MileageGrade.Grade_SS:
			if (m_Mileage_SS_Grade != null)
				m_Mileage_SS_Grade.SetActive(true);
			break;
			
		case NShopInven.MileageGrade.Grade_S:
			if (m_Mileage_S_Grade != null)
				m_Mileage_S_Grade.SetActive(true);
			break;
			
		case NShopInven.MileageGrade.Grade_A:
			if (m_Mileage_A_Grade != null)
				m_Mileage_A_Grade.SetActive(true);
			break;
			
		case NShopInven.MileageGrade.Grade_B:
			if (m_Mileage_B_Grade != null)
				m_Mileage_B_Grade.SetActive(true);
			break;
		}
	}

	#region LS_Buttons
	public void OnClick_ChangeMileage()
	{
		NProductData prodData = NShopInven.GetMileageProduct(NUserInstance.sm_Instance.Mileage);
		// If the current mileage maps to no product, the click does nothing and no confirmation
		// box opens.
		if (prodData != null)
		{
			// ChangeMileage is bound by name, so renaming that method breaks the Yes button.
			NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Shop_Use_MileagePoint"), new NEventDelegate(this, "ChangeMileage"), null);
		}
	}
	
	void ChangeMileage()
	{
		// The product is looked up again from the mileage at confirmation time rather than
		// captured when the box opened.
		NProductData prodData = NShopInven.GetMileageProduct(NUserInstance.sm_Instance.Mileage);
		if (prodData != null)
		{
			NProductInstance inst = new NProductInstance(prodData);
			if (inst != null)
			{
				// The coroutine runs on the session object, so it is not tied to this dialog's
				// lifetime.
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopPurchase(inst, false, null, true));
			}
		}
	}
	#endregion
}
