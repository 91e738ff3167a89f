using UnityEngine;

/// <summary>
/// Entry dialog of an epic (crystal) dungeon: the chapter's dungeon at the chosen step
/// (difficulty), its crystal cost, and the start button. The chapter comes from
/// NStageInstance.TryCrystalChapter.
/// </summary>
public class NStartCrystalDungeonDlg : NGuiBase
{
	public static NStartCrystalDungeonDlg	sm_Instance = null;

	// Epic dungeons sit in slot 9 of their chapter.
	public const int CRYSTAL_SLOT = 9;

	// Indexed by NLevelOfDifficulty.
	public UIToggle[]	m_TgCrystalStep;
	public UILabel		m_StageName;
	public UILabel		m_TxNeedCrystal;

	protected int		m_CrystalStep = -1;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		// Without a step from the opener the player's last difficulty is shown.
		if (m_CrystalStep < 0)
			SetToggle_CrystalStep(NUserInstance.sm_Instance != null ? NUserInstance.sm_Instance.LastLevelOfDifficulty : 0);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	/// <summary>
	/// Turns on the step's toggle without notifying, then shows that step.
	/// </summary>
	public void SetToggle_CrystalStep(int crystalStep)
	{
		if (m_TgCrystalStep != null)
		{
			for (int i = 0; i < m_TgCrystalStep.Length; ++i)
			{
				if (m_TgCrystalStep[i] != null)
					m_TgCrystalStep[i].Set(i == crystalStep, false);
			}
		}

		Change_CrystalStep(crystalStep);
	}

	public void OnChange_CrystalStep(UIToggle tg)
	{
		if (tg == null || tg.value == false || m_TgCrystalStep == null)
			return;

		int step = System.Array.IndexOf(m_TgCrystalStep, tg);
		if (step >= 0 && step != m_CrystalStep)
			Change_CrystalStep(step);
	}

	/// <summary>
	/// Makes the chapter's dungeon of this step the stage to try.
	/// </summary>
	public void Change_CrystalStep(int crystalStep)
	{
		m_CrystalStep = crystalStep;

		NStageData stageData = null;
		if (NDataManager.sm_Instance != null && NStageInstance.sm_Instance != null)
		{
			stageData = NDataManager.sm_Instance.FindStageData(NStageInstance.sm_Instance.TryCrystalChapter, CRYSTAL_SLOT, (NLevelOfDifficulty)crystalStep);
			if (stageData != null && NStageInstance.sm_Instance.TryGameData != null)
				NStageInstance.sm_Instance.TryGameData.TryStageData = stageData;
		}

		if (m_StageName != null)
			m_StageName.text = stageData != null ? stageData.GetStageName() : string.Empty;
		if (m_TxNeedCrystal != null)
			m_TxNeedCrystal.text = stageData != null ? ((int)stageData.m_NeedCrystal).ToString() : string.Empty;
	}

	public void OnClick_StartCrystalDungeon()
	{
		if (NStageInstance.sm_Instance == null || NStageInstance.sm_Instance.TryGameData == null ||
			NStageInstance.sm_Instance.TryGameData.TryStageData == null)
			return;

		NStageInstance.sm_Instance.SendStartCrystalDungeonGame();
	}
}
