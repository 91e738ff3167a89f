using UnityEngine;
using Nettention.Proud;

/// <summary>
/// The two chat links over ProudNet: the community chat and the guild chat. NSession picks the
/// server of each (CommunityServerIP, ChatGuildServerIP); Connect_ChatCommunity and
/// Connect_ChatGuild connect to it and log on with the session key, the guild link into the room
/// of the player's guild. sm_Instance is set in Awake and cleared in OnDestroy.
/// </summary>
public class NetManager : MonoBehaviour
{
	public static NetManager sm_Instance = null;

	private NetClient m_CommunityClient = new NetClient();
	private NetClient m_GuildClient = new NetClient();
	private ChatC2S.Proxy m_CommunityProxy = new ChatC2S.Proxy();
	private ChatC2S.Proxy m_GuildProxy = new ChatC2S.Proxy();

	void Awake()
	{
		sm_Instance = this;
		m_CommunityClient.AttachProxy(m_CommunityProxy);
		m_GuildClient.AttachProxy(m_GuildProxy);
	}

	void OnDestroy()
	{
		Disconnect();
		DisconnectGuild();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	public bool IsConnect
	{
		get { return m_CommunityClient.IsConnected(); }
	}

	public bool IsConnect_Guild
	{
		get { return m_GuildClient.IsConnected(); }
	}

	/// <summary>
	/// Does nothing while connected or before a community server is chosen.
	/// </summary>
	public void Connect_ChatCommunity()
	{
		if (NSession.sm_Session == null || IsConnect)
			return;

		string ip = NSession.sm_Session.CommunityServerIP;
		if (string.IsNullOrEmpty(ip))
			return;

		if (m_CommunityClient.Connect(ip, NSession.sm_Session.CommunityServerPort))
		{
			m_CommunityProxy.RequestLogon(HostID.HostID_Server, new RmiContext(true), NApplication.m_Cookie, 0, NSession.sm_Session.SessoinKey);
		}
	}

	/// <summary>
	/// Does nothing while connected, outside a guild or before a guild chat server is chosen.
	/// The room is the guild's sequence.
	/// </summary>
	public void Connect_ChatGuild()
	{
		if (NSession.sm_Session == null || IsConnect_Guild)
			return;
		if (NGuildInven.sm_Instance == null || NGuildInven.sm_Instance.ExistGuild == false)
			return;

		string ip = NSession.sm_Session.ChatGuildServerIP;
		if (string.IsNullOrEmpty(ip))
			return;

		if (m_GuildClient.Connect(ip, NSession.sm_Session.GuildServerPort))
		{
			m_GuildProxy.RequestLogon(HostID.HostID_Server, new RmiContext(true), NApplication.m_Cookie, (long)NGuildInven.sm_Instance.GuildSeq, NSession.sm_Session.SessoinKey);
		}
	}

	public void Disconnect()
	{
		m_CommunityClient.Disconnect();
	}

	public void DisconnectGuild()
	{
		m_GuildClient.Disconnect();
	}

	/// <summary>
	/// Sends a chat line of the player on the guild channel when isGuild is set, otherwise on the
	/// community channel; nothing while that channel is not connected.
	/// </summary>
	public void RequestChat(string chat, bool isGuild)
	{
		if (isGuild ? IsConnect_Guild == false : IsConnect == false)
			return;

		NUserInstance user = NUserInstance.sm_Instance;
		int cardIndex = (user != null && user.MasterCardInst != null) ? (int)user.MasterCardInst.m_CardIndex : 0;
		ChatC2S.Proxy proxy = isGuild ? m_GuildProxy : m_CommunityProxy;
		proxy.RequestChat(HostID.HostID_Server, new RmiContext(true), user != null ? user.m_NickName : string.Empty,
			(byte)(isGuild ? NChatType.Guild : NChatType.Normal), (byte)NBroadcastChatWay.None, chat, 0,
			NConfigManager.LastSessionKey, cardIndex, NSession.sm_Session.GetServerTimeNow().ToString("yyyy-MM-dd HH:mm:ss"));
	}

	/// <summary>
	/// Tells the guild chat that a member was expelled, so the server drops them from the room.
	/// </summary>
	public void RequestUserDeportation(ulong deportation_user_seq)
	{
		if (IsConnect_Guild == false)
			return;

		m_GuildProxy.RequestUserDeportation(HostID.HostID_Server, new RmiContext(true), deportation_user_seq.ToString());
	}
}
