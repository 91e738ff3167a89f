/*
 * Builds and refreshes the road trial map screen. Start hides both buttons and spawns a gate
 * prefab under each gate slot along with the current-gate effect. It then calls PacketTrialInfo,
 * and refreshes at once only when that returns false. UpdateSceneRootGui reads RoadTrialInfo to
 * set the start or reset button, the reward dialog, the gates, the effect position, the scroll
 * focus and the search price. Gate clicks and the start button go through OpenGateInfo or
 * TryMatchInfo. These check the season window and the chosen difficulty before opening dialogs or
 * starting session coroutines.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using GameLoad;

public class NSceneRoadTrialRootGui : NSceneRootGuiBase
{
	public static NSceneRoadTrialRootGui sm_Instance = null;

	public UIScrollBar m_ScrollBar;
	public GameObject m_BtnStartObj;
	public GameObject m_BtnResetObj;
	public NRoadTrialInfoGui m_RoadTrialInfoGui;
	public NPanelRoadTrialRewardDlg m_RoadTrialRewardDlg;
	public GameObject[] m_RoadTrialGateObjList;
	public GameObject m_RoadTrialGatePrefab;
	public GameObject m_BigRoadTrialGatePrefab;
	public GameObject[] m_RoadTrialGateFxObjList;
	public UIPanel m_FocusPanel;
	public TweenScale m_FocusTwScale;
	public float m_FocusMoveStrength = 3f;
	UIScrollView m_FocusScrollView;
	SpringPanel m_FocusSpring;
	/// <summary>
	/// LateUpdate zeroes the scroll view's momentum when its magnitude falls below this value.
	/// </summary>
	public float m_ScrollViewFriction = 0.002f;
	/// <summary>
	/// Must be positive, because InitGui takes (i + 1) modulo this value; with 3, the slots at
	/// indices 2, 5, 8 get the big gate.
	/// </summary>
	public int m_BigGateInterval = 3;
	/// <summary>
	/// When true, the last slot also gets the big gate, whatever the interval.
	/// </summary>
	public bool m_IsLastBigGate = true;
	/// <summary>
	/// Set by OpenGateInfo and compared there against stageClearIndex + 1.
	/// </summary>
	int m_Gate;
	public int Gate { get { return m_Gate; } }

	NPanelRoadTrialSkipDlg m_RoadTrialSkipDlg;
	public NPanelRoadTrialSkipDlg RoadTrialSkipDlg { get { return m_RoadTrialSkipDlg; } }

	public UISprite m_SpBtnReward;

	public UIViewport m_fxViewport;

	public UILabel m_TxSearchPrice;
	public UILabel txRubyPrice;

	GameObject m_CurGateEff;

	public NSceneRoadTrialRootGui() { }

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;

		if (m_fxViewport != null)
		{
			// The effect viewport renders from the object named "UI Camera". If there is none, the
			// viewport keeps its current camera.
			GameObject UICamera = GameObject.Find("UI Camera");
			if (UICamera != null)
			{
				m_fxViewport.sourceCamera = UICamera.GetComponent<Camera>();
			}
		}

		// Without a focus panel, LateUpdate has nothing to act on.
		if (m_FocusPanel != null)
			m_FocusScrollView = m_FocusPanel.GetComponent<UIScrollView>();
	}

	protected override void Start()
	{
		base.Start();

		if (null != m_BtnStartObj)
			m_BtnStartObj.SetActive(false);

		if (null != m_BtnResetObj)
			m_BtnResetObj.SetActive(false);

		InitGui();

		if (null != NRoadTrialInven.sm_Instance)
		{
			// A false result refreshes the GUI right away; otherwise the refresh is left to a
			// later UpdateSceneRootGui call.
			if (!NRoadTrialInven.sm_Instance.PacketTrialInfo())
			{
				UpdateSceneRootGui();
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	void InitGui()
	{
		if (null != m_RoadTrialGateObjList && null != m_RoadTrialGatePrefab)
		{
			for (int i = 0; i < m_RoadTrialGateObjList.Length; ++i)
			{
				if (null == m_RoadTrialGateObjList[i])
					continue;

				// Slots that already hold a gate GUI are skipped, so gates are not spawned twice.
				var component = m_RoadTrialGateObjList[i].transform.GetComponentInChildren<NRoadTrialGateGui>();
				if (null == component)
				{
					GameObject go = null;
					bool bBigGate = false;
					if (m_IsLastBigGate)
					{
						if (i == (m_RoadTrialGateObjList.Length - 1))
							bBigGate = true;
					}
					// For example, with interval 3, five slots and m_IsLastBigGate set, indices 2
					// and 4 get the big prefab and 0, 1, 3 get the normal one.
					if ((i + 1) % m_BigGateInterval == 0 || bBigGate)
					{
						go = NGuiBase.AddChild(m_RoadTrialGateObjList[i], m_BigRoadTrialGatePrefab, false);
					}
					else
					{
						go = NGuiBase.AddChild(m_RoadTrialGateObjList[i], m_RoadTrialGatePrefab, false);
					}

					if (null != go)
					{
						component = go.GetComponent<NRoadTrialGateGui>();
						if (null != component)
							component.UpdateRoadTrialGateGui(i);
					}
				}
			}
		}

		// Created only while no effect exists; UpdateSceneRootGui later moves it under the current
		// gate.
		if (m_CurGateEff == null && NRoadTrialManager.sm_Instance != null)
		{
			m_CurGateEff = NRoadTrialManager.sm_Instance.CreateGateEff();
		}
	}

	void LateUpdate()
	{
		if (m_FocusScrollView != null)
		{
			// When the view had to be pulled back inside its bounds, a running focus spring is
			// switched off so it stops moving the panel.
			if (m_FocusScrollView.RestrictWithinBounds(true))
			{
				if (m_FocusSpring != null && m_FocusSpring.enabled)
				{
					m_FocusSpring.enabled = false;
				}
			}
			else if (m_FocusScrollView.currentMomentum.magnitude < m_ScrollViewFriction)
			{
				// Cuts leftover slow drift to a full stop.
				m_FocusScrollView.currentMomentum = Vector3.zero;
			}
		}
	}

	public void UpdateSceneRootGui(bool bFocus = true)
	{
		// Every later step relies on the inventory and RoadTrialInfo, so nothing is refreshed
		// without them.
		if (null == NRoadTrialInven.sm_Instance || null == NRoadTrialInven.sm_Instance.RoadTrialInfo)
			return;

		// The ruby label always shows the INIT_RUBY_NUM constant.
		uint nGiveRuby = NConstantsCS.RoadTrialDefine.INIT_RUBY_NUM;
		if (null != txRubyPrice)
		{
			txRubyPrice.text = string.Format("{0}", nGiveRuby);
		}

		// Once the reward is taken, the reset button shows instead of the start button.
		if (NRoadTrialInven.sm_Instance.RoadTrialInfo.isReward)
		{
			ShowBtn(false);
		}
		else
		{
			ShowBtn(true);
		}

		if (null != m_RoadTrialInfoGui)
		{
			m_RoadTrialInfoGui.UpdateGui();
		}

		if (null != m_RoadTrialRewardDlg)
		{
			if (NRoadTrialInven.sm_Instance.RoadTrialInfo.isReward)
			{
				m_RoadTrialRewardDlg.ClearScrollView();
			}
			else
			{
				m_RoadTrialRewardDlg.UpdateRoadTrialRewardDlg();
			}
		}

		if (null != m_RoadTrialGateObjList && null != m_RoadTrialGatePrefab)
		{
			for (int i = 0; i < m_RoadTrialGateObjList.Length; ++i)
			{
				if (null == m_RoadTrialGateObjList[i])
					continue;

				var component = m_RoadTrialGateObjList[i].transform.GetComponentInChildren<NRoadTrialGateGui>();
				if (null != component)
				{
					component.UpdateRoadTrialGateGui(i);
				}
			}
		}

		if (null != NRoadTrialInven.sm_Instance)
		{
			// The effect sits on the slot at stageClearIndex; at or beyond the slot count it stays
			// where it was.
			int index = NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex;
			if (index < (m_RoadTrialGateObjList.Length))
			{
				GameObject CurGate = m_RoadTrialGateObjList[index];
				if (null != CurGate && m_CurGateEff != null)
				{
					m_CurGateEff.transform.parent = CurGate.transform;
					m_CurGateEff.transform.localPosition = Vector3.zero;
					m_CurGateEff.transform.localRotation = Quaternion.identity;
					m_CurGateEff.transform.localScale = Vector3.one;
				}
			}
		}

		if (null != NRoadTrialInven.sm_Instance && bFocus)
		{
			// Focus goes to the slot at stageClearIndex while a next stage exists, and to the slot
			// before it when none does. Passing bFocus false skips this step.
			int index = NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex;
			GameObject target = null;

			if (!NRoadTrialManager.sm_Instance.EnableNextStageData())
			{
				target = m_RoadTrialGateObjList[index - 1];
			}
			else if (index < (m_RoadTrialGateObjList.Length))
			{
				target = m_RoadTrialGateObjList[index];
			}

			if (null != target)
				StartCoroutine(FocusTarget(m_FocusPanel, target.transform.position, m_FocusMoveStrength));
		}


		if (null != m_RoadTrialGateFxObjList)
		{
			// Effects up to and including stageClearIndex are on; for example, with index 2,
			// effects 0, 1 and 2 show.
			int nIdex = NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex;
			for (int i = 0; i < m_RoadTrialGateFxObjList.Length; i++)
			{
				GameObject obj = m_RoadTrialGateFxObjList[i];
				if (null != obj)
				{
					if (i <= nIdex)
					{
						obj.SetActive(true);
					}
					else
					{
						obj.SetActive(false);
					}
				}
			}
		}

		if (null != m_SpBtnReward)
		{
			if (null != NRoadTrialInven.sm_Instance && null != NRoadTrialInven.sm_Instance.RoadTrialInfo && NRoadTrialInven.sm_Instance.RoadTrialInfo.isReward)
			{
				// A half-transparent reward button marks a reward already taken.
				m_SpBtnReward.color = new Color(1f, 1f, 1f, 0.5f);
			}
			else
			{
				m_SpBtnReward.color = Color.white;
			}
		}

		bool isSearchState = false;
		if (null != NRoadTrialInven.sm_Instance)
			isSearchState = NRoadTrialInven.sm_Instance.IsSearchState();

		int searchPrice = 0;
		// Outside the search state, the label shows 0 through GetMoneyString.
		if (isSearchState && null != NRoadTrialInven.sm_Instance && null != NRoadTrialInven.sm_Instance.RoadTrialInfo)
		{
			// roadTrialMatchExpireDate가 설정된 상황이다.
			searchPrice = NRoadTrialInven.sm_Instance.GetSearchPrice();
		}

		if (null != m_TxSearchPrice)
		{
			m_TxSearchPrice.text = NUtil.GetMoneyString(searchPrice.ToString());
		}

		UpdatePrevExistRewardGui();
	}

	bool UpdatePrevExistRewardGui()
	{
		// With a session, now equals the session's m_ServerTime, reached by adding the
		// server-minus-local offset to local time.
		DateTime now = System.DateTime.Now;
		if (null != NSession.sm_Session)
		{
			TimeSpan ServerTime = NSession.sm_Session.m_ServerTime - DateTime.Now;
			now = DateTime.Now + ServerTime;
		}

		// Runs when the reward is unclaimed, at least one stage is cleared and the run was entered
		// on a different calendar day than now. It then opens the reward dialog with IsReward set
		// and returns true, which makes TryMatchInfo stop.
		if (null != NRoadTrialInven.sm_Instance && null != NRoadTrialInven.sm_Instance.RoadTrialInfo &&
			!NRoadTrialInven.sm_Instance.RoadTrialInfo.isReward &&
			NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex > 0 &&
			NRoadTrialInven.sm_Instance.RoadTrialInfo.roadTrialEnterDate.Date != now.Date)
		{
			if (null != NRoadTrialManager.sm_Instance)
			{
				GameObject GoRewardDlg = NRoadTrialManager.sm_Instance.PushDialog("bundle/gui/roadTrial/NPanelRoadTrialRewardDlg.prefab", CachingType.Mortality_LoadStep);
				if (null != GoRewardDlg)
				{
					NPanelRoadTrialRewardDlg DlgRewardDlg = GoRewardDlg.GetComponent<NPanelRoadTrialRewardDlg>();
					if (null != DlgRewardDlg)
						DlgRewardDlg.IsReward = true;

					return true;
				}
			}
		}
		return false;
	}

	void ShowBtn(bool showStart)
	{
		if (null != m_BtnStartObj)
			m_BtnStartObj.SetActive(showStart);

		if (null != m_BtnResetObj)
			m_BtnResetObj.SetActive(!showStart);

		// Assumes the road trial manager exists in the scene; the start button is enabled and
		// drawn Normal only while a next stage exists.
		bool enableBtnStart = NRoadTrialManager.sm_Instance.EnableNextStageData();
		if (null != m_BtnStartObj)
		{
			UIButton BtnStart = m_BtnStartObj.GetComponent<UIButton>();
			if (null != BtnStart)
			{
				BtnStart.enabled = enableBtnStart;
				if (true == enableBtnStart)
				{
					BtnStart.SetState(UIButtonColor.State.Normal, true);
				}
				else
				{
					BtnStart.SetState(UIButtonColor.State.Disabled, true);
				}
			}
		}
	}

	/// <summary>
	/// Resets the focus tween to its start scale and computes the panel offset. It then waits 0.1 s
	/// before playing the tween and starting a spring toward that offset. The spring is kept so
	/// LateUpdate can stop it.
	/// </summary>
	IEnumerator FocusTarget(UIPanel panel, Vector3 position, float strength)
	{
		if (null != m_FocusTwScale)
			m_FocusTwScale.gameObject.transform.localScale = m_FocusTwScale.from;

		Vector3 offset = Vector3.zero;

		if (panel != null && panel.clipping != UIDrawCall.Clipping.None)
		{
			UIScrollView sv = panel.GetComponent<UIScrollView>();
			// Negating the target's panel-space position gives the move that centres it. On axes
			// the scroll view cannot move, the panel keeps its current coordinate.
			offset = -panel.cachedTransform.InverseTransformPoint(position);
			if (!sv.canMoveHorizontally) offset.x = panel.cachedTransform.localPosition.x;
			if (!sv.canMoveVertically) offset.y = panel.cachedTransform.localPosition.y;
		}

		yield return new WaitForSeconds(0.1f);

		if (null != m_FocusTwScale)
			m_FocusTwScale.enabled = true;

		if (panel != null && panel.clipping != UIDrawCall.Clipping.None)
		{
			m_FocusSpring = SpringPanel.Begin(panel.cachedGameObject, offset, strength);
		}
	}

	// 보류
	public int GetSkipRuby(int skipStage)
	{
		// Always returns 0, whatever skipStage is.
		return 0;
	}

	public void OpenGateInfo(int Gate)
	{
		// Stored before any check, so Gate holds the last clicked gate even when nothing opens.
		m_Gate = Gate;

		if (NRoadTrialInven.sm_Instance.RoadTrialInfo.isReward)
		{
			return;
		}

		// For example, with stageClearIndex 3, clicking gate 4 goes to TryMatchInfo.
		int nClearedIndex = NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex + 1;

		if(nClearedIndex == m_Gate)
		{
			// 원정 매칭 시작.
			TryMatchInfo();
			return;
		}

		// From EndDT to CalculateEndDT inclusive, only a notice opens, showing both times as
		// HH:mm.
		DateTime now = (null != NSession.sm_Session) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
		if (null != NRoadTrialInven.sm_Instance && now >= NRoadTrialInven.sm_Instance.EndDT && now <= NRoadTrialInven.sm_Instance.CalculateEndDT)
		{
			// 이미 원정 끝났으니 대전할 스테이지가 없다.
			string strEnd = NRoadTrialInven.sm_Instance.EndDT.ToString("HH:mm");
			string strCalculateEnd = NRoadTrialInven.sm_Instance.CalculateEndDT.ToString("HH:mm");
			// @원정 종료 시간: {0}\n@원정 결산 시각: 원정 종료후 {1}
			string msg = string.Format(NUtil.Localize("Label_RoadTrial_Season_Calculate"), strEnd, strCalculateEnd);
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), msg, null, string.Empty);
			return;
		}


		ushort nLevelOfDifficulty = NRoadTrialInven.sm_Instance.LevelOfDifficulty;
		ushort nStageCleardIndex = NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex;

		// Difficulty 0 with nothing cleared asks the player to pick one. Difficulty 0 in the
		// middle of a run falls back to LastLevelOfDifficulty.
		if (nLevelOfDifficulty == 0 && nStageCleardIndex == 0)
		{
			// 원정 난이도 선택.
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("RoadTrial_SelectLod_Plz"), null, string.Empty);
		}
		else
		{
			if (nLevelOfDifficulty == 0)
			{
				// 진행중이면 이어 진행.
				NRoadTrialInven.sm_Instance.LevelOfDifficulty = NRoadTrialInven.sm_Instance.LastLevelOfDifficulty;
			}

			bool isSearchState = false;
			// 매칭 정보가 있는지 확인한다.
			if (null != NRoadTrialInven.sm_Instance)
				isSearchState = NRoadTrialInven.sm_Instance.IsSearchState((ushort)Gate);

			// Unlike TryMatchInfo, the search check and the session call here use the clicked
			// gate's number.
			if (isSearchState)
			{
				// 원정에 필요한 정보를 가져오는 트랜잭션을 먼저 한다.
				if (NSession.sm_Session)
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_RoadTrialStageInfo((ushort)Gate));
			}
			else
			{
				if (null != NManagerBase.sm_BaseInstance)
					NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/roadTrial/NPanelRoadTrialStartDlg.prefab", CachingType.Mortality_LoadStep);
			}
		}

		return;
	}

	public void OnClick_PreStage()
	{
		if (null != NRoadTrialManager.sm_Instance)
			NRoadTrialManager.sm_Instance.ChangeToPreStage();
	}

	public void OnClick_ChangeRoadTrialDeck()
	{
		if ( NRoadTrialManager.sm_Instance )
			NRoadTrialManager.sm_Instance.ChangeToRoadTrialDeck();
	}

	/// <summary>
	/// Checks run in order: a next stage must exist, then the inventory, then any previous-day
	/// reward dialog, then the settlement window. Difficulty selection, match entry or the start
	/// dialog follows.
	/// </summary>
	public void TryMatchInfo()
	{
		// 다음 원정 진행 가능 상태가 아니라면
		if (!NRoadTrialManager.sm_Instance.EnableNextStageData())
			return;

		if (null == NRoadTrialInven.sm_Instance)
			return;

		if (UpdatePrevExistRewardGui())
			return;

		DateTime now = (null != NSession.sm_Session) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
		if (null != NRoadTrialInven.sm_Instance && now >= NRoadTrialInven.sm_Instance.EndDT && now <= NRoadTrialInven.sm_Instance.CalculateEndDT)
		{
			// 이미 원정 끝났으니 대전할 스테이지가 없다.
			string strEnd = NRoadTrialInven.sm_Instance.EndDT.ToString("HH:mm");
			string strCalculateEnd = NRoadTrialInven.sm_Instance.CalculateEndDT.ToString("HH:mm");
			// @원정 종료 시간: {0}\n@원정 결산 시각: 원정 종료후 {1}
			string msg = string.Format(NUtil.Localize("Label_RoadTrial_Season_Calculate"), strEnd, strCalculateEnd);
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), msg, null, string.Empty);
			return;
		}

		ushort nStageCleardIndex = NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex;
		ushort nLevelOfDifficulty = NRoadTrialInven.sm_Instance.LevelOfDifficulty;

		// The difficulty dialog is pushed only when none is open, so repeated clicks do not stack
		// it.
		if (nLevelOfDifficulty == 0 && nStageCleardIndex == 0)
		{
			// 원정 난이도 선택.
			if (null != NManagerBase.sm_BaseInstance && NPanelRoadTrialSelectLODDlg.sm_Instance == null)
				NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/roadTrial/NPanelRoadTrialSelectLODDlg.prefab", CachingType.Mortality_LoadStep);
		}
		else
		{
			// 마지막에 진행하였던 난이도로 시작한다.
			if(nLevelOfDifficulty == 0)
			{
				NRoadTrialInven.sm_Instance.LevelOfDifficulty = NRoadTrialInven.sm_Instance.LastLevelOfDifficulty;
			}

			bool isSearchState = false;
			// 매칭 정보가 있는지 확인한다.
			if (null != NRoadTrialInven.sm_Instance)
				isSearchState = NRoadTrialInven.sm_Instance.IsSearchState();

			if (isSearchState)
			{
				
				// 매칭 정보가 있다면 대전으로 진입한다.
				if (NSession.sm_Session)
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_RoadTrialMatchInfo());
			}
			else
			{
				if (null != NManagerBase.sm_BaseInstance)
					NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/roadTrial/NPanelRoadTrialStartDlg.prefab", CachingType.Mortality_LoadStep);
			}
		}
	}

	public void OnClick_StartGame()
	{
		TryMatchInfo();
	}

	public void OnClick_Reset()
	{
		if (null != NRoadTrialManager.sm_Instance)
			NRoadTrialManager.sm_Instance.PushDialog("bundle/gui/roadTrial/NPanelRoadTrialResetDlg.prefab", CachingType.Mortality_LoadStep);
	}

	public void OnClick_GetReward()
	{
		// The claimed and no-progress cases only show a notice. Otherwise the reward dialog opens
		// without IsReward set, unlike in UpdatePrevExistRewardGui.
		if (null != NRoadTrialInven.sm_Instance && null != NRoadTrialInven.sm_Instance.RoadTrialInfo && NRoadTrialInven.sm_Instance.RoadTrialInfo.isReward)
		{
			// 이미 보상을 받았습니다.
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_RoadTrial_Already_Reward"), null, string.Empty);
			return;
		}

		if (null != NRoadTrialInven.sm_Instance && NRoadTrialInven.sm_Instance.RoadTrialInfo != null && NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex == 0)
		{
			// 원정 기록이 없어 보상을 받을수 없습니다.
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_RoadTrial_NotContinue"), null, string.Empty);
			return;
		}

		if (null != NRoadTrialManager.sm_Instance)
			NRoadTrialManager.sm_Instance.PushDialog("bundle/gui/roadTrial/NPanelRoadTrialRewardDlg.prefab", CachingType.Mortality_LoadStep);
	}

	public void OnClick_OpenHelp()
	{
		if (null != NHelpInven.sm_Instance)
			NHelpInven.sm_Instance.OpenHelp(NHelpLeftTabType.RoadTrial, 0);
	}
}
