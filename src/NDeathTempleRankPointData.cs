/*
 * Describes one death temple rank tier, its tier group and tier with an MMR point value, and
 * parses both enums from data text. Each parser logs an error and returns None when the text does
 * not match.
 */
using System;
using UnityEngine;

public class NDeathTempleRankPointData
{
    public int m_Index;
    public TierGroup m_TierGroup = TierGroup.None;
    public Tier m_Tier = Tier.None;

    public int m_MmrPoint = 0;

    //////////////////////////////////////////////////////////////////////
    public TierGroup StrToTierGroup(string str)
    {
        NUtil.StrTrim(str, ' ');

        TierGroup tierGroup = TierGroup.None;
        // Enum.Parse matches names case-sensitively and also accepts numeric strings; null or
        // unknown text lands in the catch.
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
