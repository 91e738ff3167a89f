/// <summary>
/// States shared by the GUI widgets.
/// </summary>
public static class NUiCommon
{
	// Take button of a package reward row.
	public enum EProductTakeButtonState
	{
		Take_Not = 0,	// condition not met yet
		Take,			// can be taken now
		Take_End,		// already taken
	}
}
