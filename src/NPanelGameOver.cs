/*
 * Game-over panel. Start decides which continue offer appears, gives the supported modes their
 * ruby cost, and uses up one of the game manager's remaining continues whenever any remain. It
 * also swaps the main camera's Amplify Color LUT for m_LUT and lets Update fade BlendAmount from 1
 * to 0 over m_BlendDuration. RecoverScreen runs the reverse fade and, once it finishes, restores
 * the saved LUT and blend and calls OnNotify_Close. Each continue button checks the balance, then
 * opens a price dialog that names its OnNotify_ callback, which stops auto-repeat and starts the
 * session's continue coroutine.
 */
using UnityEngine;


public class NPanelGameOver : NGuiBase
{
	public static NPanelGameOver sm_Instance;

	public Texture m_LUT;

	public TweenAlpha			m_TwFrame;
	public NGameResultButtonContainer m_BtnContainer;

	public float m_BlendDuration = 1.0f;

	/// <summary>
	/// Saved in Start and put back only when the mode 2 fade in Update completes.
	/// </summary>
	protected Texture			m_LUT_Backup;
	protected float			m_BlendValue;
	protected float			m_BlendProcTime;
	/// <summary>
	/// 0 means idle, 1 runs the opening fade, and 2 runs the closing fade that ends by closing the
	/// panel.
	/// </summary>
	protected int				m_BlendFlag;

	protected AmplifyColorEffect m_Amplify;

	public UnityEngine.GameObject m_ContinueObj;

	public UnityEngine.GameObject m_ContinueDiamond;
	public UIGrid m_ContinueGrid;

	public GameObject m_NoMoreObj;

	protected int m_useRetryRuby;
	/// <summary>
	/// Start sets this to 0 in every branch, so the diamond balance check passes for any
	/// non-negative balance.
	/// </summary>
	protected int m_useRetryDia;

	public UILabel m_lbRetryRuby;
	public UILabel m_lbRetryDia;

	#region  MonoBehaviour

