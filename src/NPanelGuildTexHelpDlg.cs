/*
 * Shows the guild's current tax rate and gold, filled once in Start, and offers a button that
 * opens the tax-change dialog. OnClick_GuildTexEdit pushes that dialog only if none is open yet,
 * and closes this dialog in either case.
 */
using UnityEngine;

public class NPanelGuildTexHelpDlg : NGuiBase
{
	public static NPanelGuildTexHelpDlg	sm_Instance;
	

	public UILabel		m_GuildTex;
	public UILabel		m_GuildGold;

	
	#region Monobehaviour methods

	private void Awake()
	{
		sm_Instance = this;
	}
	
	protected override void Start()
	{
		base.Start();
		
		UpdateGuildTexHelpDlg();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		sm_Instance = null;
	}
	#endregion //Monobehaviour methods



	#region UpdateGui
	private void UpdateGuildTexHelpDlg()
	{
		NGuildInstance myGuild = null;

		if (NGuildInven.sm_Instance != null)
		{
			myGuild = NGuildInven.sm_Instance.MyGuildInst;
		}

		// Without loaded guild data, the labels keep their prefab text.
		if (myGuild == null)
			return;


		if (m_GuildTex != null)
		{
			m_GuildTex.text = myGuild.TaxRatio.ToString() + "%";
		}

		if (m_GuildGold != null)
		{
			m_GuildGold.text = myGuild.Gold.ToString();	
		}
	}
	#endregion //Gui





	#region ClickEvent

	//! 세금변경
	public void OnClick_GuildTexEdit()
	{
		if (NPanelGuildTexDlg.sm_Instance == null)
		{
			if (NGuildManager.sm_Instance != null)
			{
				NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildTexDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
			}
		}

		OnClick_Close();
	}

	#endregion //ClickEvent

}
