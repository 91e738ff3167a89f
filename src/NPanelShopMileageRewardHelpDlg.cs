/*
 * Help dialog for the mileage reward grades. Start moves an effect object under the transform of
 * the user's current grade, or hides the effect when no grade applies. Each grade button stores
 * that grade's product index in NShopMileageRewardTableDlg's static field, then opens that table
 * dialog.
 */
using UnityEngine;

public class NPanelShopMileageRewardHelpDlg : NGuiBase 
{
	public static NPanelShopMileageRewardHelpDlg sm_Instance = null;

	/// <summary>
	/// Indexed by the grade's enum value minus one.
	/// </summary>
	public Transform[] m_GradeTrans;

	public GameObject m_Effect;
	
	protected virtual void Awake()
	{
		sm_Instance = this;
	}
	
	protected override void Start ()
	{
		base.Start ();

		if (m_Effect != null && m_GradeTrans != null)
		{
			NShopInven.MileageGrade grade = NShopInven.MileageGrade.Grade_None;
			if (NUserInstance.sm_Instance != null)
				grade = NShopInven.GetMileageGrade(NUserInstance.sm_Instance.Mileage);

			bool isActive = false;
			// For example, a grade whose enum value is 1 maps to element 0. The check below
			// rejects indexes outside the array and empty slots.
			int gradeIndex = (int)grade -1;
			if (grade != NShopInven.MileageGrade.Grade_None && gradeIndex >= 0 && gradeIndex < m_GradeTrans.Length && m_GradeTrans[gradeIndex] != null)
			{
				isActive = true;
				// Reparenting and zeroing the local position puts the effect exactly on the chosen
				// grade's anchor.
				m_Effect.transform.parent = m_GradeTrans[gradeIndex];
				m_Effect.transform.localPosition = Vector3.zero;
			}

			// The effect stays hidden when there is no user, no grade, or no matching transform.
			m_Effect.SetActive(isActive);
		}
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();

		sm_Instance = null;
	}

	#region LS_Buttons
	public void OnClick_Open_R_Mileage()
	{
		NShopMileageRewardTableDlg.sm_MileageProductIndex = NConstantsCS.Shop_Mileage.R_Grade_Product;

		OpenMileageRewardTableDlg();
	}

	public void OnClick_Open_SS_Mileage()
	{
		NShopMileageRewardTableDlg.sm_MileageProductIndex = NConstantsCS.Shop_Mileage.SS_Grade_Product;

		OpenMileageRewardTableDlg();
	}

	public void OnClick_Open_S_Mileage()
	{
		NShopMileageRewardTableDlg.sm_MileageProductIndex = NConstantsCS.Shop_Mileage.S_Grade_Product;

		OpenMileageRewardTableDlg();
	}
	
	public void OnClick_Open_A_Mileage()
	{
		NShopMileageRewardTableDlg.sm_MileageProductIndex = NConstantsCS.Shop_Mileage.A_Grade_Product;
		
		OpenMileageRewardTableDlg();
	}
	
	public void OnClick_Open_B_Mileage()
	{
		NShopMileageRewardTableDlg.sm_MileageProductIndex = NConstantsCS.Shop_Mileage.B_Grade_Product;
		
		OpenMileageRewardTableDlg();
	}

	void OpenMileageRewardTableDlg()
	{
		// The table dialog is pushed only when none is open, so repeated taps do not stack copies.
		// The static index is still overwritten on each tap.
		if (NShopMileageRewardTableDlg.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
		{
			NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shop/NPanelShopMileageRewardTableDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
	}
	#endregion
}
