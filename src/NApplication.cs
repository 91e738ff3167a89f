/*
 * Routes the Escape key (the Android back button), schedules local notifications for when
 * resources refill, reacts to server status results, and reports platform, country and language
 * codes. Update polls the key and hands it to QuestionAppQuit, which works through a fixed
 * priority: open popups, tutorial and cutscene states, per-stage blocks, the top dialog, and
 * finally a per-stage step back or a quit prompt. PushOption runs both on the back-key path and
 * when the app goes to background, and clears pending local notifications before rescheduling.
 * OnUDWReady is attached to a static event only while the component is enabled, and its dialogs
 * call back into this component by method name. The static helpers read Unity's Application,
 * SystemInfo and Android JNI and touch no instance state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NApplication : MonoBehaviour
{
	/// <summary>
	/// ////////////////////////////Instance//////////////////////////////////////////////
	/// </summary>
	public static NApplication sm_Instance;
	
	public static Vector2 PhoneScreen = Vector2.zero;
	
	/// <summary>
	/// Holds the quit prompt opened on Title or Lobby; QuestionAppQuit destroys it before handling
	/// the next back press.
	/// </summary>
	public GameObject m_AppQuitdlg;
	public static string m_Cookie = string.Empty;
	private static System.IntPtr _XignCodeInst = System.IntPtr.Zero;
	private bool _isDirty = false;
	private bool isPaused = false;

	/// <summary>
	/// Read only by ToCountryCode; its values are upper-case two-letter strings and several
	/// languages share a value. The SystemLanguage.Unknown entry is the fallback for unlisted
	/// languages, so it must stay in the table or ToCountryCode's last line throws
	/// KeyNotFoundException.
	/// </summary>
	private static readonly Dictionary<SystemLanguage, string> COUTRY_CODES = new Dictionary<SystemLanguage, string>
	{
		{ SystemLanguage.Afrikaans, "AF" },
		{ SystemLanguage.Arabic, "SA" },
		{ SystemLanguage.Basque, "US" },
		{ SystemLanguage.Belarusian, "BY" },
		{ SystemLanguage.Bulgarian, "BG" },
		{ SystemLanguage.Catalan, "ES" },
		{ SystemLanguage.Chinese, "CN" },
		{ SystemLanguage.Czech, "CS" },
		{ SystemLanguage.Danish, "DK" },
		{ SystemLanguage.Dutch, "BE" },
		{ SystemLanguage.English, "US" },
		{ SystemLanguage.Estonian, "EE" },
		{ SystemLanguage.Faroese, "FU" },
		{ SystemLanguage.Finnish, "FI" },
		{ SystemLanguage.French, "FR" },
		{ SystemLanguage.German, "DE" },
		{ SystemLanguage.Greek, "JR" },
		{ SystemLanguage.Hebrew, "IL" },
		{ SystemLanguage.Icelandic, "IS" },
		{ SystemLanguage.Indonesian, "ID" },
		{ SystemLanguage.Italian, "IT" },
		{ SystemLanguage.Japanese, "JP" },
		{ SystemLanguage.Korean, "KR" },
		{ SystemLanguage.Latvian, "LV" },
		{ SystemLanguage.Lithuanian, "LT" },
		{ SystemLanguage.Norwegian, "NO" },
		{ SystemLanguage.Polish, "PL" },
		{ SystemLanguage.Portuguese, "PT" },
		{ SystemLanguage.Romanian, "RO" },
		{ SystemLanguage.Russian, "RU" },
		{ SystemLanguage.SerboCroatian, "SP" },
		{ SystemLanguage.Slovak, "SK" },
		{ SystemLanguage.Slovenian, "SI" },
		{ SystemLanguage.Spanish, "ES" },
		{ SystemLanguage.Swedish, "SE" },
		{ SystemLanguage.Thai, "TH" },
		{ SystemLanguage.Turkish, "TR" },
		{ SystemLanguage.Ukrainian, "UA" },
		{ SystemLanguage.Vietnamese, "VN" },
		{ SystemLanguage.ChineseSimplified, "CN" },
		{ SystemLanguage.ChineseTraditional, "CN" },
		{ SystemLanguage.Unknown, "US" },
		{ SystemLanguage.Hungarian, "HU" },
	};

	
	public static System.IntPtr XignCodeInst { get { return System.IntPtr.Zero; } }
	public bool IsDirty { get { return _isDirty; } }
	private DateTime LastUpdateTime { get; set; }
	private DateTime NextUpdateTime { get; set; }

	public void Awake ()
	{

	}

	// Use this for initialization
	void Start ()
	{
		// Keeps the screen from dimming or locking while the app runs, and lowers the priority of
		// asynchronous background loading so those loads take less of each frame.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		
		sm_Instance = this;
	}

	private void OnEnable ()
	{
		// Subscribing here and removing in OnDisable keeps the static event from calling into a
		// disabled or destroyed component.
		NUDWSystemManager.DidOnUDWReady += OnUDWReady;	
	}
	
	private void OnDisable ()
	{
		NUDWSystemManager.DidOnUDWReady -= OnUDWReady;
	}

	protected void OnDestroy ()
	{
		sm_Instance = null;
	}	

	void Update ()
	{
		// The back key is ignored while a session exists and is in the None or Logo stage, or
		// while NSession.IsWait2S is set; with no session at all the key is still handled.
		if (NSession.sm_Session != null) {
			if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_None || NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Logo)
				return;
			
			if (NSession.IsWait2S)
				return;
		}
		
		// A second press while the quit prompt is open closes it instead of running
		// QuestionAppQuit again, so the key toggles the prompt.
		if (Input.GetKeyDown (KeyCode.Escape)) {//뒤로가기
			if (NMessageBoxAppQuit.sm_Instance == null)
				QuestionAppQuit ();
			else
				NMessageBoxAppQuit.sm_Instance.OnClick_Close ();
		}
		
		if (_isDirty == false || isPaused == true)
			return;
		
		DateTime _now = DateTime.Now;
		if (NextUpdateTime <= _now)
		{
			SendRequestSeed(); // 씨앗 요청한다.
		}
	}

	/// <summary>
	/// Static so other classes can quit without a component reference; ApplicationQuit wraps it for
	/// dialogs that need an instance method by name, as OnUDWReady's do.
	/// </summary>
	public static void AppQuit ()
	{
		Application.Quit ();
	}

	public void ApplicationQuit ()
	{
		AppQuit ();
	}

	/// <summary>
	/// Questions the quit popup.
	/// </summary>
	public void QuestionAppQuit ()
	{
		// The back key does nothing while assets are loading or downloading.
		if (AssetLoader.CurrentStep != GameLoad.LoadAndDownloadStep.IDLE)
		{
			return;
		}

		// Branches are tried in priority order and only the first match acts: an open OK box, then
		// tutorial handling, then a cutscene, and only otherwise the general stage handling.
		if (NOkMessageBox.sm_OkMessageBox != null)
		{
			NOkMessageBox _component = NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>();
			if (_component != null)
			{
				_component.OnClick_Close();
			}
		}
		else if (NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying())
		{
			// 튜토리얼 캔슬 처리 완료
			if (NTutoRewardDlg.sm_Instance != null)
			{
				NTutoRewardDlg.sm_Instance.OnClick_Ok();
			}
			else if (NPanelSkipTutorialDlg.sm_Instance != null)
			{
				NPanelSkipTutorialDlg.sm_Instance.OnClick_TutoGo();
			}
			else if (NTutorialManagerGui.sm_Instance.TutoIndex == 45 && NTutorialManagerGui.sm_Instance.TutoStepGui.TutoElementIndex == 9)
			{
				NTutorialManagerGui.sm_Instance.OnClick_PreTutoElement();
			}
			else if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.GetLastTutorialIndex() < 40 && NUserInstance.sm_Instance.GetLastTutorialIndex() >= 10 && NPanelSkipTutorialDlg.sm_Instance != null && NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Game)
			{
				NManagerBase.sm_BaseInstance.PopDialog();
			}
		}
		else if (NSceneCutSceneRootGui.sm_Instance != null)
		{
			// In a cutscene an open yes/no box is answered No first; otherwise a user with no
			// nickname takes OnClick_SkipResist and one with a nickname ends the cut.
			if (NMessageBoxYesNo.sm_Instance != null)
			{
				NMessageBoxYesNo.sm_Instance.OnClick_No();
			}
			else if (string.IsNullOrEmpty(NUserInstance.sm_Instance.BaseInfo.nick_name))
			{
				NSceneCutSceneRootGui.sm_Instance.OnClick_SkipResist();
			}
			else
			{
				NSceneCutSceneRootGui.sm_Instance.OnClick_EndCut();
			}
		}
		else
		{
			// Notifications are rescheduled before anything else on this path, so they are current
			// even if the player then quits from the prompt.
			PushOption();

			// App quit dlg 는 1개만 떠야 하므로 예외
			if (m_AppQuitdlg != null && m_AppQuitdlg.gameObject != null)
			{
				Destroy(m_AppQuitdlg.gameObject);
				m_AppQuitdlg = null;
			}

			// Everything below depends on the session's stage, so without a session only the
			// notification refresh and prompt cleanup happen.
			if (NSession.sm_Session == null)
			{
				return;
			}

			// 현재 열린 다이얼 로그가 있으면 공통적으로 처리 한다.
			if (NManagerBase.sm_BaseInstance != null)
			{
				// Set when the current stage must swallow the key, such as while a presentation
				// cut plays, so no dialog is popped and no stage change is made.
				bool _bDoNotProcess = false;
				bool _bDoProcess = true;

				// 뒤로가기 키로 Dialog를 닫을 수 있는지 검사!, TRUE 닫을 수 있다.
				switch (NSession.sm_Session.CurrentStage)
				{
				case NSceneStage.SceneStage_Regist:
					// On the registration stage the key can only answer an open yes/no box with
					// No; it never pops a dialog or leaves the stage.
					if (NMessageBoxYesNo.sm_Instance != null)
					{
						NMessageBoxYesNo.sm_Instance.OnClick_No();
					}
					_bDoNotProcess = true;
					break;
				case NSceneStage.SceneStage_Item:
				case NSceneStage.SceneStage_Hero:
					if (
						NpanelAwakenItemGui.sm_Instance != null &&
						NpanelAwakenItemGui.sm_Instance.IsPresentCut() == true)
					{
						_bDoNotProcess = true;
					}

					break;
				case NSceneStage.SceneStage_ItemEnhance:
					if (
						NSceneItemEnhanceRootGui.sm_Instance != null &&
						NSceneItemEnhanceRootGui.sm_Instance.IsPresentCut() == true)
					{
						_bDoNotProcess = true;
					}
					break;
				case NSceneStage.SceneStage_ItemMake:
					if (
						NSceneItemMakeRootGuiV3.sm_Instance != null &&
						NSceneItemMakeRootGuiV3.sm_Instance.IsPresentCut() == true)
					{
						_bDoNotProcess = true;
					}
					break;
				case NSceneStage.SceneStage_ComposeDirection:					
					if (
						NHeroComposeDirectionManager.sm_Instance != null &&
						NHeroComposeDirectionManager.sm_Instance.IsScenePresentation == true)
					{
						_bDoNotProcess = true;
					}
					break;
				case NSceneStage.SceneStage_PromotePresent:
					if (
						NPromotePresentManager.sm_Instance != null &&
						NPromotePresentManager.sm_Instance.IsScenePresentation == true)
					{
						_bDoNotProcess = true;
					}
					break;
				case NSceneStage.SceneStage_TranscendPresent:
					if (
						NTranscendPresentManager.sm_Instance != null &&
						NTranscendPresentManager.sm_Instance.IsScenePresentation == true)
					{
						_bDoNotProcess = true;
					}
					break;
				// In game, an open channel or chat window is closed first and the key stops there,
				// before any dialog is popped.
				case NSceneStage.SceneStage_Game:
					/// 채팅창과 채팅 리스트는 게임씬에서만 표시 합니다.
					if (NPanelChannelWindow.sm_Instance != null)
					{
						NPanelChannelWindow.sm_Instance.OnClick_Close();
						return;
					}
					else if (NChatWindowGui.sm_Instance != null)
					{
						NChatWindowGui.sm_Instance.OnClick_Close();
						return;
					}

					/// 하단부터 종료되는 애니메이션 보여준 다음 체인지 스테이지 시켜줌.
					if (NGameRewardDirectGui.sm_Instance != null && NGameManager.sm_GameManager != null &&
						NGameManager.sm_GameManager.m_GameState >= NGameState.NGameState_GameOverWait)
					{
						NGameManager.sm_GameManager.ChangePreStage();
						return;
					}
					break;
				}

				if (_bDoNotProcess == true)
				{
					return;
				}

				// PopDialog closes an open dialog and returns true, which consumes the key; only
				// when nothing was popped does the stage-level step back below run.
				if (_bDoProcess == true && NManagerBase.sm_BaseInstance.PopDialog())
				{
					return;
				}
			}

			// Second pass, with no dialog left to close: each stage steps back to its previous
			// scene, returns to the lobby, opens the quit prompt, or does nothing; stages not
			// listed also do nothing.
			switch (NSession.sm_Session.CurrentStage)
			{
			case NSceneStage.SceneStage_None:
			case NSceneStage.SceneStage_Logo:
				break;
			case NSceneStage.SceneStage_Title:
				// 타이틀 일때 백키, 앱 종료 하겠냐고 물어 보자.
				m_AppQuitdlg = NMessageBoxAppQuit.OpenMessagAppQuit(NUtil.Localize("Message_System_EndGame")).gameObject;
				break;
			case NSceneStage.SceneStage_Lobby:
				if (NSceneLobbyRootGui.sm_Instance)
				{
					NSceneLobbyRootGui.sm_Instance.CloseTgFolder();
				}
				m_AppQuitdlg = NMessageBoxAppQuit.OpenMessagAppQuit(NUtil.Localize("Message_System_EndGame")).gameObject;
				break;
			case NSceneStage.SceneStage_LobbyInvade:
				if (NLobbyManager.sm_Instance)
				{
					NLobbyManager.sm_Instance.InitLobby();
				}
				break;
			case NSceneStage.SceneStage_LobbyVisit:
				if (NLobbyManager.sm_Instance) 
				{
					NLobbyManager.sm_Instance.ChangePreStage();
				}			
				break;
			case NSceneStage.SceneStage_LobbyLoading:
				break;				
			case NSceneStage.SceneStage_Hero:
				// While the no-touch popup is up on the hero stage the key is ignored.
				if (NPopupNoTouchBox.sm_Instance)
					return;
				if (NHeroManager.sm_Instance)
				{
					NHeroManager.sm_Instance.ChangeToPreStage ();
				}
				break;
			case NSceneStage.SceneStage_Detail:		
					if (NDetailManager.sm_Instance)
					{
						NDetailManager.sm_Instance.ChangeToPreSceneStage ();
					}		
				break;
			case NSceneStage.SceneStage_HeroItem:					
					if (NHeroItemManager.sm_Instance)
					{
						NHeroItemManager.sm_Instance.ChangeToPreSceneStage ();
					}
				break;
			case NSceneStage.SceneStage_Enhance:					
					if (NEnhanceManager.sm_Instance)
					{
						NEnhanceManager.sm_Instance.ChangeToPreSceneStage ();
					}
				break;
			case NSceneStage.SceneStage_EnhancePresent:
				break;
			case NSceneStage.SceneStage_RandLevel:			
				break;
			case NSceneStage.SceneStage_RandLevelPresent:
				break;
			case NSceneStage.SceneStage_Compose:
					if (NHeroComposeManager.sm_Instance)
					{
						NHeroComposeManager.sm_Instance.ChangeToPreSceneStage ();
					}
				break;
			case NSceneStage.SceneStage_SpecialCompose:
					if (NHeroSpecialComposeManager.sm_Instance)
					{
						NHeroSpecialComposeManager.sm_Instance.ChangeToPreSceneStage ();
					}
				break;
			case NSceneStage.SceneStage_ComposeDirection:
				if (NHeroComposeDirectionManager.sm_Instance)
				{
					NHeroComposeDirectionManager.sm_Instance.ChangeToPreSceneStage ();
				}
				break;
			case NSceneStage.SceneStage_StructCastle:
				break;
			case NSceneStage.SceneStage_Item:
					if (NItemManager.sm_Instance)
					{
						NItemManager.sm_Instance.ChangeToLobby ();
					}
				break;
			case NSceneStage.SceneStage_ItemTrade:
					if (NItemTradeManager.sm_Instance) 
					{
						NItemTradeManager.sm_Instance.ChangePreStage();
					}
				break;
			case NSceneStage.SceneStage_Rune:
					if (NRuneManager.sm_Instance) 
					{
						NRuneManager.sm_Instance.ChangeToLobby();
					}
				break;
			case NSceneStage.SceneStage_ItemCombine:
					if (NItemCombineManager.sm_Instance)
					{
						NItemCombineManager.sm_Instance.ChangeToPreSceneStage();
					}
				break;
					
			case NSceneStage.SceneStage_ItemCombinePresent:
				break;
			case NSceneStage.SceneStage_ItemMake:
					if (NItemMakeManager.sm_Instance) 
					{
						NItemMakeManager.sm_Instance.ChangeToPreSceneStage();
					}
				break;
			case NSceneStage.SceneStage_ItemEnhance:
					if (NItemEnhanceManager.sm_Instance)
					{
						NItemEnhanceManager.sm_Instance.ChangePreStage();
					}
				break;
			case NSceneStage.SceneStage_ItemEnhancePresent:
				break;
			case NSceneStage.SceneStage_Guild:
					if (NGuildManager.sm_Instance)
					{
						NGuildManager.sm_Instance.ChangeToPreSceneStage();
					}
				break;
			case NSceneStage.SceneStage_GuildBuildPresent:
				break;
			case NSceneStage.SceneStage_Friend:
					if (NFriendManager.sm_Instance)
					{
						NFriendManager.sm_Instance.ChangeToPreSceneStage();
					}
				break;
			case NSceneStage.SceneStage_Achieve:
				break;
			case NSceneStage.SceneStage_Books:
					if (NGameBooksManager.sm_Instance) 
					{
						NGameBooksManager.sm_Instance.ChangeToPreSceneStage();
					}
				break;
			case NSceneStage.SceneStage_BooksDetail:
					if (NBookCharDetailManager.sm_Instance) 
					{
						NBookCharDetailManager.sm_Instance.ChangeToPreSceneStage();
					}
				break;
			case NSceneStage.SceneStage_Promote:
					if (NScenePromoteRootGui.sm_Instance) 
					{
						NScenePromoteRootGui.sm_Instance.OnClick_PreSceneStage();
					}
				break;
			case NSceneStage.SceneStage_PromotePresent:
					if (NPromotePresentManager.sm_Instance) 
					{
						NPromotePresentManager.sm_Instance.ChangeToPreStage();
					}				
				break;
			case NSceneStage.SceneStage_Transcend:
					if (NSceneTranscendRootGui.sm_Instance) 
					{
						NSceneTranscendRootGui.sm_Instance.OnClick_Back();
					}				
				break;
			case NSceneStage.SceneStage_TranscendPresent:
					if (NSceneTranscendPresentRootGui.sm_Instance) 
					{
						NSceneTranscendPresentRootGui.sm_Instance.OnClick_ChangeToPreStage();
					}
				break;
			case NSceneStage.SceneStage_PromoteDetail:
				if (NSceneEvolutionDetailManager.sm_Instance != null)
				{
					NSceneEvolutionDetailManager.sm_Instance.ChangeToPreSceneStage();
				}
				break;
			case NSceneStage.SceneStage_Shop:
					if (NShopManager.sm_Instance) 
					{
						NShopManager.sm_Instance.ChangePreStage();
					}
				break;
			case NSceneStage.SceneStage_SummonShop:
					if (NSummonShopManager.sm_Instance) 
					{
						NSummonShopManager.sm_Instance.ChangePreStage();
					}
				break;
			case NSceneStage.SceneStage_Aventure:
					if (NAdventureManager.sm_Instance) 
					{
						NAdventureManager.sm_Instance.ChangeToLobby();
					}
				break;
			case NSceneStage.SceneStage_AventureLoading:
				break;
			case NSceneStage.SceneStage_Game:
			case NSceneStage.SceneStage_GameView:
					// In play the first UI found wins: end a cutscene, advance the reward
					// direction, advance the reward panel, leave after game over, back out of the
					// tactical system, and otherwise pause.
					if (NSceneCutSceneRootGui.sm_Instance) 
					{
						NSceneCutSceneRootGui.sm_Instance.OnClick_EndCut();
					}
					else if (NGameRewardDirectGui.sm_Instance)
					{
						NGameRewardDirectGui.sm_Instance.OnNextSignal();
					}
					else if (NPanelRewardGui.sm_Instance)
					{
						NPanelRewardGui.sm_Instance.OnClick_RewardNext();
					}
					else if (NPanelGameOver.sm_Instance)
					{
						if (NGameManager.sm_GameManager != null)
						{
							NGameManager.sm_GameManager.ChangePreStage();
						}
					}
					else if (NTacticalSystemGui.sm_Instance != null && NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem())
					{
						// Tactical mode steps back one level: Select_Action goes to Select_Hero;
						// Select_Target, Select_Move or Select_Hold go to Select_Action; any other
						// mode turns the tactical toggle off.
						if (NTacticalSystemGui.sm_Instance.TacticalMode == NTacticalSystemGui.NTacticalMode.Select_Action)
						{
							NTacticalSystemGui.sm_Instance.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_Hero);
						}
						else if(NTacticalSystemGui.sm_Instance.TacticalMode == NTacticalSystemGui.NTacticalMode.Select_Target || 
							NTacticalSystemGui.sm_Instance.TacticalMode == NTacticalSystemGui.NTacticalMode.Select_Move ||
							NTacticalSystemGui.sm_Instance.TacticalMode == NTacticalSystemGui.NTacticalMode.Select_Hold)
						{
							NTacticalSystemGui.sm_Instance.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_Action);
						}
						else if(
							NSceneGameRootGui.sm_Instance != null && 
							NSceneGameRootGui.sm_Instance.m_TgTactical != null)
						{
							NSceneGameRootGui.sm_Instance.m_TgTactical.value = false;
						}												
					}
					else if (NSceneGameRootGui.sm_Instance)
					{
						NSceneGameRootGui.sm_Instance.OnClick_GamePause();
					}
				break;
			case NSceneStage.SceneStage_GameLoading:
				break;
			case NSceneStage.SceneStage_GameResult:
				break;
			case NSceneStage.SceneStage_Invade:
					if (NInvadeManager.sm_Instance) 
					{
						NInvadeManager.sm_Instance.ChangeToPreSceneStage();
					}
				break;
			case NSceneStage.SceneStage_Multi:
				break;
			case NSceneStage.SceneStage_Lottery:
			case NSceneStage.SceneStage_LotteryCard_10:
			case NSceneStage.SceneStage_LotteryItem_10:
				if (NLotteryManager.sm_Instance != null)
                {
					// While the draw presentation plays, the key skips it on whichever single or
					// ten-draw root is present; once it has finished the key leaves the lottery
					// stage.
					if (NLotteryManager.sm_Instance.IsPresentCut() == true)
                    {
						if (NSceneLotteryRootGui.sm_Instance != null)
						{
							NSceneLotteryRootGui.sm_Instance.OnClick_Skip();
						}       
						if(NSceneLottery10RootGui.sm_Instance != null)
                        {
							NSceneLottery10RootGui.sm_Instance.OnClick_Skip(); 
                        }
                    }
                    else
                    {
						NLotteryManager.sm_Instance.ChangeToPreSceneStage();
                    }
                }
				break;
			case NSceneStage.SceneStage_CutScene:
				break;
			case NSceneStage.SceneStage_CutSceneLoading:
				break;
			case NSceneStage.SceneStage_Regist:
				break;

			case NSceneStage.SceneStage_InfiniteSelect:
					if (NInfiniteSelectManager.sm_Instance) 
					{
						NInfiniteSelectManager.sm_Instance.ChangeToPreSceneStage();
					}
				break;
			case NSceneStage.SceneStage_Challenge:
					if (NChallengeManager.sm_Instance) 
					{
						NChallengeManager.sm_Instance.ChangeToPreStage();
					}
				break;
			case NSceneStage.SceneStage_GuildDeck:					
					if (NHeroManager.sm_Instance) 
					{
						NHeroManager.sm_Instance.ChangeToPreStage();
					}
				break;
			case NSceneStage.SceneStage_ChallengeDeck:					
					if (NHeroManager.sm_Instance) 
					{
						NHeroManager.sm_Instance.ChangeToPreStage();
					}
				break;
			case NSceneStage.SceneStage_Daily:
					if (NDailyDungeonManager.sm_Instance) 
					{
						NDailyDungeonManager.sm_Instance.ChangeToLobby();
					}
				break;

			//레이드!
			case NSceneStage.SceneStage_Raid:
				if (NRaidManager.sm_Instance)
				{
					NRaidManager.sm_Instance.ChangeToPreStage();
				}
				break;
			case NSceneStage.SceneStage_RaidDeck:
				if (NHeroManager.sm_Instance)
				{
					NHeroManager.sm_Instance.ChangeToPreStage();
				}
				break;
			case NSceneStage.SceneStage_VisitHero:
				if (NVisitHeroManager.sm_Instance)
				{
					NVisitHeroManager.sm_Instance.ChangeToPreStage();
				}
				break;
			case NSceneStage.SceneStage_ItemBook:
				if (NItemBookManager.sm_Instance)
				{
					NItemBookManager.sm_Instance.ChangeToPreStage();
				}
				break;
			case NSceneStage.SceneStage_DevilCrystal:
				if (NDevilCrystalManager.sm_Instance)
				{
					NDevilCrystalManager.sm_Instance.ChangeToPrep();
				}
				break;

			//로드 트라이얼
			case NSceneStage.SceneStage_RoadTrial:
				if (NRoadTrialManager.sm_Instance)
				{
					NRoadTrialManager.sm_Instance.ChangeToPreStage();
				}
				break;
			case NSceneStage.SceneStage_SkillEnhance:
				if (NSkillEnhanceManager.sm_Instance)
				{
					NSkillEnhanceManager.sm_Instance.ChangeToPreSceneStage();
				}
				break;
			case NSceneStage.SceneStage_Survival:
				if (NSurvivalManager.sm_Instance)
				{
					NSurvivalManager.sm_Instance.ChangeToPreSceneStage();
				}
				break;
			case NSceneStage.SceneStage_SurvivalDeck:
				if (NHeroManager.sm_Instance)
				{
					NHeroManager.sm_Instance.ChangeToPreStage();
				}
				break;
			case NSceneStage.SceneStage_RoadTrialDeck:
				if (NHeroManager.sm_Instance)
				{
					NHeroManager.sm_Instance.ChangeToPreStage();
				}
				break;
			case NSceneStage.SceneStage_InfinityDeck:
				if (NHeroManager.sm_Instance)
				{
					NHeroManager.sm_Instance.ChangeToPreStage();
				}
				break;
				case NSceneStage.SceneStage_Story:
				if (NStoryManager.sm_Instance) 
				{
					NStoryManager.sm_Instance.ChangePreStage();
				}
				break;
				case NSceneStage.SceneStage_ShopPackage:
					if (NShopPackageManager.sm_Instance)
					{
						NShopPackageManager.sm_Instance.ChangePreStage();
					}
				break;
				case NSceneStage.SceneStage_SpecialBooks:
					if (NSpecialBooksManager.sm_Instance)
					{
						NSpecialBooksManager.sm_Instance.ChangeToPreSceneStage();
					}
				break;
				case NSceneStage.SceneStage_Costume:
				if (NCostumeManager.sm_Instance)
				{
					NCostumeManager.sm_Instance.ChangeToPreSceneStage();
				}
				break;
			case NSceneStage.SceneStage_CostumeSet:
				if (NCostumeSetManager.sm_Instance)
				{
					NCostumeSetManager.sm_Instance.ChangeToPreSceneStage();
				}
				break;
			case NSceneStage.SceneStage_CoinDozer:
				if (NCoinDozerManager.sm_CoinDozerManager)
				{
					NCoinDozerManager.sm_CoinDozerManager.ChangeToPreSceneStage ();
				}
				break;
			case NSceneStage.SceneStage_HeroDetail:
				if (NHeroDetailManager.sm_Instance)
				{
					NHeroDetailManager.sm_Instance.ChangeToPreStage ();
				}
				break;
			}
		}
	}

	public static string OSVersion()
	{
		Debug.Log(SystemInfo.operatingSystem);
		// Tracing the sample in the comment: the split gives "Android OS 5.0.2 " first, removing
		// the prefix leaves "5.0.2 ", and Trim returns "5.0.2". A string without the prefix comes
		// back as its text before the first '/', trimmed.
		string[] dispString = SystemInfo.operatingSystem.Split('/');
		string osVersion = dispString[0];//"Android OS 5.0.2 / API-21 (LMY47I/1405160424)"
		Debug.Log (osVersion);
		
		osVersion = osVersion.Replace ("Android OS ", string.Empty);
		Debug.Log (osVersion);
		
		return osVersion.Trim ();
	}
	
	public static int GetSDKInt()
	{
		// Reads android.os.Build.VERSION.SDK_INT through JNI, so it only works on an Android
		// player.
		using (AndroidJavaClass os = new AndroidJavaClass("android.os.Build$VERSION"))
		{
			return os.GetStatic<int>("SDK_INT");
		}
	}

	/// <summary>
	/// Returns a lower-case country code: the mobile network's country when READ_PHONE_STATE is
	/// granted and that call yields text, otherwise the country of the device's configured locale.
	/// Any zero handle in the JNI chain returns an empty string.
	/// </summary>
	public static string GetISOCountryCodeString()
	{
		string deviceCountryCode = string.Empty;
		bool isCatchException = false;

		using (AndroidJavaClass class_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject obj_Activity = class_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// Android's checkSelfPermission returns 0 for a granted permission.
				bool hasPhonePermission = 
					NPermissionInterface.checkSelfPermission("android.permission.READ_PHONE_STATE") == 0;

				if (hasPhonePermission == true)
				{
					AndroidJavaClass class_Context = new AndroidJavaClass("android.content.Context");
					string strtel = class_Context.GetStatic<string>("TELEPHONY_SERVICE");
					
					AndroidJavaObject obj_telManager = obj_Activity.Call<AndroidJavaObject>("getSystemService", new object[] { strtel });
					
					try
					{
						deviceCountryCode = obj_telManager.Call<string>("getNetworkCountryIso");
						Debug.Log("getNetworkCountryIso=" + deviceCountryCode);
					}
					catch (Exception)
					{
						isCatchException = true;
					}
				}
				
				// The fallback also runs when the permission is missing, because deviceCountryCode
				// is still empty then.
				if ((isCatchException == true) || (string.IsNullOrEmpty(deviceCountryCode)))
				{
					// Every method called below takes no arguments, so one empty JNI argument
					// array is reused for each call.
					object[] args = new object[0];

					jvalue[] jniArgs = AndroidJNIHelper.CreateJNIArgArray(args);

					// Each step resolves an ID or object and returns an empty string on zero:
					// Activity.getResources, then Resources.getConfiguration, then the
					// Configuration.locale field, then Locale.getCountry.
					IntPtr getResources = AndroidJNI.GetMethodID(obj_Activity.GetRawClass(), "getResources", "()Landroid/content/res/Resources;");
					if (getResources == IntPtr.Zero)
					{
						return string.Empty;
					}
					IntPtr resources = AndroidJNI.CallObjectMethod(obj_Activity.GetRawObject(), getResources, jniArgs);
					if (resources == IntPtr.Zero)
					{
						return string.Empty;
					}

					IntPtr getConfiguration = AndroidJNI.GetMethodID(AndroidJNI.GetObjectClass(resources), "getConfiguration", "()Landroid/content/res/Configuration;");
					if (getConfiguration == IntPtr.Zero)
					{
						return string.Empty;
					}
					IntPtr configuration = AndroidJNI.CallObjectMethod(resources, getConfiguration, jniArgs);
					if (configuration == IntPtr.Zero)
					{
						return string.Empty;
					}

					IntPtr getLocale = AndroidJNI.GetFieldID(AndroidJNI.GetObjectClass(configuration), "locale", "Ljava/util/Locale;");
					if (getLocale == IntPtr.Zero)
					{
						return string.Empty;
					}
					IntPtr locale = AndroidJNI.GetObjectField(configuration, getLocale);
					if (locale == IntPtr.Zero)
					{
						return string.Empty;
					}

					IntPtr getCountry = AndroidJNI.GetMethodID(AndroidJNI.GetObjectClass(locale), "getCountry", "()Ljava/lang/String;");
					if (getCountry == IntPtr.Zero)
					{
						return string.Empty;
					}
					deviceCountryCode = AndroidJNI.CallStringMethod(locale, getCountry, jniArgs);

					Debug.Log("getCountry=" + deviceCountryCode);
				}
			}
		}
		
		return deviceCountryCode.ToLower ();
	}

	public static CountryCode GetCountryCode()
	{
		string countryCode = string.Empty;
		
		// Off Android the code comes from the system language through the table, so only kr, us,
		// cn and jp can match below; Korean gives "KR", lowered to "kr" and CountryCode.KR, while
		// French gives "fr" and falls to ZZ.
		if (Application.platform != RuntimePlatform.Android)
		{
			countryCode = ToCountryCode(Application.systemLanguage);
			
			countryCode = countryCode.ToLower();
			
			Debug.Log("countryCode = " + countryCode);
		}
		else
		{
			// On Android the ISO string is cut at '-' and the leading part is matched; an empty
			// string ends at ZZ.
			string[] codeList = GetISOCountryCodeString().Split('-');
			
			if (codeList.Length > 0)
			{
				countryCode = codeList[0];
			}
		}
		
		// Matching is case-sensitive against lower-case codes, which both branches above produce.
		switch (countryCode)
		{
		case "kr":
			return CountryCode.KR;
		case "us":
			return CountryCode.US;
		case "cn":
			return CountryCode.CN;
		case "jp":
			return CountryCode.JP;
		case "hk":
			return CountryCode.HK;
		case "au":
			return CountryCode.AU;
		case "tw":
			return CountryCode.TW;
		default:
			return CountryCode.ZZ;
		}
	}

	public static string ToCountryCode(SystemLanguage language)
	{
		string result;
		
		if (COUTRY_CODES.TryGetValue(language, out result))
		{
			return result;
		}
		
		// Unlisted languages fall back to the Unknown entry, so a missing key never surfaces to
		// callers.
		return COUTRY_CODES[SystemLanguage.Unknown];
	}

	public static LanguageCode GetLanguageCode()
	{
		// Languages without a case, including plain SystemLanguage.Chinese as opposed to its
		// Simplified and Traditional variants, map to English.
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Korean:
			return LanguageCode.ko;
		case SystemLanguage.English:
			return LanguageCode.en;
		case SystemLanguage.Vietnamese:
			return LanguageCode.vi;
		case SystemLanguage.Indonesian:
			return LanguageCode.id;
		case SystemLanguage.ChineseSimplified:
			return LanguageCode.zh_cn;
		case SystemLanguage.ChineseTraditional:
			return LanguageCode.zh_tw;
		case SystemLanguage.Japanese:
			return LanguageCode.ja;
		case SystemLanguage.French:
			return LanguageCode.fr;
		case SystemLanguage.German:
			return LanguageCode.de;
		case SystemLanguage.Italian:
			return LanguageCode.it;
		case SystemLanguage.Portuguese:
			return LanguageCode.pt;
		case SystemLanguage.Turkish:
			return LanguageCode.tr;
		case SystemLanguage.Spanish:
			return LanguageCode.es;
		case SystemLanguage.Thai:
			return LanguageCode.th;
		default:
			return LanguageCode.en;
		}
	}

	public static MarketType GetMarketType()
	{
		// On iOS the market is fixed to AppStore; elsewhere the integer
		// NConstants.sm_Instance.UDW_market is cast to MarketType, so its values must line up with
		// the enum.
		return Application.platform == RuntimePlatform.IPhonePlayer ? MarketType.AppStore : (MarketType)NConstants.sm_Instance.UDW_market;
	}

	public static int GetZone()
	{
		return 1;
	}

	public static OSCode GetOScode()
	{
		// Windows editor and player both report Windows; every other platform not listed reports
		// Etc.
		switch (Application.platform)
		{
		case RuntimePlatform.Android:
			return OSCode.Android;
		case RuntimePlatform.IPhonePlayer:
			return OSCode.iOs;
		case RuntimePlatform.WindowsEditor:
		case RuntimePlatform.WindowsPlayer:
			return OSCode.Windows;
		default:
			return OSCode.Etc;
		}
	}
	
	public static string XignCodeGetCookie ()
	{
		string cookie = string.Empty;
		cookie = "TorvotiaDev";
		return cookie;
	}
	
	public static string XignCodeGetCookie2 (string seed)
	{
		string cookie = string.Empty;
		cookie = "TorvotiaDev";
		return cookie;
	}

	public bool CheckSeedTime ()
	{
		return true;
	}
	
	public void SendRequestSeed ()
	{
		StartCoroutine (Process_RequestSeed ());
	}
	
	IEnumerator Process_RequestSeed ()
	{
		m_Cookie = "TorvotiaDev";
		yield return null;
	}

	/// <summary>
	/// Decides whether a notification due sec seconds from now lands in a window the player allows,
	/// using the hour of that future moment and the NConfigManager.pushDay and pushNight flags,
	/// where 0 is off and 1 is on.
	/// </summary>
	public bool CheckPushRecvCode (double sec)
	{
		DateTime Scheduletime = DateTime.Now;

		bool day = false;
		bool night = false;

		Scheduletime = DateTime.Now.AddSeconds (sec);

		Debug.Log ("Scheduletime.Hour=" + Scheduletime.Hour.ToString ());

		// Both flags off never notifies; flag values other than 0 or 1 match no branch and also
		// end at false.
		if (NConfigManager.pushDay == 0 && NConfigManager.pushNight == 0)
			return false;

		//밤에만
		if (NConfigManager.pushDay == 0 && NConfigManager.pushNight == 1)
		{
			// Hour runs 0-23, so night covers 21:00-23:59 and 00:00-07:59; now 22:30 plus 3600 s
			// gives hour 23, accepted here but rejected by the day-only branch.
			if (Scheduletime.Hour > 20 && Scheduletime.Hour < 25)
			{
				Debug.Log (Scheduletime.ToLongDateString ()+"night");
				return true;
			}
			else if (Scheduletime.Hour >= 0 && Scheduletime.Hour < 8)
			{
				Debug.Log (Scheduletime.ToLongDateString ()+"night");
				return true;
			}
		}

		//모두
		if (NConfigManager.pushDay == 1 && NConfigManager.pushNight == 1)
		{
			return true;
		}

		//낮만
		if (NConfigManager.pushDay == 1 && NConfigManager.pushNight == 0)
		{
			// Day covers 08:00-20:59, the complement of the night window.
			if (Scheduletime.Hour > 7 && Scheduletime.Hour < 21)
			{
				Debug.Log (Scheduletime.ToLongDateString ()+"day");
				return true;
			}
		}

		return false;
	}
	/// <summary>
	/// Cancels pending local notifications, then schedules one for when crystals, and for players
	/// at or above the PvP unlock level also daggers, will have refilled to their auto-charge
	/// maximum. Cancelling first keeps repeated calls from stacking duplicates. Expects
	/// NUserInstance.sm_Instance to exist.
	/// </summary>
	public void PushOption ()
    {
		if (AndroidNotificationManager.Instance != null)
		{
			AndroidNotificationManager.Instance.CancelAllLocalNotifications();
		}

		if (NConfigManager.pushCrystal > 0)
		{
			WealthInfo _wealthCrystal = NUserInstance.sm_Instance.GetWealthInfo (WealthType.Crystal);

			if (_wealthCrystal != null)
			{
				uint count = _wealthCrystal.Count;
				uint crystalSizeMax = _wealthCrystal.AutoChargeMaxCount;
				// Units still missing from the maximum; casting to int means a count above the
				// maximum gives a negative value and no notification.
				int crystalVar = (int)crystalSizeMax - (int)count;
				DateTime next = _wealthCrystal.LastUpdateTime;
				DateTime next2 = _wealthCrystal.NextUpdateTime;
				TimeSpan nextTime = _wealthCrystal.RemainedUpdaetTime;
				double sec = nextTime.TotalSeconds;

				// Time to full is the wait for the next unit plus AutoCharge per further unit: max
				// 5 and count 2 give 3 missing, so with 120 s remaining and AutoCharge 600 the
				// delay is 120 + 600 × 2 = 1320 s.
				if (crystalVar > 1)
					sec = sec + (_wealthCrystal.AutoCharge * (crystalVar - 1));
				
				// Nothing is scheduled when already full, when the delay is not positive, or when
				// the due time falls outside the player's allowed push window.
				if (crystalVar > 0 && sec > 0f && CheckPushRecvCode (sec))
				{
					if (NNotification.sm_Instance != null)
					{
						// The delay is truncated to whole seconds for the scheduler.
						NNotification.sm_Instance.ScheduleLocalNotification (NUtil.Localize ("Push_Adv_Name"), NUtil.Localize ("Push_Adv"), (int)sec, NNotification.LocalPurhType.LocalPush_Crystal);
					}
				}				
			}
		}

		//컨텐츠 락
		if (NUserInstance.sm_Instance.UserLevel >= NConstantsCS.ContentsLock.pvpUserLevel)
		{
			// Same refill calculation as for crystals, applied to daggers once PvP content is
			// unlocked for the player's level.
			if (NConfigManager.pushdagger > 0)
			{
				WealthInfo _wealthDagger = NUserInstance.sm_Instance.GetWealthInfo (WealthType.Dagger);

				if (_wealthDagger != null)
				{
					uint count = _wealthDagger.Count;
					uint crystalSizeMax = _wealthDagger.AutoChargeMaxCount;
					int daggerVar = (int)crystalSizeMax - (int)count;
					DateTime next = _wealthDagger.LastUpdateTime;
					DateTime next2 = _wealthDagger.NextUpdateTime;
					TimeSpan nextTime = _wealthDagger.RemainedUpdaetTime;
					double sec = nextTime.TotalSeconds;

					if (daggerVar > 1)
						sec = sec + (_wealthDagger.AutoCharge * (daggerVar - 1));
					
					if (daggerVar > 0 && sec > 0f && CheckPushRecvCode (sec))
					{
						if (NNotification.sm_Instance != null)
						{
							NNotification.sm_Instance.ScheduleLocalNotification (NUtil.Localize ("Push_Challenge_Name"), NUtil.Localize ("Push_Challenge"), (int)sec, NNotification.LocalPurhType.LocalPush_Pvp);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Handles a server status result: Ok closes the notice box, Market offers a store visit or
	/// quit, and Check, Unknown, DB, server-list and reconfirm states show a notice whose button
	/// quits the app. Other codes are ignored.
	/// </summary>
	public void OnUDWReady (NUDWSystemManager.UDW_JSON_Data _udw)
	{
		if (_udw == null)
		{
			return;
		}

		// While the asset loader is itself in its UDW step, results are not acted on here.
		if (AssetLoader.CurrentStep == GameLoad.LoadAndDownloadStep.UDW)
		{
			return;
		}

		switch (NUDWSystemManager.ConvertCodeState(_udw.Code))
		{
		case NUDWSystemManager.UDW_Code_State.Ok:
			NOkUDWBox.CloseUDWBox();
			break;
		case NUDWSystemManager.UDW_Code_State.Check:
			// Callbacks are passed as a target plus method name, so renaming ApplicationQuit or
			// CallOpenshopCoroutine breaks these dialogs without a compile error.
			NOkUDWBox.OpenUDWBox(NUtil.Localize("Label_Common_Notify"), _udw.Msg, this, "ApplicationQuit");
			break;
		case NUDWSystemManager.UDW_Code_State.Market:
			NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), _udw.Msg, this, "CallOpenshopCoroutine", this, "ApplicationQuit");
			break;
		case NUDWSystemManager.UDW_Code_State.Unknown:
		case NUDWSystemManager.UDW_Code_State.DB_Error:
		case NUDWSystemManager.UDW_Code_State.ServerList_Error:
			NOkUDWBox.OpenUDWBox(NUtil.Localize("Label_Common_Notify"), _udw.Msg, this, "ApplicationQuit");
			break;
			//리컨펌이 패스되지 않아 게임 시작 금지
		case NUDWSystemManager.UDW_Code_State.ReconfirmParam:
			// For a failed reconfirm the localized UDW_ReconfirmParam text replaces the server
			// message.
			NOkUDWBox.OpenUDWBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("UDW_ReconfirmParam"), this, "ApplicationQuit");
			break;
		}
	}

	public void CallOpenshopCoroutine()
	{
		// Starting by name looks the coroutine up on this component at runtime, so a rename of the
		// target is not caught at compile time.
		StartCoroutine("OpenShopURL");
	}

	private void OnApplicationFocus(bool focusStatus)
	{
		isPaused = focusStatus;
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		isPaused = pauseStatus;

		// Going to background reschedules notifications, then pauses a running game when the last
		// tutorial index is at least 10, no cutscene or tutorial GUI is up, and the pause dialog
		// is not already open.
		if( isPaused == true)
		{//going background
			Debug.Log("go to Background");
			
			PushOption();

			if (NUserInstance.sm_Instance.GetLastTutorialIndex () >= 10 && 
					NSceneCutSceneRootGui.sm_Instance == null &&
					NTutorialManagerGui.sm_Instance == null &&
					NSceneGameRootGui.sm_Instance != null && NGamePauseDlg.sm_Instance == null) 
			{
				NSceneGameRootGui.sm_Instance.OnClick_GamePause ();
			}
		}
		else
		{//going Foreground
			Debug.Log("OnApplicationPause on");

			// Returning to foreground re-queries the server status, except on None, Title or Patch
			// stages or while the loader is in its UDW step; OnUDWReady handles the answer.
			if (NSession.sm_Session != null && NUDWSystemManager.sm_Instance != null) 
			{
				if (NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_None &&
					NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Title &&
					NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Patch &&
					AssetLoader.CurrentStep != GameLoad.LoadAndDownloadStep.UDW)
				{
					NUDWSystemManager.sm_Instance.QueryUDW ();
				}
			}

			// Only while a game is still before GameOverWait is the anti-cheat timer reset, using
			// the session's server time at the moment of return.
			if (NAntiCheaterManager.sm_Instance != null && NSession.sm_Session != null && NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_GameState < NGameState.NGameState_GameOverWait)
			{	
				//핵 리셋
				NAntiCheaterManager.sm_Instance.ResetProcTime (NSession.sm_Session.GetServerTimeNow ());
			}
			
			Debug.Log("go to Foreground");
		}
	}
	
}
