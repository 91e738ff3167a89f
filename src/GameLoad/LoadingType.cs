namespace GameLoad
{
	/// <summary>
	/// Whether a preloaded asset is loaded in one go or asynchronously.
	/// </summary>
	public enum LoadingType
	{
		Block,
		Async,
	}
}
