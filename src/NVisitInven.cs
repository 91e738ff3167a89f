using System;
using System.Collections.Generic;
using UnityEngine;
using WebPacket;

/// <summary>
/// The other user being visited (or challenged to a friendly match): who it is, how the visit
/// started and that user's cards.
/// </summary>
public class NVisitInven : MonoBehaviour
{
	public enum From
	{
		Visit,		// 친구/유저 방문
		PvpHOF,		// 명예의 전당
	}

	public static NVisitInven sm_Instance = null;

	[HideInInspector]
	public NetFriendInfo m_FriendInfo = null;

	protected NTroopDic m_TroopDic = new NTroopDic();

	public From FromMode { get; set; }

	/// <summary>
	/// The friend picked for a friendly match from the friend list.
	/// </summary>
	public NFriendInstance PvpFriendInst { get; set; }

	public NTroopDic TroopDic
	{
		get { return m_TroopDic; }
	}

	private void Awake()
	{
		sm_Instance = this;
	}

	private void OnDestroy()
	{
		sm_Instance = null;
	}

	public void SetFriendInfo(NetFriendInfo friendInfo)
	{
		m_FriendInfo = friendInfo;
	}

	/// <summary>
	/// Takes in a visit reply: the user, and the cards with the items they wear.
	/// </summary>
	public void UpdateVisitInfo(Visit.Response response, TroopType troopType)
	{
		if (response == null)
			return;

		SetFriendInfo(response.friendInfo);

		m_TroopDic.Clear();
		if (response.CardList == null)
			return;

		for (int i = 0; i < response.CardList.Count; i++)
		{
			NetCardInfo netCardInfo = response.CardList[i];
			if (netCardInfo == null)
				continue;

			NCardInfo cardInfo = NCardInfo.ConverToNCardInfo(netCardInfo);
			if (response.ItemList != null)
			{
				List<NetItemInfo> items = response.ItemList.FindAll(s => s != null && s.card_seq == cardInfo.card_seq);
				cardInfo.equip_items = NItemInfo.ConverToNItemInfoList(items);
			}
			PlaceCard(cardInfo, troopType, i);
		}
	}

	/// <summary>
	/// The deck of that troop, in slot order.
	/// </summary>
	public void SetTroop(TroopType troopType, List<NetCardInfo> deck)
	{
		m_TroopDic.Clear();
		if (deck == null)
			return;

		for (int i = 0; i < deck.Count; i++)
		{
			if (deck[i] == null)
				continue;

			PlaceCard(NCardInfo.ConverToNCardInfo(deck[i]), troopType, i);
		}
	}

	/// <summary>
	/// A card that comes without a place in the troop gets the slot of its order in the list.
	/// </summary>
	void PlaceCard(NCardInfo cardInfo, TroopType troopType, int order)
	{
		if (cardInfo.FindCardTroopInfo(troopType) == null)
			cardInfo.SetDeckSlotPos(troopType, NTroopsNo.TroopsNo_1, (byte)(order + 1));

		m_TroopDic.PlacementCard(cardInfo);
	}

	/// <summary>
	/// Starts the friendly match against the friend picked in the friend list.
	/// </summary>
	public void StartPvpGameWidhFriend()
	{
		if (PvpFriendInst == null || NStageInstance.sm_Instance == null)
			return;

		NetFriendInfo friendInfo = new NetFriendInfo();
		friendInfo.user_seq = PvpFriendInst.friend_id;
		friendInfo.nick_name = PvpFriendInst.friend_name;
		friendInfo.user_exp = PvpFriendInst.friend_user_exp;
		friendInfo.master_card_index = (uint)PvpFriendInst.friend_leader;
		SetFriendInfo(friendInfo);

		NStageInstance.sm_Instance.SendStartPvpGameWithFriend();
	}
}
