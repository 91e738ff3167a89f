/*
 * Shows the player's PvP summary screen: the cards of PvP deck 1, overall and tier rankings, win
 * rate, win and loss counts, and the win streak. It also shows the tier emblem and points, plus a
 * countdown of the current season. UpdateGui copies NChallengeInven's m_PvpInfo into locals and
 * writes each label from them, so a missing record shows zeros and empty strings. The deck icons
 * are filled by UpdateGuiByTroopsInfo. The season countdown is a coroutine kept in m_UpdateTimer
 * so that only one runs at a time.
 */
using UnityEngine;
using System.Collections;

public class NChallengeInfoGui : NGuiBase
{
	public static NChallengeInfoGui sm_Instance = null;
		
	public GameObject			m_objIcon;
	public GameObject[]			m_wgtIcon;
	
	/// <summary>
	/// One card display component per icon widget, created on the first troop refresh and reused
	/// after that.
	/// </summary>
	protected System.Collections.Generic.List<NUpdateCardInstInfo>	m_ChallengeCardInfo;
	
	public UILabel		m_txOverallRankings;
	public UILabel		m_txTierRankings;
	
	public UILabel		m_txWinningRate;
	public UILabel		m_txWinLose;
	public UILabel		m_txWinningStreak;
	
	public GameObject	m_SeasonTimerGroup;
	public UILabel		m_txEndSeasonTime;
	public UISlider		m_SliderTime;
	
	public GameObject	m_NoneSeasonGroup;
		
	public UILabel		m_txTier;
	public UILabel		m_txTierPoint;
	public UISprite		m_GroupEmblem;
	public UISprite		m_TierEmblem;
	public UILabel		m_TireNum;

	//	리뉴얼:	pvp 시즌이 끝나 보상을 받을 수 있다면, Confirm_Detail[결과확인] 버튼의 우측 상단에 붙는 new mark
	public GameObject	m_NewRewardMark;

	/// <summary>
	/// Handle of the running season countdown. Null means none is running, and UpdateGui may start
	/// one.
	/// </summary>
	private	IEnumerator	m_UpdateTimer;

	public NChallengeInfoGui()
	{
		
	}
	
