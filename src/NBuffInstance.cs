/*
 * Holds one buff applied to a player and runs its lifetime, its visuals and what it adds to the
 * holder's stats. InitBuffInst has to run first, because the duration getters, the spawn methods
 * and the stat switches all dereference the ability and the buff data it stores. UpdateBuff adds
 * game delta time and returns false once the buff should go; BuffEnd tears down the objects that
 * BuffBegin spawned. Stat code asks GetBuffMulRatio for multipliers and GetBuffValue for flat
 * amounts, and the Get...EnableState methods let a buff type veto actions. Scaled amounts come
 * from NBuffData, which is fed the source item's random amp, its enhance or amplify level, and the
 * skill level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using GameLoad;

/// <summary>
/// 버프 인스턴스
/// </summary>
public class NBuffInstance
{
	///////////////////////////////////////////////////////////////////////////////////////////////
	// 멤버변수

    protected NAbilityBase m_Ability = null;                            // 어빌리티 베이스
    /// <summary>
    /// The caster and the target may each be null. The attach logic falls back from one to the
    /// other and then to the ability's own object. Several stat cases compare the caster's team
    /// flag with the holder's team flag to decide whether the buff helps or hurts the holder.
    /// </summary>
    protected NPlayer m_CastPlayer = null;                              // 버프 시전 플레이어 
    protected NPlayer m_TargetPlayer = null;                            // 버프 대상 플레이어 

    /// <summary>
    /// Filled from the attackPos argument of InitBuffInst. SpawnProj hands it to the projectile as
    /// an extra position.
    /// </summary>
    protected Vector3 m_BuffPos = Vector3.zero;                         // 버프 그 자신의 위치 
    /// <summary>
    /// Starts at 1 and InitBuffInst resets it to 1. UpdateBuff ends a Phase-use buff only while it
    /// is in phase 1. StoneSkin, KickMarker, LightSword and CallOfIce branch on phases 2 and 3.
    /// </summary>
    protected byte m_BuffPhase = 1;                                     // 버프 페이즈 

    /// <summary>
    /// A raw counter whose meaning depends on the buff type. RoadTrial_Enemy reads it as a level
    /// from 1 to 10, Devil_Mantra and IN_KillHpMpRegen multiply by it, and IW_MagicStone floors it.
    /// The guild gate types read m_BuffValue1 as a level instead.
    /// </summary>
    protected float m_BuffValue = 0;                                    // 버프 값
    protected float m_BuffValue1 = 0;                                   // 버프 값1

    /// <summary>
    /// Counts the stacks beyond the first one. The formulas use m_OverlapCount + 1 as the stack
    /// count, so 0 means a single application. UpdateBuff uses up one overlap at each expiry before
    /// it lets the buff end.
    /// </summary>
    protected int m_OverlapCount = 0;                                   // 버프 중첩 카운트 

    /// <summary>
    /// Seconds since the last reset. UpdateBuff compares it with Duration or ActDuration and puts
    /// it back to 0 when it uses up an overlap. BreakArmor reads it directly to ramp its ratio.
    /// </summary>
    protected float m_ProcTime = 00;                                    // 버프 프로세싱 타임
    /// <summary>
    /// Seeded to 1 by InitBuffInst and by ResetProcTime. This class only adds delta time to it.
    /// </summary>
    protected float m_ProcTimeSec = 0;                                  // 버프 1초에 1번 프로세싱 타임

    /// <summary>
    /// Unreduced lifetime cached by InitBuffInst from GetBuffTime. The Duration property applies
    /// the Strong reduction when it is read, so this field keeps the base value.
    /// </summary>
    protected float m_Duration = 0;
    /// <summary>
    /// Unreduced length of the active state, cached from GetBuffActTime. UpdateBuff reads it
    /// through the ActDuration property while m_BuffActivate is set.
    /// </summary>
    protected float m_ActDuration = 0;                                  // 버프 기간 (활성화)

    /// <summary>
    /// Most methods read m_BuffData.m_BuffTypeData without a null check. The instance therefore
    /// needs data before UpdateBuff, the ratio and value switches or the state queries run.
    /// </summary>
    protected NBuffData m_BuffData = null;                              // 버프 데이타 

    /// <summary>
    /// The skill source supplies the level used for scaling, the damage type behind GetDealType,
    /// the fallback apply type for spawns and the self-buff check in attach selection.
    /// </summary>
    protected NSkillInstance m_BySkillInst = null;                      // 요걸로 인해 버프가 걸림, 스킬
    /// <summary>
    /// The item source supplies the random amp and, depending on m_ItemBuffType, either the enhance
    /// level or the amplify level for every scaled buff amount.
    /// </summary>
    protected NItemInstance m_ByItemInst = null;                        // 요걸로 인해 버프가 걸림, 아이템
    /// <summary>
    /// Item_Amp passes the item's amplify level and Item_Normal passes its enhance level. Any other
    /// value passes neither, so both stay at 0 in the scaling calls.
    /// </summary>
    protected NItemBuffType m_ItemBuffType = NItemBuffType.Item_None;   // 아이템 버프 타입

    /// <summary>
    /// UpdateBuff returns false when this is set at its end. IR_PenetrateShot sets it while its
    /// value is being read, and stackable expiry sets it too. BuffBegin spawns nothing for an
    /// instance already marked.
    /// </summary>
    protected bool m_ForceDelete = false;                               // 강제 삭제
    /// <summary>
    /// A two-state switch. It chooses between ActDuration and Duration in UpdateBuff, and many stat
    /// and state cases apply only in one state. For the jail and stun types in GetMoveEnableState,
    /// the inactive state is the one that blocks movement.
    /// </summary>
    protected bool m_BuffActivate = false;                              // 버프 활성화 상태 
    protected bool m_HideBuffIcon = false;                              // 버프 아이콘 숨김 상태 
    protected bool m_UpdateSkip = false;    

    // 버프 이펙트 인스턴스들 
    protected GameObject m_InitEffect = null;                            // 버프 초기화시 만들어진 이펙트 
    /// <summary>
    /// Created by BuffBegin. BuffEnd expires it only when the type data has m_ExpExpire set;
    /// otherwise it is left to its own lifetime.
    /// </summary>
    protected GameObject m_InitExplosion = null;                         // 버프 초기화시 만들어진 폭발체
    /// <summary>
    /// BuffEnd fades this object out when it carries an NPlayer and destroys it otherwise. Nothing
    /// in this class assigns it, so derived buffs fill it.
    /// </summary>
    protected GameObject m_InitSpawn = null;                             // 버프 초기화시 만들어진 스폰체
    protected GameObject m_InitProj = null;                              // 버프 초기화시 만들어진 프로젝타일
    protected GameObject m_ActEffect = null;                             // 버프 활성화 상태의 이펙트 

    // 이펙트 리스트 
    protected List<GameObject> m_InitEffectList = null;                  // 버프 초기화시 만들어진 이펙트 

	///////////////////////////////////////////////////////////////////////////////////////////////
	// 프로퍼티

    /// <summary>
    /// 버프 위치 
    /// </summary>
    public Vector3 BuffPos
    {
        get { return m_BuffPos; }
    }

    /// <summary>
    /// 버프 값
    /// </summary>
    public float BuffValue
    {
        get { return m_BuffValue; }
        // Writes take effect at the next GetBuffMulRatio or GetBuffValue query. No recomputation
        // happens here.
        set { m_BuffValue = value; }
    }

    /// <summary>
    /// 버프 값
    /// </summary>
    public float BuffValue1
    {
        get { return m_BuffValue1; }
        set { m_BuffValue1 = value; }
    }

    /// <summary>
    /// 아이템 버프 타입 
    /// </summary>
    public NItemBuffType ItemBuffType
    {
        get { return m_ItemBuffType; }
        // Set this before InitBuffInst, because that call caches both durations with the current
        // type. A later change affects value, percent and max queries but not the cached
        // m_Duration or m_ActDuration.
        set { m_ItemBuffType = value; }
    }

    /// <summary>
    /// 강제 삭제
    /// </summary>
    public bool ForceDelete
    {
        // Setting true makes the next UpdateBuff return false, with one exception. In the inactive
        // state, with overlaps left on a non-stackable buff, UpdateBuff clears the flag and
        // removes one overlap instead.
        get { return m_ForceDelete; }
        set { m_ForceDelete = value; }
    }

    /// <summary>
    /// 버프 활성화
    /// </summary>
    public bool BuffActivate
    {
        // m_ProcTime is not reset here. Time already spent in one state counts against the other
        // state's duration after a switch.
        get { return m_BuffActivate; }
        set { m_BuffActivate = value; }
    }

    /// <summary>
    /// 버프 아이콘 숨김 상태
    /// </summary>
    public bool HideBuffIcon
    {
        get { return m_HideBuffIcon; }
        set { m_HideBuffIcon = value; }
    }

    /// <summary>
    /// 업데이트 스킵 
    /// </summary>
    public bool UpdateSkip
    {
        get { return m_UpdateSkip; }
        set { m_UpdateSkip = value; }
    }

    /// <summary>
    /// 버프 활성화 시간 
    /// </summary>
    public float ActDuration 
    {
        get
        {
            // Returns the stored active length, shortened by the holder's total Strong when the
            // buff can be cleansed in its current state. That means cleanable while inactive, or
            // act-cleanable while active; && binds before ||.
            float actDuration = m_ActDuration;
            if(!m_BuffActivate && m_BuffData.m_BuffTypeData.m_CleanAble || 
                (m_BuffActivate && m_BuffData.m_BuffTypeData.m_ActCleanAble))
            {
                // Airbone and ForceJail keep their full length whatever the holder's Strong is.
                if (m_BuffData.m_BuffTypeData.m_BuffType != NBuffType.Airbone && 
                    m_BuffData.m_BuffTypeData.m_BuffType != NBuffType.ForceJail)
                {
                    // Each point of Strong takes off half a percent. Strong 40 gives a factor of
                    // 0.2, so an 8 s active time becomes 6.4 s. Strong of 200 or more brings it to
                    // 0, and a negative Strong is held at the stored length by the clamp.
                    float durationFactor = m_Ability.GetTotalStrongMax() * 0.01f / 2;
                    actDuration = Mathf.Clamp(m_ActDuration - m_ActDuration * durationFactor, 0, m_ActDuration);
                }
            }
            return actDuration;
        }
        // Stores the raw length. The reduction happens on read, so a change in the holder's Strong
        // changes the effective length of a running buff at once.
        set { m_ActDuration = value; }
    }

    /// <summary>
    /// 버프 유지시간
    /// </summary>
    public float Duration 
    {
        get
        {
            float duration = m_Duration;
            // Same rule as ActDuration, plus one more case: a HardCC type that is active is also
            // shortened by Strong.
            if ((!m_BuffActivate && m_BuffData.m_BuffTypeData.m_CleanAble) ||
                (m_BuffActivate && m_BuffData.m_BuffTypeData.m_ActCleanAble) ||
                (m_BuffActivate && m_BuffData.m_BuffTypeData.m_HardCC))
            {
                if (m_BuffData.m_BuffTypeData.m_BuffType != NBuffType.Airbone &&
                    m_BuffData.m_BuffTypeData.m_BuffType != NBuffType.ForceJail)
                {
                    float durationFactor = m_Ability.GetTotalStrongMax() * 0.01f / 2;
                    // Example: a 5 s duration with Strong 30 gives a factor of 0.15, so 5 − 0.75 =
                    // 4.25 s. The clamp keeps the result between 0 and the stored duration.
                    duration = Mathf.Clamp(m_Duration - m_Duration * durationFactor, 0, m_Duration);    
                }
            }
            return duration; 
        }

        set { m_Duration = value; }
    }

    /// <summary>
    /// 프로세싱 타임
    /// </summary>
    public float ProcTime
    {
        get { return m_ProcTime; }
        set { m_ProcTime = value; }
    }

    /// <summary>
    /// 프로세싱 타임
    /// </summary>
    public float ProcTimeSec
    {
        get { return m_ProcTimeSec; }
        set { m_ProcTimeSec = value; }
    }

    /// <summary>
    /// 중첩 카운트
    /// </summary>
    public int OverlapCount
    {
        // There is no cap here. The stat formulas that need one clamp the stack count with
        // GetBuffOverlapCount.
        get { return m_OverlapCount; }
        set { m_OverlapCount = value; }
    }

	/// <summary>
	/// 버프 시전 플레이어
	/// </summary>
	public NPlayer CastPlayer
	{
        get { return m_CastPlayer; }
	}

	/// <summary>
	/// 버프 대상 플레이어
	/// </summary>
	public NPlayer TargetPlayer
	{
        get { return m_TargetPlayer; }
	}

	/// <summary>
	/// 버프 데이터　
	/// </summary>
    public NBuffData BuffData
	{
        get { return m_BuffData; }
        set { m_BuffData = value; }
	}

	/// <summary>
	/// 스킬 데이터 
	/// </summary>
    public NSkillData BySkillData
	{
		get 
		{ 
			// Null when the buff has no skill source. GetBuffSpriteName relies on this to fall
			// through to the item.
			if (m_BySkillInst != null) 
			{
				return m_BySkillInst.m_SkillData;
			}
			return null;
		}
	}

	/// <summary>
	/// 스킬　인스턴스
	/// </summary>
    public NSkillInstance BySkillInst
	{
        get { return m_BySkillInst; }
        set { m_BySkillInst = value; }
	}

	/// <summary>
	/// 버프 페이즈
	/// </summary>
	public byte BuffPhase
	{
        get { return m_BuffPhase; }
        set { m_BuffPhase = value; }
	}

	/// <summary>
	/// 아이템 인스턴스
	/// </summary>
	public NItemInstance ByItemInst
	{
		get { return m_ByItemInst; }
	}

    /// <summary>
    /// 이펙트 리스트
    /// </summary>
    public List<GameObject> InitEffectList
    {
        get 
        {
            // The list is held by reference, so ClearInitEffect empties the very list the caller
            // assigned. Entries can be null and are skipped wherever the list is walked.
            return m_InitEffectList; 
        }

        set 
        {
            m_InitEffectList = value;
        }
    }

	///////////////////////////////////////////////////////////////////////////////////////////////
	// 함수들

	/// <summary>
	/// 버프 초기화 
	/// </summary>
    public void InitBuffInst(NAbilityBase abilityBase, NPlayer castPlayer, NPlayer tarPlayer, NBuffData buffData, NSkillInstance bySkillData, NItemInstance byItem, Vector3 attackPos, bool buffActive)
	{
		// Stores references only and spawns nothing. Visual effects start in BuffBegin.
		m_Ability = abilityBase;
		m_CastPlayer = castPlayer;
		m_TargetPlayer = tarPlayer;
        m_BuffPos = attackPos;
		m_BuffData = buffData;
		m_BySkillInst = bySkillData;
		m_ByItemInst = byItem;

        // Restarts both timers for a fresh lifetime; ResetProcTime uses the same seeds.
        m_ProcTime = 0.0f;
        m_ProcTimeSec = 1.0f;
        m_BuffPhase = 1;

        // The caller decides whether the buff starts in its active state. That state chooses which
        // cached duration UpdateBuff uses first.
        m_BuffActivate = buffActive;

        // 버프 실제 지속시간 계산 
        if(m_BuffData != null)
        {
            // Both durations are snapshots taken with the current item type and skill level. With
            // null data they keep their previous values, which are 0 on a new instance.
            m_ActDuration = GetBuffActTime();
            m_Duration = GetBuffTime(); 
        }
	}

    /// <summary>
    /// 버프 아틀라스 반환 
    /// </summary>
    public UIAtlas GetBuffAtlas()
    {
        // 스킬로 건 버프인지 구별 
        if(m_BySkillInst != null && m_BySkillInst.m_SkillData != null)
        {
            // A skill source takes priority over an item source. A buff with a skill instance but
            // no skill data falls through to the item.
            return m_BySkillInst.m_SkillData.GetSkillAtlas( ); 
        }
        else if(m_ByItemInst != null)
        {
            // 아이템으로 건 버프인지 구별
            return m_ByItemInst.GetItemAtlas( ); 
        }
        // Null when neither source is present, so callers must handle a buff without an icon
        // atlas.
        return null; 
    }

    /// <summary>
    /// 버프 스프라이트명 반환 
    /// </summary>
    public string GetBuffSpriteName()
    {
        // 스킬로 건 버프인지 구별 
        if (BySkillData != null)
        {
            return BySkillData.GetSkillSpriteName();
        }
        else if (m_ByItemInst != null)
        {
            // 아이템으로 건 버프인지 구별
            return m_ByItemInst.GetItemSpriteName();
        }
        // An empty name when neither a skill nor an item caused the buff.
        return string.Empty;
    }

    /// <summary>
    /// 버프 타입 인덱스 반환 
    /// </summary>
    public int GetBuffTypeIndex()
    {
        // Returns 0 when the buff has no data.
        if (m_BuffData != null)
        {
            return m_BuffData.GetBuffTypeIndex();
        }
        return 0;
    }

    /// <summary>
    /// 버프 표시 
    /// </summary>
    public void ShowBuff(bool show)
    {
        // 이펙트 오브젝트 
        GameObject spawnRoot = null;
        // The spawn root is optional. Without a cine config, effects are only toggled, never
        // reparented.
        if (NCineConfig.sm_Instance != null)
        {
            spawnRoot = NCineConfig.sm_Instance.GetSpawnRoot(false);
        }

        // 초기화 이펙트 
        if (m_InitEffect != null)
        {
            // Hiding only deactivates. Showing also moves the object under the spawn root when
            // that root exists and is active, so effects created while the root was missing are
            // adopted later.
            m_InitEffect.SetActive(show);
            if (show && spawnRoot != null && spawnRoot.active)
            {
                m_InitEffect.transform.parent = spawnRoot.transform;
            }
        }

        // 초기화 이펙트 리스트 
        if (m_InitEffectList != null)
        {
            for (int i = 0; i < m_InitEffectList.Count; i++)
            {
                // Destroyed objects compare equal to null in Unity, so stale entries are skipped
                // instead of throwing.
                if (m_InitEffectList[i] == null) continue;
                m_InitEffectList[i].SetActive(show);
                if (show && spawnRoot != null && spawnRoot.active)
                {
                    m_InitEffectList[i].transform.parent = spawnRoot.transform;
                }
            }
        }

        // 초기화 폭발 
        if (m_InitExplosion != null)
        {
            m_InitExplosion.SetActive(show);
            if (show && spawnRoot != null && spawnRoot.active)
            {
                m_InitExplosion.transform.parent = spawnRoot.transform;
            }
        }

        // 초기화 프로젝타일 
        if (m_InitProj != null)
        {
            m_InitProj.SetActive(show);
            if (show && spawnRoot != null && spawnRoot.active)
            {
                m_InitProj.transform.parent = spawnRoot.transform;
            }
        }
    }

    /// <summary>
    /// 버프 이펙트 스폰
    /// </summary>
    public GameObject SpawnBuffEffect(int prefabPath, GameObject attachObj = null, bool autoDestroy = false)
    {
        // An id of 0 means no effect. The id is turned into a prefab path through the string data
        // map, and the result is null when the manager is missing or the lookup is empty.
        if (prefabPath == 0) return null;

        string spawnPrefabPath = string.Empty;
        if (NDataManager.sm_Instance)
        {
            // Only a non-empty path reaches the string overload, which loads, places and attaches
            // the prefab.
            spawnPrefabPath = NDataManager.sm_Instance.FindStringDataMap(prefabPath);
        }
        if (!String.IsNullOrEmpty(spawnPrefabPath))
        {
            return SpawnBuffEffect(spawnPrefabPath, attachObj, autoDestroy);
        }

        return null;
    }

    /// <summary>
    /// 버프 이펙트 스폰
    /// </summary>
    public GameObject SpawnBuffEffect(int prefabPath, Vector3 pos, bool autoDestroy = false)
    {
        if (prefabPath == 0) return null;

        string spawnPrefabPath = string.Empty;
        if (NDataManager.sm_Instance)
        {
            spawnPrefabPath = NDataManager.sm_Instance.FindStringDataMap(prefabPath);
        }
        if (!String.IsNullOrEmpty(spawnPrefabPath))
        {
            return SpawnBuffEffect(spawnPrefabPath, pos, autoDestroy);
        }
        return null;
    }

    /// <summary>
    /// 버프 이펙트 스폰
    /// </summary>
    public GameObject SpawnBuffEffect(string prefabPath, Vector3 pos, bool autoDestroy = false)
    {
        // Loads and instantiates at a world position without parenting, scaling, attaching or a
        // visibility check, and without needing buff data. The result is null if the asset fails
        // to load.
        GameObject buffObj = null;
        GameObject effPrefab = AssetLoader.LoadAsset<GameObject>(prefabPath, true, CachingType.Mortality_LoadStep);
        if (effPrefab != null)
        {
            buffObj = UnityEngine.Object.Instantiate(effPrefab) as GameObject;
            if (buffObj != null)
            {
                buffObj.transform.position = pos;
            }
        }
        return buffObj;
    }

    /// <summary>
    /// 버프 이펙트 스폰 
    /// </summary>
    public GameObject SpawnBuffEffect(string prefabPath, GameObject attachObj = null, bool autoDestroy = false)
    {
        // Needs buff data because the attach step compares this instance's data with the skill's
        // self-buff data.
        if (m_BuffData == null || String.IsNullOrEmpty(prefabPath))
        {
            return null;
        }

        GameObject buffObj = null ;

        // 버프 오브젝트 
        GameObject effectPrefab = AssetLoader.LoadAsset<GameObject>(prefabPath, true, CachingType.Mortality_LoadStep);
        if (effectPrefab != null)
        {
            buffObj = UnityEngine.Object.Instantiate(effectPrefab) as GameObject;
            if (buffObj != null)
            {
                // 스폰 루트 
                GameObject spawnRoot = null;
                // The spawn root lookup is optional. Without it the effect stays at the scene
                // root.
                if (NCineConfig.sm_Instance != null)
                {
 
                    spawnRoot = NCineConfig.sm_Instance.GetSpawnRoot(false);
                }

                // 부모 설정 
                if (spawnRoot != null && spawnRoot.active)
                {
                    // The parent is set before the world position and rotation, so those stay in
                    // world space. The localScale written next is relative to the spawn root.
                    buffObj.transform.parent = spawnRoot.transform;
                }

                // 스케일 설정 
                Vector3 playerScale = m_Ability.m_Player.transform.localScale;
                // Mirrors the effect along with a holder facing the other way. A holder scale of
                // (1,1,1) with xNeg set gives the effect (-1,1,1).
                if (m_Ability.m_Player.xNeg) playerScale.x *= -1;
                buffObj.transform.localScale = playerScale;

                // 트랜스폼 설정 
                buffObj.transform.position = m_Ability.m_Player.transform.position;
                buffObj.transform.rotation = m_Ability.m_Player.transform.rotation;

                // 어태치 설정 
                List<NAttachParent> attachList = new List<NAttachParent>();
                // Only the root and its direct children are searched for NAttachParent; components
                // on deeper descendants are not found.
                NAttachParent attachParent = buffObj.GetComponent<NAttachParent>();
                if(attachParent != null)
                {
                    attachList.Add(attachParent);                    
                }

                for(int i = 0; i < buffObj.transform.childCount; i++)
                {
                    attachParent = buffObj.transform.GetChild(i).GetComponent<NAttachParent>();
                    if(attachParent != null)
                    {
                        attachList.Add(attachParent); 
                    }
                }

                if (attachList.Count > 0)
                {
                    for (int i = 0; i < attachList.Count; i++)
                    {
                        var attach = attachList[i];
                        // Attach priority: an explicit attachObj comes first. If the skill's
                        // self-buff data is this buff's data, the caster comes before the target.
                        // Otherwise the target comes before the caster. With no players the attach
                        // component is left unset.
                        if (attachObj != null) attach.SetAttachObj(attachObj);
                        else if (m_BySkillInst != null && m_BySkillInst.m_SkillData.m_SelfBuffData == m_BuffData)
                        {
                            // A self-buff follows whoever cast it and uses the target only when
                            // there is no caster.
                            if (m_CastPlayer != null) attach.SetAttachObj(m_CastPlayer.gameObject);
                            else if (m_TargetPlayer != null) attach.SetAttachObj(m_TargetPlayer.gameObject);
                        }
                        else if (m_TargetPlayer != null) attach.SetAttachObj(m_TargetPlayer.gameObject);
                        else if (m_CastPlayer != null) attach.SetAttachObj(m_CastPlayer.gameObject);
                    }
                }
                else if (attachObj != null)
                {
                    // Without attach components the effect only snaps once to attachObj's
                    // position. It does not follow the object afterwards.
                    buffObj.transform.position = attachObj.transform.position;
                }

                // 오토 디스트럭션
                if (autoDestroy)
                {
                    // autoDestroy only enables an NcAutoDestruct already on the prefab. A prefab
                    // without one stays alive until something else destroys it.
                    NcAutoDestruct autoDestruct = buffObj.GetComponent<NcAutoDestruct>();
                    if (autoDestruct != null)
                    {
                        autoDestruct.enabled = true;
                    }
                }
            }
        }

        // 아이템 이펙트 
        if (buffObj != null)
        {
            // Visibility follows the ability's ShowItemEffObj flag at spawn time; ShowBuff can
            // switch it later.
            buffObj.SetActive(m_Ability.ShowItemEffObj);
        }

        return buffObj;
    }

        /// <summary>
        /// 프로젝타일 스폰
        /// </summary>
    protected GameObject SpawnProj(Vector3 pos, bool reAct = false, int param = 0, NApplyType applyType = NApplyType.None)
    {
        // When no apply type is given, the skill's apply type is used. Without a skill it stays
        // None.
        if(applyType == NApplyType.None)
        {
            if(m_BySkillInst != null)
            {
                applyType = m_BySkillInst.m_SkillData.m_ApplyType;
            }
        }
        // The projectile is spawned from the holder with the holder's rotation and scale, aimed at
        // m_TargetPlayer. It carries m_BuffPos and the projectile data of the buff type.
        GameObject projObj = NProjectile.SpawnProjectile(m_Ability.m_Player, m_TargetPlayer, pos,
            m_Ability.m_Player.transform.rotation, m_Ability.m_Player.transform.localScale, m_BySkillInst, m_BuffPos,
            this.m_BuffData.m_BuffTypeData.m_ProjData, applyType, reAct, param);

        if (projObj != null)
        {
            NAttachParent attach = projObj.GetComponent<NAttachParent>();
            if (attach != null)
            {
                // Attach priority: target, then caster, then the ability's own object, so the
                // attach component is never left without an object.
                if (m_TargetPlayer != null) attach.SetAttachObj(m_TargetPlayer.gameObject);
                else if (m_CastPlayer != null) attach.SetAttachObj(m_CastPlayer.gameObject);
                else attach.SetAttachObj(m_Ability.gameObject);
            }
        }
        return projObj;
    }

    /// <summary>
    /// Launches a reacting projectile of this buff from spawnPos at each target in turn, interval
    /// seconds apart. Each launch first takes holderDamage from the holder; the projectile carries
    /// buffParam to its target, where NRealTurnBuffInstance.OnReActBuff applies it.
    /// </summary>
    protected System.Collections.IEnumerator BuffBegin_SpawnProjectileCo(NPlayer castPlayer, Vector3 spawnPos, NSkillInstance skillInst,
        List<NPlayer> targets, float buffParam, int holderDamage, NApplyType applyType, float interval = 0.0f)
    {
        // A null list ends the coroutine at once. An empty list ends it after the copy with no
        // launches.
        if (targets == null)
            yield break;

        // A copy, since the target list can change while waiting between launches.
        List<NPlayer> targetList = new List<NPlayer>(targets);
        for (int i = 0; i < targetList.Count; i++)
        {
            // Checked before every launch, including after each wait, so a holder that dies or is
            // disabled stops the launches that remain.
            if (m_Ability == null || m_Ability.m_Player == null || m_Ability.m_Player.m_PlayerState != NPlayerState.Enable)
                yield break;

            NPlayer target = targetList[i];
            // A disabled target is skipped without a wait. With three targets 0.5 s apart and the
            // second one disabled, the first launches at 0 s and the third at 0.5 s.
            if (target == null || target.m_PlayerState != NPlayerState.Enable)
                continue;

            if (holderDamage > 0)
            {
                // The holder pays once for each projectile actually launched, before it spawns.
                // With three targets, one of them skipped, and holderDamage 50, the holder takes
                // 100 in total.
                m_Ability.m_Player.TakeDamage(GetDealType(), 0, holderDamage, false, castPlayer, skillInst);
            }

            Vector3 dir = target.GetHitPosition() - spawnPos;
            // A target exactly at spawnPos gives a zero direction, which LookRotation cannot use,
            // so identity rotation is used instead.
            Quaternion rot = dir.sqrMagnitude > 0.0f ? Quaternion.LookRotation(dir) : Quaternion.identity;
            // Spawned with unit scale, a zero buff position and reAct set, passing buffParam and
            // this buff's type to the projectile.
            NProjectile.SpawnProjectile(castPlayer, target, spawnPos, rot, Vector3.one, skillInst, Vector3.zero,
                m_BuffData.m_BuffTypeData.m_ProjData, applyType, true, buffParam, m_BuffData.m_BuffTypeData.m_BuffType);

            // There is no wait after the last target, so the coroutine ends right after the final
            // launch.
            if (interval > 0.0f && i < targetList.Count - 1)
            {
                yield return new WaitForSeconds(interval);
            }
        }
    }

        /// <summary>
        /// 폭발체 스폰
        /// </summary>
    protected GameObject SpawnExplosion(NPlayer ownerPlayer, Vector3 pos, bool reAct = false, int param = 0, NApplyType applyType = NApplyType.None, GameObject attachObj = null)
    {
        // Nothing is spawned while the ability hides item effects, and the caller gets null.
        if (!m_Ability.ShowItemEffObj)
        {
            return null;
        }

        // When no apply type is given, the skill's apply type is used, as in SpawnProj.
        if (applyType == NApplyType.None)
        {
            if (m_BySkillInst != null)
            {
                applyType = m_BySkillInst.m_SkillData.m_ApplyType;
            }
        }

        // ownerPlayer is the explosion's source and may differ from the holder; rotation and scale
        // are still taken from the holder. The explosion uses the buff type's explosion data and
        // passes the buff type along.
        GameObject expObj = NExplosion.SpawnExplosion(ownerPlayer, m_TargetPlayer, pos,
            m_Ability.m_Player.transform.rotation, m_Ability.m_Player.transform.localScale, Vector3.up, m_BySkillInst,
            this.m_BuffData.m_BuffTypeData.m_ExpData, applyType, reAct, param, this.m_BuffData.m_BuffTypeData.m_BuffType);

        if (expObj != null)
        {
            NAttachParent attach = expObj.GetComponent<NAttachParent>();
            if (attach != null)
            {
                // Attach priority: an explicit attachObj, then the target, then the caster, then
                // the ability's own object.
                if (attachObj != null) attach.m_AttachObj = attachObj;
                else if (m_TargetPlayer != null) attach.SetAttachObj(m_TargetPlayer.gameObject);
                else if (m_CastPlayer != null) attach.SetAttachObj(m_CastPlayer.gameObject);
                else attach.SetAttachObj(m_Ability.gameObject);
            }
        }

        if (expObj != null)
        {
            expObj.SetActive(m_Ability.ShowItemEffObj);
        }

        return expObj;
    }
      
    /// <summary>
    /// 매 턴당 업데이트
    /// </summary>
    public virtual void UpdateTurn()
    {
    }

    /// <summary>
    /// 버프 업데이트
    /// </summary>
    public virtual bool UpdateBuff()
    {
        // Both timers advance before anything else, so ProcessUpdate and the expiry checks see
        // this frame's time.
        m_ProcTime += NUtil.GameDeltaTime();
        m_ProcTimeSec += NUtil.GameDeltaTime();
        // Runs before the expiry checks. A derived class that sets m_ForceDelete here removes the
        // buff in this same call.
        ProcessUpdate();

        if (m_BuffActivate)
        {
            // Uses the Strong-reduced ActDuration. A zero or negative active length never expires
            // by time, and an active buff can then end only through m_ForceDelete.
            if (ActDuration > 0.0f && m_ProcTime >= ActDuration)
            {
                // 한번만 지속 되는타입일때 중첩 카운트 검사 
                if(m_OverlapCount > 0)
                {
                    // A stackable buff drops all its stacks at once when its time runs out.
                    if(IsStack())
                    {
                        m_OverlapCount = 0;
                        m_ForceDelete = true;
                    }
                    else
                    {
                        // A non-stackable buff uses up one overlap and restarts its timer. With a
                        // 5 s duration and two overlaps it lasts 15 s: one overlap goes at 5 s,
                        // the next at 10 s, and at 15 s the buff ends.
                        m_OverlapCount--;
                        m_ForceDelete = false;
                        m_ProcTime = 0;
                    }
                    // Derived buffs hear about the overlap change whether the stacks were dropped
                    // together or one was used up.
                    this.OnBuffNotify_OverLapDec();
                }
                else
                {
                    // An active buff with no overlaps left is removed when its active time runs
                    // out, whatever its BuffUse setting.
                    m_ForceDelete = true;
                }
            }
        }
        else
        {
            // The inactive state expires by time or when something set m_ForceDelete.
            if ((Duration > 0.0f && m_ProcTime >= Duration) || m_ForceDelete)
            {
                // 한번만 지속 되는타입일때 중첩 카운트 검사 
                if(m_OverlapCount > 0)
                {
                    if (IsStack())
                    {
                        m_OverlapCount = 0;
                        m_ForceDelete = true;
                    }
                    else
                    {
                        m_OverlapCount--;
                        m_ForceDelete = false;
                        m_ProcTime = 0;
                    }
                    this.OnBuffNotify_OverLapDec();
                }
                else
                {
                    // Duration-use buffs and Phase-use buffs in phase 1 end here. Any other use
                    // only restarts the timer and keeps running, so it repeats every Duration
                    // seconds unless m_ForceDelete is already set.
                    if(m_BuffData.m_BuffTypeData.m_BuffUse == NBuffUse.Duration ||
                        (m_BuffData.m_BuffTypeData.m_BuffUse ==  NBuffUse.Phase && m_BuffPhase == 1))
                    {
                        return false; 
                    }
                    else
                    {
                        // 지워짐 없는것은 타이머만 리셋 
                        m_ProcTime = 0;
                    }
                }
            }
        }

        // Catches a deletion flag from either branch, including one set by ProcessUpdate or by a
        // GetBuffValue read during the frame.
        if(m_ForceDelete == true)
        {
            return false;
        }

        return true; 
    }

    /// <summary>
    /// 버프 시작
    /// </summary>
    public virtual void BuffBegin(NProjectile proj, NExplosion exp)
    {
        // A buff already marked for deletion spawns no begin effects.
        if (m_ForceDelete) return;

        // 초기화 버프 이펙트 
        if (m_BuffData != null && m_InitEffect == null && IsSpawnBegin())
        {
            m_InitEffect = SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath); 
        }

        // 초기화 폭발체 
        if (m_BuffData.m_BuffTypeData.m_ExpData != null && m_InitExplosion == null && IsSpawnExplosion())
        {
            // The explosion is owned by the holder and placed at its position, and it is kept so
            // BuffEnd can expire it.
            m_InitExplosion = SpawnExplosion(m_Ability.m_Player, m_Ability.m_Player.transform.position);
        }

        // 초기화 프로젝타일 
        if (m_BuffData.m_BuffTypeData.m_ProjData != null && IsSpawnProjectile())
        {
            // Spawned from the holder's hit position rather than its transform origin.
            m_InitProj = SpawnProj(m_Ability.m_Player.GetHitPosition());
        }
    }

    /// <summary>
    /// 초기화 이펙트 제거 
    /// </summary>
    public void ClearInitEffect(GameObject effObj)
    {
        // Clears one specific effect, either the main begin effect or one entry in the list.
        if (effObj == m_InitEffect)
        {
            // A disabled NcAutoDestruct is turned on with a zero lifetime so the object removes
            // itself. Otherwise the object is destroyed directly.
            NcAutoDestruct autoDestruct = m_InitEffect.GetComponent<NcAutoDestruct>();
            if (autoDestruct != null && autoDestruct.enabled == false)
            {
                autoDestruct.enabled = true;
                autoDestruct.m_fLifeTime = 0.0f;
            }
            else
            {
                UnityEngine.Object.Destroy(m_InitEffect);
            }
            // The reference is dropped at once, so a later BuffBegin may spawn a new begin effect.
            m_InitEffect = null;
        }

        // 이펙트 리스트 
        if (m_InitEffectList != null)
        {
            for (int i = 0; i < m_InitEffectList.Count; i++)
            {
                if (m_InitEffectList[i] == null) continue;

                // Only the first matching entry is handled.
                if (m_InitEffectList[i] == effObj)
                {
                    NcAutoDestruct autoDestruct = m_InitEffectList[i].GetComponent<NcAutoDestruct>();
                    if (autoDestruct != null && autoDestruct.enabled == false)
                    {
                        autoDestruct.enabled = true;
                        autoDestruct.m_fLifeTime = 0.0f;
                    }
                    else
                    {
                        UnityEngine.Object.Destroy(m_InitEffectList[i]);
                    }
                    // The removal happens in the same step as the break, so the loop never
                    // continues over the changed list.
                    m_InitEffectList.Remove(effObj);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 초기화 이펙트 제거 
    /// </summary>
    public void ClearInitEffect()
    {
        // Clears the main begin effect and every list entry, as BuffEnd requires.
        if (m_InitEffect != null)
        {
            NcAutoDestruct autoDestruct = m_InitEffect.GetComponent<NcAutoDestruct>();
            // Unlike the list entries below, an NcAutoDestruct on the main effect is used whether
            // or not it was already enabled.
            if (autoDestruct != null)
            {
                autoDestruct.enabled = true;
                autoDestruct.m_fLifeTime = 0.0f;
            }
            else
            {
                UnityEngine.Object.Destroy(m_InitEffect);
            }
            m_InitEffect = null;
        }

        // 이펙트 리스트 
        if (m_InitEffectList != null)
        {
            for (int i = 0; i < m_InitEffectList.Count; i++)
            {
                if (m_InitEffectList[i] == null) continue;

                NcAutoDestruct autoDestruct = m_InitEffectList[i].GetComponent<NcAutoDestruct>();
                if (autoDestruct != null && autoDestruct.enabled == false)
                {
                    autoDestruct.enabled = true;
                    autoDestruct.m_fLifeTime = 0.0f;
                }
                else
                {
                    UnityEngine.Object.Destroy(m_InitEffectList[i]);
                }
            }
            // The list object stays and is emptied in place, so its owner sees it empty.
            m_InitEffectList.Clear(); 
        }
    }

    /// <summary>
    /// 버프 종료
    /// </summary>
    public virtual void BuffEnd(NProjectile proj, NExplosion exp)
    {
        // 초기화 버프 제거 
        ClearInitEffect( );

        // 폭발체 종료 
        if (m_BuffData != null && m_BuffData.m_BuffTypeData.m_ExpExpire && m_InitExplosion != null)
        {
            // The explosion is expired only when the type data marks it with m_ExpExpire.
            // Otherwise it plays out and the reference is kept.
            NcAutoDestruct autoDestruct = m_InitExplosion.GetComponent<NcAutoDestruct>();
            if (autoDestruct != null)
            {
                autoDestruct.m_fLifeTime = 0;
                autoDestruct.enabled = true;
            }
            else
            {
                UnityEngine.Object.Destroy(m_InitExplosion);
            }
            m_InitExplosion = null;
        }

        // 프로젝타일 종료 
        if(m_InitProj != null)
        {
            // The begin projectile is ended with the buff, through its own NcAutoDestruct when it
            // has one.
            NcAutoDestruct autoDestruct = m_InitProj.GetComponent<NcAutoDestruct>();
            if(autoDestruct != null)
            {
                autoDestruct.m_fLifeTime = 0;
                autoDestruct.enabled = true;
            }
            else
            {
                UnityEngine.Object.Destroy(m_InitProj);
            }
            m_InitProj = null;
        }

        // 스폰 종료 
        if (m_InitSpawn != null)
        {
            // A spawned unit is faded out over 0.3 s instead of vanishing. Other objects are
            // destroyed at once.
            NPlayer fadeModel = m_InitSpawn.GetComponent<NPlayer>();
            if (fadeModel != null)
            {
                fadeModel.SetFadeModel(true, 0.3f, true);
            }
            else
            {
                UnityEngine.Object.Destroy(m_InitSpawn);
            }
            m_InitSpawn = null; 
        }

        // 종료 버프 이펙트 
        if (IsSpawnEnd() && m_BuffData != null && (int)m_BuffData.m_BuffTypeData.m_EndBuffPath > 0)
        {
            // The end effect destroys itself when its NcAutoDestruct allows it. With no attach
            // object it follows the target or the caster by the usual priority.
            SpawnBuffEffect((int)m_BuffData.m_BuffTypeData.m_EndBuffPath, null, true); 
        }
    }

    /// <summary>
    /// 업데이트시 프로세스 
    /// </summary>
    protected virtual void ProcessUpdate( )
    {
    }

    /// <summary>
    /// 버프 시 스폰체 생성 여부 
    /// </summary>
    protected virtual bool IsSpawnBegin( )
    {
        // Without a running game manager no begin effect is spawned.
        if(NGameManager.sm_GameManager == null)
        {
            return false;
        }
   
        // The types listed here get no automatic begin effect from BuffBegin. To suppress it for
        // another type, add that type here or override this method.
        switch(m_BuffData.m_BuffTypeData.m_BuffType)
        {
            case NBuffType.SuckSoulFragment:
            case NBuffType.YouthSteal:
            case NBuffType.SkeinOfProphecy:
            case NBuffType.AntiMagic86:
            case NBuffType.CloseEvade:
            case NBuffType.IN_Spirit:
            case NBuffType.IN_AttSpirit:
            case NBuffType.IN_RandShield:
            case NBuffType.IN_LastManaShield:
            case NBuffType.IN_LastImmunity:
            case NBuffType.IllusionKnight:
            case NBuffType.GodOfWar:
            case NBuffType.LineOfLife:
            case NBuffType.LanternDistortion:
            case NBuffType.ReadBook:
            case NBuffType.WriteBook:
            case NBuffType.MentalExtracting:
            case NBuffType.BattleManual:
            case NBuffType.IW_RedIgnition:
            case NBuffType.IW_AngelShield:
            case NBuffType.IW_BloodShield:
            case NBuffType.IW_HpShield:
            case NBuffType.IH_RandHeal:
            case NBuffType.IH_RichVein:
            case NBuffType.IH_DeepBleed:
            case NBuffType.IH_RageShield:
            case NBuffType.ExplosionMarker:
            case NBuffType.ShadowMarker:
            case NBuffType.Betting:
            case NBuffType.SoulAura:
            case NBuffType.SoulFragments:
            case NBuffType.PrismLight:
            case NBuffType.Neurotoxin:
            case NBuffType.WormNest:
            case NBuffType.SteelWill:
            case NBuffType.SummonIfrit:
            case NBuffType.ConnectIfrit:
            case NBuffType.HalleyComet:
            case NBuffType.ThunderHammer:
            case NBuffType.IW_SkillThunder:
            case NBuffType.IW_MindControl:
            case NBuffType.IH_SkillAttStun:
            case NBuffType.IH_BeginArmorRegi:
            case NBuffType.IS_Pure:
            case NBuffType.IS_NorthGlacier:
            case NBuffType.Devil_Blessing:
            case NBuffType.Devil_Purification:
            case NBuffType.MakeAgo:
            case NBuffType.Captivation:
            case NBuffType.WeakPointAttack:
            case NBuffType.SoulHarvest:
            case NBuffType.JordanRiver:
            case NBuffType.KnotsOfFate:
            case NBuffType.DivinityProtect:
            case NBuffType.ForceDoorOpen:
            case NBuffType.NebraSkyMoon:
            case NBuffType.IA_HealAccumShield:
            case NBuffType.IS_HpConShield:
            case NBuffType.IR_SkillAttZombie:
            case NBuffType.Devil_Ignition:
                return false; 
        }
        return true; 
    } 

    /// <summary>
    /// 버프 종료시 스폰체 생성 여부 
    /// </summary>
    protected virtual bool IsSpawnEnd()
    {
        // Without a game manager no end effect is spawned.
        if (NGameManager.sm_GameManager == null)
        {
            return false;
        }

        // The listed types get no end effect from BuffEnd, even when their data has an end path.
        switch (m_BuffData.m_BuffTypeData.m_BuffType)
        {
            case NBuffType.IW_AngelShield:
            case NBuffType.IW_BloodShield:
            case NBuffType.IW_HpShield:
            case NBuffType.WeakPointAttack:
            case NBuffType.JordanRiver:
            case NBuffType.Betting:
            case NBuffType.ConnectIfrit:
            case NBuffType.ForceDoorOpen:
            case NBuffType.IA_SkillDefeasance:
            case NBuffType.IH_RageShield:
            case NBuffType.IS_IgnoreDebuff:
            case NBuffType.IN_RandShield:
            case NBuffType.IN_LastManaShield:
                return false;
        }
        return true;
    }

    /// <summary>
    /// 버프 시 폭발 생성 여부 
    /// </summary>
    protected virtual bool IsSpawnExplosion()
    {
        // Without a game manager BuffBegin spawns no explosion.
        if (NGameManager.sm_GameManager == null )
        {
            return false;
        }

        // The listed types never get the automatic begin explosion, even when their type data has
        // explosion data.
        switch (m_BuffData.m_BuffTypeData.m_BuffType)
        {
            case NBuffType.DivinityWing:
            case NBuffType.DivinityAngel:
            case NBuffType.DontBully:
            case NBuffType.Phaistos:
            case NBuffType.NebraSkySun:
            case NBuffType.NebraSkyMoon:
            case NBuffType.Dragonflame:
            case NBuffType.DragonShape:
            case NBuffType.StarFragments:
            case NBuffType.ThunderHammer:
            case NBuffType.ThunderCloud:
            case NBuffType.DestructionWave:
            case NBuffType.HeavySnow:
            case NBuffType.Referee:
            case NBuffType.Pollen:
            case NBuffType.HuntingTrap:
            case NBuffType.SpiderWeb:
            case NBuffType.Decompose:
            case NBuffType.MagneticArrest:
            case NBuffType.Assault:
            case NBuffType.Surge:
            case NBuffType.ElecCharge:
            case NBuffType.PrismShield:
            case NBuffType.DarkPlague:
            case NBuffType.DarkHeal:
            case NBuffType.SoulAura:
            case NBuffType.GofOfSavior:
            case NBuffType.GodOfAngry:
            case NBuffType.SandFog:
            case NBuffType.NewBlood:
            case NBuffType.EnergyArrest:
            case NBuffType.JordanRiver:
            case NBuffType.FireWay:
            case NBuffType.FreeRun:
            case NBuffType.ExplosionMarker:
            case NBuffType.ThunderStrike:
            case NBuffType.IA_Rescue:
            case NBuffType.IA_Sunflame:
            case NBuffType.IN_SkillAttMeteo:
            case NBuffType.IN_SkillEarthquake:
            case NBuffType.AbsorptionExp:
            case NBuffType.LightSword:
            case NBuffType.StarNest:
            case NBuffType.AngrySand:
            case NBuffType.MoonSkyDance:
            case NBuffType.CallOfIce:
            case NBuffType.Giant:
            case NBuffType.KnotsOfFate:
            case NBuffType.SummonChickin:
            case NBuffType.LanternFirebird:
            case NBuffType.RageSwing:
            case NBuffType.IW_Thunder:
            case NBuffType.IW_BigWield:
            case NBuffType.IH_SkillPureRange:
            case NBuffType.IR_SkillRangeMana:
                return false;
        } 
        return true;
    }

    /// <summary>
    /// 버프 시 프로젝타일 생성 여부 
    /// </summary>
    protected virtual bool IsSpawnProjectile()
    {
        // Without a game manager no begin projectile is spawned.
        if (NGameManager.sm_GameManager == null)
        {
            return false;
        }

        // The listed types keep their projectile data but get no begin projectile from BuffBegin.
        switch (m_BuffData.m_BuffTypeData.m_BuffType)
        {
            case NBuffType.AntiMagic86:
            case NBuffType.LifeExtraction:
            case NBuffType.NebraSkySun:
            case NBuffType.IR_LifeWellBaseAtt:
                return false; 
        }
        return true; 
    }

	///////////////////////////////////////////////////////////////////////////////////////////////
	// Notify 관련

    /// <summary>
    /// 버프 처리 notify 
    /// </summary>
    public virtual void OnBuffNotify_TryDamage(NPlayer tarPlayer, NSkillInstance skillInst, int adDamage, int apDamage, NVitalDealType vitalDealType,
        NProjectile proj, NExplosion exp, out int newAdDamage, out int newApDamage, out NVitalDealType newVitalDealType)
    {
        // The default passes damage through unchanged. Overrides rewrite the amounts or the deal
        // type before the hit is applied.
        newAdDamage = adDamage;
        newApDamage = apDamage;
        newVitalDealType = vitalDealType; 
    }
    
    /// <summary>
    /// 버프 처리 notify 
    /// </summary>
    public virtual void OnBuffNotify_TryOnHitDamage(NPlayer attPlayer, NSkillInstance skillInst, int adDamage, int apDamage, NVitalDealType vitalDealType,
        NProjectile proj, NExplosion exp, out int newAdDamage, out int newApDamage, out NVitalDealType newVitalDealType)
    {
        // The same pass-through as TryDamage, for damage this holder receives from attPlayer.
        newAdDamage = adDamage;
        newApDamage = apDamage;
        newVitalDealType = vitalDealType;
    }

    /// <summary>
    /// 버프 처리 notify 
    /// </summary>
    public virtual void OnBuffNotify_HitDamage(int adDamage, int apDamage, NPlayer tarPlayer, NSkillInstance skillInst, NProjectile proj, NExplosion exp)
    {
    }

    /// <summary>
    /// 버프 처리 notify 
    /// </summary>
    public virtual void OnBuffNotify_OnHitDamage(int adDamage, int apDamage, NPlayer attPlayer, NSkillInstance skillInst, NProjectile proj, NExplosion exp)
    {
    }

    /// <summary>
    /// 버프 처리 notify 
    /// </summary>
    public virtual void OnBuffNotify_Death(NPlayer attPlayer, NSkillInstance skillInst)
    {
    }

    /// <summary>
    /// 버프 처리 notify 
    /// </summary>
    public virtual void OnBuffNotify_Kill(NPlayer tarPlayer, NSkillInstance skillInst)
    {
    }

    /// <summary>
    /// 버프 처리 notify 
    /// </summary>
    public virtual void OnBuffNotify_OnProjectile(NProjectile proj)
    {
    }

    /// <summary>
    /// 버프 처리 notify 
    /// </summary>
	public virtual void OnBuffNotify_OnSkill(NSkillData skillData, int skill_idx)
    {
    }

	/// <summary>
	/// 버프 처리 notify 
	/// </summary>
	public virtual void OnBuffNotify_OnPostSkill(NSkillData skillData, int skill_idx)
    {
    }

    /// <summary>
    /// 버프 처리 notify 
    /// </summary>
    public virtual void OnBuffNotify_AttributeRatio(bool advantageous, float curRatio, out float newRatio)
    {
        // The default leaves the attribute ratio unchanged.
        newRatio = curRatio;
    }

    /// <summary>
    /// 버프 처리 notify 
    /// </summary>
    public virtual void OnBuffNotify_OnAddBuff(NBuffInstance newBuffInst)
    {
    }

    /// <summary>
    /// 버프 처리 notify 
    /// </summary>
    public virtual bool OnBuffNotify_OverLap()
    {
        return true;
    }

    /// <summary>
    /// 버프 처리 notify 
    /// </summary>
    public virtual void OnBuffNotify_OverLapInc()
    {
    }

    /// <summary>
    /// 버프 처리 notify 
    /// </summary>
    public virtual void OnBuffNotify_OverLapDec()
    {
    }

    /// <summary>
    /// 버프 처리 notify 
    /// </summary>
    public virtual void OnBuffNotify_BattleBegin()
    {
    }

    /// <summary>
    /// 버프 처리 notify 
    /// </summary>
    public virtual void OnBuffNotify_BattleEnd()
    {
    }

    /// <summary>
    /// 스킬 매카님 변경 노티파이 
    /// </summary>
    public virtual int OnBuffNotify_SkillMecanim(NSkillData skillData)
    {
        // The default of 0 means this buff does not change the skill's mecanim.
        return 0;
    }

	///////////////////////////////////////////////////////////////////////////////////////////////
	// 증폭배율 

	/// <summary>
	/// 어빌리티 증감 배율 반환
	/// </summary>
	public virtual float GetBuffMulRatio(NBuffType buffType, List<NBuffInstance> exceptBuffInst)
    {
        // The multiplier starts at 1.0. Each case adds or subtracts its percent × 0.01, or forces
        // 0 to cancel the stat. A query that no case handles returns exactly 1.
        float result = 1.0f; 

        // The switch runs on this buff's own type; buffType is the stat being asked about.
        switch (m_BuffData.m_BuffTypeData.m_BuffType)
        {
            case NBuffType.AC_PowerUp:
                switch(buffType)
                {
                    case NBuffType.AD:
                    case NBuffType.AP:
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                    case NBuffType.Life:
                        // Example: a 20% AC_PowerUp returns 1.2 for each of the five listed stats.
                        result += GetBuffPersent() * 0.01f;
                        break;
                }
                break; 
                case NBuffType.RoadTrial_Enemy:
                switch (buffType)
                {
                    case NBuffType.AD:
                    case NBuffType.AP:
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                    case NBuffType.Life:
                        // m_BuffValue works as a level. At level 1, 99 is subtracted and the
                        // result is 0.01. At level 10 nothing is subtracted and the result is 1.0.
                        // At level 5.5 the result is 1 − 0.495 = 0.505.
                        float minusFactor = Mathf.Clamp(99 - 99 * ((m_BuffValue - 1) / 9), 0, 99);
                        result -= minusFactor * 0.01f;
                        break;
                }
                break; 

            case NBuffType.GlideAttker:
            case NBuffType.Anchor:
            case NBuffType.WaterJail:
            case NBuffType.Taken:
            case NBuffType.LightJail:
            case NBuffType.RuneJail:
            case NBuffType.PlantJail:
            case NBuffType.DarkJail:
            case NBuffType.TrapJail:
            case NBuffType.TreeJail:
            case NBuffType.MagicJail:
            case NBuffType.Stun:
            case NBuffType.AbsTimeStun:
            case NBuffType.ForceJail:
            case NBuffType.StunPunch:
            case NBuffType.IceJail:
            case NBuffType.StoneMaker:
            case NBuffType.KissOfSnake:
            case NBuffType.KnockBackVerticality:
            case NBuffType.BloodCocoon:
            case NBuffType.WildCard:
            case NBuffType.KnockBack:
            case NBuffType.Sleep:
            case NBuffType.Coma:
                // These control types zero movement speed whatever their activation state.
                if(buffType == NBuffType.Speed)
                {
                    result = 0;
                }
                break;
            case NBuffType.IH_SkillAttStun:
            case NBuffType.IS_SkillAttKnock:
                if (buffType == NBuffType.Speed)
                {
                    // These item stuns freeze speed only while active.
                    if(m_BuffActivate)
                    {
                        result = 0;
                    }
                }
                break;
            case NBuffType.RainShower:
                if(buffType == NBuffType.AD)
                {
                    // RainShower lowers AD by its percent; it also adds attack speed percent in
                    // GetBuffValue.
                    result -= GetBuffPersent() * 0.01f;
                }
                break; 
            case NBuffType.HuntingSpot:
                switch(buffType)
                {
                    case NBuffType.Speed:
                        result = 0;
                        break;
                    case NBuffType.AD:
                        result += GetBuffPersent() * 0.01f;
                        break; 
                }
                break; 
            case NBuffType.IH_BeginArmorRegi:
                switch(buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        if(m_BuffActivate)
                        {
                            result += GetBuffPersent() * 0.01f;
                        }
                        break; 
                }
                break;
            case NBuffType.IR_ArmorRegiDn:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        if (m_BuffActivate)
                        {
                            result -= GetBuffPersent() * 0.01f;
                        }
                        break;
                }
                break;
            case NBuffType.StarMarker:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        // An ally caster raises armor and resist. An enemy caster, or no caster at
                        // all, lowers them.
                        if(m_CastPlayer != null &&
                            m_CastPlayer.GetTeamFlag() == m_Ability.m_Player.GetTeamFlag())
                        {
                            result += GetBuffPersent() * 0.01f;
                        }
                        else
                        {
                            result -= GetBuffPersent() * 0.01f;
                        }
                        break;
                }
                break;
            case NBuffType.DivinityProtect:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        if (m_CastPlayer != null &&
                            m_CastPlayer.GetTeamFlag() == m_Ability.m_Player.GetTeamFlag())
                        {
                            // DivinityProtect raises armor and resist for its caster's team and
                            // leaves enemies untouched.
                            result += GetBuffPersent() * 0.01f;
                        }
                        break;
                }
                break;
            case NBuffType.DragonHealth:
            case NBuffType.DivinityWing:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        result += GetBuffPersent() * 0.01f;
                        break;
                }
                break;
            case NBuffType.BattleManual:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        if (m_CastPlayer != null &&
                            m_CastPlayer.GetTeamFlag() != m_Ability.m_Player.GetTeamFlag())
                        {
                            // BattleManual lowers armor and resist for enemies of its caster. For
                            // allies it adds flat AD and AP in GetBuffValue.
                            result -= GetBuffPersent() * 0.01f;
                        }
                        break;
                }
                break;
            case NBuffType.LineOfLife:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        if(!m_BuffActivate)
                        {
                            // LineOfLife gives armor and resist only before it activates.
                            result += GetBuffPersent() * 0.01f;
                        }
                        break;
                }
                break;
			case NBuffType.Immortality:
				switch (buffType)
				{
					case NBuffType.Armor:
					case NBuffType.Resist:
                        result += GetBuffPersent() * 0.01f;
						break;
				}
				break;
            case NBuffType.StoneSkin:
                switch (buffType)
                {
                case NBuffType.Speed:
                        // In phase 2 while active, StoneSkin stops movement speed. Before it
                        // activates, it raises defense.
                        if(m_BuffActivate && m_BuffPhase == 2)
                        {
                            result = 0;
                        }
                        break;
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        if (!m_BuffActivate)
                        {
                            result += GetBuffPersent() * 0.01f;
                        }
                        break;
                }
                break;
            case NBuffType.GazeOfFear:
            case NBuffType.HuntingTrap:
            case NBuffType.IW_KingSord:
            case NBuffType.IS_NorthGlacier:
                if(buffType == NBuffType.Speed)
                {
                    if(m_BuffActivate)
                    {
                        result = 0; 
                    }
                }
                break;
            case NBuffType.StarNest:
                if(buffType == NBuffType.Speed)
                {
                    // m_OverlapCount + 1 is the stack count, so speed drops to zero from the
                    // fourth stack (overlap 3) while active.
                    if(m_BuffActivate && (m_OverlapCount + 1) >= 4)
                    {
                        result = 0;
                    }
                }
                break; 
		    case NBuffType.Stalactite:
			    switch (buffType)
			    {
				    case NBuffType.Armor:
				    case NBuffType.Resist:
					    // Stalactite raises defense while inactive and lowers it by the same
					    // percent while active.
					    if (m_BuffActivate)
					    {
						    result -= GetBuffPersent() * 0.01f;
					    }
					    else
					    {
						    result += GetBuffPersent() * 0.01f;
					    }
					    break;
			    }
			    break;
            case NBuffType.SandVortex:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        result += GetBuffPersent() * 0.01f;
                        break;
                }
                break;
            case NBuffType.MakeChild:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                    case NBuffType.Speed:
                        result -= GetBuffPersent() * 0.01f;
                        break;
                }
                break;
            case NBuffType.KnotsOfFate:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        if(m_BuffActivate)
                        {
                            result += GetBuffPersent() * 0.01f;
                        }
                        break;
                }
                break;
            case NBuffType.Giant:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        // Giant raises defense while inactive and lowers it while active.
                        if(!m_BuffActivate)
                        {
                            result += GetBuffPersent() * 0.01f;
                        }
                        else
                        {
                            result -= GetBuffPersent() * 0.01f;
                        }
                        break;
                }
                break; 
            case NBuffType.BreakArmor:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        // The ratio replaces 1 instead of adding to it. With a 4 s buff time,
                        // armor is at 0.25 after 1 s and back at 1 after 4 s. The unreduced
                        // GetBuffTime is used, not Duration.
                        if(GetBuffTime() > 0)
                        {
                            result = m_ProcTime / GetBuffTime();
                        }
                        break; 
                }
                break;
            case NBuffType.ThunderStrike:
                if(buffType == NBuffType.ResistPass)
                {
                    // ThunderStrike raises resist pass by a percent here and adds flat resist pass
                    // in GetBuffValue.
                    result += GetBuffPersent() * 0.01f;
                }
                break; 
            case NBuffType.Devil_Ignition:
            case NBuffType.FireWay:
            case NBuffType.Dragonflame:
            case NBuffType.IW_RedIgnition:
            case NBuffType.IA_Sunflame:
                if(buffType == NBuffType.LifeRegen)
                {
                    if(m_BuffActivate)
                    {
                        // These burns cut life regeneration only while active.
                        result = 0;
                    }
                }
                break;
            case NBuffType.Ignition:
            case NBuffType.InfiIgnition:
            case NBuffType.Judgment:
            {
                if (buffType == NBuffType.LifeRegen)
                {
                    // These burns cut life regeneration whatever their state.
                    result = 0;
                }
                break;
            }
            case NBuffType.IH_HpConAp:
                if(buffType == NBuffType.AP)
                {
                    float totLifeMax = m_Ability.GetTotalLifeMax();
                    // The bonus applies while HP is at or above the condition percent of max life.
                    // With condition 50, 600 of 1000 HP (0.6) qualifies. The guard skips the
                    // division when max life is 0.
                    if(totLifeMax > 0 && (double)m_Ability.Hp / (double)totLifeMax >= GetBuffCondition() * 0.01)
                    {
                        result += GetBuffPersent() * 0.01f;
                    }
                }
                break; 
            case NBuffType.DarkEnergy:
                switch(buffType)
                {
                    case NBuffType.LifeRegen:
                        result = 0;
                        break;
                    case NBuffType.AP:
                        // AP is lowered by the condition value, not by the percent.
                        result -= GetBuffCondition() * 0.01f;
                        break;
                }
                break;
            case NBuffType.LanternDistortion:
                if(buffType == NBuffType.Speed)
                {
                    if(m_BuffActivate)
                    {
                        result -= GetBuffPersent() * 0.01f;
                    }
                }
                break;
            case NBuffType.ColdSkin:
                if(buffType == NBuffType.Speed)
                {
                    if(m_BuffActivate)
                    {
                        // ColdSkin slows by its condition value while active. GetBuffValue also
                        // adds attack speed percent for each stack.
                        result -= GetBuffCondition() * 0.01f;
                    }
                }
                break; 
            case NBuffType.SkullFear:
                if (buffType == NBuffType.Speed)
                {
                    // SkullFear slows by its condition whatever its state; GetEnableState also
                    // blocks all actions.
                    result -= GetBuffCondition() * 0.01f;
                }
                break;
            case NBuffType.IA_Fear:
                if (buffType == NBuffType.Speed)
                {
                    if(m_BuffActivate)
                    {
                        result -= GetBuffCondition() * 0.01f;
                    }
                }
                break; 
            case NBuffType.Slow:
            case NBuffType.Poison:
            case NBuffType.RuneGate:
            case NBuffType.Dazzling:
            case NBuffType.GroundStrike:
            case NBuffType.PollutionArea:
                if (buffType == NBuffType.Speed)
                {
                    // Example: a 30% Slow returns 0.7 for Speed.
                    result -= GetBuffPersent() * 0.01f;
                }
                break;
            case NBuffType.NebraSkyMoon:
                if(buffType == NBuffType.Speed)
                {
                    if(m_BuffActivate)
                    {
                        result -= GetBuffPersent() * 0.01f;
                    }
                }
                break;
            case NBuffType.IN_ChainBall:
                if(buffType == NBuffType.Speed)
                {
                    if(m_BuffActivate)
                    {
                        result -= GetBuffCondition() * 0.01f;
                    }
                }
                break;
            case NBuffType.BladeDance:
                if(buffType == NBuffType.AD)
                {
                    // BladeDance raises AD by its condition value; GetBuffValue adds its attack
                    // speed change.
                    result += GetBuffCondition() * 0.01f;
                }
                break; 	
            case NBuffType.ConnectIfrit:
                if(buffType == NBuffType.AD)
                {
                    if (!m_BuffActivate)
                    {
                        result += GetBuffCondition() * 0.01f;
                    }
                }
                break;
            case NBuffType.LanternFirebird:
                if(buffType == NBuffType.AD)
                {
                    if(m_BuffActivate)
                    {
                        result -= GetBuffPersent() * 0.01f;
                    }
                }
                break;   
            case NBuffType.AdApUpTime:
                switch (buffType)
                {
                    case NBuffType.AD:
                        result += GetBuffPersent() * 0.01f;
                        break;
                    case NBuffType.AP:
                        result += GetBuffPersent() * 0.01f;
                        break;
                }
                break;
            case NBuffType.AdApDnTime:
                switch (buffType)
                {
                    case NBuffType.AD:
                        result -= GetBuffPersent() * 0.01f;
                        break;
                    case NBuffType.AP:
                        result -= GetBuffPersent() * 0.01f;
                        break;
                }
                break;
            case NBuffType.SprintRush:
                switch (buffType)
                {
                    case NBuffType.AD:
                        // Each point of speed above 1 adds the flat buff value, with the extra
                        // speed capped at 10. Speed 2.5 with a value of 0.1 adds 0.15, giving
                        // 1.15.
                        result += Mathf.Clamp(m_Ability.GetTotalSpeedMax() - 1.0f, 0, 10) * GetBuffValue();
                        break;
                    case NBuffType.Speed:
                        result += GetBuffPersent() * 0.01f;
                        break;
                }
                break;
            case NBuffType.FreeRun:
                if (buffType == NBuffType.AD)
                {
                    // Scales with total speed. Speed 200 with 10% adds 2 × 0.1 = 0.2, giving 1.2.
                    result += (m_Ability.GetTotalSpeedMax() / 100f) * GetBuffPersent() * 0.01f;
                }
                break;
			case NBuffType.Emo_ApUp:
			case NBuffType.Emo_ApUp2:
				if (buffType == NBuffType.AP)
				{
					// The base percent plus the percent for each extra stack times the level
					// factor. 10% with two overlaps and factor 0.5 gives 0.1 + 0.1 × 2 × 0.5 =
					// 0.2, so 1.2. Mathf.Round leaves the whole overlap count as it is.
					result += GetBuffPersent() * 0.01f + GetBuffPersent() * 0.01f * Mathf.Round(m_OverlapCount) * m_BuffData.m_BuffTypeData.m_LevelFactor;
				}
				break; 
            case NBuffType.Devil_Flame:
            case NBuffType.ApUp:
                if (buffType == NBuffType.AP)
                {
                    result += GetBuffPersent() * 0.01f;
                }
                break;
            case NBuffType.ApDn:
                if (buffType == NBuffType.AP)
                {
                    result -= GetBuffPersent() * 0.01f;
                }
                break;

            //중첩으로 데미지가 증가하는 버프
			case NBuffType.Emo_AdUp:
			case NBuffType.Emo_AdUp2:
				if (buffType == NBuffType.AD)
				{
					result += GetBuffPersent() * 0.01f + GetBuffPersent() * 0.01f * Mathf.Round(m_OverlapCount) * m_BuffData.m_BuffTypeData.m_LevelFactor;
                }
                break;
            case NBuffType.SuperStrength:
                switch (buffType)
                {
                    case NBuffType.AD:
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        // The stack count is capped at the data's overlap limit. 10% with overlap
                        // 4 and a cap of 3 adds 0.3, giving 1.3.
                        result += GetBuffPersent() * 0.01f * Mathf.Clamp(m_OverlapCount + 1, 0, GetBuffOverlapCount());
                        break; 
                }
                break; 
            case NBuffType.SuckSoulFragment:
                switch (buffType)
                {
                    case NBuffType.AD:
                    case NBuffType.AP:
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        // While active, the holder gains a share for each of its own capped
                        // stacks.
                        if(m_BuffActivate)
                        {
                            result += GetBuffPersent() * 0.01f * Mathf.Clamp(m_OverlapCount + 1, 0, GetBuffOverlapCount());
                        }
                        else
                        {
                            int overlapCount = 0;  
                            float resultValue = Mathf.Round(m_Ability.m_Player.GetTotalLevel() * GetBuffPersent() * 0.01f);
                            if (m_CastPlayer != null)
                            {
                                // While inactive, the drain is the number of stacks on the
                                // caster's instance of the same buff data. No caster or no
                                // instance means no drain.
                                NBuffInstance castPlayerBuffInst = m_CastPlayer.m_Ability.FindBuffInst(m_BuffData, true);
                                if (castPlayerBuffInst != null)
                                {
                                    overlapCount = castPlayerBuffInst.OverlapCount + 1;
                                }
                            }
                            // Example: the caster holds overlap 2, so 3 stacks. With 5% and a cap
                            // of 4, the holder loses 0.15.
                            result -= GetBuffPersent() * 0.01f * Mathf.Clamp(overlapCount, 0, GetBuffOverlapCount());
                        }
                        break;
                }
                break;
            case NBuffType.Devil_Judge:
            case NBuffType.AdUp:
            case NBuffType.WaterAdUp:
                if (buffType == NBuffType.AD)
                {
                    result += GetBuffPersent() * 0.01f;
                }
                break;
            case NBuffType.AdDn:
                if (buffType == NBuffType.AD)

                {
                    result -= GetBuffPersent() * 0.01f;

                }
                break;

			case NBuffType.Corrosion:
			case NBuffType.CrackArmor:
				if (buffType == NBuffType.Armor)
				{
					// The stack count is clamped between 1 and the data's overlap count. 4% with
					// overlap 2 and a limit of 5 lowers armor by 0.12.
					float overlapValue = Mathf.Clamp(m_OverlapCount + 1, 1, (int)m_BuffData.m_BuffTypeData.m_BuffOverlapCount);
					result -= GetBuffPersent() * 0.01f * overlapValue;
				}
				break;

            case NBuffType.BurnCloth:
                switch(buffType)
                {
                case NBuffType.Armor:
                case NBuffType.Resist:
                        float overlapValue = Mathf.Clamp(m_OverlapCount + 1, 1, (int)m_BuffData.m_BuffTypeData.m_BuffOverlapCount);
                        result -= GetBuffPersent() * 0.01f * overlapValue;
                        break; 
                }
                break; 

            case NBuffType.LifeRegenPersent:
                if (buffType == NBuffType.LifeRegen)
                {
                    result += GetBuffPersent() * 0.01f;
                }
                break;
            case NBuffType.ManaRegenPersent:
                if (buffType == NBuffType.ManaRegen)
                {
                    result += GetBuffPersent() * 0.01f;
                }
                break;
            case NBuffType.Outrage:
                switch (buffType)
                {
                    case NBuffType.AD:
                        // Ignores the percent: each overlap adds a flat 0.25, so overlap 3 gives
                        // 1.75.
                        result += m_OverlapCount * 0.25f;
                        break;
                    case NBuffType.AP:
                        result += m_OverlapCount * 0.25f;
                        break;
                }
                break;
            case NBuffType.SoulCrying:
                if (buffType == NBuffType.AD)
                {
                    float overlapValue = Mathf.Clamp(m_OverlapCount + 1, 1, (int)m_BuffData.m_BuffTypeData.m_BuffOverlapCount);
                    result -= GetBuffPersent() * 0.01f * overlapValue;
                }
                break;
            case NBuffType.SaberTiger:
                switch (buffType)
                {
                    case NBuffType.AD:
                    case NBuffType.AP:
                        result += GetBuffPersent() * 0.01f;
                        break; 
                }
                break; 
            case NBuffType.SoulSprint:
            case NBuffType.LightShield:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        result += GetBuffPersent() * 0.01f;
                        break;
                }
                break;
            case NBuffType.Assault:
                switch (buffType)
                {
                    case NBuffType.AD:
                    case NBuffType.AP:
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        if(m_BuffActivate)
                        {
                            result += GetBuffPersent() * 0.01f;
                        }
                        break;
                }
                break;
            case NBuffType.Adrenaline:
                switch (buffType)
                {
                    case NBuffType.AD:
                    case NBuffType.AP:
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        result += GetBuffPersent() * 0.01f;
                        break;
                }
                break;
            case NBuffType.ForceDoorOpen:
                switch (buffType)
                {
                    case NBuffType.AD:
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        result += GetBuffPersent() * 0.01f;
                        break;
                }
                break;
			case NBuffType.Emo_ArmorIncBuff:
			case NBuffType.Emo_ArmorIncBuff2:
				if (buffType == NBuffType.Armor)
				{
					result += GetBuffPersent() * 0.01f + GetBuffPersent() * 0.01f * Mathf.Round(m_OverlapCount) * m_BuffData.m_BuffTypeData.m_LevelFactor;
				}
				break; 
            case NBuffType.Devil_Barrier:
            case NBuffType.ArmorIncBuff:
                if (buffType == NBuffType.Armor)
                {
                    result += GetBuffPersent() * 0.01f;
                }
                break;
            case NBuffType.ArmorDecBuff:
                if (buffType == NBuffType.Armor)
                {
                    result -= GetBuffPersent() * 0.01f;
                }
                break;
			case NBuffType.Emo_ResistIncBuff:
			case NBuffType.Emo_ResistIncBuff2:
				if (buffType == NBuffType.Resist)
				{
					result += GetBuffPersent() * 0.01f + GetBuffPersent() * 0.01f * Mathf.Round(m_OverlapCount) * m_BuffData.m_BuffTypeData.m_LevelFactor;
				}
				break; 
            case NBuffType.ResistIncBuff:
                if (buffType == NBuffType.Resist)
                {
                    result += GetBuffPersent() * 0.01f;
                }
                break;
            case NBuffType.ResistDecBuff:
                if (buffType == NBuffType.Resist)
                {
                    result -= GetBuffPersent() * 0.01f;
                }
                break;
            case NBuffType.ArmorPassPersent:
                if (buffType == NBuffType.ArmorPass)
                {
                    result += GetBuffPersent() * 0.01f;
                }
                break;
            case NBuffType.ResistPassPersent:
                if (buffType == NBuffType.ResistPass)
                {
                    result += GetBuffPersent() * 0.01f;
                }
                break;
            case NBuffType.Devil_Curse:
                // While inactive, Devil_Curse changes no stat.
                if(m_BuffActivate)
                {
                    switch(buffType)
                    {
                        case NBuffType.Resist_Fire:
                        case NBuffType.Resist_Wind:
                        case NBuffType.Resist_Water:
                        case NBuffType.Resist_Earth:
                        case NBuffType.Resist_Dark:
                        case NBuffType.Resist_Light:
                        case NBuffType.Resist:
                            // The reduction stops at 0 before the final clamp. 60% gives 0.4, and
                            // 150% gives 0.
                            result = Mathf.Clamp(result - GetBuffPersent() * 0.01f, 0 , result );
                            break; 
                    }
                }
                break; 
            case NBuffType.ArmorResistIncPer:
            case NBuffType.SteelShield:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        result += GetBuffPersent() * 0.01f;
                        break;
                }
                break;
            case NBuffType.ArmorResistDecPer:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        result -= GetBuffPersent() * 0.01f;
                        break;
                }
                break;
            case NBuffType.Devil_Regeneration:
                if(buffType == NBuffType.LifeRegen)
                {
                    if(m_BuffActivate)
                    {
                        result += GetBuffPersent() * 0.01f;
                    }
                }
                break; 
            case NBuffType.Devil_Rune:
                if(buffType == NBuffType.AD)
                {
                    if(m_BuffActivate)
                    {
                        // Only while active, AD rises by percent × stack count. Three stacks of 5%
                        // give 1.15.
                        result += (m_OverlapCount + 1) * GetBuffPersent() * 0.01f;
                    }
                }
                break; 
            case NBuffType.Courage:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        result += GetBuffPersent() * 0.01f;
                        break;
                }
                break;
            case NBuffType.RoughSkin:
                if(buffType == NBuffType.Armor)
                {
                    result += GetBuffPersent() * 0.01f;
                }
                break; 
            case NBuffType.AccumArmorUp:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        // The gain grows with stacks. Overlap 2 with 4% gives 1.12 for armor and
                        // resist.
                        result += ((m_OverlapCount + 1) * GetBuffPersent() * 0.01f);
                        break;
                }
                break;
            case NBuffType.AccumArmorDn:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        result -= ((m_OverlapCount + 1) * GetBuffPersent() * 0.01f);
                        break;
                }
                break;
            case NBuffType.SharpBlade:
                if(buffType == NBuffType.CriticalDamagePersent)
                {
                    // SharpBlade adds its flat buff value, not a percent, to the critical damage
                    // multiplier.
                    result += GetBuffValue();
                }
                break; 
            case NBuffType.Formation_32_Front:
    		case NBuffType.Formation_23_Front:
    		case NBuffType.Formation_41_Front:
    		case NBuffType.Formation_14_Front:
                switch(buffType)
                {
                    case NBuffType.Life:
                        result += GetBuffPersent() * 0.01f;
                        break; 
                    case NBuffType.Armor:
                        result += GetBuffPersent() * 0.01f;
                        break;
                    case NBuffType.Resist:
                        result += GetBuffPersent() * 0.01f;
                        break;
                }
                break; 
            case NBuffType.Formation_32_Back:
    		case NBuffType.Formation_23_Back:
    		case NBuffType.Formation_41_Back:
    		case NBuffType.Formation_14_Back:
                switch (buffType)
                {
                    case NBuffType.AD:
                        result += GetBuffPersent() * 0.01f;
                        break;
                    case NBuffType.AP:
                        result += GetBuffPersent() * 0.01f;
                        break;
                }
                break;
            case NBuffType.Emo_ArmorPassIncBuff:
            case NBuffType.Emo_ArmorPassIncBuff2:
                if (buffType == NBuffType.ArmorPass)
                {
                    result += GetBuffPersent() * 0.01f + GetBuffPersent() * 0.01f * Mathf.Round(m_OverlapCount) * m_BuffData.m_BuffTypeData.m_LevelFactor;
                }
                break;
			case NBuffType.ArmorPassIncBuff:
				if (buffType == NBuffType.ArmorPass)
				{
					result += GetBuffPersent() * 0.01f;
				}
				break;

			case NBuffType.ResistPassIncBuff:
				if (buffType == NBuffType.ResistPass)
				{
					result += GetBuffPersent() * 0.01f;
				}
				break;
            case NBuffType.Emo_ResistPassIncBuff:
            case NBuffType.Emo_ResistPassIncBuff2:
                if (buffType == NBuffType.ResistPass)
                {
                    result += GetBuffPersent() * 0.01f + GetBuffPersent() * 0.01f * Mathf.Round(m_OverlapCount) * m_BuffData.m_BuffTypeData.m_LevelFactor;                    
                }
                break;
            case NBuffType.Guild_Ad:
                if (buffType == NBuffType.AD)
                {
                    // The amount comes from the guild table at the skill's level. Without a skill
                    // source the stat is left at 1.
                    if (m_BySkillInst != null)
                    {
                        result += NGuildInven.GetSkillAbility_Ad((ushort)m_BySkillInst.m_SkillLevel) * 0.01f;
                    }
                }
                break;
            case NBuffType.Guild_Armor:
                if (buffType == NBuffType.Armor)
                {
                    if (m_BySkillInst != null)
                    {
                        result += NGuildInven.GetSkillAbility_Armor((ushort)m_BySkillInst.m_SkillLevel) * 0.01f;
                    }
                }
                break;
            case NBuffType.Guild_Ap:
                if (buffType == NBuffType.AP)
                {
                    if (m_BySkillInst != null)
                    {
                        result += NGuildInven.GetSkillAbility_Ap((ushort)m_BySkillInst.m_SkillLevel) * 0.01f;
                    }
                }
                break;
            case NBuffType.Guild_Resist:
                if (buffType == NBuffType.Resist)
                {
                    if (m_BySkillInst != null)
                    {
                        result += NGuildInven.GetSkillAbility_Resist((ushort)m_BySkillInst.m_SkillLevel) * 0.01f;
                    }
                }
                break;
            case NBuffType.Guild_Life:
                if (buffType == NBuffType.Life)
                {
                    if (m_BySkillInst != null)
                    {
                        result += NGuildInven.GetSkillAbility_Life((ushort)m_BySkillInst.m_SkillLevel) * 0.01f;
                    }
                }
                break;
            case NBuffType.IW_DarkAx:
                if (buffType == NBuffType.Armor)
                {
                    if (m_BuffActivate)
                    {
                        // Only while active, armor drops by percent × stack count.
                        result -= (m_OverlapCount + 1) * GetBuffPersent() * 0.01f;
                    }
                }
                break;

            case NBuffType.IA_Advance:
                switch(buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        // While inactive, the bonus grows with overlaps and has no +1, so a single
                        // application adds nothing.
                        if(!m_BuffActivate && m_OverlapCount > 0)
                        {
                            result += m_OverlapCount * GetBuffPersent() * 0.01f;
                        }
                        break;
                }
                break;

            case NBuffType.IH_CollectKill:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        // m_BuffValue counts the gains while inactive. Three with 5% give 1.15.
                        if (!m_BuffActivate && m_BuffValue >= 1.0f)
                        {
                            result += m_BuffValue * GetBuffPersent() * 0.01f;
                        }
                        break;
                }
                break;

            case NBuffType.IR_StealAp:
                if(buffType == NBuffType.AP)
                {
                    // While inactive, AP rises by overlap × percent. While active, it falls by
                    // (overlap + 1) × percent.
                    if(!m_BuffActivate)
                    {
                        if(m_OverlapCount > 0)
                        {
                            result += m_OverlapCount * GetBuffPersent() * 0.01f;
                        }
                    }
                    else
                    {
                        result -= (m_OverlapCount + 1) * GetBuffPersent() * 0.01f;
                    }
                }
                break;

            case NBuffType.IA_AmpAp:
                if(buffType == NBuffType.AP)
                {
                    if(!m_BuffActivate)
                    {
                        result += GetBuffPersent() * 0.01f;
                    }
                }
                break; 

            case NBuffType.HuntingMark:
                if(buffType == NBuffType.Speed)
                {
                    result -= GetBuffCondition() * 0.01f;
                }
                break; 
            case NBuffType.ArmorPiercingShell:
                if(buffType == NBuffType.AD)
                {
                    result += GetBuffPersent() * 0.01f;
                }
                break;

            case NBuffType.Emo_CriticalDamagePersent:
            case NBuffType.Emo_CriticalChance:
            case NBuffType.Emo_CriticalDamagePersent2:
            case NBuffType.Emo_CriticalChance2:
            case NBuffType.Acc_CriUp:
            case NBuffType.Acc_StrongUp:
            case NBuffType.AdSucking:
            case NBuffType.ApSucking:
            case NBuffType.CriticalDamagePersent:
            case NBuffType.CriticalChance:
            case NBuffType.Devil_Accelerate:
            case NBuffType.AttSpeedPersent:
            case NBuffType.Strong:
            case NBuffType.DarkSight:
                // These types change their stats with flat amounts in GetBuffValue. Listing them
                // here keeps the default branch from also adding their percent as a ratio.
                break;
            default:
                // An unlisted type raises its own stat by its percent. A 15% ArmorPass-typed buff
                // would not reach here because ArmorPassPersent and the others have their own
                // cases.
                if (buffType == m_BuffData.m_BuffTypeData.m_BuffType)
                {
                    result += GetBuffPersent() * 0.01f;
                }
                break;
        }

        // Limits the multiplier to 0..10, so large reductions stop at zero. A 120% ArmorDecBuff
        // gives 0.
        return Mathf.Clamp(result, 0, 10);
    }

	///////////////////////////////////////////////////////////////////////////////////////////////
	// 증폭값

	/// <summary>
	/// 어빌리티 증감값 반환 
	/// </summary>
	public virtual float GetBuffValue(NBuffType buffType, List<NBuffInstance> exceptBuffInst)
    {
        // Flat amounts start from 0 and are not clamped at the end, so negative values pass
        // through to the caller.
        float result = 0;

        switch (m_BuffData.m_BuffTypeData.m_BuffType)
        {
            case NBuffType.HalleyComet:
                if(buffType == NBuffType.AP)
                {
                    if (m_CastPlayer != null &&
                        m_CastPlayer.GetTeamFlag() == m_Ability.m_Player.GetTeamFlag())
                    {
                        // Each stack adds its value for allies and subtracts it for enemies. No
                        // caster counts as an enemy. A value of 10 with overlap 1 gives ±20 AP.
                        result += GetBuffValue() * (m_OverlapCount + 1);
                    }
                    else
                    {
                        result -= GetBuffValue() * (m_OverlapCount + 1);
                    }
                }
                break;
            case NBuffType.HowToUseTeam:
                switch(buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        result += GetBuffValue(); 
                        break;  
                }
                break; 
			case NBuffType.BattleManual:
				switch (buffType)
				{
					case NBuffType.AD: 
					case NBuffType.AP:
						if (m_CastPlayer != null &&
							m_CastPlayer.GetTeamFlag() == m_Ability.m_Player.GetTeamFlag())
						{
                            result += GetBuffValue(); 
						}
						break;
				}
				break; 
			case NBuffType.GodOfWar:
				switch (buffType)
				{
					case NBuffType.AD:
						if (m_BuffActivate)
						{
                            int totDamage = 0;
                            int realTotDmg = 0; 
                            NVitalDealType totDmgType = NVitalDealType.None; 
                            if(m_CastPlayer != null)
                            {
                                // While active, AD rises by the caster's full computed skill
                                // damage, both outputs added together. Without a caster it stays
                                // 0.
                                m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, null, out totDamage, out realTotDmg, out totDmgType, null, null);
                            }
                            result += totDamage + realTotDmg;
                        }
                        break;
				}
                break;
            case NBuffType.SummonIfrit:
                if(buffType == NBuffType.AD)
                {
                    if(m_BuffActivate)
                    {
                        // The raw m_BuffValue is added as AD, so whoever sets it decides the
                        // amount.
                        result += m_BuffValue;
                    }
                }
                break; 
            case NBuffType.CursedFlame:
                switch(buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        result -= GetBuffValue();
                        break; 
                }
                break; 

			case NBuffType.Assault:
				switch (buffType)
				{
					case NBuffType.AD:
					case NBuffType.AP:
					case NBuffType.Armor:
					case NBuffType.Resist:
						if (m_BuffActivate)
						{
							result += GetBuffValue();
						}
						break;
				}
                break;

			case NBuffType.ArmorOfGod:
				if (buffType == NBuffType.LifeRegen)
				{
					// Life regeneration rises by the unscaled condition value.
					result += GetBuffCondition();
				}
				break;
            case NBuffType.SunnyDay:
                if(buffType == NBuffType.LifeRegen)
                {
                    result += GetBuffValue();
                }
                break; 
            case NBuffType.IN_KillHpMpRegen:
                switch(buffType)
                {
                    case NBuffType.LifeRegen:
                    case NBuffType.ManaRegen:
                        if(m_BuffValue > 0)
                        {
                            // The regeneration scales with m_BuffValue. A value of 2 with counter
                            // 4 adds 8 to both life and mana regeneration.
                            result += GetBuffValue() * m_BuffValue;
                        }
                        break; 
                }
                break; 
            case NBuffType.Courage:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        result += GetBuffValue();
                        break;
                }
                break;
            case NBuffType.ThunderStrike:
                if(buffType == NBuffType.ResistPass)
                {
                    result += GetBuffValue();
                }
                break; 
            case NBuffType.StrongWill:
                if(buffType == NBuffType.LifeRegen)
                {
                    if(m_BuffActivate)
                    {
                        result += GetBuffValue();
                    }
                }
                break; 
            case NBuffType.HealingFactor:
                if(buffType == NBuffType.LifeRegen)
                {
                    result += GetBuffValue();
                }
                break;
            case NBuffType.Devil_Regeneration:
                if (buffType == NBuffType.LifeRegen)
                {
                    if(m_BuffActivate)
                    {
                        result += GetBuffValue();
                    }
                }
                break; 
            case NBuffType.Devil_Mantra:
                if(buffType == NBuffType.AP)
                {
                    if(m_BuffValue >= 1.0f)
                    {
                        // Capped at the buff maximum. A value of 5 with counter 3 and max 12 gives
                        // 12 instead of 15. A counter below 1 adds nothing.
                        result += Mathf.Clamp(GetBuffValue() * m_BuffValue, 0, GetBuffMax());
                    }
                }
                break; 
            case NBuffType.Devil_CorpseSuck:
                if(buffType == NBuffType.ManaRegen)
                {
                    if(m_BuffValue >= 1.0f)
                    {
                        result += Mathf.Clamp(GetBuffValue() * m_BuffValue, 0, GetBuffMax());
                    }
                }
                break; 
            case NBuffType.Invalidation:
                if (buffType == NBuffType.AttSpeedPersent)
                {
					if( m_Ability.m_Player != null &&
						null != m_Ability.m_Player.m_Ai )
					{
						// The bonus applies only when the holder's AI base skill targets
						// Projectile, and the full percent is added without scaling.
						NSkillData skillData = m_Ability.m_Player.m_Ai.GetBaseSkill();
						if (skillData != null && skillData.m_TargetingType == NTargetingType.Projectile)
						{
							result += GetBuffPersent();
						}
					}
                }
                break; 
            case NBuffType.RainShower:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    result += GetBuffCondition();
                }
                break; 
            case NBuffType.ChaseAdd:
                switch(buffType)
                {
                    case NBuffType.ChaseAdd:
                        // ChaseAdd raises chase by its value and lowers AttSpeedPersent by its
                        // percent.
                        result += GetBuffValue();
                        break;
                    case NBuffType.AttSpeedPersent:
                        result -= GetBuffPersent();
                        break;
                }
                break; 
            case NBuffType.IR_PenetrateShot:
                if(buffType == NBuffType.ChaseAdd)
                {
                    if(m_BuffActivate)
                    {
                        // The projectile kind is checked as an enum range, so its declaration
                        // order must keep Projectile through ProjectileSpot
                        // contiguous.
                        if (m_Ability.m_Player.m_Ai.m_ActiveSkillData != null &&
                            m_Ability.m_Player.m_Ai.m_ActiveSkillData.m_TargetingType >= NTargetingType.Projectile &&
                            m_Ability.m_Player.m_Ai.m_ActiveSkillData.m_TargetingType <= NTargetingType.ProjectileSpot)
                        {
                            result += GetBuffValue();
                            // Reading this value consumes the buff. The next UpdateBuff returns
                            // false, so only one qualifying projectile-skill query receives the
                            // bonus.
                            m_ForceDelete = true;
                        }
                    }
                }
                break;
            case NBuffType.AttSpeedPersent:
                if(buffType == m_BuffData.m_BuffTypeData.m_BuffType)
                {
                    // For AttSpeedPersent, types named as speed-ups (AttackSpeedUp, WestWind,
                    // Cheerup and others) subtract, while AttackSpeedDn and IceMark add. Keep this
                    // sign convention when adding a type.
                    result -= GetBuffPersent();
                }
                break;
            case NBuffType.Cheerup:
            case NBuffType.BladeDance:
            case NBuffType.MoonSkyDance:
            case NBuffType.FreeRun:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    result -= GetBuffPersent();
                }
                break; 
            case NBuffType.HuntingSpot:
                switch(buffType)
                {
                    case NBuffType.AttSpeedPersent:
                        result -= GetBuffPersent();
                        break;
                    case NBuffType.Sight:
                        result += GetBuffCondition() * 0.01f;
                        break; 
                }
                break;
            case NBuffType.IN_SkillAttSpeedDn:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    if(m_BuffActivate)
                    {
                        // While active, each stack adds its percent. Overlap 1 at 10% gives 20.
                        result += ((m_OverlapCount + 1) * GetBuffPersent());
                    }
                }
                break; 
            case NBuffType.IW_AccAttSpeed:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    if(m_BuffActivate)
                    {
                        result -= ((m_OverlapCount + 1) * GetBuffPersent());
                    }
                }
                break; 
            case NBuffType.IW_BoostAtt:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    if(m_BuffActivate)
                    {
                        result -= GetBuffPersent();
                    }
                }
                break; 
            case NBuffType.Devil_Accelerate:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    if(m_BuffActivate)
                    {
                        result -= (m_OverlapCount + 1) * GetBuffPersent();
                    }                        
                }
                break;
            case NBuffType.HuntingMark:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    result += GetBuffCondition();
                }
                break;
            case NBuffType.Snowstorm:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    result += GetBuffPersent();
                }
                break;
            case NBuffType.SpeedSword86:
                switch(buffType)
                {
                    case NBuffType.AttSpeedPersent:
                        result -= GetBuffPersent();
                        break;
                    case NBuffType.ArmorPass:
                        if(m_BuffActivate)
                        {
                            result += GetBuffValue();
                        }
                        break;
                }
                break; 
            case NBuffType.TimeControl:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    if(m_BuffActivate)
                    {
                        result -= GetBuffPersent();
                    }
                    else
                    {
                        result += GetBuffPersent();
                    }
                }
                break;
            case NBuffType.Adrenaline:
                switch(buffType)
                {
                    case NBuffType.Strong:
                        result += GetBuffValue();
                        break;
                    case NBuffType.AttSpeedPersent:
                        result -= GetBuffPersent();
                        break;
                }
                break; 
            case NBuffType.YouthSteal:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    if(m_BuffActivate)
                    {
                        // While active, stacks multiply the reduction. While inactive, a single
                        // percent is added the other way.
                        result -= GetBuffPersent() * Mathf.Round(m_OverlapCount + 1);
                    }
                    else
                    {
                        result += GetBuffPersent();
                    }
                }
                break;
            case NBuffType.Emo_AttackSpeedUp2:
            case NBuffType.Emo_AttackSpeedUp:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    // Each stack lowers the value. 4% with overlap 2 subtracts 12.
                    result -= GetBuffPersent() * Mathf.Round(m_OverlapCount + 1);
                }
                break;
            case NBuffType.AttackSpeedUp:
            case NBuffType.WestWind:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    result -= GetBuffPersent();
                }
                break;
            case NBuffType.CallOfIce:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    if(m_BuffActivate)
                    {
                        // Phase 3 adds and phase 2 subtracts; phase 1 or the inactive state leaves
                        // it unchanged.
                        if(m_BuffPhase == 3)
                        {
                            result += GetBuffPersent();
                        }
                        else if(m_BuffPhase == 2)  
                        {
                            result -= GetBuffPersent();
                        }
                    }
                }
                break; 
            case NBuffType.AttackSpeedDn:
            case NBuffType.IceMark:
                if (buffType == NBuffType.AttSpeedPersent)
                {
                    result += GetBuffPersent();
                }
                break;
            case NBuffType.ColdSkin:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    if(m_BuffActivate)
                    {
                        result += GetBuffPersent() * Mathf.Round(m_OverlapCount + 1);
                    }
                }
                break; 
            case NBuffType.ShieldOfKing:
            case NBuffType.HeavySnow:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    if(m_BuffActivate)
                    {
                        result += GetBuffPersent(); 
                    }
                }
                break; 
            case NBuffType.ThunderHammer:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    if(!m_BuffActivate)
                    {
                        result += GetBuffPersent();
                    }
                }
                break; 
            case NBuffType.WindShield:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    result -= GetBuffValue();
                }               
                break; 
			case NBuffType.AccumArmorUp:
				switch (buffType)
				{
					case NBuffType.Armor:
					case NBuffType.Resist:
						result += ((m_OverlapCount + 1) * GetBuffValue());
						break;
				}
				break;
			case NBuffType.AccumArmorDn:
				switch (buffType)
				{
					case NBuffType.Armor:
					case NBuffType.Resist:
						result -= ((m_OverlapCount + 1) * GetBuffValue());
						break;
				}
				break;   
            case NBuffType.IW_MagicStone:
                if(buffType == NBuffType.AP)
                {
                    // The counter is floored. 3.7 adds 3 AP.
                    result += Mathf.FloorToInt(m_BuffValue);
                }
                break;
            case NBuffType.DarkSight:
                if(buffType == NBuffType.Sight)
                {
                    // The sight loss is capped by the buff maximum. 30% with max 20 lowers sight
                    // by 0.2.
                    result -= Mathf.Clamp(GetBuffPersent() * 0.01f, 0, GetBuffMax() * 0.01f);
                }
                break; 			
            case NBuffType.CriticalDamagePersent:
            case NBuffType.CriticalChance:
            case NBuffType.AdSucking:
            case NBuffType.ApSucking:
            case NBuffType.Sight:
            case NBuffType.Strong:
                if(buffType == m_BuffData.m_BuffTypeData.m_BuffType)
                {
                    // These types add their full percent to their own stat, which is why
                    // GetBuffMulRatio skips them.
                    result += GetBuffPersent(); 
                }
                break;
            case NBuffType.Emo_CriticalChance2:
            case NBuffType.Emo_CriticalChance:
                if (buffType == NBuffType.CriticalChance)
                {
                    // Uses the overlap without +1, so a single application adds nothing. Three
                    // overlaps at 5% give 15.
                    result += GetBuffPersent() * Mathf.Round(m_OverlapCount);
                }
                break;
            case NBuffType.Emo_CriticalDamagePersent2:
            case NBuffType.Emo_CriticalDamagePersent:
                if (buffType == NBuffType.CriticalDamagePersent)
                {
                    result += GetBuffPersent() * Mathf.Round(m_OverlapCount);
                }
                break;
            case NBuffType.IN_LastCri:
                if(buffType == NBuffType.CriticalChance)
                {
                    if(m_BuffActivate)
                    {
                        result += GetBuffPersent(); 
                    }
                }
                break; 
            case NBuffType.SharpBlade:
                if(buffType == NBuffType.CriticalChance)
                {
                    result += GetBuffPersent();
                }
                break; 
            case NBuffType.ArmorPiercingShell:
                switch (buffType)
                {
                    case NBuffType.ArmorPass:
                    case NBuffType.ResistPass:
                        result += GetBuffValue();
                        break;
                }
                break;
            case NBuffType.ArmorResistAdd:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        result += GetBuffValue();
                        break;
                }
                break;
            case NBuffType.Referee:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        if(m_BuffActivate)
                        {
                            result -= GetBuffValue();
                        }
                        break;
                }
                break;
            case NBuffType.ArmorResistRemove:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.Resist:
                        result -= GetBuffValue();
                        break;
                }
                break;
			case NBuffType.Emo_HpRegenUpBuff:
			case NBuffType.Emo_HpRegenUpBuff2:
				if (buffType == NBuffType.LifeRegen)
				{
					// Both the base and the per-stack parts are scaled by 0.01. A value of 200
					// with one overlap and factor 1 adds 4.
					result += GetBuffValue() * 0.01f + GetBuffValue() * 0.01f * Mathf.Round(m_OverlapCount) * m_BuffData.m_BuffTypeData.m_LevelFactor;
				}
				break; 
			case NBuffType.Acc_AdUP:
				if (buffType == NBuffType.AD)
				{
					result += GetBuffValue();
				}
				break;

			case NBuffType.Acc_ArmorIncBuff:
				if (buffType == NBuffType.Armor)
				{
					result += GetBuffValue();
				}
				break;
			case NBuffType.Acc_ResistIncBuff:
				if (buffType == NBuffType.Resist)
				{
					result += GetBuffValue();
				}
				break; 
			case NBuffType.Acc_ApUP:
				if (buffType == NBuffType.AP)
				{
					result += GetBuffValue();
				}
				break;
			case NBuffType.Acc_LifeUp:
				if (buffType == NBuffType.Stamina)
				{
					result += GetBuffValue();
				}
				break;

			case NBuffType.Acc_CoolDn:
				if (buffType == NBuffType.DecCooling)
				{
					// Cooldown reduction is added as a fraction; 10% adds 0.1.
					result += GetBuffPersent() * 0.01f;
                }
                break;
            case NBuffType.Acc_CriUp:
                if (buffType == NBuffType.CriticalChance)
                {
                    result += GetBuffPersent();
                }
                break;
            case NBuffType.Acc_StrongUp:
                if (buffType == NBuffType.Strong)
                {
                    result += GetBuffPersent();
                }
                break;

			case NBuffType.HpRegenUpBuff:
				if (buffType == NBuffType.LifeRegen)
				{
					result += GetBuffValue();
				}
				break;

			case NBuffType.HpRegenDnBuff:
				if (buffType == NBuffType.LifeRegen)
				{
					result -= GetBuffValue();
				}
				break;
			case NBuffType.Emo_ManaRegenUpBuff:
			case NBuffType.Emo_ManaRegenUpBuff2:
				if (buffType == NBuffType.ManaRegen)
				{
					result += GetBuffValue() * 0.01f + GetBuffValue() * 0.01f * Mathf.Round(m_OverlapCount) * m_BuffData.m_BuffTypeData.m_LevelFactor;
				}
				break; 
			case NBuffType.ManaRegenUpBuff:
				if (buffType == NBuffType.ManaRegen)
				{
					result += GetBuffValue();
				}
				break;
			case NBuffType.ManaRegenDnBuff:
				if (buffType == NBuffType.ManaRegen)
				{
					result -= GetBuffValue();
				}
				break;

            case NBuffType.CriticalPowerUp:
				switch (buffType)
				{
                    case NBuffType.CriticalChance:
                        result += GetBuffValue();
						break;

                   case NBuffType.CriticalDamagePersent:
                        result += GetBuffPersent() ;
						break;
				}
                break;
            case NBuffType.MobRaidMarker:
                switch (buffType)
                {
                    case NBuffType.Armor:
                	case NBuffType.ArmorPass:
		            case NBuffType.Resist:
                    case NBuffType.AD:
                    case NBuffType.AP:
                    case NBuffType.ResistPass:
                    case NBuffType.Life:
                    case NBuffType.Strong:
                    case NBuffType.DecCooling:
                        // Monster marker amounts come from the static stage-based tables below.
                        result += GetMobRaidMarker(buffType);
                        break;
				}
				break;
			case NBuffType.MobBossMarker:
				switch (buffType)
				{
					case NBuffType.Armor:
					case NBuffType.ArmorPass:
					case NBuffType.Resist:
					case NBuffType.AD:
					case NBuffType.AP:
					case NBuffType.ResistPass:
					case NBuffType.Life:
					case NBuffType.Strong:
                    case NBuffType.DecCooling:
                        result += GetMobBossMarker(buffType);
						break;
				}
                break;

            case NBuffType.MobMidBossMarker:
                switch (buffType)
                {
                    case NBuffType.Armor:
                    case NBuffType.ArmorPass:
                    case NBuffType.Resist:
                    case NBuffType.AD:
                    case NBuffType.AP:
                    case NBuffType.ResistPass:
                    case NBuffType.Life:
                    case NBuffType.Strong:
                    case NBuffType.DecCooling:
                        result += GetMobMidBossMarker(buffType);
                        break;
                }
                break;

			case NBuffType.MobWarriorMarker:
				switch (buffType)
				{
					case NBuffType.Armor:
					case NBuffType.ArmorPass:
					case NBuffType.Resist:
					case NBuffType.AD:
					case NBuffType.AP:
					case NBuffType.ResistPass:
					case NBuffType.Life:
					case NBuffType.Strong:
                    case NBuffType.DecCooling:
						result += GetMobWarriorMarker(buffType);
						break;
				}
                break;
			case NBuffType.MobHunterMarker:
				switch (buffType)
				{
					case NBuffType.Armor:
                    case NBuffType.ArmorPass:
					case NBuffType.Resist:
					case NBuffType.AD:
					case NBuffType.AP:
					case NBuffType.ResistPass:
					case NBuffType.Life:
					case NBuffType.Strong:
                    case NBuffType.DecCooling:
                        result += GetMobHunterMarker(buffType);
						break;
				}
                break;

			case NBuffType.MobMageMarker:
				switch (buffType)
				{
					case NBuffType.Armor:
                    case NBuffType.ArmorPass:
					case NBuffType.Resist:
					case NBuffType.AD:
					case NBuffType.AP:
					case NBuffType.ResistPass:
					case NBuffType.Life:
					case NBuffType.Strong:
                    case NBuffType.DecCooling:
                        result += GetMobMageMarker(buffType);
						break;
				}
                break;
            case NBuffType.Devil_ManaTree:
                if (buffType == NBuffType.ManaRegen)
                {
                    // Scales with total max mana. 500 mana at 4% adds 20 mana regeneration.
                    result += m_Ability.GetTotalManaMax() * (GetBuffPersent() * 0.01f);
                }
                break;
            case NBuffType.Devil_Patience:
                if (buffType == NBuffType.LifeRegen)
                {
                    result += m_Ability.GetTotalLifeMax() * (GetBuffPersent() * 0.01f);
                }
                break;
            case NBuffType.Devil_PowerMana:
                if (buffType == NBuffType.AP)
                {
                    result += m_Ability.GetTotalManaMax() * (GetBuffPersent() * 0.01f);
                }
                break;
            case NBuffType.IW_FairyTear:
                if(buffType == NBuffType.AP)
                {
                    if(m_OverlapCount > 0)
                    {
                        // Capped at the buff maximum, and zero with no overlaps.
                        result += Mathf.Clamp(GetBuffValue() * m_OverlapCount, 0, GetBuffMax());
                    }
                }
                break; 
            case NBuffType.IW_Roa:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    if(m_BuffActivate)
                    {
                        result += ((m_OverlapCount + 1) * GetBuffPersent()); 
                    }
                }
                break;
            case NBuffType.IH_Watcher:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    if(m_OverlapCount > 0)
                    {
                        // Each overlap lowers the value, with no +1 for the first application.
                        result -= (m_OverlapCount * GetBuffPersent());
                    }
                }
                break; 
            case NBuffType.IA_IceArmor:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    if (m_BuffActivate)
                    {
                        result += GetBuffPersent(); 
                    }
                }
                break; 
            case NBuffType.IW_Anger:
                if(buffType == NBuffType.AttSpeedPersent)
                {
                    if(m_BuffActivate)
                    {
                        result -= ((m_OverlapCount + 1) * GetBuffPersent()); 
                    }
                }
                break; 
            case NBuffType.IS_Hermes:
                if(buffType == NBuffType.Strong)
                {
                    if(m_BuffActivate)
                    {
                        result += GetBuffPersent();
                    }
                }
                break; 
            case NBuffType.IR_BoostSuck:
                if(buffType == NBuffType.AdSucking)
                {
                    if(m_BuffActivate)
                    {
                        if (m_OverlapCount > 0)
                        {
                            result += (m_OverlapCount * GetBuffPersent());
                        }
                    }
                }
                break; 
            case NBuffType.IS_BoostLife:
                if(buffType == NBuffType.Life)
                {
                    if(!m_BuffActivate)
                    {
                        // Based on GetLifeMax, not GetTotalLifeMax, and applied only while
                        // inactive. 2000 life at 10% adds 200.
                        result += m_Ability.GetLifeMax() * GetBuffPersent() * 0.01f; 
                    }
                }
                break;
            case NBuffType.Guild_AdAdd:
                if(buffType == NBuffType.AD)
                {
                    // Unlike the guild ratio cases, these flat guild cases read the skill level
                    // without a null check, so they need a skill source.
                    result += NGuildInven.GetSkillAbility_AdAdd((ushort)m_BySkillInst.m_SkillLevel); 
                }
                break; 
            case NBuffType.Guild_ApAdd:
                if(buffType == NBuffType.AP)
                {
                    result += NGuildInven.GetSkillAbility_ApAdd((ushort)m_BySkillInst.m_SkillLevel); 
                }
                break;
            case NBuffType.Guild_ArmorAdd:
                if(buffType == NBuffType.Armor)
                {
                    result += NGuildInven.GetSkillAbility_ArmorAdd((ushort)m_BySkillInst.m_SkillLevel); 
                }
                break;
            case NBuffType.Guild_ResistAdd:
                if(buffType == NBuffType.Resist)
                {
                    result += NGuildInven.GetSkillAbility_ResistAdd((ushort)m_BySkillInst.m_SkillLevel); 
                }
                break; 
            case NBuffType.Guild_LifeAdd:
                if(buffType == NBuffType.Life)
                {
                    result += NGuildInven.GetSkillAbility_LifeAdd((ushort)m_BySkillInst.m_SkillLevel); 
                }
                break;
            case NBuffType.Guild_Gate_Ad:
                if(buffType == NBuffType.AD)
                {
                    // The gate cases read their level from m_BuffValue1, cast to ushort, instead
                    // of from a skill.
                    result += NGuildInven.GetLabAbility_Gate_ADAP((ushort)m_BuffValue1); 
                }
                break; 
            case NBuffType.Guild_Gate_Ap:
                if(buffType == NBuffType.AP)
                {
                    result += NGuildInven.GetLabAbility_Gate_ADAP((ushort)m_BuffValue1); 
                }
                break;
            case NBuffType.Guild_Gate_Armor:
                if(buffType == NBuffType.Armor)
                {
                    result += NGuildInven.GetLabAbility_Gate_ArmorRegi((ushort)m_BuffValue1); 
                }
                break;
            case NBuffType.Guild_Gate_Life:
                if(buffType == NBuffType.Life)
                {
                    result += NGuildInven.GetLabAbility_Gate_Hp((ushort)m_BuffValue1); 
                }
                break; 
            default:
                if(buffType == m_BuffData.m_BuffTypeData.m_BuffType)
                {
                    // An unlisted type adds its flat value to its own stat.
                    result += GetBuffValue(); 
                }
                break; 
        }

        // Returned unclamped, so callers receive negative totals as they are.
        return result;
    }

    /// <summary>
    /// 예외 버프 리스트 생성 
    /// </summary>
    private List<NBuffInstance> GetExceptBuffInst()
    {
        // Builds a one-element list that holds only this instance, the shape the exceptBuffInst
        // parameters take.
        List<NBuffInstance> list = new List<NBuffInstance>();
        list.Add(this);
        return list;
    }

	///////////////////////////////////////////////////////////////////////////////////////////////
	// Enable State

	/// <summary>
	/// 행동 가능 상태 체크 
	/// </summary>
	public virtual bool GetEnableState()
    {
		// true means this buff does not block the holder from acting. The listed control types
		// block whatever their state.
		switch (m_BuffData.m_BuffTypeData.m_BuffType)
		{
            case NBuffType.IceJail:
            case NBuffType.StoneMaker:
            case NBuffType.KissOfSnake:
            case NBuffType.Airbone:
            case NBuffType.AbsTimeStun:
            case NBuffType.Polymorph:
            case NBuffType.SkullFear:
            case NBuffType.ForceJail:
            case NBuffType.StunPunch:
            case NBuffType.Stun:
            case NBuffType.KnockBack:
            case NBuffType.GlideAttker:
            case NBuffType.Anchor:
            case NBuffType.WaterJail:
            case NBuffType.Taken:
            case NBuffType.Sleep:
            case NBuffType.KnockBackVerticality:
            case NBuffType.Coma:
    			return false;
            case NBuffType.StoneSkin:
                if(m_BuffActivate && m_BuffPhase == 2)
                {
                    return false;
                }
                break;
            case NBuffType.KickMarker:
                // KickMarker blocks in phase 2 whether or not it is active.
                if(m_BuffPhase == 2)
                {
                    return false;
                }
                break;
            
            case NBuffType.LightSword:
                if(m_BuffPhase == 3)
                {
                    return false;
                }
                break;
            case NBuffType.GazeOfFear:
            case NBuffType.HuntingTrap:
            case NBuffType.IW_KingSord:
            case NBuffType.IA_Fear:
            case NBuffType.IH_SkillAttStun:
            case NBuffType.IS_NorthGlacier:
            case NBuffType.IS_SkillAttKnock:
                if(m_BuffActivate)
                {
                    return false;
                }
                break; 
            case NBuffType.StarNest:
                // Blocks from the fourth stack onward while active, the same threshold
                // GetBuffMulRatio uses for speed.
                if(m_BuffActivate && (m_OverlapCount + 1) >= 4)
                {
                    return false;
                }
                break; 
        }
        return true;
    }

	/// <summary>
	/// 사망 가능 상태 체크 
	/// </summary>
	public virtual bool GetDeathEnableState()
    {
        switch (m_BuffData.m_BuffTypeData.m_BuffType)
        {
			// These types stop death whatever their state.
			case NBuffType.SummonDeath:
			case NBuffType.Immortality:
			case NBuffType.Unbeatable:
				return false;

			case NBuffType.DivinityProtect:
				// Only allies of the caster are kept from dying; no caster means no protection.
				if (m_CastPlayer != null &&
					m_CastPlayer.GetTeamFlag() == m_Ability.m_Player.GetTeamFlag())
				{
					return false;
				}
				break;

            case NBuffType.GodOfWar:
            case NBuffType.LineOfLife:
            case NBuffType.IA_Unbeatable:
				// These types stop death only while active.
				if (m_BuffActivate)
				{
					return false;
				}
				break;
        }
        return true;
    }

	/// <summary>
	/// 회전 가능 상태 체크 
	/// </summary>
	public virtual bool GetRotateEnableState()
    {
        switch (m_BuffData.m_BuffTypeData.m_BuffType)
        {
            // These types stop turning whatever their phase.
            case NBuffType.LightSword:
            case NBuffType.KickMarker: // 킥마킹시 
                return false;
	    }
        return true;
    }


	/// <summary>
	/// 이동 커맨드 처리 가능 상태인가
	/// </summary>
	public virtual bool GetMoveCommandEnableState()
    {
        switch(m_BuffData.m_BuffTypeData.m_BuffType)
        {
            // HuntingSpot refuses move commands. It also blocks movement and zeroes speed in the
            // methods around it.
            case NBuffType.HuntingSpot:
                return false; 
        }
        return true;
    }

	/// <summary>
	/// 이동 가능 상태 체크 
	/// </summary>
	public virtual bool GetMoveEnableState()
    {
        switch (m_BuffData.m_BuffTypeData.m_BuffType)
        {
            case NBuffType.LightJail:
            case NBuffType.RuneJail:
            case NBuffType.PlantJail:
            case NBuffType.DarkJail:
            case NBuffType.TrapJail:
            case NBuffType.TreeJail:
            case NBuffType.MagicJail:
            case NBuffType.Stun:
            case NBuffType.Airbone:
            case NBuffType.AbsTimeStun:
            case NBuffType.IceJail:
            case NBuffType.StoneMaker:
            case NBuffType.KissOfSnake:
            case NBuffType.ForceJail:
            case NBuffType.StunPunch:
            case NBuffType.HuntingSpot:
            case NBuffType.KnockBack:
            case NBuffType.GlideAttker:
            case NBuffType.Anchor:
            case NBuffType.WaterJail:
            case NBuffType.Taken:
            case NBuffType.Sleep:
            case NBuffType.Magnetic:
            case NBuffType.KnockBackVerticality:
            case NBuffType.EnergyCharge:
            case NBuffType.Coma:
                // For this group, movement is blocked while the buff is not active. Activation is
                // what releases the holder.
                if (!m_BuffActivate)
				{
					return false;
				}
				break; 

            case NBuffType.GazeOfFear:
            case NBuffType.HuntingTrap:
            case NBuffType.MagneticArrest:
            case NBuffType.IW_KingSord:
            case NBuffType.IH_SkillAttStun:
            case NBuffType.IS_NorthGlacier:
            case NBuffType.IS_SkillAttKnock:
				// For this group, movement is blocked only while active.
				if (m_BuffActivate)
				{
                    return false;
                }
                break; 
            case NBuffType.StarNest:
                if(m_BuffActivate && (m_OverlapCount + 1) >= 4)
                {
                    return false;
                }
                break; 
            case NBuffType.StoneSkin:
                if(m_BuffActivate && m_BuffPhase == 2)
                {
                    return false;
                }
                break; 
		}
        return true;
    }

	/// <summary>
	/// 스킬발동 가능상태인지 
	/// </summary>
	public virtual bool GetCommandEnableState(NSkillData skillData)
    {
        switch (m_BuffData.m_BuffTypeData.m_BuffType)
        {
			case NBuffType.Captivation:
			case NBuffType.Provocation:
            case NBuffType.Drunken:
            case NBuffType.EnergyCharge:
            case NBuffType.Betrayal:
                return false;
            case NBuffType.ProvocationBase:
            case NBuffType.IW_MindControl:
            case NBuffType.Devil_Zombie:
                if(m_BuffActivate)
                {
                    return false;
                }
                break; 
            case NBuffType.MakeChild:
                if(skillData != null)
                {
                    // Only ultimate skills are refused under MakeChild, and a null skill is
                    // allowed through. The holder's AI must exist for this check.
                    if(m_Ability.m_Player.m_Ai.IsUltimateSkill(skillData))
                    {
                        return false; 
                    }
                }
                break; 
        }
        return true;
    }


	/// <summary>
	/// 스킬 처리 가능 상태 반환 
	/// </summary>
	public virtual bool GetSkillEnableState()
    {
        switch (m_BuffData.m_BuffTypeData.m_BuffType)
        {
			// These types forbid skill use whatever their state.
			case NBuffType.Polymorph:
			case NBuffType.MagicJail:
			case NBuffType.Silent:
            case NBuffType.Provocation:
			case NBuffType.Silence:
            case NBuffType.Drunken:
            case NBuffType.ForceJail:
            case NBuffType.Antikythera:
            case NBuffType.HorizonOfVoid:
            case NBuffType.Betrayal:
                return false;
            case NBuffType.ThunderHammer:
            case NBuffType.ProvocationBase:
            case NBuffType.IW_SkillSilence:
                if(m_BuffActivate)
                {
                    return false;
                }
                break; 
        }
        return true;
    }

	public virtual bool GetBaseEnableState()
    {
        switch (m_BuffData.m_BuffTypeData.m_BuffType)
        {
			// Only Polymorph blocks base actions.
			case NBuffType.Polymorph:
				return false;
        }
        return true;
    }

    /// <summary>
    /// 장애물 프로젝타일 반사매 
    /// </summary>
    public virtual bool GetObstacleReflectionProjEnableState(NProjectile proj)
    {
        switch (m_BuffData.m_BuffTypeData.m_BuffType)
        {
            case NBuffType.ShieldBearer:
                // This query changes the projectile: it sets ReAct and loads the holder's total
                // skill damage into m_BuffParam before reporting true.
                proj.ReAct = true;

                int adDamage = 0;
                int apDamage = 0;
                NVitalDealType vitalDealType = NVitalDealType.None; 
                m_Ability.m_Player.GetTotalSkillDamage(m_BySkillInst, null, out adDamage, out apDamage, out vitalDealType, null, null);
                proj.m_BuffParam = adDamage + apDamage;

                return true;
            case NBuffType.SteelShield:
                // SteelShield reflects without changing the projectile.
                return true;
        }
        return false; 
    }

    /// <summary>
    /// 프로젝타일 반사매 
    /// </summary>
    public virtual bool GetReflectionProjEnableState()
    { 
        switch (m_BuffData.m_BuffTypeData.m_BuffType)
        {
            case NBuffType.IceBarrier:
            case NBuffType.ForceShield:
            case NBuffType.ElasticShield:
                return true;
            case NBuffType.Devil_Elastic:
                // Devil_Elastic reflects only while active.
                if(m_BuffActivate)
                {
                    return true;
                }
                break; 
        } 
        return false; 
    }

	/// <summary>
	/// 타켓팅 처리 가능 상태 체크 
	/// </summary>
	public virtual bool GetTargetEnableState()
    {
        switch (m_BuffData.m_BuffTypeData.m_BuffType)
        {
            // These types make the holder untargetable whatever their state.
            case NBuffType.HideCritical:
            case NBuffType.Unbeatable:
                return false;
            case NBuffType.SpiderWeb:
            case NBuffType.GodOfWar:
                // SpiderWeb and GodOfWar make the holder untargetable only while active.
                if(m_BuffActivate)
                {
                    return false;
                }
                break; 
        }
        return true;
    }

	/// <summary>
	/// 아군 처리 가능 상태 체크 
	/// </summary>
	public virtual bool GetTeamEnableState()
    {
        switch (m_BuffData.m_BuffTypeData.m_BuffType)
        {
			// false means the holder stops being treated as on its team.
			case NBuffType.Captivation:
            case NBuffType.Drunken:
            case NBuffType.Neurotoxin:
            case NBuffType.Betrayal:
				return false;
            case NBuffType.IW_MindControl:
                if(m_BuffActivate)
                {
                    return false;
                }
                break; 
        }
        return true;
    }

    /// <summary>
    /// 공격 처리 가능 상태 체크 
    /// </summary>
    public virtual bool GetOnHitEnableState( NSkillData skillData )
    {
        switch ( m_BuffData.m_BuffTypeData.m_BuffType )
        {
            case NBuffType.MobRaidMarker:
            case NBuffType.IceJail:
                return false;

            case NBuffType.IS_NorthGlacier:
                if ( m_BuffActivate )
                {
                    return false;
                }
                return false;

            case NBuffType.MobBossMarker:
                // For MobBossMarker, skillData must be non-null. Non-base skills may hit, while
                // base attacks are refused.
                if( NSkillType.Base != skillData.m_SkillType )
                {
                    return true;
                }
                return false;
        }
        return true;
    } 



	///////////////////////////////////////////////////////////////////////////////////////////////
	// 어빌리티 Value

	/// <summary>
	/// 버프, 디버프 
	/// </summary>
	public static void OnApplyBuff(string buffString, GameObject attachObj, NBuffData buffData, int buffValue, string postFix = "")
    {
        // Nothing is shown while the game GUI is hidden.
        if (NSceneGameRootGui.sm_Instance != null && !NSceneGameRootGui.sm_Instance.ShowGameGui)
        {
            return;
        }

        // Popups stop once the game state reaches GameOverWait or any later state in the enum.
        if(NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_GameState >= NGameState.NGameState_GameOverWait )
        {
            return;
        }

        // An empty string shows nothing.
        if(String.IsNullOrEmpty(buffString))
        {
            return;
        }

        // 중복되는거 갱신 
        if(NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_UiCam != null)
        {
            // Scans the popups under the UI camera for one with the same text on the same object.
            for(int i = 0; i < NGameManager.sm_GameManager.m_UiCam.transform.childCount; i++)
            {
                Transform buffPresentTrans = NGameManager.sm_GameManager.m_UiCam.transform.GetChild(i);
                if(buffPresentTrans != null)
                {
                    NBuffPresentGui buffPresent = buffPresentTrans.GetComponent<NBuffPresentGui>();
                    if(buffPresent != null)
                    {
                        if(buffPresent.m_BuffString == buffString && buffPresent.m_AttachObj == attachObj)
                        {
                            // A matching popup adds up the values instead of opening a second one.
                            // Calls with 30 and then 20 show 50.
                            buffPresent.m_BuffPresentValue += buffValue;
                            buffPresent.UpdateBuffPresentGui();
                            return; 
                        }
                    }
                }
            }
        }

        // The popup prefab is loaded by fixed bundle path for each new popup.
        GameObject prefab = AssetLoader.LoadAsset<GameObject>("bundle/gui/ingame/NBuffNorPreFab.prefab", true, CachingType.Mortality_LoadStep);
        if (NGameManager.sm_GameManager != null && prefab != null)
        {
            // The new popup becomes a child of the UI camera, which is where the scans look for
            // it.
            GameObject presentObj = NGuiBase.AddChild(NGameManager.sm_GameManager.m_UiCam, prefab, false);
            if (presentObj != null)
            {
                NBuffPresentGui buffPresent = presentObj.GetComponent<NBuffPresentGui>();
                if (buffPresent != null)
                {
                    buffPresent.m_BuffPresentValue = buffValue;
                    // A postfix is localized and prepended. The stored text then differs from the
                    // raw buffString that the scan above compares against.
                    if(!string.IsNullOrEmpty(postFix))
                    {
                        buffPresent.m_BuffString = NUtil.Localize(postFix) + buffString;
                    }
                    else
                    {
                        buffPresent.m_BuffString = buffString;
                    }
                    buffPresent.UpdateBuffPresentGui();
                    buffPresent.m_AttachObj = attachObj;
                }

                // Counts the other popups already on the same object.
                int count = 0;
                if (NGameManager.sm_GameManager.m_UiCam != null)
                {
                    for (int i = 0; i < NGameManager.sm_GameManager.m_UiCam.transform.childCount; i++)
                    {
                        Transform buffPresentTrans = NGameManager.sm_GameManager.m_UiCam.transform.GetChild(i);
                        if(buffPresentTrans != null)
                        {
                            NBuffPresentGui buffPresent2 = buffPresentTrans.GetComponent<NBuffPresentGui>();
                            if(buffPresent2 != null)
                            {
                                if(buffPresent2 != buffPresent && buffPresent2.m_AttachObj == attachObj)
                                {
                                    count++; 
                                }
                            }
                        }
                    }
                }

                if (buffPresent != null)
                {
                    // Each existing popup raises the new one by 0.2, so with two already shown it
                    // sits 0.4 higher.
                    buffPresent.m_Offset.y += count * 0.2f;
                }
            }
        }
    }

    /// <summary>
    /// 버프, 디버프 
    /// </summary>
    public static void OnApplyBuff(NBuffInstance buffInst, GameObject attachObj, NBuffData buffData, int buffValue, NVitalDealType dealType, string postFix = "")
    {

        if(NSceneGameRootGui.sm_Instance != null && !NSceneGameRootGui.sm_Instance.ShowGameGui)
        {
            return;
        }

        if( NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_GameState >= NGameState.NGameState_GameOverWait )
        {
            return;
        }

        string buffString = string.Empty;
        // Debuffs use the debuff description; Buff and every other deal type use the buff
        // description.
        switch(dealType)
        {
            case NVitalDealType.Buff:
                buffString = NUtil.Localize(buffInst.m_BuffData.m_BuffTypeData.m_BuffDescNs);
                break;
            case NVitalDealType.DeBuff:
                buffString = NUtil.Localize(buffInst.m_BuffData.m_BuffTypeData.m_DeBuffDescNs);
                break;
            default:
                buffString =  NUtil.Localize(buffInst.m_BuffData.m_BuffTypeData.m_BuffDescNs);
                break; 
        }

        if(string.IsNullOrEmpty(buffString))
        {
            return; 
        }

        // 중복되는거 갱신 
        if(NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_UiCam != null)
        {
            for(int i = 0; i < NGameManager.sm_GameManager.m_UiCam.transform.childCount; i++)
            {
                Transform buffPresentTrans = NGameManager.sm_GameManager.m_UiCam.transform.GetChild(i);
                if(buffPresentTrans != null)
                {
                    NBuffPresentGui buffPresent = buffPresentTrans.GetComponent<NBuffPresentGui>();
                    if(buffPresent != null)
                    {
                        // A duplicate is dropped instead of merged. With a postfix, matching text
                        // is enough. Without one, the text and the value must both match, so a
                        // different value opens a stacked second popup.
                        if(buffPresent.m_AttachObj == attachObj)
                        {
                            bool bChange = false; 
                            if(!string.IsNullOrEmpty(postFix))
                            {
                                if(buffPresent.m_BuffString == NUtil.Localize(postFix) + buffString) 
                                {
                                    bChange = true; 
                                }
                            }
                            else
                            {
                                if(buffPresent.m_BuffString == buffString && buffPresent.m_BuffPresentValue == buffValue)
                                {
                                    bChange = true;
                                }
                            }

                            if(bChange)
                            {
                                return; 
                            }
                        }
                    }
                }
            }
        }

        GameObject prefab = AssetLoader.LoadAsset<GameObject>("bundle/gui/ingame/NBuffNorPreFab.prefab", true, CachingType.Mortality_LoadStep);
        if (NGameManager.sm_GameManager != null && prefab != null)
        {
            GameObject presentObj = NGuiBase.AddChild(NGameManager.sm_GameManager.m_UiCam, prefab, false);
            if (presentObj != null)
            {
                NBuffPresentGui buffPresent = presentObj.GetComponent<NBuffPresentGui>();
                if (buffPresent != null)
                {
                    buffPresent.m_BuffPresentValue = buffValue;
                    if(!string.IsNullOrEmpty(postFix))
                    {
                        buffPresent.m_BuffString = NUtil.Localize(postFix) + buffString;
                    }
                    else
                    {
                        buffPresent.m_BuffString = buffString;
                    }
                    // Unlike the string overload, this one passes the buff data to the popup.
                    buffPresent.BuffData = buffInst.m_BuffData; 
                    buffPresent.m_AttachObj = attachObj;
                }

                int count = 0;
                if (NGameManager.sm_GameManager.m_UiCam != null)
                {
                    for (int i = 0; i < NGameManager.sm_GameManager.m_UiCam.transform.childCount; i++)
                    {
                        Transform buffPresentTrans = NGameManager.sm_GameManager.m_UiCam.transform.GetChild(i);
                        if(buffPresentTrans != null)
                        {
                            NBuffPresentGui buffPresent2 = buffPresentTrans.GetComponent<NBuffPresentGui>();
                            if(buffPresent2 != null)
                            {
                                if(buffPresent2 != buffPresent && buffPresent2.m_AttachObj == attachObj)
                                {
                                    count++; 
                                }
                            }
                        }
                    }
                }

                if(buffPresent != null)
                {
                    buffPresent.m_Offset.y += count * 0.2f;
                }
            }
        }
    }

    /// <summary>
    /// 버프 유지 시간 반환 
    /// </summary>
    public float GetBuffTime()
    {
        // Gathers the scaling inputs. The random amp is 1 without an item, amplify is set only for
        // Item_Amp and enhance only for Item_Normal, and the skill level is 1 without a skill.
        ObscuredFloat randAmp = 1.0f;
        ObscuredInt enhance = 0;
        ObscuredInt amplify = 0;
        ObscuredInt skillLv = 1;

        if (m_ByItemInst != null)
        {
            randAmp = m_ByItemInst.GetRandAmp();
            if(m_ItemBuffType == NItemBuffType.Item_Amp)
            {
                amplify = m_ByItemInst.GetItemAmplify();
            }
            else if(m_ItemBuffType == NItemBuffType.Item_Normal)
            {
                enhance = m_ByItemInst.GetItemEnhance();
            }
        }

        if (m_BySkillInst != null)
        {
            skillLv = m_BySkillInst.m_SkillLevel;
        }
        // The actual formula lives in NBuffData.
        return m_BuffData.GetBuffTime(randAmp, enhance, amplify, skillLv);
    }

    /// <summary>
    /// 버프 활성화 시간 반환 
    /// </summary>
    public float GetBuffActTime()
    {
        // Uses the same input gathering as GetBuffTime. InitBuffInst caches the result as
        // m_ActDuration.
        ObscuredFloat randAmp = 1.0f;
        ObscuredInt enhance = 0;
        ObscuredInt amplify = 0;
        ObscuredInt skillLv = 1;

        if (m_ByItemInst != null)
        {
            randAmp = m_ByItemInst.GetRandAmp();
            if(m_ItemBuffType == NItemBuffType.Item_Amp)
            {
                amplify = m_ByItemInst.GetItemAmplify();
            }
            else if(m_ItemBuffType == NItemBuffType.Item_Normal)
            {
                enhance = m_ByItemInst.GetItemEnhance();
            }
        }

        if (m_BySkillInst != null)
        {
            skillLv = m_BySkillInst.m_SkillLevel;
        }
        return m_BuffData.GetBuffActTime(randAmp, enhance, amplify, skillLv);
    }

    /// <summary>
    /// 버프 쿨타임 반환 
    /// </summary>
    public float GetBuffCool()
    {
        // Uses the same input gathering, so an item buff's cooldown scales with the same enhance
        // or amplify level.
        ObscuredFloat randAmp = 1.0f;
        ObscuredInt enhance = 0;
        ObscuredInt amplify = 0;
        ObscuredInt skillLv = 1;

        if (m_ByItemInst != null)
        {
            randAmp = m_ByItemInst.GetRandAmp();
            if(m_ItemBuffType == NItemBuffType.Item_Amp)
            {
                amplify = m_ByItemInst.GetItemAmplify();
            }
            else if(m_ItemBuffType == NItemBuffType.Item_Normal)
            {
                enhance = m_ByItemInst.GetItemEnhance();
            }
        }

        if (m_BySkillInst != null)
        {
            skillLv = m_BySkillInst.m_SkillLevel;
        }
        return m_BuffData.GetBuffCool(randAmp, enhance, amplify, skillLv);
    }

    /// <summary>
    /// 버프 어빌리티 값
    /// </summary>
    public float GetBuffValue()
    {
        // The flat amount behind most GetBuffValue cases, scaled by the item and skill inputs.
        ObscuredFloat randAmp = 1.0f;
        ObscuredInt enhance = 0;
        ObscuredInt amplify = 0;
        ObscuredInt skillLv = 1;

        if (m_ByItemInst != null)
        {
            randAmp = m_ByItemInst.GetRandAmp();
            if(m_ItemBuffType == NItemBuffType.Item_Amp)
            {
                amplify = m_ByItemInst.GetItemAmplify();
            }
            else if(m_ItemBuffType == NItemBuffType.Item_Normal)
            {
                enhance = m_ByItemInst.GetItemEnhance();
            }
        }

        if (m_BySkillInst != null)
        {
            skillLv = m_BySkillInst.m_SkillLevel;
        }
        return m_BuffData.GetBuffValue(randAmp, enhance, amplify, skillLv);
    }

    /// <summary>
    /// 버프 조건 값 
    /// </summary>
    public float GetBuffCondition()
    {
        // The condition is returned raw, with no item or skill scaling, unlike value, percent and
        // max.
        return (float)m_BuffData.m_BuffCondition;
    }

    /// <summary>
    /// 버프 퍼센트 값 
    /// </summary>
    public float GetBuffPersent()
    {
        // The percent behind most GetBuffMulRatio cases. Callers multiply by 0.01 when they need a
        // ratio.
        ObscuredFloat randAmp = 1.0f;
        ObscuredInt enhance = 0;
        ObscuredInt amplify = 0;
        ObscuredInt skillLv = 1;

        if (m_ByItemInst != null)
        {
            randAmp = m_ByItemInst.GetRandAmp();
            if(m_ItemBuffType == NItemBuffType.Item_Amp)
            {
                amplify = m_ByItemInst.GetItemAmplify();
            }
            else if(m_ItemBuffType == NItemBuffType.Item_Normal)
            {
                enhance = m_ByItemInst.GetItemEnhance();
            }
        }

        if (m_BySkillInst != null)
        {
            skillLv = m_BySkillInst.m_SkillLevel;
        }
        return m_BuffData.GetBuffPersent(randAmp, enhance, amplify, skillLv);
    }

    /// <summary>
    /// 버프 최대량 반환 
    /// </summary>
    public float GetBuffMax()
    {
        // The cap used by Devil_Mantra, Devil_CorpseSuck, IW_FairyTear and DarkSight.
        ObscuredFloat randAmp = 1.0f;
        ObscuredInt enhance = 0;
        ObscuredInt amplify = 0;
        ObscuredInt skillLv = 1;

        if (m_ByItemInst != null)
        {
            randAmp = m_ByItemInst.GetRandAmp();
            if(m_ItemBuffType == NItemBuffType.Item_Amp)
            {
                amplify = m_ByItemInst.GetItemAmplify();
            }
            else if(m_ItemBuffType == NItemBuffType.Item_Normal)
            {
                enhance = m_ByItemInst.GetItemEnhance();
            }
        }

        if (m_BySkillInst != null) 
        {
            skillLv = m_BySkillInst.m_SkillLevel;
        }
        return m_BuffData.GetBuffMax(randAmp, enhance, amplify, skillLv);
    }

    /// <summary>
    /// 버프 중첩 갯수 
    /// </summary>
    public float GetBuffOverlapCount()
    {
        // Returned as a float. The stat cases use it as the upper bound when they clamp a stack
        // count.
        ObscuredFloat randAmp = 1.0f;
        ObscuredInt enhance = 0;
        ObscuredInt amplify = 0;
        ObscuredInt skillLv = 1;

        if (m_ByItemInst != null)
        {
            randAmp = m_ByItemInst.GetRandAmp();
            if(m_ItemBuffType == NItemBuffType.Item_Amp)
            {
                amplify = m_ByItemInst.GetItemAmplify();
            }
            else if(m_ItemBuffType == NItemBuffType.Item_Normal)
            {
                enhance = m_ByItemInst.GetItemEnhance();
            }
        }

        if (m_BySkillInst != null)
        {
            skillLv = m_BySkillInst.m_SkillLevel;
        }
        return m_BuffData.GetBuffOverlapCount(randAmp, enhance, amplify, skillLv);
    }

    /// <summary>
    /// 버프 딜타입 
    /// </summary>
    protected NVitalDealType GetDealType()
    {
        // The skill's damage type picks the deal type used when a buff deals damage. The skill
        // data must be present whenever the buff has a skill.
        if (m_BySkillInst != null)
        {
            switch (m_BySkillInst.m_SkillData.m_DamageType)
            {
                case NDamageType.Static:
                    return NVitalDealType.Static;
                case NDamageType.Ad:
                    return NVitalDealType.AdDamage;
                case NDamageType.Ap:
                    return NVitalDealType.ApDamage;
                case NDamageType.Fire:
                    return NVitalDealType.FireDamage;
                case NDamageType.Water:
                    return NVitalDealType.WaterDamage;
                case NDamageType.Wind:
                    return NVitalDealType.WindDamage;
                case NDamageType.Earth:
                    return NVitalDealType.EarthDamage;
                case NDamageType.Dark:
                    return NVitalDealType.DarkDamage;
                case NDamageType.Light:
                    return NVitalDealType.LightDamage;
                case NDamageType.Super:
                    return NVitalDealType.SuperDamage;
            }
        }

        // Without a skill, or with an unlisted damage type, the damage counts as buff damage.
        return NVitalDealType.Buff;
    }

    /// <summary>
    /// 프로세싱 타임 리셋 
    /// </summary>
    public void ResetProcTime( )
    {
        // Uses the same seeds as InitBuffInst, so the buff's timing starts over.
        m_ProcTime = 0;
        m_ProcTimeSec = 1;
    }

    /// <summary>
    /// 스킬 플래쉬 생성  
    /// </summary>
	public void CreateSkillFlash(NPlayer targetPlayer)
    {
        // Nothing happens without a skill carrying flash explosion data.
        if (m_BySkillInst != null && m_BySkillInst.m_SkillData != null && m_BySkillInst.m_SkillData.m_ExpFlashData != null)
        {
            Vector3 attPlayerScale = m_Ability.m_Player.transform.localScale;
            Vector3 hitPos = Vector3.zero;
            if (m_Ability.m_Player != null)
            {
                // The flash sits on the target's side facing the attacker, in the horizontal
                // plane. Attacker (0,1,0), target (3,1,4) and radius 0.5 give direction
                // (−0.6,0,−0.8) × 0.6, so the flash is at (2.64,1,3.52). When both stand at the
                // same spot, Normalize yields zero and the flash lands on the target.
                Vector3 hitVec = m_Ability.m_Player.GetHitPosition() - targetPlayer.GetHitPosition();
                hitVec.y = 0;
                hitVec.Normalize();
                hitPos = targetPlayer.GetHitPosition() + hitVec * (m_Ability.m_Player.GetRadius() + 0.1f);
            }
            else
            {
                hitPos = targetPlayer.GetHitPosition();
            }

            Quaternion identity = Quaternion.identity;
            // The flash scale is the target's scale multiplied component by component with the
            // attacker's, so a mirrored attacker mirrors the flash.
            Vector3 tarPlayerScale = new Vector3(targetPlayer.transform.localScale.x * attPlayerScale.x,
                targetPlayer.transform.localScale.y * attPlayerScale.y, targetPlayer.transform.localScale.z  * attPlayerScale.z);
            NExplosion.SpawnExplosion(m_Ability.m_Player, targetPlayer, hitPos,
                identity, tarPlayerScale, Vector3.up, m_BySkillInst,
                m_BySkillInst.m_SkillData.m_ExpFlashData);
        }
    }

    /// <summary>
    /// 몬스터 레이드 표식
    /// </summary>
    public static float GetMobRaidMarker(NBuffType buffType)
    { 
        // A running game manager is required. The world factor is world − 1, clamped to 0..10:
        // world 1 gives 0, world 4 gives 3 and world 20 gives 10.
        float stageWorldFactor = Mathf.Clamp(NGameManager.sm_GameManager.GetStageWorldByGameMode() - 1, 0, 10);
        float stageFactor = NGameManager.sm_GameManager.GetStageFactorByGameMode();
        float stageDiffFactor = NGameManager.sm_GameManager.GetStageDifficultByGameMode(); 

        float result = 0;
        switch (buffType)
        {
            case NBuffType.AD:
                // Example: stage factor 12 and difficulty 3 give 12 × 4 = 48 AD. Armor with the
                // same stage factor is 32.5, and ArmorPass is 45.
                result = stageFactor * (stageDiffFactor + 1);
                break;
            case NBuffType.AP:
                result = stageFactor * (stageDiffFactor + 1);
                break;
            case NBuffType.Armor:
                result = stageFactor * 2.5f + 2.5f;
                break;
            case NBuffType.Resist:
                result = stageFactor * 2.5f + 2.5f;
                break;
			case NBuffType.Life:
				result = stageFactor * (stageDiffFactor * 2.5f); 
				break;
			case NBuffType.DecCooling:
				result = stageDiffFactor * 5;
				break; // 쿨감
			case NBuffType.ArmorPass:
				result = (stageDiffFactor * 5) + 30;
				break; // 방어무시
			case NBuffType.ResistPass:
				result = (stageDiffFactor * 5) + 7.5f; 
				break; // 저항무시
			case NBuffType.Strong:
				result = 50; 
				break; // 강인
        }
        return result;
    }

	/// <summary>
	/// 몬스터 Boss 표식
	/// </summary>
	public static float GetMobBossMarker(NBuffType buffType)
	{ 
        // Same inputs as the raid marker; the world factor adds a per-world step to most stats.
        float stageWorldFactor = Mathf.Clamp(NGameManager.sm_GameManager.GetStageWorldByGameMode() - 1, 0 ,10);
        float stageFactor = NGameManager.sm_GameManager.GetStageFactorByGameMode();
        float stageDiffFactor = NGameManager.sm_GameManager.GetStageDifficultByGameMode(); 

		float result = 0;
		switch (buffType)
		{
			case NBuffType.AD:
                // Stage factor 10, difficulty 2 and world 3 (factor 2) give 30 + 150 = 180 AD.
                // Life is 200 + 200 + 10000 = 10400, and Strong is 2 × 2 × 4 + 25 = 41.
                result = (stageFactor * (stageDiffFactor + 1)) + 75.0f * stageWorldFactor;
				break;
			case NBuffType.AP:
                result = (stageFactor * (stageDiffFactor + 1)) + 75.0f * stageWorldFactor;
                break;
			case NBuffType.Armor:
                result = (stageFactor * 2.5f) + 50f * stageWorldFactor;
                break;
			case NBuffType.Resist:
                result = (stageFactor * 2.5f) + 200 * stageWorldFactor;
                break;
			case NBuffType.Life:
                result = (stageFactor * (stageDiffFactor * 10)) + 200 + 5000 * stageWorldFactor;
                break;
            case NBuffType.DecCooling:
                result = stageDiffFactor * 5;
                break; // 쿨감
            case NBuffType.ArmorPass:
                result = 40.0f * stageWorldFactor;
                break; // 방어무시
            case NBuffType.ResistPass:
                result = 40.0f * stageWorldFactor;
                break; // 저항무시
            case NBuffType.Strong:
                result = stageWorldFactor * stageDiffFactor * 4 + 25.0f; 
                break; // 강인
        }
		return result;
	}

    /// <summary>
    /// 중간 보스 몬스터 표식 
    /// </summary>
    public static float GetMobMidBossMarker(NBuffType buffType)
    {
        // Same inputs as the boss marker, with smaller world steps for most stats.
        float stageWorldFactor = Mathf.Clamp(NGameManager.sm_GameManager.GetStageWorldByGameMode() - 1, 0, 10);
        float stageFactor = NGameManager.sm_GameManager.GetStageFactorByGameMode();
        float stageDiffFactor = NGameManager.sm_GameManager.GetStageDifficultByGameMode(); 

        float result = 0;
        switch (buffType)
        {
            case NBuffType.AD:
                result = (stageFactor * (stageDiffFactor + 1)) + 50.0f * stageWorldFactor;
                break;
            case NBuffType.AP:
                // AD grows by 50 per world step and AP by 75. With stage factor 10, difficulty 2
                // and world 3 that gives 130 AD and 180 AP.
                result = (stageFactor * (stageDiffFactor + 1)) + 75.0f * stageWorldFactor;
                break;
            case NBuffType.Armor:
                result = (stageFactor * 2.5f) + 50 * stageWorldFactor;
                break;
            case NBuffType.Resist:
                result = (stageFactor * 2.5f) + 200 * stageWorldFactor;
                break;
            case NBuffType.Life:
                // With the same inputs, life is 140 + 50 + 4000 = 4190.
                result = (stageFactor * (stageDiffFactor * 7)) + 50 + 2000 * stageWorldFactor;
                break;
            case NBuffType.DecCooling:
                result = stageDiffFactor * 5;
                break; // 쿨감
            case NBuffType.ArmorPass:
                result = 35.0f * stageWorldFactor;
                break; // 방어무시
            case NBuffType.ResistPass:
                result = 35.0f * stageWorldFactor;
                break; // 저항무시
            case NBuffType.Strong:
                result = stageWorldFactor * stageDiffFactor * 4 + 15.0f; 
                break; // 강인
        }
        return result; 
    }

	/// <summary>
	/// 몬스터 전사 표식
	/// </summary>
	public static float GetMobWarriorMarker(NBuffType buffType)
	{
        // The warrior marker adds no AD or AP and leans on defense and life.
        float stageWorldFactor = Mathf.Clamp(NGameManager.sm_GameManager.GetStageWorldByGameMode() - 1, 0, 10);
        float stageFactor = NGameManager.sm_GameManager.GetStageFactorByGameMode();
        float stageDiffFactor = NGameManager.sm_GameManager.GetStageDifficultByGameMode(); 

		float result = 0;
		switch (buffType)
		{
			case NBuffType.AD:
				result = 0;
				break;
			case NBuffType.AP:
				result = 0;
                break;
			case NBuffType.Armor:
                // Stage factor 10, difficulty 2 and world 3 give armor 10 + 2 + 100 = 112. Life is
                // 10 + 5 + 2000 = 2015.
                result = stageFactor * 1 + stageDiffFactor + 50 * stageWorldFactor;
				break;
			case NBuffType.Resist:
                result = stageFactor * 1 + stageDiffFactor + 50 * stageWorldFactor;
				break;
			case NBuffType.Life:
                result = stageFactor * 1 + stageDiffFactor * 2.5f + 1000 * stageWorldFactor;
				break;
		    case NBuffType.DecCooling:
                result = stageDiffFactor * 5;
				break; // 쿨감
			case NBuffType.ArmorPass:
                result = 20.0f * stageWorldFactor;
				break; // 방어무시
			case NBuffType.ResistPass:
                result = 25.0f * stageWorldFactor;
				break; // 저항무시
			case NBuffType.Strong:
                result = stageWorldFactor * stageDiffFactor * 4;
                break; // 강인
		}
		return result;
	}

	/// <summary>
	/// 몬스터 헌터 표식
	/// </summary>
	public static float GetMobHunterMarker(NBuffType buffType)
	{
        // The hunter marker gives AD, no AP and fixed per-world defense.
        float stageWorldFactor = Mathf.Clamp(NGameManager.sm_GameManager.GetStageWorldByGameMode() - 1, 0,10);
        float stageFactor = NGameManager.sm_GameManager.GetStageFactorByGameMode();
        float stageDiffFactor = NGameManager.sm_GameManager.GetStageDifficultByGameMode(); 

		float result = 0;
		switch (buffType)
		{
			case NBuffType.AD:
                // Stage factor 10, difficulty 2 and world 3 give 10 + 2.5 + 200 = 212.5 AD.
                result = stageFactor * 1 + stageDiffFactor * 1.25f + 100 * stageWorldFactor;
				break;
			case NBuffType.AP:
				result = 0;
                break;
			case NBuffType.Armor:
                result = 50 * stageWorldFactor;
				break;
			case NBuffType.Resist:
                result = 150 * stageWorldFactor;
				break;
			case NBuffType.Life:
                result = 500 * stageWorldFactor;
				break;
			case NBuffType.DecCooling:
                result = stageDiffFactor * 5;
				break; // 쿨감
			case NBuffType.ArmorPass:
				result = 25.0f * stageWorldFactor;
				break; // 방어무시
			case NBuffType.ResistPass:
                result = 30.0f * stageWorldFactor;
				break; // 저항무시
			case NBuffType.Strong:
                result = stageWorldFactor * stageDiffFactor * 4;
                break; // 강인
        }
		return result;
	}

	/// <summary>
	/// 몬스터 마법사 표식
	/// </summary>
	public static float GetMobMageMarker(NBuffType buffType)
	{
        // The mage marker mirrors the hunter marker with AP in place of AD.
        float stageWorldFactor = Mathf.Clamp(NGameManager.sm_GameManager.GetStageWorldByGameMode() - 1,0,10);
        float stageFactor = NGameManager.sm_GameManager.GetStageFactorByGameMode();
        float stageDiffFactor = NGameManager.sm_GameManager.GetStageDifficultByGameMode(); 

		float result = 0;
		switch (buffType)
		{
			case NBuffType.AD:
				result = 0;
				break;
			case NBuffType.AP:
                // With the same example inputs as the hunter marker, this gives 212.5 AP.
                result = stageFactor * 1 + stageDiffFactor * 1.25f + 100 * stageWorldFactor;
				break;
			case NBuffType.Armor:
                result = 50  * stageWorldFactor;
				break;
			case NBuffType.Resist:
                result = 150 * stageWorldFactor;
				break;
			case NBuffType.Life:
                result = 500 * stageWorldFactor;
				break;
			case NBuffType.DecCooling:
				result = stageDiffFactor * 5;
				break; // 쿨감
			case NBuffType.ArmorPass:
                result = 25.0f * stageWorldFactor;
				break; // 방어무시
			case NBuffType.ResistPass:
                result = 30.0f * stageWorldFactor;
				break; // 저항무시
			case NBuffType.Strong:
                result = stageWorldFactor * stageDiffFactor * 4;
                break; // 강인
		}
		return result;
	}

    /// <summary>
    /// 버프 스택여부  
    /// </summary>
    public bool IsStack( )
    {
        // Without data or type data the buff counts as non-stackable, so UpdateBuff uses up its
        // overlaps one at a time.
        if(m_BuffData != null && m_BuffData.m_BuffTypeData != null)
        {
            return m_BuffData.m_BuffTypeData.m_StackAble;
        }
        return false; 
    }
}
