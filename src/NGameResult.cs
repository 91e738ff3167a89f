/// <summary>
/// Game results numbered from NONE at 0 through DRAW at 6.
/// </summary>
public enum NGameResult
{
    NONE,
    CLEAR,
    FAIL,
    EXIT,

    WIN,
    LOSE,
    DRAW, 
};
