/*
 * Shows a card picked at random from a configured list each time the object is enabled. The pick
 * is made at once, and a coroutine assigns the inherited Card_Data at the end of the frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NRandCardViewGui : NUpdateCardInstInfo
{
	public Int32[] m_CardIndexs;
	protected Int32 m_RandCardIndex = 0;

	void OnEnable()
	{
		//! 다른화면에서 불러지는경우가 있어서 방어.
		RandCard();
	}

	public void RandCard()
	{
		// A null or empty list leaves the index at 0, and 0 is then looked up as the card.
		m_RandCardIndex = 0;
		if (m_CardIndexs != null && m_CardIndexs.Length > 0)
		{
			// The integer overload of Random.Range excludes its upper bound, so three entries give
			// an index of 0, 1 or 2.
			int randomIndex = UnityEngine.Random.Range(0, m_CardIndexs.Length);
			m_RandCardIndex = m_CardIndexs[randomIndex];
		}

		StartCoroutine(UpdateRandCo());
	}

	public IEnumerator UpdateRandCo()
	{
		yield return new WaitForEndOfFrame();

		if (NDataManager.sm_Instance != null)
		{
			Card_Data = NDataManager.sm_Instance.FindCardData(m_RandCardIndex);
		}
	}
}
