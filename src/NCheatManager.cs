using System;
using UnityEngine;

/// <summary>
/// Commander (staff) cheats. Commands go to the server through NSession.Process_Cheat; the reply
/// text is echoed to chat, and the client-side toggles it names are applied here.
/// </summary>
public class NCheatManager : MonoBehaviour
{
	public static NCheatManager sm_Instance = null;

	public const string CMD_GOD = "god";				// user side cannot die
	public const string CMD_ENEMY_GOD = "enemygod";	// enemy side cannot die

	protected bool m_GodUser = false;
	protected bool m_GodEnemy = false;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected void OnDestroy()
	{
		sm_Instance = null;
	}

	public bool IsGod(bool isUser)
	{
		return isUser ? m_GodUser : m_GodEnemy;
	}

	/// <summary>
	/// Handles the server's reply to a cheat: the reply is shown in chat, and a reply starting with
	/// a toggle command flips that toggle.
	/// </summary>
	public void RunCommand(string result)
	{
		if (string.IsNullOrEmpty(result))
			return;

		CheatLogChat(result, "CommanderBot");

		string[] tokens = result.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (tokens.Length == 0)
			return;

		switch (tokens[0].ToLower())
		{
			case CMD_GOD:
				m_GodUser = !m_GodUser;
				CheatLogChat(string.Format("{0} : {1}", CMD_GOD, m_GodUser), "CommanderBot");
				break;

			case CMD_ENEMY_GOD:
				m_GodEnemy = !m_GodEnemy;
				CheatLogChat(string.Format("{0} : {1}", CMD_ENEMY_GOD, m_GodEnemy), "CommanderBot");
				break;

			default:
				return;
		}

		RerunToggleCommand();
	}

	/// <summary>
	/// A new game resets its state, so the toggles still on are applied again.
	/// </summary>
	public void RerunToggleCommand()
	{
		if (NGameManager.sm_GameManager != null)
			NGameManager.sm_GameManager.IsGod = m_GodUser;
	}

	public void CheatLogChat(string message, string sender)
	{
		Debug.Log(string.Format("[{0}] {1}", sender, message));

		tsChatData cd = new tsChatData
		{
			chat = string.Format("[ff8080][{0}] {1}", sender, message),
			chat_type = (byte)NChatType.Notice
		};
		NChatManager.Add_Chat(cd, false);
	}
}
