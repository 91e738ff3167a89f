/*
 * Steps the particles and animations under its GameObject by hand using unscaled game time, scaled
 * by its own TimeScale, so they keep moving when game time is slowed. OnEnable caches the child
 * ParticleEmitter, ParticleSystem, Animator and Animation components. Update advances every cached
 * list only while zero-time mode is on and the session time scale is at or below the
 * MonopolyTimeScale setting, or while a positive LifeTime is counting down. StartZeroTimeUpdater
 * registers this component with child effect, explosion and projectile scripts;
 * ClearZeroTimeUpdater resets effect start times and unregisters the effect scripts.
 */
using UnityEngine;

public class NZeroTimeUpdater : MonoBehaviour
{
    // Public Variables.
    public bool m_ZeroTimeActive = false;
    public bool m_ForceActive = false;

    // Protected Variables.
    protected float m_LifeTime = 0.0f;
    /// <summary>
    /// A multiplier on the unscaled delta; a value of 0 or below is ignored and the raw unscaled
    /// delta is used instead.
    /// </summary>
    protected float m_TimeScale = 1.0f;

    // Variables.
    protected ParticleEmitter[] m_ParticleList;
    protected ParticleSystem[] m_ParticleSystemList;
    protected Animator[] m_AnimatorList;
    protected Animation[] m_AnimationList;
    /// <summary>
    /// Scaled time accumulated across Updates; it is used to place Animation clips and is not reset
    /// in this class.
    /// </summary>
    protected float m_ProcTime = 0.0f;

    public float LifeTime
    {
        get { return m_LifeTime; }
        set { m_LifeTime = value; }
    }

    public float TimeScale
    {
        get { return m_TimeScale; }
        set { m_TimeScale = value; }
    }

    private void Awake()
    {
    }
    
    private void Start()
    {
    }

    /// <summary>
    /// Children are gathered on every enable, so components added later are picked up only at the
    /// next enable.
    /// </summary>
    private void OnEnable()
    {
        // get child effects.
        m_ParticleList = GetComponentsInChildren<ParticleEmitter>();
        m_ParticleSystemList = GetComponentsInChildren<ParticleSystem>();
        m_AnimatorList = GetComponentsInChildren<Animator>();
        m_AnimationList = GetComponentsInChildren<Animation>();

        // ZeroTimeUpdater 를 정해진 목록에 넣어줌.
        if (m_ZeroTimeActive == true)
            StartZeroTimeUpdater();
    }

    private void Update()
    {
        // Life Time.
        if (m_LifeTime > 0.0f)
        {
            m_LifeTime -= NUtil.GameDeltaTime();
            if (m_LifeTime <= 0.0f)
            {
                m_LifeTime = 0.0f;
                m_TimeScale = 1.0f;
            }
        }

        // For example, an unscaled delta of 0.02 with TimeScale 0.5 steps everything by 0.01.
        float rDt = NUtil.UnscaledGameDeltaTime();
        if (m_TimeScale > 0.0f)
            rDt *= m_TimeScale;

        // 루프 타임 계산.
        m_ProcTime += rDt;

        // Update.
        UpdateParticle(rDt);
        UpdateParticleSystem(rDt);
        UpdateAnimator(rDt);
        UpdateAnimation(rDt);
    }


    /// <summary>
    /// Points child effect, explosion and projectile scripts at this component and turns zero-time
    /// mode on. OnEnable calls it automatically when m_ZeroTimeActive is already true.
    /// </summary>
    public void StartZeroTimeUpdater()
    {
        NcEffectBase[] ncEffectAniBehaviourList = GetComponentsInChildren<NcEffectBase>();
        if (ncEffectAniBehaviourList != null && ncEffectAniBehaviourList.Length > 0)
        {
            foreach (NcEffectBase ncEffectAniBehaviour in ncEffectAniBehaviourList)
            {
                if (ncEffectAniBehaviour != null)
                    ncEffectAniBehaviour.ZeroTimeUpdater = this;
            }
        }

        NExplosion[] explosionCompList = GetComponentsInChildren<NExplosion>();
        if (explosionCompList != null && explosionCompList.Length > 0)
        {
            foreach (NExplosion explosion in explosionCompList)
            {
                if (explosion != null)
                    explosion.ZeroTimeUpdater = this;
            }
        }

        NProjectile[] projectileCompList = GetComponentsInChildren<NProjectile>();
        if (projectileCompList != null && projectileCompList.Length > 0)
        {
            foreach (NProjectile projectile in projectileCompList)
            {
                if (projectile != null)
                    projectile.ZeroTimeUpdater = this;
            }
        }

        m_ZeroTimeActive = true;
    }


