/*
 * Serializable set of plain float factors, keyed by m_FactorIndex, for health, mana, regeneration,
 * armor, resist, AD, AP and the four base attributes; none of them use obscured types.
 */
using UnityEngine;
using System;
using LitJson;

using CodeStage.AntiCheat.ObscuredTypes;

#region NCardFactorData

[System.Serializable]
public class NCardFactorData
{
	public int m_FactorIndex;
	public float m_FactorHP;
	public float m_FactorMana;
	public float m_FactorHpRegen;
	public float m_FactorManaRegen;
	public float m_FactorArmor;
	public float m_FactorResist;
	public float m_FactorAD;
	public float m_FactorAP;
	public float m_FactorStrength;		// 근력
	public float m_FactorAgility;		// 민첩
	public float m_FactorIntelligence;	// 지능
	public float m_FactorStamina;		// 체력
}

#endregion
