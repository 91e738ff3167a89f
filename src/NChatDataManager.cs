using System.Collections.Generic;

/// <summary>
/// Chat lines kept for the chat windows: the community channel and the guild channel, each
/// capped at MAX_CHAT_COUNT lines, oldest dropped first.
/// </summary>
public static class NChatDataManager
{
	public const int MAX_CHAT_COUNT = 50;

	public static readonly List<tsChatData> sm_ChatList = new List<tsChatData>();
	public static readonly List<tsChatData> sm_GuildChatList = new List<tsChatData>();

	public static void AddChat(tsChatData cd, bool isGuild)
	{
		if (cd == null)
			return;

		List<tsChatData> list = isGuild ? sm_GuildChatList : sm_ChatList;
		list.Add(cd);

		while (list.Count > MAX_CHAT_COUNT)
			list.RemoveAt(0);
	}

	public static void Clear()
	{
		sm_ChatList.Clear();
		sm_GuildChatList.Clear();
	}
}
