/*
 * Singleton store for the player's hero card troops. It holds the troop dictionary, the formation
 * settings received through Organized, a sorted card guid list for stepping between cards, a
 * selection list, and cards awaiting notification. Per-troop-type bit masks record which troop
 * numbers have already been requested from the server, so Request_TroopsInfo starts the session
 * coroutine only once per type and number until ClearDirty resets the masks. The selected deck
 * number is kept in NConfigManager.LastDeck, but outside plain base-deck contexts TroopsNo_1 is
 * forced. Awake must run before the other members are used, because it creates the dictionary and
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NCardTroopInven : MonoBehaviour
{
	public static NCardTroopInven sm_Instance = null;

	/// <summary>
	/// Bit flags whose names match NTroopsNo member names, so a troop number converts here by name
	/// through Enum.Parse. Several can be OR-ed into one mask.
	/// </summary>
	public enum NTroopsNoDirty
	{
		Dirty_Clear	= 0,
		TroopsNo_None = 1,
		TroopsNo_1    = 2,
		TroopsNo_2    = 4,
		TroopsNo_3    = 8,
		TroopsNo_4    = 16,
	}

	/// <summary>
	/// One mask per TroopType, indexed by its integer value; ClearDirty allocates 10 entries.
	/// </summary>
	protected NTroopsNoDirty[] _dirtys = null;
	protected bool _dirtyFlag = false;

	/// <summary>
	/// Returns true when the troop has not yet been marked as requested, meaning it still needs
	/// loading. Example: after SetDirty(Troop_Base, TroopsNo_2) sets bit 4, this returns false for
	/// TroopsNo_2 but true for TroopsNo_1, whose bit 2 is still clear. A missing mask array, an
	/// out-of-range type index, or a number with no matching flag name also gives true.
	/// </summary>
	public bool GetDirty( TroopType type, NTroopsNo no )
	{
		NCardTroopInven.NTroopsNoDirty dirty = NCardTroopInven.NTroopsNoDirty.Dirty_Clear;;

		try
		{
			dirty = (NCardTroopInven.NTroopsNoDirty)Enum.Parse( typeof(NCardTroopInven.NTroopsNoDirty), no.ToString() );
		}
		catch( Exception e )
		{
			Debug.LogError(e);
			return true;
		}

		int type_n = (int)type;
		if( _dirtys != null && type_n < _dirtys.Length )
		{
			return ( _dirtys[ type_n ] & dirty ) == 0;
		}
		return true;
	}

	/// <summary>
	/// A None troop number is recorded as TroopsNo_1. The bit is only OR-ed in, so only ClearDirty
	/// removes it.
	/// </summary>
	public void SetDirty( TroopType type, NTroopsNo troopsNo )
	{
		if( troopsNo == NTroopsNo.TroopsNo_None )
		{
			troopsNo = NTroopsNo.TroopsNo_1;
		}

		NCardTroopInven.NTroopsNoDirty dirty = NCardTroopInven.NTroopsNoDirty.Dirty_Clear;

		try
		{
			dirty = (NCardTroopInven.NTroopsNoDirty)Enum.Parse(typeof(NCardTroopInven.NTroopsNoDirty), troopsNo.ToString());
		}
		catch( System.Exception e )
		{
			Debug.LogError( e );
			return;
		}

		int type_n = (int)type;
		if( _dirtys != null && type_n < _dirtys.Length )
		{
			_dirtys[ type_n ] |= dirty;
		}
	}

	public bool DirtyFlag
	{
		get { return _dirtyFlag; }
		set { _dirtyFlag = value; }
	}

	/// <summary>
	/// Starts from the stored last deck. Contexts are checked in priority order: hero manager, then
	/// game manager, then session. The first one present decides whether a non-base mode forces
	/// TroopsNo_1. The setter writes straight to config with no such override.
	/// </summary>
	public NTroopsNo SelectedTroopsNo
	{
		get
		{
			NTroopsNo temp = (NTroopsNo)NConfigManager.LastDeck;

			if( NHeroManager.sm_Instance != null )
			{
				switch( NHeroManager.sm_Instance.GetTroopType() )
				{
				case TroopType.Troop_Pvp:
				case TroopType.Troop_Raid:
				case TroopType.Troop_DeathTemple:
				case TroopType.Troop_RoadTrial:
				case TroopType.Troop_GuildWar:
				case TroopType.Troop_Tower:
				case TroopType.Troop_Dragon:
					temp = NTroopsNo.TroopsNo_1;
					break;
				}
			}
			else if( NGameManager.sm_GameManager != null )
			{
				NGameMode gameMode = NGameManager.sm_GameManager.GetGameMode();

				// A game-view mode whose previous stage used a non-base troop type is treated as
				// Challenge, so it also gets TroopsNo_1.
				if( gameMode == NGameMode.GameView )
				{
					if( NSession.sm_Session != null && NSession.sm_Session.GetPreStageTroopType( 1 ) != TroopType.Troop_Base )
					{
						gameMode = NGameMode.Challenge;
					}
				}

				switch( gameMode )
				{
				case NGameMode.Infinity:
				case NGameMode.Dragon:
				case NGameMode.GuildWar:
				case NGameMode.Challenge:
				case NGameMode.Raid:
				case NGameMode.PvPFriend:
				case NGameMode.RoadTrial:
					temp = NTroopsNo.TroopsNo_1;
					break;
				}

			}
			else if( NSession.sm_Session != null )
			{
				switch( NSession.sm_Session.CurrentStage )
				{
				case NSceneStage.SceneStage_Challenge:
				case NSceneStage.SceneStage_Raid:
				case NSceneStage.SceneStage_RoadTrial:
					temp = NTroopsNo.TroopsNo_1;
					break;
				}
				
			}

			return temp;
		}
		set
		{
			NConfigManager.LastDeck = (int)value;
		}
	}
	
	/// <summary>
	/// Defaults to Troop_Base when there is no session.
	/// </summary>
	public TroopType SelectedTroopType
	{
		get
		{
			TroopType troopType = TroopType.Troop_Base;

			if( NSession.sm_Session != null )
			{
				troopType = NSession.sm_Session.GetStageTroopType();
			}

			return troopType;
		}
	}

	public NTroopDic TroopDic
	{
		get { return m_TroopDic; }
	}

	[HideInInspector]
	public List<NCardInstance> m_CardNotifyList;

	public bool IsRemainCardNotify
	{
		get { return ( m_CardNotifyList.Count > 0 ) ? true : false; }
	}

	public NSceneStage m_TryComposeStage;
	/// <summary>
	/// Card guids in display order; FindPrepSortCard and FindNextSortCard walk this list.
	/// </summary>
	public int		m_CardComposeDiretionType = 0;

	protected List<string>	m_SortCardList = new List<string>();
	public List<string>	SortCardList { get { return m_SortCardList; } }

	[HideInInspector]
	protected List<ulong>	m_SelectionCardList;
	public List<ulong>		SelectionCardList { get { return m_SelectionCardList; } }
	
	NTroopDic m_TroopDic = null;
	NetTroopsDisposition m_TroopsDisposition = null;

	/// <summary>
	/// Registers the singleton and creates the dictionary and lists. Other methods use these
	/// without null checks.
	/// </summary>
	void Awake()
	{
		sm_Instance = this;

		m_TroopDic = new NTroopDic();
		
		m_CardNotifyList = new List<NCardInstance>();

		m_SelectionCardList = new List<ulong>();
		
	}

	void Start ()
	{
		// Makes sure a stored deck of 0 never reaches callers; it is replaced with 1.
		if( NConfigManager.LastDeck == 0 )
		{
			NConfigManager.LastDeck = 1;  // NTroopsNo.TroopsNo_1;
		}
		ClearDirty();
	}
	
	void OnDestroy()
	{
		sm_Instance = null;
	}
	
	#region Protocol...

	/// <summary>
	/// Empties the troop and sort data and resets every request mask, so the next
	/// Request_TroopsInfo fetches again.
	/// </summary>
	public void Clear()
	{
		m_TroopDic.Clear();
		m_SortCardList.Clear();

		ClearDirty();
	}

	/// <summary>
	/// Sets DirtyFlag to true and zeroes every mask. As a result, GetDirty returns true for every
	/// troop type and number afterwards.
	/// </summary>
	public void ClearDirty()
	{
		_dirtyFlag = true;

		if( _dirtys == null )
		{
			_dirtys = new NCardTroopInven.NTroopsNoDirty[ 10 ];
		}
		for( int i = 0; i < _dirtys.Length; ++i )
		{
			_dirtys[i] = NCardTroopInven.NTroopsNoDirty.Dirty_Clear;
		}
	}
	
	public bool SetTroopFormation( List<uint> levelList )
	{
		return true;
	}
	
	/// <summary>
	/// Stores the formation settings that GetCampFormation and SetCampFormation read.
	/// SetCampFormation needs this to have been called first.
	/// </summary>
	public bool Organized( NetTroopsDisposition cardTroopsInfo )
	{
		m_TroopsDisposition = cardTroopsInfo;
		
		return true;
	}

	/// <summary>
	/// Returns None when there is no session; otherwise it uses the current stage's troop type and
	/// number.
	/// </summary>
	public NFormationType GetCampFormation()
	{
		if( NSession.sm_Session != null )
		{
			return GetCampFormation( NSession.sm_Session.GetStageTroopType(), GetTroopsNo() );
		}
		return NFormationType.FormationType_None;
	}

	/// <summary>
	/// Reads the byte formation for the troop type as a string and parses it back into
	/// NFormationType. Base and Invade default to slot 1 for numbers other than 1 to 3. For
	/// GuildGate, cardSeq chooses the guild: the own castle if it holds the card, otherwise the
	/// enemy castle. The last guild gate picks the deck. A missing disposition, an unmatched type,
	/// a parse failure or None all yield FormationType_32.
	/// </summary>
	public NFormationType GetCampFormation( TroopType troopType, NTroopsNo troopsNo, ulong cardSeq = 0 )
	{
		if( m_TroopsDisposition == null ) return NFormationType.FormationType_32;

		string tempStr = string.Empty;

		switch( troopType )
		{
		case TroopType.Troop_Base:
			tempStr = m_TroopsDisposition.formation_1.ToString();
			switch( troopsNo )
			{
			case NTroopsNo.TroopsNo_1: tempStr = m_TroopsDisposition.formation_1.ToString(); break;
			case NTroopsNo.TroopsNo_2: tempStr = m_TroopsDisposition.formation_2.ToString(); break;
			case NTroopsNo.TroopsNo_3: tempStr = m_TroopsDisposition.formation_3.ToString(); break;
			}
			break;
		case TroopType.Troop_Pvp:
			tempStr = m_TroopsDisposition.formation_pvp.ToString();
			break;
		case TroopType.Troop_Invade:
			tempStr = m_TroopsDisposition.formation_invade_1.ToString();
			switch( troopsNo )
			{
			case NTroopsNo.TroopsNo_1: tempStr = m_TroopsDisposition.formation_invade_1.ToString(); break;
			case NTroopsNo.TroopsNo_2: tempStr = m_TroopsDisposition.formation_invade_2.ToString(); break;
			case NTroopsNo.TroopsNo_3: tempStr = m_TroopsDisposition.formation_invade_3.ToString(); break;
			}
			break;
		case TroopType.Troop_DeathTemple:
			tempStr = m_TroopsDisposition.formation_death.ToString();
			break;
		case TroopType.Troop_Raid:
			tempStr = m_TroopsDisposition.formation_raid.ToString();
			break;
		case TroopType.Troop_Tower:
			tempStr = m_TroopsDisposition.formation_tower.ToString();
			break;
		case TroopType.Troop_Dragon:
			tempStr = m_TroopsDisposition.formation_dragon.ToString();
			break;
		case TroopType.Troop_RoadTrial:
			tempStr = m_TroopsDisposition.formation_roadTrial.ToString();
			break;
		case TroopType.Troop_GuildWar:
			tempStr = m_TroopsDisposition.formation_guildWar.ToString();
			break;
		case TroopType.Troop_GuildGate:
			if( NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null && NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst != null
				&& NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst.TroopDic.FindCardInst( cardSeq ) != null )
			{
				tempStr = NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst.GetDeckCampType( (NGuildGate)NConfigManager.LastGuildGate ).ToString();
			}
			else if( NGuildInven.sm_Instance != null && 
			        NGuildInven.sm_Instance.Find_GuildInst( NGuildInven.sm_Instance.EnemyGuildSeq ) != null && 
			        NGuildInven.sm_Instance.Find_GuildInst( NGuildInven.sm_Instance.EnemyGuildSeq ).GuildCastleInst != null && 
			        NGuildInven.sm_Instance.Find_GuildInst( NGuildInven.sm_Instance.EnemyGuildSeq ).GuildCastleInst.TroopDic.FindCardInst( cardSeq ) != null )
			{
				tempStr = NGuildInven.sm_Instance.Find_GuildInst( NGuildInven.sm_Instance.EnemyGuildSeq ).GuildCastleInst.GetDeckCampType( (NGuildGate)NConfigManager.LastGuildGate ).ToString();
			}
			break;
		}

		NFormationType result = NFormationType.FormationType_32;

		if( string.IsNullOrEmpty( tempStr ) == false )
		{
			try 
			{
				result = NEncoder.ParseEnum<NFormationType>( tempStr );
			}
			catch( Exception )
			{
				return NFormationType.FormationType_32;
			}
		}

		if( result == NFormationType.FormationType_None ) 
			result = NFormationType.FormationType_32;

		return result;
	}

	/// <summary>
	/// Writes the formation as a byte into the matching disposition field. Troop types not listed,
	/// including GuildGate, are ignored, as are numbers outside 1 to 3 for Base and Invade.
	/// </summary>
	public void SetCampFormation( TroopType troopType, NTroopsNo troopsNo, NFormationType formationType )
	{
		switch( troopType )
		{
		case TroopType.Troop_Base:
			switch( troopsNo )
			{
			case NTroopsNo.TroopsNo_1: m_TroopsDisposition.formation_1 = (byte)formationType; break;
			case NTroopsNo.TroopsNo_2: m_TroopsDisposition.formation_2 = (byte)formationType; break;
			case NTroopsNo.TroopsNo_3: m_TroopsDisposition.formation_3 = (byte)formationType; break;
			}
			break;
		case TroopType.Troop_Pvp:
			m_TroopsDisposition.formation_pvp = (byte)formationType;
			break;
		case TroopType.Troop_Invade:
			switch( troopsNo )
			{
			case NTroopsNo.TroopsNo_1: m_TroopsDisposition.formation_invade_1 = (byte)formationType; break;
			case NTroopsNo.TroopsNo_2: m_TroopsDisposition.formation_invade_2 = (byte)formationType; break;
			case NTroopsNo.TroopsNo_3: m_TroopsDisposition.formation_invade_3 = (byte)formationType; break;
			}
			break;
		case TroopType.Troop_DeathTemple:
			m_TroopsDisposition.formation_death = (byte)formationType;
			break;
		case TroopType.Troop_Raid:
			m_TroopsDisposition.formation_raid = (byte)formationType;
			break;
		case TroopType.Troop_Tower:
			m_TroopsDisposition.formation_tower = (byte)formationType;
			break;
		case TroopType.Troop_Dragon:
			m_TroopsDisposition.formation_dragon = (byte)formationType;
			break;
		case TroopType.Troop_RoadTrial:
			m_TroopsDisposition.formation_roadTrial = (byte)formationType;
			break;
		case TroopType.Troop_GuildWar:
			m_TroopsDisposition.formation_guildWar = (byte)formationType;
			break;
		}
	}

	public bool IsEquipItem(NItemInstance itemInst)
	{
		if( TroopDic != null )
		{
			return TroopDic.IsEquipItem(itemInst);
		}
		return false;
	}
	
	public NItemInstance FindItemInst( string guid )
	{
		if( TroopDic != null )
		{
			return TroopDic.FindItemInst(guid);
		}
		return null;
	}
	public NItemInstance FindItemInst( ulong guid )
	{
		if( TroopDic != null )
		{
			return TroopDic.FindItemInst(guid);
		}
		return null;
	}
	
	/// <summary>
	/// Chooses the troop number the same way as GetTroop, but unknown types return false here
	/// instead of falling back. When the troop is still unrequested, it is marked first and then
	/// the session coroutine loads it. The method returns true even when no session exists to start
	/// the request, so a later call with a session returns false.
	/// </summary>
	public bool Request_TroopsInfo( TroopType troop_type )
	{
		NTroopsNo troop_no = NTroopsNo.TroopsNo_None;

		switch( troop_type )
		{
		case TroopType.Troop_Base:
			troop_no = SelectedTroopsNo;
			break;
		case TroopType.Troop_Pvp:
		case TroopType.Troop_Invade:
		case TroopType.Troop_Raid:
		case TroopType.Troop_DeathTemple:
		case TroopType.Troop_RoadTrial:
		case TroopType.Troop_GuildWar:
		case TroopType.Troop_Tower:
		case TroopType.Troop_Dragon:
			troop_no = NTroopsNo.TroopsNo_1;
			break;
		default:
			Debug.LogErrorFormat( "add implementation coding ( TroopsDetailInfo ). troop type is {0}", troop_type );
			return false;
		}

		if( GetDirty( troop_type, troop_no ) )
		{
			SetDirty( troop_type, troop_no );

			if( NSession.sm_Session != null )
			{
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopsInfo( troop_type, troop_no ));
			}
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Without a session this gives None, while the overload gives TroopsNo_1 for non-base types.
	/// </summary>
	public NTroopsNo GetTroopsNo()
	{
		if( NSession.sm_Session != null )
		{
			return GetTroopsNo(NSession.sm_Session.GetStageTroopType());
		}
		return NTroopsNo.TroopsNo_None;
	}
	
	/// <summary>
	/// Only Troop_Base uses the stored last deck, and it ignores the context overrides in
	/// SelectedTroopsNo. Every other type is TroopsNo_1.
	/// </summary>
	public NTroopsNo GetTroopsNo( TroopType troop_type )
	{
		NTroopsNo troop_no = NTroopsNo.TroopsNo_1;
		
		switch( troop_type )
		{
		case TroopType.Troop_Base:
			troop_no = (NTroopsNo)NConfigManager.LastDeck;
			break;
		}
		
		return troop_no;
	}
	
	/// <summary>
	/// The out parameter reports the troop number that was used. Unknown types log an error and
	/// fall back to TroopsNo_1 instead of failing.
	/// </summary>
	public List<NCardInstance> GetTroop( TroopType troop_type, out NTroopsNo troop_no )
	{
		troop_no = NTroopsNo.TroopsNo_None;
		
		if( TroopDic == null )
		{
			return null;
		}
		
		switch( troop_type )
		{
		case TroopType.Troop_Base:
			troop_no = SelectedTroopsNo;
			break;
		case TroopType.Troop_Pvp:
		case TroopType.Troop_Invade:
		case TroopType.Troop_Raid:
		case TroopType.Troop_DeathTemple:
		case TroopType.Troop_RoadTrial:
		case TroopType.Troop_GuildWar:
		case TroopType.Troop_Tower:
		case TroopType.Troop_Dragon:
			troop_no = NTroopsNo.TroopsNo_1;
			break;
		default:
			Debug.LogErrorFormat( "add implementation coding ( TroopsDetailInfo ). troop type is {0}", troop_type );
			break;
		}
		
		if( troop_no == NTroopsNo.TroopsNo_None ) troop_no = NTroopsNo.TroopsNo_1;
		
		List<NCardInstance> card_list = TroopDic.GetDeckCardList( troop_type, troop_no );
		
		return card_list;
	}
	
	/// <summary>
	/// Requests detail data only when at least one card in the chosen deck still has its DirtyFlag
	/// set and a session exists.
	/// </summary>
	public bool Request_TroopsDetailInfo( TroopType troop_type )
	{
		NTroopsNo troop_no = NTroopsNo.TroopsNo_None;
		List<NCardInstance> card_list = GetTroop( troop_type, out troop_no );
		if( card_list == null )
		{
			return false;
		}
		
		NCardInstance card_inst = card_list.Find(
			delegate( NCardInstance card )
			{
				bool dirty = true;
				return card.DirtyFlag == dirty;
			}
		);
		
		if( card_inst != null && NSession.sm_Session != null )
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopsDetailInfo( troop_type, troop_no ));
			return true;
		}
		
		return false;
	}
	#endregion
	
	/// <summary>
	/// Duplicates are detected by reference, so a card instance is queued at most once.
	/// </summary>
	public void AddCardNotifyList( NCardInstance cardInst )
	{
		NCardInstance inst = m_CardNotifyList.Find(
			delegate( NCardInstance s )
			{
				return s == cardInst;
			});
		
		if( inst != null )
		{
			return;
		}
		
		m_CardNotifyList.Add( cardInst );
	}

	/// <summary>
	/// Deck index i is looked up as troop number i + 1 for each base deck up to Base_Troop_Max. The
	/// method returns the highest total ability, or 0 when there are no decks.
	/// </summary>
	public int GetBestTroopBattlePower()
	{
		int bestBattlePower = 0;

		for( int i = 0; i < NConstantsCS.Troops.Base_Troop_Max; ++i )
		{
			NCardInstance[] cardArray = TroopDic.GetDeckCardArray( TroopType.Troop_Base, (NTroopsNo)( i + 1 ) );
			int battlePower = NCardManager.GetTotalDeckBattleAbility( cardArray, null, true, NTeamFlag.User );
			
			if( bestBattlePower < battlePower )
			{
				bestBattlePower = battlePower;
			}
		}

		return bestBattlePower;
	}

	/// <summary>
	/// Walks backward from the guid's position and skips empty entries, unknown cards, and cards
	/// sent to a troop or to training. It returns null if the guid is absent or nothing earlier
	/// qualifies, because there is no wrap-around.
	/// </summary>
	public string FindPrepSortCard( string guid )
	{
		if( string.IsNullOrEmpty( guid ) ) return null;

		int idx = SortCardList.FindIndex( (s) => { return s == guid; } );
		if( idx < 0 ) return null;

		for( int i = idx - 1; 0 <= i; --i )
		{
			if( string.IsNullOrEmpty( SortCardList[i] ) ) continue;

			NCardInstance card = TroopDic.FindCardInst( SortCardList[i] );
			if( card == null ) continue;
			if( card.IsSendTroop || card.IsSendTraining ) continue;
			
			return SortCardList[i];
		}

		return null;
	}

	/// <summary>
	/// Forward counterpart of FindPrepSortCard, using the same skip rules and also with no
	/// wrap-around.
	/// </summary>
	public string FindNextSortCard( string guid )
	{
		if( string.IsNullOrEmpty( guid ) ) return null;

		int idx = SortCardList.FindIndex( (s) => { return s == guid; } );
		if( idx < 0 ) return null;

		for( int i = idx + 1; i < SortCardList.Count; ++i )
		{
			if( string.IsNullOrEmpty( SortCardList[i] ) ) continue;

			NCardInstance card = TroopDic.FindCardInst( SortCardList[i] );
			if( card == null ) continue;
			if( card.IsSendTroop || card.IsSendTraining ) continue;

			return SortCardList[i];
		}
		
		return null;
	}

	/// <summary>
	/// Appends only guids not already in the list, so existing order is kept and repeats are
	/// dropped. Null cards are skipped.
	/// </summary>
	public void AddSortCard( List<NCardInstance> list )
	{
		if( list == null || list.Count <= 0 ) return;

		for( int i = 0; i < list.Count; ++i )
		{
			if( list[i] == null ) continue;

			if( SortCardList.Contains( list[i].CardGuid ) == false )
			{
				SortCardList.Add( list[i].CardGuid );
			}
		}
	}

	/// <summary>
	/// Adds the sequence at most once when selected and removes it otherwise. The matching card
	/// widget in the open deck GUI is updated even when the list is null.
	/// </summary>
	public void SetSelected( ulong cardSeq, bool selected )
	{
		if( m_SelectionCardList != null )
		{
			if( selected )
			{
				if( m_SelectionCardList.Exists( (s)=>{ return s == cardSeq; } ) == false ) 
				{
					m_SelectionCardList.Add( cardSeq );
				}
			}
			else
			{
				m_SelectionCardList.Remove( cardSeq );
			}
		}

		if( NHeroDeckInvenGui.sm_Instance != null )
		{
			NUpdateCardInstInfo tempGui = NHeroDeckInvenGui.sm_Instance.FindCharCardGui( cardSeq );
			if( tempGui != null )
			{
				tempGui.SetSelected( selected, false );
			}
		}
	}

	public void ClearSelectionCardList()
	{
		if( m_SelectionCardList != null )
		{
			m_SelectionCardList.Clear();
		}
	}
	
	public bool IsSelectedCard( ulong cardSeq )
	{
		if( m_SelectionCardList != null )
		{
			if( m_SelectionCardList.Exists( (s)=>{ return s == cardSeq; } ) == true ) 
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Checks run in order, and the first failure shows a localized message box and returns false.
	/// The checks are: an expired card; a road trial deck card at 0 hp rate; a non-angel infinity
	/// tower deck card whose attribute differs from the tower's; and guild castle editing or
	/// watching by a non-master or during a guild war.
	/// </summary>
	public bool CheckTroopIn( NCardInstance cardInst )
	{
		if( cardInst.GetPeriodEndCheck() )
		{
			NOkMessageBox.OpenMessageBox(  NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Period_MSG_CantParticipate"), null , string.Empty );
			return false;
		}

		if( NSession.sm_Session != null )
		{
			if( NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_RoadTrialDeck )
			{
				// The hp rate is cast to byte before comparing with 0, so only a value that
				// truncates to 0 blocks the card.
				if( ( byte )cardInst.BaseInfo.road_trial_hp_rate == 0 )
				{
					NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify" ), NUtil.Localize( "Message_RoadTrial_DeathHero_NextDay" ), null, string.Empty );
					return false;
				}
			}
		}

		if( NInfiniteInven.sm_Instance != null && !NInfiniteInven.sm_Instance.IsAngelTower && NInfiniteInven.sm_Instance.TowerData != null )
		{
			if( NSession.sm_Session != null )
			{
				if( NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_InfinityDeck )
				{
					if( cardInst.CardData.m_Attribute != NInfiniteInven.sm_Instance.TowerData.m_Attribute )
					{
						NOkMessageBox.OpenMessageBox(  NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Dragon_NotMatchAtt"), null , string.Empty );
						return false;
					}
				}
			}
		}

		// 길드 거점전 수비덱인 경우 체크 ------------------------------
		if( NSession.sm_Session != null )
		{
			if( NSession.sm_Session.SessionAction == NSessionAction.SessionAction_GuildCastleEdit || 
			    NSession.sm_Session.SessionAction == NSessionAction.SessionAction_GuildWatch )
			{
				// Assumes the guild inventory exists whenever the session is in a guild castle
				// action.
				if( !NGuildInven.sm_Instance.IsMaster )
				{
					NOkMessageBox.OpenMessageBox(  NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Guild_Troop_Auth_Master"), null , string.Empty );
					return false;
				}
				else
				{
					if( NGuildInven.sm_Instance.MyGuildInst != null &&
					   NGuildInven.sm_Instance.MyGuildInst.War_State == NGuildWarState.War )
					{
						NOkMessageBox.OpenMessageBox(  NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Guild_Troop_Impossible_GuildWar"), null , string.Empty );
						return false;
					}
				}
			}
		}
		// -------- end; 길드 거점전 수비덱인 경우 체크

		return true;
	}

}
