/*
 * Serializable set of starting stats keyed by m_AbilityIndex: the four base attributes, health and
 * mana with their regeneration, armor, attack timing, fatal values, AD, AP, resist and speed.
 * Every field is an Anti-Cheat obscured type, which keeps the number encoded in memory and
 * converts implicitly to int or float.
 */
using UnityEngine;

using System.Xml.Serialization;			// C# 문서형(xml) 조작

using CodeStage.AntiCheat.ObscuredTypes;

#region NAbilityData

[System.Serializable]
public class NAbilityData
{
	public ObscuredInt m_AbilityIndex;
	public ObscuredInt m_InitStrength;		// 근력
	public ObscuredInt m_InitAgility;		// 민첩
	public ObscuredInt m_InitIntelligence;	// 지능
	public ObscuredInt m_InitStamina;		// 체력
	public ObscuredInt m_InitHP;
	public ObscuredInt m_InitMana;
	public ObscuredFloat m_InitHpRegen;
	public ObscuredFloat m_InitManaRegen;
	public ObscuredInt m_InitArmor;
	public ObscuredFloat m_InitAttackSec;
	public ObscuredFloat m_InitFatalChance;
	public ObscuredFloat m_InitFatalDamagePersent;
	public ObscuredInt m_InitAD;
	public ObscuredInt m_InitAP;
	public ObscuredInt m_InitResist;
	public ObscuredFloat m_InitSpeed;
}

#endregion
