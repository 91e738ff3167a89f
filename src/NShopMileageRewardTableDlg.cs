/*
 * Looks up the product named by the static index once, in Start, puts its name in the label and
 * has the table fill itself in a coroutine it runs; an unknown index blanks the name and leaves
 * the table as it is.
 */
using UnityEngine;

/// <summary>
/// Reward table of one mileage grade's product; the opener sets sm_MileageProductIndex first.
/// </summary>
public class NShopMileageRewardTableDlg : NGuiBase
{
	public static NShopMileageRewardTableDlg	sm_Instance = null;
	public static int							sm_MileageProductIndex = 0;

	public UILabel			m_TxProductName;
	public NProductTableGui	m_ProductTable;

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		NProductData productData = NDataManager.sm_Instance != null ? NDataManager.sm_Instance.FindProductData(sm_MileageProductIndex) : null;

		if (m_TxProductName != null)
			m_TxProductName.text = productData != null ? productData.GetProductNameNS() : string.Empty;

		if (m_ProductTable != null && productData != null)
			m_ProductTable.StartCoroutine(m_ProductTable.UpdateGui(productData));
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Clears the static only if it still points to this dialog.
		if (sm_Instance == this)
			sm_Instance = null;
	}
}
