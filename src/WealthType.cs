/// <summary>
/// The game's currencies and stamina. Values are sent as is (SyncData, GameContinue) and stored as
/// numbers in repeat stop options, where 19 stands for Honor; the member names are the keys of
/// the data tables and of the "WealthType_" texts.
/// </summary>
public enum WealthType
{
	None = 0,
	Gold,
	Ruby,
	Diamond,
	Crystal,
	Gcrystal,
	Dagger,
	LightKey,
	Portal,
	Skull,
	Flag,
	Stone,
	RedKey,
	DragonScales,
	IronOre,
	PlacerGold,
	GuildGold,
	Honor = 19,
	Seal,
	Trophy,
	Unknown,
}
