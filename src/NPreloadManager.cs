/*
 * Base for scene-specific preload managers. Start calls RegistLoad, which subclasses override to
 * queue assets for pooling and preloading on the AssetLoader singleton, and each queue skips
 * duplicates.
 */
using UnityEngine;
using GameLoad;

public class NPreloadManager : NManagerBase {
	public NPreloadManager() : base() {
	}
	
	protected override void Awake() {
		base.Awake();
	}
	
	protected override void Start() {
		base.Start();
		
		RegistLoad();
	}
	
	protected virtual void RegistLoad() {
	}
	
	protected void AddPooling(string path)
	{
		// Nothing is recorded when there is no AssetLoader.
		if(AssetLoader.sm_Instance!=null)
		{
			if(AssetLoader.sm_Instance.PoolingList.Contains(path)==false)
				AssetLoader.sm_Instance.PoolingList.Add(path);
		}
	}
	
	/// <summary>
	/// Looks up the numeric key's string path. An empty result is dropped by the string overload.
	/// </summary>
	protected void AddPreload(int key, bool textureLoad, bool use_caching = true, CachingType destroy_type = CachingType.Mortality_LoadStep, LoadingType load_type = LoadingType.Block)
	{
		if(NDataManager.sm_Instance != null)
			AddPreload(NDataManager.sm_Instance.FindStringDataMap(key), textureLoad, use_caching, destroy_type, load_type);
	}
	
	protected void AddPreload(string key, bool textureLoad,bool use_caching = true, CachingType destroy_type = CachingType.Mortality_LoadStep, LoadingType loading_type = LoadingType.Block)
	{
		if (string.IsNullOrEmpty(key) == true) return;

		if(AssetLoader.sm_Instance != null)
		{
			// Checks for duplicates by comparing load_key against each queued entry.
			for(int i=0; i<AssetLoader.sm_Instance.PreloadObject.Count; ++i)
			{
				if(string.Equals(AssetLoader.sm_Instance.PreloadObject[i].load_key, key))
					return;
			}
			AssetLoader.sm_Instance.PreloadObject.Add(new PreloadObject(key, textureLoad, use_caching, destroy_type, loading_type));
		}
	}
	
	//다운로드가 일어난 다음 한번 실행하도록 한다.
	public virtual void OnNotify_OnDownLoadBundle() {
		
	}
}
