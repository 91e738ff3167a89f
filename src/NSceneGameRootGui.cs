/*
 * Drives the in-game battle HUD as a scene-wide singleton that is set in Awake and cleared in
 * OnDestroy. Other code reaches the stage caption, wave progress bar, deck info cards, tactical
 * and deck frames, control buttons, drop icons and boss gauge through it. Start reads the game
 * mode and current stage from NGameManager and NStageInstance to build the caption and the
 * progress layout, then syncs the control buttons and resets the timer label. Update eases the
 * progress bar toward the enemy wave index and counts down the ultimate-skip button's timer. The
 * other members show or hide parts of the HUD, mostly as TweenAlpha or TweenScale runs that start
 * from the current value, handle button clicks, or replace and append panels under
 * m_GameStepGroup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A MonoBehaviour on the game scene's GUI root, built on NSceneRootGuiBase, whose Awake, Start and
/// OnDestroy it extends and calls first.
/// </summary>
public class NSceneGameRootGui : NSceneRootGuiBase
{
	// 인스턴스
	public static NSceneGameRootGui sm_Instance = null;

	//인게임에서 인터페이스 컨트롤에 사용
	public GameObject m_GameGuiGroup = null;
	public GameObject m_GameGuiGroupRight = null;
	public GameObject m_GameDragTacticalGroup = null;
	public GameObject m_GameStepGroup = null;

	public UISprite m_BackBtn = null;

	//진행바들
	public UISlider m_GameProgress = null;
	public GameObject m_objTime = null;
	public GameObject[] m_GameProgressPoint = null;
	public UIGrid m_GameProgressGrid = null;
	//스테이지 캡션
	public UILabel m_StageName = null;

	//dec표시 
	public GameObject m_DeckInfoFrame = null;
	public GameObject m_TacticalFrame = null;
	/// <summary>
	/// Last state requested from ShowDeckInfo, not the frame's actual alpha; because it starts
	/// false, a first ShowDeckInfo(false) returns at once without touching the frame.
	/// </summary>
	private bool m_ShowDeckInfoFrame = false;
	private bool m_ShowTacticalFrame = false;

	//컨트롤 ui group
	public GameObject m_BtnAccObj = null;
    public GameObject m_BtnAutoObj = null;
    public GameObject m_BtnPauseObj = null;
    public GameObject m_BtnChatObj = null;
    public GameObject m_BtnClearObj = null;
    public GameObject m_BtnAbilityObj = null;
	public GameObject m_BtnUltiSkipObj = null;
    
    public UISprite m_SpriteAcc = null;
    public UISprite m_SpriteAutoSkill = null;

	public GameObject m_BtnRepeat = null;
	public UILabel m_lbContinueCount = null;

	// 용병 스킬
	public GameObject m_BtnMercenaryObj = null;
	public UISprite m_SpMercenary = null;
    
	public NDeckInfoGui[] m_DeckInfoGuiList = null;
	public UIGrid m_GridDeckInfo = null;
	// 덱 줌
	public float m_ZoomInScale;	// 자신
	public float m_ZoomOutScale;	// 타인

	public GameObject m_GamePauseDlgPrefab = null;
	public GameObject m_SkillPresentDlgPrefab = null;
	/// <summary>
	/// Set in Start to the world positions of spawn spot 0 and the spawn spot at index waveCount;
	/// both stay Vector3.zero when those spots are missing or there are no waves.
	/// </summary>
	private Vector3 m_StageBegin = Vector3.zero;
	private Vector3 m_StageEnd = Vector3.zero;
	
	/// <summary>
	/// Guards OnClick_GamePause so a second click does not start another OpenGamePauseDlgCo while
	/// the first is still waiting; the coroutine clears it after pushing the dialog.
	/// </summary>
	protected bool m_OpenProcGamePauseDlg = false;

	public UIToggle m_TgTactical	= null;
	public UILabel m_lbTime = null;
	
	public GameObject m_DropIconPrefab = null;
	public string[] m_DropIconNameList = null;
	public UIGrid m_Grid_DropIcon = null;
	public GameObject m_TacticalToolTipPos = null;
    
	//몬스터 게이지가 필요없는 모드에서 시간을 표시하기 위한 변수입니다.
	public GameObject m_objTimeViewParent;
	public GameObject m_objTimeViewList;

	/// <summary>
	/// Private, starts true and is not reassigned in this class, so ShowDeckInfo and ShowTactical
	/// reactivate an inactive frame before fading it.
	/// </summary>
	bool m_ShowGameGui = true;
	public bool ShowGameGui { get { return m_ShowGameGui; } }

	//Boss Vital
	protected NVitalGauge m_BossVitalGauge = null;
	/// <summary>
	/// True between CreateBossVitalGauge finding an NVitalGauge on the pushed object and
	/// ClaerBossVitalGaugeObj destroying it.
	/// </summary>
	public bool IsBossVitalGauge()
	{
		return m_BossVitalGauge != null;
	}

	#region INSCENE_MONO_FUNCION
	protected override void Awake()
	{
		base.Awake();
		
		// Published only after base.Awake has run; OnDestroy clears it after base.OnDestroy.
		sm_Instance = this;
	}

	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
		NGameMode gameMode = NGameMode.None;
		if (NGameManager.sm_GameManager != null)
		{
			gameMode = NGameManager.sm_GameManager.GetGameMode();
		}
		// In Adventure mode the time view object is instantiated under its parent once per scene
		// start; without a game manager the mode stays None and this is skipped.
		if (gameMode == NGameMode.Adventure && m_objTimeViewParent != null && m_objTimeViewList != null)
		{
			NGuiBase.AddChild(m_objTimeViewParent, m_objTimeViewList);
		}

		// Chooses the caption text for m_StageName by game mode; each case checks m_StageName, but
		// the DailyDungeon, Infinity and Dragon cases read
		// NStageInstance.sm_Instance.TryGameData.TryStageData without checking it.
		switch(gameMode)
		{
		// 죽지 않는 신전의 경우.
		case NGameMode.DeathTemple:
			if (m_StageName != null)
				m_StageName.text = NUtil.Localize("Label_BattleMenu_Temple");
			break;

		// 약탈.
		case NGameMode.RoadTrial:
			if(m_StageName != null)
			{
				string strCaption = string.Empty;

				// Without a match info the caption is set to an empty string rather than left as
				// authored in the prefab.
				if(NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialMatchInfo != null)
				{
					strCaption = string.Format(NUtil.Localize("RoadTrial_InGame_Caption"),
						                           NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Season,
						                           NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Nick_name);
				}

				m_StageName.text = strCaption;
			}
			break;
			
			// 침공
		case NGameMode.Invade:
			if(m_StageName != null)
			{
				string strCaption = string.Empty;
				
				if(NInvadeInven.sm_Instance != null)
				{
					NInvadeInfoInstance invadeInfo = NInvadeInven.sm_Instance.FindInvadeInfo();

					if( invadeInfo != null )
					{
						strCaption = invadeInfo.m_Last_Nick_name;
					}
				}
				
				// The localized format is applied even when no invade info was found, in which
				// case the nickname argument is an empty string.
				m_StageName.text = string.Format(NUtil.Localize("Format_Invade_InGame"), strCaption);
			}
			break;
		case NGameMode.DailyDungeon:
			if(m_StageName != null)
			{
				DayOfWeek day = DayOfWeek.Monday;
				// Stage indexes are grouped four to a weekday counted from START_STAGE_INDEX; for
				// example START_STAGE_INDEX + 9 gives 9 / 4 = 2, which is Wednesday. A quotient
				// outside 0 to 6 matches no case and leaves Monday.
				switch ((NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex - NConstantsCS.DailyDungeon.START_STAGE_INDEX)
					        / 4)
				{
				case 0:
					day = DayOfWeek.Monday; break;
				case 1:
					day = DayOfWeek.Tuesday; break;
				case 2:
					day = DayOfWeek.Wednesday; break;
				case 3:
					day = DayOfWeek.Thursday; break;
				case 4:
					day = DayOfWeek.Friday; break;
				case 5:
					day = DayOfWeek.Saturday; break;
				case 6:
					day = DayOfWeek.Sunday; break;
				}
				string temp = NStageInstance.sm_Instance.TryGameData.TryStageData.m_LevelOfDifficulty.ToString ();
				// Epic difficulty has no key of its own here and reuses the Hard label, so Epic
				// builds the key Label_Difficulty_Hard_Color.
				if( NStageInstance.sm_Instance.TryGameData.TryStageData.m_LevelOfDifficulty == NLevelOfDifficulty.Epic  )
				{
					temp	= "Hard";
				}
				string Diff	= NUtil.Localize( string.Format ("Label_Difficulty_{0}_Color",   temp )  );
				// The result is the localized weekday chapter name, a dash, then the coloured
				// difficulty label, for example the Chapter key for Wednesday followed by the Hard
				// label.
				m_StageName.text = string.Format("{0}-{1}", NUtil.Localize(string.Format("Chapter{0}", day.ToString())), Diff );
			}

			break;

		// 무한의탑
		case NGameMode.Infinity:
			if(m_StageName != null)
			{
				// Tower floors are shown from the stage data's m_Slot value; Dragon below uses the
				// same field with its own format key.
				m_StageName.text = string.Format (NUtil.Localize ("Fomat_Infi_AngelTower_Floor"), NStageInstance.sm_Instance.TryGameData.TryStageData.m_Slot);

			}
			break;

		case NGameMode.Dragon:
			if(m_StageName != null)
			{
				m_StageName.text = string.Format (NUtil.Localize ("Fomat_Infi_DragonTower_Floor"), NStageInstance.sm_Instance.TryGameData.TryStageData.m_Slot);

			}
			break;

		// All other modes show the stage data's own name, or an empty caption when no stage data
		// is loaded.
		default:
			string stageName = string.Empty;
			if (NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData != null
					&& NStageInstance.sm_Instance.TryGameData.TryStageData != null)
			{
				stageName = NStageInstance.sm_Instance.TryGameData.TryStageData.GetStageName();
			}
			if (m_StageName != null)
			{
				m_StageName.text = stageName;
			}
			break;
		}
		
		// progress
		if (m_GameProgress != null)
		{
			int waveCount = 0;
			if (NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData != null
				&& NStageInstance.sm_Instance.TryGameData.TryStageData != null)
			{
				// Starts as the number of spawn waves in the stage data; Invade and GuildWar then
				// override it with a fixed count.
				waveCount = NStageInstance.sm_Instance.TryGameData.TryStageData.m_SpawnWaveTroopList.Count;

				// m_MaxWaveIdx set here is also the total that Update divides by for these two
				// modes, so Update depends on Start having run first.
				switch(NStageInstance.sm_Instance.TryGameData.TryStageData.m_GameMode)
				{
					case NGameMode.Invade:
						m_MaxWaveIdx = 3;
						waveCount = m_MaxWaveIdx;
						break;
					case NGameMode.GuildWar:
						m_MaxWaveIdx = 1;
						waveCount = m_MaxWaveIdx;
						break;
				}
			}
			
			m_GameProgress.value = 0f;
			
			if (m_GameProgressPoint != null)
			{
				// Every marker is hidden first; the first waveCount markers are shown only when
				// all of them fit, so a stage with more waves than markers shows none.
				for (int i = 0; i < m_GameProgressPoint.Length; i++)
				{
					m_GameProgressPoint[i].SetActive(false);
				}
				
				if (waveCount <= m_GameProgressPoint.Length)
				{
					for (int i = 0; i < waveCount; i++)
					{
						m_GameProgressPoint[i].SetActive(true);
					}
				}
			}
			
			if (m_GameProgressGrid != null)
			{
				UIWidget progressWidget = m_GameProgress.GetComponent<UIWidget>();
				if (progressWidget != null)
				{
					Bounds bound = progressWidget.CalculateBounds();
					if (bound.size.x > 0f)
					{
						int width = 0;
						
						if (waveCount > 0)
						{
							// The 24-unit margin is subtracted and truncated to int before the
							// integer division; for a bar 400 units wide with 5 waves, (int)376 /
							// 5 gives a cell width of 75. With no waves the width stays 0.
							width = (int)(bound.size.x - 24f) / waveCount;
						}
						
						m_GameProgressGrid.cellWidth = width;
						m_GameProgressGrid.Reposition();
					}
				}
			}
			
			// Begin and end positions are taken only when waves exist and spawn spot 0 is present;
			// the end also needs a spot at index waveCount, so 5 waves read spot 5.
			if (waveCount > 0
				&& NDeckManager.sm_Instance != null
				&& NDeckManager.sm_Instance.m_SpawnSpotList != null
				&& NDeckManager.sm_Instance.m_SpawnSpotList.Length > 0
				&& NDeckManager.sm_Instance.m_SpawnSpotList[0] != null)
			{
				m_StageBegin = NDeckManager.sm_Instance.m_SpawnSpotList[0].transform.position;
				
				if (NDeckManager.sm_Instance.m_SpawnSpotList.Length > waveCount
					&& NDeckManager.sm_Instance.m_SpawnSpotList[waveCount] != null)
				{
					m_StageEnd = NDeckManager.sm_Instance.m_SpawnSpotList[waveCount].transform.position;
				}
			}
		}
		
		// Drop Icon
		if (m_Grid_DropIcon != null)
		{
			// Removes any drop icons authored in the prefab so that only icons added by
			// SpawnDropGuiCo fill the grid.
			NGUITools.DestroyChildren(m_Grid_DropIcon.transform);
		}
		
		// Toggle
		if (NStageInstance.sm_Instance != null
			&& NStageInstance.sm_Instance.TryGameData.m_TryGameState == NTryGameData.NTryGameState.TryGameState_Game)
		{
			UpdateAccToggle();
			UpdateAutoToggle();
		}
		
		// buttons debug object
		if (m_BtnClearObj != null && m_BtnClearObj.activeSelf)
		{
			if (Application.isEditor == true)
			{
				m_BtnClearObj.SetActive(true);
			}
			else
			{
				m_BtnClearObj.SetActive(false);
			}
		}

		// The ability button is considered only if it is active in the prefab. Outside the editor
		// it needs a user type of Test or higher.
		if( m_BtnAbilityObj != null && m_BtnAbilityObj.activeSelf )
		{
			if( Application.isEditor == true )
			{
				m_BtnAbilityObj.SetActive( true );
			}
			else
			{
				if(NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.m_UserType >= UserType.Test)
				{
					m_BtnAbilityObj.SetActive(true);
				}
				else
				{
					m_BtnAbilityObj.SetActive(false);
				}
			}
		}
		
		// The ultimate skip button always starts hidden; ShowBtnUltiSkipObj reactivates it when
		// asked to show it.
		if (m_BtnUltiSkipObj != null)
		{
			m_BtnUltiSkipObj.SetActive(false);
		}
		
		InitMercenaryObj();

		SetTime(0.0f);

		UpdateAutoRepeat();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

    /// <summary>
    /// Shows the repeat button and its counter only when NRepeatGameInven reports repeat play for
    /// the current mode; with no game manager the mode is None.
    /// </summary>
    public void UpdateAutoRepeat()
    {
        if (m_BtnRepeat == null)
            return;

        NGameMode gameMode = NGameMode.None;
        if (NGameManager.sm_GameManager != null)
            gameMode = NGameManager.sm_GameManager.GetGameMode();

		bool bEnable = false;
		int  count = 0;
		int  targetCount = 0;
		if( NRepeatGameInven.sm_Instance != null )
		{
			bEnable = NRepeatGameInven.sm_Instance.IsRepeatGame(gameMode);
			if(bEnable == true)
			{
				// The stored current count is zero-based, so one is added for display; with a
				// current value of 2 and a target of 10 the label reads "3 / 10".
				count = (int)NRepeatGameInven.sm_Instance.GetStopOptionCurrent(NRepeatGameInven.RepeatStopOption.StopOption.RepeatCount) + 1;
				targetCount = (int)NRepeatGameInven.sm_Instance.GetStopOptionTarget(NRepeatGameInven.RepeatStopOption.StopOption.RepeatCount);
			}
		}

		m_BtnRepeat.SetActive(bEnable);
		if(null != m_lbContinueCount )
		{
			m_lbContinueCount.gameObject.SetActive(bEnable);

			if(m_lbContinueCount.gameObject.activeSelf)
			{
				string StrLenth = string.Empty;

				// A maximum of 0 switches the label to the free-repeat message, and a target of 0
				// or less shows the unlimited message instead of a fraction.
				if(NConstants.ADVENTURE_REPEAT_COUNT_MAX == 0)
				{
					StrLenth = NUtil.Localize("Message_AdventureContinue_Ingame_Free");
				}
				else
				{
					StrLenth = targetCount <= 0 ? NUtil.Localize("ContinueBattle_Unlimitedness") :
						string.Format("{0} / {1}", count, targetCount);
				}
				
				m_lbContinueCount.text = StrLenth;
			}
		}
	}

	/// <summary>
	/// Loads the boss gauge prefab and pushes it as a dialog under m_GameGuiGroup. The caption and
	/// progress bar are hidden and the drop icon grid is deactivated, but only when the prefab
	/// loads; a null boss does nothing.
	/// </summary>
	public virtual void CreateBossVitalGauge(NPlayer bossPlayer)
	{
		if (bossPlayer == null)
			return;

		// create boss gauge
		GameObject prefab = AssetLoader.LoadAsset<GameObject>("bundle/gui/ingame/NBossVitalGaugePreFab.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
		if (prefab != null)
		{
			// Goes through sm_Instance rather than this, so it requires the singleton to be set;
			// NGameManager.sm_GameManager is not checked here.
			GameObject obj = NGameManager.sm_GameManager.PushDialog(sm_Instance.m_GameGuiGroup, prefab);
			if (obj != null)
			{
				m_BossVitalGauge = obj.GetComponent<NVitalGauge>();
				if (m_BossVitalGauge != null)
					m_BossVitalGauge.SetAttachPlayer(bossPlayer);
				
				obj.transform.localPosition = Vector3.zero;
				
				UIWidget widget = obj.GetComponent<UIWidget>();
				if (widget != null)
				{
					// Anchors the gauge widget to the root of the UI camera's hierarchy so that it
					// lays out against the screen rather than the HUD group it was pushed under.
					widget.SetAnchor(NGUITools.GetRoot(NGameManager.sm_GameManager.m_UiCam).transform);
				}
			}

			// ShowGameProgress(false) also activates m_objTime, so the timer takes the progress
			// bar's place while the boss gauge is up.
			ShowStageName(false);
			ShowGameProgress(false);

			if (m_Grid_DropIcon != null)
				m_Grid_DropIcon.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Destroys the gauge object and drops the reference so IsBossVitalGauge turns false, and shows
	/// the drop icon grid again. The caption and progress bar stay as CreateBossVitalGauge left
	/// them.
	/// </summary>
	public virtual void ClaerBossVitalGaugeObj()
	{
		if (m_BossVitalGauge != null)
		{
			Destroy(m_BossVitalGauge.gameObject);
			m_BossVitalGauge = null;

			// drop icon
			if (m_Grid_DropIcon != null)
				m_Grid_DropIcon.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Enables every TweenAlpha on this object that is currently disabled; tweens that are already
	/// running are left to continue from where they are.
	/// </summary>
	public void FadeOutAfterDestroy()
	{
        TweenAlpha[] components = GetComponents<TweenAlpha>();
        foreach (TweenAlpha un in components)
        {
            if (un.enabled)
                continue;

            un.enabled = true;
        }
	}

	//처음 Scene 시작시 게임컨텐츠를 불러오고 설정후 진행함으로 읽어들인 Scene생성 데이터를 보고 표시해줌
	public void InitDeckInfoGuiAllPlayer()
	{
		// Every card is hidden first, so a card whose slot has no player stays hidden after this
		// pass.
		if (m_DeckInfoGuiList == null)
			return;

		for (int index = 0; index < m_DeckInfoGuiList.Length; index++)
		{
			NDeckInfoGui guiTemp = m_DeckInfoGuiList[index];
			if (guiTemp != null)
				guiTemp.gameObject.SetActive(false);
		}
		
		// Reads NDeckManager.sm_Instance directly, so this must run after the deck manager exists.
		// Players without a player object are skipped.
		for (int index = 0; index < NDeckManager.sm_Instance.m_PlayerList.Count; index++)
		{
			NPlayerStateInfo playerState = NDeckManager.sm_Instance.m_PlayerList[index];
			if (playerState == null || playerState.m_Player == null)
				continue;

			NDeckInfoGui deckInfoGui = null;

			// 지휘관을 제외합니다.
			int Slot = playerState.m_DeckSlot - 1;
			// Deck slot 1 maps to card index 0, and slot 3 to index 2. Slot 0 gives -1 and is
			// skipped, as are slots past the end of the list; two players with the same slot end
			// with the later one on the card.
			if (Slot >= 0 && Slot < m_DeckInfoGuiList.Length)
				deckInfoGui = m_DeckInfoGuiList[Slot];
			
			if (deckInfoGui != null)
			{
				deckInfoGui.InitDeckInfoGui(playerState.m_Player);
				deckInfoGui.gameObject.SetActive(true);
			}
		}

		// Forces the grid to relayout now that the set of active cards has changed, so the hidden
		// ones leave no gaps.
		if (m_GridDeckInfo)
		{
			m_GridDeckInfo.repositionNow = true;
			m_GridDeckInfo.Reposition();
		}
	}

	/// <summary>
	/// Only the first card attached to the given player is changed; the loop stops after that
	/// match.
	/// </summary>
	public void EnableSkillGui(NPlayer nPlayer, bool enableFalg)
	{
		foreach(NDeckInfoGui deckInfoGui in m_DeckInfoGuiList)
		{
			if(deckInfoGui == null)
				continue;

			if(deckInfoGui.AttachPlayer == nPlayer )
			{
				deckInfoGui.EnableSkillGui( enableFalg );
				break;
			}
		}
	}

	#region UPDATE_DATA
    /// <summary>
    /// Seconds left before Update hides the ultimate skip button; 0 means no countdown is running.
    /// </summary>
    private float m_UltiSkipObjOffTime = 0.0f;
	/// <summary>
	/// The state last requested from ShowBtnUltiSkipObj, used to ignore repeated requests for the
	/// same state.
	/// </summary>
	private bool m_bUltSKip = false;
    /// <summary>
    /// Fixed wave total for Invade (3) and GuildWar (1), written in Start and read by Update.
    /// </summary>
    private int m_MaxWaveIdx = 0;

	protected bool m_AiUserLock = false;
	protected bool m_AiEnemyLock = false;
	protected bool m_AiBaseLock = false;

	public bool AiUserLock
	{
		get { return m_AiUserLock; }
		set { m_AiUserLock = value; }
	}

	public bool AiEnemyLock
	{
		get { return m_AiEnemyLock; }
		set { m_AiEnemyLock = value; }
	}

	public bool AiBaseLock
	{
		get { return m_AiBaseLock; }
		set { m_AiBaseLock = value; }
	}

    /// <summary>
    /// Starts or replaces the countdown that Update uses to hide the skip button; a value of 0 or
    /// less stops it.
    /// </summary>
    public void SetBtnUltiSkipObjOffTime(float offTime)
    {
        m_UltiSkipObjOffTime = offTime;
    }

	/// <summary>
	/// Changes nothing when the requested state already matches m_bUltSKip. Otherwise it activates
	/// the button and restarts its alpha tween from the beginning.
	/// </summary>
	public void ShowBtnUltiSkipObj(bool show)
	{
		if (m_BtnUltiSkipObj != null && m_bUltSKip != show)
		{
			if (m_BtnUltiSkipObj.activeSelf == false)
			{
				m_BtnUltiSkipObj.SetActive(true);
			}

			m_bUltSKip = show;
			
			TweenAlpha gui = m_BtnUltiSkipObj.GetComponent<TweenAlpha>();
			if (gui != null)
			{
				// Showing fades from 0 to 1 and hiding fades from 1 to 0; hiding leaves the object
				// active but transparent.
				gui.from = show ? 0f : 1f;
				gui.to = show ? 1f : 0f;
				gui.tweenFactor = 0f;
				gui.enabled = true;
			}
		}
	}

	/// <summary>
	/// Runs every frame: eases the progress bar toward the current wave ratio, then ticks the skip
	/// button countdown.
	/// </summary>
	protected virtual void Update()
	{
		// game progress
		if (m_GameProgress != null)
		{
			int total = 0;
			int current = 0;

			if ( (NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData != null
				&& NStageInstance.sm_Instance.TryGameData.TryStageData != null) )
			{
				// DeathTemple uses the survival wave constant, Invade and GuildWar the count fixed
				// in Start, and all other modes the stage's spawn wave count.
				switch(NStageInstance.sm_Instance.TryGameData.TryStageData.m_GameMode)
				{
					case NGameMode.DeathTemple:
						total = NConstantsCS.Survival.MaxSuvivalWave;
						break;

					case NGameMode.Invade:
					case NGameMode.GuildWar:
						total = m_MaxWaveIdx;
						break;

					default:
						total = NStageInstance.sm_Instance.TryGameData.TryStageData.m_SpawnWaveTroopList.Count;
						break;
				}
			}

			if (NEnemyManager.sm_Instance != null)
			{
				// The enemy wave index is zero-based, so adding one makes the first wave count as
				// progress 1 / total.
				current = NEnemyManager.sm_Instance.m_WaveIndex + 1;
			}
			
			if (current > 0 && total > 0)
			{
				// Ratios above one are capped; for example wave 6 of 5 still fills the bar to 1.
				float progress = (float)current / (float)total;
				if (progress > 1f)
				{
					progress = 1f;
				}


				// The bar moves at most 0.2 of its length per second; at 60 frames per second that
				// is about 0.0033 per frame, so a rise from 0 to 0.5 takes about 2.5 seconds.
				float spdFactor = Time.deltaTime * 0.2F;
				
				// When the step would pass the target, the value snaps to it, and a target below
				// the current value is also reached at once because the sum already exceeds it.
				if (m_GameProgress.value + spdFactor > progress)
				{
					m_GameProgress.value = progress;
				}
				else
				{
					m_GameProgress.value += spdFactor;
				}
			}
		}

		// The countdown ends early when no ultimate is playing any more, so the button hides at
		// whichever comes first.
		if (m_UltiSkipObjOffTime > 0f)
		{
			m_UltiSkipObjOffTime -= Time.deltaTime;
            if (m_UltiSkipObjOffTime <= 0f || NGameManager.sm_GameManager.IsUltimatePlaying() == false)
            {
                m_UltiSkipObjOffTime = 0f;
				ShowBtnUltiSkipObj(false);
            }
		}
	}
	#endregion

	/// <summary>
	/// 스킵 메시지 박스
	/// </summary>
	public void OnClick_UltimateSkip()
	{
		// Asks for confirmation first; the Yes delegate refers to DoUltimateSkip by its name
		// string, so renaming that method needs this string changed too.
		NMessageBoxYesNo.OpenMessageBoxYesNo( NUtil.Localize("Message_InGame_Do_Skip_UltimateSkill"),
		                                     new NEventDelegate(this, "DoUltimateSkip"), null);
	}

	/// <summary>
	/// Sets the global skip flag every time. When no ultimate acceleration is running, it also
	/// speeds time up for the rest of the playing ultimate's main cutscene and hides the skip
	/// button.
	/// </summary>
	public void DoUltimateSkip()
	{
		NConfigManager.OnSkipUltimate = true;

		// 궁극기 가속이 돌아가는 중이 아니라면
		if (NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.HiperAccelerationTime == 0f)
		{
			NPlayer player = NGameManager.sm_GameManager.FindUseUltimateSkillPlayer();

			if (player != null)
			{
				CinemaDirector.Cutscene cutScene = player.m_CineHandle.GetMainCutScene();
				if (cutScene != null)
				{
					// The acceleration lasts for the cutscene time still left; with a Duration of
					// 8 and a RunningTime of 3 it is set to 5 seconds, and the time scale is
					// raised by AddUltiAcceleration.
					NGameManager.sm_GameManager.HiperAccelerationTime = (cutScene.Duration - cutScene.RunningTime);
					NSession.TimeScale += NConstantsCS.GameSetting.AddUltiAcceleration;
					
					ShowBtnUltiSkipObj(false);
				}
			}
		}
	}

	/// <summary>
	/// Flips the stored acceleration option, then refreshes the indicator sprite from that option.
	/// </summary>
	public void OnClick_X2()
	{
        if (NGameOption.sm_Instance != null )
        {
            NGameOption.sm_Instance.Acceleration = !NGameOption.sm_Instance.Acceleration;
        }

        UpdateAccToggle();
	}

	public void OnClick_Repeat()
	{
		if(NGameManager.sm_GameManager)
		{
			// The confirmation opens only when a game manager exists; on Yes, EndAdventureContinue
			// is called by name.
			NMessageBoxYesNo.OpenMessageBoxYesNo( NUtil.Localize("Message_Adventure_OffContinue"),
			                                     new NEventDelegate(this, "EndAdventureContinue"), null);
		}
	}

	public void EndAdventureContinue()
	{
		if(m_BtnRepeat)
		{
			m_BtnRepeat.SetActive(false);
		}

		if(NRepeatGameInven.sm_Instance)
		{
			// Hides the repeat button and registers a RepeatCancle stop option with
			// NRepeatGameInven.
			NRepeatGameInven.sm_Instance.AddStopOption(NRepeatGameInven.RepeatStopOption.StopOption.RepeatCancle, 1, 1, string.Empty);
		}
	}

	/// <summary>
	/// Flips the stored auto-skill option, then shows or hides the auto-skill indicator to match.
	/// </summary>
	public virtual void OnClick_AutoSkill()
	{
        if (NGameOption.sm_Instance)
        {
            NGameOption.sm_Instance.AutoSkill = !NGameOption.sm_Instance.AutoSkill;
        }

        UpdateAutoToggle();
	}
    
    /// <summary>
    /// The sprite is not touched while a cutscene plays, so it can stay out of date until the next
    /// call after the cutscene.
    /// </summary>
    public virtual void UpdateAccToggle()
    {
		if(NGameOption.sm_Instance == null || NGameManager.sm_GameManager == null)
		{
			return;
		}

		//시네마틱 중이면 Update 하지 않는다.
		if(NCutSceneDirector.sm_Instance != null && NCutSceneDirector.sm_Instance.IsPlaying())
		{
			return;
		}

		bool accel = false;
		if(NGameOption.sm_Instance != null)
		{
			accel = NGameOption.sm_Instance.Acceleration;
		}

        if (m_SpriteAcc)
        {
            m_SpriteAcc.gameObject.SetActive(accel);
        }
    }
    
    /// <summary>
    /// Unlike UpdateAccToggle, this runs during cutscenes, and it hides the sprite when no option
    /// instance exists.
    /// </summary>
    public virtual void UpdateAutoToggle()
    {
		bool autoFlag = false;
		if(NGameOption.sm_Instance != null)
		{
			autoFlag = NGameOption.sm_Instance.AutoSkill;
		}
        if (m_SpriteAutoSkill)
        {
            m_SpriteAutoSkill.gameObject.SetActive(autoFlag);
        }
    }

	/// <summary>
	/// Acts as a toggle: if the pause dialog is already open it is closed; otherwise opening is
	/// deferred to OpenGamePauseDlgCo.
	/// </summary>
	public void OnClick_GamePause()
	{
		if (NGameManager.sm_GameManager != null && m_GamePauseDlgPrefab != null)
		{
			if (NGamePauseDlg.sm_Instance != null)
			{
				NGamePauseDlg.sm_Instance.OnClick_Close();
			}
			else
			{
                // 마지막 로딩이 완료 될 때까지는 아무일도 하지 않습니다.
                if( NGameManager.sm_GameManager.GetGameMode() == NGameMode.Challenge || NGameManager.sm_GameManager.GetGameMode() == NGameMode.PvPFriend )
                {
                    // In Challenge and PvPFriend modes the click is ignored until the game state
                    // reaches NGameState_BattleBegin.
                    if( NGameManager.sm_GameManager.GetGameState() < NGameState.NGameState_BattleBegin)
                    {
                        return;
                    }
                }

				if (m_OpenProcGamePauseDlg == false)
				{
					m_OpenProcGamePauseDlg = true;
					StartCoroutine(OpenGamePauseDlgCo());
				}
			}

		}
	}

	/// <summary>
	/// Checks MonopolyTime at the end of each frame and pushes the pause dialog only once it is no
	/// longer positive, then allows another open request.
	/// </summary>
	IEnumerator OpenGamePauseDlgCo()
	{
		while (NGameManager.sm_GameManager.MonopolyTime > 0)
		{
			yield return new WaitForEndOfFrame();
		}
			
		NGameManager.sm_GameManager.PushDialog(m_GamePauseDlgPrefab);

		m_OpenProcGamePauseDlg = false;
	}

    public virtual void OnClick_OpenAbilityInfo()
    {
		// Pushes the ability dialog only when none is open, so repeated clicks do not stack
		// copies.
		if( NPanelDeckAbilityGuiDlg.sm_Instance == null )
		{
			NGameManager.sm_GameManager.PushDialog( "bundle/gui/practice/NPanelDeckAbilityGuiDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
    }

    public virtual void OnClick_ClearWave()
    {
    }

	/// <summary>
	/// Destroy only takes effect later in the frame, so children are first queued for destruction
	/// and then detached, which makes childCount read 0 at once.
	/// </summary>
	public void ClearGameGui()
	{
		if (m_GameStepGroup == null)
		{
			Debug.Log("NSceneGameRootGui::ClearGameGui::m_GameStepGroup is null.");
			return;
		}
		
		for(int i = 0; i < m_GameStepGroup.transform.childCount; i++)
		{
			Destroy(m_GameStepGroup.transform.GetChild(i).gameObject);
		}
		
		// Without this detach, a panel added right after the clear, as in SetGameGui, would sit
		// beside the dying children until the frame ends.
		m_GameStepGroup.transform.DetachChildren();
	}

	/// <summary>
	/// Appends the prefab as a new child of m_GameStepGroup without removing existing panels, and
	/// refreshes its text when it has an NPanelGuiBase.
	/// </summary>
	public GameObject AddGameGui(GameObject guiRes)
	{
		if (guiRes == null)
		{
			Debug.Log("NSceneGameRootGui::AddGameGui::guiRes is null.");
			return null;
		}

		if (m_GameStepGroup == null)
		{
			Debug.Log("NSceneGameRootGui::AddGameGui::m_GameStepGroup is null.");
			return null;
		}
		
		GameObject objGui = NGuiBase.AddChild(m_GameStepGroup, guiRes);
		if(objGui != null)
		{
			NPanelGuiBase panelGui = objGui.GetComponent<NPanelGuiBase>();

			if(panelGui != null)
			{
				panelGui.UpdatePanelGuiText();
			}
		}
		
		return objGui;
	}

	/// <summary>
	/// Clears the step group before the input checks, so a null prefab still removes the current
	/// panels and returns null.
	/// </summary>
	public GameObject SetGameGui(GameObject guiRes)
	{
		ClearGameGui();

		if (guiRes == null)
		{
			Debug.Log("NSceneGameRootGui::SetGameGui::guiRes is null.");
			return null;
		}

		if (m_GameStepGroup == null)
		{
			Debug.Log("NSceneGameRootGui::SetGameGui::m_GameStepGroup is null.");
			return null;
		}

		GameObject objGui = NGuiBase.AddChild(m_GameStepGroup, guiRes);
		if(objGui != null)
		{
			NPanelGuiBase panelGui = objGui.GetComponent<NPanelGuiBase>();
			
			if(panelGui != null)
			{
				panelGui.UpdatePanelGuiText();
			}
		}

		return objGui;
	}

	/// <summary>
	/// Loads the prefab from the given asset path and appends it; unlike the GameObject overload,
	/// the new panel's text is not refreshed here.
	/// </summary>
	public GameObject AddGameGui(string guiRes)
	{
		GameObject gui 	= AssetLoader.LoadAsset<GameObject>( guiRes, true, GameLoad.CachingType.Mortality_LoadStep );
		if( gui == null ){

			Debug.Log( "not exist " + guiRes );
		}

		if (gui == null)
		{
			Debug.Log("NSceneGameRootGui::AddGameGui::guiRes is null.");
			return null;
		}

		if (m_GameStepGroup == null)
		{
			Debug.Log("NSceneGameRootGui::AddGameGui::m_GameStepGroup is null.");
			return null;
		}

		return NGuiBase.AddChild(m_GameStepGroup, gui);
	}

	public virtual void OnNotify_GameState(NGameState gameState)
	{
	}
	#endregion

	#region GUI
	#region ACTIVE
	/// <summary>
	/// The progress bar and m_objTime are shown alternately: hiding the progress shows the timer,
	/// and showing it hides the timer.
	/// </summary>
	public void ShowGameProgress(bool show)
	{
		if (m_GameProgress != null)
		{
			m_GameProgress.gameObject.SetActive(show);
		}
		
		if(m_objTime)
		{
			m_objTime.SetActive(!show);
		}
	}

	public void ShowStageName(bool show)
	{
		if (m_StageName != null)
		{
			m_StageName.gameObject.SetActive(show);
		}
	}
	
	/// <summary>
	/// Forwards the request to both the player and the enemy deck managers, skipping whichever is
	/// absent.
	/// </summary>
	public void ShowDeckGauge(bool show)
	{
		if (NDeckManager.sm_Instance != null)
			NDeckManager.sm_Instance.ShowDeckGauge(show);
		
		if (NEnemyManager.sm_Instance != null)
			NEnemyManager.sm_Instance.ShowDeckGauge(show);
	}

    public void ShowGameGuiGroup(bool show)
    {
        if(m_GameGuiGroup != null)
            m_GameGuiGroup.SetActive(show);
    }
    
	public void ShowGameDragTacticalGroup(bool show)
	{
		if(m_GameDragTacticalGroup != null)
			m_GameDragTacticalGroup.SetActive(show);
	}

	public void ShowAccBtn(bool show)
	{
		if (m_BtnAccObj != null )
        {
            m_BtnAccObj.SetActive(show);
        }
	}

    public void ShowAutoBtn(bool show)
	{
		if (m_BtnAutoObj != null )
        {
            m_BtnAutoObj.SetActive(show);
        }
	}

	/// <summary>
	/// Repeated calls with the same value are ignored. Otherwise the frame fades to the requested
	/// alpha; hiding leaves the frame active at alpha 0.
	/// </summary>
	public void ShowDeckInfo(bool show)
	{
		if (m_ShowDeckInfoFrame == show)
			return;
		
		m_ShowDeckInfoFrame = show;
		
		if (m_DeckInfoFrame != null)
		{
			if (m_DeckInfoFrame.activeSelf == false && m_ShowGameGui)
			{
				m_DeckInfoFrame.SetActive(true);
			}
			
			UIWidget widget = m_DeckInfoFrame.GetComponent<UIWidget>();
			
			TweenAlpha gui = m_DeckInfoFrame.GetComponent<TweenAlpha>();
			if (gui != null)
			{
				if (show)
				{
					// The tween starts from the widget's current alpha, so a reversal in the
					// middle of a fade continues smoothly instead of jumping.
					gui.from = widget.color.a;
					gui.to = 1f;
				}
				else
				{
					gui.from = widget.color.a;
					gui.to = 0f;
				}
				
				gui.tweenFactor = 0f;
				gui.enabled = true;
			}
		}
	}

	public void ShowDeckUltimateSkill(bool show)
	{
		if (m_DeckInfoGuiList != null)
		{
			foreach(NDeckInfoGui deckInfoGui in m_DeckInfoGuiList)
			{
				if(deckInfoGui != null)
					deckInfoGui.ShowUltimateSkill(show);
			}
		}			
	}
	
	/// <summary>
	/// Works in the same way as ShowDeckInfo, with its own state flag, so the two frames can be
	/// shown and hidden separately.
	/// </summary>
	public void ShowTactical(bool show)
	{
		if (m_ShowTacticalFrame == show)
			return;
		
		m_ShowTacticalFrame = show;
		
		if (m_TacticalFrame != null)
		{
			if (m_TacticalFrame.activeSelf == false && m_ShowGameGui)
			{
				m_TacticalFrame.SetActive(true);
			}
			
			UIWidget widget = m_TacticalFrame.GetComponent<UIWidget>();
			
			TweenAlpha gui = m_TacticalFrame.GetComponent<TweenAlpha>();
			if (gui != null)
			{
				if (show)
				{
					gui.from = widget.color.a;
					gui.to = 1f;
				}
				else
				{
					gui.from = widget.color.a;
					gui.to = 0f;
				}
				
				gui.tweenFactor = 0f;
				gui.enabled = true;
			}
		}
	}

	/// <summary>
	/// Scales the given player's card toward m_ZoomInScale with its selection frame on, and every
	/// other card toward m_ZoomOutScale with the frame off; each tween starts from the card's
	/// current scale.
	/// </summary>
	public void ZoomDeckInfo(NPlayer nPlayer)
	{
		if (m_DeckInfoGuiList == null)
			return;
		
		foreach(NDeckInfoGui deckInfoGui in m_DeckInfoGuiList)
		{
			if(deckInfoGui == null)
				continue;
			
			TweenScale gui = deckInfoGui.GetComponent<TweenScale>();
			if (gui != null)
			{
				if (nPlayer == deckInfoGui.AttachPlayer)
				{
					gui.from = deckInfoGui.transform.localScale;
					gui.to = new Vector3(m_ZoomInScale, m_ZoomInScale, m_ZoomInScale);

					deckInfoGui.ShowSelectFrame(true);
				}
				else
				{
					gui.from = deckInfoGui.transform.localScale;
					gui.to = new Vector3(m_ZoomOutScale, m_ZoomOutScale, m_ZoomOutScale);

					deckInfoGui.ShowSelectFrame(false);
				}

				gui.tweenFactor = 0f;
				gui.enabled = true;
			}
		}
	}

	/// <summary>
	/// Turns off every selection frame and tweens each card from its current scale back to 1.
	/// </summary>
	public void UnZoomDeckInfo()
	{
		if (m_DeckInfoGuiList == null)
			return;
		
		foreach(NDeckInfoGui deckInfoGui in m_DeckInfoGuiList)
		{
			if(deckInfoGui == null)
				continue;

            deckInfoGui.ShowSelectFrame(false);

			TweenScale gui = deckInfoGui.GetComponent<TweenScale>();
			if (gui != null)
			{
				gui.from = deckInfoGui.transform.localScale;
				gui.to = Vector3.one;
				gui.tweenFactor = 0f;
				gui.enabled = true;
			}
		}
	}

	/// <summary>
	/// Returns the first card attached to the player, or null when none matches or the list is
	/// missing.
	/// </summary>
	public NDeckInfoGui FindDeckInfoGui(NPlayer nPlayer)
	{
		if (m_DeckInfoGuiList == null)
			return null;
		
		foreach(NDeckInfoGui deckInfoGui in m_DeckInfoGuiList)
		{
			if(deckInfoGui != null)
			{
				if(deckInfoGui.AttachPlayer == nPlayer)
					return deckInfoGui;
			}
		}
		
		return null;
	}

	/// <summary>
	/// The first call creates the chat window and starts its update coroutine; later calls
	/// reactivate the existing window and start the coroutine again.
	/// </summary>
	public virtual void OpenChatDlg()
	{
		//게임이 시작되기 전에 Enable되면 Queue에 Packet들이 RealtimeQueue에 쌓여 채팅oSend 되므로
		//필요할때만 호출하도록 변경한다.

		if (!NGameChatGui.sm_NGameChatGui)
		{
			//만든다.
			GameObject chatDlgObj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/chat/NChatWindowV3PreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
			if (chatDlgObj != null)
			{
				NGameChatGui chatGui = chatDlgObj.GetComponent<NGameChatGui>();
				if (chatGui != null)
				{
					// The coroutine runs on the chat component itself, so it stops when that
					// window is deactivated or destroyed.
					chatGui.StartCoroutine(chatGui.UpdateChatGuiCo());
				}
			}
		}
		else
		{
			//껐다 켠다
			if (NGameChatGui.sm_NGameChatGui.gameObject != null)
			{
				NGameChatGui.sm_NGameChatGui.gameObject.SetActive(true);
				NGameChatGui.sm_NGameChatGui.StartCoroutine(NGameChatGui.sm_NGameChatGui.UpdateChatGuiCo());
			}
		}
	}

	/// <summary>
	/// Reacts to the tactical toggle: turning it on enters tactical mode, turning it off closes the
	/// tactical system if it is open; nothing happens without both the toggle and
	/// NTacticalSystemGui.
	/// </summary>
	public void OnToggle_Tactical()
	{
		if (m_TgTactical != null && NTacticalSystemGui.sm_Instance != null)
		{
			if (m_TgTactical.value)
			{
				// While the intro camera path is still playing, the command is refused with a game
				// log message and the toggle is turned back off.
				if (NRealTurnGameManager.sm_RtInstance != null && NRealTurnGameManager.sm_RtInstance.m_CamIntroPath != null)
				{
					CameraPathAnimator cam = NRealTurnGameManager.sm_RtInstance.m_CamIntroPath.GetComponent<CameraPathAnimator>();
					if (cam != null
						&& cam.isPlaying == true)
					{
						NGameManager.sm_GameManager.AddGameLog(NUtil.Localize("Label_Ingame_Command_Mission"));
						
						m_TgTactical.value = false;
						return;
					}
				}
				
				bool enoughBP = true;
				
				
				if (!enoughBP)
				{
					if (NGameManager.sm_GameManager != null)
					{
						NGameManager.sm_GameManager.AddGameLog(NUtil.Localize("Label_Ingame_Command_Fail"));
					}

					if( NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem())
					{
						NTacticalSystemGui.sm_Instance.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_None);
					}
					m_TgTactical.Set(false, false);
					return;
				}
				else
				{
					// The tactical system switches mode with no target position.
					NTacticalSystemGui.sm_Instance.SwitchTacticalMode(Vector3.zero);
				}
			}
			else
			{
				if( NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem())
				{
					NTacticalSystemGui.sm_Instance.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_None);
				}
			}

			// GameView 전용 UI 표시 여부 결정.

			if(NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.GetGameMode() == NGameMode.GameView)
			{
				// In GameView mode the top HUD is hidden while the tactical toggle is on and shown
				// again when it is off.
				ShowGameTopGui(!m_TgTactical.value);
			}
		}
	}

	/// <summary>
	/// Fades out both frames at once, then waits showUpTime seconds before trying to bring them
	/// back.
	/// </summary>
	public void GameDeckInfoHideUp(float showUpTime)
	{
		ShowDeckInfo(false);
		ShowTactical(false);

		StartCoroutine(GameDeckInfoHideUpCo(showUpTime));
	}

	IEnumerator GameDeckInfoHideUpCo(float showUpTime)
	{
		if (showUpTime > 0f)
		{
			yield return new WaitForSeconds(showUpTime);
		}

		// The frames return only if the game is in NGameState_BattleBegin when the wait ends; in
		// any other state they stay hidden.
		if (NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin)
		{
			ShowDeckInfo(true);
			ShowTactical(true);
		}
	}
	#endregion

	// 선택된 타임 설정
	public virtual void SetTime(float fTime)
	{
		// Formats seconds as mm:ss using only the minute and second parts of the TimeSpan; 125.7
		// gives "02:05", and 3725 also gives "02:05" because the hour is dropped.
		double sec = (double)fTime;
		TimeSpan time = TimeSpan.FromSeconds(sec);
		string str = string.Format("{0}:{1}", time.Minutes.ToString("00"), time.Seconds.ToString("00"));

		if(m_lbTime)
			m_lbTime.text = str;
	}

	/// <summary>
	/// Sets the step group, main group, both frames and every player and enemy vital gauge active
	/// or inactive at once; this bypasses the fades and state flags of ShowDeckInfo and
	/// ShowTactical.
	/// </summary>
	public void ShowGameAllGui(bool show)
	{
		if (sm_Instance != null)
		{
			if(m_GameStepGroup)
				m_GameStepGroup.SetActive(show);
			
			if(m_GameGuiGroup)
				m_GameGuiGroup.SetActive(show);
			
			
			if(m_TacticalFrame)
				m_TacticalFrame.SetActive(show);
			
			if(m_DeckInfoFrame)
				m_DeckInfoFrame.SetActive(show);
			
			// The reference is also set to null so later checks do not see the destroyed instance.
			if( !show && NWavePurposeGui.sm_Instance != null )	// 강력한 적 발견 숨기기.
			{
				GameObject.Destroy(NWavePurposeGui.sm_Instance);
				NWavePurposeGui.sm_Instance = null;
			}
			
			// 체력바
			if (NDeckManager.sm_Instance != null)
			{
				foreach(NPlayerStateInfo playerState in NDeckManager.sm_Instance.m_PlayerList)
				{
					if (playerState.m_VitalGauge != null)
						playerState.m_VitalGauge.gameObject.SetActive(show);
				}
			}
			
			if (NEnemyManager.sm_Instance != null)
			{
				foreach(NPlayerStateInfo playerState in NEnemyManager.sm_Instance.m_PlayerList)
				{
					if (playerState.m_VitalGauge != null)
						playerState.m_VitalGauge.gameObject.SetActive(show);
				}
			}
		}
	}

	/// <summary>
	/// Like ShowGameAllGui but works on the right-hand group instead of the main group and leaves
	/// the tactical frame alone.
	/// </summary>
	public void ShowGameTopGui(bool show)
	{
		if (sm_Instance != null)
		{
			if(m_GameGuiGroupRight)
				m_GameStepGroup.SetActive(show);

			if(m_GameGuiGroupRight)
				m_GameGuiGroupRight.SetActive(show);

			if(m_DeckInfoFrame)
				m_DeckInfoFrame.SetActive(show);

			if( !show && NWavePurposeGui.sm_Instance != null )	// 강력한 적 발견 숨기기.
			{
				GameObject.Destroy(NWavePurposeGui.sm_Instance);
				NWavePurposeGui.sm_Instance = null;
			}
			
			// 체력바
			if (NDeckManager.sm_Instance != null)
			{
				foreach(NPlayerStateInfo playerState in NDeckManager.sm_Instance.m_PlayerList)
				{
					if (playerState.m_VitalGauge != null)
						playerState.m_VitalGauge.gameObject.SetActive(show);
				}
			}
			
			if (NEnemyManager.sm_Instance != null)
			{
				foreach(NPlayerStateInfo playerState in NEnemyManager.sm_Instance.m_PlayerList)
				{
					if (playerState.m_VitalGauge != null)
						playerState.m_VitalGauge.gameObject.SetActive(show);
				}
			}
		}
	}

	/// <summary>
	/// Enables every disabled icon in the grid whose sprite matches the name for this drop type;
	/// icons that are already enabled are not touched.
	/// </summary>
	public void ShowDropIcon(NPlayerStateInfo.NDeathSpawnType deathSpawnType, bool show)
	{
		if (m_Grid_DropIcon != null)
		{
			// The drop type value minus one is the index into m_DropIconNameList, with a floor of
			// 0; a value of 3 gives index 2, and a value of 0 also gives 0.
			int dropIndex = Mathf.Clamp((int)deathSpawnType - 1, 0, (int)deathSpawnType);
			
			// 드롭 아이콘 나타내기
			for (int index = 0; index < m_Grid_DropIcon.transform.childCount; index++)
			{
				UISprite iconTemp = m_Grid_DropIcon.transform.GetChild(index).GetComponent<UISprite>();
				if (iconTemp != null
					&& iconTemp.spriteName == m_DropIconNameList[dropIndex]
					&& iconTemp.enabled == false)
				{
					iconTemp.enabled = true;
					iconTemp.MakePixelPerfect();
				}
			}
		}
	}

	/// <summary>
	/// After an optional delay, adds a hidden icon for the drop to the grid and launches a
	/// projectile under the UI camera. It flies from the spawn object's screen position to that
	/// icon; the icon stays disabled until ShowDropIcon enables it.
	/// </summary>
	public IEnumerator SpawnDropGuiCo(float waitTime, GameObject spawnObj, NPlayerStateInfo.NDeathSpawnType deathSpawnType)
	{
		if (waitTime > 0f)
		{
			yield return new WaitForSeconds(waitTime);
		}
		
		GameObject uiCamObj = NGameManager.sm_GameManager.UI_Cam;
		
		// projectile
		GameObject projectileGuiPrefab = null;
		NProjectileGui projectileGui = null;

		// All five listed drop types load the same projectile prefab; any other drop type leaves
		// it null, and no icon or projectile is made.
		switch (deathSpawnType)
		{
			case NPlayerStateInfo.NDeathSpawnType.Gold:
				projectileGuiPrefab = AssetLoader.LoadAsset<GameObject>("bundle/gui/ingame/projGui_Gold.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
				break;

			case NPlayerStateInfo.NDeathSpawnType.HighCard:
				projectileGuiPrefab = AssetLoader.LoadAsset<GameObject>("bundle/gui/ingame/projGui_Gold.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
				break;

			case NPlayerStateInfo.NDeathSpawnType.NorCard:
				projectileGuiPrefab = AssetLoader.LoadAsset<GameObject>("bundle/gui/ingame/projGui_Gold.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
				break;

			case NPlayerStateInfo.NDeathSpawnType.HighItem:
				projectileGuiPrefab = AssetLoader.LoadAsset<GameObject>("bundle/gui/ingame/projGui_Gold.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
				break;

			case NPlayerStateInfo.NDeathSpawnType.NorItem:
				projectileGuiPrefab = AssetLoader.LoadAsset<GameObject>("bundle/gui/ingame/projGui_Gold.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
				break;
		}
		
		if (projectileGuiPrefab != null
			&& uiCamObj != null)
		{
			GameObject dropIconTemp = null;
			
			if (m_DropIconNameList != null && m_Grid_DropIcon != null && m_DropIconPrefab != null)
			{
				int dropIndex = Mathf.Clamp((int)deathSpawnType - 1, 0, (int)deathSpawnType);
				// An index past the end of the name list adds no icon, and then no projectile is
				// launched either.
				if (dropIndex < m_DropIconNameList.Length)
				{
					// 개체 설정
					dropIconTemp = NGuiBase.AddChild(m_Grid_DropIcon.gameObject, m_DropIconPrefab);
					if (dropIconTemp != null)
					{
						UISprite icon = dropIconTemp.GetComponent<UISprite>();
						if (icon != null)
						{
							icon.spriteName = m_DropIconNameList[dropIndex];
							icon.enabled = false;
						}
					}
					
					m_Grid_DropIcon.repositionNow = true;
					m_Grid_DropIcon.Reposition();
				}
			}
			
			// The projectile needs the icon's position as its target, so it is only launched when
			// an icon was created.
			if (dropIconTemp != null)
			{
				GameObject spawnedObj = NGuiBase.AddChild(uiCamObj, projectileGuiPrefab);
				if (spawnedObj != null)
				{
					projectileGui = spawnedObj.GetComponent<NProjectileGui>();
				}
				
				if (projectileGui != null)
				{
					// The start point is the spawn object's world position projected to the screen
					// for this GUI's layer.
					projectileGui.Launch(NUtil.GetWorldToSceenPos(spawnObj, gameObject.layer), dropIconTemp.transform.position, deathSpawnType);
				}
			}
		}
		
		yield return null;
	}
	
	#region Mercenary
	
	/// <summary>
	/// 용병 스킬 표시
	/// </summary>
	protected void InitMercenaryObj()
	{
		// The mercenary button is shown only when NMercenaryInven returns mercenary info for this
		// game, and its sprite is taken from that card's atlas and sprite name.
		if(m_BtnMercenaryObj != null)
		{
			NMercenaryInven.NMercenaryInfo mercenaryInfo = null;
			if(NMercenaryInven.sm_Instance != null)
			{
				mercenaryInfo = NMercenaryInven.sm_Instance.GetMercenaryInfoForGame();
			}

			if(m_BtnMercenaryObj != null)
			{
				m_BtnMercenaryObj.SetActive(mercenaryInfo != null ? true : false);
			}

			if(m_SpMercenary != null && mercenaryInfo != null && mercenaryInfo.card != null )
			{
				m_SpMercenary.atlas = mercenaryInfo.card.m_CardData.GetCardAtlas();
				m_SpMercenary.spriteName = mercenaryInfo.card.m_CardData.GetCardSpriteName();
			}
		}
	}
	
	/// <summary>
	/// 용병 스킬 발동
	/// </summary>
	public void OnClick_MercenarySpawn()
	{
		// Spawning is handed to the game manager, which must exist; the button is hidden either
		// way.
		if(NGameManager.sm_GameManager != null)
		{
			NGameManager.sm_GameManager.MercenarySpawn();
		}
		
		if(m_BtnMercenaryObj != null)
		{
			// Within this class only InitMercenaryObj, run from Start, can show the button again,
			// so it can be used once per scene.
			m_BtnMercenaryObj.SetActive(false);
		}
	}
	
	#endregion
	#endregion
}
