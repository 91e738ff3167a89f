/*
 * A deck-slot button that places the session's selected hero card into slot m_DeckSlot of the
 * current troop. OnClick_TroopIn checks the request step by step. It stops with a message if the
 * card is missing, if a card of the same group sits elsewhere in the troop, or if the card already
 * fills this slot. It then asks for confirmation when the card's base skill range does not suit
 * the slot under the current formation. The values resolved there are kept in fields, because
 * _SendTroopsCardChange reads them later, either directly or from a yes/no callback named by
 * string. InitTroopIn must set the slot first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NHeroTroopInGui : NGuiAttachment
{
	public int DeckSlot
	{
		get { return m_DeckSlot; }
	}

	protected int m_DeckSlot = 0;
	protected NTroopsNo m_TroopsNo = NTroopsNo.TroopsNo_None;
	protected NCardInstance m_SendCardInst = null;
	protected TroopType m_SendTroopType = TroopType.Troop_Base;
	protected NTroopsNo m_SelectTroopsNo;

	protected override void Start()
	{
		base.Start();
	}

	public void ClearTroopInGuiList()
	{
		if (NHeroDeckInfoGui.sm_Instance)
		{
			NHeroDeckInfoGui.sm_Instance.ClearTroopInGuiList();
		}

		if (NRtHeroManager.sm_RtInstance)
		{
			NRtHeroManager.sm_RtInstance.SetActivePlayerSelectGui(true);
		}
	}

	public virtual void OnClick_TroopIn()
	{
		// Resolves the selected card by the session's GUID; the message box calls back
		// ClearTroopInGuiList by name.
		m_SendCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
		if (m_SendCardInst == null || m_SendCardInst.m_CardData == null)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("NotExistCard"), this, "ClearTroopInGuiList");
			return;
		}
		m_SendTroopType = TroopType.Troop_Base;
		if (NSession.sm_Session != null)
		{
			// The troop type comes from the session's pre-stage setting and falls back to
			// Troop_Base without a session.
			m_SendTroopType = NSession.sm_Session.GetPreStageTroopType(0);
		}
		m_SelectTroopsNo = m_TroopsNo;
		if (NHeroManager.sm_Instance)
		{
			// The hero manager's spawn troop number overrides the one given to InitTroopIn.
			m_SelectTroopsNo = NHeroManager.sm_Instance.m_SpawnTroopsNo;
		}
		List<NCardInstance> troopList = null;
		// Invade decks are fetched by type alone; other types also filter by troop number.
		if (m_SendTroopType == TroopType.Troop_Invade)
		{
			troopList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(m_SendTroopType);
		}
		else
		{
			troopList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(m_SendTroopType, m_SelectTroopsNo);
		}
		if (troopList != null)
		{
			for (int i = 0; i < troopList.Count; i++)
			{
				NCardInstance item = troopList[i];
				if (item == null || item.CardData == null || m_SendCardInst.Card_Seq == item.Card_Seq)
				{
					continue;
				}
				// Flags another card of the same group that sits in a different slot or in a
				// different troop, so one group appears only once.
				if (item.GetDeckSlotPos(m_SendTroopType, m_SelectTroopsNo) != m_DeckSlot && m_SendCardInst.m_CardData.m_CardGroup == item.m_CardData.m_CardGroup)
				{
					int compTroopType = item.GetDeckSlotPos(m_SendTroopType);
					NTroopsNo compTroops = item.GetTroopNo(m_SendTroopType);
					if (compTroopType != m_DeckSlot || compTroops != m_SelectTroopsNo)
					{
						switch (m_SendTroopType)
						{
						case TroopType.Troop_Base:
							NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("Message_Hero_Troop_Error_001")), this, "ClearTroopInGuiList");
							break;
						case TroopType.Troop_Pvp:
							NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("Message_Hero_Troop_Error_002")), this, "ClearTroopInGuiList");
							break;
						case TroopType.Troop_Invade:
							// The Invade message also reports the number of the troop already
							// holding the group.
							NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("Message_Hero_Troop_Error_003"), (int)compTroops), this, "ClearTroopInGuiList");
							break;
						default:
							NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("Message_Hero_Troop_Error_001")), this, "ClearTroopInGuiList");
							break;
						}
						return;
					}
				}
			}
		}

		// This check uses the inventory's SelectedTroopsNo, not m_SelectTroopsNo, to find the
		// troop list.
		List<NCardInstance> preTroopList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(m_SendTroopType, NCardTroopInven.sm_Instance.SelectedTroopsNo);
		if (preTroopList != null && !string.IsNullOrEmpty(NSession.sm_Session.SelectCardGuid))
		{
			NCardInstance selectCard = preTroopList.Find((NCardInstance card) => { return card.BaseInfo.card_seq == Convert.ToUInt64(NSession.sm_Session.SelectCardGuid); });
			// Refuses the move when the card already occupies this exact slot.
			NCardInstance preCard = preTroopList.Find((NCardInstance card) => { return card.BaseInfo.GetDeckSlotPos(m_SendTroopType, m_SelectTroopsNo) == m_DeckSlot; });
			if (selectCard != null && preCard != null && selectCard.Card_Seq == preCard.Card_Seq)
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("Message_Hero_Troop_Error_004")), this, "ClearTroopInGuiList");
				return;
			}
		}

		NSkillData skillData = NDataManager.sm_Instance.FindSkillData(m_SendCardInst.CardData.m_BaseSkillDataId0);

		if (skillData != null)
		{
			NFormationType formationType = NCardTroopInven.sm_Instance.GetCampFormation(m_SendTroopType, m_SelectTroopsNo, 0ul);
			int[] meleeSlots = null;
			// The table lists which slots count as melee for each formation, with one fewer in
			// Invade. Any other formation, and FormationType_41 in Invade, has none.
			switch (formationType)
			{
			case NFormationType.FormationType_32:
				if (m_SendTroopType == TroopType.Troop_Invade) {
					meleeSlots = new int[] { 1 };
				} else {
					meleeSlots = new int[] { 1, 2 };
				}
				break;
			case NFormationType.FormationType_23:
				if (m_SendTroopType == TroopType.Troop_Invade) {
					meleeSlots = new int[] { 1, 2 };
				} else {
					meleeSlots = new int[] { 1, 2, 3 };
				}
				break;
			case NFormationType.FormationType_41:
				if (m_SendTroopType == TroopType.Troop_Invade) {
					meleeSlots = null;
				} else {
					meleeSlots = new int[] { 1 };
				}
				break;
			case NFormationType.FormationType_14:
				if (m_SendTroopType == TroopType.Troop_Invade) {
					meleeSlots = new int[] { 1, 2, 3 };
				} else {
					meleeSlots = new int[] { 1, 2, 3, 4 };
				}
				break;
			}

			bool isNormalSkill = (skillData.m_TargetingType == NTargetingType.Melee);
			// True when this slot is in the formation's melee list. For example, under
			// FormationType_23 outside Invade, slot 4 is not melee, so a melee-skill card there
			// triggers the melee warning.
			bool isProjectileSlot = meleeSlots != null && (Array.FindIndex(meleeSlots, (int s) => { return s == m_DeckSlot; }) >= 0);

			bool isWaring = isNormalSkill && !isProjectileSlot;
			bool isRangeWaring = !isNormalSkill && isProjectileSlot;

			if (isWaring)
			{
				// Confirming calls _SendTroopsCardChange by name, so that method must stay public
				// and keep its name; declining sends nothing.
				NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Label_Troop_WaringMeele"), new NEventDelegate(this, "_SendTroopsCardChange"), null);
				return;
			}
			if (isRangeWaring) {
				NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Label_Troop_WaringProj"), new NEventDelegate(this, "_SendTroopsCardChange"), null);
				return;
			}
		}

		// Reached when the skill data is missing or the card suits the slot, so no confirmation is
		// asked.
		_SendTroopsCardChange();
	}

	public void _SendTroopsCardChange()
	{
		if (NSession.sm_Session)
		{
			// Runs on the session object, so the coroutine does not depend on this GUI staying
			// active; it uses the card, type and troop resolved by OnClick_TroopIn.
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopsCardChange(m_SendCardInst, m_SendTroopType, m_SelectTroopsNo, m_DeckSlot, true));
		}
	}

	/// <summary>
	/// Must run before OnClick_TroopIn, because the slot is compared and sent from m_DeckSlot.
	/// </summary>
	public void InitTroopIn(int deckSlot, NTroopsNo troopsNo = NTroopsNo.TroopsNo_None)
	{
		m_DeckSlot = deckSlot;
		m_TroopsNo = troopsNo;
	}
}
