/*
 * Shows the ruby price for resetting the road trial and, on confirmation, checks the reset cap and
 * the ruby balance, then starts the reset coroutine on the session. It closes itself and any open
 * NPanelRoadTrialResetDlg. Labels are filled once in Start. Both Start and the click handler do
 * nothing when the road trial inventory or its info is missing.
 */
using UnityEngine;

public class NPanelRoadTrialResetConfirmDlg : NGuiBase 
{
	public UILabel m_TxHelpTag;
	public UILabel m_TxRubyPrice;

	protected override void Start ()
	{
		base.Start();

		UpdateGui();
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();

	}

	private void UpdateGui()
	{
		if(null == NRoadTrialInven.sm_Instance || null == NRoadTrialInven.sm_Instance.RoadTrialInfo)
			return;

		// The price is the constant INIT_RUBY_NUM, the same amount the click handler checks
		// against the balance.
		uint floor = NConstantsCS.RoadTrialDefine.INIT_RUBY_NUM;

		if(null != m_TxRubyPrice)
		{
			m_TxRubyPrice.text = string.Format("{0}", floor);
		}
		if(null != m_TxHelpTag)
		{
			m_TxHelpTag.text = string.Format(NUtil.Localize("Fomat_RoadTrial_ResetByRuby"), floor);
		}
	}

	public void OnClick_Reset()
	{
		if(null == NRoadTrialInven.sm_Instance || null == NRoadTrialInven.sm_Instance.RoadTrialInfo)
			return;

		// The cap is the sum of the two maximum counts. For example, limits of 1 and 2 refuse an
		// initCount of 3.
		if(NRoadTrialInven.sm_Instance.RoadTrialInfo.initCount >= NConstantsCS.RoadTrialDefine.MAX_INIT_COUNT + NConstantsCS.RoadTrialDefine.MAX_INIT_RUBY_COUNT)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_ROAD_TRIAL_INIT_OVER"), null);
			return;
		}

		// A false result ends the click here, before any request is made.
		if(false == NUserInstance.CheckWealthBalance(WealthType.Ruby, (int)NConstantsCS.RoadTrialDefine.INIT_RUBY_NUM, (int)NWEALTH_MESSAGETYPE.LACK_MSGBOX_WITH_OK))
		{
			return;
		}

		if (NSession.sm_Session) 
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_RoadTrialInit());
		}

		// Both dialogs close at once without waiting for the coroutine, and they also close when
		// no session exists.
		OnClick_Close();

		if(NPanelRoadTrialResetDlg.sm_Instance != null)
			NPanelRoadTrialResetDlg.sm_Instance.OnClick_Close();
	}
}
