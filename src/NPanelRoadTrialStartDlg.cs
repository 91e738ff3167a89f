/*
 * Start screen for a road trial gate. It shows the matched opponent's deck and nickname, the
 * season, the season rank and the difficulty, and controls the search and start buttons. Start
 * builds one hidden card slot under each deck parent and then calls UpdateRoadTrialStartDlg. That
 * method asks the server for a match when none is usable for the current gate, or enables the
 * buttons and draws the deck once a first search exists. Starting stamps the entry day on the
 * player's road trial deck cards before the game start request is sent. A static sm_Instance
 * points at the live dialog between Awake and OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NPanelRoadTrialStartDlg : NGuiBase
{
	public	static	NPanelRoadTrialStartDlg		sm_Instance			=	null;
	public	NPanelRoadTrialRewardDlg	m_RoadTrialRewardDlg;
	public	UISprite		m_SpBtnSerch;
	public	UIButton		m_SpBtnStart;
	public	GameObject[]	m_DeckParentList;					// Card 출력될 Parent 목록
	public	GameObject		m_UpdateCardInfoPrefab;				// Card 출력하는 Prefab
	protected List<NUpdateCardInstInfo>		m_DeckCardInfo;
	public	UILabel			m_TxRound;
	public	UILabel			m_TxUserLevelName;
	public	UILabel			m_TxSearchPrice;
	public	UILabel			m_TxAddRoundLevel;
	public	UILabel			m_lbSelectLod;
    public  UILabel         m_lbChallengeSeason;
    public  UILabel         m_lbChallengeSeasonRank;

    #region 맴버 변수
	protected virtual void Awake()
	{
		sm_Instance				=	this;
		m_DeckCardInfo			=	new List<NUpdateCardInstInfo>();
	}
	#endregion
	
	#region 멤버 함수
	protected override void Start()
	{
		base.Start();
		if ( m_SpBtnSerch != null ) {	m_SpBtnSerch.gameObject.SetActive(false);	}
		// Start stays disabled until UpdateRoadTrialStartDlg sees the FIRST_SEARCH state.
		if ( m_SpBtnStart != null ) {	m_SpBtnStart.enabled = false;	m_SpBtnStart.SetState(UIButtonColor.State.Disabled, true);	}
		if ( m_TxUserLevelName != null )	{	m_TxUserLevelName.text = string.Empty;	}

		// Deck Info 초기화
		if ( m_DeckParentList != null && m_UpdateCardInfoPrefab )
		{
			for ( int i = 0; i < m_DeckParentList.Length; i++ )
			{
				GameObject		added_obj		=	NGuiBase.AddChild(m_DeckParentList[i], m_UpdateCardInfoPrefab, false);
				if ( added_obj != null )
				{
					NUpdateCardInstInfo		card_info		=	added_obj.GetComponent<NUpdateCardInstInfo>();
					if ( card_info != null )
					{
						m_DeckCardInfo.Add(card_info);
					}
					// Slots start hidden and UpdateCardDeck shows only those whose deck position
					// holds a card.
					added_obj.SetActive(false);		// 비활성화 시켜 놓자.
				}
			}
		}

		UpdateRoadTrialStartDlg();
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance			=	null;
	}
	public void UpdateRoadTrialStartDlg()
	{
		// Accumulate is set to false before the reward dialog is refreshed.
		if ( m_RoadTrialRewardDlg != null ) {	m_RoadTrialRewardDlg.Accumulate = false;	m_RoadTrialRewardDlg.UpdateRoadTrialRewardDlg();	}
		if ( NRoadTrialInven.sm_Instance != null )
		{
			if ( m_TxRound != null ) {	m_TxRound.text = NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Gate.ToString();	}
            if ( m_lbChallengeSeason != null ) {
                m_lbChallengeSeason.text = string.Format("{0} {1}", NUtil.Localize("Challenge_Season"), NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Season );
            }
            if ( m_lbChallengeSeasonRank != null ) {
                // The rank counts down from MAX_STAGE_INDEX as the gate rises: gate 1 shows
                // MAX_STAGE_INDEX and gate 3 shows MAX_STAGE_INDEX - 2. A gate past
                // MAX_STAGE_INDEX is clamped to rank 1, and gate 0 is clamped to MAX_STAGE_INDEX.
                int     season_stage_index  =   Mathf.Clamp(NConstantsCS.RoadTrialDefine.MAX_STAGE_INDEX - (NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Gate - 1), 1, NConstantsCS.RoadTrialDefine.MAX_STAGE_INDEX);
                m_lbChallengeSeasonRank.text = string.Format( NUtil.Localize("Rank_Format_01"), season_stage_index );
            }
            if ( m_lbSelectLod != null ) {	m_lbSelectLod.text = string.Format("{0} {1}", NUtil.Localize("LevelOfDifficulty"), NRoadTrialInven.sm_Instance.LevelOfDifficulty);	}

			bool		is_search		=	false;
			if ( NRoadTrialInven.sm_Instance != null )
			{
				is_search		=	NRoadTrialInven.sm_Instance.IsSearchState(NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Gate);
			}
			// The gate the player is on is one past the cleared count, so with 2 stages cleared it
			// is gate 3.
			ushort		cur_gate		=	(ushort) (NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex + 1);
			// Button and server handling depend on the state only when the match info is for that
			// current gate. For any other gate, the stored opponent deck is drawn directly.
			if ( NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Gate == cur_gate )
			{
				switch ( NRoadTrialInven.sm_Instance.RoadTrialInfo.roadTrialState )
				{
				case NetRoadTrialState.NONE:	// 상대 찾기가 안 된 상태 이므로 서버에 요청 하자.
					if ( NSession.sm_Session ) 	{	NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_RoadTrialMatchInfo() );	}
					break;
				case NetRoadTrialState.FIRST_SEARCH:
					if ( m_SpBtnSerch != null ) {	m_SpBtnSerch.gameObject.SetActive(true);	}
					if ( m_SpBtnStart != null )
					{
						m_SpBtnStart.gameObject.SetActive(true);
						m_SpBtnStart.enabled		=	true;
						m_SpBtnStart.SetState(UIButtonColor.State.Normal, true);
					}
					UpdateCardDeck();
					break;
				// A failed first search asks the server again, the same way as NONE. Any other
				// state leaves the dialog unchanged.
				case NetRoadTrialState.FIRST_SEARCH_FAILED:
					if ( NSession.sm_Session ) 	{	NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_RoadTrialMatchInfo() );	}
					break;
				}
			}
			else
			{
				UpdateCardDeck();
			}
		}
	}

	private void UpdateCardDeck()
	{
		// Card 보여주자
		List<NCardInstance>		card_list		=	null;
		string					nick			=	string.Empty;
		int						user_level		=	0;
		// Deck and nickname are read only when the match info names a real opponent, with a
		// positive user sequence and a non-empty nickname. Otherwise the nickname label is cleared
		// and the slots keep their previous state.
		if ( NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialMatchInfo != null && NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.IsNormal )
		{
			card_list			=	NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_TroopDic.GetDeckCardList(TroopType.Troop_Pvp);
			nick				=	NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Nick_name;
			user_level			=	NDataManager.GetUserLevel((int)NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_User_exp);
		}
		if ( m_DeckCardInfo != null && card_list != null )
		{
			for ( int i = 0; i < m_DeckCardInfo.Count; i++ )
			{
				// Slot i shows the card whose PvP troop 1 deck position is i + 1, so the first
				// slot matches position 1. A slot with no card at that position is hidden.
				int				target_slot			=	i + 1;
				NCardInstance		card_inst		=	card_list.Find( delegate(NCardInstance s) {
					return ( s.GetDeckSlotPos(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1) == target_slot );	} );

				m_DeckCardInfo[i].gameObject.SetActive( card_inst != null );
				if ( card_inst != null )		m_DeckCardInfo[i].Card_Inst		=	card_inst;
			}
		}
		if ( m_TxUserLevelName != null ) {	m_TxUserLevelName.text = nick;	}
	}

	public void OnClick_SerchMath()
	{
		// A search can be sent from this button only in the FIRST_SEARCH state.
		if ( NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialInfo.roadTrialState == NetRoadTrialState.FIRST_SEARCH )
		{
			SendSerchRoadTrialMath( );
		}
	}
	public void SendSerchRoadTrialMath()
	{
		if ( NSession.sm_Session ) 	{	NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_RoadTrialMatchInfo() );	}
	}
	public void OnClick_Start()
	{
		// Starting needs a non-empty opponent deck. Otherwise the player is told that matching is
		// needed and nothing is sent.
		if( NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.IsExistMatchDeck() == true )
		{
            // 들어갈 때 마다 모든 카드에 삽입 해주 자
            if( NCardTroopInven.sm_Instance != null && NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialInfo != null )
            {
                List<NCardInstance>     card_list    =   NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(TroopType.Troop_RoadTrial, NTroopsNo.TroopsNo_1);
                if( card_list != null )
                {
                    for( int i = 0; i < card_list.Count; i++ )
                    {
                        if( card_list[i] == null )        {   continue;   }

                        // Each card in the player's road trial troop 1 gets the entry date's day
                        // of the year, from 1 to 366, before the start request is sent.
                        card_list[i].BaseInfo.road_trial_enter_day      =   Convert.ToUInt16( NRoadTrialInven.sm_Instance.RoadTrialInfo.roadTrialEnterDate.DayOfYear );
                    }
                }
            }

            // Start!!!
			if ( NStageInstance.sm_Instance )
			{
				NStageInstance.sm_Instance.SendStartRoadTrialGame();
			}
		}
		else
		{
			NOkMessageBox.OpenMessageBox( NUtil.Localize("Label_Common_Notify"),		//  NOkMessageBox
				NUtil.Localize("Message_RoadTrial_NeedMatching"),
				null, string.Empty);
		}
	}
	public void OnClick_SkillMacro()
	{
		if ( NManagerBase.sm_BaseInstance != null )
		{
			NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/hero/NPanelSkillMacroDlg.prefab", GameLoad.CachingType.Mortality_LoadStep); 
		}
	}
	public void OnClick_SelectLod()
	{
		if ( NManagerBase.sm_BaseInstance != null && NPanelRoadTrialSelectLODDlg.sm_Instance == null )
		{
			NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/roadTrial/NPanelRoadTrialSelectLODDlg.prefab", GameLoad.CachingType.Mortality_LoadStep); 
		}
		// This dialog closes in both cases; the difficulty dialog is pushed only when none is
		// open.
		OnClick_Close();
	}
	#endregion
}
