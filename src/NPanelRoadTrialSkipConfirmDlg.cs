/*
 * Confirms a ruby skip to the root GUI's current gate. Start fills the help text with the gate and
 * the price from GetSkipRuby. OnClick_Skip checks the ruby balance, starts the session's skip
 * process with that gate, closes this dialog, clears RoadTrialInit and closes the root's skip
 * dialog.
 */
using UnityEngine;
using LitJson;

public class NPanelRoadTrialSkipConfirmDlg : NGuiBase
{
    public UILabel m_TxHelpTag;
    public UILabel m_TxRubyPrice;

    protected override void Start()
    {
        base.Start();

        UpdateRoadTrialSkipConfirmDlg();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    void UpdateRoadTrialSkipConfirmDlg()
    {
        int nGate = NSceneRoadTrialRootGui.sm_Instance.Gate;
        int nSkipRuby = NSceneRoadTrialRootGui.sm_Instance.GetSkipRuby(nGate);

        if (m_TxHelpTag != null)
        {
            m_TxHelpTag.text = string.Format( NUtil.Localize("Label_RoadTrial_ClearStart"), nGate );
        }

        // 가격
        if (m_TxRubyPrice != null)
        {
            m_TxRubyPrice.text = string.Format("{0}", nSkipRuby);
        }
    }

    public void OnClick_Skip()
    {
        // The same gate and price as shown in the labels are checked; on failure both dialogs stay
        // open.
        if( NUserInstance.CheckWealthBalance( WealthType.Ruby, ( int )NSceneRoadTrialRootGui.sm_Instance.GetSkipRuby( NSceneRoadTrialRootGui.sm_Instance.Gate ) ) == false )
        {
            return;
        }

        int nOldGate = NSceneRoadTrialRootGui.sm_Instance.Gate;
        
        // The gate is read before anything closes and passed to the skip process.
        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_RoadTrialSkip(nOldGate));

        OnClick_Close();

        // Cleared right after the coroutine starts, without waiting for the skip to finish.
        NRoadTrialInven.sm_Instance.RoadTrialInit = false;

        if (NSceneRoadTrialRootGui.sm_Instance.RoadTrialSkipDlg != null)
        {
            NSceneRoadTrialRootGui.sm_Instance.RoadTrialSkipDlg.OnClick_Close();
        }
    }
}
