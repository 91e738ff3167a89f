namespace GameLoad
{
	/// <summary>
	/// The step AssetLoader is at, in the order the loading screen runs them. None (IDLE) means no
	/// loading is going on.
	/// </summary>
	public enum LoadAndDownloadStep
	{
		None = 0,
		IDLE = None,
		UDW,
		RegistLoad,
		AssetBundleManifest,
		AssetBundleInfo,
		AssetBundleDownload,
		AssetBundleLoad,
		AssetBundleCollect,
		LoadCoroutines,
		PreloadObject,
		PreloadSkill,
	}
}
