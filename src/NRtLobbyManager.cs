/*
 * Runs the main lobby scene and the invade and visit variants that share it. Start picks the root
 * GUI and plays the startup cutscene, and InitLobby then either builds an invade or visit deck
 * view or runs the normal lobby requests, popups and tutorial checks. Update drives the shared
 * camera-return countdown, which touch and tap handlers arm through ReturnMainCameraPosition,
 * along with the 30-second chat reconnect and tip timers. OnTouch_Player focuses the camera on a
 * spawned player and shows a detail head-up GUI. Invade history shows a notify popup once per
 * target nickname and scatters burn effects under m_InvadeBurnGroup.
 */
using CinemaDirector;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NRtLobbyManager : NLobbyManager
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is non-null only while a lobby of this type is
	/// alive.
	/// </summary>
	public static NRtLobbyManager sm_RtInstance = null;

	public string m_LobbyInvadeRootGuiPath;

	public string m_LobbyVisitRootGuiPath;

	public NMainCamera m_MainCamera;

	/// <summary>
	/// Indexed in parallel with m_SpawnObjList: entry i is the camera position used when the player
	/// at spawn slot i is touched.
	/// </summary>
	public GameObject[] m_DeckCamPosList;

	public Cutscene m_StartUpCutScene;

	/// <summary>
	/// Its child transforms only mark where burn effects are placed; the children are never
	/// changed.
	/// </summary>
	public GameObject m_InvadeBurnGroup;

	protected List<GameObject> m_InvadeBurnList;

	/// <summary>
	/// When true, Update counts m_ReturnMainCamTime down and then calls InitMainCameraPosition, but
	/// only while the startup cutscene is absent or stopped.
	/// </summary>
	private bool m_ReturnMainCam;

	private float m_ReturnMainCamTime;

	/// <summary>
	/// Seconds since the last chat connect attempt; TryConnectChatServer resets it, so Update
	/// retries about every 30 seconds.
	/// </summary>
	private float fServerConnectTime;

	/// <summary>
	/// Seconds since the last tip was posted; TryChatTooltip resets it, so a tip is posted about
	/// every 30 seconds.
	/// </summary>
	private float fChatTooltipTime;

	/// <summary>
	/// Handle of the running camera-focus coroutine, kept so a new touch can stop the previous one
	/// first.
	/// </summary>
	private Coroutine m_CamFocus;

	private NPlayerDetailShortCutGui m_NPlayerDetailShortCutGui;

	public List<GameObject> InvadeBurnList
	{
		get
		{
			return this.m_InvadeBurnList;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		NRtLobbyManager.sm_RtInstance = this;
	}

	protected override void Start()
	{
		// The visit GUI path and top menu are set before base.Start() runs, with the prefab
		// cleared, so the base start picks up the visit settings.
		if (NSession.sm_Session.SessionAction == NSessionAction.SessionAction_Visit)
		{
			this.m_MainGuiPrefab = null;
			this.m_MainGuiPath = this.m_LobbyVisitRootGuiPath;
			this.m_TopMenu = NManagerBase.NTopMenu.TopMenu_AS_G_R_D;
		}
		base.Start();
		if (this.m_StartUpCutScene != null)
		{
			this.m_StartUpCutScene.Play();
			// The timer is zero, so the camera fit runs on the first Update after the cutscene
			// stops.
			this.m_ReturnMainCam = true;
			this.m_ReturnMainCamTime = 0f;
		}
		if (NRepeatGameInven.sm_Instance != null)
		{
			NRepeatGameInven.sm_Instance.Clear();
		}
		if (NPlatformManager.sm_Instance != null)
		{
			// The dirty flag ensures the widget is started at most once per platform manager
			// instance, and only on iOS or Android.
			if (!NPlatformManager.sm_Instance.DirtyNaverCafe)
			{
				NPlatformManager.sm_Instance.DirtyNaverCafe = true;
				if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
				{
					GLink.sharedInstance().setWidgetStartPosition(true, 80);
					GLink.sharedInstance().startWidget();
				}
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		NRtLobbyManager.sm_RtInstance = null;
	}

	protected override void Update()
	{
		base.Update();
		// The countdown is frozen while the startup cutscene plays, so a touch-triggered return
		// cannot move the camera mid-cutscene.
		if ((this.m_StartUpCutScene == null || !this.m_StartUpCutScene.IsPlaying) && this.m_ReturnMainCam)
		{
			this.m_ReturnMainCamTime -= Time.deltaTime;
			if (this.m_ReturnMainCamTime <= 0f)
			{
				this.m_ReturnMainCam = false;
				this.m_ReturnMainCamTime = 0f;
				this.InitMainCameraPosition();
			}
		}
		this.fServerConnectTime += Time.deltaTime;
		// Example: with frames of 0.02 s, fServerConnectTime reaches 30 after 1500 frames, and
		// TryConnectChatServer sets it back to 0.
		if (this.fServerConnectTime >= 30f)
		{
			this.TryConnectChatServer();
		}
		this.fChatTooltipTime += Time.deltaTime;
		if (this.fChatTooltipTime >= 30f)
		{
			this.TryChatTooltip();
		}
		if (NUserInstance.sm_Instance != null)
		{
			NUserInstance.sm_Instance.Check_UpdateAttendence();
		}
		// A display refresh is requested only once a last display time exists, its day differs
		// from the server's current day, and its seconds field is above the sync wait constant;
		// SendDisplay then acts only if DirtyDisplay is set.
		if (NSession.sm_Session != null && NSession.sm_Session.LastDisplayTime != DateTime.MinValue && NSession.sm_Session.LastDisplayTime.Day != NSession.sm_Session.GetServerTimeNow().Day && NSession.sm_Session.LastDisplayTime.Second > NConstants.SERVER_SYNC_WAIT_TIME)
		{
			this.SendDisplay();
		}
	}

	public void SendDisplay()
	{
		if (NSession.sm_Session == null)
		{
			return;
		}
		// The flag is cleared before the two coroutines start, so repeated calls from Update
		// launch them only once until something sets the flag again.
		if (NSession.sm_Session.DirtyDisplay)
		{
			NSession.sm_Session.DirtyDisplay = false;
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_NotifyDisplay());
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_EventDisplay());
		}
	}

	public void InitMainCameraPosition()
	{
		if (this.m_MainCamera != null)
		{
			// Null slots in m_SpawnObjList are skipped, so the camera fits only the players that
			// exist.
			List<GameObject> list = new List<GameObject>();
			if (this.m_SpawnObjList != null)
			{
				for (int i = 0; i < this.m_SpawnObjList.Length; i++)
				{
					if (this.m_SpawnObjList[i] != null)
					{
						list.Add(this.m_SpawnObjList[i].gameObject);
					}
				}
			}
			// The camera fit gets a bottom offset of (0, 1.3, -10), which is (0, 2.6, -10) minus
			// (0, 1.3, 0), and a top offset of (0, 1.3, 0).
			Vector3 vector = new Vector3(0f, 1.3f, 0f);
			Vector3 bottom_unit = new Vector3(0f, 2.6f, -10f);
			this.m_MainCamera.SetCameraFit(list, 0f, bottom_unit - vector, vector);
		}
	}

	/// <summary>
	/// Arms the Update countdown; the camera refits after waitTime seconds of real frame time once
	/// any cutscene has stopped.
	/// </summary>
	public void ReturnMainCameraPosition(float waitTime)
	{
		this.m_ReturnMainCam = true;
		this.m_ReturnMainCamTime = waitTime;
	}

	public override void InitLobby()
	{
		// During a forced tutorial, a request that returns true ends InitLobby early, before the
		// stage is pushed or anything is spawned.
		if (NUserInstance.sm_Instance.IsForceTutorial())
		{
			if (NUserInstance.sm_Instance.Request_AdventureCrystalInfo(1, NLevelOfDifficulty.Easy))
			{
				return;
			}
			if (NAchieveInven.sm_Instance != null && NAchieveInven.sm_Instance.Request_AchieveList(true))
			{
				return;
			}
		}
		if (NSession.sm_Session)
		{
			if (NSession.sm_Session.SessionAction == NSessionAction.SessionAction_Invade)
			{
				// Resetting the action to None means a later InitLobby takes the normal lobby path
				// instead of re-entering invade mode.
				NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
				NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_LobbyInvade;
				NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
				if (this.m_MainGui != null)
				{
					// The current main GUI is destroyed before the invade root GUI is created, so
					// the two never coexist; with an empty path, no main GUI remains.
					UnityEngine.Object.Destroy(this.m_MainGui);
					this.m_MainGui = null;
				}
				if (!string.IsNullOrEmpty(this.m_LobbyInvadeRootGuiPath))
				{
					this.m_MainGui = base.SetMainGui(this.m_LobbyInvadeRootGuiPath);
				}
				base.SetTopMenuGui(NManagerBase.NTopMenu.TopMenu_None);
				// Deck 1 is shown first; the invade GUI toggles switch to decks 2 and 3.
				this.SpawnMainDeckForInvade(1);
				return;
			}
			if (NSession.sm_Session.SessionAction == NSessionAction.SessionAction_Visit)
			{
				NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
				NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_LobbyVisit;
				NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
				base.SetTopMenuGui(NManagerBase.NTopMenu.TopMenu_None);
				this.SpawnMainDeckForVisit(1);
				return;
			}
		}
		if (NSession.sm_Session)
		{
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Lobby;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}
		// Inventories are re-requested only when their dirty flags are set, which avoids a full
		// reload on every lobby entry.
		if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.DirtyFlag && NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardInvenInfo());
		}
		if (NItemInven.sm_Instance != null && NItemInven.sm_Instance.Dirty && NSession.sm_Session)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemListAll());
		}
		if (NInAppBillingManager.sm_Instance != null)
		{
			NInAppBillingManager.sm_Instance.ProcessTWRequestInfos();
		}
		this.SendDisplay();
		if (NAchieveInven.sm_Instance)
		{
			NAchieveInven.sm_Instance.Request_AchieveList(false);
		}
		if (NUserInstance.sm_Instance != null)
		{
			NUserInstance.sm_Instance.RequestExistedCardList(false);
		}
		if (NCollectionInven.sm_Instance != null)
		{
			NCollectionInven.sm_Instance.RequestCollectInfo(false);
		}
		if (NShopInven.sm_Instance)
		{
			NShopInven.sm_Instance.Request_ShopInfo();
		}
		if (NCardTroopInven.sm_Instance)
		{
			NCardTroopInven.sm_Instance.Request_TroopsDetailInfo(TroopType.Troop_Base);
		}
		if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.ExistGuild)
		{
			NGuildInven.sm_Instance.Start_Request_GuildWarSimpleInfo(false);
			NGuildInven.sm_Instance.Request_GuildSkillInfo(false, 0u);
		}
		// Troops are spawned before popups are registered and the tutorial is processed, so the
		// tutorial and popups start over a populated lobby.
		this.SpawnMainTroops();
		this.RegistPopup();
		if (NUserInstance.sm_Instance != null)
		{
			NUserInstance.sm_Instance.ProcessTutorial();
		}
		if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.DirtySkillMacro && NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_SkillMacroInfo());
		}
		bool flag = false;
		if (NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying())
		{
			flag = true;
		}
		// While a tutorial plays, competing dialogs are cleaned up each frame and the invade
		// notify popup is withheld; otherwise the notify popup may be shown.
		if (flag)
		{
			base.StartCoroutine(this.CleanUpDialogForTutorial());
		}
		if (!flag)
		{
			this.SetInvadeNotifyPopup();
		}
		this.TryConnectChatServer();
		if (NConfigManager.Review_Possible)
		{
			NMessageBoxReview.OpenMessagReview();
		}
	}

	public override void OnProcess_ItemListAll()
	{
		base.OnProcess_ItemListAll();
		// If a tutorial is already running, nothing is done; otherwise ProcessTutorial may start
		// one, and then the dialog cleanup is started.
		if (NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying())
		{
			return;
		}
		if (NUserInstance.sm_Instance != null)
		{
			NUserInstance.sm_Instance.ProcessTutorial();
		}
		bool flag = false;
		if (NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying())
		{
			flag = true;
		}
		if (flag)
		{
			base.StartCoroutine(this.CleanUpDialogForTutorial());
		}
	}

	/// <summary>
	/// Each frame while a tutorial plays, any open attendance, event attendance or lobby notify GUI
	/// is destroyed, so dialogs queued later are removed as they appear; the loop ends once the
	/// tutorial stops or its manager is gone.
	/// </summary>
	private IEnumerator CleanUpDialogForTutorial()
	{
		while (true)
		{
			if (NTutorialManagerGui.sm_Instance == null || !NTutorialManagerGui.sm_Instance.IsTutoPlaying())
			{
				break;
			}
			if (NAttendanceDlg.sm_Instance != null)
			{
				UnityEngine.Object.Destroy(NAttendanceDlg.sm_Instance.gameObject);
			}
			if (NEventAttendanceDlg.sm_Instance != null)
			{
				UnityEngine.Object.Destroy(NEventAttendanceDlg.sm_Instance.gameObject);
			}
			if (NLobbyNotifyManagerGui.sm_Instance != null)
			{
				UnityEngine.Object.Destroy(NLobbyNotifyManagerGui.sm_Instance.gameObject);
			}
			yield return new WaitForEndOfFrame();
		}
		yield return null;
	}

	public void RegistAttendence(bool bForcePush = false)
	{
		if (NUserInstance.sm_Instance == null || NPopupManager.sm_Instance == null)
		{
			return;
		}
		// Each attendance popup is queued only if its dialog is not already open and the server
		// data says a check is due.
		if (NAttendanceDlg.sm_Instance == null)
		{
			NUserInstance.AttendenceInstance attendenceInstance = NUserInstance.sm_Instance.FindAttendence(NAttendanceData.NAttendanceType.Default);
			if (attendenceInstance != null && attendenceInstance.NeedAttendenceCheck())
			{
				NPopupManager.sm_Instance.Add_Attendance("bundle/gui/achievement/NAttendanceDlgPrefab.prefab", (int)attendenceInstance.net.AttendenceIndex, 0f);
			}
		}
		if (NEventAttendanceDlg.sm_Instance == null)
		{
			NUserInstance.AttendenceInstance attendenceInstance2 = NUserInstance.sm_Instance.FindAttendence(NAttendanceData.NAttendanceType.Day7Event);
			if (attendenceInstance2 != null && attendenceInstance2.NeedAttendenceCheck())
			{
				NPopupManager.sm_Instance.Add_Attendance("bundle/gui/achievement/NEventAttendanceDlgPrefab.prefab", (int)attendenceInstance2.net.AttendenceIndex, 0f);
			}
		}
		// The queue is held back during a forced or playing tutorial unless bForcePush is set;
		// pushing pops the current dialog first.
		bool flag = (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.IsForceTutorial()) || (NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying());
		if (bForcePush || !flag)
		{
			if (NManagerBase.sm_BaseInstance != null)
			{
				NManagerBase.sm_BaseInstance.PopDialog();
			}
			NPopupManager.sm_Instance.PushPopup();
		}
	}

	public void RegistPopup()
	{
		if (NPopupManager.sm_Instance == null)
		{
			return;
		}
		if (NAdventureSchoolPopup.sm_Instance == null)
		{
			NAdventureSchoolPopup.Push();
		}
		this.RegistAttendence(false);
		if (NShopInven.sm_Instance != null && NConstants.sm_Instance != null)
		{
			// LotteryFrom is read and then reset to None, so the screen the player came from is
			// reopened once and not on every later lobby entry.
			NShopInven.InLotteryForm lotteryFrom = NShopInven.sm_Instance.LotteryFrom;
			NShopInven.sm_Instance.LotteryFrom = NShopInven.InLotteryForm.None;
			switch (lotteryFrom)
			{
			case NShopInven.InLotteryForm.Post:
			{
				if (NPostBoxGui.sm_NPostBoxGui == null)
				{
					// Each reopened screen is queued with a 0.2-second delay, and only if that
					// screen is not already open.
					NPopupManager.sm_Instance.Add_Popup("bundle/gui/post/NPostBoxPrefab.prefab", NSceneStage.SceneStage_Lobby, 0.2f);
				}
				break;
			}
			case NShopInven.InLotteryForm.Achievement:
			{
				if (NAchieveDlgGui.sm_Instance == null)
				{
					NPopupManager.sm_Instance.Add_Popup("bundle/gui/achievement/NAchievementDlgPrefab.prefab", NSceneStage.SceneStage_Lobby, 0.2f);
				}
				break;
			}
			case NShopInven.InLotteryForm.Binggo:
			{
				if (NEventBingGoDlg.sm_Instance == null)
				{
					NPopupManager.sm_Instance.Add_Popup("bundle/gui/event/NEventBingGoDlg.prefab", NSceneStage.SceneStage_Lobby, 0.2f);
				}
				break;
			}
			case NShopInven.InLotteryForm.AdvSchool:
			{
				if (NAdventureSchoolDlgGui.sm_Instance == null)
				{
					NPopupManager.sm_Instance.Add_Popup("bundle/gui/achievement/NPanelAdvSchoolDlgPrefab.prefab", NSceneStage.SceneStage_Lobby, 0.2f);
				}
				break;
			}
			}
		}
		// Notify popups are queued after attendance and lottery-return popups, and the final
		// PushPopup starts the queue.
		NLobbyNotifyManagerGui.PushPopup(false);
		NPopupManager.sm_Instance.PushPopup();
	}

	public override void OnTouch_Player(NPlayer player)
	{
		if (player == null)
		{
			return;
		}
		// Only one focus coroutine runs at a time; a new touch cancels the pending one before
		// starting its own.
		if (this.m_CamFocus != null)
		{
			base.StopCoroutine(this.m_CamFocus);
			this.m_CamFocus = null;
		}
		this.m_CamFocus = base.StartCoroutine(this.OnTouch_PlayerCo(player));
	}

	private IEnumerator OnTouch_PlayerCo(NPlayer player)
	{
		// Focusing waits until the startup cutscene finishes, so a touch during the cutscene is
		// applied only after it ends.
		while (this.m_StartUpCutScene != null && this.m_StartUpCutScene.IsPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		if (this.m_MainCamera != null)
		{
			// If the player is not found in m_SpawnObjList, or that slot has no camera marker, the
			// camera moves from the world origin.
			Vector3 position = Vector3.zero;
			for (int i = 0; i < this.m_SpawnObjList.Length; i++)
			{
				if (this.m_SpawnObjList[i] == player)
				{
					if (this.m_DeckCamPosList != null && i < this.m_DeckCamPosList.Length && this.m_DeckCamPosList[i] != null)
					{
						position = this.m_DeckCamPosList[i].transform.position;
					}
					break;
				}
			}
			this.m_MainCamera.SetCameraMove(position, player.GetHitPosition(), false, 0f);
			// The camera is returned to the fitted view 4 seconds after the focus move.
			this.ReturnMainCameraPosition(4f);
		}
		if (NConstants.sm_Instance != null)
		{
			player.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);
		}
		// The head-up detail GUI is shown only on the plain lobby stage, not during invade or
		// visit.
		if (NSession.sm_Session != null && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Lobby)
		{
			if (this.m_NPlayerDetailShortCutGui != null)
			{
				// An existing GUI is reused: its tweeners are rewound and replayed, and it is
				// retargeted only if a different player was touched.
				UITweener[] coms = this.m_NPlayerDetailShortCutGui.GetComponents<UITweener>();
				if (coms != null)
				{
					for (int j = 0; j < coms.Length; j++)
					{
						if (coms[j] == null)
						{
							continue;
						}
						coms[j].ResetToBeginning();
						coms[j].Play(true);
					}
				}
				if (this.m_NPlayerDetailShortCutGui.Player != player)
				{
					this.m_NPlayerDetailShortCutGui.Player = player;
				}
			}
			else
			{
				GameObject gameObject = null;
				// The first touch loads the prefab and adds it under the UI camera; later touches
				// reuse the cached component.
				GameObject original = AssetLoader.LoadAsset<GameObject>("bundle/gui/etc/NPlayerDetailHeadUpGuiPrefab.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
				if (original != null)
				{
					gameObject = NGuiBase.AddChild(this.m_UiCam, original, false);
				}
				if (gameObject != null)
				{
					this.m_NPlayerDetailShortCutGui = gameObject.GetComponent<NPlayerDetailShortCutGui>();
					if (this.m_NPlayerDetailShortCutGui != null)
					{
						this.m_NPlayerDetailShortCutGui.Player = player;
					}
				}
			}
		}
		yield return null;
	}

	public override void OnNotify_SimpleTap(GameObject pickedObject)
	{
		// Any simple tap restores the camera view almost at once, after about 0.01 seconds.
		this.ReturnMainCameraPosition(0.01f);
	}

	private void SetInvadeNotifyPopup()
	{
		// The popup is shown only for a real history entry whose target nickname differs from the
		// last one shown, so the same target is not announced twice.
		if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.m_Invade_history != null && NUserInstance.sm_Instance.m_Invade_history.history_seq > 0UL && NUserInstance.sm_Instance.m_Invade_history.target_nick_name != NConfigManager.LastInvadeNickName)
		{
			NConfigManager.LastInvadeNickName = NUserInstance.sm_Instance.m_Invade_history.target_nick_name;
			GameObject gameObject = base.CreateGui("bundle/gui/invade/NPanelInvadeNotifyPopup.prefab", null, GameLoad.CachingType.Mortality_LoadStep);
			if (gameObject != null)
			{
				NPanelInvadeNotifyPopup component = gameObject.GetComponent<NPanelInvadeNotifyPopup>();
				if (component != null)
				{
					component.Invade_history = NUserInstance.sm_Instance.m_Invade_history;
				}
				this.SetInvadeBurn(true);
				// History is cleared only after the popup object was created; if creation failed,
				// it is kept for a later attempt with the same nickname check.
				NUserInstance.sm_Instance.m_Invade_history = null;
			}
		}
	}

	public void SetInvadeBurn(bool show)
	{
		if (show)
		{
			// The list is created lazily and only when a burn group exists; without a list,
			// nothing is instantiated.
			if (this.m_InvadeBurnGroup != null && this.m_InvadeBurnList == null)
			{
				this.m_InvadeBurnList = new List<GameObject>();
			}
			GameObject original = AssetLoader.LoadAsset<GameObject>("bundle/shape/effect/sceneEff/fx_bg_lobbylv1.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
			if (original != null && this.m_InvadeBurnList != null)
			{
				// One effect is instantiated at each child's position and rotation; each show call
				// adds another full set without removing earlier ones.
				for (int i = 0; i < this.m_InvadeBurnGroup.transform.childCount; i++)
				{
					Transform child = this.m_InvadeBurnGroup.transform.GetChild(i);
					if (!(child == null))
					{
						GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(original);
						gameObject.transform.position = child.position;
						gameObject.transform.rotation = child.rotation;
						this.m_InvadeBurnList.Add(gameObject);
					}
				}
			}
		}
		else if (this.m_InvadeBurnList != null)
		{
			// Hiding destroys every tracked effect and empties the list, but keeps the list object
			// for reuse.
			for (int j = 0; j < this.m_InvadeBurnList.Count; j++)
			{
				UnityEngine.Object.Destroy(this.m_InvadeBurnList[j]);
			}
			this.m_InvadeBurnList.Clear();
		}
	}

	public void TryConnectChatServer()
	{
		// The timer is reset first, so Update retries 30 seconds later even if this attempt cannot
		// connect.
		this.fServerConnectTime = 0f;
		if (NetManager.sm_Instance != null)
		{
			if (!NetManager.sm_Instance.IsConnect)
			{
				// With no known servers, the list is requested and the connect happens on a later
				// attempt; with servers known, the connect is made directly.
				if (NSession.sm_Session.m_CommunityServerList.Count <= 0)
				{
					if (NSession.sm_Session != null)
					{
						NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ChatServerList());
					}
				}
				else
				{
					NetManager.sm_Instance.Connect_ChatCommunity();
				}
			}
			// The guild chat connection is tried only for players in a guild, using the same
			// fetch-list-then-connect pattern as community chat.
			if (NGuildInven.sm_Instance.ExistGuild && !NetManager.sm_Instance.IsConnect_Guild)
			{
				if (NSession.sm_Session.m_ChatGuildServerList.Count <= 0)
				{
					if (NSession.sm_Session != null)
					{
						NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ChatGuildServerList());
					}
				}
				else
				{
					NetManager.sm_Instance.Connect_ChatGuild();
				}
			}
		}
	}

	public void TryChatTooltip()
	{
		this.fChatTooltipTime = 0f;
		int num = 10;
		int num2 = 10;
		int num3 = 27;
		// Random.Range with ints excludes the upper bound, so index and index2 fall in 1 to 9 and
		// index3 in 1 to 26.
		int index = UnityEngine.Random.Range(1, num);
		int index2 = UnityEngine.Random.Range(1, num2);
		int index3 = UnityEngine.Random.Range(1, num3);
		if (NUserInstance.sm_Instance != null)
		{
			string text = string.Empty;
			if (NUserInstance.sm_Instance.UserLevel <= 10)
			{
				// Range(1, 10) gives 1 to 9, of which 2, 4, 6 and 8 are even, so players at level
				// 10 or below get a general tip with probability 4/9 and a level-10 tip with
				// probability 5/9.
				int num4 = UnityEngine.Random.Range(1, 10);
				if (num4 % 2 == 0)
				{
					text = NUtil.Localize(string.Format("Message_TipAll_{0}", index3));
				}
				else
				{
					text = NUtil.Localize(string.Format("Message_Tip10_{0}", index));
				}
			}
			else if (NUserInstance.sm_Instance.UserLevel > 10 && NUserInstance.sm_Instance.UserLevel <= 15)
			{
				// Levels 11 to 15 use the same 4/9 split between general tips and level-15 tips;
				// higher levels always get a general tip.
				int num5 = UnityEngine.Random.Range(1, 10);
				if (num5 % 2 == 0)
				{
					text = NUtil.Localize(string.Format("Message_TipAll_{0}", index3));
				}
				else
				{
					text = NUtil.Localize(string.Format("Message_Tip15_{0}", index2));
				}
			}
			else
			{
				text = NUtil.Localize(string.Format("Message_TipAll_{0}", index3));
			}
			// The tip text gets a colour tag and a fixed prefix and is added to chat as type 4.
			tsChatData cd = new tsChatData
			{
				chat = string.Format("[ffdf3e]{0} {1}", "Tip!", text),
				chat_type = 4
			};
			NChatManager.Add_Chat(cd, false);
		}
	}
}
