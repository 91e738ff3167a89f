/*
 * Edits the guild's join conditions and the sub-master authorities. Start fills the public toggle
 * and both condition labels from the player's own guild in the guild inventory. It then draws the
 * authority toggles from the permission the inventory holds and asks the server for that
 * permission again, so a later UpdateGuildSubMasterPermission call can redraw them. The level and
 * battle values live in fields written only by the two Set methods, and saving reads those fields,
 * not the label text. Update polls a dirty flag that other code may set; on the first frame it
 * sees the flag, it asks for the member list again.
 */
using UnityEngine;

/// <summary>
/// Guild management dialog: join conditions (public joining, user level, battle power) and the
/// authorities the master gives the sub-masters. An accepted join request marks the member
/// notification dirty, and the member list is asked again on the next frame.
/// </summary>
public class NPanelGuildManagementDlg : NGuiBase
{
	public static NPanelGuildManagementDlg	sm_Instance = null;

	public UIToggle		m_TgPublic;
	public UILabel		m_TxJoinUserLevel;
	public UILabel		m_TxJoinBattle;

	// Sub-master authorities.
	public UIToggle		m_TgDeportation;
	public UIToggle		m_TgDungeon;
	public UIToggle		m_TgGold;
	public UIToggle		m_TgJoin;
	public UIToggle		m_TgJoinCondition;
	public UIToggle		m_TgLaboratory;
	public UIToggle		m_TgNotice;
	public UIToggle		m_TgSendTroop;

	[HideInInspector]
	public bool			m_UpdateDirty_MemberNotify = false;

	/// <summary>
	/// The last values given to the Set methods, kept even when 0 or less; they are what
	/// OnClick_SaveJoinCondition sends.
	/// </summary>
	protected int		m_JoinUserLevel = 0;
	protected int		m_JoinBattle = 0;

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		NGuildInstance myGuild = NGuildInven.sm_Instance != null ? NGuildInven.sm_Instance.MyGuildInst : null;
		if (myGuild != null && myGuild.BaseInfo != null)
		{
			if (m_TgPublic != null)
				m_TgPublic.value = myGuild.Autoreg != 0;
			SetGuildJoinCondition_UserLevel((int)myGuild.ConditionUserLevel);
			SetGuildJoinCondition_Battle((int)myGuild.ConditionUserBattlePoint);
		}

		// Runs even without a guild, so the toggles are reset to off and locked until the
		// permission reply arrives.
		UpdateGuildSubMasterPermission();

		if (NGuildInven.sm_Instance != null)
			NGuildInven.sm_Instance.Request_GuildSubMasterPermission();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	void Update()
	{
		if (m_UpdateDirty_MemberNotify == false)
			return;

		// The flag is cleared before the request, so the request goes out only once however long
		// the reply takes.
		m_UpdateDirty_MemberNotify = false;
		if (NGuildInven.sm_Instance != null)
			NGuildInven.sm_Instance.Request_GuildMemberList(NGuildInven.sm_Instance.GuildSeq, true);
	}

	/// <summary>
	/// 0 or less means no condition.
	/// </summary>
	public void SetGuildJoinCondition_UserLevel(int userLevel)
	{
		// The raw value is stored before the label is chosen, so -5 is kept here, shows as none,
		// and is saved as 0.
		m_JoinUserLevel = userLevel;
		if (m_TxJoinUserLevel != null)
			m_TxJoinUserLevel.text = userLevel > 0 ? string.Format(NUtil.Localize("Format_Guild_LevelCondition"), userLevel) : NUtil.Localize("Label_None");
	}

	public void SetGuildJoinCondition_Battle(int battlePoint)
	{
		m_JoinBattle = battlePoint;
		if (m_TxJoinBattle != null)
			m_TxJoinBattle.text = battlePoint > 0 ? string.Format(NUtil.Localize("Format_Guild_TroopCondition"), battlePoint) : NUtil.Localize("Label_None");
	}

