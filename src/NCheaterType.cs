/// <summary>
/// Eight kinds of detected cheating, numbered implicitly from 0 with ObscuredCheaterDetected.
/// </summary>
public enum NCheaterType
{
    ObscuredCheaterDetected,
    SpeedHackCheaterDetected,
    HeartBitHackCheaterDetected,
    InjectionCheaterDetected,
    ObscuredPrefsCheaterDetected,
    AntiCheaterDisableDetected,
    CompareMd5,
    NotMd5Cheack,
}
