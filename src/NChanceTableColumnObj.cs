using UnityEngine;

/// <summary>
/// One column row of the chance table viewer; a tap shows the column's entries.
/// </summary>
public class NChanceTableColumnObj : MonoBehaviour
{
	public UILabel		m_TxColumn;
	public GameObject	m_SelectObj;

	protected NChanceTable.NChanceColumn	m_ChanceColumn = null;

	public NChanceTable.NChanceColumn ChanceColumn
	{
		get { return m_ChanceColumn; }
		set
		{
			m_ChanceColumn = value;
			if (m_TxColumn != null)
				m_TxColumn.text = value != null ? string.Format("{0} : {1}%", value.m_ColumnId, value.m_Chance) : string.Empty;
		}
	}

	public void SetSelected(bool selected)
	{
		if (m_SelectObj != null)
			m_SelectObj.SetActive(selected);
	}

	// Column ids start at 1; the viewer takes the zero-based position.
	public void OnClick_Select()
	{
		if (m_ChanceColumn != null && NPanelChanceTableDlg.sm_Instance != null)
			NPanelChanceTableDlg.sm_Instance.SelectChanceInfo(m_ChanceColumn.m_ColumnId - 1);
	}
}
