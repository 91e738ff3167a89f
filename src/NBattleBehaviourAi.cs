/*
 * Drives one battle unit's per-frame choices through a small state machine in ThinkAi. While
 * battle runs, each tick in BattleIdle first tries to queue a reserved non-base skill. If that
 * fails and automatic skill use is allowed, it picks and queues a usable skill; only if neither
 * happens does it fall back to a timed base attack. A queued skill moves the state to Skill.
 * ProcUseSkill follows a saved skill macro when one covers this unit's card group, stepping a
 * progress record shared by the unit's whole team, and otherwise scans the active skill list. Two
 * wait timers, one for normal skills and one for ultimates, throttle how often each kind is
 * chosen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NBattleBehaviourAi : NRealTurnAi
{
	public enum NBattleBehaviour
	{
		Idle,
		BattleIdle,
		Evade,
		Skill
	}

	/// <summary>
	/// Current state of the ThinkAi state machine; changed only through SetBattleBehaviour.
	/// </summary>
	private NBattleBehaviourAi.NBattleBehaviour m_BattleBehaviour;

	protected int m_SkillOrder;

	/// <summary>
	/// In Challenge and PvPFriend modes this staggers ultimates: after one is queued the ultimate
	/// wait becomes 0.5 × order + 2 seconds, so order 2 waits 3 seconds.
	/// </summary>
	protected int m_UltiOrder;

	/// <summary>
	/// Seconds before another non-ultimate skill may be chosen. ProcUseSkill counts it down only
	/// during battle while no skill sync is active, and clamps it at zero.
	/// </summary>
	protected float m_UseSkillWaitTime;

	/// <summary>
	/// Seconds before another ultimate may be chosen. It counts down only during battle while no
	/// ultimate is playing.
	/// </summary>
	protected float m_UseUltiWaitTime;

	public int SkillOrder
	{
		get
		{
			return this.m_SkillOrder;
		}
		set
		{
			this.m_SkillOrder = value;
		}
	}

	public int UltiOrder
	{
		get
		{
			return this.m_UltiOrder;
		}
		set
		{
			this.m_UltiOrder = value;
		}
	}

	public float UseSkillWaitTime
	{
		get
		{
			return this.m_UseSkillWaitTime;
		}
		set
		{
			this.m_UseSkillWaitTime = value;
		}
	}

	public float UseUltiWaitTime
	{
		get
		{
			return this.m_UseUltiWaitTime;
		}
		set
		{
			this.m_UseUltiWaitTime = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// After the base handling, any call with skill data sets the state to BattleIdle during battle
	/// or Idle otherwise, so the next ThinkAi tick can choose again.
	/// </summary>
	public override void OnSkill(NSkillPermission rtn, NSkillData skillData, CinemaDirector.Cutscene cutScene = null)
	{
		base.OnSkill(rtn, skillData, cutScene);
		if (skillData != null)
		{
			NGameState nGameState = NGameState.NGameState_None;
			if (NGameManager.sm_GameManager != null)
			{
				nGameState = NGameManager.sm_GameManager.m_GameState;
			}
			if (nGameState == NGameState.NGameState_BattleBegin)
			{
				this.SetBattleBehaviour(NBattleBehaviourAi.NBattleBehaviour.BattleIdle);
			}
			else
			{
				this.SetBattleBehaviour(NBattleBehaviourAi.NBattleBehaviour.Idle);
			}
		}
	}

	private void SetBattleBehaviour(NBattleBehaviourAi.NBattleBehaviour newBattleBehaviour)
	{
		this.m_BattleBehaviour = newBattleBehaviour;
	}

	/// <summary>
	/// Queues the first reserved entry that is a non-base skill with a priority. This happens when
	/// no skill is active, when that same skill is already active, or when it outranks the active
	/// skill's priority. It returns on the first queue, so later entries wait for a later tick.
	/// </summary>
	private bool ProcReserveSkill()
	{
		foreach (NAiBase.NSkillReserveInfo current in this.m_SkillReserveInfoList)
		{
			if (current.m_ReserveSkillData != null)
			{
				if (current.m_ReserveSkillData.m_SkillType != NSkillType.Base)
				{
					if (current.m_ReserveSkillData.m_SkillPriority != NSkillPriority.SkillPriority_None)
					{
						if (this.m_ActiveSkillData == null || this.m_ActiveSkillData == current.m_ReserveSkillData || this.m_ActiveSkillData.m_SkillPriority < current.m_ReserveSkillData.m_SkillPriority)
						{
							NGameManager.sm_GameManager.AddTurnQueue(this.m_Player, current.m_ReserveSkillData);
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Picks at most one skill to queue this tick and returns true when the unit should enter the
	/// Skill state. It first ages both wait timers, then gives up while the manager's global skill
	/// wait runs, while the head of the reserve list holds a non-base skill, or while commands are
	/// disabled.
	/// </summary>
	private bool ProcUseSkill()
	{
		if (this.m_UseSkillWaitTime > 0f)
		{
			// The normal-skill wait pauses while a skill sync is in progress or the battle is not
			// running.
			if (!base.IsActiveSkillSync() && NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin)
			{
				this.m_UseSkillWaitTime -= NUtil.GameDeltaTime();
			}
			if (this.m_UseSkillWaitTime <= 0f)
			{
				this.m_UseSkillWaitTime = 0f;
			}
		}
		if (this.m_UseUltiWaitTime > 0f)
		{
			// The ultimate wait pauses while any ultimate is playing.
			if (NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin && !NGameManager.sm_GameManager.IsUltimatePlaying(null))
			{
				this.m_UseUltiWaitTime -= NUtil.GameDeltaTime();
			}
			if (this.m_UseUltiWaitTime <= 0f)
			{
				this.m_UseUltiWaitTime = 0f;
			}
		}
		if (NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.SkillWaitTime > 0f)
		{
			return false;
		}
		if (this.m_SkillReserveInfoList.Count > 0 && !base.IsBaseSkill(this.m_SkillReserveInfoList[0].m_ReserveSkillData, -1))
		{
			return false;
		}
		if (!this.m_Player.m_Ability.GetCommandEnableState(null))
		{
			return false;
		}
		NGameMode nGameMode = NGameMode.None;
		if (NGameManager.sm_GameManager != null)
		{
			nGameMode = NGameManager.sm_GameManager.GetGameMode();
		}
		NSkillInven skillInven = this.m_Player.m_SkillInven;
		List<NetSkillMacroInfo> list = null;
		// In Challenge and PvPFriend the user side reads its saved macro for the selected troop
		// and the other side reads the PvP enemy's macro list. In other modes only the user side
		// can have a macro.
		if (nGameMode == NGameMode.Challenge || nGameMode == NGameMode.PvPFriend)
		{
			if (this.m_Player.TeamFlag == NTeamFlag.User)
			{
				if (NUserInstance.sm_Instance != null && NCardTroopInven.sm_Instance != null)
				{
					list = NUserInstance.sm_Instance.GetSkillMacro(NCardTroopInven.sm_Instance.SelectedTroopType, NCardTroopInven.sm_Instance.SelectedTroopsNo);
				}
			}
			else if (NChallengeInven.sm_Instance != null && NChallengeInven.sm_Instance.m_PvpEnemyInfo != null)
			{
				list = NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_PvpSkillMacroInfoList;
			}
		}
		else if (this.m_Player.TeamFlag == NTeamFlag.User && NUserInstance.sm_Instance != null && NCardTroopInven.sm_Instance != null)
		{
			list = NUserInstance.sm_Instance.GetSkillMacro(NCardTroopInven.sm_Instance.SelectedTroopType, NCardTroopInven.sm_Instance.SelectedTroopsNo);
		}
		NCardManager nCardManager = null;
		if (this.m_Player.TeamFlag == NTeamFlag.User)
		{
			nCardManager = NDeckManager.sm_Instance;
		}
		else
		{
			nCardManager = NEnemyManager.sm_Instance;
		}
		// On the books detail stage, macros are ignored and the active-skill scan below is used.
		if (NSession.sm_Session != null && NSession.sm_Session.GetSceneStage(1) == NSceneStage.SceneStage_BooksDetail)
		{
			list = null;
		}
		// A macro applies only if one of its entries names this unit's card group; otherwise the
		// unit falls back to the active-skill scan.
		if (list != null)
		{
			bool flag = false;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null && this.m_Player.CardInst != null)
				{
					if (this.m_Player.CardInst.CardData.m_CardGroup == list[i].card_group)
					{
						flag = true;
						break;
					}
				}
			}
			if (!flag)
			{
				list = null;
			}
		}
		if (list != null && list.Count > 0)
		{
			// Macro progress is shared per team, slot 0 for the user side and slot 1 for the enemy
			// side. Every teammate reads the same step, and only the unit whose card group matches
			// it acts.
			NStageInstance.NSkillMacroProcInfo nSkillMacroProcInfo = null;
			if (this.m_Player.TeamFlag == NTeamFlag.User)
			{
				nSkillMacroProcInfo = NStageInstance.sm_Instance.m_SkillMacroProcInfo[0];
			}
			else
			{
				nSkillMacroProcInfo = NStageInstance.sm_Instance.m_SkillMacroProcInfo[1];
			}
			if (nSkillMacroProcInfo == null)
			{
				return false;
			}
			NetSkillMacroInfo netSkillMacroInfo = null;
			// Each pass reads the entry at the current m_MacroStep. The loop stops at the first
			// entry whose owner is found, is Enable and passes GetEnableState. Any other entry is
			// cleared and NextStep is called on it.
			for (int j = nSkillMacroProcInfo.m_MacroStep; j < list.Count; j++)
			{
				netSkillMacroInfo = list[nSkillMacroProcInfo.m_MacroStep];
				if (netSkillMacroInfo != null)
				{
					NPlayer nPlayer = null;
					if (this.m_Player.TeamFlag == NTeamFlag.User)
					{
						nPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(netSkillMacroInfo.card_group);
					}
					else
					{
						nPlayer = NEnemyManager.sm_Instance.FindPlayerByCardGroup(netSkillMacroInfo.card_group);
					}
					if (nPlayer != null)
					{
						if (nPlayer.m_PlayerState == NPlayerState.Enable)
						{
							if (nPlayer.m_Ability.GetEnableState(NBuffType.None))
							{
								break;
							}
						}
					}
				}
				// Clearing before NextStep means that if the loop runs out, no entry stays
				// selected and nothing is cast this tick.
				netSkillMacroInfo = null;
				nSkillMacroProcInfo.NextStep(list);
			}
			// Only the unit owning the current step acts; every other teammate falls through and
			// returns false.
			if (netSkillMacroInfo != null && netSkillMacroInfo.card_group == this.m_Player.CardInst.CardData.m_CardGroup)
			{
				NSkillInstance nSkillInstance = skillInven.FindSkillInst(netSkillMacroInfo.skill_index);
				if (nSkillInstance != null)
				{
					NSkillPermission nSkillPermission = base.SkillPermission(nSkillInstance.m_SkillData, false);
					// A mana or HP shortfall skips this step, so the macro does not stall on a
					// skill it cannot afford.
					if (nSkillPermission != NSkillPermission.SkillPermission_Success)
					{
						if (nSkillPermission == NSkillPermission.SkillPermission_Mana || nSkillPermission == NSkillPermission.SkillPermission_Hp)
						{
							nSkillMacroProcInfo.NextStep(list);
							return false;
						}
					}
					// A cooling skill is skipped when CoolTime − CoolProcTime is at least the
					// step's macro_wait_sec. For example, 8 − 3 = 5 against a wait of 4 skips,
					// while 8 − 6 = 2 falls through and waits.
					if (nSkillInstance.Cooling)
					{
						if (nSkillInstance.CoolTime - nSkillInstance.CoolProcTime >= netSkillMacroInfo.macro_wait_sec)
						{
							nSkillMacroProcInfo.NextStep(list);
							return false;
						}
					}
					// Any other failed permission also advances the step, except a cooldown
					// failure, which keeps the step so it is retried on a later tick.
					if (nSkillPermission != NSkillPermission.SkillPermission_Success)
					{
						if (nSkillPermission != NSkillPermission.SkillPermission_Cool)
						{
							nSkillMacroProcInfo.NextStep(list);
						}
						return false;
					}
					// An unexpired ultimate wait returns without advancing, so the same step
					// retries. A locked ultimate skips the step, and in GameView mode users below
					// Test type never cast ultimates here.
					if (base.IsUltimateSkill(nSkillInstance.m_SkillData))
					{
						if (this.m_UseUltiWaitTime > 0f)
						{
							return false;
						}
						if (base.LockUltimate)
						{
							nSkillMacroProcInfo.NextStep(list);
							return false;
						}
						if (nGameMode == NGameMode.GameView && NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.m_UserType < UserType.Test)
						{
							return false;
						}
					}
					else
					{
						// Same rules for normal skills, with the lock list matched against the
						// skill index.
						if (this.m_UseSkillWaitTime > 0f)
						{
							return false;
						}
						if (base.LockSkillAttack)
						{
							nSkillMacroProcInfo.NextStep(list);
							return false;
						}
						if (this.m_LockSkillList != null)
						{
							for (int k = 0; k < this.m_LockSkillList.Length; k++)
							{
								if (this.m_LockSkillList[k] == nSkillInstance.m_SkillData.m_SkillIndex)
								{
									nSkillMacroProcInfo.NextStep(list);
									return false;
								}
							}
						}
					}
					// Outside Challenge and PvPFriend, the user's per-slot skill locks from config
					// apply; the slot number passed is one-based.
					if (nGameMode != NGameMode.Challenge && nGameMode != NGameMode.PvPFriend && this.m_Player.TeamFlag == NTeamFlag.User)
					{
						TroopType stageTroopType = NSession.sm_Session.GetStageTroopType();
						NTroopsNo troopsNo = NCardTroopInven.sm_Instance.GetTroopsNo();
						byte deckSlotPos = this.m_Player.CardInst.GetDeckSlotPos(stageTroopType, troopsNo);
						int num = base.GetSkillSlot(nSkillInstance.m_SkillData) + 1;
						if (NConfigManager.GetSkillLock(stageTroopType, troopsNo, deckSlotPos, num))
						{
							nSkillMacroProcInfo.NextStep(list);
							return false;
						}
					}
					NPlayer nPlayer2 = null;
					Vector3 t = Vector3.zero;
					bool flag2 = false;
					// On success the matching wait timer is reset before queuing. Outside
					// Challenge and PvPFriend it becomes PVP_SKILL_WAIT_MIN plus a random 0.5–1.5
					// s. Inside those modes normal skills wait PVP_SKILL_WAIT_MIN + 0.5 and
					// ultimates wait 0.5 × m_UltiOrder + 2.
					if (base.FindRationalSkillTarget(nSkillInstance.m_SkillData, true, ref nPlayer2, ref t, ref flag2))
					{
						if (nGameMode != NGameMode.Challenge && nGameMode != NGameMode.PvPFriend)
						{
							if (base.IsUltimateSkill(nSkillInstance.m_SkillData))
							{
								this.m_UseUltiWaitTime = NConstantsCS.Pvp.PVP_SKILL_WAIT_MIN + UnityEngine.Random.RandomRange(0.5f, 1.5f);
							}
							else
							{
								this.m_UseSkillWaitTime = NConstantsCS.Pvp.PVP_SKILL_WAIT_MIN + UnityEngine.Random.RandomRange(0.5f, 1.5f);
							}
						}
						else if (base.IsUltimateSkill(nSkillInstance.m_SkillData))
						{
							this.m_UseUltiWaitTime = 0.5f * (float)this.m_UltiOrder + 2f;
						}
						else
						{
							this.m_UseSkillWaitTime = 0.5f + NConstantsCS.Pvp.PVP_SKILL_WAIT_MIN;
						}
						// Skills applied to a whole side carry no single target.
						if (nSkillInstance.m_SkillData.m_ApplyType == NApplyType.EnemyAll || nSkillInstance.m_SkillData.m_ApplyType == NApplyType.TeamAll)
						{
							nPlayer2 = null;
						}
						// Reserve, queue, then advance the shared step so the next step's owner
						// acts on a later tick.
						base.ReserveSkill(nSkillInstance.m_SkillData, nPlayer2, flag2, t, base.transform.rotation);
						NGameManager.sm_GameManager.AddTurnQueue(this.m_Player, nSkillInstance.m_SkillData);
						nSkillMacroProcInfo.NextStep(list);
						return true;
					}
					// Without a target, the step still advances and true is returned even though
					// nothing was queued. ThinkAi's Skill state drops back to Idle on the next
					// tick unless the AI state is Skill.
					nSkillMacroProcInfo.NextStep(list);
					return true;
				}
				nSkillMacroProcInfo.NextStep(list);
				return true;
			}
		}
		else
		{
			// Without a macro, the first active skill that passes every check and finds a target
			// is queued. Checks are permission, being a Use-type skill, the wait timers and the
			// locks.
			List<NSkillInstance> activeSkillList = skillInven.GetActiveSkillList();
			for (int l = 0; l < activeSkillList.Count; l++)
			{
				NSkillInstance nSkillInstance2 = activeSkillList[l];
				NSkillPermission nSkillPermission2 = base.SkillPermission(nSkillInstance2.m_SkillData, false);
				if (nSkillPermission2 != NSkillPermission.SkillPermission_Success)
				{
					continue;
				}
				if (nSkillInstance2.m_SkillData.m_SkillType != NSkillType.Use)
				{
					continue;
				}
				if (base.IsUltimateSkill(nSkillInstance2.m_SkillData))
				{
					if (this.m_UseUltiWaitTime > 0f)
					{
						continue;
					}
					if (base.LockUltimate)
					{
						continue;
					}
					if (nGameMode == NGameMode.GameView && NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.m_UserType < UserType.Test)
					{
						continue;
					}
				}
				else
				{
					if (this.m_UseSkillWaitTime > 0f)
					{
						continue;
					}
					if (base.LockSkillAttack)
					{
						continue;
					}
					if (this.m_LockSkillList != null)
					{
						bool locked = false;
						for (int m = 0; m < this.m_LockSkillList.Length; m++)
						{
							if (this.m_LockSkillList[m] == nSkillInstance2.m_SkillData.m_SkillIndex)
							{
								locked = true;
								break;
							}
						}
						if (locked)
						{
							continue;
						}
					}
				}
				// Same config slot lock as the macro path, checked only for the user side.
				if (nGameMode != NGameMode.Challenge && nGameMode != NGameMode.PvPFriend)
				{
					if (this.m_Player.TeamFlag == NTeamFlag.User)
					{
						TroopType stageTroopType2 = NSession.sm_Session.GetStageTroopType();
						NTroopsNo troopsNo2 = NCardTroopInven.sm_Instance.GetTroopsNo();
						byte deckSlotPos2 = this.m_Player.CardInst.GetDeckSlotPos(stageTroopType2, troopsNo2);
						int num2 = base.GetSkillSlot(nSkillInstance2.m_SkillData) + 1;
						if (NConfigManager.GetSkillLock(stageTroopType2, troopsNo2, deckSlotPos2, num2))
						{
							continue;
						}
					}
				}
				NPlayer nPlayer3 = null;
				Vector3 t2 = Vector3.zero;
				bool flag3 = false;
				// The second argument is false here, where the macro path passes true.
				if (base.FindRationalSkillTarget(nSkillInstance2.m_SkillData, false, ref nPlayer3, ref t2, ref flag3))
				{
					if (nGameMode != NGameMode.Challenge && nGameMode != NGameMode.PvPFriend)
					{
						if (base.IsUltimateSkill(nSkillInstance2.m_SkillData))
						{
							this.m_UseUltiWaitTime = NConstantsCS.Pvp.PVP_SKILL_WAIT_MIN + UnityEngine.Random.RandomRange(0.5f, 1.5f);
						}
						else
						{
							this.m_UseSkillWaitTime = NConstantsCS.Pvp.PVP_SKILL_WAIT_MIN + UnityEngine.Random.RandomRange(0.5f, 1.5f);
						}
					}
					else if (base.IsUltimateSkill(nSkillInstance2.m_SkillData))
					{
						this.m_UseUltiWaitTime = 0.5f * (float)this.m_UltiOrder + 2f;
					}
					else
					{
						this.m_UseSkillWaitTime = 0.5f + NConstantsCS.Pvp.PVP_SKILL_WAIT_MIN;
					}
					if (nSkillInstance2.m_SkillData.m_ApplyType == NApplyType.EnemyAll || nSkillInstance2.m_SkillData.m_ApplyType == NApplyType.TeamAll)
					{
						nPlayer3 = null;
					}
					base.ReserveSkill(nSkillInstance2.m_SkillData, nPlayer3, flag3, t2, base.transform.rotation);
					NGameManager.sm_GameManager.AddTurnQueue(this.m_Player, nSkillInstance2.m_SkillData);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Reserves a base attack once m_TurnQueueProcTime reaches the unit's maximum total attack
	/// interval. This is skipped while waiting for a skill, while base attacks are locked or
	/// disabled, or while the AI is moving, holding or casting.
	/// </summary>
	private void ProcBaseSkill()
	{
		float totalAttSecMax = this.m_Player.m_Ability.GetTotalAttSecMax(null);
		if (!this.m_WaitForSkill)
		{
			if (!this.m_LockBaseAttack)
			{
				if (this.m_Player.m_Ability.GetBaseEnableState())
				{
					if (this.m_AiState == NAiState.AiState_Move)
					{
						return;
					}
					if (this.m_AiState == NAiState.AiState_Hold)
					{
						return;
					}
					if (this.m_AiState == NAiState.AiState_Skill)
					{
						return;
					}
					if (this.m_TurnQueueProcTime >= totalAttSecMax)
					{
						base.SetReserveBaseSkill();
					}
				}
			}
		}
	}

	/// <summary>
	/// True only while the unit is alive and GetEnableState(NBuffType.None) holds; otherwise Idle
	/// and BattleIdle stop for this tick.
	/// </summary>
	private bool GetThinkStable()
	{
		return this.m_Player.m_Ability.IsAlive() && this.m_Player.m_Ability.GetEnableState(NBuffType.None);
	}

	/// <summary>
	/// Runs one decision tick. For Test-type users or above, GUI toggles can freeze either side's
	/// AI entirely.
	/// </summary>
	public override void ThinkAi()
	{
		if (this.m_Player != null)
		{
			if (this.m_Player.CardInst != null)
			{
				if (base.gameObject.activeSelf)
				{
					if (NUserInstance.sm_Instance != null)
					{
						if (NUserInstance.sm_Instance.m_UserType >= UserType.Test)
						{
							if (NSceneGameRootGui.sm_Instance != null)
							{
								if (NSceneGameRootGui.sm_Instance.AiEnemyLock && this.m_Player.TeamFlag == NTeamFlag.Enemy)
								{
									return;
								}
								if (NSceneGameRootGui.sm_Instance.AiUserLock && this.m_Player.TeamFlag == NTeamFlag.User)
								{
									return;
								}
							}
						}
					}
					NGameState nGameState = NGameState.NGameState_None;
					if (NGameManager.sm_GameManager != null)
					{
						nGameState = NGameManager.sm_GameManager.m_GameState;
					}
					// Whether automatic skill use is allowed. Enemies always qualify during
					// battle; the user side qualifies only with AutoSkill on and while not in
					// Hold.
					bool flag = false;
					if (nGameState == NGameState.NGameState_BattleBegin)
					{
						flag = false;
						if (this.m_Player.GetTeamFlag() != NTeamFlag.User)
						{
							flag = true;
						}
						else if (NGameOption.sm_Instance != null && NGameOption.sm_Instance.AutoSkill)
						{
							flag = true;
						}
					}
					if (this.m_Player.GetTeamFlag() == NTeamFlag.User)
					{
						if (this.m_AiState == NAiState.AiState_Hold)
						{
							flag = false;
						}
					}
					// This timer feeds ProcBaseSkill's attack interval and grows only during
					// battle while MonopolyTime is zero.
					if (NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin)
					{
						if (NGameManager.sm_GameManager.MonopolyTime == 0f)
						{
							this.m_TurnQueueProcTime += Time.deltaTime;
						}
					}
					bool flag2 = false;
					if (nGameState == NGameState.NGameState_BattleBegin)
					{
						flag2 = true;
					}
					// Idle and BattleIdle swap as the game state changes. Evade returns to either
					// one once navigation is no longer active. Skill returns to Idle when the AI
					// state leaves Skill.
					switch (this.m_BattleBehaviour)
					{
					case NBattleBehaviourAi.NBattleBehaviour.Idle:
						if (nGameState == NGameState.NGameState_BattleBegin)
						{
							this.SetBattleBehaviour(NBattleBehaviourAi.NBattleBehaviour.BattleIdle);
						}
						else
						{
							if (!this.GetThinkStable())
							{
								return;
							}
							if (flag2 && this.ProcReserveSkill())
							{
								this.SetBattleBehaviour(NBattleBehaviourAi.NBattleBehaviour.Skill);
							}
							else if (flag2 && flag && this.ProcUseSkill())
							{
								this.SetBattleBehaviour(NBattleBehaviourAi.NBattleBehaviour.Skill);
							}
						}
						break;
					case NBattleBehaviourAi.NBattleBehaviour.BattleIdle:
						if (nGameState != NGameState.NGameState_BattleBegin)
						{
							this.SetBattleBehaviour(NBattleBehaviourAi.NBattleBehaviour.Idle);
						}
						else
						{
							if (!this.GetThinkStable())
							{
								return;
							}
							if (flag2 && this.ProcReserveSkill())
							{
								this.SetBattleBehaviour(NBattleBehaviourAi.NBattleBehaviour.Skill);
							}
							else if (flag2 && flag && this.ProcUseSkill())
							{
								this.SetBattleBehaviour(NBattleBehaviourAi.NBattleBehaviour.Skill);
							}
							else if (NSceneGameRootGui.sm_Instance != null && !NSceneGameRootGui.sm_Instance.AiBaseLock)
							{
								this.ProcBaseSkill();
							}
						}
						break;
					case NBattleBehaviourAi.NBattleBehaviour.Evade:
						if (!base.IsNavActive())
						{
							if (nGameState == NGameState.NGameState_BattleBegin)
							{
								this.SetBattleBehaviour(NBattleBehaviourAi.NBattleBehaviour.BattleIdle);
							}
							else
							{
								this.SetBattleBehaviour(NBattleBehaviourAi.NBattleBehaviour.Idle);
							}
						}
						break;
					case NBattleBehaviourAi.NBattleBehaviour.Skill:
						if (this.m_AiState != NAiState.AiState_Skill)
						{
							this.SetBattleBehaviour(NBattleBehaviourAi.NBattleBehaviour.Idle);
						}
						break;
					}
				}
			}
		}
	}
}
