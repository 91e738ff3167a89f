/*
 * Shows the level change after a card transcends, and lets the player speed up or leave the
 * presentation through NTranscendPresentManager. The frame starts hidden and is shown once
 * UpdateTranscendPresentRootGuiForCard is called, even when the player argument is invalid.
 */
using UnityEngine;

public class NSceneTranscendPresentRootGui : NSceneRootGuiBase
{
    public static NSceneTranscendPresentRootGui sm_Instance = null;
    public GameObject m_guiFrame;
    public UILabel m_lbBeforeLevel;
    public UILabel m_lbAfterLevel;
    public GameObject m_SkipButton;

    /// <summary>
    /// Constructor.
    /// </summary>
    public NSceneTranscendPresentRootGui()
    {

    }

    protected override void Awake()
    {
        base.Awake();
        sm_Instance = this;
    }
    protected override void Start()
    {
        base.Start();
        if(m_guiFrame != null)
        {
            m_guiFrame.SetActive(false);
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }
    public void UpdateTranscendPresentRootGuiForCard(NPlayer promotePlayer)
    {
        if(promotePlayer == null || promotePlayer.CardInst == null)
        {
            Debug.Log("UpdatePromotePresentRootGuiForCard::wrong param");
            if(m_guiFrame != null)
            {
                m_guiFrame.SetActive(true);
            }
            return;
        }

        if(m_guiFrame != null)
        {
            m_guiFrame.SetActive(true);
        }

        // The previous maximum is taken as two below the new one. For example, a MaxLevel of 12
        // shows 10 before and 12 after.
        int beforeLevel = promotePlayer.CardInst.MaxLevel - 2;
        int afterLevel = promotePlayer.CardInst.MaxLevel;
        if(m_lbBeforeLevel != null)
        {
            m_lbBeforeLevel.text = beforeLevel.ToString();
        }
        if(m_lbAfterLevel != null)
        {
            m_lbAfterLevel.text = afterLevel.ToString();
        }
    }

    public void OnClick_ChangeToPreStage()
    {
        if(NTranscendPresentManager.sm_Instance != null)
        {
            NTranscendPresentManager.sm_Instance.ChangeToPreStage();
        }
    }
    public void SetActiveSkipButton(bool active)
    {
        if(m_SkipButton != null)
        {
            m_SkipButton.SetActive(active);
        }
    }
    public void OnClick_Skip()
    {
        // Speeds the shared time scale up to four times. NTitleManager.Start sets it back to 1
        // when the title scene loads.
        NSession.TimeScale = 4.0f;
        SetActiveSkipButton(false);
    }
}
