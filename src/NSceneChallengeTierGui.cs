/*
 * Writes the given tier name to its label when the label is assigned.
 */
using UnityEngine;

public class NSceneChallengeTierGui : MonoBehaviour {


	public UILabel m_TxTierName = null;
	public void UpdateTier(string tier)
	{
		if (m_TxTierName != null)
		{
			m_TxTierName.text = tier;
		}
	}
}
