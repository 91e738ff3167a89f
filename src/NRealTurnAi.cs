/*
 * Drives one battle unit through real-time turns. A timer adds up game time, and when it reaches
 * the unit's attack-seconds stat the unit's base skill goes into the game manager's turn queue;
 * reserved skills of higher priority are queued first. Once a skill is granted, the Attack or
 * Skill state finds targets, walks the NavMesh agent into range, faces the target and sets the
 * animator skill parameter. m_SetSyncPlay then holds the state until the skill sync ends, after
 * which OnPostSkill and DoNextAiState finish it. Move, Sync and Hold use the same navigation and
 * facing steps, and ultimate skills halt movement while they play.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CinemaDirector;

public class NRealTurnAi : NAiBase
{
    /// <summary>
    /// Groups a think timer with three step flags (kiting, skill, evade), each paired with its own
    /// wait time, plus a skill list; m_AiThink holds one instance and starts as null.
    /// </summary>
    public class NAiThink
    {
        public float m_ThinkTime = 0.0f;

        public enum KitingStep { None, Kiting }
        public KitingStep   m_KitingStep;
        public float        m_KiteWaitTime = 0.0f;

        public enum SkillStep { None, Skill }
        public SkillStep    m_SkillStep;
        public float        m_SkillWaitTime = 0.0f;
        public List<NSkillData> m_UseAbleSkillList = new List<NSkillData>();

        public enum EvadeStep { None, Evade }
        public EvadeStep    m_EvadeStep;
        public float        m_EvadeWaitTime = 0.0f;
    }

    /// <summary>
    /// Seconds added up toward the next base-attack registration. UpdateTurnQueueRegist and
    /// SetReserveBaseSkill compare it with GetTotalAttSecMax. OnSkill resets it to 0 after a base
    /// skill, or sets it to the full attack time after a Use skill.
    /// </summary>
    protected float m_TurnQueueProcTime = 0.0f;
    /// <summary>
    /// False when an Attack or Skill state begins, and true once the update has issued the skill
    /// animation. While it is true, the Attack and Skill updates only wait for IsSkillSync to end
    /// and then finish the skill.
    /// </summary>
    private bool m_SetSyncPlay = false;
    /// <summary>
    /// Set true when an Attack state is entered or a Skill state is granted. It is cleared by
    /// OnSkill, by a skill mecanim of 0, when targets run out, and by every other state change or
    /// reservation.
    /// </summary>
    protected bool m_WaitForSkill = false;

    protected NAiThink m_AiThink = null;

    public NRealTurnAi()
    {
    }

    protected override void Awake()
    {
        base.Awake();

    }

    protected override void Start()
    {
        base.Start();

    }

    public override float GetTurnQueueProcTime()
    {
        return m_TurnQueueProcTime;
    }

    public override void SetTurnQueueProcTime(float turnQueueProcTime)
    {
        m_TurnQueueProcTime = turnQueueProcTime;
    }

    /// <summary>
    /// Turns the unit to look straight along +X or -X, chosen by the sign of the x offset to a
    /// target. The target is the first entry of m_TargetList when the state has a move signal;
    /// otherwise it is the first unit the base skill would hit. With no target the current forward
    /// is used, so a forward of (0.3, 0, 0.9) snaps to +X, and any x of 0 or less snaps to -X.
    /// </summary>
    private void SetUnitRotation()
    {
        NAiStateInfo aiStateInfo = GetAiStateInfo();
        if (aiStateInfo == null)
        {
            Debug.Log("SetUnitRotation::aiStateInfo is null");
            return;
        }

        Vector3 tarVec = Vector3.zero;
        if (aiStateInfo.m_MoveSignal &&
            m_TargetList != null && m_TargetList.Count > 0)
        {
            tarVec = m_TargetList[0].transform.position - transform.position;
        }
        else
        {
            List<NPlayer> _targetList = new List<NPlayer>();

            NSkillData skillData = GetBaseSkill();
            if (skillData != null)
            {
                // Fills a fresh local list so m_TargetList is left untouched; only its first entry
                // is used.
                FindSkillApplyTarget(skillData, _targetList, m_Player.GetTeamFlag(), 1, 0.0f);
            }

            if (_targetList.Count > 0)
            {
                tarVec = _targetList[0].transform.position - transform.position;
            }
        }  

        // A zero offset, from a target standing on the unit or from no target at all, falls back
        // to the current forward so the sign test still has a direction.
        if (NUtil.IsVecZero(tarVec) == true)
        {
            tarVec = transform.forward;
        }

        Quaternion tarRot;
        if (tarVec.x > 0)
        {
            tarRot = Quaternion.LookRotation(new Vector3(1, 0, 0), Vector3.up);
        }
        else
        {
            tarRot = Quaternion.LookRotation(new Vector3(-1, 0, 0), Vector3.up);
        }

        SetTargetRotation(tarRot);
    }

    /// <summary>
    /// Every state change except Attack and a granted Skill clears m_WaitForSkill before the base
    /// class switches state.
    /// </summary>
    public override bool SetAiState_None()
    {
        m_WaitForSkill = false;

        return base.SetAiState_None();
    }

    /// <summary>
    /// Clearing m_SetSyncPlay makes UpdateAi_Attack run its approach and facing steps again for
    /// this skill. The skill is stored as active before the base class changes state.
    /// </summary>
    public override bool SetAiState_Attack(NSkillData skillData, List<NPlayer> tarObjList)
    {
        m_SetSyncPlay = false;
        m_ActiveSkillData = skillData;
        m_WaitForSkill = true;

        return base.SetAiState_Attack(skillData, tarObjList);
    }

    public override bool SetAiState_Move(Vector3 tarPos)
    {
        // A running skill cutscene that can be skipped is cancelled by a move order: the social,
        // damage and skill animator parameters are zeroed and the cutscene is stopped. A cutscene
        // that cannot be skipped keeps playing.
        if (IsSkillSync() == true)
        {
            if (m_Player.m_CineHandle.IsSkippable() == true)
            {
                // 캔슬시킴.
                AniState_Social(0);
                AniState_Damage(0);
                AniState_Skill(0);

                if (m_Player.m_CineHandle)
                {
                    m_Player.m_CineHandle.StopCine();
                }
            }
        }

        // Dropping the queued next state means the move order replaces whatever DoNextAiState
        // would have run after the current action.
        m_NextAiState = NAiState.AiState_None;
        m_WaitForSkill = false;

        return base.SetAiState_Move(tarPos);
    }

    public override NSkillPermission SetAiState_Skill(NSkillData skillData, List<NPlayer> tarObjList, bool tarMove, Vector3 tarPos, Quaternion tarRot)
    {
        NSkillPermission rtn = base.SetAiState_Skill(skillData, tarObjList, tarMove, tarPos, tarRot);

        // A refused skill also discards any queued follow-up state, and the permission code is
        // passed back to the caller unchanged.
        if (rtn != NSkillPermission.SkillPermission_Success)
        {
            m_NextAiState = NAiState.AiState_None;

            return rtn;
        }

        m_SetSyncPlay = false;
        m_WaitForSkill = true;

        return rtn;
    }

    public override bool SetAiState_Sync(Vector3 tarPos, Quaternion tarRot, string syncPath)
    {
        m_WaitForSkill = false;

        return base.SetAiState_Sync(tarPos, tarRot, syncPath);
    }

    public override bool SetAiState_Hold()
    {
        m_WaitForSkill = false;

        return base.SetAiState_Hold();
    }

    public override bool SetAiState_Mecanim(Vector3 tarPos, Quaternion tarRot, string paramName, int intValue)
    {
        m_WaitForSkill = false;

        return base.SetAiState_Mecanim(tarPos, tarRot, paramName, intValue);
    }

    /// <summary>
    /// Runs once the skill animation and sync have ended. Buffs are told about the skill along with
    /// the skill_Idx integer read through AniState_Integer. For an ultimate skill, both unit
    /// managers get the cinematic-show flag set and LOD use is turned back on, matching the LOD
    /// switch-off that OnSkill does on success.
    /// </summary>
    public override void OnPostSkill(NSkillData skillData)
    {
        if (skillData != null)
        {
            if (skillData != null && m_Player != null && m_Player.m_Ability != null)
            {
                int skillIdx = AniState_Integer("skill_Idx");
                m_Player.m_Ability.OnBuffNotify_OnPostSkill(skillData, skillIdx);
            }

            if (IsUltimateSkill(skillData) == true)
            {
                SetAnimationCullMode(AnimatorCullingMode.AlwaysAnimate);

                if (NDeckManager.sm_Instance != null)
                {
                    NDeckManager.sm_Instance.SetCineShow(true);
                }
                if (NEnemyManager.sm_Instance != null)
                {
                    NEnemyManager.sm_Instance.SetCineShow(true);
                }
                m_Player.SetUseLOD(true);
            }
        }
    }

    /// <summary>
    /// Handles the permission result of a skill attempt. Buffs are notified before base.OnSkill
    /// runs; the switch then reacts to the result. Success notifies the game manager and sets the
    /// turn timer. Fail, Mana, Grade and State write a game log line, and Cool and Reserve do
    /// nothing here.
    /// </summary>
    public override void OnSkill(NSkillPermission rtn, NSkillData skillData, Cutscene cutScene = null)
    {
        m_WaitForSkill = false;

        if (skillData != null && m_Player != null && m_Player.m_Ability != null)
        {
            int skillIdx = AniState_Integer("skill_Idx");
            m_Player.m_Ability.OnBuffNotify_OnSkill(skillData, skillIdx);
        }

        base.OnSkill(rtn, skillData, cutScene);

        switch (rtn)
        {
            case NSkillPermission.SkillPermission_Fail:
                {
                    if (NGameManager.sm_GameManager != null)
                    {
                        NGameManager.sm_GameManager.AddGameLog("스킬이 없다!");
                    }

                    break;
                }
            case NSkillPermission.SkillPermission_Success:
                {
                    if (skillData != null && NGameManager.sm_GameManager != null)
                    {
                        // Tells the game manager which unit used which skill, passing the cutscene
                        // along.
                        NGameManager.sm_GameManager.OnNotify_OnSkill(m_Player, skillData, cutScene);
                    }

                    if (IsUltimateSkill(skillData) == true)
                    {
                        // For an ultimate, the animator keeps updating even off camera, and any
                        // scene fade and monopoly time are cleared. LOD is then disabled until
                        // OnPostSkill turns it back on.
                        SetAnimationCullMode(AnimatorCullingMode.AlwaysAnimate);

                        if (NGameManager.sm_GameManager != null &&
                            NGameManager.sm_GameManager.IsFadeScene() == true)
                        {
                            NGameManager.sm_GameManager.ClearFadeScene();
                        }

                        if (NGameManager.sm_GameManager != null &&
                            NGameManager.sm_GameManager.MonopolyTime > 0.0f)
                        {
                            NGameManager.sm_GameManager.ClearMonopolyTime();
                        }

                        m_Player.SetUseLOD(false);
                    }    

                    // Base Skill End
                    if (skillData != null
                        && skillData.m_SkillType == NSkillType.Base)
                    {
                        // A finished base skill restarts the attack timer from 0, so the next base
                        // attack is registered after a full GetTotalAttSecMax of game time.
                        m_TurnQueueProcTime = 0.0f;
                    }

                    if (skillData != null
                        && skillData.m_SkillType == NSkillType.Use
                        && m_Player != null && m_Player.m_Ability != null)
                    {
                        // Setting the timer to the full attack time lets UpdateTurnQueueRegist
                        // register a base attack on its next call in None or Attack state. For
                        // example, with 1.5 attack seconds the timer becomes 1.5, and 1.5 >= 1.5
                        // passes at once.
                        m_TurnQueueProcTime = m_Player.m_Ability.GetTotalAttSecMax();
                    }

                    if (skillData != null && IsUltimateSkill(skillData) == true)
                    {
                        if (NGameManager.sm_GameManager)
                        {
                            // The game manager's AI lock time is set to the cutscene length, and
                            // the deck HUD call below takes the same length.
                            NGameManager.sm_GameManager.SetAiLockTime(cutScene.Duration);
                        }

                        // HUD 사이즈 조절. (나갔다가 들어온다)
                        if (NSceneGameRootGui.sm_Instance != null)
                        {
                            NSceneGameRootGui.sm_Instance.GameDeckInfoHideUp(cutScene.Duration);
                        }
                    }

                    break;
                }

            case NSkillPermission.SkillPermission_Mana:
                {
                    if (NGameManager.sm_GameManager != null)
                    {
                        // The log line is a localized format string filled with the card's name;
                        // Grade and State follow the same pattern with their own keys.
                        NGameManager.sm_GameManager.AddGameLog(string.Format(NUtil.Localize("Fomat_AddGameLog_01"), m_Player.CardInst.CardData.GetCardNameNS()));
                    }

                    break;
                }

            case NSkillPermission.SkillPermission_Cool:
                {
                    break;
                }

            case NSkillPermission.SkillPermission_Grade:
                {
                    if (NGameManager.sm_GameManager != null)
                    {
                        NGameManager.sm_GameManager.AddGameLog(string.Format(NUtil.Localize("Fomat_AddGameLog_02"), m_Player.CardInst.CardData.GetCardNameNS()));
                    }

                    break;
                }

            case NSkillPermission.SkillPermission_Reserve:
                {
                    break;
                }

            case NSkillPermission.SkillPermission_State:
                {
                    if (NGameManager.sm_GameManager != null)
                    {
                        NGameManager.sm_GameManager.AddGameLog(string.Format(NUtil.Localize("Fomat_AddGameLog_03"), m_Player.CardInst.CardData.GetCardNameNS()));
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Idle update. The AI timer only advances once the battle has begun and the ability reports
    /// the unit enabled. The target check runs at most once per 0.2 s of that time, and never
    /// during a skill sync or buff rotation. The timer is not reset while the unit is disabled, so
    /// it resumes from its held value.
    /// </summary>
    protected override void UpdateAi_None()
    {
        // 게임 시작.
        bool _enableState = false;
        if (NGameManager.sm_GameManager != null &&
            NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin &&
            m_Player != null &&
            m_Player.m_Ability != null &&
            m_Player.m_Ability.GetEnableState(NBuffType.None) == true)
        {
            _enableState = true;
        }

        if (_enableState == true)
        {
            m_AiProcTime += Time.deltaTime;
        }

        if (m_AiProcTime > 0.2f && IsSkillSync() == false && IsBuffRotate() == false)
        {
            m_AiProcTime = 0.0f;

            if (m_TargetList.Count == 0)
            {
                // A null skill searches for a target without skill data; the unit found stays in
                // m_TargetList for later states.
                FindSkillApplyTarget(null, m_TargetList, m_Player.GetTeamFlag(), 1, 0.0f);
            }

            if (m_TargetList.Count > 0)
            {
                if (m_TargetList[0] != null)
                {
                    Vector3 toDir = m_TargetList[0].transform.position - transform.position;

                    // The 0.01 tolerance skips turning when the target stands on the unit.
                    // Dropping y keeps the facing level, and a turn is requested only when
                    // IsLookFace fails at the 0.99 threshold.
                    if (NUtil.EqualVec(toDir, Vector3.zero, 0.01f) == false)
                    {
                        toDir.y = 0.0f;
                        toDir.Normalize();

                        if (NUtil.IsLookFace(transform.forward, toDir, 0.99f) == false)
                        {
                            Quaternion tarRot = Quaternion.LookRotation(toDir, Vector3.up);
                            SetTargetRotation(tarRot);
                        }
                    }
                }
                else
                {
                    // A destroyed first entry empties the list so the next check searches again.
                    m_TargetList.Clear();
                }
            }
        }

        // A rotation started by SetTargetRotation advances every frame, outside the 0.2 s
        // throttle.
        if (m_CalcRot == true)
        {
            UpdateCalcRotation();
        }
    }

    /// <summary>
    /// Picks the next base skill only when no skill is active and the card has base skills;
    /// otherwise the current active skill is returned unchanged. SelectBaseSkillData advances
    /// m_LastBaseSkillIdx through the card's list. When it returns nothing, the index is reset to 0
    /// and selection runs once more, and an index past the end is clamped back to 0.
    /// </summary>
    protected override NSkillData UpdateBaseSkill()
    {
        if (m_ActiveSkillData == null && m_Player.CardInst != null && m_Player.CardInst.m_CardData.m_BaseSkillDatas.Length > 0)
        {
            SelectBaseSkillData(ref m_ActiveSkillData, ref m_LastBaseSkillIdx);

            if (m_ActiveSkillData == null)
            {
                m_LastBaseSkillIdx = 0;
                SelectBaseSkillData(ref m_ActiveSkillData, ref m_LastBaseSkillIdx);
            }

            if (m_LastBaseSkillIdx >= m_Player.CardInst.m_CardData.m_BaseSkillDatas.Length)
            {
                m_LastBaseSkillIdx = 0;
            }

            // If even the repeated selection yields nothing, the unit turns to a side, drops to
            // None, and the caller gets null.
            if (m_ActiveSkillData == null)
            {
                SetUnitRotation();
                SetAiState_None();

                return null;
            }
        }

        return m_ActiveSkillData;
    }

    /// <summary>
    /// Per-frame base-attack state. It prunes and checks targets, walks into attack range, faces
    /// the first target, then starts the skill animation and sets m_SetSyncPlay. A return that
    /// leaves the state unchanged lets the next frame resume at the same check.
    /// </summary>
    protected override void UpdateAi_Attack()
    {
        NAiStateInfo aiStateInfo = GetAiStateInfo();
        if (aiStateInfo == null)
        {
            Debug.Log("UpdateAi_Attack::aiStateInfo is null");
            return;
        }

        if (m_ActiveSkillData == null)
        {
            Debug.Log("UpdateAi_Attack::m_ActiveSkillData is null");
            SetAiState_None();
            return;
        }

        if (m_ActiveSkillData.m_SkillType != NSkillType.Base)
        {
            m_ActiveSkillData = UpdateBaseSkill();
        }

        // A unit disabled by a buff does nothing this frame but stays in Attack.
        if (m_Player.m_Ability.GetEnableState(NBuffType.None) == false)
        {
            return;
        }

        if (m_CalcRot == true && IsNavActive() == false)
        {
            UpdateCalcRotation();
        }

        // Second phase: once the animation has been issued, the state waits for the skill sync to
        // end, then reports the finished skill and moves to the queued next state.
        if (m_SetSyncPlay == true)
        {
            if (IsSkillSync() == false)
            {
                OnPostSkill(m_ActiveSkillData);

                DoNextAiState();
            }

            return;
        }

        // 다 죽었는지 체크.
        if (m_TargetList.Count > 0)
        {
            // Removes null entries. Each inner pass deletes at most the first null it meets, and
            // the outer loop runs the starting Count times, which is enough for every null
            // present. For example, [A, null, null] loses one null per pass and ends as [A].
            for (int i = m_TargetList.Count; i > 0; i--)
            {
                int index = 0;
                for (; index < m_TargetList.Count; index++)
                {
                    if (m_TargetList[index] == null)
                    {
                        m_TargetList.RemoveAt(index);
                        break;
                    }
                }
            }

            // The attack is over when no remaining target is alive (Hp above 0), targetable and on
            // the other team. Targets and reserved skills are then dropped, and the next frame
            // searches again.
            bool allDead = true;
            foreach (var p in m_TargetList)
            {
                if (p != null && p.m_Ability != null &&
                    p.m_Ability.Hp > 0 &&
                    p.m_Ability.GetTargetEnableState() == true &&
                    p.GetTeamFlag() != m_Player.GetTeamFlag())
                {
                    allDead = false;
                    break;
                }
            }

            if (allDead == true)
            {
                m_TargetList.Clear();
                m_SkillReserveInfoList.Clear();
                m_WaitForSkill = false;
                return;
            }
        }

        if (m_TargetList.Count == 0)
        {
            // With no target to be found, the unit turns to a side and returns to None.
            FindSkillApplyTarget(m_ActiveSkillData, m_TargetList, m_Player.GetTeamFlag(), 1, 0.0f);
            if (m_TargetList.Count == 0)
            {
                SetUnitRotation();
                SetAiState_None();
                m_WaitForSkill = false;
                return;
            }
        }

        bool nextMove = false;
        bool arrived = false;

        float curDist = 0.0f;
        float atkRange = 0.0f;
        Vector3 toPos = Vector3.zero;
        // Distance is measured to the first target when the state has a move signal, and otherwise
        // to the stored move position. A zero offset leaves curDist at 0, so a non-negative range
        // counts as arrived.
        if (aiStateInfo.m_MoveSignal == true &&
            m_TargetList.Count > 0)
        {
            toPos = m_Player.transform.position - m_TargetList[0].transform.position;
        }
        else
        {
            toPos = m_Player.transform.position - aiStateInfo.m_TarMovePos;
        }

        if (NUtil.IsVecZero(toPos) == false) 
        {
            curDist = toPos.magnitude;
        }

        if (aiStateInfo.m_MoveSignal == true &&
            m_TargetList.Count > 0)
        {
            atkRange = GetAttackRange() + m_TargetList[0].GetRadius();
        }
        else
        {
            atkRange = GetAttackRange();
        }

        // Example: an attack range of 2.0 plus a target radius of 0.5 gives 2.5, so the test
        // compares against 2.51. The unit moves at a distance of 2.6 and has arrived at 2.505.
        if ((atkRange + 0.01f) < curDist)
        {
            nextMove = true;
        }
        else
        {
            arrived = true;
        }

        if (nextMove == true)
        {
            Vector3 tarPos;
            if (aiStateInfo.m_MoveSignal == true &&
                m_TargetList.Count > 0)
            {
                tarPos = FindBestArrivedPosition(m_TargetList[0], Vector3.zero);
            }
            else
            {
                // Without a move signal, the goal lies on the line from the move position toward
                // the unit, 0.05 inside the range. toPos is first normalized by curDist, so a
                // range of 3.0 puts the goal 2.95 from that position.
                if (curDist != 0.0f)
                {
                    toPos /= curDist;
                }

                tarPos = aiStateInfo.m_TarMovePos + (toPos * (atkRange - 0.05f));
            }

            NavMove(tarPos);
        }

        // Ultimate Skill View
        bool check = false;
        // While any ultimate is playing, the agent is stopped each frame instead of given a speed,
        // and the return below keeps the attack from starting.
        if (NGameManager.sm_GameManager != null)
        {
            check = NGameManager.sm_GameManager.IsUltimatePlaying();
        }

        if (nextMove == true ||
            (IsNavActive() == true && m_Player != null && m_Player.m_Ability != null))
        {
            if (check == true)
            {
                NavStop(true);
            }
            else
            {
                // The speed stat is scaled by 0.01 before it reaches NavSpeed, so a stat of 350 is
                // passed as 3.5.
                NavSpeed(m_Player.m_Ability.GetTotalSpeedMax() * 0.01f);
            }
        }

        ValidateNavigation();

        if (nextMove == true || check == true)
        {
            return;
        }

        // Once arrived or stopped, the agent is halted. The unit must face the target within a dot
        // product of 0.98, about 11.5 degrees, before the skill starts; otherwise a turn is
        // requested and the check repeats next frame.
        if (IsNavActive() == false || arrived == true)
        {
            NavStop(true);

            if (m_TargetList.Count > 0 && m_TargetList[0] != null)
            {
                Vector3 toDir = m_TargetList[0].transform.position - m_Player.transform.position;

                if (NUtil.EqualVec(toDir, Vector3.zero, 0.01f) == false)
                {
                    toDir.y = 0.0f;
                    toDir.Normalize();
                    float look = Vector3.Dot(m_Player.transform.forward, toDir);
                    if (look < 0.98f)
                    {
                        Quaternion tarRot = Quaternion.LookRotation(toDir, Vector3.up);
                        SetTargetRotation(tarRot);
                        return;
                    }
                }
            }

            // A turn still in progress also postpones the skill start.
            if (m_CalcRot == true)
            {
                return;
            }

            if (m_ActiveSkillData != null)
            {
                // The social and damage parameters are zeroed and speed is set to 0 before the
                // skill parameter is set. A mecanim of 0 is logged and clears the wait flag, but
                // m_SetSyncPlay is still set, moving the state to its waiting phase.
                int skillMecanim = m_ActiveSkillData.GetMecanim();

                AniState_Social(0);
                AniState_Damage(0);
                AniState_Speed(0.0f);
                AniState_Skill(skillMecanim);

                if (skillMecanim == 0)
                {
                    Debug.Log("UpdateAi_Attack:: skillMecanim is 0.");
                    m_WaitForSkill = false;
                }
            }

            m_SetSyncPlay = true;
        }
    }

    /// <summary>
    /// Per-frame state for a granted skill, run the same way as UpdateAi_Attack with skill rules
    /// added. It also needs the ability's skill-enable state and finishes through DoNextAiState
    /// when no target exists. Self skills fire in place, and fixed-distance skills must stand at
    /// their exact range.
    /// </summary>
    protected override void UpdateAi_Skill()
    {
        NAiStateInfo aiStateInfo = GetAiStateInfo();
        if (aiStateInfo == null)
        {
            Debug.Log("UpdateAi_Skill::aiStateInfo is null");
            return;
        }

        if (m_ActiveSkillData == null)
        {
            Debug.Log("UpdateAi_Skill::m_ActiveSkillData is null");
            SetAiState_None();
            return;
        }

        if (m_Player.m_Ability.GetEnableState(NBuffType.None) == false
            || m_Player.m_Ability.GetSkillEnableState() == false)
        {
            return;
        }

        if (m_CalcRot == true && IsNavActive() == false)
        {
            UpdateCalcRotation();
        }

        if (m_SetSyncPlay == true)
        {
            if (IsSkillSync() == false)
            {
                OnPostSkill(m_ActiveSkillData);

                DoNextAiState();
            }

            return;
        }

        NSkillData skillData = m_ActiveSkillData;
        // For the EnemyDeath and TeamDeath apply types, the list is kept without the pruning and
        // alive test below. Unlike in the attack state, this alive test ignores team, so allied
        // targets count.
        if (m_TargetList.Count > 0 && skillData != null &&
            skillData.m_ApplyType != NApplyType.EnemyDeath &&
            skillData.m_ApplyType != NApplyType.TeamDeath)
        {
            for (int i = m_TargetList.Count; i > 0; i--)
            {
                int index = 0;
                for (; index < m_TargetList.Count; index++)
                {
                    if (m_TargetList[index] == null)
                    {
                        m_TargetList.RemoveAt(index);
                        break;
                    }
                }
            }

            bool allDead = true;
            foreach (var p in m_TargetList)
            {
                if (p != null && p.m_Ability != null &&
                    p.m_Ability.Hp > 0 &&
                    p.m_Ability.GetTargetEnableState() == true)
                {
                    allDead = false;
                    break;
                }
            }

            if (allDead == true)
            {
                m_TargetList.Clear();
            }
        }

        if (m_TargetList.Count == 0)
        {
            FindSkillApplyTarget(skillData, m_TargetList, m_Player.GetTeamFlag(), 1, 0.0f);

            // No target at all ends the skill without casting and moves on to the queued next
            // state.
            if (m_TargetList.Count == 0)
            {
                DoNextAiState();
                m_WaitForSkill = false;
                return;
            }
        }

        bool nextMove = false;
        bool arrived = false;

        float curDist = 0.0f;
        float atkRange = 0.0f;
        Vector3 toPos = Vector3.zero;

        // Self skills skip range and movement and go straight to the facing and cast steps.
        if (skillData != null && skillData.m_ApplyType == NApplyType.Self)
        {
            arrived = true;
        }
        else
        {
            if (aiStateInfo.m_MoveSignal == true &&
                m_TargetList.Count > 0)
            {
                toPos = m_Player.transform.position - m_TargetList[0].transform.position;
            }
            else
            {
                toPos = m_Player.transform.position - aiStateInfo.m_TarMovePos;
            }

            if (toPos != Vector3.zero)
            {
                curDist = toPos.magnitude;
            }

            // Fixed-distance skills need the distance to be within 0.3 of m_AttackRage, so the
            // unit may step back as well as forward. Example: an m_AttackRage of 4 and a curDist
            // of 2.5 differ by 1.5, so the unit moves to the point 4 units out along its current
            // line.
            if (skillData != null && skillData.m_CertainPos == true)
            {
                if (NUtil.EqualFloat(curDist, (float)skillData.m_AttackRage, 0.300f) == true)
                {
                    arrived = true;
                }
                else
                {
                    nextMove = true;
                }
            }
            else
            {
                if (aiStateInfo.m_MoveSignal == true &&
                    m_TargetList.Count > 0)
                {
                    atkRange = GetAttackRange() + m_TargetList[0].GetRadius();
                }
                else
                {
                    atkRange = GetAttackRange();
                }

                // The margin here is 0.1, not the 0.01 used by base attacks.
                if ((atkRange + 0.1f) < curDist)
                {
                    nextMove = true;
                }
                else
                {
                    arrived = true;
                }
            }
        }

        if (nextMove == true)
        {
            Vector3 tarPos;
            // The fixed-distance goal is the reference point plus the normalized offset times
            // m_AttackRage, on the unit's current side. If curDist is 0, the offset stays zero and
            // the goal is the reference point itself.
            if ((skillData != null) && (skillData.m_CertainPos == true))
            {
                if (curDist != 0.0f)
                {
                    toPos /= curDist;
                }

                if (aiStateInfo.m_MoveSignal == true &&
                    m_TargetList.Count > 0)
                {
                    tarPos = m_TargetList[0].transform.position + (toPos * skillData.m_AttackRage);
                }
                else
                {
                    tarPos = aiStateInfo.m_TarMovePos + (toPos * skillData.m_AttackRage);
                }
            }
            else if (aiStateInfo.m_MoveSignal == true &&
                m_TargetList.Count > 0)
            {
                tarPos = FindBestArrivedPosition(m_TargetList[0], Vector3.zero);
            }
            else
            {
                if (curDist != 0.0f)
                {
                    toPos /= curDist;
                }

                tarPos = aiStateInfo.m_TarMovePos + (toPos * (atkRange - 0.05f));
            }

            NavMove(tarPos);
        }

        // Ultimate Skill View
        bool check = false;
        if (NGameManager.sm_GameManager != null)
        {
            check = NGameManager.sm_GameManager.IsUltimatePlaying();
        }

        if (nextMove == true ||
            (IsNavActive() == true && m_Player != null && m_Player.m_Ability != null))
        {
            if (check == true)
            {
                NavStop(true);
            }
            else
            {
                NavSpeed(m_Player.m_Ability.GetTotalSpeedMax() * 0.01f);
            }
        }

        ValidateNavigation();

        if (nextMove == true || check == true)
        {
            return;
        }

        if (IsNavActive() == false || arrived == true)
        {
            NavStop(true);


            Vector3 toDir;
            // The unit faces the target or the move position. The second zero test catches an
            // offset that was purely vertical and became zero once y was dropped.
            if (aiStateInfo.m_MoveSignal == true &&
                m_TargetList.Count > 0)
            {
                toDir = m_TargetList[0].transform.position - transform.position;
            }
            else
            {
                toDir = aiStateInfo.m_TarMovePos - transform.position;
            }

            if (NUtil.EqualVec(toDir, Vector3.zero, 0.1f) == false)
            {
                toDir.y = 0.0f;
                toDir.Normalize();

                if (NUtil.EqualVec(toDir, Vector3.zero, 0.1f) == false &&
                    NUtil.IsLookFace(transform.forward, toDir, 0.99f) == false)
                {
                    Quaternion tarRot = Quaternion.LookRotation(toDir, Vector3.up);
                    SetTargetRotation(tarRot);

                    return;
                }
            }

            if (m_CalcRot == true)
            {
                return;
            }

            // Spot projectiles run target search again with the skill's apply range, refreshing
            // m_TargetList just before the cast.
            if (skillData != null && skillData.m_TargetingType == NTargetingType.ProjectileSpot)
            {
                FindSkillApplyTarget(skillData, m_TargetList, m_Player.GetTeamFlag(),
                    0, skillData.GetApplySkillRage(), null, false);
            }

            // Active and ultimate skills share the game manager's SkillWaitTime. While it is above
            // 0 the cast is postponed, and a cast sets it to 1.0, which holds back the other such
            // casts that check it.
            if (NGameManager.sm_GameManager != null)
            {
                if (IsActiveSkill(skillData) == true ||
                    IsUltimateSkill(skillData) == true)
                {
                    if (NGameManager.sm_GameManager.SkillWaitTime > 0.0f)
                    {
                        return;
                    }

                    NGameManager.sm_GameManager.SkillWaitTime = 1.0f;
                }
            }

            if (skillData != null)
            {
                int skillMecanim = skillData.GetMecanim();

                // A buff found for the skill's target buff data may return a different mecanim
                // value, and that value is what gets played.
                if (skillData.m_TarBuffData != null && m_Player != null && m_Player.m_Ability != null)
                {
                    NBuffInstance buffInst = m_Player.m_Ability.FindBuffInst(skillData.m_TarBuffData, false);
                    if (buffInst != null)
                    {
                        skillMecanim = buffInst.OnBuffNotify_SkillMecanim(skillData);
                    }
                }

                // Besides clearing other parameters and speed, the animation scale is reset to 1
                // before the skill parameter is set.
                AniState_Social(0);
                AniState_Damage(0);
                AniState_Speed(0.0f);
                SetAniSacle(1.0f);
                AniState_Skill(skillMecanim);

                if (skillMecanim == 0)
                {
                    Debug.Log("UpdateAi_Skill:: skillMecanim is 0.");
                    m_WaitForSkill = false;
                }
            }

            m_SetSyncPlay = true;
        }
    }

    /// <summary>
    /// Moves the unit to a set position, turns it to the set rotation, plays the sync path there if
    /// one is given, and then moves on to the next state.
    /// </summary>
    protected override void UpdateAi_Sync()
    {
        NAiStateInfo aiStateInfo = GetAiStateInfo();
        if (aiStateInfo == null)
        {
            Debug.Log("UpdateAi_Move::aiStateInfo is null");
            return;
        }

        // During a skill sync, the state waits while the cutscene neither loops nor can be
        // skipped. The exception is when skill_Idx is above 0 and the cutscene is no longer
        // playing. Once waiting ends, the social, damage and skill parameters are zeroed.
        if (IsSkillSync() == true)
        {
            bool wait = false;
            // SuperCam? 
            if (m_Player.m_CineHandle.IsLoopCine() == false &&
                m_Player.m_CineHandle.IsSkippable() == false)
            {
                wait = true;
            }

            // Skill Use??
            if (wait == true && AniState_Integer("skill_Idx") > 0)
            {
                if (m_Player.m_CineHandle.IsPlayCine() == false)
                {
                    wait = false;
                }
            }

            if (wait == true)
            {
                return;
            }

            AniState_Social(0);
            AniState_Damage(0);
            AniState_Skill(0);
        }

        // A unit that cannot move has its buff instances cleared and then flushed before movement
        // is tried.
        if (m_Player != null && m_Player.m_Ability != null &&
            m_Player.m_Ability.GetMoveEnableState() == false)
        {
            m_Player.m_Ability.ClearBuffInst(false);
            m_Player.m_Ability.FlushBuffInst();
        }


        // NavMove returning true uses up the move signal; if it fails, the signal stays set and
        // the move is retried next frame.
        if (aiStateInfo.m_MoveSignal == true)
        {
            if (NavMove(aiStateInfo.m_TarMovePos) == true)
            {
                aiStateInfo.m_MoveSignal = false;
            }
        }

        if (IsNavActive() == true && m_Player != null && m_Player.m_Ability != null)
        {
            NavSpeed(m_Player.m_Ability.GetTotalSpeedMax() * 0.01f);
        }

        ValidateNavigation();

        // Once navigation stops, a unit still more than 0.5 from the goal raises the signal again,
        // so stopping 0.7 away issues another NavMove. Within 0.5, or exactly on the goal, it
        // takes the stored rotation, plays any sync path and moves on.
        if (aiStateInfo.m_MoveSignal == false && IsNavActive() == false)
        {
            Vector3 toDir = m_Player.transform.position - aiStateInfo.m_TarMovePos;
            float toDist;
            if (toDir != Vector3.zero)
            {
                toDist = toDir.magnitude;
                if (toDist > 0.5f)
                {
                    aiStateInfo.m_MoveSignal = true;
                }
                else
                {
                    SetTargetRotation(aiStateInfo.m_TarMoveRot);

                    if (string.IsNullOrEmpty(aiStateInfo.m_SyncPath) != true)
                    {
                        SyncPlay(aiStateInfo.m_SyncPath);
                    }

                    DoNextAiState();
                }
            }
            else
            {
                SetTargetRotation(aiStateInfo.m_TarMoveRot);

                if (string.IsNullOrEmpty(aiStateInfo.m_SyncPath) != true)
                {
                    SyncPlay(aiStateInfo.m_SyncPath);
                }

                DoNextAiState();
            }
        }
    }

    /// <summary>
    /// Walks to the stored move position and moves to the next state once navigation stops within
    /// 0.5 of it. A stop farther away raises the move signal again, so the next frame re-issues
    /// NavMove.
    /// </summary>
    protected override void UpdateAi_Move()
    {
        NAiStateInfo aiStateInfo = GetAiStateInfo();
        if (aiStateInfo == null)
        {
            Debug.Log("UpdateAi_Move::aiStateInfo is null");
            return;
        }

        // A cutscene that cannot be skipped blocks movement completely, while a skippable one is
        // cancelled by zeroing the animation parameters.
        if (IsSkillSync() == true)
        {
            if (m_Player.m_CineHandle.IsSkippable() == false)
            {
                return;
            }

            // 캔슬시킴.
            AniState_Social(0);
            AniState_Damage(0);
            AniState_Skill(0);
        }

        if (m_Player != null && m_Player.m_Ability != null &&
            m_Player.m_Ability.GetMoveEnableState() == false)
        {
            return;
        }

        // Ultimate Skill View
        if (NGameManager.sm_GameManager &&
            NGameManager.sm_GameManager.IsUltimatePlaying())
        {
            aiStateInfo.m_MoveSignal = true;
            NavStop(true);
            return;
        }

        if (aiStateInfo.m_MoveSignal == true)
        {
            if (NavMove(aiStateInfo.m_TarMovePos) == true)
            {
                aiStateInfo.m_MoveSignal = false;
            }
        }

        if (IsNavActive() == true && m_Player != null && m_Player.m_Ability != null)
        {
            NavSpeed(m_Player.m_Ability.GetTotalSpeedMax() * 0.01f);
        }

        ValidateNavigation();

        if (aiStateInfo.m_MoveSignal == false && IsNavActive() == false)
        {
            Vector3 toDir = m_Player.transform.position - aiStateInfo.m_TarMovePos;
            float toDist;
            if (toDir != Vector3.zero)
            {
                toDist = toDir.magnitude;
                if (toDist > 0.5f)
                {
                    aiStateInfo.m_MoveSignal = true;
                }
                else
                {
                    DoNextAiState();
                }
            }
            else
            {
                DoNextAiState();
            }
        }
    }

    /// <summary>
    /// Holds position and only turns toward a target, using the same 0.2 s throttle as the idle
    /// state but without the buff-rotation check. OnAiNotify_OnHitDamage is what ends the hold.
    /// </summary>
    protected override void UpdateAi_Hold()
    {
        // 게임 시작.
        bool _enableState = false;
        if (NGameManager.sm_GameManager != null &&
            NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin &&
            m_Player != null &&
            m_Player.m_Ability != null &&
            m_Player.m_Ability.GetEnableState(NBuffType.None) == true)
        {
            _enableState = true;
        }

        if (_enableState == true)
        {
            m_AiProcTime += Time.deltaTime;
        }

        if (m_AiProcTime > 0.2f && IsSkillSync() == false)
        {
            m_AiProcTime = 0.0f;

            if (m_TargetList.Count == 0)
            {
                FindSkillApplyTarget(null, m_TargetList, m_Player.GetTeamFlag(), 1, 0.0f);
            }

            if (m_TargetList.Count > 0)
            {
                if (m_TargetList[0] != null)
                {
                    Vector3 toDir = m_TargetList[0].transform.position - transform.position;

                    if (NUtil.EqualVec(toDir, Vector3.zero, 0.01f) == false)
                    {
                        toDir.y = 0.0f;
                        toDir.Normalize();

                        if (NUtil.IsLookFace(transform.forward, toDir, 0.99f) == false)
                        {
                            Quaternion tarRot = Quaternion.LookRotation(toDir, Vector3.up);
                            SetTargetRotation(tarRot);
                        }
                    }
                }
                else
                {
                    m_TargetList.Clear();
                }
            }
        }

        if (m_CalcRot == true)
        {
            UpdateCalcRotation();
        }
    }

    /// <summary>
    /// Reports a queued action only while an ultimate skill sync is running.
    /// </summary>
    public override bool IsQueueAction()
    {
        if (IsUltimateSkillSync() == true)
        {
            return true;
        }

        return false;
    }

    public override bool ReserveSkill(NSkillData skillData,
        NPlayer tarObj, bool tarMove, Vector3 tarPos, Quaternion tarRot)
    {
        m_WaitForSkill = false;

        return base.ReserveSkill(skillData, tarObj, tarMove, tarPos, tarRot);
    }

    /// <summary>
    /// Decides whether this unit joins the game manager's turn queue now. Dead or buff-disabled
    /// units skip it. The first reserved skill whose priority is above None and above the active
    /// skill's priority is queued, and the method returns.
    /// </summary>
    public override void UpdateTurnQueueRegist()
    {
        if (m_Player && m_Player.m_Ability && m_Player.m_Ability.IsAlive() == false)
        {
            return;
        }

        if (m_Player && m_Player.m_Ability &&
            m_Player.m_Ability.GetEnableState(NBuffType.None) == false)
        {
            return;
        }

        foreach (var skillReserveInfo in m_SkillReserveInfoList)
        {
            if (skillReserveInfo.m_ReserveSkillData.m_SkillPriority == NSkillPriority.SkillPriority_None)
            {
                continue;
            }

            // A reservation must strictly outrank the active skill, so one of equal priority is
            // skipped.
            if (m_ActiveSkillData != null && m_ActiveSkillData.m_SkillPriority >= skillReserveInfo.m_ReserveSkillData.m_SkillPriority)
            {
                continue;
            }

            NGameManager.sm_GameManager.AddTurnQueue(m_Player, skillReserveInfo.m_ReserveSkillData);
            return;
        }

        // Base attacks are timed only in None or Attack state, with 5 seconds as the fallback
        // attack time. Time advances only after the battle has begun and while no tactical
        // selection is open. Example: 1.2 attack seconds at 0.02 per tick registers after 60
        // ticks, then restarts from 0.
        if (m_AiState == NAiState.AiState_None ||
            m_AiState == NAiState.AiState_Attack)
        {
            float atkSpeed = 5.0f;
            if (m_Player != null && m_Player.m_Ability != null)
            {
                atkSpeed = m_Player.m_Ability.GetTotalAttSecMax();
            }

            if (NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin &&
                NTacticalSystemGui.sm_Instance.TacticalMode == NTacticalSystemGui.NTacticalMode.Select_None)
            {
                m_TurnQueueProcTime += NUtil.GameDeltaTime();
            }

            if (m_TurnQueueProcTime >= atkSpeed)
            {
                m_TurnQueueProcTime = 0.0f;
                NGameManager.sm_GameManager.AddTurnQueue(m_Player, GetBaseSkill());
            }
        }
    }

    public override void OnAiNotify_OnHitDamage(int adDamage, int apDamage, NPlayer attPlayer, NSkillInstance skillInst)
    {
        // Only damage above zero, counting both parts, ends a hold: 0 + 3 wakes the unit into
        // None, while 0 + 0 leaves it holding.
        if ((adDamage + apDamage) > 0)
        {
            if (m_AiState == NAiState.AiState_Hold)
            {
                SetAiState_None();
            }
        }
    }

    public override void ThinkAi()
    {
    }

    /// <summary>
    /// Chooses the next basic action, queuing any existing reservation first. Otherwise a
    /// fatal-chance roll picks the card's critical skill or the next base skill in rotation. An
    /// enemy target is then kept or found, the skill is reserved on it, and the base skill is
    /// queued if the attack timer is already due.
    /// </summary>
    public override void SetReserveBaseSkill()
    {
        if (m_SkillReserveInfoList.Count > 0)
        {
            NGameManager.sm_GameManager.AddTurnQueue(m_Player, m_SkillReserveInfoList[0].m_ReserveSkillData);
            return;
        }

        // Attack
        NSkillData skillResultBase = null;

        float fatalChance = 0.0f;
        if (m_Player != null && m_Player.m_Ability != null)
        {
            fatalChance = m_Player.m_Ability.GetTotalFatalChanceMax();
        }

        // The fatal chance stat is scaled by 0.01, so a stat of 25 is passed to TestChance as
        // 0.25.
        if (NUtil.TestChance(fatalChance * 0.01f))
        {
            skillResultBase = m_Player.CardInst.m_CardData.m_CriticalSkillData;
        }
        else
        {
            // Clearing the active skill forces UpdateBaseSkill to pick the next base skill instead
            // of returning the current one.
            m_ActiveSkillData = null;
            skillResultBase = UpdateBaseSkill();
        }

        if (skillResultBase != null)
        {
            NPlayer mainTarget = null;
            if (m_TargetList.Count > 0)
            {
                // A list whose first entry is on this unit's team, or with no entry in the Enable
                // state, is discarded and searched again.
                if (m_Player.GetTeamFlag() == m_TargetList[0].GetTeamFlag())
                {
                    m_TargetList.Clear();
                }
                else
                {
                    bool bAlive = false;
                    for (int i = 0; i < m_TargetList.Count; i++)
                    {
                        if ((m_TargetList[i] != null) &&
                            (m_TargetList[i].m_PlayerState == NPlayerState.Enable))
                        {
                            bAlive = true;
                            break;
                        }
                    }

                    if (bAlive == false)
                    {
                        m_TargetList.Clear();
                    }
                }
            }

            if (m_TargetList.Count == 0)
            {
                FindSkillApplyTarget(skillResultBase, m_TargetList, m_Player.GetTeamFlag(), 1, 0.0f);
                if (m_TargetList.Count > 0)
                {
                    mainTarget = m_TargetList[0];
                }
            }
            else
            {
                mainTarget = m_TargetList[0];
            }

            if (mainTarget != null)
            {
                // The reservation aims at the main target's current position, with an identity
                // rotation and no move.
                ReserveSkill(skillResultBase, mainTarget, false, mainTarget.transform.position, Quaternion.identity);

                float atkSpeed = 5.0f;
                if (m_Player != null &&
                    m_Player.m_Ability != null)
                {
                    atkSpeed = m_Player.m_Ability.GetTotalAttSecMax();
                }

                if (m_TurnQueueProcTime >= atkSpeed)
                {
                    m_TurnQueueProcTime = 0.0f;
                    NGameManager.sm_GameManager.AddTurnQueue(m_Player, GetBaseSkill());
                }
            }
        }
    }

    /// <summary>
    /// Finds a stand spot near tarPlayer that other units do not crowd. The start is the agent's
    /// current destination if it is moving. Otherwise it is the point toward this unit at attack
    /// range minus 0.1 plus the target's radius. Both rotation directions are tested against other
    /// living units and their nav destinations, and the side with less total overlap wins.
    /// </summary>
    protected virtual Vector3 FindBestArrivedPosition(NPlayer tarPlayer, Vector3 tarPivot)
    {
        // 시계 방향, 반시계 방향으로 회전하며 가장 비빌 공간이 많은 포지션을 찾자.
        Vector3 retVec = tarPivot;
        Vector3 toDir = Vector3.zero;

        if (tarPlayer != null)
        {
            tarPivot = tarPlayer.transform.position;

            toDir = m_Player.transform.position - tarPivot;
            toDir.Normalize();

            if (IsNavActive() == true)
            {
                retVec = m_Navi.m_NavMeshAgent.destination;
            }
            else
            {
                // Example: an attack range of 2.0 and a target radius of 0.5 place the start 2.4
                // from the target, on the unit's side.
                retVec = toDir * (GetAttackRange() - 0.1f + tarPlayer.GetRadius()) + tarPivot;
            }
        }

        List<NPlayer> playerList = new List<NPlayer>();

        if (NDeckManager.sm_Instance != null)
        {
            for (int i = 0; i < NDeckManager.sm_Instance.m_PlayerList.Count; i++)
            {
                if (NDeckManager.sm_Instance.m_PlayerList[i].m_Death == false &&
                    NDeckManager.sm_Instance.m_PlayerList[i].m_Player != null &&
                    NDeckManager.sm_Instance.m_PlayerList[i].m_Player != m_Player)
                {
                    playerList.Add(NDeckManager.sm_Instance.m_PlayerList[i].m_Player);
                }
            }
        }

        if (NEnemyManager.sm_Instance != null)
        {
            for (int i = 0; i < NEnemyManager.sm_Instance.m_PlayerList.Count; i++)
            {
                if (NEnemyManager.sm_Instance.m_PlayerList[i].m_Death == false &&
                    NEnemyManager.sm_Instance.m_PlayerList[i].m_Player != null &&
                    NEnemyManager.sm_Instance.m_PlayerList[i].m_Player != m_Player)
                {
                    playerList.Add(NEnemyManager.sm_Instance.m_PlayerList[i].m_Player);
                }
            }
        }

        float clockDist = 0.0f;
        float cclockDist = 0.0f;

        Vector3 clockPos = Vector3.zero;
        Vector3 cclockPos = Vector3.zero;

        _GetCollionCount(playerList, true, tarPivot, retVec, ref clockDist, ref clockPos);
        _GetCollionCount(playerList, false, tarPivot, retVec, ref cclockDist, ref cclockPos);

        // If neither side found overlap, the start is kept; equal positive overlaps pick the
        // counterclockwise result.
        if (clockDist > 0.0f || cclockDist > 0.0f)
        {
            if (clockDist < cclockDist)
            {
                retVec = clockPos;
            }
            else
            {
                retVec = cclockPos;
            }
        }

        return retVec;
    }

    /// <summary>
    /// Tests up to three positions around tarPivot: stPos first, then stPos turned by one and two
    /// steps in the chosen direction. Each probe that overlaps a unit, or a moving unit's
    /// destination, adds that overlap depth to clockDist. The loop stops at the first free probe,
    /// and bestPos ends as the last probe tried, free or not.
    /// </summary>
    private void _GetCollionCount(List<NPlayer> playerList,
        bool clock, Vector3 tarPivot,
        Vector3 stPos, ref float clockDist, ref Vector3 bestPos)
    {
        clockDist = 0.0f;
        bestPos = stPos;

        float charRadius = 0.8f;
        float lengthFromPivot = charRadius + GetAttackRange();

        // The step angle is atan(0.8 / (0.8 + attack range)) in radians, the unit
        // Quaternion.EulerRotation takes. With an attack range of 2.4 it is atan(0.25), about
        // 0.245 rad or 14 degrees.
        float clockRot = Mathf.Atan(charRadius / lengthFromPivot);

        Vector3 dir = stPos - tarPivot;
        // A stPos within 0.1 of the pivot leaves bestPos at stPos with no overlap. Dividing by the
        // magnitude minus 0.1 and multiplying by the same value later keeps each turned probe at
        // the original distance.
        float dirDist = dir.magnitude - 0.1f;
        if (dirDist <= 0.0f)
        {
            return;
        }

        dir /= dirDist;

        int index = 0;
        int numOfTrial = 3;
        float rotSign = 1.0f;

        if (clock == false)
        {
            rotSign = -1.0f;
        }

        while (numOfTrial > 0)
        {
            Vector3 tryPos;
            if (index > 0)
            {
                tryPos = Quaternion.EulerRotation(0.0f, clockRot * index * rotSign, 0.0f) * dir;
                tryPos = tryPos * dirDist + tarPivot;
            }
            else
            {
                tryPos = stPos;
            }

            // Detection
            bool enableCollision = false;
            for (int i = 0; i < playerList.Count; i++)
            {
                Vector3 playerPos;
                float playerRadius;

                playerPos = playerList[i].transform.position;
                playerRadius = playerList[i].GetRadius();

                // Only the first unit found overlapping a probe adds to the total. The overlap is
                // its radius plus 0.8 minus the center distance, so radii 0.5 and 0.8 at 1.0 apart
                // add 0.3.
                if (NUtil.CheckCircleIntersect(playerPos, playerRadius, tryPos, charRadius) == true)
                {
                    enableCollision = true;
                    clockDist += playerRadius + charRadius - (playerPos - tryPos).magnitude;
                    break;
                }

                // A unit that is navigating is also checked at its destination, so a spot another
                // unit is walking to counts as taken.
                if (playerList[i].m_Ai.IsNavActive() == true)
                {
                    playerPos = playerList[i].m_Ai.m_Navi.m_NavMeshAgent.destination;
                    playerRadius = playerList[i].GetRadius();

                    if (NUtil.CheckCircleIntersect(playerPos, playerRadius, tryPos, charRadius) == true)
                    {
                        enableCollision = true;
                        clockDist += playerRadius + charRadius - (playerPos - tryPos).magnitude;
                        break;
                    }
                }
            }

            bestPos = tryPos;

            if (enableCollision == false)
            {
                break;
            }

            index++;
            numOfTrial--;
        }
    }
}
