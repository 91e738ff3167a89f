/*
 * Shows one guild-war history entry in a log row. Assigning GuildWarHistory builds a colored
 * two-part line, the entry's date followed by the nickname and damage placed in a localized
 * format, and writes it to the inherited label.
 */
using UnityEngine;

public class NGuildWarLogGui : NGuildLogObjGui {

	protected NetGuildWarHistory m_GuildWarHistory = null;
	
	public NetGuildWarHistory GuildWarHistory
	{
		get 
		{
			return m_GuildWarHistory;
		}
		set
		{
			m_GuildWarHistory = value;
			// Assigning null keeps the text that was shown before.
			if (m_GuildWarHistory != null)
			{
				UpdateGuildLogObjGui();
			}
		}
	}
	
	protected override void UpdateGuildLogObjGui()
	{
		if (m_GuildWarHistory == null)
			return;

        NGuildLogObjGui.LogLine logLine = GetLogString();
        if (logLine == null)
            return;
        string logString = logLine.GetString();

		if (m_TxLog != null)
        {
            UIWidget myWidget = GetComponent<UIWidget>();
            if (myWidget != null)
            {
                // The wrapping width follows the row's current widget width, so the row must be
                // sized before a history is assigned.
                m_TxLog.overflowWidth = myWidget.width;
            }
			m_TxLog.text = logString;
		}
	}

    protected override NGuildLogObjGui.LogLine GetLogString()
    {
        if (m_GuildWarHistory == null)
        {
            return null;
        }

        // 2014/03/09 10:12	닉네임 222
        NGuildLogObjGui.LogLine logLine = new NGuildLogObjGui.LogLine();
        logLine.AddWord(NUtil.GetDateTimeString(m_GuildWarHistory.reg_dt), "ffae00");
        NGuildLogObjGui.LogLine nextLine = logLine.Next;

        nextLine.m_Format = NUtil.Localize("Guild_War_HistoryLog_Format");
        nextLine.AddWord(m_GuildWarHistory.nick_name, "0000ff");
        nextLine.AddWord(m_GuildWarHistory.damage.ToString(), "ff0000");
        return logLine;
    }
}
