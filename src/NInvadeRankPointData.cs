/*
 * Describes one invasion rank tier, its tier group and tier with the points it consumes, and
 * parses both enums from data text.
 */
using System;


[Serializable]
public class NInvadeRankPointData
{
    public int m_Index;                            //계급 index
    public TierGroup m_TierGroup = TierGroup.None;
    public Tier m_Tier = Tier.None;                //계급 (ex) Tier1, Tier2...)

    public int m_ConsumePoint = 0;
    //////////////////////////////////////////////////////////////////////
    public TierGroup StrToTierGroup(string str)
    {
        NUtil.StrTrim(str, ' ');

        TierGroup tierGroup = TierGroup.None;
        // Case-sensitive Enum.Parse; unknown or null text is logged and mapped to TierGroup.None.
        try { tierGroup = (TierGroup)Enum.Parse(typeof(TierGroup), str); }
        catch (Exception)
        {
            UnityEngine.Debug.LogErrorFormat("StrToTierGroup Error, Can not find {0}", str);
            return TierGroup.None;
        }
        return tierGroup;
    }

    public Tier StrToTier(string str)
    {
        NUtil.StrTrim(str, ' ');

        Tier tier = Tier.None;
        // Same rule for tiers: a failed parse logs the text and returns Tier.None.
        try { tier = (Tier)Enum.Parse(typeof(Tier), str); }
        catch (Exception)
        {
            UnityEngine.Debug.LogErrorFormat("StrToTier Error, Can not find {0}", str);
            return Tier.None;
        }
        return tier;
    }

}
