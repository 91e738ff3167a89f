using System;

/// <summary>
/// A chapter star reward: the stars needed and the reward given.
/// </summary>
[Serializable]
public class NClearStarReward
{
	public int star;
	public int reward_id;
}
