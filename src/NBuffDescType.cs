/*
 * Names the formats a buff's description can take: each member joins tokens such as Val, Per,
 * Time, ATime, Con, Max, Cl and Ol with underscores, and token order matters, so Val_Time and
 * Time_Val are distinct values. Members through the mob markers are numbered implicitly, and the
 * Con group is pinned to explicit numbers after Max.
 */
using UnityEngine;

public enum NBuffDescType
{
    None = 0,

    /// <summary>
    /// Implicit numbering starts here with Val as 1, and each following member adds one, so
    /// inserting a member anywhere above Max shifts every later implicit value.
    /// </summary>
    Val,
    Val_Time,
    Val_Per,
    Val_Per_Con,
    Val_Max,
    Val_Cl,
    Val_Ol,
    Val_Con,
    Val_Max_Con,
    Val_Per_Time,
    Val_Time_Per,
    Val_Time_Cl,
    Val_ATime,
    Val_ATime_Cl,
    Val_ATime_Con,
    Val_Time_Per_ATime,
    Val_Per_ATime,
    Val_Per_ATime_Max,
    Val_Per_Max,

    Per,
    Per_Time,
    Per_Max,
    Per_Time_Val,
    Per_Ol,
    Per_Cl,
    Per_Cl_Max,
    Per_ATime_Con,
    Per_Con,
    Per_Max_Cl,
    Per_ATime_Ol,
    Per_ATime_Cl,
    Per_ATime,
    Per_ATime_Max,

    Time_Per_Ol,
    Time_Per_Ol_Max,
    Time_Per_Ol_Val,

    Sec_Per,

    Time,
    Time_Cl,
    Time_ATime,
    Time_ATime_Ol,
    Time_ATime_Cl,
    Time_Val,
    Time_Val_Per,
    Time_Val_Per_Con,
    Time_Val_Cl,
    Time_Val_Per_Ol,
    Time_Val_ATime_Ol,
    Time_Max,
    Time_Max_Per,
    Time_Per,
    Time_Per_ATime,
    Time_Per_ATime_Max,
    Time_Per_ATime_Ol,
    Time_Per_ATime_Ol_Max,
    Time_Per_ATime_Ol_Con,
    Time_Per_ATime_Con,
    Time_Per_Max_ATime,
    Time_Val_ATime,
    Time_Val_Per_ATime,
    Time_Val_Per_Cl,
    Time_Con,
    Time_Con_Max,
    Time_Per_Val,
    Time_Per_Max,
    Time_Per_Val_Max,
    Time_Val_Per_Max,
    Time_Per_Val_Ol,
    Time_Ol,
    Time_Ol_ATime_Cool,
    Time_Max_ATime,
    Time_Per_Con,
    Time_Per_Con_ATime,
    Time_Per_Con_ATime_Max,
    Time_Per_Cl,
    Time_Max_Cl,
    
    ATime,
    ATime_Per,
    ATime_Cl,
    ATime_Con,
    ATime_Val_Cl,
    ATime_Per_Max,
    ATime_Max,

    Cl,

    /// <summary>
    /// The six mob markers take the values 85 through 90.
    /// </summary>
    MobRaidMarker,
    MobWarriorMarker,
    MobHunterMarker,
    MobMageMarker,
    MobBossMarker,
    MobMidBossMarker,

    ///////////////////////////////////////////////////////////////////////////////////////////////////////

    Max,
    /// <summary>
    /// Max, just above, counts up to 91, so these explicit values start right after it at 92 and
    /// run to 108 without overlap; a check of value &lt; Max excludes Max_Time and every Con
    /// member.
    /// </summary>
    Max_Time = 92,
    Con_Time_Max = 93,
    Con_Time_Per = 94,
    Con_Time_Val = 95,
    Con_Time_Val_Per = 96,
    Con_ATime_Val_Per = 97,
    Con_Time_Val_Max = 98,
    Con_Time_Per_Max = 99,
    Con_Per = 100,
    Con_Per_ATime = 101,
    Con_Per_ATime_Cl = 102,
    Con_Per_ATime_Cl_Max = 103,
    Con_ATime = 104,
    Con_ATime_Cl = 105,
    Con_Max = 106,
    Con_ATime_Max = 107,
    Con_Max_ATime_Cl = 108,




    ///////////////////////////////////////////////////////////////////////////////////////////////////////
}
