using UnityEngine;

public enum NBuffUse
{
    /// <summary>
    /// Zero means unset. The usable kinds are 1 to 4, and Max is 5.
    /// </summary>
    None = 0,
    
    /// <summary>
    /// Per their comments, Permanent, Duration, Instance and Phase tell how long a buff lasts or
    /// how it counts.
    /// </summary>
    Permanent,          // 항구적임
    Duration,           // 지속시간
    Instance,           // 계수
    Phase,              // 페이즈

    Max,
}
