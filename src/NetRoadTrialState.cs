/// <summary>
/// The values of NetRoadTrialInfo.roadTrialState: no opponent yet, an opponent found for the
/// current gate, or the search failed and is to be tried again.
/// </summary>
public static class NetRoadTrialState
{
	public const byte NONE = 0;
	public const byte FIRST_SEARCH = 1;
	public const byte FIRST_SEARCH_FAILED = 2;
}
