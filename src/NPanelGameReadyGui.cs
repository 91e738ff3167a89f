/*
 * Drives the pre-game ready panel. Start copies the static title and troop names into labels and
 * caches the card slot components of each camp deck. It then reads the selected troop, troop type
 * and camp formation from the troop inventory, and sets the cost icon, mercenary button and
 * per-mode widgets from the session stage. UpdateTroop and UpdateChangeTroopNo both lead to
 * UpdateGui, which shows only the deck matching the formation and places each owned deck card in
 * its slot. Button handlers turn the current game mode or stage into a deck scene change, a start
 * request or a dialog.
 */
using UnityEngine;
using System.Collections.Generic;


public class NPanelGameReadyGui : NGuiBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no panel exists.
	/// </summary>
	public static NPanelGameReadyGui	sm_Instance		= null;

	/// <summary>
	/// Static so callers can assign it before the panel starts; Start copies it into m_titleLabel
	/// once, so later changes are not shown.
	/// </summary>
	public static string sm_titleName;
	public static string sm_troopName;

	public UILabel			m_titleLabel;
	public UILabel			m_Troop_Name;

	public GameObject[]		m_CampDecks		= null;
	/// <summary>
	/// One list per entry of m_CampDecks at the same index, filled in Start while each deck is
	/// briefly active.
	/// </summary>
	public List<NUpdateCardInstInfo>[]	m_CampCardList	= null;
	/// <summary>
	/// Slots of the camp deck currently shown, reassigned on every UpdateGui call.
	/// </summary>
	protected	NUpdateCardInstInfo[]	m_CardInfos		= null;

	protected	NTroopsNo		m_SelectTroop	= NTroopsNo.TroopsNo_1;
	protected	NFormationType	m_SelectTroopCamp	= NFormationType.FormationType_32;
	protected	TroopType		m_troopType		= TroopType.Troop_Base;

	public UISprite			m_spCostIcon;
	public UILabel			m_lbCount;
	public UILabel			m_lbCampName;

    public UILabel          m_lbButtonName;

	public GameObject		m_wgGame;
	public GameObject		m_wgFriend;
	public GameObject		m_wgPvp;

	public GameObject		m_BtnSkillMacro;
	public GameObject		m_BtnMecenary;

	public NHeroDeckAbilityGui m_HeroDeckAbilityGui = null;


	void Awake()
	{
		sm_Instance	= this;
	}

	protected override void Start()
	{
		base.Start();

		if( m_titleLabel != null )
		{
			m_titleLabel.text = sm_titleName;
		}

		if( m_Troop_Name != null )
		{
			m_Troop_Name.text = sm_troopName;
		}

		// 캠프 덱들 찾기
		if( m_CampDecks != null )
		{
			m_CampCardList = new List<NUpdateCardInstInfo>[m_CampDecks.Length];

			for( int i = 0; i < m_CampDecks.Length; i++ )
			{
				NUpdateCardInstInfo[] deps = null;

				// 캠프 카드들 찾기 위해 active를 켰다 끄는 작업
				m_CampDecks[i].SetActive( true );

				deps = m_CampDecks[i].GetComponentsInChildren<NUpdateCardInstInfo>();
				if( deps != null )
				{
					m_CampCardList[i] = new List<NUpdateCardInstInfo>();
					for( int j = 0; j < deps.Length; j++ )
                        m_CampCardList[i].Add(deps[j]);
				}

				// Every deck ends inactive after this loop; UpdateGui later turns on only the one
				// that matches the formation.
				m_CampDecks[i].SetActive( false );
			}
		}

		// 세션의 게임 타입에 따라 
		if( NCardTroopInven.sm_Instance != null && NSession.sm_Session != null )
		{
			m_SelectTroop = NCardTroopInven.sm_Instance.SelectedTroopsNo;
			m_troopType = NCardTroopInven.sm_Instance.SelectedTroopType;

			// Challenge, Survival, Raid and Story always use troop 1, whatever was selected in the
			// inventory.
			if( NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Challenge ||
				NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Survival || 
				NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Raid || 
				NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Story )
			{
				m_SelectTroop = NTroopsNo.TroopsNo_1;
			}			

			m_SelectTroopCamp = NCardTroopInven.sm_Instance.GetCampFormation( m_troopType, m_SelectTroop );
		}

		// Raid troops ask the stage instance for in-game card data; other troop types send no
		// request here.
		if( m_troopType == TroopType.Troop_Raid && NStageInstance.sm_Instance != null)
			NStageInstance.sm_Instance.Request_InGameCardInfos( TroopType.Troop_Raid );


		// 스토리 라면
		if( NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Story )
		{
			// In Story the count label shows the stage's needed crystal as "X n", but only when
			// try-stage data exists; otherwise icon and count keep their prefab values.
			if( NStageInstance.sm_Instance && NStageInstance.sm_Instance.TryGameData != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null )
			{
				// 스토리의 갯수 조건식 다르다
				if( m_spCostIcon != null )
				{
					m_spCostIcon.spriteName	= GetWealthSprite( m_troopType );
				}

				if( m_lbCount != null )
				{
					m_lbCount.text = string.Format( "X {0}", NStageInstance.sm_Instance.TryGameData.TryStageData.m_NeedCrystal );
				}
			}
		}
		else
		{
			// 스토리가 아니라면
			if( m_spCostIcon != null )
			{
				// Outside Story only the icon changes; m_lbCount is left as it is.
				m_spCostIcon.spriteName = GetWealthSprite( m_troopType );
			}
		}


		if( m_BtnMecenary != null )
		{
			bool bActive	= false;
			// With a game manager the game mode decides (Adventure or Raid); without one the
			// session stage decides the same way.
			if( NGameManager.sm_GameManager )
			{
				NGameMode eMode	= NGameManager.sm_GameManager.GetGameMode();

				bActive	= ( eMode == NGameMode.Adventure || eMode == NGameMode.Raid );
			}
			else
			{
				bActive	= ( NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Aventure ||
							NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Raid );
			}

			m_BtnMecenary.SetActive( bActive );
		}

		// 각 게임에 따라 wg들 보여주기.
		switch( NSession.sm_Session.CurrentStage )
		{
		// Lobby visits and friend matches show the friend widget, Challenge the PvP widget, and
		// every other stage the normal game widget; one of the three is turned on each time.
		case NSceneStage.SceneStage_LobbyVisit : 
		case NSceneStage.SceneStage_Friend :
			if( m_wgFriend != null )	m_wgFriend.SetActive( true );
			if( m_wgGame != null )		m_wgGame.SetActive( false );
			if( m_wgPvp != null )		m_wgPvp.SetActive( false );
			break;

		case NSceneStage.SceneStage_Challenge :
			if( m_wgFriend != null )	m_wgFriend.SetActive( false );
			if( m_wgGame != null )		m_wgGame.SetActive( false );
			if( m_wgPvp != null )		m_wgPvp.SetActive( true );
			break;

		default :
			if( m_wgFriend != null )	m_wgFriend.SetActive( false );
			if( m_wgGame != null )		m_wgGame.SetActive( true );
			if( m_wgPvp != null )		m_wgPvp.SetActive( false );
			break;
		}

		UpdateTroop();
	}


	protected override void OnDestroy()
    {
		base.OnDestroy();
		sm_Instance	= null;
	}

	/// <summary>
	/// Maps a troop type to its cost sprite name; types not listed return an empty string.
	/// </summary>
	protected string GetWealthSprite( TroopType troopType )
	{
		string wealth	= string.Empty;

		switch( troopType )
		{
		case TroopType.Troop_Base : wealth	= "stamina";		break;
		case TroopType.Troop_Raid : wealth	= "icRaidAttack";	break;
		case TroopType.Troop_Pvp : wealth = "staminaPvp"; break;
		case TroopType.Troop_DeathTemple : wealth = "staminaSuvival"; break;
		case TroopType.Troop_RoadTrial : wealth = "staminaRoadTrial"; break;
		}

		return wealth;
	}


	public void UpdateTroop()
	{
		// troopIdx is fixed at 1, so each call resets m_SelectTroop to the member with value 1
		// before redrawing; the None and over-TroopsNo_3 checks guard that cast.
		int troopIdx =  1;
		int i   = Mathf.Clamp( troopIdx - 1, 0, troopIdx);
		NTroopsNo troopIdxs = (NTroopsNo)troopIdx;		

		if( troopIdxs == NTroopsNo.TroopsNo_None )
			troopIdxs = NTroopsNo.TroopsNo_1;

		if( troopIdxs > NTroopsNo.TroopsNo_3 )
		{
			Debug.Log ( "OnChange_Troop::troopIdxs(" + troopIdx  + ") over limit." );
			return;
		}

		m_SelectTroop = troopIdxs;

		bool bDisableUpdate = false;
		
		NFormationType campForm = NFormationType.FormationType_32;		
		if( NCardTroopInven.sm_Instance != null )
		{
			campForm = NCardTroopInven.sm_Instance.GetCampFormation( m_troopType, m_SelectTroop );
			// A true result from Request_TroopsInfo skips the UpdateGui call at the end; without
			// an inventory the result stays false and the panel redraws with formation 32.
			bDisableUpdate = NCardTroopInven.sm_Instance.Request_TroopsInfo( m_troopType );
		}

		if( m_lbCampName != null )
		{
			// Raid hides the camp name and shows the hero deck ability panel instead; every other
			// troop type does the reverse.
			bool bActive = m_troopType == TroopType.Troop_Raid ? false : true;
			m_lbCampName.gameObject.SetActive( bActive );
		}

		if( m_HeroDeckAbilityGui != null )
		{
			bool bActive = m_troopType == TroopType.Troop_Raid ? true : false;
			m_HeroDeckAbilityGui.gameObject.SetActive( bActive );

			if(bActive == true)
				m_HeroDeckAbilityGui.UpdateHeroDeckAbilityGui(TroopType.Troop_Raid, false);
		}

		if( bDisableUpdate == false )
			UpdateGui(campForm);
	}

	/// <summary>
	/// Redraws for the current m_SelectTroop without resetting it to troop 1 or sending a troops
	/// request, unlike UpdateTroop.
	/// </summary>
	public void UpdateChangeTroopNo()
	{
		NFormationType campForm = NFormationType.FormationType_32;
		if( NCardTroopInven.sm_Instance != null )
			campForm = NCardTroopInven.sm_Instance.GetCampFormation( m_troopType, m_SelectTroop );

		UpdateGui( campForm );
	}

	public void UpdateGui(NFormationType formation)
	{
		if( formation != m_SelectTroopCamp )
		{
			m_SelectTroopCamp = formation;
		}

		// The camp label is built from the inventory's formation, not from the argument; None or a
		// missing inventory falls back to formation 32.
		NFormationType	campForm		= NCardTroopInven.sm_Instance != null ? NCardTroopInven.sm_Instance.GetCampFormation( m_troopType, m_SelectTroop ) : NFormationType.FormationType_None;

		if( campForm == NFormationType.FormationType_None )
			campForm = NFormationType.FormationType_32;

		int campLevel	= NUserInstance.sm_Instance.GetCampTypeLevel( campForm );

		// A level of zero or below is shown as Lv.1.
		if( campLevel <= 0 ) 
			campLevel = 1;

		if( m_lbCampName )
			m_lbCampName.text	= string.Format( "{0} Lv.{1}", NConstants.GetCampName( campForm ), campLevel );

		// 선택된 덱 --> 현재 보유중.
		NCardInstance[] cards = null;
		if( NCardTroopInven.sm_Instance != null )
		{
			cards = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray( m_troopType, m_SelectTroop );
		}

		// 어떤 캠프인지 알아내기
		int activeValue = 0;
		if( m_CampDecks != null )
		{
			// Formation values map to deck indices one lower and clamped to 0..4: value 3 selects
			// index 2, values 1 and below select 0, values 6 and above select 4.
			activeValue = Mathf.Clamp( (int)formation - 1, 0, 4 );
			for( int i = 0; i < m_CampDecks.Length; i++ )
			{
				if( m_CampDecks[i] == null )
					continue;

				if( activeValue != i )
				{
					m_CampDecks[i].SetActive( false );
				}
				else
				{
					m_CampDecks[i].SetActive( true );
					// This live lookup stays in use only when no cached list covers activeValue;
					// otherwise the list built in Start replaces it just below.
					m_CardInfos = m_CampDecks[i].GetComponentsInChildren<NUpdateCardInstInfo>();
				}
			}
		}

		// 어떤 캠프인지 알아냈으면 그 캠프만 list에서 초기화 작업을 해준다
		if( m_CampCardList != null && activeValue < m_CampCardList.Length )
		{
			m_CardInfos = m_CampCardList[activeValue].ToArray();
		}

		if( m_CardInfos != null )
		{
			// 3. 선택된 부대 영웅 및 Base 카드 비활성
			for( int i = 0; i < m_CardInfos.Length; i++ )
			{
				if( m_CardInfos[i] == null )
					continue;

				// Every slot is cleared and hidden first, so slots with no owned card stay hidden
				// after the placement loop.
				m_CardInfos[i].Card_Inst = null;
				m_CardInfos[i].InitCardInfo();
				m_CardInfos[i].gameObject.SetActive(false);				
			}

			// 4. 가지고 있는거 다시 설정
			if( cards != null )
			{
				for( int i = 0; i < cards.Length; i++ )
				{
					if( cards[i] != null )
					{
						// refresh card from Deck-pos
						int deckSlotPos	= cards[i].GetDeckSlotPos( m_troopType, m_SelectTroop ) - 1;

						// Deck slot positions are 1-based: a card at slot 1 goes to index 0, while
						// a result below 0 or past the array end leaves the card unshown.
						if( deckSlotPos >= 0 )
						{
							if( deckSlotPos < m_CardInfos.Length && m_CardInfos[deckSlotPos] != null )
							{
								m_CardInfos[deckSlotPos].gameObject.SetActive(true);
								m_CardInfos[deckSlotPos].Card_Inst	= cards[i];
							}
						}
					}
				}
			}
		}
	}


	/// 누르면 다음 단계 게임으로
	public void OnClick_ChangeHero()
	{
		// 팝업 매니저에 이 다이얼로그 없음을 알림
		if( NPopupManager.sm_Instance != null )
			NPopupManager.sm_Instance.Add_Popup( "bundle/gui/raid/NPanelGameReadyGuiPreFab.prefab", NSession.sm_Session.CurrentStage, 0.2f );

		// 덱에 넣기
		if( NManagerBase.sm_BaseInstance != null )
		{
			// Each stage maps to its deck scene; Challenge, LobbyVisit and Friend share the
			// challenge deck scene, and stages not listed change nothing.
			switch( NSession.sm_Session.CurrentStage )
			{
			case NSceneStage.SceneStage_Story :			NManagerBase.sm_BaseInstance.ChangeSceneNotify( NSceneStage.SceneStage_Hero );					break;
			case NSceneStage.SceneStage_Guild :			NManagerBase.sm_BaseInstance.ChangeSceneNotify( NSceneStage.SceneStage_GuildDeck );				break;
			case NSceneStage.SceneStage_Challenge :		NManagerBase.sm_BaseInstance.ChangeSceneNotify( NSceneStage.SceneStage_ChallengeDeck );			break;
			case NSceneStage.SceneStage_LobbyVisit :		NManagerBase.sm_BaseInstance.ChangeSceneNotify( NSceneStage.SceneStage_ChallengeDeck );			break;
			case NSceneStage.SceneStage_Friend :		NManagerBase.sm_BaseInstance.ChangeSceneNotify( NSceneStage.SceneStage_ChallengeDeck );			break;
			case NSceneStage.SceneStage_Raid :			NManagerBase.sm_BaseInstance.ChangeSceneNotify( NSceneStage.SceneStage_RaidDeck );					break;
			case NSceneStage.SceneStage_Survival :		NManagerBase.sm_BaseInstance.ChangeSceneNotify( NSceneStage.SceneStage_SurvivalDeck );				break;
			case NSceneStage.SceneStage_RoadTrial :		NManagerBase.sm_BaseInstance.ChangeSceneNotify( NSceneStage.SceneStage_RoadTrialDeck );			break;
			case NSceneStage.SceneStage_InfiniteSelect:	NManagerBase.sm_BaseInstance.ChangeSceneNotify( NSceneStage.SceneStage_InfinityDeck );				break;
			}
		}
	}

	// 누르면 dialog 없애고 게임으로 다음단계 진행
    // ------------------------------------------------------------------------------------------
    public virtual void OnClick_GameStart()
    {
        // With a game manager the game mode picks the start call; without one the session stage
        // picks it, often through a scene root GUI. Modes or stages not listed do nothing.
        if (NGameManager.sm_GameManager != null)
        {
            switch( NGameManager.sm_GameManager.GetGameMode() )
            {
				case NGameMode.Challenge:
				{
                    // At or above the trophy cap the player is asked first; the message box gets
                    // the method name "TrySendStartPvpGame" as a string, so renaming that method
                    // breaks the confirm path.
                    if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.Trophy >= NConstantsCS.WealthDefine.TROPHY_CNT_MAX)
                    {
                        NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Challange_MaxTrophy"), this, "TrySendStartPvpGame", null, string.Empty);
                        return;
                    }

                    TrySendStartPvpGame();
                }
                break;

				case NGameMode.Raid:
				{
					// Raid, DeathTemple, RoadTrial, PvPFriend and Story each hand the start to the
					// stage instance and do nothing without one.
					if(NStageInstance.sm_Instance != null)
						NStageInstance.sm_Instance.SendStartRaidGame();
				}
					break;
				case NGameMode.DeathTemple: 
				{
					if(NStageInstance.sm_Instance != null)
						NStageInstance.sm_Instance.SendStartSurvivalGame();
				}
					break;

				case NGameMode.RoadTrial: 
				{
					if(NStageInstance.sm_Instance != null)
						NStageInstance.sm_Instance.SendStartRoadTrialGame();
				}
					break;
				case NGameMode.PvPFriend :
				{
					if( NStageInstance.sm_Instance != null )
						NStageInstance.sm_Instance.SendStartPvpGameWithFriend();
				}
					break;

				case NGameMode.Story :
				{
					if(NStageInstance.sm_Instance != null)
						NStageInstance.sm_Instance.StartStoryGame();
				}
					break;
			}
		}
		else
		{
			switch( NSession.sm_Session.CurrentStage )
			{
				case NSceneStage.SceneStage_Raid:
                {
                    if(NSceneRaidRootGui.sm_Instance != null)
						NSceneRaidRootGui.sm_Instance.StartRaidGame();
                }
                break;

                case NSceneStage.SceneStage_Survival:
                {
                     if(NSceneSurvivalSelectRootGui.sm_Instance != null)
						NSceneSurvivalSelectRootGui.sm_Instance.StartSurvivalGame();
                }
                break;

                case NSceneStage.SceneStage_Challenge:
                {
                    // Same trophy check as in the game-mode branch, with the same by-name
                    // callback.
                    if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.Trophy >= NConstantsCS.WealthDefine.TROPHY_CNT_MAX)
                    {
                        NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Challange_MaxTrophy"), this, "TrySendStartPvpGame", null, string.Empty);
                        return;
                    }

                    TrySendStartPvpGame();
                }
                break;

				case NSceneStage.SceneStage_LobbyVisit : 
				{
					if( NSceneVisitRootGui.sm_Instance != null )
						NSceneVisitRootGui.sm_Instance.StartPvpGameWidhFriend();
				}
					break;

				case NSceneStage.SceneStage_Story :
                {
					if(NStageInstance.sm_Instance != null)
						NStageInstance.sm_Instance.SetStoryGame();
                }
                break;

				case NSceneStage.SceneStage_Friend :
				{
					if( NVisitInven.sm_Instance )
						NVisitInven.sm_Instance.StartPvpGameWidhFriend();
				}
					break;
			}
        }
    }

	/// <summary>
	/// Public because the Challenge confirm box calls it by name; it sends the PvP start with true.
	/// </summary>
	public void TrySendStartPvpGame()
	{
		if(NStageInstance.sm_Instance != null)
			NStageInstance.sm_Instance.SendStartPvpGame(true);
	}

	public void OnClick_SkillMacro()
	{
		if( NManagerBase.sm_BaseInstance != null )
		{
			NManagerBase.sm_BaseInstance.PushDialog( "bundle/gui/hero/NPanelSkillMacroDlg.prefab", GameLoad.CachingType.Mortality_LoadStep );
		}
	}

	public void OnClick_ContinueDlg()
	{
		if( NChallengeManager.sm_Instance )
		{
			NChallengeManager.sm_Instance.PushDialog( "bundle/gui/challenge/NChallengeGameContinueDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep );
		}
	}

	public void OnClick_Mecenary()
	{
		// 정책 체크
		if ( NUserInstance.IsLockContent( NPolicyLockContent.Mercenary ) == true )
		{			
			// Locked mercenary content makes the click do nothing.
			return;
		}

		// 이미 떠있으면 더 이상 띄우지 않는다.
		if( NMercenaryDlg.sm_Instance == null && NManagerBase.sm_BaseInstance != null )
		{			
			NManagerBase.sm_BaseInstance.PushDialog( "bundle/gui/mercenary/NPanelMercenaryDlg.prefab", GameLoad.CachingType.Mortality_LoadStep );
		}
	}
}
