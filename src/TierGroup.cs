/// <summary>
/// A league of PvP, guild war and death temple tiers. The names are the keys of the data tables
/// and of the "TierGroup_" texts.
/// </summary>
public enum TierGroup
{
	None = 0,
	Brons,
	Silver,
	Gold,
	Platinum,
	Diamond,
	Champion,
}
