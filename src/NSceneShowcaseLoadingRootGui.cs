/*
 * Loading root GUI for the showcase scene, reachable through a static instance that is set after
 * base Awake and cleared before base OnDestroy runs.
 */
using UnityEngine;

public class NSceneShowcaseLoadingRootGui : NSceneLoadingRootGui
{
    public static NSceneShowcaseLoadingRootGui sm_Instance = null;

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
        sm_Instance = null;
        base.OnDestroy();	// 순서
    }
}
