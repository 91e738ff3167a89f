/*
 * Shows how many rounds of the road trial can be skipped and what the skip costs in ruby, and
 * opens the skip confirm or skip reward dialog. The round count is the root GUI's Gate and the
 * price comes from that GUI's GetSkipRuby for the same count. Closing is intercepted once a trial
 * has been reset but no stage is cleared yet; the player must confirm before leaving.
 */
using UnityEngine;

public class NPanelRoadTrialSkipDlg : NGuiBase
{
	public	UILabel			m_TxRubyPrice;
	public	UILabel			m_TxRoundCnt;
	//----------------------------------------------------------------
	// 멤버 함수
	//----------------------------------------------------------------
	protected override void Start () 
	{
		base.Start();
		// Labels are filled only once, on Start; a later change of Gate is not shown until the
		// dialog is opened again.
		UpdateRoadTrialSkipDlg();
	}
	protected override void OnDestroy() 
	{
		base.OnDestroy();
	}
	private void UpdateRoadTrialSkipDlg() 
	{
		int		skip_range		=	NSceneRoadTrialRootGui.sm_Instance.Gate;
		int		ruby			=	NSceneRoadTrialRootGui.sm_Instance.GetSkipRuby(skip_range);
		if ( m_TxRubyPrice != null ) {	m_TxRubyPrice.text = string.Format("{0}", ruby );	}
		if ( m_TxRoundCnt != null ) {	m_TxRoundCnt.text = string.Format("{0}", skip_range );	}
		
	}
	public void OnClick_Clear()
	{
		// Both buttons do nothing until the road trial inventory exists, so the follow-up dialogs
		// can rely on its data.
		if ( NRoadTrialInven.sm_Instance == null ) {return;	}
		if ( NRoadTrialManager.sm_Instance != null )
		{
			NRoadTrialManager.sm_Instance.PushDialog("bundle/gui/roadTrial/NPanelRoadTrialSkipConfirmDlg.prefab", GameLoad.CachingType.Mortality_LoadStep); 
		}
	}
	public void OnClick_Reward()
	{
		if ( NRoadTrialInven.sm_Instance == null ) {return;	}
		if ( NRoadTrialManager.sm_Instance != null )
		{
			NRoadTrialManager.sm_Instance.PushDialog("bundle/gui/roadTrial/NPanelRoadTrialSkipRewardDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
	}
	public override void OnClick_Close()
	{
		if ( NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialInfo != null )
		{
			// The prompt appears only when no stage is cleared, at least one reset has been used
			// and the RoadTrialInit flag is set. Answering yes runs _RoadTrialSkip; the no handler
			// is null, so the dialog stays open.
			if ( NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex ==0 
				&& NRoadTrialInven.sm_Instance.RoadTrialInfo.initCount > 0 && NRoadTrialInven.sm_Instance.RoadTrialInit )
			{	// 초기화 하지 말아 달라...
				NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_RoadTrial_Reset_First"), new NEventDelegate(this, "_RoadTrialSkip"), null);
				return;
			}
		}
		base.OnClick_Close();// 그냥 나가라...
	}
	public void _RoadTrialSkip()
	{
		// Calls the base close directly so the override's reset check is not run again, which
		// would reopen the same prompt.
		base.OnClick_Close();// 그냥 나가라...
	}
}
