using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One skill of the skill table: what it costs, whom it targets, how hard it hits, the animations
/// it plays and the buff, hit, projectile and explosion records it uses (kept as ids, looked up on
/// each read).
/// </summary>
[Serializable]
public class NSkillData
{
	public int m_SkillIndex;
	public string m_SkillNSID;				// 이름 NS
	public string m_SkillDesc;				// 설명 NS
	public NSkillDescType m_SkillDescType;

	public int m_Mecanim0;
	public int m_Mecanim1;
	public int m_Mecanim2;

	public float m_AttackRage;				// 적용 범위
	public bool m_CertainPos;				// 정해진 거리에서 사용
	public int m_SpendMp;
	public int m_SpendHp;
	public int m_SkillPriority;
	public NSkillType m_SkillType;

	public int m_Damage;					// 기본 피해
	public float m_ADFactor;
	public float m_APFactor;
	public NApplyType m_ApplyType;
	public NDamageType m_DamageType;
	public bool m_DamageDisable;

	public float m_CoolTime;
	public float m_CoolFactor;				// 레벨당 쿨타임 감소 %

	public NTargetingType m_TargetingType;
	public NAutoSkillFlag m_AutoSkillFlag;

	// 사용할 수 있는 카드 그룹
	public int m_CardGroup0;
	public int m_CardGroup1;
	public int m_CardGroup2;
	public int m_CardGroup3;

	public int m_IconAtlasPath;				// 스트링 테이블 인덱스
	public string m_IconSpriteName;

	public int m_SelfBuffDataId;
	public int m_TarBuffDataId;
	public int m_OnHitDataId;
	public int m_ProjectileDataId;
	public int m_ExplosionDataId;
	public int m_ExpFlashDataId;
	public int m_ExpReFlashDataId;

	/// <summary>
	/// The mecanims that are set, in table order; "5,6" gives { 5, 6 }.
	/// </summary>
	public int[] m_MecanimList
	{
		get
		{
			List<int> list = new List<int>();
			if (m_Mecanim0 != 0) list.Add(m_Mecanim0);
			if (m_Mecanim1 != 0) list.Add(m_Mecanim1);
			if (m_Mecanim2 != 0) list.Add(m_Mecanim2);
			return list.ToArray();
		}
	}

	public NBuffData m_SelfBuffData
	{
		get { return m_SelfBuffDataId > 0 ? NDataManager.sm_Instance.FindBuffData(m_SelfBuffDataId) : null; }
	}

	public NBuffData m_TarBuffData
	{
		get { return m_TarBuffDataId > 0 ? NDataManager.sm_Instance.FindBuffData(m_TarBuffDataId) : null; }
	}

	public NOnHitData m_OnHitData
	{
		get { return m_OnHitDataId > 0 ? NDataManager.sm_Instance.FindOnHitData(m_OnHitDataId) : null; }
	}

	public NProjectileData m_ProjectileData
	{
		get { return m_ProjectileDataId > 0 ? NDataManager.sm_Instance.FindProjectileData(m_ProjectileDataId) : null; }
	}

	public NExplosionData m_ExplosionData
	{
		get { return m_ExplosionDataId > 0 ? NDataManager.sm_Instance.FindExplosionData(m_ExplosionDataId) : null; }
	}

	// 섬광 폭발
	public NExplosionData m_ExpFlashData
	{
		get { return m_ExpFlashDataId > 0 ? NDataManager.sm_Instance.FindExplosionData(m_ExpFlashDataId) : null; }
	}

	// 반사 섬광 폭발
	public NExplosionData m_ExpReFlashData
	{
		get { return m_ExpReFlashDataId > 0 ? NDataManager.sm_Instance.FindExplosionData(m_ExpReFlashDataId) : null; }
	}