	private void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		if(NGameManager.sm_GameManager != null)
		{
			bool continue_act = false;

			m_useRetryRuby = 0;
			m_useRetryDia = 0;

			if(m_NoMoreObj != null)
			{
				m_NoMoreObj.SetActive(false);
			}

			if(m_ContinueObj != null)
			{
				m_ContinueObj.SetActive(false);
			}
			
			NLevelOfDifficulty levelOfDifficulty = NLevelOfDifficulty.Easy;
			NAdvStageDepth nAdvStageDepth = NAdvStageDepth.World1;
			int nChapterIndex = 1;
			int nStageLevelIdx = 1;

			if(NStageInstance.sm_Instance != null && 
				NStageInstance.sm_Instance.TryGameData != null && 
				NStageInstance.sm_Instance.TryGameData.TryStageData != null)
			{
				levelOfDifficulty = NStageInstance.sm_Instance.TryGameData.TryStageData.m_LevelOfDifficulty;
				nAdvStageDepth = NStageInstance.sm_Instance.TryGameData.TryStageData.m_World;
				nChapterIndex = (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_Chapter;
				nStageLevelIdx = (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageLevel;
			}

			if(m_ContinueDiamond != null)
			{
				m_ContinueDiamond.SetActive(false);
			}

			bool visibleContinueButton = true;

			// Modes in this list get the common ruby cost; any other mode hides both the continue
			// and no-more objects.
			switch(NGameManager.sm_GameManager.GetGameMode())
			{
				case NGameMode.Adventure:
				case NGameMode.CrystalDungeon:
				case NGameMode.Infinity:
				case NGameMode.Dragon:
				case NGameMode.DailyDungeon:
				case NGameMode.Story:
					m_useRetryRuby = (int)NConstantsCS.AdventureDefine.COMMON_CONTINUE_RUBY;
					m_useRetryDia = 0;
					
					break;
				default:
					visibleContinueButton = false;

					break;
			}

			// The continue is used up when the panel starts, before the player chooses.
			if(NGameManager.sm_GameManager.m_GameContinue > 0)
			{
				continue_act = true;

				NGameManager.sm_GameManager.m_GameContinue--;
			}

			if(m_ContinueObj != null)
			{
				// With a continue left in a supported mode, the continue object shows; with none
				// left it shows the no-more object; in an unsupported mode neither shows.
				m_ContinueObj.SetActive(continue_act && visibleContinueButton);
			}
			
			if(m_NoMoreObj != null)
			{
				m_NoMoreObj.SetActive((continue_act == false) && visibleContinueButton);
			}
			
			if(continue_act == true)
			{
				if(m_lbRetryRuby)
				{
					m_lbRetryRuby.text = string.Format(NUtil.Localize("Label_GameRetry"), m_useRetryRuby);
				}

				if(m_lbRetryDia)
				{
					m_lbRetryDia.text = string.Format(NUtil.Localize("Label_GameRetry"), m_useRetryDia);
				}
			}
			
			if(m_ContinueGrid != null)
			{
				m_ContinueGrid.Reposition();
			}
		}

		Camera camera = NUtil.GetMainCamera();

		if(camera != null)
		{
			m_Amplify = camera.GetComponent<AmplifyColorEffect>();

			if(m_Amplify != null)
			{
				m_LUT_Backup = m_Amplify.LutTexture;
				m_BlendValue = m_Amplify.BlendAmount;

				m_Amplify.LutTexture = m_LUT;

				m_BlendProcTime = 0.0f;
				// If the duration is 0 or less, the flag stays 0, so the LUT is swapped with no
				// fade, and RecoverScreen later neither restores it nor closes the panel.
				if(m_BlendDuration > 0.0f)
				{
					m_BlendFlag = 1;
				}
			}
		}

		if(m_BtnContainer)
		{
			m_BtnContainer.SetButtonActive(true);
		}

		if(NShopPackageInven.sm_Instance)
		{
			NShopPackageInven.sm_Instance.Show_CRM(NCRMProductData.CONDITION_TYPE.Lose_Game, null);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

	private void Update()
	{
		switch(m_BlendFlag)
		{
			case 1:
				{
					// With a duration of 1 and 0.5 seconds gone, t is 0.5 and BlendAmount is 0.5;
					// time is added after the check, so the last frame sets exactly 0 before the
					// flag drops.
					float t = Mathf.Clamp(m_BlendProcTime / m_BlendDuration, 0.0f, 1.0f);

					m_Amplify.BlendAmount = 1.0f - t;

					if(t >= 1.0f)
					{
						m_BlendFlag = 0;
					}

					m_BlendProcTime += Time.deltaTime;
				}
				break;

			case 2:
				{
					float t = Mathf.Clamp(m_BlendProcTime / m_BlendDuration, 0.0f, 1.0f);

					// Mirrors case 1 from 0 up to 1, then restores the saved LUT and blend and
					// closes the panel.
					m_Amplify.BlendAmount = (1.0f * t);

					if(t >= 1.0f)
					{
						m_BlendFlag = 0;

						m_Amplify.LutTexture = m_LUT_Backup;
						m_Amplify.BlendAmount = m_BlendValue;

						OnNotify_Close();
					}

					m_BlendProcTime += Time.deltaTime;
				}
				break;
		}
	}
	#endregion  //MonoBehaviour

	#region Button Event

	public void OnClick_ContinueGameByRuby()
	{
		// A positive result is the shortfall shown in the message; a cost of 30 with a balance of
		// 20 reports 10.
		long retCheck = m_useRetryRuby - NUserInstance.sm_Instance.Ruby;

		if(retCheck > 0)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("Message_Common_NotEnoughtJewelCount"), retCheck), null, string.Empty);

			return;
		}

		bool repeatEnable = false;

		if(NRepeatGameInven.sm_Instance != null)
		{
			NGameMode currentGameMode = NGameMode.None;

			if(NGameManager.sm_GameManager != null)
			{
				currentGameMode = NGameManager.sm_GameManager.GetGameMode();
			}

			repeatEnable = NRepeatGameInven.sm_Instance.IsRepeatGame(currentGameMode);
		}

		// If auto-repeat is on for the current mode, a notice is added that it will be cancelled,
		// since the confirm callback stops repeat.
		string messageText = repeatEnable ? string.Format("{0}\n{1}", NUtil.Localize("Message_InGame_Revival"), NUtil.Localize("Message_InGame_CancleAutoRepeat")) : NUtil.Localize("Message_InGame_Revival");

        // The callback is passed as a string, so it must match the name of the public method
        // below.
        NYSPriceDlg.OpenNYSPriceDlg(NUtil.Localize("Label_Common_Notify"),
                                    messageText,
                                    NUtil.Localize("Label_InGame_Revival"),
				                    WealthType.Ruby, 
				                    m_useRetryRuby, 
				                    this, 
				                    "OnNotify_ContinueGameByRuby",
				                    null,
				                    string.Empty);
	}

