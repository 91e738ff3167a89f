/*
 * Holds one player's session state as a Unity component: server address tables, the session key,
 * server clock offset, item and card selections, UI flag events, and a stack of visited scene
 * stages. The static sm_Session getter builds the component from a prefab on first use, and Awake
 * fills the URL tables. ResetByServerData loads lobby data into the user and troop singletons, and
 * Reset/Clear wipe them again on logout. The stage stack and CurrentStage feed GetStageTroopType,
 * which picks the troop set for the current screen or game mode. On a lost connection,
 * ProcConnectLost chooses where to send the player based on the current stage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public partial class NSession : MonoBehaviour
{
	public delegate void OnChangeSceneStage();

	#region Session
	/// <summary>
	/// Maps each UDW environment to its service-info URL; filled by ConnectionUDWSystemSetting and
	/// read by GetUDWSystemURL.
	/// </summary>
	protected Dictionary<UDWServerList, string> UDWurlSelector = new Dictionary<UDWServerList, string>();
	[HideInInspector]
	public ServerList					selecteServer = ServerList.UDW_RECV;
	/// <summary>
	/// Maps each ServerList entry to a game-server API base URL; filled by ConnectionSetting and
	/// read through SelectGameServer.
	/// </summary>
	protected Dictionary<ServerList, string> urlSelector = new Dictionary<ServerList, string>();
	protected string	urlTradeServer = string.Empty;
	public UDWServerList			UDWSelecteServer = UDWServerList.TEST;

	[HideInInspector]	public List<string>		m_CommunityServerList	= new List<string>();
	[HideInInspector]	public int				m_ConnectServerIndex = -1;
	protected string				m_CommunityServerIP = string.Empty;
	[HideInInspector]	protected ushort				m_CommunityServerPort = 1605;
	[HideInInspector]	public List<string>		m_ChatGuildServerList = new List<string>();
	protected string				m_ChatGuildServerIP = string.Empty;
	protected ushort				m_GuildServerPort = 1605;

	protected string				m_SelectCardGuid = string.Empty;

	public Publisher m_publisher = Publisher.Torvotia;
	public bool		debug_packet_box = false;
	bool			m_bSessionKeyExpire;

	[HideInInspector]	public List<NCardInstance>
									m_SelectCardInstList;
	[HideInInspector]	public List<NItemInstance>
									m_SelectItemInstList;
	[HideInInspector]	public int				m_SelectCardDataIndex;
	[HideInInspector]	public int				m_SelectItemDataIndex;
	[HideInInspector]	public bool				m_IsCompose6Grade;
	public NItemInstance DevilcrystalInst;

	[HideInInspector]	public int				m_SelectCardLevel;
	[HideInInspector]	public int				m_SelectCardEnhance;
	[HideInInspector]	public string			m_SelectItemGuid;
	[HideInInspector]	public NItemCombineData	m_SelectItemCombineData;
	[HideInInspector]	public int				m_SelectSkillIndex;

	public uint					SelectChannel = 0;
	#endregion

	#region Scene Info
	public OnChangeSceneStage NotifyChangeSceneStage;

	protected NSceneStage		m_SceneStage = NSceneStage.SceneStage_None;
	protected NSceneStage		m_ToSceneStage = NSceneStage.SceneStage_None;
	protected NSceneStage		m_ToSubSceneStage = NSceneStage.SceneStage_None;
	/// <summary>
	/// Visited stages, with the most recent entry last; PushSceneStage keeps each stage at most
	/// once, and GetSceneStage counts depth from the end.
	/// </summary>
	protected List<NSceneStage>	m_SceneStageStack = new List<NSceneStage>();
	protected NSessionAction	m_SessionAction;
	#endregion

	#region Side Flag
	public delegate void EventDelegate(bool NewView);

	/// <summary>
	/// The setter below stores the value and then raises the static DidEventDisplay event with it.
	/// It raises the event on every assignment, even when the value is unchanged. Because the event
	/// is static, its subscribers are shared by all NSession instances.
	/// </summary>
	bool                        _eventflag;

	public static                 event EventDelegate    DidEventDisplay;

	public bool EventFlag
	{
		set
		{
			_eventflag = value;

			if(DidEventDisplay != null)
			{
				DidEventDisplay(_eventflag);
			}
		}

		get
		{
			return _eventflag;
		}
	}

	#endregion
	#region Side Flag
	bool                        _survayeventflag;

	public static                 event EventDelegate    DidSurvayEventDisplay;

	/// <summary>
	/// Works like EventFlag: stores the value, then raises DidSurvayEventDisplay with it on every
	/// set.
	/// </summary>
	public bool SurvayEventflag
	{
		set
		{
			_survayeventflag = value;

			if(DidSurvayEventDisplay != null)
			{
				DidSurvayEventDisplay(_survayeventflag);
			}
		}

		get
		{
			return _survayeventflag;
		}
	}
	#endregion
	#region Side Flag
	bool                        _advschoolflag;

	public static                 event EventDelegate    DidAdvSchoolDisplay;

	/// <summary>
	/// Works like EventFlag: stores the value, then raises DidAdvSchoolDisplay with it on every
	/// set.
	/// </summary>
	public bool AdvSchoolflag
	{
		set
		{
			_advschoolflag = value;

			if(DidAdvSchoolDisplay != null)
			{
				DidAdvSchoolDisplay(_advschoolflag);
			}
		}

		get
		{
			return _advschoolflag;
		}
	}
	#endregion


	#region Side Flag
	bool                        _NoticeEventflag;

	public static event EventDelegate    DidNoticeEventDisplay;

	/// <summary>
	/// Works like EventFlag: stores the value, then raises DidNoticeEventDisplay with it on every
	/// set.
	/// </summary>
	public bool NoticeEventflag
	{
		set
		{
			_NoticeEventflag = value;

			if(DidNoticeEventDisplay != null)
			{
				DidNoticeEventDisplay(_NoticeEventflag);
			}
		}

		get
		{
			return _NoticeEventflag;
		}
	}
	#endregion
	
	[HideInInspector] public string				m_LastSceneName = string.Empty;

	/// <summary>
	/// Per-wave troop choices, sized to three entries in Awake; see SetRandTroop and GetRandTroop.
	/// </summary>
	protected int[]				m_RandTroopList;
	#region Flag
	[HideInInspector]
	private bool m_IsPostOpen = false;

	[HideInInspector]	private int				m_PostTab = -1;
	#endregion

	/// <summary>
	/// Set from lobby data in ResetByServerData and emptied by Reset.
	/// </summary>
	public string SessoinKey
	{
		get;
		protected set;
	}

	/// <summary>
	/// Reports m_bSessionKeyExpire, which stays set until ResetSessionKeyExpire clears it.
	/// </summary>
	public bool IsSessionKeyExpire()
	{
		return m_bSessionKeyExpire;
	}

	public void ResetSessionKeyExpire()
	{
		m_bSessionKeyExpire = false;
	}

	public string SelectCardGuid
	{
		get { return m_SelectCardGuid; }
		set { m_SelectCardGuid = value; }
	}

	public string CommunityServerIP
	{
		get { return m_CommunityServerIP; }
		set { m_CommunityServerIP = value; }
	}

	public ushort CommunityServerPort
	{
		get { return m_CommunityServerPort; }
		protected set { m_CommunityServerPort = value; }
	}

	public string ChatGuildServerIP
	{
		get { return m_ChatGuildServerIP; }
		set { m_ChatGuildServerIP = value; }
	}

	public ushort GuildServerPort
	{
		get { return m_GuildServerPort; }
		protected set { m_GuildServerPort = value; }
	}

	/// <summary>
	/// Last server time received through SetServerTime; m_ServerOffsetTime is derived from it.
	/// </summary>
	public DateTime m_ServerTime
	{ get; protected set; }

	public TimeSpan m_ServerOffsetTime
	{ get; protected set; }

	/// <summary>
	/// Every assignment invokes NotifyChangeSceneStage, even when the stage does not change.
	/// </summary>
	public NSceneStage CurrentStage
	{
		get { return m_SceneStage; }
		set
		{
			m_SceneStage = value;
			if (NotifyChangeSceneStage != null)
				NotifyChangeSceneStage();
		}
	}
	public NSceneStage ToSceneStage 
	{ 
		get { return m_ToSceneStage; }
		set { m_ToSceneStage = value; }
	}
	public NSceneStage ToSubSceneStage
	{
		get { return m_ToSubSceneStage; }
		set { m_ToSubSceneStage = value; }
	}
	
	
	public NSessionAction SessionAction
	{ 
		get { return m_SessionAction; }
		set { m_SessionAction = value; }
	}	

#region Singleton

	/// <summary>
	/// Creates the session lazily. It only does so when NManagerBase.sm_BaseInstance exists, using
	/// its m_SessionPrefab or else loading m_SessionPath. If neither yields a prefab, it returns
	/// null. It instantiates the prefab and adds a fresh NSession, whose Awake runs during
	/// AddComponent and sets _instance. After OnDestroy clears _instance, the next access builds a
	/// new one.
	/// </summary>
	public static NSession sm_Session
	{
		get
		{
			if (_instance == null && NManagerBase.sm_BaseInstance != null)
			{
				GameObject sessionPrefab = NManagerBase.sm_BaseInstance.m_SessionPrefab;
				if (sessionPrefab == null && !string.IsNullOrEmpty(NManagerBase.sm_BaseInstance.m_SessionPath))
					sessionPrefab = AssetLoader.LoadAsset<GameObject>(NManagerBase.sm_BaseInstance.m_SessionPath, true, GameLoad.CachingType.Mortality_LoadStep);

				if (sessionPrefab != null)
				{
					GameObject sessionObject = Instantiate<GameObject>(sessionPrefab);
					_instance = sessionObject.AddComponent<NSession>();
				}
			}

			return _instance;
		}
	}

	/// <summary>
	/// Sets the singleton and fills both URL tables. Each table is filled with Dictionary.Add, so
	/// the setup runs once per instance.
	/// </summary>
	void Awake()
	{
		_instance = this;
		ConnectionSetting();
        ConnectionUDWSystemSetting();
		m_SelectCardInstList = new List<NCardInstance>();
		m_SelectItemInstList = new List<NItemInstance>();
		m_RandTroopList = new int[3];
	}

	void Start()
	{
	}
	
	void OnDestroy()
	{ 
		_instance = null; 
	}

	/// <summary>
	/// Runs UpdateCoSend and then UpdateHeartBeat every frame.
	/// </summary>
	void Update()
	{
		UpdateCoSend();
		UpdateHeartBeat();
	}

	protected System.DateTime m_LastHeartBeatTime = System.DateTime.MinValue;
	protected System.DateTime m_RecvHeartBeatTime = System.DateTime.MinValue;
	#endregion

	/// <summary>
	/// Full logout reset: clears the key and channel, empties every inventory singleton, then
	/// restores default user progress and deck settings.
	/// </summary>
	public void Reset()
	{
		SessoinKey = string.Empty;
        SelectChannel = 0;

		Clear();
		ResetConfig();
	}

	/// <summary>
	/// Does nothing unless NUserInstance exists. It zeroes the last-played adventure, story and
	/// raid positions and resets the deck and guild gate to 1. It then points the troop inventory's
	/// selected troop at that deck, so deck 1 is selected afterwards.
	/// </summary>
	public void ResetConfig()
	{
		if (NUserInstance.sm_Instance != null)
		{
			NUserInstance.sm_Instance.LastAdvStage = 0;
			NUserInstance.sm_Instance.LastAdvWorld = 0;
			NUserInstance.sm_Instance.LastChapter = 0;
			NUserInstance.sm_Instance.LastLevelOfDifficulty = 0;
			NUserInstance.sm_Instance.LastRaid = 0;
			NUserInstance.sm_Instance.LastStageIdx = 0;
			NUserInstance.sm_Instance.LastStoryChapter = 0;
			NUserInstance.sm_Instance.LastStoryLevelOfDifficulty = 0;
			NUserInstance.sm_Instance.LastStoryStage = 0;
			NUserInstance.sm_Instance.LastStoryWorld = 0;

			NConfigManager.Account1stDone = false;
			NConfigManager.LastDeck = 1;
			NConfigManager.LastGuildGate = 1;
		
			if (NCardTroopInven.sm_Instance != null)
			{
				NCardTroopInven.sm_Instance.SelectedTroopsNo = (NTroopsNo)NConfigManager.LastDeck;
			}
		}
	}
	
	/// <summary>
	/// Clears each manager or inventory singleton that currently exists and skips the missing ones.
	/// The shop is marked dirty before it is cleared.
	/// </summary>
	public void Clear()
	{
		if(NChatManager.sm_Instance)
			NChatManager.sm_Instance.Clear();
		if (NItemInven.sm_Instance != null)
			NItemInven.sm_Instance.Clear();
		if(NPostInven.sm_Instance != null)
			NPostInven.sm_Instance.Clear();
		if (NGuildInven.sm_Instance != null)
			NGuildInven.sm_Instance.Clear();
		if (NUserInstance.sm_Instance != null)
			NUserInstance.sm_Instance.Clear();
		if( NCardTroopInven.sm_Instance != null)
			NCardTroopInven.sm_Instance.Clear();
		if( NStageInstance.sm_Instance != null)
			NStageInstance.sm_Instance.Clear();
		if( NInfiniteInven.sm_Instance != null)
			NInfiniteInven.sm_Instance.Clear();
		if (NInvadeInven.sm_Instance != null)
			NInvadeInven.sm_Instance.Clear();
		if (NChallengeInven.sm_Instance != null)
			NChallengeInven.sm_Instance.Clear();
		if( NCrystalInven.sm_Instance != null)
			NCrystalInven.sm_Instance.Clear();
		if (NQuestInven.sm_Instance != null)
			NQuestInven.sm_Instance.Clear();
		
		if (NAchieveInven.sm_Instance != null)
			NAchieveInven.sm_Instance.Clear();
		if (NRaidInven.sm_Instance != null)
			NRaidInven.sm_Instance.Clear();
		if (NFriendInven.sm_Instance != null)
			NFriendInven.sm_Instance.Clear();
		if( NStoryInven.sm_Instance != null)
			NStoryInven.sm_Instance.Clear();
		if( NRoadTrialInven.sm_Instance != null)
			NRoadTrialInven.sm_Instance.Clear();
		if( NCollectionInven.sm_Instance != null)
			NCollectionInven.sm_Instance.Clear();
		if( NShopInven.sm_Instance != null)
		{
			NShopInven.sm_Instance.DirtyFlag = true;
			NShopInven.sm_Instance.Clear();
		}
		if( NShopPackageInven.sm_Instance != null)
			NShopPackageInven.sm_Instance.Clear();
		if (NDailyInven.sm_Instance != null)
			NDailyInven.sm_Instance.Clear();
		if (NCostumeInven.sm_Instance != null)
			NCostumeInven.sm_Instance.Clear();
		if (NMercenaryInven.sm_Instance != null)
			NMercenaryInven.sm_Instance.Clear();
	}

	/// <summary>
	/// Adds the stored offset to the local clock. Example: if the server reported 12:00:00 while
	/// the local clock read 11:59:30, the offset is +30s. A later local time of 12:10:00 then
	/// returns 12:10:30.
	/// </summary>
	public DateTime GetServerTimeNow()
	{
		return DateTime.Now + m_ServerOffsetTime;
	}

	/// <summary>
	/// Gold cost grows linearly with the item's enhance level. Example: enhance 3 gives 3*2*674+375
	/// = 4419, and enhance 0 gives 375.
	/// </summary>
	public static int GetItemEnhanceNeedGold(NItemInstance itemInst)
	{
		var enhance = itemInst.GetItemEnhance();
		return (enhance * 2 * 674) + 375;
	}

	public void SetTryItemDetailGuid(string itemGuid, int itemIdx)
	{
		m_SelectItemGuid = itemGuid;
		m_SelectItemDataIndex = itemIdx;
	}

	#region stage stack
	/// <summary>
	/// If the stage is already on the stack, entries are removed from the top down through that
	/// stage before it is re-added, so it appears only once. Example: [A,B,C] push B removes C and
	/// B, then adds B, giving [A,B]. Pushing a new D onto [A,B,C] gives [A,B,C,D].
	/// </summary>
	public void PushSceneStage(NSceneStage sceneStage)
	{
		if( m_SceneStageStack.Exists(delegate(NSceneStage ss) { return ss == sceneStage; }) )
		{
			for( int i = m_SceneStageStack.Count - 1; i >= 0; i--)
			{
				bool bExit = false;
				if( m_SceneStageStack[i] == sceneStage )
					bExit = true;
				
				m_SceneStageStack.RemoveAt(i);
				
				if(bExit)
					break;
			}
		}

		m_SceneStageStack.Add(sceneStage);
	}
	/// <summary>
	/// Drops the top entry when there are at least two, then removes and returns the new top.
	/// Example: [A,B,C] returns B and leaves [A]. [A] returns A and leaves the stack empty. An
	/// empty stack returns SceneStage_None.
	/// </summary>
	public NSceneStage PopSceneStage()
	{
		NSceneStage lastScene = NSceneStage.SceneStage_None;

		if (m_SceneStageStack.Count > 1)
		{
			int index = m_SceneStageStack.Count - 1;
			m_SceneStageStack.RemoveAt(index);
		}
		
		if( m_SceneStageStack.Count > 0)
		{
			int index = m_SceneStageStack.Count - 1;
			lastScene = m_SceneStageStack[index];
			m_SceneStageStack.RemoveAt(index);
		}

		return lastScene;
	}
	/// <summary>
	/// Removes only the first (oldest) matching entry, if there is one.
	/// </summary>
	public void RemoveSceneStage(NSceneStage remove)
	{
		int index = m_SceneStageStack.FindIndex(delegate(NSceneStage s) { return (s == remove); } );

		if (index >= 0)
		{
			m_SceneStageStack.RemoveAt(index);
		}
	}

	/// <summary>
	/// Depth 0 is the top entry and depth 1 the one below it. The index is clamped, so depths past
	/// the bottom return the oldest entry. Example: [A,B,C] with depth 5 gives index -3, clamped to
	/// 0, so it returns A. On an empty stack, the clamp gives 0, which fails the bounds check, so
	/// it returns SceneStage_None.
	/// </summary>
	public NSceneStage GetSceneStage(int depth)
	{
		NSceneStage lastScene = NSceneStage.SceneStage_None;

		int index = m_SceneStageStack.Count - (depth + 1);
		index = Mathf.Clamp(index, 0, m_SceneStageStack.Count - 1);

		if (index >= 0 && index < m_SceneStageStack.Count)
			lastScene = m_SceneStageStack[index];
		
		return lastScene;
	}
	public NSceneStage LastSceneStage()
	{
		return GetSceneStage(1);
	}

	public void ClearSceneStage()
	{
		m_SceneStageStack.Clear();
	}

	public bool ExistSceneStage(NSceneStage sceneStage)
	{
		for (int index = 0; index < m_SceneStageStack.Count; ++index)
		{
			if (m_SceneStageStack[index] == sceneStage)
				return true;
		}

		return false;
	}
	/// <summary>
	/// True only for the six loading stages listed; every other stage returns false.
	/// </summary>
	public bool IsLoadingScene()
	{
		switch( m_SceneStage)
		{
		case NSceneStage.SceneStage_AventureLoading:	
		case NSceneStage.SceneStage_GameLoading:
		case NSceneStage.SceneStage_LobbyLoading:
		case NSceneStage.SceneStage_CutSceneLoading:
		case NSceneStage.SceneStage_GameViewLoading:
		case NSceneStage.SceneStage_RegistLoading:
			return true;
		}

		return false;
	}
#endregion

	public int GetAddCastlePoint(NCardInstance cardInst)
	{
		return 0;
	}

	/// <summary>
	/// An existing NHeroManager decides the troop type outright. Otherwise the result starts at
	/// Troop_Base, and the mode defaults to Adventure when there is no game manager. In GameView
	/// mode, the stage one below the top of the stack decides the type. With a live game manager
	/// the mode switch may override that; without one, the current scene stage decides. Stages and
	/// modes not listed keep Troop_Base.
	/// </summary>
	public TroopType GetStageTroopType()
	{
		if (NHeroManager.sm_Instance != null)
		{
			return NHeroManager.sm_Instance.GetTroopType();
		}

		TroopType troop = TroopType.Troop_Base;

		NGameMode gameMode = NGameMode.Adventure;
		if( NGameManager.sm_GameManager != null )
			gameMode = NGameManager.sm_GameManager.GetGameMode();

		if( gameMode == NGameMode.GameView	)
		{
			if (NGameManager.sm_GameManager != null)
			{
				troop = sm_Session.GetPreStageTroopType(1);
			}
			else
			{
				troop = sm_Session.GetPreStageTroopType(0);
			}
		}

		// Uses Unity's object truth test, so a destroyed game manager counts as absent here.
		if (NGameManager.sm_GameManager)
		{
			switch (gameMode)
			{
				case NGameMode.Challenge:
				case NGameMode.PvPFriend:
					troop = TroopType.Troop_Pvp;
					break;
				case NGameMode.Invade:
					troop = TroopType.Troop_Invade;
					break;

				case NGameMode.GuildWar:
					troop = TroopType.Troop_GuildWar;
					break;
				case NGameMode.Raid:
					troop = TroopType.Troop_Raid;
					break;

				case NGameMode.RoadTrial:
					troop = TroopType.Troop_RoadTrial;
					break;
				case NGameMode.DeathTemple:
					troop = TroopType.Troop_DeathTemple;
					break;
				case NGameMode.Infinity:
					troop = TroopType.Troop_Tower;
					break;

				case NGameMode.Dragon:
					troop = TroopType.Troop_Dragon;
					break;
				default:

					break;
			}
		}
		else
		{
			switch( this.CurrentStage)
			{
				case NSceneStage.SceneStage_Challenge:
				case NSceneStage.SceneStage_LobbyVisit:
				case NSceneStage.SceneStage_Friend:
					troop = TroopType.Troop_Pvp;
					break;
				case NSceneStage.SceneStage_Invade:
					troop = TroopType.Troop_Invade;
					break;
				case NSceneStage.SceneStage_Guild:
					troop = TroopType.Troop_GuildWar;
					break;
				case NSceneStage.SceneStage_Raid:
					troop = TroopType.Troop_Raid;
					break;

				case NSceneStage.SceneStage_Survival:
					troop = TroopType.Troop_DeathTemple;
					break;
				case NSceneStage.SceneStage_RoadTrial:
					troop = TroopType.Troop_RoadTrial;
					break;
				// The infinite tower defaults to the angel troop when the inventory is missing.
				case NSceneStage.SceneStage_InfiniteSelect:
						{
							bool isAngel = true;
							if( NInfiniteInven.sm_Instance != null )
								isAngel = NInfiniteInven.sm_Instance.IsAngelTower;

							if( isAngel )
								troop = TroopType.Troop_AngelTower;
							else
								troop = TroopType.Troop_DevilTower;
						}
						break;

				// Upgrade and inspection screens get TroopType.None.
				case NSceneStage.SceneStage_Transcend:	
				case NSceneStage.SceneStage_VisitHero:
				case NSceneStage.SceneStage_Promote:
				case NSceneStage.SceneStage_Enhance:
				case NSceneStage.SceneStage_Compose:
				case NSceneStage.SceneStage_SpecialCompose:
						troop = TroopType.None;
						break;
			}
		}
		

		return troop;
	}

	/// <summary>
	/// Maps the stage at the given stack depth to its troop type, treating each mode's deck screen
	/// like the mode itself. Stages not listed give Troop_Base.
	/// </summary>
	public TroopType GetPreStageTroopType( int depth )
	{
		TroopType troop = TroopType.Troop_Base;
		NSceneStage preScene = GetSceneStage(depth);

		switch (preScene)
		{
			case NSceneStage.SceneStage_Hero:
				troop = TroopType.Troop_Base;
				break;
			case NSceneStage.SceneStage_RoadTrial:
			case NSceneStage.SceneStage_RoadTrialDeck:
				troop = TroopType.Troop_RoadTrial;
				break;
			case NSceneStage.SceneStage_Survival:
			case NSceneStage.SceneStage_SurvivalDeck:
				troop = TroopType.Troop_DeathTemple;
				break;
			case NSceneStage.SceneStage_Challenge:
			case NSceneStage.SceneStage_ChallengeDeck:
				troop = TroopType.Troop_Pvp;
				break;
			case NSceneStage.SceneStage_Raid:
			case NSceneStage.SceneStage_RaidDeck:
				troop = TroopType.Troop_Raid;
				break;
			case NSceneStage.SceneStage_Invade:
				troop = TroopType.Troop_Invade;
				break;
			case NSceneStage.SceneStage_Guild:
			case NSceneStage.SceneStage_GuildDeck:
				troop = TroopType.Troop_GuildWar;
				break;
			case NSceneStage.SceneStage_GameView:
				troop = TroopType.None;
				break;

			case NSceneStage.SceneStage_InfinityDeck:
				{
					bool isAngel = true;
					if( NInfiniteInven.sm_Instance != null )
						isAngel = NInfiniteInven.sm_Instance.IsAngelTower;
					
					if( isAngel )
						troop = TroopType.Troop_AngelTower;
					else
						troop = TroopType.Troop_DevilTower;
				}
				break;
		}

		return troop;
	}

	/// <summary>
	/// Wraps Unity's global Time.timeScale, so setting it affects every object, not just the
	/// session.
	/// </summary>
	public static float TimeScale
	{
		set { Time.timeScale = value;}
		get { return Time.timeScale;}
	}

	/// <summary>
	/// Stores the offset as server time minus local time; GetServerTimeNow adds it back.
	/// </summary>
	void SetServerTime(DateTime server_time)
	{
		m_ServerTime = server_time;
		m_ServerOffsetTime = m_ServerTime - System.DateTime.Now;
	}

	/// <summary>
	/// Applies login data in this order: session key and server clock, then currency, master card,
	/// formation levels and troop cards. Finally it routes to registration when the nickname is
	/// empty, or to the lobby otherwise. ParseExact throws FormatException if ServerTime does not
	/// match the 14-digit pattern.
	/// </summary>
	public void ResetByServerData(LobbyInfo lobbyInfo)
	{
		sm_Session.SessoinKey = lobbyInfo.SessionKey;
		var format = new System.Globalization.CultureInfo("ko-KR", true); 
		SetServerTime( DateTime.ParseExact(lobbyInfo.ServerTime, "yyyyMMddHHmmss", format) );

		NUserInstance.sm_Instance.BaseInfo.nick_name = lobbyInfo.NickName;
		NUserInstance.sm_Instance.BaseInfo.user_exp = (uint)lobbyInfo.UserExp;
		NUserInstance.sm_Instance.BaseInfo.diamond = (uint)lobbyInfo.Diamond;
		NUserInstance.sm_Instance.BaseInfo.gold = (uint)lobbyInfo.Gold;
		NUserInstance.sm_Instance.BaseInfo.ruby = (uint)lobbyInfo.Ruby;
		NUserInstance.sm_Instance.BaseInfo.crystal = (uint)lobbyInfo.Crystal;

		// The master card is placed only when both its sequence and index are nonzero. The card is
		// placed before the lookup, so FindCardInst can find it.
		if (0 != lobbyInfo.MasterCardSeq && 0 != lobbyInfo.MasterCardIndex)
		{
			ulong masterCardSeq = lobbyInfo.MasterCardSeq;
			int masterCardIndex = lobbyInfo.MasterCardIndex;

			NetCardInfo cardInfo = new NetCardInfo();
			cardInfo.card_seq = masterCardSeq;
			cardInfo.card_index = (uint)masterCardIndex;
			NCardTroopInven.sm_Instance.TroopDic.PlacementCard(cardInfo);
			NUserInstance.sm_Instance.MasterCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(masterCardSeq);
		}

		NetTroopsDisposition nttd = new NetTroopsDisposition();
		nttd.formation_1 = lobbyInfo.LobbyTroopInfo.Formation1;
		nttd.fmt_32_level = lobbyInfo.LobbyTroopInfo.Camp32Level;
		nttd.fmt_23_level = lobbyInfo.LobbyTroopInfo.Camp23Level;
		nttd.fmt_41_level = lobbyInfo.LobbyTroopInfo.Camp41Level;
		nttd.fmt_14_level = lobbyInfo.LobbyTroopInfo.Camp14Level;

		NUserInstance.sm_Instance.SetCampTypeLevel(NFormationType.FormationType_32, Convert.ToUInt16(nttd.fmt_32_level));
		NUserInstance.sm_Instance.SetCampTypeLevel(NFormationType.FormationType_23, Convert.ToUInt16(nttd.fmt_23_level));
		NUserInstance.sm_Instance.SetCampTypeLevel(NFormationType.FormationType_41, Convert.ToUInt16(nttd.fmt_41_level));
		NUserInstance.sm_Instance.SetCampTypeLevel(NFormationType.FormationType_14, Convert.ToUInt16(nttd.fmt_14_level));

		NCardTroopInven.sm_Instance.Organized(nttd);
		NCardTroopInven.sm_Instance.TroopDic.PlacementCard(lobbyInfo);//카드정보


		if (string.IsNullOrEmpty(NUserInstance.sm_Instance.BaseInfo.nick_name))
		{
			NTitleManager.sm_Instance.ChangeEnterRegist();
		}
		else
		{
			NTitleManager.sm_Instance.EnterLobby();
		}
	}

	#region rand troop
	/// <summary>
	/// Only indexes below the array length (three after Awake) are stored; larger ones are ignored
	/// on set and read back as 0.
	/// </summary>
	public void SetRandTroop( int waveIdx, int troopIdx)
	{
		if( waveIdx < m_RandTroopList.Length )
			m_RandTroopList[waveIdx] = troopIdx;
	}
	public int GetRandTroop(int waveIdx )
	{
		if( waveIdx < m_RandTroopList.Length )
			return m_RandTroopList[waveIdx];
		
		return 0;
	}
	public int ClearRandTroop()
	{
		for( int i = 0; i < m_RandTroopList.Length; ++i)
			m_RandTroopList[i] = 0;

		return 0;
	}
	#endregion

	#region DirtyFlag
	[HideInInspector]
	public bool DirtyDisplay = true;

	public DateTime LastDisplayTime = DateTime.MinValue;
	#endregion

	private List<ulong> mRecvEchoList = new List<ulong>();

	private static System.Converter<UInt64, string> convert_0;
	private static System.Converter<UInt64, string> convert_1;
	private static System.Converter<UInt64, string> convert_2;
	private static System.Converter<UInt64, string> convert_3;
	private static System.Converter<UInt64, string> convert_4;
	private static System.Converter<UInt64, string> convert_5;
	
	private int m_RalleTix_PurchaseCheckTryCnt = 0;		//IW_HK 구매재확인 시도카운트



    public void OnHackAppQuit()
	{
		NApplication.AppQuit();
	}

	/// <summary>
	/// Builds a localization key by prefixing the reported message, shows it, and quits the app
	/// when the box is confirmed through the named OnHackAppQuit callback.
	/// </summary>
	public void DidOnHackDetected(string message)
	{
		Debug.LogFormat("DidOnHackDetected - {0}", message);

		string error = "ERROR_XIGNCODE_" + message;
		
		NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize(error), this, "OnHackAppQuit");
	}

	/// <summary>
	/// Closes any open popup and no-touch box first so the notice is not hidden. It localizes
	/// through the patch manager when one exists, and confirming the box calls ProcConnectLost by
	/// name.
	/// </summary>
	public void OnNotify_ConnectLost(string packetName, string err)
	{
		if (sm_Session.debug_packet_box)
			NOkMessageBox.OpenMessageBox("Error", err, null, string.Empty);

		NPopupMessageBox.ClosePopupMessageBox();
		NPopupNoTouchBox.ClosePopupNoTouchBox();

		string title = NPacthManager.sm_Instance ? NPacthManager.sm_Instance.Localize("Label_Common_Notify", true) : NUtil.Localize("Label_Common_Notify");
		string message = NPacthManager.sm_Instance ? NPacthManager.sm_Instance.Localize("Message_System_Check_Network_Connect", true) : NUtil.Localize("Message_System_Check_Network_Connect");

		NOkMessageBoxV4.OpenMessageBox(title, message, this, "ProcConnectLost");
	}

	/// <summary>
	/// Stages that are loading, patching, title or lobby are left as they are. A running game is
	/// exited and sent to the lobby, registration goes back to the logo, and every other stage
	/// returns to the title.
	/// </summary>
	public void ProcConnectLost()
	{
		switch (CurrentStage)
		{
			case NSceneStage.SceneStage_Patch:
			case NSceneStage.SceneStage_Title:
			case NSceneStage.SceneStage_Lobby:
			case NSceneStage.SceneStage_LobbyLoading:
			case NSceneStage.SceneStage_AventureLoading:
			case NSceneStage.SceneStage_GameLoading:
			case NSceneStage.SceneStage_RegistLoading:
			case NSceneStage.SceneStage_CutSceneLoading:
			case NSceneStage.SceneStage_GameViewLoading:
				break;

			case NSceneStage.SceneStage_Game:
				if (NGameManager.sm_GameManager != null)
					NGameManager.sm_GameManager.OnGameExitGame();
				NManagerBase.ChangeStage(NSceneStage.SceneStage_Lobby);
				break;

			case NSceneStage.SceneStage_Regist:
				GoToLogo();
				break;

			default:
				NManagerBase.ChangeStage(NSceneStage.SceneStage_Title);
				break;
		}
	}

	/// <summary>
	/// Returns the URL for selecteServer, or an empty string when that key has no entry.
	/// </summary>
	public string SelectGameServer
	{
		get
		{
            if (urlSelector.ContainsKey(selecteServer) == true)
                return urlSelector[selecteServer];

            return string.Empty;
        }
    }
	public string TradeServer
	{
		get
		{
			return urlTradeServer;
		}
	}
	public Dictionary<ServerList, string> GetServerList()
	{
		return urlSelector;
	}

	
	/// <summary>
	/// Fills the game-server table with Dictionary.Add, which throws on a repeated key, so it must
	/// run once per instance. It then selects UDW_RECV and sets the trade URL.
	/// </summary>
	protected virtual void ConnectionSetting()
	{
        urlSelector.Add(ServerList.UDW_RECV, "UDW_RECV");
        urlSelector.Add(ServerList.QA1, "http://qa-gs01.example:1205/api/");
        urlSelector.Add(ServerList.QA2, "http://qa-gs02.example:1205/api/");
        urlSelector.Add(ServerList.IOS, "http://qa-ios.example:1205/api/");
        urlSelector.Add(ServerList.Dev, "http://dev.game.example:1205/api/");
        urlSelector.Add(ServerList.Dev2, "http://203.0.113.10:1205/api/");
		urlSelector.Add(ServerList.Dev3, "http://203.0.113.11:1205/api/");


		urlSelector.Add(ServerList.Local, "http://localhost:65148/api/");

		selecteServer   = ServerList.UDW_RECV;

        SetTradeServerUrl("https://dev.game.example:1405/api/");
    }

    /// <summary>
    /// Overwrites or adds the UDW_RECV entry. That entry is the default selection, so
    /// SelectGameServer then returns this URL.
    /// </summary>
    public void Set_UDW_Gameserver(string url)
    {
        if (urlSelector.ContainsKey(ServerList.UDW_RECV))
            urlSelector[ServerList.UDW_RECV] = url;
        else
            urlSelector.Add(ServerList.UDW_RECV, url);
    }

    public void SetTradeServerUrl(string url)
	{
		urlTradeServer = url;
	}


    public void ConnectionUDWSystemSetting()
    {
        UDWurlSelector.Add(UDWServerList.TEST, "http://ts-udw.example:10030/API/GetServiceInfo.aspx");
        UDWurlSelector.Add(UDWServerList.LIVE, "http://udw.example:10030/API/GetServiceInfo.aspx");
    }

    /// <summary>
    /// Uses the dictionary indexer, which throws KeyNotFoundException if UDWSelecteServer has no
    /// entry or ConnectionUDWSystemSetting has not run.
    /// </summary>
    public string GetUDWSystemURL()
    {
        return UDWurlSelector[UDWSelecteServer];
    }
}
