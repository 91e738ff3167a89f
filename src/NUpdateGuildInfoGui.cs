using UnityEngine;

/// <summary>
/// Base of the panels that show one guild's info (name, master, level, members, rank, intro,
/// notice and emblem) from _BaseInfo. Subclasses set _BaseInfo and call UpdateGui_GuildInfomation.
/// </summary>
public class NUpdateGuildInfoGui : NGuiBase
{
	public UILabel		m_TxGuildName;
	public UILabel		m_TxMasterName;
	public UILabel		m_TxGuildLevel;
	public UILabel		m_TxMemberCount;
	public UILabel		m_TxRankPoint;
	public UILabel		m_TxRank;
	public UILabel		m_TxIntro;
	public UILabel		m_TxNotice;
	public NGuildMark	m_GuildMark;

	protected NetGuildInfo	_BaseInfo = null;

	protected override void Start()
	{
		base.Start();
		UpdateGui_GuildInfomation();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Without info every field is cleared and the emblem hidden.
	/// </summary>
	public virtual void UpdateGui_GuildInfomation()
	{
		NetGuildInfo info = _BaseInfo;

		if (m_TxGuildName != null)
			m_TxGuildName.text = info != null ? info.guild_name : string.Empty;
		if (m_TxMasterName != null)
			m_TxMasterName.text = info != null ? info.guild_master_nickname : string.Empty;
		if (m_TxGuildLevel != null)
			m_TxGuildLevel.text = info != null ? string.Format("Lv.{0}", NDataManager.GetGuildLevel(info.guild_exp)) : string.Empty;
		if (m_TxMemberCount != null)
			m_TxMemberCount.text = info != null ? string.Format("{0}/{1}", info.guild_membercnt, NGuildInven.GetLabAbility_Castle_MaxGuildMember(info.guild_castle_level)) : string.Empty;
		if (m_TxRankPoint != null)
			m_TxRankPoint.text = info != null ? info.rank_point.ToString() : string.Empty;
		// An unranked guild shows "-".
		if (m_TxRank != null)
			m_TxRank.text = info != null && info.rank > 0 ? info.rank.ToString() : "-";
		if (m_TxIntro != null)
			m_TxIntro.text = info != null ? info.guild_intro : string.Empty;
		if (m_TxNotice != null)
			m_TxNotice.text = info != null ? info.guild_notice : string.Empty;

		if (m_GuildMark != null)
		{
			if (info != null)
				m_GuildMark.InitGuildMark(new int[] { info.guild_mark_layer1, info.guild_mark_layer2 });
			else
				m_GuildMark.InitGuildMark();
		}
	}
}
