using UnityEngine;

/// <summary>
/// Result of a random level roll on a hero: the level before and after the roll. Opened by
/// NRtHeroManager.RandomLevelPresent, which refreshes the hero panels after this applies the exp.
/// </summary>
public class NRandomLevelResultDlg : NGuiBase
{
	public NUpdateCardInstInfo m_CardInfo = null;
	public UILabel m_TxBeforeLevel = null;
	public UILabel m_TxAfterLevel = null;
	public UILabel m_TxDiffLevel = null;

	public void UpdateRandomLevelResultDlg(NCardInstance cardInst, int afterExp)
	{
		if (cardInst == null)
			return;

		int beforeLevel = cardInst.Level;
		// Setting the exp recomputes the level from the card's grade and transcendence.
		cardInst.m_CardExp = afterExp;
		int afterLevel = cardInst.Level;

		if (m_CardInfo != null)
			m_CardInfo.Card_Inst = cardInst;

		if (m_TxBeforeLevel != null)
			m_TxBeforeLevel.text = beforeLevel.ToString();

		if (m_TxAfterLevel != null)
			m_TxAfterLevel.text = afterLevel.ToString();

		if (m_TxDiffLevel != null)
		{
			int diff = afterLevel - beforeLevel;
			m_TxDiffLevel.text = diff > 0 ? string.Format("(+{0})", diff) : string.Format("({0})", diff);
		}
	}
}
