/*
 * Root GUI of the PVP lobby. It shows season info and ranker lists, and its buttons choose an
 * opponent, start a match, claim season rewards and edit the deck. Start requests fresh PVP info
 * and draws at once only when that request returns false. UpdateGuiByPvpInfo redraws, announces a
 * new season once, starts a coroutine that refetches info after the season ends, and plays the
 * tier effect on the first visit of a local day. Static fields keep the selected rank tab, the
 * selected user and a dialog to reopen across scene reloads.
 */
using UnityEngine;
using System.Collections;
using System;

public class NSceneChallengeRootGui : NSceneRootGuiBase
{
	public static NSceneChallengeRootGui sm_Instance = null;

	/// <summary>
	/// Set before the scene reloads to name the dialogs that Start should reopen. Start reads it
	/// once and resets it to None.
	/// </summary>
	public static RestoreGui Restore { get; set; }

	public GameObject m_PanelChallengeReward = null;
	public NChallengeInfoGui m_NChallengeInfoGui = null;
	public UIToggle[] m_RankToggles = null;
	public NChallengeRankerListGui[] m_RankerListGuis = null;
	public GameObject m_StartChallengeDlgPrefab = null;

	public UIButton m_btnSelectMatch = null;

	/// <summary>
	/// Set once a season reward request is sent. While it is true, more taps only show the notice
	/// that the reward was already requested.
	/// </summary>
	private bool m_ReqChallengeReward = false;
	/// <summary>
	/// Holds the running season-end coroutine so UpdateGuiByPvpInfo starts no second one. It is
	/// nulled at the end of a full run.
	/// </summary>
	private IEnumerator m_RemainderCoroutine = null;
	/// <summary>
	/// PlayerPrefs key holding the local date of the last lobby visit. It is compared by day to
	/// decide whether the tier effect plays.
	/// </summary>
	private const string N_PVP_ENTER_TIME = "N_PVP_ENTER_TIME";
	/// <summary>
	/// Static so the chosen rank tab survives scene reloads. OnDestroy resets it only when leaving
	/// for the lobby.
	/// </summary>
	protected static int m_SelectRankIndex = 0;
	public static ulong m_SelectUserSeq = 0;

	public float m_WaitTierEffectTime = 0.5f;

	public enum RestoreGui
	{
		None,
		SelectMatch,
		SelectMatchDetail,
		HofDetail
	}

	protected override void Awake()
	{
		base.Awake();

		sm_Instance = this;

		// Every ranker list starts hidden. UpdateGuiByPvpRankingLists skips inactive lists, so
		// only lists activated later get refreshed.
		if (m_RankerListGuis != null)
		{
			foreach (NChallengeRankerListGui _ptRankList in m_RankerListGuis)
			{
				if (_ptRankList == null)
					continue;

				_ptRankList.gameObject.SetActive(false);
			}
		}
	}

