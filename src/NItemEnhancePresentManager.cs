/*
 * Runs the scene that plays the item-enhance presentation. On Start it records the stage it came
 * from as the return target, marks the current stage as the presentation stage and pushes it on
 * the session's stage stack. It then waits m_DirectionWaitTime seconds and asks the scene's root
 * GUI to end the direction. ChangePreStage pops the stack to choose the stage to load.
 */
using UnityEngine;
using System.Collections;

public class NItemEnhancePresentManager : NManagerBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so the root GUI can reach the live manager.
    /// </summary>
    public static NItemEnhancePresentManager sm_Instance = null;
    public float m_DirectionWaitTime = 3.0f;

    public override bool IsChatNoticeView { get { return false; } }

    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        if(NSession.sm_Session)
        {
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_ItemEnhancePresent;
            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }

        StartCoroutine(WaitDirection());
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    public void ChangePreStage()
    {
        // While IsScreenFadePresent is true, the call returns early and leaves the stage stack
        // untouched.
        if (IsScreenFadePresent())
            return;

        if (NSession.sm_Session)
        {
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
        }
        

        LoadToSceneStage();
    }

    private IEnumerator WaitDirection()
    {
        if (m_DirectionWaitTime > 0.0f)
            yield return new WaitForSeconds(m_DirectionWaitTime);

        if (NSceneItemEnhancePresentRootGui.sm_Instance != null)
            NSceneItemEnhancePresentRootGui.sm_Instance.EndDirection();
    }
}
