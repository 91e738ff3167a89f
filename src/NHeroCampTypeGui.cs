using UnityEngine;

/// <summary>
/// One formation slot of the camp picker: the formation's name and the player's level for it, and
/// the highlight of the formation in use.
/// </summary>
public class NHeroCampTypeGui : MonoBehaviour
{
	public NFormationType	m_CampType = NFormationType.FormationType_32;
	public UILabel			m_TxCampName;
	public UILabel			m_TxCampLevel;
	public GameObject		m_SelectObj;

	public void SetSelect(bool select)
	{
		if (m_SelectObj != null)
			m_SelectObj.SetActive(select);
	}

	/// <summary>
	/// A formation never upgraded shows as level 1.
	/// </summary>
	public void UpdateCampData()
	{
		if (m_TxCampName != null)
			m_TxCampName.text = NConstants.GetCampName(m_CampType);

		if (m_TxCampLevel != null)
		{
			int level = NUserInstance.sm_Instance != null ? NUserInstance.sm_Instance.GetCampTypeLevel(m_CampType) : 1;
			if (level <= 0)
				level = 1;
			m_TxCampLevel.text = string.Format("Lv.{0}", level);
		}
	}
}