	/// <summary>
	/// Unknown text is logged and gives None, so one bad row does not stop loading.
	/// </summary>
	public NApplyType StrToApplyType(string str)
	{
		try
		{
			return (NApplyType)Enum.Parse(typeof(NApplyType), str.Trim());
		}
		catch (Exception)
		{
			Debug.LogErrorFormat("StrToApplyType Error, Can not find {0}", str);
			return NApplyType.None;
		}
	}

	public NDamageType StrToDamageAttribute(string str)
	{
		try
		{
			return (NDamageType)Enum.Parse(typeof(NDamageType), str.Trim());
		}
		catch (Exception)
		{
			Debug.LogErrorFormat("StrToDamageAttribute Error, Can not find {0}", str);
			return NDamageType.None;
		}
	}

	public NTargetingType StrToTargetingType(string str)
	{
		try
		{
			return (NTargetingType)Enum.Parse(typeof(NTargetingType), str.Trim());
		}
		catch (Exception)
		{
			Debug.LogErrorFormat("StrToTargetingType Error, Can not find {0}", str);
			return NTargetingType.None;
		}
	}

	/// <summary>
	/// The mecanim at that place of m_MecanimList, 0 (no skill animation) when there is none.
	/// </summary>
	public int GetMecanim(int index = 0)
	{
		int[] mecanimList = m_MecanimList;
		if (index < 0 || index >= mecanimList.Length)
			return 0;

		return mecanimList[index];
	}

	/// <summary>
	/// The distance within which the skill reaches its targets.
	/// </summary>
	public float GetApplySkillRage()
	{
		return m_AttackRage;
	}

	/// <summary>
	/// Base damage grows 3% per level above 1, like the AD and AP parts; e.g. 100 at level 5 gives
	/// 112.
	/// </summary>
	public float GetDamage(int skillLevel)
	{
		return (float)m_Damage + (float)m_Damage * 0.03f * (float)Mathf.Clamp(skillLevel - 1, 0, skillLevel);
	}

	public NVitalDealType GetVitalDealType()
	{
		switch (m_DamageType)
		{
			case NDamageType.Ad: return NVitalDealType.AdDamage;
			case NDamageType.Ap: return NVitalDealType.ApDamage;
			case NDamageType.Fire: return NVitalDealType.FireDamage;
			case NDamageType.Water: return NVitalDealType.WaterDamage;
			case NDamageType.Wind: return NVitalDealType.WindDamage;
			case NDamageType.Earth: return NVitalDealType.EarthDamage;
			case NDamageType.Dark: return NVitalDealType.DarkDamage;
			case NDamageType.Light: return NVitalDealType.LightDamage;
			case NDamageType.Super: return NVitalDealType.SuperDamage;
			case NDamageType.Static: return NVitalDealType.Static;
		}
		return NVitalDealType.None;
	}

	/// <summary>
	/// Falls back to the raw key when localization gives nothing.
	/// </summary>
	public string GetSkillName()
	{
		string name = NUtil.Localize(m_SkillNSID);
		return string.IsNullOrEmpty(name) ? m_SkillNSID : name;
	}

	public UIAtlas GetSkillAtlas()
	{
		UIAtlas atlas = null;

		GameObject atlasObject = AssetLoader.LoadAsset<GameObject>(NDataManager.sm_Instance.FindStringDataMap(m_IconAtlasPath), true, GameLoad.CachingType.Mortality_LoadStep);
		if (atlasObject != null)
		{
			atlas = atlasObject.GetComponent<UIAtlas>();
		}

		return atlas;
	}

	public string GetSkillSpriteName()
	{
		return m_IconSpriteName;
	}

	/// <summary>
	/// Skill stones spent to raise a normal skill to this level; level 1 is free. Extraction gives
	/// back the sum over the levels reached.
	/// </summary>
	public static int GetSkillStoneCost(int skillLevel)
	{
		return Mathf.Max(skillLevel - 1, 0) * NConstantsCS.SkillDefine.NORMAL_SKILL_ENHANCE_STONE_FACTOR;
	}

