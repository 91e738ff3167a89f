using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Chat window: the lines of the community or the guild channel kept by the chat manager, and the
/// input whose send tap sends a line on the shown channel. It redraws whenever the shown channel
/// gets a new line.
/// </summary>
public class NChatWindowGui : NGuiBase
{
	public static NChatWindowGui	sm_Instance = null;

	public UILabel		m_TxChat;
	public UIToggle		m_TgGuild;
	public UIInput		m_InputChat;

	protected bool		m_GuildChannel = false;
	protected int		m_ShownCount = -1;
	protected tsChatData	m_ShownLast = null;

	protected virtual void Awake()
	{
		sm_Instance = this;
		if (m_InputChat != null)
			m_InputChat.characterLimit = NConstantsCS.Chat.MAX_CHAT_LENGTH;
	}

	protected override void Start()
	{
		base.Start();
		UpdateChatGui();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	List<tsChatData> GetChatList()
	{
		if (NChatManager.sm_Instance == null)
			return null;
		return m_GuildChannel ? NChatManager.sm_Instance.m_GuildChatList : NChatManager.sm_Instance.m_ChatList;
	}

	// The list is capped, so a new line shows as a changed count or a changed last line.
	protected virtual void Update()
	{
		List<tsChatData> list = GetChatList();
		int count = list != null ? list.Count : 0;
		tsChatData last = count > 0 ? list[count - 1] : null;

		if (count != m_ShownCount || last != m_ShownLast)
			UpdateChatGui();
	}

	public void OnToggle_Guild(UIToggle tg)
	{
		if (tg == null)
			return;

		m_GuildChannel = tg.value;
		UpdateChatGui();
	}

	/// <summary>
	/// Sends the typed line, censored, on the shown channel and empties the input. An empty line
	/// is not sent.
	/// </summary>
	public void OnClick_Send()
	{
		if (m_InputChat == null || string.IsNullOrEmpty(m_InputChat.value.Trim()) || NetManager.sm_Instance == null)
			return;

		string chat = m_InputChat.value;
		if (NBadWordManager.sm_Instance != null)
			chat = NBadWordManager.sm_Instance.CensorText(chat);

		NetManager.sm_Instance.RequestChat(chat, m_GuildChannel);
		m_InputChat.value = string.Empty;
	}

	/// <summary>
	/// Gains are shown with their source, notices and tips as they are, chat as "nick : line".
	/// </summary>
	public void UpdateChatGui()
	{
		List<tsChatData> list = GetChatList();
		m_ShownCount = list != null ? list.Count : 0;
		m_ShownLast = m_ShownCount > 0 ? list[m_ShownCount - 1] : null;

		if (m_TxChat == null)
			return;

		StringBuilder text = new StringBuilder();
		if (list != null)
		{
			foreach (tsChatData cd in list)
			{
				if (cd == null)
					continue;

				if (text.Length > 0)
					text.Append('\n');

				switch ((NChatType)cd.chat_type)
				{
					case NChatType.Tip:
					case NChatType.Notice:
						text.Append(cd.chat);
						break;
					default:
						text.AppendFormat("{0} : {1}", cd.nick_name, cd.chat);
						break;
				}
			}
		}

		m_TxChat.text = text.ToString();
	}
}
