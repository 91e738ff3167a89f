/*
 * Fills the PvP result screen after a challenge match. Set_Result closes the intro and game-clear
 * panels, turns off the main camera and plays win or lose music. It then draws the point, tier and
 * honor sections and runs the reward list and Set_Next as coroutines. Set_PvpPointGui takes the
 * stored PvP point total and the result's PvpLastGetPoint as the change, and derives the tier,
 * points to the next tier and the demotion warning from that total. Set_Next enables the button
 * container when it ends, and OnClick_RewardNext only acts once that has happened.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPanelChallengerRewardGui : NPanelRewardGui
{
    public UISprite m_GroupEmblem = null;
    public UILabel m_TierNum = null;
    public UILabel m_TierName = null;
    
	public GameObject m_PvpWin = null;
	public GameObject m_PvpLose = null;

	public UILabel m_PvpLastPoint = null;
	public NUINumberCounter m_PvpAddPoint = null;
	public UILabel m_NextGradeRemainPoint = null;
	public UILabel m_PvpSerialWin = null;
	public GameObject m_BgPvpWin;
	public GameObject m_BgPvpLose;

	public UILabel m_HonorPoint = null;
    public UILabel m_TrophyCount = null;
	public UILabel m_TrophyBonus = null;
	public GameObject m_Degradation = null;

	public GameObject m_RewardInfo = null;

    public AudioClip m_WinSound;
    public AudioClip m_LoseSound;
	
#region Implementation

	protected override void Set_Result()
	{
		if(NPanelChallengeIntroGui.sm_Instance) 
			Destroy(NPanelChallengeIntroGui.sm_Instance.gameObject);

		if(NPanelGameClearGui.sm_Instance != null)
			NPanelGameClearGui.sm_Instance.OnClick_Close();

		if(NGameManager.sm_GameManager && NGameManager.sm_GameManager.m_MainCamera != null)
			NGameManager.sm_GameManager.m_MainCamera.gameObject.SetActive(false);
		
		// Friend matches hide the reward info here, and Set_Next skips the tier flow for them.
		if(NGameManager.sm_GameManager.GetGameMode() == NGameMode.PvPFriend)
		{
			if(m_RewardInfo != null)
				m_RewardInfo.SetActive(false);
		}

		if(NStageInstance.sm_Instance.ResultGameData.Success)
			NAudioManager.sm_Instance.PlayMusic(m_WinSound);
		else
			NAudioManager.sm_Instance.PlayMusic(m_LoseSound);
		
		Set_GameTimerGui();
		Set_PvpPointGui();
		Set_RewardHonorGui();
		StartCoroutine(Set_RewardListGui());
		StartCoroutine(Set_Next());
	}

	protected virtual void Set_PvpPointGui()
	{
		uint nLastLpPoint = 0;
		int nAddLpPoint = 0;

		if(NStageInstance.sm_Instance.ResultGameData.Success)
		{
			if(m_PvpWin != null)
				m_PvpWin.SetActive(true);

			if(m_PvpLose != null)
				m_PvpLose.SetActive(false);

			if(m_BgPvpWin != null)
				m_BgPvpWin.SetActive(true);

			if(m_BgPvpLose != null)
				m_BgPvpLose.SetActive(false);
		}
		else
		{
			if(m_PvpWin != null)
				m_PvpWin.SetActive(false);

			if(m_PvpLose != null)
				m_PvpLose.SetActive(true);

			if(m_BgPvpWin != null)
				m_BgPvpWin.SetActive(false);

			if(m_BgPvpLose != null)
				m_BgPvpLose.SetActive(true);
		}

		if(NChallengeInven.sm_Instance != null)
			nLastLpPoint = NChallengeInven.sm_Instance.m_PvpInfo.PvpPoint;

		if(NStageInstance.sm_Instance != null && 
		   NStageInstance.sm_Instance.ResultGameData != null)
			nAddLpPoint = NStageInstance.sm_Instance.ResultGameData.PvpLastGetPoint;
		        
        if(m_PvpLastPoint != null)
            m_PvpLastPoint.text = string.Format("{0}", nLastLpPoint);

		if (m_PvpAddPoint != null) 
        {
			// A gain is shown with a "+" prefix in green and a loss in red with no prefix; zero
			// keeps the label's color. Number holds the change, while the text starts at "0".
			m_PvpAddPoint.m_Bracket = true;
            m_PvpAddPoint.m_Prefix = string.Empty;
	        if(nAddLpPoint > 0)
	        {
		        m_PvpAddPoint.m_Prefix = "+";
				m_PvpAddPoint.Label.color = Color.green;
			}
			else
			if(nAddLpPoint < 0)
		        m_PvpAddPoint.Label.color = Color.red;
            
			m_PvpAddPoint.Number = (int)nAddLpPoint;
			m_PvpAddPoint.SetText("0");
		}
        
		// 등급 처리함.
		Tier        nTier  = NDataManager.FindPvpTierByLP  ((uint)nLastLpPoint);
		TierGroup  groupTier = NDataManager.FindPvpTierGroupByLP ((uint)nLastLpPoint);
        string      szTierGroupEmblem = string.Empty;
        string      szTierGroup = string.Empty;
        NPvpInfo.GetTierNames(groupTier, nTier, out szTierGroupEmblem, out szTierGroup);
        
		if(m_GroupEmblem != null)
            m_GroupEmblem.spriteName = szTierGroupEmblem;

        if(m_TierNum != null)
        {
        	int num = NPvpInfo.ConvertTierNum(nTier);
            
			// The tier number label is hidden when ConvertTierNum gives 0, although its text is
			// still set.
			m_TierNum.gameObject.SetActive(num != 0);
            m_TierNum.text = num.ToString();
        }
        
        if(m_TierName != null)
            m_TierName.text = NUtil.Localize(string.Format("TierGroup_{0}", groupTier));

		if( m_NextGradeRemainPoint != null )
		{
			// Champion has no next tier, so a dash replaces the remaining points.
			if( nTier < Tier.Champion )
			{
				// +1단계
				Tier nNextTier = nTier+1;

				// 승급에 필요 포인트
				long nNeedPoint = NDataManager.sm_Instance.FindPvpLpPointForTier( nNextTier );

				// 현재 잔여 포인트.
				int nNextGradeRemainPoint = (int)(nNeedPoint - nLastLpPoint);

				// For example, 1500 points needed for the next tier with 1420 held gives 80. A
				// total already above the threshold shows 0.
				if( nNextGradeRemainPoint < 0 ) // 잔여 음수일때
					nNextGradeRemainPoint = 0;

				m_NextGradeRemainPoint.text = nNextGradeRemainPoint.ToString();
			}
			else
			{
				m_NextGradeRemainPoint.text = "-";
			}
		}

		uint uiSuccessive = NChallengeInven.sm_Instance.m_PvpInfo.m_SuccessiveWinCount;
		if(m_PvpSerialWin != null)
			m_PvpSerialWin.text = string.Format("{0}", uiSuccessive);
        
		// The demotion warning is shown only at or below the current tier's threshold, in the
		// diamond group at diamond 1 or higher, after at least four straight losses.
		if(m_Degradation)
		{
			m_Degradation.SetActive(false);

			int nCurrTierPoint = NDataManager.sm_Instance.FindPvpLpPointForTier(nTier);
			
			if(nLastLpPoint <= (uint)nCurrTierPoint)
			{
				if(groupTier >= TierGroup.Diamond && nTier >= Tier.Diamond_1)
				{
					if(NChallengeInven.sm_Instance.m_PvpInfo.m_SuccessiveLoseCount >= 4)
					{
						m_Degradation.SetActive(true);
					}
				}
			}
		}
	}

    protected override IEnumerator Set_Next()
	{
        // Friend matches only enable the buttons and stop here.
        if (NGameManager.sm_GameManager.GetGameMode() == NGameMode.PvPFriend)
        {
            SetActive_ButtonContainer(true);
            yield break;
        }

        if (NStageInstance.sm_Instance != null &&
		   NStageInstance.sm_Instance.ResultGameData != null &&
		   NChallengeInven.sm_Instance != null)
		{
			// The result's PvpLastPoint is compared with the current point total. Only a change of
			// tier adds the extra wait before the tier effect.
			uint nLastPoint = NStageInstance.sm_Instance.ResultGameData.PvpLastPoint;
			bool IsFistJoin = NStageInstance.sm_Instance.ResultGameData.IsFistTierGroupJoin;
			
			uint nCurrentPoint = NChallengeInven.sm_Instance.m_PvpInfo.PvpPoint;

			Tier     lastTier  = NDataManager.FindPvpTierByLP ((uint)nLastPoint);
			Tier     currTier  = NDataManager.FindPvpTierByLP ((uint)nCurrentPoint);
			TierGroup  currGroup = NDataManager.FindPvpTierGroupByLP ((uint)nCurrentPoint);
			
			string tierName = string.Empty;
			// The tier name is the localized group name followed by the tier number, or the group
			// name alone when that number is 0.
			if(NPvpInfo.ConvertTierNum(currTier) > 0)
			{
				tierName = string.Format("{0} {1}", NUtil.Localize(string.Format("TierGroup_{0}", currGroup)), NPvpInfo.ConvertTierNum(currTier));
			}
			else
			{
				tierName = NUtil.Localize(string.Format("TierGroup_{0}", currGroup));
			}

			//챌린저 이상은 StageData가 없으니 현 등급을 따오지 못한다. 따라서 Protocol Tier보다 낮은경우에만 표시한다.
			if( currGroup > 0 && currTier > 0 ) {

				// 현재 티어와 지난 티어가 다를 때만 처리.
				if( lastTier != currTier ) {
					yield return new WaitForSeconds(m_WaitNextView);
				}

				if(NChallengeInven.sm_Instance != null)
                	StartCoroutine(NChallengeInven.sm_Instance.PlayTierEffect(0.0f, true));

				// The first-join notice waits once more. It falls back to the plain tier name when
				// the format string localizes to an empty value.
				if(IsFistJoin)
				{
					yield return new WaitForSeconds(m_WaitNextView);
					string message_Format = NUtil.Localize("FormatFirstTierGroupJoin");
					string message = tierName;
					if( !string.IsNullOrEmpty(message_Format) )
						message = string.Format(message_Format, tierName);

					NNotice.OpenNotice(message);
				}
			}
		}

		// Reached on every path that does not end early, including when the tier checks fail, so
		// the buttons appear at the end.
		SetActive_ButtonContainer(true);
	}
#endregion // Implementation

#region Implementation -Honor

	public void Set_RewardHonorGui()
	{
		if(m_HonorPoint)
		{
		    if(NStageInstance.sm_Instance != null &&
		       NUserInstance.sm_Instance != null)
			{
				// The gain is current honor minus the honor recorded in the result, floored at 0.
				// For example, 1200 now and 1150 recorded gives "1200([00FF00FF]+50)"; the NGUI
				// color tag shows the gain in green.
				int nAddPoint = (int)(NUserInstance.sm_Instance.Honor - NStageInstance.sm_Instance.ResultGameData.HonorLastPoint);
		        if(nAddPoint < 0)
		            nAddPoint = 0;

		        m_HonorPoint.text = string.Format("{0}([00FF00FF]+{1})", 
		                                          NUserInstance.sm_Instance.Honor,
		                                          nAddPoint);
            }
		}

		if(m_TrophyCount != null) 
	   {
	      if(NStageInstance.sm_Instance != null &&
	         NUserInstance.sm_Instance != null)
	      {
	         // LastTrophy is read from the result data, not from the user instance, even though
	         // the check requires both.
	         m_TrophyCount.text = NStageInstance.sm_Instance.ResultGameData.LastTrophy.ToString();
	      }
	   }

	   if (m_TrophyBonus != null)
	   {
	      if (NStageInstance.sm_Instance != null &&
	          NUserInstance.sm_Instance != null)
	      {
	         // The localized bonus text is used as a format string, with the result's
	         // LastBonusTrophy inserted.
	         m_TrophyBonus.text = string.Format(NUtil.Localize("Pvp_WinningStreak_Bonus"), 
	                                            NStageInstance.sm_Instance.ResultGameData.LastBonusTrophy);
	      }
	   }

	}
	#endregion // Implementation - Honor

	#region UI Istener
    public override void OnClick_RewardNext()
    {
        // Acts only once the button container is active, which Set_Next sets at its end, so clicks
        // before then are ignored.
        if (m_ButtonContainer != null && m_ButtonContainer.gameObject.active && NGameManager.sm_GameManager != null)
            NGameManager.sm_GameManager.ChangePreStage();
    }
    #endregion // UI Listener
}
