/// <summary>
/// The member casing is not uniform, so any string comparison against these names has to match it
/// exactly.
/// </summary>
public enum PlatformType { KaKao , Facebook , band , google };

#if UNUSED_REPEAT
public enum FriendListType
{
    Friend = 0,
    Pending,
    WaitingAccept,
    Uninvited,
    EmptyWork,

    Max,
}
#endif

/// <summary>
/// DefaultValue names Allow (3), but default(PushRecvCode) is Refuse (0).
/// </summary>
[System.ComponentModel.DefaultValueAttribute(PushRecvCode.Allow)]
public enum PushRecvCode
{
    [System.ComponentModel.Description("거부")]
    Refuse = 0,
    [System.ComponentModel.Description("밤만 허용")]
    OnlyNight,
    [System.ComponentModel.Description("낮만 허용")]
    OnlyDay,
    [System.ComponentModel.Description("알림받기")]
    Allow
};

/// <summary>
/// None is -1 and Tier is 0, so list indexes start at Tier. Max is 5.
/// </summary>
public enum RankingsType
{
    None = -1,
    Tier = 0,
    High,
    Friend,
    HOF,
    MyRnak,
    Max,
};
