/// <summary>
/// Tier number inside a tier group (1 to 5); NPvpInfo.GetTierNames uses the member name as the
/// emblem sprite name.
/// </summary>
public enum TierSprite
{
	None = 0,
	challenge_tier_1 = 1,
	challenge_tier_2 = 2,
	challenge_tier_3 = 3,
	challenge_tier_4 = 4,
	challenge_tier_5 = 5,
}
