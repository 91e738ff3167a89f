/// <summary>
/// The season reward id of the PvP info before it names a reward: none to take, or already taken.
/// Ids above these are rewards waiting.
/// </summary>
public enum PVP_SEASON_REWARD
{
	SEASON_REWARD_NONE = 0,
	SEASON_REWARD_GIVED = 1,
}
