/*
 * Shows the guild lobby page, drawing its new marks from flags and counters held by the guild
 * inventory. Start asks the inventory for attendance and reward info, then draws the marks at once
 * from whatever the inventory already holds. UpdateGuildNewMark reads the inventory afresh on each
 * call, so it can be called again to redraw the marks. The buttons push other guild dialogs
 * through the base manager. The reward and management dialogs are pushed only while no instance of
 * them exists, and the notice dialog only for a member holding the notice authority.
 */
using UnityEngine;

/// <summary>
/// Guild lobby page: shortcuts to the guild rewards, skills, training and join requests, each
/// with a new mark taken from the guild inventory.
/// </summary>
public class NPanelGuildLobbyDlg : NGuiBase
{
	public static NPanelGuildLobbyDlg	sm_Instance = null;

	public GameObject	m_NewRewardObj;
	public GameObject	m_NewSkillObj;
	public UILabel		m_NewSkillCount;
	public GameObject	m_NewTrainingObj;
	public GameObject	m_NewRequestObj;

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		// Attendance and the reward flags are asked again once a day.
		if (NGuildInven.sm_Instance != null)
			NGuildInven.sm_Instance.Request_Guild_AttendenceAndRewardInfo(false);

		UpdateGuildNewMark();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// With no guild inventory, every mark is hidden and the skill count reads 0.
	/// </summary>
	public void UpdateGuildNewMark()
	{
		bool newReward = false;
		int newSkill = 0;
		bool newTraining = false;
		bool newRequest = false;

		if (NGuildInven.sm_Instance != null)
		{
			// One reward mark stands for three flags: any one of attendance, contribution or tax
			// reward turns it on.
			newReward = NGuildInven.sm_Instance.m_IsAttendReward || NGuildInven.sm_Instance.m_IsContributivenessReward || NGuildInven.sm_Instance.m_IsTaxReward;
			newSkill = NGuildInven.sm_Instance.NewSkill;
			newTraining = NGuildInven.sm_Instance.NewTraining;
			newRequest = NGuildInven.sm_Instance.m_IsGuildReqMember;
		}

		if (m_NewRewardObj != null)
			m_NewRewardObj.SetActive(newReward);
		if (m_NewSkillObj != null)
			m_NewSkillObj.SetActive(newSkill > 0);
		// The count label is written even when it is 0; only the mark object above it is hidden
		// then.
		if (m_NewSkillCount != null)
			m_NewSkillCount.text = newSkill.ToString();
		if (m_NewTrainingObj != null)
			m_NewTrainingObj.SetActive(newTraining);
		if (m_NewRequestObj != null)
			m_NewRequestObj.SetActive(newRequest);
	}

	public void OnClick_Reward()
	{
		// The static instance doubles as an is-open check, so a second tap while the reward dialog
		// exists pushes nothing.
		if (NPanelGuildCommonRewardDlg.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.PushDialog(NConstants.NPanelGuildCommonRewardDlg_Path, GameLoad.CachingType.Mortality_LoadStep);
	}

	public void OnClick_Notice()
	{
		// A missing guild inventory is treated the same as lacking the authority, and both show
		// the permission error.
		if (NGuildInven.sm_Instance == null || NGuildInven.sm_Instance.HaveAuthority(NGuildAuthority.Notice) == false)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION"));
			return;
		}

		if (NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.PushDialog(NConstants.NPanelGuildNoticeDlg_Path, GameLoad.CachingType.Mortality_LoadStep);
	}

	public void OnClick_Management()
	{
		if (NPanelGuildManagementDlg.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.PushDialog(NConstants.NPanelGuildManagementDlg_Path, GameLoad.CachingType.Mortality_LoadStep);
	}
}
