/*
 * Holds the per-stage state for one scene-resident instance and drives the start of every game
 * mode, from the menu request to the scene load. Each SendStart* method runs its own mode gates,
 * such as wealth balance, empty deck, season or entry limits. Most then start the CheckGameStart
 * coroutine, which walks a fixed series of confirmation dialogs held open by m_bNextStep and
 * finally runs a Start* callback that starts the matching Process_* coroutine on NSession. The
 * OnProcess_* handlers all funnel into StageStart, which picks cutscene or game loading, snapshots
 * deck card experience and resets skill macro progress. During play, ProcWaveLevelUp and
 * UpdateWaveDeckExp compare and refresh that experience snapshot, CalculationGameClear rates a
 * finished run, and UpdateDropRewardInfo stores drop results.
 */
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

using Debug = UnityEngine.Debug;

public class NStageInstance : MonoBehaviour
{
	// ================================================================================================================
	// Inner Class
	// ================================================================================================================

	public class NCardExpInfo
	{
		/// <summary>
		/// Card sequence used to find the live card again through TroopDic.FindCardInst.
		/// </summary>
		public System.UInt64	m_Guid;
		public int				m_Exp;

		public NCardExpInfo()
		{
		}

		/// <summary>
		/// Copies the card's sequence and current experience; a null card leaves both fields
		/// untouched, so a fresh instance keeps 0 and 0.
		/// </summary>
		public void UpdateCardExpInfo( NCardInstance cardInst )
		{
			if ( cardInst == null )
				return;

			m_Guid	= cardInst.Card_Seq;
			m_Exp	= cardInst.m_CardExp;
		}
	}

	/// <summary>
	/// Progress through a skill macro list: time spent on the current step and the index of that
	/// step, which cycles back to the first entry.
	/// </summary>
	public class NSkillMacroProcInfo
	{
		public	float	m_ProcTime;
		public int		m_MacroStep;

		public NSkillMacroProcInfo()
		{
		}

		public	void	Clear()
		{
			m_ProcTime	= 0.0f;
			m_MacroStep	= 0;
		}

		/// <summary>
		/// Resets the step timer and advances the index, wrapping to 0 once it reaches the list
		/// length; with 3 entries the index runs 0, 1, 2, 0. A null list skips the wrap, so the
		/// index just keeps growing.
		/// </summary>
		public void		NextStep( List<NetSkillMacroInfo> macroInfoList )
		{
			m_ProcTime	= 0.0f;

			m_MacroStep++;
			if ( macroInfoList != null )
			{
				if ( m_MacroStep >= macroInfoList.Count )
					m_MacroStep	= 0;
			}
		}
	}

	/// <summary>
	/// Chooses which drop record of the try-game data UpdateDropRewardInfo fills: Drop writes
	/// m_DropInfo and Trap writes m_EpicDropInfo.
	/// </summary>
	public enum NDropRewardType
	{
		Drop,
		Trap
	}


	// ================================================================================================================
	// Singleton
	// ================================================================================================================

	public	static NStageInstance	sm_Instance = null;


	// ================================================================================================================
	// Private - Data
	// ================================================================================================================

	// Stage의 시작 시점에 선택한 base 정보.
	private NetStageInfo		_baseStageInfo;
	// Stage 시작시 설정된 게임 정보
	private NTryGameData		_tryGameData;

	private int					_tryCrystalChapter = 0;

	// Stage 실행 중에 사용자가 마지막으로 클리어한 스테이지 정보
	private int					_lastClearStageIdx = 0;

	// Stage 완료시 게임 정보
	private NResultGameData		_resultGameData;

	private	string[]			_decklives		= null;

	// Stage의 시작 시점에 설정한 카드들의 Exp 정보
	private NCardExpInfo[]		_deckExps		= null;
	/// <summary>
	/// Experience of each deck card as it stood when the stage started; SaveDeckExp fills it, and
	/// this class does not refresh it afterwards, unlike the wave copy.
	/// </summary>
	public NCardExpInfo[]		Deck_Exps		{ get { return _deckExps; } }

	// Stage의 시작 시점에 설정한 카드들의 Exp 정보, WaveClear에서 Level Up 시점 계산에 사용된다.
	private NCardExpInfo[]		_deckWaveExps	= null;
	/// <summary>
	/// Wave copy in the same slot order as Deck_Exps; UpdateWaveDeckExp refreshes it to current
	/// experience, and ProcWaveLevelUp compares live cards against it to spot level-ups.
	/// </summary>
	public NCardExpInfo[]		Deck_WaveExps	{ get { return _deckWaveExps; } }

	protected System.DateTime					m_LastStageStartTime;

	/// <summary>
	/// One progress tracker per entry; Awake creates two, and StageStart clears each before a stage
	/// loads.
	/// </summary>
	public NSkillMacroProcInfo[]			m_SkillMacroProcInfo = null;


	public NetStageInfo BaseInfo
	{
		set { _baseStageInfo = value; }
		get { return _baseStageInfo; }
	}

	/// <summary>
	/// Shared by the flow below: CheckGameStart resets its state, StageStart reads its stage data
	/// and start cutscene, and several SendStart* methods write TryStageData before the checks run.
	/// </summary>
	public NTryGameData TryGameData
	{
		set { _tryGameData = value; }
		get { return _tryGameData; }
	}

	public int TryCrystalChapter
	{
		set { _tryCrystalChapter = value; }
		get { return _tryCrystalChapter; }
	}

	public int LastClearStage
	{
		set { _lastClearStageIdx = value; }
		get { return _lastClearStageIdx; }
	}

	public NResultGameData ResultGameData
	{
		set { _resultGameData = value; }
		get { return _resultGameData; }
	}

	public string[] Deck_Lives
	{
		set { _decklives = value; }
		get { return _decklives; }
	}


	// ================================================================================================================
	// Unity - Functions
	// ================================================================================================================

	// --------------------------------------------------------------------------------------------
	private void Awake()
	{
		// Registers the static instance first so other objects can reach it, then gives the three
		// data holders fresh objects so the properties return non-null values before the first
		// stage.
		sm_Instance = this;

		_baseStageInfo	= new NetStageInfo();
		_tryGameData	= new NTryGameData();
		_resultGameData = new NResultGameData();

		// StageStart only clears these trackers and never creates them, so they must exist before
		// any stage starts.
		m_SkillMacroProcInfo = new NSkillMacroProcInfo[2];
		for ( int i = 0; i < m_SkillMacroProcInfo.Length; i++ )
		{
			m_SkillMacroProcInfo[i] = new NSkillMacroProcInfo();
		}
	}

	// --------------------------------------------------------------------------------------------
	private void Start()
	{
		// Start runs after every Awake in the scene, so this zero replaces any value another
		// object's Awake may have set.
		_lastClearStageIdx = 0;
	}

	// --------------------------------------------------------------------------------------------
	private void OnDestroy()
	{
		// Drops the static reference so callers that test sm_Instance for null do not reach a
		// destroyed component.
		sm_Instance = null;
	}

	// ================================================================================================================
	// Public - Functions
	// ================================================================================================================

	// --------------------------------------------------------------------------------------------
	public void Clear()
	{
		// Resets the last cleared stage and replaces the three data holders; the deck experience
		// snapshots, deck lives and macro progress keep their values.
		_lastClearStageIdx = 0;

		_baseStageInfo	= new NetStageInfo();
		_tryGameData	= new NTryGameData();
		_resultGameData	= new NResultGameData();
	}

	public void StageStart()
	{
		// A start cutscene plays only while the state is still None, which CheckGameStart sets.
		// Once the state is StartCutScene, a later StageStart call takes the else branch and goes
		// to game loading.
		if( _tryGameData.TryStageData != null && _tryGameData.m_TryGameState == NTryGameData.NTryGameState.TryGameState_None &&
			_tryGameData.TryStageData.m_StartCutScene != null )
		{
			_tryGameData.m_TryGameState = NTryGameData.NTryGameState.TryGameState_StartCutScene;
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_CutSceneLoading;
		}
		else
		{
			_tryGameData.m_TryGameState = NTryGameData.NTryGameState.TryGameState_Game;
		    NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_GameLoading;
		}

		// The snapshot is retaken at every stage start, so wave level-up checks measure experience
		// gained from this moment on.
		SaveDeckExp();

		if ( m_SkillMacroProcInfo != null )
		{
			for ( int i = 0; i < m_SkillMacroProcInfo.Length; i++ )
			{
				if ( m_SkillMacroProcInfo[i] != null )
				{
					m_SkillMacroProcInfo[i].Clear();
				}
			}
		}

		// Scene loading comes last, after ToSceneStage, the state and the snapshots are all set.
		if ( NManagerBase.sm_BaseInstance != null )
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
	}

	private void SaveDeckExp()
	{
		// With no chosen stage the mode defaults to Adventure, so the selected base troop is
		// snapshotted.
		NGameMode gameMode = NGameMode.Adventure;
		if ( _tryGameData.TryStageData != null )
		{
			gameMode	= _tryGameData.TryStageData.m_GameMode;
		}

		NCardInstance[]		cardInsts = null;

		// Maps the mode to the troop whose deck is snapshotted. Modes with no case here, such as
		// Event and Quest, leave cardInsts null, and both arrays keep their previous contents.
		switch ( gameMode )
		{
			case NGameMode.Adventure:
			case NGameMode.CrystalDungeon:
			case NGameMode.DeathTemple:
			case NGameMode.DailyDungeon:
			case NGameMode.RoadTrial:
				// These modes use the player's currently selected base troop; every case below
				// uses troop 1 of a mode-specific troop type.
				cardInsts = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray( TroopType.Troop_Base, NCardTroopInven.sm_Instance.SelectedTroopsNo );
				break;

			case NGameMode.Story:
				cardInsts = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray( TroopType.Troop_Base, NTroopsNo.TroopsNo_1 );
				break;

			case NGameMode.Challenge:
			case NGameMode.PvPFriend:
				cardInsts = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray( TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1 );
				break;

			case NGameMode.Invade:
				cardInsts = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray( TroopType.Troop_Invade, NTroopsNo.TroopsNo_1 );
				break;

			case NGameMode.GuildWar:
				cardInsts = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray( TroopType.Troop_GuildWar, NTroopsNo.TroopsNo_1 );
				break;

			case NGameMode.Infinity:
				cardInsts = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray( TroopType.Troop_Tower, NTroopsNo.TroopsNo_1 );
				break;

			case NGameMode.Dragon:
				cardInsts = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray( TroopType.Troop_Dragon, NTroopsNo.TroopsNo_1 );
				break;

			case NGameMode.Raid:
				cardInsts = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray( TroopType.Troop_Raid, NTroopsNo.TroopsNo_1 );
				break;
		}

		// Both arrays take the deck's length and slot order. A null card leaves a null slot, which
		// UpdateWaveDeckExp and ProcWaveLevelUp skip.
		if ( cardInsts != null && cardInsts.Length > 0 )
		{
			_deckExps = new NCardExpInfo[cardInsts.Length];
			_deckWaveExps = new NCardExpInfo[cardInsts.Length];
			for ( int i = 0; i < cardInsts.Length; i++ )
			{
				NCardInstance	cardInst = cardInsts[i];
				if ( cardInst == null )
					continue;

				_deckExps[i] = new NCardExpInfo();
				_deckExps[i].UpdateCardExpInfo( cardInst );

				_deckWaveExps[i] = new NCardExpInfo();
				_deckWaveExps[i].UpdateCardExpInfo( cardInst );
			}
		}
	}

