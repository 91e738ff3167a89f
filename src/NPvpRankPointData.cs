/*
 * Describes one PvP rank tier by tier group, tier and MMR cut line, and parses both enums from
 * data text, returning None with a logged error on unknown names.
 */
using System;
using UnityEngine;

[Serializable]
public class NPvpRankPointData
{
    public int m_Index;
    public TierGroup m_TierGroup = TierGroup.None;
    public Tier m_Tier = Tier.None;

    public int m_MMRP_CutLine = 0;

    //////////////////////////////////////////////////////////////////////
    public TierGroup StrToTierGroup(string str)
    {
        NUtil.StrTrim(str, ' ');

        TierGroup tierGroup = TierGroup.None;
        // Enum.Parse is case-sensitive; null text throws inside the try and also maps to None.
        try { tierGroup = (TierGroup)Enum.Parse(typeof(TierGroup), str); }
        catch (Exception)
        {
            Debug.LogErrorFormat("StrToTierGroup Error, Can not find {0}", str);
            return TierGroup.None;
        }
        return tierGroup;
    }

    public Tier StrToTier(string str)
    {
        NUtil.StrTrim(str, ' ');

        Tier tier = Tier.None;
        try { tier = (Tier)Enum.Parse(typeof(Tier), str); }
        catch (Exception)
        {
            Debug.LogErrorFormat("StrToTier Error, Can not find {0}", str);
            return Tier.None;
        }
        return tier;
    }
}
