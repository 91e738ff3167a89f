/// <summary>
/// The "stand" value of a hero's animator: 0 is the battle stance every battle starts in, 1 the
/// relaxed wait of the lobby and presentation scenes.
/// </summary>
public enum ANI_STAND_TYPE
{
	ANI_STAND_TYPE_BATTLE = 0,
}
