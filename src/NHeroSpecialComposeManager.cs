/*
 * Runs the special compose scene: Start sets the current stage as the return stage, switches to
 * SceneStage_SpecialCompose and pushes it on the session's stage stack. It also reloads the card
 * and item inventories when they are marked dirty, and clears the session's selected card list.
 * ChangeToPreSceneStage pops that stack to return. StartDirection plays a timed effect that drives
 * NSceneHeroSpecialComposeGui and the selected character model. Awake sets the static sm_Instance
 * and OnDestroy clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NHeroSpecialComposeManager : NManagerBase
{
    public enum COMPOSE_MAT_TYPE
    {
        CMT_NONE = 0,
        CMT_CARD = 1,

        CMT_ITEM, // 아이템 기반 정수.
        CMT_WEALTH, // 재화 기반 정수.
        CMT_SOUL, // 의지 기반 정수.
    }

    //-----------------------------
    public static NHeroSpecialComposeManager sm_Instance = null;

    public NPlayer m_SelectCharacter;
    
    /// <summary>
    /// Set to false in Awake; nothing else in this class reads or writes it.
    /// </summary>
    public bool m_bDirection;
    /// <summary>
    /// Seconds after the effect starts before the GUI material slots are reset.
    /// </summary>
    public float m_fDisableIconTime = 1f;
    /// <summary>
    /// Total seconds from the effect start to the success notice; it should be at least
    /// m_fDisableIconTime.
    /// </summary>
    public float m_fEffectEndTime = 3f;

    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
        m_bDirection = false;
    }

    protected override void Start()
    {
        base.Start();


        if (NSession.sm_Session != null)
        {
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_SpecialCompose;
            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }

        // Inventory reloads run as coroutines on the session object, so they can finish after this
        // scene's Start returns.
        if (NCardTroopInven.sm_Instance.DirtyFlag)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardInvenInfo());
        }

        if (NItemInven.sm_Instance != null && NItemInven.sm_Instance.Dirty)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemListAll());
        }

        NSession.sm_Session.m_SelectCardInstList.Clear();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    public void ChangeToPreSceneStage()
    {
        // Returns while a screen fade is present, so the stage stack is not popped.
        if (IsScreenFadePresent())
        	return;

        NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
        LoadToSceneStage();
    }

    public void StartDirection()
    {
        StartCoroutine(ComposeDirectionCo());
    }

    /// <summary>
    /// Each step checks the GUI singleton again because the GUI may be gone after a wait.
    /// </summary>
    public IEnumerator ComposeDirectionCo()
    {
        if (NSceneHeroSpecialComposeGui.sm_Instance)
            NSceneHeroSpecialComposeGui.sm_Instance.SetDirectionEffect(true);

        yield return new WaitForSeconds(m_fDisableIconTime);

        if (NSceneHeroSpecialComposeGui.sm_Instance)
            NSceneHeroSpecialComposeGui.sm_Instance.InitMaterial();

        // Waits only the remainder of the total: with the defaults 1 and 3 this is 2 seconds, so
        // the notice appears 3 seconds after the start.
        yield return new WaitForSeconds(m_fEffectEndTime - m_fDisableIconTime);

        // m_SelectCharacter is not null-checked here, so it must be assigned before StartDirection
        // is called.
        m_SelectCharacter.RecoverShader();
        NNotice.OpenNotice(NUtil.Localize("Label_SpecialReborn_Success"));

        if (NSceneHeroSpecialComposeGui.sm_Instance)
            NSceneHeroSpecialComposeGui.sm_Instance.SetDirectionEffect(false);

        if (NSceneHeroSpecialComposeGui.sm_Instance)
            NSceneHeroSpecialComposeGui.sm_Instance.SetSelectCard(NSceneHeroSpecialComposeGui.sm_Instance.SelectCardData);
    }

    /// <summary>
    /// Reapplies the GUI's current selected card after instance assets finish loading.
    /// </summary>
    public override void OnEndInstanceAssetLoad()
    {
        if (NSceneHeroSpecialComposeGui.sm_Instance)
            NSceneHeroSpecialComposeGui.sm_Instance.SetSelectCard(NSceneHeroSpecialComposeGui.sm_Instance.SelectCardData);
    }
}
