using UnityEngine;

/// <summary>
/// Charge gauge of a chapter's epic dungeon on the adventure map (epic difficulty only): the
/// charge percent kept by the crystal inventory, and whether the dungeon can be entered. It
/// follows the crystal slot of the map.
/// </summary>
public class NCrystalChargeGui : NGuiAttachment
{
	public UISlider		m_SlCharge;
	public UILabel		m_TxCharge;
	public GameObject	m_EnterEnable;

	/// <summary>
	/// The charge is a percent from 0 to 100.
	/// </summary>
	public void UpdateCrystalChargeGui(NStageCrystalSlot crystalSlot, int chapter)
	{
		if (crystalSlot != null)
		{
			m_AttachObj = crystalSlot.gameObject;
			RefreshNode();
		}

		int chargePoint = 0;
		bool enterEnable = false;
		if (NCrystalInven.sm_Instance != null)
		{
			chargePoint = Mathf.Clamp(NCrystalInven.sm_Instance.GetCrystalChargePoint(chapter), 0, 100);
			enterEnable = NCrystalInven.sm_Instance.GetEnterEnableCrystal(chapter);
		}

		if (m_SlCharge != null)
			m_SlCharge.value = chargePoint / 100.0f;
		if (m_TxCharge != null)
			m_TxCharge.text = string.Format("{0}%", chargePoint);
		if (m_EnterEnable != null)
			m_EnterEnable.SetActive(enterEnable);
	}
}
