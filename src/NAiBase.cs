/*
 * Per-character battle AI for a Unity player object. It runs a state machine (None, Move, Attack,
 * AttackMove, Hold, Skill, Sync, Mecanim), moves the character through a navigation helper, and
 * mirrors animation parameters onto every child Animator. It also checks whether a skill may be
 * cast, keeps a one-entry skill reservation, and picks targets for automatic skills. The
 * SetAiState_ methods write m_AiState and a per-state info record, and UpdateAi then dispatches
 * each tick to an overridable per-state handler that reads that record. Awake must run before any
 * state setter, because it allocates the per-state records. Animator calls made before InitAi has
 * gathered the animators are retried from a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static NConstantsCS;
using UnityEngine;
using UnityEngine.AI;
using CinemaDirector;

[RequireComponent(typeof(NPlayer))]
public class NAiBase : MonoBehaviour
{
    /// <summary>
    /// ReserveSkill assigns this from the shared static counter, so among all AI instances a larger
    /// value marks a more recent reservation.
    /// </summary>
    public int m_AiTacticalTicket; // ai를 제어한 날짜(generation)
    /// <summary>
    /// Indexed by (int)NAiState with one entry per state. The SetAiState_ methods fill the entry
    /// for their state, and the matching UpdateAi_ handler reads it back.
    /// </summary>
    protected NAiStateInfo[] m_AiStateInfoList; // ai state정보
    public NPlayer m_Player;
    public NNaviBase m_Navi;
    /// <summary>
    /// Filled by InitAi with every Animator under this object. The AniState_ setters write to each
    /// active one; a null or empty array makes them defer through a coroutine.
    /// </summary>
    [HideInInspector] public UnityEngine.Animator[] m_Animators;
    /// <summary>
    /// The state that UpdateAi dispatches on; only the SetAiState_ methods change it.
    /// </summary>
    protected NAiState m_AiState;
    /// <summary>
    /// Read only by DoNextAiState, which maps Hold and Move to their setters and anything else to
    /// None. SetAiState_Hold resets it to None.
    /// </summary>
    protected NAiState m_NextAiState;
    /// <summary>
    /// Start index for the scan in SelectBaseSkillData. BuildAi seeds it with a random value.
    /// </summary>
    [HideInInspector] public int m_LastBaseSkillIdx;
    /// <summary>
    /// The skill in use. The Attack, Skill and ImmediatelySkill paths set it, and every other state
    /// setter clears it. SkillPermission answers Reserve when asked about a skill with the same
    /// index while its cinematic is not playing.
    /// </summary>
    [HideInInspector] public NSkillData m_ActiveSkillData;
    /// <summary>
    /// Targets of the current action. The Attack and Skill setters rebuild it, and the AttackMove,
    /// Sync, Mecanim and Hold setters empty it.
    /// </summary>
    public List<NPlayer> m_TargetList;
    protected float m_AiProcTime;
    /// <summary>
    /// Short wait in seconds that keeps the probabilistic auto-skill rules in
    /// FindRationalSkillTarget from re-rolling every call. That method counts it down by game delta
    /// time and sets a random 0.3 to 1.5 second value after a failed chance roll.
    /// </summary>
    protected float m_RelationProcTime;
    /// <summary>
    /// Seconds the character has stood still while navigation is active. ValidateNavigation gives
    /// up on the route once this passes 0.5, and every state setter resets it to zero.
    /// </summary>
    protected float m_InvalidateNavTime;
    protected NPlayer m_TacticalTarget;//전술 타겟
    /// <summary>
    /// SetTargetRotation sets this and UpdateCalcRotation clears it on arrival. Every movement or
    /// skill state setter clears it as well, which drops any turn still in progress.
    /// </summary>
    protected bool m_CalcRot;
    protected Quaternion m_CalcRotation;
    /// <summary>
    /// Controllers captured on the first SetAnimatorController call, in animator order, so
    /// RecoverAnimatorController can put them back.
    /// </summary>
    protected List<RuntimeAnimatorController> m_AnimatorControllerList;

    /// <summary>
    /// While positive, UpdateAi only counts this down by Time.deltaTime and returns, so no state
    /// handler runs.
    /// </summary>
    protected float m_LockAiTime;
    protected bool m_LockUltimate;
    protected bool m_LockSkillAttack;
    /// <summary>
    /// Skill indices blocked individually, four slots created in Awake. IsLockSkill compares an
    /// active skill's m_SkillIndex against each slot.
    /// </summary>
    protected int[] m_LockSkillList;
    protected bool m_LockBaseAttack;
    protected bool m_LockControl;
    /// <summary>
    /// When set, NavMove refuses every destination and returns false.
    /// </summary>
    protected bool m_LockMove;

    /// <summary>
    /// Position seen on the previous ValidateNavigation call. A change of less than 0.01 from it
    /// counts as standing still.
    /// </summary>
    protected Vector3 m_LastMovePos = Vector3.zero;// 마지막으로 이동한 포스
    /// <summary>
    /// Destination used when DoNextAiState switches to the Move state.
    /// </summary>
    protected Vector3 m_NextMovePos = Vector3.zero;

    /// <summary>
    /// ReserveSkill empties this before adding, so that path keeps at most one entry. Index 0 is
    /// the entry consumed on a turn-queue action.
    /// </summary>
    protected List<NSkillReserveInfo> m_SkillReserveInfoList = new List<NSkillReserveInfo>();// 예약된 스킬

    // accessor
    public NAiState AiState { get { return m_AiState; } }
    public NAiState NextAiState { get { return m_NextAiState; } }
    public Vector3 NextMovePos { get { return m_NextMovePos; } set { m_NextMovePos = value; } }
    public NPlayer TacticalTarget { get { return m_TacticalTarget; } set { m_TacticalTarget = value; } }
    public List<NAiBase.NSkillReserveInfo> SkillReserveInfoList { get { return m_SkillReserveInfoList; } }
    public float LockAiTime { get { return m_LockAiTime; } set { this.m_LockAiTime = value; } }
    public bool LockUltimate { get { return m_LockUltimate; } set { this.m_LockUltimate = value; } }
    public bool LockSkillAttack { get { return m_LockSkillAttack; } set { this.m_LockSkillAttack = value; } }
    public void SetLockSkillList(int lockSkill)
    {
        if(m_LockSkillList != null)
        {
            for(int i = 0; i < m_LockSkillList.Length; i++)
            {
                if(m_LockSkillList[i] == 0)
                {
                    m_LockSkillList[i] = lockSkill;
                }
            }
        }
    }
    public bool LockBaseAttack { get { return m_LockBaseAttack; } set { this.m_LockBaseAttack = value; } }
    public bool LockControl { get { return m_LockControl; } set { this.m_LockControl = value; } }
    public bool LockMove { get { return m_LockMove; } set { this.m_LockMove = value; } }

    // Use this for initialization
    protected virtual void Awake()
    {
        // The array is sized by AiState_Max so every state value below it has a slot. Each slot is
        // allocated here so the setters can write fields without null checks.
        m_AiStateInfoList = new NAiStateInfo[(int)NAiState.AiState_Max];
        for(int i = 0; i < m_AiStateInfoList.Length; i++)
        {
            m_AiStateInfoList[i] = new NAiStateInfo();
        }
        // A list that already exists, for example one assigned in the inspector, is kept as it is.
        if(m_TargetList == null)
        {
            m_TargetList = new List<NPlayer>();
        }
        if(m_LockSkillList == null)
        {
            // Four zeroed slots.
            m_LockSkillList = new int[4];
        }
    }
    protected virtual void Start()
    {
        // Start runs after every Awake, so InitAi finds the animators of the complete hierarchy.
        InitAi();
    }
    /// <summary>
    /// Returns true in two cases. The first is an active skill of the card while all skill attacks
    /// are locked or its index sits in a lock slot. The second is the card's ultimate while the
    /// ultimate is locked. A null skill, or a skill that is neither active nor ultimate, is never
    /// locked here.
    /// </summary>
    public bool IsLockSkill(NSkillData skillData)
    {
        if (skillData == null)
        {
            return false;
        }

        if (IsActiveSkill(skillData))
        {
            // 모든 스킬잠금
            if (m_LockSkillAttack)
            {
                return true;
            }

            // 특정한 스킬에 잠금
            for(int i = 0; i < m_LockSkillList.Length; i++)
            {
                if(m_LockSkillList[i] == skillData.m_SkillIndex)
                {
                    return true;
                }
            }
        }
        if (IsUltimateSkill(skillData))
        {
            if (m_LockUltimate)
            {
                return true;
            }
        }

        return false;
    }

    public virtual void TurnUpdate()
    {
    }

    /// <summary>
    /// After reactivation, a character that was in Move gets its move signal raised again so the
    /// move handler reissues the destination. A character whose player is Disabled gets the death
    /// flag written again. m_Player must already be assigned, because OnEnable runs before Start.
    /// </summary>
    protected virtual void OnEnable()
    {
        if (m_AiState == NAiState.AiState_Move)
        {
            NAiStateInfo stateInfo = m_AiStateInfoList[(int)NAiState.AiState_Move];
            stateInfo.m_MoveSignal = true;
        }
        if(m_Player.m_PlayerState == NPlayerState.Disable)
        {
            AniState_Death(true);
        }
    }

    /// <summary>
    /// Seeds the base-skill start index from the card's base skill list, then gives the navigation
    /// helper its player.
    /// </summary>
    public virtual void BuildAi(NCardInstance cardInst)
    {
        if(cardInst != null && cardInst.m_CardData != null && cardInst.m_CardData.m_BaseSkillDatas != null)
        {
            m_LastBaseSkillIdx = UnityEngine.Random.Range(0, cardInst.m_CardData.m_BaseSkillDatas.Length -1);
        }
        if(m_Navi != null)
        {
            m_Navi.BuildAi(m_Player);
        }
    }

    #region TurnQueue
    public virtual void UpdateTurnQueueRegist()
    {
    }
    #endregion

    /// <summary>
    /// Returns null when Awake has not built the array yet, or when the state value is at or past
    /// the array length.
    /// </summary>
    public NAiStateInfo GetAiStateInfo(NAiState aiState)
    {
        if (this.m_AiStateInfoList != null && (int)aiState < this.m_AiStateInfoList.Length)
        {
            return this.m_AiStateInfoList[(int)aiState];
        }
        return null;
    }
    /// <summary>
    /// Same lookup as the overload above, keyed by the current state.
    /// </summary>
    public NAiStateInfo GetAiStateInfo()
    {
        if (this.m_AiStateInfoList != null && (int)this.m_AiState < this.m_AiStateInfoList.Length)
        {
            return this.m_AiStateInfoList[(int)this.m_AiState];
        }
        return null;
    }
    // 이동할 변경 state등록
    public virtual void SetAiState_Next(NAiState aiState)
    {
        // Only records the state; nothing changes until DoNextAiState runs, for example when
        // ValidateNavigation detects a stall.
        this.m_NextAiState = aiState;
    }
    public void SetTargetRotation(Quaternion rotDegree)
    {
        // UpdateCalcRotation then turns toward this rotation step by step until it reports
        // arrival.
        this.m_CalcRot = true;
        this.m_CalcRotation = rotDegree;
    }
    // 회전연산
    protected void UpdateCalcRotation()
    {
        // The fallback of 100 is used only without a navigation helper. Otherwise the agent's
        // angular speed keeps turning in step with pathing.
        float rotSpeed = 100.0f;
        if(m_Navi != null)
        {
            rotSpeed = m_Navi.GetAngularSpeed();
        }
        // GetClosekWiseFace supplies the direction factor for the step. For example, an angular
        // speed of 120 and a deltaTime of 0.02 give a step of 2.4 times that factor.
        float closkWise = NUtil.GetClosekWiseFace(this.transform.rotation, this.m_CalcRotation);
        // The turn is finished when RotateFaceUp returns true, and the flag is cleared so no
        // further steps are taken.
        if (NUtil.RotateFaceUp(this.transform, this.m_CalcRotation, rotSpeed * Time.deltaTime * closkWise))
        {
            this.m_CalcRot = false;
        }
    }

    // ai종류별 로직
    public virtual void UpdateAi()
    {
        // Runs even during an AI lock, so a tactical target that is no longer Enable is dropped
        // right away.
        if (m_TacticalTarget != null && m_TacticalTarget.m_PlayerState != NPlayerState.Enable) m_TacticalTarget = null;
        if (m_LockAiTime > 0)
        {
            // With a lock of 0.3 and a deltaTime of 0.1, the first three ticks only count down and
            // return.
            m_LockAiTime -= Time.deltaTime;
            return;
        }
        if (m_Player != null && m_Player.m_PlayerState != NPlayerState.Enable)
        {
            return;
        }

        // States without a case, including AiState_Max, do nothing this tick.
        switch (m_AiState)
        {
            case NAiState.AiState_None:
                UpdateAi_None();
                break;
            case NAiState.AiState_Move:
                UpdateAi_Move();
                break;
            case NAiState.AiState_Attack:
                UpdateAi_Attack();
                break;
            case NAiState.AiState_AttackMove:
                UpdateAi_AttackMove();
                break;
            case NAiState.AiState_Hold:
                UpdateAi_Hold();
                break;
            case NAiState.AiState_Skill:
                UpdateAi_Skill();
                break;
            case NAiState.AiState_Sync:
                UpdateAi_Sync();
                break;
            case NAiState.AiState_Mecanim:
                UpdateAi_Mecanim();
                break;
        }
    }
    /// <summary>
    /// The empty handlers are hooks for derived AIs; only Sync and Mecanim have base behaviour.
    /// </summary>
    protected virtual void UpdateAi_None() { }
    protected virtual void UpdateAi_Move() { }
    protected virtual void UpdateAi_Attack() { }
    protected virtual void UpdateAi_AttackMove() { }
    protected virtual void UpdateAi_Hold() { }
    protected virtual void UpdateAi_Skill() { }
    /// <summary>
    /// Runs in two phases. While the move signal is up, it waits until no skill is syncing, issues
    /// NavMove once and lowers the signal whatever NavMove returned. After that, every tick it sets
    /// the agent speed, and once navigation is no longer active it stops, snaps to the stored
    /// rotation, plays the cinematic at m_SyncPath and returns to None.
    /// </summary>
    protected virtual void UpdateAi_Sync()
    {
        NAiStateInfo stateInfo = m_AiStateInfoList[(int)NAiState.AiState_Sync];

        if (stateInfo.m_MoveSignal)
        {            
            if (IsSkillSync() == false)
            {
                NavMove(stateInfo.m_TarMovePos);
                stateInfo.m_MoveSignal = false;
            }
        }
        else
        {
            // speed 설정
            if (m_Player != null && m_Player.m_Ability != null)
            {
                // The ability speed value is scaled by 0.01, so a total speed max of 350 becomes
                // an agent speed of 3.5.
                NavSpeed(m_Player.m_Ability.GetTotalSpeedMax(null) * 0.01f);
            }

            // An inactive agent after the move was issued is treated as arrival at m_TarMovePos.
            if (stateInfo.m_MoveSignal == false && IsNavActive() == false)
            {
                if (m_Navi)
                    m_Navi.Stop();
                m_Player.transform.rotation = stateInfo.m_TarMoveRot;
                SyncPlay(stateInfo.m_SyncPath);
                SetAiState_None();
            }
        }
    }

    /// <summary>
    /// Works like UpdateAi_Sync, with two differences. The move signal is lowered only once the
    /// agent is actually navigating, so a refused NavMove is retried next tick. On arrival it
    /// writes m_MecanimInt to the animator integer whose name is stored in m_SyncPath, instead of
    /// playing a cinematic.
    /// </summary>
    public virtual void UpdateAi_Mecanim()
    {
        NAiStateInfo stateInfo = m_AiStateInfoList[(int)NAiState.AiState_Mecanim];

        if (stateInfo.m_MoveSignal)
        {
            if (IsSkillSync() == false)
            {
                NavMove(stateInfo.m_TarMovePos);

                if (IsNavActive())
                {
                    stateInfo.m_MoveSignal = false;
                }
            }
        }
        else
        {
            // speed 설정
            if (m_Player != null && m_Player.m_Ability != null)
            {
                NavSpeed(m_Player.m_Ability.GetTotalSpeedMax(null) * 0.01f);
            }

            if (stateInfo.m_MoveSignal == false && IsNavActive() == false)
            {
                NavStop();

                m_Player.transform.rotation = stateInfo.m_TarMoveRot;
                AniState_Integer(stateInfo.m_SyncPath, stateInfo.m_MecanimInt);
                SetAiState_None();
            }
        }
    }


    public virtual void InitAi()
    {
        // Sets the current position as the baseline for the stall test in ValidateNavigation.
        m_LastMovePos = this.transform.position;
        m_InvalidateNavTime = 0.0f;
        // 동기화를 위해 불키고 cull기능 끄기
        m_Animators = this.GetComponentsInChildren<Animator>();
        // AlwaysAnimate keeps the animators evaluating while off screen, so parameter changes take
        // effect even when the character is not rendered.
        SetAnimationCullMode(AnimatorCullingMode.AlwaysAnimate);

    }
    public void SyncPlay(string syncPath)
    {
        // Does nothing without a player or a cinematic handle.
        if (this.m_Player != null && this.m_Player.m_CineHandle != null)
        {
            this.m_Player.m_CineHandle.PlayCine(syncPath, Vector3.one, 1.0f, true, false);
        }
    }
    /// <summary>
    /// Stops any running cinematic, clears skill_Idx and forces the idle state on layer 0 from its
    /// start.
    /// </summary>
    public void SyncStop()
    {
        if (this.m_Player != null)
        {
            if (this.m_Player.m_CineHandle != null)
            {
                this.m_Player.m_CineHandle.StopCine();
            }
            AniState_Skill(0);
            PlayAniState("idle", 0, 0.0f);
        }
    }
    public bool NavMove(Vector3 tarPos)
    {
        // Refuses the move, in this order, when movement is locked, the player is missing or not
        // Enable, or the ability forbids moving. m_Player.m_Ability must be set, because it is
        // read without a null check.
        if (m_LockMove) return false;
        if (this.m_Player == null || m_Player.m_PlayerState != NPlayerState.Enable) return false;
        if (m_Player.m_Ability.GetMoveEnableState() == false)
            return false;
        if(m_Navi != null)
            return m_Navi.SetDestination(tarPos);

        return false;
    }
    /// <summary>
    /// Waits one fixed-update step before stopping, so the stop comes after physics has run for the
    /// current step.
    /// </summary>
    public IEnumerator NavStopCo(bool updateFlag = true)
    {
        yield return new WaitForFixedUpdate();
        this.NavStop(updateFlag);
        yield break;
    }
    public void NavPosition(Vector3 pos)
    {
        if (m_Navi != null)
            m_Navi.NavPosition(pos);
    }
    /// <summary>
    /// The speed parameter is zeroed only when updateFlag is true and a navigation helper exists,
    /// which lets callers halt the agent without touching the run animation.
    /// </summary>
    public void NavStop(bool updateFlag = true)
    {
        if (m_Navi != null)
        {
            m_Navi.Stop();
            if (updateFlag)
            {
                AniState_Speed(0f);
            }
        }
    }
    /// <summary>
    /// Sets the agent speed, then scales the animation so the stride matches. The rate is speed
    /// divided by a reference speed, clamped to 0.1 through 2.0.
    /// </summary>
    public void NavSpeed(float speed)
    {
        if (m_Navi != null)
        {
            m_Navi.SetSpeed(speed);
        }
        float sacle = 4.0f; // 4미터가 1인 기준
        if (m_Player.m_Ability != null)
        {
            // For example, GetSpeedMax 350 gives a reference of 3.5. A speed of 3.5 then plays at
            // rate 1.0, a speed of 9 is clamped to 2.0, and a speed of 0 is raised to 0.1.
            sacle = m_Player.m_Ability.GetSpeedMax() * 0.01f;
        }
        float aniScle = Mathf.Clamp(speed / sacle, 0.1f, 2.0f);
        // Goes through m_Player.m_Ai rather than this, so the AI component registered on the
        // player receives the speed parameter and animator rate.
        m_Player.m_Ai.AniState_Speed(aniScle);
        m_Player.m_Ai.SetAniSacle(aniScle);
    }
    public bool IsNavActive()
    {
        if (m_Navi != null)
        {
            return m_Navi.IsNavActive();
        }
        return false;
    }

    /// <summary>
    /// Stall detector for the current route. It runs only in the BattleBegin game state, or when
    /// there is no game manager, and only while navigation is active with a nonzero speed. After
    /// more than 0.5 seconds without movement it stops the agent and falls through to
    /// DoNextAiState.
    /// </summary>
    public void ValidateNavigation()
    {
        if (NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_GameState != NGameState.NGameState_BattleBegin)
        {
            return;
        }
        if (!IsNavActive() || m_Player.m_Ability.GetTotalSpeedMax(null) == 0)
        {
            return;
        }

        Vector3 diff = m_LastMovePos - this.transform.position;
        // A move under 0.01 counts as still. At 0.1 seconds per call, six still calls pass the 0.5
        // second limit, and any real movement resets the count.
        if (NUtil.EqualVec(diff, Vector3.zero, 0.01f))
        {
            m_InvalidateNavTime += NUtil.GameDeltaTime();
        }
        else
        {
            m_InvalidateNavTime = 0.0f;
        }
        if (m_InvalidateNavTime > 0.5f)
        {
            m_InvalidateNavTime = 0.0f;
            NavStop();
            DoNextAiState();
        }
        // Updated on every pass that gets this far, so each test compares against the previous
        // call.
        m_LastMovePos = this.transform.position;
    }
    /// <summary>
    /// Deferred retry: waits a fixed step, regathers animators and replays the state. If none are
    /// found yet, PlayAniState schedules another retry.
    /// </summary>
    private IEnumerator PlayAniStateCo(string stateName, int layer = 0, float normal = 0.0f)
    {
        yield return new WaitForFixedUpdate();
        InitAi();
        this.PlayAniState(stateName, layer, normal);
        yield return null;
    }
    /// <summary>
    /// True as soon as any active animator is in the state named ultimate on layer 0; inactive or
    /// null animators are skipped.
    /// </summary>
    public bool IsUltimateAniState()
    {
        foreach (Animator animator in m_Animators)
        {
            if (animator == null || animator.isActiveAndEnabled == false)
            {
                continue;
            }
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("ultimate"))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Same test as IsUltimateAniState, for the state named idle.
    /// </summary>
    public bool IsIdleAniState()
    {
        foreach (Animator animator in m_Animators)
        {
            if (animator == null || animator.isActiveAndEnabled == false)
            {
                continue;
            }
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("idle"))
            {
                return true;
            }
        }
        return false;
    }
    public void PlayAniState(string stateName, int layer = 0, float normal = 0.0f)
    {
        // No animators gathered yet, so the call is deferred rather than lost.
        if(m_Animators == null || m_Animators.Length == 0)
        {
            StartCoroutine(PlayAniStateCo(stateName, layer, normal));
            return;
        }

        foreach (Animator animator in m_Animators)
        {
            if (animator == null || animator.isActiveAndEnabled == false)
            {
                continue;
            }
            // Every active animator gets the same layer and normalized start time, which keeps
            // multi-part rigs in step.
            animator.Play(stateName, layer, normal);
        }
    }
    /// <summary>
    /// Restores the captured controllers only when their count equals the animator count, pairing
    /// them by index. With any other count nothing is restored.
    /// </summary>
    public void RecoverAnimatorController()
    {
        if (m_AnimatorControllerList.Count == m_Animators.Length)
        {
            for (int i = 0; i < m_Animators.Length; i++)
            {
                m_Animators[i].runtimeAnimatorController = m_AnimatorControllerList[i];
                m_Animators[i].playbackTime = 0;
            }
        }

    }
    /// <summary>
    /// Swaps every active animator to aniCont and rewinds playback. The original controllers are
    /// recorded only when the list is empty, so after repeated swaps RecoverAnimatorController
    /// still returns to the very first ones.
    /// </summary>
    public void SetAnimatorController(RuntimeAnimatorController aniCont)
    {
        if (m_Animators == null || m_Animators.Length == 0)
        {
            StartCoroutine(SetAnimatorControllerCo(aniCont));
            return;
        }

        if (this.m_AnimatorControllerList == null)
        {
            this.m_AnimatorControllerList = new List<RuntimeAnimatorController>();
        }
        if (this.m_AnimatorControllerList.Count == 0)
        {
            // Inactive animators are not captured, so the list can come out shorter than
            // m_Animators.
            foreach (Animator animator in m_Animators)
            {
                if (animator == null || animator.isActiveAndEnabled == false)
                {
                    continue;
                }
                m_AnimatorControllerList.Add(animator.runtimeAnimatorController);
            }
        }

        foreach (Animator animator in m_Animators)
        {
            if (animator == null || animator.isActiveAndEnabled == false)
            {
                continue;
            }

            animator.runtimeAnimatorController = aniCont;
            animator.playbackTime = 0;
        }
    }
    /// <summary>
    /// Same deferred retry pattern as PlayAniStateCo, for a controller swap.
    /// </summary>
    private IEnumerator SetAnimatorControllerCo(RuntimeAnimatorController aniCont)
    {
        yield return new WaitForFixedUpdate();
        InitAi();
        this.SetAnimatorController(aniCont);
        yield return null;
    }
    public void AniState_Stand(int state)
    {
        AniState_Integer("stand", state);
    }
    public void AniState_Speed(float state)
    {
        AniState_Float("speed", state);
    }
    public void AniState_Death(bool state)
    {
        AniState_Bool("death", state);
    }
    /// <summary>
    /// A positive index is written only when the card data confirms the mecanim exists; an unknown
    /// index leaves skill_Idx as it was. Zero is always written, and that resets the skill
    /// animation.
    /// </summary>
    public void AniState_Skill(int state)
    {
        if (state > 0 && m_Player != null && m_Player.CardInst != null && m_Player.CardInst.CardData != null)
        {
            if (!m_Player.CardInst.CardData.ExistMecanim(state))
            {
                return;
            }
        }

        AniState_Integer("skill_Idx", state);
    }
    public void AniState_Damage(int state)
    {
        AniState_Integer("damage_Idx", state);
    }
    public void AniState_Social(int state)
    {
        AniState_Integer("social_Idx", state);
    }
    /// <summary>
    /// The stun is driven through damage_Idx, where 2 shows the stun and 0 clears it.
    /// </summary>
    public void AniState_Stun(bool stun)
    {
        if (stun)
        {
            AniState_Integer("damage_Idx", 2);
        }
        else
        {
            AniState_Integer("damage_Idx", 0);
        }
    }
    /// <summary>
    /// The coroutines below share one pattern: wait a fixed step, run InitAi to regather animators,
    /// then repeat the original call, which defers again if there are still none.
    /// </summary>
    private IEnumerator AniState_BoolCo(string stateName, bool state)
    {
        yield return new WaitForFixedUpdate();
        InitAi();
        this.AniState_Bool(stateName, state);
        yield return null;
    }
    private IEnumerator AniState_FloatCo(string stateName, float state)
    {
        yield return new WaitForFixedUpdate();
        InitAi();
        this.AniState_Float(stateName, state);
        yield return null;
    }
    private IEnumerator AniState_IntegerCo(string stateName, int state)
    {
        yield return new WaitForFixedUpdate();
        InitAi();
        this.AniState_Integer(stateName, state);
        yield return null;
    }
    /// <summary>
    /// Writes the integer to every active animator. With no animators it defers, but only while
    /// this component is active and enabled, because a coroutine cannot be started on an inactive
    /// object.
    /// </summary>
    public void AniState_Integer(string stateName, int state)
    {
        if(m_Animators == null || m_Animators.Length == 0)
        {
            if(this.isActiveAndEnabled)
            {
                StartCoroutine(AniState_IntegerCo(stateName, state));
            }
            return;
        }

        foreach (Animator animator in m_Animators)
        {
            if (animator == null || animator.isActiveAndEnabled == false)
            {
                continue;
            }
            animator.SetInteger(stateName, state);
        }

    }
    /// <summary>
    /// Returns the first nonzero value among active animators, so one animator that already
    /// switched is enough. Returns 0 when the object is inactive, the array is null, or all values
    /// are zero.
    /// </summary>
    public int AniState_Integer(string stateName)
    {
        if (this.gameObject.activeSelf == false || m_Animators == null)
        {
            return 0;
        }

        int rtn = 0;
        foreach (Animator animator in m_Animators)
        {
            if (animator == null || animator.isActiveAndEnabled == false)
            {
                continue;
            }
            rtn = animator.GetInteger(stateName);
            if(rtn != 0)
            {
                break;
            }
        }
        return rtn;
    }
    /// <summary>
    /// Unlike the integer setter, this defers without checking whether the component is active.
    /// </summary>
    public void AniState_Bool(string stateName, bool state)
    {
        if(m_Animators == null || m_Animators.Length == 0)
        {
            StartCoroutine(AniState_BoolCo(stateName, state));
            return;
        }

        foreach (Animator animator in m_Animators)
        {
            if (animator == null || animator.isActiveAndEnabled == false)
            {
                continue;
            }
            animator.SetBool(stateName, state);
        }

    }
    public void AniState_Float(string stateName, float state)
    {
        if(m_Animators == null || m_Animators.Length == 0)
        {
            StartCoroutine(AniState_FloatCo(stateName, state));
            return;
        }
        foreach (Animator animator in m_Animators)
        {
            if (animator == null || animator.isActiveAndEnabled == false)
            {
                continue;
            }
            animator.SetFloat(stateName, state);
        }

    }
    /// <summary>
    /// Returns the value of the first active animator only, or 0 when none is active or the object
    /// is inactive.
    /// </summary>
    public float AniState_Float(string stateName)
    {
        if (this.gameObject.activeSelf == false || m_Animators == null)
        {
            return 0.0f;
        }

        float rtn = 0.0f;
        foreach (Animator animator in m_Animators)
        {
            if (animator == null || animator.isActiveAndEnabled == false)
            {
                continue;
            }
            rtn = animator.GetFloat(stateName);
            break;
        }
        return rtn;
    }
    /// <summary>
    /// Returns the value of the first active animator only, or false when none is active or the
    /// object is inactive.
    /// </summary>
    public bool AniState_Bool(string stateName)
    {
        if (this.gameObject.activeSelf == false || m_Animators == null)
        {
            return false;
        }

        bool rtn = false;
        foreach (Animator animator in m_Animators)
        {
            if (animator == null || animator.isActiveAndEnabled == false)
            {
                continue;
            }
            rtn = animator.GetBool(stateName);
            break;
        }
        return rtn;
    }
    /// <summary>
    /// Negative rates are raised to 0, which freezes the animation. Inactive animators keep their
    /// old speed.
    /// </summary>
    public void SetAniSacle(float aniScale)
    {
        if (m_Animators == null)
        {
            return;
        }
        if (aniScale < 0.0f) aniScale = 0.0f;

        foreach (Animator animator in m_Animators)
        {
            if (animator == null || animator.isActiveAndEnabled == false)
            {
                continue;
            }
            animator.speed = aniScale;
        }
    }
    /// <summary>
    /// Returns the speed of the first active animator, or 1 when there is none.
    /// </summary>
    public float GetAniSacle()
    {
        if (m_Animators == null)
        {
            return 1.0f;
        }

        foreach (Animator animator in m_Animators)
        {
            if (animator == null || animator.isActiveAndEnabled == false)
            {
                continue;
            }
            return animator.speed;
        }
        return 1.0f;
    }

    // 기본 상태로 만든다.
    // 내비게이션 중지, 스킬 초기화
    // mecanim 파라미터 초기화
    public virtual bool SetAiState_None()
    {
        // The target list and the animator integer parameters are left as they are; only the
        // navigation speed parameter is reset, through NavStop. The method always returns true.
        this.m_AiState = NAiState.AiState_None;
        this.NavStop();
        m_ActiveSkillData = null;
        this.m_AiProcTime = 0f;
        this.SetAniSacle(1.0f);
        m_InvalidateNavTime = 0.0f;
        return true;
    }
    /// <summary>
    /// Only Hold and Move have their own transitions; Attack, Skill and every other value fall back
    /// to None. m_NextAiState itself is cleared only by the Hold setter.
    /// </summary>
    public virtual void DoNextAiState()
    {
        switch (m_NextAiState)
        {
            case NAiState.AiState_Hold:
                SetAiState_Hold();
                break;
            case NAiState.AiState_Move:
                SetAiState_Move(NextMovePos);
                break;
            default:
            case NAiState.AiState_None:
                SetAiState_None();
                break;
        }
    }
    /// <summary>
    /// Enters the attack state. A non-empty tarObjList replaces the targets, with null entries
    /// dropped; a null or empty one keeps the previous targets. A tactical target overrides both:
    /// with [A, null, B] passed and tactical target T set, the list ends as [T]. The move signal is
    /// raised for the attack handler. Always returns true.
    /// </summary>
    public virtual bool SetAiState_Attack(NSkillData skillData, List<NPlayer> tarObjList)
    {
        NAiStateInfo stateInfo = m_AiStateInfoList[(int)NAiState.AiState_Attack];
        this.m_AiState = NAiState.AiState_Attack;
        this.m_ActiveSkillData = skillData;
        if (tarObjList != null && tarObjList.Count > 0)
        {
            this.m_TargetList.Clear();
            foreach (NPlayer player in tarObjList)
            {
                if (player != null)
                {
                    this.m_TargetList.Add(player);
                }
            }
        }
        if (m_TacticalTarget != null)
        {
            m_TargetList.Clear();
            m_TargetList.Add(m_TacticalTarget);
        }
        stateInfo.m_MoveSignal = true;
        m_CalcRot = false;
        this.SetAniSacle(1.0f);
        m_InvalidateNavTime = 0.0f;
        return true;
    }
    //AI가 Position으로 움직인다. 스킬없이 이동만 한다.
    public virtual bool SetAiState_AttackMove(Vector3 tarPos)
    {
        NAiStateInfo stateInfo = m_AiStateInfoList[(int)NAiState.AiState_AttackMove];
        this.m_AiState = NAiState.AiState_AttackMove;
        m_ActiveSkillData = null;
        m_TargetList.Clear();
        stateInfo.m_MoveSignal = true;
        stateInfo.m_TarMovePos = tarPos;
        m_CalcRot = false;
        this.SetAniSacle(1.0f);
        m_InvalidateNavTime = 0.0f;
        return true;
    }
    //AI가 Position으로 움직인다. 스킬없이 이동만 한다.
    public virtual bool SetAiState_Move(Vector3 tarPos)
    {
        NAiStateInfo stateInfo = m_AiStateInfoList[(int)NAiState.AiState_Move];
        this.m_AiState = NAiState.AiState_Move;
        m_ActiveSkillData = null;
        stateInfo.m_MoveSignal = true;
        stateInfo.m_TarMovePos = tarPos;
        m_CalcRot = false;
        this.SetAniSacle(1.0f);
        m_InvalidateNavTime = 0.0f;
        return true;
    }
    //위치값과 회전값을 지정해서 스킬을 자동으로 쓴다.
    public virtual bool SetAiState_Sync(Vector3 tarPos, Quaternion tarRot, String syncPath)
    {
        NAiStateInfo stateInfo = m_AiStateInfoList[(int)NAiState.AiState_Sync];
        this.m_AiState = NAiState.AiState_Sync;
        m_ActiveSkillData = null;
        this.m_TargetList.Clear();
        stateInfo.m_MoveSignal = true;
        stateInfo.m_TarMovePos = tarPos;
        stateInfo.m_TarMoveRot = tarRot;
        stateInfo.m_SyncPath = syncPath;
        m_CalcRot = false;
        this.SetAniSacle(1.0f);
        m_InvalidateNavTime = 0.0f;
        return true;
    }
    //위치값과 회전값을 지정해서 스킬을 자동으로 쓴다.
    public virtual bool SetAiState_Mecanim(Vector3 tarPos, Quaternion tarRot, string paramName, int intValue)
    {
        NAiStateInfo stateInfo = m_AiStateInfoList[(int)NAiState.AiState_Mecanim];
        this.m_AiState = NAiState.AiState_Mecanim;
        m_ActiveSkillData = null;
        this.m_TargetList.Clear();
        stateInfo.m_MoveSignal = true;
        stateInfo.m_TarMovePos = tarPos;
        stateInfo.m_TarMoveRot = tarRot;
        stateInfo.m_SyncPath = paramName;
        stateInfo.m_MecanimInt = intValue;
        m_CalcRot = false;
        this.SetAniSacle(1.0f);
        m_InvalidateNavTime = 0.0f;
        return true;
    }
    /// <summary>
    /// Stops navigation, clears the skill and targets, and also resets the queued next state, so a
    /// later DoNextAiState goes to None. Always returns true.
    /// </summary>
    public virtual bool SetAiState_Hold()
    {
        m_AiState = NAiState.AiState_Hold;
        m_NextAiState = NAiState.AiState_None;
        NavStop();
        m_ActiveSkillData = null;
        m_TargetList.Clear();
        m_CalcRot = false;
        SetAniSacle(1.0f);
        m_InvalidateNavTime = 0.0f;
        return true;
    }
    // 현재 스킬을 강제로 사용(예약 무시)
    public virtual NSkillPermission SetAiState_ImmediatelySkill(NSkillData skillData, List<NPlayer> tarObjList)
    {
        NSkillPermission rtn = SkillPermission(skillData);
        if (rtn != NSkillPermission.SkillPermission_Success)
        {
            OnSkill(rtn, skillData);
            return rtn;
        }
        // 프로시저
        m_ActiveSkillData = skillData;
        if (m_ActiveSkillData == null)
        {
            return NSkillPermission.SkillPermission_Fail;
        }
        if (tarObjList != null)
        {
            m_TargetList.Clear();
            foreach (NPlayer player in tarObjList)
            {
                m_TargetList.Add(player);
            }
        }
        else
        {
            // 타겟 설졍
            FindSkillApplyTarget(m_ActiveSkillData, this.m_Player.m_Ai.m_TargetList, m_Player.GetTeamFlag());
        }
        OnSkill(rtn, skillData);
        AniState_Skill(m_ActiveSkillData.GetMecanim(0));
        return NSkillPermission.SkillPermission_Success;
    }
    //AI가 스킬을 사용한다.
    public virtual NSkillPermission SetAiState_Skill(NSkillData skillData, List<NPlayer> tarObjList, bool tarMove, Vector3 tarPos, Quaternion tarRot)
    {
        NAiStateInfo stateInfo = m_AiStateInfoList[(int)NAiState.AiState_Skill];
        NSkillPermission rtn = SkillPermission(skillData);
        if (rtn != NSkillPermission.SkillPermission_Success)
        {
            OnSkill(rtn, skillData);
            return rtn;
        }
        this.m_AiState = NAiState.AiState_Skill;
        this.m_ActiveSkillData = skillData;
        this.m_CalcRot = false;
        // The stored flag is inverted: tarMove true leaves the move signal lowered, and false
        // raises it.
        stateInfo.m_MoveSignal = !tarMove;
        stateInfo.m_TarMovePos = tarPos;
        stateInfo.m_TarMoveRot = tarRot;
        this.m_TargetList.Clear();
        if (tarObjList != null && tarObjList.Count > 0)
        {
            this.m_TargetList.Clear();
            foreach (NPlayer player in tarObjList)
            {
                this.m_TargetList.Add(player);
            }
        }
        // 스킬 싱크중이라면 중지시키고 sync시킨다.
        if (IsSkillSync())
        {
            StopSkillSync();
        }
        return NSkillPermission.SkillPermission_Success;
    }
    public virtual void OnPostSkill(NSkillData skillData)
    {
    }
    /// <summary>
    /// The base only acts on Success, and only when skill_Idx already equals the skill's
    /// m_Mecanim0. In that case it charges mana (floored at 0), takes any HP cost as Spend damage,
    /// and tells the skill inventory the skill was used.
    /// </summary>
    public virtual void OnSkill(NSkillPermission rtn, NSkillData skillData, Cutscene cutScene = null)
    {
        switch (rtn)
        {
            case NSkillPermission.SkillPermission_Success:
                {
                    if (skillData != null)
                    {
                        if (AniState_Integer("skill_Idx") == skillData.m_Mecanim0)
                        {
                            m_Player.m_Ability.Mana -= m_Player.m_Ability.GetSpendMana(skillData);
                            if (m_Player.m_Ability.Mana < 0) m_Player.m_Ability.Mana = 0;
                            int spendHp = m_Player.m_Ability.GetSpendHp(skillData);
                            if (spendHp > 0)
                            {
                                // The HP cost never kills. With 50 HP, a cost of 30 deals 30,
                                // while a cost of 80 deals 49 and leaves 1.
                                if (spendHp < m_Player.m_Ability.Hp)
                                {
                                    m_Player.TakeDamage(NVitalDealType.Spend, spendHp, 0, false, null, null);
                                }
                                else
                                {
                                    m_Player.TakeDamage(NVitalDealType.Spend, (int)m_Player.m_Ability.Hp - 1, 0, false, null, null);
                                }
                            }
                            m_Player.m_SkillInven.OnSkill(skillData);
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Also covers inactive animators, unlike the parameter setters; nulls are skipped, and
    /// animators already in the mode are left alone.
    /// </summary>
    public void SetAnimationCullMode(AnimatorCullingMode cullMode)
    {
        if (m_Animators == null)
        {
            return;
        }
        for (int i = 0; i < m_Animators.Length; i++)
        {
            if (m_Animators[i] != null && m_Animators[i].cullingMode != cullMode)
            {
                m_Animators[i].cullingMode = cullMode;
            }
        }
    }
    #region 스킬 예약 
    // 현재 스킬을 예약된 스킬로 교체
    public virtual NSkillPermission ExcuteReserveSkill(List<NPlayer> tarObjList)
    {
        // 예약스킬 없음
        if (m_SkillReserveInfoList.Count == 0)
        {
            return NSkillPermission.SkillPermission_Fail;
        }
        NSkillPermission rtn = NSkillPermission.SkillPermission_Success;

        // 예약된 스킬 설정
        NSkillReserveInfo skillReServeInfo = m_SkillReserveInfoList[0];
        rtn = SkillPermission(skillReServeInfo.m_ReserveSkillData);
        if (rtn == NSkillPermission.SkillPermission_State)
        {
            return rtn;
        }
        m_SkillReserveInfoList.RemoveAt(0);
        if (skillReServeInfo != null)
            rtn = SetAiState_Skill(skillReServeInfo.m_ReserveSkillData, tarObjList, skillReServeInfo.m_TarMove, skillReServeInfo.m_TarPos, skillReServeInfo.m_TarRot);
        return rtn;
    }
    // 스킬 예약
    public virtual bool ReserveSkill(NSkillData skillData, NPlayer tarObj, bool tarMove, Vector3 tarPos, Quaternion tarRot)
    {
        if (skillData == null)
        {
            return false;
        }
        // 복수예약 제거
        if (m_SkillReserveInfoList.Count > 0)
        {
            m_SkillReserveInfoList.Clear();
        }
        // 예약 정보 만들기
        NSkillReserveInfo skillReserveInfo = new NSkillReserveInfo();

        skillReserveInfo.m_ReserveSkillData = skillData;
        skillReserveInfo.ReserveTargetObj = tarObj;
        skillReserveInfo.m_TarMove = tarMove;
        skillReserveInfo.m_TarPos = tarPos;
        skillReserveInfo.m_TarRot = tarRot;
        m_SkillReserveInfoList.Add(skillReserveInfo);
        this.m_AiTacticalTicket = ++sm_AiTacticalTicket;
        return true;
    }

    // 예약 스킬 취소
    public virtual void ReserveCancel(NSkillData skillData)
    {
        if (skillData == null)
        {
            return;
        }
        // Entries are matched by reference. The break right after Remove is required, because
        // continuing a foreach over a modified List throws.
        foreach (NSkillReserveInfo reserve in m_SkillReserveInfoList)
        {
            if (reserve.m_ReserveSkillData == skillData)
            {
                m_SkillReserveInfoList.Remove(reserve);
                break;
            }
        }
    }

    // 예약 취소
    public virtual void ReserveCancel()
    {
        // 예약 취소
        m_SkillReserveInfoList.Clear();
    }

    // 해당 스킬이 예약된지 확인
    public virtual bool IsReserveSkill(NSkillData skillData)
    {
        if (m_SkillReserveInfoList == null)
        {
            return false;
        }
        foreach (NSkillReserveInfo reserve in m_SkillReserveInfoList)
        {
            if (reserve.m_ReserveSkillData == skillData)
            {
                return true;
            }
        }
        return false;
    }

    // 즉발시 권한을 검사한다.
    public virtual NSkillPermission SkillPermission(NSkillData skillData, bool ignoreState = false)
    {
        if (skillData == null || m_Player == null)
        {
            return NSkillPermission.SkillPermission_Fail;
        }
        // 튜토리얼인지 판단
        bool tutorial = false;

        if (NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying())
        {
            tutorial = true;
        }
        // 기물인지
        bool checkCost = true;
        // Cost checks are skipped for enemy-team characters unless the mode is Challenge,
        // PvPFriend, RoadTrial or Invade. Without a game manager, costs are always checked. For
        // example, an enemy with 0 mana in an ordinary battle goes straight to the cooldown test.
        if (NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.GetGameMode() != NGameMode.Challenge && NGameManager.sm_GameManager.GetGameMode() != NGameMode.PvPFriend && NGameManager.sm_GameManager.GetGameMode() != NGameMode.RoadTrial && NGameManager.sm_GameManager.GetGameMode() != NGameMode.Invade)
        {
            if (m_Player.GetTeamFlag() == NTeamFlag.Enemy)
            {
                // 대전모드, 일반 battle모드에서만
                checkCost = false;
            }
        }
        if (checkCost && tutorial == false)
        {
            // MP
            if (m_Player.m_Ability != null && m_Player.m_Ability.Mana < m_Player.m_Ability.GetSpendMana(skillData))
            {
                return NSkillPermission.SkillPermission_Mana;
            }
            // Mana and HP costs are also skipped while a tutorial is playing.
            if (m_Player.m_Ability != null && m_Player.m_Ability.Hp < m_Player.m_Ability.GetSpendHp(skillData))
            {
                return NSkillPermission.SkillPermission_Hp;
            }
        }
        // 쿨시간
        if (tutorial == false && m_Player.m_SkillInven != null && m_Player.m_SkillInven.IsSkillCool(skillData))
        {
            return NSkillPermission.SkillPermission_Cool;
        }
        // 스킬공격 잠금
        if (m_LockSkillAttack && skillData.m_SkillType != NSkillType.Base)
        {
            return NSkillPermission.SkillPermission_Fail;
        }
        // 궁극기 제약
        if (IsUltimateSkill(skillData))
        {
            // CardInst and its CardData are read without null checks, so an ultimate check needs a
            // card to be set.
            if (this.m_Player.CardInst.CardData.m_InitGrade < SkillDefine.MIN_CARD_GRADE)
            {
                return NSkillPermission.SkillPermission_Grade;
            }
        }
        //팬트가 죽었다
        if (m_Player.m_PlayerState != NPlayerState.Enable)
        {
            return NSkillPermission.SkillPermission_Death;
        }
        // 스턴상태
        if (!ignoreState &&  m_Player.m_Ability != null && m_Player.m_Ability.GetEnableState(NBuffType.None) == false)
        {
            return NSkillPermission.SkillPermission_State;
        }
        // 엑티브스킬 제약
        if (!ignoreState && 
            skillData.m_SkillType != NSkillType.Base && m_Player.m_Ability != null && 
            m_Player.m_Ability.GetSkillEnableState() == false)
        {
            return NSkillPermission.SkillPermission_State;
        }

        // 이전 Ai에서 예약한 스킬이 남아있다.
        for (int i = 0; i < m_SkillReserveInfoList.Count; i++)
        {
            NSkillReserveInfo skillReserveInfo = m_SkillReserveInfoList[i];
            if (skillReserveInfo == null)
            {
                continue;
            }
            // 예약된 스킬이 있다.
            if (skillReserveInfo.m_ReserveSkillData == skillData)
            {
                return NSkillPermission.SkillPermission_Reserve;
            }
        }
        // 액티브스킬을 사용중이다.
        if (m_ActiveSkillData != null && m_ActiveSkillData.m_SkillIndex == skillData.m_SkillIndex)
        {
            // active스킬을 사용중인지 확인
            if (m_Player.m_CineHandle.IsPlayCine() == false || m_Player.m_CineHandle.GetCineSkillIndex() != skillData.m_SkillIndex)
            {
                return NSkillPermission.SkillPermission_Reserve;
            }
            // 시네마틱이 끝나지 않았다.
        }
        return NSkillPermission.SkillPermission_Success;
    }

    #endregion

    #region Notify

    // 플레이어 상태가 변경
    public void OnAiNotify_PlayerState(NPlayerState playerState)
    {
        // Enable only clears the death flag. Destroy and Disable shut the character down: idle
        // state, turn-queue entries removed, cinematic stopped, agent stopped and deactivated,
        // every animation index zeroed, and the death flag set. Other states are ignored.
        switch (playerState)
        {
            case NPlayerState.Enable:
                AniState_Death(false);
                break;
            case NPlayerState.Destroy:
            case NPlayerState.Disable:
                // ai를 전부 정지한다.
                this.SetAiState_None();
                if (NGameManager.sm_GameManager != null)
                {
                    NGameManager.sm_GameManager.ClearTurnQueue(m_Player);
                }
                // 시네마틱 정지
                StopSkillSync();
                // navigation 정지
                this.NavStop();
                if (m_Navi)
                    m_Navi.SetNavActive(false);
                // 동작 정지
                AniState_Damage(0);
                AniState_Skill(0);
                AniState_Social(0);
                AniState_Stand(0);
                AniState_Death(true);
                break;
        }
    }

    public virtual void OnAiNotify_OnHitDamage(int adDamage, int apDamage, NPlayer attPlayer, NSkillInstance skillInst)
    {
    }

    // 턴 큐큐이동 
    public virtual void OnAiNotify_TurnQueueAction()
    {
        if (m_Player == null || m_Player.m_Ai == null)
        {
            Debug.Log("OnAiNotify_TurnQueueAction::m_Player is null");
            return;
        }
        if (m_SkillReserveInfoList.Count == 0)
        {
            Debug.Log("OnAiNotify_TurnQueueAction::no Reserve.");
        }
        else
        {
            NSkillReserveInfo reserveInfo = m_SkillReserveInfoList[0];
            if(reserveInfo == null)
            {
                this.SetAiState_Attack(UpdateBaseSkill(), null);
                m_SkillReserveInfoList.RemoveAt(0);
            }
            else
            {
                // The single reserved target is wrapped in a list; with no target the list stays
                // empty and SetAiState_Attack keeps its previous targets.
                List<NPlayer> tarObjList = new List<NPlayer>();
                if(reserveInfo.ReserveTargetObj != null)
                {
                    tarObjList.Add(reserveInfo.ReserveTargetObj);
                }
                if (IsBaseSkill(this.m_SkillReserveInfoList[0].m_ReserveSkillData))
                {
                    this.SetAiState_Attack(this.m_SkillReserveInfoList[0].m_ReserveSkillData, tarObjList);
                    m_SkillReserveInfoList.RemoveAt(0);
                }
                else
                {
                    // 예약된 스킬 사용
                    NSkillPermission rtn = ExcuteReserveSkill(tarObjList);
                    // On failure the head entry is dropped here only for a State refusal, because
                    // ExcuteReserveSkill kept the entry. Other results already removed it.
                    if (rtn != NSkillPermission.SkillPermission_Success)
                    {
                        if (rtn == NSkillPermission.SkillPermission_State)
                            this.m_SkillReserveInfoList.RemoveAt(0);
                        if(NGameManager.sm_GameManager)
                        {
                            NGameManager.sm_GameManager.PrintSkillPermission(rtn);
                        }
                    }
                }
            }
        }
    }
    // 돌진중이다.
    public virtual bool IsQueueAction()
    {
        return false;
    }

    public virtual float GetTurnQueueProcTime()
    {
        return 0f;
    }
    // 돌진속도.
    public virtual void SetTurnQueueProcTime(float turnQueueProcTime)
    {
    }

    #endregion

    // 타겟을 검사한다.
    public virtual void FindSkillApplyTarget(NSkillData skillData, List<NPlayer> targetList, NTeamFlag teamFlag, int maxCount = 1, float searchRange = 0f, List<GameObject> exceptList = null, bool descending = false)
    {
        // Searches around this character's own position.
        FindSkillApplyTarget(skillData, targetList, teamFlag, m_Player.transform.position, maxCount, searchRange, exceptList, descending);
    }

    /// <summary>
    /// Clears targetList and refills it with targets for the skill's apply type, using the team or
    /// enemy card manager chosen from teamFlag. A null skill searches enemies. Teamflag values
    /// other than User and Enemy find no manager, which leaves the list empty for team and enemy
    /// types.
    /// </summary>
    public virtual void FindSkillApplyTarget(NSkillData skillData, List<NPlayer> targetList, NTeamFlag teamFlag, Vector3 searchPos, int maxCount = 1, float searchRange = 0f, List<GameObject> exceptList = null, bool descending = false)
    {
        if (targetList == null)
        {
            Debug.Log("FindSkillApplyTarget");
            return;
        }

        targetList.Clear();
        bool existDeath = false;
        bool ignoreTaunt = false;
        NApplyType applyType;
       
        if (skillData != null)
        {
            applyType = skillData.m_ApplyType;
            if (applyType == NApplyType.Self)
            {
                // A self skill aimed at a spot searches enemies instead, so the spot lands on an
                // opposing character.
                if (skillData.m_TargetingType == NTargetingType.ExplosionSpot || skillData.m_TargetingType == NTargetingType.ProjectileSpot)
                {
                    // 자신의 위치에 타겟팅 스킬 구현
                    applyType = NApplyType.Enemy;
                }
            }
        }
        else
        {
            applyType = NApplyType.Enemy;
        }

        // 최대 사명범위를 구한다.
        if (m_Player.m_Ability != null && searchRange == 0.0f)
        {
            searchRange = this.m_Player.m_Ability.GetTotalSearchRange(null);
        }
        searchRange = 999.0f;
        // TeamAll and EnemyAll raise maxCount to 99 and so ignore the caller's value.
        if (applyType == NApplyType.TeamAll)
        {
            maxCount = 99;
        }
        if (applyType == NApplyType.EnemyAll)
        {
            maxCount = 99;
        }
        // The Death types ask the manager for dead characters.
        if (applyType == NApplyType.EnemyDeath || applyType == NApplyType.EnemyDeathAny || applyType == NApplyType.TeamDeath || applyType == NApplyType.TeamDeathAny)
        {
            existDeath = true;
        }

        switch (applyType)
        {
            case NApplyType.Team: // 아군
            case NApplyType.TeamAll:// 아군전체
            case NApplyType.TeamDeath:// 아군사망
            case NApplyType.TeamDeathAny:// 아군사망전부
            case NApplyType.TeamExcept:// 아군제외
                NCardManager team = null;
                switch (teamFlag)
                {
                    case NTeamFlag.User:
                        team = NDeckManager.sm_Instance;
                        break;
                    case NTeamFlag.Enemy:
                        team = NEnemyManager.sm_Instance;
                        break;
                }
                // team.
                if (team != null)
                {
                    team.SearchPlayer(existDeath, ignoreTaunt, searchPos, searchRange, targetList, maxCount, exceptList, descending);
                }
                // TeamDeathAny searches again for living allies when no dead one was found;
                // EnemyDeathAny does the same for enemies further below.
                if (targetList.Count == 0 && applyType == NApplyType.TeamDeathAny)
                {
                    if (team != null)
                    {
                        team.SearchPlayer(false, ignoreTaunt, searchPos, searchRange, targetList, maxCount, exceptList, descending);
                    }
                }
                // TeamExcept drops this character from the results.
                if (applyType == NApplyType.TeamExcept)
                {
                    if (targetList.Count > 0)
                    {
                        targetList.Remove(this.m_Player);
                    }
                }
                break;

            case NApplyType.Enemy:// 적군
            case NApplyType.EnemyAll:// 적군전체
            case NApplyType.EnemyDeath:// 적군사망
            case NApplyType.EnemyDeathAny:// 적군사망전부
                // Self is excluded only when the caller passed no exclusion list; a caller's list
                // is used as is.
                if (exceptList == null)
                {
                    exceptList = new List<GameObject>();
                    exceptList.Add(this.transform.gameObject);
                }
                NCardManager enemy = null;
                switch (teamFlag)
                {
                    case NTeamFlag.User:
                        enemy = NEnemyManager.sm_Instance;
                        break;
                    case NTeamFlag.Enemy:
                        enemy = NDeckManager.sm_Instance;
                        break;
                }
                if (enemy != null)
                {
                    enemy.SearchPlayer(existDeath, ignoreTaunt, searchPos, searchRange, targetList, maxCount, exceptList, descending);
                }
                if (targetList.Count == 0 && applyType == NApplyType.EnemyDeathAny)
                {
                    if (enemy != null)
                    {
                        enemy.SearchPlayer(false, ignoreTaunt, searchPos, searchRange, targetList, maxCount, exceptList, descending);
                    }
                }
                break;
            // Self adds this character unless its GameObject is in the exclusion list.
            case NApplyType.Self:// 자신
                if (exceptList != null)
                {
                    bool exceptAdd = false;
                    for (int i = 0; i < exceptList.Count; i++)
                    {
                        if (exceptList[i] == m_Player.gameObject)
                        {
                            exceptAdd = true;
                            break;
                        }
                    }
                    if (exceptAdd == false)
                    {
                        targetList.Add(m_Player);
                    }
                }
                else
                {
                    targetList.Add(m_Player);
                }
                break;
            // All searches the enemy manager, then the deck manager, into the same list.
            case NApplyType.All:// 전체
                if (NEnemyManager.sm_Instance)
                {
                    NEnemyManager.sm_Instance.SearchPlayer(existDeath, ignoreTaunt, searchPos, searchRange, targetList, maxCount, exceptList, descending);
                }
                if (NDeckManager.sm_Instance)
                {
                    NDeckManager.sm_Instance.SearchPlayer(existDeath, ignoreTaunt, searchPos, searchRange, targetList, maxCount, exceptList, descending);
                }
                break;
        }
    }

    /// <summary>
    /// Returns the first non-null base skill of the card, or null when there is none. Card and data
    /// are not null-checked.
    /// </summary>
    public virtual NSkillData GetBaseSkill()
    {
        NSkillData[] baseSkillData = m_Player.CardInst.m_CardData.m_BaseSkillDatas;
        for (int i = 0; i < baseSkillData.Length; i++)
        {
            if (baseSkillData[i] != null)
            {
                return baseSkillData[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Scans from m_LastBaseSkillIdx for the first non-null base skill and sets startIdx to the
    /// slot after it. With [A, null, C] and a start of 1, it returns C with startIdx 3. With no
    /// match, skillData is null and startIdx is left unchanged.
    /// </summary>
    protected virtual void SelectBaseSkillData(ref NSkillData skillData, ref int startIdx)
    {
        skillData = null;

        NSkillData[] baseSkillData = m_Player.CardInst.m_CardData.m_BaseSkillDatas;
        for (int i = m_LastBaseSkillIdx; i < baseSkillData.Length; i++)
        {
            NSkillData bsData = baseSkillData[i];
            if (bsData != null)
            {
                startIdx = (i + 1);
                skillData = bsData;
                break;
            }
        }
    }

    // 영웅Notify
    public virtual void AreaServhNotify(NPlayer colPlayer)
    {
    }

    /// <summary>
    /// Adds the player only if it is not already listed, and returns whether it was added.
    /// </summary>
    public virtual bool AddTargetList(NPlayer tarPlayer)
    {
        foreach(NPlayer ty in m_TargetList)
        {
            if(ty == tarPlayer)
            {
                return false;
            }
        }
        m_TargetList.Add(tarPlayer);

        return true;
    }

    #region 유틸

    // 위치복구
    public virtual void BackUpRecoverTransform()
    { }

    // 엑티브 스킬인지 확인
    public bool IsActiveSkill(NSkillData skillData)
    {
        if (skillData == null)
        {
            return false;
        }
        if (m_Player != null && m_Player.CardInst != null && m_Player.CardInst.m_CardData != null)
        {
            NSkillData[] activeSkillDatas = m_Player.CardInst.m_CardData.m_ActiveSkillDatas;
            foreach (NSkillData active in activeSkillDatas)
            {
                if( active == skillData)
                {
                    return true;
                }
            }
        }

        return false;
    }
    // 궁극기 확인
    public bool IsUltimateSkill(NSkillData skillData)
    {
        if (skillData == null)
        {
            return false;
        }
        if (m_Player != null && m_Player.CardInst != null && m_Player.CardInst.m_CardData != null && m_Player.CardInst.m_CardData.m_UltimateSkillData == skillData)
        {
            return true;
        }

        return false;
    }
    // 크리티컬 스킬을 확인
    public bool IsCriticalSkill(NSkillData skillData)
    {

        if (skillData == null || m_Player.CardInst == null)
        {
            return false;
        }

        if (m_Player != null && m_Player.CardInst.m_CardData != null && (m_Player.CardInst.m_CardData.m_CriticalSkillData != null && m_Player.CardInst.m_CardData.m_CriticalSkillData.m_SkillIndex == skillData.m_SkillIndex))
        {
            return true;
        }

        return false;
    }

    // 기본기 타입확인
    public bool IsBaseSkill(NSkillData skillData, int idx = -1)
    {
        if (skillData == null || m_Player.CardInst == null)
        {
            return false;
        }
        if (m_Player != null && m_Player.CardInst.m_CardData != null)
        {
            if (idx >= 0)
            {
                if (m_Player.CardInst.m_CardData.m_BaseSkillDatas != null)
                {
                    for (int i = 0; i < m_Player.CardInst.m_CardData.m_BaseSkillDatas.Length; i++)
                    {
                        NSkillData baseSkill = m_Player.CardInst.m_CardData.m_BaseSkillDatas[i];
                        if (baseSkill != null && baseSkill.m_SkillIndex == skillData.m_SkillIndex)
                        {
                            if (idx == i)
                            {
                                return true;
                            }
                            break;
                        }
                    }
                }
            }
            else if (skillData.m_SkillType == NSkillType.Base)
            {
                return true;
            }
            if (m_Player.CardInst.m_CardData.m_CriticalSkillData == skillData)
            {
                return true;
            }
        }
        return false;
    }
    // 스킬 시작을 확인한다.
    public bool IsStartUpActiveSkill(NSkillData skillData)
    {
        if (this.m_AiState == NAiState.AiState_Skill && m_ActiveSkillData != null && this.m_ActiveSkillData == skillData)
        {
            return true;
        }
        return false;
    }

    // 원하는 스킬을 쓰는중인지 체크하는 함수
    public bool IsActiveSkillSync()
    {
        if (m_ActiveSkillData != null)
        {
            return this.IsActiveSkillSync(m_ActiveSkillData);
        }
        return false;
    }
    public bool IsActiveSkillSync(NSkillData skillData)
    {

        if (m_Player == null)
        {
            return false;
        }
        // 시네마틱을 사용중이라면
        if (m_Player.m_CineHandle != null && m_Player.m_CineHandle.IsPlayCine())
        {
            return this.IsActiveSkill(skillData);
        }
        return false;
    }
    // 궁극기를 쓰고 있는지 확인
    public bool IsUltimateSkillSync()
    {
        if (m_Player == null)
        {
            return false;
        }
        if (m_ActiveSkillData != null)
        {
            // mecanim
            if (AniState_Integer("skill_Idx") == m_ActiveSkillData.m_Mecanim0)
            {
                if (IsUltimateSkill(m_ActiveSkillData) && IsUltimateAniState())
                {
                    return true;
                }
            }
            // smart picking
            if (m_Player.m_CineHandle != null && m_Player.m_CineHandle.IsPlayCine() && IsUltimateSkill(m_ActiveSkillData))
            {
                return true;
            }
        }
        return false;
    }
    // 사격정지 상태확인
    public bool IsBuffRotate()
    {
        if (m_Player == null)
        {
            return false;
        }
        if (m_Player.m_Ability.GetRotateEnableState() == false)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// True while any active animator has a positive skill_Idx, or during the Skill or Attack state
    /// while a cinematic plays. The Sync and Mecanim handlers wait on this before moving.
    /// </summary>
    public bool IsSkillSync()
    {
        if (m_Player == null)
        {
            return false;
        }
        if (AniState_Integer("skill_Idx") > 0)
        {
            return true;
        }
        if (this.AiState == NAiState.AiState_Skill || this.AiState == NAiState.AiState_Attack)
        {
            if (m_Player.m_CineHandle.IsPlayCine())
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// True while any active animator has a nonzero social_Idx.
    /// </summary>
    public bool IsSocialSync()
    {
        if (m_Player == null)
        {
            return false;
        }
        if (AniState_Integer("social_Idx") != 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// OnPostSkill is called for the active skill, and a playing cinematic is stopped.
    /// </summary>
    public void StopSkillSync()
    {
        // 시네마틱이 켜져있다면 사용종료를 알린다.
        if (m_Player.m_CineHandle != null && m_Player.m_CineHandle.IsPlayCine())
        {
            if (m_ActiveSkillData != null)
            {
                OnPostSkill(m_ActiveSkillData);
            }
            m_Player.m_CineHandle.StopCine();
        }
        // The skill index reset and idle play happen whether or not a cinematic was running.
        AniState_Skill(0);
        PlayAniState("idle");
        if (m_ActiveSkillData != null)
        {
            OnPostSkill(m_ActiveSkillData);
        }
    }
    /// <summary>
    /// Counts as running while the agent navigates or the first active animator has a positive
    /// speed parameter.
    /// </summary>
    public bool IsRunning()
    {
        if (this.IsNavActive())
        {
            return true;
        }
        if (AniState_Float("speed") > 0.0f)
        {
            return true;
        }
        return false;
    }
    // 공격거리를 계산한다.
    public float GetAttackRange()
    {
        if (m_ActiveSkillData != null)
        {
            float sightRate = this.m_Player.m_Ability.GetTotalSightRate(null);
            return ((float)m_ActiveSkillData.m_AttackRage) * transform.localScale.x * sightRate;
        }
        return 0.0f;
    }
    #endregion
    #region AI()

    public virtual void ThinkAi()
    { }
    public virtual void InitThinkAi()
    { }


    public virtual void SetReserveBaseSkill()
    {
    }
    // 다음스텝 다음 기본스킬
    protected virtual NSkillData UpdateBaseSkill()
    {
        return null;
    }


    // 가장 가까움
    private NPlayer _Util_Closest(List<NPlayer> targetList, NPlayer fromPlayer)
    {
        if (targetList == null || targetList.Count == 0 || fromPlayer == null)
        {
            return null;
        }
        if (targetList.Count == 1)
        {
            if (fromPlayer != targetList[0])
            {
                return targetList[0];
            }
            return null;
        }
        float min = 99999.0f;
        NPlayer minPlayer = null;
        for (int i = 0; i < targetList.Count; i++)
        {
            NPlayer tarPlayer = targetList[i];
            if (tarPlayer == null || fromPlayer == tarPlayer)
            {
                continue;
            }
            float span = (tarPlayer.transform.position - fromPlayer.transform.position).magnitude;
            if (span < min)
            {
                min = span;
                minPlayer = tarPlayer;
            }
        }
        return minPlayer;
    }

    /// <summary>
    /// The list is only used for the empty and single-entry checks. Otherwise the pick comes at
    /// random from the front line of the manager opposing fromPlayer's team.
    /// </summary>
    private NPlayer _Util_ClosestRand(List<NPlayer> targetList, NPlayer fromPlayer)
    {
        if (targetList == null || targetList.Count == 0 || fromPlayer == null)
        {
            return null;
        }
        if (targetList.Count == 1)
        {
            if (fromPlayer != targetList[0])
            {
                return targetList[0];
            }
            return null;
        }
        NCardManager team = null;
        if (fromPlayer.GetTeamFlag() == NTeamFlag.User)
        {
            team = NEnemyManager.sm_Instance;
        }
        else
        {
            team = NDeckManager.sm_Instance;
        }
        NPlayer minPlayer = null;
        List<NPlayer> rtnPlayer = team.GetFrontLine(false);
        if (rtnPlayer != null && rtnPlayer.Count > 0)
        {
            minPlayer = rtnPlayer[UnityEngine.Random.Range(0, rtnPlayer.Count - 1)];
        }
        return minPlayer;
    }

    /// <summary>
    /// Farthest target other than fromPlayer. The maximum starts at 0, so a target at exactly the
    /// same position is never chosen.
    /// </summary>
    private NPlayer _Util_Farthest(List<NPlayer> targetList, NPlayer fromPlayer)
    {
        if (targetList == null || targetList.Count == 0 || fromPlayer == null)
        {
            return null;
        }
        if (targetList.Count == 1)
        {
            if (fromPlayer != targetList[0])
            {
                return targetList[0];
            }
            return null;
        }
        float max = 0.0f;
        NPlayer maxPlayer = null;
        for (int i = 0; i < targetList.Count; i++)
        {
            NPlayer tarPlayer = targetList[i];
            if (tarPlayer == null || fromPlayer == tarPlayer)
            {
                continue;
            }
            float span = (tarPlayer.transform.position - fromPlayer.transform.position).magnitude;
            if (span > max)
            {
                max = span;
                maxPlayer = tarPlayer;
            }
        }
        return maxPlayer;
    }

    /// <summary>
    /// Wraps one player in a list and applies the threshold test to it.
    /// </summary>
    private NPlayer _Util_CurrentLife(NPlayer targetPlayer, bool high, float lifeRate)
    {
        List<NPlayer> targetList = new List<NPlayer>();
        targetList.Add(targetPlayer);
        return _Util_CurrentLife(targetList, high, lifeRate);
    }


    /// <summary>
    /// Returns the first target in list order that has a clearable buff (clearAble true) or a good
    /// buff (false), with no ranking; null if none does.
    /// </summary>
    private NPlayer _Util_CurrentBuff(List<NPlayer> targetList, bool clearAble)
    {
        if (targetList == null || targetList.Count == 0)
        {
            return null;
        }
        NPlayer maxPlayer = null;
        for (int i = 0; i < targetList.Count; i++)
        {
            NPlayer tarPlayer = targetList[i];
            if (tarPlayer == null)
            {
                continue;
            }
            if (clearAble)
            {
                if (tarPlayer.m_Ability.ExistClearBuff())
                {
                    maxPlayer = tarPlayer;
                    break;
                }
            }
            else
            {
                if (tarPlayer.m_Ability.ExistGoodBuff())
                {
                    maxPlayer = tarPlayer;
                    break;
                }
            }
        }
        return maxPlayer;
    }


    /// <summary>
    /// Ranks by HP over total max life. With high set, it picks the highest ratio at or above
    /// lifeRate; otherwise the lowest at or below it. Ties go to the later entry. With rate 0.8 and
    /// ratios 0.9, 0.5 and 0.7, the low mode picks 0.5. A single entry is returned only if it
    /// passes the threshold.
    /// </summary>
    private NPlayer _Util_CurrentLife(List<NPlayer> targetList, bool high, float lifeRate)
    {
        if (targetList == null || targetList.Count == 0)
        {
            return null;
        }
        if (targetList.Count == 1)
        {
            NPlayer tarPlayer = targetList[0];
            if (tarPlayer != null)
            {
                float span1 = (float)(tarPlayer.m_Ability.Hp) / (float)(tarPlayer.m_Ability.GetTotalLifeMax(null));
                if (high)
                {
                    if (span1 >= lifeRate)
                    {
                        return targetList[0];
                    }
                }
                else
                {
                    if (span1 <= lifeRate)
                    {
                        return targetList[0];
                    }
                }
            }
            return null;
        }
        float max = 0.0f;
        if (!high)
        {
            max = 1.0f;
        }
        NPlayer maxPlayer = null;
        for (int i = 0; i < targetList.Count; i++)
        {
            NPlayer tarPlayer = targetList[i];
            if (tarPlayer == null)
            {
                continue;
            }
            float span = (float)(tarPlayer.m_Ability.Hp) / (float)(tarPlayer.m_Ability.GetTotalLifeMax(null));
            if (high)
            {
                if (span >= max && span >= lifeRate)
                {
                    max = span;
                    maxPlayer = tarPlayer;
                }
            }
            else
            {
                if (span <= max && span <= lifeRate)
                {
                    max = span;
                    maxPlayer = tarPlayer;
                }
            }
        }
        return maxPlayer;
    }

    /// <summary>
    /// Compares total max life, not current HP. A single entry is returned without any check. The
    /// high mode uses a strict comparison, so the first of equal values wins.
    /// </summary>
    private NPlayer _Util_Life(List<NPlayer> targetList, bool high)
    {
        if (targetList == null || targetList.Count == 0)
        {
            return null;
        }
        if (targetList.Count == 1)
        {
            return targetList[0];
        }
        long maxLife = 0;
        if (!high)
        {
            maxLife = 9999999;
        }
        NPlayer maxPlayer = null;
        for (int i = 0; i < targetList.Count; i++)
        {
            NPlayer tarPlayer = targetList[i];
            if (tarPlayer == null)
            {
                continue;
            }
            if (high)
            {
                if (maxLife < tarPlayer.m_Ability.GetTotalLifeMax(null))
                {
                    maxLife = tarPlayer.m_Ability.GetTotalLifeMax(null);
                    maxPlayer = tarPlayer;
                }
            }
            else
            {
                if (maxLife > tarPlayer.m_Ability.GetTotalLifeMax(null))
                {
                    maxLife = tarPlayer.m_Ability.GetTotalLifeMax(null);
                    maxPlayer = tarPlayer;
                }
            }
        }
        return maxPlayer;
    }

    /// <summary>
    /// Picks the highest or lowest total armor, skipping except and nulls; ties go to the later
    /// entry. A single entry is returned unless it is except.
    /// </summary>
    private NPlayer _Util_Armor(List<NPlayer> targetList, NPlayer except, bool high)
    {
        if (targetList == null || targetList.Count == 0)
        {
            return null;
        }
        if (targetList.Count == 1)
        {
            if (except != targetList[0])
            {
                return targetList[0];
            }
            return null;
        }
        int maxArmor = 0;
        if (!high)
        {
            maxArmor = 9999999;
        }
        NPlayer maxPlayer = null;
        for (int i = 0; i < targetList.Count; i++)
        {
            NPlayer tarPlayer = targetList[i];
            if (tarPlayer == null || tarPlayer == except)
            {
                continue;
            }
            if (high)
            {
                if (maxArmor <= tarPlayer.m_Ability.GetTotalArmorMax(null))
                {
                    maxArmor = tarPlayer.m_Ability.GetTotalArmorMax(null);
                    maxPlayer = tarPlayer;
                }
            }
            else
            {
                if (maxArmor >= tarPlayer.m_Ability.GetTotalArmorMax(null))
                {
                    maxArmor = tarPlayer.m_Ability.GetTotalArmorMax(null);
                    maxPlayer = tarPlayer;
                }
            }
        }
        return maxPlayer;
    }

    /// <summary>
    /// Same selection as _Util_Armor, using total AD.
    /// </summary>
    private NPlayer _Util_Ad(List<NPlayer> targetList, NPlayer except, bool high)
    {
        if (targetList == null || targetList.Count == 0)
        {
            return null;
        }
        if (targetList.Count == 1)
        {
            if (except != targetList[0])
            {
                return targetList[0];
            }
            return null;
        }
        int maxAd = 0;
        if (!high)
        {
            maxAd = 9999999;
        }
        NPlayer maxPlayer = null;
        for (int i = 0; i < targetList.Count; i++)
        {
            NPlayer tarPlayer = targetList[i];
            if (tarPlayer == null || tarPlayer == except)
            {
                continue;
            }
            if (high)
            {
                if (maxAd <= tarPlayer.m_Ability.GetTotalAdMax(null))
                {
                    maxAd = tarPlayer.m_Ability.GetTotalAdMax(null);
                    maxPlayer = tarPlayer;
                }
            }
            else
            {
                if (maxAd >= tarPlayer.m_Ability.GetTotalAdMax(null))
                {
                    maxAd = tarPlayer.m_Ability.GetTotalAdMax(null);
                    maxPlayer = tarPlayer;
                }
            }
        }
        return maxPlayer;
    }

    /// <summary>
    /// Same as _Util_Ad with total AP, except that the comparisons are strict, so the first of
    /// equal values wins.
    /// </summary>
    private NPlayer _Util_Ap(List<NPlayer> targetList, NPlayer except, bool high)
    {
        if (targetList == null || targetList.Count == 0)
        {
            return null;
        }
        if (targetList.Count == 1)
        {
            if (except != targetList[0])
            {
                return targetList[0];
            }
            return null;
        }
        int maxAp = 0;
        if (!high)
        {
            maxAp = 9999999;
        }
        NPlayer maxPlayer = null;
        for (int i = 0; i < targetList.Count; i++)
        {
            NPlayer tarPlayer = targetList[i];
            if (tarPlayer == null || tarPlayer == except)
            {
                continue;
            }
            if (high)
            {
                if (maxAp < tarPlayer.m_Ability.GetTotalApMax(null))
                {
                    maxAp = tarPlayer.m_Ability.GetTotalApMax(null);
                    maxPlayer = tarPlayer;
                }
            }
            else
            {
                if (maxAp > tarPlayer.m_Ability.GetTotalApMax(null))
                {
                    maxAp = tarPlayer.m_Ability.GetTotalApMax(null);
                    maxPlayer = tarPlayer;
                }
            }
        }
        return maxPlayer;
    }

    // 위험 침지
    private bool _Util_InDanger(ref Vector3 runAwayNor)
    {
        NCardManager enemy = null;
        if (m_Player.GetTeamFlag() == NTeamFlag.User)
        {
            enemy = NEnemyManager.sm_Instance;
        }
        else
        {
            enemy = NDeckManager.sm_Instance;
        }
        if (enemy == null)
        {
            return false;
        }
        for (int i = 0; i < enemy.m_PlayerList.Count; i++)
        {
            NPlayerStateInfo tarPlayerInfo = enemy.m_PlayerList[i];
            if (tarPlayerInfo == null || tarPlayerInfo.m_Player == null)
            {
                continue;
            }
            if (tarPlayerInfo.m_Player != null && tarPlayerInfo.m_Player.m_PlayerState != NPlayerState.Enable)
            {
                continue;
            }
            if (tarPlayerInfo.m_Player.m_Ai.IsSkillSync())
            {
                NSkillData cinSkillData = tarPlayerInfo.m_Player.m_CineHandle.GetCineSkillData();
                if (cinSkillData == null)
                {
                    continue;
                }

                bool area = false;
                if (cinSkillData.m_SkillType != NSkillType.Base && cinSkillData.m_TargetingType == NTargetingType.Projectile)// 단일형 스킬
                {
                    foreach (NPlayer player in tarPlayerInfo.m_Player.m_Ai.m_TargetList)
                    {
                        if (player == m_Player)
                        {
                            area = true;
                            break;
                        }
                    }
                }
                else if (cinSkillData.m_TargetingType == NTargetingType.Explosion || cinSkillData.m_TargetingType == NTargetingType.ExplosionSpot || cinSkillData.m_TargetingType == NTargetingType.ProjectileSpot)
                {
                    Vector3 spot = tarPlayerInfo.m_Player.m_CineHandle.GetTarget();
                    float targetSpan = (spot - m_Player.transform.position).magnitude;

                    if (m_Player.GetRadius() + cinSkillData.GetApplySkillRage() >= targetSpan)
                    {
                        area = true;
                    }
                }

                if (area)
                {
                    Vector3 laneNormal = Vector3.right;
                    Vector3 laneStart = transform.position;

                    // The lane axis runs from this side's spot toward the opposing spot, at the
                    // current wave for enemies and the next wave for the deck.
                    if (m_Player.GetTeamFlag() == NTeamFlag.User)
                    {
                        laneStart = NDeckManager.sm_Instance.GetSpotPos( NEnemyManager.sm_Instance.m_WaveIndex + 1);
                        laneNormal = NEnemyManager.sm_Instance.GetSpotPos( NEnemyManager.sm_Instance.m_WaveIndex) - laneStart;
                    }
                    else
                    {
                        laneStart = NEnemyManager.sm_Instance.GetSpotPos( NEnemyManager.sm_Instance.m_WaveIndex);
                        laneNormal = NDeckManager.sm_Instance.GetSpotPos( NEnemyManager.sm_Instance.m_WaveIndex + 1) - laneStart;
                    }

                    laneNormal.Normalize();

                    Vector3 graheDir = Vector3.forward;
                    Vector3 playerDir = Vector3.zero;
                    playerDir = transform.position - laneStart;
                    playerDir.Normalize();

                    // The perpendicular points back across the lane line. With the lane along +z,
                    // the cross product is -x, so a character at +x gets -x and one at -x gets +x.
                    Vector3 cross = Vector3.Cross(laneNormal, Vector3.up);
                    if (Vector3.Dot(cross, playerDir) > 0)//라인의 왼쪽 오른쪽 판단
                    {
                        graheDir = cross * -1;
                    }
                    else
                    {
                        graheDir = cross;
                    }

                    runAwayNor = graheDir.normalized;
                    return true;
                }
            }
        }
        return false;
    }

    // AI는 OnSkill() 함수를 실행시키지는 않지만 OnSkill()에서 하는 일을 직접 정의해서 실행해준다.
    // null이면 스킬을 쏘지 않는다.(마나가 없거나, 상태이상)
    public virtual bool FindRationalSkillTarget(NSkillData skillData, bool force, ref NPlayer tarPlayer, ref Vector3 tarPos, ref bool movePos)
    {
        if (skillData == null)
        {
            return false;
        }
        tarPlayer = null;
        tarPos = Vector3.zero;
        movePos = false;

        List<NPlayer> targetList = new List<NPlayer>();
        List<GameObject> exceptList = null;
        // 루틴 버프이고 버프가 활성화중이라면
        if (force == false && skillData.m_SelfBuffData != null)
        {
            if (m_Player.m_Ability.FindBuffInst(skillData.m_SelfBuffData) != null)
            {
                if (exceptList == null)
                {
                    exceptList = new List<GameObject>();
                }
                exceptList.Add(this.m_Player.gameObject);
            }
        }
        // 케릭터는 활성화중인 버프를 다시 사용하지 않는다.
        if (force == false && skillData.m_TarBuffData != null)
        {
            // The Team types always read NDeckManager and the Enemy types NEnemyManager, whatever
            // this character's own team is.
            if (skillData.m_ApplyType == NApplyType.Team || skillData.m_ApplyType == NApplyType.TeamAll)
            {
                if (NDeckManager.sm_Instance != null)
                {
                    for (int i = 0; i < NDeckManager.sm_Instance.m_PlayerList.Count; i++)
                    {
                        if (NDeckManager.sm_Instance.m_PlayerList[i].m_Death)
                        {
                            continue;
                        }
                        NPlayer ty = NDeckManager.sm_Instance.m_PlayerList[i].m_Player;
                        if (ty == null)
                        {
                            continue;
                        }
                        if (ty.m_Ability.FindBuffInst(skillData.m_TarBuffData) != null)
                        {
                            if (exceptList == null)
                            {
                                exceptList = new List<GameObject>();
                            }
                            exceptList.Add(ty.gameObject);
                        }
                    }
                }
            }
            else if (skillData.m_ApplyType == NApplyType.Enemy || skillData.m_ApplyType == NApplyType.EnemyAll)
            {
                if (NEnemyManager.sm_Instance != null)
                {
                    for (int i = 0; i < NEnemyManager.sm_Instance.m_PlayerList.Count; i++)
                    {
                        if (NEnemyManager.sm_Instance.m_PlayerList[i].m_Death)
                        {
                            continue;
                        }
                        NPlayer ty = NEnemyManager.sm_Instance.m_PlayerList[i].m_Player;
                        if (ty == null)
                        {
                            continue;
                        }
                        if (ty.m_Ability.FindBuffInst(skillData.m_TarBuffData) != null)
                        {
                            if (exceptList == null)
                            {
                                exceptList = new List<GameObject>();
                            }
                            exceptList.Add(ty.gameObject);
                        }
                    }
                }
            }
        }
        if (m_RelationProcTime > 0.0f)
        {
            // Counted down by game delta time and never below zero.
            m_RelationProcTime = Mathf.Clamp(m_RelationProcTime - NUtil.GameDeltaTime(), 0f, m_RelationProcTime);
        }

        bool rtn = false;
        switch (skillData.m_AutoSkillFlag)
        {
            case NAutoSkillFlag.AS_Close:
            case NAutoSkillFlag.AS_Far:// 가까운 적을 찾는다. 스킬 시전
                FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                if (skillData.m_AutoSkillFlag == NAutoSkillFlag.AS_Far)
                {
                    tarPlayer = _Util_Farthest(targetList, m_Player);
                }
                else
                {
                    tarPlayer = _Util_Closest(targetList, m_Player);
                }
                // With no candidate, self, team and team-all skills fall back to this character;
                // the same fallback recurs in later cases.
                if (tarPlayer == null)
                {
                    if (skillData.m_ApplyType == NApplyType.Self || skillData.m_ApplyType == NApplyType.Team || skillData.m_ApplyType == NApplyType.TeamAll)
                    {
                        tarPlayer = this.m_Player;
                    }
                }
                if (tarPlayer != null)
                {
                    tarPos = tarPlayer.transform.position;
                    rtn = true;
                }
                break;
            case NAutoSkillFlag.AS_CloseRand:// 가까운 적충 랜덤으로 선택
                FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                tarPlayer = _Util_ClosestRand(targetList, m_Player);
                if (tarPlayer == null)
                {
                    if (skillData.m_ApplyType == NApplyType.Self || skillData.m_ApplyType == NApplyType.Team || skillData.m_ApplyType == NApplyType.TeamAll)
                    {
                        tarPlayer = this.m_Player;
                    }
                }
                if (tarPlayer != null)
                {
                    tarPos = tarPlayer.transform.position;
                    rtn = true;
                }
                break;
            // Aims between the nearest target and its own nearest neighbour when both fit the
            // blast. With an apply range of 2 and radii of 0.5, the limit is 5, so targets 4 apart
            // get the midpoint.
            case NAutoSkillFlag.AS_Center: // 제일 가까운 적 + 제일 가까운 적의 근처
                FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                tarPlayer = _Util_Closest(targetList, m_Player);
                if (tarPlayer == null)
                {
                    if (skillData.m_ApplyType == NApplyType.Self || skillData.m_ApplyType == NApplyType.Team || skillData.m_ApplyType == NApplyType.TeamAll)
                    {
                        tarPlayer = this.m_Player;
                    }
                }
                if (tarPlayer != null)
                {
                    NPlayer tarPlayer2 = _Util_Closest(targetList, tarPlayer);
                    if (tarPlayer2 != null)
                    {
                        if (skillData.GetApplySkillRage() * 2 + tarPlayer2.GetRadius() + tarPlayer.GetRadius() >= (tarPlayer2.transform.position - tarPlayer.transform.position).magnitude)
                        {
                            tarPos = (tarPlayer.transform.position + tarPlayer2.transform.position) / 2.0f;
                        }
                        else
                        {
                            tarPos = tarPlayer.transform.position;
                        }
                    }
                    else
                    {
                        tarPos = tarPlayer.transform.position;
                    }
                    rtn = true;
                }
                break;
            case NAutoSkillFlag.AS_Random:// 랜덤으로 선택
                FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                if (targetList.Count > 0)
                {
                    // The roll gives 0 through 29999, reduced modulo the list size; for example
                    // 29999 with 3 targets picks index 2.
                    int rdx = UnityEngine.Random.Range(0, 30000) % targetList.Count;
                    tarPlayer = targetList[rdx];
                    tarPos = tarPlayer.transform.position;
                    rtn = true;
                }
                break;
            // Forced, it takes the nearest target. Otherwise it fires only after a skill other
            // than base slot 0, once the wait has expired and a 50% roll succeeds. A failed roll
            // sets a 0.3 to 0.8 second wait.
            case NAutoSkillFlag.AS_AfterBase:
                if (force)
                {
                    FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                    tarPlayer = _Util_Closest(targetList, m_Player);
                    if (tarPlayer == null)
                    {
                        if (skillData.m_ApplyType == NApplyType.Self || skillData.m_ApplyType == NApplyType.Team || skillData.m_ApplyType == NApplyType.TeamAll)
                        {
                            tarPlayer = this.m_Player;
                        }
                    }
                    if (tarPlayer != null)
                    {
                        tarPos = tarPlayer.transform.position;
                        rtn = true;
                    }
                }
                else
                {
                    if (m_ActiveSkillData != null && IsBaseSkill(m_ActiveSkillData, 0) == false)
                    {
                        if (m_RelationProcTime <= 0.0f)
                        {
                            if (NUtil.TestChance(0.5f))
                            {
                                FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                                tarPlayer = _Util_Closest(targetList, m_Player);
                                if (tarPlayer == null)
                                {
                                    if (skillData.m_ApplyType == NApplyType.Self || skillData.m_ApplyType == NApplyType.Team || skillData.m_ApplyType == NApplyType.TeamAll)
                                    {
                                        tarPlayer = this.m_Player;
                                    }
                                }
                                if (tarPlayer != null)
                                {
                                    tarPos = tarPlayer.transform.position;
                                    rtn = true;
                                }
                            }
                            else
                            {
                                m_RelationProcTime = UnityEngine.Random.Range(0.3f, 0.8f);
                            }

                        }
                    }
                }
                break;
            case NAutoSkillFlag.AS_Revive:// 아군만 타겟
                FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                if (targetList.Count > 0)
                {
                    tarPlayer = _Util_Life(targetList, true);
                    if (tarPlayer != null)
                    {
                        tarPos = tarPlayer.transform.position;
                        rtn = true;
                    }
                }
                break;
            case NAutoSkillFlag.AS_Heal:// 아군만 타겟
                FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                tarPlayer = _Util_CurrentLife(targetList, false, force ? 1f : 0.8f);
                if (tarPlayer != null)
                {
                    tarPos = tarPlayer.transform.position;
                    rtn = true;
                }
                break;
            case NAutoSkillFlag.AS_Purification:// 해제형 버프
                FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                tarPlayer = _Util_CurrentBuff(targetList, true);
                if (force && tarPlayer == null)
                {
                    tarPlayer = _Util_CurrentLife(targetList, false, force ? 1f : 0.8f);
                }
                if (tarPlayer != null)
                {
                    tarPos = tarPlayer.transform.position;
                    rtn = true;
                }
                break;
            case NAutoSkillFlag.AS_DeSpel:
                FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                tarPlayer = _Util_CurrentBuff(targetList, false);
                if (force && tarPlayer == null)
                {
                    tarPlayer = _Util_Closest(targetList, m_Player);
                }
                if (tarPlayer != null)
                {
                    tarPos = tarPlayer.transform.position;
                    rtn = true;
                }
                break;
            // Late in this character's own cutscene (more than 80% of its duration), a 70% roll
            // forces the evade; otherwise a 0.5 to 1.0 second wait starts.
            case NAutoSkillFlag.AS_Evade:// 도망간다.
                // 시네 스킬의 진행도가 끝나가는지 판단
                if (m_RelationProcTime <= 0)
                {
                    CinemaDirector.Cutscene tryCutScene = m_Player.m_CineHandle.GetMainCutScene();
                    if (tryCutScene != null)
                    {
                        if (tryCutScene.RunningTime / tryCutScene.Duration > 0.8f)
                        {
                            if (NUtil.TestChance(0.7f))
                            {
                                force = true;
                            }
                            else
                            {
                                m_RelationProcTime = UnityEngine.Random.Range(0.5f, 1.0f);
                            }
                        }
                    }
                }
                Vector3 pos = new Vector3(0.0f, 0.0f, 1.0f);
                if (UnityEngine.Random.Range(0.0f, 1.0f) >= 0.5f)
                {
                    pos = Vector3.forward;
                }
                else
                {
                    pos = Vector3.back;
                }
                // Forcing skips the danger check through short-circuiting, so a forced evade keeps
                // the random forward or back direction.
                if (force || _Util_InDanger(ref pos))
                {
                    FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                    tarPlayer = _Util_Farthest(targetList, m_Player);
                    if (tarPlayer != null)
                    {
                        // The aim point is the skill's apply range along the direction; a range of
                        // 3 backwards lands 3 units behind the character.
                        tarPos = (pos * (skillData.GetApplySkillRage())) + this.m_Player.transform.position;
                        movePos = true;
                        rtn = true;
                    }
                    else if (tarPlayer == null)
                    {
                        if (skillData.m_ApplyType == NApplyType.Self || skillData.m_ApplyType == NApplyType.Team || skillData.m_ApplyType == NApplyType.TeamAll)
                        {
                            // The self fallback reports success but leaves tarPos at zero.
                            tarPlayer = this.m_Player;
                            rtn = true;
                        }
                    }
                }
                break;
            // Aims at the target with the lowest life ratio at or below 0.9, or 1 when forced.
            case NAutoSkillFlag.AS_Tanker:// 가장 앞선자를 타겟
                FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                tarPlayer = _Util_CurrentLife(targetList, false, force ? 1f : 0.9f);
                if (tarPlayer == null)
                {
                    if (skillData.m_ApplyType == NApplyType.Self || skillData.m_ApplyType == NApplyType.Team || skillData.m_ApplyType == NApplyType.TeamAll)
                    {
                        tarPlayer = this.m_Player;
                    }
                }
                if (tarPlayer != null)
                {
                    tarPos = tarPlayer.transform.position;
                    rtn = true;
                }
                break;
            case NAutoSkillFlag.AS_Armor:// 방패가 제일 높은 타겟
                FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                tarPlayer = _Util_Armor(targetList, null, true);
                if (tarPlayer == null)
                {
                    if (skillData.m_ApplyType == NApplyType.Self || skillData.m_ApplyType == NApplyType.Team || skillData.m_ApplyType == NApplyType.TeamAll)
                    {
                        tarPlayer = this.m_Player;
                    }
                }
                if (tarPlayer != null)
                {
                    tarPos = tarPlayer.transform.position;
                    rtn = true;
                }
                break;
            case NAutoSkillFlag.AS_Ad:// 물공이 제일 높은 타겟
                FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                tarPlayer = _Util_Ad(targetList, null, true);
                if (tarPlayer == null)
                {
                    if (skillData.m_ApplyType == NApplyType.Self || skillData.m_ApplyType == NApplyType.Team || skillData.m_ApplyType == NApplyType.TeamAll)
                    {
                        tarPlayer = this.m_Player;
                    }
                }
                if (tarPlayer != null)
                {
                    tarPos = tarPlayer.transform.position;
                    rtn = true;
                }
                break;
            // Aims at the midpoint of the two highest-AD targets when they stand within the apply
            // range of each other, and otherwise at the top one.
            case NAutoSkillFlag.AS_AdCenter:// 물공이 제일 높은 타겟
                FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                tarPlayer = _Util_Ad(targetList, null, true);
                if (tarPlayer == null)
                {
                    if (skillData.m_ApplyType == NApplyType.Self || skillData.m_ApplyType == NApplyType.Team || skillData.m_ApplyType == NApplyType.TeamAll)
                    {
                        tarPlayer = this.m_Player;
                    }
                }
                if (tarPlayer != null)
                {
                    NPlayer tarPlayer2 = _Util_Ad(targetList, tarPlayer, true);
                    if (tarPlayer2 != null && (tarPlayer.transform.position - tarPlayer2.transform.position).magnitude <= skillData.GetApplySkillRage())
                    {
                        tarPos = (tarPlayer.transform.position + tarPlayer2.transform.position) / 2.0f;
                    }
                    else
                    {
                        tarPos = tarPlayer.transform.position;
                    }
                    rtn = true;
                }
                break;
            case NAutoSkillFlag.AS_Ap://  마공이 제일 높은 타겟
                FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                tarPlayer = _Util_Ap(targetList, null, true);
                if (tarPlayer == null)
                {
                    if (skillData.m_ApplyType == NApplyType.Self || skillData.m_ApplyType == NApplyType.Team || skillData.m_ApplyType == NApplyType.TeamAll)
                    {
                        tarPlayer = this.m_Player;
                    }
                }
                if (tarPlayer != null)
                {
                    tarPos = tarPlayer.transform.position;
                    rtn = true;
                }
                break;
            // Unlike AS_AdCenter, it takes the midpoint with the second-highest AP target
            // regardless of distance.
            case NAutoSkillFlag.AS_ApCenter:
                FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                tarPlayer = _Util_Ap(targetList, null, true);
                if (tarPlayer == null)
                {
                    if (skillData.m_ApplyType == NApplyType.Self || skillData.m_ApplyType == NApplyType.Team || skillData.m_ApplyType == NApplyType.TeamAll)
                    {
                        tarPlayer = this.m_Player;
                    }
                }
                if (tarPlayer != null)
                {
                    NPlayer tarPlayer2 = _Util_Ap(targetList, tarPlayer, true);
                    if (tarPlayer2 != null)
                    {
                        tarPos = (tarPlayer.transform.position + tarPlayer2.transform.position) / 2.0f;
                    }
                    else
                    {
                        tarPos = tarPlayer.transform.position;
                    }
                    rtn = true;
                }
                break;
            // The lowest life ratio at or below 0.9 is chosen. Unless forced, it fires only on a
            // 70% roll after the wait, and a failed roll waits 0.5 to 1.5 seconds.
            case NAutoSkillFlag.AS_OnHit:// 피격후 상관계가 높은 타겟
                FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                tarPlayer = _Util_CurrentLife(targetList, false, force ? 1f : 0.9f);
                if (tarPlayer == null)
                {
                    if (skillData.m_ApplyType == NApplyType.Self || skillData.m_ApplyType == NApplyType.Team || skillData.m_ApplyType == NApplyType.TeamAll)
                    {
                        tarPlayer = this.m_Player;
                    }
                }
                if (tarPlayer != null)
                {
                    if (force)
                    {
                        tarPos = tarPlayer.transform.position;
                        rtn = true;
                    }
                    else
                    {
                        if (m_RelationProcTime <= 0.0f )
                        {
                            if (NUtil.TestChance(0.7f))
                            {
                                tarPos = tarPlayer.transform.position;
                                rtn = true;
                            }
                            else
                            {
                                m_RelationProcTime = UnityEngine.Random.Range(0.5f, 1.5f);
                            }
                        }
                    }
                }
                break;
            case NAutoSkillFlag.AS_HalfDeath:// 적의 체력이 반 이하인 녀석을 찾는다.
                FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                tarPlayer = _Util_CurrentLife(targetList, false, force ? 1f : 0.5f);
                if (tarPlayer != null)
                {
                    tarPos = tarPlayer.transform.position;
                    rtn = true;
                }
                break;
            // Fires only when this character's own ratio is at or below 0.4 (1 when forced), then
            // takes the first target found.
            case NAutoSkillFlag.AS_SelfAlmostDeath:// 나의 체력이 반 이하인 녀석이다.
                if (_Util_CurrentLife(m_Player, false, force ? 1f : 0.4f) != null)
                {
                    FindSkillApplyTarget(skillData, targetList, m_Player.GetTeamFlag(), 999, 0.0f, exceptList);
                    if (targetList.Count > 0)
                    {
                        tarPlayer = targetList[0];
                        tarPos = tarPlayer.transform.position;
                        rtn = true;
                    }
                }
                break;
        }
        if (skillData.m_TargetingType == NTargetingType.ProjectileSpot
            || skillData.m_TargetingType == NTargetingType.ExplosionSpot
            || skillData.m_TargetingType == NTargetingType.MeleeSpot)
        {
            movePos = true;
        }
        return rtn;
    }
    // 스킬 슬롯을 찾아온다.
    protected int GetSkillSlot(NSkillData skillData)
    {
        // Active slots map to their offset from Skill_Active1, so Skill_Active1 gives 0 and the
        // next value gives 1. The ultimate gives 2, and anything else gives -1.
        int slotType = -1;
        NSKillInstType skillType = m_Player.m_SkillInven.FindSkillSlot(skillData);
        if (skillType >= NSKillInstType.Skill_Active1 && skillType < NSKillInstType.Skill_Ultimate)
        {
            slotType = (int)(skillType) - (int)(NSKillInstType.Skill_Active1);
        }
        // 궁극기
        if (skillType == NSKillInstType.Skill_Ultimate)
        {
            slotType = 2;
        }
        return slotType;
    }

    // 네비게이션 높이를 고려해서 AttachNavGround 를 함수를 만들어둠
    public Vector3 AttachNavGround(Vector3 pos)
    {
        Vector3 result = pos;
        if (m_Navi != null && m_Navi.m_NavMeshAgent != null)
        {
            bool enable = m_Navi.m_NavMeshAgent.enabled;
            m_Navi.m_NavMeshAgent.enabled = true;
            pos.y += 0.1f;
            NavMeshHit hit;
            if (m_Navi.m_NavMeshAgent.Raycast(pos, out hit))
            {
                result = hit.position;
            }
            else if (NSmartPickManager.sm_Instance != null)
            {
                Ray ray = new Ray();
                RaycastHit rayHit = new RaycastHit();
                ray.origin = pos;
                ray.direction = Vector3.down;
                if (Physics.Raycast(ray, out rayHit, 100f, NSmartPickManager.sm_Instance.m_GroundMask.value))
                {
                    result = rayHit.point;
                }
            }
            m_Navi.m_NavMeshAgent.enabled = enable;
        }
        return result;
    }
    #endregion
    /// <summary>
    /// Shared by every AI instance and advanced only by ReserveSkill.
    /// </summary>
    public static int sm_AiTacticalTicket = 0;
    /// <summary>
    /// Per-state scratch record. m_SyncPath holds the cinematic path for Sync and the animator
    /// parameter name for Mecanim.
    /// </summary>
    public class NAiStateInfo
    {
        // 이동중일때 설정값
        public bool m_MoveSignal;

        // Sync설정값
        public string m_SyncPath;
        public int m_MecanimInt;
        public Vector3 m_TarMovePos = Vector3.zero;
        public Quaternion m_TarMoveRot = Quaternion.identity;
    }
    /// <summary>
    /// One reservation. TurnQueueAction turns the single target into a one-entry list and gives
    /// m_TarMove, m_TarPos and m_TarRot to SetAiState_Skill through ExcuteReserveSkill.
    /// </summary>
    public class NSkillReserveInfo
    {
        // 예약 정보
        protected NPlayer m_ReserveTargetObj;
        public NSkillData m_ReserveSkillData;
        public bool m_TarMove;
        public Vector3 m_TarPos;
        public Quaternion m_TarRot;

        // accessor
        public NPlayer ReserveTargetObj { get { return m_ReserveTargetObj; } set { this.m_ReserveTargetObj = value; } }
    }
}
