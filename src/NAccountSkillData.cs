/*
 * Holds one account skill with up to two variant slots, picked by skill type 0 or 1, and answers
 * per-type queries about them. SetInfo fills each slot once. Every accessor goes through GetInfo
 * and falls back to an empty string, 0 or null when the slot is empty or the type is neither 0 nor
 * 1. Localized text, icon atlas and buff description are resolved through NUtil and
 * NDataManager.sm_Instance at call time, so those must be ready before the text or atlas methods
 * run.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[Serializable]
public class NAccountSkillData
{
    /// <summary>
    /// One slot's row; its m_SkillType decides which slot SetInfo places it in.
    /// </summary>
    [Serializable]
    public class NAccountSkillInfo
    {
        public byte m_SkillType;
        public string m_NameNs;
        public int m_ActivePrice;
        public int m_RequestLevel;
        public string m_IconName;
        public int m_IconAtlasIndex;
        /// <summary>
        /// Anti-cheat ObscuredInt; GetSkillDesc passes it to FindBuffData to build the description
        /// text.
        /// </summary>
        public ObscuredInt m_BuffIndex;
        public string m_Desc;
    }

    public int m_Index;
    public NAccountSkillInfo m_Info01 = null;
    public NAccountSkillInfo m_Info02 = null;

    //////////////////////////////////////////////////////////////////////
    public bool SetInfo(NAccountSkillInfo info)
    {
        // First write wins: a second info of the same type, or any type other than 0 or 1, is
        // rejected with false and leaves both slots unchanged.
        if (info == null)
            return false;

        if (info.m_SkillType == 0 && m_Info01 == null)
        {
            m_Info01 = info;
            return true;
        }
        else if (info.m_SkillType == 1 && m_Info02 == null)
        {
            m_Info02 = info;
            return true;
        }

        return false;
    }

    public NAccountSkillInfo GetInfo(byte skillType)
    {
        switch (skillType)
        {
            case 0: return m_Info01;
            case 1: return m_Info02;
        }

        return null;
    }

    //---------------------------------------------------------------------------------------
    public string NameNS(byte skillType)
    {
        NAccountSkillInfo info = GetInfo(skillType);

        if (info == null)
            return string.Empty;

        return NUtil.Localize(info.m_NameNs);
    }

    public int ActivePrice(byte skillType)
    {
        NAccountSkillInfo info = GetInfo(skillType);

        if (info == null)
            return 0;

        return info.m_ActivePrice;
    }

    public int RequestLevel(byte skillType = 0)
    {
        NAccountSkillInfo info = GetInfo(skillType);

        if (info == null)
            return 0;

        return info.m_RequestLevel;
    }

    public string IconName(byte skillType)
    {
        NAccountSkillInfo info = GetInfo(skillType);

        if (info == null)
            return string.Empty;

        return info.m_IconName;
    }

    public string IconAtlasPath(byte skillType)
    {
        NAccountSkillInfo info = GetInfo(skillType);

        if (info == null || NDataManager.sm_Instance == null)
            return string.Empty;

        // The path is not stored on the info; m_IconAtlasIndex is a key into the data manager's
        // string table.
        return NDataManager.sm_Instance.FindStringDataMap(info.m_IconAtlasIndex);
    }
    
    public UIAtlas GetItemAtlas(byte skillType)
    {
        UIAtlas atlas = null;

        // With no info or no manager the path is empty; the result is null whenever nothing loads
        // or the loaded object has no UIAtlas component.
        GameObject atlasObj = AssetLoader.LoadAsset<GameObject>(IconAtlasPath(skillType), true, GameLoad.CachingType.Mortality_LoadStep);

        if (atlasObj != null)
            atlas = atlasObj.GetComponent<UIAtlas>();

        return atlas;
    }

    public ObscuredInt BuffIndex(byte skillType = 0)
    {
        NAccountSkillInfo info = GetInfo(skillType);

        if (info == null)
            return 0;

        return info.m_BuffIndex;
    }

    public string GetSkillDesc(byte skillType)
    {
        NAccountSkillInfo info = GetInfo(skillType);

        if (info == null)
            return string.Empty;

        // Falls back to the raw key when localization yields null or empty text.
        string desc = NUtil.Localize(info.m_Desc);

        if (string.IsNullOrEmpty(desc))
            desc = info.m_Desc;

        //----------------------------------------------
        NBuffData buff = null;

        if (NDataManager.sm_Instance != null)
            buff = NDataManager.sm_Instance.FindBuffData(info.m_BuffIndex);

        // A missing buff replaces the whole description with this fixed message instead of
        // returning unformatted text.
        if (buff == null)
            return "Can not find data!";

        // Fixed inputs describe the buff at base strength: ratio 1, character and upgrade level 0,
        // maximum upgrade level 1.
        float enforceRatio = 1.0f;
        int characterLevel = 0;
        int upgradeLevel = 0;
        int upgradeMaxLevel = 1;

        // The buff text fills placeholder {0}; a desc that uses a higher placeholder index makes
        // string.Format throw FormatException.
        return string.Format(desc,
            buff.GetBuffTypeDesc(enforceRatio, characterLevel, upgradeLevel,
                                 upgradeMaxLevel, true));
    }
}