	public static int GetUltimateSkillStoneCost(int skillLevel)
	{
		return Mathf.Max(skillLevel - 1, 0) * NConstantsCS.SkillDefine.ULTIMATE_SKILL_ENHANCE_STONE_FACTOR;
	}

	/// <summary>
	/// Fills the placeholders {0}, {1}, ... of the localized m_SkillDesc in the order m_SkillDescType
	/// names them. Def is the base damage, Ad and Ap the parts from the caster's AD and AP (shown as
	/// a percent of the stat when no ability is given), DAP the three summed, Att the range, SBuf and
	/// TBuf the self and target buff texts, SSec and TSec their durations, SM and TM their caps, Sec
	/// and Per the duration and percent of the target buff. None shows the text as it is.
	/// </summary>
	public string GetSkillDesc(NAbilityBase ability, int skillLevel)
	{
		string desc = NUtil.Localize(m_SkillDesc);
		if (string.IsNullOrEmpty(desc))
			desc = m_SkillDesc;

		if (string.IsNullOrEmpty(desc) || m_SkillDescType == NSkillDescType.None)
			return desc;

		int roundDigit = 3;
		float levelGrowth = 1.0f + 0.03f * Mathf.Clamp(skillLevel - 1, 0, skillLevel);

		float damage = GetDamage(skillLevel);
		string strDef = Mathf.FloorToInt(damage).ToString();

		string strAd;
		string strAp;
		string strDAP;
		if (ability != null)
		{
			int ad = ability.GetTotalSkillAdDamage(skillLevel, this);
			int ap = ability.GetTotalSkillApDamage(skillLevel, this);
			strAd = ad.ToString();
			strAp = ap.ToString();
			strDAP = (Mathf.FloorToInt(damage) + ad + ap).ToString();
		}
		else
		{
			strAd = NUtil.RoundToStr(m_ADFactor * levelGrowth * 100.0f, roundDigit) + "%";
			strAp = NUtil.RoundToStr(m_APFactor * levelGrowth * 100.0f, roundDigit) + "%";
			strDAP = string.Format("{0} + {1} + {2}", strDef, strAd, strAp);
		}

		string strAtt = NUtil.RoundToStr(m_AttackRage, roundDigit);

		// A buff without its type record has no text or values to show.
		NBuffData selfBuff = m_SelfBuffData;
		if (selfBuff != null && selfBuff.m_BuffTypeData == null)
			selfBuff = null;
		NBuffData tarBuff = m_TarBuffData;
		if (tarBuff != null && tarBuff.m_BuffTypeData == null)
			tarBuff = null;

		string strSBuf = selfBuff != null ? selfBuff.GetBuffTypeDesc(1.0f, 0, 0, skillLevel) : string.Empty;
		string strTBuf = tarBuff != null ? tarBuff.GetBuffTypeDesc(1.0f, 0, 0, skillLevel) : string.Empty;
		string strSSec = selfBuff != null ? NUtil.RoundToStr(selfBuff.GetBuffTime(1.0f, 0, 0, skillLevel), roundDigit) : "0";
		string strTSec = tarBuff != null ? NUtil.RoundToStr(tarBuff.GetBuffTime(1.0f, 0, 0, skillLevel), roundDigit) : "0";
		string strSM = selfBuff != null ? NUtil.RoundToStr(selfBuff.GetBuffMax(1.0f, 0, 0, skillLevel), roundDigit) : "0";
		string strTM = tarBuff != null ? NUtil.RoundToStr(tarBuff.GetBuffMax(1.0f, 0, 0, skillLevel), roundDigit) : "0";
		string strSec = strTSec;
		string strPer = tarBuff != null ? NUtil.RoundToStr(tarBuff.GetBuffPersent(1.0f, 0, 0, skillLevel), roundDigit) : "0";

		switch (m_SkillDescType)
		{
			case NSkillDescType.DAP:						return string.Format(desc, strDAP);
			case NSkillDescType.DAP_TBuf:					return string.Format(desc, strDAP, strTBuf);
			case NSkillDescType.DAP_SBuf:					return string.Format(desc, strDAP, strSBuf);
			case NSkillDescType.Def_Ad:						return string.Format(desc, strDef, strAd);
			case NSkillDescType.Def_Ap:						return string.Format(desc, strDef, strAp);
			case NSkillDescType.Def_Ad_Ap:					return string.Format(desc, strDef, strAd, strAp);
			case NSkillDescType.Def_Ad_Ap_SBuf:				return string.Format(desc, strDef, strAd, strAp, strSBuf);
			case NSkillDescType.Def_Ad_Ap_TBuf:				return string.Format(desc, strDef, strAd, strAp, strTBuf);
			case NSkillDescType.Def_Ad_Ap_Att:				return string.Format(desc, strDef, strAd, strAp, strAtt);
			case NSkillDescType.Def_Ad_Ap_Att_SBuf:			return string.Format(desc, strDef, strAd, strAp, strAtt, strSBuf);
			case NSkillDescType.Def_Ad_Ap_Att_TBuf:			return string.Format(desc, strDef, strAd, strAp, strAtt, strTBuf);
			case NSkillDescType.Def_Ad_Ap_Att_SSec_SBuf:	return string.Format(desc, strDef, strAd, strAp, strAtt, strSSec, strSBuf);
			case NSkillDescType.Def_Ad_Ap_Att_TSec_TBuf:	return string.Format(desc, strDef, strAd, strAp, strAtt, strTSec, strTBuf);
			case NSkillDescType.Def_Ad_Ap_Sec_Per:			return string.Format(desc, strDef, strAd, strAp, strSec, strPer);
			case NSkillDescType.Def_Ad_Ap_Att_SBuf_TBuf:	return string.Format(desc, strDef, strAd, strAp, strAtt, strSBuf, strTBuf);
			case NSkillDescType.Def_Ad_SM_SSec_Att:			return string.Format(desc, strDef, strAd, strSM, strSSec, strAtt);
			case NSkillDescType.Def_Ad_TM_TSec_Att:			return string.Format(desc, strDef, strAd, strTM, strTSec, strAtt);
			case NSkillDescType.Def_Ap_SM_SSec_Att:			return string.Format(desc, strDef, strAp, strSM, strSSec, strAtt);
			case NSkillDescType.Def_Ap_TM_TSec_Att:			return string.Format(desc, strDef, strAp, strTM, strTSec, strAtt);
			case NSkillDescType.Def_Ad_Ap_SM_SSec_Att:		return string.Format(desc, strDef, strAd, strAp, strSM, strSSec, strAtt);
			case NSkillDescType.Def_Ad_Ap_TM_TSec_Att:		return string.Format(desc, strDef, strAd, strAp, strTM, strTSec, strAtt);
			case NSkillDescType.Def_Ap_SBuf:				return string.Format(desc, strDef, strAp, strSBuf);
			case NSkillDescType.Def_Ap_TBuf:				return string.Format(desc, strDef, strAp, strTBuf);
			case NSkillDescType.Def_Ap_SM_SBuf:				return string.Format(desc, strDef, strAp, strSM, strSBuf);
			case NSkillDescType.Def_Ap_TM_TBuf:				return string.Format(desc, strDef, strAp, strTM, strTBuf);
			case NSkillDescType.SBuf:						return string.Format(desc, strSBuf);
			case NSkillDescType.TBuf:						return string.Format(desc, strTBuf);
			case NSkillDescType.SBuf_TBuf:					return string.Format(desc, strSBuf, strTBuf);
			case NSkillDescType.SSec:						return string.Format(desc, strSSec);
			case NSkillDescType.TSec:						return string.Format(desc, strTSec);
			case NSkillDescType.SSec_Def:					return string.Format(desc, strSSec, strDef);
			case NSkillDescType.TSec_Def:					return string.Format(desc, strTSec, strDef);
			case NSkillDescType.SSec_SBuff:					return string.Format(desc, strSSec, strSBuf);
		}

		return desc;
	}
}