	/// <summary>
	/// Runs after the player confirms. The continue coroutine is started on the session object, so
	/// it is not tied to this panel's lifetime.
	/// </summary>
	public void OnNotify_ContinueGameByRuby()
	{
		if(NRepeatGameInven.sm_Instance != null)
		{
			NRepeatGameInven.sm_Instance.StopRepeatGame();
		}

		if(NSceneGameRootGui.sm_Instance != null)
		{
			NSceneGameRootGui.sm_Instance.UpdateAutoRepeat();
		}

		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_AdventureContinue(NGameManager.sm_GameManager.GetGameMode(), WealthType.Ruby));
	}


	public void OnClick_ContinueGameByDia()
	{
		long retCheck = m_useRetryDia - NUserInstance.sm_Instance.Diamond;

		if(retCheck > 0)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("Message_Common_NotEnoughtDiamondCount"), retCheck), null, string.Empty);

			return;
		}

		bool repeatEnable = false;

		if(NRepeatGameInven.sm_Instance != null)
		{
			NGameMode currentGameMode = NGameMode.None;

			if(NGameManager.sm_GameManager != null)
			{
				currentGameMode = NGameManager.sm_GameManager.GetGameMode();
			}

			repeatEnable = NRepeatGameInven.sm_Instance.IsRepeatGame(currentGameMode);
		}

		string messageText = repeatEnable ? string.Format("{0}\n{1}", NUtil.Localize("Message_InGame_Revival"), NUtil.Localize("Message_InGame_CancleAutoRepeat")) : NUtil.Localize("Message_InGame_Revival");

		NYSPriceDlg.OpenNYSPriceDlg(NUtil.Localize("Label_Common_Notify"),
		                            messageText,
		                            NUtil.Localize("Label_InGame_Revival"),
		                            WealthType.Diamond, 
		                            m_useRetryDia, 
		                            this, 
		                            "OnNotify_ContinueGameByDia",
		                            null,
		                            string.Empty);
	}

	public void OnNotify_ContinueGameByDia()
	{
		if(NRepeatGameInven.sm_Instance != null)
		{
			NRepeatGameInven.sm_Instance.StopRepeatGame();
		}

		if(NSceneGameRootGui.sm_Instance != null)
		{
			NSceneGameRootGui.sm_Instance.UpdateAutoRepeat();
		}

		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_AdventureContinue(NGameManager.sm_GameManager.GetGameMode(), WealthType.Diamond));
	}
	#endregion  //Button Event
	#region  Calcuate & Check & Create

	/// <summary>
	/// Only starts the closing fade; the panel closes later in Update. With no Amplify effect, or a
	/// duration of 0 or less, nothing here leads to a close.
	/// </summary>
	public void RecoverScreen()
	{
		if(m_Amplify != null)
		{
			m_BlendProcTime = 0.0f;
			if(m_BlendDuration > 0.0f)
			{
				m_BlendFlag = 2;
			}
		}

		if(m_TwFrame != null)
		{
			// Resetting tweenFactor replays the frame tween from its start.
			m_TwFrame.tweenFactor = 0;
			m_TwFrame.enabled = true;
		}
	}
	#endregion  //Calcuate & Check & Create

	public void OnClick_ShowStatistic()
	{
		if(NGameManager.sm_GameManager)
		{
			NGameManager.sm_GameManager.PushDialog("bundle/gui/ingame/NPanelBattleStatisticDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
	}
}
