/*
 * Shows the gold cost, research time and help text for raising one guild skill to its next level,
 * and starts that research on click. Both assigning GuildSkillInfo and Start refresh the labels
 * from the skill's data-table entry, so the dialog can be filled before or after it becomes
 * active. OnClick_EnhanceSkill repeats the cost lookup. It stops with a shortfall message when
 * guild gold is too low; otherwise it starts the session coroutine and closes the dialog.
 */
using UnityEngine;

public class NPanelGuildSkillDevelopDlg : NGuiBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other code can reach the open dialog or check
	/// whether one exists.
	/// </summary>
	public static NPanelGuildSkillDevelopDlg	sm_Instance = null;


	protected NetGuildSkillInfo m_GuildSkillInfo;

	public NetGuildSkillInfo GuildSkillInfo
	{
		get { return m_GuildSkillInfo; }
		set
		{
			m_GuildSkillInfo = value;

			UpdateGuildSkillDevelopDlg();
		}
	}



	public UISprite			m_SpSkillPic;

	public UILabel			m_TxDevelopHelp;
	public UILabel			m_TxDevelopTime;
	public UILabel			m_TxGuildGold;




	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		UpdateGuildSkillDevelopDlg();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		sm_Instance = null;
	}


	/// <summary>
	/// Does nothing until both the net info and its data-table entry exist; each label is optional
	/// and is skipped when unassigned.
	/// </summary>
	private void UpdateGuildSkillDevelopDlg()
	{
		if (m_GuildSkillInfo == null)
			return;

		NGuildSkillData skillInfo = NDataManager.sm_Instance.FindGuildSkillData((int)m_GuildSkillInfo.skillSeq);
		if (skillInfo == null)
			return;

		// Cost and time are for the level being researched: a skill at level 3 shows the level-4
		// values.
		int nextLevel = m_GuildSkillInfo.skillLevel + 1;

		
		if (m_SpSkillPic != null)
		{
			m_SpSkillPic.spriteName = NGuildInven.GetSkillSpriteName(skillInfo.m_GuildSkillType);
		}
		
		if (m_TxGuildGold != null)
		{
			uint ngold = NGuildInven.GetResearch_SkillGold((ushort)nextLevel);
			m_TxGuildGold.text = NUtil.GetMoneyString(ngold.ToString());
			
		}

		if (m_TxDevelopTime != null)
		{
			int hour = 0;
			// The returned value is passed as the minutes argument of TimeSpan(hours, minutes,
			// seconds), so 90 shows as 1 hour 30 minutes.
			hour = NGuildInven.GetResearch_SkillMin(nextLevel);
			
			System.TimeSpan timeSpan = new System.TimeSpan(0, hour, 0);
			m_TxDevelopTime.text = NUtil.GetTimeString(timeSpan);
		}


		if (m_TxDevelopHelp != null)
		{
			string strMessage = string.Format(NUtil.Localize("Fomat_Guild_Skill_Up"), m_GuildSkillInfo.skillLevel + 1, NUtil.Localize(string.Format("LAB_SKILL_{0}", skillInfo.m_GuildSkillType.ToString()))); 
			m_TxDevelopHelp.text = strMessage;
		}
	}




	//------------ ClickEvent ------------//



	//! 각종 스킬 업그레이드
	public void OnClick_EnhanceSkill()
	{
		if (m_GuildSkillInfo == null)
			return;

		NGuildSkillData skillInfo = NDataManager.sm_Instance.FindGuildSkillData((int)m_GuildSkillInfo.skillSeq);
		if (skillInfo == null)
			return;

		
		// 확인메세지 관련 //
		if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null)
		{
			int nextLevel = m_GuildSkillInfo.skillLevel + 1;

			uint ngold = NGuildInven.GetResearch_SkillGold((ushort)nextLevel);
			// Runs only when the guild inventory and guild are loaded; otherwise the request goes
			// out without this check. A cost of 500 against 320 gold reports 180 missing and keeps
			// the dialog open.
			if (ngold > NGuildInven.sm_Instance.MyGuildInst.Gold)
			{	// 골드 부족
				ulong nMoneyStep = ngold - NGuildInven.sm_Instance.MyGuildInst.Gold;
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("Guild_ShotGold"), NUtil.GetMoneyString(nMoneyStep.ToString())));
				return;
			}
		}
		//---------------------//

		if (NSession.sm_Session)
		{
			// The requested level is again current level + 1, matching the cost just checked.
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildSkillResearch(m_GuildSkillInfo.skillSeq, (ushort)(m_GuildSkillInfo.skillLevel+1)));
		}

		OnClick_Close();
	}
}
