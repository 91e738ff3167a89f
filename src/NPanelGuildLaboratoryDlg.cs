/*
 * Guild laboratory screen with tech and skill tabs. Each toggle shows the matching frame and asks
 * the guild inventory for that tab's data. When the request call returns false, the tab's panel is
 * refreshed at once. UpdateGuildLaboratoryDlg writes the guild level and gold into the header
 * labels.
 */
using UnityEngine;

public class NPanelGuildLaboratoryDlg : NGuiBase
{
	public static NPanelGuildLaboratoryDlg sm_Instance = null;

	[Header("Toggle Frame")]
	public GameObject[] m_FrameList;

	[Header("Guild Info")]
	public UILabel m_TxGuildLevel;
	public UILabel m_TxGuildGold;

	[Header("Guild Tech Panel")]
	public NGuildTechGui m_GuildTechGui;

	[Header("Guild Skill Panel")]
	public NGuildSkillGui m_GuildSkillGui;


    /// <summary>
    /// The enum's underlying values index m_FrameList, so Tech shows frame 0 and Skill shows frame
    /// 1.
    /// </summary>
    public enum NGuildLaboratoryMode
	{
		Tech,
		Skill,
	}

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		// Opens on the tech data. Unlike the toggle path, there is no null check on m_GuildTechGui
		// here.
		if (NGuildInven.sm_Instance != null)
		{
			if(NGuildInven.sm_Instance.Request_GuildLabInfo() == false)
				m_GuildTechGui.UpdateGuildTechGui();
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	public void UpdateGuildLaboratoryDlg()
	{
		if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null)
		{
			if(m_TxGuildLevel != null)
				m_TxGuildLevel.text = string.Format("Lv.{0}", NGuildInven.sm_Instance.MyGuildInst.Level);
			if(m_TxGuildGold != null)
				m_TxGuildGold.text = NUtil.GetMoneyString(NGuildInven.sm_Instance.MyGuildInst.Gold.ToString());
		}
	}

	/// <summary>
	/// Toggle events fire on both select and deselect, so only the toggle turning on switches the
	/// mode.
	/// </summary>
	public void OnToggle_GuildTech(UIToggle tg)
	{
		if (tg != null && tg.value == true)
			SetGuildLaboratoryMode(NGuildLaboratoryMode.Tech);
	}

	public void OnToggle_GuildSkill(UIToggle tg)
	{
		if (tg != null && tg.value == true)
			SetGuildLaboratoryMode(NGuildLaboratoryMode.Skill);
	}

    /// <summary>
    /// Activates only the frame whose index matches the mode and deactivates every other one,
    /// skipping null slots. It then requests that mode's data.
    /// </summary>
    void SetGuildLaboratoryMode(NGuildLaboratoryMode mode)
	{
		if (m_FrameList != null)
		{
			int idx = (int)mode;
			for (int i = 0; i < m_FrameList.Length; i++)
			{
				GameObject frame = m_FrameList[i];
				if (frame == null) continue;
				if (i == idx)
					frame.SetActive(true);
				else
					frame.SetActive(false);
			}
		}

		// 길드연구소 정보요청
		if (mode == NGuildLaboratoryMode.Tech)
		{
			if (m_GuildTechGui != null)
			{
				if(NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.Request_GuildLabInfo() == false)
					m_GuildTechGui.UpdateGuildTechGui();
			}
		}
		else if (mode == NGuildLaboratoryMode.Skill)
		{
			if (m_GuildSkillGui != null)
			{
				if(NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.Request_GuildSkillInfo() == false)
					m_GuildSkillGui.UpdateGuildSkillGui();
			}
		}
	}

	public void OnClick_OpenHelp()
	{
		if(NHelpInven.sm_Instance != null)
			NHelpInven.sm_Instance.OpenHelp(NHelpLeftTabType.Guild, 2);
	}
}
