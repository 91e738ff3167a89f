using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One titled group of the hero book: every card of the book entry m_Index (all initial grades of
/// each card kind), owned cards shown normally and the rest greyed. The sort set on the book
/// screen (m_SelectAbility, m_IsLow) is shared by every group.
/// </summary>
public class NBookCardListGui : MonoBehaviour
{
	public static bool					m_IsLow = true;
	public static GameSort.SortType		m_SelectAbility = GameSort.SortType.Grade;

	public UILabel		m_TxTitle;
	public UIGrid		m_Grid;
	public GameObject	m_CardPrefab;

	[HideInInspector]
	public string		m_Title = string.Empty;
	[HideInInspector]
	public int			m_Index = 0;

	List<NCardData> CollectCards()
	{
		List<NCardData> cards = new List<NCardData>();
		if (NDataManager.sm_Instance == null)
			return cards;

		NBookInfoData bookData = NDataManager.sm_Instance.FindBookInfoData(m_Index);
		if (bookData == null)
			return cards;

		List<int> kinds = new List<int>();
		kinds.AddRange(bookData.m_King);
		kinds.AddRange(bookData.m_Executor);
		kinds.AddRange(bookData.m_Epic);
		kinds.AddRange(bookData.m_Normal);

		foreach (int kind in kinds)
		{
			NCardData[] found = NDataManager.sm_Instance.FindCardDatasByKind(kind);
			if (found == null)
				continue;

			foreach (NCardData cardData in found)
			{
				if (cardData != null && cards.Contains(cardData) == false)
					cards.Add(cardData);
			}
		}

		return cards;
	}

	// Grade is the only sort key the book data carries; other keys keep the book order.
	void SortCards(List<NCardData> cards)
	{
		if (m_SelectAbility != GameSort.SortType.Grade)
			return;

		cards.Sort((a, b) => m_IsLow ? a.m_InitGrade.CompareTo(b.m_InitGrade) : b.m_InitGrade.CompareTo(a.m_InitGrade));
	}

	/// <summary>
	/// Rebuilds the group's cards with the current sort.
	/// </summary>
	public void UpdateGui()
	{
		if (m_TxTitle != null)
			m_TxTitle.text = NUtil.Localize(m_Title);

		if (m_Grid == null)
			return;

		NGuiBase.UnActiveChild(m_Grid);

		List<NCardData> cards = CollectCards();
		SortCards(cards);

		foreach (NCardData cardData in cards)
		{
			GameObject obj = NGuiBase.GetUnActiveChild<NUpdateCardInstInfo>(m_Grid.transform);
			if (obj == null && m_CardPrefab != null)
				obj = NGuiBase.AddChild(m_Grid.gameObject, m_CardPrefab);
			if (obj == null)
				continue;

			NUpdateCardInstInfo cardInfo = obj.GetComponent<NUpdateCardInstInfo>();
			if (cardInfo != null)
				cardInfo.Card_Data = cardData;
		}

		UpdateExistCard();
		m_Grid.Reposition();
	}

	/// <summary>
	/// Marks which shown cards the player has ever owned.
	/// </summary>
	public void UpdateExistCard()
	{
		if (m_Grid == null)
			return;

		for (int i = 0; i < m_Grid.transform.childCount; ++i)
		{
			NUpdateCardInstInfo cardInfo = m_Grid.transform.GetChild(i).GetComponent<NUpdateCardInstInfo>();
			if (cardInfo == null || cardInfo.gameObject.activeSelf == false || cardInfo.Card_Data == null)
				continue;

			bool exist = NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.ExistedCardData != null &&
				NUserInstance.sm_Instance.ExistedCardData.ContainsKey(System.Convert.ToUInt32(cardInfo.Card_Data.m_CardIndex));
			cardInfo.SetExistCard(exist);
		}
	}
}
