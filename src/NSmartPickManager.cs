/*
 * Turns touch press, drag and release into battle commands for one character. A press on an
 * NPlayer remembers it. Dragging more than 20 screen units from the press draws an NTargetConnect
 * line from the character to the ground or enemy under the finger, and releasing gives the
 * character's AI an attack or move order. While the line exists, the game is paused and faded if
 * the tactical system is closed, and the camera pulls out to frame living characters; the camera
 * pose saved at that moment comes back on release. GetColliderLayers supplies the pick mask and
 * switches to ground and enemy layers once a line exists, while taps without a line pass the
 * grounded hit point to the tactical GUI.
 */
using System.Collections.Generic;
using UnityEngine;

public class NSmartPickManager : NPickManagerBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other code sees null once this component is gone;
	/// a second instance would overwrite the reference.
	/// </summary>
	public static NSmartPickManager sm_Instance = null;

	/// <summary>
	/// Used both by the downward ground raycast in AttachGround and as the pick mask whenever a
	/// move destination is being chosen.
	/// </summary>
	public LayerMask m_GroundMask;
	public LayerMask m_EnemyLayer;

	/// <summary>
	/// Framed while a drag line exists and restored on release; each camera step is skipped when
	/// this is unset.
	/// </summary>
	public NMainCamera m_MainCamera;

	/// <summary>
	/// Set in ProcInputDown only when the hit collider has an NPlayer, and cleared at the end of
	/// each release that reaches it.
	/// </summary>
	private NPlayer m_TouchDownPlayer;
	/// <summary>
	/// Origin from which ProcInputMove measures drag distance.
	/// </summary>
	private Vector3 m_InitScreenPos;
	private Vector3 m_InitWorldPos;

	/// <summary>
	/// Used as the x and z scale of the line's end point, so the default 1.0 gives a scale of (1,
	/// 1, 1).
	/// </summary>
	public float m_SerchRage = 1.0f; // 몬스터 서치 범위는 반지름 1M

	/// <summary>
	/// Non-null from the first qualifying drag frame until release or the next press; ProcInputUp
	/// uses it to tell a drag order from a tap.
	/// </summary>
	private NTargetConnect m_TargetConnect = null;

	/// <summary>
	/// Camera position, target and screen safe area captured when the drag line is created, so the
	/// release can put the camera back.
	/// </summary>
	private Vector3 m_LastCamPos;
	private Vector3 m_LastCamTar;
	private float m_LastScreenSafe;
	/// <summary>
	/// Handed back to the camera on release; while dragging, the tactical GUI's action speed is
	/// used instead.
	/// </summary>
	public float m_AddCameraSpeed = 15.0f;

	public NPlayer TouchDownPlayer
	{
		get
		{
			return m_TouchDownPlayer;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// The mask is chosen by priority: an active drag line first, then the tactical mode (read only
	/// while the tactical system is open, else treated as Select_None), then an open deck ability
	/// dialog, then the base m_ColliderLayers.
	/// </summary>
	protected override int GetColliderLayers()
	{
		NTacticalSystemGui.NTacticalMode tacticalMode = NTacticalSystemGui.NTacticalMode.Select_None;
		if (NTacticalSystemGui.sm_Instance != null && NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem())
		{
			tacticalMode = NTacticalSystemGui.sm_Instance.TacticalMode;
		}
		// During a drag the finger lands only on enemies or ground, which is what lets
		// ProcInputMove and ProcInputUp tell an attack from a move.
		if (m_TargetConnect != null)
		{
			return m_EnemyLayer | m_GroundMask;
		}
		else if (tacticalMode == NTacticalSystemGui.NTacticalMode.Select_Hero || tacticalMode == NTacticalSystemGui.NTacticalMode.Select_Action)
		{
			return m_ColliderLayers;
		}
		else if (tacticalMode == NTacticalSystemGui.NTacticalMode.Select_Target)
		{
			// In target selection the mask follows the selected skill: the three spot targeting
			// types aim at ground, enemy apply types at enemies, team apply types at the default
			// layers, and anything else at enemies or ground; with no skill only enemies are
			// pickable.
			NSkillData selectSkill = null;
			if (NTacticalSystemGui.sm_Instance != null)
			{
				selectSkill = NTacticalSystemGui.sm_Instance.SelectedSkill;
			}
			if (selectSkill != null)
			{
				if (selectSkill.m_TargetingType == NTargetingType.ExplosionSpot)
				{
					return m_GroundMask;
				}
				else if (selectSkill.m_TargetingType == NTargetingType.ProjectileSpot)
				{
					return m_GroundMask;
				}
				else if (selectSkill.m_TargetingType == NTargetingType.MeleeSpot)
				{
					return m_GroundMask;
				}
				else if (selectSkill.m_ApplyType == NApplyType.Enemy 
						 || selectSkill.m_ApplyType == NApplyType.EnemyAll
						 || selectSkill.m_ApplyType == NApplyType.EnemyDeath)
				{
					return m_EnemyLayer;
				}
				else if (selectSkill.m_ApplyType == NApplyType.Team 
						 || selectSkill.m_ApplyType == NApplyType.TeamAll
						 || selectSkill.m_ApplyType == NApplyType.TeamDeath)
				{
					return m_ColliderLayers;
				}
				else
				{
					return m_EnemyLayer | m_GroundMask;
				}
			}
			else
			{
				return m_EnemyLayer;
			}
		}
		else if (tacticalMode == NTacticalSystemGui.NTacticalMode.Select_Move
				 || tacticalMode == NTacticalSystemGui.NTacticalMode.Select_Hold)
		{
			return m_GroundMask;
		}
		else if (NPanelDeckAbilityGuiDlg.sm_Instance != null)
		{
			return m_ColliderLayers | m_EnemyLayer;
		}

		return m_ColliderLayers;
	}

	/// <summary>
	/// Detaches the drag line: its end point stops being a camera chase target and the tactical GUI
	/// is given its object to clear. The reference is dropped in either case.
	/// </summary>
	void ClearTargetConnect()
	{
		if (m_TargetConnect != null)
		{
			if (m_MainCamera != null)
			{
				m_MainCamera.RemoveChaseObj(m_TargetConnect.EndPointdObj);
			}
			if (NTacticalSystemGui.sm_Instance)
			{
				NTacticalSystemGui.sm_Instance.ClearTargetConnect(m_TargetConnect.gameObject);
			}
			m_TargetConnect = null;
		}
	}

	protected override void ProcInputDown(NTouchInfo tcInfo, Vector3 newScreenPos)
	{
		m_InitScreenPos = newScreenPos;
		// Any line left from an earlier gesture is cleared before the hit is examined; presses
		// that hit nothing or land during an ultimate stop after this.
		ClearTargetConnect();
		if (tcInfo.m_Hit.collider == null)
		{
			return;
		}

		if (NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.IsUltimatePlaying())
		{
			return;
		}

		NPlayer tcPlayer = tcInfo.m_Hit.collider.GetComponent<NPlayer>();
		if (tcPlayer != null)
		{
			m_TouchDownPlayer = tcPlayer;
			// Assigned after m_TouchDownPlayer so that AttachGround also snaps the point to this
			// character's nav ground.
			m_InitWorldPos = AttachGround(tcInfo.m_Hit.point);
		}
	}

	/// <summary>
	/// The ray starts 0.1 above the point so a point lying exactly on the surface still hits it,
	/// and it searches 50 units down; with no hit the point is kept. If a character is being
	/// handled, the result then passes through its AttachNavGround. Example: (3, 2, 5) casts from
	/// (3, 2.1, 5) down to y = -47.9.
	/// </summary>
	Vector3 AttachGround(Vector3 pos)
	{
		float len = 50.0f;
		pos.y += 0.1f;

		Ray ray = new Ray();
		RaycastHit hit = new RaycastHit();
		ray.origin = pos;
		ray.direction = Vector3.down;

		if (Physics.Raycast(ray, out hit, len, m_GroundMask.value))
		{
			pos = hit.point;
		}

		if (m_TouchDownPlayer != null)
		{
			pos = m_TouchDownPlayer.AttachNavGround(pos);
		}
		return pos;
	}

	/// <summary>
	/// With a drag line, the release issues an order for m_TouchDownPlayer and restores time, fade
	/// and camera; without one it is a tap handled per tactical mode. Both paths end by clearing
	/// the touched player and the line.
	/// </summary>
	protected override void ProcInputUp(NTouchInfo tcInfo, Vector3 newScreenPos)
	{
		// Undoes the GUI ignore and camera-drag lock set while dragging.
		m_IgnoreGui = false;
		if (NCameraDragGui.sm_Instance != null)
		{
			NCameraDragGui.sm_Instance.Lock = false;
		}
		if (m_TargetConnect != null)
		{
			// Time scale and fade are restored only when the tactical system is closed, matching
			// ProcInputMove, which pauses and fades only in that case.
			if (NTacticalSystemGui.sm_Instance != null && NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem() == false)
			{
				if (NGameOption.sm_Instance)
				{
					NSession.TimeScale = NGameOption.sm_Instance.GameAcceleration();		
				}
				if (NGameManager.sm_GameManager != null)
				{
					NGameManager.sm_GameManager.ClearFadeScene();
				}
			}
	
			// Without a game manager the camera is restored as in battle.
			NGameState gameState = NGameState.NGameState_BattleBegin;
			if (NGameManager.sm_GameManager != null)
			{
				gameState = NGameManager.sm_GameManager.m_GameState;
			}


			// Undoes the rim shader set on the dragged character when the line was created.
			List<GameObject> playerList = new List<GameObject>();
			playerList.Add(m_TouchDownPlayer.gameObject);
			if (NDeckManager.sm_Instance != null)
			{
				NDeckManager.sm_Instance.RecoverShader(playerList);
			}

			if (m_MainCamera != null)
			{
				// Chase list, speed, safe area and pose return to the values saved in
				// ProcInputMove; battle uses constrained chase, other states use path chase.
				List<GameObject> instancePlayerList = new List<GameObject>();
				if (NDeckManager.sm_Instance != null)
				{
					NDeckManager.sm_Instance.SetPlayerObjectList(ref instancePlayerList, true);
				}
				if (NEnemyManager.sm_Instance != null)
				{
					NEnemyManager.sm_Instance.SetPlayerObjectList(ref instancePlayerList, true);
				}

				m_MainCamera.SetChaseList(instancePlayerList);
				m_MainCamera.m_AddCameraSpeed= m_AddCameraSpeed;
				m_MainCamera.m_ScreenSafeArea = m_LastScreenSafe;
				if (gameState == NGameState.NGameState_BattleBegin)
				{
					m_MainCamera.SetCameraChase(true, m_MainCamera.CamEyeConstrainX, false);
					m_MainCamera.SetCameraMove(m_LastCamPos, m_LastCamTar, false, 0.0f);
					m_MainCamera.SetNextCameraState(NCameraState.CameraState_Chase);
				}
				else
				{
					m_MainCamera.SetCameraMove(m_LastCamPos, m_LastCamTar, false, 0.0f);
					m_MainCamera.SetNextCameraState(NCameraState.CameraState_PathChase);
				}
			}

			if (m_TouchDownPlayer != null)
			{
				NPlayer tcPlayer = null;
				if (tcInfo.m_Hit.collider != null)
				{
					tcPlayer = tcInfo.m_Hit.collider.GetComponent<NPlayer>();
				}
				// Released on an enemy means an attack order; any other release point is a move
				// destination.
				if (tcPlayer != null && tcPlayer.GetTeamFlag() == NTeamFlag.Enemy)
				{
					if (NTutorialManagerGui.sm_Instance != null)
					{
						// During a tutorial the order is dropped and the method returns early,
						// skipping the tactical mode reset and detail dialog below; camera and
						// time were already restored above.
						if (NTutorialManagerGui.sm_Instance.IsTutoPlaying())
						{
							m_TouchDownPlayer = null;
							ClearTargetConnect();
							return;
						}
					}
					{
						NAbilityBase ability = m_TouchDownPlayer.m_Ability;
						// An attack is allowed when the character has no ability component or both
						// enable checks pass; the AI then targets only this enemy and reserves its
						// base skill.
						bool canAction = true;
						if (ability != null && (!ability.GetEnableState(NBuffType.None) || !ability.GetCommandEnableState(null)))
						{
							canAction = false;
						}
					
						if (canAction)
						{
							NAiBase ai = m_TouchDownPlayer.m_Ai;
							if (ai != null)
							{
								ai.TacticalTarget = tcPlayer;
								ai.m_TargetList.Clear();
								ai.m_TargetList.Add(tcPlayer);
								ai.SetAiState_None();
								ai.SetReserveBaseSkill();
							}
						}
						else
							NGameManager.sm_GameManager.AddGameLog(NUtil.Localize("Format_Tactical_CantCommnad"));
					}

					GameObject pickEnemyEff = null;
					if (NTacticalSystemGui.sm_Instance != null)
					{
						pickEnemyEff = NTacticalSystemGui.sm_Instance.m_PickEnemyEff;
					}

					if (pickEnemyEff != null)
					{
						GameObject addEffObj = Instantiate<GameObject>(pickEnemyEff);
						if (addEffObj != null)
						{
							addEffObj.transform.position = m_TargetConnect.EndPos;
						}

						// The effect gets a forced-active NZeroTimeUpdater only while the tactical
						// system is open, the case in which this method leaves NSession.TimeScale
						// unchanged.
						if (NTacticalSystemGui.sm_Instance != null && NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem())
						{
							NZeroTimeUpdater zeroTimeUpdater = addEffObj.AddComponent<NZeroTimeUpdater>();
							if (zeroTimeUpdater)
							{
								zeroTimeUpdater.m_ForceActive = true;
								zeroTimeUpdater.StartZeroTimeUpdater();
							}
						}
					}

					if (NTacticalSystemGui.sm_Instance != null && NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem())
					{
						// Records the attack with the character's base skill and the enemy's
						// current position.
						NTacticalSystemGui.sm_Instance.AddTargetConnect(m_TouchDownPlayer, 
						                                                tcPlayer, 
						                                                m_TouchDownPlayer.m_Ai.GetBaseSkill(),
						                                                tcPlayer.transform.position);
					}
				}
				else
				{
					// Outside battle, a character already moving keeps its current destination as
					// NextMovePos before the new order.
					bool action = false;
					if (NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin)
					{
						action = true;
					}
					if (action == false && m_TouchDownPlayer.m_Ai.AiState == NAiState.AiState_Move)
					{
						NAiBase.NAiStateInfo aiStateInfo = m_TouchDownPlayer.m_Ai.GetAiStateInfo();
						if (aiStateInfo != null)
						{
							m_TouchDownPlayer.m_Ai.NextMovePos = aiStateInfo.m_TarMovePos;
						}
					}

					{
						NAbilityBase ability = m_TouchDownPlayer.m_Ability;
						bool canMove = false;
						bool canCommand = false;
						// Here a missing ability component blocks the command. canCommand holds
						// when the general enable state is off or the command state is on, and
						// moving also needs the move command state.
						if (ability != null)
						{
							if (!ability.GetEnableState(NBuffType.None) || ability.GetCommandEnableState(null))
							{
								canCommand = true;
								if (ability.GetMoveCommandEnableState())
								{
									canMove = true;
								}
							}
						}

						if (canCommand)
						{
							if (canMove)
							{
								// Pending reservations are cancelled before moving to the line's
								// end point.
								m_TouchDownPlayer.m_Ai.ReserveCancel();
								m_TouchDownPlayer.m_Ai.SetAiState_Move(m_TargetConnect.EndPos);
							}
							else
								NGameManager.sm_GameManager.AddGameLog(NUtil.Localize("Label_CantMoveState"));
						}
						else
							NGameManager.sm_GameManager.AddGameLog(NUtil.Localize("Format_Tactical_CantCommnad"));
					}

					if (NTacticalSystemGui.sm_Instance != null && NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem())
					{
						// Move orders are recorded with no target and no skill.
						NTacticalSystemGui.sm_Instance.AddTargetConnect(m_TouchDownPlayer, null, null, m_TargetConnect.EndPos);
					}
					GameObject pickMoveEff = null;
					if (NTacticalSystemGui.sm_Instance != null)
					{
						pickMoveEff = NTacticalSystemGui.sm_Instance.m_PickMoveEff;
					}

					if (pickMoveEff != null)
					{
						GameObject addEffObj = Instantiate<GameObject>(pickMoveEff);
						if (addEffObj != null)
						{
							addEffObj.transform.position = m_TargetConnect.EndPos;
						}

						if (NTacticalSystemGui.sm_Instance != null && NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem())
						{
							NZeroTimeUpdater zeroTimeUpdater = addEffObj.AddComponent<NZeroTimeUpdater>();
							if (zeroTimeUpdater)
							{
								zeroTimeUpdater.m_ForceActive = true;
								zeroTimeUpdater.StartZeroTimeUpdater();
							}
						}
					}
				}
			}
			// After a drag order, move and hold modes fall back to hero selection.
			if (NTacticalSystemGui.sm_Instance != null)
			{
				if (NTacticalSystemGui.sm_Instance.TacticalMode == NTacticalSystemGui.NTacticalMode.Select_Move
						 || NTacticalSystemGui.sm_Instance.TacticalMode == NTacticalSystemGui.NTacticalMode.Select_Hold)
				{
					NTacticalSystemGui.sm_Instance.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_Hero);
				}
			}
			// Cleared here so the detail dialog below opens only after a tap, never after a drag
			// order.
			m_TouchDownPlayer = null;
		}
		else
		{
			// Taps in hero or action mode do nothing here. In target mode, a press that did not
			// hit a character, and in move or hold mode, a touch that never passed the drag
			// threshold, hands the ground-snapped hit point to SwitchTacticalMode.
			NTacticalSystemGui.NTacticalMode tacticalMode = NTacticalSystemGui.NTacticalMode.Select_None;
			if (NTacticalSystemGui.sm_Instance != null && NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem())
			{
				tacticalMode = NTacticalSystemGui.sm_Instance.TacticalMode;
			}
			if (tacticalMode == NTacticalSystemGui.NTacticalMode.Select_Hero 
				|| tacticalMode == NTacticalSystemGui.NTacticalMode.Select_Action)
			{
				if (m_TouchDownPlayer != null)
				{
				}
			}
			else if (tacticalMode == NTacticalSystemGui.NTacticalMode.Select_Target)
			{
				if (m_TouchDownPlayer != null)
				{
				}
				else
				{
					NTacticalSystemGui.sm_Instance.SwitchTacticalMode(AttachGround(tcInfo.m_Hit.point));
				}
			}
			else if (tacticalMode == NTacticalSystemGui.NTacticalMode.Select_Move
				|| tacticalMode == NTacticalSystemGui.NTacticalMode.Select_Hold)
			{
				if(!tcInfo.m_Draged)
				{
					NTacticalSystemGui.sm_Instance.SwitchTacticalMode(AttachGround(tcInfo.m_Hit.point));
				}
			}
		}

		// Opens the character's detail dialog when the deck ability dialog is present and the
		// press started on a character.
		if (NPanelDeckAbilityGuiDlg.sm_Instance != null && m_TouchDownPlayer != null)
		{
			NPanelDeckAbilityGuiDlg.sm_Instance.OpenPlayerDetailDlg(m_TouchDownPlayer);
		}

		m_TouchDownPlayer = null;
		ClearTargetConnect();
	}

	protected override void ProcInputMove(NTouchInfo tcInfo, Vector3 newScreenPos, Vector3 delta)
	{
		// Past 20 screen units from the press the touch counts as a drag for the rest of the
		// gesture. Example: press at (100, 100), finger at (112, 116) is exactly 20 away, so not
		// yet a drag. A line is drawn only in an active battle outside Challenge and PvPFriend,
		// for an enabled user-team character under the press.
		m_IgnoreGui = true;
		float moveLen = (newScreenPos - m_InitScreenPos).magnitude;
		if (moveLen > 20.0f)
		{
			tcInfo.m_Draged = true;

			if (tcInfo.m_Hit.collider != null 
				&& NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin 
				&& NGameManager.sm_GameManager.GetGameMode() != NGameMode.Challenge
				&& NGameManager.sm_GameManager.GetGameMode() != NGameMode.PvPFriend
				&& m_TouchDownPlayer != null
				&& m_TouchDownPlayer.m_PlayerState == NPlayerState.Enable
				&& m_TouchDownPlayer.GetTeamFlag() == NTeamFlag.User)
			{
				// 케릭터 드래그 이동~
				if (NCameraDragGui.sm_Instance != null)
				{
					NCameraDragGui.sm_Instance.Lock = true;
				}
				// Start is the character; the end is the ground-snapped hit point, or the hovered
				// enemy's position with an Enemy end type.
				Vector3 startPos = m_TouchDownPlayer.transform.position;
				Vector3 endPos = AttachGround(tcInfo.m_Hit.point);

				NTargetConnect.NEndPointType endPointType = NTargetConnect.NEndPointType.Move;
				NPlayer tcPlayer = tcInfo.m_Hit.collider.GetComponent<NPlayer>();
				if (tcPlayer != null && tcPlayer.GetTeamFlag() == NTeamFlag.Enemy)
				{
					endPos = tcPlayer.transform.position;
					endPointType = NTargetConnect.NEndPointType.Enemy;
				}

				GameObject targetConnectEff = null;
				if (NTacticalSystemGui.sm_Instance != null)
				{
					targetConnectEff = NTacticalSystemGui.sm_Instance.m_TargetConnectEff;
				}
				// Setup runs once per drag, on the first qualifying frame, and only if the
				// tactical GUI supplies a line effect prefab.
				if (m_TargetConnect == null && targetConnectEff != null)
				{
					if (NTacticalSystemGui.sm_Instance != null && NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem())
					{
						NTacticalSystemGui.sm_Instance.SelectedPlayer = m_TouchDownPlayer;
						NTacticalSystemGui.sm_Instance.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_Move);
					}

					List<GameObject> playerList = new List<GameObject>();
					playerList.Add(m_TouchDownPlayer.gameObject);
					if (NDeckManager.sm_Instance != null)
					{
						// Graphic quality below 3 uses the normal rim shader, otherwise the high
						// one.
						if (NConfigManager.GragrapicQuality < 3)
						{
							NDeckManager.sm_Instance.SetShader(NConstants.sm_Instance.InGame_TrRimSpecShader, playerList, true);
						}
						else
						{
							NDeckManager.sm_Instance.SetShader(NConstants.sm_Instance.InGame_HighTrRimSpecShader, playerList, true);
						}
					}
					if (NEnemyManager.sm_Instance != null)
					{
						NEnemyManager.sm_Instance.RecoverShader();
					}

					if (NTacticalSystemGui.sm_Instance != null && NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem() == false)
					{
						// With the tactical system closed, dragging pauses the game and fades the
						// scene except for the listed characters.
						NSession.TimeScale = 0.0f;

						playerList.Clear();
						if (NDeckManager.sm_Instance != null)
						{
							NDeckManager.sm_Instance.SetPlayerObjectList(ref playerList, true);
						}
						if (NEnemyManager.sm_Instance != null)
						{
							NEnemyManager.sm_Instance.SetPlayerObjectList(ref playerList, true);
						}
						if (NGameManager.sm_GameManager != null)
						{
							NGameManager.sm_GameManager.SetFadeScene(0.0f, 0.3f, 0.3f, 0.8f, playerList);
						}
					}

					// 캐릭 일시정지모드 진입
					if (m_MainCamera && NTacticalSystemGui.sm_Instance != null)
					{
						// 액션진입.. 시작
						m_LastCamPos = m_MainCamera.transform.position;
						m_LastCamTar = m_MainCamera.CamTarget.position;
						m_LastScreenSafe = m_MainCamera.m_ScreenSafeArea;

						List<GameObject> instancePlayerList = new List<GameObject>();
						if (NGameManager.sm_GameManager != null)
						{ 
							if (NDeckManager.sm_Instance != null)
							{
								// Only living deck characters with a player object are framed;
								// enemies are added only during battle.
								foreach (NPlayerStateInfo playerState in NDeckManager.sm_Instance.m_PlayerList)
								{
									if (playerState == null || playerState.m_Death || playerState.m_Player == null)
									{
										continue;
									}
									instancePlayerList.Add(playerState.m_Player.gameObject);
								}
							}

							if (NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin)
							{
								if (NEnemyManager.sm_Instance != null)
								{
									foreach (NPlayerStateInfo playerState in NEnemyManager.sm_Instance.m_PlayerList)
									{
										if (playerState == null || playerState.m_Death || playerState.m_Player == null)
										{
											continue;
										}
										instancePlayerList.Add(playerState.m_Player.gameObject);
									}
								}
							}
						}

						m_MainCamera.SetChaseList(instancePlayerList);

						// The camera looks at the chase list's bounds center plus the GUI offset,
						// from the chase distance plus an extra distance. It views along the orbit
						// rotation, whose yaw is offset by the camera's base view yaw; rotating
						// Vector3.back gives the direction from target to eye.
						Bounds bounds = m_MainCamera.GetElementsBounds(m_MainCamera.ChaseList);
						Vector3 viewPos = bounds.center + NTacticalSystemGui.sm_Instance.m_CamOffset;
						float addDis = m_MainCamera.GetChaseDistance(bounds) + NTacticalSystemGui.sm_Instance.m_CamAddDistance;
						Vector3 camRot = NTacticalSystemGui.sm_Instance.m_OrbitRotation;
						camRot.y += m_MainCamera.GetBaseViewDirectionYaw();
						Vector3 viewDir = Quaternion.Euler(camRot) * Vector3.back;

						m_MainCamera.m_AddCameraSpeed = NTacticalSystemGui.sm_Instance.m_AddCamSpeedAction;
						m_MainCamera.SetCameraChase(false, false, false);
						m_MainCamera.SetCameraMove(viewPos + (viewDir * addDis), viewPos, false, 0.0f);
						m_MainCamera.SetNextCameraState(NCameraState.CameraState_Chase);
					}

					GameObject addObj = Instantiate<GameObject>(targetConnectEff);
					if (addObj != null)
					{
						m_TargetConnect = addObj.GetComponent<NTargetConnect>();
					}
					if (m_TargetConnect != null)
					{
						// Arrived is called right after init. The end point then becomes a camera
						// chase target, and the line is registered in the tactical GUI's list with
						// its owner.
						m_TargetConnect.InitTargetConnect(startPos, endPos, new Vector3(m_SerchRage, 1.0f, m_SerchRage), endPointType, Vector3.zero);
						m_TargetConnect.Arrived();

						if (m_MainCamera != null)
						{
							m_MainCamera.AddChaseObj(m_TargetConnect.EndPointdObj);
						}
						
						if (NTacticalSystemGui.sm_Instance != null)
						{
							NTacticalSystemGui.NTargetConnectInfo info = new NTacticalSystemGui.NTargetConnectInfo();
							info.m_EffObj = addObj;
							info.m_Player = m_TouchDownPlayer;
							NTacticalSystemGui.sm_Instance.TargetConnectInfoList.Add(info);
						}
					}
					else
					{
						// An instance without an NTargetConnect is destroyed and m_TargetConnect
						// stays null, so the next drag frame tries again.
						Destroy(addObj);
					}
				}

				if (m_TargetConnect != null)
				{
					// Refreshed every drag frame, with both points lifted 0.05 above the ground
					// positions.
					m_TargetConnect.UpdatePoint(startPos + new Vector3(0.0f, 0.05f, 0.0f), endPos + new Vector3(0.0f, 0.05f, 0.0f));
					m_TargetConnect.UpdateEnd(endPointType);
				}
			}
		}
	}
}
