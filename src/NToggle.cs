using UnityEngine;

/// <summary>
/// A category toggle in a tab grid: shows the category name on its labels and keeps the category
/// index, which its change event passes on to the screen.
/// </summary>
public class NToggle : MonoBehaviour
{
	public UILabel[] m_TxNameList = null;
	public int m_Index = 0;

	public void SetName(string name, int index)
	{
		m_Index = index;

		if (m_TxNameList != null)
		{
			foreach (UILabel txName in m_TxNameList)
			{
				if (txName == null)
					continue;

				txName.text = name;
			}
		}
	}
}
