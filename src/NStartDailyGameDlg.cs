using UnityEngine;

/// <summary>
/// Entry dialog of a daily dungeon: the stage (set in sm_TryStageData before it opens), the troop
/// to fight with and its formation, and the start buttons (normal, by ticket, by ruby).
/// </summary>
public class NStartDailyGameDlg : NGuiBase
{
	public static NStageData			sm_TryStageData = null;
	public static NStartDailyGameDlg	sm_Instance = null;

	public UILabel		m_StageName;
	public UILabel		m_lbCampName;
	// Troop 1 is index 0.
	public UIToggle[]	m_TogglesDeckSelect;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		if (m_StageName != null)
			m_StageName.text = sm_TryStageData != null ? sm_TryStageData.GetStageName() : string.Empty;

		NTroopsNo troopsNo = GetSelectedTroopsNo();
		if (m_TogglesDeckSelect != null)
		{
			for (int i = 0; i < m_TogglesDeckSelect.Length; ++i)
			{
				if (m_TogglesDeckSelect[i] != null)
					m_TogglesDeckSelect[i].Set(i == (int)troopsNo - 1, false);
			}
		}

		UpdateChangeTroopNo();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	static NTroopsNo GetSelectedTroopsNo()
	{
		NTroopsNo troopsNo = NCardTroopInven.sm_Instance != null ? NCardTroopInven.sm_Instance.SelectedTroopsNo : NTroopsNo.TroopsNo_1;
		return troopsNo == NTroopsNo.TroopsNo_None ? NTroopsNo.TroopsNo_1 : troopsNo;
	}

	/// <summary>
	/// Toggle handler; the troop's deck is asked from the server when it is not held yet.
	/// </summary>
	public void OnChange_Troop(int troopNo)
	{
		int index = troopNo - 1;
		if (m_TogglesDeckSelect == null || index < 0 || index >= m_TogglesDeckSelect.Length ||
			m_TogglesDeckSelect[index] == null || m_TogglesDeckSelect[index].value == false)
			return;

		if (NCardTroopInven.sm_Instance == null || troopNo > (int)NTroopsNo.TroopsNo_3)
			return;

		NCardTroopInven.sm_Instance.SelectedTroopsNo = (NTroopsNo)troopNo;
		if (NCardTroopInven.sm_Instance.Request_TroopsInfo(TroopType.Troop_Base) == false)
			UpdateChangeTroopNo();
	}

	/// <summary>
	/// Shows the formation of the chosen troop.
	/// </summary>
	public void UpdateChangeTroopNo()
	{
		if (m_lbCampName == null || NCardTroopInven.sm_Instance == null)
			return;

		NFormationType campType = NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_Base, GetSelectedTroopsNo());
		if (campType == NFormationType.FormationType_None)
			campType = NFormationType.FormationType_32;

		int level = NUserInstance.sm_Instance != null ? NUserInstance.sm_Instance.GetCampTypeLevel(campType) : 1;
		if (level <= 0)
			level = 1;

		m_lbCampName.text = string.Format("{0} Lv.{1}", NConstants.GetCampName(campType), level);
	}

	bool SetTryStage()
	{
		if (sm_TryStageData == null || NStageInstance.sm_Instance == null || NStageInstance.sm_Instance.TryGameData == null)
			return false;

		NStageInstance.sm_Instance.TryGameData.TryStageData = sm_TryStageData;
		return true;
	}

	public void OnClick_StartDailyGame()
	{
		if (SetTryStage())
			NStageInstance.sm_Instance.SendStartDailyDungeonGame();
	}

	public void OnClick_StartDailyGameByTicket()
	{
		if (SetTryStage())
			NStageInstance.sm_Instance.StartDailyDungeonGameByTicket();
	}

	public void OnClick_StartDailyGameByRuby()
	{
		if (SetTryStage())
			NStageInstance.sm_Instance.StartDailyDungeonGameByRuby();
	}
}
