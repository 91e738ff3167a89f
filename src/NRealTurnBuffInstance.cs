using UnityEngine;

public partial class NRealTurnBuffInstance : NBuffInstance 
{
    /// <summary>
    /// Coroutine handle, null until a timer routine is started.
    /// </summary>
    protected UnityEngine.Coroutine m_Coroutine = null;
    protected NBuffLine m_BuffLine = null;

    public NRealTurnBuffInstance()
    {
        
    }

    /// <summary>
    /// Read-only; stays null unless a derived member assigns m_BuffLine.
    /// </summary>
    public NBuffLine BuffLine
    {
        get
        {
            return m_BuffLine;
        }
    }

    /// <summary>
    /// Hit of a projectile or explosion that a buff of fromBuffType spawned with reAct set, owned by
    /// castPlayer. buffParam is the amount it carries: a unit of the owner's team is healed by it,
    /// unless the hit reaches both teams, and any other unit takes it as damage. When the buff has
    /// an active span, its active stage is then added to the hit unit.
    /// </summary>
    public static void OnReActBuff(NPlayer castPlayer, NPlayer onHitPlayer, NSkillInstance skillInst, NBuffType fromBuffType,
        float buffParam, Vector3 attackPos, NProjectile proj, NExplosion exp)
    {
        if (castPlayer == null || onHitPlayer == null || onHitPlayer.m_Ability == null)
            return;

        if (onHitPlayer.m_PlayerState != NPlayerState.Enable)
            return;

        NApplyType applyType = NApplyType.None;
        if (proj != null)
            applyType = proj.ApplyType;
        else if (exp != null)
            applyType = exp.ApplyType;

        bool heal = castPlayer.GetTeamFlag() == onHitPlayer.GetTeamFlag() && applyType != NApplyType.All;

        int value = Mathf.FloorToInt(buffParam);
        if (value > 0)
        {
            if (heal)
            {
                onHitPlayer.TakeDamage(NVitalDealType.Recover, -value, 0, true, castPlayer, skillInst);
            }
            else
            {
                NVitalDealType dealType = NVitalDealType.Buff;
                if (skillInst != null && skillInst.m_SkillData != null && skillInst.m_SkillData.GetVitalDealType() != NVitalDealType.None)
                    dealType = skillInst.m_SkillData.GetVitalDealType();

                // Shields and other hit buffs of the target may lower the amount first.
                int adDamage = 0;
                int apDamage = 0;
                onHitPlayer.m_Ability.OnBuffNotify_TryOnHitDamage(castPlayer, skillInst, 0, value, dealType, out adDamage, out apDamage, out dealType);
                if (adDamage != 0 || apDamage != 0)
                    onHitPlayer.TakeDamage(dealType, adDamage, apDamage, true, castPlayer, skillInst);
            }
        }

        NBuffData buffData = FindReActBuffData(castPlayer, skillInst, fromBuffType);
        if (buffData == null || (float)buffData.m_BuffActTime <= 0.0f)
            return;

        if (onHitPlayer.m_PlayerState != NPlayerState.Enable)
            return;

        if (heal == false && onHitPlayer.m_Ability.GetDeBuffEnableState(castPlayer, true, buffData, skillInst) == false)
            return;

        onHitPlayer.m_Ability.AddBuffInstance(castPlayer, onHitPlayer, buffData, skillInst, null, attackPos, true);
    }

    /// <summary>
    /// The buff data of the reacting buff: the source skill's own or target buff of that type, or
    /// else the one the owner holds.
    /// </summary>
    static NBuffData FindReActBuffData(NPlayer castPlayer, NSkillInstance skillInst, NBuffType buffType)
    {
        if (buffType == NBuffType.None)
            return null;

        if (skillInst != null && skillInst.m_SkillData != null)
        {
            NBuffData selfBuff = skillInst.m_SkillData.m_SelfBuffData;
            if (selfBuff != null && selfBuff.m_BuffTypeData != null && selfBuff.m_BuffTypeData.m_BuffType == buffType)
                return selfBuff;

            NBuffData tarBuff = skillInst.m_SkillData.m_TarBuffData;
            if (tarBuff != null && tarBuff.m_BuffTypeData != null && tarBuff.m_BuffTypeData.m_BuffType == buffType)
                return tarBuff;
        }

        if (castPlayer.m_Ability != null)
        {
            NBuffInstance buffInst = castPlayer.m_Ability.FindBuffInst(buffType, false);
            if (buffInst != null)
                return buffInst.BuffData;
        }

        return null;
    }
}
