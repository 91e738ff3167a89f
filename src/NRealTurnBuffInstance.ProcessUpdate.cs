/*
 * Runs the per-tick behaviour of a buff instance by switching on the buff type stored in
 * m_BuffData and running one case block. The blocks share this instance's state: the m_ProcTimeSec
 * and m_ProcTime timers, the m_BuffValue and m_BuffValue1 accumulators, the m_BuffPhase step
 * counter, m_BuffActivate, m_OverlapCount, m_BuffPos, and the caster, target and holder
 * (m_Ability) references. Most periodic effects compare m_ProcTimeSec with an interval and set it
 * back to zero when they fire. Damage usually flows from the caster's GetTotalSkillDamage,
 * sometimes through the holder's OnBuffNotify_TryOnHitDamage, into TakeDamage. Heals pass a
 * negated amount to TakeDamage with NVitalDealType.Recover after GetRecoverEnableState allows
 * them, and show the localized Bf_NotRecover text otherwise. Movement is written into
 * m_Ability.DeltaX, DeltaY and DeltaZ rather than moving the transform, and a buff ends itself by
 * setting m_ForceDelete.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class NRealTurnBuffInstance : NBuffInstance
{
    #region virtual
    /// <summary>
    /// Holds the whole per-type behaviour in one override. It returns nothing and works only
    /// through side effects on this instance, its holder m_Ability, the caster and target players,
    /// spawned effects and the card managers.
    /// </summary>
    protected override void ProcessUpdate()
    {
        // The type comes from the shared buff type data, so every instance of the same buff data
        // takes the same case. A type with no case leaves this tick with no effect.
        switch (m_BuffData.m_BuffTypeData.m_BuffType)
        {
            // Deals damage to the holder once per second, scaled by the holder's attack-speed
            // bonus taken as an absolute value. A negative bonus therefore hurts as much as a
            // positive one of the same size.
            case NBuffType.Antikythera: // 지각의 괄호판
                {
                    if (m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;
                        float tvMULAttSecAdd = Mathf.Abs(m_Ability.GetAttSecAdd(null));
                        // Example: m_BuffValue 200 and GetAttSecAdd -30 give |-30| = 30, then 200
                        // * 30 * 0.01 = 60. With a bonus of 0.4 the product is 0.8, which floors
                        // to 0, and the next check turns that into no damage at all.
                        int LIToTalDamage = Mathf.FloorToInt(m_BuffValue * tvMULAttSecAdd * 0.01f);

                        if (LIToTalDamage > 0)
                        {
                            int LIToTalphysics = 0;
                            int LIToTalmagic = 0;
                            NVitalDealType tvVitalDealSum = NVitalDealType.None;
                            // With no caster the tick is spent, since the timer was already reset,
                            // but nothing is dealt. GetTotalSkillDamage turns the base amount into
                            // physical and magical parts against the holder. The holder then takes
                            // them with the caster credited as the source.
                            if (m_CastPlayer != null)
                            {
                                m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, m_Ability.m_Player, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum, null, null, LIToTalDamage, true);
                                m_Ability.m_Player.TakeDamage(GetDealType(), LIToTalphysics, LIToTalmagic, true, m_CastPlayer, m_BySkillInst);
                            }
                        }
                    }
                    break;
                }
            case NBuffType.IW_SkillThunder: // 전력질주:뇌전
                {
                    // Chain lightning: every 0.5 seconds while active, at most one new player is
                    // linked to m_BuffLine and struck. All four conditions must hold; without
                    // m_BuffLine there is no chain to extend.
                    if (m_BuffActivate && m_BuffLine != null && m_CastPlayer != null && m_ProcTimeSec >= 0.5f)
                    {
                        m_ProcTimeSec = 0f;

                        NCardManager tvSearchCardManager = null;
                        // Targets come from the side opposing the caster. A User caster searches
                        // NEnemyManager, and any other team flag searches NDeckManager.
                        if (m_CastPlayer.GetTeamFlag() == NTeamFlag.User)
                        {
                            tvSearchCardManager = NEnemyManager.sm_Instance;
                        }
                        else
                        {
                            tvSearchCardManager = NDeckManager.sm_Instance;
                        }

                        if (tvSearchCardManager != null && tvSearchCardManager.m_PlayerList != null)
                        {
                            for (int LIPlayerList = 0; LIPlayerList < tvSearchCardManager.m_PlayerList.Count; ++LIPlayerList)
                            {
                                // Skips null slots, slots without a player, and players whose
                                // state is not Enable.
                                if (tvSearchCardManager.m_PlayerList[LIPlayerList] == null || tvSearchCardManager.m_PlayerList[LIPlayerList].m_Player == null || tvSearchCardManager.m_PlayerList[LIPlayerList].m_Player.m_PlayerState != NPlayerState.Enable)
                                    continue;

                                // The chain grows from its last attached player. While m_BuffLine
                                // has no players there is no previous link, so the first enabled
                                // candidate is taken without a distance check.
                                NPlayer tvPrevPlayer = null;
                                NPlayer tvNewPlayer = tvSearchCardManager.m_PlayerList[LIPlayerList].m_Player;

                                // find prev player
                                if (m_BuffLine.m_AttachPlayerList.Count > 0)
                                    tvPrevPlayer = m_BuffLine.m_AttachPlayerList[m_BuffLine.m_AttachPlayerList.Count - 1];

                                // distance check
                                if (tvPrevPlayer != null)
                                {
                                    // A candidate farther from the last link than GetBuffValue()
                                    // is skipped, so the buff value acts as the jump range. The
                                    // distance is full 3D, including height.
                                    Vector3 kVector3 = (tvNewPlayer.transform.position - tvPrevPlayer.transform.position);
                                    if (kVector3.magnitude > GetBuffValue())
                                        continue;
                                }

                                // same player check
                                if (m_BuffLine.m_AttachPlayerList.Find((NPlayer s) => { return s == tvNewPlayer; }) == null)
                                {
                                    // Only a player not yet on the line is added. After one add
                                    // and hit the loop breaks, so repeated ticks extend the chain
                                    // one player at a time until no unlinked enabled player is in
                                    // range.
                                    m_BuffLine.AddPlayer(tvNewPlayer);

                                    // Base damage scales with the holder's own max AD plus max AP,
                                    // not the caster's. Example: AD 100 and AP 50 with
                                    // GetBuffPersent() 40 give 150 * 40 * 0.01 = 60.
                                    int LIToTalDamage = Mathf.FloorToInt((m_Ability.GetTotalAdMax(null) + m_Ability.GetTotalApMax(null)) * GetBuffPersent() * 0.01f);

                                    int LIToTalphysics = 0;
                                    int LIToTalmagic = 0;
                                    NVitalDealType tvVitalDealSum = NVitalDealType.None;
                                    if (m_CastPlayer != null)
                                    {
                                        m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, tvNewPlayer, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum, null, null, LIToTalDamage, true);
                                    }
                                    // The struck player's damage is credited to the holder,
                                    // m_Ability.m_Player, rather than to m_CastPlayer.
                                    tvNewPlayer.TakeDamage(GetDealType(), LIToTalphysics, LIToTalmagic, true, m_Ability.m_Player, m_BySkillInst);
                                    break;
                                }
                            }
                        }
                    }
                    break;
                }
            case NBuffType.IA_SkillDefeasance: // 대전제
            case NBuffType.IS_IgnoreDebuff: // 디버프 무시
                {
                    // Shows the act effect once the cooldown time has passed. Storing it in
                    // m_InitEffect keeps later ticks from spawning a second copy, and the timer is
                    // not reset here.
                    if (m_ProcTimeSec >= GetBuffCool() && m_InitEffect == null)
                    {
                        m_InitEffect = SpawnBuffEffect((int)m_BuffData.m_BuffTypeData.m_ActBuffPath, m_Ability.gameObject);
                    }
                    break;
                }
            case NBuffType.MentalCollapse: // 정신의 붕괴
                {
                    if (m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;
                        // Once per second the holder loses a share of its own max mana as Static
                        // damage in the magic slot, credited to itself. Example: max mana 500 and
                        // GetBuffPersent() 10 give 50.
                        int LIToTalDamage = Mathf.FloorToInt(m_Ability.GetTotalManaMax(null) * GetBuffPersent() * 0.01f);
                        m_Ability.m_Player.TakeDamage(NVitalDealType.Static, 0, LIToTalDamage, false, m_Ability.m_Player, m_BySkillInst);
                    }
                    break;
                }
            case NBuffType.ThunderCloud: // 번개 구름(뇌운의 비)
                {
                    // Every 0.3 seconds an explosion lands at a random point around the holder.
                    if (m_ProcTimeSec >= 0.3f)
                    {
                        m_ProcTimeSec = 0f;

                        Vector3 tvSpawnPosition = m_Ability.transform.position;
                        // Offsets are drawn independently on x and z, so the strike point lies in
                        // a 12 by 12 square centred on the holder, not in a circle. The height
                        // stays the holder's.
                        tvSpawnPosition.x += UnityEngine.Random.Range(-6f, 6f);
                        tvSpawnPosition.z += UnityEngine.Random.Range(-6f, 6f);

                        int LIToTalphysics = 0;
                        int LIToTalmagic = 0;
                        NVitalDealType tvVitalDealSum = NVitalDealType.None;
                        if (m_CastPlayer != null)
                        {
                            // The skill damage is requested with no target and a base of 0, so the
                            // explosion carries only the amount GetTotalSkillDamage derives from
                            // the skill itself. The physical and magical parts are summed into one
                            // explosion value that applies to enemies.
                            m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, null, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum, null, null, 0, true);
                        }

                        if (m_CastPlayer != null)
                        {
                            SpawnExplosion(m_CastPlayer, tvSpawnPosition, true, LIToTalphysics + LIToTalmagic, NApplyType.Enemy);
                        }
                    }
                    break;
                }
            case NBuffType.NebraSkyMoon: // 의료 혜성 '드래고리'(네브라스카 달)
                {
                    if (m_BuffActivate && m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;
                        // Each second while active, drains mana equal to m_BuffValue rounded with
                        // Mathf.RoundToInt, which rounds halves to even: 12.5 drains 12 and 13.5
                        // drains 14. The debuff popup shows the same number.
                        m_Ability.Mana -= Mathf.RoundToInt(m_BuffValue);
                        NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, Mathf.RoundToInt(m_BuffValue), NVitalDealType.DeBuff);
                    }
                    break;
                }
            case NBuffType.NebraSkySun: // 네브라스카 해
                {
                    // Runs only while the explosion object held by this buff exists. That object
                    // serves as the aiming pivot for the projectiles below.
                    if (m_InitExplosion != null)
                    {
                        NPlayer tvSearchPlayer = null;

                        NCardManager tvSearchCardManager = null;
                        // Searches the side opposing the caster for the first player carrying a
                        // NebraSkyMoon buff. Unlike the thunder chain, the player's Enable state
                        // is not checked here.
                        if (m_CastPlayer.GetTeamFlag() == NTeamFlag.User)
                        {
                            tvSearchCardManager = NEnemyManager.sm_Instance;
                        }
                        else
                        {
                            tvSearchCardManager = NDeckManager.sm_Instance;
                        }
                        if (tvSearchCardManager != null)
                        {
                            for (int LIPlayerList = 0; LIPlayerList < tvSearchCardManager.m_PlayerList.Count; LIPlayerList++)
                            {
                                if (tvSearchCardManager.m_PlayerList[LIPlayerList] == null || tvSearchCardManager.m_PlayerList[LIPlayerList].m_Player == null)
                                    continue;

                                if (tvSearchCardManager.m_PlayerList[LIPlayerList].m_Player.m_Ability.FindBuffInst(NBuffType.NebraSkyMoon, false) != null)
                                {
                                    tvSearchPlayer = tvSearchCardManager.m_PlayerList[LIPlayerList].m_Player;
                                    break;
                                }
                            }
                        }

                        if(tvSearchPlayer != null)
                        {
                            // Turns the pivot to face that player on the horizontal plane only;
                            // zeroing y keeps the rotation a pure yaw. With no such player, the
                            // pivot keeps its last rotation.
                            Vector3 tvTargetDirection = tvSearchPlayer.transform.position - m_InitExplosion.transform.position;
                            tvTargetDirection.y = 0f;
                            m_InitExplosion.transform.localRotation = Quaternion.LookRotation(tvTargetDirection);
                        }

                        // Once per second a projectile is fired from the holder's hit position
                        // along the pivot's rotation, so it heads toward the moon-marked player.
                        // Firing needs positive skill damage and projectile data on the buff type.
                        if (m_ProcTimeSec >= 1.0f)
                        {
                            m_ProcTimeSec = 0f;

                            int LIToTalphysics = 0;
                            int LIToTalmagic = 0;
                            NVitalDealType tvVitalDealSum = NVitalDealType.None;
                            if (m_CastPlayer != null)
                            {
                                m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, null, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum, null, null, 0, true);
                            }
                            if (LIToTalphysics + LIToTalmagic > 0)
                            {
                                NProjectileData tvProjectileData = m_BuffData.m_BuffTypeData.m_ProjData; ;
                                Quaternion tvProjectileRotation = m_InitExplosion.transform.rotation;
                                if (tvProjectileData != null)
                                {
                                    NProjectile.SpawnProjectile(m_Ability.m_Player, null, m_Ability.m_Player.GetHitPosition(), tvProjectileRotation, m_Ability.m_Player.GetSize(), m_BySkillInst, Vector3.zero, tvProjectileData, NApplyType.Enemy, true, LIToTalphysics + LIToTalmagic, m_BuffData.m_BuffTypeData.m_BuffType);
                                }
                            }
                        }
                    }

                    break;
                }
            case NBuffType.DragonHealth: // 드래곤의 건강
                {
                    // Heals the holder by GetBuffValue() floored each second. The heal is
                    // expressed as TakeDamage with NVitalDealType.Recover and a negated amount in
                    // the physical slot.
                    if (m_ProcTimeSec >= 1.0f) // 1.0f sec
                    {
                        m_ProcTimeSec = 0f;
                        int LIBuffValue = Mathf.FloorToInt(GetBuffValue());
                        // When GetRecoverEnableState refuses the amount, nothing is healed.
                        // Instead, the Bf_NotRecover text pops up over the holder with the amount.
                        if (m_Ability.GetRecoverEnableState(LIBuffValue))
                        {
                            m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, -LIBuffValue, 0, true, m_CastPlayer, m_BySkillInst);
                        }
                        else
                        {
                            NBuffInstance.OnApplyBuff(NUtil.Localize("Bf_NotRecover"), m_Ability.gameObject, null, LIBuffValue);
                        }
                    }
                    break;
                }
            case NBuffType.DontBully: // 괴롭힘 방지
                {
                    // Same heal pattern, but it runs only while active and is sized from the raw
                    // m_BuffValue floored; for example, 7.9 heals 7.
                    if (m_BuffActivate && m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;
                        int LIToTalphysics = Mathf.FloorToInt(m_BuffValue);
                        if (m_Ability.GetRecoverEnableState(LIToTalphysics))
                        {
                            m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, -LIToTalphysics, 0, true, m_CastPlayer, m_BySkillInst);
                        }
                        else
                        {
                            NBuffInstance.OnApplyBuff(NUtil.Localize("Bf_NotRecover"), m_Ability.gameObject, null, LIToTalphysics);
                        }
                    }
                    break;
                }
            case NBuffType.Injury: // 부상
                {
                    // Spins the holder around m_BuffPos at 150 degrees per second. RotateAround
                    // moves the transform directly, so the code reads the new position, restores
                    // the old one, and hands over only the difference as DeltaX and DeltaZ. At 60
                    // frames per second that is a 2.5 degree arc per frame.
                    Vector3 tvOldPosition = m_Ability.transform.position;
                    // RotateAround also turns the holder's orientation, and that rotation is kept
                    // because only the position is put back.
                    m_Ability.transform.RotateAround(m_BuffPos, Vector3.up, 150f * Time.deltaTime);
                    Vector3 tvNewPosition = m_Ability.transform.position;
                    m_Ability.transform.position = tvOldPosition;

                    // The deltas are assigned, not added, so any value already in DeltaX or DeltaZ
                    // is replaced rather than summed as in the other movement cases.
                    m_Ability.DeltaX = tvNewPosition.x - tvOldPosition.x;
                    m_Ability.DeltaZ = tvNewPosition.z - tvOldPosition.z;
                    break;
                }
            case NBuffType.Cheerup: // 격려
                {
                    if (m_ProcTimeSec >= 1.0f && m_CastPlayer != null)
                    {
                        m_ProcTimeSec = 0f;
                        // Each second with a live caster, heals the holder by the caster's max AP
                        // times GetBuffCondition() percent, plus a flat GetBuffValue(). Example:
                        // AP 200, condition 30 and value 10 give 60 + 10 = 70.
                        int LIToTalphysics = Mathf.FloorToInt(m_CastPlayer.m_Ability.GetTotalApMax(null) * GetBuffCondition() * 0.01f + GetBuffValue());

                        if (m_Ability.GetRecoverEnableState(LIToTalphysics))
                        {
                            m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, -LIToTalphysics, 0, true, m_CastPlayer, m_BySkillInst);
                        }
                        else
                        {
                            NBuffInstance.OnApplyBuff(NUtil.Localize("Bf_NotRecover"), m_Ability.gameObject, null, LIToTalphysics);
                        }
                    }
                    break;
                }
            case NBuffType.GodOfWar:
                {
                    // While the target's model exists, its collider is switched off every tick and
                    // its AI is steered to follow the holder's choice of target.
                    if (m_TargetPlayer != null && m_TargetPlayer.ExistModel())
                    {
                        m_TargetPlayer.SetCollider(false);

                        // Both AI target lists must be non-empty. When their first entries differ,
                        // the target is ordered to attack the holder's whole target list using the
                        // holder's base skill. Matching first entries leave the target alone, so
                        // the order is not reissued on every tick.
                        if (m_Ability.m_Player.m_Ai.m_TargetList != null && m_Ability.m_Player.m_Ai.m_TargetList.Count > 0 && m_TargetPlayer.m_Ai.m_TargetList != null && m_TargetPlayer.m_Ai.m_TargetList.Count > 0)
                        {
                            if (m_Ability.m_Player.m_Ai.m_TargetList[0] != m_TargetPlayer.m_Ai.m_TargetList[0])
                            {
                                m_TargetPlayer.m_Ai.SetAiState_Attack(m_Ability.m_Player.m_Ai.GetBaseSkill(), m_Ability.m_Player.m_Ai.m_TargetList);
                            }
                        }
                    }
                    break;
                }
            case NBuffType.SummonChickin:
                {
                    // Before activation, glides this buff's explosion object toward a player found
                    // by card group on the caster's own side. A User caster searches NDeckManager
                    // here, the reverse of the opposing-side searches elsewhere in this switch.
                    if (m_BuffActivate == false && m_InitExplosion != null)
                    {
                        NPlayer tvChickin = null;

                        NCardManager tvSearchCardManager = null;
                        if(m_CastPlayer.GetTeamFlag() == NTeamFlag.User)
                        {
                            tvSearchCardManager = NDeckManager.sm_Instance;
                        }
                        else
                        {
                            tvSearchCardManager = NEnemyManager.sm_Instance;
                        }

                        if (tvSearchCardManager != null)
                        {
                            // The card group is the buff data's m_BuffValue rounded, not this
                            // instance's m_BuffValue.
                            tvChickin = tvSearchCardManager.FindPlayerByCardGroup(Mathf.RoundToInt((float)m_BuffData.m_BuffValue));
                        }

                        if (tvChickin != null)
                        {
                            Vector3 tvDirection = tvChickin.transform.position - m_InitExplosion.transform.position;
                            float tvMagnitude = tvDirection.magnitude;
                            // Moves at GetBuffCondition() units per second and stops once within 1
                            // unit. The division happens only when the distance exceeds 1, so it
                            // never divides by zero.
                            if (tvMagnitude > 1f)
                            {
                                tvDirection = tvDirection / tvMagnitude;
                                m_InitExplosion.transform.position += tvDirection * GetBuffCondition() * Time.deltaTime;
                            }
                        }
                    }
                    break;
                }
            case NBuffType.ConnectIfrit:
                {
                    if (m_BuffActivate == false)
                    {
                        // Before activation, ends the buff if the linked target is gone or no
                        // longer in the Enable state.
                        if (m_TargetPlayer == null || m_TargetPlayer.m_PlayerState != NPlayerState.Enable)
                        {
                            m_ForceDelete = true;
                        }
                    }
                    break;
                }
            case NBuffType.EnergyCharge: // 진격하는 소
                {
                    // Before activation, m_BuffValue is reused as a growing charge. It climbs by
                    // GetBuffCondition() per second and drives the effect's height and size.
                    if (m_BuffActivate == false && m_InitEffect != null)
                    {
                        m_BuffValue += (Time.deltaTime * GetBuffCondition());
                        // Example: condition 2 after 1.5 seconds gives m_BuffValue 3, so the
                        // effect sits 0.75 above m_BuffPos with scale 4 on every axis. The +1
                        // keeps the scale at 1 when the charge is 0.
                        Vector3 tvPlace = new Vector3(0f, m_BuffValue / 4f, 0f) + m_BuffPos;
                        Vector3 tvScale = new Vector3(m_BuffValue, m_BuffValue, m_BuffValue) + Vector3.one;
                        m_InitEffect.transform.position = tvPlace;
                        m_InitEffect.transform.localScale = tvScale;
                    }
                    break;
                }
            case NBuffType.HuntingSpot: // 횃대(참새가 움츠리다)
                {
                    // A phase machine for a perch-and-dive move. Phases other than 2 to 4 do
                    // nothing here, so whatever sets phase 2 starts the sequence.
                    switch (m_BuffPhase)
                    {
                        case 2:
                            {
                                // Phase 2 only waits one tick before moving on to phase 3.
                                m_BuffPhase = 3;
                                break;
                            }
                        case 3:
                            {
                                // Phase 3 waits until m_ProcTime reaches Duration. The holder then
                                // plays mecanim entry 1 of the owning skill, gravity is turned
                                // back on, and the fall in phase 4 begins.
                                float tvLeftTime = Duration - m_ProcTime;
                                if (tvLeftTime <= 0)
                                {
                                    m_Ability.m_Player.m_Ai.AniState_Skill(BySkillData.m_MecanimList[1]); // 강제로 공중에서 돌진하기위해 메카님2번을 낙하로 바꾸는작업
                                    m_Ability.m_Player.SetGravity(true);
                                    m_BuffPhase = 4;
                                }
                                break;
                            }
                        case 4:
                            {
                                // Phase 4 ends the buff on the first tick the holder's navigator
                                // reports ground contact.
                                if (m_Ability.m_Player.m_Ai.m_Navi.IsGrounded())
                                {
                                    m_BuffPhase = 5;
                                    m_ForceDelete = true;
                                }
                                break;
                            }
                    }
                    break;
                }
            case NBuffType.IA_Fear: // 공포의 기억
                {
                    // Every 2 seconds while active, the holder's AI is sent to a point 3 units
                    // away in a random horizontal direction, which makes it wander.
                    if (m_BuffActivate && m_ProcTimeSec >= 2.0f)
                    {
                        m_ProcTimeSec = 0f;
                        Vector3 tvVit = m_Ability.m_Player.transform.position + Quaternion.EulerAngles(0f, UnityEngine.Random.Range(0f, 360f), 0f) * Vector3.forward * 3f;
                        m_Ability.m_Player.m_Ai.SetAiState_Move(tvVit);
                    }
                    break;
                }
            case NBuffType.Polymorph: // 변이
            case NBuffType.SkullFear: // 해골의 공포
                {
                    // Same wandering as IA_Fear, but it does not wait for m_BuffActivate.
                    if (m_ProcTimeSec >= 2.0f)
                    {
                        m_ProcTimeSec = 0f;
                        Vector3 tvVit = m_Ability.m_Player.transform.position + Quaternion.EulerAngles(0f, UnityEngine.Random.Range(0f, 360f), 0f) * Vector3.forward * 3f;
                        m_Ability.m_Player.m_Ai.SetAiState_Move(tvVit);
                    }
                    break;
                }
            case NBuffType.StarNest: // 별의 보금자리 (별자리 졸업이하 오버랩되면 터지기)
                {
                    if (m_BuffActivate == true)
                    {
                        if (m_BuffPhase == 1)
                        {
                            // Triggers on stacking. m_OverlapCount counts extra stacks, so the
                            // test passes from the fourth stack on (count 3). Moving to phase 2
                            // makes it fire only once.
                            if (m_OverlapCount + 1 >= 4)
                            {
                                m_BuffPhase = 2;
                                // Both timers restart so that phase 2 is measured from the burst.
                                m_ProcTime = 0;
                                m_ProcTimeSec = 0f;

                                // Any synced skill is stopped before the AI is cleared and the
                                // stun animation starts, leaving the holder doing nothing but the
                                // stun.
                                if (m_Ability.m_Player.m_Ai.IsSkillSync())
                                {
                                    m_Ability.m_Player.m_Ai.SyncStop();
                                }

                                m_Ability.m_Player.m_Ai.SetAiState_None();
                                m_Ability.m_Player.m_Ai.AniState_Stun(true);

                                NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff);

                                // The act effect is spawned only if none is held yet.
                                if (m_InitEffect == null)
                                {
                                    m_InitEffect = SpawnBuffEffect((int)m_BuffData.m_BuffTypeData.m_ActBuffPath, m_Ability.m_Player.gameObject);
                                }
                            }
                        }
                    }
                    break;
                }
            case NBuffType.ShadowMarker: // 그림자 낙인
                {
                    if (m_BuffPhase == 1)
                    {
                        // Phase 1 waits until the target has model objects, because the shader
                        // swap below needs their renderers. Moving to phase 2 makes the setup run
                        // once.
                        if (m_TargetPlayer != null && m_TargetPlayer.ModelObjList.Count > 0)
                        {
                            m_BuffPhase = 2;

                            NBuffShadowMarker tvShadowShader = null;

                            // Any earlier effect is cleared first so the new act effect replaces
                            // it.
                            if (m_InitEffect != null)
                            {
                                ClearInitEffect(m_InitEffect);
                            }

                            m_InitEffect = SpawnBuffEffect((int)m_BuffData.m_BuffTypeData.m_ActBuffPath);

                            if (m_InitEffect != null)
                            {
                                tvShadowShader = m_InitEffect.GetComponent<NBuffShadowMarker>();
                            }

                            // Reading Renderer.material in Unity gives that renderer its own
                            // material instance. Only the target's copies switch to the shadow
                            // shader, and shared material assets are not changed.
                            if (tvShadowShader != null && tvShadowShader.m_ShadowShader != null)
                            {
                                for (int i = 0; i < m_TargetPlayer.ModelObjList.Count; i++)
                                {
                                    Renderer[] renderers = m_TargetPlayer.ModelObjList[i].transform.GetComponentsInChildren<Renderer>();
                                    foreach (var c_renderer in renderers)
                                    {
                                        if (c_renderer == null)
                                            continue;

                                        if (c_renderer.material != null)
                                        {
                                            c_renderer.material.shader = tvShadowShader.m_ShadowShader;
                                        }
                                    }
                                }
                            }

                            // 버프 설치(그림자 낙인 링크)
                            NCardManager tvSearchCardManager = null;
                            // The link buff is applied on the side opposing the caster: User
                            // casters search NEnemyManager, and others search NDeckManager.
                            if (m_CastPlayer.GetTeamFlag() == NTeamFlag.User)
                            {
                                tvSearchCardManager = NEnemyManager.sm_Instance;
                            }
                            else
                            {
                                tvSearchCardManager = NDeckManager.sm_Instance;
                            }
                            // The link buff is looked up by the fixed id 34452. If the data
                            // manager has no such entry, the links are skipped.
                            NBuffData tvLinkBuff = NDataManager.sm_Instance.FindBuffData(34452);

                            if (tvSearchCardManager != null && tvLinkBuff != null)
                            {
                                List<NPlayer> tvSearchResult = tvSearchCardManager.GetPlayerList();

                                for (int i = 0; i < tvSearchResult.Count; ++i)
                                {
                                    if (tvSearchResult[i] == null || tvSearchResult[i].m_PlayerState != NPlayerState.Enable)
                                        continue;

                                    // An enabled player gets the link only if it accepts the
                                    // debuff and its AI is already targeting the holder. The first
                                    // argument passed is m_TargetPlayer, whereas most
                                    // AddBuffInstance calls in this switch pass the caster.
                                    if (tvSearchResult[i].m_Ability.GetDeBuffEnableState(m_CastPlayer, false, tvLinkBuff, m_BySkillInst))
                                    {
                                        if (tvSearchResult[i].m_Ai != null && tvSearchResult[i].m_Ai.m_TargetList != null && tvSearchResult[i].m_Ai.m_TargetList.Find((NPlayer s) => { return s == m_Ability.m_Player; }) != null)
                                        {
                                            tvSearchResult[i].m_Ability.AddBuffInstance(m_TargetPlayer, tvSearchResult[i], tvLinkBuff, m_BySkillInst, m_ByItemInst, Vector3.zero);
                                        }
                                    }
                                }
                            }
                            // 버프 설치(그림자 낙인 링크) end
                        }
                    }
                    break;
                }
            case NBuffType.DarkHeal: // 암흑 치유
                {
                    if (m_BuffActivate && m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;
                        int LIToTalDamage = Mathf.FloorToInt(GetBuffValue());
                        // Each second while active, the holder takes GetBuffValue() floored from
                        // itself, but only when its current Hp is strictly above that amount. Hp
                        // 30 against an amount of 30 skips the tick; Hp 31 takes it.
                        if (m_Ability.Hp > LIToTalDamage)
                        {
                            m_Ability.m_Player.TakeDamage(GetDealType(), 0, LIToTalDamage, false, m_Ability.m_Player, m_BySkillInst);
                        }
                    }
                    break;
                }

            case NBuffType.SoulFragments: // 영혼의 파편
                {
                    // Before activation, ends the buff when no caster remains.
                    if (m_BuffActivate == false && m_CastPlayer == null)
                    {
                        m_ForceDelete = true;
                    }
                    break;
                }
            case NBuffType.SkeinOfProphecy: // 예언의 실
                {
                    // In phase 2, polls the effect's NBuffSkeinOfProphecy component each tick and
                    // ends the buff once it reports the end.
                    if (m_BuffPhase == 2)
                    {
                        NBuffSkeinOfProphecy tvComp = null;

                        if (m_InitEffect != null)
                        {
                            tvComp = m_InitEffect.GetComponent<NBuffSkeinOfProphecy>();
                        }

                        if (tvComp != null && tvComp.EndOfSkeinOfProphecy())
                        {
                            m_ForceDelete = true;
                        }
                    }
                    break;
                }
            case NBuffType.Betting: // 베팅의 방
                {
                    // In phase 2, polls the NBuffBakara component on the effect; any winner value
                    // above 0 ends the buff.
                    if (m_BuffPhase == 2)
                    {
                        NBuffBakara tvComp = null;

                        if (m_InitEffect != null)
                        {
                            tvComp = m_InitEffect.GetComponent<NBuffBakara>();
                        }

                        if (tvComp != null && tvComp.GetWinner() > 0)
                        {
                            m_ForceDelete = true;
                        }
                    }
                    break;
                }
            case NBuffType.IW_RedIgnition: // 붉은 점화불
                {
                    // Every second while active, burns m_TargetPlayer rather than the holder, with
                    // the amount scaled from the holder's max AD.
                    if (m_BuffActivate && m_ProcTimeSec >= 1.0f && m_CastPlayer != null && m_TargetPlayer != null)
                    {
                        m_ProcTimeSec = 0f;

                        int LIToTalphysics = 0;
                        // The magic part starts as the base amount and is passed as
                        // GetTotalSkillDamage's base before the out parameters overwrite both
                        // parts. Example: AD 300 and GetBuffPersent() 20 give a base of 60.
                        int LIToTalmagic = Mathf.FloorToInt(m_Ability.GetTotalAdMax(null) * GetBuffPersent() * 0.01f);

                        NVitalDealType tvVitalDealSum = NVitalDealType.None;
                        m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, m_TargetPlayer, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum, null, null, LIToTalmagic, true);

                        // The target's own buffs can adjust the hit through
                        // OnBuffNotify_TryOnHitDamage, which writes back both parts and the deal
                        // type. Only a positive result is dealt, as ApDamage.
                        m_TargetPlayer.m_Ability.OnBuffNotify_TryOnHitDamage(m_CastPlayer, m_BySkillInst, LIToTalphysics, LIToTalmagic, tvVitalDealSum, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum);

                        if (LIToTalphysics + LIToTalmagic > 0)
                        {
                            m_TargetPlayer.TakeDamage(NVitalDealType.ApDamage, LIToTalphysics, LIToTalmagic, false, m_CastPlayer, m_BySkillInst);
                        }
                    }
                    break;
                }
            case NBuffType.DestroyEquip: // 장비파괴
                {
                    // In phase 2, every Duration seconds one equipped item is removed from the
                    // holder. Here m_ProcTimeSec paces the stripping rather than ending the buff.
                    if (m_BuffPhase == 2 && m_ProcTimeSec >= Duration)
                    {
                        m_ProcTimeSec = 0f;

                        int tvSearchIndex = 0;
                        NItemInstance tvEquipItemInstance = null;

                        // Scans from index 0 for the first non-null equip that is not a
                        // DevilCrystal. Example: [DevilCrystal, Sword, Ring] loses Sword on one
                        // pass and Ring on the next.
                        if (m_Ability.m_Player.CardInst != null && m_Ability.m_Player.CardInst.EquipList != null && tvSearchIndex < m_Ability.m_Player.CardInst.EquipList.Count)
                        {
                            for (int i = tvSearchIndex; i < m_Ability.m_Player.CardInst.EquipList.Count; ++i)
                            {
                                if (m_Ability.m_Player.CardInst.EquipList[i] != null && (m_Ability.m_Player.CardInst.EquipList[i].ItemData.m_ItemType != NItemType.DevilCrystal))
                                {
                                    tvEquipItemInstance = m_Ability.m_Player.CardInst.EquipList[i];
                                    break;
                                }
                            }
                        }

                        if (tvEquipItemInstance != null)
                        {
                            // The item leaves the card's equip list and its buffs are taken off
                            // the ability. The popup then shows the item name with a trailing
                            // hyphen.
                            m_Ability.m_Player.CardInst.UnEquip(tvEquipItemInstance);
                            m_Ability.UnEquipBuff(tvEquipItemInstance);
                            NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, tvEquipItemInstance.GetItemName() + "-");

                            SpawnBuffEffect((int)m_BuffData.m_BuffTypeData.m_ActBuffPath, m_Ability.m_Player.gameObject);
                        }
                        else
                        {
                            // With nothing left to strip, the buff ends.
                            m_ForceDelete = true;
                        }
                    }
                    break;
                }

            case NBuffType.Suffocation: //질식
                {
                    if (m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;
                        // m_BuffValue counts elapsed seconds, so damage grows linearly. Caster AP
                        // 100 and GetBuffPersent() 5 give 5, 10, 15 and so on.
                        ++m_BuffValue;

                        int LIToTalphysics = 0;
                        int LIToTalmagic = 0;
                        NVitalDealType tvVitalDealSum = NVitalDealType.None;
                        // The test uses Unity's object truth check, which is false for a null or
                        // destroyed caster. Without a caster both parts stay 0 and nothing is
                        // dealt.
                        if (m_CastPlayer)
                        {
                            int damage = Mathf.FloorToInt(m_CastPlayer.m_Ability.GetTotalApMax(null) * GetBuffPersent() * 0.01f * m_BuffValue);
                            m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, m_Ability.m_Player, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum, null, null, damage, true);
                        }

                        if (LIToTalphysics + LIToTalmagic > 0)
                        {
                            // The total is clamped to the range 0 to GetBuffMax() truncated to
                            // int, and is dealt in the magic slot. With a cap of 12, the series
                            // above becomes 5, 10, 12, 12.
                            m_Ability.m_Player.TakeDamage(GetDealType(), 0, Mathf.Clamp(LIToTalphysics + LIToTalmagic, 0, (int)GetBuffMax()), true, m_CastPlayer, m_BySkillInst);
                        }
                    }
                    break;
                }
            case NBuffType.ArmorOfGod: // 신의 갑옷
            case NBuffType.SaberTiger: // 검치호
                {
                    if (m_BuffPhase == 2)
                    {
                        // Phase 2 waits until the holder's model for its card index exists, then
                        // moves to phase 3 so the UI anchors are rewired only once.
                        GameObject tvObject = m_Ability.m_Player.FindModel(m_Ability.m_Player.CardInst.CardData.m_CardIndex);

                        if (tvObject != null)
                        {
                            m_BuffPhase = 3;

                            NCardManager tvSearchCardManager = null;
                            // The holder's own side is searched here (User holders in
                            // NDeckManager) to find its state info by Card_Seq.
                            if (m_Ability.m_Player.TeamFlag == NTeamFlag.User)
                            {
                                tvSearchCardManager = NDeckManager.sm_Instance;
                            }
                            else
                            {
                                tvSearchCardManager = NEnemyManager.sm_Instance;
                            }

                            NPlayerStateInfo tvStateInfo = null;

                            if (tvSearchCardManager != null)
                            {
                                tvStateInfo = tvSearchCardManager.FindPlayerStateInfo(m_Ability.m_Player.CardInst.Card_Seq);
                            }

                            // The vital gauge is detached from its node. The ground plan is
                            // reattached to the model's Bip001 child and made visible.
                            if (tvStateInfo != null && tvStateInfo.m_VitalGauge != null)
                                tvStateInfo.m_VitalGauge.AttachNode = null;

                            if (m_Ability.m_Player.GroundPlanInfo != null)
                            {
                                m_Ability.m_Player.GroundPlanInfo.m_AttachNode = NUtil.FindGameObjectInChild(tvObject, "Bip001", false);
                                m_Ability.m_Player.GroundPlanInfo.Render = true;
                            }
                        }
                    }
                    break;
                }
            case NBuffType.WormNest: // 벌레의 둥지
                {
                    if (m_ProcTimeSec >= 3f)
                    {
                        m_ProcTimeSec = 0;
                        // Every 3 seconds another instance of this same buff data is added to the
                        // holder at m_BuffPos. Its icon is hidden so the stack does not show extra
                        // icons.
                        NBuffInstance tvBuff = m_Ability.AddBuffInstance(m_CastPlayer, null, this.m_BuffData, this.m_BySkillInst, this.m_ByItemInst, m_BuffPos, true);
                        if (tvBuff != null)
                            tvBuff.HideBuffIcon = true;
                    }
                    break;
                }
            case NBuffType.LifeExtraction: // 생명력 추출
                {
                    if (m_CastPlayer != null && m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;
                        List<NPlayer> tvResult = new List<NPlayer>();
                        tvResult.Add(m_CastPlayer);

                        // Each second with a caster, drains a share of current Hp: Hp times
                        // GetBuffPersent() percent, clamped first to the range 0 to Hp and then to
                        // 0 to GetBuffMax() truncated. Example: Hp 800 and 5 percent give 40; a
                        // max of 30 cuts it to 30.
                        float tvDrainDamage = Mathf.Clamp(Mathf.Clamp(m_Ability.Hp * GetBuffPersent() * 0.01f, 0f, m_Ability.Hp), 0f, (int)GetBuffMax());

                        if (tvDrainDamage > 0f && tvResult.Count > 0)
                        {
                            // The list holds only the caster, so the drain travels as a projectile
                            // from the holder's hit position to the caster. The coroutine runs on
                            // m_Ability and gets the amount both as a float and as a truncated
                            // int.
                            m_Ability.StartCoroutine(BuffBegin_SpawnProjectileCo(m_CastPlayer, m_Ability.m_Player.GetHitPosition(), m_BySkillInst, tvResult, tvDrainDamage, (int)tvDrainDamage, NApplyType.None));
                        }
                    }
                    break;
                }
            case NBuffType.Magnetic: // 자력
                {
                    // A missing or no longer enabled caster ends the pull at once, and the early
                    // break skips the movement below.
                    if (m_CastPlayer == null || m_CastPlayer.m_PlayerState != NPlayerState.Enable)
                    {
                        m_ForceDelete = true;
                        m_BuffPhase = 2;
                        break;
                    }

                    // The stop gap is twice the holder's radius plus 0.1. The holder is pulled
                    // toward the caster only while it is farther away than that.
                    float tvDist = m_Ability.m_Player.GetRadius() + m_Ability.m_Player.GetRadius() + 0.1f;
                    Vector3 tvMove = m_CastPlayer.transform.position - m_Ability.m_Player.transform.position;
                    float tvMagn = tvMove.magnitude;

                    if (tvDist < tvMagn)
                    {
                        // Speed is 10 units per second, capped so one step does not pass the gap.
                        // Example: with a gap of 1.1, a distance of 1.15 and a step of about 0.167
                        // at 60 fps, the step is capped to 0.05.
                        float tvSpeed = 10f * Time.deltaTime;
                        if (tvSpeed > tvMagn - tvDist)
                            tvSpeed = tvMagn - tvDist;

                        // y is zeroed before normalizing so the pull is horizontal, although the
                        // distance test above uses the full 3D length.
                        tvMove.y = 0f;
                        tvMove.Normalize();
                        if (m_Ability != null)
                        {
                            m_Ability.DeltaX += tvMove.x * tvSpeed;
                            m_Ability.DeltaY += tvMove.y * tvSpeed;
                            m_Ability.DeltaZ += tvMove.z * tvSpeed;
                        }
                    }
                    break;
                }
            case NBuffType.MentalExtracting: // 정신력 추출
                {
                    // While active, if the target leaves the Enable state, the holder's Hp is set
                    // to 0 and the holder is disabled too, tying its life to the target.
                    if (m_BuffActivate && m_TargetPlayer != null && m_TargetPlayer.m_PlayerState != NPlayerState.Enable)
                    {
                        m_Ability.Hp = 0;
                        m_Ability.m_Player.SetPlayerState(NPlayerState.Disable);
                    }
                    break;
                }
            case NBuffType.SoulHarvest: // 영혼 수확 (죽은 자의 단잠)
                {
                    // Ends the buff when the spawned object is gone or the target is no longer
                    // enabled.
                    if (m_InitSpawn == null || (m_TargetPlayer != null && m_TargetPlayer.m_PlayerState != NPlayerState.Enable))
                    {
                        m_ForceDelete = true;
                    }
                    break;
                }
            case NBuffType.IH_Watcher: // 감시자
                {
                    if (m_BuffActivate == false && m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;

                        // Once per second before activation, counts players on the side opposing
                        // the caster within GetBuffValue() of the caster. Team flags other than
                        // User and Enemy find no manager and keep the old count.
                        NTeamFlag tvSearchTeamFlag = m_CastPlayer.GetTeamFlag();
                        NCardManager tvCardManager = null;

                        switch(tvSearchTeamFlag)
                        {
                            case NTeamFlag.Enemy: tvCardManager = NDeckManager.sm_Instance; break;
                            case NTeamFlag.User: tvCardManager = NEnemyManager.sm_Instance; break;
                        }

                        if(tvCardManager != null)
                        {
                            List<NPlayer> tvSarchResult = new List<NPlayer>();
                            List<GameObject> tvFilter = new List<GameObject>();
                            tvFilter.Add(m_CastPlayer.gameObject);
                            // The caster's own object is passed as a filter so that it is not
                            // counted.
                            tvCardManager.SearchPlayer(false, false, m_CastPlayer.transform.position, GetBuffValue(), tvSarchResult, 0, tvFilter);

                            m_OverlapCount = tvSarchResult.Count;
                        }

                        // m_BuffValue holds the last reported count, and a popup shows only when
                        // the count changes and is above 0. Example: going from 2 to 3 nearby pops
                        // 3, while a drop to 0 stores 0 with no popup.
                        if (Mathf.RoundToInt(m_BuffValue) != m_OverlapCount)
                        {
                            m_BuffValue = m_OverlapCount;

                            if (m_OverlapCount > 0)
                            {
                                NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, m_OverlapCount, NVitalDealType.Buff);
                            }
                        }
                    }
                    break;
                }
            case NBuffType.IA_Sunflame: // 태양의 불꽃
                {
                    // Before activation, every GetBuffCool() seconds an explosion is spawned on
                    // the caster for GetBuffValue() rounded, attached to the caster's object.
                    // m_InitExplosion keeps only the latest one.
                    if (m_BuffActivate == false && m_ProcTimeSec >= GetBuffCool())
                    {
                        m_ProcTimeSec = 0f;

                        m_InitExplosion = SpawnExplosion(m_CastPlayer, m_CastPlayer.transform.position, true, Mathf.RoundToInt(GetBuffValue()), NApplyType.Enemy, m_CastPlayer.gameObject);
                    }
                    break;
                }
            case NBuffType.IA_Advance: // 전진하는 대지
                {
                    // Same counting as IH_Watcher, but over the caster's own side (Enemy casters
                    // search NEnemyManager). The popup is prefixed with the source item's name
                    // when there is one.
                    if (m_BuffActivate == false && m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;

                        NTeamFlag tvSearchTeamFlag = m_CastPlayer.GetTeamFlag();
                        NCardManager tvCardManager = null;

                        switch (tvSearchTeamFlag)
                        {
                            case NTeamFlag.Enemy: tvCardManager = NEnemyManager.sm_Instance; break;
                            case NTeamFlag.User: tvCardManager = NDeckManager.sm_Instance; break;
                        }

                        if (tvCardManager != null)
                        {
                            List<NPlayer> tvSarchResult = new List<NPlayer>();
                            List<GameObject> tvFilter = new List<GameObject>();
                            tvFilter.Add(m_CastPlayer.gameObject);
                            tvCardManager.SearchPlayer(false, false, m_CastPlayer.transform.position, GetBuffValue(), tvSarchResult, 0, tvFilter);

                            m_OverlapCount = tvSarchResult.Count;
                        }

                        if (Mathf.RoundToInt(m_BuffValue) != m_OverlapCount)
                        {
                            m_BuffValue = m_OverlapCount;

                            if (m_OverlapCount > 0)
                            {
                                NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, m_OverlapCount, NVitalDealType.Buff, m_ByItemInst != null ? m_ByItemInst.GetItemName() + "-" : string.Empty);
                            }
                        }
                    }
                    break;
                }
            case NBuffType.IA_DelayHeal: // 지연된 치유
            case NBuffType.IW_DelayDeath: // 지연된 사신
                {
                    // m_BuffValue is the remaining pool and m_BuffValue1 the per-second chunk.
                    // Each second while active and while the pool is positive, the chunk is paid
                    // out, capped by what is left.
                    if (m_BuffActivate == true && 0 < m_BuffValue && m_ProcTimeSec >= 1.0f)
                    {
                        // Example: a pool of 250 with a chunk of 100 pays 100, 100 and then 50.
                        // After that the pool is 0 and the ticks stop.
                        int LIToTalDamage = Mathf.RoundToInt(m_BuffValue1);
                        if (LIToTalDamage > Mathf.RoundToInt(m_BuffValue))
                        {
                            LIToTalDamage = Mathf.RoundToInt(m_BuffValue);
                        }

                        if (LIToTalDamage > 0)
                        {
                            // During the hit notify, this instance and the instance found for the
                            // same buff data are flagged UpdateSkip. Both flags are cleared right
                            // after the call.
                            NBuffInstance tvIdentityBuff = m_Ability.FindBuffInst(m_BuffData, false);
                            if (tvIdentityBuff != null)
                            {
                                tvIdentityBuff.UpdateSkip = true;
                            }
                            UpdateSkip = true;

                            int LIToTalphysics = 0;
                            int LIToTalmagic = 0;
                            NVitalDealType tvVitalDealSum = NVitalDealType.None;
                            // The chunk goes through the holder's OnBuffNotify_TryOnHitDamage as a
                            // magic amount, so the holder's other buffs can resize it before it is
                            // healed or dealt.
                            m_Ability.OnBuffNotify_TryOnHitDamage(m_CastPlayer, m_BySkillInst, 0, LIToTalDamage, tvVitalDealSum, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum);

                            UpdateSkip = false;
                            if (tvIdentityBuff != null)
                            {
                                tvIdentityBuff.UpdateSkip = false;
                            }

                            // IA_DelayHeal heals the result in the physical slot with its act
                            // effect, or shows Bf_NotRecover. IW_DelayDeath deals it as damage in
                            // the magic slot.
                            if (m_BuffData.m_BuffTypeData.m_BuffType == NBuffType.IA_DelayHeal)
                            {
                                if (m_Ability.GetRecoverEnableState(LIToTalphysics + LIToTalmagic))
                                {
                                    m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, -(LIToTalphysics + LIToTalmagic), 0, false, m_Ability.m_Player, m_BySkillInst);
                                    SpawnBuffEffect((int)m_BuffData.m_BuffTypeData.m_ActBuffPath, m_Ability.m_Player.gameObject, true);
                                }
                                else
                                {
                                    NBuffInstance.OnApplyBuff(NUtil.Localize("Bf_NotRecover"), m_Ability.m_Player.gameObject, m_BuffData, LIToTalphysics + LIToTalmagic);
                                }
                            }
                            else
                            {
                                if (LIToTalphysics + LIToTalmagic > 0)
                                {
                                    m_Ability.m_Player.TakeDamage(GetDealType(), 0, LIToTalphysics + LIToTalmagic, true, m_CastPlayer, m_BySkillInst);
                                }
                            }
                        }
                        // The pool shrinks by the chunk even if the heal was refused or the notify
                        // cut the hit. A remainder below 1 snaps to 0, so the positive-pool test
                        // stops further ticks.
                        m_BuffValue -= LIToTalDamage;
                        if (m_BuffValue < 1f)
                        {
                            m_BuffValue = 0f;
                        }

                        // The timer is reset only here, after a payout tick, so it keeps running
                        // while the buff is inactive or the pool is empty.
                        m_ProcTimeSec = 0;
                    }
                    break;
                }
            case NBuffType.DarkPlague: // 암우
            case NBuffType.DestructionWave: // 파괴적인 물결
                {
                    if (m_BuffActivate && m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;

                        // Each second while active, m_BuffValue floored is a flat magic hit,
                        // passed through the holder's hit notify and dealt if still positive.
                        int tvDiffusion = Mathf.FloorToInt(m_BuffValue);
                        int LIToTalphysics = 0;
                        int LIToTalmagic = 0;
                        NVitalDealType tvVitalDealSum = NVitalDealType.None;

                        m_Ability.OnBuffNotify_TryOnHitDamage(m_CastPlayer, m_BySkillInst, 0, tvDiffusion, tvVitalDealSum, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum);

                        if (LIToTalphysics + LIToTalmagic > 0)
                        {
                            m_Ability.m_Player.TakeDamage(GetDealType(), 0, LIToTalphysics + LIToTalmagic, true, m_CastPlayer, m_BySkillInst);
                        }
                    }
                    break;
                }
            case NBuffType.Neurotoxin:
            {
                    if (m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;
                        // The hit is max life times GetBuffPersent() percent, floored, then
                        // clamped to the range 0 to GetBuffMax(). Example: life 2000 at 3 percent
                        // gives 60, and a max of 50 gives 50. Unlike Surge, it does not wait for
                        // activation.
                        int tvDiffusion = Mathf.Clamp(Mathf.FloorToInt(m_Ability.GetTotalLifeMax(null) * GetBuffPersent() * 0.01f), 0, (int)GetBuffMax());
                        int LIToTalphysics = 0;
                        int LIToTalmagic = 0;
                        NVitalDealType tvVitalDealSum = NVitalDealType.None;

                        m_Ability.OnBuffNotify_TryOnHitDamage(m_CastPlayer, m_BySkillInst, 0, tvDiffusion, tvVitalDealSum, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum);

                        if (LIToTalphysics + LIToTalmagic > 0)
                        {
                            m_Ability.m_Player.TakeDamage(GetDealType(), 0, LIToTalphysics + LIToTalmagic, true, m_CastPlayer, m_BySkillInst);
                        }
                    }
                    break;
            }    
            case NBuffType.Surge: // 폭증
                {
                    if (m_BuffActivate && m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;
                        // Same max-life hit as Neurotoxin, computed in two steps, but only while
                        // active.
                        int tvDiffusion = Mathf.FloorToInt(m_Ability.GetTotalLifeMax(null) * GetBuffPersent() * 0.01f);
                        tvDiffusion = Mathf.Clamp(tvDiffusion, 0, (int)GetBuffMax());
                        int LIToTalphysics = 0;
                        int LIToTalmagic = 0;
                        NVitalDealType tvVitalDealSum = NVitalDealType.None;

                        m_Ability.OnBuffNotify_TryOnHitDamage(m_CastPlayer, m_BySkillInst, 0, tvDiffusion, tvVitalDealSum, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum);

                        if (LIToTalphysics + LIToTalmagic > 0)
                        {
                            m_Ability.m_Player.TakeDamage(GetDealType(), 0, LIToTalphysics + LIToTalmagic, true, m_CastPlayer, m_BySkillInst);
                        }
                    }
                    break;
                }
            case NBuffType.SpiderWeb: // 거미줄
                {
                    // While active, a User-side holder is faded with shader recovery suppressed.
                    // Any other holder has its model hidden, and the m_RenderModel check avoids
                    // hiding it again every tick.
                    if(m_BuffActivate)
                    {
                        if(m_Ability.m_Player.GetTeamFlag() == NTeamFlag.User)
                        {
                            m_Ability.m_Player.SkipRecoverShader = true;
                            m_Ability.m_Player.SetFadeShader();
                        }
                        else if(m_Ability.m_Player.m_RenderModel)
                        {
                            m_Ability.m_Player.SetRenderModel(false);
                        }
                    }
                    break;
                }
            case NBuffType.BattleManual: // 전투 교범
                {
                    if (m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;

                        // Heals only when the caster exists and is on the holder's team, using the
                        // caster's skill value with a base of 0. No GetRecoverEnableState test is
                        // made before this heal, and the timer still resets when the heal is
                        // skipped.
                        if (m_CastPlayer != null && m_CastPlayer.GetTeamFlag() == m_Ability.m_Player.GetTeamFlag()) // 시전자가 존재하고 시전자가 아군일때
                        {
                            int LIToTalphysics = 0;
                            int LIToTalmagic = 0;
                            NVitalDealType tvVitalDealSum = NVitalDealType.None;

                            if (m_CastPlayer)
                            {
                                m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, null, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum, null, null, 0, true);
                            }

                            m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, -(LIToTalphysics + LIToTalmagic), 0, true, m_CastPlayer, m_BySkillInst);
                            NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, LIToTalphysics + LIToTalmagic, NVitalDealType.Buff);
                        }
                    }
                    break;
                }
            case NBuffType.HowToUseTeam: // 상호협력의 지침
                {
                    if (m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;
                        int LIToTalphysics = 0;
                        int LIToTalmagic = 0;
                        NVitalDealType tvVitalDealSum = NVitalDealType.None;

                        if(m_CastPlayer)
                        {
                            m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, null, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum, null, null, 0, true);
                        }

                        // Heals the caster's skill value with the usual recovery check. The buff
                        // popup after it shows whether or not the heal went through.
                        if(m_Ability.GetRecoverEnableState(LIToTalphysics + LIToTalmagic))
                        {
                            m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, -(LIToTalphysics + LIToTalmagic), 0, true, m_CastPlayer, m_BySkillInst);
                        }
                        else
                        {
                            NBuffInstance.OnApplyBuff(NUtil.Localize("Bf_NotRecover"), m_Ability.gameObject, m_BuffData, LIToTalphysics + LIToTalmagic);
                        }

                        NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, LIToTalphysics + LIToTalmagic, NVitalDealType.Buff);
                    }

                    break;
                }
            case NBuffType.SunnyDay: // 맑은 날
                {
                    // Same periodic heal and popup as HowToUseTeam, except that the popup is typed
                    // as DeBuff.
                    if (m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;
                        int LIToTalphysics = 0;
                        int LIToTalmagic = 0;
                        NVitalDealType tvVitalDealSum = NVitalDealType.None;

                        if (m_CastPlayer)
                        {
                            m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, null, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum, null, null, 0, true);
                        }

                        if (m_Ability.GetRecoverEnableState(LIToTalphysics + LIToTalmagic))
                        {
                            m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, -(LIToTalphysics + LIToTalmagic), 0, true, m_CastPlayer, m_BySkillInst);
                        }
                        else
                        {
                            NBuffInstance.OnApplyBuff(NUtil.Localize("Bf_NotRecover"), m_Ability.gameObject, m_BuffData, LIToTalphysics + LIToTalmagic);
                        }

                        NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, LIToTalphysics + LIToTalmagic, NVitalDealType.DeBuff);
                    }

                    // Outside the one-second gate, every tick also clears any buffs the holder
                    // flags as clearable, with a popup and the act effect.
                    if (m_Ability.ExistClearBuff())
                    {
                        m_Ability.ClearFlagBuffInst(true);
                        NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff);
                        SpawnBuffEffect((int)m_BuffData.m_BuffTypeData.m_ActBuffPath, m_Ability.gameObject, true);
                    }

                    break;
                }
            case NBuffType.WhiteShield: // 백색 방패
            case NBuffType.WordShield: // 가호의 방패
                {
                    // Every tick, removes clearable buffs from the holder as soon as they appear.
                    // The act effect is kept in m_ActEffect so that only one copy is spawned.
                    if (m_Ability.ExistClearBuff())
                    {
                        m_Ability.ClearFlagBuffInst(true);
                        NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff);

                        if(m_ActEffect == null)
                        {
                            m_ActEffect = SpawnBuffEffect((int)m_BuffData.m_BuffTypeData.m_ActBuffPath, m_Ability.gameObject, true);
                        }
                    }
                    break;
                }
            case NBuffType.BlackShield: // 암흑 방패
            case NBuffType.ShieldOfKing: // 왕패의 방패
            case NBuffType.ShadowTent: // 환영 나팔(그림자 장막)
            case NBuffType.StormWindShield: // 폭풍의 방패
                {
                    // Same clearing, but only before activation and without an effect.
                    if (m_BuffActivate == false && m_Ability.ExistClearBuff())
                    {
                        m_Ability.ClearFlagBuffInst(true);
                        NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff);
                    }
                    break;
                }
            case NBuffType.BloodCocoon: // 혈액 고치
                {
                    if (m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;

                        // Each second the holder loses GetBuffPersent() percent of its current Hp,
                        // floored, and the caster is healed by the same amount, computed before
                        // the damage lands. Example: Hp 1000 at 2 percent drains 20; Hp 40 gives
                        // 0.8, which floors to 0, so nothing happens.
                        int tvDrainDamage = Mathf.FloorToInt(m_Ability.Hp * GetBuffPersent() * 0.01f);
                        if (tvDrainDamage > 0f)
                        {
                            m_Ability.m_Player.TakeDamage(GetDealType(), 0, tvDrainDamage, true, m_CastPlayer, m_BySkillInst);

                            if (m_CastPlayer != null)
                            {
                                if (m_CastPlayer.m_Ability.GetRecoverEnableState(tvDrainDamage))
                                {
                                    // The caster's heal goes in the magic slot with no source
                                    // player. A refused heal shows Bf_NotRecover over the caster.
                                    m_CastPlayer.TakeDamage(NVitalDealType.Recover, 0, -tvDrainDamage, true, null, m_BySkillInst);
                                }
                                else
                                {
                                    NBuffInstance.OnApplyBuff(NUtil.Localize("Bf_NotRecover"), m_CastPlayer.gameObject, m_BuffData, tvDrainDamage);
                                }
                            }
                        }
                    }
                    break;
                }
            case NBuffType.Invalidation: // 무효화
            case NBuffType.MagicJail: // 마법 감옥
            case NBuffType.ThunderInvalidate: // 뇌전의 무효화
            case NBuffType.Judgment: // 심판
            case NBuffType.StunPunch: // 강타
                {
                    // Every tick, removes good buffs from the holder via ClearFlagBuffInstGood,
                    // which is given this instance, and shows a debuff popup.
                    if (m_Ability.ExistGoodBuff() == true)
                    {
                        m_Ability.ClearFlagBuffInstGood(this);
                        NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff);
                    }
                    break;
                }
            case NBuffType.PurgeBufff: // 정화(주화입마)
                {
                    if (m_Ability.ExistGoodBuff())
                    {
                        m_Ability.ClearFlagBuffInstGood(this);
                        NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff);

                        if (m_CastPlayer != null)
                        {
                            // Only when something was purged, the caster deals ApDamage equal to
                            // its max AP times GetBuffPersent() percent, floored.
                            int tvDiffusion = Mathf.FloorToInt(m_CastPlayer.m_Ability.GetTotalApMax(null) * GetBuffPersent() * 0.01f);
                            m_Ability.m_Player.TakeDamage(NVitalDealType.ApDamage, 0, tvDiffusion, true, m_CastPlayer, m_BySkillInst);
                        }
                    }
                    break;
                }
            case NBuffType.StoneSkin: // 돌피부
                    {
                        // At the third stack (m_OverlapCount 2) in phase 1 while active, the
                        // holder is petrified once. The phase becomes 2, the stack count returns
                        // to 0, and the timers reset.
                        if (m_BuffActivate == true && m_OverlapCount + 1 >= 3 && m_BuffPhase == 1)
                        {
                            m_BuffPhase = 2;
                            m_OverlapCount = 0;
                            m_ProcTime = 0f;
                            m_ProcTimeSec = 0f;

                            // The skill sync is stopped, the AI cleared, the animation speed set
                            // to 0 to freeze the pose, and a gray shader applied.
                            if (m_Ability.m_Player.m_Ai.IsSkillSync())
                            {
                                m_Ability.m_Player.m_Ai.SyncStop();
                            }
                            m_Ability.m_Player.m_Ai.SetAiState_None();
                            m_Ability.m_Player.m_Ai.SetAniSacle(0f);
                            m_Ability.m_Player.SetGrayShader();
                        }
                        break;
                    }
            case NBuffType.SandFog: // 모래안개
            case NBuffType.HeavySnow: // 강설
                {
                    if(m_BuffActivate == true && m_ProcTimeSec >= 1.5f) // cc버프를 1.5초 이상 했을때
                    {
                        m_ProcTimeSec = 0f;
                        m_ForceDelete = true; // 강제삭제
                    }
                    break;
                }
            case NBuffType.TreeJail: // 수목감옥
                {
                    if (m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;

                        if (m_CastPlayer != null)
                        {
                            int LITotalPhysics = 0;
                            // Each second with a caster, the base is the caster's max AD times
                            // GetBuffPersent() percent. It is passed to GetTotalSkillDamage
                            // against the holder with the last flag false, and the summed parts
                            // are dealt in the magic slot.
                            int LIToTalmagic = Mathf.FloorToInt(m_CastPlayer.m_Ability.GetTotalAdMax(null) * GetBuffPersent() * 0.01f);
                            // The out parameter overwrites this initial deal type, and the hit
                            // below uses GetDealType() directly.
                            NVitalDealType tvVitalDealSum = GetDealType();

                            m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, m_Ability.m_Player, out LITotalPhysics, out LIToTalmagic, out tvVitalDealSum, null, null, LIToTalmagic, false);

                            if (LITotalPhysics + LIToTalmagic > 0)
                            {
                                m_Ability.m_Player.TakeDamage(GetDealType(), 0, LITotalPhysics + LIToTalmagic, true, m_CastPlayer, m_BySkillInst);
                            }
                        }
                    }
                    break;
                }
            case NBuffType.CursedFlame: // 저주의 불꽃
                {
                    if (m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;

                        if (m_CastPlayer != null)
                        {
                            int LITotalAp = 0;

                            // The base scales with the caster's max AD plus max AP. Example: AD
                            // 120 and AP 80 at 25 percent give 50.
                            LITotalAp = m_CastPlayer.m_Ability.GetTotalAdMax(null) + m_CastPlayer.m_Ability.GetTotalApMax(null);

                            int LITotalPhysics = 0;
                            int LIToTalmagic = Mathf.FloorToInt(LITotalAp * GetBuffPersent() * 0.01f);
                            NVitalDealType tvVitalDealSum = GetDealType();

                            m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, m_Ability.m_Player, out LITotalPhysics, out LIToTalmagic, out tvVitalDealSum, null, null, LIToTalmagic, false);

                            if (LITotalPhysics + LIToTalmagic > 0)
                            {
                                m_Ability.m_Player.TakeDamage(GetDealType(), 0, LITotalPhysics + LIToTalmagic, true, m_CastPlayer, m_BySkillInst);
                            }
                        }
                    }
                    break;
                }
            case NBuffType.Devil_Void: // 악마 버프 : 공허
                {
                    // Phase 2 falls back to phase 1 once GetBuffTime() has passed; the timer is
                    // not reset here.
                    if (m_BuffPhase == 2 && m_ProcTimeSec >= GetBuffTime())
                    {
                        m_BuffPhase = 1;
                    }
                    break;
                }
            case NBuffType.Devil_Reset: // 악마 버프 : 초기화
                {
                    // Runs only when the AI does not report the owning skill as cooling and the
                    // holder has at least one active skill.
                    if (m_Ability.m_Player != null && m_Ability.m_Player.m_Ai != null &&
                        m_Ability.m_Player.m_Ai.SkillPermission(m_BySkillInst.m_SkillData) != NSkillPermission.SkillPermission_Cool &&
                        m_Ability.m_Player.m_SkillInven != null && m_Ability.m_Player.m_SkillInven.ActiveSkillInstList != null && m_Ability.m_Player.m_SkillInven.ActiveSkillInstList.Count > 0)
                    {
                        List<NSkillInstance> tvSkillInstList = m_Ability.m_Player.m_SkillInven.ActiveSkillInstList;

                        // tvAllCoolFinish stays true only if every non-null active skill has
                        // Cooling set, so one ready skill stops the reset. Null slots are ignored.
                        bool tvAllCoolFinish = true;

                        for (int i = 0; i < tvSkillInstList.Count; ++i)
                        {
                            if (tvSkillInstList[i] != null && tvSkillInstList[i].Cooling == false)
                            {
                                tvAllCoolFinish = false;
                                break;
                            }
                        }

                        if (tvAllCoolFinish == true)
                        {
                            // All cooldowns are cleared, then OnSkill is called for the owning
                            // skill, followed by its effect and a popup prefixed with the item
                            // name.
                            for (int i = 0; i < tvSkillInstList.Count; ++i)
                            {
                                if (tvSkillInstList[i] != null)
                                {
                                    tvSkillInstList[i].Cooling = false;
                                    tvSkillInstList[i].CoolTime = 0f;
                                }
                            }

                            if (m_BySkillInst != null && m_BySkillInst.m_SkillData != null)
                            {
                                m_Ability.m_Player.m_SkillInven.OnSkill(m_BySkillInst.m_SkillData);
                            }

                            SpawnBuffEffect((int)m_BuffData.m_BuffTypeData.m_ActBuffPath, m_Ability.gameObject, true);
                            NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, 0, GetDealType(), m_ByItemInst != null ? m_ByItemInst.GetItemName() + "-" : string.Empty);
                        }
                    }
                    break;
                }
            case NBuffType.CircleOfSoul: // 영혼의 고리
                {
                    if (m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;
                        // Each second, m_BuffValue floored is a stored heal given to every player
                        // on the caster's side within 3.5 units of the holder. When anyone is in
                        // range the store is emptied, so it pays out once. Example: 45.7 heals 45
                        // to each player found; with nobody in range, the value waits for the next
                        // second.
                        int tvRecover = Mathf.FloorToInt(m_BuffValue);

                        if (tvRecover > 0)
                        {
                            NCardManager tvSearchCardManager = null;
                            if (m_CastPlayer.GetTeamFlag() == NTeamFlag.User)
                            {
                                tvSearchCardManager = NDeckManager.sm_Instance;
                            }
                            else
                            {
                                tvSearchCardManager = NEnemyManager.sm_Instance;
                            }

                            if (tvSearchCardManager != null)
                            {
                                float tvFindRange = 3.5f;
                                List<NPlayer> tvSearchResultList = new List<NPlayer>();
                                tvSearchCardManager.SearchPlayer(false, false, m_Ability.transform.position, tvFindRange, tvSearchResultList);

                                if (tvSearchResultList.Count > 0)
                                {
                                    m_BuffValue = 0;
                                    for (int i = 0; i < tvSearchResultList.Count; ++i)
                                    {
                                        if (tvSearchResultList[i] != null)
                                        {
                                            if (tvSearchResultList[i].m_Ability.GetRecoverEnableState(tvRecover))
                                            {
                                                tvSearchResultList[i].TakeDamage(NVitalDealType.Recover, -tvRecover, 0, true, m_CastPlayer, m_BySkillInst);
                                            }
                                            else
                                            {
                                                NBuffInstance.OnApplyBuff(NUtil.Localize("Bf_NotRecover"), tvSearchResultList[i].gameObject, m_BuffData, tvRecover);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    break;
                }
            case NBuffType.Airbone: // 공중 부양
            {
                if (m_BuffPhase == 2)
                {
                    // In phase 2, m_BuffValue acts as an upward budget that falls by 9.81 per game
                    // second (NUtil.GameDeltaTime, not Time.deltaTime). While it is positive, the
                    // holder rises by 9.8 per game second.
                    m_BuffValue -= 9.81f * NUtil.GameDeltaTime();

                    if (m_BuffValue > 0f)
                    {
                        m_Ability.DeltaY += 9.8 * NUtil.GameDeltaTime();
                    }

                    // Ends when the budget is spent, or once it drops below half of m_BuffValue1
                    // while the holder is grounded. Example: a budget of 4.905 runs out after 0.5
                    // game seconds.
                    if (m_BuffValue <= 0f || (m_BuffValue < m_BuffValue1 / 2f && m_Ability.m_Player.m_Ai.m_Navi.IsGrounded()))
                    {
                        m_BuffValue = 0f;
                        m_BuffPhase = 3;
                        m_ForceDelete = true;
                    }
                }
                break;
            }
            case NBuffType.ForceJail: // 강제구금
                {
                    switch (m_BuffPhase)
                    {
                        case 2:
                            {
                                // Phase 2 lifts the holder by 9.81 per game second until it
                                // reaches height m_BuffValue1.
                                m_Ability.DeltaY += 9.81 * NUtil.GameDeltaTime();
                                if (m_Ability.m_Player.transform.position.y >= m_BuffValue1) // 공중에 멈출 좌표에 정착
                                {
                                    // Any overshoot from the last step is removed by snapping y to
                                    // exactly m_BuffValue1.
                                    Vector3 tvPosition = m_Ability.m_Player.transform.position;
                                    tvPosition.y = m_BuffValue1;
                                    m_Ability.m_Player.transform.position = tvPosition;
                                    m_Ability.m_Player.SetGravity(false); // 공중에 멈추기
                                    m_BuffPhase = 3;
                                }
                                break;
                            }
                        case 3:
                            {
                                float tvLeftTime = Duration - m_ProcTime;
                                // Phase 3 restores gravity once the time left (Duration minus
                                // m_ProcTime) is 0.25484198 or less. That bound also covers the
                                // test against 0.
                                if (tvLeftTime <= 0f || tvLeftTime <= 0.25484198f)
                                {
                                    m_Ability.m_Player.SetGravity(true);
                                    m_BuffPhase = 4;
                                }
                                break;
                            }
                        case 4:
                            {
                                if (m_Ability.m_Player.m_Ai.m_Navi.IsGrounded()) // 지상에 닿았을때
                                {
                                    m_BuffPhase = 5;
                                    // The buff ends only after landing, so the holder is not
                                    // released in mid-air.
                                    m_ForceDelete = true;

                                }
                                break;
                            }
                    }
                    break;
                }

            case NBuffType.Drag: // 끌어오기
                {
                    if (m_Ability != null)
                    {
                        // Pulls toward m_BuffPos at GetBuffValue() units per second. The direction
                        // is normalized before y is zeroed, so a height difference weakens the
                        // horizontal pull: an offset of (3, 4, 0) normalizes to (0.6, 0.8, 0) and
                        // keeps 0.6 of the speed.
                        Vector3 tvDirection = (m_BuffPos - m_Ability.transform.position).normalized;
                        tvDirection *= GetBuffValue() * Time.deltaTime;
                        tvDirection.y = 0;

                        m_Ability.DeltaX += tvDirection.x;
                        m_Ability.DeltaY += tvDirection.y;
                        m_Ability.DeltaZ += tvDirection.z;
                    }
                    break;
                }
            case NBuffType.MagneticArrest:
                {
                    if (m_BuffActivate)
                    {
                        // While active, pulls toward m_BuffPos at a fixed 4 units per second. The
                        // zero-length test avoids dividing by 0 when the holder is already there.
                        Vector3 tvMove = m_BuffPos - m_Ability.transform.position;
                        float tvSpeed = 4f;
                        float tvMagn = tvMove.magnitude;

                        if(tvMagn > 0)
                        {
                            tvMove /= tvMagn;
                            tvMove *= tvSpeed * Time.deltaTime;
                            tvMove.y = 0f;
                            m_Ability.DeltaX += tvMove.x;
                            m_Ability.DeltaY += tvMove.y;
                            m_Ability.DeltaZ += tvMove.z;
                        }
                    }
                    break;
                }
            case NBuffType.EnergyArrest:
                {
                    if(m_BuffActivate && m_Ability != null)
                    {
                        Vector3 tvMove = m_BuffPos - m_Ability.transform.position;
                        float tvSpeed = GetBuffValue() * Time.deltaTime;
                        float tvMagn = tvMove.magnitude;

                        // Steps toward m_BuffPos at GetBuffValue() per second, but only while the
                        // remaining distance exceeds one step. The holder therefore stops short
                        // instead of passing the point.
                        if (tvMagn > 0 && tvMagn > tvSpeed)
                        {
                            tvMove /= tvMagn;
                            tvMove *= tvSpeed;
                            tvMove.y = 0f;
                            m_Ability.DeltaX += tvMove.x;
                            m_Ability.DeltaY += tvMove.y;
                            m_Ability.DeltaZ += tvMove.z;
                        }
                    }
                    break;
                }
            case NBuffType.KnockBackVerticality: // 날려가는 측면
                {
                    // Pushes the holder sideways off the caster's facing line (world forward if
                    // there is no caster), toward whichever side of that line the holder is on.
                    Vector3 tvDirection = Vector3.forward;
                    if (m_CastPlayer != null)
                    {
                        tvDirection = m_CastPlayer.transform.forward;
                    }
                    Vector3 tvDirectionNor = (m_Ability.transform.position - m_BuffPos).normalized;
                    // The sign of the cross product's y picks the side. Example: caster forward
                    // (0, 0, 1) with the holder on the +x side of m_BuffPos gives cross y = -1, so
                    // Cross(forward, down) = (1, 0, 0) pushes further along +x.
                    Vector3 tvCrossVec = Vector3.Cross(tvDirectionNor, tvDirection);
                    Vector3 tvPushDirection = Vector3.zero;

                    if (tvCrossVec.y > 0)
                    {
                        tvPushDirection = Vector3.Cross(tvDirection, Vector3.up);
                    }
                    else
                    {
                        tvPushDirection = Vector3.Cross(tvDirection, Vector3.down);
                    }

                    // The push is scaled to GetBuffValue() per second and kept horizontal.
                    tvPushDirection *= GetBuffValue() * Time.deltaTime;
                    tvPushDirection.y = 0;

                    m_Ability.DeltaX += tvPushDirection.x;
                    m_Ability.DeltaY += tvPushDirection.y;
                    m_Ability.DeltaZ += tvPushDirection.z;
                    break;
                }
                case NBuffType.Glide: // 활공(날려버림)
                case NBuffType.KnockBack: // 넉백
                case NBuffType.HeadButt: // 화신의 위엄
                    {
                        // Pushes straight away from m_BuffPos at GetBuffValue() per second. A
                        // holder exactly at m_BuffPos gets a zero vector from normalized and is
                        // not moved.
                        Vector3 tvDirection = (m_Ability.transform.position - m_BuffPos).normalized;
                        tvDirection *= GetBuffValue() * Time.deltaTime;
                        tvDirection.y = 0;

                        m_Ability.DeltaX += tvDirection.x;
                        m_Ability.DeltaY += tvDirection.y;
                        m_Ability.DeltaZ += tvDirection.z;
                        break;
                    }
                case NBuffType.IS_SkillAttKnock: // 영광으로 가는 길
                case NBuffType.IW_KingSord: // 검 군주
                    {
                        // Same push as the knockback case, but only while active.
                        if (m_BuffActivate)
                        {
                            Vector3 tvDirection = (m_Ability.transform.position - m_BuffPos).normalized;
                            tvDirection *= GetBuffValue() * Time.deltaTime;
                            tvDirection.y = 0;

                            m_Ability.DeltaX += tvDirection.x;
                            m_Ability.DeltaY += tvDirection.y;
                            m_Ability.DeltaZ += tvDirection.z;
                        }
                        break;
                    }
                case NBuffType.GlideAttker: // 활공(위력에 의해 밀려남)
                    {
                        if (m_CastPlayer != null)
                        {
                            // Pushes away from the caster's current position instead of the stored
                            // m_BuffPos; nothing moves without a caster.
                            Vector3 tvDirection = (m_Ability.transform.position - m_CastPlayer.transform.position).normalized;
                            tvDirection *= GetBuffValue() * Time.deltaTime;
                            tvDirection.y = 0;

                            m_Ability.DeltaX += tvDirection.x;
                            m_Ability.DeltaY += tvDirection.y;
                            m_Ability.DeltaZ += tvDirection.z;
                        }
                        break;
                    }
                case NBuffType.Anchor: // 닻
                {
                    if (m_BuffActivate && m_BuffPhase == 2)
                    {
                        // In phase 2 while active, a missing skill, a missing target or a target
                        // that is no longer enabled ends the buff and drops the holder to mecanim
                        // 0.
                        if (BySkillData == null || m_TargetPlayer == null || m_TargetPlayer.m_PlayerState != NPlayerState.Enable)
                        {
                            m_ForceDelete = true;
                            m_Ability.m_Player.m_Ai.AniState_Skill(0);
                        }
                        else
                        {
                            // Range is measured from the caster to the target, while the holder is
                            // the one that moves. The hook ends in phase 3 once the distance is
                            // within skill range plus the target's radius.
                            Vector3 tvDirection = m_TargetPlayer.transform.position - m_CastPlayer.transform.position;
                            float tvMagnitude = tvDirection.magnitude;

                            if (BySkillData.GetApplySkillRage() + m_TargetPlayer.GetRadius() >= tvMagnitude)
                            {
                                m_BuffPhase = 3;
                                m_ForceDelete = true;
                            }
                            else
                            {
                                // Otherwise the holder moves at 7 units per second along that
                                // direction, horizontally only.
                                float tvSpeed = 7f;

                                tvDirection = tvDirection / tvMagnitude;
                                tvDirection.y = 0;

                                if (m_Ability != null)
                                {
                                    m_Ability.DeltaX += tvDirection.x * tvSpeed * Time.deltaTime;
                                    m_Ability.DeltaY += tvDirection.y * tvSpeed * Time.deltaTime;
                                    m_Ability.DeltaZ += tvDirection.z * tvSpeed * Time.deltaTime;
                                }
                            }
                        }
                    }
                    break;
                }
            case NBuffType.KickMarker:
            case NBuffType.Convict:
            {
                // If anything needed is missing, the buff ends and the phase becomes 99. That
                // value also keeps the phase-2 block below from reading the missing references.
                if (BySkillData == null || m_CastPlayer == null || m_TargetPlayer == null || m_TargetPlayer.m_PlayerState != NPlayerState.Enable)
                {
                    m_BuffPhase = 99;
                    m_ForceDelete = true;
                    m_Ability.m_Player.m_Ai.StopSkillSync();
                }

                if (m_BuffPhase == 2)
                {
                    Vector3 tvDirection = m_TargetPlayer.transform.position - m_CastPlayer.transform.position;
                    float tvMagnitude = tvDirection.magnitude;

                    // Within skill range plus the target's radius, the phase becomes 3 and the
                    // holder's target list is replaced by just the target. A looping cine is
                    // stopped and mecanim entry 1 plays when the skill has one; these steps
                    // require the caster to have an AI.
                    if (BySkillData.GetApplySkillRage() + m_TargetPlayer.GetRadius() >= tvMagnitude)
                    {
                        m_BuffPhase = 3;
                        if (m_CastPlayer.m_Ai != null)
                        {
                                if (m_TargetPlayer != null)
                                {
                                    m_Ability.m_Player.m_Ai.m_TargetList.Clear();
                                    m_Ability.m_Player.m_Ai.m_TargetList.Add(m_TargetPlayer);
                                }

                            if (BySkillData.m_MecanimList != null && 1 < BySkillData.m_MecanimList.Length)
                            {
                                if (m_Ability.m_Player.m_CineHandle.IsLoopCine())
                                {
                                    m_Ability.m_Player.m_CineHandle.StopCine();
                                }
                                m_Ability.m_Player.m_Ai.AniState_Skill(BySkillData.m_MecanimList[1]);
                            }
                        }
                            
                    }
                    else
                    {
                        // Otherwise the holder dashes at 30 units per second horizontally along
                        // the caster-to-target direction.
                        float tvSpeed = 30f;

                        tvDirection.y = 0f;
                        tvDirection.Normalize();

                        if (m_Ability != null)
                        {
                            m_Ability.DeltaX += tvDirection.x * tvSpeed * Time.deltaTime;
                            m_Ability.DeltaY += tvDirection.y * tvSpeed * Time.deltaTime;
                            m_Ability.DeltaZ += tvDirection.z * tvSpeed * Time.deltaTime;
                        }
                    }
                }
                break;
            }
            case NBuffType.LightSword: // 광검
            {
                    if (m_BuffPhase == 2)
                    {
                        // In phase 2, ends the buff on a lost target or caster. Otherwise it
                        // spawns the blade explosion once and drives the holder into contact.
                        if (m_TargetPlayer == null || m_CastPlayer == null || m_TargetPlayer.m_PlayerState != NPlayerState.Enable)
                        {
                            m_ForceDelete = true;
                            m_Ability.m_Player.m_Ai.AniState_Skill(0);
                        }
                        else
                        {
                            // The explosion is created only while m_InitExplosion is empty. It
                            // uses the holder's own skill damage and is attached to the holder so
                            // it travels along.
                            if (m_InitExplosion == null)
                            {
                                int LITotalPhysics = 0;
                                int LIToTalmagic = 0;
                                NVitalDealType tvVitalDealSum = NVitalDealType.None;

                                if (m_Ability.m_Player)
                                {
                                    m_Ability.m_Player.GetTotalSkillDamage(m_BySkillInst, null, out LITotalPhysics, out LIToTalmagic, out tvVitalDealSum, null, null, 0, true);
                                }

                                m_InitExplosion = SpawnExplosion(m_Ability.m_Player, m_Ability.m_Player.transform.position, true, LITotalPhysics + LIToTalmagic, NApplyType.Enemy, m_Ability.gameObject);

                            }

                            Vector3 tvDirection = m_TargetPlayer.transform.position - m_CastPlayer.transform.position;
                            float tvMagnitude = tvDirection.magnitude;

                            // Contact means the caster's and target's radii overlap. m_BuffValue1
                            // accumulates contact time, and after 0.05 seconds the buff ends; the
                            // value is not reset when contact breaks, so separate touches add up.
                            if (m_CastPlayer.GetRadius() + m_TargetPlayer.GetRadius() >= tvMagnitude)
                            {
                                m_BuffValue1 += Time.deltaTime;
                                if (m_BuffValue1 >= 0.05f)
                                {
                                    m_BuffPhase = 3;
                                    m_ForceDelete = true;
                                }

                            }
                            else
                            {
                                float tvSpeed = 6f;

                                tvDirection.y = 0f;
                                tvDirection.Normalize();

                                if (m_Ability != null)
                                {
                                    m_Ability.DeltaX += tvDirection.x * tvSpeed * Time.deltaTime;
                                    m_Ability.DeltaY += tvDirection.y * tvSpeed * Time.deltaTime;
                                    m_Ability.DeltaZ += tvDirection.z * tvSpeed * Time.deltaTime;
                                }
                                // Out of contact, the holder moves at 6 units per second and the
                                // navigator speed is set to match.
                                m_Ability.m_Player.m_Ai.NavSpeed(tvSpeed);
                            }

                            // A 4-second cap on m_ProcTimeSec ends the dash even if contact never
                            // happens.
                            if (m_ProcTimeSec >= 4.0f)
                            {
                                m_ForceDelete = true;
                            }
                        }
                    }
                    break;
                }
            case NBuffType.Assassination: // 암살
            {
                    if (m_BuffPhase == 2)
                    {
                        if(m_TargetPlayer == null || m_TargetPlayer.m_PlayerState != NPlayerState.Enable)
                        {
                            m_ForceDelete = true;
                        }
                        else
                        {
                            // Phase 2 teleports the holder once. It is placed one combined radius
                            // out along the target's forward vector, snapped to the nav ground,
                            // and turned to face against that vector, toward the target.
                            Vector3 tvTargetPlayerBack = m_TargetPlayer.transform.forward;
                            float tvRadius = m_TargetPlayer.GetRadius() + m_Ability.m_Player.GetRadius();
                            Vector3 tvPosition = m_TargetPlayer.transform.position + tvTargetPlayerBack * tvRadius;
                            tvTargetPlayerBack.x *= -1f;
                            tvTargetPlayerBack.z *= -1f;

                            // The position before the teleport is saved in m_BuffPos.
                            m_BuffPos = m_Ability.m_Player.transform.position;

                            m_Ability.m_Player.SetPosition(m_Ability.m_Player.AttachNavGround(tvPosition));
                            m_Ability.m_Player.transform.rotation = Quaternion.LookRotation(tvTargetPlayerBack);
                            
                            m_BuffPhase = 3;

                            // When the caster has an AI, the caster's skill damage against the
                            // target is dealt in the magic slot with a skill flash. Mecanim entry
                            // 1 plays when present.
                            if (m_CastPlayer.m_Ai != null)
                            {
                                int LITotalPhysics = 0;
                                int LIToTalmagic = 0;
                                NVitalDealType tvVitalDealSum = NVitalDealType.None;

                                if (m_CastPlayer)
                                {
                                    m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, m_TargetPlayer, out LITotalPhysics, out LIToTalmagic, out tvVitalDealSum, null, null, 0, false);
                                }

                                if (LITotalPhysics + LIToTalmagic > 0)
                                {
                                    m_TargetPlayer.TakeDamage(GetDealType(), 0, LITotalPhysics + LIToTalmagic, true, m_CastPlayer, m_BySkillInst);
                                    CreateSkillFlash(m_TargetPlayer);
                                }

                                if (BySkillData.m_MecanimList != null && 1 < BySkillData.m_MecanimList.Length)
                                {
                                    m_CastPlayer.m_Ai.AniState_Skill(BySkillData.m_MecanimList[1]);
                                }
                            }
                        }
                    }
                    break;
                }
            case NBuffType.IH_DeepBleed: // 깊은 출혈
            {
                    if (m_BuffActivate == true)
                    {
                        // While active, m_BuffValue sums the distance the holder has moved since
                        // the last tick, in 3D, and each full unit moved triggers a hit. Example:
                        // moving 4 units per second at 60 fps adds about 0.067 per frame, so a hit
                        // lands about every 15 frames.
                        m_BuffValue += (m_BuffPos - m_Ability.m_Player.transform.position).magnitude;
                        m_BuffPos = m_Ability.m_Player.transform.position;

                        if (m_BuffValue >= 1f)
                        {
                            // The leftover distance is dropped, not carried over.
                            m_BuffValue = 0f;
                            m_BuffPos = m_Ability.m_Player.transform.position;
                            int LITotalPhysics = 0;
                            int LIToTalmagic = 0;
                            NVitalDealType tvVitalDealSum = NVitalDealType.None;

                            if (m_CastPlayer)
                            {
                                // The caster's skill value plus max AD times GetBuffPersent()
                                // percent form the hit, which the holder's hit notify may change.
                                // TakeDamage is called even if the notify brings the hit to 0, but
                                // the effect and popup need a positive result.
                                m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, null, out LITotalPhysics, out LIToTalmagic, out tvVitalDealSum, null, null, 0, false);
                                LIToTalmagic += Mathf.FloorToInt(m_CastPlayer.m_Ability.GetTotalAdMax(null) * GetBuffPersent() * 0.01f);
                            }

                            if (LITotalPhysics + LIToTalmagic > 0)
                            {
                                m_Ability.OnBuffNotify_TryOnHitDamage(m_CastPlayer, m_BySkillInst, LITotalPhysics, LIToTalmagic, tvVitalDealSum, out LITotalPhysics, out LIToTalmagic, out tvVitalDealSum);
                                m_Ability.m_Player.TakeDamage(GetDealType(), LITotalPhysics, LIToTalmagic, true, m_CastPlayer, m_BySkillInst);
                                if(LITotalPhysics + LIToTalmagic > 0)
                                {
                                    SpawnBuffEffect((int)m_BuffData.m_BuffTypeData.m_ActBuffPath, m_Ability.m_Player.gameObject);
                                    NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, m_BuffData, 0, GetDealType());
                                }
                            }
                        }
                    }
                    break;
            }
            case NBuffType.FireWay: // 화염의 길
                {
                    if (m_BuffActivate == false)
                    {
                        // Before activation, the holder leaves a fire trail. Movement is summed as
                        // in Bleed, and every full unit moved, or every 3 seconds while standing
                        // still, spawns a one-shot explosion at the holder with the holder's own
                        // skill damage.
                        m_BuffValue += (m_BuffPos - m_Ability.m_Player.transform.position).magnitude;
                        m_BuffPos = m_Ability.m_Player.transform.position;

                        if(m_BuffValue >= 1f || m_ProcTimeSec >= 3.0f)
                        {
                            m_ProcTimeSec = 0f;
                            m_BuffValue = 0f;
                            m_BuffPos = m_Ability.m_Player.transform.position;

                            int LITotalPhysics = 0;
                            int LIToTalmagic = 0;
                            NVitalDealType tvVitalDealSum = NVitalDealType.None;

                            m_Ability.m_Player.GetTotalSkillDamage(m_BySkillInst, null, out LITotalPhysics, out LIToTalmagic, out tvVitalDealSum, null, null, 0, false);

                            if (LITotalPhysics + LIToTalmagic > 0)
                            {
                                // 폭발 소환 (단발성)
                                NExplosion.SpawnExplosion(m_Ability.m_Player, null, m_Ability.m_Player.transform.position, m_Ability.m_Player.transform.rotation
                                    , Vector3.one, Vector3.up, m_BySkillInst, m_BuffData.m_BuffTypeData.m_ExpData, NApplyType.Enemy, true, LITotalPhysics + LIToTalmagic, m_BuffData.m_BuffTypeData.m_BuffType);
                            }
                        }
                    }
                    else
                    {
                        // After activation, burns the holder each second for the caster's max AP
                        // times GetBuffPersent() percent. The amount passes through the hit notify
                        // with ItemSkillAp as the skill and is typed by the owning skill's
                        // GetVitalDealType.
                        if (m_ProcTimeSec >= 1f)
                        {
                            m_ProcTimeSec = 0f;

                            int LITotalPhysics = 0;
                            int LIToTalmagic = 0;
                            NVitalDealType tvVitalDealSum = NVitalDealType.None;

                            if (m_CastPlayer != null)
                            {
                                LIToTalmagic = Mathf.FloorToInt(m_CastPlayer.m_Ability.GetTotalApMax(null) * GetBuffPersent() * 0.01f);
                            }

                            m_Ability.OnBuffNotify_TryOnHitDamage(m_CastPlayer, m_Ability.ItemSkillAp, 0, LITotalPhysics + LIToTalmagic, NVitalDealType.Buff, out LITotalPhysics, out LIToTalmagic, out tvVitalDealSum);

                            if (LITotalPhysics + LIToTalmagic > 0)
                            {
                                m_Ability.m_Player.TakeDamage(BySkillData.GetVitalDealType(), LITotalPhysics, LIToTalmagic, true, m_CastPlayer, m_BySkillInst);
                            }
                        }
                    }
                    break;
                }
            case NBuffType.SoulCrying: // 영혼의 절규
                {
                    // Same distance trigger as Bleed. The hit uses the holder's own max AD and the
                    // stack count, and needs a caster to be computed.
                    m_BuffValue += (m_BuffPos - m_Ability.m_Player.transform.position).magnitude;
                    m_BuffPos = m_Ability.m_Player.transform.position;

                    if (m_BuffValue >= 1f)
                    {
                        m_BuffValue = 0f;
                        m_BuffPos = m_Ability.m_Player.transform.position;
                        int LITotalPhysics = 0;
                        int LIToTalmagic = 0;
                        NVitalDealType tvVitalDealSum = NVitalDealType.None;

                        if (m_CastPlayer)
                        {
                            // Stacks are m_OverlapCount + 1, clamped to the range 1 to the type's
                            // m_BuffOverlapCount. Example: AD 200 at 5 percent with overlap 2
                            // gives 3 stacks and 30, cut to 25 by a max of 25.
                            float tvSkillApplyCount = Mathf.Clamp(m_OverlapCount + 1, 1, (int)m_BuffData.m_BuffTypeData.m_BuffOverlapCount);
                            LIToTalmagic = Mathf.Clamp(Mathf.FloorToInt(m_Ability.GetTotalAdMax(null) * GetBuffPersent() * 0.01f * tvSkillApplyCount), 0, (int)GetBuffMax());
                        }

                        if (LITotalPhysics + LIToTalmagic > 0)
                        {
                            m_Ability.m_Player.TakeDamage(GetDealType(), LITotalPhysics, LIToTalmagic, false, m_CastPlayer, m_BySkillInst);
                            SpawnBuffEffect((int)m_BuffData.m_BuffTypeData.m_ActBuffPath, m_Ability.m_Player.gameObject);
                            NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, m_BuffData, 0, GetDealType());
                        }
                    }

                    break;

                }
            case NBuffType.Bleed: // 출혈
                {
                    // For every full unit the holder moves, it takes the caster's max AP times
                    // GetBuffPersent() percent in the magic slot, with an effect and popup.
                    // Standing still deals nothing.
                    m_BuffValue += (m_BuffPos - m_Ability.m_Player.transform.position).magnitude;
                    m_BuffPos = m_Ability.m_Player.transform.position;

                    if (m_BuffValue >= 1f)
                    {
                        m_BuffValue = 0f;
                        m_BuffPos = m_Ability.m_Player.transform.position;
                        int LITotalPhysics = 0;
                        int LIToTalmagic = 0;
                        NVitalDealType tvVitalDealSum = NVitalDealType.None;

                        if (m_CastPlayer)
                        {
                            LIToTalmagic = Mathf.FloorToInt(m_CastPlayer.m_Ability.GetTotalApMax(null) * GetBuffPersent() * 0.01f);
                        }

                        if(LIToTalmagic > 0)
                        {
                            m_Ability.m_Player.TakeDamage(GetDealType(), LITotalPhysics, LIToTalmagic, false, m_CastPlayer, m_BySkillInst);
                            SpawnBuffEffect((int)m_BuffData.m_BuffTypeData.m_ActBuffPath, m_Ability.m_Player.gameObject);
                            NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, m_BuffData, 0, GetDealType());
                        }
                    }

                    break;

                }
            case NBuffType.SpaceBlade: // 공간의 칼날
                {
                    // This type has no per-tick behaviour, so its case simply breaks.
                    break;
                }
            case NBuffType.BloodLineSuck: // 혈선흡수
                {
                    // A vanished caster ends the buff in any phase.
                    if(m_CastPlayer == null)
                    {
                        m_ForceDelete = true;
                    }
                    else if(m_BuffPhase == 2)
                    {
                        if(m_ProcTimeSec >= 1f)
                        {
                            // In phase 2, each second adds 1.01 to m_BuffValue as a tick counter.
                            // Floored, it reads 1, 2, 3 and then 4 at 4.04, which ends the buff
                            // after the fourth drain.
                            m_BuffValue += 1.01f;
                            m_ProcTimeSec = 0;

                            if(m_TargetPlayer != null && m_CastPlayer != null)
                            {
                                List<NPlayer> tvSpawnTarget = new List<NPlayer>();
                                tvSpawnTarget.Add(m_CastPlayer);

                                int LITotalPhysics = 0;
                                int LIToTalmagic = 0;
                                NVitalDealType tvVitalDealSum = NVitalDealType.None;
                                m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, m_TargetPlayer, out LITotalPhysics, out LIToTalmagic, out tvVitalDealSum, null, null, 0, false);

                                // The drain is the caster's skill value against the target plus
                                // the target's max life times GetBuffPersent() percent, capped at
                                // GetBuffMax() rounded. It then passes through the holder's hit
                                // notify.
                                int tvDrainDamage = LITotalPhysics + LIToTalmagic + Mathf.FloorToInt(m_TargetPlayer.m_Ability.GetTotalLifeMax(null) * GetBuffPersent() * 0.01f);

                                if(tvDrainDamage > 0f)
                                {
                                    if (tvDrainDamage > GetBuffMax())
                                    {
                                        tvDrainDamage = Mathf.RoundToInt(GetBuffMax());
                                    }
                                    m_Ability.OnBuffNotify_TryOnHitDamage(m_CastPlayer, m_BySkillInst, 0, tvDrainDamage, NVitalDealType.Buff, out LITotalPhysics, out LIToTalmagic, out tvVitalDealSum);

                                    if(m_CastPlayer != null && LITotalPhysics + LIToTalmagic > 0)
                                    {
                                        // The notified amount travels to the caster as a
                                        // projectile, with the pre-notify drain as the second
                                        // value.
                                        m_Ability.StartCoroutine(BuffBegin_SpawnProjectileCo(m_CastPlayer, m_Ability.m_Player.GetHitPosition(), m_BySkillInst, tvSpawnTarget, LITotalPhysics + LIToTalmagic, tvDrainDamage, NApplyType.None));
                                    }
                                }
                            }
                        }
                        if (Mathf.FloorToInt(m_BuffValue) >= 4f)
                        {
                            m_BuffPhase = 3;
                            m_ForceDelete = true;
                        }
                    }
                    break;
                }
            case NBuffType.Taken: // 잡기
                {
                    // A missing or disabled caster ends the grab and sets phase 99, so the phase-1
                    // pull below is skipped.
                    if (m_CastPlayer == null || m_CastPlayer.m_PlayerState != NPlayerState.Enable)
                    {
                        m_ForceDelete = true;
                        m_BuffPhase = 99;
                    }

                    if (m_BuffPhase == 1)
                    {
                        Vector3 tvDirection = m_CastPlayer.transform.position - m_Ability.m_Player.transform.position;
                        float tvMagnitude = tvDirection.magnitude;

                        // The holder is pulled horizontally at 13 units per second until it is
                        // within the caster's radius, then the buff ends with phase 3.
                        if (m_CastPlayer.GetRadius() >= tvMagnitude)
                        {
                            m_BuffPhase = 3;
                            m_ForceDelete = true;
                        }
                        else
                        {
                            float tvSpeed = 13f;

                            tvDirection = tvDirection / tvMagnitude;
                            tvDirection.y = 0;

                            if (m_Ability != null)
                            {
                                m_Ability.DeltaX += tvDirection.x * tvSpeed * Time.deltaTime;
                                m_Ability.DeltaY += tvDirection.y * tvSpeed * Time.deltaTime;
                                m_Ability.DeltaZ += tvDirection.z * tvSpeed * Time.deltaTime;
                            }
                        }
                    }
                    break;
                }
            case NBuffType.Devil_Ignition: // 악마 버프 : 점화
                {
                    if (m_BuffActivate && m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;

                        int LIToTalphysics = 0;
                        int LIToTalmagic = 0;

                        if (m_CastPlayer != null)
                        {
                            // The base is the caster's max AP times GetBuffPersent() percent, run
                            // through the caster's ItemSkillAp instance. The deal type is
                            // discarded and the hit has no source player.
                            LIToTalmagic = Mathf.FloorToInt(m_CastPlayer.m_Ability.GetTotalApMax(null) * GetBuffPersent() * 0.01f);
                            m_CastPlayer.GetTotalSkillDamage(m_CastPlayer.m_Ability.ItemSkillAp, m_Ability.m_Player, out LIToTalphysics, out LIToTalmagic, out var _, null, null, LIToTalmagic, false);


                        }

                        if (LIToTalphysics + LIToTalmagic > 0)
                        {
                            m_Ability.m_Player.TakeDamage(BySkillData.GetVitalDealType(), LIToTalphysics, LIToTalmagic, true, null, m_BySkillInst);
                        }
                    }
                    break;
                }
            case NBuffType.IS_NorthGlacier: // 북쪽 빙하
                {
                    if (m_BuffActivate && m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;

                        int LIToTalphysics = 0;
                        int LIToTalmagic = 0;

                        if (m_CastPlayer != null)
                        {
                            // The base from the caster's max AP goes straight to the holder's hit
                            // notify without GetTotalSkillDamage. With no caster it stays 0 and
                            // nothing is dealt.
                            LIToTalmagic = Mathf.FloorToInt(m_CastPlayer.m_Ability.GetTotalApMax(null) * GetBuffPersent() * 0.01f);
                        }

                        m_Ability.OnBuffNotify_TryOnHitDamage(m_CastPlayer, m_Ability.ItemSkillAp, 0, LIToTalphysics + LIToTalmagic, NVitalDealType.Buff, out LIToTalphysics, out LIToTalmagic, out var _);

                        if (LIToTalphysics + LIToTalmagic > 0)
                        {
                            m_Ability.m_Player.TakeDamage(BySkillData.GetVitalDealType(), LIToTalphysics, LIToTalmagic, true, m_CastPlayer, m_BySkillInst);
                        }
                    }
                    break;
                }
            case NBuffType.DarkEnergy: // 암흑의 에너지
            case NBuffType.Ignition: // 점화
            case NBuffType.Poison: // 맹독
            case NBuffType.PollutionArea: // 오염된 지대(번개 타격 장소)
            case NBuffType.InfiIgnition: // 무한히 작아지는 불꽃
            case NBuffType.KissOfSnake: // 뱀의 키스
            case NBuffType.IceJail: // 얼음 감옥
            {
                    if (m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;

                        int LIToTalphysics = 0;
                        int LIToTalmagic = 0;
                        NVitalDealType tvVitalDealSum = NVitalDealType.None;
                        int tvDiffusion = 0;

                        if (m_CastPlayer != null)
                        {
                            // Shared damage over time: the base is the caster's max AP times
                            // GetBuffPersent() percent, floored. Example: AP 250 at 8 percent
                            // gives 20.
                            tvDiffusion = Mathf.FloorToInt(m_CastPlayer.m_Ability.GetTotalApMax(null) * GetBuffPersent() * 0.01f);
                        }

                        // GetTotalSkillDamage runs only for a positive base. Otherwise both parts
                        // stay 0 and the notify below has nothing to pass on.
                        if (tvDiffusion > 0 && m_CastPlayer != null)
                        {
                            m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, m_Ability.m_Player, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum, null, null, tvDiffusion, true);
                        }

                        m_Ability.OnBuffNotify_TryOnHitDamage(m_CastPlayer, m_Ability.ItemSkillAp, 0, LIToTalphysics + LIToTalmagic, NVitalDealType.Buff, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum);
                        
                        if (LIToTalphysics + LIToTalmagic > 0)
                        {
                            // The damage type comes from the owning skill's GetVitalDealType
                            // rather than the buff's GetDealType.
                            m_Ability.m_Player.TakeDamage(BySkillData.GetVitalDealType(), LIToTalphysics, LIToTalmagic, true, m_CastPlayer, m_BySkillInst);
                        }
                    }
                    break;
                }

            case NBuffType.Meditation: // 심신 통일
                {
                    if (m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;
                        // Heals max life times GetBuffPersent() percent. The int cast truncates,
                        // so 2050 life at 1 percent heals 20.
                        int LIToTalphysics = (int)(m_Ability.GetTotalLifeMax(null) * GetBuffPersent() * 0.01f);

                        if (m_Ability.GetRecoverEnableState(LIToTalphysics))
                        {
                            m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, -LIToTalphysics, 0, true, m_CastPlayer, m_BySkillInst);
                        }
                        else
                        {
                            NBuffInstance.OnApplyBuff(NUtil.Localize("Bf_NotRecover"), m_Ability.gameObject, null, LIToTalphysics);
                        }
                    }
                    break;
                }

            case NBuffType.Heal: // 치유
                {
                    if (m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;
                        int LIToTalphysics = 0;
                        int LIToTalmagic = 0;
                        NVitalDealType tvVitalDealSum = NVitalDealType.None;

                        // The heal amount is the caster's skill value with a base of 0 and no
                        // target.
                        if (m_CastPlayer)
                        {
                            m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, null, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum, null, null, 0, false);
                        }

                        if (m_Ability.GetRecoverEnableState(LIToTalphysics + LIToTalmagic))
                        {
                            m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, -(LIToTalphysics + LIToTalmagic), 0, true, m_CastPlayer, m_BySkillInst);
                        }
                        else
                        {
                            NBuffInstance.OnApplyBuff(NUtil.Localize("Bf_NotRecover"), m_Ability.gameObject, m_BuffData, LIToTalphysics + LIToTalmagic);
                        }
                    }
                    break;
                }

            case NBuffType.GofOfSavior: // 구세주의 신
                {
                    // Same heal as Heal, but only while active, and the act effect spawns on each
                    // healing tick even when the heal is refused.
                    if (m_BuffActivate && m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;
                        int LIToTalphysics = 0;
                        int LIToTalmagic = 0;
                        NVitalDealType tvVitalDealSum = NVitalDealType.None;

                        if (m_CastPlayer)
                        {
                            m_CastPlayer.GetTotalSkillDamage(m_BySkillInst, null, out LIToTalphysics, out LIToTalmagic, out tvVitalDealSum, null, null, 0, false);
                        }

                        if (m_Ability.GetRecoverEnableState(LIToTalphysics + LIToTalmagic))
                        {
                            m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, -(LIToTalphysics + LIToTalmagic), 0, true, m_CastPlayer, m_BySkillInst);
                        }
                        else
                        {
                            NBuffInstance.OnApplyBuff(NUtil.Localize("Bf_NotRecover"), m_Ability.gameObject, m_BuffData, LIToTalphysics + LIToTalmagic);
                        }
                        SpawnBuffEffect((int)m_BuffData.m_BuffTypeData.m_ActBuffPath, m_Ability.gameObject, true);
                    }
                    break;
                }
            case NBuffType.Outrage: // 격분
                {
                    // Uses m_ProcTime rather than m_ProcTimeSec. Each time it reaches 60, it is
                    // reset and another instance of this buff data is added to the holder.
                    if (m_ProcTime >= 60)
                    {
                        m_ProcTime = 0;
                        m_Ability.AddBuffInstance(m_CastPlayer, null, m_BuffData, m_BySkillInst, m_ByItemInst, Vector3.zero);
                    }
                    break;
                }
            case NBuffType.IS_HpConShield: // 조건부 체력 보호막
                {
                    if (m_BuffActivate == false && m_ProcTimeSec >= GetBuffCool())
                    {
                        // Before activation and after the cooldown, fires when Hp over max life is
                        // at or below GetBuffCondition() percent. Example: 300 of 1000 against
                        // condition 30 gives 0.3 <= 0.3, so the shield instance is added. Float
                        // division means a max of 0 yields Infinity or NaN, which fails the test.
                        float tvHpPer = (float)m_Ability.Hp / (float)m_Ability.GetTotalLifeMax(null);
                        if (tvHpPer <= GetBuffCondition() * 0.01f)
                        {
                            m_ProcTimeSec = 0f;
                            m_Ability.AddBuffInstance(m_CastPlayer, null, m_BuffData, m_BySkillInst, m_ByItemInst, Vector3.zero, true);
                        }
                    }
                    break;
                }
            case NBuffType.Devil_Blessing: // 악마 버프 : 축복
                {
                    if (m_BuffActivate == false)
                    {
                        // There is no timer gate here. While inactive, the owning skill's
                        // permission and the HP threshold decide, and a pass adds an instance and
                        // calls OnSkill for the skill.
                        if(m_Ability.m_Player != null && m_Ability.m_Player.m_Ai != null && m_Ability.m_Player.m_Ai.SkillPermission(m_BySkillInst.m_SkillData) != NSkillPermission.SkillPermission_Cool)
                        {
                            float tvHpPer = (float)m_Ability.Hp / (float)m_Ability.GetTotalLifeMax(null);
                            if (tvHpPer <= GetBuffCondition() * 0.01f)
                            {
                                m_Ability.AddBuffInstance(m_CastPlayer, null, m_BuffData, m_BySkillInst, m_ByItemInst, Vector3.zero, true);
                                if (m_BySkillInst != null && m_BySkillInst.m_SkillData != null)
                                {
                                    m_Ability.m_Player.m_SkillInven.OnSkill(m_BySkillInst.m_SkillData);
                                }
                            }
                        }
                    }
                    break;
                }
            case NBuffType.Devil_Curse: // 악마 버프 : 저주
                {
                    // Once per unit of m_ProcTime (not m_ProcTimeSec) before activation, spreads
                    // this buff to players on the side opposing the caster within GetBuffValue()
                    // of the caster.
                    if (m_BuffActivate == false && m_ProcTime >= 1f)
                    {
                        m_ProcTime = 0f;
                        NTeamFlag tvSearchTeamFlag = m_CastPlayer.GetTeamFlag();
                        NCardManager tvCardManager = null;

                        switch (tvSearchTeamFlag)
                        {
                            case NTeamFlag.Enemy: tvCardManager = NDeckManager.sm_Instance; break;
                            case NTeamFlag.User: tvCardManager = NEnemyManager.sm_Instance; break;
                        }

                        if (tvCardManager != null)
                        {
                            List<NPlayer> tvSearchResult = new List<NPlayer>();
                            tvCardManager.SearchPlayer(false, false, m_CastPlayer.transform.position, GetBuffValue(), tvSearchResult);

                            if (tvSearchResult.Count > 0)
                            {
                                for (int i = 0; i < tvSearchResult.Count; ++i)
                                {
                                    NPlayer tvPlayer = tvSearchResult[i];

                                    if (tvPlayer == null || tvPlayer.m_Ability == null)
                                        continue;

                                    // 디버프 being 판정
                                    if (tvPlayer.m_Ability.GetDeBuffEnableState(m_CastPlayer, true, m_BuffData, m_BySkillInst) == false)
                                        continue;

                                    // Each candidate must accept the debuff, and the new instance
                                    // names the candidate as its target.
                                    tvPlayer.m_Ability.AddBuffInstance(m_CastPlayer, tvPlayer, m_BuffData, m_BySkillInst, m_ByItemInst, Vector3.zero, true);
                                }
                            }
                        }
                    }
                    break;
                }
            case NBuffType.KnotsOfFate: // 운명의 점괘
                {
                    // While active, clearable buffs on the holder are removed with a debuff popup.
                    if (m_BuffActivate == true && m_Ability.ExistClearBuff())
                    {
                        m_Ability.ClearFlagBuffInst(true);
                        NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff);
                    }
                    break;
                }
            case NBuffType.SoulAura: // 혼의 오오라
            case NBuffType.IS_Pure:
            case NBuffType.IH_SkillPureRange:
                {

                    // While active, clearable buffs are removed. The act effect is spawned once,
                    // and the popup carries the item name prefix.
                    if (m_BuffActivate && m_Ability.ExistClearBuff())
                    {
                        m_Ability.ClearFlagBuffInst(true);
                        if(m_ActEffect == null)
                        {
                            m_ActEffect = SpawnBuffEffect((int)m_BuffData.m_BuffTypeData.m_ActBuffPath, m_Ability.gameObject, true);
                        }
                        NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, m_ByItemInst != null ? m_ByItemInst.GetItemName() + "-" : string.Empty);
                    }

                    break;
                }
            case NBuffType.ProtectionOfSpirit: // 강신의 보호 (전방주시의 화신)
            case NBuffType.WestWind: // 서풍 (닿지 않는바람)
            case NBuffType.Matchless: // 웅비(무재)
            case NBuffType.Purification: // 정화의 빛
                {
                    // Clears clearable buffs with no activation check, spawning the act effect
                    // once.
                    if (m_Ability.ExistClearBuff())
                    {
                        m_Ability.ClearFlagBuffInst(true);
                        if (m_ActEffect == null)
                        {
                            m_ActEffect = SpawnBuffEffect((int)m_BuffData.m_BuffTypeData.m_ActBuffPath, m_Ability.gameObject, true);
                        }
                        NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff);
                    }
                    break;
                }
            case NBuffType.Devil_Purification: // 악마 버프 : 정화
                {
                    // Splits on activation. When inactive, a clearable buff triggers the owning
                    // skill if it is not cooling and adds an active instance; when active, the
                    // instance clears the buffs itself and shows the stack count.
                    bool tvExist = m_Ability.ExistClearBuff();
                    if (tvExist)
                    {
                        if (m_BuffActivate == false)
                        {
                            if (m_BySkillInst != null && m_Ability.m_Player.m_Ai.SkillPermission(m_BySkillInst.m_SkillData, true) != NSkillPermission.SkillPermission_Cool)
                            {
                                m_Ability.m_Player.m_SkillInven.OnSkill(m_BySkillInst.m_SkillData);
                                m_Ability.AddBuffInstance(m_CastPlayer, null, m_BuffData, m_BySkillInst, m_ByItemInst, Vector3.zero, true);
                            }
                        }
                        else
                        {
                            if (m_ActEffect == null)
                            {
                                m_ActEffect = SpawnBuffEffect((int)m_BuffData.m_BuffTypeData.m_ActBuffPath);
                            }
                            m_Ability.ClearFlagBuffInst(true);
                            NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, m_OverlapCount, NVitalDealType.Buff, m_ByItemInst != null ? m_ByItemInst.GetItemName() + "-" : string.Empty);
                        }

                    }
                    break;
                }
            case NBuffType.ExplosionMarker: // 폭발성 표식
            case NBuffType.WeakPointAttack: // 약점 파기 공격
                {
                    // Every GetBuffTime() seconds, both value fields are zeroed, so whatever they
                    // accumulate elsewhere is counted per window.
                    if (m_ProcTimeSec >= GetBuffTime())
                    {
                        m_ProcTimeSec = 0f;
                        m_BuffValue = 0f;
                        m_BuffValue1 = 0f;
                    }
                    break;
                }
            case NBuffType.IA_Unbeatable: // 무자비함
                {
                    // Before activation and after the cooldown, low HP (at or below
                    // GetBuffCondition() percent) adds an active instance on the holder. A max
                    // life of 0 is skipped by the guard.
                    if (m_BuffActivate == false && m_ProcTimeSec >= GetBuffCool())
                    {
                        float tvHp = m_Ability.Hp;
                        float tvMaxHp = m_Ability.GetTotalLifeMax(null);
                        if (tvMaxHp > 0)
                        {
                            float tvPer = tvHp / tvMaxHp;
                            if (tvPer <= GetBuffCondition() * 0.01f)
                            {
                                m_ProcTimeSec = 0f;
                                m_Ability.AddBuffInstance(m_CastPlayer, m_Ability.m_Player, m_BuffData, m_BySkillInst, m_ByItemInst, Vector3.zero, true);
                            }
                        }
                    }
                    break;
                }
            case NBuffType.IN_LastImmunity: // 마지막 반항
                {
                    if (m_BuffActivate == false && m_ProcTimeSec >= GetBuffCool())
                    {
                        float tvHp = m_Ability.Hp;
                        float tvMaxHp = m_Ability.GetTotalLifeMax(null);
                        if (tvMaxHp > 0)
                        {
                            float tvPer = tvHp / tvMaxHp;
                            if (tvPer <= GetBuffCondition() * 0.01f)
                            {
                                m_ProcTimeSec = 0f;
                                // The buff goes to one random enabled player on the holder's own
                                // side. Random.Range with int bounds excludes the upper bound, so
                                // any index from 0 to Count-1 can be picked, including the holder
                                // if it is enabled.
                                NCardManager tvCardManager = null;

                                if (m_Ability.m_Player.GetTeamFlag() == NTeamFlag.User)
                                {
                                    tvCardManager = NDeckManager.sm_Instance;
                                }
                                else
                                {
                                    tvCardManager = NEnemyManager.sm_Instance;
                                }

                                if (tvCardManager != null)
                                {
                                    NPlayer tvSelectPlayer = null;
                                    List<NPlayer> tvEnablePlayerList = tvCardManager.GetEnablePlayerList();
                                    if (tvEnablePlayerList != null && tvEnablePlayerList.Count > 0)
                                    {
                                        tvSelectPlayer = tvEnablePlayerList[UnityEngine.Random.Range(0, tvEnablePlayerList.Count)];
                                    }

                                    if(tvSelectPlayer != null)
                                    {
                                        tvSelectPlayer.m_Ability.AddBuffInstance(m_CastPlayer, tvSelectPlayer, m_BuffData, m_BySkillInst, m_ByItemInst, Vector3.zero, true);
                                        NBuffInstance.OnApplyBuff(this, tvSelectPlayer.gameObject, this.m_BuffData, 0, GetDealType());
                                    }
                                }
                            }
                        }
                    }
                    else if (m_BuffActivate == true && m_Ability.ExistClearBuff())
                    {
                        // After activation, the instance instead clears clearable buffs with its
                        // effect and popup.
                        m_Ability.ClearFlagBuffInst(true);
                        SpawnBuffEffect((int)m_BuffData.m_BuffTypeData.m_ActBuffPath);
                        NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, 0, GetDealType());
                    }
                    break;
                }
            case NBuffType.IN_LastCri: // 최후의 일격
                {
                    if (m_BuffActivate == false && m_ProcTimeSec >= GetBuffCool())
                    {
                        float tvHp = m_Ability.Hp;
                        float tvMaxHp = m_Ability.GetTotalLifeMax(null);
                        if (tvMaxHp > 0)
                        {
                            float tvPer = tvHp / tvMaxHp;
                            if (tvPer <= GetBuffCondition() * 0.01f)
                            {
                                m_ProcTimeSec = 0f;
                                // Shows the popup first, then adds an active instance on the
                                // holder.
                                NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, 0, GetDealType());
                                m_Ability.AddBuffInstance(m_CastPlayer, m_Ability.m_Player, m_BuffData, m_BySkillInst, m_ByItemInst, Vector3.zero, true);
                            }
                        }
                    }
                    break;
                }
            case NBuffType.IN_LastManaShield: // 마정벽
                {
                    if (m_BuffActivate == false && m_ProcTimeSec >= GetBuffCool())
                    {
                        float tvHp = m_Ability.Hp;
                        float tvMaxHp = m_Ability.GetTotalLifeMax(null);
                        if (tvMaxHp > 0)
                        {
                            float tvPer = tvHp / tvMaxHp;
                            if (tvPer <= GetBuffCondition() * 0.01f)
                            {
                                m_ProcTimeSec = 0f;
                                NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, 0, GetDealType());
                                m_Ability.AddBuffInstance(m_CastPlayer, m_Ability.m_Player, m_BuffData, m_BySkillInst, m_ByItemInst, Vector3.zero, true);
                            }
                        }
                    }
                    break;
                }
            case NBuffType.IN_SurvivalWill: // 생존의지
                {
                    if (m_BuffActivate == false && m_ProcTimeSec >= GetBuffCool())
                    {
                        float tvHp = m_Ability.Hp;
                        float tvMaxHp = m_Ability.GetTotalLifeMax(null);
                        if (tvMaxHp > 0)
                        {
                            float tvPer = tvHp / tvMaxHp;
                            if (tvPer <= GetBuffCondition() * 0.01f)
                            {
                                m_ProcTimeSec = 0f;
                                NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, 0, GetDealType());
                                m_Ability.AddBuffInstance(m_CastPlayer, m_Ability.m_Player, m_BuffData, m_BySkillInst, m_ByItemInst, Vector3.zero, true);
                            }
                        }
                    }
                    else if (m_BuffActivate == true && m_ProcTimeSec >= 1.0f)
                    {
                        m_ProcTimeSec = 0f;

                        // After activation, heals max life times GetBuffPersent() percent,
                        // truncated, in the magic slot each second.
                        int tvRecoverAmount = (int)(m_Ability.GetTotalLifeMax(null) * GetBuffPersent() * 0.01f);

                        if (m_Ability.GetRecoverEnableState(tvRecoverAmount))
                        {
                            m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, 0, -tvRecoverAmount, true, m_CastPlayer, m_BySkillInst);
                        }
                        else
                        {
                            NBuffInstance.OnApplyBuff(NUtil.Localize("Bf_NotRecover"), m_Ability.gameObject, m_BuffData, tvRecoverAmount);
                        }
                    }
                    break;
                }
            case NBuffType.StrongWill:// 강한 의지
            case NBuffType.Devil_Regeneration: // 악마 버프 : 부활
                {
                    if (m_BuffActivate == false)
                    {
                        float tvHp = m_Ability.Hp;
                        float tvMaxHp = m_Ability.GetTotalLifeMax(null);
                        // All conditions must hold: a positive max life, HP at or below the
                        // condition percent, the holder enabled, and a permission of exactly
                        // SkillPermission_Success. A state that is merely not cooling is not
                        // enough.
                        if (tvMaxHp > 0 && tvHp / tvMaxHp <= GetBuffCondition() * 0.01f && m_Ability.m_Player.m_PlayerState == NPlayerState.Enable && m_Ability.m_Player.m_Ai.SkillPermission(m_BySkillInst.m_SkillData) == NSkillPermission.SkillPermission_Success)
                        {
                            if (m_BuffData.m_BuffTypeData.m_BuffType == NBuffType.Devil_Regeneration)
                            {
                                NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, 0, GetDealType(), m_ByItemInst != null ? m_ByItemInst.GetItemName() + "-" : string.Empty);
                            }
                            else
                            {
                                NBuffInstance.OnApplyBuff(this, m_Ability.gameObject, this.m_BuffData, 0, GetDealType());
                            }
                            // The AI starts the owning skill at the holder's current position and
                            // rotation, the inventory records the use, and an active instance is
                            // added.
                            m_Ability.m_Player.m_Ai.SetAiState_Skill(m_BySkillInst.m_SkillData, null, false, m_Ability.m_Player.transform.position, m_Ability.m_Player.transform.rotation);
                            m_Ability.m_Player.m_SkillInven.OnSkill(m_BySkillInst.m_SkillData);
                            m_Ability.AddBuffInstance(m_CastPlayer, m_Ability.m_Player, m_BuffData, m_BySkillInst, m_ByItemInst, Vector3.zero, true);
                        }
                    }
                    break;
                }
            case NBuffType.Nightmare: // 악몽
                {
                    // After 5 seconds the check runs every tick until it succeeds. The timer
                    // resets only when the caster is found within GetBuffValue() of the holder,
                    // among players on the side opposing the holder.
                    if(m_ProcTimeSec >= 5f)
                    {
                        NCardManager tvSearchCardManager = null;
                        if (m_Ability.m_Player.GetTeamFlag() == NTeamFlag.User)
                        {
                            tvSearchCardManager = NEnemyManager.sm_Instance;
                        }
                        else
                        {
                            tvSearchCardManager = NDeckManager.sm_Instance;
                        }

                        if(tvSearchCardManager)
                        {
                            List<NPlayer> tvFindResult = new List<NPlayer>();
                            tvSearchCardManager.SearchPlayer(false, false, m_Ability.transform.position, GetBuffValue(), tvFindResult);

                            if (tvFindResult.Count > 0 && tvFindResult.Find((NPlayer s) => { return s == m_CastPlayer; }) != null)
                            {
                                m_ProcTimeSec = 0f;

                                // 버프 설치(우울)
                                NBuffData tvNightmareBuff = NDataManager.sm_Instance.FindBuffData(31005);

                                // The buff with id 31005 is looked up. It is added to the holder,
                                // placed at the holder's position, only if it is found and the
                                // holder accepts the debuff.
                                if (tvNightmareBuff != null)
                                {
                                    if (m_Ability.GetDeBuffEnableState(m_CastPlayer, false, tvNightmareBuff, m_BySkillInst))
                                    {
                                        m_Ability.AddBuffInstance(m_CastPlayer, m_Ability.m_Player, tvNightmareBuff, m_BySkillInst, m_ByItemInst, m_Ability.transform.position);
                                    }
                                }
                                // 버프 설치(우울) end
                            }
                        }
                    }
                    break;
                }
        }
    }
    #endregion
}
