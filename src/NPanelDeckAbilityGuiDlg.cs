using UnityEngine;

/// <summary>
/// Battle ability panel: the abilities of the player's heroes, refreshed while the battle runs,
/// and a log of the damage dealt. Tapping a hero in the battle opens its details. Pause stops
/// the refresh while the tactical screen holds the battle.
/// </summary>
public class NPanelDeckAbilityGuiDlg : NGuiBase
{
	public static NPanelDeckAbilityGuiDlg	sm_Instance = null;

	public NDeckAbilityGui		m_DeckAbilityGui;
	public NDeckDamageLogGui	m_DamageLogGui;
	// Seconds between two refreshes of the abilities.
	public float				m_RefreshTime = 0.5f;

	protected float	m_ProcTime = 0.0f;

	public bool Pause { get; set; }

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		UpdateDeckAbility();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	void Update()
	{
		if (Pause)
			return;

		m_ProcTime += Time.unscaledDeltaTime;
		if (m_ProcTime < m_RefreshTime)
			return;

		m_ProcTime = 0.0f;
		UpdateDeckAbility();
	}

	void UpdateDeckAbility()
	{
		if (m_DeckAbilityGui != null && NDeckManager.sm_Instance != null)
			m_DeckAbilityGui.UpdateDeckAbilityGui(NDeckManager.sm_Instance.m_PlayerList);
	}

	public void OnNotify_Damage(NPlayer attPlayer, NVitalDealType vitalDealType, NPlayer nPlayer, int dealValue, NSkillInstance skillInst)
	{
		if (m_DamageLogGui != null)
			m_DamageLogGui.OnNotify_Damage(attPlayer, vitalDealType, nPlayer, dealValue, skillInst);
	}

	public void OpenPlayerDetailDlg(NPlayer player)
	{
		if (player == null || NManagerBase.sm_BaseInstance == null)
			return;

		GameObject dlgObj = NManagerBase.sm_BaseInstance.PushDialog(NConstants.NPanelPlayerAbilityGuiDlg_Path, GameLoad.CachingType.Mortality_LoadStep);
		if (dlgObj == null)
			return;

		NPanelPlayerAbilityGuiDlg dlg = dlgObj.GetComponent<NPanelPlayerAbilityGuiDlg>();
		if (dlg != null)
			dlg.UpdatePlayerAbilityGuiDlg(player);
	}
}