	/// <summary>
	/// Refreshes the wave snapshot to each card's current experience by finding the card again by
	/// sequence; cards no longer found keep their old value. Running this before ProcWaveLevelUp
	/// would make old and current levels equal and hide the level-up.
	/// </summary>
	public void UpdateWaveDeckExp()
	{
		if ( _deckWaveExps == null || _deckWaveExps.Length <= 0 )
			return;

		foreach ( NCardExpInfo expInfo in _deckWaveExps )
		{
			if ( expInfo == null )
				continue;

			NCardInstance	cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst( expInfo.m_Guid );
			if ( cardInst == null )
				continue;

			expInfo.m_Exp = cardInst.m_CardExp;
		}
	}

	/// <summary>
	/// Starts up to two requests: one for the master card's details and one for the troop's
	/// details. Returns true when at least one of them was started.
	/// </summary>
	public bool Request_InGameCardInfos( TroopType troop_type )
	{
		int		requestCount = 0;

		if ( NCardTroopInven.sm_Instance != null )
		{
			// The master card is considered only while its DirtyFlag is set.
			if ( NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.MasterCardInst != null && NUserInstance.sm_Instance.MasterCardInst.DirtyFlag == true )
			{
				// The flag stays true unless the troop list holds a card with the master card's
				// card_seq. A null troop list also leaves it true, so the detail request is sent.
				bool			bIsMasterCardInTroop = true;
				NTroopsNo		trootype;
				List<NCardInstance>	cardInstList = NCardTroopInven.sm_Instance.GetTroop( troop_type, out trootype );
				if ( cardInstList != null )
				{
					if ( cardInstList.Find( delegate(NCardInstance s) { return s.BaseInfo.card_seq == NUserInstance.sm_Instance.MasterCardInst.BaseInfo.card_seq; } ) != null )
						bIsMasterCardInTroop = false;
				}

				// 마스터 카드가 덱에 없다면 무조건 요청한다.
				if ( bIsMasterCardInTroop == true )
				{
					NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_CardDetailInfo( NUserInstance.sm_Instance.MasterCardInst.Card_Seq ) );
					requestCount++;
				}
			}

			// Counted only when Request_TroopsDetailInfo reports that it sent a request.
			if ( NCardTroopInven.sm_Instance.Request_TroopsDetailInfo( troop_type ) == true )
				requestCount++;
		}

		if ( requestCount > 0 )
			return true;

