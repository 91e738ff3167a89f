/// <summary>
/// What the range of a raid reward row counts (NRaidRewardData.m_RewardType). Ranking is 3, the
/// type of the one-rank rows the reward list falls back to.
/// </summary>
public enum NRAIDREWARD_TYPE
{
	LEVEL = 1,
	PERCENTAGE = 2,
	RANKING = 3,
}
