/// <summary>
/// The decks a card can be placed in. None and Max bound the real types, which run from
/// Troop_Base up. The second names of the tower decks are the same decks: the angel tower is
/// Troop_Tower and the devil (dragon) tower is Troop_Dragon.
/// </summary>
public enum TroopType
{
	None = 0,
	Troop_None = None,

	Troop_Base,
	Troop_Pvp,
	Troop_Invade,
	Troop_Tower,
	Troop_Dragon,
	Troop_GuildWar,
	Troop_GuildGate,
	Troop_Raid,
	Troop_DeathTemple,
	Troop_RoadTrial,

	Max,
	Troop_Max = Max,

	Troop_AngelTower = Troop_Tower,
	Troop_Angel = Troop_Tower,
	TroopType_InfinityAngel = Troop_Tower,
	Troop_DevilTower = Troop_Dragon,
	Troop_Devil = Troop_Dragon,
	TroopType_InfinityDragon = Troop_Dragon,
	Troop_Gold_Tower = Troop_Dragon,
}
