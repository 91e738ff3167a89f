/// <summary>
/// Chat server kinds and chat message kinds, each member pinned to an explicit hexadecimal value.
/// </summary>
public enum NChatServerType
{
    Normal          = 0x00000000,
    Guild           = 0x00000001,
};

public enum NChatType
{
    Normal          = 0x00000000,
    GainItem        = 0x00000001,
    GainCard        = 0x00000002,
    Guild           = 0x00000003,
    Tip             = 0x00000004,
    Notice          = 0x00000005,
};
