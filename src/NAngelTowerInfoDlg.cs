using UnityEngine;

/// <summary>
/// Info panel of one tower floor (angel or dragon tower) shown over the tower select screen: the
/// floor and its rewards. The opener sets m_IsAngelTower and m_Floor right after creating it;
/// the panel draws on its first Update.
/// </summary>
public class NAngelTowerInfoDlg : NGuiBase
{
	public UILabel				m_Caption;
	public NInfiniteRewardBlock	m_Reward;

	[HideInInspector]
	public bool		m_IsAngelTower = true;
	[HideInInspector]
	public int		m_Floor = 0;

	protected bool	m_Drawn = false;

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	void Update()
	{
		if (m_Drawn)
			return;

		m_Drawn = true;
		UpdateGui();
	}

	// The floor's stage follows the tower's first stage; the tower data overrides the default.
	NStageData FindFloorStage()
	{
		if (NDataManager.sm_Instance == null)
			return null;

		int stageBegin = m_IsAngelTower ? NConstantsCS.InfinityDefine.START_INFI_STAGE_OFFSET : NConstantsCS.InfinityDefine.START_DRAGON_STAGE_OFFSET;
		if (NInfiniteInven.sm_Instance != null && NInfiniteInven.sm_Instance.TowerData != null)
			stageBegin = m_IsAngelTower ? NInfiniteInven.sm_Instance.TowerData.m_AngelStageBegin : NInfiniteInven.sm_Instance.TowerData.m_DragonStageBegin;

		return NDataManager.sm_Instance.FindStageData(m_Floor + stageBegin);
	}

	public void UpdateGui()
	{
		if (m_Caption != null)
			m_Caption.text = string.Format(NUtil.Localize("Fomat_Infi_Floor"), m_Floor + 1);

		if (m_Reward != null)
			m_Reward.SetStageData(FindFloorStage(), false);
	}

	// Entering the floor opens its start dialog.
	public void OnClick_Enter()
	{
		if (NPopupManager.sm_Instance == null)
			return;

		NPopupManager.sm_Instance.Add_Infinite(NConstants.NStartInfiGameDlgPreFab_Path, m_IsAngelTower, m_Floor);
		NPopupManager.sm_Instance.PushPopup();
	}
}
