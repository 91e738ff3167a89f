/*
 * One row of the guild log. Assigning GuildHistory builds a LogLine from the entry and writes its
 * text to m_TxLog; clicking the row rebuilds the same text for a message box. GetLogString splits
 * History_Data on commas and, for each Sub_Cd, picks which fields become words. A localized format
 * string then places those words. LogLine chains lines through Next and wraps each word in an NGUI
 * color tag when it has a hex value.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGuildLogObjGui : MonoBehaviour
{
	// member val
	protected NetGuildHistory m_GuildHistory;
	/// <summary>
	/// Assigning null stores null without a refresh, so the label keeps its previous text.
	/// </summary>
	public NetGuildHistory GuildHistory { get{ return m_GuildHistory; } set{ m_GuildHistory = value; if(m_GuildHistory!=null){UpdateGuildLogObjGui();} } }
	
	public UILabel m_TxLog;
	
	// Use this for initialization
	void Start () 
	{
	
	}

	/// <summary>
	/// Returns 0 for a null array, an index past the end or an empty entry, so missing fields read
	/// as 0; a non-numeric entry still reaches Convert.ToInt32, which throws FormatException.
	/// </summary>
	private int GetInt(string[] array, int index)
	{
		if (array != null && array.Length > index && !string.IsNullOrEmpty(array[index]))
		{
			return System.Convert.ToInt32(array[index]);
		}
		return 0;
	}

	/// <summary>
	/// Uses the same bounds rules as GetInt; a missing or empty field comes back as string.Empty,
	/// so a short History_Data yields blank words rather than an exception.
	/// </summary>
	private string GetString(string[] array, int index)
	{
		if (array != null && array.Length > index && !string.IsNullOrEmpty(array[index]))
		{
			return array[index];
		}
		return string.Empty;
	}

	protected virtual void UpdateGuildLogObjGui()
	{
		if( m_GuildHistory == null )
			return;
		
		LogLine logLine = GetLogString();
		if (logLine == null)
			return;
		
		string llogStr = logLine.GetString();

		if( m_TxLog != null )
		{
			UIWidget thisWidget = GetComponent<UIWidget>();
			if( thisWidget != null )
			{
				// Sets the label's overflowWidth to the row widget's width before the text is
				// assigned.
				m_TxLog.overflowWidth = thisWidget.width;
			}

			m_TxLog.text = llogStr;
		}
	}

	/// <summary>
	/// Splits "name,value": "A,3" gives name1 "A" and iValue 3. A missing or non-numeric second
	/// field leaves iValue at 0, because TryParse writes 0 on failure.
	/// </summary>
	void SplitHistoryData( string str, out string name1, out int iValue )
	{
		name1 = string.Empty;
		iValue = 0;

		string[] resValue = str.Split(',');
		if( resValue.Length > 0 )
		{
			name1 = resValue[0];
		}
		if( resValue.Length > 1 )
		{
			int.TryParse( resValue[1], out iValue );
		}
	}

	/// <summary>
	/// Three-field form: "A,B,7" gives "A", "B" and 7; any absent field stays empty or 0.
	/// </summary>
	void SplitHistoryData( string str, out string name1, out string name2, out int iValue )
	{
		name1 = string.Empty;
		name2 = string.Empty;
		iValue = 0;
		
		string[] resValue = str.Split(',');
		if( resValue.Length > 0 )
			name1 = resValue[0];
		if( resValue.Length > 1 )
			name2 = resValue[1];
		if( resValue.Length > 2 )
			int.TryParse( resValue[2], out iValue );
	}

	/// <summary>
	/// Returns null when there is no entry or Sub_Cd matches no case, so callers then show nothing
	/// new.
	/// </summary>
	protected virtual LogLine GetLogString()
	{
		if (m_GuildHistory == null)
			return null;

		string[] resValue = null;
		// An empty History_Data leaves resValue null, and every GetString and GetInt call below
		// then yields empty or 0.
		if (string.IsNullOrEmpty(m_GuildHistory.History_Data) == false)
		{
			resValue = m_GuildHistory.History_Data.Split(',');
		}

		LogLine retLine = new LogLine();
		// The first line holds only the registration time as a colored word and has no format, so
		// it renders on its own.
		retLine.AddWord(NUtil.GetDateTimeString(m_GuildHistory.reg_time), "ffae00");
		LogLine nextLine = retLine.Next;
		// The second line's format key is "Fomat_" followed by the numeric Sub_Cd. Its
		// placeholders follow the order of the AddWord calls below, so {0} takes the first word
		// added.
		nextLine.m_Format = NUtil.Localize(string.Format("Fomat_{0}", m_GuildHistory.Sub_Cd.ToString()));
		switch (m_GuildHistory.Sub_Cd)
		{
		case NGuildHistory.Guild_History_Tax_Change:
		case NGuildHistory.Guild_History_Create:
		case NGuildHistory.Guild_History_Join_Public:
		case NGuildHistory.Guild_History_Secede:
		case NGuildHistory.Guild_History_Member_Deportation:
		case NGuildHistory.Guild_History_Join_Req_Accept:
			{
				string userNick = GetString(resValue, 0);
				nextLine.AddWord(userNick, "00ff00");
			}
			break;

		// Field 1 is cast to NGuildGrade, and the enum name builds the label key: "A,2" shows A
		// followed by the localized name of grade 2.
		case NGuildHistory.Guild_History_Member_Grade_Change:
			{
				string userNick = GetString(resValue, 0);
				int iGrade = GetInt(resValue, 1);
				NGuildGrade eGrade = ((NGuildGrade)iGrade);
				string gradeName = NUtil.Localize("Label_Guild_" + eGrade.ToString());

				nextLine.AddWord(userNick, string.Empty);
				nextLine.AddWord(gradeName, "ff0000");
			}
			break;
		// The fields are read as two nicks and a gold amount: "A,B,500" adds A, B and 500 in that
		// order.
		case NGuildHistory.Guild_History_Gold_Send:
			{
				string userNick = GetString(resValue, 0);
				string otherNick = GetString(resValue, 1);
				int iGold = GetInt(resValue, 2);
				nextLine.AddWord(userNick, string.Empty);
				nextLine.AddWord(otherNick, string.Empty);
				nextLine.AddWord(iGold.ToString(), "ffd800");
			}
			break;

		// The words go in nick, level, laboratory order, which differs from the field order of
		// nick, type, level.
		case NGuildHistory.Guild_History_Lab_Research:
			{
				string userNick = GetString(resValue, 0);
				int itype = GetInt(resValue, 1);
				NGuildLaboratory labType = (NGuildLaboratory)itype;
				string laboratoryName = NUtil.Localize(string.Format("GuildLaboratory_{0}", labType.ToString()));
				int glevel = GetInt(resValue, 2);
				nextLine.AddWord(userNick, string.Empty);
				nextLine.AddWord(glevel.ToString(), string.Empty);
				nextLine.AddWord(laboratoryName, string.Empty);
			}
			break;

		case NGuildHistory.Guild_Histroy_Lab_Research_Assist:
			{
				string userNick = GetString(resValue, 0);
				int itype = GetInt(resValue, 1);
				NGuildLaboratory labType = (NGuildLaboratory)itype;
				string laboratoryName = NUtil.Localize(string.Format("GuildLaboratory_{0}", labType.ToString()));
				int assistFace = GetInt(resValue, 2);
				nextLine.AddWord(userNick, string.Empty);
				nextLine.AddWord(laboratoryName, string.Empty);
				nextLine.AddWord(assistFace.ToString(), "ff0000");
			}
			break;

		// There is no user nick here; field 0 is the laboratory type and field 1 the level.
		case NGuildHistory.Guild_History_Lab_Research_Clear:
			{
				int itype = GetInt(resValue, 0);
				NGuildLaboratory labType = (NGuildLaboratory)itype;
				int glevel = GetInt(resValue, 1);

				string laboratoryName = NUtil.Localize(string.Format("GuildLaboratory_{0}", labType.ToString()));

				nextLine.AddWord(glevel.ToString(), string.Empty);
				nextLine.AddWord(laboratoryName, string.Empty);
			}
			break;

		case NGuildHistory.Guild_History_Skill_Research: // 길드 기술 개발 시작
			{
				string userNick = GetString(resValue, 0);
				int nId = GetInt(resValue, 1);
				int iLevel = GetInt(resValue, 2);

				string GuildskillStr = string.Empty;
				// If the data manager or the skill entry is missing, the skill word stays empty
				// but is still added, so later placeholders keep their positions.
				if (NDataManager.sm_Instance != null)
				{
					NGuildSkillData guildSkillData = NDataManager.sm_Instance.FindGuildSkillData(nId);
					if (guildSkillData != null)
					{
						GuildskillStr = NUtil.Localize(string.Format("LAB_SKILL_{0}", guildSkillData.m_GuildSkillType.ToString()));
					}
				}

				nextLine.AddWord(userNick, string.Empty);
				nextLine.AddWord(iLevel.ToString(), string.Empty);
				nextLine.AddWord(GuildskillStr, string.Empty);
			}
			break;

		case NGuildHistory.Guild_Histroy_Skill_Research_Assist: // 길드 기술 개발 길들원 기여
			{
				string userNick = GetString(resValue, 0);
				int nId = GetInt(resValue, 1);
				int assistFace = GetInt(resValue, 2);
				string GuildskillStr = string.Empty;
				if (NDataManager.sm_Instance != null)
				{
					NGuildSkillData guildSkillData = NDataManager.sm_Instance.FindGuildSkillData(nId);
					if (guildSkillData != null)
					{
						GuildskillStr = NUtil.Localize(string.Format("LAB_SKILL_{0}", guildSkillData.m_GuildSkillType.ToString()));
					}
				}
				nextLine.AddWord(userNick, string.Empty);
				nextLine.AddWord(GuildskillStr, string.Empty);
				nextLine.AddWord( assistFace.ToString(), "ff0000");
			}
			break;

		case NGuildHistory.Guild_History_Skill_Research_Clear: // 길드 기술 개발 완료
			{
				int nId = GetInt(resValue, 0);
				int iLevel = GetInt(resValue, 1);
				
				string GuildskillStr = string.Empty;
				if (NDataManager.sm_Instance != null)
				{
					NGuildSkillData guildSkillData = NDataManager.sm_Instance.FindGuildSkillData(nId);
					if (guildSkillData != null)
					{
						GuildskillStr = NUtil.Localize(string.Format("LAB_SKILL_{0}", guildSkillData.m_GuildSkillType.ToString()));
					}
				}
				
				nextLine.AddWord(iLevel.ToString(), string.Empty);
				nextLine.AddWord(GuildskillStr, string.Empty);
			}
			break;

		// The item name and grade color come from the item data. If it is missing, both stay empty
		// and the word renders without a color tag.
		case NGuildHistory.Guild_History_inven_Add:
			{
				string userNick = GetString(resValue, 0);
				int itemCode = GetInt(resValue, 1);
				int iCount = GetInt(resValue, 2);

				string itemName = string.Empty;
				string itemColorHex = string.Empty;
				if (NDataManager.sm_Instance != null)
				{
					NItemData itemData = NDataManager.sm_Instance.FindItemData(itemCode);
					if (itemData != null)
					{
						itemName = itemData.GetItemNameNS();
						Color itemColor = itemData.GetItemGradeColor();
						itemColorHex = NUtil.ToRGBHex(itemColor);
					}
				}
				
				nextLine.AddWord(userNick, string.Empty);
				nextLine.AddWord(itemName, itemColorHex);
				nextLine.AddWord(iCount.ToString(), string.Empty);
			}
			break;

		// This case has four fields; field 1 is shown as-is between the nick and the item.
		case NGuildHistory.Guild_History_inven_Out:
			{
				string userNick = GetString(resValue, 0);
				string effectName = GetString(resValue, 1);
				int itemCode = GetInt(resValue, 2);
				int iCount = GetInt(resValue, 3);
				
				string itemName = string.Empty;
				string itemColorHex = string.Empty;
				if (NDataManager.sm_Instance != null)
				{
					NItemData itemData = NDataManager.sm_Instance.FindItemData(itemCode);
					if (itemData != null)
					{
						itemName = itemData.GetItemNameNS();
						Color itemColor = itemData.GetItemGradeColor();
						itemColorHex = NUtil.ToRGBHex(itemColor);
					}
				}
				nextLine.AddWord(userNick, string.Empty);
				nextLine.AddWord(effectName, string.Empty);
				nextLine.AddWord(itemName, itemColorHex);
				nextLine.AddWord(iCount.ToString(), string.Empty);
			}
			break;

		// Shows only field 0 as a number.
		case NGuildHistory.Guild_History_Guild_War_Reward:
		case NGuildHistory.Guild_History_Guild_War_Match:
		case NGuildHistory.Guild_History_Guild_War_Match_Cancle:
			{
				int otherGuildSeq = GetInt(resValue, 0);
				nextLine.AddWord(otherGuildSeq.ToString(), string.Empty);
			}
			break;
		
		// An unknown code drops the whole entry, including the date line.
		default:
			return null;
		}

		return retLine;
	}
	
	/// <summary>
	/// Rebuilds the text from the entry instead of reading m_TxLog, so the box gets the full
	/// formatted log.
	/// </summary>
	public void OnClick_LogDetail()
	{
		LogLine logLine = GetLogString();
		if (logLine == null)
			return;

		NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Guild_Record"), logLine.GetString(), null, string.Empty);
	}

	/// <summary>
	/// A singly linked list of lines. Each line holds an optional format and its words, and
	/// GetString renders this line followed by every later one, joined by newlines.
	/// </summary>
	public class LogLine
	{
		public LogLine m_Next;
		public string m_Format = string.Empty;
		public List<LogWord> m_Words = new List<LogWord>();
		
		public void AddWord(string _text, string _hex = "")
		{
			LogWord word = new LogWord();
			word.text = _text;
			word.hex = _hex;
			m_Words.Add(word);
		}

		/// <summary>
		/// Without a format, non-null words are joined with single spaces. With a format, 1 to 5
		/// words go to string.Format, and 0 or more than 5 words leave this line empty. Example: a
		/// date word D, then a next line with format "{0} left" and a colored word N, gives
		/// "D\n[hex]N[ffffff] left".
		/// </summary>
		public string GetString()
		{
			string retString = string.Empty;
			if (string.IsNullOrEmpty(m_Format) == true)
			{
				for (int i = 0; i < m_Words.Count; i++)
				{
					if (m_Words[i] == null)
						continue;

					if (string.IsNullOrEmpty(retString) == true)
					{
						retString = m_Words[i].GetString();
					}
					else
					{
						retString = string.Format("{0} {1}", retString, m_Words[i].GetString());
					}
				}
			}
			else
			{
				switch (m_Words.Count)
				{
				case 1:
					retString = string.Format(m_Format, m_Words[0].GetString());
					break;
				case 2:
					retString = string.Format(m_Format, m_Words[0].GetString(), m_Words[1].GetString());
					break;
				case 3:
					retString = string.Format(m_Format, m_Words[0].GetString(), m_Words[1].GetString(), m_Words[2].GetString());
					break;
				case 4:
					retString = string.Format(m_Format, m_Words[0].GetString(), m_Words[1].GetString(), m_Words[2].GetString(), m_Words[3].GetString());
					break;
				case 5:
					retString = string.Format(m_Format, m_Words[0].GetString(), m_Words[1].GetString(), m_Words[2].GetString(), m_Words[3].GetString(), m_Words[4].GetString());
					break;
				}
			}

			if (m_Next != null)
			{
				retString = string.Format("{0}\n{1}", retString, m_Next.GetString());
			}

			return retString;
		}

		/// <summary>
		/// Creates the next line on first access, so each read returns the same line, and the chain
		/// grows by at most one line.
		/// </summary>
		public LogLine Next
		{
			get
			{
				if (m_Next == null)
				{
					m_Next = new LogLine();
				}
				return m_Next;
			}
		}

		public class LogWord
		{
			public string text;
			public string hex;

			/// <summary>
			/// An empty hex returns the plain text; otherwise the text is wrapped as
			/// [hex]text[ffffff], NGUI's inline color markup.
			/// </summary>
			public string GetString()
			{
				if (string.IsNullOrEmpty(hex) == true)
				{
					return text;
				}
				else
				{
					return string.Format("[{0}]{1}[ffffff]", hex, text);
				}
			}
		}
	}
}
