/*
 * Shows the gold cost, research time and help text for raising one guild laboratory to its next
 * level, and requests that upgrade on click. Setting GuildLabInfo and Start both refresh the
 * labels. Costs and times come from the guild inventory's per-lab-type lookups for labLevel + 1.
 * OnClick_GuildTeckDevelop checks guild gold first and shows the shortfall if gold is short;
 * otherwise it starts the session coroutine and closes.
 */
using UnityEngine;
using System;

public class NPanelGuildTechDevelopDlg : NGuiBase
{
	public static NPanelGuildTechDevelopDlg	sm_Instance = null;

	public UISprite		m_SpTechPic;

	public UILabel		m_TxDevelopHelp;
	public UILabel		m_TxDevelopTime;
	public UILabel		m_TxGuildGold;




	protected NetGuildLabInfo m_GuildLabInfo;

	public NetGuildLabInfo		GuildLabInfo
	{
		get { return m_GuildLabInfo; }
		set
		{
			m_GuildLabInfo = value;



			UpdateGuildTechDevelopDlg();
		}
	}



	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		UpdateGuildTechDevelopDlg();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		sm_Instance = null;
	}


	private void UpdateGuildTechDevelopDlg()
	{
		if (m_GuildLabInfo == null)
			return;

		int nextLevel = m_GuildLabInfo.labLevel + 1;

		
		if (m_SpTechPic != null)
		{
			// The sprite name is the lab type's enum name, so the atlas needs a sprite named after
			// each lab type.
			m_SpTechPic.spriteName = m_GuildLabInfo.labType.ToString();
		}
		


		if (m_TxGuildGold != null)
		{
			uint ngold = NGuildInven.GuildLabResearchGold(m_GuildLabInfo.labType, (ushort)nextLevel);
			m_TxGuildGold.text = NUtil.GetMoneyString(ngold.ToString());
		}

		if (m_TxDevelopTime != null)
		{
			// Used as minutes in the TimeSpan below; for example, 150 shows as 2 hours 30 minutes.
			int hour = NGuildInven.GuildLabResearchTime(m_GuildLabInfo.labType, (ushort)nextLevel);

			System.TimeSpan timeSpan = new System.TimeSpan(0, hour, 0);
			m_TxDevelopTime.text = NUtil.GetTimeString(timeSpan);
		}

		if (m_TxDevelopHelp != null)
		{
			string strMessage = string.Format(NUtil.Localize("Fomat_Guild_Develop_Up"), m_GuildLabInfo.labLevel + 1, NUtil.Localize(string.Format("GuildLaboratory_{0}", m_GuildLabInfo.labType.ToString()))); 
			m_TxDevelopHelp.text = strMessage;
		}
	}















	//------------ ClickEvent ------------//


	//! 연구소 레벨 업
	public void OnClick_GuildTeckDevelop()
	{
		if (m_GuildLabInfo == null)
			return;
				
		// 확인메세지 관련 //
		if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null)
		{
			int nextLevel = m_GuildLabInfo.labLevel + 1;
			
			uint ngold = NGuildInven.GuildLabResearchGold(m_GuildLabInfo.labType, (ushort)nextLevel);
			// Skipped when the guild inventory or guild is not loaded. A cost of 1000 against 400
			// gold reports 600 missing and keeps the dialog open.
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
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildLabResearch(m_GuildLabInfo.labType, (ushort)(m_GuildLabInfo.labLevel+1)));
		}

		OnClick_Close();
	}
}
