/*
 * Shows the pause screen between survival waves and makes the player either continue or stop.
 * Start fills the reward frame and the floor caption from the stage data handed in through Init,
 * so Init must run before Start. Update counts m_ContinueWaitTime down and picks Continue by
 * itself when it runs out. Continue closes the panel and moves the game to the battle-end state.
 * Stop closes the panel, settles the survival run as cleared with the current point total and
 * hides the battle HUD.
 */
using UnityEngine;

public class NPanelSurvivalIntervalGui : NGuiBase
{
    public static NPanelSurvivalIntervalGui sm_Instance;

    public UILabel m_TxCaption;
    public UILabel m_TxContinueCount;
    /// <summary>
    /// Countdown in seconds before Continue is chosen for the player; zero or less means no
    /// countdown runs.
    /// </summary>
    public float m_ContinueWaitTime;

    public NStageRewadFrame m_StageRewadFrame;

    protected NStageData m_StageData;

    protected virtual void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        UpdateSurvivalIntervalGui();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        sm_Instance = null;
    }

    void Update()
    {
        if (m_ContinueWaitTime > 0.0f)
        {
            // Unscaled time is used, so the countdown keeps running even when Time.timeScale is 0.
            m_ContinueWaitTime -= Time.unscaledDeltaTime;
            if (m_ContinueWaitTime <= 0.0f)
            {
                m_ContinueWaitTime = 0.0f;
                // Continue fires once, because the time is first set to exactly 0 and the outer
                // check then stays false on later frames.
                OnClick_Continue();
            }

            // The label shows whole seconds rounded down: 2.7 seconds left shows "2", and the last
            // frame shows "0".
            if (m_TxContinueCount != null) m_TxContinueCount.text = Mathf.FloorToInt(m_ContinueWaitTime).ToString();
        }
    }

    public void Init(NStageData stageData)
    {
        m_StageData = stageData;
    }

    /// <summary>
    /// The reward frame is only refreshed when both the stage data and the frame are set; the
    /// caption is written either way.
    /// </summary>
    private void UpdateSurvivalIntervalGui()
    {
        if (m_StageData != null && m_StageRewadFrame != null)
        {
            m_StageRewadFrame.m_StageData = m_StageData;
            m_StageRewadFrame.StartUpdateGui();
        }

        // The caption formats the enemy manager's current wave index into the localized floor
        // text, so NEnemyManager.sm_Instance must exist.
        if(m_TxCaption != null) m_TxCaption.text = string.Format(NUtil.Localize("Fomat_DeathTemple_Floor_Try"), NEnemyManager.sm_Instance.m_WaveIndex);
    }

    /// <summary>
    /// The panel is closed through the base close, because this class's own OnClick_Close runs the
    /// Stop path.
    /// </summary>
    public void OnClick_Continue()
    {
        base.OnClick_Close();

        if (NGameManager.sm_GameManager != null)
        {
            NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_BattleEnd);
        }
    }

    public void OnClick_Stop()
    {
        base.OnClick_Close();

		if (NGameManager.sm_GameManager)
		{
			NGameManager.sm_GameManager.ClearAiAndUltimate(false);
		}

        // The point total from NSurvivalInven is used as the kill count, and the clear process is
        // run as a coroutine on the session object, not on this panel that is being closed.
        int killCount = NSurvivalInven.GetTotalSurvivalPoint();
        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_SurvivalClear(killCount, 3.0f, NGameResult.CLEAR));

        if (NSceneGameRootGui.sm_Instance != null)
        {
            NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
            NSceneGameRootGui.sm_Instance.ShowTactical(false);
            NSceneGameRootGui.sm_Instance.ShowDeckGauge(false);
        }
    }

    /// <summary>
    /// Closing the panel any other way counts as choosing Stop.
    /// </summary>
    public override void OnClick_Close()
    {
        OnClick_Stop();
	}
}
