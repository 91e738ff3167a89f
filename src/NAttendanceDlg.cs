/*
 * Shows an attendance reward calendar split into pages of NConstants.ATTENDANCE_PAGE_COUNT steps,
 * picks one representative reward per page, and asks the server to record today's attendance.
 * Start fixes the per-page reward picks through ReprefixReward, selects the page from the server's
 * day count, then calls RefreshGui, which runs UpdateGui for the labels, RefreshChild for the day
 * slots and RefreshReward for a coroutine that shows either a 3D card model or an item icon. Every
 * frame, Update refreshes the dirty flags and lets AttendenceCheck start a server request, spaced
 * out by SERVER_SYNC_WAIT_TIME and blocked while m_WaitForServer is set. All reads go through
 * GetNetAttendenceInfo, which returns a clamped copy of the Default-type attendance data and never
 * returns null. sm_PrefixRewardIndex is static, so its picks outlive a dialog instance until
 * ReprefixReward runs again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NAttendanceDlg : NGuiBase
{
	// 출석 테스트용 Dirty 플래그.
	[HideInInspector] public bool Dirty_AttendenceTest { get; set; }

	// 출석 체크 Dirty 플래그.
	[HideInInspector] public bool Dirty_AttendenceCheck { get; set; }

	/// <summary>
	/// One toggle per page, indexed by the zero-based page number; ChangeWeek only reacts to a
	/// toggle that is currently on.
	/// </summary>
	public UIToggle[] m_Toggles;
	public UIGrid m_AttendanceObject;
	/// <summary>
	/// Day slots of the visible page; RefreshChild gives each one its step number, and UpdateGui
	/// and RecvReward look slots up by position or by step.
	/// </summary>
	public NAttendanceObject[] m_attendanceObject;
	/// <summary>
	/// Only one of m_RewardPlayer (card model) and m_RewardItem (item icon) is left active after
	/// RefreshRewardCo.
	/// </summary>
	public NPlayer m_RewardPlayer;
	public NUpdateItemInfo m_RewardItem;
	public UILabel m_AttendType;
	public UILabel m_AttendanceSubject;
	public UILabel m_RemaindDayMonth;
	public UILabel m_RemaindDayWeek;
	public UILabel m_RemaindDayBySever;
	public UILabel m_ClearAllRewardDesc;
	public UILabel m_ClearWeekRewardDesc;
	public UILabel m_RewardDayDesc;
	public AudioClip m_ClearAudio;
	/// <summary>
	/// Hidden in Start.
	/// </summary>
	public GameObject m_EditObject;
	/// <summary>
	/// Marker that UpdateGui moves onto the slot of the next reward day.
	/// </summary>
	public Transform m_NextRewardEffect;

	/// <summary>
	/// Cached by UpdateGui; when it is null, UpdateGui stops before the reward descriptions and the
	/// next-reward marker.
	/// </summary>
	protected NAttendanceData AttendanceData { get; set; }
	/// <summary>
	/// Zero-based index of the visible page, used by RefreshChild, the reward coroutine and the
	/// week description.
	/// </summary>
	protected int CurrentWeekNum { get; set; }
	/// <summary>
	/// Re-entry guard for RefreshRewardCo. It is true while a build runs and is cleared at the end
	/// of the coroutine.
	/// </summary>
	protected bool BuilReward { get; set; }

	/// <summary>
	/// While true, AttendenceCheck sends no new request. This class only ever sets it to true; the
	/// public property is the way it goes back to false.
	/// </summary>
	protected bool m_WaitForServer = false;
	public bool WaitForServer { get { return m_WaitForServer; } set { m_WaitForServer = value; } }

	// 받기 버튼 누르기전 로딩 체크
	protected bool m_LoadModel = false; 

	/// <summary>
	/// Time of the last attempt to start an attendance request. MinValue means no attempt yet, so
	/// the first check is not delayed.
	/// </summary>
	private DateTime m_LastTime = DateTime.MinValue;

	// 다음 페이지 단위 지급 물품 예고
	private static int[] sm_PrefixRewardIndex;

	/// <summary>
	/// Chooses, for each of the four pages, the card or item index to preview, and stores it in
	/// sm_PrefixRewardIndex. Pages with no data keep 0, which is the no-reward default.
	/// </summary>
	public static void ReprefixReward()
	{
		// GetNetAttendenceInfo always returns an object, so only the two singletons can make the
		// data lookup below be skipped.
		NetAttendenceInfo net = GetNetAttendenceInfo();

		if (sm_PrefixRewardIndex == null)
		{
			// Fixed at four pages; later calls reuse the same array and overwrite every entry.
			sm_PrefixRewardIndex = new int[4];
		}

		NAttendanceData data = null;
		if (NDataManager.sm_Instance != null && NUserInstance.sm_Instance != null && net != null)
			NDataManager.sm_Instance.DATA_ATTENDANCE_MAP.TryGetValue(net.AttendenceIndex, out data);

		for (int i = 0; i < sm_PrefixRewardIndex.Length; ++i)
		{
			// 천장이 있기 때문에 default 값은 noReward 가 되어야 한다
			sm_PrefixRewardIndex[i] = 0;

			if (data == null) { continue; }

			// 대표로 보여줄 키 값
			NAttendanceData.NAttendanceStepData representativeStepData = null;
			// The last step of page i is the one shown. For example, if the page count is 7, page
			// 0 uses step 7 and page 3 uses step 28.
			int representativeIndex = (i + 1) * NConstants.ATTENDANCE_PAGE_COUNT;
			{
				if (data != null && data.m_Step.ContainsKey((ushort)representativeIndex))
				{
					representativeStepData = data.m_Step[(ushort)representativeIndex];
				}
			}

			if (representativeStepData == null) continue;

			if (representativeStepData.m_RewardData == null) continue;

			// Only the first reward of the step is considered.
			NRewardData.NRewardBase reward = representativeStepData.m_RewardData.m_Rewards[0];
			if (reward == null) continue;

			// Without a chance table the page keeps 0, because the switch below needs the reward's
			// repository kind.
			NChanceTable chance_table = reward.GetChanceTable();
			if( chance_table == null) continue;

			// 확률 아이템의 경우 마지막 하나가 모든 확률을 포함하기 때문에 랜덤으로 고를 수 없다
			int rewardItemIndex= -1;
			switch( chance_table.m_RewardReposit )
			{
				case NRewardReposit.CardInven:
					{
						NCardData[] rewardCards = reward.GetCards();
						if( rewardCards == null || rewardCards.Length <= 0) { continue; }

						// The random range excludes its upper bound, so the last entry, which
						// holds the combined odds, is never chosen. With 3 cards, index 0 or 1 is
						// picked; with 1 card, index 0 is always used.
						int rewardIndex = 0;
						int lastRewardIndex = rewardCards.Length - 1;
						if (lastRewardIndex > 0)
						{
							// 랜덤의 여지 남김
							rewardIndex = UnityEngine.Random.RandomRange(0, lastRewardIndex);
						}

						if (rewardIndex < rewardCards.Length && rewardCards[rewardIndex] != null)
							rewardItemIndex = rewardCards[rewardIndex].m_CardIndex;
					}
					break;

				case NRewardReposit.ItemInven:
					{
						NItemData[] rewardItems = reward.GetItems();
						if( rewardItems == null || rewardItems.Length <= 0) { continue; }

						int rewardIndex = 0;
						int lastRewardIndex = rewardItems.Length - 1;
						if (lastRewardIndex > 0)
						{
							// 랜덤의 여지 남김
							rewardIndex = UnityEngine.Random.RandomRange(0, lastRewardIndex);
						}

						if (rewardIndex < rewardItems.Length && rewardItems[rewardIndex] != null)
							rewardItemIndex = rewardItems[rewardIndex].m_ItemIndex;
					}
					break;

				default: break;
			}

			// The stored value is the card or item data index (m_CardIndex or m_ItemIndex), not a
			// position in the array.
			if (rewardItemIndex >= 0)
			{
				sm_PrefixRewardIndex[i] = rewardItemIndex;
			}
		}
	}

	/// <summary>
	/// Turns a page's stored pick into card or item data. It returns true whenever the page's step
	/// has reward data and the stored value is not negative, even when neither out value is found.
	/// </summary>
	public static bool GetRepresentativeGoods(int index, out NCardData find_card, out NItemData find_item)
	{
		NetAttendenceInfo net = GetNetAttendenceInfo();

		find_card = null;
		find_item = null;

		// The out values are already null, so every early false return leaves both empty.
		if (sm_PrefixRewardIndex == null ||
			index >= sm_PrefixRewardIndex.Length)
			return false;

		NAttendanceData data = null;
		if ( NDataManager.sm_Instance != null && NUserInstance.sm_Instance != null && net != null)
			NDataManager.sm_Instance.DATA_ATTENDANCE_MAP.TryGetValue(net.AttendenceIndex, out data);

		// 대표로 보여줄 키 값
		NAttendanceData.NAttendanceStepData representativeStepData = null;
		// Same representative step as in ReprefixReward: the last step of the page.
		int representativeIndex = (index + 1) * NConstants.ATTENDANCE_PAGE_COUNT;
		{
			if (data != null && data.m_Step.ContainsKey((ushort)representativeIndex))
			{
				representativeStepData = data.m_Step[(ushort)representativeIndex];
			}
		}
		if (representativeStepData == null || representativeStepData.m_RewardData == null)
			return false;

		NRewardData.NRewardBase reward = representativeStepData.m_RewardData.m_Rewards[0];

		int rewardItemIndex = sm_PrefixRewardIndex[index];
		if (rewardItemIndex < 0)
			return false;

		// With a chance table, the stored value is looked up as a data key. Without one, it is
		// used as a position: first in the card array and, failing that, in the item array.
		NChanceTable chance_table = reward.GetChanceTable();
		if( chance_table != null)
		{
			switch( chance_table.m_RewardReposit )
			{
				case NRewardReposit.CardInven:
					find_card = NDataManager.sm_Instance.FindCardData(rewardItemIndex);
					break;
				case NRewardReposit.ItemInven:
					find_item = NDataManager.sm_Instance.FindItemData(rewardItemIndex);
					break;
			}
		}
		else
		{
			NCardData[] rewardCards = reward.GetCards();
			if( rewardCards != null && rewardItemIndex < rewardCards.Length)
			{
				find_card = rewardCards[rewardItemIndex];
			}
			else
			{
				NItemData[] rewardItems = reward.GetItems();
				if( rewardItems != null && rewardItemIndex < rewardItems.Length)
				{
					find_item = rewardItems[rewardItemIndex];
				}
			}
		}
		
		// Both out values may still be null here. RefreshRewardCo then takes its item branch and
		// shows an empty icon.
		return true;
	}

	/// <summary>
	/// Single live dialog, set in Awake and cleared in OnDestroy.
	/// </summary>
	public static NAttendanceDlg sm_Instance = null;

	protected void Awake()
	{
		sm_Instance = this;
	}

	/// <summary>
	/// BuilReward is reset before the reward refresh, and CurrentWeekNum must be set before the
	/// toggle and RefreshGui read it.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		// 에딧 오브젝트 리소스 숨기기.
		if( m_EditObject != null )
		{
			m_EditObject.SetActive( false );
		}

		// 서버에게서 받은 보상정보를 가져온다
		NetAttendenceInfo net = GetNetAttendenceInfo();

		BuilReward = false;	// 재방성 (출석 보상 페이지를 나갔다 들어올 때 연출 이전) 보상 번호 미리 고정. 
		ReprefixReward();

		// For example, with a page count of 7: Day 10 gives page 1, and Day 0 gives page 0. Day 14
		// first gives page 2 and is then lowered to 1, so a finished page stays on screen.
		if( NUserInstance.sm_Instance != null && net != null )
		{
			// 7일 페이지 = 어제까지 받은 총 보상 / 페이지 수;
			CurrentWeekNum = net.Day / NConstants.ATTENDANCE_PAGE_COUNT;

			// 7일을 다 받았으면 마지막 페이지를 보여준다
			if(CurrentWeekNum > 0 && net.Day % NConstants.ATTENDANCE_PAGE_COUNT == 0 )
			{
				CurrentWeekNum = CurrentWeekNum - 1;
			}
		}

		// 다음 7일 페이지로 이동하여야할 경우
		if (m_Toggles != null && CurrentWeekNum < m_Toggles.Length &&
			m_Toggles[CurrentWeekNum] != null)
		{
			// The toggle is selected only when the computed page has one.
			m_Toggles[CurrentWeekNum].value = true;
		}

		RefreshGui();
	}

	/// <summary>
	/// The dirty flags are refreshed before the attendance check on each frame.
	/// </summary>
	public void Update()
	{
		Init_Dirty();

		// 출석체크.
		AttendenceCheck();
	}

	/// <summary>
	/// Starts the tutorial check only when no Day7Event attendance check is pending and the session
	/// is in the lobby and not heading to the title.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;

		// 출석 체크 때문에 서버에 들어와 있는 상태에서 튜토리얼 진행 안하도록 하기 위해 요기에서
		// 출석리스트 destroy시점에 출석체크를 하고 있으면 튜토리얼 체크 처리
		bool bTryTutorial = true ;
		if( NUserInstance.sm_Instance != null )
		{
			NUserInstance.AttendenceInstance instance = NUserInstance.sm_Instance.FindAttendence(NAttendanceData.NAttendanceType.Day7Event) ;
			if( instance != null )
			{
				// 출석체크이면 튜토리얼 넘어갈수 없음
				if( instance.NeedAttendenceCheck() )
				{
					bTryTutorial = false ;
				}
			}
		}

		if( bTryTutorial )
		{
			// 튜토리얼 체크 :: 현재 튜토리얼 상태인지 확인하지 않는다. 튜토리얼 체크 상태이면 바로 체크 세션을 보낸다.
			if (NSession.sm_Session != null && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Lobby &&	// 로비씬이면서.
				NSession.sm_Session.ToSceneStage != NSceneStage.SceneStage_Title &&	// 타이틀로 가는 상황이 아니고.
				NUserInstance.sm_Instance != null	// 사용자 정보가 있어야.
				)
			{
				NUserInstance.sm_Instance.ProcessTutorial();
			}
		}
	}

	/// <summary>
	/// Waits frame by frame until any reward model load has finished, so the close does not run in
	/// the middle of a build.
	/// </summary>
	public IEnumerator CloseCo()
	{
		while( m_LoadModel == true )
		{
			yield return new WaitForEndOfFrame();	
		}

		OnClick_Close();
	}

	public override void OnClick_Close ()
	{
		// Fades the reward model out over 0.5 seconds before the base close runs.
		if (m_RewardPlayer != null)
		{
			m_RewardPlayer.SetFadeModel(true, 0.5f, false);
		}

		base.OnClick_Close();
	}

	/// <summary>
	/// Labels first, then the day slots, then the reward preview.
	/// </summary>
	public void RefreshGui()
	{
		UpdateGui();

		RefreshChild();

		RefreshReward();
	}

	// 해당 주의 7일 기록을 보여준다
	public void RefreshChild()
	{
		if (m_attendanceObject == null)
			return ;

		// For example, with a page count of 7, page 2 gives the slots steps 15 to 21.
		int index = CurrentWeekNum * NConstants.ATTENDANCE_PAGE_COUNT;

		for (int i = 0; i < m_attendanceObject.Length; ++i)
		{
			if (m_attendanceObject[i] == null) { continue; }

			// 출석 특별 항목은 따로 불러주어야 한다.
			m_attendanceObject[i].m_StepIndex	= ( i + 1 ) + index;
			m_attendanceObject[i].UpdateGui( NAttendanceData.NAttendanceType.Default );
		}
	}

	// 수령 보상을 보여준다
	public void RefreshReward()
	{
		// A call made while a build is running is dropped, not queued.
		if(BuilReward == false)		// 재진입 막기 
		{
			BuilReward = true;
			StartCoroutine( RefreshRewardCo() ) ;
		}
	}

	// 수령 보상 코루틴
	private IEnumerator RefreshRewardCo()
	{
		// CloseCo waits while this is true.
		m_LoadModel = true;

		NCardData find_card = null;
		NItemData find_item = null;
		bool bFind = GetRepresentativeGoods(CurrentWeekNum, out find_card, out find_item) ;

		if (find_card != null)
		{
			if (m_RewardItem != null)
			{
				// The item icon is reset and hidden, because the card model takes its place.
				m_RewardItem.InitItemInfo();
				m_RewardItem.gameObject.SetActive(false);
			}

			if (m_RewardPlayer != null)
			{
				m_RewardPlayer.ClearModel();
				m_RewardPlayer.gameObject.SetActive(true);

				string path = find_card.GetModelPath(false, false);
				GameObject model = null;
				if (AssetLoader.sm_Instance != null && !string.IsNullOrEmpty(path))
				{
					// Waits for the asset load, and the callback stores the result. With no loader
					// or an empty path, model stays null and is still passed to BuildModel.
					yield return AssetLoader.sm_Instance.StartCoroutine(
						AssetLoader.sm_Instance.Load_Asset<GameObject>(path, (GameObject value) =>
						{
							model = value;
						}, false, false, GameLoad.CachingType.Mortality_LoadStep));
				}
				
				m_RewardPlayer.BuildModel(model, 0, false);
				m_RewardPlayer.SetUseLOD(false);
				m_RewardPlayer.SetRimColor(Color.black, false);
				// Fades the model in over 0.5 seconds.
				m_RewardPlayer.SetFadeModel(false, 0.5f, false);

				// Resets each model's scale and holds it at LOD level 0 with the switcher
				// disabled, so its detail level does not change inside the UI.
				foreach (GameObject go in m_RewardPlayer.ModelObjList)
				{
					go.transform.localScale = Vector3.one;

					LODSwitcher[] sw_arr = go.GetComponentsInChildren<LODSwitcher>();
					if (sw_arr != null)
					{
						foreach (LODSwitcher sw in sw_arr)
						{
							if (sw != null)
							{
								sw.SetLODLevel(0);
								sw.enabled = false;
							}
						}
					}
				}

				if (m_RewardPlayer.m_Ai != null)
				{
					m_RewardPlayer.m_Ai.AniState_Stand(1);
					m_RewardPlayer.m_Ai.PlayAniState("idlestand",0,0);
				}
			}			
		}
		else
		{			
			// 물품을 보여줄 경우 아이콘을 보여준다
			if (m_RewardItem != null)
			{
				// Also reached when GetRepresentativeGoods found nothing, so Item_Data can be
				// null.
				m_RewardItem.gameObject.SetActive(true);
				m_RewardItem.Item_Data = find_item;
			}

			if (m_RewardPlayer != null)
			{
				m_RewardPlayer.gameObject.SetActive(false);
			}
		}

		// Both flags are cleared only when the coroutine reaches its end.
		BuilReward = false;

		m_LoadModel = false;
	}

	public void Init_Dirty()
	{
		NetAttendenceInfo net = GetNetAttendenceInfo();
		if( net == null )
		{
			return;
		}

		// 테스트 모드 끔.
		Dirty_AttendenceTest = false;

		// 출석 처리 제거.
		Dirty_AttendenceCheck = true;

		// 출석 이벤트 활성.
		if( NUserInstance.sm_Instance != null )
		{
			NUserInstance.AttendenceInstance instance = NUserInstance.sm_Instance.FindAttendence(NAttendanceData.NAttendanceType.Default) ;
			if( instance != null )
			{
				// True when the Default attendance needs no check.
				Dirty_AttendenceCheck = !instance.NeedAttendenceCheck();
			}
		}
	}

	/// <summary>
	/// Sends an attendance request when a user exists, no tutorial is playing and the Default
	/// attendance needs a check. Attempts are spaced at least SERVER_SYNC_WAIT_TIME seconds apart.
	/// </summary>
	protected void AttendenceCheck()
	{
		// 유저가 없다.
		if( NUserInstance.sm_Instance == null )
		{
			return;
		}

		// 튜토리얼이 진행 중이라면 통과,
		if( NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying() == true )
		{
			return;
		}

		// 출석 정보 처리.
		NUserInstance.AttendenceInstance instance = NUserInstance.sm_Instance.FindAttendence(NAttendanceData.NAttendanceType.Default) ;
		if( instance == null || instance.net == null || instance.NeedAttendenceCheck() == false)
		{
			return;
		}

		bool bTryAttendCheck = true;
		// Uses server time when a session exists, otherwise the local clock.
		DateTime current_time = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
		if (m_LastTime > DateTime.MinValue)
		{
			bTryAttendCheck = (current_time - m_LastTime).TotalSeconds > NConstants.SERVER_SYNC_WAIT_TIME;
		}

		if (!bTryAttendCheck) { return; }

		// The timestamp is updated before the wait check, so even a blocked attempt restarts the
		// waiting period.
		m_LastTime = current_time;

		if (!m_WaitForServer && NSession.sm_Session != null)
		{


			// Set before the coroutine starts, so the next frames do not send a duplicate request.
			m_WaitForServer = true;
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_AttendenceCheck(instance.net.AttendenceIndex));
		}
	}

	/// <summary>
	/// Fills the remaining-day labels, the attendance type, and the reward descriptions for the
	/// full month and the current page. It also moves the next-reward marker.
	/// </summary>
	protected void UpdateGui()
	{
		NetAttendenceInfo net = GetNetAttendenceInfo();
		if( net == null )
		{
			return;
		}

		// Floored at 0, so a day count above the maximum shows the completion message.
		int iRemaind = NConstants.sm_Instance.GetAttendenceDayMax(true) - (int)net.Day;
		if(iRemaind < 0)
		{
			iRemaind = 0;
		}

		// If 남은 일수 == 0 (마지막날에 받지 않았을 때, iRemaind 수치는 0에 도달 하지 않는다)
		if(iRemaind == 0)
		{
			// 1달 다 채웠음 
			if(m_RemaindDayMonth != null)
			{
				m_RemaindDayMonth.text = NUtil.Localize("Label_Attendance_Regularly_Congratulations");
			}
			if(m_RemaindDayWeek != null)
			{
				m_RemaindDayWeek.text = string.Empty;
			}
			if(m_RemaindDayBySever != null)
			{
				m_RemaindDayBySever.text = string.Empty;
			}
		}
		else
		{
			// D-남은일수
			if(m_RemaindDayBySever != null)
			{
				// [FF8200] is label colour markup placed in front of the text.
				m_RemaindDayBySever.text = string.Format("[FF8200]{0} {1}", NUtil.Localize("Label_Attendance_DDay"), iRemaind);
			}

			// 일정기간 일수 기준
			if(m_RemaindDayMonth != null)
			{
				m_RemaindDayMonth.text = string.Format("{0} [FF8200]{1}{2}", NUtil.Localize("Label_Attendance_Regularly"), iRemaind, NUtil.Localize("Time_Label_Day"));
			}

			// 7일 기준
			if(m_RemaindDayWeek != null)
			{
				// Days left on the current page. For example, with a page count of 7, Day 10 shows
				// 4, and Day 14 shows 7 instead of 0.
				m_RemaindDayWeek.text = string.Format("{0} [FF8200]{1}{2}", NUtil.Localize("Label_Attendance_Regularly"), (NConstants.ATTENDANCE_PAGE_COUNT - (net.Day % NConstants.ATTENDANCE_PAGE_COUNT)), NUtil.Localize("Time_Label_Day"));
			}
		}

		if(m_AttendType != null)
		{
			// 출석 종류 - Default 면 일반, Today 면 첫날방문, Return 이면 복귀
			switch(net.AttendenceIndex)
			{
			case 1: m_AttendType.text = NUtil.Localize("Label_Attendance_New"); break;
			case 2: m_AttendType.text = NUtil.Localize("Label_Attendance_Check"); break;
			case 3: m_AttendType.text = NUtil.Localize("Label_Attendance_Return"); break;
			default: m_AttendType.text = NUtil.Localize("Label_Attendance_Check"); break;
			}
		}

		// 보상물 가져오기
		NAttendanceData data = null;
		if(NDataManager.sm_Instance != null && net != null)
			NDataManager.sm_Instance.DATA_ATTENDANCE_MAP.TryGetValue(net.AttendenceIndex, out data); 

		AttendanceData = data;
		if(AttendanceData == null)
		{
			return ;
		}

		// (현재 출석체크와 관련된)
		if(m_AttendanceSubject != null)
		{
			// 출석명
			m_AttendanceSubject.text = NUtil.Localize(AttendanceData.m_NameNs);
		}
		if(m_ClearAllRewardDesc != null)
		{
			// 출석 28 마지막날의 추가보상 종류 소개
			NAttendanceData.NAttendanceStepData kStepData = null;
			// Step 28 is read as a fixed key for the full-period reward.
			int iKeyValue = 28;
			if(AttendanceData.m_Step.ContainsKey( (ushort)iKeyValue ))
			{
				kStepData = AttendanceData.m_Step[ (ushort)iKeyValue ];
			}

			string 	kRewardDesc = string.Empty; 
			if(kStepData != null && kStepData.m_RewardData != null)
			{
				// Only the first reward is described. An item reward uses the first item's name;
				// otherwise the currency repositories get a localized name and count, and
				// GoodsInven or unlisted kinds leave the text empty.
				NRewardData.NRewardBase kRewardData = kStepData.m_RewardData.m_Rewards[0];
	 			NItemData[] items = kRewardData.GetItems();
				if (items != null)
				{
					kRewardDesc = items[0].GetItemNameNS();
				}
				else
				{
					switch( kRewardData.Reposit )
					{
					case NRewardReposit.GoodsInven :
						break;

					case NRewardReposit.GoldInven :
						{
							kRewardDesc = NUtil.Localize("Item_NS_Gold") + " " + "x"+kRewardData.GetCount();
						}
						break;

					case NRewardReposit.RubyInven :
						{
							kRewardDesc = NUtil.Localize("Item_NS_Ruby") + " " + "x" + kRewardData.GetCount();
						}
						break;

					case NRewardReposit.FlagInven :
						{
							kRewardDesc = NUtil.Localize("Item_NS_Flag") + " " + "x" + kRewardData.GetCount();
						}
						break;
						
					case NRewardReposit.CrystalInven :
						{
							kRewardDesc = NUtil.Localize("Item_NS_Cristal") + " " + "x" + kRewardData.GetCount();
						}
						break;
						
					case NRewardReposit.DiamondInven :
						{
							kRewardDesc = NUtil.Localize("Item_NS_Dia") + " " + "x" + kRewardData.GetCount();
						}
						break;
						
					case NRewardReposit.HonorInven :
						{
							kRewardDesc = NUtil.Localize("Item_NS_Honor") + " " + "x" + kRewardData.GetCount();
						}
						break;
					case NRewardReposit.ScalesInven:
						{
							kRewardDesc = NUtil.Localize("Item_NS_DragonScales") + " " + "x" + kRewardData.GetCount();
						}
						break;
					case NRewardReposit.SealInven:
						{
							kRewardDesc = NUtil.Localize("Item_NS_Guild_Seal") + " " + "x" + kRewardData.GetCount();
						}
						break;
					case NRewardReposit.TrophyInven:
						{
							kRewardDesc = NUtil.Localize("Item_NS_Trophy") + " " + "x" + kRewardData.GetCount();
						}
						break;
					}
				}	
			}	

			// 보상 표시가 없다면 unkown 으로 셋팅.
			if(string.IsNullOrEmpty( kRewardDesc ))
			{
				kRewardDesc = "unkown";
			}

			string desc_format = NUtil.Localize("Message_Attendance_Clear_AllReward");
			// If the localized format is empty, the raw description is shown; otherwise it fills
			// {0}.
			m_ClearAllRewardDesc.text = string.IsNullOrEmpty(desc_format) ? kRewardDesc : string.Format(desc_format, kRewardDesc);
		}

		if(m_ClearWeekRewardDesc != null)
		{
			// 출석 7,14,21,텀을 마지막날 보상에 대한 종류 소개
			NAttendanceData.NAttendanceStepData kStepData = null;
			// Last step of the visible page, as in ReprefixReward.
			int iKeyValue = (CurrentWeekNum+1) * NConstants.ATTENDANCE_PAGE_COUNT;
			if(AttendanceData.m_Step.ContainsKey( (ushort)iKeyValue ))
			{
				kStepData = AttendanceData.m_Step[ (ushort)iKeyValue ];
			}

			string kRewardDesc = string.Empty; 
			if(kStepData != null && kStepData.m_RewardData != null)
			{
				NRewardData.NRewardBase kRewardData = kStepData.m_RewardData.m_Rewards[0];
				NItemData[] items = kRewardData.GetItems();
				if (items != null)
				{
					kRewardDesc = items[0].GetItemNameNS();
				}
				else
				{
					switch( kRewardData.Reposit )
					{
					case NRewardReposit.GoodsInven :
						break;

					case NRewardReposit.GoldInven :
						{
							kRewardDesc = NUtil.Localize("Item_NS_Gold") + " " + "x" + kRewardData.GetCount();
						}
						break;

					case NRewardReposit.RubyInven :
						{
							kRewardDesc = NUtil.Localize("Item_NS_Ruby") + " " + "x" + kRewardData.GetCount();
						}
						break;

					case NRewardReposit.FlagInven :
						{
							kRewardDesc = NUtil.Localize("Item_NS_Flag") + " " + "x" + kRewardData.GetCount();
						}
						break;
						
					case NRewardReposit.CrystalInven :
						{
							kRewardDesc = NUtil.Localize("Item_NS_Cristal") + " " + "x" + kRewardData.GetCount();
						}
						break;
						
					case NRewardReposit.DiamondInven :
						{
							kRewardDesc = NUtil.Localize("Item_NS_Dia") + " " + "x" + kRewardData.GetCount();
						}
						break;
						
					case NRewardReposit.HonorInven :
						{
							kRewardDesc = NUtil.Localize("Item_NS_Honor") + " " + "x" + kRewardData.GetCount();
						}
						break;
					case NRewardReposit.ScalesInven:
						{
							kRewardDesc = NUtil.Localize("Item_NS_DragonScales") + " " + "x" + kRewardData.GetCount();
						}
						break;
					case NRewardReposit.SealInven:
						{
							kRewardDesc = NUtil.Localize("Item_NS_Guild_Seal") + " " + "x" + kRewardData.GetCount();
						}
						break;
					case NRewardReposit.TrophyInven:
						{
							kRewardDesc = NUtil.Localize("Item_NS_Trophy") + " " + "x" + kRewardData.GetCount();
						}
						break;
					}
				}	
			}	

			// 보상 표시가 없다면 unkown 으로 셋팅.
			if(string.IsNullOrEmpty( kRewardDesc ))
			{
				kRewardDesc = "unkown";
			}

			// Message_Attendance_Clear_WeekReward
			string desc_format = NUtil.Localize("Message_Attendance_Clear_WeekReward");
			m_ClearWeekRewardDesc.text = string.IsNullOrEmpty(desc_format) ? kRewardDesc : string.Format(desc_format, kRewardDesc);
		}

		if(m_RewardDayDesc != null)
		{
			// 보상 지급일은?
			string kRewardDay = net.Day.ToString();
			string desc_format = NUtil.Localize("Message_Attendance_DayReward_SendPost");
			// Shows the day count, inserted into the localized format when one exists.
			m_RewardDayDesc.text = string.IsNullOrEmpty(desc_format) ? kRewardDay : string.Format(desc_format, kRewardDay);
		}

		// 다음출석 보상을 알려주자.
		if(m_NextRewardEffect != null)
		{
			// For example, with a page count of 7, Day 10 gives page 1 and slot 2, so the marker
			// shows only while page 1 is visible. Day 0 gives a slot of -1, which the range check
			// skips.
			int iToggleIndex = ((int)net.Day-1) / NConstants.ATTENDANCE_PAGE_COUNT;
			int iNextRewardIndex = ((int)net.Day-1) % NConstants.ATTENDANCE_PAGE_COUNT;
			if(iNextRewardIndex >= 0 && iNextRewardIndex < m_attendanceObject.Length && m_attendanceObject[iNextRewardIndex] != null)
			{
				m_NextRewardEffect.parent = m_attendanceObject[iNextRewardIndex].transform;
				m_NextRewardEffect.localPosition = Vector3.zero;

				// 해당 페이지에서만 활성화.
				m_NextRewardEffect.gameObject.SetActive(CurrentWeekNum == iToggleIndex);
			}
		}
	}

	/// <summary>
	/// Marks the visible slot whose step equals the current day count as cleared and plays the
	/// clear sound. Nothing happens when that day is on another page.
	/// </summary>
	public void RecvReward()
	{
		// 출석 보상을 받았다고 표시한다
		if (m_attendanceObject == null)
			return ;

		NetAttendenceInfo NetInfo = GetNetAttendenceInfo();
		if( NetInfo == null )
		{
			return ;
		}

		NAttendanceObject obj = Array.Find<NAttendanceObject>(m_attendanceObject, delegate(NAttendanceObject s)
		{
			return s.m_StepIndex == NetInfo.Day;
		});

		if (obj == null)
			return ;

		obj.SetClear();

		if (m_ClearAudio != null && NAudioManager.sm_Instance != null)
		{
			NAudioManager.sm_Instance.Play(m_ClearAudio, Vector3.zero, name, NAudioManager.AudioKind.oneshot) ;
		}
	}

	// 해당 7일 페이지로 돌아간다
	public void ChangeWeek(int week)
	{
		// Acts only when the toggle for the week is on and the week differs from the current one.
		// UpdateGui runs after the slot and reward refresh, so the week description and the marker
		// use the new page.
		if (m_Toggles != null && week < m_Toggles.Length &&
			m_Toggles[week] != null && m_Toggles[week].value)
		{
			if (CurrentWeekNum != week)
			{
				CurrentWeekNum = week;
				RefreshChild();
				RefreshReward();
				UpdateGui();
			}
		}
	}

	public void TestPacket()
	{
	}

	// 편의상 Default 형만 넷 데이터 리턴하도록 한다. (까먹고 지나가지 말자.)
	public static NetAttendenceInfo GetNetAttendenceInfo()
	{
		// Always a new object, so it is never null and edits to it do not reach the instance's own
		// data. With no user or attendance instance, its fields keep their defaults.
		NetAttendenceInfo net_Info = new NetAttendenceInfo();

		// 유저 인스턴스가 있을 때,
		if(NUserInstance.sm_Instance != null)
		{
			// 출석 인스턴스 가져와서,
			NUserInstance.AttendenceInstance instance = NUserInstance.sm_Instance.FindAttendence(NAttendanceData.NAttendanceType.Default);
			NetAttendenceInfo net = (instance != null) ? instance.net : null;

			if(net != null)
			{
				net_Info.AttendenceIndex	= net.AttendenceIndex;
				net_Info.Attendence			= net.Attendence;
				net_Info.Day				= net.Day;
				net_Info.TodayRewarded		= net.TodayRewarded;
			}
		}

		// 최대 수치를 벗어날 경우 보정해줌.!!
		if(net_Info.Day > NConstants.sm_Instance.GetAttendenceDayMax(false))
		{
			net_Info.Day = NConstants.sm_Instance.GetAttendenceDayMax(false);
		}

		return net_Info;
	}
}
