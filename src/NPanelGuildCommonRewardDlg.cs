/*
 * Each reward button mirrors a ready flag of the guild inventory, and each click starts the
 * matching server request as a coroutine on the session. UpdateGui reads the flags only when
 * called, once at Start here, so after a flag changes UpdateGui must be called again for the
 * buttons to follow.
 */
using UnityEngine;

/// <summary>
/// Guild reward dialog: attendance, contribution and tax rewards, each claimable while the guild
/// inventory marks it as ready. Claimed rewards go to the mailbox.
/// </summary>
public class NPanelGuildCommonRewardDlg : NGuiBase
{
	public static NPanelGuildCommonRewardDlg	sm_Instance = null;

	public UIButton		m_BtnAttendReward;
	public UIButton		m_BtnContributivenessReward;
	public UIButton		m_BtnTaxReward;

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		UpdateGui();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// With no guild inventory all three flags stay false, so every reward button is disabled.
	/// </summary>
	public void UpdateGui()
	{
		bool attend = false;
		bool contributiveness = false;
		bool tax = false;

		if (NGuildInven.sm_Instance != null)
		{
			attend = NGuildInven.sm_Instance.m_IsAttendReward;
			contributiveness = NGuildInven.sm_Instance.m_IsContributivenessReward;
			tax = NGuildInven.sm_Instance.m_IsTaxReward;
		}

		if (m_BtnAttendReward != null)
			m_BtnAttendReward.isEnabled = attend;
		if (m_BtnContributivenessReward != null)
			m_BtnContributivenessReward.isEnabled = contributiveness;
		if (m_BtnTaxReward != null)
			m_BtnTaxReward.isEnabled = tax;
	}

	public void OnClick_AttendReward()
	{
		// The flag is checked again at click time, so a button left enabled after its flag cleared
		// sends no request; without a session nothing happens either. The other two reward clicks
		// follow the same rule.
		if (NSession.sm_Session != null && NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.m_IsAttendReward)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildAttendenceReward());
	}

	public void OnClick_ContributivenessReward()
	{
		if (NSession.sm_Session != null && NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.m_IsContributivenessReward)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildContributivenessReward());
	}

	public void OnClick_TaxReward()
	{
		if (NSession.sm_Session != null && NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.m_IsTaxReward)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildTaxReward());
	}

	public void OnClick_Help()
	{
		// Opens the help as its own pushed dialog over this one.
		if (NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.PushDialog(NConstants.NPanelGuildCommonRewardHelpDlg_Path, GameLoad.CachingType.Mortality_LoadStep);
	}
}
