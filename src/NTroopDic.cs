using System;
using System.Collections.Generic;
using WebPacket;

/// <summary>
/// A set of held cards sorted into troop lists by troop number: a card is listed under every
/// troop number it is placed in (of any troop type), and under TroopsNo_None while it is placed
/// nowhere. Decks are read from the cards' own placements (troop type, number and slot).
/// </summary>
public class NTroopDic
{
	public enum NTroopFlagClear
	{
		NewMark,
		SendGuild,
	}

	// index = NTroopsNo (0 = 부대 미배치)
	public List<List<NCardInstance>> m_TroopInfoList = new List<List<NCardInstance>>();

	public NTroopDic()
	{
		for (int i = 0; i < (int)NTroopsNo.TroopsNo_Max; i++)
		{
			m_TroopInfoList.Add(new List<NCardInstance>());
		}
	}

	protected List<NCardInstance> GetTroopList(int troopsNo)
	{
		while (m_TroopInfoList.Count <= troopsNo)
		{
			m_TroopInfoList.Add(new List<NCardInstance>());
		}

		return m_TroopInfoList[troopsNo];
	}

	/// <summary>
	/// Every held card once, in list order.
	/// </summary>
	protected List<NCardInstance> GetAllCards()
	{
		List<NCardInstance> cardList = new List<NCardInstance>();
		HashSet<NCardInstance> cardSet = new HashSet<NCardInstance>();

		foreach (List<NCardInstance> troop in m_TroopInfoList)
		{
			foreach (NCardInstance card in troop)
			{
				if (card != null && cardSet.Add(card))
					cardList.Add(card);
			}
		}

		return cardList;
	}

	#region Placement

	public void Clear()
	{
		foreach (List<NCardInstance> troop in m_TroopInfoList)
		{
			troop.Clear();
		}
	}

	public void ClearTroops(NTroopsNo troopsNo)
	{
		GetTroopList((int)troopsNo).Clear();
	}

	public void ClearCardFlag(NTroopFlagClear flag)
	{
		foreach (NCardInstance card in GetAllCards())
		{
			switch (flag)
			{
				case NTroopFlagClear.NewMark:
					card.newCard = false;
					break;
				case NTroopFlagClear.SendGuild:
					card.IsSendTroop = false;
					break;
			}
		}
	}

	/// <summary>
	/// Lists the card under each troop number it is placed in, or under TroopsNo_None.
	/// </summary>
	public void TroopJoin(NCardInstance cardInst)
	{
		if (cardInst == null || cardInst.BaseInfo == null)
			return;

		bool placed = false;
		if (cardInst.BaseInfo.card_troop_info != null)
		{
			foreach (NetCardTroopInfo troopInfo in cardInst.BaseInfo.card_troop_info)
			{
				if (troopInfo == null || troopInfo.troop_type == TroopType.Troop_None || troopInfo.troop_no == NTroopsNo.TroopsNo_None)
					continue;

				List<NCardInstance> troop = GetTroopList((int)troopInfo.troop_no);
				if (troop.Contains(cardInst) == false)
					troop.Add(cardInst);

				placed = true;
			}
		}

		if (placed == false)
		{
			List<NCardInstance> troop = GetTroopList((int)NTroopsNo.TroopsNo_None);
			if (troop.Contains(cardInst) == false)
				troop.Add(cardInst);
		}
	}

	/// <summary>
	/// Takes the card out of the list of one troop number; TroopsNo_None takes it out of all.
	/// </summary>
	public void Withdraw(NCardInstance cardInst, NTroopsNo troopsNo)
	{
		if (cardInst == null)
			return;

		if (troopsNo == NTroopsNo.TroopsNo_None)
		{
			Withdraw(cardInst);
			return;
		}

		GetTroopList((int)troopsNo).Remove(cardInst);
	}

	/// <summary>
	/// The card is no longer held (sold, used up, gone).
	/// </summary>
	public void Withdraw(NCardInstance cardInst)
	{
		if (cardInst == null)
			return;

		foreach (List<NCardInstance> troop in m_TroopInfoList)
		{
			troop.Remove(cardInst);
		}
	}

	public void Withdraw(ulong cardSeq)
	{
		Withdraw(FindCardInst(cardSeq));
	}

	public void Withdraw(string cardGuid)
	{
		Withdraw(FindCardInst(cardGuid));
	}

	/// <summary>
	/// Adds the card from the server, or updates the held card of the same sequence, and lists it
	/// by its placements.
	/// </summary>
	public void PlacementCard(NCardInfo cardInfo)
	{
		if (cardInfo == null)
			return;

		NCardInstance cardInst = FindCardInst(cardInfo.card_seq);
		if (cardInst != null)
		{
			Withdraw(cardInst);
			cardInst.BaseInfo = cardInfo;
		}
		else
		{
			cardInst = new NCardInstance(cardInfo);
		}

		TroopJoin(cardInst);
	}