	protected override void Start ()
	{
		base.Start();

		if (NChallengeInven.sm_Instance != null)
        {         
			// When the request returns true this method draws nothing. When it returns false, the
			// GUI is drawn at once from the data already held.
			if ( NChallengeInven.sm_Instance.Request_PvpInfo(true) == false )
			{
				UpdateGuiByPvpInfo();
			}
        }

		// Restores the remembered rank tab. An index outside the toggle array, or a null toggle,
		// is ignored.
		if (m_SelectRankIndex >= 0 && m_RankToggles != null && 
		    m_SelectRankIndex < m_RankToggles.Length && m_RankToggles[m_SelectRankIndex] != null)
		{
			m_RankToggles[m_SelectRankIndex].value = true;
		}

		// For SelectMatchDetail the match list is pushed first and its detail on top of it. Each
		// dialog is pushed only if its panel has no live instance.
		switch (Restore)
		{
			case RestoreGui.SelectMatch:
				if (NPanelChallengeSelectMatchGui.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
				{
					NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/challenge/" + typeof(NPanelChallengeSelectMatchGui).Name + ".prefab", GameLoad.CachingType.Mortality_LoadStep);
				}
				break;
			case RestoreGui.SelectMatchDetail:
				if (NPanelChallengeSelectMatchGui.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
				{
					NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/challenge/" + typeof(NPanelChallengeSelectMatchGui).Name + ".prefab", GameLoad.CachingType.Mortality_LoadStep);
				}

				if (NPanelChallengeSelectMatchDetailGui.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
				{
					NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/challenge/" + typeof(NPanelChallengeSelectMatchDetailGui).Name + ".prefab", GameLoad.CachingType.Mortality_LoadStep);
				}
				break;
			case RestoreGui.HofDetail:
				if (NPanelChallengeSeasonRankGui.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
				{
					NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/challenge/" + typeof(NPanelChallengeSeasonRankGui).Name + ".prefab", GameLoad.CachingType.Mortality_LoadStep);
				}
				break;
		}

		// Restore is reset even for None or an unknown value, so a saved dialog reopens only once.
		Restore = RestoreGui.None;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;

		// The remembered tab and user survive every other scene change. They go back to 0 only
		// when heading to the lobby with no session action pending.
		if ( NSession.sm_Session != null
			&& NSession.sm_Session.ToSceneStage == NSceneStage.SceneStage_Lobby
			&& NSession.sm_Session.SessionAction == NSessionAction.SessionAction_None)
		{
			m_SelectRankIndex = 0;
			m_SelectUserSeq = 0;
		}
	}

	public void UpdateGuiByPvpInfo()
	{
		bool bIsSeasonJoin = false;
		if (NChallengeInven.sm_Instance != null)
		{
			bIsSeasonJoin = NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonJoin;

			// The new-season box appears only while a season runs and the season ID differs from
			// the one stored in NConfigManager.LastPvpSeason. Storing the ID right after keeps it
			// from showing twice for one season.
			if (NConfigManager.LastPvpSeason != NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonID.ToString() &&
			    NChallengeInven.sm_Instance.m_PvpInfo.IsSeason)
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("TagNewSeasonStart"), NUtil.Localize("Msg_Challenge_StartSeason"), null);

				NConfigManager.LastPvpSeason = NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonID.ToString();
			}
		}

		if (m_NChallengeInfoGui != null)
			m_NChallengeInfoGui.UpdateGui();

		if (m_SelectRankIndex >= 0 && m_RankToggles != null &&
		    m_SelectRankIndex < m_RankToggles.Length && m_RankToggles[m_SelectRankIndex] != null)
		{
			m_RankToggles[m_SelectRankIndex].value = true;
		}

		// The season-end wait is started only when none is already running.
		if (m_RemainderCoroutine == null)
		{
			m_RemainderCoroutine = UpdateNextPvpInfoCo();

			StartCoroutine(m_RemainderCoroutine);
		}

		// The tier effect plays when no date is stored or when the stored date is a different
		// local day, e.g. a stored yesterday plays it and stores today. A value that can't be
		// parsed is overwritten with today without playing it.
		if (PlayerPrefs.HasKey(N_PVP_ENTER_TIME))
		{
			string stLastTimeString = PlayerPrefs.GetString(N_PVP_ENTER_TIME);

			DateTime stLastDate;

			if (DateTime.TryParse(stLastTimeString, out stLastDate))
			{
				// 하루가 지났다.
				if (stLastDate.Date != DateTime.Now.Date)
				{
					PlayerPrefs.SetString(N_PVP_ENTER_TIME, DateTime.Now.Date.ToString());

					if (NChallengeInven.sm_Instance != null)
					{
						StartCoroutine(NChallengeInven.sm_Instance.PlayTierEffect(m_WaitTierEffectTime, false));
					}
				}
			}
			else
			{
				PlayerPrefs.SetString(N_PVP_ENTER_TIME, DateTime.Now.Date.ToString());
			}
		}
		else
		{
			PlayerPrefs.SetString(N_PVP_ENTER_TIME, DateTime.Now.Date.ToString());

			if (NChallengeInven.sm_Instance != null)
			{
				StartCoroutine(NChallengeInven.sm_Instance.PlayTierEffect(m_WaitTierEffectTime, false));
			}
		}

		// Selecting a match is enabled only after the player has joined the season. Without
		// NChallengeInven the flag stays false and the button is disabled.
		if (m_btnSelectMatch)
		{
			m_btnSelectMatch.isEnabled = bIsSeasonJoin;

			m_btnSelectMatch.SetState(bIsSeasonJoin ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
		}
	}

	/// <summary>
	/// Waits until SERVER_SYNC_WAIT_TIME seconds after the season end, then requests PVP info
	/// again. It uses server time when a session exists and local time otherwise.
	/// </summary>
	IEnumerator UpdateNextPvpInfoCo()
	{
		// 현재 서버시간을 가져온다.
		DateTime currentTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now; 
		DateTime endTime = NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonEndTime;

		// 종료시간이 현재시간보다 과거이면 리턴.
		if (endTime == DateTime.MinValue || endTime < currentTime)
		{
			NChallengeInven.sm_Instance.ClearDirtyFlag(NChallengeInven.NChallengeFlag.PvpInfo);
			yield break;
		}

		// 틱차이를 구한다.
		var remaind = endTime - currentTime;

		// 몇초 뒤가 지났는지 계산
		float fRemaindSec = Convert.ToSingle(remaind.TotalSeconds) + NConstants.SERVER_SYNC_WAIT_TIME;

		while (fRemaindSec > 0)
		{
			// Waiting timeScale scaled seconds takes about one real second, so each pass counts
			// down about one real second. A remainder of 3.2 runs four passes: 3.2, 2.2, 1.2 and
			// 0.2.
			yield return new WaitForSeconds(1*Time.timeScale);

			fRemaindSec--;
		}

		// Step3. GetPvpSeasonInfo 재요청
		if (NChallengeInven.sm_Instance != null)
		{
			NChallengeInven.sm_Instance.Request_PvpInfo(true);
		}

		// Clearing the field lets the next UpdateGuiByPvpInfo start a new wait for the new
		// season's end.
		m_RemainderCoroutine = null;
	}

	public void UpdateGuiByPvpRankingLists()
	{
		if (m_RankerListGuis == null)
			return;

		foreach(NChallengeRankerListGui _ptRankList in m_RankerListGuis)
		{
			if(_ptRankList == null)
				continue;

			// Hidden lists are not refreshed.
			if(_ptRankList.gameObject.activeSelf == false)
				continue;

			_ptRankList.UpdateGuiByPvpRankingLists();
		}
	}
		
	/// <summary>
	/// 순위별 출력
	/// </summary>
	/// <param name="menuNo">Menu no.</param>
	public void OnToggle_RankPage(int menuNo)
	{
		// Menu numbers start at 1, so menuNo 3 gives index 2, and 0 or less gives index 0. The
		// index is saved only if that toggle is now on, so a toggle turning off leaves the saved
		// tab unchanged.
		int nIndex = Mathf.Clamp(menuNo - 1, 0 , menuNo);

		if (m_RankToggles != null && nIndex < m_RankToggles.Length && m_RankToggles[nIndex] != null &&
		    m_RankToggles[nIndex].value)
		{
			m_SelectRankIndex = nIndex;
		}
	}

	public void OnClick_ChangeChallengeDeck()
	{ 
		if (NChallengeManager.sm_Instance)
		{
			NChallengeManager.sm_Instance.ChangeToChallengeDeck();
		}
	}

	private string CalculateMessage()
	{
		// Outside a running season, the season end time and m_CalculateEndTime are written as
		// zero-padded HH:MM into the localized message, e.g. hour 7 and minute 5 give 07:05.
		// During a season it returns an empty string.
		if (!NChallengeInven.sm_Instance.m_PvpInfo.IsSeason)
		{
			int nHour = NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonEndTime.Hour;
			int nMin = NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonEndTime.Minute;
			string strHour = nHour > 9 ? nHour.ToString() : string.Format("0{0}", nHour);
			string strMin = nMin > 9 ? nMin.ToString() : string.Format("0{0}", nMin);
			string stEndTime = string.Format("{0}:{1}", strHour, strMin);

			int nHour2 = NChallengeInven.sm_Instance.m_PvpInfo.m_CalculateEndTime.Hour;
			int nMin2 = NChallengeInven.sm_Instance.m_PvpInfo.m_CalculateEndTime.Minute;
			string strHour2 = nHour2 > 9 ? nHour2.ToString() : string.Format("0{0}", nHour2);
			string strMin2 = nMin2 > 9 ? nMin2.ToString() : string.Format("0{0}", nMin2);
			string stNewStartTime = string.Format("{0}:{1}", strHour2, strMin2);

			return string.Format(NUtil.Localize("Message_Challenge_SeasonChkTime"), stEndTime, stNewStartTime);
		}

		return string.Empty;
	}

	//대전상대 선택
	public void OnClick_SelectMatch()
	{
		// Checks run in this order: a season not running shows the season time message, and an
		// empty PVP troop offers to go to deck editing. Both checks are skipped when
		// NChallengeInven is missing.
		if (NChallengeInven.sm_Instance != null)
		{
			if (!NChallengeInven.sm_Instance.m_PvpInfo.IsSeason)
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), CalculateMessage(), null);
				return;
			}

			if (NCardTroopInven.sm_Instance.TroopDic.EmptyTroop(TroopType.Troop_Pvp))
			{
				// 덱편성 페이지로 이동
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("NeedToSetPvpDeck"), this, "OnNotifyNoDeckPvpGame");
				return;
			}
		}

