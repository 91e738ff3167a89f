namespace GameLoad
{
	/// <summary>
	/// How long AssetLoader keeps a cached asset: Mortality_LoadStep entries go at the next load
	/// step, UseKeep entries stay while a later step still uses them, Immortality entries stay.
	/// </summary>
	public enum CachingType
	{
		Mortality_LoadStep,
		UseKeep,
		Immortality,
	}
}
