/*
 * Holds one serializable buff record and turns it into scaled numbers and a localized description
 * text. Its base fields are kept in obscured int and float types and are cast to plain int or
 * float on every read. Type-level data such as cooldown, max value, overlap count and per-level
 * factors is fetched by id from NDataManager each time m_BuffTypeData is read. The Get...(randAmp,
 * Enhance, amplification, skillLevel) methods combine a base value with GetItemAmp and a per-level
 * term. GetBuffTypeDesc computes all of these once and passes the ones its description type names
 * into a localized format string.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class NBuffData
{
    public ObscuredInt m_BuffIndex;
    /// <summary>
    /// Id handed to NDataManager.FindBuffTypeData by m_BuffTypeData; the type data itself is not
    /// stored here, so changing this id changes every type-level lookup below.
    /// </summary>
    public ObscuredInt m_BuffTypeDataId;
    /// <summary>
    /// Base amount that GetBuffValue scales as base + base * item amp + base * skill amp; the
    /// percent, time and act time fields follow the same additive pattern.
    /// </summary>
    public ObscuredFloat m_BuffValue;
    /// <summary>
    /// Base percent, whose level term comes from m_LevelPer rather than m_LevelFactor.
    /// </summary>
    public ObscuredFloat m_BuffPersent;
    /// <summary>
    /// Base duration; this field and m_BuffActTime both take their level term from the type data's
    /// m_LevelTime.
    /// </summary>
    public ObscuredFloat m_BuffTime;
    public ObscuredFloat m_BuffActTime;
    /// <summary>
    /// Goes into descriptions as a raw float, never scaled and never passed through
    /// NUtil.RoundToStr, unlike the other base fields.
    /// </summary>
    public ObscuredFloat m_BuffCondition;

    public NBuffTypeData m_BuffTypeData
    {
        get
        {
            // Repeats the lookup on every access with no caching, so methods that test it for null
            // and then read it do two lookups; the methods below treat a null result as missing
            // type data.
            return NDataManager.sm_Instance.FindBuffTypeData((int)m_BuffTypeDataId);
        }
    }

    /// <summary>
    /// These three accessors return a neutral default (0, 0 or NBuffType.None) instead of
    /// dereferencing when the type data does not resolve.
    /// </summary>
    public int GetBuffTypeIndex()
    {
        if(m_BuffTypeData != null)
            return (int)m_BuffTypeData.m_BuffTypeIndex;
        return 0;
    }

    public int GetOverlapCount()
    {
        if(m_BuffTypeData != null)
            return (int)m_BuffTypeData.m_BuffOverlapCount;
        return 0;
    }

    public NBuffType GetBuffType()
    {
        if(m_BuffTypeData != null)
            return m_BuffTypeData.m_BuffType;
        return NBuffType.None;
    }

    /// <summary>
    /// Item multiplier that starts at 1, subtracts randAmp and adds 0.03 per Enhance and 0.05 per
    /// amplification; for example randAmp 0.2, Enhance 2, amplification 1 gives 1 - 0.2 + 0.06 +
    /// 0.05 = 0.91. It reads no fields, so it works even without type data.
    /// </summary>
    public float GetItemAmp(float randAmp, int Enhance, int amplification)
    {
        return 1f - randAmp + 0.03f * Enhance + 0.05f * amplification;
    }

    /// <summary>
    /// Levels above the first count as steps: Mathf.Clamp raises skillLevel - 1 to at least 0, so
    /// levels 0 and 1 give 0 steps and level 3 gives 2. With an m_LevelFactor of 0.1 that gives
    /// 0.2. The type data is dereferenced without a null check, so it must resolve before this is
    /// called.
    /// </summary>
    public float GetSkillAmp(int skillLevel)
    {
        return Mathf.Clamp((skillLevel - 1), 0, skillLevel) * (float)m_BuffTypeData.m_LevelFactor;
    }
    /// <summary>
    /// Same step count as GetSkillAmp scaled by m_LevelTime; GetBuffTime and GetBuffActTime both
    /// use it.
    /// </summary>
    public float GetSkillTimeAmp(int skillLevel)
    {
        return Mathf.Clamp((skillLevel - 1), 0, skillLevel) * (float)m_BuffTypeData.m_LevelTime;
    }

    /// <summary>
    /// Same step count scaled by m_LevelPer, used by GetBuffPersent.
    /// </summary>
    public float GetSkillPerAmp(int skillLevel)
    {
        return Mathf.Clamp((skillLevel - 1), 0, skillLevel) * (float)m_BuffTypeData.m_LevelPer;
    }

    /// <summary>
    /// The item and skill terms are each added as a fraction of the base rather than multiplied
    /// together: base 10, item amp 0.91 and time amp 0.2 give 10 + 9.1 + 2 = 21.1. A zero base
    /// yields zero whatever the other inputs are.
    /// </summary>
    public float GetBuffTime(float randAmp, int Enhance, int amplification, int skillLevel)
    {
        return (float)m_BuffTime + (float)m_BuffTime*GetItemAmp(randAmp, Enhance, amplification) + (float)m_BuffTime*GetSkillTimeAmp(skillLevel);
    }

    /// <summary>
    /// Act time uses the same formula and the same level-time factor as GetBuffTime, applied to
    /// m_BuffActTime.
    /// </summary>
    public float GetBuffActTime(float randAmp, int Enhance, int amplification, int skillLevel)
    {
        return (float)m_BuffActTime + (float)m_BuffActTime*GetItemAmp(randAmp, Enhance, amplification) + (float)m_BuffActTime*GetSkillTimeAmp(skillLevel);
    }

    /// <summary>
    /// Returns the type data's cooldown as stored; no item or skill scaling is applied.
    /// </summary>
    public float GetBuffCool(float randAmp, int Enhance, int amplification, int skillLevel)
    {
        return (float)m_BuffTypeData.m_BuffCool;
    }

    /// <summary>
    /// Value scaling, for example base 10, randAmp 0.2, Enhance 2, amplification 1, skillLevel 3
    /// and m_LevelFactor 0.1: 10 + 10 * 0.91 + 10 * 0.2 = 21.1.
    /// </summary>
    public float GetBuffValue(float randAmp, int Enhance, int amplification, int skillLevel)
    {
        return (float)m_BuffValue + (float)m_BuffValue*GetItemAmp(randAmp, Enhance, amplification) + (float)m_BuffValue*GetSkillAmp(skillLevel);
    }

    /// <summary>
    /// Percent uses the same additive pattern, taking its level term from GetSkillPerAmp.
    /// </summary>
    public float GetBuffPersent(float randAmp, int Enhance, int amplification, int skillLevel)
    {
        return (float)m_BuffPersent + (float)m_BuffPersent*GetItemAmp(randAmp, Enhance, amplification) + (float)m_BuffPersent*GetSkillPerAmp(skillLevel);
    }

    /// <summary>
    /// Max depends only on the type data and skill level; the per-level increase is rounded to a
    /// whole number before it is added. For example max 10, skillLevel 3 and m_LevelMax 0.13 give
    /// 10 + Round(2.6) = 13.
    /// </summary>
    public float GetBuffMax(float randAmp, int Enhance, int amplification, int skillLevel)
    {
        return (float)m_BuffTypeData.m_BuffMaxValue + Mathf.Round((float)m_BuffTypeData.m_BuffMaxValue*(Mathf.Clamp((skillLevel - 1), 0, skillLevel) *(float)m_BuffTypeData.m_LevelMax));
    }

    /// <summary>
    /// Overlap count scales the same way from m_BuffOverlapCount and m_LevelOverlap and is returned
    /// as a float: count 2, skillLevel 3 and m_LevelOverlap 0.3 give 2 + Round(1.2) = 3.
    /// </summary>
    public float GetBuffOverlapCount(float randAmp, int Enhance, int amplification, int skillLevel)
    {
        return (int)m_BuffTypeData.m_BuffOverlapCount + Mathf.Round((int)m_BuffTypeData.m_BuffOverlapCount*(Mathf.Clamp((skillLevel - 1), 0, skillLevel) *(float)m_BuffTypeData.m_LevelOverlap));
    }

    /// <summary>
    /// Returns empty text when the type data is missing. Otherwise it computes every scaled
    /// quantity and lets m_BuffDescType choose which ones fill the localized template, and in what
    /// order.
    /// </summary>
    public string GetBuffTypeDesc(float randAmp, int Enhance, int amplification, int skillLevel, bool passive = false)
    {
        // Needed because every later step, including the skill and max helpers, dereferences the
        // type data.
        if (m_BuffTypeData == null)
            return string.Empty;

        // Every numeric string below goes through NUtil.RoundToStr with this one digit count, so
        // all rounded values in a description share the same precision.
        int roundDigit = 3;
        string buffDesc = string.Empty;
        
        // All quantities are computed up front, even when the chosen format uses only one or two
        // of them.
        float v = GetBuffValue(randAmp, Enhance, amplification, skillLevel);
        string strVal = NUtil.RoundToStr(v, roundDigit);

        float t = GetBuffTime(randAmp, Enhance, amplification, skillLevel);
        string strTime = NUtil.RoundToStr(t, roundDigit);
        
        float at = GetBuffActTime(randAmp, Enhance, amplification, skillLevel);
        string strATTime = NUtil.RoundToStr(at, roundDigit);
                
        float p = GetBuffPersent(randAmp, Enhance, amplification, skillLevel);
        string strPer = NUtil.RoundToStr(p, roundDigit);

        // Max and overlap were already rounded to whole steps above their base by Mathf.Round;
        // here they are rounded again to the shared digit count like the rest.
        float max = GetBuffMax(randAmp, Enhance, amplification, skillLevel);
        string strMax = NUtil.RoundToStr(max, roundDigit);

        // Cooldown is kept as a float in temp and passed to string.Format directly, like con, so
        // these two use default float formatting rather than RoundToStr.
        float cool = (float)m_BuffTypeData.m_BuffCool;

        float temp = cool;

        float ol = GetBuffOverlapCount(randAmp, Enhance, amplification, skillLevel);
        string strOver = NUtil.RoundToStr(ol, roundDigit);

        float con = (float)m_BuffCondition;
        
        // A None description type skips formatting entirely; any other value picks one argument
        // list below.
        if (m_BuffTypeData.m_BuffDescType != NBuffDescType.None)
      {
         ///////////////////////////////////// Buff Desc //////////////////////////////////////// 
         string strBuffTypeDesc = NUtil.Localize(m_BuffTypeData.m_BuffTypeDesc);
         
         // Each case passes its arguments in the order its name lists them (Val, Per, Time or Sec,
         // ATime, Con, Cl or Cool, Ol, Max), so the template's {0}, {1} and later slots must
         // follow that order. A placeholder index beyond the arguments given makes string.Format
         // throw FormatException. A description type with no matching case leaves buffDesc empty.
         switch(m_BuffTypeData.m_BuffDescType)
         {
         case NBuffDescType.Val:
            buffDesc = string.Format(strBuffTypeDesc, strVal);
            break;
            
         case NBuffDescType.Val_Time:
            buffDesc = string.Format(strBuffTypeDesc, strVal, strTime);
            break;
                  
         // For example, Val_Per_Con sends the rounded value to {0}, the rounded percent to {1} and
         // the raw condition float to {2}.
         case NBuffDescType.Val_Per_Con:
            buffDesc = string.Format(strBuffTypeDesc, strVal, strPer, con);
            break;
                  
         case NBuffDescType.Val_Per:
            buffDesc = string.Format(strBuffTypeDesc, strVal, strPer);
            break;
                  
         case NBuffDescType.Val_Con:
            buffDesc = string.Format(strBuffTypeDesc, strVal, con);
            break;
                  
         case NBuffDescType.Val_Ol:
            buffDesc = string.Format(strBuffTypeDesc, strVal, strOver);
            break;    

         case NBuffDescType.Val_Cl:
            buffDesc = string.Format(strBuffTypeDesc, strVal, temp);
            break;

         case NBuffDescType.Val_Max:
            buffDesc = string.Format(strBuffTypeDesc, strVal, strMax);
            break; 

         case NBuffDescType.Val_Max_Con:
            buffDesc = string.Format(strBuffTypeDesc, strVal, strMax, con);
            break; 

         case NBuffDescType.Val_Per_Time:
            buffDesc = string.Format(strBuffTypeDesc, strVal, strPer, strTime);
            break; 

         case NBuffDescType.Val_Time_Per:
            buffDesc = string.Format(strBuffTypeDesc, strVal, strTime, strPer);
            break;  

         case NBuffDescType.Val_Time_Cl:
            buffDesc = string.Format(strBuffTypeDesc, strVal, strTime, temp);
            break;

         case NBuffDescType.Val_ATime:
            buffDesc = string.Format(strBuffTypeDesc, strVal, strATTime);
            break;

         case NBuffDescType.Val_ATime_Cl:
            buffDesc = string.Format(strBuffTypeDesc, strVal, strATTime, temp);
            break;

         case NBuffDescType.Val_ATime_Con:
            buffDesc = string.Format(strBuffTypeDesc, strVal, strATTime, con);
            break;

         case NBuffDescType.Val_Time_Per_ATime:
            buffDesc = string.Format(strBuffTypeDesc, strVal, strTime, strPer, strATTime);
            break;
         
         case NBuffDescType.Val_Per_ATime:
            buffDesc = string.Format(strBuffTypeDesc, strVal, strPer, strATTime);
            break;

         case NBuffDescType.Val_Per_ATime_Max:
            buffDesc = string.Format(strBuffTypeDesc, strVal, strPer, strATTime, strMax);
            break;

         case NBuffDescType.Val_Per_Max:
            buffDesc = string.Format(strBuffTypeDesc, strVal, strPer, strMax);
            break;

         case NBuffDescType.Per:
            buffDesc = string.Format(strBuffTypeDesc, strPer);
            break;
                  
         case NBuffDescType.Per_Time:
            buffDesc = string.Format(strBuffTypeDesc, strPer, strTime);
            break;
                  
         case NBuffDescType.Per_Max:
            buffDesc = string.Format(strBuffTypeDesc, strPer, strMax);
            break;
                  
         case NBuffDescType.Per_Time_Val:
            buffDesc = string.Format(strBuffTypeDesc, strPer, strTime, strVal);
            break;
         
         case NBuffDescType.Per_Cl:
            buffDesc = string.Format(strBuffTypeDesc, strPer, temp);
            break;    

         case NBuffDescType.Per_Cl_Max:
            buffDesc = string.Format(strBuffTypeDesc, strPer, temp, strMax);
            break;    
                  
         case NBuffDescType.Per_Ol:
            buffDesc = string.Format(strBuffTypeDesc, strPer, strOver);
            break;

         case NBuffDescType.Per_ATime_Con:
            buffDesc = string.Format(strBuffTypeDesc, strPer, strATTime, con);
            break;

         case NBuffDescType.Per_Con:
           buffDesc = string.Format(strBuffTypeDesc, strPer, con);
            break;   

         case NBuffDescType.Per_Max_Cl:
            buffDesc = string.Format(strBuffTypeDesc, strPer, strMax, temp);
            break; 

         case NBuffDescType.Per_ATime_Max:
            buffDesc = string.Format(strBuffTypeDesc, strPer, strATTime, strMax);
            break; 

         case NBuffDescType.Per_ATime_Cl:
            buffDesc = string.Format(strBuffTypeDesc, strPer, strATTime, temp);
            break;   

         case NBuffDescType.Per_ATime_Ol:
            buffDesc = string.Format(strBuffTypeDesc, strPer, strATTime, strOver);
            break; 

         case NBuffDescType.Per_ATime:
            buffDesc = string.Format(strBuffTypeDesc, strPer, strATTime);
            break;  
                                                          
         // Sec_Per fills its seconds slot with the rounded buff time string.
         case NBuffDescType.Sec_Per:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer);
            break;
                  
         case NBuffDescType.Time:
            buffDesc = string.Format(strBuffTypeDesc, strTime);
            break;
                  
         case NBuffDescType.Time_Cl:
            buffDesc = string.Format(strBuffTypeDesc, strTime, temp);
            break;

         case NBuffDescType.Time_ATime:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strATTime);
            break;

         case NBuffDescType.Time_ATime_Ol:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strATTime, strOver);
            break;
                  
         case NBuffDescType.Time_ATime_Cl:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strATTime, temp);
            break;

         case NBuffDescType.Time_Val:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strVal);
            break;

         case NBuffDescType.Time_Val_Per:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strVal, strPer);
            break;

         case NBuffDescType.Time_Val_Per_Con:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strVal, strPer, con);
            break;  

         case NBuffDescType.Time_Val_Cl:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strVal, temp);
            break;

         case NBuffDescType.Time_Val_Per_Ol:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strVal, strPer, strOver);
            break;

         case NBuffDescType.Time_Val_ATime_Ol:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strVal, strATTime, strOver);
            break;

         case NBuffDescType.Time_Max:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strMax);
            break;

         case NBuffDescType.Time_Max_Per:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strMax, strPer);
            break;

         case NBuffDescType.Time_Per:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer);
            break;

         case NBuffDescType.Time_Per_ATime:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, strATTime);
            break;

         case NBuffDescType.Time_Per_ATime_Max:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, strATTime, strMax);
            break;
            
         case NBuffDescType.Time_Per_ATime_Ol:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, strATTime, strOver);
            break;

         case NBuffDescType.Time_Per_ATime_Ol_Max:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, strATTime, strOver, strMax);
            break;

         case NBuffDescType.Time_Per_ATime_Ol_Con:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, strATTime, strOver, con);
            break;

         case NBuffDescType.Time_Per_ATime_Con:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, strATTime, con);
            break;

         case NBuffDescType.Time_Per_Max_ATime:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, strMax, strATTime);
            break;
                        
         case NBuffDescType.Time_Val_ATime:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strVal, strATTime);
            break;

         case NBuffDescType.Time_Val_Per_ATime:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strVal, strPer, strATTime);
            break;     

         case NBuffDescType.Time_Val_Per_Cl:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strVal, strPer, temp);
            break;

         case NBuffDescType.Time_Per_Max:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, strMax);
            break;

         case NBuffDescType.ATime_Max:
            buffDesc = string.Format(strBuffTypeDesc, strATTime, strMax);
            break;

         case NBuffDescType.ATime_Per_Max:
            buffDesc = string.Format(strBuffTypeDesc, strATTime, strPer, strMax);
            break;

         case NBuffDescType.Time_Per_Val_Max:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, strVal, strMax);
            break;

         case NBuffDescType.Time_Per_Val_Ol:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, strVal, strOver);
            break;

         case NBuffDescType.Time_Val_Per_Max:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strVal, strPer, strMax);
            break;

         case NBuffDescType.Time_Ol:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strOver);
            break; 

         // Cool here is the same cooldown value that the Cl cases pass.
         case NBuffDescType.Time_Ol_ATime_Cool:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strOver, strATTime, temp);
            break;

         case NBuffDescType.Time_Max_ATime:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strMax, strATTime);
            break;

         case NBuffDescType.Time_Per_Con:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, con);
            break;
         
         case NBuffDescType.Time_Per_Con_ATime:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, con, strATTime);
            break;
         
         case NBuffDescType.Time_Per_Con_ATime_Max:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, con, strATTime, strMax);
            break;

         case NBuffDescType.Time_Per_Val:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, strVal);
            break;

         case NBuffDescType.Time_Per_Cl:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, temp);
            break;

         case NBuffDescType.Time_Max_Cl:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strMax, temp);
            break; 

         case NBuffDescType.Time_Con:
            buffDesc = string.Format(strBuffTypeDesc, strTime, con);
            break; 

         case NBuffDescType.Time_Con_Max:
            buffDesc = string.Format(strBuffTypeDesc, strTime, con, strMax);
            break; 

         case NBuffDescType.Time_Per_Ol:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, strOver);
            break; 

         case NBuffDescType.Time_Per_Ol_Max:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, strOver, strMax);
            break; 

         case NBuffDescType.Time_Per_Ol_Val:
            buffDesc = string.Format(strBuffTypeDesc, strTime, strPer, strOver, strVal);
            break; 

         case NBuffDescType.Max:
            buffDesc = string.Format(strBuffTypeDesc, strMax);
            break;

         case NBuffDescType.Max_Time:
            buffDesc = string.Format(strBuffTypeDesc, strMax, strTime);
            break;

         case NBuffDescType.Con_Time_Max:
            buffDesc = string.Format(strBuffTypeDesc, con, strTime, strMax);
            break;

         case NBuffDescType.Con_Time_Per:
            buffDesc = string.Format(strBuffTypeDesc, con, strTime, strPer);
            break;
            
         case NBuffDescType.Con_Time_Val:
            buffDesc = string.Format(strBuffTypeDesc, con, strTime, strVal);
            break;
         
         case NBuffDescType.Con_Time_Val_Per:
            buffDesc = string.Format(strBuffTypeDesc, con, strTime, strVal, strPer);
            break;

         case NBuffDescType.Con_ATime_Val_Per:
            buffDesc = string.Format(strBuffTypeDesc, con, strATTime, strVal, strPer);
            break;

         case NBuffDescType.Con_Time_Val_Max:
            buffDesc = string.Format(strBuffTypeDesc, con, strTime, strVal, strMax);
            break;

         case NBuffDescType.Con_Time_Per_Max:
            buffDesc = string.Format(strBuffTypeDesc, con, strTime, strPer, strMax);
            break;
            
         case NBuffDescType.Con_Per:
            buffDesc = string.Format(strBuffTypeDesc, con, strPer);
            break;

         case NBuffDescType.Con_Per_ATime:
            buffDesc = string.Format(strBuffTypeDesc, con, strPer, strATTime);
            break;

         case NBuffDescType.Con_Per_ATime_Cl:
            buffDesc = string.Format(strBuffTypeDesc, con, strPer, strATTime, temp);
            break;

         case NBuffDescType.Con_Per_ATime_Cl_Max:
            buffDesc = string.Format(strBuffTypeDesc, con, strPer, strATTime, temp, strMax);
            break;
            
          case NBuffDescType.Con_ATime:
            buffDesc = string.Format(strBuffTypeDesc, con, strATTime);
            break;

         case NBuffDescType.Con_ATime_Cl:
            buffDesc = string.Format(strBuffTypeDesc, con, strATTime, temp);
            break;

         case NBuffDescType.Con_Max:
            buffDesc = string.Format(strBuffTypeDesc, con, strMax);
            break;

         case NBuffDescType.Con_Max_ATime_Cl:
            buffDesc = string.Format(strBuffTypeDesc, con, strMax, strATTime, temp);
            break;

         case NBuffDescType.Con_ATime_Max:
            buffDesc = string.Format(strBuffTypeDesc, con, strATTime, strMax);
            break;
        
         case NBuffDescType.ATime:
            buffDesc = string.Format(strBuffTypeDesc, strATTime);
            break;

         case NBuffDescType.ATime_Per:
            buffDesc = string.Format(strBuffTypeDesc, strATTime, strPer);
            break;
                  
         case NBuffDescType.ATime_Con:
            buffDesc = string.Format(strBuffTypeDesc, strATTime, con);
            break;
                 
         case NBuffDescType.ATime_Cl:
            buffDesc = string.Format(strBuffTypeDesc, strATTime, temp);
            break;

         case NBuffDescType.ATime_Val_Cl:
            buffDesc = string.Format(strBuffTypeDesc, strATTime, strVal, temp);
            break;

         case NBuffDescType.Cl:
            buffDesc = string.Format(strBuffTypeDesc, temp);
            break;

         // The marker cases use none of this record's numbers. Each fills seven placeholders, {0}
         // to {6}, from NBuffInstance, asking for AD, AP, Armor, Resist, Life, DecCooling and
         // Strong in that order.
         case NBuffDescType.MobRaidMarker:
            buffDesc = string.Format(strBuffTypeDesc, 
            NBuffInstance.GetMobRaidMarker(NBuffType.AD),
            NBuffInstance.GetMobRaidMarker(NBuffType.AP), 
            NBuffInstance.GetMobRaidMarker(NBuffType.Armor), 
            NBuffInstance.GetMobRaidMarker(NBuffType.Resist),
            NBuffInstance.GetMobRaidMarker(NBuffType.Life),
            NBuffInstance.GetMobRaidMarker(NBuffType.DecCooling),
            NBuffInstance.GetMobRaidMarker(NBuffType.Strong));
            break;

         // The remaining marker cases differ only in which NBuffInstance method they call, and
         // they keep the same seven-type order.
         case NBuffDescType.MobWarriorMarker:
            buffDesc = string.Format(strBuffTypeDesc, 
            NBuffInstance.GetMobWarriorMarker(NBuffType.AD),
            NBuffInstance.GetMobWarriorMarker(NBuffType.AP), 
            NBuffInstance.GetMobWarriorMarker(NBuffType.Armor),
            NBuffInstance.GetMobWarriorMarker(NBuffType.Resist), 
            NBuffInstance.GetMobWarriorMarker(NBuffType.Life),
            NBuffInstance.GetMobWarriorMarker(NBuffType.DecCooling),
            NBuffInstance.GetMobWarriorMarker(NBuffType.Strong));
            break;

         case NBuffDescType.MobHunterMarker:
            buffDesc = string.Format(strBuffTypeDesc, 
            NBuffInstance.GetMobHunterMarker(NBuffType.AD),
            NBuffInstance.GetMobHunterMarker(NBuffType.AP), 
            NBuffInstance.GetMobHunterMarker(NBuffType.Armor), 
            NBuffInstance.GetMobHunterMarker(NBuffType.Resist),
            NBuffInstance.GetMobHunterMarker(NBuffType.Life),
            NBuffInstance.GetMobHunterMarker(NBuffType.DecCooling),
            NBuffInstance.GetMobHunterMarker(NBuffType.Strong));
            break;

         case NBuffDescType.MobMageMarker:
            buffDesc = string.Format(strBuffTypeDesc, 
            NBuffInstance.GetMobMageMarker(NBuffType.AD),
            NBuffInstance.GetMobMageMarker(NBuffType.AP), 
            NBuffInstance.GetMobMageMarker(NBuffType.Armor), 
            NBuffInstance.GetMobMageMarker(NBuffType.Resist),
            NBuffInstance.GetMobMageMarker(NBuffType.Life),
            NBuffInstance.GetMobMageMarker(NBuffType.DecCooling),
            NBuffInstance.GetMobMageMarker(NBuffType.Strong));
            break; 

         case NBuffDescType.MobBossMarker:
            buffDesc = string.Format(strBuffTypeDesc, 
            NBuffInstance.GetMobBossMarker(NBuffType.AD),
            NBuffInstance.GetMobBossMarker(NBuffType.AP), 
            NBuffInstance.GetMobBossMarker(NBuffType.Armor), 
            NBuffInstance.GetMobBossMarker(NBuffType.Resist),
            NBuffInstance.GetMobBossMarker(NBuffType.Life),
            NBuffInstance.GetMobBossMarker(NBuffType.DecCooling),
            NBuffInstance.GetMobBossMarker(NBuffType.Strong));
            break;

         case NBuffDescType.MobMidBossMarker:
            buffDesc = string.Format(strBuffTypeDesc, 
            NBuffInstance.GetMobMidBossMarker(NBuffType.AD),
            NBuffInstance.GetMobMidBossMarker(NBuffType.AP), 
            NBuffInstance.GetMobMidBossMarker(NBuffType.Armor), 
            NBuffInstance.GetMobMidBossMarker(NBuffType.Resist),
            NBuffInstance.GetMobMidBossMarker(NBuffType.Life),
            NBuffInstance.GetMobMidBossMarker(NBuffType.DecCooling),
            NBuffInstance.GetMobMidBossMarker(NBuffType.Strong));
            break;
         }
      } 
      else 
      {
         // With no description type the localized text is returned without string.Format, so any
         // braces in it stay literal.
         buffDesc = NUtil.Localize(m_BuffTypeData.m_BuffTypeDesc);
      }

      return buffDesc;
   }
}
