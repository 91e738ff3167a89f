/*
 * Rune equip tab. It shows the cards of the selected troop and, for one selected card, its three
 * equipped runes and the ability computed from them. The selected card is kept as a guid in
 * NSession so that it survives the panel being disabled. OnEnable restores the card and the troop,
 * then UpdateGui refreshes both the deck slots and the rune slots.
 */
using UnityEngine;

public class NRuneHeroEquip : MonoBehaviour
{
	public NUpdateCardInstInfo	m_SelectCardInfo = null;

	public NTroopsNo			m_TroopsNo;
	public NUpdateCardInstInfo[] m_DeckList = null;

	public NUpdateItemInfo[]	m_EquipRuneItemInfo = null;

	public UIToggle[]			m_PartySelectBtnGroup = null;

	public NUpdateAbilityInfo	m_AbilityInfo = null;

	void OnEnable()
	{
		if (m_SelectCardInfo != null)
		{
			if (string.IsNullOrEmpty(NSession.sm_Session.SelectCardGuid) == true)
			{
				m_SelectCardInfo.InitCardInfo();
			}
			else
			{
				m_SelectCardInfo.Card_Inst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
			}
		}

		m_TroopsNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;
		if (m_PartySelectBtnGroup != null)
		{
			OnChange_TroopNo((int)m_TroopsNo);
		}

		UpdateGui();
	}

	public void UpdateGui()
	{
		// Nothing is refreshed while the panel is hidden; OnEnable refreshes it when it is shown
		// again.
		if (this.gameObject.activeSelf == false)
			return;

		UpdateTroopInfo();
		UpdateRuneItemInfo();
	}


	public void UpdateTroopInfo()
	{
		for (int i = 0; i < m_DeckList.Length; ++i)
		{
			if (m_DeckList[i] == null)
				continue;

			// Slot i shows the card at troop position i+1, or is cleared if that position has no
			// card.
			NCardInstance card_Inst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(TroopType.Troop_Base, (NTroopsNo)m_TroopsNo, (byte)(i + 1));
			if (card_Inst != null)
			{
				m_DeckList[i].Card_Inst = card_Inst;
			}
			else
			{
				m_DeckList[i].InitCardInfo();
			}
		}
	}


	public void UpdateRuneItemInfo()
	{
		for (int i = 0; i < m_EquipRuneItemInfo.Length; ++i)
		{
			// Every slot is cleared first, so a missing card or a missing rune type leaves that
			// slot empty.
			m_EquipRuneItemInfo[i].ClearItemInfo();
			m_EquipRuneItemInfo[i].InitItemInfo();
		}

		if (m_SelectCardInfo != null)
		{
			NCardInstance card_Inst = m_SelectCardInfo.Card_Inst;
			if (card_Inst != null)
			{
				if (m_EquipRuneItemInfo.Length > 0)
					m_EquipRuneItemInfo[0].Item_Inst = card_Inst.GetEquipItem(NItemType.RuneAd);

				if (m_EquipRuneItemInfo.Length > 1)
					m_EquipRuneItemInfo[1].Item_Inst = card_Inst.GetEquipItem(NItemType.RuneAp);

				if (m_EquipRuneItemInfo.Length > 2)
					m_EquipRuneItemInfo[2].Item_Inst = card_Inst.GetEquipItem(NItemType.RuneArmor);


				if (NRuneManager.sm_Instance != null)
				{
					// Builds the rune player from the card so that its ability includes the
					// equipped runes.
					NRuneManager.sm_Instance.m_RunePlayer.BuildPlayer(card_Inst);
					if (m_AbilityInfo != null)
					{
						m_AbilityInfo.Ability = NRuneManager.sm_Instance.m_RunePlayer.m_Ability;
					}
				}
			}
		}
	}

	public void UpdateRuneEquipCardInfo(NCardInstance cardInst)
	{
		if (m_SelectCardInfo != null)
		{
			m_SelectCardInfo.Card_Inst = cardInst;

			if (cardInst != null)
			{
				NSession.sm_Session.SelectCardGuid = cardInst.CardGuid;
			}
			else
			{
				NSession.sm_Session.SelectCardGuid = string.Empty;
			}
		}

		UpdateGui();
	}

	public void OnChange_TroopNo(int troopNo)
	{
		// The toggle index is troopNo-1, e.g. troop 3 uses toggle 2. The troop is adopted only if
		// that toggle is on, so the callback from a toggle turning off changes nothing.
		int index = Mathf.Clamp(troopNo - 1, 0, troopNo);
		if (index < m_PartySelectBtnGroup.Length && m_PartySelectBtnGroup[index] != null && m_PartySelectBtnGroup[index].value == true)
		{
			m_TroopsNo = (NTroopsNo)troopNo;
		}

		UpdateGui();
	}
}
