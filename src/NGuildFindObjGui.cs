using UnityEngine;

//-----------------------------------------------------------------------------
/// <summary>
/// 길드 찾기 객체 Class
/// -길드 서치 객체의 상속
/// </summary>
public class NGuildFindObjGui : NGuildSRObjectGui
{


    #region MonoBehaviour Function

    protected override void Start()
    {
        base.Start();
    }

    #endregion

    /// <summary>
    /// Adds nothing to the base behaviour; kept as the override point for find-specific display.
    /// </summary>
    public override void UpdateGuildSRObjGui()
    {
        base.UpdateGuildSRObjGui();
    }
};
