using UnityEngine;

/// <summary>
/// Formation picker for the guild castle gate chosen in the gate management dialog. Slots are
/// indexed by formation value minus one; each shows the guild's level for that formation.
/// </summary>
public class NPanelGuildCamp : NGuiBase
{
	public static NPanelGuildCamp	sm_Instance = null;

	public GameObject		m_SelectBox;
	public GameObject[]		m_CampSlots;
	public UILabel[]		m_TxCampLevel;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		UpdateForcus();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	NGuildGate GetGate()
	{
		return NPanelGuildGateManagementDlg.sm_Instance != null ? NPanelGuildGateManagementDlg.sm_Instance.GuildGate : NGuildGate.GateNone;
	}

	NGuildCastleInstance GetCastle()
	{
		if (NGuildInven.sm_Instance == null || NGuildInven.sm_Instance.MyGuildInst == null)
			return null;
		return NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst;
	}

	// A gate without a stored formation is treated as FormationType_32.
	NFormationType GetCurrentCampType()
	{
		NGuildCastleInstance castle = GetCastle();
		NFormationType formationType = castle != null ? castle.GetDeckCampType(GetGate()) : NFormationType.FormationType_None;
		if (formationType == NFormationType.FormationType_None)
			formationType = NFormationType.FormationType_32;
		return formationType;
	}

	/// <summary>
	/// Moves the selection box under the gate's formation and redraws the formation levels.
	/// </summary>
	void UpdateCampLevel()
	{
		NGuildCastleInstance castle = GetCastle();
		if (m_TxCampLevel == null)
			return;

		for (int i = 0; i < m_TxCampLevel.Length; ++i)
		{
			if (m_TxCampLevel[i] == null)
				continue;

			int level = castle != null ? castle.GetDeckCampLevel((NFormationType)(i + 1)) : 0;
			if (level <= 0)
				level = 1;
			m_TxCampLevel[i].text = string.Format("Lv.{0}", level);
		}
	}

	public void UpdateForcus()
	{
		int slot = (int)GetCurrentCampType() - 1;
		if (m_SelectBox != null && m_CampSlots != null && slot >= 0 && slot < m_CampSlots.Length && m_CampSlots[slot] != null)
		{
			// The box is reparented under the chosen slot so it moves with that slot.
			m_SelectBox.transform.SetParent(m_CampSlots[slot].transform);
			m_SelectBox.transform.position = m_CampSlots[slot].transform.position;
		}

		UpdateCampLevel();
	}

	public void OnClick_CampType32()
	{
		AskCampType(NFormationType.FormationType_32, "CampType_32_Name", "SetCampType32");
	}

	public void OnClick_CampType23()
	{
		AskCampType(NFormationType.FormationType_23, "CampType_23_Name", "SetCampType23");
	}

	public void OnClick_CampType41()
	{
		AskCampType(NFormationType.FormationType_41, "CampType_41_Name", "SetCampType41");
	}

	public void OnClick_CampType14()
	{
		AskCampType(NFormationType.FormationType_14, "CampType_14_Name", "SetCampType14");
	}

	// The formation in use only reports that it is already chosen; any other asks before the change.
	void AskCampType(NFormationType campType, string campNameKey, string setFunc)
	{
		if (campType == GetCurrentCampType())
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Camp"), NUtil.Localize("AlreadySelectedCamp"));
			return;
		}

		NYNMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_FormationChange_Name"),
			string.Format(NUtil.Localize("Message_Hero_FormationChange"), NUtil.Localize(campNameKey)), this, setFunc);
	}

	public void SetCampType32()
	{
		SendCampType(NFormationType.FormationType_32);
	}

	public void SetCampType23()
	{
		SendCampType(NFormationType.FormationType_23);
	}

	public void SetCampType41()
	{
		SendCampType(NFormationType.FormationType_41);
	}

	public void SetCampType14()
	{
		SendCampType(NFormationType.FormationType_14);
	}

	void SendCampType(NFormationType campType)
	{
		if (NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildTroopsFormationChange(GetGate(), campType));
	}
}
