using UnityEngine;

/// <summary>
/// Result dialog of an item craft: the crafted item and its name, or a failure text when nothing
/// was made.
/// </summary>
public class NItemCombineResultDlg : NGuiBase
{
	public NUpdateItemInfo	m_ItemInfo;
	public UILabel			m_TxItemName;
	public GameObject		m_SuccessObj;
	public GameObject		m_FailObj;

	/// <summary>
	/// resultItem null means the craft gave no item.
	/// </summary>
	public void Result(NItemInstance resultItem)
	{
		if (m_SuccessObj != null)
			m_SuccessObj.SetActive(resultItem != null);
		if (m_FailObj != null)
			m_FailObj.SetActive(resultItem == null);

		if (m_ItemInfo != null)
			m_ItemInfo.Item_Inst = resultItem;
		if (m_TxItemName != null)
			m_TxItemName.text = resultItem != null ? resultItem.GetItemName() : string.Empty;
	}
}
