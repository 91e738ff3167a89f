using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chat entry points: lines go to NChatDataManager for the chat windows, and broadcasts announce
/// the player's high-grade gains in the community channel.
/// </summary>
public class NChatManager : MonoBehaviour
{
	public static NChatManager sm_Instance = null;

	// The chat windows read the lines held by NChatDataManager through these.
	public List<tsChatData> m_ChatList = NChatDataManager.sm_ChatList;
	public List<tsChatData> m_GuildChatList = NChatDataManager.sm_GuildChatList;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected void OnDestroy()
	{
		sm_Instance = null;
	}

	// Logout drops every line.
	public void Clear()
	{
		NChatDataManager.Clear();
	}

	/// <summary>
	/// Adds a line to the guild channel when isGuild is set, otherwise to the community channel.
	/// </summary>
	public static void Add_Chat(tsChatData cd, bool isGuild)
	{
		NChatDataManager.AddChat(cd, isGuild);
	}

	/// <summary>
	/// Announces one gained card or item by its data index; way tells where it came from. None
	/// announces nothing.
	/// </summary>
	public static void Broadcast_Chat(NBroadcastChatWay way, NChatType type, int index)
	{
		if (way == NBroadcastChatWay.None || NDataManager.sm_Instance == null)
			return;

		string name = string.Empty;
		if (type == NChatType.GainCard)
		{
			NCardData cardData = NDataManager.sm_Instance.FindCardData(index);
			if (cardData == null)
				return;
			name = cardData.GetCardNameNS();
		}
		else if (type == NChatType.GainItem)
		{
			NItemData itemData = NDataManager.sm_Instance.FindItemData(index);
			if (itemData == null)
				return;
			name = itemData.GetItemNameNS();
		}
		else
		{
			return;
		}

		tsChatData cd = new tsChatData();
		cd.nick_name = NUserInstance.sm_Instance != null ? NUserInstance.sm_Instance.m_NickName : string.Empty;
		cd.chat_type = (byte)type;
		cd.get_type = (byte)way;
		cd.index = index;
		cd.chat = name;

		Add_Chat(cd, false);
	}

	public static void Broadcast_Chat(NBroadcastChatWay way, NChatType type, uint index)
	{
		Broadcast_Chat(way, type, (int)index);
	}

	/// <summary>
	/// Announces the cards and items among the rewards whose grade reaches the broadcast grade.
	/// </summary>
	public static void Broadcast_Chat(NBroadcastChatWay way, NetRewardData[] rewards)
	{
		if (rewards == null || NDataManager.sm_Instance == null)
			return;

		foreach (NetRewardData reward in rewards)
		{
			if (reward == null)
				continue;

			switch (reward.RewardReposit)
			{
				case NRewardReposit.CardInven:
					{
						NCardData cardData = NDataManager.sm_Instance.FindCardData(reward.RewardIndex);
						if (cardData != null && NConstantsCS.Chat.BROADCAST_HERO_GRADE <= cardData.m_InitGrade)
							Broadcast_Chat(way, NChatType.GainCard, cardData.m_CardIndex);
					}
					break;

				case NRewardReposit.ItemInven:
					{
						NItemData itemData = NDataManager.sm_Instance.FindItemData(reward.RewardIndex);
						if (itemData != null && NConstantsCS.Chat.BROADCAST_ITEM_GRADE <= itemData.m_ItemGrade)
							Broadcast_Chat(way, NChatType.GainItem, itemData.m_ItemIndex);
					}
					break;
			}
		}
	}
}
