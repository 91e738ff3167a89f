using UnityEngine;

/// <summary>
/// Defence weapon dialog of the invade screen: the chosen weapon with its level, enhancement and
/// evolution, and the buttons that place it into a deck slot of the chosen invade troop.
/// </summary>
public class NPanelInvadeDefenceToolDlg : NGuiBase
{
	public static NPanelInvadeDefenceToolDlg	sm_Instance = null;

	public NInvadeDefenceToolObjGui	m_DefenceToolGui;
	public UILabel					m_TxLevel;
	public UILabel					m_TxEnhance;
	public UILabel					m_TxEvolve;

	protected NDefenceToolInstance	m_SelectDefenceTool = null;

	public NTroopsNo SelectTroopsNo { get; set; }

	protected void Awake()
	{
		sm_Instance = this;
		SelectTroopsNo = NTroopsNo.TroopsNo_1;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	public void SetSelectDefenceTool(NDefenceToolInstance defenceTool)
	{
		m_SelectDefenceTool = defenceTool;

		if (m_DefenceToolGui != null)
			m_DefenceToolGui.DefenceToolInstance = defenceTool;
	}

	/// <summary>
	/// After an enhance reply: the new state of the weapon.
	/// </summary>
	public void UpdateWeaponEnchant(byte level, byte weaponEnhance, byte evolve)
	{
		if (m_TxLevel != null)
			m_TxLevel.text = string.Format("Lv.{0}", level);
		if (m_TxEnhance != null)
			m_TxEnhance.text = string.Format("+{0}", weaponEnhance);
		if (m_TxEvolve != null)
			m_TxEvolve.text = evolve.ToString();

		if (m_DefenceToolGui != null && m_SelectDefenceTool != null)
			m_DefenceToolGui.DefenceToolInstance = m_SelectDefenceTool;
	}

	/// <summary>
	/// deckSlot is the slot of SelectTroopsNo, counted from 1; the reply closes the dialog.
	/// </summary>
	public void OnClick_TroopIn(int deckSlot)
	{
		if (m_SelectDefenceTool == null || m_SelectDefenceTool.InvadeDefenceToolData == null || NSession.sm_Session == null)
			return;

		NTroopsNo troopsNo = SelectTroopsNo == NTroopsNo.TroopsNo_None ? NTroopsNo.TroopsNo_1 : SelectTroopsNo;
		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InvadeWeaponTroopChange(m_SelectDefenceTool.InvadeDefenceToolData.m_Index, troopsNo, (byte)deckSlot));
	}
}