	public void OnClick_UserLevelCondition()
	{
		if (NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.PushDialog(NConstants.NGuildUserLevelConditionDlg_Path, GameLoad.CachingType.Mortality_LoadStep);
	}

	public void OnClick_BattleCondition()
	{
		if (NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.PushDialog(NConstants.NGuildBattleConditionDlg_Path, GameLoad.CachingType.Mortality_LoadStep);
	}

	/// <summary>
	/// Sends the join conditions; the other guild settings are sent back unchanged.
	/// </summary>
	public void OnClick_SaveJoinCondition()
	{
		if (NGuildInven.sm_Instance == null || NGuildInven.sm_Instance.HaveAuthority(NGuildAuthority.JoinCondition) == false)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION"));
			return;
		}

		NetGuildInfo guildInfo = new NetGuildInfo();
		// A missing public toggle sends 1, so the guild stays open to joining.
		guildInfo.guild_autoreg = (m_TgPublic == null || m_TgPublic.value) ? (byte)1 : (byte)0;
		// Mathf.Max stops a negative value from wrapping in the uint cast; -1 would otherwise
		// become 4294967295.
		guildInfo.condition_user_level = (uint)Mathf.Max(0, m_JoinUserLevel);
		guildInfo.condition_user_battle_point = (uint)Mathf.Max(0, m_JoinBattle);

		if (NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildInfoEdit(guildInfo, true, false, false));
	}

	/// <summary>
	/// Shows the sub-master authorities held by the guild inventory; only the master may change
	/// them.
	/// </summary>
	public void UpdateGuildSubMasterPermission()
	{
		NetGuildPermission permission = NGuildInven.sm_Instance != null ? NGuildInven.sm_Instance.GuildPermission : null;
		// Only the master gets editable toggles; anyone else sees the current authorities with the
		// toggle components disabled.
		bool isMaster = NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildGrade == NGuildGrade.Master;

		SetPermissionToggle(m_TgDeportation, permission != null && permission.deportation, isMaster);
		SetPermissionToggle(m_TgDungeon, permission != null && permission.dungeon, isMaster);
		SetPermissionToggle(m_TgGold, permission != null && permission.gold, isMaster);
		SetPermissionToggle(m_TgJoin, permission != null && permission.join, isMaster);
		SetPermissionToggle(m_TgJoinCondition, permission != null && permission.joincondition, isMaster);
		SetPermissionToggle(m_TgLaboratory, permission != null && permission.laboratory, isMaster);
		SetPermissionToggle(m_TgNotice, permission != null && permission.notice, isMaster);
		SetPermissionToggle(m_TgSendTroop, permission != null && permission.sendtroop, isMaster);
	}

	static void SetPermissionToggle(UIToggle toggle, bool value, bool editable)
	{
		if (toggle == null)
			return;

		// The visible state is set directly from the permission, so the redraw does not depend on
		// what the player last clicked.
		toggle.Set(value, false);
		toggle.enabled = editable;
	}

	static bool GetToggle(UIToggle toggle)
	{
		// A missing toggle counts as not granted, so saving sends false for it.
		return toggle != null && toggle.value;
	}

	public void OnClick_SavePermission()
	{
		// This checks the master grade itself, not HaveAuthority, so no sub-master can change the
		// authorities, whatever they hold.
		if (NGuildInven.sm_Instance == null || NGuildInven.sm_Instance.GuildGrade != NGuildGrade.Master)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION"));
			return;
		}

		// Every authority is sent at once, read from the toggles as they now stand.
		NetGuildPermission permission = new NetGuildPermission();
		permission.deportation = GetToggle(m_TgDeportation);
		permission.dungeon = GetToggle(m_TgDungeon);
		permission.gold = GetToggle(m_TgGold);
		permission.join = GetToggle(m_TgJoin);
		permission.joincondition = GetToggle(m_TgJoinCondition);
		permission.laboratory = GetToggle(m_TgLaboratory);
		permission.notice = GetToggle(m_TgNotice);
		permission.sendtroop = GetToggle(m_TgSendTroop);

		if (NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildSubMasterPermissionEdit(permission));
	}
}
