/*
 * Runs a turn-based battle scene on top of NGameManager. Every frame, Update lets both sides' AI
 * think, sends queued player actions to their AI, and updates AI state. The game-state callbacks
 * form a cycle: GameBegin spawns the deck for the current mode, and OnNotify_OnSpawnDeck moves to
 * IntroStage, which moves to IntroWave. IntroWave may divert to WaveCutScene, and otherwise starts
 * the coroutines that spawn the wave and wait for BattleBegin. BattleEnd then returns to IntroWave
 * for the next wave. Clear, reward, game-over and exit handlers pick a GUI panel or a session
 * result call by game mode. m_QueuePlayerList, m_SkipCutScene, m_SkipWaveSpawn and m_CoBattleBegin
 * carry state between these callbacks, and every coroutine runs on sm_GameManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NRealTurnGameManager : NGameManager
{
	/// <summary>
	/// Hides the base class's static with `new`. Awake sets it and OnDestroy clears it, so it is
	/// null before Awake and after destruction.
	/// </summary>
	new public static NRealTurnGameManager sm_RtInstance = null;

	/// <summary>
	/// Pending player actions. AddTurnQueue fills it and rejects an exact player and skill pair
	/// that is already queued. ProcQueue drains it, and both ClearTurnQueue overloads and
	/// ClearSpawnRoot remove entries.
	/// </summary>
	protected List<NQueueInfo>	m_QueuePlayerList	= new List<NQueueInfo>();

	/// <summary>
	/// Gates ThinkAi and ProcQueue in Update. SetBattleEnable stores its argument here unchanged,
	/// so passing true lets the battle run.
	/// </summary>
	protected bool			m_EnableBattle			= true;
	/// <summary>
	/// Played in OnGameState_IntroWaveCo when GetPlayerByClass(7) finds a player, and only if an
	/// audio manager exists.
	/// </summary>
	public AudioClip		m_MusicBossObject		= null;

	/// <summary>
	/// Seconds to wait before the intro-wave coroutine starts. OnGameState_IntroWave replaces it
	/// with 0 on the first enemy wave.
	/// </summary>
	public float			m_WaveWaitTime			= 0.0f;
	
	/// <summary>
	/// When set, OnGameState_BattleBegin creates a fresh instance between the two sides at every
	/// battle start.
	/// </summary>
	public GameObject		m_BattleCagePrefab		= null;
	/// <summary>
	/// The live cage instance. It is destroyed before a new one is made and again in
	/// OnGameState_BattleEnd, so at most one exists at a time.
	/// </summary>
	private GameObject		m_BattleCageObj			= null;

	/// <summary>
	/// Toggled as a group by ShowCoverObjList. Null entries are ignored.
	/// </summary>
	public GameObject[]		m_CoverObjList			= null;

	/// <summary>
	/// Flown only on the first wave, when both the deck and enemy wave indices are 0, and only if
	/// the component is active and enabled.
	/// </summary>
	public CameraPath m_CamIntroPath	= null;

	/// <summary>
	/// Camera path used for waves after the first, and after the intro path ends in
	/// OnEnd_IntroPathAni.
	/// </summary>
	public CameraPath m_CamGamePath		= null;

	/// <summary>
	/// When true, OnEnd_IntroPathAni also calls AttachCamOnPath after switching to the game path.
	/// </summary>
	public bool	m_CamIntroCut			= false;

    /// <summary>
    /// Enables the navigation gizmos drawn in OnDrawGizmos.
    /// </summary>
    public bool m_DebugNavi = false;

	/// <summary>
	/// Handle of the battle-begin coroutine started from OnGameState_IntroWave. While it is
	/// non-null, IntroWave will not start a second one. The coroutine clears it just before it
	/// requests BattleBegin.
	/// </summary>
	private Coroutine		m_CoBattleBegin			= null;

	/// <summary>
	/// One queued action: the player to notify and the skill it reserved. The skill may be null.
	/// ProcQueue reads the skill only to detect an ultimate skill.
	/// </summary>
	public class NQueueInfo
	{
		public NPlayer 			m_Player			= null;
		public NSkillData		m_SkillData			= null;
	}
	
	public bool EnableBattle
	{
		get{ return m_EnableBattle; }
	}
	
	/// <summary>
	/// Registers this object as the battle manager only after the base Awake has run.
	/// </summary>
	override protected void Awake()
	{
        base.Awake();

		sm_RtInstance = this;
	}
	
	/// <summary>
	/// Ties the cinematic camera-focus and fade locks to the AutoSkill option: both on when auto
	/// skill is on, both off otherwise. Nothing changes if the cine config is missing.
	/// </summary>
	override protected void Start()
	{
		base.Start();

        if (null != NCineConfig.sm_Instance)
        {
            if ((null != NGameOption.sm_Instance) &&
                NGameOption.sm_Instance.AutoSkill)
            {
                NCineConfig.sm_Instance.m_LockCameraFocus = true;
                NCineConfig.sm_Instance.m_LockFade = true;
            }
            else
            {
                NCineConfig.sm_Instance.m_LockCameraFocus = false;
                NCineConfig.sm_Instance.m_LockFade = false;
            }
        }
    }
    override protected void OnDestroy()
    {
        base.OnDestroy();

        sm_RtInstance = null;
    }
	
	override public void OnLoadingComplete()
	{
		base.OnLoadingComplete();
	}
	
	/// <summary>
	/// Runs base.Update first, then the battle logic. The local flag turns off only the AI "think"
	/// step, while a tactical selection is open or a tutorial is playing. The queue is still
	/// processed in those cases, and UpdateAi runs every frame even when the battle is disabled or
	/// a turn-queue action is in progress.
	/// </summary>
	override protected void Update()
	{
        base.Update();

        bool enable = true;

        if ((null != NTacticalSystemGui.sm_Instance) &&
            (NTacticalSystemGui.NTacticalMode.Select_None != NTacticalSystemGui.sm_Instance.TacticalMode))
            enable = false;

        if ((null != NTutorialManagerGui.sm_Instance) &&
            NTutorialManagerGui.sm_Instance.IsTutoPlaying())
            enable = false;

        // IsTurnQueueAction comes from the base class. While it reports an action in progress, no
        // new thinking or queue dispatch happens that frame.
        if (m_EnableBattle && !IsTurnQueueAction())
		{
            if (enable)
            {
                ThinkAi();
            }
			
			// Runs even when thinking is suppressed, so actions queued before a tactical selection
			// or tutorial still reach their AI.
			ProcQueue();
		}
        UpdateAi();
    }
	
	/// <summary>
	/// Does nothing while a screen fade is present. Otherwise it stops any repeat-game loop, then
	/// pops the previous scene stage off the session and changes to it.
	/// </summary>
	override public void ChangePreStage()
	{
		if(true == IsScreenFadePresent()) return ;
		
		if(null != NRepeatGameInven.sm_Instance)
		{
			NRepeatGameInven.sm_Instance.StopRepeatGame();
		}

		ChangeSceneNotify(NSession.sm_Session.PopSceneStage());
	}
	
	/// <summary>
	/// Once the deck manager reports a forced game end, any requested state that orders before
	/// GameOver is dropped. For example, BattleBegin is refused while GameOver or later states
	/// still go through. Outside Invade mode the refusal is also logged as an error.
	/// </summary>
	override public void SetGameState(NGameState gameState)
	{
		if ((NGameState.NGameState_GameOver > gameState) &&
			(null != NDeckManager.sm_Instance) &&
			NDeckManager.sm_Instance.IsForceGameEnd)
		{
			if (NGameMode.Invade != GetGameMode())
				Debug.LogErrorFormat("IsForceGameEnd == true. mode {0}", GetGameMode().ToString());

			return;
		}

		base.SetGameState(gameState);
	}
	
	/// <summary>
	/// Walks the queue in order. Null entries and entries without a player are dropped. An entry
	/// whose player has an AI is notified and dropped. An entry whose player has no AI stays
	/// queued. The scan stops right after an ultimate-skill entry. For example, with [A normal, B
	/// ultimate, C], A and B are notified and removed while C waits for a later frame.
	/// </summary>
	override public void ProcQueue()
	{
        List<NQueueInfo> removePlayerList = new List<NQueueInfo>();

        for(int i = 0 ; i < m_QueuePlayerList.Count ; ++i)
        {
            NQueueInfo queueInfo = m_QueuePlayerList[i];

            if ((null == queueInfo) ||
                (null == queueInfo.m_Player))
            {
                // Removals are collected and applied after the loop, because removing from the
                // list while indexing forward would skip the next entry.
                removePlayerList.Add(queueInfo);
                continue;
            }

            if (null != queueInfo.m_Player.m_Ai)
            {
                queueInfo.m_Player.m_Ai.OnAiNotify_TurnQueueAction();

                removePlayerList.Add(queueInfo);
            }

            // The ultimate entry itself has already been notified and marked for removal above.
            // Only the entries after it are held back.
            if ((null != queueInfo.m_SkillData) && (null != queueInfo.m_Player.m_Ai) && queueInfo.m_Player.m_Ai.IsUltimateSkill(queueInfo.m_SkillData))
            {
                break;
            }
        }

		for(int i = 0 ; i < removePlayerList.Count ; ++i)
			m_QueuePlayerList.Remove(removePlayerList[i]);

		removePlayerList = null;
	}
	
	/// <summary>
	/// Invade returns to the Invade scene stage. Every other mode returns to the last scene stage
	/// recorded by the session. Both then load through LoadToSceneStage.
	/// </summary>
	override public void ChangeToNext(bool clear)
	{
		NGameMode gameMode = GetGameMode();

		switch(gameMode)
		{
			case NGameMode.Invade:
				{
					NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Invade;
				}
				break;
			default:
				{
					NSession.sm_Session.ToSceneStage = NSession.sm_Session.LastSceneStage();
				}
				break;
		}

		LoadToSceneStage();
	}
	
	/// <summary>
	/// Chooses the deck-spawn coroutine for the current mode. Modes not listed spawn nothing, and
	/// nothing happens at all without a deck manager.
	/// </summary>
	override public void OnGameState_GameBegin()
	{
		base.OnGameState_GameBegin();
		
		if (null != NDeckManager.sm_Instance)
		{
			NGameMode gameMode = GetGameMode();
			switch(gameMode)
			{
				case NGameMode.None:
				case NGameMode.Adventure:
				case NGameMode.CrystalDungeon:
				case NGameMode.Quest:
				case NGameMode.DailyDungeon:
				case NGameMode.Event:
				case NGameMode.Story:
					sm_GameManager.StartCoroutine(NDeckManager.sm_Instance.SpawnDeckCo());
					break;
				case NGameMode.Infinity:
				case NGameMode.Dragon:
					sm_GameManager.StartCoroutine(NDeckManager.sm_Instance.SpawnInfinityDeckCo());
					break;
				case NGameMode.GuildWar:
					sm_GameManager.StartCoroutine(NDeckManager.sm_Instance.SpawnGuildWarDeckCo());
					break;
				case NGameMode.DeathTemple:
					sm_GameManager.StartCoroutine(NDeckManager.sm_Instance.SpawnSurvivalDeckCo());
					break;
				case NGameMode.RoadTrial:
					sm_GameManager.StartCoroutine(NDeckManager.sm_Instance.SpawnRoadTrialDeckCo());
					break;
				case NGameMode.Challenge:
				case NGameMode.PvPFriend:
					{
						sm_GameManager.StartCoroutine(NDeckManager.sm_Instance.SpawnChallengeDeckCo());

						// Challenge and PvPFriend also show the challenge intro panel and force
						// auto skill on.
						GameObject panelResource = AssetLoader.LoadAsset<GameObject>("bundle/gui/challenge/NPanelChallengeIntroGuiPreFab.prefab");
						SetGameGui(panelResource);

						if (null != NGameOption.sm_Instance)
						{
							NGameOption.sm_Instance.SetAutoSkill(true);
						}
					}
					break;
				case NGameMode.Invade:
					sm_GameManager.StartCoroutine(NDeckManager.sm_Instance.SpawnInvadeDeckCo(0.0f));
					break;
				case NGameMode.GameView:
					sm_GameManager.StartCoroutine(NDeckManager.sm_Instance.SpawnGameViewCo());
					break;
				case NGameMode.Raid:
					sm_GameManager.StartCoroutine(NDeckManager.sm_Instance.SpawnRaidCo());
					break;
			}
		}

	}

	/// <summary>
	/// Goes straight on to IntroWave through SetGameStateCo with no delay.
	/// </summary>
	public override void OnGameState_IntroStage()
	{
		base.OnGameState_IntroStage();

		sm_GameManager.StartCoroutine(SetGameStateCo(NGameState.NGameState_IntroWave, 0.0f));
	}

	/// <summary>
	/// Prepares each wave. It first decides whether a wave cut scene runs instead, then picks the
	/// camera: the intro path on the first wave, otherwise the game path, otherwise plain chasing.
	/// Finally it starts the intro and battle-begin coroutines unless the intro path is flying. In
	/// that case OnPath_StarUp starts them instead.
	/// </summary>
	override public void OnGameState_IntroWave()
	{
		if (null != NSceneGameRootGui.sm_Instance)
		{
			NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
			NSceneGameRootGui.sm_Instance.ShowTactical(false);
		}

		// True only when both the player deck and the enemy side are on wave 0. Only then is the
		// intro camera path eligible.
		bool wave0CamPath = false;
		if ((null != NDeckManager.sm_Instance) &&
			(0 == NDeckManager.sm_Instance.m_WaveIndex) &&
			(null != NEnemyManager.sm_Instance) &&
			(0 == NEnemyManager.sm_Instance.m_WaveIndex))
		{
			wave0CamPath = true;
		}

		NCutSceneData waveCutSceneData = GetWaveCutScene();

		// m_SkipCutScene records how this call was reached. None means a normal entry. ResumeGame
		// and SkipCutScene mean the call comes back from a cut scene, so the reset here keeps the
		// next wave from skipping.
		switch(m_SkipCutScene)
		{
			case NSkipCutScene.ResumeGame:
				{
					m_SkipCutScene = NSkipCutScene.None;

					if (null != NSceneGameRootGui.sm_Instance)
					{
						NSceneGameRootGui.sm_Instance.ClearGameGui();
						NSceneGameRootGui.sm_Instance.ShowGameGuiGroup(true);
					}

					// A cut scene flagged m_GoGame already hands over to the game, so the
					// first-wave intro path is not flown again.
					if ((true == wave0CamPath) &&
						(null != waveCutSceneData) &&
						waveCutSceneData.m_GoGame)
					{
						wave0CamPath = false;
					}
				}
				break;
			// With a cut scene pending for this wave, control moves to WaveCutScene and returns
			// before base.OnGameState_IntroWave. The base handler then runs on the later re-entry.
			case NSkipCutScene.None:
				if (null != waveCutSceneData)
				{
					SetGameState(NGameState.NGameState_WaveCutScene);
					return ;
				}
				break;
			case NSkipCutScene.SkipCutScene:
				m_SkipCutScene = NSkipCutScene.None;
				break;
		}

		base.OnGameState_IntroWave();

		CameraPath cameraPath = null;
		CameraPathAnimator cameraPathAni = null;

		// The intro path wins only when wave0CamPath is still true, the path exists and it is
		// active and enabled.
		if ((true == wave0CamPath) &&
			(null != m_CamIntroPath) &&
			(true == m_CamIntroPath.isActiveAndEnabled))
		{
			cameraPath = m_CamIntroPath;

			cameraPathAni = cameraPath.GetComponent<CameraPathAnimator>();

			if (null != m_MainCamera)
				m_MainCamera.SetCameraPathChase(cameraPath, true);

			m_MainCamera.SetNextCameraState(NCameraState.CameraState_None);
			m_MainCamera.SetCameraNone();

			if (null != cameraPathAni)
				cameraPathAni.Play();
		}
		else if((null != m_CamGamePath) &&
				(true == m_CamGamePath.isActiveAndEnabled))
		{
			cameraPath = m_CamGamePath;
			
			cameraPathAni = cameraPath.GetComponent<CameraPathAnimator>();
			
			// If the intro path animation is still playing, the camera is left on it.
			// OnEnd_IntroPathAni switches to the game path when it finishes.
			bool camIntroPathAniPlay = false;
			if (null != m_CamIntroPath)
			{
				CameraPathAnimator camIntroPathAni = m_CamIntroPath.GetComponent<CameraPathAnimator>();
				if (null != camIntroPathAni)
				{
					camIntroPathAniPlay = camIntroPathAni.isPlaying;
				}
			}

			if (null != m_MainCamera)
			{
				if (false == camIntroPathAniPlay)
				{
					if (null != cameraPathAni)
					{
						cameraPathAni.orientationTarget = m_MainCamera.CamTarget;
						cameraPathAni.orientationMode = CameraPathAnimator.orientationModes.followTransform;
					}
					m_MainCamera.SetCameraPathChase(cameraPath, false);
				}
			}

			// Clearing the flag makes the coroutines below start now instead of waiting for the
			// intro path.
			wave0CamPath = false;
		}
		else
		{
			if (null != m_MainCamera)
				m_MainCamera.SetCameraChase(true, false, false);
			
			wave0CamPath = false;
		}

		// Example with m_WaveWaitTime = 2: on wave 0 the intro coroutine starts at once and
		// battle-begin polling after 0.5 s. On wave 1 they start after 2 s and 2.5 s.
		if (false == wave0CamPath)
		{
			float waitTime = m_WaveWaitTime;

			if (NEnemyManager.sm_Instance.m_WaveIndex == 0)
			{
				waitTime = 0.0f;
			}

			sm_GameManager.StartCoroutine(OnGameState_IntroWaveCo(waitTime));

			// Challenge and PvPFriend never start battle-begin polling from here.
			switch(GetGameMode())
			{
				case NGameMode.Challenge:
				case NGameMode.PvPFriend:
					break;
				default:
					// The handle check keeps a second battle-begin coroutine from running when
					// IntroWave is entered again before the first one finishes.
					if (m_CoBattleBegin == null)
					{
						m_CoBattleBegin = sm_GameManager.StartCoroutine(IntroWaveCo_BattleBeginCo(waitTime + 0.5f));
					}
					break;
			}
		}

		// Shows the DeathTemple floor as the wave index plus one, so enemy wave index 2 reads as
		// floor 3.
		if ((GetGameMode() == NGameMode.DeathTemple) &&
			(null != NSceneGameRootGui.sm_Instance) &&
			(null != NSceneGameRootGui.sm_Instance.m_StageName))
		{
			NSceneGameRootGui.sm_Instance.m_StageName.text = string.Format(NUtil.Localize("Fomat_DeathTemple_Floor"), NEnemyManager.sm_Instance.m_WaveIndex + 1);
		}
	}

	/// <summary>
	/// Adds every living enemy to the camera's chase list. AddChaseList is used here, unlike the
	/// SetChaseList call in OnNotify_OnSpawnDeck.
	/// </summary>
	public void OnPath_Chase()
	{
		if (null != m_MainCamera)
		{
			List<GameObject> chaseList = new List<GameObject>();

			if(null != NEnemyManager.sm_Instance)
			{
				foreach (NPlayerStateInfo stateInfo in NEnemyManager.sm_Instance.m_PlayerList)
				{
					if ((null == stateInfo) ||
						(true == stateInfo.m_Death) ||
						(null == stateInfo.m_Player))
						continue;
					
					chaseList.Add(stateInfo.m_Player.gameObject);
				}
			}

			m_MainCamera.AddChaseList(chaseList);
		}
	}

	/// <summary>
	/// Starts the intro-wave work with no wave delay and battle-begin polling after 0.5 s. This
	/// handle is not stored in m_CoBattleBegin.
	/// </summary>
	public void OnPath_StarUp()
	{
		sm_GameManager.StartCoroutine(OnGameState_IntroWaveCo(0.0f));
		sm_GameManager.StartCoroutine(IntroWaveCo_BattleBeginCo(0.5f));
	}

	/// <summary>
	/// Releases the intro animator's animation object, then puts the camera on the active game path
	/// with its orientation following the camera target.
	/// </summary>
	public void OnEnd_IntroPathAni()
	{
		if(null != m_CamIntroPath)
		{
			CameraPathAnimator cameraPathAni = m_CamIntroPath.GetComponent<CameraPathAnimator>();

			if (null != cameraPathAni)
			{
				cameraPathAni.animationObject = null;
			}
		}

		if((null != m_CamGamePath) &&
			(true == m_CamGamePath.isActiveAndEnabled))
		{
			CameraPath cameraPath = m_CamGamePath;
		
			CameraPathAnimator cameraPathAni = cameraPath.GetComponent<CameraPathAnimator>();

			if ((null != cameraPathAni) && (null != m_MainCamera))
			{
				cameraPathAni.orientationTarget = m_MainCamera.CamTarget;
				cameraPathAni.orientationMode = CameraPathAnimator.orientationModes.followTransform;
			}


			if (null != m_MainCamera)
			{
				m_MainCamera.CamPath = m_CamGamePath;
				m_MainCamera.SetCameraPathChase(m_CamGamePath, false);

				if (true == m_CamIntroCut)
				{
					m_MainCamera.AttachCamOnPath();
				}
			}
		}
	}

	/// <summary>
	/// Waits the given delay, then polls until the battle can start. It then frames both sides and
	/// requests BattleBegin.
	/// </summary>
	public IEnumerator IntroWaveCo_BattleBeginCo(float waitTime)
	{
		if(waitTime > 0.0f)
		{
			yield return new WaitForSeconds (waitTime);
		}

		while(true)
		{
			// Each poll waits 0.5 s. A failed poll also yields one extra frame before the next
			// wait.
			yield return new WaitForSeconds (0.5f);
			
			
			// Readiness needs all of the following: the deck manager reports ready, no camera path
			// animation is playing, no cut scene is playing, no pause dialog is open, and the base
			// m_IntroWaitTime has run down to zero.
			bool allReady = false;
			
			if(null != NDeckManager.sm_Instance)
			{
				allReady = NDeckManager.sm_Instance.IsReadyToBattle();
			}

			if ((null != m_MainCamera) &&
				(null != m_MainCamera.CamPath) &&
				m_MainCamera.IsPlayPathAnimation())
			{
				allReady = false;
			}

			if ((null != NCutSceneDirector.sm_Instance) &&
				(true == NCutSceneDirector.sm_Instance.IsPlaying()))
			{
				allReady = false;
			}

			if (null != NGamePauseDlg.sm_Instance)
			{
				allReady = false;
			}
			
			if(true == allReady && m_IntroWaitTime <= 0.0f)
				break;
			else
				yield return null;
		}

		// Framing runs only when the camera already has a chase list. The enemies are added to
		// that list first so the bounds cover both sides.
		if ((null != m_MainCamera) && (null != m_MainCamera.ChaseList))
		{
			if (null != NEnemyManager.sm_Instance)
			{
				NEnemyManager.sm_Instance.AddChaceList();
			}

			// Example: bounds centre (0,0,10) with a chase offset of (0,1,0) gives target
			// (0,1,10). The camera position is the path point for that target, raised by 1.5.
			Bounds box = m_MainCamera.GetElementsBounds(m_MainCamera.ChaseList);
			Vector3 camTar = box.center + m_MainCamera.m_ChaseTarOffset;
			Vector3 camPos = m_MainCamera.GetPathPos(camTar) + new Vector3(0, 1.5f, 0);

			if ((null != m_CamGamePath) &&
				(true == m_CamGamePath.isActiveAndEnabled))
			{
				m_MainCamera.CamPath = m_CamGamePath;

				m_MainCamera.SetCamTargetMaxDist();

				// The speed boost and max target distance apply only when moving along the game
				// path.
				m_MainCamera.m_AddCameraSpeed = 10.0f;
				m_MainCamera.SetCameraMove(camPos, camTar, true, 0.0f);
			}

			// Waits until the camera leaves the Move state. If no move was started, this exits on
			// the first check unless the camera was already moving.
			while(true)
			{
				if (NCameraState.CameraState_Move == m_MainCamera.CameraState)
				{
					yield return null;
				}
				else
				{
					break;
				}
			}
		}

		if (null != m_MainCamera)
		{
			m_MainCamera.SetCameraChase(true, false, false);
		}

		// Cleared before the state change so that a later IntroWave can start a fresh coroutine.
		m_CoBattleBegin = null;

		SetGameState(NGameState.NGameState_BattleBegin);

		yield return null;
	}
	
	/// <summary>
	/// After an optional delay, it triggers intro emotions, sends both sides to their battle spots
	/// and may speed up the game. It then spawns the wave unless that was already done, and for
	/// listed modes plays boss music and a boss panel when a class-7 player is present.
	/// </summary>
	IEnumerator OnGameState_IntroWaveCo(float waitTime)
	{
		if(waitTime > 0.0f)
		{
			yield return new WaitForSeconds (waitTime);
		}
		
		if (null != NDeckManager.sm_Instance)
		{
			NDeckManager.sm_Instance.OnEmotion_GameState(NGameState.NGameState_IntroWave);
		}

		if (null != NEnemyManager.sm_Instance)
		{
			NEnemyManager.sm_Instance.OnEmotion_GameState(NGameState.NGameState_IntroWave);
		}

		if (null != NDeckManager.sm_Instance)
		{
			// The player deck goes to the spot at the enemy wave index and the enemy side to the
			// spot one lower. On enemy wave index 1, the deck uses spot 1 and the enemies use spot
			// 0.
			NDeckManager.sm_Instance.DeckPlayerMoveToBattleSpot(NTeamFlag.User, NEnemyManager.sm_Instance.m_WaveIndex, false);
		}

		if (null != NEnemyManager.sm_Instance)
		{
			NEnemyManager.sm_Instance.DeckPlayerMoveToBattleSpot(NTeamFlag.Enemy, NEnemyManager.sm_Instance.m_WaveIndex - 1, false);
		}

		if(null != NGameOption.sm_Instance)
		{
			bool CutSceneIsPlaying = false;
			if ((null != NCutSceneDirector.sm_Instance) &&
				(true == NCutSceneDirector.sm_Instance.IsPlaying()))
			{
				CutSceneIsPlaying = true;
			}

			// Time scale is raised on later waves when no cut scene is playing, and always in
			// Raid.
			if (((false == CutSceneIsPlaying) && 
				(NEnemyManager.sm_Instance.m_WaveIndex > 0))
				|| NGameMode.Raid == GetGameMode())
			{
				// This adds to the current scale. OnGameState_BattleBegin later sets TimeScale
				// from the option again, so the boost does not carry into the battle itself.
				NSession.TimeScale += NConstantsCS.GameSetting.AddWaveAcceleration;
			}
		}

		// WaveCutScene and SpawnTroop have already spawned this wave and set the flag. It is
		// consumed here so the next wave spawns normally.
		if (m_SkipWaveSpawn == true)
		{
			m_SkipWaveSpawn = false;
		}
		else
		{
			SpawnWave();
		}

		GameObject panelWaveIntroGuiRes = null;
		switch(GetGameMode())
		{
			case NGameMode.Adventure:
			case NGameMode.CrystalDungeon:
			case NGameMode.Infinity:
			case NGameMode.Dragon:
			case NGameMode.GuildWar:
			case NGameMode.DeathTemple:
			case NGameMode.Challenge:
			case NGameMode.Quest:
			case NGameMode.DailyDungeon:
			case NGameMode.Event:
			case NGameMode.Raid:
			case NGameMode.PvPFriend:
			case NGameMode.Story:
			case NGameMode.RoadTrial:
				{
					if (null != GetPlayerByClass(7))
					{
						if ((null != NAudioManager.sm_Instance) && (null != m_MusicBossObject))
						{
							NAudioManager.sm_Instance.PlayMusic(m_MusicBossObject);
						}

						// The boss panel is skipped when no cut-scene director exists or a cut
						// scene is playing. The boss music still plays.
						if((null != NCutSceneDirector.sm_Instance)&&(false == NCutSceneDirector.sm_Instance.IsPlaying()))
						{
							panelWaveIntroGuiRes = AssetLoader.LoadAsset<GameObject>("bundle/gui/ingame/NPanelBossAppearGuiPreFab.prefab");
						}
					}
				}
				break;
			case NGameMode.Invade:
				{

				}
				break;
			case NGameMode.GameView:
				{
					
				}
				break;
		}

		if (null != panelWaveIntroGuiRes)
		{
			// The boss panel appears half a second after the wave spawn.
			sm_GameManager.StartCoroutine(SetGameGuiCo(0.5f, panelWaveIntroGuiRes));
		}

		yield break;
	}

	/// <summary>
	/// Without a cut-scene director or stage instance, it skips straight to BattleBegin. Otherwise
	/// it plays the current wave's cut scene, if the wave index is within the stage's wave list.
	/// When the index is out of range, or the wave has no cut scene, no state change happens here.
	/// </summary>
	public override void OnGameState_WaveCutScene()
	{
        if ((null == NCutSceneDirector.sm_Instance) ||
			(null == NStageInstance.sm_Instance))
		{
			SetGameState(NGameState.NGameState_BattleBegin);
			return ;
		}

		NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
		if(null != stageData)
		{
			if(NEnemyManager.sm_Instance.m_WaveIndex < stageData.m_SpawnWaveTroopList.Count)
			{
				NCutSceneData cutSceneData = stageData.m_SpawnWaveTroopList[NEnemyManager.sm_Instance.m_WaveIndex].m_WaveCutSceneData;
				if(null != cutSceneData)
				{
					// The wave is spawned now, so the flag stops OnGameState_IntroWaveCo from
					// spawning it a second time.
					m_SkipWaveSpawn = true;

					SpawnWave();

					if (true == cutSceneData.m_HideDeck)
					{
						NDeckManager.sm_Instance.ShowDeck(false);
						NEnemyManager.sm_Instance.ShowDeck(false);
					}

					// Pending turn actions, skill reservations and active skills are cleared so
					// nothing resolves during the cut scene.
					ClearTurnQueue();
					ClearPlayerSkillReserve();
					ClearSkill();

					// For a cut scene that continues into play, IntroWave is entered at once with
					// SkipCutScene. That path resets the flag and sets up the camera while the cut
					// scene starts below.
					if (cutSceneData.m_GoGame)
					{
						m_SkipCutScene = NSkipCutScene.SkipCutScene;

						SetGameState(NGameState.NGameState_IntroWave);
					}

					// The first wave's cut scene starts immediately. Later waves wait 3 s first.
					float waitTime = 0.0f;
					if ((null != NEnemyManager.sm_Instance) &&
						(NEnemyManager.sm_Instance.m_WaveIndex > 0))
					{
						waitTime = 3.0f;
					}
					sm_GameManager.StartCoroutine(OnGameState_WaveCutSceneCo(waitTime, cutSceneData));
				}
			}
		}
	}

	/// <summary>
	/// Starts the cut scene after the optional delay. The director is not checked again after the
	/// wait.
	/// </summary>
	IEnumerator OnGameState_WaveCutSceneCo(float waitTime, NCutSceneData cutSceneData)
	{
		if (waitTime > 0.0f)
		{
			yield return new WaitForSeconds(waitTime);
		}

		NCutSceneDirector.sm_Instance.PlayCutScene(cutSceneData);
	}
	
	/// <summary>
	/// Falls back to BattleBegin without a director or stage instance. If the clear cut scene uses
	/// a different scene path from the stage's first path, it records ClearCutScene on the try data
	/// and loads the cut-scene loading stage. Otherwise it plays the cut scene in place.
	/// </summary>
	public override void OnGameState_WaveClearCutScene()
	{
		if((null == NCutSceneDirector.sm_Instance) || (null == NStageInstance.sm_Instance))
		{
			SetGameState(NGameState.NGameState_BattleBegin);
			return ;
		}
		
		NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
		if(null != stageData)
		{
			if(null != stageData.m_WaveClearCutScene)
			{
				if((null != stageData.m_StageScenePathList) &&
					(stageData.m_StageScenePathList[0] != stageData.m_WaveClearCutScene.m_ScenePathId))
				{
					// 같은 씬이 아니라면 씬경로 로딩
					NStageInstance.sm_Instance.TryGameData.m_TryGameState = NTryGameData.NTryGameState.TryGameState_ClearCutScene;

					NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_CutSceneLoading;
					sm_GameManager.LoadToSceneStage();
				}
				else
				{
					if(true == stageData.m_WaveClearCutScene.m_HideDeck)
					{
						NDeckManager.sm_Instance.ShowDeck(false);
						NEnemyManager.sm_Instance.ShowDeck(false);
					}
					
					NCutSceneDirector.sm_Instance.PlayCutScene(stageData.m_WaveClearCutScene);
				}
			}
		}
	}
	
	/// <summary>
	/// Handles entry from the cut-scene loading stage. With try state ClearCutScene it plays the
	/// stage's clear cut scene. With StartCutScene, or any other try state, nothing plays.
	/// </summary>
	public override void OnGameState_CutScene()
	{
		if((null == NCutSceneDirector.sm_Instance) || (null == NStageInstance.sm_Instance))
		{
			SetGameState(NGameState.NGameState_BattleBegin);
			return ;
		}
		
		NCutSceneData cutSceneData = null;
		
		NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
		if(null != stageData)
		{
			if(NTryGameData.NTryGameState.TryGameState_StartCutScene == NStageInstance.sm_Instance.TryGameData.m_TryGameState)
			{
				cutSceneData = null;
			}
			else if(NTryGameData.NTryGameState.TryGameState_ClearCutScene == NStageInstance.sm_Instance.TryGameData.m_TryGameState)
			{
				cutSceneData = stageData.m_WaveClearCutScene;
			}
		}
		
		if(null != cutSceneData)
		{
			if (true == cutSceneData.m_HideDeck)
			{
				NDeckManager.sm_Instance.ShowDeck(false);
				NEnemyManager.sm_Instance.ShowDeck(false);
			}
			
			NCutSceneDirector.sm_Instance.PlayCutScene(cutSceneData);
		}
	}
	
	/// <summary>
	/// Sets up the live battle: it restores the GUI after a skipped or resumed cut scene, positions
	/// the deck, starts AI and gauges, and applies the time scale option. It also records the
	/// camera view direction, places the battle cage, shows the DeathTemple wave notice and gives
	/// the tutorial a chance to run.
	/// </summary>
	public override void OnGameState_BattleBegin()
	{
		base.OnGameState_BattleBegin();

		switch (m_SkipCutScene)
		{
			case NSkipCutScene.ResumeGame:
			case NSkipCutScene.SkipCutScene:
				{
					if (null != NSceneGameRootGui.sm_Instance)
					{
						NSceneGameRootGui.sm_Instance.ClearGameGui();
						NSceneGameRootGui.sm_Instance.ShowGameGuiGroup(true);
					}
				}
				break;
		}

		if (null != NDeckManager.sm_Instance)
		{
			NDeckManager.sm_Instance.DeckPlayerMoveToBattleSpot(NTeamFlag.User, NEnemyManager.sm_Instance.m_WaveIndex, false);
		}

		InitThinkAi();

		if (null != NDeckManager.sm_Instance)
		{
			NDeckManager.sm_Instance.CreateDeckGauge(true);
		}

		if (null != NEnemyManager.sm_Instance)
			NEnemyManager.sm_Instance.CreateDeckGauge(true);

		if (null != NSceneGameRootGui.sm_Instance)
		{
			NSceneGameRootGui.sm_Instance.ShowDeckInfo(true);
			NSceneGameRootGui.sm_Instance.ShowDeckGauge(true);
			NSceneGameRootGui.sm_Instance.ShowTactical(true);
		}
		
		if(NGameOption.sm_Instance != null)
		{
			// Replaces any intro-wave acceleration added in OnGameState_IntroWaveCo with the
			// option's value.
			NSession.TimeScale = NGameOption.sm_Instance.GameAcceleration();
		}

		if ((null != m_MainCamera) && (null != m_MainCamera.CamPath))
		{
			Bounds box = m_MainCamera.GetElementsBounds(m_MainCamera.ChaseList);

			Vector3 camTar = box.center;
			Vector3 camPos = m_MainCamera.GetPathPos(camTar);

			// Stores the direction from the centre of the chased objects to the matching point on
			// the camera path.
			m_MainCamera.BaseViewDirection = camPos - camTar;
		}

		BackUpRecoverTransform();

		switch(GetGameMode())
		{
			case NGameMode.Challenge:
			case NGameMode.PvPFriend:
				{
				}
				break;
			default:
				{
					bool enabled = true;
					if (null != NSceneGameRootGui.sm_Instance)
					{
						enabled = NSceneGameRootGui.sm_Instance.ShowGameGui;
					}

					// The wave-purpose dialog is pushed only when the game GUI is shown and no
					// such dialog exists yet. Challenge and PvPFriend skip it entirely.
					if ((true == enabled) &&
						(null == NWavePurposeGui.sm_Instance) &&
						(false == string.IsNullOrEmpty("bundle/gui/ingame/NWavePurposeGuiPreFab.prefab")))
					{
						PushDialog("bundle/gui/ingame/NWavePurposeGuiPreFab.prefab");
					}

					if ((null != NWavePurposeGui.sm_Instance))
					{
						NWavePurposeGui.sm_Instance.EnableWavePurpose = true;
					}
				}
				break;
		}

		if (null != m_BattleCagePrefab)
		{
			if (null != m_BattleCageObj)
			{
				Destroy(m_BattleCageObj);
				m_BattleCageObj = null;
			}

			m_BattleCageObj = GameObject.Instantiate<GameObject>(m_BattleCagePrefab);

			int waveIndex = NEnemyManager.sm_Instance.m_WaveIndex;

			// Example: deck spot (0,0,4) and enemy spot (0,0,10) put the cage at (0,0,7), facing
			// +z toward the enemies.
			Vector3 deckPos = NDeckManager.sm_Instance.GetSpotPos(waveIndex + 1);
			Vector3 enemyPos = NEnemyManager.sm_Instance.GetSpotPos(waveIndex + 0);
			
			m_BattleCageObj.transform.position = (enemyPos + deckPos) / 2.0f;
			m_BattleCageObj.transform.rotation = Quaternion.LookRotation(enemyPos - deckPos);
		}

		SetIgnoreLayerCollision();

		if (GetGameMode() == NGameMode.DeathTemple && null != NEnemyManager.sm_Instance)
		{
			// Shows the wave number over NConstantsCS.Survival.MaxSuvivalWave. Enemy wave index 2
			// shows 3 as the first number.
			NNotice.OpenNotice(string.Format("{0}/{1} 웨이브 시작", (NEnemyManager.sm_Instance.m_WaveIndex + 1), NConstantsCS.Survival.MaxSuvivalWave));
		}

		if (null != NUserInstance.sm_Instance)
		{
			NUserInstance.sm_Instance.ProcessTutorial();
		}
	}
	
	/// <summary>
	/// Ends one wave. It strips battle-only buffs, closes the wave-purpose GUI, stops deck AI,
	/// restores deck visuals and turns off the tactical toggle. It also moves the deck, removes
	/// Invade enemies after a delay and drops the cage. It then returns to IntroWave after 0.1 s,
	/// which starts the next wave.
	/// </summary>
	public override void OnGameState_BattleEnd()
	{
		base.OnGameState_BattleEnd();

		ClearBuffException();

		if ((null != NWavePurposeGui.sm_Instance))
		{
			NWavePurposeGui.sm_Instance.DestroyAfterPresent();
		}
		
		if(null != NDeckManager.sm_Instance) NDeckManager.sm_Instance.SetAiState_None();
		
		if(null != NDeckManager.sm_Instance) NDeckManager.sm_Instance.ClearFade();
		if(null != NDeckManager.sm_Instance) NDeckManager.sm_Instance.RecoverShader();
		if(null != NDeckManager.sm_Instance) NDeckManager.sm_Instance.RecoverColor();
		
		SetTurnQueueProcTime(0.0f);

		if ((null != NSceneGameRootGui.sm_Instance) &&
			(null != NSceneGameRootGui.sm_Instance.m_TgTactical) &&
			NSceneGameRootGui.sm_Instance.m_TgTactical.value)
		{
			NSceneGameRootGui.sm_Instance.m_TgTactical.value = false;
		}

		if (null != NDeckManager.sm_Instance)
		{
			// Uses the enemy wave index minus one, the same spot formula as
			// OnGameState_IntroWaveCo, so the deck stays at this wave's spot.
			NDeckManager.sm_Instance.DeckPlayerMoveToBattleSpot(NTeamFlag.User, NEnemyManager.sm_Instance.m_WaveIndex - 1, false);
		}
		if((GetGameMode() == NGameMode.Invade) && (null != NEnemyManager.sm_Instance))
		{
			List<GameObject> destroyList = new List<GameObject>();

			foreach (NPlayerStateInfo stateInfo in NEnemyManager.sm_Instance.m_PlayerList)
			{
				if ((null == stateInfo) ||
					(null == stateInfo.m_Player))
					continue;
				
				destroyList.Add(stateInfo.m_Player.gameObject);
			}

			// Invade enemies are collected now, including dead ones, and destroyed 4 s later.
			sm_GameManager.StartCoroutine(DestroyObjListCo(destroyList, 4.0f));
		}

		if (null != m_BattleCageObj)
		{
			Destroy(m_BattleCageObj);
			m_BattleCageObj = null;
		}

		sm_GameManager.StartCoroutine(SetGameStateCo(NGameState.NGameState_IntroWave, 0.1f));
	}

	/// <summary>
	/// A null list ends at once. Entries already destroyed compare equal to null under Unity's
	/// rules and are skipped.
	/// </summary>
	IEnumerator DestroyObjListCo(List<GameObject> destroyList, float waitTime)
	{
		if (null == destroyList)
			yield break;

		if (waitTime > 0.0f)
		{
			yield return new WaitForSeconds (waitTime);
		}

		foreach (GameObject obj in destroyList)
		{
			if (null == obj)
				continue;

			Destroy(obj);
		}

		yield return null;
	}

	/// <summary>
	/// Spawns the Invade deck now and sets the flag so the intro-wave coroutine does not spawn the
	/// wave again.
	/// </summary>
	public override void OnGameState_SpawnTroop()
	{
		base.OnGameState_SpawnTroop();
		
		m_SkipWaveSpawn = true;
		sm_GameManager.StartCoroutine(NDeckManager.sm_Instance.SpawnInvadeDeckCo(0.0f));
	}

	/// <summary>
	/// Delayed form of ChangePreStage. The fade check in the plain overload still applies after the
	/// wait.
	/// </summary>
	IEnumerator ChangePreStage(float time)
	{
		if(time > 0.0f)
		{
			yield return new WaitForSeconds (time);
		}

		ChangePreStage();
		yield return null;
	}
	
	/// <summary>
	/// Freezes the finished battle: it disables picking, restores deck visuals, closes tactical,
	/// tutorial and tooltip, and disables every player on either side that has m_OwnerPlayer set.
	/// It then starts the clear-result coroutine and the victory camera.
	/// </summary>
	public override void OnGameState_GameClear()
	{
		base.OnGameState_GameClear();

		if ((null != NWavePurposeGui.sm_Instance))
		{
			NWavePurposeGui.sm_Instance.DestroyAfterPresent();
		}

		if (null != NPickManagerBase.sm_Instance)
		{
			NPickManagerBase.sm_Instance.enabled = false;
		}
		
		if(null != NDeckManager.sm_Instance) NDeckManager.sm_Instance.ClearFade();
		if(null != NDeckManager.sm_Instance) NDeckManager.sm_Instance.RecoverShader();
		if(null != NDeckManager.sm_Instance) NDeckManager.sm_Instance.RecoverColor();

		if ((null != NSceneGameRootGui.sm_Instance) &&
			(null != NSceneGameRootGui.sm_Instance.m_TgTactical) &&
			NSceneGameRootGui.sm_Instance.m_TgTactical.value)
		{
			NSceneGameRootGui.sm_Instance.m_TgTactical.value = false;
		}
		
		if ((null != NTutorialManagerGui.sm_Instance) && 
			(true == NTutorialManagerGui.sm_Instance.IsTutoPlaying()))
		{
			NTutorialManagerGui.sm_Instance.FinishTutorial();
		}

		NTooltip.CloseToolTip();

		List<NPlayer> lastBattlePlayer = new List<NPlayer>();
		if(null != NDeckManager.sm_Instance)
		{
			for(int i = 0 ; i < NDeckManager.sm_Instance.m_PlayerList.Count ; ++i)
			{
				NPlayer pNPlayer = NDeckManager.sm_Instance.m_PlayerList[i].m_Player;
				if(null != pNPlayer && null != pNPlayer.m_OwnerPlayer)
				{
					lastBattlePlayer.Add(pNPlayer);
				}
			}
		}

		if(null != NEnemyManager.sm_Instance)
		{
			for(int i = 0 ; i < NEnemyManager.sm_Instance.m_PlayerList.Count ; ++i)
			{
				NPlayer pNPlayer = NEnemyManager.sm_Instance.m_PlayerList[i].m_Player;
				if(null != pNPlayer && null != pNPlayer.m_OwnerPlayer)
				{
					lastBattlePlayer.Add(pNPlayer);
				}
			}
		}

		for(int i = 0 ; i < lastBattlePlayer.Count ; ++i)
		{
			lastBattlePlayer[i].SetPlayerState(NPlayerState.Disable);
		}
		
		sm_GameManager.StartCoroutine(OnGameState_GameClearCo(0.0f));
		sm_GameManager.StartCoroutine(OnGameState_GameClearVictoryCamera(0.0f));
	}
	
	/// <summary>
	/// Sends victory sync unless the game was force-ended, then hides the in-game GUI. It picks the
	/// clear panel path for the mode, shows the panel, waits, and requests GameReward. Quest stops
	/// before the reward request.
	/// </summary>
	protected IEnumerator OnGameState_GameClearCo(float waitTime)
	{
		if ((null != NDeckManager.sm_Instance) && (false == NDeckManager.sm_Instance.IsForceGameEnd))
		{
			NDeckManager.sm_Instance.SetVictorySync();
		}

		if (waitTime > 0.0f)
		{
			yield return new WaitForSeconds (waitTime);
		}

		if (null != NSceneGameRootGui.sm_Instance)
		{
			NSceneGameRootGui.sm_Instance.ShowGameGuiGroup(false);
			NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
			NSceneGameRootGui.sm_Instance.ShowTactical(false);
		}

		float clearGuiTime = 4.5f;

		bool isSuccess = true;
		if((null != NStageInstance.sm_Instance) && (null != NStageInstance.sm_Instance.ResultGameData))
		{
			isSuccess = NStageInstance.sm_Instance.ResultGameData.Success;
		}

		string clear_gui_path = string.Empty;

		switch(GetGameMode())
		{
			case NGameMode.Adventure:
			case NGameMode.Story:
				clear_gui_path = "bundle/gui/ingame/NPanelGameClearGuiPreFab.prefab";
				break;	
			case NGameMode.CrystalDungeon:
			case NGameMode.Infinity:
			case NGameMode.Dragon:
			case NGameMode.Quest:
			case NGameMode.DailyDungeon:
			case NGameMode.Event:
				clear_gui_path = "bundle/gui/ingame/NPanelBattleGameClearGuiPreFab.prefab";
				break;
			case NGameMode.Invade:
			case NGameMode.GuildWar:
			case NGameMode.DeathTemple:
			case NGameMode.Challenge:
			case NGameMode.Raid:
			case NGameMode.PvPFriend:
			case NGameMode.RoadTrial:
				// In these modes the path is empty on both branches, so no clear panel loads. Only
				// the wait changes: 4.5 s on success and 0.5 s on failure. Without result data,
				// success is assumed.
				if (true == isSuccess)
				{
					clear_gui_path = string.Empty;
				}
				else
				{
					clearGuiTime = 0.5f;
				}
				break;
			case NGameMode.GameView:
				{
					break;
				}
		}

		GameObject panelGameClearGuiObj = (false == string.IsNullOrEmpty(clear_gui_path)) ?
											AssetLoader.LoadAsset<GameObject>(clear_gui_path) :
											null;
		if (null != panelGameClearGuiObj)
		{
			SetGameGui(panelGameClearGuiObj);
		}

		// Quest never requests GameReward here. OnGameState_GameItemReward sends its result
		// through Process_QuestStageClear instead.
		if(GetGameMode() == NGameMode.Quest)
		{
			yield break;
		}

		if (clearGuiTime > 0.0f)
		{
			yield return new WaitForSeconds (clearGuiTime);
		}
		
		SetGameState(NGameState.NGameState_GameReward);

		yield break;
	}

	/// <summary>
	/// A forced game end skips the victory camera.
	/// </summary>
	protected IEnumerator OnGameState_GameClearVictoryCamera(float waitTime)
	{
		if ((null != NDeckManager.sm_Instance) &&
			NDeckManager.sm_Instance.IsForceGameEnd)
		{
			yield break;
		}

		if (waitTime > 0.0f)
		{
			yield return new WaitForSeconds (waitTime);
		}

		SetVictoryCamera();

		yield break;
	}
	
	/// <summary>
	/// Hides the GUI, stops deck AI, reruns the clear coroutine and victory camera, and schedules
	/// the mode's result handling 5 s later: the quest session call for Quest, DelayGameReward for
	/// every other mode.
	/// </summary>
	public override void OnGameState_GameItemReward()
	{
		base.OnGameState_GameItemReward();
		
		if (null != NSceneGameRootGui.sm_Instance)
		{
			NSceneGameRootGui.sm_Instance.ShowGameGuiGroup(false);
			NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
			NSceneGameRootGui.sm_Instance.ShowTactical(false);
		}

		if (null != NDeckManager.sm_Instance) NDeckManager.sm_Instance.SetAiState_None();
		
		if(null != NWavePurposeGui.sm_Instance)
		{
			NWavePurposeGui.sm_Instance.DestroyAfterPresent();
		}
		
		sm_GameManager.StartCoroutine(OnGameState_GameClearCo(0.0f));
		sm_GameManager.StartCoroutine(OnGameState_GameClearVictoryCamera(0.0f));

		switch(GetGameMode())
		{
			case NGameMode.Quest:
				{
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_QuestStageClear(5.0f, NGameResult.CLEAR, -1));
				}
				break;
			default:
				{
					sm_GameManager.StartCoroutine(DelayGameReward(5.0f));
				}
				break;
		}
	}

	#region NGameState Manager함수
	/// <summary>
	/// Requests GameReward after the given delay. A delay of 0 or less requests it at once.
	/// </summary>
	IEnumerator DelayGameReward(float waitTime)
	{
		if (waitTime > 0.0f)
		{
			yield return new WaitForSeconds (waitTime);
		}

		SetGameState(NGameState.NGameState_GameReward);

		yield break;
	}
	/// <summary>
	/// Chooses a reward panel by mode, with the generic in-game panel as the default. The panel is
	/// added with AddGameGui, not SetGameGui.
	/// </summary>
	public override void OnGameState_GameReward()
	{
		base.OnGameState_GameReward();

		string rewardGuiPath = string.Empty;

		switch(GetGameMode())
		{
			case NGameMode.Challenge:
			case NGameMode.PvPFriend:
				rewardGuiPath = "bundle/gui/challenge/NPanelChallengeRewardGuiPreFab.prefab";
				break;
			case NGameMode.Invade:
				rewardGuiPath = "bundle/gui/invade/NPanelInvadeRewardGui.prefab";
				break;
			case NGameMode.Raid:
				rewardGuiPath = "bundle/gui/raid/NPanelRaidRewardGuiPreFab.prefab";
				break;
			case NGameMode.GuildWar:
				rewardGuiPath = "bundle/gui/guild/NPanelGuildRewardGui.prefab";
				break;
			case NGameMode.DeathTemple:
				rewardGuiPath = "bundle/gui/survival/NPanelSurvivalRewardGui.prefab";
				break;
			case NGameMode.RoadTrial:
				rewardGuiPath = "bundle/gui/roadTrial/NPanelRoadTrialRewardGui.prefab";
				break;
			default:
				rewardGuiPath = "bundle/gui/ingame/NPanelRewardGuiPreFab.prefab";
				break;
		}

		GameObject rewardGuiRes = (false == string.IsNullOrEmpty(rewardGuiPath)) ? 
										AssetLoader.LoadAsset<GameObject>(rewardGuiPath) :
										null;
		if (rewardGuiRes != null)
		{
			AddGameGui(rewardGuiRes);
		}
	}
	/// <summary>
	/// Runs the base game-over handling, then closes the wave-purpose GUI and hides the tactical
	/// GUI and gauges. Unlike OnGameState_GameOver, it sends nothing to the session.
	/// </summary>
	public override void OnGameState_GameOverWait()
	{
		base.OnGameState_GameOver();
		// 전투를 완전히 종료하고 대기상태로 들어간다.

		if (null != NWavePurposeGui.sm_Instance)
		{
			NWavePurposeGui.sm_Instance.DestroyAfterPresent();
		}

		if (null != NSceneGameRootGui.sm_Instance)
		{
			NSceneGameRootGui.sm_Instance.ShowTactical(false);
			NSceneGameRootGui.sm_Instance.ShowDeckGauge(false);
		}
	}
	/// <summary>
	/// Reports a loss to the session after 1 s for each mode. Challenge reports LOSE instead of
	/// FAIL. PvPFriend writes an unsuccessful result and moves to GameClear so its normal clear
	/// flow shows the outcome. GameView and unlisted modes do nothing.
	/// </summary>
	public override void OnGameState_GameOver()
	{
		base.OnGameState_GameOver();

		NGameResult eGameResult = NGameResult.FAIL;
		float	fDelayTime = 1.0f;

		switch(GetGameMode())
		{
			case NGameMode.Infinity:
			case NGameMode.Dragon:
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InfinityClear(fDelayTime, eGameResult));
				break;
			case NGameMode.Adventure:
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_AdventureClear(fDelayTime, eGameResult));
				break;
			case NGameMode.CrystalDungeon:
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_AdventureDungeonClear(fDelayTime, eGameResult));
				break;
			case NGameMode.Raid:
				// Raid passes the total damage dealt to the enemy deck along with the result.
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_RaidGameClear(fDelayTime, NEnemyManager.sm_Instance.DeckTotalDamage, eGameResult));
				break;
			case NGameMode.Event:
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_EventClear(fDelayTime, eGameResult));
				break;
			case NGameMode.GameView:
				{
					break;
				}
			case NGameMode.DailyDungeon:
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_DailyDungeonClear(fDelayTime, eGameResult));
				break;
			case NGameMode.Invade:
				if(null != NSession.sm_Session)
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InvadeClear(fDelayTime, NInvadeInven.GetInvadeProgress(false), eGameResult));
				break;
			case NGameMode.GuildWar:
				// GuildWar reports the total gate damage, while DeathTemple reports the
				// accumulated survival points.
				int enemyFallenDamage = NGuildInven.GetTotalGateDamage();
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildWarClearGame(fDelayTime, enemyFallenDamage, eGameResult));
				break;
			case NGameMode.DeathTemple:
				int totalSurvivalPoint = NSurvivalInven.GetTotalSurvivalPoint();
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_SurvivalClear(totalSurvivalPoint, fDelayTime, eGameResult));
				break;
			case NGameMode.RoadTrial:
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_RoadTrialClearGame(fDelayTime, eGameResult));
				break;
			case NGameMode.Challenge:
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PvpClearGame(NGameResult.LOSE, fDelayTime));
				break;
			case NGameMode.PvPFriend:
				NStageInstance.sm_Instance.ResultGameData.Clear();
				NStageInstance.sm_Instance.ResultGameData.Success = false;

				if(null != NGameManager.sm_GameManager)
					NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameClear);
				break;
			case NGameMode.Quest:
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_QuestStageClear(fDelayTime, eGameResult, 0));
				break;
			case NGameMode.Story:
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_StoryClear(fDelayTime, eGameResult));
				break;
		}
	}
	/// <summary>
	/// Reports EXIT with no delay. Each mode reports only while the state is still before GameOver.
	/// A game that already reached GameOver was reported by that handler. PvPFriend always records
	/// an unsuccessful result and goes to GameClear.
	/// </summary>
	public override void OnGameExitGame()
	{
		base.OnGameExitGame();

		float	fDelayTime = 0.0f;
		NGameResult eGameResult = NGameResult.EXIT;
		switch(GetGameMode())
		{
			case NGameMode.Infinity:
			case NGameMode.Dragon:
				if((int)m_GameState < (int)NGameState.NGameState_GameOver)
				{
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InfinityClear(fDelayTime, eGameResult));
				}
				break;
			case NGameMode.Adventure:
				if((int)m_GameState < (int)NGameState.NGameState_GameOver)
				{
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_AdventureClear(fDelayTime, eGameResult));
				}
				break;
			case NGameMode.CrystalDungeon:
				if((int)m_GameState < (int)NGameState.NGameState_GameOver)
				{
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_AdventureDungeonClear(fDelayTime, eGameResult));
				}
				break;
			case NGameMode.Raid:
				if((int)m_GameState < (int)NGameState.NGameState_GameOver)
				{
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_RaidGameClear(fDelayTime, NEnemyManager.sm_Instance.DeckTotalDamage, eGameResult));
				}
				break;
			case NGameMode.Event:
				if((int)m_GameState < (int)NGameState.NGameState_GameOver)
				{
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_EventClear(fDelayTime, eGameResult));
				}
				break;
			case NGameMode.GameView:
				{
					break;
				}
			case NGameMode.DailyDungeon:
				if((int)m_GameState < (int)NGameState.NGameState_GameOver)
				{
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_DailyDungeonClear(fDelayTime, eGameResult));
				}
				break;
			case NGameMode.Invade:
				if((int)m_GameState < (int)NGameState.NGameState_GameOver)
				{
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InvadeClear(fDelayTime, NInvadeInven.GetInvadeProgress(false), eGameResult));
				}
				break;
			case NGameMode.GuildWar:
				if((int)m_GameState < (int)NGameState.NGameState_GameOver)
				{
					// On exit, GuildWar reports a damage of 0 instead of the gate total used in
					// OnGameState_GameOver.
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildWarClearGame(fDelayTime, 0, eGameResult));
				}
				break;
			case NGameMode.DeathTemple:
				if((int)m_GameState < (int)NGameState.NGameState_GameOver)
				{
					int totalSurvivalPoint = NSurvivalInven.GetTotalSurvivalPoint();

					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_SurvivalClear(totalSurvivalPoint, fDelayTime, eGameResult));
				}
				break;
			case NGameMode.RoadTrial:
				if((int)m_GameState < (int)NGameState.NGameState_GameOver)
				{
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_RoadTrialClearGame(fDelayTime, eGameResult));
				}
				break;
			case NGameMode.Challenge:
				if((int)m_GameState < (int)NGameState.NGameState_GameOver)
				{
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PvpClearGame(eGameResult,fDelayTime));
				}
				break;
			case NGameMode.PvPFriend:
				NStageInstance.sm_Instance.ResultGameData.Clear();
				NStageInstance.sm_Instance.ResultGameData.Success = false;

				SetGameState(NGameState.NGameState_GameClear);
				break;
			case NGameMode.Quest:
				if((int)m_GameState < (int)NGameState.NGameState_GameOver)
				{
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_QuestStageClear(fDelayTime, eGameResult, 0));
				}
				break;
			case NGameMode.Story:
				if((int)m_GameState < (int)NGameState.NGameState_GameOver)
				{
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_StoryClear(fDelayTime, eGameResult));
				}
				break;
		}
	}
	
	
	/// <summary>
	/// Clears and hides the battle GUI, shows the game-over panel after 1 s, and in Adventure also
	/// starts the troop-death achievement check.
	/// </summary>
	public override void OnGameState_GameFail()
	{
		if (null != NSceneGameRootGui.sm_Instance)
		{
			NSceneGameRootGui.sm_Instance.ClearGameGui();
			NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
			NSceneGameRootGui.sm_Instance.ShowGameGuiGroup(false);
			NSceneGameRootGui.sm_Instance.ShowTactical(false);
		}
		
		sm_GameManager.StartCoroutine(SetGameGuiCo(1.0f, "bundle/gui/ingame/NPanelGameOverPreFab.prefab"));
		
		switch(GetGameMode())
		{
			case NGameMode.Adventure:
				{
					if(null != NSession.sm_Session)
						NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopDeathAchievement());
				}
				break;
		}
	}

	public override void OnGameState_WaitFor()
	{
		base.OnGameState_WaitFor();
		
		switch(GetGameMode())
		{
			case NGameMode.Quest:
				break;
		}
	}

	public override void OnGameState_GameEnd()
	{
		base.OnGameState_GameEnd();
	}
	#endregion

	/// <summary>
	/// Lets each side's manager set its own battle target positions, player deck first.
	/// </summary>
	public void SetBattleTargetPosition()
	{
		if (null != NDeckManager.sm_Instance)
			NDeckManager.sm_Instance.SetBattleTargetPosition();

		if (null != NEnemyManager.sm_Instance)
			NEnemyManager.sm_Instance.SetBattleTargetPosition();

	}
	
	/// <summary>
	/// Frames the finished wave. The spot index is the enemy wave index minus one, clamped at 0.
	/// The point is the midpoint between the deck spot at that index plus one and the enemy spot at
	/// that index. The camera goes 3.5 up and 13.5 back along -z, looking at a point 1.2 above the
	/// midpoint. Example: midpoint (0,0,7) gives camera (0,3.5,-6.5) and target (0,1.2,7).
	/// </summary>
	protected override void SetVictoryCamera()
	{
		Vector3 victoryPos = Vector3.zero;
		Vector3 victoryTar = Vector3.zero;

		int waveIndex = NEnemyManager.sm_Instance.m_WaveIndex - 1;
		if (waveIndex < 0)
		{
			waveIndex = 0;
		}
		
		if ((null != NDeckManager.sm_Instance) && (null != NEnemyManager.sm_Instance))
		{
			victoryPos = (NDeckManager.sm_Instance.GetSpotPos(waveIndex + 1) + NEnemyManager.sm_Instance.GetSpotPos(waveIndex)) / 2.0f;
		}

		victoryTar = victoryPos;

		if ((null != NGameManager.sm_GameManager) && (null != NGameManager.sm_GameManager.m_MainCamera))
		{
			Vector3 camPos = victoryTar;
			Vector3 camTar = victoryTar;

			camTar.x = camTar.x;
			camTar.y = camTar.y + 1.2f;

			camPos.x = camPos.x;
			camPos.y = camPos.y + 3.5f;
			camPos.z = camPos.z - 13.5f;
				
			NGameManager.sm_GameManager.m_MainCamera.SetCameraMove(camPos, camTar, false, 0.0f);
		}
	}
	
	/// <summary>
	/// Removes every queued entry for the given player, whatever its skill. A null player leaves
	/// the queue unchanged.
	/// </summary>
	public override void ClearTurnQueue(NPlayer nPlayer)
	{
		if(null != nPlayer)
		{
			List<NQueueInfo> removePlayerList = new List<NQueueInfo>();

			int count = m_QueuePlayerList.Count;

			for(int i = 0 ; i < count ; ++i)
			{
				if(m_QueuePlayerList[i].m_Player == nPlayer)
				{
					removePlayerList.Add(m_QueuePlayerList[i]);
				}
			}

			count = removePlayerList.Count;
			for(int i = 0 ; i < count ; ++i)
			{
				m_QueuePlayerList.Remove(removePlayerList[i]);
			}
		}
	}
	/// <summary>
	/// Clears the base class's queue state and then this class's list.
	/// </summary>
	public override void ClearTurnQueue()
	{
        base.ClearTurnQueue();

        m_QueuePlayerList.Clear();
	}
	
	/// <summary>
	/// Unity's object-to-bool test rejects null and destroyed players. The same player may be
	/// queued several times with different skills. Only an identical player and skill pair is
	/// refused, compared by reference.
	/// </summary>
	public override void AddTurnQueue(NPlayer queuePlayer, NSkillData skillData)
	{
		if(queuePlayer)
		{
			//중복 플레이어는 예약 안됨
			int count = m_QueuePlayerList.Count;

			for(int i = 0 ; i < count ; ++i)
			{
				NQueueInfo queueInfo = m_QueuePlayerList[i];
				if(queueInfo.m_Player == queuePlayer && queueInfo.m_SkillData == skillData)
				{
					return ;
				}
			}

			NQueueInfo pQueueInfo = new NQueueInfo();
			pQueueInfo.m_Player = queuePlayer;
			pQueueInfo.m_SkillData = skillData;

			m_QueuePlayerList.Add(pQueueInfo);
		}
	}
	
	override public void SetBattleEnable(bool pause)
	{
        m_EnableBattle = pause;
	}
	
	
	/// <summary>
	/// True while at least one entry, including a null or AI-less one, is still waiting.
	/// </summary>
	public bool ExistTurnQueue()
	{
		if(m_QueuePlayerList.Count > 0) return true;
			
		return false;
	}
	

	/// <summary>
	/// Player deck thinks before enemies each frame. A missing manager is skipped.
	/// </summary>
	protected override void ThinkAi()
	{
		if(null != NDeckManager.sm_Instance)
		{
			NDeckManager.sm_Instance.ThinkAi();
		}
		
		if(null != NEnemyManager.sm_Instance)
		{
			NEnemyManager.sm_Instance.ThinkAi();
		}
	}
	
	/// <summary>
	/// Same order as ThinkAi: player deck first, then enemies.
	/// </summary>
	protected override void UpdateAi()
	{
		if (null != NDeckManager.sm_Instance)
		{
			NDeckManager.sm_Instance.UpdateAi();
		}

		if (null != NEnemyManager.sm_Instance)
		{
			NEnemyManager.sm_Instance.UpdateAi();
		}
	}
	
	/// <summary>
	/// Acts only during GameBegin, unless forced. It refreshes the deck info GUI and replaces the
	/// camera chase list with the living player units. It then moves to IntroStage.
	/// </summary>
	public override void OnNotify_OnSpawnDeck(bool force=false)
	{
		if ((m_GameState == NGameState.NGameState_GameBegin) || (true == force))
		{
			if(null != NSceneGameRootGui.sm_Instance)
				NSceneGameRootGui.sm_Instance.InitDeckInfoGuiAllPlayer();

			//카메라에 모든 대상 추가
			//이곳은 던전에 진입한 시점이기 때문에 에이젼트는 이시점 이후에 생성되는것을 잊지 마라

			List<GameObject> chaseList = new List<GameObject>();

			foreach (NPlayerStateInfo stateInfo in NDeckManager.sm_Instance.m_PlayerList)
			{
				if ((null == stateInfo) ||
					(true == stateInfo.m_Death) ||
					(null == stateInfo.m_Player))
					continue;

				chaseList.Add(stateInfo.m_Player.gameObject);
			}
			
			m_MainCamera.SetChaseList(chaseList);
			
			SetGameState(NGameState.NGameState_IntroStage);
		}
	}
	
	/// <summary>
	/// Sets up a newly spawned enemy wave. It builds a boss health gauge, or in Raid a raid-boss
	/// gauge, and forces the enemy attribute for Infinity and DailyDungeon. It then assigns AI
	/// skill timing: ordered turns in Challenge and PvPFriend, random waits otherwise.
	/// </summary>
	public override void OnNotify_OnEnemySpawnDeck()
	{
		if (null != NSceneGameRootGui.sm_Instance)
		{
			NSceneGameRootGui.sm_Instance.ClaerBossVitalGaugeObj();
		}
		
		NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

		//보스캐릭 리소스 읽어서 바를 생성해줌
		NPlayer BossPlayer = NEnemyManager.sm_Instance.FindPlayerByClass(NConstantsCS.Troops.Mob_Class_Boss);

		if (null != BossPlayer)
		{
			if(null != NSceneGameRootGui.sm_Instance)
				NSceneGameRootGui.sm_Instance.CreateBossVitalGauge(BossPlayer);
		}
		//레이드 보스
		else if (null != stageData)
		{
			// The raid-class lookup runs only when no boss-class enemy was found.
			if (NGameMode.Raid == stageData.m_GameMode)
			{
				BossPlayer = NEnemyManager.sm_Instance.FindPlayerByClass(NConstantsCS.Troops.Mob_Class_Raid);

				if ((null != BossPlayer) && null != NSceneGameRootGui.sm_Instance)
				{
					if (null != NSceneGameRootGui.sm_Instance)
						NSceneGameRootGui.sm_Instance.CreateBossVitalGauge(BossPlayer);
				}
			}
		}
		
		
		if(null != stageData)
		{
			if(NGameMode.Infinity == stageData.m_GameMode)
			{
				NTowerData pNTowerData = null;
				if(null != NInfiniteInven.sm_Instance)
					pNTowerData = NInfiniteInven.sm_Instance.TowerData;
				
				if(null != pNTowerData)
				{
					for(int i = 0 ; i < NEnemyManager.sm_Instance.m_PlayerList.Count ; ++i)
					{
						// Infinity sets every enemy's attribute to the tower's attribute. Nothing
						// changes without tower data.
						NEnemyManager.sm_Instance.m_PlayerList[i].m_Player.Attribute = pNTowerData.m_Attribute;
					}
				}
			}
		}
		
		if(null != stageData)
		{
			if(NGameMode.DailyDungeon == stageData.m_GameMode)
			{
				NAttribute officialAttribute = NAttribute.None;
				// Each run of four stage indices after the start index maps to one attribute. For
				// example, start index + 5 gives 5 / 4 = 1, which is Fire. A bucket past 5 leaves
				// the attribute as None, and enemies keep their own.
				int attributeIndex = ((int)stageData.m_StageIndex - NConstantsCS.DailyDungeon.START_STAGE_INDEX) / 4;
				switch(attributeIndex)
				{
					case 0: 
						officialAttribute = NAttribute.Earth;
						break;

					case 1:
						officialAttribute = NAttribute.Fire;
						break;

					case 2:
						officialAttribute = NAttribute.Water;
						break;

					case 3:
						officialAttribute = NAttribute.Light;
						break;

					case 4:
						officialAttribute = NAttribute.Wind;
						break;

					case 5:
						officialAttribute = NAttribute.Dark;
						break;
				}


				if(NAttribute.None != officialAttribute)
				{
					for(int i = 0 ; i < NEnemyManager.sm_Instance.m_PlayerList.Count ; ++i)
					{
						NEnemyManager.sm_Instance.m_PlayerList[i].m_Player.Attribute = officialAttribute;
					}
				}
			}
		}

		if (GetGameMode() == NGameMode.Challenge || GetGameMode() == NGameMode.PvPFriend)
		{
			// Enemies are listed before the player deck. Before sorting, every battle AI's skill
			// order is reset to 0.
			List<NPlayer> CollectPlayerList = new List<NPlayer>();

			CollectPlayerList.Clear();
			if (null != NEnemyManager.sm_Instance)
			{
				List<NPlayer> CollectionList = NEnemyManager.sm_Instance.GetPlayerList();

				if (null != CollectionList)
				{
					CollectPlayerList.AddRange(CollectionList);
				}
			}
			
			if (null != NDeckManager.sm_Instance)
			{
				List<NPlayer> CollectionList = NDeckManager.sm_Instance.GetPlayerList();

				if (null != CollectionList)
				{
					CollectPlayerList.AddRange(CollectionList);
				}
			}

			for(int i = 0; i < CollectPlayerList.Count; ++i)
			{
				NBattleBehaviourAi NBattleAi = (CollectPlayerList[i].m_Ai as NBattleBehaviourAi);

				if (null != NBattleAi)
				{
					NBattleAi.SkillOrder = 0;
				}
			}

			m_PvpSkillOrderMax = 0;

			// Players are sorted by attack-speed bonus, ascending, so the slowest gets SkillOrder
			// 0. Ties are broken with a random number drawn once per player, so equal players
			// can come out in any order from one fight to the next.
			Dictionary<NPlayer, float> tieKeys = new Dictionary<NPlayer, float>();
			foreach (NPlayer p in CollectPlayerList)
			{
				if (null != p)
					tieKeys[p] = UnityEngine.Random.Range(0.0f, 1.0f);
			}
			CollectPlayerList.Sort(delegate(NPlayer a, NPlayer b)
			{
				if (null == a || null == b)
				{
					return 0;
				}

				// The first sort key is the attack-speed bonus, so a faster unit gets a higher
				// order number.
				float left = a.m_Ability.GetAttSecAdd(null);
				float right = b.m_Ability.GetAttSecAdd(null);

				if (left == right)
				{
					left = tieKeys[a];
					// Each player keeps its own random value, so a tied pair always compares the
					// same way within this sort.
					right = tieKeys[b];
				}

				if (left > right)
				{
					return 1;
				}
				else if (left < right)
				{
					return -1;
				}
				else
				{
					return 0;
				}
			});

			for(int i = 0; i < CollectPlayerList.Count; ++i)
			{
				NBattleBehaviourAi NBattleAi = (CollectPlayerList[i].m_Ai as NBattleBehaviourAi);

				if (null != NBattleAi)
				{
					// Numbers are given only to units with a battle AI, so the numbers stay
					// consecutive. Example: bonuses 0.2, 0.1 and 0.3 get orders 1, 0 and 2. Each
					// unit also gets a random skill wait of 0.5 to 2 s.
					NBattleAi.SkillOrder = m_PvpSkillOrderMax;
					NBattleAi.UseSkillWaitTime = UnityEngine.Random.RandomRange(0.5f, 2.0f);
					m_PvpSkillOrderMax++;
				}
			}

			// The list is rebuilt from both managers for the ultimate ordering. The skill sort
			// above already reordered it.
			CollectPlayerList.Clear();

			if (null != NEnemyManager.sm_Instance)
			{
				List<NPlayer> CollectionList = NEnemyManager.sm_Instance.GetPlayerList();

				if (null != CollectionList)
				{
					CollectPlayerList.AddRange(CollectionList);
				}
			}
			
			if (null != NDeckManager.sm_Instance)
			{
				List<NPlayer> CollectionList = NDeckManager.sm_Instance.GetPlayerList();

				if (null != CollectionList)
				{
					CollectPlayerList.AddRange(CollectionList);
				}
			}

			for(int i = 0; i < CollectPlayerList.Count; ++i)
			{
				NBattleBehaviourAi NBattleAi = (CollectPlayerList[i].m_Ai as NBattleBehaviourAi);

				if (null != NBattleAi)
				{
					NBattleAi.UltiOrder = 0;
				}
			}

			// The ultimate order uses the IT_UltiOrder buff value, ascending. Tie keys are drawn
			// fresh, so ultimate ties fall independently of skill ties.
			m_PvpUltiOrderMax = 0;
			tieKeys.Clear();
			foreach (NPlayer p in CollectPlayerList)
			{
				if (null != p)
					tieKeys[p] = UnityEngine.Random.Range(0.0f, 1.0f);
			}
			CollectPlayerList.Sort(delegate(NPlayer a, NPlayer b)
			{
				if (null == a || null == b)
				{
					return 0;
				}

				float left = a.m_Ability.GetBuffValue(NBuffType.IT_UltiOrder, null);
				float right = b.m_Ability.GetBuffValue(NBuffType.IT_UltiOrder, null);

				if (left == right)
				{
					left = tieKeys[a];
					right = tieKeys[b];
				}

				if (left > right)
				{
					return 1;
				}
				else if (left < right)
				{
					return -1;
				}
				else
				{
					return 0;
				}
			});

			for(int i = 0; i < CollectPlayerList.Count; ++i)
			{
				NBattleBehaviourAi NBattleAi = (CollectPlayerList[i].m_Ai as NBattleBehaviourAi);

				if (null != NBattleAi)
				{
					NBattleAi.UltiOrder = m_PvpUltiOrderMax;
					// The ultimate wait grows 0.5 s per place: order 0 waits 5.0 s and order 3
					// waits 6.5 s.
					NBattleAi.UseUltiWaitTime = (0.5f * m_PvpUltiOrderMax) + 5.0f;
					m_PvpUltiOrderMax++;
				}
			}
		}
		else
		{
			// Outside Challenge and PvPFriend there is no ordering. Every battle AI gets a random
			// skill wait of 0.5 to 2 s and an ultimate wait of 5 to 9 s.
			List<NPlayer> CollectPlayerList = new List<NPlayer>();

			if (null != NEnemyManager.sm_Instance)
			{
				List<NPlayer> CollectionList = NEnemyManager.sm_Instance.GetPlayerList();

				if (null != CollectionList)
				{
					CollectPlayerList.AddRange(CollectionList);
				}
			}
			
			if (null != NDeckManager.sm_Instance)
			{
				List<NPlayer> CollectionList = NDeckManager.sm_Instance.GetPlayerList();

				if (null != CollectionList)
				{
					CollectPlayerList.AddRange(CollectionList);
				}
			}

			for(int i = 0; i < CollectPlayerList.Count; ++i)
			{
				NBattleBehaviourAi NBattleAi = (CollectPlayerList[i].m_Ai as NBattleBehaviourAi);

				if (null != NBattleAi)
				{
					NBattleAi.UseSkillWaitTime = UnityEngine.Random.RandomRange(0.5f, 2.0f);
					NBattleAi.UseUltiWaitTime = UnityEngine.Random.RandomRange(5.0f, 9.0f);
				}
			}
		}
	}

	/// <summary>
	/// Calls SetActive only on objects whose active state differs from the request. A null or empty
	/// array does nothing.
	/// </summary>
	public void ShowCoverObjList(bool show)
	{
		if ((null == m_CoverObjList) ||
			(0 == m_CoverObjList.Length))
			return;

		foreach (GameObject coverObj in m_CoverObjList)
		{
			if ((null != coverObj) && (coverObj.activeSelf != show))
			{
				coverObj.SetActive(show);
			}
		}
	} 

	/// <summary>
	/// Passes the same active time to both sides. OnGameState_BattleEnd uses 0 to reset it.
	/// </summary>
	public void SetTurnQueueProcTime(float activeTime)
	{
		NDeckManager.sm_Instance.SetTurnQueueProcTime (activeTime);
		NEnemyManager.sm_Instance.SetTurnQueueProcTime (activeTime);
	}
	
	/// <summary>
	/// After the base clears the spawn root, queued actions are dropped too, so none refers to a
	/// removed player.
	/// </summary>
	public override void ClearSpawnRoot()
	{
		base.ClearSpawnRoot();
		
		if(null != m_QueuePlayerList)
			m_QueuePlayerList.Clear();
	}
	
	public void SetPlayerMoveInfo(NPlayer nPlayer, Vector3 tarPos)
	{
	}

    /// <summary>
    /// Draws, in the scene view, one sphere per living unit at its radius: green for the player
    /// deck and grey for enemies. Units with an active nav agent also get a line and sphere at
    /// their destination, red for the deck and yellow for enemies.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (m_DebugNavi)
        {
            if (null != NDeckManager.sm_Instance)
            {
                for (int i = 0; i < NDeckManager.sm_Instance.m_PlayerList.Count; ++i)
                {
                    NPlayerStateInfo info = NDeckManager.sm_Instance.m_PlayerList[i];
                    if (null == info.m_Player)
                        continue;

                    if (info.m_Player.m_Ai.IsNavActive())
                    {
                        Gizmos.color = Color.red;
                        Gizmos.DrawLine(info.m_Player.transform.position, info.m_Player.m_Ai.m_Navi.m_NavMeshAgent.destination);
                        Gizmos.DrawSphere(info.m_Player.m_Ai.m_Navi.m_NavMeshAgent.destination, info.m_Player.GetRadius());
                    }

                    Gizmos.color = Color.green;
                    Gizmos.DrawSphere(info.m_Player.transform.position, info.m_Player.GetRadius());
                }
            }

            if (null != NEnemyManager.sm_Instance)
            {
                for (int i = 0; i < NEnemyManager.sm_Instance.m_PlayerList.Count; ++i)
                {
                    NPlayerStateInfo info = NEnemyManager.sm_Instance.m_PlayerList[i];
                    if (null == info.m_Player)
                        continue;

                    if (info.m_Player.m_Ai.IsNavActive())
                    {
                        Gizmos.color = Color.yellow;
                        Gizmos.DrawLine(info.m_Player.transform.position, info.m_Player.m_Ai.m_Navi.m_NavMeshAgent.destination);
                        Gizmos.DrawSphere(info.m_Player.m_Ai.m_Navi.m_NavMeshAgent.destination, info.m_Player.GetRadius());
                    }

                    Gizmos.color = Color.grey;
                    Gizmos.DrawSphere(info.m_Player.transform.position, info.m_Player.GetRadius());
                }
            }
        }
    }

    /// <summary>
    /// Called at OnGameState_BattleEnd. It removes the five listed buff types from every unit on
    /// both sides, flushes each unit's buff instances, and clears each side's unmovable state so
    /// nothing from the last wave carries into the next.
    /// </summary>
    private void ClearBuffException()
    {
        List<NPlayer> list = new List<NPlayer>();

        List<NPlayer> tempList = null;

        if (null != NDeckManager.sm_Instance)
        {
            tempList = NDeckManager.sm_Instance.GetPlayerList();

            if (null != tempList)
            {
                list.AddRange(tempList);
            }
        }

        if (null != NEnemyManager.sm_Instance)
        {
            tempList = NEnemyManager.sm_Instance.GetPlayerList();

            if (null != tempList)
            {
                list.AddRange(tempList);
            }
        }

        List<NBuffType> buffExpTypeList = new List<NBuffType>();
        buffExpTypeList.Add(NBuffType.Assassination);
        buffExpTypeList.Add(NBuffType.Airbone);
        buffExpTypeList.Add(NBuffType.ForceJail);
		buffExpTypeList.Add(NBuffType.KickMarker);
		buffExpTypeList.Add(NBuffType.EnergyCharge);

		int listCount = list.Count;
        for (int playerIndex = 0; playerIndex < listCount; ++playerIndex)
        {
            NPlayer player = list[playerIndex];

            if (null == player)
                continue;

            int buffCount = buffExpTypeList.Count;

            for (int buffTypeIndex = 0; buffTypeIndex < buffCount; ++buffTypeIndex)
            {
                // Clears each listed type one by one before the single flush below.
                player.m_Ability.ClearBuffInst(buffExpTypeList[buffTypeIndex]);
            }

            // Flushed once per unit, after all five types are cleared.
            player.m_Ability.FlushBuffInst();
        }
        
        if (null != NDeckManager.sm_Instance)
            NDeckManager.sm_Instance.ClearUnMoveEnableState();

        if (null != NEnemyManager.sm_Instance)
            NEnemyManager.sm_Instance.ClearUnMoveEnableState();
    }
}
