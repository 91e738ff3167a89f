/*
 * Root GUI of the showcase scene, reachable through a static instance from Awake to OnDestroy,
 * whose back button leaves the scene.
 */
using UnityEngine;


/// <summary>
/// NSceneShowcaseRootGui
/// </summary>
public class NSceneShowcaseRootGui : NSceneRootGuiBase
{
    public static NSceneShowcaseRootGui sm_Instance;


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
    /// Does nothing without a showcase manager; otherwise the manager returns to the previous stage
    /// and ignores the click while a screen fade runs.
    /// </summary>
    public void OnClick_Back()
    {
        if (NShowcaseManager.sm_Instance)
            NShowcaseManager.sm_Instance.ChangeToPreSceneStage();
    }
}
