/*
 * Tracks one combat unit's hit points, mana, derived stats and list of active buff instances, and
 * passes game events through those buffs. BuildAbility rebuilds the buff list from a card:
 * equipment and set items, formation, leader, account, guild and costume buffs, monster markers
 * and passive skills. Each frame, Update ticks the buffs, runs ProcessSec once per accumulated
 * second for regeneration, and ends buffs queued in m_RemoveList. The OnBuffNotify_* methods let
 * each buff react to an event in turn, or rewrite damage and ratios in a chain. The
 * Get*EnableState methods combine per-buff vetoes, and stat getters compute a card-based value and
 * feed it through GetBuffValue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Component paired with a player object. m_Player must be assigned before Update does anything.
/// Awake must run before buffs are added, because it creates both buff lists. Virtual members let
/// subclasses replace the buff factory, the stat formulas and the veto checks.
/// </summary>
public class NAbilityBase : MonoBehaviour
{
    /// <summary>
    /// Card the stats come from, set only by BuildAbility(NCardInstance). While it is null,
    /// GetBuffValue returns 0 and the base getters fall back to their defaults. GetTotalLifeMax
    /// therefore comes out 0 unless ForceHpMax is set.
    /// </summary>
    private NCardInstance m_CardInst;
    
    public NPlayer m_Player;

    /// <summary>
    /// Current hit points and mana both start at 1 and are read through casts. The Hp and Mana
    /// setters clamp on write, but ProcessSec writes these fields directly and does its own
    /// clamping.
    /// </summary>
    protected ObscuredLong m_Hp = 1;
    protected ObscuredInt m_Mana = 1;

    /// <summary>
    /// Active buffs. AddBuffInstance inserts each new one at index 0, so every loop and Find*
    /// lookup in this class meets the newest buff first. BuildAbility(NAbilityBase) is the
    /// exception: it appends at the end.
    /// </summary>
    protected List<NBuffInstance> m_BuffInstList;

    public List<NBuffInstance> BuffInstList
    {
        get { return m_BuffInstList; }
    }

    /// <summary>
    /// Buffs waiting to be ended. AddRemoveList keeps the entries distinct. Update and
    /// FlushBuffInst drain the queue by removing each entry from m_BuffInstList and calling
    /// BuffEnd.
    /// </summary>
    protected List<NBuffInstance> m_RemoveList;

    public List<NBuffInstance> RemoveList
    {
        get { return m_RemoveList; }
    }

    /// <summary>
    /// m_ProcTime collects game time toward the one-second tick in Update. The regen fields hold
    /// the fractional part of regeneration left over after whole points have been applied.
    /// </summary>
    private float m_ProcTime = 0f;
    private float m_HpRegen = 0f;
    private float m_ManaRegen = 0f;

    /// <summary>
    /// When above zero, GetTotalLifeMax returns this value as is, ignoring card data and every Life
    /// buff.
    /// </summary>
    protected ObscuredLong m_ForceHpMax = 0;

    public long ForceHpMax
    {
        get { return (long)m_ForceHpMax; }
        set { m_ForceHpMax = value; }
    }
     
    /// <summary>
    /// Movement offsets gathered during a frame. UpdateMove hands them to the navigation component
    /// once and then zeroes them, so values written after UpdateMove wait until the next frame.
    /// </summary>
    protected double m_DeltaX = 0;
    protected double m_DeltaY = 0;
    protected double m_DeltaZ = 0;

    public double DeltaX
    {
        get { return m_DeltaX; }
        set { m_DeltaX = value; }
    }

    public double DeltaY
    {
        get { return m_DeltaY; }
        set { m_DeltaY = value; }
    }

    public double DeltaZ
    {
        get { return m_DeltaZ; }
        set { m_DeltaZ = value; }
    }

    /// <summary>
    /// The setter clamps to [0, GetTotalLifeMax()], which rescans every buff on each write. With a
    /// total of 4000, writing 5000 stores 4000 and writing -20 stores 0. Without a card and without
    /// ForceHpMax the total is 0, so every write stores 0.
    /// </summary>
    public long Hp
    {
        get { return (long)m_Hp; }
        set
        {
            m_Hp = value;
            m_Hp = (long)NUtil.Clamp((long)m_Hp, 0, GetTotalLifeMax());
        }
    }

    /// <summary>
    /// Same pattern as Hp, clamped with Mathf.Clamp against GetTotalManaMax on every write.
    /// </summary>
    public int Mana
    {
        get { return (int)m_Mana; }
        set
        {
            m_Mana = value;
            m_Mana = Mathf.Clamp((int)m_Mana, 0, GetTotalManaMax());
        }
    }

    /// <summary>
    /// m_BuffTempInst is the one reusable instance for buffs whose m_BuffUse is Instance.
    /// m_CurrentBuffInst holds the buff whose notification callback is running, so nested
    /// notifications can skip it.
    /// </summary>
    protected NBuffInstance m_BuffTempInst;
    protected NBuffInstance m_CurrentBuffInst;

    /// <summary>
    /// Skill instances with only a damage type set, AD here and AP below. Awake builds them and
    /// they are exposed read-only.
    /// </summary>
    protected NSkillInstance m_ItemSkillAd;

    public NSkillInstance ItemSkillAd
    {
        get { return m_ItemSkillAd; }
    }

    protected NSkillInstance m_ItemSkillAp;

    public NSkillInstance ItemSkillAp
    {
        get { return m_ItemSkillAp; }
    }

    /// <summary>
    /// Effect object spawned for a six-piece set. Only one is kept, and ClearAblilityEff and
    /// ShowBuff act on it.
    /// </summary>
    protected GameObject m_SetItemEffObj;

    /// <summary>
    /// Remembered by ShowBuff, so a set effect spawned later by AddEquipBuff starts with the same
    /// visibility.
    /// </summary>
    protected bool m_ShowItemEffObj = true;
    public bool ShowItemEffObj
    {
        get { return m_ShowItemEffObj; }
    }

    /// <summary>
    /// Creates the buff lists and the two item skill instances. Before this runs, members that
    /// null-check m_BuffInstList do nothing, and members that do not check would throw.
    /// </summary>
    void Awake()
    {
        m_BuffInstList = new List<NBuffInstance>();
        m_RemoveList = new List<NBuffInstance>();

        m_ItemSkillAd = new NSkillInstance();
        m_ItemSkillAd.m_SkillData = new NSkillData();
        m_ItemSkillAd.m_SkillData.m_DamageType = NDamageType.Ad;

        m_ItemSkillAp = new NSkillInstance();
        m_ItemSkillAp.m_SkillData = new NSkillData();
        m_ItemSkillAp.m_SkillData.m_DamageType = NDamageType.Ap;
    }

    /// <summary>
    /// Creates the shared instant-buff instance through the virtual factory. An override that skips
    /// base.Start leaves m_BuffTempInst null, and AddBuffInstance then returns null for every
    /// instant buff.
    /// </summary>
    protected virtual void Start()
    {
        m_BuffTempInst = CreateBuffInstance();
    }

    /// <summary>
    /// The set effect is parented to the spawn root or left at scene level, never under this
    /// object. Destroying this component therefore does not take the effect with it, which is why
    /// it is destroyed explicitly here.
    /// </summary>
    protected void OnDestroy()
    {
        ClearAblilityEff();
    }

    /// <summary>
    /// Empty in the base class. Overrides can add per-turn behaviour.
    /// </summary>
    public virtual void ProcessTurn()
    {
    }

    /// <summary>
    /// Destroys the set effect and clears the reference so AddEquipBuff can spawn a new one. Does
    /// nothing when no effect exists.
    /// </summary>
    public void ClearAblilityEff()
    {
        if (m_SetItemEffObj != null)
        {
            Destroy(m_SetItemEffObj);
            m_SetItemEffObj = null;
        }
    }

    /// <summary>
    /// Per-frame driver. Buff ticking and queue draining run only while no tutorial, cut scene or
    /// ultimate is playing and the game state is exactly BattleBegin. UpdateMove runs at the end of
    /// every frame in which m_Player is set, whether or not the buff work ran.
    /// </summary>
    public virtual void Update()
    {
        if (m_Player == null)
            return;

        // Each check below can only clear this flag, so any single blocking condition skips all
        // buff processing for the frame.
        bool updateValid = true;

        if(NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying())
        {
            updateValid = false;
        }

        if (NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_GameState >= NGameState.NGameState_GameClearWait)
        {
            updateValid = false;
        }

        // This also blocks every state before battle begins, not only the states after it.
        if (NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_GameState != NGameState.NGameState_BattleBegin)
        {
            updateValid = false;
        }

        if (NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.IsUltimatePlaying())
        {
            updateValid = false;
        }

        if(NCutSceneDirector.sm_Instance != null && NCutSceneDirector.sm_Instance.IsPlaying())
        {
            updateValid = false;
        }

        // The removal queue below is drained whenever updates are valid, even if the player is not
        // Enable. Buffs queued by other code are therefore still removed while the player is
        // disabled.
        if (updateValid && m_BuffInstList != null)
        {
            // Buffs tick and the one-second timer advances only for an Enable player. Time spent
            // in any other state does not count toward regeneration.
            if (m_Player.m_PlayerState == NPlayerState.Enable)
            {
                for (int i = 0; i < m_BuffInstList.Count; i++)
                {
                    NBuffInstance bufInst = m_BuffInstList[i];
                    if (bufInst == null)
                        continue;
                    // A false return from UpdateBuff means the buff has finished. It is queued
                    // rather than removed at once so this index loop keeps a stable list.
                    if (bufInst.UpdateBuff() == false)
                    {
                        AddRemoveList(bufInst);
                    }

                    // Buffs granted by a time-limited item are queued as well, once the item's
                    // period has ended or has no seconds left. A buff can be both finished and
                    // expired in the same frame; AddRemoveList keeps it from being queued twice.
                    if(bufInst.ByItemInst != null && bufInst.ByItemInst.GetPeriodCheck())
                    {
                        bool periodClear = false;
                        if(bufInst.ByItemInst.GetPeriodEndCheck())
                        {
                            periodClear = true;
                        }
                        else if( bufInst.ByItemInst.GetPeriodSpareTimeSeconds() <= 0)
                        {
                            periodClear = true;
                        }

                        if (periodClear)
                        {
                            AddRemoveList(bufInst);
                        }
                    }
                }

                // At most one ProcessSec runs per frame. A 2.5-second delta runs it once and
                // leaves 1.5, which triggers it again next frame and leaves 0.5.
                m_ProcTime += NUtil.GameDeltaTime();
                if (m_ProcTime >= 1.0f)
                {
                    m_ProcTime -= 1.0f;
                    ProcessSec();
                }
            }

            if (m_RemoveList != null)
            {
                for (int i = 0; i < m_RemoveList.Count; i++)
                {
                    if (m_RemoveList[i] != null)
                    {
                        // Only buffs still in the active list get BuffEnd here. A buff already
                        // taken out directly, for example by RemoveBuffInstance, which ends it
                        // itself, is not ended twice. Buffs emptied out by ClearBuffInstALL are
                        // also skipped here, which is why that path relies on FlushBuffInst.
                        NBuffInstance findBuff = m_BuffInstList.Find(s => s == m_RemoveList[i]);
                        if (findBuff != null)
                        {
                            m_BuffInstList.Remove(m_RemoveList[i]);
                            m_RemoveList[i].BuffEnd(null, null);
                        }
                    }
                }
                // Cleared after the loop, so no queued buff carries over to the next frame.
                m_RemoveList.Clear();
            }
        }

        UpdateMove();
    }

    /// <summary>
    /// During an ultimate or cut scene the offsets are thrown away, not deferred, so movement
    /// requested in that time is lost. Otherwise any nonzero offset goes through the AI navigation
    /// component when one exists, and is zeroed either way.
    /// </summary>
    private void UpdateMove()
    {
        if (NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.IsUltimatePlaying())
        {
            m_DeltaX = 0;
            m_DeltaY = 0;
            m_DeltaZ = 0;
            return;
        }

        if (NCutSceneDirector.sm_Instance != null && NCutSceneDirector.sm_Instance.IsPlaying())
        {
            m_DeltaX = 0;
            m_DeltaY = 0;
            m_DeltaZ = 0;
            return;
        }

        if (m_DeltaX != 0 || m_DeltaY != 0 || m_DeltaZ != 0)
        {
            Vector3 deltaPos = Vector3.zero;
            deltaPos.x = (float)m_DeltaX;
            deltaPos.y = (float)m_DeltaY;
            deltaPos.z = (float)m_DeltaZ;

            if(m_Player.m_Ai != null && m_Player.m_Ai.m_Navi != null)
            {
                m_Player.m_Ai.m_Navi.Move(deltaPos);
            }
            
            m_DeltaX = 0;
            m_DeltaY = 0;
            m_DeltaZ = 0;
        }
    }

    /// <summary>
    /// Runs once per accumulated second, called from Update. Regeneration rates are per second and
    /// may be fractional: whole points are applied and the remainder is carried. At 0.4 HP/s the
    /// accumulator reads 0.4, 0.8, 1.2, and the third tick adds 1 HP and keeps 0.2. Nothing accrues
    /// while HP or mana is at its maximum.
    /// </summary>
    public virtual void ProcessSec()
    {
        if (NGameManager.sm_GameManager == null)
            return;

        long totalLifeMax = GetTotalLifeMax();
        if ((long)m_Hp < totalLifeMax)
        {
            // Per-second rate from card data and LifeRegen buffs, floored at 0 by
            // GetTotalLifeMax's counterpart, so a negative buff total stops regeneration instead
            // of draining HP.
            float regen = GetTotalRegenLifeMax();
            m_HpRegen += regen;
            if (m_HpRegen >= 1.0f)
            {
                int regenVal = (int)(Mathf.Floor(m_HpRegen));
                m_HpRegen -= regenVal;

                // Clamped against the maximum read before regeneration. With a cap of 4000, HP
                // 3995 plus 10 stores 4000, yet the full 10 is still reported below.
                m_Hp = (long)m_Hp + regenVal;
                m_Hp = (long)NUtil.Clamp((long)m_Hp, 0, totalLifeMax);

                // Healing is reported to both managers as negative damage equal to the whole
                // regenerated amount.
                if (NDeckManager.sm_Instance != null)
                    NDeckManager.sm_Instance.AddDeckDamage(m_Player, null, -regenVal, 0);
                if (NEnemyManager.sm_Instance != null)
                    NEnemyManager.sm_Instance.AddDeckDamage(m_Player, null, -regenVal, 0);

                // A Recover entry is recorded only while an active Devil_Regeneration or
                // StrongWill buff is present. Plain regeneration adds no such entry.
                if (IsBuffLifeRegen())
                {
                    if (NGameManager.sm_GameManager != null)
                    {
                        NGameManager.sm_GameManager.AddVitalDeal(m_Player, NVitalDealType.Recover, m_Player, regenVal);
                    }
                }
            }
        }

        // Mana uses the same accumulator scheme, but nothing is reported to other systems.
        int totalManaMax = GetTotalManaMax();
        if ((int)m_Mana < totalManaMax)
        {
            float regen = GetTotalRegenManaMax();
            m_ManaRegen += regen;
            if (m_ManaRegen >= 1.0f)
            {
                int regenVal = (int)(Mathf.Floor(m_ManaRegen));
                m_ManaRegen -= regenVal;

                m_Mana = (int)m_Mana + regenVal;
                m_Mana = Mathf.Clamp((int)m_Mana, 0, totalManaMax);
            }
        }
    }

    /// <summary>
    /// Returns true at the first active Devil_Regeneration or StrongWill buff. Inactive instances
    /// of those types are ignored.
    /// </summary>
    private bool IsBuffLifeRegen()
    {
        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance bufInst = m_BuffInstList[i];
            if (bufInst == null)
                continue;

            switch (bufInst.BuffData.GetBuffType())
            {
                case NBuffType.Devil_Regeneration:
                    if (bufInst.BuffActivate == true)
                        return true;
                    break;
                case NBuffType.StrongWill:
                    if (bufInst.BuffActivate == true)
                        return true;
                    break;
            }
        }

        return false;
    }

    /// <summary>
    /// Tells each buff that newBuffInst was added, including newBuffInst itself when it is already
    /// in the list, as after AddBuffInstance. The notify methods below share one pattern: iterate a
    /// copy, and skip null, UpdateSkip and ForceDelete buffs. They also skip the buff whose
    /// callback is running and the one that was running when the call began, so a buff never
    /// re-enters its own handler through a nested notification.
    /// </summary>
    public virtual void OnBuffNotify_OnAddBuff(NBuffInstance newBuffInst)
    {
        if (newBuffInst == null)
            return;

        // Captured before the loop because the loop resets m_CurrentBuffInst to null after each
        // buff. A nested call therefore leaves m_CurrentBuffInst null rather than restoring the
        // outer value.
        NBuffInstance prevCurrentBuffInst = m_CurrentBuffInst;

        if (m_BuffInstList != null)
        {
            List<NBuffInstance> tempBuffList = new List<NBuffInstance>(); //release 중 ablilityDispell로 인해 리스트가 바뀌는문제 해결
            tempBuffList.AddRange(m_BuffInstList);

            for (int i = 0; i < tempBuffList.Count; i++)
            {
                NBuffInstance bufInst = tempBuffList[i];
                if (bufInst == null || bufInst == m_CurrentBuffInst || bufInst == prevCurrentBuffInst ||
                    bufInst.UpdateSkip == true || bufInst.ForceDelete == true)
                    continue;

                // Set around the callback so any notification it triggers sees this buff as
                // current and skips it.
                m_CurrentBuffInst = bufInst;
                bufInst.OnBuffNotify_OnAddBuff(newBuffInst);
                m_CurrentBuffInst = null;
            }
        }
    }

    /// <summary>
    /// Called when this player dies. Buffs whose data index equals the killing skill's self or
    /// target buff id are not notified, so a skill's own buff does not react to that skill.
    /// </summary>
    public virtual void OnBuffNotify_Death(NPlayer attPlayer, NSkillInstance skillInst)
    {
        NBuffInstance prevCurrentBuffInst = m_CurrentBuffInst;

        if (m_BuffInstList != null)
        {
            List<NBuffInstance> tempBuffList = new List<NBuffInstance>(); //release 중 ablilityDispell로 인해 리스트가 바뀌는문제 해결
            tempBuffList.AddRange(m_BuffInstList);

            for (int i = 0; i < tempBuffList.Count; i++)
            {
                NBuffInstance bufInst = tempBuffList[i];
                if (bufInst == null || bufInst == m_CurrentBuffInst || bufInst == prevCurrentBuffInst ||
                    bufInst.UpdateSkip == true || bufInst.ForceDelete == true)
                    continue;

                if (skillInst != null && skillInst.m_SkillData != null && (skillInst.m_SkillData.m_SelfBuffDataId == bufInst.BuffData.m_BuffIndex || skillInst.m_SkillData.m_TarBuffDataId == bufInst.BuffData.m_BuffIndex))
                {
                    continue;
                }

                m_CurrentBuffInst = bufInst;
                bufInst.OnBuffNotify_Death(attPlayer, skillInst);
                m_CurrentBuffInst = null;
            }
        }
    }

    /// <summary>
    /// Called when this player kills tarPlayer, with the same skill-linked filtering as
    /// OnBuffNotify_Death.
    /// </summary>
    public virtual void OnBuffNotify_Kill(NPlayer tarPlayer, NSkillInstance skillInst)
    {
        NBuffInstance prevCurrentBuffInst = m_CurrentBuffInst;

        if (m_BuffInstList != null)
        {
            List<NBuffInstance> tempBuffList = new List<NBuffInstance>(); //release 중 ablilityDispell로 인해 리스트가 바뀌는문제 해결
            tempBuffList.AddRange(m_BuffInstList);

            for (int i = 0; i < tempBuffList.Count; i++)
            {
                NBuffInstance bufInst = tempBuffList[i];
                if (bufInst == null || bufInst == m_CurrentBuffInst || bufInst == prevCurrentBuffInst ||
                    bufInst.UpdateSkip == true || bufInst.ForceDelete == true)
                    continue;

                if (skillInst != null && skillInst.m_SkillData != null && (skillInst.m_SkillData.m_SelfBuffDataId == bufInst.BuffData.m_BuffIndex || skillInst.m_SkillData.m_TarBuffDataId == bufInst.BuffData.m_BuffIndex))
                {
                    continue;
                }

                m_CurrentBuffInst = bufInst;
                bufInst.OnBuffNotify_Kill(tarPlayer, skillInst);
                m_CurrentBuffInst = null;
            }
        }
    }

    /// <summary>
    /// Notifies every eligible buff about a projectile. There is no skill-linked filter here.
    /// </summary>
    public virtual void OnBuffNotify_OnProjectile(NProjectile proj)
    {
        NBuffInstance prevCurrentBuffInst = m_CurrentBuffInst;

        if (m_BuffInstList != null)
        {
            List<NBuffInstance> tempBuffList = new List<NBuffInstance>(); //release 중 ablilityDispell로 인해 리스트가 바뀌는문제 해결
            tempBuffList.AddRange(m_BuffInstList);

            for (int i = 0; i < tempBuffList.Count; i++)
            {
                NBuffInstance bufInst = tempBuffList[i];
                if (bufInst == null || bufInst == m_CurrentBuffInst || bufInst == prevCurrentBuffInst ||
                    bufInst.UpdateSkip == true || bufInst.ForceDelete == true)
                    continue;

                m_CurrentBuffInst = bufInst;
                bufInst.OnBuffNotify_OnProjectile(proj);
                m_CurrentBuffInst = null;
            }
        }
    }

    /// <summary>
    /// Lets buffs rewrite outgoing damage before it is dealt. Each buff receives the previous
    /// buff's output, so effects compound in list order, newest first. The outs end as the last
    /// notified buff's result, or as the inputs when no buff is notified. Passing checkSameBuff
    /// false lets the skill's own self or target buff take part. If two buffs each raised AD by
    /// 10%, 100 would become 110 and then 121.
    /// </summary>
    public virtual void OnBuffNotify_TryDamage(NPlayer tarPlayer, NSkillInstance skillInst, int adDamage, int apDamage,
        NVitalDealType vitalDealType, NProjectile proj, NExplosion exp, out int newAdDamage, out int newApDamage, out NVitalDealType newVitalDealType, bool checkSameBuff = true)
    {
        newAdDamage = adDamage;
        newApDamage = apDamage;
        newVitalDealType = vitalDealType;

        // With both amounts zero the inputs are returned and no buff is notified, so a buff that
        // turns zero damage into nonzero never runs here.
        if (adDamage == 0 && apDamage == 0)
            return;
        
        int currAdDamage = adDamage;
        int currApDamage = apDamage;
        NVitalDealType currVitalDealType = vitalDealType;

        NBuffInstance prevCurrentBuffInst = m_CurrentBuffInst;

        if (m_BuffInstList != null)
        {
            List<NBuffInstance> tempBuffList = new List<NBuffInstance>(); //release 중 ablilityDispell로 인해 리스트가 바뀌는문제 해결
            tempBuffList.AddRange(m_BuffInstList);

            for (int i = 0; i < tempBuffList.Count; i++)
            {
                NBuffInstance bufInst = tempBuffList[i];
                if (bufInst == null || bufInst == m_CurrentBuffInst || bufInst == prevCurrentBuffInst ||
                    bufInst.UpdateSkip == true || bufInst.ForceDelete == true)
                    continue;

                if (checkSameBuff)
                {
                    if (skillInst != null && skillInst.m_SkillData != null && (skillInst.m_SkillData.m_SelfBuffDataId == bufInst.BuffData.m_BuffIndex || skillInst.m_SkillData.m_TarBuffDataId == bufInst.BuffData.m_BuffIndex))
                    {
                        continue;
                    }
                }
                
                m_CurrentBuffInst = bufInst;
                bufInst.OnBuffNotify_TryDamage(tarPlayer, skillInst, currAdDamage, currApDamage, currVitalDealType,
                    proj, exp, out newAdDamage, out newApDamage, out newVitalDealType);

                // Feeds this buff's result into the next buff. The out parameters are overwritten
                // on every pass, so they always hold the latest value.
                currAdDamage = newAdDamage;
                currApDamage = newApDamage;
                currVitalDealType = newVitalDealType;

                m_CurrentBuffInst = null;
            }
        }
    }

    /// <summary>
    /// Incoming-damage counterpart of OnBuffNotify_TryDamage, with the same chaining and early
    /// return on zero damage. The skill-linked filter always applies here and compares
    /// GetBuffTypeIndex() rather than BuffData.m_BuffIndex. No projectile or explosion is passed
    /// on.
    /// </summary>
    public virtual void OnBuffNotify_TryOnHitDamage(NPlayer attPlayer, NSkillInstance skillInst, int adDamage, int apDamage,
        NVitalDealType vitalDealType, out int newAdDamage, out int newApDamage, out NVitalDealType newVitalDealType)
    {
        newAdDamage = adDamage;
        newApDamage = apDamage;
        newVitalDealType = vitalDealType;
        
        if (adDamage == 0 && apDamage == 0)
            return;
        
        int currAdDamage = adDamage;
        int currApDamage = apDamage;
        NVitalDealType currVitalDealType = vitalDealType;

        NBuffInstance prevCurrentBuffInst = m_CurrentBuffInst;

        if (m_BuffInstList != null)
        {
            List<NBuffInstance> tempBuffList = new List<NBuffInstance>(); //release 중 ablilityDispell로 인해 리스트가 바뀌는문제 해결
            tempBuffList.AddRange(m_BuffInstList);

            for (int i = 0; i < tempBuffList.Count; i++)
            {
                NBuffInstance bufInst = tempBuffList[i];
                if (bufInst == null || bufInst == m_CurrentBuffInst || bufInst == prevCurrentBuffInst ||
                    bufInst.UpdateSkip == true || bufInst.ForceDelete == true)
                    continue;

                if (skillInst != null && skillInst.m_SkillData != null && (skillInst.m_SkillData.m_SelfBuffDataId == bufInst.GetBuffTypeIndex() || skillInst.m_SkillData.m_TarBuffDataId == bufInst.GetBuffTypeIndex()))
                {
                    continue;
                }

                m_CurrentBuffInst = bufInst;
                bufInst.OnBuffNotify_TryOnHitDamage(attPlayer, skillInst, currAdDamage, currApDamage, currVitalDealType,
                    null, null, out newAdDamage, out newApDamage, out newVitalDealType);

                currAdDamage = newAdDamage;
                currApDamage = newApDamage;
                currVitalDealType = newVitalDealType;

                m_CurrentBuffInst = null;
            }
        }
    }

    /// <summary>
    /// Notifies buffs after damage by this player has landed. The amounts are passed unchanged to
    /// each buff and no result comes back. Nothing is notified when both amounts are 0.
    /// </summary>
    public virtual void OnBuffNotify_HitDamage(int adDamage, int apDamage, NPlayer tarPlayer, NSkillInstance skillInst)
    {
        if (adDamage == 0 && apDamage == 0)
            return;

        NBuffInstance prevCurrentBuffInst = m_CurrentBuffInst;

        if (m_BuffInstList != null)
        {
            List<NBuffInstance> tempBuffList = new List<NBuffInstance>(); //release 중 ablilityDispell로 인해 리스트가 바뀌는문제 해결
            tempBuffList.AddRange(m_BuffInstList);

            for (int i = 0; i < tempBuffList.Count; i++)
            {
                NBuffInstance bufInst = tempBuffList[i];
                if (bufInst == null || bufInst == m_CurrentBuffInst || bufInst == prevCurrentBuffInst ||
                    bufInst.UpdateSkip == true || bufInst.ForceDelete == true)
                    continue;

                m_CurrentBuffInst = bufInst;
                bufInst.OnBuffNotify_HitDamage(adDamage, apDamage, tarPlayer, skillInst, null, null);
                m_CurrentBuffInst = null;
            }
        }
    }

    /// <summary>
    /// Same as OnBuffNotify_HitDamage, for damage this player took from attPlayer.
    /// </summary>
    public virtual void OnBuffNotify_OnHitDamage(int adDamage, int apDamage, NPlayer attPlayer, NSkillInstance skillInst)
    {
        if (adDamage == 0 && apDamage == 0)
            return;

        NBuffInstance prevCurrentBuffInst = m_CurrentBuffInst;

        if (m_BuffInstList != null)
        {
            List<NBuffInstance> tempBuffList = new List<NBuffInstance>(); //release 중 ablilityDispell로 인해 리스트가 바뀌는문제 해결
            tempBuffList.AddRange(m_BuffInstList);

            for (int i = 0; i < tempBuffList.Count; i++)
            {
                NBuffInstance bufInst = tempBuffList[i];
                if (bufInst == null || bufInst == m_CurrentBuffInst || bufInst == prevCurrentBuffInst ||
                    bufInst.UpdateSkip == true || bufInst.ForceDelete == true)
                    continue;

                m_CurrentBuffInst = bufInst;
                bufInst.OnBuffNotify_OnHitDamage(adDamage, apDamage, attPlayer, skillInst, null, null);
                m_CurrentBuffInst = null;
            }
        }
    }

    /// <summary>
    /// Notifies every eligible buff that skillData was used. Unlike OnBuffNotify_OnPostSkill, this
    /// does not filter out buffs linked to the skill.
    /// </summary>
    public virtual void OnBuffNotify_OnSkill(NSkillData skillData, int skill_idx)
    {
        if (skillData == null)
            return;

        NBuffInstance prevCurrentBuffInst = m_CurrentBuffInst;

        if (m_BuffInstList != null)
        {
            List<NBuffInstance> tempBuffList = new List<NBuffInstance>(); //release 중 ablilityDispell로 인해 리스트가 바뀌는문제 해결
            tempBuffList.AddRange(m_BuffInstList);

            for (int i = 0; i < tempBuffList.Count; i++)
            {
                NBuffInstance bufInst = tempBuffList[i];
                if (bufInst == null || bufInst == m_CurrentBuffInst || bufInst == prevCurrentBuffInst ||
                    bufInst.UpdateSkip == true || bufInst.ForceDelete == true)
                    continue;

                m_CurrentBuffInst = bufInst;
                bufInst.OnBuffNotify_OnSkill(skillData, skill_idx);
                m_CurrentBuffInst = null;
            }
        }
    }

    /// <summary>
    /// After-use notification. Buffs whose data index equals the skill's self or target buff id are
    /// skipped, and a null skill returns at once.
    /// </summary>
    public virtual void OnBuffNotify_OnPostSkill(NSkillData skillData, int skill_idx)
    {
        if (skillData == null)
            return;

        NBuffInstance prevCurrentBuffInst = m_CurrentBuffInst;

        if (m_BuffInstList != null)
        {
            List<NBuffInstance> tempBuffList = new List<NBuffInstance>(); //release 중 ablilityDispell로 인해 리스트가 바뀌는문제 해결
            tempBuffList.AddRange(m_BuffInstList);

            for (int i = 0; i < tempBuffList.Count; i++)
            {
                NBuffInstance bufInst = tempBuffList[i];
                if (bufInst == null || bufInst == m_CurrentBuffInst || bufInst == prevCurrentBuffInst ||
                    bufInst.UpdateSkip == true || bufInst.ForceDelete == true)
                    continue;

                if (skillData.m_SelfBuffDataId == bufInst.BuffData.m_BuffIndex || skillData.m_TarBuffDataId == bufInst.BuffData.m_BuffIndex)
                {
                    continue;
                }

                m_CurrentBuffInst = bufInst;
                bufInst.OnBuffNotify_OnPostSkill(skillData, skill_idx);
                m_CurrentBuffInst = null;
            }
        }
    }

    /// <summary>
    /// Starts from 1.4 when advantageous and 0.6 otherwise, then passes the ratio through each
    /// eligible buff, each one seeing the previous result. With no buffs, or a null list, the base
    /// value is returned unchanged.
    /// </summary>
    public virtual void OnBuffNotify_AttributeRatio(bool advantageous, out float ratio)
    {
        float initRatio = 0;
        if (advantageous)
        {
            initRatio = 1.4f;
        }
        else
        {
            initRatio = 0.6f;
        }

        ratio = initRatio;

        NBuffInstance prevCurrentBuffInst = m_CurrentBuffInst;

        if (m_BuffInstList != null)
        {
            List<NBuffInstance> tempBuffList = new List<NBuffInstance>(); //release 중 ablilityDispell로 인해 리스트가 바뀌는문제 해결
            tempBuffList.AddRange(m_BuffInstList);

            for (int i = 0; i < tempBuffList.Count; i++)
            {
                NBuffInstance bufInst = tempBuffList[i];
                if (bufInst == null || bufInst == m_CurrentBuffInst || bufInst == prevCurrentBuffInst ||
                    bufInst.UpdateSkip == true || bufInst.ForceDelete == true)
                    continue;

                m_CurrentBuffInst = bufInst;
                bufInst.OnBuffNotify_AttributeRatio(advantageous, initRatio, out ratio);
                initRatio = ratio;
                m_CurrentBuffInst = null;
            }
            tempBuffList.Clear();
        }
    }

    /// <summary>
    /// Battle start and end notifications carry no arguments and use only the shared skip rules.
    /// </summary>
    public virtual void OnBuffNotify_BattleBegin()
    {
        NBuffInstance prevCurrentBuffInst = m_CurrentBuffInst;

        if (m_BuffInstList != null)
        {
            List<NBuffInstance> tempBuffList = new List<NBuffInstance>(); //release 중 ablilityDispell로 인해 리스트가 바뀌는문제 해결
            tempBuffList.AddRange(m_BuffInstList);

            for (int i = 0; i < tempBuffList.Count; i++)
            {
                NBuffInstance bufInst = tempBuffList[i];
                if (bufInst == null || bufInst == m_CurrentBuffInst || bufInst == prevCurrentBuffInst ||
                    bufInst.UpdateSkip == true || bufInst.ForceDelete == true)
                    continue;

                m_CurrentBuffInst = bufInst;
                bufInst.OnBuffNotify_BattleBegin();
                m_CurrentBuffInst = null;
            }
        }
    }

    public virtual void OnBuffNotify_BattleEnd()
    {
        NBuffInstance prevCurrentBuffInst = m_CurrentBuffInst;

        if (m_BuffInstList != null)
        {
            List<NBuffInstance> tempBuffList = new List<NBuffInstance>(); //release 중 ablilityDispell로 인해 리스트가 바뀌는문제 해결
            tempBuffList.AddRange(m_BuffInstList);

            for (int i = 0; i < tempBuffList.Count; i++)
            {
                NBuffInstance bufInst = tempBuffList[i];
                if (bufInst == null || bufInst == m_CurrentBuffInst || bufInst == prevCurrentBuffInst ||
                    bufInst.UpdateSkip == true || bufInst.ForceDelete == true)
                    continue;

                m_CurrentBuffInst = bufInst;
                bufInst.OnBuffNotify_BattleEnd();
                m_CurrentBuffInst = null;
            }
        }
    }

    /// <summary>
    /// Only HP is checked, so a unit at exactly 0 counts as dead whatever its buffs say.
    /// </summary>
    public virtual bool IsAlive()
    {
        if ((long)m_Hp > 0)
            return true;

        return false;
    }

    /// <summary>
    /// Destroys any existing set effect first, then adds buffs for each equipped item. One
    /// itemSetEquip list is shared across all the items, so each set's bonuses are added once
    /// however many pieces are worn.
    /// </summary>
    public void BuildBuffByEquip(NCardInstance CardInst)
    {
        ClearAblilityEff();

        if (CardInst != null && CardInst.m_EquipItems != null && CardInst.m_EquipItems.Count > 0)
        {
            List<int> itemSetEquip = new List<int>();
            for (int i = 0; i < CardInst.m_EquipItems.Count; i++)
            {
                NItemInstance itemInst = CardInst.m_EquipItems[i];

                AddEquipBuff(CardInst, itemInst, ref itemSetEquip);
            }
        }
    }

    /// <summary>
    /// For one item, adds the item data's buffs (Item_Normal), the amplification buffs listed in
    /// the item's server info (Item_Amp) and its passive skill's self buff. On the first piece of a
    /// set met in this pass, it also adds the set bonuses and, for six pieces, the set effect. Set
    /// bonuses record that first piece as their source item.
    /// </summary>
    public void AddEquipBuff(NCardInstance CardInst, NItemInstance itemInst, ref List<int> itemSetEquip)
    {
        if (itemInst == null || itemInst.ItemData == null || itemInst.ItemData.m_BuffList == null)
            return;

        // For enemies outside Challenge, PvPFriend, RoadTrial and Invade, the level locks and
        // period expiry below are skipped, so every equipped item counts.
        bool equipCheck = true;
        if (m_Player != null && m_Player.TeamFlag == NTeamFlag.Enemy && NGameManager.sm_GameManager != null
            && NGameManager.sm_GameManager.GetGameMode() != NGameMode.Challenge 
            && NGameManager.sm_GameManager.GetGameMode() != NGameMode.PvPFriend 
            && NGameManager.sm_GameManager.GetGameMode() != NGameMode.RoadTrial
            && NGameManager.sm_GameManager.GetGameMode() != NGameMode.Invade)
        {
            equipCheck = false;
        }
            
        if (equipCheck)
        {
            // Rings and necklaces give nothing until the card reaches their unlock level. Other
            // item types have no level gate here.
            if (itemInst.GetItemType() == NItemType.Ring)
            {
                if (CardInst.Level < (int)NConstantsCS.ItemLockLevel.ITEM_LOCKLEVEL_RING)
                    return;
            }
            else if (itemInst.GetItemType() == NItemType.Necklace)
            {
                if (CardInst.Level < (int)NConstantsCS.ItemLockLevel.ITEM_LOCKLEVEL_NECKLACE)
                    return;
            }
            
            // An item whose period has ended adds no buffs of any kind, including set bonuses.
            if (itemInst.GetPeriodEndCheck())
            {
                return;
            }
        }
        

        for (int j = 0; j < itemInst.ItemData.m_BuffList.Count; j++)
        {
            NBuffData buffData = itemInst.ItemData.m_BuffList[j];
            if (buffData == null)
                continue;

            // Every buff in this method is added inactive and announced to other buffs. A
            // stackable buff whose type is already present may stack onto or refresh that
            // instance, and then the same instance gets the ItemBuffType below.
            NBuffInstance buffInstance = AddBuffInstance(m_Player, null, buffData, null, itemInst, Vector3.zero, false, true);
            if (buffInstance != null)
            {
                buffInstance.ItemBuffType = NItemBuffType.Item_Normal;
            }
        }

        if (itemInst.BaseInfo != null && itemInst.BaseInfo.buffs != null)
        {
            for (int j = 0; j < itemInst.BaseInfo.buffs.Count; j++)
            {
                NetItemBuffInfo itemBuffInfo = itemInst.BaseInfo.buffs[j];
                if (itemBuffInfo == null)
                    continue;

                // Entries whose buff index has no buff data are skipped.
                NBuffData buffData = NDataManager.sm_Instance.FindBuffData ((int)itemBuffInfo.buffIdx);
                if (buffData == null)
                    continue;

                NBuffInstance buffInstance = AddBuffInstance(m_Player, null, buffData, null, itemInst, Vector3.zero, false, true);
                if (buffInstance != null)
                {
                    buffInstance.ItemBuffType = NItemBuffType.Item_Amp;
                }
            }
        }
        
        if (itemInst.ItemData.m_SkillData != null && itemInst.ItemData.m_SkillData.m_SkillType == NSkillType.Passive
            && itemInst.ItemData.m_SkillData.m_SelfBuffData != null)
        {
            // A separate NItemInstance built from the item is used so SetEnchancePoint(0) below
            // changes it rather than the equipped item. The passive buff's source item is this
            // copy.
            NItemInstance applyItemInst = new NItemInstance(itemInst);

            NSkillInstance skillInst = new NSkillInstance(itemInst.ItemData.m_SkillData);
            // Enhancement 3 gives skill level 4; enhancement 0 gives level 1.
            skillInst.m_SkillLevel = 1 + applyItemInst.GetItemEnhance(); //적용스킬레벨적용
            
            applyItemInst.SetEnchancePoint(0);//적용버프배율제거

            NBuffInstance buffInstance = AddBuffInstance(m_Player, null, applyItemInst.ItemData.m_SkillData.m_SelfBuffData, skillInst, applyItemInst, Vector3.zero, false, true);
            if (buffInstance != null)
            {
                // The passive's buff shows no icon.
                buffInstance.HideBuffIcon = true;
                buffInstance.ItemBuffType = NItemBuffType.Item_Normal;
            }
        }

        // m_SetId 0 means the item has no set. List.Find returns 0 when the id is missing, and 0
        // is never a set id past this check, so the test means the set has not been handled yet in
        // this pass.
        if (itemInst.ItemData.m_SetId > 0)
        {
            if (itemSetEquip.Find(s => s == itemInst.ItemData.m_SetId) == 0)
            {
                itemSetEquip.Add(itemInst.ItemData.m_SetId);
                // Number of this set's pieces currently equipped on the card, counted over every
                // equipped item rather than only those processed so far.
                int setCount = CardInst.GetEquipSetItemCount(itemInst.ItemData.m_SetId);

                NItemSetData itemSetData = NDataManager.sm_Instance.FindItemSetData(itemInst.ItemData.m_SetId);
                if (itemSetData != null && itemSetData.BuffList != null)
                {
                    List<NBuffData> tempBuffList = itemSetData.BuffList;

                    for (int i = 0; i < tempBuffList.Count; i++)
                    {
                        NBuffData buffData = tempBuffList[i];
                        if (buffData == null)
                            continue;

                        bool addBuff = false;
                        // Set bonus i needs more than i + 1 pieces, so bonus 0 needs 2. With 3
                        // pieces, 3 - 1 = 2 and 3 - 2 = 1 add bonuses 0 and 1, while 3 - 3 = 0
                        // skips bonus 2 and every later one.
                        if (setCount - (i + 1) > 0)
                        {
                            addBuff = true;
                        }
                        
                        if (addBuff == true)
                        {
                            NBuffInstance buffInstance = AddBuffInstance(m_Player, null, buffData, null, itemInst, Vector3.zero, false, true);
                            if (buffInstance != null)
                            {
                                buffInstance.ItemBuffType = NItemBuffType.Item_Set;
                            }
                        }
                    }

                    // Only one set effect exists at a time. It is spawned when exactly six pieces
                    // are worn and the set names an effect string.
                    if (m_SetItemEffObj == null)
                    {
                        if(setCount == 6 && itemSetData.m_SetEff > 0)
                        {
                            // m_SetEff is an id into the string table that yields the asset path.
                            // An empty path loads nothing and no effect appears.
                            string path = NDataManager.sm_Instance.FindStringDataMap(itemSetData.m_SetEff);
                            GameObject resObj = null;
                            if (string.IsNullOrEmpty(path) == false)
                            {
                                resObj = AssetLoader.LoadAsset<GameObject>(path, true, GameLoad.CachingType.Mortality_LoadStep);
                            }

                            if (resObj != null)
                            {
                                m_SetItemEffObj = Instantiate(resObj) as GameObject;
                                if (m_SetItemEffObj != null)
                                {
                                    GameObject spawnRoot = null;
                                    if (NCineConfig.sm_Instance != null)
                                    {
                                        spawnRoot = NCineConfig.sm_Instance.GetSpawnRoot(false);
                                    }
                                    // Parented to the spawn root only when that root exists and is
                                    // active. Otherwise the instance stays at scene root level.
                                    if(spawnRoot != null && spawnRoot.activeSelf == true)
                                    {
                                        m_SetItemEffObj.transform.parent = spawnRoot.transform;
                                    }
                                    

                                    // Copies the player's scale, mirrored on X when xNeg is set,
                                    // so the effect faces the same way as the player.
                                    Vector3 scale = m_Player.transform.localScale;
                                    if (m_Player.xNeg == true)
                                    {
                                        scale.x *= -1;
                                    }
                                    m_SetItemEffObj.transform.localScale = scale;

                                    m_SetItemEffObj.transform.position = m_Player.transform.position;
                                    m_SetItemEffObj.transform.rotation = m_Player.transform.rotation;

                                    // NAttachParent components are collected from the effect root
                                    // and its direct children only. Deeper descendants are not
                                    // searched.
                                    List<NAttachParent> listAttachParent = new List<NAttachParent>();
                                    NAttachParent childAttachParent = null;

                                    childAttachParent = m_SetItemEffObj.GetComponent<NAttachParent>();
                                    if (childAttachParent != null)
                                    {
                                        listAttachParent.Add(childAttachParent);
                                    }

                                    for (int i = 0; i < m_SetItemEffObj.transform.childCount; i++)
                                    {
                                        childAttachParent = m_SetItemEffObj.transform.GetChild(i).GetComponent<NAttachParent>();
                                        if (childAttachParent != null)
                                        {
                                            listAttachParent.Add(childAttachParent);
                                        }
                                    }

                                    if (listAttachParent.Count > 0)
                                    {
                                        for (int i = 0; i < listAttachParent.Count; i++)
                                        {
                                            NAttachParent childObj = listAttachParent[i];
                                            // Each attach component gets the player object through
                                            // SetAttachObj.
                                            childObj.SetAttachObj(m_Player.gameObject);
                                        }
                                    }
                                    else
                                    {
                                        // Without any attach component, the effect is only placed
                                        // at the player's position.
                                        m_SetItemEffObj.transform.position = m_Player.transform.position;
                                    }

                                    // Starts hidden if ShowBuff(false) was called earlier.
                                    m_SetItemEffObj.SetActive(m_ShowItemEffObj);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds from the other ability's card, then carries over buffs whose type lies in the
    /// IR_StealAp to IR_LifeWellBaseAtt or IN_RandImmunity to IN_SkillEarthquake ranges. The ranges
    /// depend on the enum's declaration order. When an inactive buff with the same data index
    /// already exists, only its stack count is taken. Otherwise the other ability's instance is
    /// appended to this list, with no BuffBegin and no notification.
    /// </summary>
    public virtual void BuildAbility(NAbilityBase baseAbilityBase)
    {
        BuildAbility(baseAbilityBase.m_CardInst);

        for (int i = 0; i < baseAbilityBase.BuffInstList.Count; i++)
        {
            NBuffInstance buffInst = baseAbilityBase.BuffInstList[i];
            if (buffInst != null)
            {
                if ((buffInst.BuffData.GetBuffType() >= NBuffType.IR_StealAp && buffInst.BuffData.GetBuffType() <= NBuffType.IR_LifeWellBaseAtt) ||
                    (buffInst.BuffData.GetBuffType() >= NBuffType.IN_RandImmunity && buffInst.BuffData.GetBuffType() <= NBuffType.IN_SkillEarthquake))
                {
                    NBuffInstance findBuffInst = FindBuffInst(buffInst.BuffData, false);
                    if (findBuffInst != null)
                    {
                        findBuffInst.OverlapCount = buffInst.OverlapCount;
                    }
                    else
                    {
                        m_BuffInstList.Add(buffInst);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Order matters. Equipment buffs come first, then formation and network buffs (only when the
    /// card has troop info), then leader, account, guild and costume buffs, then monster markers
    /// and passive skills. Each is inserted at the front, so the last added are notified first.
    /// </summary>
    public virtual void BuildAbility(NCardInstance CardInst)
    {
        m_CardInst = CardInst;

        // Old buffs are cleared and ended before the new buffs below are added.
        ClearBuffInstALL();
        FlushBuffInst();

        BuildBuffByEquip(CardInst);

        if (CardInst != null && CardInst.BaseInfo.Exist_Card_troop_info())
        {
            NCardManager.SetFormationBuff(m_Player);
            NNetBuffInven.SetBuff(m_Player);
        }

        NCardManager.SetLeaderSkill(m_Player);
        NCardManager.SetAccountSkill(m_Player);
        NCardManager.SetGuildSkill(m_Player);
        NCardManager.SetCostumeBuff(m_Player);

        BuildMonsterMarker();

        if (CardInst.SkillInstList != null)
        {
            for (int index = 0; index < CardInst.SkillInstList.Length; index++)
            {
                NSkillInstance skillInst = CardInst.SkillInstList[index];
                if (skillInst == null || skillInst.m_SkillData == null)
                    continue;

                // Only passive skills that have a self buff contribute. The buff is added inactive
                // with the card's skill instance and no source item.
                if (skillInst.m_SkillData.m_SkillType == NSkillType.Passive && skillInst.m_SkillData.m_SelfBuffData != null)
                {
                    AddBuffInstance(m_Player, null, skillInst.m_SkillData.m_SelfBuffData, skillInst, null, Vector3.zero, false, true);
                }
            }
        }
    }

    /// <summary>
    /// Adds a class marker buff, but only to cards not found in the player's troop inventory and
    /// only in the PvE modes listed below. Normal mobs get a marker chosen by job type; mid-bosses,
    /// bosses and raid mobs each get their own fixed buff data id. Other classes and job types get
    /// nothing, and an id with no data adds nothing.
    /// </summary>
    void BuildMonsterMarker()
    {
        if (m_CardInst == null)
            return;

        if (NCardTroopInven.sm_Instance.TroopDic.FindCardInst(m_CardInst.Card_Seq) != null)
            return;

        if (NGameManager.sm_GameManager == null)
            return;

        switch (NGameManager.sm_GameManager.GetGameMode())
        {
            case NGameMode.Adventure:
            case NGameMode.CrystalDungeon:
            case NGameMode.Infinity:
            case NGameMode.Dragon:
            case NGameMode.DeathTemple:
            case NGameMode.DailyDungeon:
            case NGameMode.Raid: 
            case NGameMode.Story:
                int classPlayer = NGameManager.sm_GameManager.GetClassPlayer(m_Player);
                if (classPlayer == NConstantsCS.Troops.Mob_Class_Normal)
                {
                    switch (m_CardInst.CardData.m_JobType)
                    {
                        case NJobType.Warrior: AddBuffInstance(m_Player, null, NDataManager.sm_Instance.FindBuffData(82001), null, null, Vector3.zero, false, true); break;
                        case NJobType.Mage: AddBuffInstance(m_Player, null, NDataManager.sm_Instance.FindBuffData(84001), null, null, Vector3.zero, false, true); break;
                        case NJobType.Hunter: AddBuffInstance(m_Player, null, NDataManager.sm_Instance.FindBuffData(83001), null, null, Vector3.zero, false, true); break;
                    }                    
                }
                else if (classPlayer == NConstantsCS.Troops.Mob_Class_MidBoss)
                {
                    AddBuffInstance(m_Player, null, NDataManager.sm_Instance.FindBuffData(86001), null, null, Vector3.zero, false, true);
                }
                else if (classPlayer == NConstantsCS.Troops.Mob_Class_Boss)
                {
                    AddBuffInstance(m_Player, null, NDataManager.sm_Instance.FindBuffData(85001), null, null, Vector3.zero, false, true);
                }
                else if (classPlayer == NConstantsCS.Troops.Mob_Class_Raid)
                {
                    AddBuffInstance(m_Player, null, NDataManager.sm_Instance.FindBuffData(81001), null, null, Vector3.zero, false, true);
                }
                break;
        }
    }

    /// <summary>
    /// Shows or hides every buff and the set effect, and stores the flag for a set effect spawned
    /// later.
    /// </summary>
    public void ShowBuff(bool show)
    {
        m_ShowItemEffObj = show;

        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buffInst = m_BuffInstList[i];

            if (buffInst != null)
            {
                buffInst.ShowBuff(show);
            }
        }

        if (m_SetItemEffObj != null)
        {
            m_SetItemEffObj.SetActive(show);
        }
    }

    /// <summary>
    /// Returns (initValue + sum of each buff's GetBuffValue) times the product of each buff's
    /// GetBuffMulRatio. The product is floored at 0 and buffs in exceptBuffInst are skipped.
    /// Example: initValue 100 with buffs adding 20 and 10 and ratios 1.1 and 0.5 gives 130 x 0.55 =
    /// 71.5. Without a card it returns 0, ignoring initValue.
    /// </summary>
    public float GetBuffValue(NBuffType buffType, List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        if (m_CardInst == null)
            return 0;

        // A null exception list becomes an empty one, so buffs always receive a list they can
        // consult.
        if (exceptBuffInst == null)
            exceptBuffInst = new List<NBuffInstance>();

        float value = initValue;
        float ratio = 1f;

        switch (buffType)
        {
            case NBuffType.Speed:
                {
                    value = initValue;
                }
                break;
        }

        if (m_BuffInstList != null)
        {
            for (int i = 0; i < m_BuffInstList.Count; i++)
            {
                NBuffInstance buffInst = m_BuffInstList[i];
                if (buffInst == null)
                    continue;

                if (exceptBuffInst != null && exceptBuffInst.Count > 0)
                {
                    bool isExcept = false;
                    for (int k = 0; k < exceptBuffInst.Count; k++)
                    {
                        if (buffInst == exceptBuffInst[k])
                        {
                            isExcept = true;
                            break;
                        }
                    }
                    if(isExcept == true)
                    {
                        continue;
                    }
                }

                ratio *= buffInst.GetBuffMulRatio(buffType, exceptBuffInst);
            }
        }

        // A negative product would flip the stat's sign; flooring it at 0 zeroes the stat instead.
        if (ratio < 0)
            ratio = 0;

        if (m_BuffInstList != null)
        {
            for (int i = 0; i < m_BuffInstList.Count; i++)
            {
                NBuffInstance buffInst = m_BuffInstList[i];
                if (buffInst == null)
                    continue;

                if (exceptBuffInst != null && exceptBuffInst.Count > 0)
                {
                    bool isExcept = false;
                    for (int k = 0; k < exceptBuffInst.Count; k++)
                    {
                        if (buffInst == exceptBuffInst[k])
                        {
                            isExcept = true;
                            break;
                        }
                    }
                    if (isExcept == true)
                    {
                        continue;
                    }
                }

                value += buffInst.GetBuffValue(buffType, exceptBuffInst);
            }
        }

        return value * ratio;
    }

    /// <summary>
    /// False for a null skill. With a player set, it also refuses skills on a non-Enable player
    /// (except those whose target buff is Revive), skills cast by someone else while this player's
    /// AI is syncing an ultimate, and any skill outside BattleBegin. With no player it returns
    /// true.
    /// </summary>
    public virtual bool GetApplySkillEnableState(NPlayer castPlayer, NSkillData skillData)
    {
        bool enable = true;
        if (skillData == null)
            return false;

        if (m_Player != null)
        {
            if (m_Player.m_PlayerState != NPlayerState.Enable)
            {
                if (skillData != null && skillData.m_TarBuffData != null &&
                    skillData.m_TarBuffData.GetBuffType() == NBuffType.Revive)
                {
                }
                else
                {
                    enable = false;
                } 
            }

            if (enable && m_Player != castPlayer && m_Player.m_Ai != null &&
                m_Player.m_Ai.IsUltimateSkillSync())
            {
                enable = false;
            }

            if(NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_GameState != NGameState.NGameState_BattleBegin)
            {
                enable = false;
            }
        }

        return enable;
    }

    /// <summary>
    /// Any buff returning false disables the player. exceptBuff lets a caller ignore one buff type;
    /// the default None skips only buffs whose type is None.
    /// </summary>
    public virtual bool GetEnableState(NBuffType exceptBuff = NBuffType.None)
    {
        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buff = m_BuffInstList[i];
            if (buff == null)
                continue;

            if (buff.BuffData.m_BuffTypeData.m_BuffType == exceptBuff)
                continue;

            if (buff.GetEnableState() == false)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Starts at 1.0 and lowers it for each RoadTrial_Enemy buff. A buff value of 1 subtracts 0.99,
    /// leaving 0.01, and a value of 10 subtracts nothing. Several such buffs each subtract, and
    /// nothing stops the ratio going below 0.
    /// </summary>
    public virtual float GetRecoverRate()
    {
        float ratio = 1.0f;

        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buffInst = m_BuffInstList[i];
            if (buffInst == null)
                continue;

            switch (buffInst.BuffData.m_BuffTypeData.m_BuffType)
            {
                case NBuffType.RoadTrial_Enemy:
                    float sub = Mathf.Clamp(99 - 99 * ((buffInst.BuffValue - 1) / 9), 0, 99);

                    ratio -= sub * 0.01f;
                    break;
            }
        }

        return ratio;
    }

    /// <summary>
    /// Starts from the skill's damage type, or None without a skill, and a later buff in the list
    /// overrides an earlier one. Insight always makes damage Static and plays its debuff effect on
    /// the target on every call. YouthSteal makes a base attack Static only when the target holds
    /// an inactive YouthSteal cast by this player.
    /// </summary>
    public NDamageType GetSkillDamageType(NSkillInstance skillInst, NPlayer tarPlayer)
    {
        NDamageType damageType = NDamageType.None;

        if (skillInst != null)
        {
            damageType = skillInst.m_SkillData.m_DamageType;
        }

        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buffInst = m_BuffInstList[i];
            if (buffInst == null)
                continue;

            switch (buffInst.BuffData.GetBuffType())
            {
                case NBuffType.Insight:
                    damageType = NDamageType.Static;

                    if (tarPlayer != null)
                    {
                        NBuffInstance.OnApplyBuff(buffInst, tarPlayer.gameObject, buffInst.BuffData, 0, NVitalDealType.DeBuff, string.Empty);
                    }
                    break;
                case NBuffType.YouthSteal:
                    NBuffInstance buffInst2 = null;
                    if (skillInst != null && skillInst.m_SkillData != null && skillInst.m_SkillData.m_SkillType == NSkillType.Base && tarPlayer != null)
                    {
                        buffInst2 = tarPlayer.m_Ability.FindBuffInst(NBuffType.YouthSteal);
                    }

                    if (buffInst2 != null && buffInst2.BuffActivate == false && buffInst2.CastPlayer == m_Player)
                    {
                        damageType = NDamageType.Static;

                        if (tarPlayer != null)
                        {
                            NBuffInstance.OnApplyBuff(buffInst2, tarPlayer.gameObject, buffInst.BuffData, 0, NVitalDealType.DeBuff, string.Empty);
                        }
                    }
                    break;
            }
        }

        return damageType;
    }

    /// <summary>
    /// Death, rotation, move-command and move checks each return false as soon as one buff vetoes,
    /// and true when none does or the list is empty.
    /// </summary>
    public virtual bool GetDeathEnableState()
    {
        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buff = m_BuffInstList[i];
            if (buff == null)
                continue;

            if (buff.GetDeathEnableState() == false)
                return false;
        }

        return true;
    }

    public virtual bool GetRotateEnableState()
    {
        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buff = m_BuffInstList[i];
            if (buff == null)
                continue;

            if (buff.GetRotateEnableState() == false)
                return false;
        }

        return true;
    }

    public virtual bool GetMoveCommandEnableState()
    {
        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buff = m_BuffInstList[i];
            if (buff == null)
                continue;

            if (buff.GetMoveCommandEnableState() == false)
                return false;
        }

        return true;
    }

    public virtual bool GetMoveEnableState()
    {
        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buff = m_BuffInstList[i];
            if (buff == null)
                continue;

            if (buff.GetMoveEnableState() == false)
                return false;
        }

        return true;
    }

    /// <summary>
    /// AI LockControl blocks every command before any buff is asked. Buffs may then veto per skill.
    /// </summary>
    public virtual bool GetCommandEnableState(NSkillData skillData)
    {
        if (m_Player != null && m_Player.m_Ai.LockControl == true)
            return false;

        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buff = m_BuffInstList[i];
            if (buff == null)
                continue;

            if (buff.GetCommandEnableState(skillData) == false)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Unlike the vetoes above, a single buff returning true is enough to enable obstacle
    /// reflection of the projectile.
    /// </summary>
    public virtual bool GetObstacleReflectionProjEnableState(NProjectile proj)
    {
        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buffInst = m_BuffInstList[i];
            if (buffInst == null)
                continue;

            if(buffInst.GetObstacleReflectionProjEnableState(proj) == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Adds 999 for each ArmorPiercingShell buff: two such buffs give 1998, none gives 0, and a
    /// null skill gives 0.
    /// </summary>
    public virtual int GetHitCountProj(NSkillData skillData)
    {
        int retval = 0;
        if (skillData == null)
            return retval;

        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buffInst = m_BuffInstList[i];
            if (buffInst == null)
                continue;

            switch(buffInst.BuffData.GetBuffType())
            {
                case NBuffType.ArmorPiercingShell:
                    retval += 999;
                    break;
            }
        }
        return retval;
    }

    /// <summary>
    /// True if any buff allows projectile reflection.
    /// </summary>
    public virtual bool GetReflectionProjEnableState()
    {
        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buffInst = m_BuffInstList[i];
            if (buffInst == null)
                continue;

            if (buffInst.GetReflectionProjEnableState() == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Targeting is refused as soon as one buff disallows it.
    /// </summary>
    public virtual bool GetTargetEnableState()
    {
        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buffInst = m_BuffInstList[i];
            if (buffInst == null)
                continue;

            if (buffInst.GetTargetEnableState() == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Always false in the base class.
    /// </summary>
    private bool IsActiveBuffType(NBuffType buffType)
    {
        return false;
    }

    /// <summary>
    /// Always true in the base class. Overrides can add rules.
    /// </summary>
    public virtual bool GetBuffEnableState(NBuffData deBuff)
    {
        return true;
    }

    /// <summary>
    /// True when a Devil_Reflect buff turns the debuff away; GetDeBuffEnableState then tries to
    /// apply the debuff to castPlayer. Part of the AP damage is also dealt back to castPlayer.
    /// Returns false for a null debuff is not the case: a null debuff returns true.
    /// </summary>
    public virtual bool GetBuffReflectionEnableState(bool active, NBuffData deBuff, NPlayer castPlayer, int adDamage, int apDamage)
    {
        if (deBuff == null)
            return true;

        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buffInst = m_BuffInstList[i];
            if (buffInst == null)
                continue;

            switch (buffInst.BuffData.GetBuffType())
            {
                case NBuffType.Devil_Reflect:
                    // Matches a cleanable debuff applied inactive, or an act-cleanable one applied
                    // active; the second clause reduces to m_ActCleanAble && active.
                    if ((deBuff.m_BuffTypeData.m_CleanAble && active == false) ||
                        (deBuff.m_BuffTypeData.m_ActCleanAble == active && active == true))
                    {
                        if (buffInst.BuffActivate)
                        {
                            NBuffInstance.OnApplyBuff(buffInst, this.gameObject, buffInst.BuffData, 0, NVitalDealType.Buff, "Devil_Ability");
                            if (castPlayer != null && apDamage > 0)
                            {
                                // Reflected AP is floor(ap x percent / 100), capped at the buff
                                // maximum. Example: ap 500, percent 30, maximum 100 gives 150,
                                // capped to 100. No damage is dealt when the result is 0.
                                int adjAp = Mathf.Clamp(Mathf.FloorToInt(apDamage * buffInst.GetBuffPersent() * 0.01f), 0,
                                    ((int) buffInst.GetBuffMax()));
                                if (adjAp > 0)
                                {
                                    castPlayer.TakeDamage(NVitalDealType.ApDamage, 0, adjAp, false, m_Player,
                                        buffInst.BySkillInst, true);
                                }
                            }

                            return true;
                        }
                        else
                        {
                            // An inactive Devil_Reflect reflects only if its skill may be cast
                            // now. The skill is used, an active instance of the buff is added, and
                            // the reflection proceeds as above. When permission fails, the loop
                            // moves on to later buffs.
                            if (buffInst.BySkillInst != null && buffInst.BySkillInst.m_SkillData != null && m_Player.m_Ai.SkillPermission(buffInst.BySkillInst.m_SkillData, false) == NSkillPermission.SkillPermission_Success)
                            {
                                m_Player.m_SkillInven.OnSkill(buffInst.BySkillInst.m_SkillData);
                                AddBuffInstance(m_Player, null, buffInst.BuffData, buffInst.BySkillInst, buffInst.ByItemInst, Vector3.zero, true);
                                NBuffInstance.OnApplyBuff(buffInst, this.gameObject, buffInst.BuffData, 0, NVitalDealType.Buff, "Devil_Ability");

                                if (castPlayer != null && apDamage > 0)
                                {
                                    int adjAp = Mathf.Clamp(Mathf.FloorToInt(apDamage * buffInst.GetBuffPersent() * 0.01f), 0,
                                        ((int)buffInst.GetBuffMax()));
                                    if (adjAp > 0)
                                    {
                                        castPlayer.TakeDamage(NVitalDealType.ApDamage, 0, adjAp, false, m_Player,
                                            buffInst.BySkillInst, true);
                                    }
                                }

                                return true;
                            }
                        }
                    }
                    break;
            }
        }
        
        return false;
    }

    /// <summary>
    /// Returns false when the debuff must not land. Checks run in this order: ultimate immunity,
    /// reflection back to the attacker, then the first buff in list order whose type grants
    /// immunity.
    /// </summary>
    public virtual bool GetDeBuffEnableState(NPlayer attPlayer, 
        bool active, NBuffData deBuff, NSkillInstance deSkillInst, bool immUlti = true, int adDamage = 0, int apDamage = 0, bool isReflect = false)
    {
        if (deBuff == null)
            return true;

        // While this player's AI is syncing an ultimate, cleanable debuffs are refused whenever
        // immUlti is set.
        if (immUlti && m_Player.m_Ai.IsUltimateSkillSync())
        {
            if ((deBuff.m_BuffTypeData.m_CleanAble && active == false) ||
                (deBuff.m_BuffTypeData.m_ActCleanAble && active == true))
            {
                return false;
            }
        }

        // isReflect stops a reflection from bouncing back and forth. The check on the attacker
        // passes true, so the attacker can still block the reflected debuff but cannot reflect it
        // again. Either way the debuff does not land on this player.
        if (attPlayer != null && isReflect == false && GetBuffReflectionEnableState(active, deBuff, attPlayer, adDamage, apDamage))
        {
            if (attPlayer.m_Ability.GetDeBuffEnableState(m_Player, active, deBuff, deSkillInst, immUlti, adDamage, apDamage, true) == true)
            {
                //반사된 버프에 대한 해제효과는 별도로 적용되지 않는 기획.
                attPlayer.m_Ability.AddBuffInstance(m_Player, attPlayer, deBuff, deSkillInst, null, Vector3.zero, active);
            }
            return false;
        }

        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buffInst = m_BuffInstList[i];
            if (buffInst == null)
                continue;

            switch (buffInst.BuffData.GetBuffType())
            {
                case NBuffType.IS_IgnoreDebuff:
                    // Blocks one debuff of any kind each time its cooldown has elapsed, then
                    // restarts the timer. Clean flags are not consulted.
                    if (buffInst.ProcTimeSec >= buffInst.GetBuffCool())
                    {
                        buffInst.ProcTimeSec = 0.0f;

                        buffInst.ClearInitEffect();
                        buffInst.SpawnBuffEffect(buffInst.BuffData.m_BuffTypeData.m_EndBuffPath, this.gameObject);
                        NBuffInstance.OnApplyBuff(buffInst, this.gameObject, buffInst.BuffData, 0, NVitalDealType.Buff,
                            buffInst.ByItemInst != null ? buffInst.ByItemInst.GetItemName() + "-" : string.Empty);
                        return false;
                    }
                    break;

                case NBuffType.IN_RandImmunity:
                    if (buffInst.BuffActivate == false)
                    {
                        if ((deBuff.m_BuffTypeData.m_CleanAble && active == false) ||
                            (deBuff.m_BuffTypeData.m_ActCleanAble == active && active == true))
                        {
                            // A percent of 25 blocks a qualifying debuff with chance 0.25; a
                            // percent of 0 never blocks. Only inactive instances roll.
                            float per = buffInst.GetBuffPersent() * 0.01f;
                            if (per > 0f && UnityEngine.Random.Range(0f, 1f) <= per)
                            {
                                // Glide debuffs are refused without showing this buff's apply
                                // effect.
                                if (deBuff.GetBuffType() != NBuffType.Glide)
                                {
                                    NBuffInstance.OnApplyBuff(buffInst, this.gameObject, buffInst.BuffData, 0, NVitalDealType.Buff, string.Empty);
                                }

                                return false;
                            }
                        }
                    }
                    break;

                case NBuffType.LineOfLife:
                case NBuffType.KnotsOfFate:
                case NBuffType.Devil_Blessing:
                    // These types block cleanable debuffs only while the buff itself is active.
                    if (buffInst.BuffActivate == true)
                    {
                        if ((deBuff.m_BuffTypeData.m_CleanAble && active == false) ||
                            (deBuff.m_BuffTypeData.m_ActCleanAble == active && active == true))
                        {
                            if (deBuff.GetBuffType() != NBuffType.Glide)
                            {
                                NBuffInstance.OnApplyBuff(buffInst, this.gameObject, buffInst.BuffData, 0, NVitalDealType.Buff, string.Empty);
                            }
                            return false;
                        }
                    }
                    break;

                case NBuffType.GodOfWar:
                case NBuffType.EnergyCharge:
                case NBuffType.ShadowTent:
                case NBuffType.ImmuneCC:
                case NBuffType.Matchless:
                case NBuffType.BlackShield:
                case NBuffType.WhiteShield:
                case NBuffType.Projection:
                case NBuffType.ShieldOfKing:
                case NBuffType.LightningShield:
                case NBuffType.ElecShield:
                case NBuffType.SoulSprint:
                case NBuffType.AntiMagic86:
                case NBuffType.BoomerangShield:
                    // These types block cleanable debuffs only while the buff itself is inactive.
                    if (buffInst.BuffActivate == false && 
                        ((deBuff.m_BuffTypeData.m_CleanAble && active == false) ||
                        (deBuff.m_BuffTypeData.m_ActCleanAble == active && active == true)))
                    {
                        if (deBuff.GetBuffType() != NBuffType.Glide)
                        {
                            NBuffInstance.OnApplyBuff(buffInst, this.gameObject, buffInst.BuffData, 0, NVitalDealType.Buff, string.Empty);
                        }
                        return false;
                    }
                    break;
                case NBuffType.Unbeatable:
                    // Unbeatable blocks whatever its own state. It also blocks Airbone and
                    // ForceJail even when they are not cleanable.
                    if ((deBuff.m_BuffTypeData.m_CleanAble && active == false) ||
                        (deBuff.m_BuffTypeData.m_ActCleanAble == active && active == true) ||
                        deBuff.GetBuffType() == NBuffType.Airbone || deBuff.GetBuffType() == NBuffType.ForceJail)
                    {
                        if (deBuff.GetBuffType() != NBuffType.Glide)
                        {
                            NBuffInstance.OnApplyBuff(buffInst, this.gameObject, buffInst.BuffData, 0, NVitalDealType.Buff, string.Empty);
                        }
                        return false;
                    }
                    break;
                case NBuffType.MobRaidMarker:
                case NBuffType.MobBossMarker:
                    {
                        // Mob markers block only debuffs flagged as hard crowd control.
                        if(deBuff.m_BuffTypeData.m_HardCC)
                        {
                            if (deBuff.GetBuffType() != NBuffType.Glide)
                            {
                                NBuffInstance.OnApplyBuff(buffInst, this.gameObject, buffInst.BuffData, 0, NVitalDealType.Buff, string.Empty);
                            }
                            return false;
                        }
                    }
                    break;
            }
        }

        return true;
    }

    /// <summary>
    /// Skill, base-attack, team and on-hit checks follow the same rule: one veto returns false.
    /// </summary>
    public virtual bool GetSkillEnableState()
    {
        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buff = m_BuffInstList[i];
            if (buff == null)
                continue;

            if (buff.GetSkillEnableState() == false)
                return false;
        }

        return true;
    }

    public virtual bool GetBaseEnableState()
    {
        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buff = m_BuffInstList[i];
            if (buff == null)
                continue;

            if (buff.GetBaseEnableState() == false)
                return false;
        }

        return true;
    }

    public virtual bool GetTeamEnableState()
    {
        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buff = m_BuffInstList[i];
            if (buff == null)
                continue;

            if (buff.GetTeamEnableState() == false)
                return false;
        }

        return true;
    }

    public virtual bool GetOnHitEnableState(NSkillData skillData)
    {
        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buff = m_BuffInstList[i];
            if (buff == null)
                continue;

            if (buff.GetOnHitEnableState(skillData) == false)
                return false;
        }

        return true;
    }

    /// <summary>
    /// The first matching buff in list order decides. Requiem turns the blocked recovery into
    /// damage of the same amount from the buff's caster, passed in the argument position that
    /// carries AP damage in the reflection calls above. A Requiem listed after an Ignition
    /// therefore never fires.
    /// </summary>
    public virtual bool GetRecoverEnableState(int recover)
    {
        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buffInst = m_BuffInstList[i];
            if (buffInst == null)
                continue;

            switch (buffInst.BuffData.GetBuffType())
            {
                case NBuffType.Ignition:
                case NBuffType.InfiIgnition:
                case NBuffType.DarkEnergy:
                case NBuffType.Judgment:
                case NBuffType.ThunderInvalidate:
                    return false;
                case NBuffType.Dragonflame:
                case NBuffType.IW_RedIgnition:
                case NBuffType.IA_Sunflame:
                case NBuffType.Devil_Ignition:
                    if (buffInst.BuffActivate == true)
                    {
                        return false;
                    }
                    break;
                case NBuffType.Requiem:
                    m_Player.TakeDamage(NVitalDealType.DeBuff, 0, recover, false, buffInst.CastPlayer, buffInst.BySkillInst, true);
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Factory used for every stored buff and for m_BuffTempInst. Subclasses can return a derived
    /// instance.
    /// </summary>
    public virtual NBuffInstance CreateBuffInstance()
    {
        return new NBuffInstance();
    }

    /// <summary>
    /// Adds a buff, or stacks or refreshes an existing one. Returns the instance that took effect,
    /// or null when the data is missing, the existing buff refuses, or no instance is available.
    /// </summary>
    public virtual NBuffInstance AddBuffInstance(NPlayer castPlayer, NPlayer tarPlayer, NBuffData buffData,
        NSkillInstance bySkill, NItemInstance byItem, Vector3 attackPos, bool buffActive = false, bool buffNoti = true)
    {
        if (buffData == null || buffData.m_BuffTypeData == null)
            return null;


        // Matching is by buff type and activation, not by data index. A second buff of the same
        // type but different data still stacks onto or refreshes the existing instance.
        NBuffInstance addedInst = FindBuffInst(buffData.m_BuffTypeData.m_BuffType, buffActive);
        if(addedInst != null)
        {
            // A buff can refuse the overlap. Nothing is then added and null is returned.
            if(addedInst.OnBuffNotify_OverLap() == false)
            {
                return null;
            }

            // Stacking applies only when the data sets an overlap count. With 0, a separate new
            // instance is created below even though one of this type exists.
            if((int)buffData.m_BuffTypeData.m_BuffOverlapCount > 0)
            {
                // With GetBuffOverlapCount() 3, counts go 0 to 1 and 1 to 2. At 2, 2 + 1 < 3 fails
                // and the buff is only refreshed, without notification.
                if((int)addedInst.OverlapCount + 1 < addedInst.GetBuffOverlapCount())
                {
                    addedInst.OverlapCount++;
                    addedInst.OnBuffNotify_OverLapInc();
                    if(buffNoti)
                    {
                        OnBuffNotify_OnAddBuff(addedInst);
                    }
                    if(buffData.m_BuffTypeData.m_StackAble)
                    {
                        addedInst.ResetProcTime();
                    }
                }
                else
                {
                    addedInst.ResetProcTime();
                }
                return addedInst;
            }
        }

        NBuffInstance buffInstance = null;

        bool initBuff = false;

        // Instant buffs reuse m_BuffTempInst. They are begun and ended immediately and never
        // stored, so the returned object is overwritten by the next instant buff and should not be
        // held.
        if (buffData.m_BuffTypeData.m_BuffUse == NBuffUse.Instance)
        {
            initBuff = true;
            buffInstance = m_BuffTempInst;
        }
        else
        {
            buffInstance = CreateBuffInstance();
        }

        if (buffInstance == null)
            return null;

        buffInstance.InitBuffInst(this, castPlayer, tarPlayer, buffData, bySkill, byItem, attackPos, buffActive);

        buffInstance.BuffBegin(null, null);

        if(initBuff)
        {
            buffInstance.BuffEnd(null, null);
        }
        else if (m_BuffInstList != null)
        {
            // New buffs go to the front, so loops and Find* meet them before older ones.
            m_BuffInstList.Insert(0, buffInstance);
        }
        
        if (buffNoti)
        {
            OnBuffNotify_OnAddBuff(buffInstance);
        }

        return buffInstance;
    }

    /// <summary>
    /// First buff created by a skill with the same skill index and activation, which is the newest
    /// given front insertion.
    /// </summary>
    public virtual NBuffInstance FindBuffInst(NSkillData skillData, bool buffActive = false)
    {
        if (skillData == null)
            return null;

        if (m_BuffInstList != null)
        {
            for (int i = 0; i < m_BuffInstList.Count; i++)
            {
                if (m_BuffInstList[i].BuffData == null || m_BuffInstList[i].BySkillData == null)
                    continue;

                if (m_BuffInstList[i].BySkillData.m_SkillIndex == skillData.m_SkillIndex &&
                    m_BuffInstList[i].BuffActivate == buffActive)
                {
                    return m_BuffInstList[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// First buff of this type with the given activation; this is the lookup AddBuffInstance uses
    /// for stacking.
    /// </summary>
    public virtual NBuffInstance FindBuffInst(NBuffType buffType, bool buffActive = false)
    {
        if (m_BuffInstList != null)
        {
            for (int i = 0; i < m_BuffInstList.Count; i++)
            {
                if (m_BuffInstList[i].BuffData == null)
                    continue;

                if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_BuffType == buffType &&
                    m_BuffInstList[i].BuffActivate == buffActive)
                {
                    return m_BuffInstList[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// First buff with the same data index and activation.
    /// </summary>
    public virtual NBuffInstance FindBuffInst(NBuffData buffData, bool buffActive = false)
    {
        if (buffData == null)
            return null;

        if (m_BuffInstList != null)
        {
            for (int i = 0; i < m_BuffInstList.Count; i++)
            {
                if (m_BuffInstList[i].BuffData == null)
                    continue;

                if (m_BuffInstList[i].BuffData.m_BuffIndex == buffData.m_BuffIndex &&
                    m_BuffInstList[i].BuffActivate == buffActive)
                {
                    return m_BuffInstList[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Removes each listed buff at once, without BuffEnd and without touching the remove queue.
    /// </summary>
    public virtual void RemoveBuffInstance(List<NBuffInstance> buffList)
    {
        if (buffList != null)
        {
            for (int i = 0; i < buffList.Count; i++)
            {
                if (buffList[i] != null)
                {
                    m_BuffInstList.Remove(buffList[i]);
                }
            }
        }
    }

    /// <summary>
    /// Removes and ends only the first, newest, match, at once and outside the remove queue.
    /// </summary>
    public virtual void RemoveBuffInstance(NBuffData buffData, bool buffActive = false)
    {
        if (buffData == null)
            return;

        if (m_BuffInstList != null)
        {
            for (int i = 0; i < m_BuffInstList.Count; i++)
            {
                if (m_BuffInstList[i].BuffData == null)
                    continue;

                if (m_BuffInstList[i].BuffData.m_BuffIndex == buffData.m_BuffIndex &&
                    m_BuffInstList[i].BuffActivate == buffActive)
                {
                    NBuffInstance removeInst = m_BuffInstList[i];
                    m_BuffInstList.RemoveAt(i);
                    removeInst.BuffEnd(null, null);

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same as the overload above, matching by source skill index.
    /// </summary>
    public virtual void RemoveBuffInstance(NSkillData skillData, bool buffActive = false)
    {
        if (skillData == null)
            return;

        if (m_BuffInstList != null)
        {
            for (int i = 0; i < m_BuffInstList.Count; i++)
            {
                if (m_BuffInstList[i].BySkillData == null)
                    continue;

                if (m_BuffInstList[i].BySkillData.m_SkillIndex == skillData.m_SkillIndex &&
                    m_BuffInstList[i].BuffActivate == buffActive)
                {
                    NBuffInstance removeInst = m_BuffInstList[i];
                    m_BuffInstList.RemoveAt(i);
                    removeInst.BuffEnd(null, null);

                    break;
                }
            }
        }
    }
    /// <summary>
    /// Collects buffs that are not flagged for deletion, not permanent and not cleanable, leaving
    /// out Airbone and ForceJail.
    /// </summary>
    public List<NBuffInstance> GetGoodBuffList()
    {
        List<NBuffInstance> removeInstanceList = new List<NBuffInstance>();
        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            if (!m_BuffInstList[i].ForceDelete)
            {
                if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_BuffUse != NBuffUse.Permanent)
                {
                    if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_CleanAble)
                        continue;

                    if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_BuffType == NBuffType.Airbone)
                        continue;

                    if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_BuffType == NBuffType.ForceJail)
                        continue;
                    
                    removeInstanceList.Add(m_BuffInstList[i]);
                }
            }
        }
        return removeInstanceList;
    }

    /// <summary>
    /// True for any buff that is not flagged, not permanent and not cleanable. Unlike
    /// GetGoodBuffList it does not leave out Airbone or ForceJail, so it can return true when that
    /// list would be empty.
    /// </summary>
    public bool ExistGoodBuff()
    {
        if (this.m_BuffInstList == null)
        {
            Debug.LogWarning("m_BuffInstList is null");
            return false;
        }
        
        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            if (!m_BuffInstList[i].ForceDelete)
            {
                if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_BuffUse != NBuffUse.Permanent)
                {
                    if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_CleanAble)
                        continue;
                    
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Drains the remove queue at once. Unlike the drain in Update, it calls BuffEnd even for buffs
    /// no longer in the active list, which is what ClearBuffInstALL relies on.
    /// </summary>
    public void FlushBuffInst()
    {
        if(m_RemoveList != null)
        {
            for(int i = 0; i < m_RemoveList.Count; i++)
            {
                if(m_RemoveList[i] != null)
                {
                    m_BuffInstList.Remove(m_RemoveList[i]);
                    m_RemoveList[i].BuffEnd(null, null);
                }
            }
            m_RemoveList.Clear();
        }
    }

    /// <summary>
    /// True when any buff that is not flagged and not permanent carries either clean flag.
    /// </summary>
    public bool ExistClearBuff()
    {
        if (this.m_BuffInstList == null)
        {
            Debug.LogWarning("m_BuffInstList is null");
            return false;
        }

        for (int i = 0; i < m_BuffInstList.Count; i++)
        {
            if (!m_BuffInstList[i].ForceDelete)
            {
                if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_BuffUse != NBuffUse.Permanent)
                {
                    if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_CleanAble || m_BuffInstList[i].BuffData.m_BuffTypeData.m_ActCleanAble)
                        return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Moves every active buff, permanent ones included, to the queue and empties the active list.
    /// Update's drain skips buffs no longer in that list, so only FlushBuffInst ends these; without
    /// it they leave the queue without BuffEnd.
    /// </summary>
    public void ClearBuffInstALL()
    {
        if (this.m_BuffInstList == null || this.m_RemoveList == null)
        {
            Debug.LogWarning("m_BuffInstList is null");
            return;
        }

        if (m_BuffInstList.Count > 0)
        {
            this.m_RemoveList.AddRange(m_BuffInstList);
        }

        this.m_BuffInstList.Clear();
    }

    /// <summary>
    /// Flags non-permanent buffs that are neither CleanAble nor ActCleanAble, except
    /// exceptBuffInst. It only sets ForceDelete, which makes the notify loops skip them, and queues
    /// nothing.
    /// </summary>
    public void ClearFlagBuffInstGood(NBuffInstance exceptBuffInst = null)
    {
        if (this.m_BuffInstList != null && m_BuffInstList.Count > 0)
        {
            for (int i = 0; i < m_BuffInstList.Count; i++)
            {
                if (m_BuffInstList[i] == null || m_BuffInstList[i] == exceptBuffInst)
                    continue;

                if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_BuffUse != NBuffUse.Permanent && (m_BuffInstList[i].BuffData.m_BuffTypeData.m_CleanAble || m_BuffInstList[i].BuffData.m_BuffTypeData.m_ActCleanAble))
                {
                    continue;
                }

                if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_BuffUse != NBuffUse.Permanent)
                {
                    m_BuffInstList[i].ForceDelete = true;
                }
            }
        }
    }
    /// <summary>
    /// With exceptClearable, flags active ActCleanAble buffs and inactive non-permanent CleanAble
    /// buffs. Otherwise it flags every active buff and every inactive non-permanent one. It only
    /// sets ForceDelete and queues nothing.
    /// </summary>
    public void ClearFlagBuffInst(bool exceptClearable = false)
    {
        if (this.m_BuffInstList != null && m_BuffInstList.Count > 0)
        {
            for (int i = 0; i < m_BuffInstList.Count; i++)
            {
                if (m_BuffInstList[i] == null)
                    continue;

                if (exceptClearable == true)
                {
                    if (m_BuffInstList[i].BuffActivate)
                    {
                        if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_ActCleanAble)
                        {
                            m_BuffInstList[i].ForceDelete = true;
                        }
                    }
                    else
                    {
                        if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_BuffUse != NBuffUse.Permanent &&
                            m_BuffInstList[i].BuffData.m_BuffTypeData.m_CleanAble)
                        {
                            m_BuffInstList[i].ForceDelete = true;
                        }
                    }

                    continue;
                }

                if (m_BuffInstList[i].BuffActivate)
                {
                    m_BuffInstList[i].ForceDelete = true;
                }
                else
                {
                    if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_BuffUse != NBuffUse.Permanent)
                    {
                        m_BuffInstList[i].ForceDelete = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Compares by reference, so a buff queued from several places is ended once. Assumes Awake has
    /// created m_RemoveList.
    /// </summary>
    private void AddRemoveList(NBuffInstance buffInst)
    {
        NBuffInstance findRemoveInst = m_RemoveList.Find(s => s == buffInst);
        if (findRemoveInst == null)
        {
            m_RemoveList.Add(buffInst);
        }
    }

    /// <summary>
    /// Queues each entry. Null entries are queued as well, but the drains skip them.
    /// </summary>
    public void ClearBuffInst(List<NBuffInstance> clearBuffList)
    {
        if (clearBuffList != null)
        {
            for (int i = 0; i < clearBuffList.Count; i++)
            {
                AddRemoveList(clearBuffList[i]);
            }
        }
    }

    /// <summary>
    /// Queues every buff of this type with the given activation. They end on the next drain.
    /// </summary>
    public void ClearBuffInst(NBuffType buffType, bool buffActive = false)
    {
        if (this.m_RemoveList != null && this.m_BuffInstList != null && m_BuffInstList.Count > 0)
        {
            for (int i = 0; i < m_BuffInstList.Count; i++)
            {
                if (m_BuffInstList[i] != null && m_BuffInstList[i].BuffData.m_BuffTypeData.m_BuffType == buffType && m_BuffInstList[i].BuffActivate == buffActive)
                {
                    AddRemoveList(m_BuffInstList[i]);
                }
            }
        }
    }

    /// <summary>
    /// Queues non-permanent buffs whose type data sets m_ExpExpire.
    /// </summary>
    public void ClearExpireBuffInst()
    {
        if (this.m_RemoveList != null && this.m_BuffInstList != null && m_BuffInstList.Count > 0)
        {
            for (int i = 0; i < m_BuffInstList.Count; i++)
            {
                if (m_BuffInstList[i] == null)
                    continue;

                if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_BuffUse != NBuffUse.Permanent && m_BuffInstList[i].BuffData.m_BuffTypeData.m_ExpExpire)
                {
                    AddRemoveList(m_BuffInstList[i]);
                }
            }
        }
    }

    /// <summary>
    /// Queues non-permanent buffs carrying either clean flag. They end on the next drain rather
    /// than at once.
    /// </summary>
    public void DestroyClearAble()
    {
        if (this.m_RemoveList != null && this.m_BuffInstList != null && m_BuffInstList.Count > 0)
        {
            for (int i = 0; i < m_BuffInstList.Count; i++)
            {
                if (m_BuffInstList[i] == null)
                    continue;

                if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_BuffUse != NBuffUse.Permanent && (m_BuffInstList[i].BuffData.m_BuffTypeData.m_CleanAble || m_BuffInstList[i].BuffData.m_BuffTypeData.m_ActCleanAble))
                {
                    AddRemoveList(m_BuffInstList[i]);
                }
            }
        }
    }

    /// <summary>
    /// With false, queues every non-permanent buff, plus permanent ones that are active with a
    /// positive activation time. With true, queues only active ActCleanAble buffs and inactive
    /// non-permanent CleanAble buffs.
    /// </summary>
    public void ClearBuffInst(bool exceptClearable = false)
    {
        if (this.m_RemoveList != null && this.m_BuffInstList != null && m_BuffInstList.Count > 0)
        {
            for (int i = 0; i < m_BuffInstList.Count; i++)
            {
                if (m_BuffInstList[i] == null)
                    continue;

                if (exceptClearable == true)
                {
                    if(m_BuffInstList[i].BuffActivate == true)
                    {
                        if (m_BuffInstList[i].BuffActivate && m_BuffInstList[i].BuffData.m_BuffTypeData.m_ActCleanAble)
                        {
                            AddRemoveList(m_BuffInstList[i]);
                        }
                    }
                    else
                    {
                        if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_BuffUse != NBuffUse.Permanent &&
                            m_BuffInstList[i].BuffData.m_BuffTypeData.m_CleanAble)
                        {
                            AddRemoveList(m_BuffInstList[i]);
                        }
                    }

                    continue;
                }

                
                bool validBuffEffect = false;

                if (m_BuffInstList[i].BuffActivate == true && m_BuffInstList[i].GetBuffActTime() > 0.0f)
                {
                    validBuffEffect = true;
                }

                if (m_BuffInstList[i].BuffData.m_BuffTypeData.m_BuffUse != NBuffUse.Permanent || validBuffEffect == true)
                {
                    AddRemoveList(m_BuffInstList[i]);
                }
            }
        }
    }

    /// <summary>
    /// None unless the card, the player and the card data all exist.
    /// </summary>
    public NJobType GetJobType()
    {
        NJobType jobType = NJobType.None;

        if (m_CardInst != null && m_Player != null && m_CardInst.m_CardData != null)
        {
            jobType = m_CardInst.m_CardData.m_JobType;
        }

        return jobType;
    }

    /// <summary>
    /// Null unless the card, the player and the card data exist. The factor depends on the player's
    /// team flag.
    /// </summary>
    NCardFactorData GetFactorData()
    {
        NCardFactorData factorData = null;
        if (m_CardInst != null && m_Player != null && m_CardInst.m_CardData != null)
        {
            factorData = m_CardInst.GetCardFactor(m_Player.TeamFlag);
        }
        return factorData;
    }

    /// <summary>
    /// Adds one three-hundredth of the job's main stat: a warrior with 150 strength gets 1.5. Other
    /// job types stay at 1.0.
    /// </summary>
    public virtual float GetStatRatio(NJobType jobType)
    {
        float statRatio = 1.0f;

        switch (jobType)
        {
            case NJobType.Warrior:
                statRatio += GetTotalStrMax() / 300f;
                break;
            case NJobType.Mage:
                statRatio += GetTotalIntMax() / 300f;
                break;
            case NJobType.Hunter:
                statRatio += GetTotalAgiMax() / 300f;
                break;
        }

        return statRatio;
    }

    /// <summary>
    /// Level used by every stat formula: level + enhancement x 1.3 + overLv x a grade multiplier (5
    /// from grade 6, 3 for grade 5, 2 below). overLv is the level above MaxCardLevel.
    /// </summary>
    public virtual float GetAbilityLevel()
    {
        if (m_CardInst == null || m_CardInst.CardData == null)
            return 0;

        int level = 1;
        int enhance = 0;
        int transcendence = 0;

        int overLv = 0;

        int cardGrade = m_CardInst.CardData.m_InitGrade;

        bool lvAdjust = false;

        // Enemies use their raw level and enhancement, except in the listed modes, where they get
        // the same caps as player cards.
        if (m_Player.TeamFlag == NTeamFlag.Enemy)
        {
            lvAdjust = true;
        }
        if (NGameManager.sm_GameManager != null)
        {
            var gameMode = NGameManager.sm_GameManager.GetGameMode();

            if (gameMode == NGameMode.Challenge
                || gameMode == NGameMode.PvPFriend
                || gameMode == NGameMode.RoadTrial
                || gameMode == NGameMode.Invade
                || gameMode == NGameMode.GameView)
            {
                lvAdjust = false;
            }
        }

        if (lvAdjust == true)
        {
            level = m_CardInst.Level;
            enhance = m_CardInst.GetCardEnhance();
            transcendence = m_CardInst.m_CardTranscendence;
            overLv = Mathf.Clamp(level - (int)NConstantsCS.Restriction.MaxCardLevel, 0, level);
        }
        else
        {
            // Capped path. Level is limited to MaxCardLevel plus the transcendence bonus and
            // enhancement to its maximum. The part above MaxCardLevel is kept as overLv, then
            // level is held within 1 to MaxCardLevel.
            level = Mathf.Clamp(m_CardInst.Level, 0, (int)NConstantsCS.Restriction.MaxCardLevel + ((int)m_CardInst.m_CardTranscendence * (int)NConstantsCS.CardTranscendenceDefine.CARD_TRANSCENDENCE_ADD_LEVEL));
            enhance = Mathf.Clamp(m_CardInst.GetCardEnhance(), 0, (int) NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL);
            transcendence = m_CardInst.m_CardTranscendence;
            overLv = Mathf.Clamp(level - (int)NConstantsCS.Restriction.MaxCardLevel, 0, level);
            level = Mathf.Clamp(level, 1, (int)NConstantsCS.Restriction.MaxCardLevel);
        }

        //현재레벨 = 카드레벨 + 강화수치 * 변수 + 초과레벨 * 추가변수
        if (cardGrade >= 6)
        {
            // Grade 6 at MaxCardLevel + 4 with enhancement 10 gives MaxCardLevel + 13 + 20.
            return level + (enhance * 1.3f) + (overLv * 5f);
        }
        else if (cardGrade == 5)
        {
            return level + (enhance * 1.3f) + (overLv * 3f);
        }
        else
        {
            return level + (enhance * 1.3f) + (overLv * 2f);
        }
    }
     
    /// <summary>
    /// 1 when no card is set.
    /// </summary>
    public int GetCardGrade()
    {
        if (m_CardInst != null)
        {
            return m_CardInst.GetCardGrade();
        }
        return 1;
    }

    /// <summary>
    /// Cost grows 10% per skill level: base 40 at level 3 gives floor(40 x 1.3) = 52. A skill not
    /// found in the inventory pays the base cost.
    /// </summary>
    public virtual int GetSpendMana(NSkillData skillData)
    {
        if (skillData == null || (int)skillData.m_SpendMp == 0)
        {
            return 0;
        }

        float skillLevelRatio = 1.0f;
        if (m_Player != null && (bool)m_Player.m_SkillInven)
        {
            NSkillInstance skillInst = m_Player.m_SkillInven.FindSkillInst(skillData);
            if (skillInst != null)
            {
                skillLevelRatio = 1 + ((int)skillInst.m_SkillLevel * 0.1f);
            }
        }

        return Mathf.FloorToInt((int)skillData.m_SpendMp * skillLevelRatio);
    }

    /// <summary>
    /// Same formula as GetSpendMana, applied to the skill's HP cost.
    /// </summary>
    public virtual int GetSpendHp(NSkillData skillData)
    {
        if (skillData == null || (int)skillData.m_SpendHp == 0)
        {
            return 0;
        }

        float skillLevelRatio = 1.0f;
        if (m_Player != null && (bool)m_Player.m_SkillInven)
        {
            NSkillInstance skillInst = m_Player.m_SkillInven.FindSkillInst(skillData);
            if (skillInst != null)
            {
                skillLevelRatio = 1 + ((int)skillInst.m_SkillLevel * 0.1f);
            }
        }

        return Mathf.FloorToInt((int)skillData.m_SpendHp * skillLevelRatio);
    }

    /// <summary>
    /// Monster amplification applies to enemies outside the listed modes, the normal one applies
    /// otherwise, and 1 applies without a card.
    /// </summary>
    public float GetAbilityAmp()
    {
        float ratio = 1;

        bool lvAdjust = false;

        if (m_Player.TeamFlag == NTeamFlag.Enemy)
        {
            lvAdjust = true;
        }
        if (NGameManager.sm_GameManager != null)
        {
            var gameMode = NGameManager.sm_GameManager.GetGameMode();

            if (gameMode == NGameMode.Challenge
                || gameMode == NGameMode.PvPFriend
                || gameMode == NGameMode.RoadTrial
                || gameMode == NGameMode.Invade
                || gameMode == NGameMode.GameView)
            {
                lvAdjust = false;
            }
        }

        if (m_Player != null && m_Player.CardInst != null)
        {
            if (lvAdjust == true)
            {
                ratio = m_Player.CardInst.CardData.m_AbilityAmpMon;
            }
            else
            {
                ratio = m_Player.CardInst.CardData.m_AbilityAmp;
            }
        }

        return ratio;
    }

    /// <summary>
    /// ForceHpMax wins outright. Otherwise Life buffs are applied to the card base through
    /// GetBuffValue.
    /// </summary>
    public virtual long GetTotalLifeMax(List<NBuffInstance> exceptBuffInst = null)
    {
        if ((long)m_ForceHpMax > 0)
            return (long)m_ForceHpMax;

        return GetLifeAdd(exceptBuffInst, GetLifeMax());
    }

    /// <summary>
    /// InitHP + ability level x HP factor, times amplification, plus 10 HP per stamina point. The
    /// factor is tripled in Challenge and PvPFriend. Example: 1000 + 50 x 20 = 2000 at
    /// amplification 1, and 30 stamina gives 2300. Without card data it returns 1.
    /// </summary>
    public virtual int GetLifeMax()
    {
        if (m_CardInst != null && m_Player != null && m_CardInst.GetAbilityData(m_Player.TeamFlag) != null && m_CardInst.GetCardFactor(m_Player.TeamFlag) != null)
        {
            float factorFloat = m_CardInst.GetCardFactor(m_Player.TeamFlag).m_FactorHP;
            if (NGameManager.sm_GameManager != null)
            {
                var gameMode = NGameManager.sm_GameManager.GetGameMode();

                if (gameMode == NGameMode.Challenge || gameMode == NGameMode.PvPFriend)
                {
                    factorFloat *= 3f;
                }
            }

            float maxVal = (int)m_CardInst.GetAbilityData(m_Player.TeamFlag).m_InitHP + (GetAbilityLevel() * factorFloat);
            return (int)((maxVal * GetAbilityAmp()) + (GetTotalStaMax() * 10f));
        }

        return 1;
    }

    public virtual int GetLifeAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)(GetBuffValue(NBuffType.Life, exceptBuffInst, initValue));
    }

    /// <summary>
    /// Like life but with no forced maximum: Mana buffs are applied on top of GetManaMax.
    /// </summary>
    public virtual int GetTotalManaMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetManaAdd(exceptBuffInst, GetManaMax());
    }

    public virtual int GetManaMax()
    {
        if (m_CardInst != null && m_Player != null && m_CardInst.GetAbilityData(m_Player.TeamFlag) != null && m_CardInst.GetCardFactor(m_Player.TeamFlag) != null)
        {
            float factorFloat = m_CardInst.GetCardFactor(m_Player.TeamFlag).m_FactorMana;

            float maxVal = (int)m_CardInst.GetAbilityData(m_Player.TeamFlag).m_InitMana + (GetAbilityLevel() * factorFloat);
           
            return (int)(maxVal * GetAbilityAmp());
        }

        return 1;
    }

    public virtual int GetManaAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)(GetBuffValue(NBuffType.Mana, exceptBuffInst, initValue));
    }

    public virtual int GetTotalAdMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetAdAdd(exceptBuffInst, GetAdMax());
    }

    /// <summary>
    /// AD, AP, armor and resist use the same base formula as HP without the stamina term or the
    /// mode multiplier, and fall back to 0 rather than 1.
    /// </summary>
    public virtual int GetAdMax()
    {
        if (m_CardInst != null && m_Player != null && m_CardInst.GetAbilityData(m_Player.TeamFlag) != null && m_CardInst.GetCardFactor(m_Player.TeamFlag) != null)
        {
            float factorFloat = m_CardInst.GetCardFactor(m_Player.TeamFlag).m_FactorAD;

            float maxVal = (int)m_CardInst.GetAbilityData(m_Player.TeamFlag).m_InitAD + (GetAbilityLevel() * factorFloat);
            return (int)(maxVal * GetAbilityAmp());
        }

        return 0;
    }

    public virtual int GetAdAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)(GetBuffValue(NBuffType.AD, exceptBuffInst, initValue));
    }

    public virtual int GetTotalApMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetApAdd(exceptBuffInst, GetApMax());
    }

    public virtual int GetApMax()
    {
        if (m_CardInst != null && m_Player != null && m_CardInst.GetAbilityData(m_Player.TeamFlag) != null && m_CardInst.GetCardFactor(m_Player.TeamFlag) != null)
        {
            float factorFloat = m_CardInst.GetCardFactor(m_Player.TeamFlag).m_FactorAP;

            float maxVal = (int)m_CardInst.GetAbilityData(m_Player.TeamFlag).m_InitAP + (GetAbilityLevel() * factorFloat);
            return (int)(maxVal * GetAbilityAmp());
        }

        return 0;
    }

    public virtual int GetApAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)(GetBuffValue(NBuffType.AP, exceptBuffInst, initValue));
    }

    public virtual int GetTotalArmorMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetArmorAdd(exceptBuffInst, GetArmorMax());
    }

    public virtual int GetArmorMax()
    {
        if (m_CardInst != null && m_Player != null && m_CardInst.GetAbilityData(m_Player.TeamFlag) != null && m_CardInst.GetCardFactor(m_Player.TeamFlag) != null)
        {
            float factorFloat = m_CardInst.GetCardFactor(m_Player.TeamFlag).m_FactorArmor;

            float maxVal = (int)m_CardInst.GetAbilityData(m_Player.TeamFlag).m_InitArmor + (GetAbilityLevel() * factorFloat);
            return (int)(maxVal * GetAbilityAmp());
        }

        return 0;
    }

    public virtual int GetArmorAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)(GetBuffValue(NBuffType.Armor, exceptBuffInst, initValue));
    }

    public virtual int GetTotalResistMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetResistAdd(exceptBuffInst, GetResistMax());
    }

    public virtual int GetResistMax()
    {
        if (m_CardInst != null && m_Player != null && m_CardInst.GetAbilityData(m_Player.TeamFlag) != null && m_CardInst.GetCardFactor(m_Player.TeamFlag) != null)
        {
            float factorFloat = m_CardInst.GetCardFactor(m_Player.TeamFlag).m_FactorResist;

            float maxVal = (int)m_CardInst.GetAbilityData(m_Player.TeamFlag).m_InitResist + (GetAbilityLevel() * factorFloat);
            return (int)(maxVal * GetAbilityAmp());
        }

        return 0;
    }

    public virtual int GetResistAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)(GetBuffValue(NBuffType.Resist, exceptBuffInst, initValue));
    }

    /// <summary>
    /// Elemental resistances have no card base, so the total is whatever the matching Resist_*
    /// buffs contribute.
    /// </summary>
    public virtual int GetTotalResistFireMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetResistFireAdd(exceptBuffInst, GetResistFireMax());
    }

    public virtual int GetResistFireMax()
    {
        return 0;
    }

    public virtual int GetResistFireAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)(GetBuffValue(NBuffType.Resist_Fire, exceptBuffInst, initValue));
    }

    public virtual int GetTotalResistWaterMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetResistWaterAdd(exceptBuffInst, GetResistWaterMax());
    }

    public virtual int GetResistWaterMax()
    {
        return 0;
    }

    public virtual int GetResistWaterAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)(GetBuffValue(NBuffType.Resist_Water, exceptBuffInst, initValue));
    }


    public virtual int GetTotalResistWindMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetResistWindAdd(exceptBuffInst, GetResistWindMax());
    }

    public virtual int GetResistWindMax()
    {
        return 0;
    }

    public virtual int GetResistWindAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)(GetBuffValue(NBuffType.Resist_Wind, exceptBuffInst, initValue));
    }

    public virtual int GetTotalResistEarthMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetResistEarthAdd(exceptBuffInst, GetResistEarthMax());
    }

    public virtual int GetResistEarthMax()
    {
        return 0;
    }

    public virtual int GetResistEarthAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)(GetBuffValue(NBuffType.Resist_Earth, exceptBuffInst, initValue));
    }


    public virtual int GetTotalResistDarkMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetResistDarkAdd(exceptBuffInst, GetResistDarkMax());
    }

    public virtual int GetResistDarkMax()
    {
        return 0;
    }

    public virtual int GetResistDarkAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)(GetBuffValue(NBuffType.Resist_Dark, exceptBuffInst, initValue));
    }

    public virtual int GetTotalResistLightMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetResistLightAdd(exceptBuffInst, GetResistLightMax());
    }

    public virtual int GetResistLightMax()
    {
        return 0;
    }

    public virtual int GetResistLightAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)(GetBuffValue(NBuffType.Resist_Light, exceptBuffInst, initValue));
    }

    /// <summary>
    /// Sight starts from 1.0, so buffs scale a rate rather than an absolute range.
    /// </summary>
    public virtual float GetTotalSightRate(List<NBuffInstance> exceptBuffInst = null)
    {
        float retVal = GetSightAdd(exceptBuffInst, GetSightMax());
        return retVal;
    }

    public virtual float GetSightMax()
    {
        return 1.0f;
    }

    public virtual float GetSightAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return GetBuffValue(NBuffType.Sight, exceptBuffInst, initValue);
    }

    /// <summary>
    /// Converts the base attack interval to attacks per second, lowers that by the AttSpeedPersent
    /// total, clamps it to 0.01 to 2.5 and converts back. Base 2.0 with buffs of 20 gives 0.5 - 0.1
    /// = 0.4 and a result of 2.5. The result always lies between 0.4 and 100.
    /// </summary>
    public virtual float GetTotalAttSecMax(List<NBuffInstance> exceptBuffInst = null)
    {
        float attSpeedStand = 1.0f / GetAttSecMax();
        float attSpeedAdd = GetAttSecAdd(exceptBuffInst, 0.0f) * 0.01f;

        float retVal = 1.0f / Mathf.Clamp(attSpeedStand - (attSpeedStand * attSpeedAdd), 0.01f, 2.5f);
        return retVal;
    }

    /// <summary>
    /// Falls back to 4.0 without card data.
    /// </summary>
    public virtual float GetAttSecMax()
    {
        if (m_CardInst != null && m_Player != null && m_CardInst.GetAbilityData(m_Player.TeamFlag) != null)
        {
            float retVal = (float)m_CardInst.GetAbilityData(m_Player.TeamFlag).m_InitAttackSec;

            return retVal;
        }

        return 4.0f;
    }

    public virtual float GetAttSecAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return GetBuffValue(NBuffType.AttSpeedPersent, exceptBuffInst, initValue);
    }

    public virtual float GetTotalFatalChanceMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetFatalChanceAdd(exceptBuffInst, GetFatalChanceMax());
    }

    /// <summary>
    /// Only the card base is clamped to 0 to 100. CriticalChance buffs can push the total outside
    /// that range.
    /// </summary>
    public virtual float GetFatalChanceMax()
    {
        if (m_CardInst != null && m_Player != null && m_CardInst.GetAbilityData(m_Player.TeamFlag) != null)
        {
            return Mathf.Clamp((float)m_CardInst.GetAbilityData(m_Player.TeamFlag).m_InitFatalChance, 0f, 100f);
        }

        return 0f;
    }

    public virtual float GetFatalChanceAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        float retVal = GetBuffValue(NBuffType.CriticalChance, exceptBuffInst, initValue);

        return retVal;
    }

    public virtual float GetTotalFatalDamagePersentMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetFatalDamagePersentAdd(exceptBuffInst, GetFatalDamagePersentMax());
    }

    /// <summary>
    /// Base clamped to 0 to 500 before buffs are applied.
    /// </summary>
    public virtual float GetFatalDamagePersentMax()
    {
        if (m_CardInst != null && m_Player != null && m_CardInst.GetAbilityData(m_Player.TeamFlag) != null)
        {
            return Mathf.Clamp((float)m_CardInst.GetAbilityData(m_Player.TeamFlag).m_InitFatalDamagePersent, 0f, 500f);
        }

        return 0f;
    }

    public virtual float GetFatalDamagePersentAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return GetBuffValue(NBuffType.CriticalDamagePersent, exceptBuffInst, initValue);
    }

    public virtual float GetTotalSpeedMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetSpeedAdd(exceptBuffInst, GetSpeedMax());
    }

    /// <summary>
    /// Falls back to 1.0 without card data.
    /// </summary>
    public virtual float GetSpeedMax()
    {
        if (m_CardInst != null && m_Player != null && m_CardInst.GetAbilityData(m_Player.TeamFlag) != null)
        {
            return (float)m_CardInst.GetAbilityData(m_Player.TeamFlag).m_InitSpeed;
        }

        return 1.0f;
    }

    public virtual float GetSpeedAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return GetBuffValue(NBuffType.Speed, exceptBuffInst, initValue);
    }

    public virtual float GetTotalAdSuckingMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetAdSuckingAdd(exceptBuffInst, GetAdSuckingMax());
    }

    /// <summary>
    /// Life and mana stealing start from 0 and come entirely from buffs.
    /// </summary>
    public virtual float GetAdSuckingMax()
    {
        return 0.0f;
    }

    public virtual float GetAdSuckingAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return GetBuffValue(NBuffType.AdSucking, exceptBuffInst, initValue);
    }

    public virtual float GetTotalApSuckingMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetApSuckingAdd(exceptBuffInst, GetApSuckingMax());
    }

    public virtual float GetApSuckingMax()
    {
        return 0.0f;
    }

    public virtual float GetApSuckingAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return GetBuffValue(NBuffType.ApSucking, exceptBuffInst, initValue);
    }

    /// <summary>
    /// Flat armor reduction comes only from ArmorDec buffs, truncated to an int.
    /// </summary>
    public virtual int GetTotaldecArmorMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetdecArmorAdd(exceptBuffInst, GetdecArmorMax());
    }

    public virtual int GetdecArmorMax()
    {
        return 0;
    }

    public virtual int GetdecArmorAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)GetBuffValue(NBuffType.ArmorDec, exceptBuffInst, initValue);
    }

    public virtual float GetTotaldecPerArmorMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetdecPerArmorAdd(exceptBuffInst, GetdecPerArmorMax());
    }

    public virtual float GetdecPerArmorMax()
    {
        return 0f;
    }

    public virtual float GetdecPerArmorAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return GetBuffValue(NBuffType.ArmorDecPersent, exceptBuffInst, initValue);
    }


    /// <summary>
    /// Armor pass starts from 1.0, unlike the percentage version below, which starts from 0.
    /// </summary>
    public virtual float GetTotalArmorPassMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetArmorPassAdd(exceptBuffInst, GetArmorPassMax());
    }

    public virtual float GetArmorPassMax()
    {
        return 1.0f;
    }

    public virtual float GetArmorPassAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return GetBuffValue(NBuffType.ArmorPass, exceptBuffInst, initValue);
    }


    public virtual float GetTotalArmorPerPassMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetArmorPerPassAdd(exceptBuffInst, GetArmorPerPassMax());
    }

    public virtual float GetArmorPerPassMax()
    {
        return 0.0f;
    }

    public virtual float GetArmorPerPassAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return GetBuffValue(NBuffType.ArmorPassPersent, exceptBuffInst, initValue);
    }


    /// <summary>
    /// Resist reduction and pass mirror the armor versions: flat reduction from 0, pass from 1.0,
    /// percentage pass from 0.
    /// </summary>
    public virtual int GetTotaldecResistMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetdecResistAdd(exceptBuffInst, GetdecResistMax());
    }

    public virtual int GetdecResistMax()
    {
        return 0;
    }

    public virtual int GetdecResistAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)GetBuffValue(NBuffType.ResistDec, exceptBuffInst, initValue);
    }

    public virtual float GetTotaldecPerResistMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetdecPerResistAdd(exceptBuffInst, GetdecPerResistMax());
    }

    public virtual float GetdecPerResistMax()
    {
        return 0.0f;
    }

    public virtual float GetdecPerResistAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return GetBuffValue(NBuffType.ResistDecPersent, exceptBuffInst, initValue);
    }


    public virtual float GetTotalResistPassMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetResistPassAdd(exceptBuffInst, GetResistPassMax());
    }

    public virtual float GetResistPassMax()
    {
        return 1.0f;
    }

    public virtual float GetResistPassAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return GetBuffValue(NBuffType.ResistPass, exceptBuffInst, initValue);
    }


    public virtual float GetTotalPerResistPassMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetPerResistPassAdd(exceptBuffInst, GetPerResistPassMax());
    }
    public virtual float GetPerResistPassMax()
    {
        return 0.0f;
    }

    public virtual float GetPerResistPassAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return GetBuffValue(NBuffType.ResistPassPersent, exceptBuffInst, initValue);
    }

    /// <summary>
    /// Starts DecCooling at 1.0 and turns the excess into a percentage capped at 45. Buffs summing
    /// 0.2 with no ratio change give 20. A ratio below 1 with no flat buffs drops the value under
    /// 1.0, and the result becomes 0.
    /// </summary>
    public virtual float GetTotalCoolingMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return Mathf.Clamp((GetCoolingAdd(exceptBuffInst, 1.0f) - 1.0f) * 100.0f, 0f, 45f);
    }

    public virtual float GetCoolingMax()
    {
        return 0.0f;
    }

    public virtual float GetCoolingAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return GetBuffValue(NBuffType.DecCooling, exceptBuffInst, initValue);
    }


    /// <summary>
    /// Same excess-over-1.0 scheme, clamped to 0 to 100: buffs summing 30 give 30.
    /// </summary>
    public virtual float GetTotalStrongMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return Mathf.Clamp(GetStrongAdd(exceptBuffInst, 1.0f) - 1.00f, 0f, 100f);
    }

    public virtual float GetStrongMax()
    {
        return 0.0f;
    }

    public virtual float GetStrongAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return GetBuffValue(NBuffType.Strong, exceptBuffInst, initValue);
    }

    /// <summary>
    /// Strength, agility, intelligence and stamina use the same base formula as AD. Stamina also
    /// feeds GetLifeMax at 10 HP per point.
    /// </summary>
    public virtual int GetTotalStrMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetStrAdd(exceptBuffInst, GetStrMax());
    }

    public virtual int GetStrMax()
    {
        if (m_CardInst != null && m_Player != null && m_CardInst.GetAbilityData(m_Player.TeamFlag) != null && m_CardInst.GetCardFactor(m_Player.TeamFlag) != null)
        {
            float factorFloat = m_CardInst.GetCardFactor(m_Player.TeamFlag).m_FactorStrength;

            float maxVal = (int)m_CardInst.GetAbilityData(m_Player.TeamFlag).m_InitStrength + (GetAbilityLevel() * factorFloat);
            return (int)(maxVal * GetAbilityAmp());
        }

        return 0;
    }

    public virtual int GetStrAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)(GetBuffValue(NBuffType.Strength, exceptBuffInst, initValue));
    }

    public virtual int GetTotalAgiMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetAgiAdd(exceptBuffInst, GetAgiMax());
    }

    public virtual int GetAgiMax()
    {
        if (m_CardInst != null && m_Player != null && m_CardInst.GetAbilityData(m_Player.TeamFlag) != null && m_CardInst.GetCardFactor(m_Player.TeamFlag) != null)
        {
            float factorFloat = m_CardInst.GetCardFactor(m_Player.TeamFlag).m_FactorAgility;

            float maxVal = (int)m_CardInst.GetAbilityData(m_Player.TeamFlag).m_InitAgility + (GetAbilityLevel() * factorFloat);
           
            return (int)(maxVal * GetAbilityAmp());
        }

        return 0;
    }

    public virtual int GetAgiAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)(GetBuffValue(NBuffType.Agility, exceptBuffInst, initValue));
    }

    public virtual int GetTotalIntMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetIntAdd(exceptBuffInst, GetIntMax());
    }

    public virtual int GetIntMax()
    {
        if (m_CardInst != null && m_Player != null && m_CardInst.GetAbilityData(m_Player.TeamFlag) != null && m_CardInst.GetCardFactor(m_Player.TeamFlag) != null)
        {
            float factorFloat = m_CardInst.GetCardFactor(m_Player.TeamFlag).m_FactorIntelligence;

            float maxVal = (int)m_CardInst.GetAbilityData(m_Player.TeamFlag).m_InitIntelligence + (GetAbilityLevel() * factorFloat);
            return (int)(maxVal * GetAbilityAmp());
        }

        return 0;
    }

    public virtual int GetIntAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)(GetBuffValue(NBuffType.Intelligence, exceptBuffInst, initValue));
    }

    public virtual int GetTotalStaMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetStaAdd(exceptBuffInst, GetStaMax());
    }

    public virtual int GetStaMax()
    {
        if (m_CardInst != null && m_Player != null && m_CardInst.GetAbilityData(m_Player.TeamFlag) != null && m_CardInst.GetCardFactor(m_Player.TeamFlag) != null)
        {
            float factorFloat = m_CardInst.GetCardFactor(m_Player.TeamFlag).m_FactorStamina;

            float maxVal = (int)m_CardInst.GetAbilityData(m_Player.TeamFlag).m_InitStamina + (GetAbilityLevel() * factorFloat);
          
            return (int)(maxVal * GetAbilityAmp());
        }

        return 0;
    }

    public virtual int GetStaAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return (int)(GetBuffValue(NBuffType.Stamina, exceptBuffInst, initValue));
    }

    /// <summary>
    /// Floored at 0 so ProcessSec never drains HP through regeneration.
    /// </summary>
    public virtual float GetTotalRegenLifeMax(List<NBuffInstance> exceptBuffInst = null)
    {
        float retVal = GetRegenLifeAdd(exceptBuffInst, GetRegenLifeMax());
        
        if (retVal < 0)
            retVal = 0;

        return retVal;
    }

    /// <summary>
    /// Base regeneration is scaled by amplification but not by ability level.
    /// </summary>
    public virtual float GetRegenLifeMax()
    {
        if (m_CardInst != null && m_Player != null && m_CardInst.GetAbilityData(m_Player.TeamFlag) != null)
        {
            return (float)m_CardInst.GetAbilityData(m_Player.TeamFlag).m_InitHpRegen * GetAbilityAmp();
        }

        return 0.0f;
    }

    public virtual float GetRegenLifeAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return GetBuffValue(NBuffType.LifeRegen, exceptBuffInst, initValue);
    }

    public virtual float GetTotalRegenManaMax(List<NBuffInstance> exceptBuffInst = null)
    {
        float retVal = GetRegenManaAdd(exceptBuffInst, GetRegenManaMax());
        
        if (retVal < 0)
            retVal = 0;

        return retVal;
    }

    public virtual float GetRegenManaMax()
    {
        if (m_CardInst != null && m_Player != null && m_CardInst.GetAbilityData(m_Player.TeamFlag) != null)
        {
            return (float)m_CardInst.GetAbilityData(m_Player.TeamFlag).m_InitManaRegen * GetAbilityAmp();
        }

        return 0.0f;
    }

    public virtual float GetRegenManaAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return GetBuffValue(NBuffType.ManaRegen, exceptBuffInst, initValue);
    }

    /// <summary>
    /// 100 in the base class, since GetSearchRangeAdd returns 0 and ignores its arguments.
    /// </summary>
    public virtual float GetTotalSearchRange(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetSearchRangeMax() + GetSearchRangeAdd(exceptBuffInst);
    }

    /// <summary>
    /// Starts from 0 and comes only from IT_UltiOrder buffs.
    /// </summary>
    public virtual float GetTotalUltiOrderMax(List<NBuffInstance> exceptBuffInst = null)
    {
        return GetUltiOrderAdd(exceptBuffInst, GetUltiOrderMax());
    }

    public virtual float GetUltiOrderMax()
    {
        return 0.0f;
    }

    public virtual float GetUltiOrderAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return GetBuffValue(NBuffType.IT_UltiOrder, exceptBuffInst, initValue);
    }

    public virtual float GetSearchRangeMax()
    {
        return 100;
    }

    public virtual float GetSearchRangeAdd(List<NBuffInstance> exceptBuffInst = null, float initValue = 0f)
    {
        return 0f;
    }

    /// <summary>
    /// The base class returns zero for skill damage and buff totals. Overrides can supply real
    /// values.
    /// </summary>
    public virtual int GetTotalSkillAdDamage(int skillLevel, NSkillData skillData)
    {
        return 0;
    }

    public virtual int GetTotalSkillApDamage(int skillLevel, NSkillData skillData)
    {
        return 0;
    }

    public virtual int GetTotalSkillDamage(NJobType jobType, NSkillInstance skillInst, NBuffInstance exceptBuffInst = null)
    {
        return 0;
    }

    public virtual float GetTotalBuffValue(NBuffData buffData, NSkillInstance skillInst, NItemInstance itemInst, NBuffInstance exceptBuffInst = null)
    {
        return 0f;
    }

    public virtual float GetTotalBuffPersent(NBuffData buffData, NSkillInstance skillInst, NItemInstance itemInst, NBuffInstance exceptBuffInst = null)
    {
        return 0f;
    }

    /// <summary>
    /// Queues the inactive instances of all 22 emotion buff types. Active ones are left in place.
    /// </summary>
    public void ClearEmotion()
    {
        ClearBuffInst(NBuffType.Emo_CriticalDamagePersent, false);
        ClearBuffInst(NBuffType.Emo_CriticalChance, false);
        ClearBuffInst(NBuffType.Emo_AdUp, false);
        ClearBuffInst(NBuffType.Emo_ApUp, false);
        ClearBuffInst(NBuffType.Emo_AttackSpeedUp, false);
        ClearBuffInst(NBuffType.Emo_ArmorIncBuff, false);
        ClearBuffInst(NBuffType.Emo_ResistIncBuff, false);
        ClearBuffInst(NBuffType.Emo_ArmorPassIncBuff, false);
        ClearBuffInst(NBuffType.Emo_ResistPassIncBuff, false);
        ClearBuffInst(NBuffType.Emo_HpRegenUpBuff, false);
        ClearBuffInst(NBuffType.Emo_ManaRegenUpBuff, false);

        ClearBuffInst(NBuffType.Emo_CriticalDamagePersent2, false);
        ClearBuffInst(NBuffType.Emo_CriticalChance2, false);
        ClearBuffInst(NBuffType.Emo_AdUp2, false);
        ClearBuffInst(NBuffType.Emo_ApUp2, false);
        ClearBuffInst(NBuffType.Emo_AttackSpeedUp2, false);
        ClearBuffInst(NBuffType.Emo_ArmorIncBuff2, false);
        ClearBuffInst(NBuffType.Emo_ResistIncBuff2, false);
        ClearBuffInst(NBuffType.Emo_ArmorPassIncBuff2, false);
        ClearBuffInst(NBuffType.Emo_ResistPassIncBuff2, false);
        ClearBuffInst(NBuffType.Emo_HpRegenUpBuff2, false);
        ClearBuffInst(NBuffType.Emo_ManaRegenUpBuff2, false);
    }

    /// <summary>
    /// Flags and queues every buff whose source item has the same ItemIndex; ForceDelete hides them
    /// from notifications until the queue drains. Set bonuses record the first piece processed as
    /// their source, so they go only when that piece is removed.
    /// </summary>
    public void UnEquipBuff(NItemInstance itemInst)
    {
        if(itemInst == null)
        {
            return;
        }

        for(int i = 0; i < m_BuffInstList.Count; i++)
        {
            NBuffInstance buffInst = m_BuffInstList[i];
            if (buffInst == null)
                continue;

            if(buffInst.ByItemInst != null && buffInst.ByItemInst.ItemIndex == itemInst.ItemIndex)
            {
                buffInst.ForceDelete = true;
                AddRemoveList(buffInst);
            }
        }
    }
}
