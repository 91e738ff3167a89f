/*
 * Wraps scene loads and asset loads, from Resources or from asset bundles, in a common polling
 * interface. Code outside these classes calls UpdateLoadOperation to issue the load, after which
 * IsDone and, for asset operations, GetAsset report the result. WaitForLoadingCo is a coroutine
 * that polls once per frame until IsDone holds. For scene loads it also waits for AssetLoader
 * preload and pooling work and for a screen fade-out to finish, then lets an asynchronous scene
 * activate and starts the fade-in. Bundle-based operations get their bundle through
 * AssetLoader.GetLoadedAssetBundle and pass the bundle name to
 * AssetLoader.UnloadBundleDependenciesAll in Unload.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

//=====================================================================================================
// [LoadOperation]
//=====================================================================================================
public abstract class LoadOperation
{
	//============================
	// [HideInInspector Property]
	//============================
	public object Current
	{
		// Always null; none of these classes set or read it.
		get { return null; }
	}

	// LoadOperation Virtual Func
	#region LoadOperation Virtual Func
	public IEnumerator WaitForLoadingCo()
	{
		// Each pass either breaks or yields one WaitForEndOfFrame, so the checks run once per
		// frame. The coroutine never calls UpdateLoadOperation itself, and an operation that never
		// reports IsDone keeps it running indefinitely.
		while (true)
		{
			if (IsSceneLoading())
			{
				if (IsAsync())
				{
					var asyncOperation = GetAsyncOperation();

					// LoadSceneAsync has not been issued yet (or returned null), so keep waiting
					// unless the operation already reports done.
					if (asyncOperation == null)
					{
						if (IsDone())
						{
							NScreenFadeGui.StartScreenFadeGuiIn();
							break;
						}
						yield return new WaitForEndOfFrame();
						continue;
					}
					// *Preload Objects
					if (AssetLoader.sm_Instance != null && AssetLoader.sm_Instance.PreloadObject != null && AssetLoader.sm_Instance.PreloadObject.Count > 0)
					{
						// While AssetLoader still holds preload objects, the scene stays
						// unactivated; the pooling list and IsPreLoading checks below hold it back
						// in the same way, in this order.
						yield return new WaitForEndOfFrame();
						continue;
					}
					// *PoolingList
					if (AssetLoader.sm_Instance != null && AssetLoader.sm_Instance.PoolingList != null && AssetLoader.sm_Instance.PoolingList.Count > 0)
					{
						yield return new WaitForEndOfFrame();
						continue;
					}
					if (AssetLoader.sm_Instance != null && AssetLoader.sm_Instance.IsPreLoading)
					{
						yield return new WaitForEndOfFrame();
						continue;
					}

					// *Waiting For Fade In
					if (NScreenFadeGui.sm_Instance != null && NScreenFadeGui.sm_Instance.FadeType == NScreenFadeGui.NFadeType.NFadeType_Out && NScreenFadeGui.sm_Instance.IsDone() == false)
					{
						// A fade-out still in progress holds back activation, so the scene switch
						// waits until the screen has faded out.
						yield return new WaitForEndOfFrame();
						continue;
					}

					// Unity stops an asynchronous scene load at progress 0.9 while
					// allowSceneActivation is false, and isDone stays false until activation is
					// allowed. The scene operations set it to false when issuing the load, and it
					// is released here once the checks above pass.
					if (asyncOperation.progress >= 0.9f && asyncOperation.allowSceneActivation == false)
					{
						asyncOperation.allowSceneActivation = true;
						yield return new WaitForEndOfFrame();
						continue;
					}
					// isDone turns true only after activation, so the fade-in follows the scene
					// becoming active.
					if (IsDone())
					{
						// *Done of Start Fade In
						NScreenFadeGui.StartScreenFadeGuiIn();
						break;
					}
				}
				else
				{
					// *Waiting For Fade In
					if (NScreenFadeGui.sm_Instance != null && NScreenFadeGui.sm_Instance.FadeType == NScreenFadeGui.NFadeType.NFadeType_Out && NScreenFadeGui.sm_Instance.IsDone() == false)
					{
						yield return new WaitForEndOfFrame();
						continue;
					}
					// Synchronous scene loads only wait for the fade-out; both scene operations
					// report IsDone as soon as the load was issued.
					if (IsDone())
					{
						// * Start Fade In
						NScreenFadeGui.StartScreenFadeGuiIn();

						break;
					}
				}
			}
			else if (IsDone())
			{
				// Non-scene operations skip the AssetLoader and fade checks and stop as soon as
				// IsDone is true, with no fade-in.
				break;
			}
			yield return new WaitForEndOfFrame();
		}//while (true)
		// One extra frame is yielded after the loop ends.
		yield return null;
	}

	/// <summary>
	/// No-op defaults; the bundle operations override Unload, and none of these classes override
	/// Reset.
	/// </summary>
	public virtual void Reset() { }
	public virtual void Unload() { }
	/// <summary>
	/// These defaults describe a synchronous non-scene load, for which WaitForLoadingCo only polls
	/// IsDone.
	/// </summary>
	public virtual bool IsSceneLoading() { return false; }
	public virtual bool IsAsync() { return false; }
	public virtual AsyncOperation GetAsyncOperation() { return null; }
	#endregion LoadOperation Virtual Func

	// LoadOperation Abstract Func
	#region LoadOperation Abstract Func
	public abstract bool UpdateLoadOperation();
	public abstract bool IsDone();
	#endregion LoadOperation Abstract Func
}

//=====================================================================================================
// [LoadLevelOperation]
//=====================================================================================================
public class LoadLevelOperation : LoadOperation
{
	/* Protected Veriables */
	#region Protected Veriables	
	// *Info
	protected string m_LevelName;
	protected bool m_IsAdditive;
	protected bool m_IsAsync;
	// *AsyncOperation
	protected AsyncOperation m_AsyncOperation;
	/// <summary>
	/// Set on the first UpdateLoadOperation call and never cleared, so each instance issues its
	/// load only once.
	/// </summary>
	protected bool m_IsLoadCall;
	#endregion Protected Veriables	
	
	/* Public Functions */
	#region Public Functions	
	
	/* Constructor */
	public LoadLevelOperation(string levelName, bool isAdditive, bool async)
	{
		m_LevelName = levelName;
		m_IsAdditive = isAdditive;
		m_IsAsync = async;
	}
	
	/* Functions */
	public override AsyncOperation GetAsyncOperation()
	{
		return m_AsyncOperation;
	}
	public override bool IsSceneLoading()
	{
		return true;
	}
	public override bool IsAsync()
	{
		return m_IsAsync;
	}
	/// <summary>
	/// Always returns false; every call after the first does nothing.
	/// </summary>
	public override bool UpdateLoadOperation()
	{
		if (m_IsLoadCall)
		{
			return false;
		}
		// * Load Call
		m_IsLoadCall = true;
		if (m_IsAsync)
		{
			// * LoadSceneAsync
			m_AsyncOperation = SceneManager.LoadSceneAsync(m_LevelName,
				m_IsAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
			// Holding activation off lets WaitForLoadingCo choose when the scene switches, while
			// loading still proceeds up to progress 0.9.
			if (m_AsyncOperation != null)
			{
				m_AsyncOperation.allowSceneActivation = false;
			}
		}
		else
		{
			// * LoadScene
			SceneManager.LoadScene(m_LevelName,
				m_IsAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
		}
		return false;
	}
	public override bool IsDone()
	{
		if (m_IsAsync)
		{
			// If LoadSceneAsync gave no operation, the issued call alone counts as done, so
			// WaitForLoadingCo fades back in instead of waiting forever.
			return m_AsyncOperation != null ? m_AsyncOperation.isDone : m_IsLoadCall;
		}
		return m_IsLoadCall;
	}
	#endregion Public Functions	
}

//=====================================================================================================
// [BundleLoadLevelOperation]
//=====================================================================================================
public class BundleLoadLevelOperation : LoadOperation
{
	/* Protected Veriables */
	#region Protected Veriables	
	// *Info
	protected string m_AssetBundleName;
	protected string m_LevelName;
	/// <summary>
	/// Filled by GetLoadedAssetBundle on each UpdateLoadOperation call before the load is issued;
	/// any non-empty value makes IsDone true.
	/// </summary>
	protected string m_Error;
	protected bool m_IsAsync;
	protected bool m_IsAdditive;
	// *AsyncOperation
	protected bool m_IsLoadCall;
	protected AsyncOperation m_AsyncOperation;
	#endregion Protected Veriables

	public BundleLoadLevelOperation(string assetbundleName, string levelName, bool isAsync, bool isAdditive)
	{
		m_AssetBundleName = assetbundleName;
		m_LevelName = levelName;
		m_IsAsync = isAsync;
		m_IsAdditive = isAdditive;
	}

	/* Functions */
	public override AsyncOperation GetAsyncOperation()
	{
		return m_AsyncOperation;
	}
	public override bool IsSceneLoading()
	{
		return true;
	}
	public override bool IsAsync()
	{
		return m_IsAsync;
	}
	/// <summary>
	/// Returns true while the bundle isn't available, without marking the load as issued, so a
	/// later call retries. Once the scene load is issued it returns false, as does every later
	/// call.
	/// </summary>
	public override bool UpdateLoadOperation()
	{
		if (m_IsLoadCall)
		{
			return false;
		}

		// *Load AssetBundle
		LoadedAssetBundle bundle = AssetLoader.GetLoadedAssetBundle(m_AssetBundleName, out m_Error);
		if (bundle != null && bundle.m_AssetBundle != null)
		{
			// * Load Call
			if (m_IsAsync)
			{
				m_AsyncOperation = SceneManager.LoadSceneAsync(m_LevelName,
				m_IsAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
				if (m_AsyncOperation != null)
				{
					m_AsyncOperation.allowSceneActivation = false;
				}
			}
			else
			{
				SceneManager.LoadScene(m_LevelName,
					m_IsAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
			}
			m_IsLoadCall = true;

			return false;
		}
		return true;
	}
	/// <summary>
	/// An error ends the wait even though no scene was loaded, so WaitForLoadingCo still starts the
	/// fade-in.
	/// </summary>
	public override bool IsDone()
	{
		// *Valid Error Return True
		if (string.IsNullOrEmpty(m_Error) == false)
		{
			return true;
		}

		if (m_IsAsync)
		{
			return m_AsyncOperation != null ? m_AsyncOperation.isDone : m_IsLoadCall;
		}
		return m_IsLoadCall;
	}


	public override void Unload()
	{
		base.Unload();
		// Passes the bundle name to AssetLoader.UnloadBundleDependenciesAll, whether or not the
		// scene load was ever issued.
		AssetLoader.UnloadBundleDependenciesAll(m_AssetBundleName);
	}
}


//=====================================================================================================
// [LoadAssetOperation]
//=====================================================================================================
public abstract class LoadAssetOperation : LoadOperation
{
	/// <summary>
	/// Returns null until the asset is available, and also when the loaded object is not of type T.
	/// </summary>
	public abstract T GetAsset<T>() where T : UnityEngine.Object;
}

//=====================================================================================================
// [ResourcesLoadAssetOperation]
//=====================================================================================================
public class ResourcesLoadAssetOperation : LoadAssetOperation
{
	/* Protected Veriables */
	#region Protected Veriables
	// *Info
	protected string m_AssetName;
	protected System.Type m_Type;
	protected bool m_IsAsync;
	// *Resource Return Asset
	private ResourceRequest m_Request;
	#endregion Protected Veriables

	public ResourcesLoadAssetOperation(string assetName, System.Type type, bool isAsync)
	{
		m_AssetName = assetName;
		m_Type = type;
		m_IsAsync = isAsync;
	}
	public override T GetAsset<T>()
	{
		// Synchronous mode calls Resources.Load on every GetAsset call, so it needs no
		// UpdateLoadOperation and IsDone is true from the start.
		if (m_IsAsync == false)
		{
			UnityEngine.Object asset = Resources.Load(m_AssetName, m_Type);
			return asset as T;
		}
		else
		{
			if (m_Request != null && m_Request.isDone)
			{
				UnityEngine.Object m_asset = m_Request.asset;
				return m_asset as T;
			}
		}
		return null;
	}
	public override bool UpdateLoadOperation()
	{
		if (m_IsAsync)
		{
			if (m_Request == null)
			{
				// The request is created only once; later calls leave the running request alone.
				m_Request = Resources.LoadAsync(m_AssetName, m_Type);
			}
		}
		return false;
	}
	public override bool IsDone()
	{
		if (m_IsAsync)
		{
			// In async mode the operation stays not done until UpdateLoadOperation has started the
			// request.
			return m_Request != null && m_Request.isDone;
		}
		return true;
	}

}

//=====================================================================================================
// [BundleLoadAssetOperation]
//=====================================================================================================
public class BundleLoadAssetOperation : LoadAssetOperation
{
	/* Protected Veriables */
	#region Protected Veriables
	// *Info
	protected string m_AssetBundleName;
	protected string m_AssetName;
	protected string m_Error;
	protected System.Type m_Type;
	protected bool m_IsAsync;
	// *AssetBundleRequest
	protected bool m_IsLoadCall;
	protected AssetBundleRequest m_AssetBundleRequest;
	// *Non Async Load
	protected Object m_LoadObject;
	#endregion Protected Veriables

	/* Public Functions */
	#region Public Functions

	public BundleLoadAssetOperation(string bundleName, string assetName, System.Type type, bool isAsync)
	{
		m_AssetBundleName = bundleName;
		m_AssetName = assetName;
		m_Type = type;
		m_IsAsync = isAsync;
	}

	//* [GetAsset]
	public override T GetAsset<T>()
	{
		if (m_IsAsync)
		{
			if (m_AssetBundleRequest != null && m_AssetBundleRequest.isDone)
				return m_AssetBundleRequest.asset as T;
		}
		else
		{
			if (m_LoadObject != null)
				return m_LoadObject as T;
		}
		return null;
	}
	// *Update UpdateLoadOperation
	public override bool UpdateLoadOperation()
	{
		// As in BundleLoadLevelOperation, this returns true while the bundle isn't available, and
		// false once the asset load has been issued, after which calls do nothing.
		if (m_IsLoadCall)
		{
			return false;
		}
		// *Load AssetBundle
		LoadedAssetBundle bundle = AssetLoader.GetLoadedAssetBundle(m_AssetBundleName, out m_Error);
		if (bundle != null && bundle.m_AssetBundle != null)
		{
			// * Load AssetBundle Call Async
			if (m_IsAsync)
				m_AssetBundleRequest = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
			else
				// * Load AssetBundle Call
				m_LoadObject = bundle.m_AssetBundle.LoadAsset(m_AssetName, m_Type);

			// In synchronous mode m_LoadObject is already set here, so IsDone can rely on
			// m_IsLoadCall alone; LoadAsset returns null when the name or type is not in the
			// bundle, and GetAsset then returns null.
			m_IsLoadCall = true;
			return false;
		}
		return true;
	}

	public override bool IsDone()
	{
		// *Valid Error Return True
		if (string.IsNullOrEmpty(m_Error) == false)
		{
			return true;
		}

		// *IsAsync Return Is Done
		if (m_IsAsync)
		{
			return (m_AssetBundleRequest != null) && m_AssetBundleRequest.isDone;
		}
		// * Non Async Load Call
		return m_IsLoadCall;
	}
	#endregion Public Functions

	public override void Unload()
	{
		base.Unload();
		// Passes the bundle name to AssetLoader.UnloadBundleDependenciesAll, the same call as
		// BundleLoadLevelOperation.Unload; m_LoadObject and the request are left as they are.
		AssetLoader.UnloadBundleDependenciesAll(m_AssetBundleName);
	}
}
