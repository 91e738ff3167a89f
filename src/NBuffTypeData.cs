/*
 * Describes one buff type as a serializable record of obscured values, with static helpers that
 * turn text into its enum fields. Explosion and projectile data are not stored. They are looked up
 * by id through the data manager singleton on every access. The remaining helpers localize the
 * type description key or test whether the buff and debuff description keys are set.
 */
using UnityEngine;


using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Serializable so Unity can store and show these fields in the inspector. The obscured wrappers
/// from the anti-cheat library keep values encoded in memory and convert implicitly to plain types.
/// </summary>
[System.Serializable]
public class NBuffTypeData {
  public ObscuredInt      m_BuffTypeIndex;

  public NBuffType        m_BuffType;

  public NBuffDescType    m_BuffDescType;

  public ObscuredFloat    m_BuffMaxValue;
  public ObscuredInt      m_BuffPriority;
  public ObscuredInt      m_BuffOverlapCount;

  public ObscuredBool     m_CleanAble;
  public ObscuredBool     m_ActCleanAble;
  public ObscuredBool     m_StackAble;
  public ObscuredBool     m_HardCC;

  public ObscuredFloat    m_BuffCool;

  public ObscuredFloat    m_LevelFactor;
  public ObscuredFloat    m_LevelPer;
  public ObscuredFloat    m_LevelTime;
  public ObscuredFloat    m_LevelOverlap;
  public ObscuredFloat    m_LevelMax;

  public ObscuredInt      m_BeginBuffPath;
  public ObscuredInt      m_ActBuffPath;
  public ObscuredInt      m_EndBuffPath;

  public ObscuredString   m_BuffTypeDesc;

  public ObscuredString   m_BuffDescNs;
  public ObscuredString   m_DeBuffDescNs;

  public ObscuredInt      m_ExpDataId;
  public ObscuredInt      m_ProjDataId;

  public ObscuredBool     m_ExpExpire;    //이펙트 만료 여부
  public ObscuredBool     m_ExpScale;     //이펙트 블럭 스케일 따라 조정 유무

  public NBuffUse       m_BuffUse;

  // Exploder
  public NExplosionData m_ExpData    { get { return NDataManager.sm_Instance.FindExplosionData(m_ExpDataId); } }
  /// <summary>
  /// Like m_ExpData above it, this resolves the id on every read rather than caching it, so a
  /// changed id or reloaded manager data shows up at once. An unknown id yields whatever
  /// FindProjectileData returns for it.
  /// </summary>
  public NProjectileData m_ProjData  { get { return NDataManager.sm_Instance.FindProjectileData(m_ProjDataId); } }

  public static NBuffType StrToBuffType(string str)
  {
    NUtil.StrTrim(str, ' ');
    // Parse Enum
    NBuffType eType = NBuffType.None;
    try
    {
      // Enum.Parse matches names case-sensitively and also accepts numeric text, returning that
      // number cast to the enum even if no member has it. A null or unmatched string throws and
      // falls into the catch.
      eType = (NBuffType)System.Enum.Parse(typeof(NBuffType), str);
    }
    catch( System.Exception /*expect*/ )
    {
      // Every parse failure is logged and mapped to None, so callers never see the exception.
      Debug.LogErrorFormat("StrToBuffType Error, Can not find {0}",str);
      return NBuffType.None;
    }
    return eType;
  }

  /// <summary>
  /// Same parse-and-fallback pattern as StrToBuffType, applied to the buff use field.
  /// </summary>
  public static NBuffUse StrToBuffUse(string str)
  {
    NUtil.StrTrim(str, ' ');
    // Parse Enum
    NBuffUse eType = NBuffUse.None;
    try
    {
      eType = (NBuffUse)System.Enum.Parse(typeof(NBuffUse), str);
    }
    catch (System.Exception /*expect*/)
    {
      Debug.LogErrorFormat("StrToBuffUse Error, Can not find {0}", str);
      return NBuffUse.None;
    }
    return eType;
  }

  /// <summary>
  /// Same pattern again, for the description type; failures also come back as None.
  /// </summary>
  public static NBuffDescType StrToBuffDescType(string str)
  {
    NUtil.StrTrim(str, ' ');
    // Parse Enum
    NBuffDescType eType = NBuffDescType.None;
    try
    {
      eType = (NBuffDescType)System.Enum.Parse(typeof(NBuffDescType), str);
    }
    catch (System.Exception /*expect*/)
    {
      Debug.LogErrorFormat("StrToBuffDescType Error, Can not find {0}", str);
      return NBuffDescType.None;
    }
    return eType;
  }

  public string GetBuffTypeDescNS()
  {
    return NUtil.Localize(m_BuffTypeDesc);
  }

  /// <summary>
  /// True for any non-null, non-empty key, so a key made only of spaces still counts as present.
  /// </summary>
  public bool ExistBuffDesc()
  {
    if (!System.String.IsNullOrEmpty(m_BuffDescNs)) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Same test as ExistBuffDesc, applied to the debuff description key.
  /// </summary>
  public bool ExistDeBuffDes()
  {
    if (!System.String.IsNullOrEmpty(m_DeBuffDescNs)) {
      return true;
    }
    return false;
  }
}
