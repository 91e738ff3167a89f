/*
 * Root GUI of the presentation scene; the manager calls EndDirection once its wait ends. If the
 * stage reported by LastSceneStage is item making and both a base manager and a combine result
 * dialog exist, that dialog is pushed. In every other case, including when there is no session,
 * the scene goes back to the previous stage through the manager's ChangePreStage.
 */
using UnityEngine;
using UnityEngine.Events;

public class NSceneItemEnhancePresentRootGui : NSceneRootGuiBase
{
    public static NSceneItemEnhancePresentRootGui sm_Instance;

    public NItemCombineResultDlg m_CombineResultDlg;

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
    /// Does nothing when no presentation manager is alive.
    /// </summary>
    public void ChangePreStage()
    {
        if(NItemEnhancePresentManager.sm_Instance != null)
        {
            NItemEnhancePresentManager.sm_Instance.ChangePreStage();
        }
    }

    public void EndDirection()
    {
        NSceneStage stage = NSceneStage.SceneStage_None;
        if (NSession.sm_Session != null)
            stage = NSession.sm_Session.LastSceneStage();

        if (stage == NSceneStage.SceneStage_ItemMake)
        {
            if(NManagerBase.sm_BaseInstance != null && m_CombineResultDlg != null)
            {
                NManagerBase.sm_BaseInstance.PushDialog(m_CombineResultDlg.gameObject);
            }
            else
            {
                ChangePreStage();
            }
        }
        else
        {
            ChangePreStage();
        }
    }
}
