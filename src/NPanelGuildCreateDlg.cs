using UnityEngine;

/// <summary>
/// Guild creation dialog: name (checked for duplicates on the server first), introduction,
/// public or closed joining, join conditions and the emblem (frame and symbol index, 0 = none).
/// </summary>
public class NPanelGuildCreateDlg : NGuiBase
{
	public static NPanelGuildCreateDlg	sm_Instance = null;

	public UIInput		m_InputName;
	public UIInput		m_InputIntro;
	public UIToggle		m_TgPublic;
	public NGuildMark	m_GuildMark;
	public UILabel		m_TxJoinUserLevel;
	public UILabel		m_TxJoinBattle;
	public UILabel		m_TxNeedGold;
	public GameObject	m_GuildMarkSelectPrefab;

	public int SymbolIndex { get; set; }
	public int FrameIndex { get; set; }

	protected int		m_JoinUserLevel = 0;
	protected int		m_JoinBattle = 0;
	// The name that passed the duplicate check; editing the name needs a new check.
	protected string	m_CheckedName = null;

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		if (m_TxNeedGold != null)
			m_TxNeedGold.text = NUtil.GetMoneyString(NConstantsCS.GuildCreateDefine.NEED_GOLD_GUILD_CREATE.ToString());

		SelectGuildMark();
		SetGuildJoinCondition_UserLevel(0);
		SetGuildJoinCondition_Battle(0);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// A tap on the emblem preview reports its sprite; it opens the emblem picker.
	/// </summary>
	public void OnNotify_SelectGuildMark(int layer, string spriteName)
	{
		if (NPanelGuildMarkSelectGui.sm_Instance == null && NManagerBase.sm_BaseInstance != null && m_GuildMarkSelectPrefab != null)
			NManagerBase.sm_BaseInstance.PushDialog(m_GuildMarkSelectPrefab);
	}

	/// <summary>
	/// Layer 0 is the frame, any other layer the symbol.
	/// </summary>
	public void OnNotify_SelectGuildMark(int layer, int spriteIndex)
	{
		if (layer == 0)
			FrameIndex = spriteIndex;
		else
			SymbolIndex = spriteIndex;
	}

	/// <summary>
	/// Shows the chosen frame and symbol on the preview.
	/// </summary>
	public void SelectGuildMark()
	{
		if (m_GuildMark == null)
			return;

		if (FrameIndex > 0 || SymbolIndex > 0)
			m_GuildMark.InitGuildMark(new int[] { FrameIndex, SymbolIndex });
		else
			m_GuildMark.InitGuildMark();
	}

	/// <summary>
	/// 0 or less means no condition.
	/// </summary>
	public void SetGuildJoinCondition_UserLevel(int userLevel)
	{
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

	string GetInputName()
	{
		return m_InputName != null ? m_InputName.value.Trim() : string.Empty;
	}

	public void OnClick_OverlapCheck()
	{
		string guildName = GetInputName();
		if (string.IsNullOrEmpty(guildName))
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Troop_Wrong_Info"));
			return;
		}

		m_CheckedName = null;
		if (NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildNameCheck(guildName));
	}

	/// <summary>
	/// The server answers only when the name is free.
	/// </summary>
	public void RecvOverlapCheck(bool usable)
	{
		m_CheckedName = usable ? GetInputName() : null;
	}

	/// <summary>
	/// Needs a checked name, a full emblem and the creation gold.
	/// </summary>
	public void OnClick_Create()
	{
		string guildName = GetInputName();
		if (string.IsNullOrEmpty(guildName) || guildName != m_CheckedName)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Troop_Wrong_Info"));
			return;
		}

		if (FrameIndex < 1)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Plz_GuildMarkSelect_Frame"));
			return;
		}

		if (SymbolIndex < 1)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Plz_GuildMarkSelect_Symbol"));
			return;
		}

		if (NUserInstance.CheckWealthBalance(WealthType.Gold, (int)NConstantsCS.GuildCreateDefine.NEED_GOLD_GUILD_CREATE, 1) == false)
			return;

		uint battlePoint = 0;
		if (NCardTroopInven.sm_Instance != null)
			battlePoint = (uint)Mathf.Max(0, NCardTroopInven.sm_Instance.GetBestTroopBattlePower());

		string intro = m_InputIntro != null ? m_InputIntro.value : string.Empty;
		bool publicGuild = m_TgPublic == null || m_TgPublic.value;

		if (NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildCreate(guildName, intro, battlePoint, publicGuild, new int[] { FrameIndex, SymbolIndex }, m_JoinUserLevel, m_JoinBattle));
	}
}
