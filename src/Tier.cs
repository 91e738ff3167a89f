/// <summary>
/// A tier, numbered on in one run across the leagues: each league holds five, from _1 up, so
/// Silver_1 is 6 and Diamond_5 is 25. The names are the keys of the data tables.
/// </summary>
public enum Tier
{
	None = 0,
	Brons_1, Brons_2, Brons_3, Brons_4, Brons_5,
	Silver_1, Silver_2, Silver_3, Silver_4, Silver_5,
	Gold_1, Gold_2, Gold_3, Gold_4, Gold_5,
	Platinum_1, Platinum_2, Platinum_3, Platinum_4, Platinum_5,
	Diamond_1, Diamond_2, Diamond_3, Diamond_4, Diamond_5,
	Champion,
}
