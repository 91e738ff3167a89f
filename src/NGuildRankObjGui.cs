/*
 * Fills one ranking row with guild-war figures from m_GuildInfo. These are rank, MMR, LP, win,
 * lose and draw counts, a combined record and streaks. Each label is optional and skipped when
 * unset. The base class's UpdateGuildSRObjGui runs last for the fields it handles.
 */
using UnityEngine;

public class NGuildRankObjGui : NGuildSRObjectGui
{
	private int m_GuildRank;
	public UILabel m_TxGuildRank;
	public UILabel m_WarRank;
	public UILabel m_WarMMR;
	public UILabel m_WarLP;
	public UILabel m_WarWin;
	public UILabel m_WarLose;
	public UILabel m_WarDraw;
	public UILabel m_WarRecord;
	public UILabel m_WarSuccessiveWin;
	public UILabel m_WarSuccessiveLose;
	// Use this for initialization
	protected override void Start()
	{
		base.Start();
	}
	
	public override void UpdateGuildSRObjGui()
	{
		if( m_TxGuildRank != null )
		{
			// m_GuildRank is taken from the guild info before the text is formatted.
			m_GuildRank = (int)m_GuildInfo.guild_war_rank;
			// For example, a war rank of 3 is passed to the Format_Rankings pattern as 3.
			m_TxGuildRank.text = string.Format(NUtil.Localize("Format_Rankings"), m_GuildRank);
		}

		if (m_WarRank != null)
		{
			m_WarRank.text = m_GuildInfo.guild_war_rank.ToString();
		}

		if (m_WarMMR != null)
		{
			m_WarMMR.text = m_GuildInfo.guild_war_mmr.ToString();
		}

		if (m_WarLP != null)
		{
			m_WarLP.text = m_GuildInfo.guild_war_lp.ToString();
		}

		if (m_WarWin != null)
		{
			m_WarWin.text = m_GuildInfo.guild_war_win_count.ToString();
		}
		
		if (m_WarLose != null)
		{
			m_WarLose.text = m_GuildInfo.guild_war_lose_count.ToString();
		}

		if (m_WarDraw != null)
		{
			m_WarDraw.text = m_GuildInfo.guild_war_draw_count.ToString();
		}

		if (m_WarRecord != null)
		{
			// The record pattern receives win, draw and lose in that order.
			m_WarRecord.text = string.Format(NUtil.Localize("Record_WinDrawLose"), 
				m_GuildInfo.guild_war_win_count, 
			    m_GuildInfo.guild_war_draw_count, 
				m_GuildInfo.guild_war_lose_count);
		}

		if (m_WarSuccessiveWin != null)
		{
			m_WarSuccessiveWin.text = m_GuildInfo.guild_war_successive_win_count.ToString();
		}

		if (m_WarSuccessiveLose != null)
		{
			m_WarSuccessiveLose.text = m_GuildInfo.guild_war_successive_lose_count.ToString();
		}

		// The base update runs after this row's own labels.
		base.UpdateGuildSRObjGui();
	}
}
