using UnityEngine;

/// <summary>
/// A downloaded asset bundle with the count of the loads that use it; AssetLoader unloads it when
/// the count falls to zero.
/// </summary>
public class LoadedAssetBundle
{
	public AssetBundle m_AssetBundle;
	public int m_ReferencedCount;

	public LoadedAssetBundle(AssetBundle assetBundle)
	{
		m_AssetBundle = assetBundle;
		m_ReferencedCount = 1;
	}
}
