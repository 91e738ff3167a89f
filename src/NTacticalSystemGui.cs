/*
 * Runs a tactical command mode over a battle as a Unity singleton. While the mode is open, game
 * time is held at zero and a real-time budget drains. The user then picks a hero, an action, and a
 * target or a ground position. SetTacticalMode is the state machine behind it. The input entry
 * points OpenTacticalModeForPlayer, OpenTacticalModeForSkill, SwitchTacticalMode and ReserveOpen
 * all call it. Each transition reframes the camera, fades or dims players, rebuilds per-player UI
 * widgets and highlights, and swaps the tweened caption. ReserveSkill passes the final choice to
 * the player's AI, and target-connect lines show what each hero has reserved. Closing the mode
 * restores the time scale and the camera pose saved on entry, then clears all widgets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake stores the instance in sm_Instance and OnDestroy clears it, so other components reach it
/// through that static field; only the most recently awakened instance is reachable.
/// </summary>
public class NTacticalSystemGui : MonoBehaviour
{
	/// <summary>
	/// Read-only from outside. The mode changes only at the end of each SetTacticalMode case, so a
	/// case that returns early leaves the previous mode in place.
	/// </summary>
	public NTacticalSystemGui.NTacticalMode TacticalMode
	{
		get
		{
			return this.m_TacticalMode;
		}
	}

	/// <summary>
	/// Settable from outside. SetTacticalMode(Select_Action) reads this value and falls back to
	/// Select_None if it is null or not Enable, so set it before requesting Action.
	/// </summary>
	public NPlayer SelectedPlayer
	{
		get
		{
			return this.m_SelectedPlayer;
		}
		set
		{
			this.m_SelectedPlayer = value;
		}
	}

	/// <summary>
	/// Assigned only by OpenTacticalModeForSkill. It is cleared on every transition into None, Hero
	/// or Action, so it is non-null only while choosing a target.
	/// </summary>
	public NSkillData SelectedSkill
	{
		get
		{
			return this.m_SelectedSkill;
		}
	}

	/// <summary>
	/// Anchor for all four caption slide tweens; it falls back to the origin when m_SelectInitObj
	/// is not assigned.
	/// </summary>
	private Vector3 m_SelectInitPos
	{
		get
		{
			return (this.m_SelectInitObj != null) ? this.m_SelectInitObj.transform.localPosition : Vector3.zero;
		}
	}

	/// <summary>
	/// Returns the live list that AddTargetConnect and the Clear methods mutate, so callers see
	/// entries appear and disappear.
	/// </summary>
	public List<NTacticalSystemGui.NTargetConnectInfo> TargetConnectInfoList
	{
		get
		{
			return this.m_TargetConnectInfoList;
		}
	}

	/// <summary>
	/// Remaining tactical budget in seconds, kept by Update within 0..TACTICAL_TIME.
	/// </summary>
	public float TacticalTime
	{
		get
		{
			return this.m_TacticalTime;
		}
		set
		{
			this.m_TacticalTime = value;
		}
	}

	/// <summary>
	/// The lists must exist before any SetTacticalMode call, because the Clear and Show helpers
	/// iterate them without null checks.
	/// </summary>
	private void Awake()
	{
		NTacticalSystemGui.sm_Instance = this;
		this.m_SelectedEffList = new List<GameObject>();
		this.m_DisappearList = new List<NPlayer>();
		this.m_TacticalCommandGuiList = new List<NTacticalCommandGui>();
		this.m_TacticalSelectGuiList = new List<NTacticalSelectGui>();
		this.m_TacticalReserveGuiList = new List<NTacticalReserveGui>();
		this.m_TargetConnectInfoList = new List<NTacticalSystemGui.NTargetConnectInfo>();
	}

	/// <summary>
	/// Hides every caption object at startup so the first show call fades it in from an inactive
	/// state.
	/// </summary>
	private void Start()
	{
		if (this.m_SelectHeroCaptionObj != null)
		{
			this.m_SelectHeroCaptionObj.SetActive(false);
		}
		if (this.m_SelectActionCaptionObj != null)
		{
			this.m_SelectActionCaptionObj.SetActive(false);
		}
		if (this.m_SelectTargetCaptionObj != null)
		{
			this.m_SelectTargetCaptionObj.SetActive(false);
		}
		if (this.m_SelectPositionCaptionObj != null)
		{
			this.m_SelectPositionCaptionObj.SetActive(false);
		}
		// This hide call does nothing unless the limited caption is already active, because
		// ShowLimetedCaptionObj returns early for inactive objects.
		this.ShowLimetedCaptionObj(false);
		// The budget starts full, so the first opening of Select_Hero passes the
		// m_NeedTacticalTimeForOpen check whenever that threshold is at most TACTICAL_TIME.
		this.m_TacticalTime = NConstantsCS.DefineTactical.TACTICAL_TIME;
		this.FindMainCamera();
	}

	private void OnDestroy()
	{
		NTacticalSystemGui.sm_Instance = null;
	}

	/// <summary>
	/// Caches the main camera lazily. SetTacticalMode calls this again if the camera is still
	/// missing when a transition starts.
	/// </summary>
	private void FindMainCamera()
	{
		if (this.m_MainCamera == null)
		{
			this.m_MainCamera = NUtil.GetMainCameraSystem();
		}
	}

	/// <summary>
	/// Uses RealTime.deltaTime, not scaled time, because the game time scale is held at zero while
	/// the mode is open and the budget must still move.
	/// </summary>
	private void Update()
	{
		if (this.m_TacticalMode != NTacticalSystemGui.NTacticalMode.Select_None)
		{
			// While a tutorial plays, the budget is frozen and the time scale is not enforced.
			if (NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying())
			{
				return;
			}
			// Drains the budget and clamps it at zero. For example, 0.02 s left and a 0.05 s frame
			// gives -0.03, which is clamped to 0.
			this.m_TacticalTime = Mathf.Clamp(this.m_TacticalTime - RealTime.deltaTime, 0f, NConstantsCS.DefineTactical.TACTICAL_TIME);
			if (this.m_TacticalTimeSlider != null)
			{
				// The slider shows the remaining fraction; half the budget left shows 0.5.
				this.m_TacticalTimeSlider.value = this.m_TacticalTime / NConstantsCS.DefineTactical.TACTICAL_TIME;
			}
			// Any positive time scale set elsewhere is pushed back to zero on the next frame while
			// the mode is open.
			if (NSession.TimeScale > 0f)
			{
				NSession.TimeScale = 0f;
			}
			// An exhausted budget closes the mode by switching the root GUI's tactical toggle off,
			// not by calling SetTacticalMode here.
			if (this.m_TacticalTime <= 0f && NSceneGameRootGui.sm_Instance != null && NSceneGameRootGui.sm_Instance.m_TgTactical != null)
			{
				NSceneGameRootGui.sm_Instance.m_TgTactical.value = false;
			}
		}
		else
		{
			// While closed, the budget refills one second per real second. From empty it takes
			// TACTICAL_TIME real seconds to be full again.
			this.m_TacticalTime = Mathf.Clamp(this.m_TacticalTime + RealTime.deltaTime, 0f, NConstantsCS.DefineTactical.TACTICAL_TIME);
		}
	}

	/// <summary>
	/// Gate for every entry point. It returns false during a cut scene, when the deck is not alive,
	/// outside NGameState_BattleBegin, or while an ultimate plays. It returns true with no side
	/// effects when there is no game manager.
	/// </summary>
	private bool CheckGameManager()
	{
		if (NCutSceneDirector.sm_Instance != null && NCutSceneDirector.sm_Instance.IsPlaying())
		{
			return false;
		}
		if (NDeckManager.sm_Instance != null && !NDeckManager.sm_Instance.IsAlive())
		{
			return false;
		}
		if (NGameManager.sm_GameManager != null)
		{
			if (NGameManager.sm_GameManager.m_GameState != NGameState.NGameState_BattleBegin)
			{
				return false;
			}
			if (NGameManager.sm_GameManager.IsUltimatePlaying(null))
			{
				return false;
			}
			// After the battle checks pass, any remaining monopoly time is cleared before the mode
			// opens.
			if (NGameManager.sm_GameManager.MonopolyTime > 0f)
			{
				NGameManager.sm_GameManager.ClearMonopolyTime();
			}
			// Every direct child of the cine spawn root that carries an NZeroTimeUpdater has its
			// updater cleared and both activity flags turned off. Children without the component
			// are skipped.
			if (NCineConfig.sm_Instance != null)
			{
				GameObject spawnRoot = NCineConfig.sm_Instance.GetSpawnRoot(false);
				if (spawnRoot != null)
				{
					for (int i = 0; i < spawnRoot.transform.childCount; i++)
					{
						NZeroTimeUpdater component = spawnRoot.transform.GetChild(i).GetComponent<NZeroTimeUpdater>();
						if (component != null)
						{
							component.ClearZeroTimeUpdater();
							component.m_ZeroTimeActive = false;
							component.m_ForceActive = false;
						}
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Handles a click on a player according to the current mode. From None or Hero, a user hero
	/// goes straight to Action. In Action, clicking another hero switches to it and clicking the
	/// same hero deselects back to Hero. In Target, the click is tested against the skill's apply
	/// type.
	/// </summary>
	public void OpenTacticalModeForPlayer(NPlayer nPlayer)
	{
		if (nPlayer == null)
		{
			return;
		}
		if (!this.CheckGameManager())
		{
			return;
		}
		NTacticalSystemGui.NTacticalMode tacticalMode = this.m_TacticalMode;
		if (tacticalMode == NTacticalSystemGui.NTacticalMode.Select_None)
		{
			// From None this jumps directly to Select_Action, so the Hero view is never built and
			// the camera pose is not saved by the Hero case.
			if (nPlayer.GetTeamFlag() != NTeamFlag.User)
			{
				return;
			}
			this.m_SelectedPlayer = nPlayer;
			this.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_Action);
		}
		else if (this.m_TacticalMode == NTacticalSystemGui.NTacticalMode.Select_Hero)
		{
			// When the two team accessors disagree (TeamFlag reports User while GetTeamFlag does
			// not), a localized message is logged before the click is ignored.
			if (nPlayer.GetTeamFlag() != NTeamFlag.User)
			{
				if (nPlayer.TeamFlag == NTeamFlag.User)
				{
					NGameManager.sm_GameManager.AddGameLog(NUtil.Localize("Message_SkillPermission_State"));
				}
				return;
			}
			this.m_SelectedPlayer = nPlayer;
			this.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_Action);
		}
		else if (this.m_TacticalMode == NTacticalSystemGui.NTacticalMode.Select_Action)
		{
			if (nPlayer.GetTeamFlag() != NTeamFlag.User)
			{
				return;
			}
			// Clicking the already selected hero toggles selection off and returns to the hero
			// list. Clicking a different user hero rebuilds Action for it.
			if (this.m_SelectedPlayer != nPlayer)
			{
				this.m_SelectedPlayer = nPlayer;
				this.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_Action);
			}
			else
			{
				this.m_SelectedPlayer = null;
				this.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_Hero);
			}
		}
		else if (this.m_TacticalMode == NTacticalSystemGui.NTacticalMode.Select_Target)
		{
			// flag records whether the clicked player is a valid target for the selected skill's
			// apply type.
			bool flag = false;
			if (this.m_SelectedSkill != null)
			{
				switch (this.m_SelectedSkill.m_ApplyType)
				{
				case NApplyType.All:
					flag = true;
					break;
				// AllExcept accepts anyone but the caster, Team accepts the caster's own side, and
				// Self accepts only the caster.
				case NApplyType.AllExcept:
					if (this.m_SelectedPlayer != nPlayer)
					{
						flag = true;
					}
					break;
				case NApplyType.Team:
					if (this.m_SelectedPlayer.GetTeamFlag() == nPlayer.GetTeamFlag())
					{
						flag = true;
					}
					break;
				case NApplyType.Self:
					if (this.m_SelectedPlayer == nPlayer)
					{
						flag = true;
					}
					break;
				// Enemy accepts players on a different team. For a base skill, the clicked player
				// is also stored as the AI's tactical target.
				case NApplyType.Enemy:
					if (this.m_SelectedPlayer.GetTeamFlag() != nPlayer.GetTeamFlag())
					{
						flag = true;
					}
					if (this.m_SelectedPlayer.m_Ai.IsBaseSkill(this.m_SelectedSkill, -1))
					{
						this.m_SelectedPlayer.m_Ai.TacticalTarget = nPlayer;
					}
					break;
				// Apply types without their own case accept any clicked player.
				default:
					flag = true;
					break;
				}
				if (flag)
				{
					// Target-click reservations use the clicked player's current position as the
					// skill spot, with tarMove false.
					this.ReserveSkill(this.m_SelectedPlayer, this.m_SelectedSkill, nPlayer, false, nPlayer.transform.position);
				}
			}
			// Whether or not a reservation was made, a click in Select_Target always returns to
			// the hero list.
			this.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_Hero);
		}
	}

	/// <summary>
	/// Decides whether the chosen skill needs a target. Non-spot Self, TeamAll and EnemyAll skills
	/// are reserved at once. A skill whose self buff is past phase 1 reuses that buff's target.
	/// Anything else opens Select_Target.
	/// </summary>
	public void OpenTacticalModeForSkill(NSkillData nSkill)
	{
		if (nSkill == null)
		{
			return;
		}
		if (!this.CheckGameManager())
		{
			return;
		}
		// The skill is stored before the checks, so the Target case of SetTacticalMode can read
		// it.
		this.m_SelectedSkill = nSkill;
		bool flag = false;
		NPlayer nPlayer = null;
		Vector3 skillSpot = Vector3.zero;
		if (this.m_SelectedPlayer != null)
		{
			skillSpot = this.m_SelectedPlayer.transform.position;
		}
		if (nSkill.m_ApplyType == NApplyType.Self)
		{
			nPlayer = this.m_SelectedPlayer;
		}
		// Spot skills (ExplosionSpot, ProjectileSpot, MeleeSpot) always need a ground pick, even
		// when their apply type would not need a target.
		if (nSkill.m_ApplyType == NApplyType.Self || nSkill.m_ApplyType == NApplyType.TeamAll || nSkill.m_ApplyType == NApplyType.EnemyAll)
		{
			if (nSkill.m_TargetingType != NTargetingType.ExplosionSpot && nSkill.m_TargetingType != NTargetingType.ProjectileSpot && nSkill.m_TargetingType != NTargetingType.MeleeSpot)
			{
				flag = true;
			}
		}
		if (!flag && this.m_SelectedPlayer != null && this.m_SelectedPlayer.m_Ability != null)
		{
			// If the caster already carries this skill's self buff in phase 2 or later, the buff's
			// target player is reserved directly, without asking for a new target. That target may
			// be null.
			NBuffInstance nBuffInstance = this.m_SelectedPlayer.m_Ability.FindBuffInst(this.m_SelectedSkill.m_SelfBuffData, false);
			if (nBuffInstance != null && nBuffInstance.BuffPhase > 1)
			{
				nPlayer = nBuffInstance.TargetPlayer;
				if (nPlayer != null)
				{
					skillSpot = nPlayer.transform.position;
				}
				flag = true;
			}
		}
		if (flag)
		{
			if (this.m_SelectedPlayer != null && this.m_SelectedPlayer.gameObject != null)
			{
				// The reservation passes the caster's own position as the skill spot.
				this.ReserveSkill(this.m_SelectedPlayer, this.m_SelectedSkill, nPlayer, false, this.m_SelectedPlayer.transform.position);
			}
			// Makes the following Hero transition leave the camera where it is. The Hero case
			// consumes and resets this flag.
			this.m_SkipCameraPresent = true;
			this.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_Hero);
		}
		else if (this.m_TacticalMode != NTacticalSystemGui.NTacticalMode.Select_Target)
		{
			this.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_Target);
		}
	}

	/// <summary>
	/// Handles a toggle press or a ground click at hitPos. If the gate fails, the mode is forced
	/// closed. Otherwise None and Hero toggle each other and Action backs out to Hero. Target and
	/// Move/Hold use hitPos as a ground position.
	/// </summary>
	public void SwitchTacticalMode(Vector3 hitPos)
	{
		bool flag = false;
		if (!this.CheckGameManager())
		{
			flag = true;
		}
		if (flag)
		{
			// The toggle is switched off together with the mode so the root GUI and the state
			// agree.
			if (NSceneGameRootGui.sm_Instance != null && NSceneGameRootGui.sm_Instance.m_TgTactical != null)
			{
				NSceneGameRootGui.sm_Instance.m_TgTactical.value = false;
			}
			this.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_None);
			return;
		}
		switch (this.m_TacticalMode)
		{
		case NTacticalSystemGui.NTacticalMode.Select_None:
			this.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_Hero);
			break;
		case NTacticalSystemGui.NTacticalMode.Select_Hero:
			this.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_None);
			break;
		case NTacticalSystemGui.NTacticalMode.Select_Action:
			this.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_Hero);
			break;
		case NTacticalSystemGui.NTacticalMode.Select_Target:
			// Only spot-targeted skills take a ground position. For other skills a ground click in
			// Select_Target does nothing and the mode stays.
			if (this.m_SelectedPlayer != null && this.m_SelectedSkill != null)
			{
				if (this.m_SelectedSkill.m_TargetingType == NTargetingType.ProjectileSpot || this.m_SelectedSkill.m_TargetingType == NTargetingType.ExplosionSpot || this.m_SelectedSkill.m_TargetingType == NTargetingType.MeleeSpot)
				{
					this.ReserveSkill(this.m_SelectedPlayer, this.m_SelectedSkill, null, true, hitPos);
					this.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_Hero);
				}
			}
			break;
		case NTacticalSystemGui.NTacticalMode.Select_Move:
		case NTacticalSystemGui.NTacticalMode.Select_Hold:
			// Move and Hold share this path. Both issue a move to hitPos snapped onto the
			// navigation ground, and Hold also queues AiState_Hold to follow the move.
			if (this.m_SelectedPlayer != null)
			{
				// If the command check fails, no order is issued and nothing is logged. Only a
				// failed move check logs a message.
				if (this.m_SelectedPlayer.m_Ability != null && this.m_SelectedPlayer.m_Ability.GetCommandEnableState(this.m_SelectedSkill))
				{
					if (this.m_SelectedPlayer.m_Ability.GetMoveCommandEnableState())
					{
						// Existing skill reservations are cancelled before the move, so a move
						// order replaces them.
						this.m_SelectedPlayer.m_Ai.ReserveCancel();
						this.m_SelectedPlayer.m_Ai.SetAiState_Move(this.m_SelectedPlayer.m_Ai.AttachNavGround(hitPos));
						if (this.m_TacticalMode == NTacticalSystemGui.NTacticalMode.Select_Hold)
						{
							this.m_SelectedPlayer.m_Ai.SetAiState_Next(NAiState.AiState_Hold);
						}
					}
					else
					{
						NGameManager.sm_GameManager.AddGameLog("Label_CantMoveState");
					}
				}
				// The pick-move effect spawns whenever a player is selected, even if the move was
				// refused. It sits 0.1 above the hit point and gets a forced-active
				// NZeroTimeUpdater.
				if (this.m_PickMoveEff != null)
				{
					GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.m_PickMoveEff);
					if (gameObject != null)
					{
						gameObject.transform.position = hitPos + new Vector3(0f, 0.1f, 0f);
						NZeroTimeUpdater nzeroTimeUpdater = gameObject.AddComponent<NZeroTimeUpdater>();
						if (nzeroTimeUpdater)
						{
							nzeroTimeUpdater.m_ForceActive = true;
							nzeroTimeUpdater.StartZeroTimeUpdater();
						}
					}
				}
			}
			// Move and Hold always return to the hero list, whether or not an order was given.
			this.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_Hero);
			break;
		}
	}

	/// <summary>
	/// Central state machine. The previous mode, kept in tacticalMode2, chooses which caption fades
	/// out and whether the new caption waits m_ShowSelectDelayTime. Each case writes m_TacticalMode
	/// only at its end, so a transition that bails out keeps the old mode.
	/// </summary>
	public void SetTacticalMode(NTacticalSystemGui.NTacticalMode tacticalMode)
	{
		NTacticalSystemGui.NTacticalMode tacticalMode2 = this.m_TacticalMode;
		if (this.m_MainCamera == null)
		{
			this.FindMainCamera();
		}
		// Only None to None is skipped. Other repeated modes run again in full, which is how
		// Action is rebuilt for a newly clicked hero.
		if (tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_None)
		{
			if (tacticalMode == NTacticalSystemGui.NTacticalMode.Select_None)
			{
				return;
			}
		}
		switch (tacticalMode)
		{
		case NTacticalSystemGui.NTacticalMode.Select_None:
		{
			// Closing restores the time scale from the game acceleration option and unpauses the
			// deck ability panel.
			NSession.TimeScale = NGameOption.sm_Instance.GameAcceleration();
			if (NPanelDeckAbilityGuiDlg.sm_Instance)
			{
				NPanelDeckAbilityGuiDlg.sm_Instance.Pause = false;
			}
			this.ClearDisappear();
			this.ClearTacticalCommandGuiList();
			this.ClearTacticalSelectGuiList();
			this.ClearTacticalReserveGuiList();
			this.ClearTargetConnectInfoList();
			this.ClearPlayerHighlighter();
			this.ClearRangeAttack();
			this.ShowLimetedCaptionObj(false);
			// All captions are told to hide. Each helper skips inactive captions, so only the
			// visible one actually fades.
			this.ShowSelectHeroCaptionObj(false, 0f);
			this.ShowSelectActionCaptionObj(false, 0f);
			this.ShowSelectTargetCaptionObj(false, 0f);
			this.ShowSelectPositionCaptionObj(false, 0f);
			if (NSceneGameRootGui.sm_Instance)
			{
				NSceneGameRootGui.sm_Instance.UnZoomDeckInfo();
			}
			if (NSceneGameRootGui.sm_Instance)
			{
				NSceneGameRootGui.sm_Instance.ShowDeckInfo(true);
			}
			if (NRealTurnGameManager.sm_RtInstance)
			{
				NRealTurnGameManager.sm_RtInstance.ShowCoverObjList(true);
			}
			if (NDeckManager.sm_Instance)
			{
				NDeckManager.sm_Instance.ShowDeckGauge(true);
			}
			// The camera is restored only when the camera, game manager and enemy manager all
			// exist. Otherwise it stays at its tactical pose.
			if (this.m_MainCamera != null && NGameManager.sm_GameManager != null && NEnemyManager.sm_Instance != null)
			{
				// The chase list holds living deck players, plus living enemies while the battle
				// is running.
				List<GameObject> list = new List<GameObject>();
				if (NGameManager.sm_GameManager != null)
				{
					if (NDeckManager.sm_Instance != null)
					{
						foreach (NPlayerStateInfo nplayerStateInfo in NDeckManager.sm_Instance.m_PlayerList)
						{
							if (nplayerStateInfo != null && !nplayerStateInfo.m_Death)
							{
								if (!(nplayerStateInfo.m_Player == null))
								{
									list.Add(nplayerStateInfo.m_Player.gameObject);
								}
							}
						}
					}
					if (NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin)
					{
						if (NEnemyManager.sm_Instance != null)
						{
							foreach (NPlayerStateInfo nplayerStateInfo2 in NEnemyManager.sm_Instance.m_PlayerList)
							{
								if (nplayerStateInfo2 != null && !nplayerStateInfo2.m_Death)
								{
									if (!(nplayerStateInfo2.m_Player == null))
									{
										list.Add(nplayerStateInfo2.m_Player.gameObject);
									}
								}
							}
						}
					}
				}
				this.m_MainCamera.SetChaseList(list);
				this.m_MainCamera.m_AddCameraSpeed = this.m_AddCamSpeed;
				// In battle the camera goes back to chase mode; in other states it follows its
				// path chase. Both first move to the pose saved when Hero was opened from None.
				if (NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin)
				{
					this.m_MainCamera.SetCameraChase(true, this.m_MainCamera.CamEyeConstrainX, false);
					this.m_MainCamera.SetCameraMove(this.m_LastCamPos, this.m_LastCamTar, false, 0f);
					this.m_MainCamera.SetNextCameraState(NCameraState.CameraState_Chase);
				}
				else
				{
					this.m_MainCamera.SetCameraMove(this.m_LastCamPos, this.m_LastCamTar, false, 0f);
					this.m_MainCamera.SetNextCameraState(NCameraState.CameraState_PathChase);
				}
				// The base view direction is recomputed from the camera path position at the
				// centre of the chase bounds, replacing the direction set while in tactical mode.
				if (this.m_MainCamera != null && this.m_MainCamera.CamPath != null)
				{
					Bounds elementsBounds = this.m_MainCamera.GetElementsBounds(this.m_MainCamera.ChaseList);
					Vector3 a = this.m_MainCamera.GetPathPos(elementsBounds.center);
					this.m_MainCamera.BaseViewDirection = a - elementsBounds.center;
				}
				// Restores the screen safe area saved when the mode was opened.
				this.m_MainCamera.m_ScreenSafeArea = this.m_LastCamSafe;
			}
			if (NGameManager.sm_GameManager != null)
			{
				NGameManager.sm_GameManager.ClearFadeScene();
			}
			if (tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_Hero)
			{
				this.ShowSelectHeroCaptionObj(false, 0f);
			}
			else if (tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_Action)
			{
				this.ShowSelectActionCaptionObj(false, 0f);
			}
			else if (tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_Target)
			{
				this.ShowSelectTargetCaptionObj(false, 0f);
			}
			else if (tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_Move || tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_Hold)
			{
				this.ShowSelectPositionCaptionObj(false, 0f);
			}
			this.ShowLimetedCaptionObj(false);
			// Selection is cleared so the next opening starts from nothing.
			this.m_SelectedPlayer = null;
			this.m_SelectedSkill = null;
			this.m_TacticalMode = NTacticalSystemGui.NTacticalMode.Select_None;
			break;
		}
		case NTacticalSystemGui.NTacticalMode.Select_Hero:
			// Opening from None needs at least m_NeedTacticalTimeForOpen seconds of budget. For
			// example, with 3 needed and 1.25 left, it logs the 1.75 s wait and stays closed.
			if (tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_None && this.m_TacticalTime < this.m_NeedTacticalTimeForOpen)
			{
				if (NGameManager.sm_GameManager != null)
				{
					NGameManager.sm_GameManager.AddGameLog(string.Format(NUtil.Localize("Format_Tactical_WaitForTime"), this.m_NeedTacticalTimeForOpen - this.m_TacticalTime));
				}
				return;
			}
			NSession.TimeScale = this.m_CommandModeTimeScale;
			// Selectable heroes are living deck players, plus living players under the enemy
			// manager whose team flag is User.
			List<GameObject> list2 = new List<GameObject>();
			if (NDeckManager.sm_Instance != null)
			{
				foreach (NPlayerStateInfo nplayerStateInfo3 in NDeckManager.sm_Instance.m_PlayerList)
				{
					if (!(nplayerStateInfo3.m_Player == null))
					{
						if (!nplayerStateInfo3.m_Death)
						{
							list2.Add(nplayerStateInfo3.m_Player.gameObject);
						}
					}
				}
			}
			if (NEnemyManager.sm_Instance != null)
			{
				foreach (NPlayerStateInfo nplayerStateInfo4 in NEnemyManager.sm_Instance.m_PlayerList)
				{
					if (!(nplayerStateInfo4.m_Player == null))
					{
						if (!nplayerStateInfo4.m_Death)
						{
							if (nplayerStateInfo4.m_Player.GetTeamFlag() == NTeamFlag.User)
							{
								list2.Add(nplayerStateInfo4.m_Player.gameObject);
							}
						}
					}
				}
			}
			this.ClearDisappear();
			this.ClearTacticalCommandGuiList();
			this.ClearPlayerHighlighter();
			this.ClearRangeAttack();
			if (NDeckManager.sm_Instance)
			{
				NDeckManager.sm_Instance.ShowDeckGauge(true);
			}
			if (NSceneGameRootGui.sm_Instance)
			{
				NSceneGameRootGui.sm_Instance.UnZoomDeckInfo();
			}
			if (NSceneGameRootGui.sm_Instance)
			{
				NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
			}
			if (NRealTurnGameManager.sm_RtInstance)
			{
				NRealTurnGameManager.sm_RtInstance.ShowCoverObjList(false);
			}
			// A pending skip from OpenTacticalModeForSkill leaves the camera untouched once, then
			// the flag is reset.
			if (this.m_SkipCameraPresent)
			{
				this.m_SkipCameraPresent = false;
			}
			else if (this.m_MainCamera != null)
			{
				// The pre-tactical camera pose is saved only when coming from None, so returning
				// to Hero from Action or Target keeps the original pose. During a camera move, the
				// move's start positions are saved instead of the mid-move pose.
				if (tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_None)
				{
					if (this.m_MainCamera.CameraState == NCameraState.CameraState_Move)
					{
						this.m_LastCamPos = this.m_MainCamera.CamMoveBeginPos;
						this.m_LastCamTar = this.m_MainCamera.CamTarMoveBeginPos;
					}
					else
					{
						this.m_LastCamPos = this.m_MainCamera.transform.position;
						this.m_LastCamTar = this.m_MainCamera.CamTarget.position;
					}
					this.m_LastCamSafe = this.m_MainCamera.m_ScreenSafeArea;
					this.m_MainCamera.m_ScreenSafeArea = this.m_TacticalCamSafe;
				}
				this.m_MainCamera.SetChaseList(list2);
				// Orbit framing: look at the bounds centre plus m_CamOffset from chase distance
				// plus m_CamAddDistance. For example, orbit (30,0,0) with yaw 0 gives direction
				// (0,0.5,-0.866), so at distance 10 the eye sits 5 up and 8.66 back from the
				// target.
				Bounds elementsBounds2 = this.m_MainCamera.GetElementsBounds(this.m_MainCamera.ChaseList);
				Vector3 a2 = elementsBounds2.center + this.m_CamOffset;
				float num = this.m_MainCamera.GetChaseDistance(elementsBounds2) + this.m_CamAddDistance;
				Vector3 eulerAngles = this.m_OrbitRotation;
				eulerAngles.y += this.m_MainCamera.GetBaseViewDirectionYaw();
				Vector3 a3 = Quaternion.Euler(eulerAngles) * Vector3.back;
				this.m_MainCamera.m_AddCameraSpeed = this.m_AddCamSpeed;
				this.m_MainCamera.SetCameraChase(false, false, false);
				this.m_MainCamera.SetCameraMove(a2 + a3 * num, a2, false, 0f);
				this.m_MainCamera.SetNextCameraState(NCameraState.CameraState_Chase);
				// Only this case stores the new eye-to-target vector as the base view direction;
				// later orbit yaw reads use it.
				this.m_MainCamera.BaseViewDirection = this.m_MainCamera.CamMoveDestPos - this.m_MainCamera.CamTarMoveDestPos;
			}
			if (NGameManager.sm_GameManager != null)
			{
				// The scene fade receives the selectable heroes as its player list, with
				// m_LightFactor and m_FadeTime.
				NGameManager.sm_GameManager.SetFadeScene(0f, this.m_FadeTime, this.m_FadeTime, this.m_LightFactor, list2);
			}
			// Coming back from a deeper mode fades the old caption out and shows the hero caption
			// after the delay. Opening from None shows it at once together with the limited
			// caption.
			if (tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_Action)
			{
				this.ShowSelectActionCaptionObj(false, 0f);
				this.ShowSelectHeroCaptionObj(true, this.m_ShowSelectDelayTime);
			}
			else if (tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_Target)
			{
				this.ShowSelectPositionCaptionObj(false, 0f);
				this.ShowSelectTargetCaptionObj(false, 0f);
				this.ShowSelectHeroCaptionObj(true, this.m_ShowSelectDelayTime);
			}
			else if (tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_Move || tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_Hold)
			{
				this.ShowSelectPositionCaptionObj(false, 0f);
				this.ShowSelectHeroCaptionObj(true, this.m_ShowSelectDelayTime);
			}
			else
			{
				this.ShowSelectHeroCaptionObj(true, 0f);
				this.ShowLimetedCaptionObj(true);
			}
			// One select widget per hero is parented under the UI camera and bound to that hero;
			// old widgets are closed first.
			this.ClearTacticalSelectGuiList();
			if (NGameManager.sm_GameManager != null && this.m_TacticalSelectPrefab != null)
			{
				foreach (GameObject gameObject in list2)
				{
					if (!(gameObject == null))
					{
						GameObject gameObject2 = NGuiBase.AddChild(NGameManager.sm_GameManager.m_UiCam.gameObject, this.m_TacticalSelectPrefab, false);
						if (!(gameObject2 == null))
						{
							NTacticalSelectGui component = gameObject2.GetComponent<NTacticalSelectGui>();
							if (!(component == null))
							{
								component.InitTacticalSelectGui(gameObject);
								this.m_TacticalSelectGuiList.Add(component);
							}
						}
					}
				}
			}
			this.ClearPlayerHighlighter();
			this.SetPlayerHighlighter(list2, this.m_SelectHeroColor);
			// Reserve widgets are rebuilt for all heroes. Target lines are added only for heroes
			// that have none yet.
			this.UpdateTacticalReserveGui(list2);
			this.UpdateTargetConnect(list2);
			this.m_SelectedPlayer = null;
			this.m_SelectedSkill = null;
			this.m_TacticalMode = NTacticalSystemGui.NTacticalMode.Select_Hero;
			break;
		case NTacticalSystemGui.NTacticalMode.Select_Action:
		{
			// Action needs a selected, Enable player. Otherwise the whole mode closes instead of
			// falling back to Hero.
			if (this.m_SelectedPlayer == null)
			{
				this.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_None);
				return;
			}
			if (this.m_SelectedPlayer.m_PlayerState != NPlayerState.Enable)
			{
				this.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_None);
				return;
			}
			NSession.TimeScale = this.m_CommandModeTimeScale;
			List<GameObject> list3 = new List<GameObject>();
			list3.Add(this.m_SelectedPlayer.gameObject);
			// Every living player under the enemy manager is faded out through SetDisappear,
			// leaving the chosen hero in focus.
			List<GameObject> list4 = new List<GameObject>();
			if (NEnemyManager.sm_Instance != null)
			{
				foreach (NPlayerStateInfo nplayerStateInfo5 in NEnemyManager.sm_Instance.m_PlayerList)
				{
					if (!(nplayerStateInfo5.m_Player == null))
					{
						if (!nplayerStateInfo5.m_Death)
						{
							list4.Add(nplayerStateInfo5.m_Player.gameObject);
						}
					}
				}
			}
			this.SetDisappear(list4);
			// Hero select widgets are hidden rather than destroyed. Only the chosen hero's reserve
			// widget is removed.
			this.ShowTacticalSelectGuiList(false);
			this.ClearTacticalReserveGuiList(this.m_SelectedPlayer.gameObject);
			this.ClearPlayerHighlighter();
			this.ClearRangeAttack();
			if (NDeckManager.sm_Instance && tacticalMode2 != NTacticalSystemGui.NTacticalMode.Select_Hero)
			{
				NDeckManager.sm_Instance.ShowDeckGauge(true);
			}
			if (NSceneGameRootGui.sm_Instance)
			{
				NSceneGameRootGui.sm_Instance.ZoomDeckInfo(this.m_SelectedPlayer);
			}
			if (NRealTurnGameManager.sm_RtInstance)
			{
				NRealTurnGameManager.sm_RtInstance.ShowCoverObjList(false);
			}
			// The camera orbits the single chosen hero, using the slower m_AddCamSpeedAction.
			if (this.m_SkipCameraPresent)
			{
				this.m_SkipCameraPresent = false;
			}
			else if (this.m_MainCamera != null && this.m_SelectedPlayer != null)
			{
				this.m_MainCamera.SetChaseList(list3);
				Bounds elementsBounds3 = this.m_MainCamera.GetElementsBounds(this.m_MainCamera.ChaseList);
				Vector3 a4 = elementsBounds3.center + this.m_CamOffset;
				float num2 = this.m_MainCamera.GetChaseDistance(elementsBounds3) + this.m_CamAddDistance;
				Vector3 eulerAngles2 = this.m_OrbitRotation;
				eulerAngles2.y += this.m_MainCamera.GetBaseViewDirectionYaw();
				Vector3 a5 = Quaternion.Euler(eulerAngles2) * Vector3.back;
				this.m_MainCamera.m_AddCameraSpeed = this.m_AddCamSpeedAction;
				this.m_MainCamera.SetCameraChase(false, false, false);
				this.m_MainCamera.SetCameraMove(a4 + a5 * num2, a4, false, 0f);
				this.m_MainCamera.SetNextCameraState(NCameraState.CameraState_Chase);
			}
			this.m_SelectedPlayer.SetRimColor(this.m_SelectHeroColor, false);
			if (NGameManager.sm_GameManager != null)
			{
				NGameManager.sm_GameManager.SetFadeScene(0f, this.m_FadeTime, this.m_FadeTime, this.m_LightFactor, list3);
			}
			if (tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_Hero)
			{
				this.ShowSelectHeroCaptionObj(false, 0f);
				this.ShowSelectActionCaptionObj(true, this.m_ShowSelectDelayTime);
			}
			else if (tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_Target)
			{
				this.ShowSelectTargetCaptionObj(false, 0f);
				this.ShowSelectActionCaptionObj(true, this.m_ShowSelectDelayTime);
			}
			else if (tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_Move || tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_Hold)
			{
				this.ShowSelectPositionCaptionObj(false, 0f);
				this.ShowSelectActionCaptionObj(true, this.m_ShowSelectDelayTime);
			}
			else
			{
				this.ShowSelectActionCaptionObj(true, 0f);
			}
			// Any previous command widget is closed before one new widget is created for the
			// chosen hero.
			this.ClearTacticalCommandGuiList();
			if (NGameManager.sm_GameManager != null && this.m_TacticalCommandPrefab != null)
			{
				GameObject gameObject3 = NGuiBase.AddChild(NGameManager.sm_GameManager.m_UiCam.gameObject, this.m_TacticalCommandPrefab, false);
				if (gameObject3 != null)
				{
					NTacticalCommandGui component2 = gameObject3.GetComponent<NTacticalCommandGui>();
					if (component2 != null)
					{
						component2.SetPlayer(this.m_SelectedPlayer);
						this.m_TacticalCommandGuiList.Add(component2);
					}
				}
			}
			// The hero stays selected while any earlier skill choice is dropped.
			this.m_SelectedSkill = null;
			this.m_TacticalMode = NTacticalSystemGui.NTacticalMode.Select_Action;
			break;
		}
		case NTacticalSystemGui.NTacticalMode.Select_Target:
			// Target needs both a skill and a hero; if either is missing the whole mode closes.
			if (this.m_SelectedSkill == null || this.m_SelectedPlayer == null)
			{
				this.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_None);
				return;
			}
			this.UpdateTacticalActionDescGui(this.m_SelectedPlayer, this.m_SelectedSkill);
			// The hero's existing target line is removed, because a new choice will replace it.
			this.ClearTargetConnectInfoList(this.m_SelectedPlayer);
			// Command frames are hidden, which makes ClearTacticalCommandGuiList destroy those
			// widgets at once instead of running their close animation.
			foreach (NTacticalCommandGui nTacticalCommandGui in this.m_TacticalCommandGuiList)
			{
				if (nTacticalCommandGui != null)
				{
					if (nTacticalCommandGui.m_CommandFrame != null)
					{
						nTacticalCommandGui.m_CommandFrame.SetActive(false);
					}
				}
			}
			// Candidate targets by apply type. Enemy types take living enemies, only during the
			// battle. TeamDeathAny takes every deck player, dead or alive. Team types take living
			// deck players, and TeamExcept drops the caster.
			List<GameObject> list5 = new List<GameObject>();
			switch (this.m_SelectedSkill.m_ApplyType)
			{
			case NApplyType.None:
				break;
			case NApplyType.Self:
				list5.Add(this.m_SelectedPlayer.gameObject);
				break;
			case NApplyType.Enemy:
			case NApplyType.EnemyAll:
				if (NEnemyManager.sm_Instance != null && NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin)
				{
					foreach (NPlayerStateInfo nplayerStateInfo6 in NEnemyManager.sm_Instance.m_PlayerList)
					{
						if (!(nplayerStateInfo6.m_Player == null))
						{
							if (!nplayerStateInfo6.m_Death)
							{
								list5.Add(nplayerStateInfo6.m_Player.gameObject);
							}
						}
					}
				}
				break;
			case NApplyType.TeamDeathAny:
				if (NDeckManager.sm_Instance != null)
				{
					foreach (NPlayerStateInfo nplayerStateInfo7 in NDeckManager.sm_Instance.m_PlayerList)
					{
						if (!(nplayerStateInfo7.m_Player == null))
						{
							list5.Add(nplayerStateInfo7.m_Player.gameObject);
						}
					}
				}
				break;
			case NApplyType.Team:
			case NApplyType.TeamAll:
			case NApplyType.TeamExcept:
				if (NDeckManager.sm_Instance != null)
				{
					foreach (NPlayerStateInfo nplayerStateInfo8 in NDeckManager.sm_Instance.m_PlayerList)
					{
						if (!(nplayerStateInfo8.m_Player == null))
						{
							if (!nplayerStateInfo8.m_Death)
							{
								if (this.m_SelectedSkill.m_ApplyType != NApplyType.TeamExcept || nplayerStateInfo8.m_Player != this.m_SelectedPlayer)
								{
									list5.Add(nplayerStateInfo8.m_Player.gameObject);
								}
							}
						}
					}
				}
				break;
			// TeamDeath takes only dead deck players. All takes dead deck players plus living
			// enemies during the battle, and AllExcept takes the same set without the caster.
			case NApplyType.TeamDeath:
				if (NDeckManager.sm_Instance != null)
				{
					foreach (NPlayerStateInfo nplayerStateInfo9 in NDeckManager.sm_Instance.m_PlayerList)
					{
						if (!(nplayerStateInfo9.m_Player == null))
						{
							if (nplayerStateInfo9.m_Death)
							{
								list5.Add(nplayerStateInfo9.m_Player.gameObject);
							}
						}
					}
				}
				break;
			case NApplyType.All:
				if (NDeckManager.sm_Instance != null)
				{
					foreach (NPlayerStateInfo nplayerStateInfo10 in NDeckManager.sm_Instance.m_PlayerList)
					{
						if (!(nplayerStateInfo10.m_Player == null))
						{
							if (nplayerStateInfo10.m_Death)
							{
								list5.Add(nplayerStateInfo10.m_Player.gameObject);
							}
						}
					}
				}
				if (NEnemyManager.sm_Instance != null && NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin)
				{
					foreach (NPlayerStateInfo nplayerStateInfo11 in NEnemyManager.sm_Instance.m_PlayerList)
					{
						if (!(nplayerStateInfo11.m_Player == null))
						{
							if (!nplayerStateInfo11.m_Death)
							{
								list5.Add(nplayerStateInfo11.m_Player.gameObject);
							}
						}
					}
				}
				break;
			case NApplyType.AllExcept:
				if (NDeckManager.sm_Instance != null)
				{
					foreach (NPlayerStateInfo nplayerStateInfo12 in NDeckManager.sm_Instance.m_PlayerList)
					{
						if (!(nplayerStateInfo12.m_Player == null))
						{
							if (nplayerStateInfo12.m_Death)
							{
								if (!(nplayerStateInfo12.m_Player == this.m_SelectedPlayer))
								{
									list5.Add(nplayerStateInfo12.m_Player.gameObject);
								}
							}
						}
					}
				}
				if (NEnemyManager.sm_Instance != null && NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin)
				{
					foreach (NPlayerStateInfo nplayerStateInfo13 in NEnemyManager.sm_Instance.m_PlayerList)
					{
						if (!(nplayerStateInfo13.m_Player == null))
						{
							if (!nplayerStateInfo13.m_Death)
							{
								if (!(nplayerStateInfo13.m_Player == this.m_SelectedPlayer))
								{
									list5.Add(nplayerStateInfo13.m_Player.gameObject);
								}
							}
						}
					}
				}
				break;
			}
			// With no candidates, except for apply type None, a no-target message is logged and
			// the Action view is rebuilt for the same hero.
			if (list5.Count == 0 && this.m_SelectedSkill.m_ApplyType != NApplyType.None)
			{
				if (NGameManager.sm_GameManager)
				{
					NGameManager.sm_GameManager.AddGameLog(NUtil.Localize("Message_Skill_NoTarget"));
				}
				this.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_Action);
				return;
			}
			NSession.TimeScale = this.m_CommandModeTimeScale;
			if (NRealTurnGameManager.sm_RtInstance)
			{
				NRealTurnGameManager.sm_RtInstance.ShowCoverObjList(false);
			}
			if (NGameManager.sm_GameManager != null)
			{
				NGameManager.sm_GameManager.SetFadeScene(0f, this.m_FadeTime, this.m_FadeTime, this.m_LightFactor, list5);
			}
			// The camera chases the targets plus the hero. It looks at their combined bounds
			// centre from an eye placed at the orbit distance from the hero's own position.
			if (this.m_MainCamera != null && this.m_SelectedPlayer != null)
			{
				this.m_MainCamera.SetChaseList(list5);
				this.m_MainCamera.AddChaseObj(this.m_SelectedPlayer.gameObject);
				Bounds elementsBounds4 = this.m_MainCamera.GetElementsBounds(this.m_MainCamera.ChaseList);
				Vector3 a6 = elementsBounds4.center + this.m_CamOffset;
				float num3 = this.m_MainCamera.GetChaseDistance(elementsBounds4) + this.m_CamAddDistance;
				Vector3 eulerAngles3 = this.m_OrbitRotation;
				eulerAngles3.y += this.m_MainCamera.GetBaseViewDirectionYaw();
				Vector3 a7 = Quaternion.Euler(eulerAngles3) * Vector3.back;
				this.m_MainCamera.m_AddCameraSpeed = this.m_AddCamSpeed;
				this.m_MainCamera.SetCameraChase(true, false, false);
				this.m_MainCamera.SetCameraMove(this.m_SelectedPlayer.transform.position + a7 * num3, a6, true, 0f);
				this.m_MainCamera.SetNextCameraState(NCameraState.CameraState_Chase);
			}
			this.ClearTacticalSelectGuiList();
			// Select widgets are created only for non-spot skills; spot skills are aimed by a
			// ground click through SwitchTacticalMode.
			if (this.m_SelectedSkill != null && this.m_SelectedSkill.m_TargetingType != NTargetingType.ProjectileSpot && this.m_SelectedSkill.m_TargetingType != NTargetingType.ExplosionSpot && this.m_SelectedSkill.m_TargetingType != NTargetingType.MeleeSpot && NGameManager.sm_GameManager != null && this.m_TacticalSelectPrefab != null)
			{
				foreach (GameObject gameObject4 in list5)
				{
					if (!(gameObject4 == null))
					{
						GameObject gameObject5 = NGuiBase.AddChild(NGameManager.sm_GameManager.m_UiCam.gameObject, this.m_TacticalSelectPrefab, false);
						if (!(gameObject5 == null))
						{
							NTacticalSelectGui component3 = gameObject5.GetComponent<NTacticalSelectGui>();
							if (!(component3 == null))
							{
								component3.InitTacticalSelectGui(gameObject4);
								this.m_TacticalSelectGuiList.Add(component3);
							}
						}
					}
				}
			}
			// Shows the range disc around the hero for the selected skill.
			this.SetRangeAttack(this.m_SelectedPlayer, this.m_SelectedSkill);
			// Both managers fill list6 using the target list. The hero is removed so it never
			// fades, and the rest is faded through SetDisappear.
			List<GameObject> list6 = new List<GameObject>();
			if (NDeckManager.sm_Instance)
			{
				NDeckManager.sm_Instance.SetPlayerObjectList(ref list6, true, list5);
			}
			if (NEnemyManager.sm_Instance)
			{
				NEnemyManager.sm_Instance.SetPlayerObjectList(ref list6, true, list5);
			}
			list6.Remove(this.m_SelectedPlayer.gameObject);
			this.SetDisappear(list6);
			this.ClearPlayerHighlighter();
			// Rim and outline highlights go only to clickable targets, so spot skills get no
			// highlight.
			if (this.m_SelectedSkill != null && this.m_SelectedSkill.m_TargetingType != NTargetingType.ProjectileSpot && this.m_SelectedSkill.m_TargetingType != NTargetingType.ExplosionSpot && this.m_SelectedSkill.m_TargetingType != NTargetingType.MeleeSpot)
			{
				this.SetPlayerHighlighter(list5);
			}
			if (tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_Action)
			{
				this.ShowSelectActionCaptionObj(false, 0f);
				// Coming from Action, a spot skill shows the position caption and other skills
				// show the target caption, both after the delay.
				if (this.m_SelectedSkill != null && (this.m_SelectedSkill.m_TargetingType == NTargetingType.ProjectileSpot || this.m_SelectedSkill.m_TargetingType == NTargetingType.ExplosionSpot || this.m_SelectedSkill.m_TargetingType == NTargetingType.MeleeSpot))
				{
					this.ShowSelectPositionCaptionObj(true, this.m_ShowSelectDelayTime);
				}
				else
				{
					this.ShowSelectTargetCaptionObj(true, this.m_ShowSelectDelayTime);
				}
			}
			else
			{
				this.ShowSelectTargetCaptionObj(true, 0f);
			}
			this.m_TacticalMode = NTacticalSystemGui.NTacticalMode.Select_Target;
			break;
		case NTacticalSystemGui.NTacticalMode.Select_Move:
		// Move and Hold build the same view. They differ only in the mode stored at the end, which
		// SwitchTacticalMode reads to decide whether to queue Hold.
		case NTacticalSystemGui.NTacticalMode.Select_Hold:
			this.ClearTacticalSelectGuiList();
			this.ClearTacticalCommandGuiList();
			// The hero's old target line is removed, because a move order replaces its
			// reservations.
			this.ClearTargetConnectInfoList(this.m_SelectedPlayer);
			if (this.m_MainCamera != null)
			{
				// The camera frames all living deck players, plus living enemies during the
				// battle, so any ground point near the fight can be clicked.
				List<GameObject> list7 = new List<GameObject>();
				if (NGameManager.sm_GameManager != null)
				{
					if (NDeckManager.sm_Instance != null)
					{
						foreach (NPlayerStateInfo nplayerStateInfo14 in NDeckManager.sm_Instance.m_PlayerList)
						{
							if (nplayerStateInfo14 != null && !nplayerStateInfo14.m_Death && !(nplayerStateInfo14.m_Player == null))
							{
								list7.Add(nplayerStateInfo14.m_Player.gameObject);
							}
						}
					}
					if (NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin && NEnemyManager.sm_Instance != null)
					{
						foreach (NPlayerStateInfo nplayerStateInfo15 in NEnemyManager.sm_Instance.m_PlayerList)
						{
							if (nplayerStateInfo15 != null && !nplayerStateInfo15.m_Death)
							{
								if (!(nplayerStateInfo15.m_Player == null))
								{
									list7.Add(nplayerStateInfo15.m_Player.gameObject);
								}
							}
						}
					}
				}
				this.m_MainCamera.SetChaseList(list7);
				Bounds elementsBounds5 = this.m_MainCamera.GetElementsBounds(this.m_MainCamera.ChaseList);
				Vector3 a8 = elementsBounds5.center + this.m_CamOffset;
				float num4 = this.m_MainCamera.GetChaseDistance(elementsBounds5) + this.m_CamAddDistance;
				Vector3 eulerAngles4 = this.m_OrbitRotation;
				eulerAngles4.y += this.m_MainCamera.GetBaseViewDirectionYaw();
				Vector3 a9 = Quaternion.Euler(eulerAngles4) * Vector3.back;
				this.m_MainCamera.m_AddCameraSpeed = this.m_AddCamSpeedAction;
				this.m_MainCamera.SetCameraChase(false, false, false);
				this.m_MainCamera.SetCameraMove(a8 + a9 * num4, a8, false, 0f);
				this.m_MainCamera.SetNextCameraState(NCameraState.CameraState_Chase);
			}
			if (tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_Action)
			{
				this.ShowSelectActionCaptionObj(false, 0f);
				this.ShowSelectPositionCaptionObj(true, this.m_ShowSelectDelayTime);
			}
			else if (tacticalMode2 == NTacticalSystemGui.NTacticalMode.Select_Hero)
			{
				this.ShowSelectHeroCaptionObj(false, 0f);
				this.ShowSelectPositionCaptionObj(true, this.m_ShowSelectDelayTime);
			}
			else
			{
				this.ShowSelectPositionCaptionObj(true, 0f);
			}
			if (tacticalMode == NTacticalSystemGui.NTacticalMode.Select_Move)
			{
				this.m_TacticalMode = NTacticalSystemGui.NTacticalMode.Select_Move;
			}
			else
			{
				this.m_TacticalMode = NTacticalSystemGui.NTacticalMode.Select_Hold;
			}
			break;
		}
	}

	/// <summary>
	/// Widgets whose frame is already hidden are destroyed immediately. Others, including ones
	/// without a frame, get a 0.4 s close. The list is emptied either way.
	/// </summary>
	private void ClearTacticalCommandGuiList()
	{
		foreach (NTacticalCommandGui nTacticalCommandGui in this.m_TacticalCommandGuiList)
		{
			if (nTacticalCommandGui != null)
			{
				if (nTacticalCommandGui.m_CommandFrame != null && !nTacticalCommandGui.m_CommandFrame.activeSelf)
				{
					UnityEngine.Object.Destroy(nTacticalCommandGui.gameObject);
				}
				else
				{
					nTacticalCommandGui.CloseTacticalCommand(0.4f);
				}
			}
		}
		this.m_TacticalCommandGuiList.Clear();
	}

	/// <summary>
	/// Linear scan that returns the first select widget whose player's card group matches, or null.
	/// </summary>
	public NTacticalSelectGui FindTacticalSelectGuiByCardGroup(int cardGroup)
	{
		foreach (NTacticalSelectGui nTacticalSelectGui in this.m_TacticalSelectGuiList)
		{
			if (nTacticalSelectGui != null && nTacticalSelectGui.Player != null && nTacticalSelectGui.Player.CardInst.CardData.m_CardGroup == cardGroup)
			{
				return nTacticalSelectGui;
			}
		}
		return null;
	}

	/// <summary>
	/// Each widget is asked to close itself, and the list is emptied immediately regardless of how
	/// long the close takes.
	/// </summary>
	private void ClearTacticalSelectGuiList()
	{
		foreach (NTacticalSelectGui nTacticalSelectGui in this.m_TacticalSelectGuiList)
		{
			if (nTacticalSelectGui != null)
			{
				nTacticalSelectGui.CloseTacticalSelect();
			}
		}
		this.m_TacticalSelectGuiList.Clear();
	}

	/// <summary>
	/// Toggles only the indicator on each select widget; the widgets stay in the list.
	/// </summary>
	private void ShowTacticalSelectGuiList(bool show)
	{
		foreach (NTacticalSelectGui nTacticalSelectGui in this.m_TacticalSelectGuiList)
		{
			if (nTacticalSelectGui != null)
			{
				nTacticalSelectGui.ShowIndicate(show);
			}
		}
	}

	/// <summary>
	/// Destroys every reserve widget and empties the list.
	/// </summary>
	private void ClearTacticalReserveGuiList()
	{
		foreach (NTacticalReserveGui nTacticalReserveGui in this.m_TacticalReserveGuiList)
		{
			if (nTacticalReserveGui != null)
			{
				UnityEngine.Object.Destroy(nTacticalReserveGui.gameObject);
			}
		}
		this.m_TacticalReserveGuiList.Clear();
	}

	/// <summary>
	/// Removes only the first reserve widget attached to deckObj. The loop stops after RemoveAt, so
	/// the shifted indices are never read.
	/// </summary>
	private void ClearTacticalReserveGuiList(GameObject deckObj)
	{
		for (int i = 0; i < this.m_TacticalReserveGuiList.Count; i++)
		{
			if (this.m_TacticalReserveGuiList[i] != null && this.m_TacticalReserveGuiList[i].m_AttachObj == deckObj)
			{
				UnityEngine.Object.Destroy(this.m_TacticalReserveGuiList[i].gameObject);
				this.m_TacticalReserveGuiList.RemoveAt(i);
				break;
			}
		}
	}

	private void UpdateTacticalActionDescGui(NPlayer nPlayer, NSkillData nSkill)
	{
		if (nPlayer == null)
		{
			return;
		}
		if (nSkill == null)
		{
			return;
		}
	}

	/// <summary>
	/// A reserve widget is created only for a player whose AI is moving or holds at least one skill
	/// reservation. The UI camera checks are done by the caller.
	/// </summary>
	private void AddTacticalReserveGui(GameObject deckObj)
	{
		NPlayer component = deckObj.GetComponent<NPlayer>();
		if (component == null)
		{
			return;
		}
		if (component.m_Ai == null)
		{
			return;
		}
		if (component.m_Ai.AiState != NAiState.AiState_Move)
		{
			if (component.m_Ai.SkillReserveInfoList.Count == 0)
			{
				return;
			}
		}
		GameObject gameObject = NGuiBase.AddChild(NGameManager.sm_GameManager.m_UiCam.gameObject, this.m_TacticalReservePrefab, false);
		if (gameObject != null)
		{
			NTacticalReserveGui component2 = gameObject.GetComponent<NTacticalReserveGui>();
			if (component2 != null)
			{
				component2.InitTacticalReserve(component);
				this.m_TacticalReserveGuiList.Add(component2);
			}
		}
	}

	/// <summary>
	/// Rebuilds all reserve widgets from scratch, and does nothing if the prefab, game manager or
	/// UI camera is missing.
	/// </summary>
	private void UpdateTacticalReserveGui(List<GameObject> deckObjList)
	{
		if (this.m_TacticalReservePrefab == null)
		{
			return;
		}
		if (NGameManager.sm_GameManager == null)
		{
			return;
		}
		if (NGameManager.sm_GameManager.m_UiCam == null)
		{
			return;
		}
		this.ClearTacticalReserveGuiList();
		foreach (GameObject gameObject in deckObjList)
		{
			if (!(gameObject == null))
			{
				this.AddTacticalReserveGui(gameObject);
			}
		}
	}

	/// <summary>
	/// Adds target lines for players that have none. A moving player gets one line to its move
	/// destination, falling back to its current position. Otherwise reservations are walked in
	/// order.
	/// </summary>
	private void UpdateTargetConnect(List<GameObject> deckObjList)
	{
		foreach (GameObject gameObject in deckObjList)
		{
			if (gameObject == null)
			{
				continue;
			}
			NPlayer component = gameObject.GetComponent<NPlayer>();
			if (component == null || component.m_Ai == null)
			{
				continue;
			}
			// The existing-line check happens once per player, before its reservations are walked.
			NTacticalSystemGui.NTargetConnectInfo ntargetConnectInfo = this.FindTargetConnectInfoList(component);
			if (ntargetConnectInfo != null)
			{
				continue;
			}
			if (component.m_Ai.AiState == NAiState.AiState_Move)
			{
				Vector3 tarMovePos = component.transform.position;
				NAiBase.NAiStateInfo aiStateInfo = component.m_Ai.GetAiStateInfo(NAiState.AiState_Move);
				if (aiStateInfo != null)
				{
					tarMovePos = aiStateInfo.m_TarMovePos;
				}
				this.AddTargetConnect(component, null, null, tarMovePos);
			}
			else
			{
				foreach (NAiBase.NSkillReserveInfo nskillReserveInfo in component.m_Ai.SkillReserveInfoList)
				{
					if (nskillReserveInfo == null || nskillReserveInfo.m_ReserveSkillData == null)
					{
						continue;
					}
					// Non-spot Self, TeamAll and EnemyAll reservations draw no line, matching the
					// instant reservation rule in OpenTacticalModeForSkill.
					if (nskillReserveInfo.m_ReserveSkillData.m_ApplyType == NApplyType.Self || nskillReserveInfo.m_ReserveSkillData.m_ApplyType == NApplyType.TeamAll || nskillReserveInfo.m_ReserveSkillData.m_ApplyType == NApplyType.EnemyAll)
					{
						if (nskillReserveInfo.m_ReserveSkillData.m_TargetingType != NTargetingType.ExplosionSpot && nskillReserveInfo.m_ReserveSkillData.m_TargetingType != NTargetingType.ProjectileSpot && nskillReserveInfo.m_ReserveSkillData.m_TargetingType != NTargetingType.MeleeSpot)
						{
							continue;
						}
					}
					// A reservation with a live target object points at that object's current
					// position, not the stored m_TarPos.
					Vector3 tarPos = nskillReserveInfo.m_TarPos;
					if (nskillReserveInfo.ReserveTargetObj != null)
					{
						tarPos = nskillReserveInfo.ReserveTargetObj.transform.position;
					}
					// AddTargetConnect first removes the player's previous line, so with several
					// reservations only the last one's line remains.
					this.AddTargetConnect(component, nskillReserveInfo.ReserveTargetObj, nskillReserveInfo.m_ReserveSkillData, tarPos);
				}
			}
		}
	}

	/// <summary>
	/// Returns the command widget attached to the given player's GameObject, or null.
	/// </summary>
	public NTacticalCommandGui FindTacticalCommandGui(NPlayer selectedPlayer)
	{
		if (selectedPlayer == null)
		{
			return null;
		}
		return this.m_TacticalCommandGuiList.Find((NTacticalCommandGui commandGui) => commandGui.m_AttachObj == selectedPlayer.gameObject);
	}

	/// <summary>
	/// Restores the normal shader on tracked players except those whose shader is locked. The list
	/// is cleared either way, so locked players stop being tracked.
	/// </summary>
	private void ClearDisappear()
	{
		foreach (NPlayer nplayer in this.m_DisappearList)
		{
			if (nplayer != null)
			{
				if (nplayer.LockShader)
				{
					continue;
				}
				nplayer.RecoverShader();
			}
		}
		this.m_DisappearList.Clear();
	}

	/// <summary>
	/// Only one faded set exists at a time, because the previous set is restored first. The fade
	/// shader is applied only when NConstants has an instance, but the player is tracked either
	/// way.
	/// </summary>
	private void SetDisappear(List<GameObject> playerList)
	{
		this.ClearDisappear();
		foreach (GameObject gameObject in playerList)
		{
			if (gameObject == null)
			{
				continue;
			}
			NPlayer component = gameObject.GetComponent<NPlayer>();
			if (component == null)
			{
				continue;
			}
			if (NConstants.sm_Instance)
			{
				component.SetFadeShader();
			}
			this.m_DisappearList.Add(component);
		}
	}

	/// <summary>
	/// Showing activates the object and fades alpha 0 to 1; hiding fades 1 to 0. Hiding an inactive
	/// caption does nothing. OnNotify_LimitedCaption deactivates it after the fade-out.
	/// </summary>
	private void ShowLimetedCaptionObj(bool show)
	{
		if (this.m_LimitedCaptionObj == null)
		{
			return;
		}
		if (show && !this.m_LimitedCaptionObj.activeSelf)
		{
			this.m_LimitedCaptionObj.SetActive(true);
		}
		if (!this.m_LimitedCaptionObj.activeSelf)
		{
			return;
		}
		if (this.m_TwAlphaLimited != null)
		{
			// The tween restarts from factor 0 each call, so a fade interrupted halfway restarts
			// from its full start value.
			this.m_TwAlphaLimited.from = ((!show) ? 1f : 0f);
			this.m_TwAlphaLimited.to = ((!show) ? 0f : 1f);
			this.m_TwAlphaLimited.tweenFactor = 0f;
			this.m_TwAlphaLimited.enabled = true;
		}
	}

	/// <summary>
	/// Showing fades in while sliding down from m_CaptionMoveDist above the anchor. Hiding fades
	/// out while sliding the same distance below it. For example, anchor y 100 and distance 20 give
	/// 120 to 100 on show and 100 to 80 on hide.
	/// </summary>
	private void ShowSelectHeroCaptionObj(bool show, float delayTime)
	{
		if (this.m_SelectHeroCaptionObj == null)
		{
			return;
		}
		if (show && !this.m_SelectHeroCaptionObj.activeSelf)
		{
			this.m_SelectHeroCaptionObj.SetActive(true);
		}
		if (!this.m_SelectHeroCaptionObj.activeSelf)
		{
			return;
		}
		float num = 0f;
		float num2 = 0f;
		Vector3 v;
		Vector3 v2;
		if (show)
		{
			num = 0f;
			num2 = 1f;
			v = this.m_SelectInitPos;
			v.y += this.m_CaptionMoveDist;
			v2 = this.m_SelectInitPos;
		}
		else
		{
			num = 1f;
			num2 = 0f;
			v = this.m_SelectInitPos;
			v2 = this.m_SelectInitPos;
			v2.y -= this.m_CaptionMoveDist;
		}
		if (this.m_TwAlphaSelectHero != null)
		{
			this.m_TwAlphaSelectHero.from = num;
			this.m_TwAlphaSelectHero.to = num2;
			// The delay lets the outgoing caption finish before this one appears; hides always
			// pass 0.
			this.m_TwAlphaSelectHero.delay = delayTime;
			this.m_TwAlphaSelectHero.tweenFactor = 0f;
			this.m_TwAlphaSelectHero.enabled = true;
		}
		if (this.m_TwPosSelectHero != null)
		{
			this.m_TwPosSelectHero.from = v;
			this.m_TwPosSelectHero.to = v2;
			this.m_TwPosSelectHero.delay = delayTime;
			this.m_TwPosSelectHero.tweenFactor = 0f;
			this.m_TwPosSelectHero.enabled = true;
		}
	}

	/// <summary>
	/// Same fade-and-slide pattern, for the caption shown in Select_Action.
	/// </summary>
	private void ShowSelectActionCaptionObj(bool show, float delayTime)
	{
		if (this.m_SelectActionCaptionObj == null)
		{
			return;
		}
		if (show && !this.m_SelectActionCaptionObj.activeSelf)
		{
			this.m_SelectActionCaptionObj.SetActive(true);
		}
		if (!this.m_SelectActionCaptionObj.activeSelf)
		{
			return;
		}
		float num = 0f;
		float num2 = 0f;
		Vector3 v;
		Vector3 v2;
		if (show)
		{
			num = 0f;
			num2 = 1f;
			v = this.m_SelectInitPos;
			v.y += this.m_CaptionMoveDist;
			v2 = this.m_SelectInitPos;
		}
		else
		{
			num = 1f;
			num2 = 0f;
			v = this.m_SelectInitPos;
			v2 = this.m_SelectInitPos;
			v2.y -= this.m_CaptionMoveDist;
		}
		if (this.m_TwAlphaSelectAction != null)
		{
			this.m_TwAlphaSelectAction.from = num;
			this.m_TwAlphaSelectAction.to = num2;
			this.m_TwAlphaSelectAction.delay = delayTime;
			this.m_TwAlphaSelectAction.tweenFactor = 0f;
			this.m_TwAlphaSelectAction.enabled = true;
		}
		if (this.m_TwPosSelectAction != null)
		{
			this.m_TwPosSelectAction.from = v;
			this.m_TwPosSelectAction.to = v2;
			this.m_TwPosSelectAction.delay = delayTime;
			this.m_TwPosSelectAction.tweenFactor = 0f;
			this.m_TwPosSelectAction.enabled = true;
		}
	}

	/// <summary>
	/// Same fade-and-slide pattern, for the caption shown in Select_Target when a non-spot skill is
	/// chosen.
	/// </summary>
	private void ShowSelectTargetCaptionObj(bool show, float delayTime)
	{
		if (this.m_SelectTargetCaptionObj == null)
		{
			return;
		}
		if (show && !this.m_SelectTargetCaptionObj.activeSelf)
		{
			this.m_SelectTargetCaptionObj.SetActive(true);
		}
		if (!this.m_SelectTargetCaptionObj.activeSelf)
		{
			return;
		}
		float num = 0f;
		float num2 = 0f;
		Vector3 v;
		Vector3 v2;
		if (show)
		{
			num = 0f;
			num2 = 1f;
			v = this.m_SelectInitPos;
			v.y += this.m_CaptionMoveDist;
			v2 = this.m_SelectInitPos;
		}
		else
		{
			num = 1f;
			num2 = 0f;
			v = this.m_SelectInitPos;
			v2 = this.m_SelectInitPos;
			v2.y -= this.m_CaptionMoveDist;
		}
		if (this.m_TwAlphaSelectTarget != null)
		{
			this.m_TwAlphaSelectTarget.from = num;
			this.m_TwAlphaSelectTarget.to = num2;
			this.m_TwAlphaSelectTarget.delay = delayTime;
			this.m_TwAlphaSelectTarget.tweenFactor = 0f;
			this.m_TwAlphaSelectTarget.enabled = true;
		}
		if (this.m_TwPosSelectTarget != null)
		{
			this.m_TwPosSelectTarget.from = v;
			this.m_TwPosSelectTarget.to = v2;
			this.m_TwPosSelectTarget.delay = delayTime;
			this.m_TwPosSelectTarget.tweenFactor = 0f;
			this.m_TwPosSelectTarget.enabled = true;
		}
	}

	/// <summary>
	/// Same fade-and-slide pattern, for the caption shared by Move, Hold and spot-skill targeting.
	/// </summary>
	private void ShowSelectPositionCaptionObj(bool show, float delayTime)
	{
		if (this.m_SelectPositionCaptionObj == null)
		{
			return;
		}
		if (show && !this.m_SelectPositionCaptionObj.activeSelf)
		{
			this.m_SelectPositionCaptionObj.SetActive(true);
		}
		if (!this.m_SelectPositionCaptionObj.activeSelf)
		{
			return;
		}
		float num = 0f;
		float num2 = 0f;
		Vector3 v;
		Vector3 v2;
		if (show)
		{
			num = 0f;
			num2 = 1f;
			v = this.m_SelectInitPos;
			v.y += this.m_CaptionMoveDist;
			v2 = this.m_SelectInitPos;
		}
		else
		{
			num = 1f;
			num2 = 0f;
			v = this.m_SelectInitPos;
			v2 = this.m_SelectInitPos;
			v2.y -= this.m_CaptionMoveDist;
		}
		if (this.m_TwAlphaSelectPosition != null)
		{
			this.m_TwAlphaSelectPosition.from = num;
			this.m_TwAlphaSelectPosition.to = num2;
			this.m_TwAlphaSelectPosition.delay = delayTime;
			this.m_TwAlphaSelectPosition.tweenFactor = 0f;
			this.m_TwAlphaSelectPosition.enabled = true;
		}
		if (this.m_TwPosSelectPosition != null)
		{
			this.m_TwPosSelectPosition.from = v;
			this.m_TwPosSelectPosition.to = v2;
			this.m_TwPosSelectPosition.delay = delayTime;
			this.m_TwPosSelectPosition.tweenFactor = 0f;
			this.m_TwPosSelectPosition.enabled = true;
		}
	}

	/// <summary>
	/// Deactivates the limited caption only when its alpha tween's target is below 0.01, meaning a
	/// fade-out. After a fade-in the caption stays active.
	/// </summary>
	public void OnNotify_LimitedCaption()
	{
		if (this.m_LimitedCaptionObj != null)
		{
			if (this.m_TwAlphaLimited != null)
			{
				if (this.m_TwAlphaLimited.to < 0.01f)
				{
					this.m_LimitedCaptionObj.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Deactivates the hero caption only after a fade-out, judged by the alpha tween's target being
	/// below 0.01.
	/// </summary>
	public void OnNotify_SelectHeroCaption()
	{
		if (this.m_SelectHeroCaptionObj != null)
		{
			if (this.m_TwAlphaSelectHero != null)
			{
				if (this.m_TwAlphaSelectHero.to < 0.01f)
				{
					this.m_SelectHeroCaptionObj.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Deactivates the action caption only after a fade-out, judged the same way.
	/// </summary>
	public void OnNotify_SelectActionCaptionObj()
	{
		if (this.m_SelectActionCaptionObj != null)
		{
			if (this.m_TwAlphaSelectAction != null)
			{
				if (this.m_TwAlphaSelectAction.to < 0.01f)
				{
					this.m_SelectActionCaptionObj.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Deactivates the target caption only after a fade-out, judged the same way.
	/// </summary>
	public void OnNotify_SelectTargetCaptionObj()
	{
		if (this.m_SelectTargetCaptionObj != null)
		{
			if (this.m_TwAlphaSelectTarget != null)
			{
				if (this.m_TwAlphaSelectTarget.to < 0.01f)
				{
					this.m_SelectTargetCaptionObj.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Handles the position caption used by Move, Hold and spot targeting. It is deactivated only
	/// after a fade-out.
	/// </summary>
	public void OnNotify_SelectMoveCaptionObj()
	{
		if (this.m_SelectPositionCaptionObj != null)
		{
			if (this.m_TwAlphaSelectPosition != null)
			{
				if (this.m_TwAlphaSelectPosition.to < 0.01f)
				{
					this.m_SelectPositionCaptionObj.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Queues nSkillData on nPlayer's AI. Any previous reservation and AI state are cancelled
	/// first, along with the hero's target line. A permission result of State is still reserved.
	/// Any other failure outside Select_Target calls SwitchTacticalMode(Vector3.zero) instead.
	/// </summary>
	private void ReserveSkill(NPlayer nPlayer, NSkillData nSkillData, NPlayer tarPlayer, bool tarMove, Vector3 skillSpot)
	{
		if (nPlayer == null)
		{
			return;
		}
		if (nPlayer.m_Ai == null)
		{
			return;
		}
		if (nSkillData == null)
		{
			return;
		}
		// The cancel and line removal run before the permission check, so a refused skill still
		// leaves the player with no reservation and no AI state.
		nPlayer.m_Ai.ReserveCancel();
		nPlayer.m_Ai.SetAiState_None();
		this.ClearTargetConnectInfoList(nPlayer);
		NSkillPermission nskillPermission = nPlayer.m_Ai.SkillPermission(nSkillData, false);
		NGameManager.sm_GameManager.PrintSkillPermission(nskillPermission);
		if (nskillPermission != NSkillPermission.SkillPermission_Success)
		{
			if (nskillPermission != NSkillPermission.SkillPermission_State)
			{
				// Inside Select_Target the caller changes the mode itself. Elsewhere
				// SwitchTacticalMode(Vector3.zero) backs out one step: Hero closes and Action
				// returns to Hero.
				if (this.m_TacticalMode != NTacticalSystemGui.NTacticalMode.Select_Target)
				{
					this.SwitchTacticalMode(Vector3.zero);
				}
				return;
			}
		}
		nPlayer.m_Ai.ReserveSkill(nSkillData, tarPlayer, tarMove, skillSpot, nPlayer.transform.rotation);
		// Base skills use the enemy pick effect and other skills use the skill pick effect. It is
		// placed 0.01 above the skill spot with a forced-active NZeroTimeUpdater.
		GameObject gameObject = this.m_PickSkillEff;
		if (nSkillData != null)
		{
			if (nSkillData.m_SkillType == NSkillType.Base)
			{
				gameObject = this.m_PickEnemyEff;
			}
		}
		if (gameObject != null)
		{
			GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(gameObject);
			if (gameObject2 != null)
			{
				gameObject2.transform.position = skillSpot + new Vector3(0f, 0.01f, 0f);
				NZeroTimeUpdater nzeroTimeUpdater = gameObject2.AddComponent<NZeroTimeUpdater>();
				if (nzeroTimeUpdater)
				{
					nzeroTimeUpdater.m_ForceActive = true;
					nzeroTimeUpdater.StartZeroTimeUpdater();
				}
			}
		}
	}

	/// <summary>
	/// Removes the range disc from the camera chase list. A disc with NcAutoDestruct gets that
	/// component enabled and the field keeps its reference. Any other disc is destroyed and the
	/// field is nulled.
	/// </summary>
	private void ClearRangeAttack()
	{
		if (this.m_RangeAttack != null)
		{
			if (this.m_MainCamera != null)
			{
				this.m_MainCamera.RemoveChaseObj(this.m_RangeAttack);
			}
			NcAutoDestruct component = this.m_RangeAttack.GetComponent<NcAutoDestruct>();
			if (component != null)
			{
				component.enabled = true;
			}
			else
			{
				UnityEngine.Object.Destroy(this.m_RangeAttack);
				this.m_RangeAttack = null;
			}
		}
	}

	/// <summary>
	/// Replaces any old disc with a new one at the hero's position. Its horizontal scale is the
	/// diameter: range 5 gives 10 by 1 by 10.
	/// </summary>
	private void SetRangeAttack(NPlayer selectedPlayer, NSkillData selectedSkill)
	{
		this.ClearRangeAttack();
		if (this.m_RangeAttackEff != null)
		{
			if (selectedPlayer != null)
			{
				if (selectedSkill != null)
				{
					this.m_RangeAttack = UnityEngine.Object.Instantiate<GameObject>(this.m_RangeAttackEff);
					this.m_RangeAttack.transform.position = selectedPlayer.transform.position;
					float d = (float)selectedSkill.m_AttackRage * 2f;
					this.m_RangeAttack.transform.localScale = new Vector3(d, 1f, d);
					NZeroTimeUpdater nzeroTimeUpdater = this.m_RangeAttack.GetComponent<NZeroTimeUpdater>();
					if (nzeroTimeUpdater == null)
					{
						nzeroTimeUpdater = this.m_RangeAttack.AddComponent<NZeroTimeUpdater>();
					}
					if (nzeroTimeUpdater != null)
					{
						nzeroTimeUpdater.m_ForceActive = true;
						nzeroTimeUpdater.StartZeroTimeUpdater();
					}
					// Only spot skills add the disc to the camera chase list, keeping the aimable
					// area in frame.
					if (this.m_MainCamera != null)
					{
						if (selectedSkill.m_TargetingType == NTargetingType.ExplosionSpot || selectedSkill.m_TargetingType == NTargetingType.ProjectileSpot || selectedSkill.m_TargetingType == NTargetingType.MeleeSpot)
						{
							this.m_MainCamera.AddChaseObj(this.m_RangeAttack);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Destroys every line effect and empties the list.
	/// </summary>
	private void ClearTargetConnectInfoList()
	{
		if (this.m_TargetConnectInfoList == null)
		{
			return;
		}
		for (int i = 0; i < this.m_TargetConnectInfoList.Count; i++)
		{
			if (this.m_TargetConnectInfoList[i] != null)
			{
				if (this.m_TargetConnectInfoList[i].m_EffObj != null)
				{
					UnityEngine.Object.Destroy(this.m_TargetConnectInfoList[i].m_EffObj);
				}
			}
		}
		this.m_TargetConnectInfoList.Clear();
	}

	/// <summary>
	/// Removes only the first line owned by the player. The loop stops after RemoveAt, so the
	/// shifted indices are never read.
	/// </summary>
	private void ClearTargetConnectInfoList(NPlayer selectedPlayer)
	{
		if (this.m_TargetConnectInfoList == null)
		{
			return;
		}
		for (int i = 0; i < this.m_TargetConnectInfoList.Count; i++)
		{
			if (this.m_TargetConnectInfoList[i] != null)
			{
				if (this.m_TargetConnectInfoList[i].m_Player == selectedPlayer)
				{
					UnityEngine.Object.Destroy(this.m_TargetConnectInfoList[i].m_EffObj);
					this.m_TargetConnectInfoList.RemoveAt(i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Removes the entry whose effect object is the given one; it does nothing if none matches.
	/// </summary>
	public void ClearTargetConnect(GameObject targetConnectObj)
	{
		if (this.m_TargetConnectInfoList == null)
		{
			return;
		}
		for (int i = 0; i < this.m_TargetConnectInfoList.Count; i++)
		{
			if (this.m_TargetConnectInfoList[i].m_EffObj == targetConnectObj)
			{
				UnityEngine.Object.Destroy(this.m_TargetConnectInfoList[i].m_EffObj);
				this.m_TargetConnectInfoList.RemoveAt(i);
				break;
			}
		}
	}

	/// <summary>
	/// Returns the first line info owned by the player, or null.
	/// </summary>
	private NTacticalSystemGui.NTargetConnectInfo FindTargetConnectInfoList(NPlayer selectedPlayer)
	{
		if (this.m_TargetConnectInfoList == null)
		{
			return null;
		}
		for (int i = 0; i < this.m_TargetConnectInfoList.Count; i++)
		{
			if (this.m_TargetConnectInfoList[i] != null)
			{
				if (this.m_TargetConnectInfoList[i].m_Player == selectedPlayer)
				{
					return this.m_TargetConnectInfoList[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Draws one target line per player, replacing any earlier line. It works out the end marker's
	/// scale, the end-point type and, for rectangles, the marker centre. The info entry is added to
	/// the list before the effect exists.
	/// </summary>
	public void AddTargetConnect(NPlayer selectedPlayer, NPlayer tarPlayer, NSkillData selectedSkill, Vector3 pos)
	{
		if (this.m_TargetConnectEff == null)
		{
			return;
		}
		this.ClearTargetConnectInfoList(selectedPlayer);
		NTacticalSystemGui.NTargetConnectInfo ntargetConnectInfo = null;
		ntargetConnectInfo = new NTacticalSystemGui.NTargetConnectInfo();
		this.m_TargetConnectInfoList.Add(ntargetConnectInfo);
		ntargetConnectInfo.m_Player = selectedPlayer;
		ntargetConnectInfo.m_TargetPlayer = tarPlayer;
		ntargetConnectInfo.m_SkillData = selectedSkill;
		NTargetConnect.NEndPointType nendPointType = NTargetConnect.NEndPointType.Move;
		bool flag = false;
		Vector3 sEndScale = Vector3.one;
		Vector3 pEnd = pos;
		if (selectedPlayer != null && selectedSkill != null)
		{
			// For non-base skills the marker scale starts at the skill's apply range. A projectile
			// or explosion prefab with an NExplosionAreaSerch overrides it with twice the
			// collider's target scale, flattened to y 1.
			if (selectedSkill.m_SkillType != NSkillType.Base)
			{
				float applySkillRage = selectedSkill.GetApplySkillRage();
				sEndScale.x = applySkillRage;
				sEndScale.y = 1f;
				sEndScale.z = applySkillRage;
				switch (selectedSkill.m_TargetingType)
				{
				case NTargetingType.Projectile:
				case NTargetingType.ProjectileCenter:
				case NTargetingType.ProjectileSpawn:
				case NTargetingType.ProjectileSpot:
				{
					NProjectileData projectileData = selectedSkill.m_ProjectileData;
					if (projectileData != null)
					{
						GameObject gameObject = AssetLoader.LoadAsset<GameObject>(projectileData.m_ProjectilePrefab, true, GameLoad.CachingType.Mortality_LoadStep);
						if (gameObject != null)
						{
							NExplosionAreaSerch componentInChildren = gameObject.GetComponentInChildren<NExplosionAreaSerch>();
							if (componentInChildren != null)
							{
								sEndScale = componentInChildren.m_ColliderScaleTo * 2f;
								sEndScale.y = 1f;
								if (componentInChildren.m_BoxCollider != null)
								{
									// A box collider in that prefab makes the marker rectangular
									// instead of a ring.
									flag = true;
								}
							}
						}
					}
					break;
				}
				case NTargetingType.MeleeSpot:
				case NTargetingType.Explosion:
				case NTargetingType.ExplosionCenter:
				case NTargetingType.ExplosionSpawn:
				case NTargetingType.ExplosionSpot:
				{
					NExplosionData explosionData = selectedSkill.m_ExplosionData;
					// Explosion data falls back from the skill to the self buff's, then the target
					// buff's.
					if (explosionData == null && selectedSkill.m_SelfBuffData != null && selectedSkill.m_SelfBuffData.m_BuffTypeData != null)
					{
						explosionData = selectedSkill.m_SelfBuffData.m_BuffTypeData.m_ExpData;
					}
					if (explosionData == null && selectedSkill.m_TarBuffData != null && selectedSkill.m_TarBuffData.m_BuffTypeData != null)
					{
						explosionData = selectedSkill.m_TarBuffData.m_BuffTypeData.m_ExpData;
					}
					// A buff with m_ExpScale multiplies the explosion marker by its value at the
					// caster's skill level. When both buffs scale, the target buff's value wins.
					float num = 1f;
					if (selectedSkill.m_SelfBuffData != null && selectedSkill.m_SelfBuffData.m_BuffTypeData.m_ExpScale)
					{
						num = selectedSkill.m_SelfBuffData.GetBuffValue(1f, 0, 0, selectedPlayer.m_SkillInven.GetSkillLevel(selectedSkill));
					}
					if (selectedSkill.m_TarBuffData != null && selectedSkill.m_TarBuffData.m_BuffTypeData.m_ExpScale)
					{
						num = selectedSkill.m_TarBuffData.GetBuffValue(1f, 0, 0, selectedPlayer.m_SkillInven.GetSkillLevel(selectedSkill));
					}
					if (explosionData != null)
					{
						GameObject gameObject2 = AssetLoader.LoadAsset<GameObject>(explosionData.m_ExplosionPrefab, true, GameLoad.CachingType.Mortality_LoadStep);
						if (gameObject2 != null)
						{
							NExplosionAreaSerch componentInChildren2 = gameObject2.GetComponentInChildren<NExplosionAreaSerch>();
							if (componentInChildren2 != null)
							{
								sEndScale = componentInChildren2.m_ColliderScaleTo * 2f * num;
								sEndScale.y = 1f;
								if (componentInChildren2.m_BoxCollider != null)
								{
									flag = true;
								}
							}
						}
					}
					break;
				}
				}
			}
		}
		// Spot skills pick their marker first: buff when the skill deals no damage, RectSpot for
		// box areas, and Ring otherwise.
		if (selectedSkill != null)
		{
			if (selectedSkill.m_TargetingType == NTargetingType.ProjectileSpot || selectedSkill.m_TargetingType == NTargetingType.ExplosionSpot || selectedSkill.m_TargetingType == NTargetingType.MeleeSpot)
			{
				if (selectedSkill.m_DamageDisable)
				{
					nendPointType = NTargetConnect.NEndPointType.buff;
				}
				else if (flag)
				{
					nendPointType = NTargetConnect.NEndPointType.Skill_RectSpot;
				}
				else
				{
					nendPointType = NTargetConnect.NEndPointType.Skill_Ring;
				}
			}
		}
		// A target player overrides that choice. An ally gets buff, an enemy gets Rect or Ring,
		// and an enemy targeted by a base skill always gets Enemy.
		if (selectedPlayer != null && tarPlayer != null)
		{
			if (selectedPlayer.GetTeamFlag() == tarPlayer.GetTeamFlag())
			{
				nendPointType = NTargetConnect.NEndPointType.buff;
			}
			else
			{
				if (flag)
				{
					nendPointType = NTargetConnect.NEndPointType.Skill_Rect;
				}
				else
				{
					nendPointType = NTargetConnect.NEndPointType.Skill_Ring;
				}
				if (selectedSkill != null)
				{
					if (selectedSkill.m_SkillType == NSkillType.Base)
					{
						nendPointType = NTargetConnect.NEndPointType.Enemy;
					}
				}
			}
		}
		// A rectangle is centred half its length from the caster toward pos, moved forward by any
		// distance beyond attack range. For example, range 5, distance 8 and length 4 give 2 + 3 =
		// 5 units out. Distance is measured flat, but the rotation uses the full vector.
		if (nendPointType == NTargetConnect.NEndPointType.Skill_Rect)
		{
			Vector3 a = pos - selectedPlayer.transform.position;
			a.y = 0f;
			float magnitude = a.magnitude;
			pEnd = Vector3.zero;
			if (magnitude <= (float)selectedSkill.m_AttackRage)
			{
				pEnd.z += sEndScale.z / 2f;
				pEnd = Quaternion.LookRotation(pos - selectedPlayer.transform.position) * pEnd;
				pEnd = selectedPlayer.transform.position + pEnd;
			}
			else
			{
				float d = magnitude - (float)selectedSkill.m_AttackRage;
				pEnd.z += sEndScale.z / 2f + d;
				pEnd = Quaternion.LookRotation(pos - selectedPlayer.transform.position) * pEnd;
				pEnd = selectedPlayer.transform.position + pEnd;
			}
		}
		ntargetConnectInfo.m_EffObj = UnityEngine.Object.Instantiate<GameObject>(this.m_TargetConnectEff);
		NTargetConnect component = ntargetConnectInfo.m_EffObj.GetComponent<NTargetConnect>();
		if (component != null)
		{
			// The line runs from the caster's current position to pos, and pEnd carries the
			// rectangle centre for Rect.
			component.InitTargetConnect(selectedPlayer.transform.position, pos, sEndScale, nendPointType, pEnd);
		}
	}

	/// <summary>
	/// Resets every deck and enemy player to the game's default rim colour and turns the outline
	/// system off.
	/// </summary>
	private void ClearPlayerHighlighter()
	{
		if (NDeckManager.sm_Instance != null)
		{
			NDeckManager.sm_Instance.SetRimColor(NGameManager.sm_GameManager.m_PlayerRimColor);
		}
		if (NEnemyManager.sm_Instance != null)
		{
			NEnemyManager.sm_Instance.SetRimColor(NGameManager.sm_GameManager.m_PlayerRimColor);
		}
		if (NGameManager.sm_GameManager != null)
		{
			NGameManager.sm_GameManager.SetOutlineSystem(false, Color.white, 0);
		}
	}

	/// <summary>
	/// Colours each target by side: user-team players get the hero target colour on the user layer,
	/// others the enemy colour on the enemy layer. The outline call is made once per player.
	/// </summary>
	private void SetPlayerHighlighter(List<GameObject> deckObjList)
	{
		Color targetEnemyColor = this.m_TargetEnemyColor;
		foreach (GameObject gameObject in deckObjList)
		{
			if (gameObject == null)
			{
				continue;
			}
			NPlayer component = gameObject.GetComponent<NPlayer>();
			if (component != null)
			{
				if (component.GetTeamFlag() == NTeamFlag.User)
				{
					targetEnemyColor = this.m_TargetHeroColor;
					if (NGameManager.sm_GameManager != null)
					{
						NGameManager.sm_GameManager.SetOutlineSystem(true, targetEnemyColor, this.m_UserLayer);
					}
				}
				else
				{
					targetEnemyColor = this.m_TargetEnemyColor;
					if (NGameManager.sm_GameManager != null)
					{
						NGameManager.sm_GameManager.SetOutlineSystem(true, targetEnemyColor, this.m_EnemyLayer);
					}
				}
				component.SetRimColor(targetEnemyColor, false);
			}
		}
	}

	/// <summary>
	/// Gives every listed player the same rim colour, then turns the outline on once, on the user
	/// layer.
	/// </summary>
	private void SetPlayerHighlighter(List<GameObject> deckObjList, Color hColor)
	{
		foreach (GameObject gameObject in deckObjList)
		{
			if (gameObject == null)
			{
				continue;
			}
			NPlayer component = gameObject.GetComponent<NPlayer>();
			if (component != null)
			{
				component.SetRimColor(hColor, false);
			}
		}
		if (NGameManager.sm_GameManager != null)
		{
			NGameManager.sm_GameManager.SetOutlineSystem(true, hColor, this.m_UserLayer);
		}
	}

	/// <summary>
	/// Requests opening once conditions allow. A coroutine cannot start on an inactive GameObject,
	/// so the call is ignored then.
	/// </summary>
	public void ReserveOpen(Vector3 tPos)
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		base.StopCoroutine("ReserveOpenCo");
		base.StartCoroutine(this.ReserveOpenCo(tPos));
	}

	/// <summary>
	/// Polls at each end of frame while the mode is closed. It opens once monopoly time is over, no
	/// camera path animation plays, and the state is IntroWave or BattleBegin. If the mode opens
	/// some other way, the loop just ends.
	/// </summary>
	private IEnumerator ReserveOpenCo(Vector3 tPos)
	{
		while (this.m_TacticalMode == NTacticalSystemGui.NTacticalMode.Select_None)
		{
			if (NGameManager.sm_GameManager != null)
			{
				if (NGameManager.sm_GameManager.MonopolyTime <= 0f)
				{
					if (NGameManager.sm_GameManager.m_MainCamera.IsPlayPathAnimation() == false)
					{
						if (NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_IntroWave || NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin)
						{
							// Opening goes through the root GUI toggle when one exists, so toggle
							// and mode stay in step; otherwise it calls SwitchTacticalMode
							// directly.
							if (NSceneGameRootGui.sm_Instance.m_TgTactical != null)
							{
								NSceneGameRootGui.sm_Instance.m_TgTactical.value = true;
							}
							else
							{
								this.SwitchTacticalMode(tPos);
							}
							break;
						}
					}
				}
			}
			yield return new WaitForEndOfFrame();
		}
		yield return null;
	}

	public bool IsOpenTacticalSystem()
	{
		return this.m_TacticalMode != NTacticalSystemGui.NTacticalMode.Select_None;
	}

	/// <summary>
	/// Set in Awake and cleared in OnDestroy.
	/// </summary>
	public static NTacticalSystemGui sm_Instance;

	/// <summary>
	/// Camera speed boost used when entering None, Hero and Target.
	/// </summary>
	public float m_AddCamSpeed = 20f;

	/// <summary>
	/// Camera speed boost used when entering Action, Move and Hold.
	/// </summary>
	public float m_AddCamSpeedAction = 1f;

	/// <summary>
	/// Current mode, written only by SetTacticalMode.
	/// </summary>
	protected NTacticalSystemGui.NTacticalMode m_TacticalMode;

	private NPlayer m_SelectedPlayer;

	private NSkillData m_SelectedSkill;

	/// <summary>
	/// Vertical distance the captions slide while fading in or out.
	/// </summary>
	public float m_CaptionMoveDist;

	/// <summary>
	/// Fade parameters passed to SetFadeScene in Hero, Action and Target.
	/// </summary>
	public float m_LightFactor;

	public float m_FadeTime;

	/// <summary>
	/// The three widget prefabs are instantiated under the game manager's UI camera.
	/// </summary>
	public GameObject m_TacticalCommandPrefab;

	public GameObject m_TacticalSelectPrefab;

	public GameObject m_TacticalReservePrefab;

	protected NMainCamera m_MainCamera;

	public Transform m_SelectInitObj;

	public GameObject m_SelectHeroCaptionObj;

	public TweenAlpha m_TwAlphaSelectHero;

	public TweenPosition m_TwPosSelectHero;

	public GameObject m_SelectActionCaptionObj;

	public TweenAlpha m_TwAlphaSelectAction;

	public TweenPosition m_TwPosSelectAction;

	public GameObject m_SelectTargetCaptionObj;

	public TweenAlpha m_TwAlphaSelectTarget;

	public TweenPosition m_TwPosSelectTarget;

	public GameObject m_SelectPositionCaptionObj;

	public TweenAlpha m_TwAlphaSelectPosition;

	public TweenPosition m_TwPosSelectPosition;

	public GameObject m_LimitedCaptionObj;

	public TweenAlpha m_TwAlphaLimited;

	public GameObject m_DeckInfoFrame;

	public TweenAlpha m_TwAlphaDeckInfoFrame;

	public TweenPosition m_TwPosDeckInfoFrame;

	private Vector3 m_DeckInfoFrameInitPos;

	private Vector2 m_DeltaPos;

	public GameObject m_PickDeckEff;

	/// <summary>
	/// Pick effect spawned at the skill spot for base skills.
	/// </summary>
	public GameObject m_PickEnemyEff;

	/// <summary>
	/// Pick effect spawned at the ground point of a Move or Hold order.
	/// </summary>
	public GameObject m_PickMoveEff;

	/// <summary>
	/// Pick effect spawned at the skill spot for non-base skills.
	/// </summary>
	public GameObject m_PickSkillEff;

	/// <summary>
	/// Line prefab, expected to carry an NTargetConnect component for initialisation.
	/// </summary>
	public GameObject m_TargetConnectEff;

	/// <summary>
	/// Range disc prefab, scaled to twice the skill's attack range.
	/// </summary>
	public GameObject m_RangeAttackEff;

	public GameObject m_RangeRectAttackEff;

	private List<GameObject> m_SelectedEffList;

	/// <summary>
	/// Players currently given the fade shader, restored by ClearDisappear.
	/// </summary>
	private List<NPlayer> m_DisappearList;

	/// <summary>
	/// The live range disc instance, or null when none is shown.
	/// </summary>
	private GameObject m_RangeAttack;

	/// <summary>
	/// Euler angles of the orbit eye direction; the camera's base view yaw is added to y on each
	/// use.
	/// </summary>
	public Vector3 m_OrbitRotation;

	/// <summary>
	/// Offset added to the framed bounds centre to get the camera target.
	/// </summary>
	public Vector3 m_CamOffset;

	/// <summary>
	/// Extra distance added on top of the camera's computed chase distance.
	/// </summary>
	public float m_CamAddDistance;

	/// <summary>
	/// One-shot flag that skips the camera reframe on the next Hero or Action transition.
	/// </summary>
	private bool m_SkipCameraPresent;

	/// <summary>
	/// Time scale applied on entering Hero, Action and Target; Update still pushes any positive
	/// scale back to 0 while open.
	/// </summary>
	private float m_CommandModeTimeScale;

	/// <summary>
	/// Rim and outline colour for selectable heroes and for the chosen hero.
	/// </summary>
	public Color m_SelectHeroColor;

	/// <summary>
	/// Rim and outline colours for user-team and other-team targets in Select_Target.
	/// </summary>
	public Color m_TargetHeroColor;

	public Color m_TargetEnemyColor;

	/// <summary>
	/// Layers passed to the outline system for user-team and other-team highlights.
	/// </summary>
	public LayerMask m_UserLayer;

	public LayerMask m_EnemyLayer;

	/// <summary>
	/// Widget lists owned by this component, emptied by their Clear methods.
	/// </summary>
	private List<NTacticalCommandGui> m_TacticalCommandGuiList;

	private List<NTacticalSelectGui> m_TacticalSelectGuiList;

	private List<NTacticalReserveGui> m_TacticalReserveGuiList;

	/// <summary>
	/// At most one entry per player, because AddTargetConnect removes the old one first.
	/// </summary>
	private List<NTacticalSystemGui.NTargetConnectInfo> m_TargetConnectInfoList;

	/// <summary>
	/// Camera pose and safe area saved when Hero opens from None, restored on close.
	/// </summary>
	private Vector3 m_LastCamPos;

	private Vector3 m_LastCamTar;

	private float m_LastCamSafe;

	/// <summary>
	/// Screen safe area used while the mode is open.
	/// </summary>
	public float m_TacticalCamSafe;

	/// <summary>
	/// Delay before a new caption appears after another caption was showing.
	/// </summary>
	private float m_ShowSelectDelayTime = 0.4f;

	/// <summary>
	/// Backing field for TacticalTime, kept by Update within 0..TACTICAL_TIME.
	/// </summary>
	private float m_TacticalTime;

	/// <summary>
	/// Optional slider showing the remaining budget fraction.
	/// </summary>
	public UISlider m_TacticalTimeSlider;

	/// <summary>
	/// Minimum budget in seconds needed to open the mode from None.
	/// </summary>
	public float m_NeedTacticalTimeForOpen;

	/// <summary>
	/// Normal flow is None, then Hero, then Action, then Target, Move or Hold, then back to Hero.
	/// None can also jump straight to Action when a hero is clicked.
	/// </summary>
	public enum NTacticalMode
	{
		Select_None,
		Select_Hero,
		Select_Action,
		Select_Target,
		Select_Move,
		Select_Hold
	}

	/// <summary>
	/// One line per player. Removing an entry also destroys its m_EffObj.
	/// </summary>
	public class NTargetConnectInfo
	{
		public NPlayer m_Player;

		public NSkillData m_SkillData;

		public NPlayer m_TargetPlayer;

		public GameObject m_EffObj;
	}
}
