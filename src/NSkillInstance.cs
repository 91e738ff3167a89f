/*
 * Runtime state of one skill: its data, its level and its cooldown timer, with level and cooldown
 * held in anti-cheat obscured types. Cooling is started from outside by setting Cooling and
 * CoolTime, and Update advances it by game delta time until it expires. GetSkillCoolTime and
 * GetSkillToolTip derive the effective cooldown and the tooltip text from the skill data, the
 * level and a caller's ability stats.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class NSkillInstance
{
	public NSkillInstance() {
	}

	// just copy
	public NSkillInstance(NSkillData skillData) {	
		m_SkillData = skillData;
	}

	/// <summary>
	/// Copies data, item, level and the cooldown fields, so a cooling skill keeps its progress.
	/// </summary>
	public NSkillInstance(NSkillInstance rObject) {
		m_SkillData = rObject.m_SkillData;
		m_ItemData = rObject.m_ItemData;
		m_SkillLevel = rObject.m_SkillLevel;
		m_Cooling = rObject.m_Cooling;
		m_CoolTime = rObject.m_CoolTime;
		m_CoolProcTime = rObject.m_CoolProcTime;
	}

	public NSkillData m_SkillData;

	// from item store
	public NItemData m_ItemData;

	[HideInInspector]
	public ObscuredInt m_SkillLevel = 1; // lvels start of 1

	[HideInInspector]
	public NSKillInstType m_SkillType = NSKillInstType.Skill_Active1;	

	protected ObscuredBool m_Cooling;
	protected ObscuredFloat m_CoolTime;
	protected ObscuredFloat m_CoolProcTime;

	public bool Cooling { get { return m_Cooling; } set { m_Cooling=value; } }
	public float CoolTime { get { return m_CoolTime; } set { m_CoolTime=value; } }
	public float CoolProcTime { get { return m_CoolProcTime; } set { m_CoolProcTime=value; } }
	public bool IsPossibleLevelUp { get { return (m_SkillLevel < NConstantsCS.SkillDefine.MAX_SKILL_LEVEL); } }

	public int SkillLevel {
		get { return m_SkillLevel; }
		set {
			// Values are clamped into 1..MAX_SKILL_LEVEL, so setting 0 stores 1.
			m_SkillLevel = (byte)Mathf.Clamp(value, 1, NConstantsCS.SkillDefine.MAX_SKILL_LEVEL);
		}
	}

	public virtual void Update()
	{
		if(m_Cooling == false)
			return;

		// Progress grows on each Update while Cooling is set. Once it reaches CoolTime, both
		// timers return to 0 and cooling ends, so a CoolTime of 0 ends on the first Update.
		m_CoolProcTime += NUtil.GameDeltaTime();

		if(m_CoolProcTime >= m_CoolTime) {
			m_CoolTime = 0;
			m_CoolProcTime = 0;
			m_Cooling = false;
		}
	}

	// 쿨타임( (1 - ((전체쿨감소(스킬레벨에 따른 쿨감 + 스텟에 따른 쿨감)/100) ) )
	public float GetSkillCoolTime(NAbilityBase ability)
	{
		// Each level above 1 adds m_CoolFactor percent of reduction, and the ability's
		// GetTotalCoolingMax adds more. For example, a base of 10 s, factor 2, level 3 and ability
		// 6 give 4 + 6 = 10 percent, so 10 - 1 = 9 s. The result stays within 0..base, so a
		// reduction over 100 percent yields 0. Needs non-null m_SkillData and ability.
		float skillLvFactor = m_SkillData.m_CoolFactor * Mathf.Clamp(((int)m_SkillLevel - 1), 0, (int)m_SkillLevel);
		float totalfactor = skillLvFactor + ability.GetTotalCoolingMax(null);
		return Mathf.Clamp(m_SkillData.m_CoolTime - (m_SkillData.m_CoolTime * ((totalfactor) * 0.01f)), 0, m_SkillData.m_CoolTime);
	}

	public string GetSkillToolTip(NAbilityBase ability)
	{
		// Without skill data the tooltip is the empty string.
		string skilltip = string.Empty;

		if(m_SkillData!=null) {
			string name = m_SkillData.GetSkillName();
			string desc = m_SkillData.GetSkillDesc(ability, (int)m_SkillLevel);
			int skillLv = SkillLevel;
			float coolTime = GetSkillCoolTime(ability);
			int spendHp = (int)m_SkillData.m_SpendHp;
			int spendMp = (int)m_SkillData.m_SpendMp;
			
			string strDamageTypeLabel = NUtil.Localize("DamageType_" + m_SkillData.m_DamageType.ToString());
			string coolSpendTxt = string.Empty;

			// The cost line depends on which costs are positive: MP only, HP only, or both; with
			// neither it stays empty.
			if(m_SkillData.m_SpendMp > 0 && m_SkillData.m_SpendHp==0) {
				coolSpendTxt = string.Format(NUtil.Localize("Label_Skill_SpendMp"), ability.GetSpendMana(m_SkillData));
			}
			else if(m_SkillData.m_SpendHp > 0 && m_SkillData.m_SpendMp==0) {
				coolSpendTxt = string.Format(NUtil.Localize("Label_Skill_SpendHp"), ability.GetSpendHp(m_SkillData));
			}
			else if(m_SkillData.m_SpendHp > 0 && m_SkillData.m_SpendMp>0) {
				coolSpendTxt = string.Format(NUtil.Localize("Label_Skill_SpendHpMp"), ability.GetSpendHp(m_SkillData), ability.GetSpendMana(m_SkillData));
			}

			string skilltipFormat;

			// A cooldown of exactly 0 drops the cooldown line; otherwise the value is shown with
			// one decimal, so 9 becomes 9.0.
			if(coolTime == 0) {
				skilltipFormat = "{0} (Lv {1})\n\n{2} {3}";

				skilltip = string.Format(skilltipFormat
					,name // 스킬이름
					,SkillLevel // 스킬레벨
					,coolSpendTxt
					,"[ffffff]" + desc
					);
			}
			else {
				skilltipFormat = "{0} (Lv {1})\n{2} : [FF8200]{3:F1}{4} {5}\n\n{6}";

				skilltip = string.Format(skilltipFormat
					,name // 스킬이름
					,SkillLevel // 스킬레벨
					,"[7f7f00]" + NUtil.Localize("Label_InGame_CoolTime") // 쿨타임
					,coolTime // 쿨타임
					,NUtil.Localize("Time_Label_Second") // 쿨타임
					,coolSpendTxt
					,"[ffffff]" + desc
					);
			}
		}

		return skilltip;
	}
}
