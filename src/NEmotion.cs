using UnityEngine;

/// <summary>
/// Emotion triggers from None at 0 through Fear at 6, with Max 7.
/// </summary>
public enum NEmotion
{
    None = 0,
    IdleTalk,
    PartnerDie,
    PartnerIn,
    ClearWave,
    Go,
    Fear,
    
    Max,
};
