/*
 * Ability whose buffs are NRealTurnBuffInstance objects. Skill damage is the skill's base damage
 * times a stat ratio, plus attack-power and magic-power terms whose factors grow 3% per level
 * above 1. Buff value and percent depend only on the buff data and the item's amplification.
 */
using UnityEngine;

public class NRealTurnAbility : NAbilityBase
{
	public NRealTurnAbility()
	{
		return;
	}

	protected override void Start()
	{
		base.Start();
		return;
	}

	public override void Update()
	{
		base.Update();
		return;
	}

	public override NBuffInstance CreateBuffInstance()
	{
		return new NRealTurnBuffInstance();
	}

	public override int GetTotalSkillAdDamage(int skillLevel, NSkillData skillData)
	{
		float a;
		// The factor grows by 3% of itself for each level above 1, so a factor F at level 5
		// becomes F * (1 + 0.03 * 4) = 1.12F. It is then multiplied by the max AD and floored. The
		// clamp keeps levels of 1 and below at F.
		a = (float)skillData.m_ADFactor + (float)skillData.m_ADFactor * 0.03f * (float)Mathf.Clamp(skillLevel - 1, 0, skillLevel);
		return Mathf.FloorToInt((float)this.GetTotalAdMax(null) * a);
	}

	public override int GetTotalSkillApDamage(int skillLevel, NSkillData skillData)
	{
		float a;
		// Same growth rule, applied to the AP factor and the max AP.
		a = (float)skillData.m_APFactor + (float)skillData.m_APFactor * 0.03f * (float)Mathf.Clamp(skillLevel - 1, 0, skillLevel);
		return Mathf.FloorToInt((float)this.GetTotalApMax(null) * a);
	}

	public override int GetTotalSkillDamage(NJobType jobType, NSkillInstance skillInst, NBuffInstance exceptBuffInst = null)
	{
		int skillLevel;
		float num;
		num = this.GetStatRatio(jobType);
		// For ultimate skills, each of the two buff multipliers adds its excess over 1 to the
		// ratio. For example, values 1.2 and 1.1 add 0.3.
		if (skillInst != null && this.m_Player != null && this.m_Player.m_Ai != null && this.m_Player.m_Ai.IsUltimateSkill(skillInst.m_SkillData))
		{
			float bonus;
			bonus = (this.GetBuffValue(NBuffType.IT_UltiOrder, null, 1f) - 1f) + (this.GetBuffValue(NBuffType.IR_UltimateUp, null, 1f) - 1f);
			num += bonus;
		}
		int a;
		a = 0;
		if (skillInst != null)
		{
			skillLevel = (int)skillInst.m_SkillLevel;
			// Base damage times the ratio, plus the AD and AP terms, floored once. Without a skill
			// instance the result is 0.
			a = Mathf.FloorToInt((skillInst.m_SkillData.GetDamage(skillLevel) * num) + this.GetTotalSkillAdDamage(skillLevel, skillInst.m_SkillData) + this.GetTotalSkillApDamage(skillLevel, skillInst.m_SkillData));
		}
		return a;
	}

	public override float GetTotalBuffValue(NBuffData buffData, NSkillInstance skillInst, NItemInstance itemInst, NBuffInstance exceptBuffInst = null)
	{
		float num;
		num = 1f;
		if (itemInst != null)
		{
			// Item amplification scales the raw buff value; without an item the raw value is
			// returned unchanged.
			num *= buffData.GetItemAmp(itemInst.GetRandAmp(), itemInst.GetItemEnhance(), itemInst.GetItemAmplify());
		}
		return (((float)buffData.m_BuffValue) * num);
	}

	public override float GetTotalBuffPersent(NBuffData buffData, NSkillInstance skillInst, NItemInstance itemInst, NBuffInstance exceptBuffInst = null)
	{
		float num;
		num = 1f;
		if (itemInst != null)
		{
			num *= buffData.GetItemAmp(itemInst.GetRandAmp(), itemInst.GetItemEnhance(), itemInst.GetItemAmplify());
		}
		return (((float)buffData.m_BuffPersent) * num);
	}
}
