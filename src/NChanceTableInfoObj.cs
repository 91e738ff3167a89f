using UnityEngine;

/// <summary>
/// One entry row of a chance table column; a tap shows the entry's rewards.
/// </summary>
public class NChanceTableInfoObj : MonoBehaviour
{
	public UILabel		m_TxInfo;
	public GameObject	m_SelectObj;

	protected NChanceTable.NChanceInfoData	m_ChanceInfoData = null;

	public NChanceTable.NChanceInfoData ChanceInfoData
	{
		get { return m_ChanceInfoData; }
		set
		{
			m_ChanceInfoData = value;
			if (m_TxInfo != null)
				m_TxInfo.text = value != null ? string.Format("{0} : {1}%", value.m_DataId, value.m_Chance) : string.Empty;
		}
	}

	public void SetSelected(bool selected)
	{
		if (m_SelectObj != null)
			m_SelectObj.SetActive(selected);
	}

	public void OnClick_Select()
	{
		if (m_ChanceInfoData != null && NPanelChanceTableDlg.sm_Instance != null)
			NPanelChanceTableDlg.sm_Instance.SelectChanceData(m_ChanceInfoData.m_DataId);
	}
}
