using UnityEngine;

/// <summary>
/// The unit of the real-turn battle. It works out what a skill deals: the ability's skill damage
/// (or a forced amount), a critical roll, the attacker's damage buffs, and the target's armour
/// for AD, magic resistance for AP, or element resistance for an element. A skill aimed at the
/// caster's own side heals instead.
/// </summary>
public class NRealTurnPlayer : NPlayer
{
	public override void GetTotalSkillDamage(NSkillInstance skillInst, NPlayer tarPlayer,
	                                         out int adDamage, out int apDamage, out NVitalDealType vitalDealType,
	                                         NProjectile proj, NExplosion exp, int forceDamage = 0, bool buffCheck = true)
	{
		adDamage = 0;
		apDamage = 0;
		vitalDealType = NVitalDealType.AdDamage;

		if (skillInst == null || skillInst.m_SkillData == null || m_Ability == null)
			return;

		int damage = forceDamage;
		if (damage == 0 && CardInst != null && CardInst.CardData != null)
		{
			damage = m_Ability.GetTotalSkillDamage(CardInst.CardData.m_JobType, skillInst);
		}

		if (damage <= 0)
			return;

		// A skill for the caster's own side recovers life by the same amount.
		if (IsTeamSkill(skillInst.m_SkillData.m_ApplyType))
		{
			apDamage = -damage;
			vitalDealType = NVitalDealType.Recover;
			return;
		}

		NDamageType damageType = m_Ability.GetSkillDamageType(skillInst, tarPlayer);

		// The chance is a percentage, and so is the damage of a critical hit: 150 deals 1.5 times.
		bool critical = false;
		if (damageType != NDamageType.Static && NUtil.TestChance(m_Ability.GetTotalFatalChanceMax() * 0.01f))
		{
			damage = Mathf.FloorToInt(damage * Mathf.Max(m_Ability.GetTotalFatalDamagePersentMax() * 0.01f, 1.0f));
			critical = true;
		}

		switch (damageType)
		{
			case NDamageType.Ad:
				adDamage = damage;
				vitalDealType = NVitalDealType.AdDamage;
				break;
			case NDamageType.Ap:
				apDamage = damage;
				vitalDealType = NVitalDealType.ApDamage;
				break;
			case NDamageType.Fire:
				apDamage = damage;
				vitalDealType = NVitalDealType.FireDamage;
				break;
			case NDamageType.Water:
				apDamage = damage;
				vitalDealType = NVitalDealType.WaterDamage;
				break;
			case NDamageType.Wind:
				apDamage = damage;
				vitalDealType = NVitalDealType.WindDamage;
				break;
			case NDamageType.Earth:
				apDamage = damage;
				vitalDealType = NVitalDealType.EarthDamage;
				break;
			case NDamageType.Dark:
				apDamage = damage;
				vitalDealType = NVitalDealType.DarkDamage;
				break;
			case NDamageType.Light:
				apDamage = damage;
				vitalDealType = NVitalDealType.LightDamage;
				break;
			default:
				apDamage = damage;
				vitalDealType = NVitalDealType.Static;
				break;
		}

		if (buffCheck == true)
		{
			m_Ability.OnBuffNotify_TryDamage(tarPlayer, skillInst, adDamage, apDamage, vitalDealType, proj, exp,
			                                 out adDamage, out apDamage, out vitalDealType);
		}

		if (tarPlayer != null && tarPlayer.m_Ability != null)
		{
			adDamage = Mitigate(adDamage, GetArmor(tarPlayer.m_Ability));
			apDamage = ReduceMagic(apDamage, damageType, tarPlayer.m_Ability);
		}

		if (critical == true && (adDamage > 0 || apDamage > 0))
		{
			vitalDealType = NVitalDealType.CriticalDamage;
		}
	}

	static bool IsTeamSkill(NApplyType applyType)
	{
		switch (applyType)
		{
			case NApplyType.Team:
			case NApplyType.TeamAll:
			case NApplyType.TeamDeath:
			case NApplyType.TeamDeathAny:
			case NApplyType.TeamExcept:
			case NApplyType.Self:
				return true;
		}

		return false;
	}

	// Defence lowers damage by defence / (100 + defence): 100 armour halves it.
	static int Mitigate(int damage, float defence)
	{
		if (damage <= 0)
			return damage;

		defence = Mathf.Max(defence, 0.0f);
		return Mathf.Max(Mathf.FloorToInt(damage * 100.0f / (100.0f + defence)), 1);
	}

	// The target's armour left after the attacker's passing (a rate, then a percentage) and
	// reduction (a percentage, then a value).
	float GetArmor(NAbilityBase tarAbility)
	{
		float armor = tarAbility.GetTotalArmorMax() * m_Ability.GetTotalArmorPassMax();
		armor -= armor * m_Ability.GetTotalArmorPerPassMax() * 0.01f;
		armor -= armor * m_Ability.GetTotaldecPerArmorMax() * 0.01f;
		armor -= m_Ability.GetTotaldecArmorMax();
		return armor;
	}

	float GetResist(NAbilityBase tarAbility)
	{
		float resist = tarAbility.GetTotalResistMax() * m_Ability.GetTotalResistPassMax();
		resist -= resist * m_Ability.GetTotalPerResistPassMax() * 0.01f;
		resist -= resist * m_Ability.GetTotaldecPerResistMax() * 0.01f;
		resist -= m_Ability.GetTotaldecResistMax();
		return resist;
	}

	// AP damage meets magic resistance; an element meets its own resistance, a percentage.
	int ReduceMagic(int damage, NDamageType damageType, NAbilityBase tarAbility)
	{
		if (damage <= 0)
			return damage;

		float elementResist = 0.0f;
		switch (damageType)
		{
			case NDamageType.Ap:
				return Mitigate(damage, GetResist(tarAbility));
			case NDamageType.Fire: elementResist = tarAbility.GetTotalResistFireMax(); break;
			case NDamageType.Water: elementResist = tarAbility.GetTotalResistWaterMax(); break;
			case NDamageType.Wind: elementResist = tarAbility.GetTotalResistWindMax(); break;
			case NDamageType.Earth: elementResist = tarAbility.GetTotalResistEarthMax(); break;
			case NDamageType.Dark: elementResist = tarAbility.GetTotalResistDarkMax(); break;
			case NDamageType.Light: elementResist = tarAbility.GetTotalResistLightMax(); break;
			default:
				return damage;
		}

		return Mathf.Max(Mathf.FloorToInt(damage * (1.0f - Mathf.Clamp(elementResist, 0.0f, 100.0f) * 0.01f)), 1);
	}
}
