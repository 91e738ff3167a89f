using UnityEngine;

/// <summary>
/// One invade troop: a card in each deck position (m_DeckParentList[i] holds position i), for the
/// player's own troop or the raided player's; after the heroes, the own troop's defence tools.
/// </summary>
public class NInvadeTroopGui : MonoBehaviour
{
	public GameObject[]	m_DeckParentList;
	public GameObject	m_CardPrefab;
	public UILabel		m_TxTroopNo;
	// Shown only on the player's own troop (editing it).
	public GameObject	m_EditObj;

	public void UpdateInvadeTroopGui(NTroopDic troopDic, NTroopsNo troopsNo, bool isEnemy)
	{
		if (m_TxTroopNo != null)
			m_TxTroopNo.text = ((int)troopsNo).ToString();
		if (m_EditObj != null)
			m_EditObj.SetActive(!isEnemy);

		if (m_DeckParentList == null)
			return;

		NCardInstance[] deck = troopDic != null ? troopDic.GetDeckCardArray(TroopType.Troop_Invade, troopsNo) : null;

		for (int slot = 0; slot < m_DeckParentList.Length; ++slot)
		{
			GameObject parent = m_DeckParentList[slot];
			if (parent == null)
				continue;

			NCardInstance cardInst = (deck != null && slot < deck.Length) ? deck[slot] : null;
			// The positions after the heroes' hold the player's own troop's defence tools, tool slot 1 first.
			int toolSlot = slot + 1 - (int)NConstantsCS.Troops.Invade_Troop_Member_Max;
			if (toolSlot > 0 && !isEnemy && NInvadeInven.sm_Instance != null)
			{
				cardInst = NInvadeInven.sm_Instance.CreateDefenceToolCardInstance(troopsNo, (byte)toolSlot);
				if (cardInst != null)
					cardInst.SetDeckSlotPos(TroopType.Troop_Invade, troopsNo, (byte)(slot + 1));
			}

			// The slot's card icon is made once and reused.
			NUpdateCardInstInfo cardInfo = null;
			for (int i = 0; i < parent.transform.childCount && cardInfo == null; ++i)
				cardInfo = parent.transform.GetChild(i).GetComponent<NUpdateCardInstInfo>();
			if (cardInfo == null && cardInst != null && m_CardPrefab != null)
			{
				GameObject cardObj = NGuiBase.AddChild(parent, m_CardPrefab, false);
				if (cardObj != null)
					cardInfo = cardObj.GetComponent<NUpdateCardInstInfo>();
			}

			if (cardInfo == null)
				continue;

			cardInfo.gameObject.SetActive(cardInst != null);
			if (cardInst != null)
				cardInfo.Card_Inst = cardInst;
		}
	}
}
