/*
 * Singleton GUI for the compose direction scene that exposes a skip button. Pressing it sets
 * NSession.TimeScale to 4 and hides the button.
 */
using UnityEngine;

public class NSceneHeroComposeDirectionGui : NSceneRootGuiBase
{
    //--------------------------------
    public static NSceneHeroComposeDirectionGui sm_Instance;

    public GameObject m_SkipButton;
    //--------------------------------

    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    /// <summary>
    /// Null-checked so a scene without an assigned skip button can still call it.
    /// </summary>
    public void SetActiveSkipButton(bool active)
    {
        if(m_SkipButton != null)
            m_SkipButton.SetActive(active);
    }

    public void OnClick_Skip()
    {
        NSession.TimeScale = 4f;
        SetActiveSkipButton(false);
    }
}
