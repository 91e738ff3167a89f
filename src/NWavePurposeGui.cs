/*
 * Shows the current wave's objective text in a panel that slides and fades in and out during a
 * stage. Setting EnableWavePurpose starts the show or hide tween through SetPresent, and while it
 * is true Update rebuilds the text each frame from the stage's wave troop list and the enemy
 * manager's wave index and purpose value. OnNotify_EndOfPresent, the end-of-tween handler, hides
 * the frame after a hide and destroys the object when DestroyAfterPresent requested it. The live
 * instance is reachable through sm_Instance between Awake and OnDestroy.
 */
using UnityEngine;


public class NWavePurposeGui : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static NWavePurposeGui sm_Instance = null;

    public GameObject	 m_WavePurposeFrame = null;
	public UILabel		 m_TxPurpose = null;
	public Vector3		 m_FromPos = Vector3.zero;
	public Vector3		 m_ToPos = Vector3.zero;
    public TweenAlpha    m_PresentAlpha = null;
    public TweenPosition m_PresentPos = null;

    protected bool       m_EnableWavePurpose = false;
    /// <summary>
    /// Set only by DestroyAfterPresent. It stops text updates and makes the panel destroy itself
    /// when the hide ends, or at once if there is no wave data.
    /// </summary>
    protected bool       m_WillDestroy = false;

    public bool EnableWavePurpose
    {
        get { return m_EnableWavePurpose; }
        // Only a real change starts a tween, so assigning the same value again does not restart
        // the animation.
        set
        {
            if (m_EnableWavePurpose != value)
            {
                m_EnableWavePurpose = value;
                SetPresent(m_EnableWavePurpose);
            }
        }
    }


    private void Awake()
    {
        sm_Instance = this;
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
        sm_Instance = null;
    }

    private void Update()
    {
        if (m_EnableWavePurpose == true)
            UpdateWavePurpose();
    }

    private void SetPresent(bool showWavePurpose)
    {
        NStageData stageData = null;
        // Like UpdateWavePurpose, this checks sm_Instance and TryGameData for null before
        // reading them.
        if (NStageInstance.sm_Instance != null &&
            NStageInstance.sm_Instance.TryGameData != null &&
            NStageInstance.sm_Instance.TryGameData.TryStageData != null)
            stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

        // With no stage or no waves, the frame is hidden at once without a tween. A pending
        // destroy happens here, because no tween is started.
        if (stageData == null || stageData.m_SpawnWaveTroopList.Count == 0)
        {
            m_WavePurposeFrame.SetActive(false); // 꺼준다.
            if (m_WillDestroy == true)
                Destroy(gameObject);
            return;
        }

        // While a boss gauge is displayed, the panel is kept hidden and no tween starts.
        if (NSceneGameRootGui.sm_Instance != null && NSceneGameRootGui.sm_Instance.IsBossVitalGauge())
        {
            m_WavePurposeFrame.SetActive(false); // 꺼준다.
            return;
        }

		if (m_WavePurposeFrame != null)
			m_WavePurposeFrame.SetActive(true); // 켜준다.

		Vector3 to = Vector3.zero, from = Vector3.zero;
        float toAlpha = 0.0f, fromAlpha = 0.0f;
        // Showing slides from m_FromPos to m_ToPos while fading in; hiding runs the same path in
        // reverse while fading out.
        if (showWavePurpose == true)
        {
            fromAlpha = 0.0f;
            toAlpha = 1.0f;
            to = m_ToPos;
            from = m_FromPos;
        }
        else
        {
            fromAlpha = 1.0f;
            toAlpha = 0.0f;
            to = m_FromPos;
            from = m_ToPos;
        }

        // Setting tweenFactor to 0 restarts each tween from its from value, even if the previous
        // tween was midway.
        if (m_PresentAlpha != null)
        {
            m_PresentAlpha.from = fromAlpha;
            m_PresentAlpha.to = toAlpha;
            m_PresentAlpha.tweenFactor = 0f;
            m_PresentAlpha.enabled = true;
        }

        if (m_PresentPos != null)
        {
            m_PresentPos.from = from;
            m_PresentPos.to = to;
            m_PresentPos.tweenFactor = 0f;
            m_PresentPos.enabled = true;
        }
    }

    public void OnNotify_EndOfPresent()
    {
        // 사라졌으면.
        if (m_EnableWavePurpose == false && m_WavePurposeFrame != null)
            m_WavePurposeFrame.SetActive(false); // 꺼준다.

        if (m_WillDestroy == true)
            Destroy(gameObject);
    }

    /// <summary>
    /// Skipped while the frame is inactive or a destroy is pending, so the text stays frozen during
    /// a hide that ends in destruction.
    /// </summary>
    public void UpdateWavePurpose()
    {
        if (m_WavePurposeFrame == null ||
            m_WavePurposeFrame.activeSelf == false ||
            m_WillDestroy == true)
        {
            return;
        }

        if (m_TxPurpose == null)
            return;

        NStageData stageData = null;
        if (NStageInstance.sm_Instance != null &&
            NStageInstance.sm_Instance.TryGameData != null &&
            NStageInstance.sm_Instance.TryGameData.TryStageData != null)
        {
            stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
        }

        if (stageData == null || stageData.m_SpawnWaveTroopList.Count == 0)
        {
            m_WavePurposeFrame.SetActive(false); // 꺼준다.
            return;
        }

        // Without an enemy manager the index stays -1 and fails the range check below, so the text
        // is left unchanged; in DeathTemple mode the override just below applies instead.
        int waveIndex = -1;
        int purposeValue = 0;
        if (NEnemyManager.sm_Instance != null)
        {
            waveIndex = NEnemyManager.sm_Instance.m_WaveIndex;
            purposeValue = NEnemyManager.sm_Instance.m_PurposeValue;
        }

        // DeathTemple mode always reads the first wave entry, whatever the manager's current
        // index.
        if (stageData != null && stageData.m_GameMode == NGameMode.DeathTemple)
            waveIndex = 0;

        if (waveIndex >= 0 &&
            waveIndex < stageData.m_SpawnWaveTroopList.Count &&
            stageData.m_SpawnWaveTroopList[waveIndex] != null)
        {
            int value = stageData.m_SpawnWaveTroopList[waveIndex].m_PurposeValue;

            switch(stageData.m_SpawnWaveTroopList[waveIndex].m_WavePurpose)
            {
                // Eliminate sets its text but also hides the frame, so no objective is visible for
                // this wave type.
                case NWavePurpose.Eliminate:
                    {
                        m_TxPurpose.text = NUtil.Localize("Message_InGame_WavePurpose_0001");

                        m_WavePurposeFrame.SetActive(false); // 꺼준다.
                    }
                    break;

                case NWavePurpose.Protect:
                    {
                        // For Protect, purposeValue is used as the card group of the hero to find.
                        // If no hero is found, the same message key as Eliminate is shown.
                        NPlayer protectionTargetHero = NDeckManager.sm_Instance.FindPlayerByCardGroup(purposeValue);
                        if (protectionTargetHero != null && protectionTargetHero.CardInst != null)
                        {
                            m_TxPurpose.text = string.Format(
                                NUtil.Localize("Message_InGame_WavePurpose_0002"), 
                                protectionTargetHero.CardInst.CardData.GetCardNameNS());
                        }
                        else
                        {
                            m_TxPurpose.text = NUtil.Localize("Message_InGame_WavePurpose_0001");
                        }
                    }
                    break;

                // All three survival-time variants share one message filled with purposeValue.
                case NWavePurpose.SurvivalTime:
                case NWavePurpose.SurvivalTimeWave10s:
                case NWavePurpose.SurvivalTimeWave5s:
                    {
                        m_TxPurpose.text = string.Format(
                            NUtil.Localize("Message_InGame_WavePurpose_0003"), 
                            purposeValue);
                    }
                    break;

                // Wave counters show (value - purposeValue) + 1 out of value. With value 10, a
                // purposeValue of 10 gives "1" and "10", and a purposeValue of 1 gives "10" and
                // "10".
                case NWavePurpose.SurvivalWave:
                    {
                        m_TxPurpose.text = string.Format(
                            NUtil.Localize("Message_InGame_WavePurpose_0004"), 
                            (value - purposeValue)+1, value);
                    }
                    break;

                case NWavePurpose.SurvivalWave10s:
                    {
                        m_TxPurpose.text = string.Format(
                            NUtil.Localize("Message_InGame_WavePurpose_0005"),
                            (value - purposeValue) + 1, value);
                    }
                    break;

                case NWavePurpose.SurvivalWave5s:
                    {
                        m_TxPurpose.text = string.Format(
                            NUtil.Localize("Message_InGame_WavePurpose_0006"),
                            (value - purposeValue) + 1, value);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Marks the panel for destruction and starts the hide. The object is destroyed at the end of
    /// the hide, or at once if SetPresent finds no wave data.
    /// </summary>
    public void DestroyAfterPresent()
    {
        m_WillDestroy = true;
        SetPresent(false);
    }
}