	public void PlacementCard(NetCardInfo netCardInfo)
	{
		if (netCardInfo == null)
			return;

		PlacementCard(NCardInfo.ConverToNCardInfo(netCardInfo));
	}

	public void PlacementCard(NetCardInfo[] netCardInfos)
	{
		if (netCardInfos == null)
			return;

		foreach (NetCardInfo netCardInfo in netCardInfos)
		{
			PlacementCard(netCardInfo);
		}
	}

	public void PlacementCard(List<NetCardInfo> netCardInfos)
	{
		if (netCardInfos == null)
			return;

		PlacementCard(netCardInfos.ToArray());
	}

	/// <summary>
	/// The lobby data names the master card; it is placed when the user has one.
	/// </summary>
	public void PlacementCard(LobbyInfo lobbyInfo)
	{
		if (lobbyInfo == null || lobbyInfo.MasterCardSeq == 0 || lobbyInfo.MasterCardIndex == 0)
			return;

		if (FindCardInst(lobbyInfo.MasterCardSeq) != null)
			return;

		NCardInfo cardInfo = new NCardInfo(lobbyInfo.MasterCardIndex);
		cardInfo.card_seq = lobbyInfo.MasterCardSeq;

		PlacementCard(cardInfo);
	}

	#endregion

	#region Find

	public bool Empty()
	{
		foreach (List<NCardInstance> troop in m_TroopInfoList)
		{
			if (troop.Count > 0)
				return false;
		}

		return true;
	}

	/// <summary>
	/// True when the base troop of the number has no card.
	/// </summary>
	public bool Empty(NTroopsNo troopsNo)
	{
		return GetDeckCardList(TroopType.Troop_Base, troopsNo).Count == 0;
	}

	public bool EmptyTroop(TroopType troopType)
	{
		return GetDeckCardList(troopType).Count == 0;
	}

	public NCardInstance FindCardInst(ulong cardSeq)
	{
		foreach (List<NCardInstance> troop in m_TroopInfoList)
		{
			NCardInstance card = troop.Find(s => s != null && s.Card_Seq == cardSeq);
			if (card != null)
				return card;
		}

		return null;
	}

	public NCardInstance FindCardInst(string cardGuid)
	{
		ulong cardSeq = 0;
		if (string.IsNullOrEmpty(cardGuid) || ulong.TryParse(cardGuid, out cardSeq) == false)
			return null;

		return FindCardInst(cardSeq);
	}

	public NCardInstance FindCardInst(TroopType troopType, NTroopsNo troopsNo, byte deckSlot)
	{
		if (deckSlot == 0)
			return null;

		return GetDeckCardList(troopType, troopsNo).Find(s => s.GetDeckSlotPos(troopType, troopsNo) == deckSlot);
	}

	public NCardInstance FindCardInstByGroup(int cardGroup)
	{
		return GetAllCards().Find(s => s.CardData != null && s.CardData.m_CardGroup == cardGroup);
	}

	public List<NCardInstance> FindCardInstList(int cardIndex)
	{
		return GetAllCards().FindAll(s => s.CardData != null && s.CardData.m_CardIndex == cardIndex);
	}

	/// <summary>
	/// True when the deck holds a card of the card group of cardIndex.
	/// </summary>
	public bool ExistCardGroup(TroopType troopType, NTroopsNo troopsNo, int cardIndex)
	{
		NCardData cardData = NDataManager.sm_Instance.FindCardData(cardIndex);
		if (cardData == null)
			return false;

		return GetDeckCardList(troopType, troopsNo).Exists(s => s.CardData != null && s.CardData.m_CardGroup == cardData.m_CardGroup);
	}

	public NItemInstance FindItemInst(string itemGuid)
	{
		foreach (NCardInstance card in GetAllCards())
		{
			NItemInstance itemInst = card.GetEquipItemByGuid(itemGuid);
			if (itemInst != null)
				return itemInst;
		}

		return null;
	}

	public NItemInstance FindItemInst(ulong itemSeq)
	{
		foreach (NCardInstance card in GetAllCards())
		{
			NItemInstance itemInst = card.GetEquipItemByGuid(itemSeq);
			if (itemInst != null)
				return itemInst;
		}

		return null;
	}

	public bool IsEquipItem(NItemInstance itemInst)
	{
		if (itemInst == null)
			return false;

		foreach (NCardInstance card in GetAllCards())
		{
			if (card.FindEquipItem(itemInst.ItemSeq) != null)
				return true;
		}

		return false;
	}

	public bool IsNewCardInTroopInven()
	{
		return GetAllCards().Exists(s => s.newCard);
	}

	#endregion

	#region Deck

	/// <summary>
	/// The cards listed under the troop number (TroopsNo_None: the cards placed nowhere).
	/// </summary>
	public List<NCardInstance> GetTroopInfoList(NTroopsNo troopsNo)
	{
		return new List<NCardInstance>(GetTroopList((int)troopsNo));
	}

	/// <summary>
	/// The cards placed in any troop.
	/// </summary>
	public List<NCardInstance> TroopTotalList()
	{
		return GetAllCards().FindAll(s => s.BaseInfo != null && s.BaseInfo.InTroopCheck());
	}

