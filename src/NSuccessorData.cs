/*
 * Plain serializable record of a successor's index, designation, model path and passive skill.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class NSuccessorData
{
   public int m_SuccessorIndex;
   public string m_DesignationNs;
   public int m_ModelPath;
   public int m_PassiveSkill;
}