    /// <summary>
    /// Start times are refreshed before the reference is removed, so the effects resume from a
    /// current start time.
    /// </summary>
    public void ClearZeroTimeUpdater()
    {
        ResetStartTime(); // 참조 하기 전에 최신화 시킴.

        NcEffectBase[] ncEffectAniBehaviourList = GetComponentsInChildren<NcEffectBase>();
        if (ncEffectAniBehaviourList != null && ncEffectAniBehaviourList.Length > 0)
        {
            foreach (NcEffectBase ncEffectAniBehaviour in ncEffectAniBehaviourList)
            {
                if (ncEffectAniBehaviour != null)
                    ncEffectAniBehaviour.ZeroTimeUpdater = null;
            }
        }
    }


    private void ResetStartTime()
    {
        NcEffectBase[] ncEffectAniBehaviourList = GetComponentsInChildren<NcEffectBase>();
        if (ncEffectAniBehaviourList != null && ncEffectAniBehaviourList.Length > 0)
        {
            foreach (NcEffectBase ncEffectAniBehaviour in ncEffectAniBehaviourList)
            {
                if (ncEffectAniBehaviour != null)
                    ncEffectAniBehaviour.ResetStartTime();
            }
        }
    }


    private void UpdateParticle(float rDt)
    {
        // The same gate is used in all four updaters: zero-time mode with a slowed session, or a
        // positive LifeTime.
        if ((m_ParticleList != null && m_ZeroTimeActive == true && NSession.TimeScale <= NConstantsCS.GameSetting.MonopolyTimeScale) ||
            m_LifeTime > 0.0f)
        {
            for (int childIndex = 0; childIndex < m_ParticleList.Length; ++childIndex)
            {
                ParticleEmitter child = m_ParticleList[childIndex];
                if (child == null)
                    continue;

                child.Simulate(rDt);
            }
        }
    }

    private void UpdateParticleSystem(float rDt)
    {
        if ((m_ParticleSystemList != null && m_ZeroTimeActive == true && NSession.TimeScale <= NConstantsCS.GameSetting.MonopolyTimeScale) ||
            m_LifeTime > 0.0f)
        {
            for (int childIndex = 0; childIndex < m_ParticleSystemList.Length; ++childIndex)
            {
                ParticleSystem child = m_ParticleSystemList[childIndex];
                if (child == null)
                    continue;

                // Simulate advances the system and its children by rDt without restarting; Play
                // keeps it running afterwards.
                child.Simulate(rDt, true, false);
                child.Play();
            }
        }
    }

    private void UpdateAnimator(float rDt)
    {
        if ((m_AnimatorList != null && m_ZeroTimeActive == true && NSession.TimeScale <= NConstantsCS.GameSetting.MonopolyTimeScale) ||
            m_LifeTime > 0.0f)
        {
            for (int childIndex = 0; childIndex < m_AnimatorList.Length; ++childIndex)
            {
                Animator child = m_AnimatorList[childIndex];
                if (child == null)
                    continue;

                // Animator.Update steps the state machine by rDt directly.
                child.Update(rDt);
            }
        }
    }

    private void UpdateAnimation(float rDt)
    {
        if ((m_AnimationList != null && m_ZeroTimeActive == true && NSession.TimeScale <= NConstantsCS.GameSetting.MonopolyTimeScale) ||
            m_LifeTime > 0.0f)
        {
            for (int childIndex = 0; childIndex < m_AnimationList.Length; ++childIndex)
            {
                Animation child = m_AnimationList[childIndex];
                if (child == null)
                    continue;

                AnimationClip clip = child.clip;
                if (clip != null)
                {
                    // The clip time is set absolutely from m_ProcTime. For example, 1.5 s elapsed
                    // on a 2 s clip gives a normalizedTime of 0.75, and Sample then applies that
                    // pose.
                    AnimationState animState = child[clip.name];
                    if (animState != null && animState.length > 0.0f)
                        animState.normalizedTime = m_ProcTime / animState.length;
                }

                child.Sample();
            }
        }
    }
}
