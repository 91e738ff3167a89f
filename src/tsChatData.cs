/// <summary>
/// One chat line as the chat server sends it and the chat window shows it.
/// </summary>
public class tsChatData
{
	public string chat;
	public byte chat_type;			// NChatType
	public string nick_name;
	public byte get_type;			// NBroadcastChatWay
	public int index;
}