	protected void Awake()
	{
		sm_Instance = this;
		m_ChallengeCardInfo = new System.Collections.Generic.List<NUpdateCardInstInfo>();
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
	
	protected void OnDisable()
	{
		// Deactivation stops running coroutines, so let UpdateGui start the timer again.
		m_UpdateTimer = null;
	}
	
	public void UpdateGui()
	{
		if( NCardTroopInven.sm_Instance != null ) {
			// When the request returns false, the troop icons are refreshed right away from the
			// current data.
			if( !NCardTroopInven.sm_Instance.Request_TroopsInfo( TroopType.Troop_Pvp ) ) {
				UpdateGuiByTroopsInfo();
			}
		}
		
		long ownerRank = 0;
		long tireRank = 0;
		
		uint victoryCount = 0;
		uint defeatedCount = 0;
		uint successiveWinCount = 0;
		uint successiveLoseCount = 0;
		uint point = 0;
		uint totalCount = 0;
		
		string groupSprite = string.Empty;
		string tierSprite = string.Empty;
		
		string tierName = string.Empty;
		
		Tier curTire = Tier.None;
		
		bool bNewRewardMark = false;
		if( NChallengeInven.sm_Instance != null && NChallengeInven.sm_Instance.m_PvpInfo != null ) {
			curTire = NChallengeInven.sm_Instance.m_PvpInfo.PvpTier;
			NPvpInfo.GetTierNames( NChallengeInven.sm_Instance.m_PvpInfo.PvpTierGroup, curTire, out groupSprite, out tierSprite );
			
			victoryCount = NChallengeInven.sm_Instance.m_PvpInfo.m_WinCount;
			defeatedCount = NChallengeInven.sm_Instance.m_PvpInfo.m_LoseCount;
			successiveWinCount = NChallengeInven.sm_Instance.m_PvpInfo.m_SuccessiveWinCount;
			successiveLoseCount = NChallengeInven.sm_Instance.m_PvpInfo.m_SuccessiveLoseCount;
			
			point = NChallengeInven.sm_Instance.m_PvpInfo.PvpPoint;
			tierName = NUtil.Localize( string.Format( "TierGroup_{0}", NChallengeInven.sm_Instance.m_PvpInfo.PvpTierGroup ) );
			totalCount = NChallengeInven.sm_Instance.m_PvpInfo.TotlaGameCount;
			// Only a reward id above 1 lights the mark, so 0 and 1 both leave it hidden.
			bNewRewardMark = NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonRewardId > 1 ? true : false;
			
			ownerRank = NChallengeInven.sm_Instance.m_PvpInfo.m_PvpOverallRank;
			tireRank = NChallengeInven.sm_Instance.m_PvpInfo.m_PvpTireRank;
		}
		
		if( m_NewRewardMark ) {
			m_NewRewardMark.SetActive(bNewRewardMark);
		}
		
		// Season Time ---------------------------
		if( m_UpdateTimer == null ) {
			m_UpdateTimer = UpdateTimer();
			StartCoroutine(m_UpdateTimer);
		}
		
		// 전체 순위 ----------------------------
		if( m_txOverallRankings != null ) {
			// A rank of 0 means unranked and shows the outside-rankings tag instead of a number.
			if( ownerRank == 0 ) {
				m_txOverallRankings.text = NUtil.Localize( "TagOutsideRankings" );
			} else {
				m_txOverallRankings.text = string.Format( NUtil.Localize( "Format_Rankings" ), ownerRank );
			}
		}
		
		// 티어 순위 ----------------------------
		if( m_txTierRankings != null ) {
			if( tireRank == 0 ) {
				m_txTierRankings.text = NUtil.Localize( "TagOutsideRankings" );
			} else {
				m_txTierRankings.text = string.Format( NUtil.Localize( "Format_Rankings" ), tireRank );
			}
		}
		
		// 승률 --------------------------------
		if( m_txWinningRate != null ) {
			// Both counts must be positive. E.g. 3 wins in 8 games gives 0.375, shown as 37.5%,
			// while no wins shows a plain 0%.
			float wiinRate = ( victoryCount > 0 && totalCount > 0 ) ? (float)victoryCount / (float)totalCount : 0.0f;
			
			if( wiinRate > 0.0f ) {
				m_txWinningRate.text = string.Format( "{0:0.0}%", wiinRate *100.0f );
			} else {
				m_txWinningRate.text = "0%";
			}
		}
		
		// 승무패 --------------------------------
		if( m_txWinLose != null ) {
			m_txWinLose.text = string.Format( NUtil.Localize( "Format_WinLose" ), victoryCount, defeatedCount );
		}
		
		// 연승 --------------------------------
		if( m_txWinningStreak != null ) {
			m_txWinningStreak.text = string.Format( NUtil.Localize( "FormatWinningStreak" ), successiveWinCount );
		}
		
		// 티어 포인트 및 랭크 ---------------------
		if( m_txTierPoint != null ) {
			m_txTierPoint.text = point.ToString();
		}
		
		if( m_txTier != null ) {
			m_txTier.text = tierName;
		}		
		
		// 티어 이미지 ---------------------------		
		if( m_GroupEmblem != null ) {
			m_GroupEmblem.spriteName = groupSprite;
		}
		
		if( m_TierEmblem != null ) {
			m_TierEmblem.spriteName = tierSprite;
		}
		
		if( m_TireNum != null ) {
			// The Champion group shows no numeral, and the label's active state is left as it was.
			if( NChallengeInven.sm_Instance != null && NChallengeInven.sm_Instance.m_PvpInfo != null && NChallengeInven.sm_Instance.m_PvpInfo.PvpTierGroup == TierGroup.Champion ) {
				m_TireNum.text = string.Empty;
			} else {
				int nNum = NPvpInfo.ConvertTierNum( curTire );
				// ConvertTierNum returns 0 for tiers without a numeral, and that hides the label.
				m_TireNum.gameObject.SetActive( nNum != 0 );
				m_TireNum.text = nNum.ToString();
			}
		}
	}
	
	public void UpdateGuiByTroopsInfo()
	{
		if( NCardTroopInven.sm_Instance == null || NCardTroopInven.sm_Instance.TroopDic == null)
			return;
		
		// Clones are built only while the list is empty, so this happens once per component. A
		// clone without NUpdateCardInstInfo is not added, which shifts later slots down by one.
		if( m_ChallengeCardInfo.Count == 0 && m_wgtIcon != null && m_objIcon != null ) {
			for(int i = 0; i < m_wgtIcon.Length; ++i) {
				GameObject cloneObj = NGuiBase.AddChild( m_wgtIcon[i], m_objIcon, false );
				if( cloneObj != null ) {
					NUpdateCardInstInfo CardInfo = cloneObj.GetComponent<NUpdateCardInstInfo>();
					if(CardInfo != null) {
						m_ChallengeCardInfo.Add(CardInfo);
					}

					cloneObj.SetActive( false );
				}
			}
		}
		
		System.Collections.Generic.List<NCardInstance> pHonorTroopList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList( TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1 );
		if( pHonorTroopList != null && m_ChallengeCardInfo != null) {
			for( int i = 0; i < m_ChallengeCardInfo.Count; ++i ) {
				// Deck slot positions start at 1, so list index 0 looks for slot 1.
				int target_slot = i + 1;
				
				NCardInstance pCardInst = pHonorTroopList.Find(  (NCardInstance s) => { return (s.GetDeckSlotPos( TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1 ) == target_slot); } );
				// A slot with no matching card keeps whatever it showed before, and fresh clones
				// start hidden.
				if( pCardInst != null ) {
					m_ChallengeCardInfo[i].gameObject.SetActive(true);
					m_ChallengeCardInfo[i].Card_Inst = pCardInst;
				}					
			}
		}
	}
	
	private IEnumerator UpdateTimer()
	{
		if( NChallengeInven.sm_Instance != null ) {
			// 초기화
			if( m_txEndSeasonTime != null ) {
				m_txEndSeasonTime.text = string.Empty;
			}
			
			if( m_SliderTime != null ) {
				m_SliderTime.value = 0.0f;
			}
			
			if( m_NoneSeasonGroup != null ) {
				m_NoneSeasonGroup.SetActive( !NChallengeInven.sm_Instance.m_PvpInfo.IsSeason );
			}
			
			if( m_SeasonTimerGroup != null ) {
				m_SeasonTimerGroup.SetActive( NChallengeInven.sm_Instance.m_PvpInfo.IsSeason );
			}
			// Rechecked every second, so the loop ends by itself once the current time passes the
			// season end.
			while( NChallengeInven.sm_Instance.m_PvpInfo.IsSeason ) {
				System.DateTime startTime = NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonStartTime;
				System.DateTime endTime = NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonEndTime;
				// Server time keeps the countdown in line with the season times. Local time is
				// used only when there is no session.
				System.DateTime curTime = ( NSession.sm_Session != null ) ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
				
				System.TimeSpan seasonDuration = endTime - startTime;
				System.TimeSpan timeDurationValue = endTime - curTime;
				
				// The fraction of the season still remaining, e.g. 6 days left of a 30-day season
				// gives 0.2 on the slider.
				float fTimeValue = (float)( timeDurationValue.TotalSeconds / seasonDuration.TotalSeconds );
				
				string remaindTime = NEncoder.TimeToString(timeDurationValue);
				if( m_txEndSeasonTime != null ) {
					m_txEndSeasonTime.text = string.Format( NUtil.Localize("Format_Remaind"), NEncoder.TimeToString( timeDurationValue ) );
				}
				
				if( m_SliderTime != null ) {
					m_SliderTime.value = fTimeValue;
				}
				
				yield return new WaitForSeconds(1.0f);
			}
			
			if( m_txEndSeasonTime != null ) {
				m_txEndSeasonTime.text = string.Empty;
			}
			
			if( m_SliderTime != null ) {
				m_SliderTime.value = 0.0f;
			}					
		}
		
		// Clearing the handle lets a later UpdateGui start a new countdown.
		m_UpdateTimer = null;
		yield break;
	}
}
