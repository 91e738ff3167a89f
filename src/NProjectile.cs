/*
 * Moves skill projectiles each frame: they fly forward, can home on a target player or a fixed
 * spot, accelerate within a speed range and drift under a constant force. Each frame a forward
 * raycast as long as that frame's travel finds hits, and OnCollision passes them to TryAddHitObj.
 * A hit that passes can spawn explosions, apply damage, bounce the projectile, retarget it to a
 * new chase target, or start its destroy phase. Once the destroy delay ends, a projectile with
 * m_ReturnChase can fly back and home on its owner. SpawnProjectile builds and initializes the
 * instance, and NProjectileGui reuses the movement to fly an icon across the screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
///  [호밍 탄막]
/// </summary>
public class NProjectile : MonoBehaviour
{
	/// <summary>
	/// When set, the projectile is not destroyed after its destroy delay the first time; it turns
	/// around and homes on its owner instead.
	/// </summary>
	public bool	m_ReturnChase;
	public float m_StartSpeed = 0;
	public float m_SpeedMax = 0;
	public float m_SpeedMin = 0;
	public float m_Accelerate = 0;
	public LayerMask m_HitMask;
	public bool m_Chase = false;
	public float m_HeadingDegree = 0;
	public float m_RandStartSpeedMin = 0;
	public float m_RandStartSpeedMax = 0;
	/// <summary>
	/// Base number of hits before the projectile ends; InitProjectile adds the owner's projectile
	/// hit bonus to it.
	/// </summary>
	public int m_HitCount = 1;
	/// <summary>
	/// Seconds of flight before the destroy phase starts; m_ProcTime is measured against it.
	/// </summary>
	public float m_LifeTime = 0;
	/// <summary>
	/// Seconds spent in the destroy phase before the object is destroyed or starts its return
	/// flight.
	/// </summary>
	public float m_DestroyTime = 0;
	public bool m_EnableDamage = false;
	public bool m_MatchRotation = true;
	public Vector3 m_Force; 
    /// <summary>
    /// Base number of times the projectile may hop to a new target after a hit; InitProjectile adds
    /// the owner's ChaseAdd buff value.
    /// </summary>
    public int m_ChaseCount = 0;
    public float m_ChaseRange = 0;
	[HideInInspector]
	public float m_BuffParam = 0;
    [HideInInspector]
    public NBuffType m_BuffType = NBuffType.None;

	/// <summary>
	/// Set only by SpawnProjectile, when the owner does not use time scale; while it is active,
	/// Update uses unscaled delta time.
	/// </summary>
	protected NZeroTimeUpdater m_ZeroTimeUpdater = null;
    public NZeroTimeUpdater ZeroTimeUpdater { get { return m_ZeroTimeUpdater; } set { m_ZeroTimeUpdater = value; } }

    protected NPlayer m_OwnerPlayer			 = null;
	/// <summary>
	/// Set by ProcessReflect to the player who bounced the projectile; GetOwerPlayer prefers it, so
	/// later team checks treat the reflector as the owner.
	/// </summary>
	protected NPlayer m_OverrideOwnerPlayer  = null;
	protected NPlayer m_Target				 = null;
	/// <summary>
	/// The target hit before the current one; the chase search tries to exclude it, so the
	/// projectile does not simply bounce back and forth between two players.
	/// </summary>
	protected NPlayer m_LastChaseTarget      = null;
    public NPlayer Target { get { return m_Target; } set { m_Target = value; } }
    protected NSkillInstance m_SkillInst	 = null;
	/// <summary>
	/// Objects already hit; they are skipped for further hits, and the list is capped at the total
	/// hit count.
	/// </summary>
	protected List<GameObject> m_OnHitList	 = null;
	/// <summary>
	/// Marks the destroy phase. While it is set, Update only counts down m_DestroyTime and no
	/// longer moves or collides.
	/// </summary>
	protected bool  m_WillDestroy			 = false;
	/// <summary>
	/// One timer used for both phases: lifetime before the destroy phase, then the destroy delay.
	/// SetWillDestroy resets it to zero between them.
	/// </summary>
	protected float m_ProcTime				 = 0;
	protected float m_CurSpeed				 = 0;
	/// <summary>
	/// Used as a per-second Slerp factor, not as an angle: 90 degrees gives about 1.57, so at 0.02
	/// s per frame the heading closes about 3% of the gap each frame.
	/// </summary>
	protected float m_HeadingRad			 = 0;
	protected int	m_CurHitCountStep		 = 0;
	protected int	m_AddChaseCnt  			 = 0;
    public int AddChaseCnt { get { return m_AddChaseCnt; } set { m_AddChaseCnt = value; } }
    protected int	m_CurChaseCountStep	     = 0;
    public int CurChaseCountStep { get { return m_CurChaseCountStep; } set { m_CurChaseCountStep = value; } }

    protected bool  m_ReAct					 = false;
    public bool ReAct { get { return m_ReAct; } set { m_ReAct = value; } }

    protected NApplyType m_ApplyType		 = NApplyType.None;
    public NApplyType ApplyType { get { return m_ApplyType; } }
	protected Vector3	 m_TargetSpot		 = Vector3.zero;
    public Vector3 TargetSpot { get { return m_TargetSpot; } set { m_TargetSpot = value; } }
    /// <summary>
    /// Set once the return flight starts. A second destroy phase then ends in immediate
    /// destruction.
    /// </summary>
    protected bool		 m_ProcReturn		 = false;
	/// <summary>
	/// Set when the owner grants extra hits. The homing branch is then skipped, so the projectile
	/// flies straight and pierces.
	/// </summary>
	protected bool		 m_ForcePass		 = false;
	protected int		 m_AddHitCount		 = 0;
	public Ray m_Ray;
	public RaycastHit m_Hit;
	protected bool m_IsOriginal = true;
	public bool IsOriginal { get { return m_IsOriginal; } set { m_IsOriginal = value; } }
	protected bool m_IsDuplicated = false;
	public bool IsDuplicated { get { return m_IsDuplicated; } set { m_IsDuplicated = value; } }
	
	private void Awake()
	{
		// Created here so the hit list exists before InitProjectile or any collision runs.
		m_OnHitList = new List<GameObject>();
	}
	
	// Use this for initialization
	private void Start()
	{
	}
	
	// Update is called once per frame
	protected virtual void Update()
	{
		// Delta is chosen once per frame and drives timers, acceleration, steering and movement
		// alike.
		float Delta;
		if(m_ZeroTimeUpdater != null)
		{	// ZeroTime 갱신자가 있음
			if(m_ZeroTimeUpdater.m_ForceActive ||
				m_ZeroTimeUpdater.m_ZeroTimeActive)
			{	// Zero Time 상태임
				// Zero-time mode runs on unscaled time, so the projectile keeps moving while game
				// time is slowed or stopped.
				Delta = NUtil.UnscaledGameDeltaTime();
			}
			else
			{	// 보통 Time 상태임
				Delta = NUtil.GameDeltaTime();
			}
		}
		else
		{	// ZeroTime 갱신자가 없음
			Delta = NUtil.GameDeltaTime();
		}
		
		// 게임 포즈 중 이면
		if(NGamePauseDlg.sm_Instance != null)
			Delta = 0.0f;
		
		// In the destroy phase the projectile stands still and only its timer runs.
		if(m_WillDestroy)
		{
			// A returning projectile that reached its destroy phase (for example on touching its
			// owner) is removed at once, with no second delay.
			if(m_ProcReturn)
			{
				Destroy(gameObject);
				return;
			}
			
			m_ProcTime += Delta;
			
			if(m_ProcTime > m_DestroyTime)
			{
				// The return starts only once: the hit list is cleared so players can be hit again
				// on the way back, and the projectile turns to face its owner at once.
				if(!m_ProcReturn && m_ReturnChase)
				{
					m_ProcReturn  = true;
					m_WillDestroy = false;
					m_ProcTime    = 0;
					m_OnHitList.Clear();
					m_Target = m_OwnerPlayer;
					m_Chase  = true;
					if(m_Target != null)
						transform.rotation = Quaternion.LookRotation(m_Target.GetHitPosition() - transform.position);
				}
				else
					Destroy(gameObject);
			}
			return;
		}
		
		m_ProcTime += Delta;
		// Passing the lifetime does not stop movement this frame; the destroy phase takes effect
		// from the next Update.
		if(m_ProcTime > m_LifeTime)
			SetWillDestroy();
		
		// Speed changes by m_Accelerate per second within [m_SpeedMin, m_SpeedMax]: at speed 10,
		// acceleration 5 and delta 0.1 it becomes 10.5.
		if(m_Accelerate != 0)
			m_CurSpeed = Mathf.Clamp(m_CurSpeed + m_Accelerate * Delta, m_SpeedMin, m_SpeedMax);
		
		// 추격
		Vector3 tarPos = Vector3.zero;
		GameObject colObj = null;
		// Homing runs only for a chasing projectile whose target is alive (Enable) and that is not
		// in straight pierce mode; otherwise it flies straight and accepts any raycast hit.
		if (m_Target != null && m_Target.m_PlayerState == NPlayerState.Enable && m_Chase && !m_ForcePass)
		{
			if(!m_ProcReturn && m_SkillInst != null && m_SkillInst.m_SkillData != null &&
				m_SkillInst.m_SkillData.m_TargetingType == NTargetingType.ProjectileSpot)
			{	// 리턴 되지 않았고, 투사체 이펙트인 경우
				// Spot-targeted skills home on the fixed spot given at spawn rather than on the
				// target's body; on the return flight the owner's hit position is used.
				tarPos = m_TargetSpot;
			}
			else
				tarPos = m_Target.GetHitPosition();
			
			// When the projectile already sits on the aim point there is no direction to face, and
			// LookRotation would fail, so the frame is skipped.
			Vector3 tVec = tarPos - transform.position;
			if(tVec == Vector3.zero)
				return;
			
			if(!m_ProcReturn && m_SkillInst != null && m_SkillInst.m_SkillData != null && 
				m_SkillInst.m_SkillData.m_TargetingType == NTargetingType.ProjectileSpot)
			{	// 리턴 되지 않았고, 투사체 이펙트인 경우
				float curDist = tVec.magnitude;
				// The 0.1 margin snaps the projectile onto the spot once it is almost there: at
				// speed 20 and delta 0.05 it arrives when the spot is within 1.1 units.
				if((m_CurSpeed * Delta + 0.1f) >= curDist)
				{	// 거리가 가까우면 도착 처리
					if(m_ProcReturn)
						m_WillDestroy = true;
					else
						SetWillDestroy();
					
					// This frame's travel reaches the spot, so the projectile is placed on it and
					// flagged. Farther away, it flies on at its configured speed below.
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(tVec), m_HeadingRad * Delta);
					transform.position = tarPos;
					
					return;
				}
			}
			
			// In homing mode only a ray hit on the target's own object counts, so the projectile
			// passes through whatever else the mask would catch.
			if(CheckCollosion(m_Target.gameObject, m_CurSpeed * Delta, ref colObj, ref tarPos))
			{	// 충돌 ( 명중 )
				// 대상을 검증한다.
				// 유효한 대상이 아니면 충돌 무시
				if(OnCollision(colObj))
				{	// 서로 회전 체크
					// An accepted hit places the projectile on the hit point; a rejected one
					// leaves it where it is for this frame.
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(tVec), m_HeadingRad * Delta);
					transform.position = tarPos;
				}
				return;
			}
			else
			{
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(tVec), m_HeadingRad * Delta);
				transform.position += transform.forward * m_CurSpeed * Delta;
			}
		}
		else
		{
			// Without homing, any masked collider in the ray's path is a candidate hit, and the
			// projectile still moves its full step afterwards.
			if(CheckCollosion(null, m_CurSpeed * Delta, ref colObj, ref tarPos))
				OnCollision(colObj);
			transform.position += transform.forward * m_CurSpeed * Delta;
		}
		
		// The force is a constant velocity added on top of forward flight, such as drift or
		// gravity, applied after the main move.
		if(!NUtil.IsVecZero(m_Force, 0.001f))
		{
			Vector3 force = transform.position + m_Force * Delta;
			// The projectile turns toward the drift direction at a rate of Delta, so it slowly
			// faces along the force.
			if(m_MatchRotation)
			{	// 회전 조정 필요 시
				Vector3 rotVec = force - transform.position;
				if(!NUtil.IsVecZero(rotVec, 0.001f))
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(rotVec), Delta);
			}
			transform.position = force;
		}
	}
	
	/// <summary>
	/// Casts from the current position along forward for exactly this frame's travel, so hits
	/// between frames are not skipped. Only the first collider hit is considered.
	/// </summary>
	private bool CheckCollosion(GameObject tarObj, float vel, ref GameObject colObj, ref Vector3 tarPos)
	{
		// 전면을 체크해서 충돌확인한다.
		m_Ray.origin = transform.position;
		m_Ray.direction = transform.forward;

		if (Physics.Raycast(m_Ray, out m_Hit, vel, m_HitMask))
		{
            if (tarObj != null)
            {
                // If the first hit is not the wanted target, it reports no collision rather than
                // looking for more hits behind it.
                if (tarObj == m_Hit.collider.gameObject)
                {
                    colObj = m_Hit.collider.gameObject;
                    tarPos = m_Hit.point;
                    return true;
                }
            }
            else
            {
                colObj = m_Hit.collider.gameObject;
                tarPos = m_Hit.point;
                return true;
            }
		}
		return false;
	}
	
	/// <summary>
	/// Enters the destroy phase and restarts the shared timer, so m_DestroyTime is counted from
	/// now.
	/// </summary>
	protected void SetWillDestroy()
	{
		m_WillDestroy = true;
		m_ProcTime    = 0;
	}
	
	// 초기화
	public virtual void InitProjectile(NPlayer ownerPlayer, NPlayer tarPlayer,
	                           NSkillInstance skillInst, NApplyType applyType, bool reAct, float buffParam, Vector3 tarSpot,
                               NBuffType buffType)
	{
        // Expected once, right after Instantiate. Owner buffs are read here, so later buff changes
        // do not affect this projectile.
        m_AddChaseCnt = 0;
        if (ownerPlayer != null)
			m_AddChaseCnt = (int)ownerPlayer.m_Ability.GetBuffValue(NBuffType.ChaseAdd, null);

		if (ownerPlayer != null && skillInst != null)
			m_AddHitCount = ownerPlayer.m_Ability.GetHitCountProj(skillInst.m_SkillData);
		
		m_OwnerPlayer = ownerPlayer;
		
		// A projectile without homing keeps no target, which also leaves the single-hit target
		// rule in TryAddHitObj inactive.
		if(m_Chase)
			m_Target = tarPlayer;
		else
			m_Target = null;
		
		m_SkillInst			= skillInst;
        // Hits and chases left both start from the base values plus the owner's bonuses;
        // OnCollision counts them down.
        m_CurHitCountStep   = m_HitCount + m_AddHitCount; 
        m_CurChaseCountStep = m_ChaseCount + m_AddChaseCnt;
		m_BuffParam 		= buffParam;
		m_TargetSpot		= tarSpot;
        m_BuffType          = buffType;
		m_ReAct             = reAct;

		m_ApplyType = applyType;
		if(m_AddHitCount > 0) // 특수 탄막
			m_ForcePass = true;
		
		m_HeadingRad = m_HeadingDegree * Mathf.Deg2Rad;
		// Start speed plus a random bonus, clamped: start 10 with a random bonus of 0 to 5 gives
		// 10 to 15, then is limited by the min and max.
		m_CurSpeed = Mathf.Clamp(m_StartSpeed + UnityEngine.Random.Range(m_RandStartSpeedMin, m_RandStartSpeedMax), m_SpeedMin, m_SpeedMax);
	}
	
	/// <summary>
	/// Decides whether a collision counts as a new hit and records it in the hit list. Returning
	/// false means it is ignored or it bounced.
	/// </summary>
	private bool TryAddHitObj(GameObject obj, NPlayer onhitPlayer)
	{
		// 공격 유효 검사
		// 적용 타입에 따른 체크
		if (CheckApplyAble(onhitPlayer) && ProcessReflect(obj, onhitPlayer)) 
			return false;
		
		// A single-hit projectile whose aimed target is in the hit mask can hit only that target,
		// once; layer 8 tests mask bit 256.
		if ((m_HitCount  + m_AddHitCount)== 1 && onhitPlayer != null && m_Target != null)
		{
			if((1<<m_Target.gameObject.layer & m_HitMask.value) != 0)
			{	// 에임 된  타겟이 m_HitMask 에 있으면 1개만 맞추고 죽는다.
				if(m_Target.gameObject == obj)
				{
					if(m_OnHitList != null)
					{
						foreach(GameObject go in m_OnHitList)
						{
							if(go == null)
								continue;
							if(go == obj)
								return false;
						}
						m_OnHitList.Add(obj);
					}
					
					return true;
				}
				return false;
			}
		}
		
		// Only explosion obstacles from the owner's own team are passed through. Any other
		// obstacle uses up the projectile: one hit left and no further chasing.
		if (obj.layer == LayerMask.NameToLayer("Obstacle"))
		{	// 장애물에 의해서, 동작이 달라지면 안됨. 장애물에 상관없이 적용 규칙이 깨지면 안됨.
			NExplosion exp = obj.GetComponentInParent<NExplosion>();
			if (exp != null && exp.OwnerPlayer != null && GetOwerPlayer() != null && exp.OwnerPlayer.GetTeamFlag() == GetOwerPlayer().GetTeamFlag())
				return false;
			
			m_CurHitCountStep = 1;
			m_CurChaseCountStep = 0;
		}

		// Once the hit list holds as many objects as the total hit count, no new object can be
		// hit.
		if(m_OnHitList != null && (m_HitCount + m_AddHitCount) > 0 && 
			m_OnHitList.Count >= (m_HitCount + m_AddHitCount))
			return false;
		
		if(!CheckApplyAble(onhitPlayer))
			return false;
		
		// Players flagged as not targetable are not hit.
		if (onhitPlayer != null && !onhitPlayer.m_Ability.GetTargetEnableState()) // 타겟 불가 상태
			return false;
		
		if(m_OnHitList != null)
		{	// 순방향 충돌
			foreach(GameObject go in m_OnHitList)
			{
				if(go == null)
					continue;
				if(go == obj)
					return false;
			}
			// Objects destroyed since their hit leave null entries, which the loop skips.
			m_OnHitList.Add(obj);
		}

		if(m_SkillInst.m_SkillData != null && m_SkillInst.m_SkillData.m_TargetingType == NTargetingType.ProjectileSpot)
		{
			return true;
		}

		return true;
	}
	
	/// <summary>
	/// Bounces the projectile off an enemy team's explosion obstacle whose owner has the obstacle
	/// reflect ability, or off a hit player with projectile reflection.
	/// </summary>
	private bool ProcessReflect(GameObject colObj, NPlayer onhitPlayer)
	{
		if (colObj == null)
            return false;

		bool doReflect = false;

		// 장애물에 튕김		
		if (colObj.layer == LayerMask.NameToLayer("Obstacle"))
		{	// 장애물에 의해서, 동작이 달라지면 안됨. 장애물에 상관없이 적용 규칙이 깨지면 안됨.
			NExplosion exp = colObj.GetComponentInParent<NExplosion>();
			if (exp != null && exp.OwnerPlayer != null && GetOwerPlayer() != null && exp.OwnerPlayer.GetTeamFlag() != GetOwerPlayer().GetTeamFlag())
			{	// 장애물 폭발체 중에서 상대팀만 체크한다.
				// "수호의 힘"에 의해서 튕김
				// 장애물 폭발체의 소유자의 어빌리티 처리
				if (exp.OwnerPlayer.m_Ability.GetObstacleReflectionProjEnableState(this))
				{
					onhitPlayer = exp.OwnerPlayer;
					doReflect    = true;
				}
			}
		}
		else if (onhitPlayer != null && onhitPlayer.m_Ability.GetReflectionProjEnableState())
			doReflect = true; // 타격 유닛의 능력치에 의해서 튕김

		// 반격 레벨 체크
		if (doReflect && m_SkillInst != null && m_SkillInst.m_SkillData != null &&
			m_SkillInst.m_SkillData.m_TarBuffData != null && m_SkillInst.m_SkillData.m_TarBuffData.m_BuffTypeData != null &&
			m_SkillInst.m_SkillData.m_TarBuffData.m_BuffTypeData.m_CleanAble == false && 
			m_SkillInst.m_SkillData.m_TarBuffData.m_BuffTypeData.m_ActCleanAble == false)
		{	// 해당 버프가 clean 불가능이다.
			// 반격 불가
			doReflect = false;
		}

		if (doReflect)
		{	// 반사된 진행 방향 조정
			// A homing projectile now homes on its original owner; the reflector becomes the owner
			// for team checks.
			if (m_Target != null)
				m_Target = m_OwnerPlayer;

			m_OverrideOwnerPlayer = onhitPlayer;

			// Only the horizontal part turns around and height is kept: forward (0.6, 0.2, 0.8)
			// becomes (-0.6, 0.2, -0.8).
			Vector3 dir = transform.forward;
			dir.x *= -1.0f;
			dir.z *= -1.0f;
			transform.rotation = Quaternion.LookRotation(dir);
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Checks the apply type against the current owner, which is the reflector after a bounce; with
	/// no owner or no hit player it allows the hit.
	/// </summary>
	private bool CheckApplyAble(NPlayer onhitPlayer)
	{
		if (m_SkillInst.m_SkillData != null && GetOwerPlayer() != null && onhitPlayer != null)
		{
			switch(m_ApplyType)
			{
				case NApplyType.None    :
					// 없음
					break;
				case NApplyType.Enemy   :
				case NApplyType.EnemyAll:
					if(GetOwerPlayer().GetTeamFlag() == onhitPlayer.GetTeamFlag())
						return false;
					break;
				case NApplyType.Team    :
				case NApplyType.TeamAll :
					if(GetOwerPlayer().GetTeamFlag() != onhitPlayer.GetTeamFlag())
						return false;
					break;
				// Only dead (non-Enable) players on the owner's team can be hit by these types.
				case NApplyType.TeamDeath    :
				case NApplyType.TeamDeathAny :
					if(onhitPlayer.m_PlayerState == NPlayerState.Enable ||
						GetOwerPlayer().GetTeamFlag() != onhitPlayer.GetTeamFlag())
						return false;
					break;
				case NApplyType.Self    :
					if(GetOwerPlayer() != onhitPlayer)
						return false;
					break;
				case NApplyType.All     :
					// 모두
					break;
				case NApplyType.Max     :
					// max
					break;
			}
		}
		return true;
	}

	/// <summary>
	/// Entry point for a collider reported by outside code; it goes through the same hit handling
	/// as raycast hits.
	/// </summary>
	public void OnExplosionEnter(Collider col)
	{
		if(col == null || col.gameObject == null)
			return;
		
		OnCollision(col.gameObject);
	}
	
	/// <summary>
	/// Returns true when the collision was accepted as a hit without a bounce; the homing path in
	/// Update then snaps onto the hit point.
	/// </summary>
	private bool OnCollision(GameObject colObj)
	{
		if(m_WillDestroy == true)
			return false;

		NPlayer onhitPlayer = null;
		if(colObj != null)
		{
			int layer = 1<<colObj.layer;
			if((layer & m_HitMask.value) == 0)
				return false;
			
			onhitPlayer = colObj.GetComponent<NPlayer>();
		}

		// A returning projectile touching its owner enters the destroy phase, which Update ends in
		// destruction on the next frame.
		if(m_ProcReturn)
		{	// 복귀
			if(m_Target == onhitPlayer)
			{
				m_WillDestroy = true;
				return false;
			}
		}

		if(TryAddHitObj(colObj, onhitPlayer))
		{	// 명중
			// 폭발
			if(m_ReAct == false && m_SkillInst.m_SkillData != null && m_SkillInst.m_SkillData.m_ExplosionData != null)
            {                    
				NExplosion.SpawnExplosion(m_OwnerPlayer, m_Target, transform.position, 
					                      Quaternion.identity, transform.localScale, transform.forward * -1.0f,
					                      m_SkillInst, m_SkillInst.m_SkillData.m_ExplosionData, m_SkillInst.m_SkillData.m_ApplyType, false, 0,
                                          NBuffType.None);
            }

			// 명중 플래시 AOE 차용
			if(m_SkillInst.m_SkillData != null && m_SkillInst.m_SkillData.m_ExpFlashData != null)
			{
				NExplosionData expData = null;
				if(m_ReAct)
					expData = m_SkillInst.m_SkillData.m_ExpReFlashData; // null 이면 소환 의미 없음
				else
					expData = m_SkillInst.m_SkillData.m_ExpFlashData;

				if(expData != null)
					NExplosion.SpawnExplosion(m_OwnerPlayer, m_Target, transform.position, 
					                          Quaternion.identity, transform.localScale, transform.forward * -1.0f,
					                          m_SkillInst, expData, NApplyType.None, false, 0,
					                          NBuffType.None);
			}
			
			// 데미지 (TryAddHitObj 통과시에만 데미지)
			if(m_EnableDamage && m_OwnerPlayer != null && onhitPlayer != null)
			{
				if(m_ReAct)
					m_OwnerPlayer.ApplyReActSkill(m_BuffType, onhitPlayer, m_SkillInst, transform.position, m_BuffParam, this, null);
				else
					m_OwnerPlayer.ApplySkill(onhitPlayer, m_SkillInst, transform.position, this, null);
			}

			// 명중 후 튕김처리( 장애물 튕김 등)

			if (CheckApplyAble(onhitPlayer) && ProcessReflect(colObj, onhitPlayer))
				return false;

			// 명중
			if(m_CurHitCountStep > 0)
			{
				m_CurHitCountStep--;
				bool willDestroy = false;
				// 추가 체이스 처리
				if(m_CurChaseCountStep > 0)
				{
                    // Each hop uses one chase and keeps the projectile alive even when its hits
                    // are used up, as long as a new target is found.
                    m_CurChaseCountStep--;
                    if (m_OwnerPlayer != null && m_SkillInst.m_SkillData != null)
                    {
                        List<NPlayer> tarPlayers = new List<NPlayer>();
                        if (m_LastChaseTarget != null)
                        {
                            // The previous target is put into the exclusion list only for this
                            // search. If nobody else is in range, a second search without it is
                            // run.
                            m_OnHitList.Add(m_LastChaseTarget.gameObject);
                            m_OwnerPlayer.m_Ai.FindSkillApplyTarget(m_SkillInst.m_SkillData, tarPlayers, m_OwnerPlayer.GetTeamFlag(), transform.position, 1, m_ChaseRange, m_OnHitList, false);
                            m_OnHitList.Remove(m_LastChaseTarget.gameObject);
                        }

                        if (tarPlayers.Count == 0)
                        {
                            m_OwnerPlayer.m_Ai.FindSkillApplyTarget(m_SkillInst.m_SkillData, tarPlayers, m_OwnerPlayer.GetTeamFlag(), transform.position, 1, m_ChaseRange, m_OnHitList, false);
                        }

                        if (tarPlayers.Count > 0)
                        {
                            m_LastChaseTarget = m_Target;
                            m_Target = tarPlayers[0];
                            if (m_CurHitCountStep <= 0)
                            {
                                // When the hits are used up, a hop starts a new round: the hit
                                // list is cleared and the full hit count returns.
                                m_OnHitList.Clear();
                                m_CurHitCountStep = m_HitCount + m_AddHitCount;
                            }
                        }
                        else
                            willDestroy = true;
                    }
				}
				else if(m_CurHitCountStep <= 0)
					willDestroy = true;
				
				if(willDestroy)
					SetWillDestroy();
			}
			return true;
		}
		return false;
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////
	//
	//		투사체 소환
	//
	///////////////////////////////////////////////////////////////////////////////////////////////
	public static GameObject SpawnProjectile(NPlayer ownerPlayer, NPlayer tarPlayer, 
	                                         Vector3 spawnPos, Quaternion spawnRot, Vector3 spawnScale, 
	                                         NSkillInstance skillInst, Vector3 tarSpot, 
	                                         NProjectileData projData = null, NApplyType applyType = NApplyType.None,
                                             bool reAct = false, float buffParam = 0, NBuffType buffType = NBuffType.None)
	{
		if(skillInst == null)
			return null;
		
		NProjectileData data = projData;
		if(data == null)
			data = skillInst.m_SkillData.m_ProjectileData;
		
		if(data == null)
			return null;
		
		// The prefab comes from the given projectile data, or otherwise from the skill's data; if
		// either is missing, or the prefab fails to load, nothing is spawned and null is returned.
		GameObject resObj = AssetLoader.LoadAsset<GameObject>(data.m_ProjectilePrefab, true, GameLoad.CachingType.Mortality_LoadStep);
		if(resObj == null)
			return null;
		
		GameObject obj = (GameObject)Instantiate(resObj);
		if(obj != null)
		{
			GameObject spawnRoot = null;
			if(NCineConfig.sm_Instance != null)
				spawnRoot = NCineConfig.sm_Instance.GetSpawnRoot(false);
			
			if(spawnRoot != null)
				obj.transform.parent = spawnRoot.transform;
			
			// Spawn values are added to the prefab's own transform: position and Euler angles are
			// summed, and scale is multiplied axis by axis.
			obj.transform.position = obj.transform.position + spawnPos;
			Vector3 rot = obj.transform.rotation.eulerAngles + spawnRot.eulerAngles;

			obj.transform.rotation = Quaternion.Euler(rot);

			obj.transform.localScale = new Vector3(obj.transform.localScale.x * spawnScale.x,
			                                       obj.transform.localScale.y * spawnScale.y,
			                                       obj.transform.localScale.z * spawnScale.z);

			NProjectile proj = obj.GetComponent<NProjectile>();
			if(proj != null)
			{
				proj.InitProjectile(ownerPlayer, tarPlayer, skillInst, 
				                    applyType == NApplyType.None ? skillInst.m_SkillData.m_ApplyType : applyType, 
				                    reAct,
				                    buffParam, tarSpot,
                                    buffType);
				// Owners that ignore time scale get a zero-time updater, so their projectiles keep
				// moving during time stops.
				if (ownerPlayer != null && !ownerPlayer.UseTimeScale)
                {	// Use TimeScale 클래스 설정
                    proj.m_ZeroTimeUpdater = obj.AddComponent<NZeroTimeUpdater>();
                    if (proj.m_ZeroTimeUpdater)
                    {
                        proj.m_ZeroTimeUpdater.StartZeroTimeUpdater();

                        if (NGameManager.sm_GameManager != null)
                            NGameManager.sm_GameManager.m_MonopolyObjList.Add(proj.m_ZeroTimeUpdater);
                    }
				}
				if (ownerPlayer != null && ownerPlayer.m_Ability != null)
				{
					// Lets the owner's buffs react to the new projectile after it is fully
					// initialized.
					ownerPlayer.m_Ability.OnBuffNotify_OnProjectile(proj);
				}
			}
		}
		return obj;
	}

	/// <summary>
	/// Lets players already hit be hit again, since duplicates are blocked only through this list.
	/// </summary>
	public void ClearOnHitObjList()
	{	// 데미지를 다시 줄 수있도록 명중 리스트를 초기화 한다.
		if(m_OnHitList != null)
			m_OnHitList.Clear();
	}

	private NPlayer GetOwerPlayer()
	{	// 투사체가 돌아가는 중에는 소유자가 "주인" 체인지
		if (m_OverrideOwnerPlayer != null)
			return m_OverrideOwnerPlayer;

		return m_OwnerPlayer;
	}
}

/// <summary>
/// Screen-space variant: after Launch it flies from one screen position to another, then shows the
/// drop icon and optional flash effect and ends.
/// </summary>
public class NProjectileGui : NProjectile
{
	private Vector3 m_TarPos = Vector3.zero;
	private NPlayerStateInfo.NDeathSpawnType m_DeathSpawnType;
	public GameObject m_FlashGui = null;
	
	// Use this for initialization
	private void Start()
	{
	}
	
	// Update is called once per frame
	protected override void Update()
	{
		float Delta;
		// Unscaled time is used whenever an updater is attached, whether or not zero time is
		// active, and no pause check is made.
		if(m_ZeroTimeUpdater)
			Delta = NUtil.UnscaledGameDeltaTime();
		else
			Delta = NUtil.GameDeltaTime();
		
		if(m_WillDestroy)
		{
 			m_ProcTime += Delta;
			if(m_ProcTime >= m_DestroyTime)
			{
				if(!m_ProcReturn && m_ReturnChase)
				{
					m_ProcReturn  = true;
					m_WillDestroy = false;
					m_OnHitList.Clear();
					m_Target = m_OwnerPlayer;
					m_Chase  = true;
				}
				else
					Destroy(gameObject);
			}
			return;
		}
		
		m_ProcTime += Delta;
		if(m_ProcTime >= m_LifeTime)
			SetWillDestroy();
		
		if(m_Accelerate != 0)
			m_CurSpeed = Mathf.Clamp(m_CurSpeed + m_Accelerate * Delta, m_SpeedMin, m_SpeedMax);
		
		Vector3 tarPos = m_TarPos;
		if(m_Chase)
		{
			Vector3 tVec = tarPos - transform.position;
			// Arrival is checked against this frame's full travel, without the base class's extra
			// margin.
			if(tVec == Vector3.zero ||
			   tVec.magnitude <= m_CurSpeed * Delta)
			{
				transform.position = tarPos;
				SetWillDestroy();

				// UI가 출력된다.
				if(NSceneGameRootGui.sm_Instance)
					NSceneGameRootGui.sm_Instance.ShowDropIcon(m_DeathSpawnType, true);
				
				if(m_FlashGui != null)
				{
					// The flash effect is added under the UI camera and placed at the target
					// screen position.
					GameObject obj = NGuiBase.AddChild(NGameManager.sm_GameManager.UI_Cam, m_FlashGui, false);
					if(obj != null)
					{
						obj.transform.position = m_TarPos;
					}
				}
				return;
			}
			
			// 회전
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(tVec), m_HeadingRad * Delta);
			// 이동
			transform.position += transform.forward * m_CurSpeed * Delta;
		}
		else
		{
			// 이동
			transform.position += transform.forward * m_CurSpeed * Delta;
		}
		
		if(!NUtil.IsVecZero(m_Force, 0.001f))
		{
			Vector3 force = transform.position + m_Force * Delta;
			if(m_MatchRotation)
			{	// 회전 조정 필요 시
				Vector3 rotVec = force - transform.position;
				if(!NUtil.IsVecZero(rotVec, 0.001f))
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(rotVec), Delta);
			}
			transform.position = force;
		}
	}
	
	/// <summary>
	/// Must be called after the object exists. It places the icon at screenPos with z set to 0,
	/// stores the destination and the drop type shown on arrival, and sets speed as InitProjectile
	/// does.
	/// </summary>
	public void Launch(Vector3 screenPos, Vector3 tarScreenPos, NPlayerStateInfo.NDeathSpawnType deathSpawnType)
	{
		screenPos.z = 0.0f; // z삽입 위치 조정
		transform.position = screenPos;
		m_TarPos = tarScreenPos;
        m_DeathSpawnType = deathSpawnType;

		m_HeadingRad = m_HeadingDegree * Mathf.Deg2Rad;
		m_CurSpeed = Mathf.Clamp(m_StartSpeed + UnityEngine.Random.Range(m_RandStartSpeedMin, m_RandStartSpeedMax), m_SpeedMin, m_SpeedMax);
	}
}
