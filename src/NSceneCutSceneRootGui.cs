using UnityEngine;

/// <summary>
/// Root GUI over a playing cut scene: sets the text speed of the cut GUI and holds the skip
/// buttons. The skip button shows for m_SkipShowTime seconds after the last tap on the text.
/// </summary>
public class NSceneCutSceneRootGui : NSceneRootGuiBase
{
	public static NSceneCutSceneRootGui	sm_Instance = null;

	// Seconds per word of the cut GUI text.
	public float		m_TalkUpdateTime = 0.2f;
	public GameObject	m_BtnSkip;
	public float		m_SkipShowTime = 3.0f;

	protected float		m_SkipProcTime = 0.0f;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		ResetSkipTime();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	void Update()
	{
		if (m_BtnSkip == null || m_BtnSkip.activeSelf == false)
			return;

		m_SkipProcTime += Time.unscaledDeltaTime;
		if (m_SkipProcTime >= m_SkipShowTime)
			m_BtnSkip.SetActive(false);
	}

	public void ResetSkipTime()
	{
		m_SkipProcTime = 0.0f;
		if (m_BtnSkip != null)
			m_BtnSkip.SetActive(true);
	}

	/// <summary>
	/// Prologue before sign-up: asks whether to skip it; yes goes to the nickname dialog.
	/// </summary>
	public void OnClick_SkipResist()
	{
		NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("SKIP_PROLOG"), new NEventDelegate(this, "SkipResist"));
	}

	public void SkipResist()
	{
		if (NRegistManager.sm_Instance != null && NRegistManager.sm_Instance.m_UserRegistDlgPreFab != null)
			NRegistManager.sm_Instance.PushDialog(NRegistManager.sm_Instance.m_UserRegistDlgPreFab);

		Destroy(gameObject);
	}

	/// <summary>
	/// Ends a battle cut scene at once: a wave cut scene goes on with the wave, a clear cut scene
	/// leaves the stage.
	/// </summary>
	public void OnClick_EndCut()
	{
		NGameManager gameManager = NGameManager.sm_GameManager;
		if (gameManager == null)
			return;

		switch (gameManager.m_GameState)
		{
			case NGameState.NGameState_WaveCutScene:
				gameManager.SkipCutScene = NGameManager.NSkipCutScene.ResumeGame;
				gameManager.SetGameState(NGameState.NGameState_IntroWave);
				break;

			case NGameState.NGameState_WaveClearCutScene:
			case NGameState.NGameState_CutScene:
				gameManager.ChangePreStage();
				break;
		}
	}
}
