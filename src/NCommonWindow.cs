using UnityEngine;

/// <summary>
/// Plain window with the common dialog behaviour (open sound, close tweens, back key) and the
/// child functions of NGuiBase.
/// </summary>
public class NCommonWindow : NGuiBase
{
}