		return false;
	}

	// --------------------------------------------------------------------------------------------
	public void SendStartAdventureGame()
	{
		// 다이아 체크
		string		text = string.Empty;
		string		btnText = string.Empty;
		// The crystal cost comes from the chosen stage's m_NeedCrystal. On a shortfall the start
		// dialog stops waiting, and the charge box either calls this method again on confirm or
		// calls EndGameStart on cancel.
		if ( NUserInstance.CheckWealthBalance( WealthType.Crystal, (int)this._tryGameData.TryStageData.m_NeedCrystal, out text, out btnText ) == false )
		{
			if ( NStartAdventureGameDlg.sm_Instance != null )
				NStartAdventureGameDlg.sm_Instance.WaitForServer = false;

			// The product supplies the amount offered, taken from the first reward's maximum
			// count, and the ruby price shown in the charge box.
			NProductData		productData = NDataManager.sm_Instance.FindProductData( 10401 );
			if ( productData != null && productData.m_RewardData != null )
			{
				// 다이아 충전 메시지 박스를 열어준다.
				NWealthChargeMsgBoxGui.Open( text,
											 NUtil.Localize( "Format_WealthCharge_Ask_Crystal" ),
											 WealthType.Crystal,
											 (uint)productData.m_RewardData.m_Rewards[0].GetCount( NRewardData.NRewardBase.CountType.Max ),
											 WealthType.Ruby,
											 (uint)productData.GetJewelPrice( true ),
											 new EventDelegate( this, "SendStartAdventureGame" ),
											 new EventDelegate( this, "EndGameStart" ) );
			}
			else
			{
				Debug.LogError( "NStageInstance - SendStartAdventureGame - productData is null" );
			}

			return;
		}

		// 1단계 : 골드 체크
		int			iGold = (int)NUserInstance.sm_Instance.Gold;
		NItemData	itemData = NDataManager.sm_Instance.FindItemDataByType( NItemType.Gold );
		if ( itemData != null )
		{
			// Gold at or above the gold item's m_ItemCountMax means the wallet is at its cap; at
			// the cap the skip dialog is shown instead of going straight to the deck checks.
			if ( iGold >= itemData.m_ItemCountMax )
			{
				bool		bIsRepeatGame = false;
				if ( NRepeatGameInven.sm_Instance != null )
					bIsRepeatGame = NRepeatGameInven.sm_Instance.IsRepeatGame( NGameMode.Adventure );

				// During repeat play the dialog appears only while EnableSkipWealthDlg is set;
				// with it cleared, control falls through and the start continues without asking.
				if ( bIsRepeatGame == true )
				{
					if ( NRepeatGameInven.sm_Instance.EnableSkipWealthDlg == true )
					{
						if ( NStartAdventureGameDlg.sm_Instance != null )
							NStartAdventureGameDlg.sm_Instance.WaitForServer = false;

						NSkipWealthDlg.OpenMessageBox( WealthType.Gold, this, "OnSendStartAdventureGame" );

						// Outside the adventure scene stage the flag is cleared after the dialog
						// opens, so later repeat rounds do not show it.
						if ( NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Aventure )
						{
							if ( bIsRepeatGame == true && NRepeatGameInven.sm_Instance != null )
								NRepeatGameInven.sm_Instance.EnableSkipWealthDlg = false;
						}

						return;
					}
				}
				else
				{
					if ( NStartAdventureGameDlg.sm_Instance != null )
						NStartAdventureGameDlg.sm_Instance.WaitForServer = false;

					// Outside repeat play the dialog is always shown at the cap, and its callback
					// OnSendStartAdventureGame continues the start.
					NSkipWealthDlg.OpenMessageBox( WealthType.Gold, this, "OnSendStartAdventureGame" );
					return;
				}
			}
		}

		// 2단계 : 덱 체크
		OnSendStartAdventureGame();
	}

	/// <summary>
	/// Marks the start dialog as waiting, then hands all further checks to CheckGameStart with the
	/// base troop and the Gold and Ruby caps. StartAdventureGame runs only if every check passes.
	/// </summary>
	public void OnSendStartAdventureGame()
	{
		if ( NStartAdventureGameDlg.sm_Instance != null )
			NStartAdventureGameDlg.sm_Instance.WaitForServer = true;

		NGameMode	gameMode = NGameMode.None;
		if ( NGameManager.sm_GameManager != null )
		{
			gameMode = NGameManager.sm_GameManager.GetGameMode();
		}

		bool		bIsRepeatGame = false;
		if ( NRepeatGameInven.sm_Instance != null )
			bIsRepeatGame = NRepeatGameInven.sm_Instance.IsRepeatGame( gameMode );

		switch ( gameMode )
		{
			case NGameMode.Adventure:
			case NGameMode.CrystalDungeon:
				break;
		}

		// A selected troop of None falls back to troop 1; the other modes that use the selected
		// troop apply the same fallback.
		NTroopsNo			troopNumber = NCardTroopInven.sm_Instance.SelectedTroopsNo;
		if ( troopNumber == NTroopsNo.TroopsNo_None )
			troopNumber = NTroopsNo.TroopsNo_1;

		List<WealthType>	wealthTypeList = new List<WealthType>()
												{	WealthType.Gold,
													WealthType.Ruby,
												};

		// m_currentRoutine keeps the routine so EndGameStart can stop it. Starting another check
		// overwrites the reference, so only the latest routine can be stopped that way.
		m_currentRoutine = StartCoroutine( CheckGameStart( _tryGameData.TryStageData,
														   NGameMode.Adventure,
														   TroopType.Troop_Base,
														   troopNumber,
														   wealthTypeList,
														   false,
														   new NEventDelegate( this, "StartAdventureGame" ) ) );
	}

	/// <summary>
	/// Stores the chosen world, difficulty, chapter and stage index on the user and sends them
	/// first, then requests card and mercenary details and starts the adventure start coroutine on
	/// the session.
	/// </summary>
	public void StartAdventureGame()
	{
		// 로컬저장 최종 월드, 난이도, 스테이지
		NUserInstance.sm_Instance.LastAdvWorld = (int)_tryGameData.TryStageData.m_World;
		NUserInstance.sm_Instance.LastLevelOfDifficulty = (int)_tryGameData.TryStageData.m_LevelOfDifficulty;
		NUserInstance.sm_Instance.LastChapter = (int)_tryGameData.TryStageData.m_Chapter;
		NUserInstance.sm_Instance.LastAdvStage = (int)_tryGameData.TryStageData.m_StageIndex;
		NUserInstance.sm_Instance.SendWorldSaveData();

		Request_InGameCardInfos( TroopType.Troop_Base );

		if ( NMercenaryInven.sm_Instance )
			NMercenaryInven.sm_Instance.Request_MercenaryInfo( false );

		NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_AdventureStart() );
	}

	/// <summary>
	/// Stops repeat play when a start fails, so no further round is attempted.
	/// </summary>
	public void FailedStartAdventureGame()
	{
		if ( NRepeatGameInven.sm_Instance != null )
			NRepeatGameInven.sm_Instance.StopRepeatGame();
	}

	// --------------------------------------------------------------------------------------------
	public bool SendStartEventGame()
	{
		// Event starts skip any balance check of their own and go straight to CheckGameStart in
		// Event mode with the Gold and Ruby caps. The true return only means the check routine was
		// started.
		NTroopsNo		troopNumber = NCardTroopInven.sm_Instance.SelectedTroopsNo;
		if ( troopNumber == NTroopsNo.TroopsNo_None )
			troopNumber = NTroopsNo.TroopsNo_1;

		List<WealthType>	wealthTypeList = new List<WealthType>()
												{	WealthType.Gold,
													WealthType.Ruby,
												};

		m_currentRoutine = StartCoroutine( CheckGameStart( _tryGameData.TryStageData,
														   NGameMode.Event,
														   TroopType.Troop_Base,
														   troopNumber,
														   wealthTypeList,
														   false,
														   new NEventDelegate( this, "StartEventGame" ) ) );

		return true;
	}

	public void StartEventGame()
	{
		// Requests base troop details before starting the event start coroutine on the session.
		Request_InGameCardInfos( TroopType.Troop_Base );

		NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_EventStart() );
	}


	// --------------------------------------------------------------------------------------------
	public void SendStartCrystalDungeonGame()
	{
		NTroopsNo selected_troops_no = NCardTroopInven.sm_Instance.SelectedTroopsNo;
		if ( selected_troops_no == NTroopsNo.TroopsNo_None )
			selected_troops_no = NTroopsNo.TroopsNo_1;

		// 다이아 체크
		string		text = string.Empty;
		string		btnText = string.Empty;
		// Same crystal gate as the adventure path, except that the start dialog's wait flag is not
		// touched and a missing product is not logged. The method returns on any shortfall,
		// whether or not the charge box opened.
		if ( NUserInstance.CheckWealthBalance( WealthType.Crystal, (int)this._tryGameData.TryStageData.m_NeedCrystal, out text, out btnText ) == false )
		{
			NProductData		productData = NDataManager.sm_Instance.FindProductData( 10401 );
			if ( productData != null )
			{
				if ( productData.m_RewardData != null )
				{
					// 다이아 충전 메시지 박스를 열어준다.
					NWealthChargeMsgBoxGui.Open( text,
												 NUtil.Localize( "Format_WealthCharge_Ask_Crystal" ),
												 WealthType.Crystal,
												 (uint)productData.m_RewardData.m_Rewards[0].GetCount( NRewardData.NRewardBase.CountType.Max ),
												 WealthType.Ruby,
												 (uint)productData.GetJewelPrice( true ),
												 new EventDelegate( this, "SendStartCrystalDungeonGame" ),
												 new EventDelegate( this, "EndGameStart" ) );
				}
			}
			return;
		}

		List<WealthType>	wealthTypeList = new List<WealthType>()
												{	WealthType.Gold,
													WealthType.Ruby,
												};

		m_currentRoutine = StartCoroutine( CheckGameStart( _tryGameData.TryStageData,
														   NGameMode.CrystalDungeon,
														   TroopType.Troop_Base,
														   selected_troops_no,
														   wealthTypeList,
														   false,
														   new NEventDelegate( this, "StartCrystalDungeonGame" ) ) );
	}

	public void StartCrystalDungeonGame()
	{
		Request_InGameCardInfos( TroopType.Troop_Base );


		if ( NMercenaryInven.sm_Instance )
			NMercenaryInven.sm_Instance.Request_MercenaryInfo( false );

		NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_CrystalDungeonStart() );
	}


	// --------------------------------------------------------------------------------------------
	public void SendStartQuestGame()
	{
		// Quest starts have no pre-check of their own; every check is left to CheckGameStart.
		NTroopsNo		troopNumber = NCardTroopInven.sm_Instance.SelectedTroopsNo;
		if ( troopNumber == NTroopsNo.TroopsNo_None )
			troopNumber = NTroopsNo.TroopsNo_1;

		List<WealthType>	wealthTypeList = new List<WealthType>()
												{	WealthType.Gold,
													WealthType.Ruby,
												};

		m_currentRoutine = StartCoroutine( CheckGameStart( _tryGameData.TryStageData,
														   NGameMode.Quest,
														   TroopType.Troop_Base,
														   troopNumber,
														   wealthTypeList,
														   false,
														   new NEventDelegate( this, "StartQuestGame" ) ) );
	}

	public void StartQuestGame()
	{
		Request_InGameCardInfos( TroopType.Troop_Base );

		NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_QuestStageStart() );
	}


	// --------------------------------------------------------------------------------------------
	public void SendStartPvpGame( bool check_stamina = true )
	{
		NTroopsNo		troopNumber = NTroopsNo.TroopsNo_1;

		// Outside a season the start is cancelled through EndGameStart, which also stops repeat
		// play and clears the selected match sequence.
		if ( NChallengeInven.sm_Instance.m_PvpInfo.IsSeason == false )
		{
			string		str = NUtil.Localize( "TagChallengeCalculateSeason" );
			NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify" ), str );

			EndGameStart();
			return;
		}

		// 체력 체크
		string		text = string.Empty;
		string		btnText = string.Empty;
		// The Dagger balance needs at least 1. With check_stamina false a short balance does not
		// stop the start, and the flow moves on to the deck check.
		if ( NUserInstance.CheckWealthBalance( WealthType.Dagger, 1, out text, out btnText ) == false && check_stamina == true )
		{
			NProductData		productData = NDataManager.sm_Instance.FindProductData( 10402 );
			if ( productData != null )
			{
				if ( productData.m_RewardData != null )
				{
					NWealthChargeMsgBoxGui.Open( text,
												 NUtil.Localize( "Format_WealthCharge_Ask_Dagger" ),
												 WealthType.Dagger,
												 (uint)productData.m_RewardData.m_Rewards[0].GetCount( NRewardData.NRewardBase.CountType.Max ),
												 WealthType.Ruby,
												 (uint)productData.GetJewelPrice( true ),
												 new EventDelegate( this, "SendStartPvpGame" ),
												 new EventDelegate( this, "EndGameStart" ) );
				}
			}
			return;
		}

		// An empty PvP troop opens a notice whose confirm goes to the challenge deck scene, and
		// EndGameStart resets the pending start state.
		if ( NCardTroopInven.sm_Instance.TroopDic.EmptyTroop( TroopType.Troop_Pvp ) == true )
		{
			NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify" ), NUtil.Localize( "NeedToSetPvpDeck" ), this, "OnNotifyNoDeckPvpGame" );
			EndGameStart();
			return;
		}

		int		stageIndex = 5006;		// 매칭 시스템 적용 후 스테이지 정보는 응답이 온 후에 처리
										// PVP에 적용조된 스테이지를 사용하여 응답이 오기전까지는 이것을 사용한다.
		_tryGameData.TryStageData = NDataManager.sm_Instance.FindStageData( stageIndex );

		// Only the Trophy cap is checked for PvP.
		List<WealthType>	wealthTypeList = new List<WealthType>()
												{	WealthType.Trophy,
												};

		// isRewardCheck is false, so CheckGameStart tests the Trophy list rather than the stage
		// rewards.
		m_currentRoutine = StartCoroutine( CheckGameStart( _tryGameData.TryStageData,
														   NGameMode.Challenge,
														   TroopType.Troop_Pvp,
														   troopNumber,
														   wealthTypeList,
														   false,
														   new NEventDelegate( this, "StartPvpGame" ) ) );
	}

	public void StartPvpGame()
	{
		Request_InGameCardInfos( TroopType.Troop_Pvp );

		// The selected match sequence is passed to the start coroutine and then reset to 0, so it
		// serves one start only; the argument is read before the reset.
		NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_PvpStartGame( false, NChallengeInven.sm_Instance.TrySelectMatchSeq ) );
		NChallengeInven.sm_Instance.TrySelectMatchSeq = 0;

		return;
	}

	// --------------------------------------------------------------------------------------------
	public void SendStartRoadTrialGame()
	{
		NTroopsNo roadTrialTroopNum = NTroopsNo.TroopsNo_1;

		if ( NCardTroopInven.sm_Instance.TroopDic.EmptyTroop( TroopType.Troop_RoadTrial ) == true )
		{
			NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify" ), NUtil.Localize( "NeedToSetRoadTrialDeck" ), this, "OnNotifyNoDeckRoadTrialGame" );
			return;
		}

		// The stage index is the road trial base index plus the current difficulty; a difficulty
		// of 2 gives START_STAGE_INDEX + 2.
		int stageIndex = NConstantsCS.RoadTrialDefine.START_STAGE_INDEX + NRoadTrialInven.sm_Instance.LevelOfDifficulty;
		if ( NRoadTrialInven.sm_Instance )
			_tryGameData.TryStageData = NDataManager.sm_Instance.FindStageData( stageIndex );

		// RedKey is the only cap checked for road trials.
		List<WealthType>	wealthTypeList = new List<WealthType>()
												{	WealthType.RedKey,
												};
		
		m_currentRoutine = StartCoroutine( CheckGameStart( _tryGameData.TryStageData,
														   NGameMode.RoadTrial,
														   TroopType.Troop_RoadTrial,
														   roadTrialTroopNum,
														   wealthTypeList,
														   false,
														   new NEventDelegate( this, "StartRoadTrialGame" ) ) );
	}

	public void StartRoadTrialGame()
	{
		Request_InGameCardInfos( TroopType.Troop_RoadTrial );

		NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_RoadTrialStart( false ) );
	}

	// --------------------------------------------------------------------------------------------
	public void SendStartPvpGameWithFriend()
	{
		// Friendly matches skip CheckGameStart. Card details are requested first; an empty PvP
		// deck then only shows a notice, and a non-empty deck starts the friendly match coroutine
		// with the visited friend's info.
		Request_InGameCardInfos( TroopType.Troop_Pvp );

		NCardInstance[]		cardInsts = null;
		if ( NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null )
			cardInsts = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray( TroopType.Troop_Pvp );
		if ( cardInsts == null || cardInsts.Length <= 0 )
		{
			NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify" ), NUtil.Localize( "NeedToSetPvpDeck" ) );
		}
		else
		{
			if ( NVisitInven.sm_Instance != null )
				NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_FriendlyMatch( NVisitInven.sm_Instance.m_FriendInfo ) );
		}
	}


	/// <summary>
	/// Confirm callback for the empty-deck notice: switches to the challenge deck scene stage and
	/// loads it.
	/// </summary>
	public void OnNotifyNoDeckPvpGame()
	{
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ChallengeDeck;
		NManagerBase.sm_BaseInstance.LoadToSceneStage();
	}

	// --------------------------------------------------------------------------------------------
	public void SendStartRaidGame()
	{
		NTroopsNo		troopNumber = NTroopsNo.TroopsNo_1;
		// Raid passes no wealth list and continues with RaidExceptionCheck, which applies
		// raid-specific entry rules before the actual start.
		m_currentRoutine = StartCoroutine( CheckGameStart( _tryGameData.TryStageData, 
				           NGameMode.Raid, 
				           TroopType.Troop_Raid, 
				           troopNumber, 
				           null, 
				           false, 
				           new NEventDelegate( this, "RaidExceptionCheck" ) ) );
	}

	/// <summary>
	/// Looks up the selected raid first; without it the start stops with an error notice.
	/// </summary>
	public void RaidExceptionCheck()
	{
		NRaidInstance		raidInstance = null;
		if ( NRaidInven.sm_Instance )
			raidInstance = NRaidInven.sm_Instance.FindToIndex( NRaidInven.sm_Instance.m_SelectRaidSeq );

		if ( raidInstance == null )
		{
			NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify" ), NUtil.Localize( "ERROR_RAID_GAME_START_RAID_INFO" ) );
			return;
		}

		NLevelOfDifficulty		currentLevel	= _tryGameData.TryStageData.m_LevelOfDifficulty;
		int						totalBattlePoint = 0;
		
		// Deck strength is the total battle ability of raid troop 1; a missing or empty deck keeps
		// it at 0.
		if ( NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null )
		{
			List<NCardInstance>		deckCards = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList( TroopType.Troop_Raid, NTroopsNo.TroopsNo_1 );
			if ( deckCards != null && deckCards.Count > 0 )
			{
				totalBattlePoint = NCardManager.GetTotalDeckBattleAbility( deckCards.ToArray(), null, false, NTeamFlag.User );
			}
		}
		
		int					minBpEnterRaid = 0;
		int					maxBpEnterRaid = 0;

		// The difficulty sets the entry window. Easy has only an upper bound of P01, Normal runs
		// from P01 up to P02, and every other difficulty needs at least P02 with no upper bound.
		switch ( currentLevel )
		{
			case NLevelOfDifficulty.Easy:
				// MAX
				maxBpEnterRaid = (int)NConstantsCS.Raid.RAID_ENTRANCE_LIMITATIONS_BATTLE_POINIT_01;
				break;
				
			case NLevelOfDifficulty.Normal:
				// MIN
				minBpEnterRaid = (int)NConstantsCS.Raid.RAID_ENTRANCE_LIMITATIONS_BATTLE_POINIT_01;
				// MAX
				maxBpEnterRaid = (int)NConstantsCS.Raid.RAID_ENTRANCE_LIMITATIONS_BATTLE_POINIT_02;
				break;
				
			default:
				// MIN
				minBpEnterRaid = (int)NConstantsCS.Raid.RAID_ENTRANCE_LIMITATIONS_BATTLE_POINIT_02;
				// MAX 는 없음.
				break;
		}
		
		// The lower bound is inclusive, and the upper bound is exclusive and ignored when 0. With
		// limits of 1000 and 2000 on Normal, a deck of 1999 enters and a deck of 2000 is refused.
		if ( totalBattlePoint < minBpEnterRaid || ( maxBpEnterRaid > 0 && totalBattlePoint >= maxBpEnterRaid ) )
		{
			string	btpInfoString = string.Empty;
			// The message shows a range when both bounds exist, the 'more' format for a lower
			// bound alone, and otherwise the 'below' format with the upper bound.
			if ( minBpEnterRaid > 0 )
			{
				// 최대 기준이 있다.
				if ( maxBpEnterRaid > 0 )
				{
					btpInfoString = string.Format( "{0} ~  {1}", minBpEnterRaid, maxBpEnterRaid );
				}
				// 최대 기준이 없다.
				else 
				{
					btpInfoString = string.Format( NUtil.Localize( "Format_More" ), minBpEnterRaid );
				}
			}
			else
			{
				btpInfoString = string.Format( NUtil.Localize( "Format_Below" ), maxBpEnterRaid );
			}

			string		message = string.Format( NUtil.Localize( "Raid_Error_EntranceLimitations_BattlePoint" ), btpInfoString );

			NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify" ), message );
			return;
		}
		
		// Once the attack count reaches MAX_ATTACK_COUNT, the free ticket panel opens instead of a
		// direct start.
		if ( raidInstance.RaidData.AttackCount >= NConstantsCS.Raid.MAX_ATTACK_COUNT )
		{
			NPanelEnterGameUseFreeTicketGui.OpenUseFreeTicketGui( NGameMode.Raid );
			return;
		}

		StartRaidGame();
	}

	/// <summary>
	/// Start type 0 with no material; the ticket and ruby variants below differ only in start type
	/// and material.
	/// </summary>
	public void StartRaidGame()
	{
		Request_InGameCardInfos( TroopType.Troop_Raid );
		
		if ( NMercenaryInven.sm_Instance )
			NMercenaryInven.sm_Instance.Request_MercenaryInfo( false );
		
		byte	raidStartType = 0;

		if ( NRaidInven.sm_Instance )
			NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_RaidStartGame( NRaidInven.sm_Instance.m_SelectRaidSeq, raidStartType, null) );
	}

	/// <summary>
	/// Picks a ticket stack and sends it as the material. Without an item inventory the material
	/// stays null and the raid starts without one.
	/// </summary>
	public void StartRaidGameByTicket()
	{
		NetUseMaterial		material = null;

		// 예측되는 필요 개수
		int			needCount = (int)NConstantsCS.Raid.NEED_TICKET;

		if ( NItemInven.sm_Instance != null )
		{
			List<NItemInstance>		itemInstList = NItemInven.sm_Instance.FindItemInstListByType( NItemType.FreeTicketRaid );
			if ( itemInstList == null || itemInstList.Count <= 0 )
			{
				NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify" ), NUtil.Localize( "GameEnter_ShotFreePass" ) );
				return;
			}

			// 카운트 순으로 정렬한다.
			itemInstList.Sort( delegate(NItemInstance s1, NItemInstance s2)
							  {
								  // Returns positive when s1 holds more, so the sort is ascending
								  // and index 0 is the smallest stack, which is used first.
								  if ( s1.m_ItemCount > s2.m_ItemCount )
								  	return 1;
								  if ( s1.m_ItemCount < s2.m_ItemCount )
									return -1;
								  return 0;
							  }
			);

			material = new NetUseMaterial();
			material.ItemSeq = itemInstList[0].ItemSeq;
			// UseCount is always NEED_TICKET, whatever the chosen stack holds.
			material.UseCount = NConstantsCS.Raid.NEED_TICKET;
		}

		Request_InGameCardInfos( TroopType.Troop_Raid );
		
		if ( NMercenaryInven.sm_Instance )
			NMercenaryInven.sm_Instance.Request_MercenaryInfo( false );
		
		byte	raidStartType = 0;
		
		if ( NRaidInven.sm_Instance )
			NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_RaidStartGame( NRaidInven.sm_Instance.m_SelectRaidSeq, raidStartType, material ) );
	}

	/// <summary>
	/// Returns when the ruby balance is below NEED_RUBY; otherwise the raid starts with type 1 and
	/// no material.
	/// </summary>
	public void StartRaidGameByRuby()
	{
		if( NUserInstance.CheckWealthBalance( WealthType.Ruby, (int)NConstantsCS.Raid.NEED_RUBY, 2 ) == false )
			return ;

		Request_InGameCardInfos( TroopType.Troop_Raid );
		
		if ( NMercenaryInven.sm_Instance )
			NMercenaryInven.sm_Instance.Request_MercenaryInfo( false );
		
		byte	raidStartType = 1;
		
		if ( NRaidInven.sm_Instance )
			NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_RaidStartGame( NRaidInven.sm_Instance.m_SelectRaidSeq, raidStartType, null) );
	}

	/// <summary>
	/// Switches to the raid deck scene stage and loads it.
	/// </summary>
	public void OnNotifyNoDeckRaidGame()
	{
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_RaidDeck;
		NManagerBase.sm_BaseInstance.LoadToSceneStage();
	}


	// --------------------------------------------------------------------------------------------
	public void SendStartInfinityTowerGame( int stageIndex )
	{
		// The troop type comes from the inventory's selected type rather than a fixed one, and
		// isRewardCheck true makes CheckGameStart test the stage rewards against the wealth caps.
		TroopType		troopType = NCardTroopInven.sm_Instance.SelectedTroopType;

		NTroopsNo		troopNumber = NCardTroopInven.sm_Instance.SelectedTroopsNo;
		if ( troopNumber == NTroopsNo.TroopsNo_None )
			troopNumber = NTroopsNo.TroopsNo_1;
		
		// The stage is looked up by the given index; a missing stage makes CheckGameStart show the
		// no-stage notice and end the start.
		_tryGameData.TryStageData = NDataManager.sm_Instance.FindStageData( stageIndex );
		
		m_currentRoutine = StartCoroutine( CheckGameStart( _tryGameData.TryStageData,
														   NGameMode.Infinity,
														   troopType,
														   troopNumber,
														   null,
														   true,
														   new NEventDelegate( this, "StartInfinityTowerGame" ) ) );
	}
	public void StartInfinityTowerGame()
	{
		// Without the infinite inventory the angel tower troop is used; otherwise IsAngelTower
		// picks Troop_Tower or Troop_Gold_Tower.
		bool	bIsAngelTower = true;
		if ( NInfiniteInven.sm_Instance != null )
			bIsAngelTower = NInfiniteInven.sm_Instance.IsAngelTower;

		Request_InGameCardInfos( (bIsAngelTower ? TroopType.Troop_Tower : TroopType.Troop_Gold_Tower) );
		NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_InfinityTowerStartGame() );
	}


	/// <summary>
	/// Same flow as the tower start but in Dragon mode; a passing check calls
	/// StartInfinityGoldGame.
	/// </summary>
	public void SendStartInfinityDragonGame( int stageIndex )
	{
		TroopType		troopType = NCardTroopInven.sm_Instance.SelectedTroopType;
		
		NTroopsNo		troopNumber = NCardTroopInven.sm_Instance.SelectedTroopsNo;
		if ( troopNumber == NTroopsNo.TroopsNo_None )
			troopNumber = NTroopsNo.TroopsNo_1;
		
		_tryGameData.TryStageData = NDataManager.sm_Instance.FindStageData( stageIndex );
		
		m_currentRoutine = StartCoroutine( CheckGameStart( _tryGameData.TryStageData,
														   NGameMode.Dragon,
														   troopType,
														   troopNumber,
														   null,
														   true,
														   new NEventDelegate( this, "StartInfinityGoldGame" ) ) );
	}

	/// <summary>
	/// Requests base troop details and starts the gold start coroutine.
	/// </summary>
	public void StartInfinityGoldGame()
	{
		Request_InGameCardInfos( TroopType.Troop_Base );
		NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_InfinityGoldStartGame() );
	}

    // --------------------------------------------------------------------------------------------
    public bool SendStartDailyDungeonGame()
    {
        // Daily dungeons check only the Gold cap, and the method returns true once the check
        // routine has started.
        NTroopsNo troopNumber = NCardTroopInven.sm_Instance.SelectedTroopsNo;
        if (troopNumber == NTroopsNo.TroopsNo_None)
            troopNumber = NTroopsNo.TroopsNo_1;

        List<WealthType> wealthTypeList = new List<WealthType>()
                                                {	WealthType.Gold,
                                                };

        m_currentRoutine = StartCoroutine(CheckGameStart(_tryGameData.TryStageData,
                                                           NGameMode.DailyDungeon,
                                                           TroopType.Troop_Base,
                                                           troopNumber,
                                                           wealthTypeList,
                                                           false,
                                                           new NEventDelegate(this, "StartDailyDungeonGame")));

        return true;
    }

    /// <summary>
    /// Same ticket selection as the raid path, using FreeTicketDailyDungeon items and the raid
    /// NEED_TICKET count, and started with type 0 plus the material.
    /// </summary>
    public void StartDailyDungeonGameByTicket()
    {
        NetUseMaterial material = null;

        // 예측되는 필요 개수
        int needCount = (int)NConstantsCS.Raid.NEED_TICKET;

        if (NItemInven.sm_Instance != null)
        {
            List<NItemInstance> itemInstList = NItemInven.sm_Instance.FindItemInstListByType(NItemType.FreeTicketDailyDungeon);
            if (itemInstList == null || itemInstList.Count <= 0)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("GameEnter_ShotFreePass"));
                return;
            }

            // 카운트 순으로 정렬한다.
            itemInstList.Sort(delegate(NItemInstance s1, NItemInstance s2)
            {
                if (s1.m_ItemCount > s2.m_ItemCount)
                    return 1;
                if (s1.m_ItemCount < s2.m_ItemCount)
                    return -1;
                return 0;
            }
            );

            material = new NetUseMaterial();
            material.ItemSeq = itemInstList[0].ItemSeq;
            material.UseCount = NConstantsCS.Raid.NEED_TICKET;
        }

        Request_InGameCardInfos(TroopType.Troop_Base);
        // The day of week of the selected daily entry tells the start coroutine which dungeon to
        // run.
        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_DailyDungeonStart(NDailyDungeonManager.sm_Instance.SendData.m_selectDaily.DayOfWeek, 0, material));
    }

    /// <summary>
    /// The ruby cost comes from the daily dungeon manager and is 0 when the manager is missing;
    /// start type 1 marks a ruby start, as in the raid path.
    /// </summary>
    public void StartDailyDungeonGameByRuby()
    {
        int bp_price = 0;
        if (NDailyDungeonManager.sm_Instance != null)
            bp_price = NDailyDungeonManager.sm_Instance.GetUseRuby();

        if (NUserInstance.CheckWealthBalance(WealthType.Ruby, bp_price, 2) == false)
            return;

        Request_InGameCardInfos(TroopType.Troop_Base);
        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_DailyDungeonStart(NDailyDungeonManager.sm_Instance.SendData.m_selectDaily.DayOfWeek, 1, null));
    }

    /// <summary>
    /// Plain start: type 0 and no material.
    /// </summary>
    public void StartDailyDungeonGame()
    {
        Request_InGameCardInfos(TroopType.Troop_Base);
        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_DailyDungeonStart(NDailyDungeonManager.sm_Instance.SendData.m_selectDaily.DayOfWeek, 0, null));
    }

    // --------------------------------------------------------------------------------------------
    public void SendStartGuildGame()
	{
		// An empty guild war troop shows a notice that leads to the guild deck scene, and
		// EndGameStart resets the pending start state.
		if ( NCardTroopInven.sm_Instance.TroopDic.EmptyTroop( TroopType.Troop_GuildWar ) == true )
		{
			NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify" ), NUtil.Localize( "NeedToSetGuildWarDeck" ), this, "OnNotifyNoDeckGuildGame" );
			EndGameStart();
			return;
		}

		// Guild war checks the stage rewards against the caps, with isRewardCheck true, using
		// troop 1.
		m_currentRoutine = StartCoroutine( CheckGameStart( _tryGameData.TryStageData,
														   NGameMode.GuildWar,
														   TroopType.Troop_GuildWar,
														   NTroopsNo.TroopsNo_1,
														   null,
														   true,
														   new NEventDelegate( this, "StartGuildGame" ) ) );
	}
	public void StartGuildGame()
	{
		Request_InGameCardInfos( TroopType.Troop_GuildWar );
		// The enemy guild sequence and gate are read from the guild inventory at call time.
		NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_GuildWarStartGame( NGuildInven.sm_Instance.EnemyGuildSeq, NGuildInven.sm_Instance.EnemyGuildGate ) );
	}

	public void OnNotifyNoDeckGuildGame()
	{
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_GuildDeck;
		NManagerBase.sm_BaseInstance.LoadToSceneStage();
	}
	
	// --------------------------------------------------------------------------------------------
	public void SendStartGameView()
	{	
		// Loads a fixed stage index and goes straight to the game view scene, with none of the
		// CheckGameStart dialogs.
		int		testStage = 4999;
		_tryGameData.TryStageData = NDataManager.sm_Instance.FindStageData(testStage);

		if ( _tryGameData.TryStageData == null )
		{
			NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify" ), NUtil.Localize( "Message_Adventure_0001" ) );
			return;
		}

		_tryGameData.m_TryGameState = NTryGameData.NTryGameState.TryGameState_Game;
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_GameViewLoading;
		NManagerBase.sm_BaseInstance.LoadToSceneStage();
	}

	// --------------------------------------------------------------------------------------------
	public void SendStartSurvivalGame()
	{	
		// Uses a fixed stage index; a missing stage stops with the no-stage notice.
		int		testStage = 70000;
		_tryGameData.TryStageData = NDataManager.sm_Instance.FindStageData(testStage);
		
		if ( _tryGameData.TryStageData == null )
		{
			NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify" ), NUtil.Localize( "Message_Adventure_0001" ) );
			return;
		}

		string		text = string.Empty;
		string		btnText = string.Empty;
		// At least 1 Skull is needed. The charge box calls this method again on confirm and has no
		// cancel callback.
		if ( NUserInstance.CheckWealthBalance( WealthType.Skull, 1, out text, out btnText ) == false )
		{
			NProductData		productData = NDataManager.sm_Instance.FindProductData( 10404 );
			if ( productData != null )
			{
				if ( productData.m_RewardData != null )
				{
					NWealthChargeMsgBoxGui.Open( text,
												 NUtil.Localize( "Format_WealthCharge_Ask_Skull" ),
												 WealthType.Skull,
												 (uint)productData.m_RewardData.m_Rewards[0].GetCount( NRewardData.NRewardBase.CountType.Max ),
												 WealthType.Ruby,
												 (uint)productData.GetJewelPrice( true ),
												 new EventDelegate( this, "SendStartSurvivalGame" ),
												 null );
				}
			}
			return;
		}

		// An empty death temple troop opens a notice whose confirm goes to the survival deck
		// scene.
		if ( NCardTroopInven.sm_Instance.TroopDic.EmptyTroop( TroopType.Troop_DeathTemple ) == true )
		{
			NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify" ), NUtil.Localize( "NeedToSetPvpDeck" ), this, "OnNotifyNoDeckSurvivalGame" );
			return;
		}
		
		m_currentRoutine = StartCoroutine( CheckGameStart( _tryGameData.TryStageData,
														   NGameMode.DeathTemple,
														   TroopType.Troop_DeathTemple,
														   NTroopsNo.TroopsNo_1,
														   null,
														   true,
														   new NEventDelegate( this, "StartSurvival" ) ) );
	}
	public void StartSurvival()
	{
		Request_InGameCardInfos( TroopType.Troop_DeathTemple );
		
		// The stage index of the chosen stage is passed to the survival start coroutine.
		NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_SurvivalStart( (int)_tryGameData.TryStageData.m_StageIndex ) );
	}
	
	public void OnNotifyNoDeckInvadeGame()
	{
		// Forwards to the invade root GUI when it exists and does nothing otherwise.
		if ( NSceneInvadeRootGui.sm_Instance != null )
			NSceneInvadeRootGui.sm_Instance.Check_ModeReservation( 1 );
	}
	public void OnNotifyNoDeckSurvivalGame()
	{
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_SurvivalDeck;
		NManagerBase.sm_BaseInstance.LoadToSceneStage();
	}

	public void OnNotifyNoDeckRoadTrialGame()
	{
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_RoadTrialDeck;
		NManagerBase.sm_BaseInstance.LoadToSceneStage();
	}

	// --------------------------------------------------------------------------------------------
	public void SendStartInvadeGame()
	{
		// Both the invade inventory and the data manager must exist; otherwise the method returns
		// without a message.
		if ( NInvadeInven.sm_Instance == null || NDataManager.sm_Instance == null )
			return;

		if ( NCardTroopInven.sm_Instance.TroopDic.EmptyTroop( TroopType.Troop_Invade ) == true )
		{
			NOkMessageBox.OpenMessageBox(   NUtil.Localize("Label_Common_Notify"), 
										    NUtil.Localize("NeedToSetInvadeDeck"), 
											this, "OnNotifyNoDeckInvadeGame");
			return;
		}
			
		// Every invade start uses the fixed START_INVADE_STAGE; a missing stage shows a notice and
		// stops.
		int		startInvadeStage = NConstantsCS.InvadeDefine.START_INVADE_STAGE;
		NStageData stageData = NDataManager.sm_Instance.FindStageData( startInvadeStage );
		if (stageData == null)
		{
			NOkMessageBox.OpenMessageBox(   NUtil.Localize("Label_Common_Notify"), 
											NUtil.Localize("마을이없음메세지") );
			return;
		}

		TryGameData.TryStageData = stageData;
		if (TryGameData.TryStageData == null)
		{
			return;
		}
		
		m_currentRoutine = StartCoroutine( CheckGameStart( _tryGameData.TryStageData,
														   NGameMode.Invade,
														   TroopType.Troop_Invade,
														   NTroopsNo.TroopsNo_1,
														   null,
														   true,
														   new NEventDelegate( this, "StartInvade" ) ) );
	}
	
	public void StartInvade()
	{
		Request_InGameCardInfos( TroopType.Troop_Invade );

		if ( NSession.sm_Session != null )
		{
			// The revenge state on the invade inventory picks the Revenge or the Normal start
			// type.
			bool		bIsRevenge = NInvadeInven.sm_Instance.IsRevengeState;
			if ( bIsRevenge == false )
				NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_InvadeStart( NInvadeType.Normal ) );
			else
				NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_InvadeStart( NInvadeType.Revenge ) );
		}
	}

	// --------------------------------------------------------------------------------------------
	public void OnProcess_AdventureStart()
	{
		// Each OnProcess_* handler below only calls StageStart, so every mode shares the same
		// cutscene choice, deck snapshot, macro reset and scene load.
		StageStart();
	}
	public void OnProcess_EventStart ()
	{
		StageStart();
	}
	
	public void OnProcess_CrystalDungeonStart ()
	{
		StageStart();
	}
	public void OnProcess_QuestStageStart ()
	{
		StageStart();
	}


	public void OnProcess_PvpStart()
	{
		StageStart();
	}

	public void OnProcess_RoadTrialStart()
	{
		StageStart();
	}

	public void OnProcess_InvadeStart()
	{
		StageStart();
	}
	
	public void OnProcess_InfinityTowerStart(  )
	{
		StageStart();
	}

	public void OnProcess_InfinityGoldStart()
	{
		StageStart();
	}

	public void OnProcess_SurvivalStart(  )
	{
		StageStart();
	}

	public void OnProcess_GuildInvadeStart()
	{
		StageStart();
	}

    public void OnProcess_DailyDungeonStart()
    {
        StageStart();
    }

	public void OnProcess_RaidStart()
	{
		StageStart();
	}

	public void OnProcess_GuildWarStart()
	{
		StageStart();
	}

	public void OnProcess_StoryStart()
	{
		StageStart();
	}

	public void ApplyGameStart()
	{

	}

	// --------------------------------------------------------------------------------------------
	public byte CalculationGameClear( NGameMode game_mode, NLevelOfDifficulty levelOfDifficulty = NLevelOfDifficulty.Easy )
	{
		// Without a game manager the rating is 1.
		if ( NGameManager.sm_GameManager == null )
			return (byte)1;

		// Starts at 1, which is also the result for every mode other than Adventure and Story.
		byte	ratingClear = 1;

		switch ( game_mode )
		{
			case NGameMode.Adventure:
			case NGameMode.Story:
			{
				// 와이프 유무를 확인해야 한다.
				bool 		isWipeout = true;
				// Wipeout starts true, so a missing deck manager or player list rates the run as a
				// loss.
				if ( NDeckManager.sm_Instance != null && NDeckManager.sm_Instance.m_PlayerList != null )
				{
					isWipeout = false;
					
					// 마스터 카드 정보 때문에 sm_instance 비교가 추가되었다.
					foreach ( NPlayerStateInfo playerStateInfo in NDeckManager.sm_Instance.m_PlayerList )
					{
						// Players whose card is not in the owned troop dictionary are skipped and
						// can never cause a wipeout.
						if ( NCardTroopInven.sm_Instance == null ) continue;
						if ( NCardTroopInven.sm_Instance.TroopDic == null ) continue;
						if ( NCardTroopInven.sm_Instance.TroopDic.FindCardInst( playerStateInfo.m_Player.CardInst.Card_Seq ) == null ) continue;

						// An owned card counts as alive only with base info, a positive sequence
						// and the Enable state. The first owned card that fails this marks the
						// wipeout and ends the loop, and an empty player list leaves the run won.
						if (playerStateInfo.m_Player != null && playerStateInfo.m_Player.CardInst != null && 
						    playerStateInfo.m_Player.CardInst.BaseInfo != null && 
						    playerStateInfo.m_Player.CardInst.Card_Seq > 0 &&
						    playerStateInfo.m_Player.m_PlayerState == NPlayerState.Enable)
							continue;

						isWipeout = true;
						break;
					}
				}

				float[]		clearTimer = new float[2];
				// Each difficulty d owns two table entries: 2d for the win limit and 2d+1 for the
				// loss limit. For d = 1, clearTimerIndex is 3 and entries 2 and 3 are read; the
				// length check guards the higher one, and a table that is too short leaves both
				// limits at 0.
				int			clearTimerIndex = ((int)levelOfDifficulty + 1) * 2 - 1;

				if ( NConstantsCS.AdventureDefine.ADVENTURE_CLEARTIME.Length > clearTimerIndex )
				{
					clearTimer[0] = System.Convert.ToSingle( NConstantsCS.AdventureDefine.ADVENTURE_CLEARTIME[(int)levelOfDifficulty * 2] );
					clearTimer[1] = System.Convert.ToSingle( NConstantsCS.AdventureDefine.ADVENTURE_CLEARTIME[(int)levelOfDifficulty * 2 + 1] );
				}

				float 		fTime = NGameManager.sm_GameManager != null ? NGameManager.sm_GameManager.m_fPlayTime : clearTimer[1] + 1.0f;
				// Play time is floored before it is compared, so 59.9 seconds becomes 59.
				int 		intTime = Mathf.FloorToInt(fTime);

				// A loss within the second limit rates 2, and a later one rates 1. A win within
				// the first limit rates 3, and a later one rates 2. With limits of 60 and 120, a
				// win at 59 gives 3, a win at 61 gives 2, and a loss at 130 gives 1.
				if ( isWipeout == true )//패배
				{
					if(intTime <= clearTimer[1])
					{
						ratingClear = 2;
					}
					else
					{
						ratingClear = 1;
					}
				}
				else//승리
				{
					if(intTime <= clearTimer[0])
					{
						ratingClear = 3;
					}
					else
					{
						ratingClear = 2;
					}
				}
				
				// 튜토리얼 전용 별 3개 조정
				// 튜토리얼 쪽 스테이지 별은 3개로 한다.
				if ( TryGameData != null && 
					TryGameData.TryStageData != null 
					&& (int)TryGameData.TryStageData.m_LevelOfDifficulty == (int)NLevelOfDifficulty.Easy 
					&& (int)TryGameData.TryStageData.m_Chapter <= 1 
					&& (int)TryGameData.TryStageData.m_Slot <= 4 )
					ratingClear = 3;
			}
				// Before this break, Easy stages with chapter at most 1 and slot at most 4 are
				// forced to 3, whatever the time or outcome.
				break;
		}

		return ratingClear;
	}

	// ================================================================================================================
	//
	// ================================================================================================================
	public void SendStartStoryGame()
	{
		Debug.Log( "SendStartStoryGame" );
		
		// Without a chosen stage the method returns at once.
		if ( _tryGameData.TryStageData == null ) return;

		NTroopsNo		troopNumber = NTroopsNo.TroopsNo_1;

		// 다이아 체크
		string		text = string.Empty;
		string		btnText = string.Empty;
		// Same crystal gate as the adventure path, but the charge box here has no cancel callback.
		if ( NUserInstance.CheckWealthBalance( WealthType.Crystal, (int)this._tryGameData.TryStageData.m_NeedCrystal, out text, out btnText ) == false )
		{
			NProductData		productData = NDataManager.sm_Instance.FindProductData( 10401 );
			if ( productData != null )
			{
				if ( productData.m_RewardData != null )
				{
					// 다이아 충전 메시지 박스를 열어준다.
					NWealthChargeMsgBoxGui.Open( text,
												 NUtil.Localize( "Format_WealthCharge_Ask_Crystal" ),
												 WealthType.Crystal,
												 (uint)productData.m_RewardData.m_Rewards[0].GetCount( NRewardData.NRewardBase.CountType.Max ),
												 WealthType.Ruby,
												 (uint)productData.GetJewelPrice( true ),
												 new EventDelegate( this, "SendStartStoryGame" ),
												 null );
				}
			}
			return;
		}

		// Only troop 1 is tested for emptiness, and the notice's confirm calls
		// OnNotifyNoDeckPvpGame.
		if ( NCardTroopInven.sm_Instance.TroopDic.Empty( NTroopsNo.TroopsNo_1 ) == true )
		{
			NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify" ), NUtil.Localize( "NeedToSetDeck" ), this, "OnNotifyNoDeckPvpGame" );
			return;
		}

		List<WealthType>	wealthTypeList = new List<WealthType>()
												{	WealthType.Gold,
													WealthType.Ruby,
												};

		// A passing check calls StartStoryGame with base troop 1 and the Gold and Ruby caps.
		m_currentRoutine = StartCoroutine( CheckGameStart( _tryGameData.TryStageData,
														   NGameMode.Story,
														   TroopType.Troop_Base,
														   troopNumber,
														   wealthTypeList,
														   false,
														   new NEventDelegate( this, "StartStoryGame" ) ) );
	}

	/// <summary>
	/// Runs the story hero checks and discards their result.
	/// </summary>
	public void SetStoryGame()
	{
		CheckStoryGame();
	}

	/// <summary>
	/// Checks base troop 1 against the story entry of the chosen stage, required heroes first and
	/// locked heroes second. Returns true only when it starts the story itself; a missing story
	/// entry returns false and starts nothing.
	/// </summary>
	public bool CheckStoryGame()
	{
		NStoryData			storyData = NDataManager.sm_Instance.FindStoryDataMap( (int)_tryGameData.TryStageData.m_StageIndex );

		if ( storyData == null )
			return false;

		List<NCardData>		cardDataList = new List<NCardData>();

		for ( int i = 0; i < storyData.NeedHeros.Length; i++ )
		{
			int		cardIndex = storyData.NeedHeros[i];
			if ( cardIndex > 0 )
			{
				// A required hero counts as missing when troop 1 has no card of that group; its
				// card data is collected for the message.
				if ( NCardTroopInven.sm_Instance.TroopDic.ExistCardGroup( TroopType.Troop_Base, NTroopsNo.TroopsNo_1, cardIndex ) == false )
				{
					NCardData		cardData = NDataManager.sm_Instance.FindCardData( cardIndex );
					if ( cardData != null )
					{
						cardDataList.Add( cardData );
					}
				}
			}
		}

		if ( cardDataList.Count > 0 )
		{
			string		strName = string.Empty;
			for ( int i = 0; i < cardDataList.Count; i++ )
			{
				// Each name is followed by a space, so two names give "A B ".
				strName += cardDataList[i].GetCardNameNS() + " ";
			}

			// Any missing required hero stops the start outright.
			NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify" ), string.Format( NUtil.Localize( "Fomat_Check_StoryGame_01" ), strName ) );
			return false;
		}

		cardDataList.Clear();

		for ( int i = 0; i < storyData.LockHeros.Length; i++ )
		{
			int		cardIndex = storyData.LockHeros[i];
			if ( cardIndex > 0 )
			{
				// Locked heroes work the other way: their presence in troop 1 is what gets
				// reported.
				if ( NCardTroopInven.sm_Instance.TroopDic.ExistCardGroup( TroopType.Troop_Base, NTroopsNo.TroopsNo_1, cardIndex ) == true )
				{
					NCardData		cardData = NDataManager.sm_Instance.FindCardData( cardIndex );
					if ( cardData != null )
					{
						cardDataList.Add( cardData );
					}
				}
			}
		}

		if ( cardDataList.Count > 0 )
		{
			string		strName = string.Empty;
			for ( int i = 0; i < cardDataList.Count; i++ )
			{
				strName += cardDataList[i].GetCardNameNS() + " ";
			}

			// Locked heroes only warn: confirming the yes/no box calls StartStoryGame, yet this
			// method still returns false.
			NMessageBoxYesNo.OpenMessageBoxYesNo( NUtil.Localize( "Label_Common_Notify" ), string.Format( NUtil.Localize( "Fomat_Check_StoryGame_02" ), strName ), new NEventDelegate( this, "StartStoryGame" ), null );
			return false;
		}

		StartStoryGame();

		return true;
	}

	/// <summary>
	/// Stores the story world, difficulty, chapter and stage index on the user and sends them
	/// before requesting card details and starting the story coroutine.
	/// </summary>
	public void StartStoryGame()
	{
		// 로컬저장 최종 월드, 난이도, 스테이지
		NUserInstance.sm_Instance.LastStoryWorld = (int)_tryGameData.TryStageData.m_World;
		NUserInstance.sm_Instance.LastStoryLevelOfDifficulty = (int)_tryGameData.TryStageData.m_LevelOfDifficulty;
		NUserInstance.sm_Instance.LastStoryChapter = (int)_tryGameData.TryStageData.m_Chapter;
		NUserInstance.sm_Instance.LastStoryStage = (int)_tryGameData.TryStageData.m_StageIndex;
		NUserInstance.sm_Instance.SendStorySaveData();

		Request_InGameCardInfos( TroopType.Troop_Base );

		NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_StoryStart() );
	}

	// --------------------------------------------------------------------------------------------
	public void ProcWaveLevelUp()
	{
		// Needs the wave snapshot from SaveDeckExp; without it nothing happens.
		if ( _deckWaveExps == null || _deckWaveExps.Length <= 0 )
			return;

		bool							bIsCardLevelUp = false;
		List<NAchieveInven.AchieveCondition>
										conditionList = new List<NAchieveInven.AchieveCondition>();

		foreach ( NCardExpInfo expInfo in _deckWaveExps )
		{
			if ( expInfo == null )
				continue;

			NCardInstance	cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst( expInfo.m_Guid );
			if ( cardInst == null )
				continue;

			// The old level is recomputed from the snapshot experience with the card's current
			// grade and transcendence, so only experience gained since the last refresh can raise
			// the level.
			int		oldLevel = NDataManager.GetCardLevel( cardInst.GetCardGrade(), expInfo.m_Exp, cardInst.m_CardTranscendence );

			if ( cardInst.Level > oldLevel )
			{
				// Level Up Effect 표시
				GameObject		fx_prefab = AssetLoader.LoadAsset<GameObject>( "bundle/shape/effect/sceneEff/fx_levelUp.prefab", true, GameLoad.CachingType.Mortality_LoadStep );
				// If the effect prefab fails to load, no effect is shown, but the level-up is
				// still counted below.
				if ( fx_prefab != null )
				{
					GameObject		fx_objectPrefab = UnityEngine.GameObject.Instantiate( fx_prefab ) as GameObject;
					if ( fx_objectPrefab != null )
					{
						NPlayerStateInfo	playerStateInfo = NDeckManager.sm_Instance.FindPlayerStateInfo( cardInst.Card_Seq );
						if ( playerStateInfo != null )
						{
							// The effect is attached to the player object and centred on it.
							fx_objectPrefab.transform.parent = playerStateInfo.m_Player.transform;
							fx_objectPrefab.transform.localPosition = Vector3.zero;
							// Only enabled players get HP and mana refilled to their new maximums;
							// the level gauge is updated either way.
							if ( playerStateInfo.m_Player.m_PlayerState == NPlayerState.Enable )
							{
								playerStateInfo.m_Player.m_Ability.Hp = playerStateInfo.m_Player.m_Ability.GetTotalLifeMax( null );
		                   		playerStateInfo.m_Player.m_Ability.Mana = playerStateInfo.m_Player.m_Ability.GetTotalManaMax( null );
	                     	}
		                   	
		                   	playerStateInfo.m_VitalGauge.UpdateLevel();
						}
					}
				}

				bIsCardLevelUp = true;

				// Only crossing MaxCardLevel during this wave adds an achievement condition with
				// count 1 and a max-level notice, so a card already at the maximum before the wave
				// is not reported again.
				if ( oldLevel < NConstantsCS.Restriction.MaxCardLevel && cardInst.Level >= NConstantsCS.Restriction.MaxCardLevel )
				{
					conditionList.Add( new NAchieveInven.AchieveCondition( cardInst.m_CardIndex, (uint)1 ) );

					if ( NNotifyInven.sm_Instance != null )
						NNotifyInven.sm_Instance.AddNotify( NNotifyInven.NNotifyType.CardLevelMax, cardInst.GetCardName() );
				}
			}
		}

		// Both max-level achievement types receive the same conditions.
		if ( NAchieveInven.sm_Instance != null && conditionList.Count > 0 )
		{
			NAchieveInven.sm_Instance.UpdateAchieveCondition( NAchieveDetailType.Hero_SystemMaxLevel, conditionList.ToArray() );
			NAchieveInven.sm_Instance.UpdateAchieveCondition( NAchieveDetailType.Hero_MaxLevel, conditionList.ToArray() );
		}

		// The deck strength achievement is bumped once per call when any card leveled, not once
		// per card.
		if ( NAchieveInven.sm_Instance != null && bIsCardLevelUp == true )
		{
			NAchieveInven.sm_Instance.UpdateAchieveCondition( NAchieveDetailType.Deck_Strength, 0, 1 );
		}
	}

	// ================================================================================================================
	//
	// ================================================================================================================
	public void UpdateDropRewardInfo( NDropRewardType dropRewardType, NetDropRewardInfo dropRewardInfo )
	{
		// The call is ignored when the try-game data or the reward info is null.
		if ( TryGameData != null && dropRewardInfo != null )
		{
			if ( dropRewardType == NDropRewardType.Drop )
			{
				// Drop results fill m_DropInfo: the gold and ruby flags, then the card and item
				// index lists.
				TryGameData.m_DropInfo.m_DropGold = dropRewardInfo.is_drop_gold;
				TryGameData.m_DropInfo.m_DropRuby = dropRewardInfo.is_drop_ruby;

				// Convert.ToInt32 throws OverflowException for a uint above int.MaxValue. A null
				// index list keeps the previous list, whose flags are still reset below.
				if ( dropRewardInfo.drop_card_indices != null )
					TryGameData.m_DropInfo.m_DropCardList = dropRewardInfo.drop_card_indices.ConvertAll<int>( delegate(uint data ) { return System.Convert.ToInt32( data ); } ).ToArray();
				if ( TryGameData.m_DropInfo.m_DropCardList != null && TryGameData.m_DropInfo.m_DropCardList.Length > 0 )
				{
					// Flag arrays are rebuilt at the list's length with every entry false; a null
					// or empty list leaves the old flag array in place.
					TryGameData.m_DropInfo.m_DropCardFlagList = new bool[TryGameData.m_DropInfo.m_DropCardList.Length];
					for ( int i = 0; i < TryGameData.m_DropInfo.m_DropCardFlagList.Length; i++ )
						TryGameData.m_DropInfo.m_DropCardFlagList[i] = false;
				}

				if ( dropRewardInfo.drop_item_indices != null )
					TryGameData.m_DropInfo.m_DropItemList = dropRewardInfo.drop_item_indices.ConvertAll<int>( delegate(uint data ) { return System.Convert.ToInt32( data ); } ).ToArray();
				if ( TryGameData.m_DropInfo.m_DropItemList != null && TryGameData.m_DropInfo.m_DropItemList.Length > 0 )
				{
					TryGameData.m_DropInfo.m_DropItemFlagList = new bool[TryGameData.m_DropInfo.m_DropItemList.Length];
					for ( int i = 0; i < TryGameData.m_DropInfo.m_DropItemFlagList.Length; i++ )
						TryGameData.m_DropInfo.m_DropItemFlagList[i] = false;
				}
			}
			else if ( dropRewardType == NDropRewardType.Trap )
			{
				// Trap results go to m_EpicDropInfo and carry gold only; no ruby flag is copied.
				TryGameData.m_EpicDropInfo.m_DropGold = dropRewardInfo.is_drop_gold;

				if ( dropRewardInfo.drop_card_indices != null )
					TryGameData.m_EpicDropInfo.m_DropCardList = dropRewardInfo.drop_card_indices.ConvertAll<int>( delegate(uint data ) { return System.Convert.ToInt32( data ); } ).ToArray();
				if ( TryGameData.m_EpicDropInfo.m_DropCardList != null && TryGameData.m_EpicDropInfo.m_DropCardList.Length > 0 )
				{
					TryGameData.m_EpicDropInfo.m_DropCardFlagList = new bool[TryGameData.m_EpicDropInfo.m_DropCardList.Length];
					for ( int i = 0; i < TryGameData.m_EpicDropInfo.m_DropCardFlagList.Length; i++ )
						TryGameData.m_EpicDropInfo.m_DropCardFlagList[i] = false;
				}

				if ( dropRewardInfo.drop_item_indices != null )
					TryGameData.m_EpicDropInfo.m_DropItemList = dropRewardInfo.drop_item_indices.ConvertAll<int>( delegate(uint data ) { return System.Convert.ToInt32( data ); } ).ToArray();
				if ( TryGameData.m_EpicDropInfo.m_DropItemList != null && TryGameData.m_EpicDropInfo.m_DropItemList.Length > 0 )
				{
					TryGameData.m_EpicDropInfo.m_DropItemFlagList = new bool[TryGameData.m_EpicDropInfo.m_DropItemList.Length];
					for ( int i = 0; i < TryGameData.m_EpicDropInfo.m_DropItemFlagList.Length; i++ )
						TryGameData.m_EpicDropInfo.m_DropItemFlagList[i] = false;
				}
			}
		}
	}

	// ================================================================================================================
	// OVERRIDE DECK
	// ================================================================================================================
	
	public NCardInstance CheckOverrideDeck(TroopType troopType = TroopType.None, NTroopsNo troopsNo = NTroopsNo.TroopsNo_None, string func = null)
	{
		// Returns a deck card that matches one of the stage's override entries by card group, or
		// null. With the default arguments it returns null at once.
		if ( troopsNo == NTroopsNo.TroopsNo_None || troopType == TroopType.None )
			return null;

		// 마지막 Stage의 OverrideDeck 정보 Check
		if ( _tryGameData.TryStageData != null && _tryGameData.TryStageData.m_OverrideDeckIdxList != null )
		{
			// 추가 여부 Check
			bool bFirst = true;
			// A stage the user has already cleared skips the whole search and returns null, so the
			// override applies only before the first clear.
			if (NUserInstance.sm_Instance &&
			   NUserInstance.sm_Instance.IsClearStage(_tryGameData.TryStageData))
			{
				bFirst = false;
			}

			if (bFirst == true)
			{
				// Override할 Deck 정보 Check
				NCardInstance[] cardInstArray = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(troopType, troopsNo);
				if (cardInstArray != null)
				{
					// Deck order decides the result: the first deck card whose group equals the
					// group of any override entry's card data is returned. Entries without card
					// data are skipped.
					foreach (NCardInstance cardInst in cardInstArray)
					{
						if (cardInst == null)
							continue;

						foreach (NOverrideDeck overrideDeck in _tryGameData.TryStageData.m_OverrideDeckIdxList)
						{
							if (overrideDeck == null)
								continue;

							NCardData cardData = null;
							if (NDataManager.sm_Instance)
								cardData = NDataManager.sm_Instance.FindCardData(overrideDeck.m_CardIndex);
							if (cardData == null)
								continue;

							if (overrideDeck.m_Once && bFirst == false)
								continue;

							// Check 한 CardInst의 Group이 OverrideCard Group과 같다면 Deck 삽입
							if (cardData.m_CardGroup == cardInst.CardData.m_CardGroup)
							{
								// With a callback name, a yes/no box opens before returning, and
								// confirming calls that method on this object. CheckGameStart
								// passes null and opens its own box.
								if (func != null)
								{
									NMessageBoxYesNo.OpenMessageBoxYesNo( NUtil.Localize( "Message_AdventureAdd_Name" ),
																			string.Format( NUtil.Localize( "Message_AdventureAdd" ), cardInst.GetCardName() ),
																			new NEventDelegate( this, func ), null );
								}

								return cardInst;
							}
						}
					}
				}
			}
		}
		return null;
	}

	// ================================================================================================================
	// STORY DECK
	// ================================================================================================================
	public bool CheckSpawnCardInst(NStageData stageData, NCardInstance cardInst)
	{
		// Returns false for null arguments or a card whose period has ended. In Story stages it is
		// also false when the card's group appears among the story's locked heroes; every other
		// case returns true.
		if(cardInst == null || stageData == null)
			return false;
		
		if( cardInst.GetPeriodEndCheck() == true )
		{
			return false;
		}

		NGameMode gameMode = stageData.m_GameMode;
		switch (gameMode)
		{
		case NGameMode.Story:
		{
			NStoryData		storyData = NDataManager.sm_Instance.FindStoryDataMap( (int)stageData.m_StageIndex );
			if ( storyData != null )
			{
				for ( int i = 0; i < storyData.LockHeros.Length; i++ )
				{
					int			cardIndex = storyData.LockHeros[i];
					if ( cardIndex > 0 )
					{
						// Lock entries are compared with the card group, the same way
						// CheckStoryGame looks them up in the troop.
						if ( cardInst.CardData.m_CardGroup == cardIndex )
							return false;
					}
				}
			}
		}
			break;
		}
		
		return true;
	}

	/// <summary>
	/// Latest CheckGameStart routine, kept so EndGameStart can stop it.
	/// </summary>
	protected Coroutine m_currentRoutine;
	/// <summary>
	/// Gate for CheckGameStart: a failing check sets it false while its dialog is open, NextCheck
	/// sets it true to continue, and EndGameStart leaves it false after stopping the routine.
	/// </summary>
	protected bool m_bNextStep;

	/// <summary>
	/// Runs the start checks in a fixed order and waits a frame at a time while m_bNextStep is
	/// false: stage exists, deck not empty, period-ended cards, Adventure override cards, then
	/// wealth caps. A yes callback sets its pass flag and reopens the gate after 0.5 seconds, while
	/// EndGameStart stops the routine. eventGo runs only when the card inventory exists and the
	/// gate is still open at the end.
	/// </summary>
	public IEnumerator CheckGameStart(NStageData stageData, NGameMode gameMode, TroopType troopType, NTroopsNo troopsNo, List<WealthType> wealthTypeList = null, bool isRewardCheck = false, NEventDelegate eventGo = null)
	{
		Debug.Log("CheckGameStart");
		m_bNextStep = true;
		bool		bPeroidCardPass = false;
		bool 		bPeroidItemPass = false;
		bool 		bWealthPass = false;
		bool 		bOverridePass = false;

		// tutorial flag
		bool 		bTutorial = false;
		if (NUserInstance.sm_Instance != null)
			bTutorial = NUserInstance.sm_Instance.IsForceTutorial();

		// Resetting the state to None lets StageStart choose the start cutscene for this attempt.
		TryGameData.m_TryGameState = NTryGameData.NTryGameState.TryGameState_None;

		if ( NUserInstance.sm_Instance )
		{
			// The pass flags are read once here, and a true flag skips its check entirely. This
			// class sets them to true in the yes callbacks but never back to false.
			bPeroidCardPass		= NUserInstance.sm_Instance.m_AdventurePeriodCardPass;
			bPeroidItemPass		= NUserInstance.sm_Instance.m_AdventurePeriodItemPass;
			bWealthPass			= NUserInstance.sm_Instance.m_AdventureWealthPass;
			bOverridePass		= NUserInstance.sm_Instance.m_AdventureOverridePass;
		}

		// StageData 없을 때 체크
		if ( stageData == null )
		{
			// For a missing stage, the notice's confirm calls EndGameStart, which stops this
			// routine while it waits in the loop below.
			m_bNextStep = false;
			NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify" ), NUtil.Localize( "Message_Adventure_0001" ), this, "EndGameStart" );
		}

		while ( m_bNextStep == false )
		{
			yield return new WaitForEndOfFrame();
		}

		if ( NCardTroopInven.sm_Instance )
		{
			// 전투에 참여되는대상을 list화 한다
			List<NCardInstance> cardInstList = new List<NCardInstance>();
			// Invade decks are fetched by troop type alone; the other modes also pass the troop
			// number.
			if ( troopType == TroopType.Troop_Invade)  // 침공전의 경우 Troop_Invade 타입을 넘겨줌 
				cardInstList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(TroopType.Troop_Invade );
			else
				cardInstList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList( troopType, troopsNo );
			
			if ( cardInstList == null || cardInstList.Count == 0 )
			{
				m_bNextStep = false;
				NOkMessageBox.OpenMessageBox(   NUtil.Localize("Label_Common_Notify"), 
												NUtil.Localize("NeedToSetDeck"), 
												this, "EndGameStart");
			}

			while ( m_bNextStep == false )
			{
				yield return new WaitForEndOfFrame();
			}


			// Period Card Check
			if (  cardInstList != null && bPeroidCardPass == false )
			{
				// Counts cards whose period has ended. If all of them have, an OK notice ends the
				// start; if only some have, a yes/no box lets the player continue with the rest.
				int		periodCardCount = 0;
				foreach ( NCardInstance cardInst in cardInstList )
				{
					if ( cardInst != null && cardInst.GetPeriodEndCheck() )
						periodCardCount++;
				}

				if ( periodCardCount > 0 )
				{
					m_bNextStep = false;
					if ( periodCardCount == cardInstList.Count )
					{
						NOkMessageBox.OpenMessageBox(   NUtil.Localize("Label_Common_Notify"), 
														NUtil.Localize("Period_MSG_EndAll"), 
														this, "EndGameStart");
					}
					else
					{
						NMessageBoxYesNo.OpenMessageBoxYesNo(   NUtil.Localize("Period_MSG_CantEntrance"),
																new NEventDelegate( this, "PeroidCardPass" ), 
																new NEventDelegate( this, "EndGameStart" ) );
					}
				}
			}

			while ( m_bNextStep == false )
			{
				yield return new WaitForEndOfFrame();
			}

			// Override Check
			if ( gameMode == NGameMode.Adventure )
			{
				// The override check runs only in Adventure and passes no callback, so
				// CheckOverrideDeck opens no box of its own.
				NCardInstance	cardInst = CheckOverrideDeck( troopType, troopsNo, null );
				if ( cardInst != null && bOverridePass == false )
				{
					m_bNextStep = false;
					NMessageBoxYesNo.OpenMessageBoxYesNo(   NUtil.Localize("Message_AdventureAdd_Name"),
															string.Format( NUtil.Localize("Message_AdventureAdd"), cardInst.GetCardName() ),
															new NEventDelegate( this, "OverridePass" ), 
															new NEventDelegate( this, "EndGameStart" ) );
				}

				while ( m_bNextStep == false )
				{
					yield return new WaitForEndOfFrame();
				}
			}
			// Wealth Check

			if ( NUserInstance.sm_Instance && bWealthPass == false )
			{
				// In reward check mode the stage's reward data is compared with the caps, and a
				// failure can only end the start. Otherwise the given wealth list is checked, and
				// the player may choose to continue anyway.
				string		wealthTypeStr = string.Empty;

				if ( isRewardCheck == true )
				{
					if ( NUserInstance.sm_Instance && stageData.m_RewardData != null )
					{
						if ( NUserInstance.sm_Instance.CheckWealthType( stageData.m_RewardData, gameMode, out wealthTypeStr ) == false )
						{
							m_bNextStep = false;

							NOkMessageBox.OpenMessageBox(   NUtil.Localize("Label_Common_Notify"), 
															string.Format( NUtil.Localize("Message_Tower_GoodsFullChk"), wealthTypeStr ), 
															this, "EndGameStart");
						}
					}
				}
				else
				{
					if ( NUserInstance.sm_Instance.CheckWealthType( wealthTypeList, gameMode, out wealthTypeStr ) == false )
					{
						m_bNextStep = false;

						NMessageBoxYesNo.OpenMessageBoxYesNo(   NUtil.Localize("Label_Common_Notify"),
																string.Format( NUtil.Localize("Message_Adventure_GoodsFullChk"), wealthTypeStr ),
																new NEventDelegate( this, "WealthPass" ), 
																new NEventDelegate( this, "EndGameStart" ) );
					}
				}
			}

			while ( m_bNextStep == false )
			{
				yield return new WaitForEndOfFrame();
			}

			// One more frame passes before the final callback.
			yield return null;

			// The callback is skipped when eventGo is null or when the gate has been closed.
			if (m_bNextStep == true && eventGo != null)
			{
				eventGo.Execute();
			}
		}
	}

	/// <summary>
	/// Cancels a pending start: stops the tracked check routine, clears the start dialog's wait
	/// flag, stops repeat play, clears the selected match sequence and closes the gate. It is the
	/// cancel callback of most dialogs and charge boxes in this class.
	/// </summary>
	void EndGameStart()
	{
        if(m_currentRoutine != null) StopCoroutine(m_currentRoutine);
        m_currentRoutine = null;

        if ( NStartAdventureGameDlg.sm_Instance )
			NStartAdventureGameDlg.sm_Instance.m_WaitForServer = false;

		if ( NRepeatGameInven.sm_Instance != null )
			NRepeatGameInven.sm_Instance.StopRepeatGame();

		if ( NChallengeInven.sm_Instance != null )
			NChallengeInven.sm_Instance.TrySelectMatchSeq = 0;

		m_bNextStep = false;
	}

	/// <summary>
	/// Each yes callback here sets its pass flag on the user when the user exists, then reopens the
	/// gate after a delay through NextGameStartCheck.
	/// </summary>
	void WealthPass()
	{
		if (NUserInstance.sm_Instance)
			NUserInstance.sm_Instance.m_AdventureWealthPass = true;

		NextGameStartCheck();
	}

	void PeroidCardPass()
	{
		if (NUserInstance.sm_Instance)
			NUserInstance.sm_Instance.m_AdventurePeriodCardPass = true;

		NextGameStartCheck();
	}

	void PeroidItemPass()
	{
		if (NUserInstance.sm_Instance)
			NUserInstance.sm_Instance.m_AdventurePeriodItemPass = true;

		NextGameStartCheck();
	}

	void OverridePass()
	{
		if (NUserInstance.sm_Instance)
			NUserInstance.sm_Instance.m_AdventureOverridePass = true;

		NextGameStartCheck();
	}

	/// <summary>
	/// Starts NextCheck on this component with a 0.5 second delay, so the waiting check routine
	/// resumes on a later frame.
	/// </summary>
	void NextGameStartCheck()
	{
		StartCoroutine(NextCheck(0.5f));
	}
	/// <summary>
	/// WaitForSeconds counts scaled time, so the gate opens fTime seconds later, and never while
	/// Time.timeScale is 0.
	/// </summary>
	public IEnumerator NextCheck( float fTime )
	{
		yield return new WaitForSeconds(fTime);

		m_bNextStep = true;
	}
}