		// At or above TROPHY_CNT_MAX trophies, a yes/no box is shown with OpenSelectMatchGui named
		// as its callback. Below it, the list opens directly.
		if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.Trophy >= NConstantsCS.WealthDefine.TROPHY_CNT_MAX)
		{
			NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Challange_MaxTrophy"),
				this, "OpenSelectMatchGui", null, string.Empty);
		}
		else
		{
			OpenSelectMatchGui();
		}
	}

	public void AskSelectMatch()
	{
		// Asks the player to pay PVP_SELECTMATCH_DECREASERUBY ruby to open the match list. The
		// list is passed as the callback through an NEventDelegate.
		NYNRubyMessageBox.OpenMessageBox(NUtil.Localize("Pvp_SelectMatch"), NUtil.Localize("Pvp_Select_Match_ByRuby"), (int)NConstantsCS.Pvp.PVP_SELECTMATCH_DECREASERUBY, 
			new NEventDelegate(this, "OpenSelectMatchGui"), null);
	}

	public void OpenSelectMatchGui()
	{
		// The list is pushed only when no instance exists, so repeated calls don't stack copies.
		if (NChallengeManager.sm_Instance != null && NPanelChallengeSelectMatchGui.sm_Instance == null)
		{
			NChallengeManager.sm_Instance.PushDialog("bundle/gui/challenge/" + typeof(NPanelChallengeSelectMatchGui).Name + ".prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
	}

	public void OnClick_StartChallenge()
	{
		//New 도전 입장처리
		if (NChallengeInven.sm_Instance != null)
		{
			if (!NChallengeInven.sm_Instance.m_PvpInfo.IsSeason)
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), CalculateMessage(), null);
				return;
			}

			// An empty PVP troop can't start a match. The notice's callback sends the player to
			// the deck scene.
			if (NCardTroopInven.sm_Instance.TroopDic.EmptyTroop(TroopType.Troop_Pvp))
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("NeedToSetPvpDeck"), this, "OnNotifyNoDeckPvpGame");
				return;
			}

			// The ready panel's static title and mode label are set before the panel is pushed.
			NPanelGameReadyGui.sm_titleName = NUtil.Localize("Label_Challenge_Ready");
			NPanelGameReadyGui.sm_troopName = NUtil.Localize("Label_Challenge_Mode");
			NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/raid/NPanelGameReadyGuiPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
	}

	public void OnNotifyNoDeckPvpGame()
	{
		// Callback of the empty-deck notice: it makes the deck stage the target and loads it.
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ChallengeDeck;
		NManagerBase.sm_BaseInstance.LoadToSceneStage();
	}

	public void OnClick_PreStage()
	{
		if (NChallengeManager.sm_Instance)
		{
			NChallengeManager.sm_Instance.ChangeToPreStage();
		}
	}

	public void OnClick_OpenChallengeReward()
	{
		if (NChallengeManager.sm_Instance != null)
		{
			if (m_PanelChallengeReward != null)
				NChallengeManager.sm_Instance.PushDialog(m_PanelChallengeReward);
		}
	}

	// "시즌 보상 받기" 버튼 핸들러
	public void OnClick_PvpSeasonReward()
	{
		// A request already sent, a season not running, no reward, or a reward already given each
		// show a notice and return. When NChallengeInven or its info is missing, the request goes
		// ahead.
		if (m_ReqChallengeReward)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Challenge_0001"), null);
			return;
		}

		if (NChallengeInven.sm_Instance != null && NChallengeInven.sm_Instance.m_PvpInfo != null)
		{
			if (!NChallengeInven.sm_Instance.m_PvpInfo.IsSeason)
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), CalculateMessage(), null);
				return;
			}

			switch (NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonRewardId)
			{
				case (int)PVP_SEASON_REWARD.SEASON_REWARD_NONE:
					NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Challenge_AbsentErr"), null);
					return;
				case (int)PVP_SEASON_REWARD.SEASON_REWARD_GIVED:
					NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Challenge_0001"), null);
					return;
			}
		}
		// The flag is set before the request so that a second tap is refused at once.
		m_ReqChallengeReward = true;
		if (NChallengeManager.sm_Instance)
		{
			NChallengeManager.sm_Instance.ReqPvpSeasonReward();
		}
	}

	public void StartChallengeDlg()
	{
		// Sets the same ready-panel statics as OnClick_StartChallenge, but pushes the assigned
		// dialog prefab instead of the bundle path.
		NPanelGameReadyGui.sm_titleName = NUtil.Localize("Label_Challenge_Ready");
		NPanelGameReadyGui.sm_troopName = NUtil.Localize("Label_Challenge_Mode");

		if (m_StartChallengeDlgPrefab != null)
		{
			NManagerBase.sm_BaseInstance.PushDialog(m_StartChallengeDlgPrefab);
		}
	}

	public void StartChallengeGame()
	{
		NStageInstance.sm_Instance.SendStartPvpGame(true);
	}

	public void OnClick_PvpSeasonJoin()
	{

	}

	//계속 덱편성
	public void OnClick_ContinueDlg()
	{
		if (NChallengeManager.sm_Instance)
		{
			// Opens the dialog for continuing deck editing, loaded from the challenge bundle path.
			NChallengeManager.sm_Instance.PushDialog("bundle/gui/challenge/NChallengeGameContinueDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
	}
}