	/// <summary>
	/// Every held card.
	/// </summary>
	public List<NCardInstance> GetDeckCardList()
	{
		return GetAllCards();
	}

	/// <summary>
	/// The cards in a slot of any troop of the type, by troop number and slot.
	/// </summary>
	public List<NCardInstance> GetDeckCardList(TroopType troopType)
	{
		List<NCardInstance> deckList = GetAllCards().FindAll(s => s.GetDeckSlotPos(troopType) > 0);
		deckList.Sort((a, b) =>
		{
			int compare = a.GetTroopNo(troopType).CompareTo(b.GetTroopNo(troopType));
			if (compare != 0)
				return compare;

			return a.GetDeckSlotPos(troopType).CompareTo(b.GetDeckSlotPos(troopType));
		});

		return deckList;
	}

	/// <summary>
	/// The cards in a slot of the troop, by slot. TroopsNo_None reads every troop of the type.
	/// </summary>
	public List<NCardInstance> GetDeckCardList(TroopType troopType, NTroopsNo troopsNo)
	{
		if (troopsNo == NTroopsNo.TroopsNo_None)
			return GetDeckCardList(troopType);

		List<NCardInstance> deckList = GetAllCards().FindAll(s => s.GetDeckSlotPos(troopType, troopsNo) > 0);
		deckList.Sort((a, b) => a.GetDeckSlotPos(troopType, troopsNo).CompareTo(b.GetDeckSlotPos(troopType, troopsNo)));

		return deckList;
	}

	public NCardInstance[] GetDeckCardArray(TroopType troopType)
	{
		return GetDeckCardList(troopType).ToArray();
	}

	public NCardInstance[] GetDeckCardArray(TroopType troopType, NTroopsNo troopsNo)
	{
		return GetDeckCardList(troopType, troopsNo).ToArray();
	}

	#endregion

	#region Battle Point

	protected static uint GetBattlePoint(List<NCardInstance> deckList)
	{
		if (deckList == null || deckList.Count == 0)
			return 0;

		return (uint)Math.Max(NCardManager.GetTotalDeckBattleAbility(deckList.ToArray(), null, true, NTeamFlag.User), 0);
	}

	/// <summary>
	/// The best battle point among the troops of the type (the base troops without a type).
	/// </summary>
	public uint GetBsetBattlePoint(TroopType? troopType)
	{
		TroopType type = troopType ?? TroopType.Troop_Base;

		int troopCount = 1;
		if (type == TroopType.Troop_Base)
			troopCount = (int)NConstantsCS.Troops.Base_Troop_Max;
		else if (type == TroopType.Troop_Invade)
			troopCount = 3;

		uint bestPoint = 0;
		for (int i = 1; i <= troopCount; i++)
		{
			bestPoint = Math.Max(bestPoint, GetBattlePoint(GetDeckCardList(type, (NTroopsNo)i)));
		}

		return bestPoint;
	}

	/// <summary>
	/// Battle point of the troop after the card moves to the slot (0: out of the troop). A card
	/// already in the troop swaps with the card of the slot; a new card replaces it.
	/// </summary>
	public uint GetBsetBattlePoint(NCardInstance srcCardInst, TroopType troopType, NTroopsNo troopsNo, int destTroopPos)
	{
		List<NCardInstance> deckList = GetDeckCardList(troopType, troopsNo);
		if (srcCardInst == null)
			return GetBattlePoint(deckList);

		ApplyCardChange(deckList, srcCardInst, troopType, troopsNo, destTroopPos);

		return GetBattlePoint(deckList);
	}

	public uint GetBsetBattlePoint(List<NetTroopCardChange> troopCardChangeList, TroopType troopType, NTroopsNo troopsNo)
	{
		List<NCardInstance> deckList = GetDeckCardList(troopType, troopsNo);

		if (troopCardChangeList != null)
		{
			foreach (NetTroopCardChange cardChange in troopCardChangeList)
			{
				if (cardChange == null)
					continue;

				ApplyCardChange(deckList, FindCardInst(cardChange.src_card_seq), troopType, troopsNo, cardChange.dest_troop_pos);
			}
		}

		return GetBattlePoint(deckList);
	}

	protected static void ApplyCardChange(List<NCardInstance> deckList, NCardInstance srcCardInst, TroopType troopType, NTroopsNo troopsNo, int destTroopPos)
	{
		if (srcCardInst == null)
			return;

		bool inDeck = deckList.Contains(srcCardInst);

		if (destTroopPos == 0)
		{
			deckList.Remove(srcCardInst);
			return;
		}

		if (inDeck == false)
		{
			NCardInstance destCardInst = deckList.Find(s => s.GetDeckSlotPos(troopType, troopsNo) == destTroopPos);
			if (destCardInst != null)
				deckList.Remove(destCardInst);

			deckList.Add(srcCardInst);
		}
	}

	#endregion
}
