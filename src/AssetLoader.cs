/*
 * Loads game assets either from Unity's Resources folder or from AssetBundles fetched from a CDN
 * through Unity's versioned cache. The bundle manifest and an XML bundle list are downloaded first
 * and supply bundle names, hashes, dependencies and tags. Static tables, reached through
 * sm_Instance (set in Awake), hold reference-counted loaded bundles, per-bundle download errors,
 * cached loaded objects and pooled inactive instances. Each bundle request becomes a WWW entry in
 * m_WWWs that Update harvests every frame into the loaded table or the error table, while
 * coroutines poll those tables to throttle, retry and wait. Bundle requests need the manifest from
 * StartDownloadManifest first.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using GameLoad;

public class AssetLoader : MonoBehaviour
{
    /// <summary>
    /// In download mode DownloadOrCollectBundles stops starting new requests while this many
    /// entries sit in m_WWWs, so bundle downloads run roughly two at a time. Loading from local
    /// paths does not use this cap; it waits for each bundle in turn instead.
    /// </summary>
    private const int m_Max_Download_Count = 2;
    /// <summary>
    /// Bundle names already queued for download. While the list is null no duplicate tracking
    /// happens. When it exists, DownloadAndLoadInternal refuses a name that is already in it, so
    /// the retry path in DownloadOrCollectBundles must remove the name before restarting it.
    /// </summary>
    protected List<string> m_WWW_DownLoadList = null;
    
    /// <summary>
    /// Base CDN address without the platform folder. DownloadURL and UDW_CDN_PATH append the
    /// platform folder to it.
    /// </summary>
    public string m_URL = string.Empty;
    /// <summary>
    /// Cached value of m_URL plus "/" plus the platform folder. It is empty whenever m_URL is
    /// empty, and every bundle URL is built by appending "/name" to it.
    /// </summary>
    protected string m_DownloadURL = string.Empty;
    
    /// <summary>
    /// Filled once by StartBundleHashList from LocalBundleInfoLoader and guarded by
    /// InitLocalHashInfoList, so later calls do not reload it.
    /// </summary>
    public static Dictionary<string, string> m_LocalHashInfoList = null;

    /// <summary>
    /// When true, the download step takes every bundle in the manifest instead of only the tagged
    /// ones, and CheckPreloadSize sums every uncached bundle. StartDownloadAndLoad then downloads
    /// only while the session is in the patch stage or when there is no session.
    /// </summary>
    public bool m_DownloadAllAtOnce = false;

    /// <summary>
    /// Read only in the editor. In a player build UseBundleSystem reports true unless
    /// m_TotalPackage is set.
    /// </summary>
    public bool m_UseBundleSystem = true;

    public bool m_ShowLogBundlePath = false;

    /// <summary>
    /// When true, UseBundleSystem reports false and CreateLoadAssetOperation sends every key to
    /// Resources, even keys that do not start with "Resources/". Start also clears
    /// m_UseBundleSystem to match.
    /// </summary>
    public bool m_TotalPackage = false;

    [HideInInspector]
    public bool m_DownloadMessageBox = true;

    public bool m_BundleDebugLog = true;

    /// <summary>
    /// Shared progress state. Download and preload coroutines set the step and move Current toward
    /// Max, and UI code reads the ratio through DownloadAndLoadListValue.
    /// </summary>
    protected static LoadAndDownloadStep m_CurrentStep = LoadAndDownloadStep.None;
    protected static int m_Current = 0;
    protected static int m_Max = 0;

    // Caching Size - 2048(MB)
    public long m_ChchingSize = 1024 * 2;

    // Manifest
    public static AssetBundleManifest m_Manifest = null;

    // BundleInfos
    private static Dictionary<string, BundleInfomation> m_BundleInfomations = new Dictionary<string, BundleInfomation>();
    // Loaded AssetBundles
    private static Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
    // Dependencies
    private static Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();
    // Download errors
    private static Dictionary<string, string> m_DownloadErrors = new Dictionary<string, string>();
    // Loaded Resources
    private static Dictionary<string, GameCachingObject> m_Cachings = new Dictionary<string, GameCachingObject>();
    // Pooling
    private static Dictionary<GameObject, List<GameObject>> m_ModelInstCachings = new Dictionary<GameObject, List<GameObject>>();

    /// <summary>
    /// In-flight requests keyed by bundle name. A key exists from DownloadAndLoadInternal until
    /// UpdateLoadOperations disposes the request after success or failure, so "key present" is how
    /// the polling coroutines tell that a bundle is still pending.
    /// </summary>
    protected Dictionary<string, WWW> m_WWWs = new Dictionary<string, WWW>();

    /// <summary>
    /// Operations ticked each frame by UpdateLoadOperations and dropped once UpdateLoadOperation
    /// returns false. LoadAsset keeps its operation out of this list and ticks it itself.
    /// </summary>
    private List<LoadOperation> m_InLoadOperations = new List<LoadOperation>();

	public List<IEnumerator>	m_DownloadAndLoadProcess = new List<IEnumerator>();
    /// <summary>
    /// Set in Awake and cleared in OnDestroy. The static helpers return defaults or do nothing
    /// while it is null; ClearUnUsedResource and the preload coroutines dereference it directly.
    /// </summary>
    public static AssetLoader sm_Instance = null;

    // property
    
    public static LoadAndDownloadStep CurrentStep	
    {
        get { return m_CurrentStep; }
        set { m_CurrentStep = value; }
    }

    /// <summary>
    /// Turns on duplicate-download tracking for DownloadAndLoadInternal. Pair it with
    /// Clear_WWW_DownLoadList, which drops the list back to null.
    /// </summary>
    public void Create_WWW_DownLoadList()
    {
        m_WWW_DownLoadList = new List<string>();
    }

    public void Clear_WWW_DownLoadList()
    {
        // Setting the list to null, not just emptying it, turns duplicate tracking off until the
        // next Create_WWW_DownLoadList call.
        if (m_WWW_DownLoadList != null)
        {
            m_WWW_DownLoadList.Clear();
            m_WWW_DownLoadList = null;
        }
    }

    /// <summary>
    /// Set by StartBundleHashList after the first load, and tested by SaveBundleHashList before it
    /// writes.
    /// </summary>
    static public bool InitLocalHashInfoList { get; set; }
    static public bool DirtyLocalHashInfo { get; set; }

    /// <summary>
    /// Average progress over the requests still in m_WWWs. Null entries count toward the divisor
    /// but add nothing. Example: requests at 0.4 and 0.8 give 0.6; one null entry plus one at 0.5
    /// gives 0.25. Finished requests are removed, so the value can fall when one completes. With
    /// nothing pending it returns 0.
    /// </summary>
    static public float DownloadValue
    {
        get
        {
            if (sm_Instance == null)
                return 0;
            
            float progress = 0.0f;
			int count = sm_Instance.m_WWWs.Count;

            foreach (KeyValuePair<string, WWW> pair in sm_Instance.m_WWWs)
            {
                if (pair.Value == null)
                    continue;
                
                progress += pair.Value.progress;
            }

            if(count > 0)
                return Mathf.Clamp(progress / count, 0.0f, 1.0f); 
            else
                return Mathf.Clamp(progress, 0.0f, 1.0f); 
        }
    }

    static public int Current{	
        get{ return m_Current; }
        set { m_Current = value; }
    }

    static public int Max{
        get{ return m_Max; }
        set { m_Max = value; }
    }

    /// <summary>
    /// Ratio of Current to Max, clamped to the range 0 to 1. Example: 3 of 12 gives 0.25. A Max of
    /// zero gives 0 rather than dividing by zero.
    /// </summary>
    static public float DownloadAndLoadListValue
    {
        get
        {
            if (m_Max > 0)
                return Mathf.Clamp((float)m_Current / (float)m_Max, 0.0f, 1.0f);

            return 0.0f;
        }
    }

    protected string DownloadURL{
        get {
            // Built lazily on first use. If m_URL is still empty the cache stays empty, so the
            // check repeats on the next read and a later m_URL is picked up.
            if(string.IsNullOrEmpty(m_DownloadURL)){
                if(string.IsNullOrEmpty(m_URL))
                {
                    m_DownloadURL = string.Empty;
                }
                else
                {
                    m_DownloadURL = string.Format("{0}/{1}", m_URL, GameLoadTools.GetPlatformFolder(Application.platform));
				}
            }

            return m_DownloadURL;
    } }

    /// <summary>
    /// Write-only setter that rebuilds the platform URL immediately. Unlike the lazy getter, it
    /// also clears a cached value when given an empty address.
    /// </summary>
    public string UDW_CDN_PATH
    {
        set
        {
            m_URL = value;
            if (string.IsNullOrEmpty(m_URL))
            {
                m_DownloadURL = string.Empty;
            }
            else
            {
                m_DownloadURL = string.Format("{0}/{1}", m_URL, GameLoadTools.GetPlatformFolder(Application.platform));
			}
        }

    }
    public static bool DownloadMessageBox{
        get {
            // Defaults to true when no loader instance exists.
            return (sm_Instance != null) ? sm_Instance.m_DownloadMessageBox : true;
    }}

    public static bool UseBundleSystem{
        get{
            // m_TotalPackage wins over everything. Otherwise the editor follows the inspector
            // flag, while a player build, or any case without an instance, uses bundles.
            if(sm_Instance != null && sm_Instance.m_TotalPackage)
                return false;

            return (Application.isEditor && sm_Instance != null) ? sm_Instance.m_UseBundleSystem : true;
    }}
    
    public static bool ShowLogBundlePath{
        get { return (Application.isEditor && sm_Instance != null) ? sm_Instance.m_ShowLogBundlePath : false; }
    }

    /// <summary>
    /// Returns the bundle names that are still pending, despite the property's name, or null when
    /// nothing is in flight.
    /// </summary>
    public static string[] DownLoadAndLoadURLs{
        get{
            if(sm_Instance == null)
                return null;

            if(sm_Instance.m_WWWs.Count <= 0)
                return null;

            return sm_Instance.m_WWWs.Keys.ToArray();
    } }

    /// <summary>
    /// Key of the preload item PreLoad_ResCo is currently handling, kept so other code can show
    /// what is being loaded.
    /// </summary>
    public static string LastPreloadObject {
        get;
        set;
    }

    public List<LoadOperation> InLoadOperations{
        get { return m_InLoadOperations; }
    }

    /// <summary>
    /// Once true, StartDownloadManifest skips downloading. InitBundleSystem sets it back to false
    /// so the next run fetches the manifest again.
    /// </summary>
    public static bool InitManifest{
        get;
        set;
    }

    /// <summary>
    /// Once true, StartDownloadBundleInfo skips downloading. InitBundleSystem resets it along with
    /// the bundle info table.
    /// </summary>
    public static bool InitBundleInfomations{
        get;
        set;
    }

    // ------------------------------------------------------------------- ---------------------- bundles
    public static LoadedAssetBundle GetLoadedAssetBundle(string bundle_name, out string error_string){
        // A recorded download error for the bundle itself returns null, with error_string holding
        // the message. After that, the bundle is held back (null) while any dependency recorded by
        // DownloadAndLoadDependenciesAll is missing from the loaded table. A dependency with an
        // error entry ends the check early and returns the bundle, with error_string set to that
        // dependency's error.
        if (m_DownloadErrors.TryGetValue(bundle_name, out error_string))
            return null;

        LoadedAssetBundle bundle = GetLoadedAssetBundle(bundle_name);
        if (bundle == null)
            return null;

        string[] dependencies = null;
        if (!m_Dependencies.TryGetValue(bundle_name, out dependencies))
            return bundle;

        if (dependencies != null)
        {
            foreach (var dependency in dependencies)
            {
                if (m_DownloadErrors.TryGetValue(dependency, out error_string))
                    return bundle;

                // Wait all dependencies
                LoadedAssetBundle dependencyBundle;
                if (!m_LoadedAssetBundles.TryGetValue(dependency, out dependencyBundle))
                    return null;
            }
        }

        return bundle;
    }

    /// <summary>
    /// Linear, case-insensitive scan, so "UI" finds a bundle stored as "ui". Other lookups use
    /// exact-key TryGetValue, so only this one tolerates case differences.
    /// </summary>
    public static LoadedAssetBundle GetLoadedAssetBundle(string bundle_name)
    {
        if (m_LoadedAssetBundles == null || m_LoadedAssetBundles.Count <= 0)
            return null;
        
        foreach (var bundle in m_LoadedAssetBundles)
        {
            if (string.Compare(bundle.Key, bundle_name, StringComparison.OrdinalIgnoreCase) == 0)
                return bundle.Value;
        }

        return null;
    }
    
    /// <summary>
    /// Does nothing when bundles are off. Otherwise it releases all cached objects and bundles and
    /// forgets the manifest and the bundle list, so the next StartDownloadManifest and
    /// StartDownloadBundleInfo download them again.
    /// </summary>
    public static void InitBundleSystem(){
        if(!UseBundleSystem)
            return;

        UnloadAll(true, true);

        // manifest
        InitManifest = false;
        if (m_Manifest != null)
            m_Manifest = null;

        // bundle infomations
        InitBundleInfomations = false;
        if(m_BundleInfomations != null)
            m_BundleInfomations.Clear();
    }

    /// <summary>
    /// 실시간 번들 정보 갱신
    /// </summary>
    public IEnumerator StartBundleHashList()
    {
        // Loads the local hash list only on the first call, then yields one frame in every case so
        // callers can chain it as a coroutine step.
        if (UseBundleSystem)
        {
            if (InitLocalHashInfoList == false)
            {
                InitLocalHashInfoList = true;
                m_LocalHashInfoList = LocalBundleInfoLoader.LoadLocalBundleInfo();
            }
        }

        yield return null;
    }

    public IEnumerator SaveBundleHashList()
    {
        if (UseBundleSystem)
        {
            // Writing is skipped until StartBundleHashList has set InitLocalHashInfoList.
            if (InitLocalHashInfoList)
            {
                if (m_BundleInfomations != null && m_LocalHashInfoList != null)
                {
                    foreach (var pair in m_BundleInfomations)
                    {
                        if (m_LocalHashInfoList.ContainsKey(pair.Key) == false)
                        {
                            m_LocalHashInfoList.Remove(pair.Key);
                        }
                    }
                }

                LocalBundleInfoLoader.SaveLocalBundleInfo();
            }
        }

        yield return null;
    }

    /// <summary>
    /// Downloads the platform manifest bundle, located at DownloadURL/&lt;platform
    /// folder&gt;/&lt;platform folder&gt;.unity3d, and keeps its AssetBundleManifest. A network
    /// error shows a retry or quit alert and downloads again. A response without an error leaves
    /// the loop whether or not a manifest was found, so m_Manifest can still be null afterwards;
    /// StartDownloadAndLoad checks for that.
    /// </summary>
    public IEnumerator StartDownloadManifest()
    {
        CurrentStep = LoadAndDownloadStep.AssetBundleManifest;

        if (UseBundleSystem)
        {
            if (InitManifest == false)
            {
                m_Manifest = null;

                string manifestURL = DownloadURL + "/" + GameLoadTools.GetPlatformFolder(Application.platform) + ".unity3d";

                while (true)
                {
                    string szError = string.Empty;

                    WWW download = new WWW(manifestURL);
                    yield return download;

                    szError = download.error;

                    // Contains guards LoadAsset. A bundle that loads but lacks the
                    // "AssetBundleManifest" entry leaves m_Manifest null and InitManifest false.
                    if (download.assetBundle != null && download.assetBundle.Contains("AssetBundleManifest"))
                    {
                        m_Manifest = download.assetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");

                        /// 다운로드는 되었는데 매니페스트가 없음
                        if(m_Manifest == null)
                        {
                            string message = string.Format(NUtil.Localize("DownloadFailed_Info"), LoadAndDownloadStep.AssetBundleManifest);
                            NPlatformManager.OpenAlert(NUtil.Localize("Label_Common_Notify"), message, () =>
                            {
                                // 확인, 앱 종료
                                NApplication.AppQuit();
                            });
                        }

                        // Unload(false) frees the bundle file but keeps the manifest object
                        // already loaded from it alive.
                        download.assetBundle.Unload(false);

                        InitManifest = true;
                    }

                    download.Dispose();
                    download = null;

                    // szError is read before Dispose, because the request object is gone after
                    // that.
                    if (string.IsNullOrEmpty(szError) == false)
                    {
                        Debug.LogError("GameLoader::StartDownloadManifest - download failed");
                        bool retry = false;

                        string szAskMessage = string.Format("{0}\n{1}", NUtil.Localize("DownloadFailed"), NUtil.Localize("DownloadRetry"));
                        NPlatformManager.OpenAlert(NUtil.Localize("Label_Common_Notify"), szAskMessage, () =>
                        {
                            // 재시도
                            retry = true;
                        }, () =>
                        {
                            // 종료
                            NApplication.AppQuit();
                        });

                        // The retry flag is captured by the alert callback. The quit callback ends
                        // the app, so only the retry choice lets this wait finish.
                        while (!retry){
                            yield return new WaitForEndOfFrame();
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Downloads bundle_infos.xml from DownloadURL and fills m_BundleInfomations, keyed by each
    /// entry's Name, with size, tags and preload flags. It uses the same retry-on-network-error
    /// loop as the manifest download. A parse failure raises a quit alert and leaves
    /// InitBundleInfomations false.
    /// </summary>
    public IEnumerator StartDownloadBundleInfo()
    {
        CurrentStep = LoadAndDownloadStep.AssetBundleInfo;

        if (UseBundleSystem)
        {
            if (InitBundleInfomations == false)
            {
                // The table is cleared before parsing because Dictionary.Add throws on a key that
                // is already present. The XML must also not list the same Name twice.
                m_BundleInfomations.Clear();

                string infoURL = DownloadURL + "/bundle_infos.xml";

                while (true)
                {
                    WWW download = new WWW(infoURL);
                    yield return download;

                    string szError = download.error;

                    if (string.IsNullOrEmpty(szError))
                    {
                        BundleInfomation[] infomations = GameLoadTools.ReadXml(download.text);
                        if (infomations == null)
                        {
                            string message = string.Format(NUtil.Localize("DownloadFailed_Info"), LoadAndDownloadStep.AssetBundleInfo);
                            NPlatformManager.OpenAlert(NUtil.Localize("Label_Common_Notify"), message, () =>
                            {
                                // 확인, 앱 종료
                                NApplication.AppQuit();
                            });
                        }
                        else
                        {
                            for (int i = 0; i < infomations.Length; ++i)
                            {
                                if (infomations[i] == null)
                                    continue;

                                // Null entries from the parser are skipped.
                                m_BundleInfomations.Add(infomations[i].Name, infomations[i]);
                            }

                            InitBundleInfomations = true;
                        }
                    }

                    download.Dispose();
                    download = null;

                    if (string.IsNullOrEmpty(szError) == false)
                    {
                        Debug.LogError("GameLoader::StartDownloadBundleInfo - download failed");
                        bool retry = false;

                        string szAskMessage = string.Format("{0}\n{1}", NUtil.Localize("DownloadFailed"), NUtil.Localize("DownloadRetry"));
                        NPlatformManager.OpenAlert(NUtil.Localize("Label_Common_Notify"), szAskMessage, () =>
                        {
                            // 재시도
                            retry = true;
                        }, () =>
                        {
                            // 종료
                            NApplication.AppQuit();
                        });

                        while (!retry)
                        {
                            yield return new WaitForEndOfFrame();
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }

    public IEnumerator DownloadOrCollectBundles(string[] bundleNames, bool isDownload, bool RegistStep = true)
    {
        // Example: ["ui"], whose manifest dependencies are ["shared"], becomes ["ui","shared"]. In
        // download mode, if "shared" is already cached under its hash, only ["ui"] remains.
        string[] DownloadOrCollectBundleNames = isDownload ? CheckVersionCached(CollectDependencies(bundleNames)) : CollectDependencies(bundleNames);
			
        // Null comes back only when the input or the manifest is null. An empty array continues,
        // sets Max to 0 and takes the advert branch below.
        if (DownloadOrCollectBundleNames == null)
            yield break;

        DebugLogCat("DownloadOrCollectBundles", DownloadOrCollectBundleNames);

        List<string> tryDownloadList = new List<string>();
        List<string> doneDownloadList = new List<string>();

        if (RegistStep)
            CurrentStep = (isDownload ? LoadAndDownloadStep.AssetBundleDownload : LoadAndDownloadStep.AssetBundleLoad);

		Current = 0;
		Max = DownloadOrCollectBundleNames.Length;
        int errAlertTry = 0;

        // With something to download, the patch video plays and any loading-screen advert is
        // destroyed. Otherwise the video stops and an advert prefab is shown if none is present.
        // CurrentStep may be left over from an earlier step when RegistStep is false.
        if (Max > 0 && CurrentStep == LoadAndDownloadStep.AssetBundleDownload) {
            if (NPacthManager.sm_Instance != null) {
                NPacthManager.sm_Instance.StartVideo();
            }
            if (NSceneLoadingRootGui.sm_Instance != null && NSceneLoadingRootGui.sm_Instance.AdvObj != null) {
                Destroy(NSceneLoadingRootGui.sm_Instance.AdvObj);
            }
        }
        else {
            if (NPacthManager.sm_Instance != null) {
                NPacthManager.sm_Instance.StopVideo();
            }
            if (NSceneLoadingRootGui.sm_Instance != null && NSceneLoadingRootGui.sm_Instance.AdvObj == null) {
                // The "Resources/" prefix sends this key through Resources rather than bundles, so
                // the advert can load while bundles are still missing.
                GameObject advObj = LoadAsset<GameObject>("Resources/Prefabs/UI/Adv/NAdv001.prefab");
                if (advObj != null) {
                    NSceneLoadingRootGui.sm_Instance.SetAd(advObj);
                }
            }
        }

        for (int i = 0; i < DownloadOrCollectBundleNames.Length; ++i)
        {
            LoadedAssetBundle loadedBundle = GetLoadedAssetBundle(DownloadOrCollectBundleNames[i]);

            // Download And Load Bundle
            if (loadedBundle == null)
            {
                // DownloadAndLoadInternal returns false only when it has just started a new
                // request. True means the bundle was already loaded (its reference count was
                // raised), pending or queued, so nothing is tracked for it here.
                if (!DownloadAndLoadInternal(DownloadOrCollectBundleNames[i], isDownload))
                {
                    Debug.LogFormat("DownloadAndLoad - bundle name {0}", DownloadOrCollectBundleNames[i]);

                    tryDownloadList.Add(DownloadOrCollectBundleNames[i]);
                    // Each newly started request resets the alert counter, so the first failure of
                    // a new bundle always shows an alert.
                    errAlertTry = 0;

					if(isDownload)
					{
						// Throttling example with 5 names and a cap of 2: at i=1 two requests are
						// pending, so the loop waits for one to finish. From i=3 on, i+2 reaches
						// the length, so the second loop drains every pending request before
						// moving on.
						while(m_WWWs.Count >= m_Max_Download_Count)							
	                        yield return new WaitForEndOfFrame();
						while(m_WWWs.Count > 0 && (i + m_Max_Download_Count) >= DownloadOrCollectBundleNames.Length)
							yield return new WaitForEndOfFrame();
					}
					else
					{
	                    // In local mode each bundle is waited on until its own request leaves
	                    // m_WWWs, one at a time.
	                    while (m_WWWs.ContainsKey(DownloadOrCollectBundleNames[i]))
	                    	yield return new WaitForEndOfFrame();
					}
                }
            }

            // Polling pass over the started bundles. Pending ones are skipped for now. A finished
            // one either has an error entry, in which case it is restarted at the same index and
            // checked again, or it succeeded, in which case it is marked done and counted into
            // Current. tryCount advances only on pending or success, so a failing bundle blocks
            // the pass until it loads.
            int tryCount = 0;
            while (tryCount < tryDownloadList.Count)
            {
                string chechBundle = tryDownloadList[tryCount];

                if (m_WWWs.ContainsKey(chechBundle))
                {
                    ++tryCount;

                    yield return new WaitForEndOfFrame();
                }
                else
                {
                    string error = string.Empty;

                    // Download Fail
                    if (m_DownloadErrors.TryGetValue(chechBundle, out error))
                    {
                        Debug.LogError("GameLoader::DownloadOrCollectBundles : " + error);
                        bool retry = false;

                        string szAskMessage = string.Format("{0}\n{1}", NUtil.Localize("DownloadFailed"), NUtil.Localize("DownloadRetry"));

                        // Worked sequence: the alert shows only while the counter is 0. Failures
                        // 2, 3 and 4 of a row retry silently after one second each. The fourth
                        // pushes the counter to 4, which resets it to 0, so failures 1, 5, 9 and
                        // so on ask the user.
                        if (errAlertTry == 0)
                        {
                            NPlatformManager.OpenAlert(NUtil.Localize("Label_Common_Notify"), szAskMessage, () =>
                            {
                                // 재시도
                                retry = true;
                            }, () =>
                            {
                                // 종료
                                NApplication.AppQuit();
                            });

                            while (!retry)
                            {
                                yield return new WaitForEndOfFrame();
                            }
                        }


                        ++errAlertTry;
                        yield return new WaitForSeconds(1.0f);

                        if (errAlertTry > 3)
                            errAlertTry = 0;

                        // Both the error entry and the queued name are removed before restarting.
                        // Otherwise DownloadAndLoadInternal would find the name in
                        // m_WWW_DownLoadList and return without starting a request.
                        if (m_DownloadErrors.ContainsKey(chechBundle))
                        {
                            m_DownloadErrors.Remove(chechBundle);
                        }

                        if (m_WWW_DownLoadList != null && string.IsNullOrEmpty(m_WWW_DownLoadList.Find(s => { return s == chechBundle; })) == false)
                        {
                            m_WWW_DownLoadList.Remove(chechBundle);
                        }

                        // The return value is ignored, and the bundle stays at the same tryCount
                        // position, so the next loop iteration polls the new request.
                        DownloadAndLoadInternal(chechBundle, isDownload);
                    }
                    else
                    {
                        doneDownloadList.Add(chechBundle);
                        ++Current;

                        ++tryCount;
                    }

                    yield return new WaitForEndOfFrame();
                }
            }

            // Finished names are removed after the polling pass rather than inside it, so the
            // index walk over tryDownloadList is not shifted mid-pass.
            if (doneDownloadList.Count > 0)
            {
                for (int l = 0; l < doneDownloadList.Count; ++l)
                {
                    tryDownloadList.Remove(doneDownloadList[l]);
                }

                doneDownloadList.Clear();
            }
        }
    }

    // Dependencies를 먼저 받고 BundleName을 받음
    private void DownloadAndLoadDependenciesAll(string bundleName, bool isDownLoad){
        // Starts requests for every dependency and then for the bundle itself. The dependency list
        // is recorded once in m_Dependencies, which GetLoadedAssetBundle uses to hold a bundle
        // back until its dependencies load and UnloadBundleInternal clears at zero references.
        // Bundles already loaded get their reference count raised instead of a new request.
        if(m_Manifest == null)
        {
            Debug.LogError("GameLoader::DownloadAndLoadDependenciesAll - m_Manifest is null");
            return;
        }

        if (string.IsNullOrEmpty(bundleName))
        {
            Debug.LogError("GameLoader::DownloadAndLoadDependenciesAll - download bundle name is null");
            return;
        }
        
        // GetAllDependencies returns the full transitive list, so nested dependencies are started
        // here too and need no recursion.
        string[] dependencies = m_Manifest.GetAllDependencies(bundleName);
        
        if (dependencies != null && dependencies.Length > 0)
        {
            if (!m_Dependencies.ContainsKey(bundleName))
                m_Dependencies.Add(bundleName, dependencies);
            
            for (int d = 0; d < dependencies.Length; ++d)
            {
                string dependency = dependencies[d];
                if (string.IsNullOrEmpty(dependency))
                    continue;
            
                DownloadAndLoadInternal(dependency, isDownLoad);
            }
        }

        DownloadAndLoadInternal(bundleName, isDownLoad);
    }
	
    // 받아오기 와 번들로드 (캐쉬)            
    private bool DownloadAndLoadInternal(string bundleName, bool downLoad)
    {
        // Return value: true means no new request was started (empty name, already loaded, already
        // pending or already queued); false means a request was just added to m_WWWs.
        if(string.IsNullOrEmpty(bundleName))
        {
            Debug.LogError("GameLoader::DownloadAndLoadInternal - download bundle name is null");
            return true;
        }

        LoadedAssetBundle loadedBundle = GetLoadedAssetBundle(bundleName);
        if (loadedBundle != null) {
            // Reference counting: every extra request for a loaded bundle adds one, and each
            // UnloadBundleInternal call takes one away. Example: two extra requests mean two more
            // unload calls before the bundle is really unloaded.
            loadedBundle.m_ReferencedCount += 1;
            Debug.LogFormat("DownloadAndLoadInternal - {0}, ref {1}", bundleName, loadedBundle.m_ReferencedCount );
            return true;
        }
        else if(m_WWWs.ContainsKey(bundleName))
        {
            // 이미 받고 있던 정보
            return true;
        }

        // Duplicate queuing is checked only for downloads, and only while the tracking list
        // exists. Find returns null when the name is absent.
        if (m_WWW_DownLoadList != null && downLoad)
        {
            if (string.IsNullOrEmpty(m_WWW_DownLoadList.Find(s => { return s == bundleName; })) == false)
            {
                // 이미 다운로드 중이다.
                return true;
            }

            m_WWW_DownLoadList.Add(bundleName);
        }

        if (m_BundleDebugLog)
        {
            Debug.LogFormat("------------------DownloadAndLoadInternal\n-----{0}", bundleName);
        }

        // A stale error from an earlier attempt is cleared so pollers do not read the new request
        // as failed. It also keeps m_DownloadErrors.Add in UpdateLoadOperations from hitting an
        // existing key.
        if (m_DownloadErrors.ContainsKey(bundleName))
        {
            m_DownloadErrors.Remove(bundleName);
        }

		string pathOrURL = string.Empty;
		if(downLoad)
		{
			pathOrURL = string.Format("{0}/{1}", DownloadURL, bundleName);
		}
		else
		{
			pathOrURL = string.Format("file://{0}", bundleName);
		}

        // m_Manifest must be set, because its hash is read here. A cached copy whose hash matches
        // is served without the network, while a new hash forces a fresh download.
        WWW download = WWW.LoadFromCacheOrDownload(pathOrURL, m_Manifest.GetAssetBundleHash(bundleName));
		m_WWWs.Add(bundleName, download);

        if (m_BundleDebugLog)
        {
            Debug.LogFormat("------------------DownloadAndLoadInternal - m_WWWs.add \n-----{0}, {1}", bundleName, m_WWWs.Count);
        }

        return false;
    }

    /// <summary>
    /// Called from Update every frame. Each pending request ends in one of three ways: an error
    /// recorded in m_DownloadErrors, a bundle added to m_LoadedAssetBundles, or still waiting.
    /// Finished keys are collected and removed afterwards because changing a dictionary inside its
    /// own foreach throws. Registered load operations are then ticked.
    /// </summary>
    public void UpdateLoadOperations()
    {
        List<string> removeList = new List<string>();

        foreach (KeyValuePair<string, WWW> www in m_WWWs)
        {
            WWW download = www.Value;

            if (download == null)
            {
                if(m_BundleDebugLog)
                    Debug.Log("------------------UpdateLoadOperations - www is null");

                // Add throws if the key already has an error. DownloadAndLoadInternal and the
                // retry path remove old entries before starting again, which keeps each key to at
                // most one error.
                m_DownloadErrors.Add(www.Key, string.Format("{0} is not a valid www.", www.Key));
                removeList.Add(www.Key);
                continue;
            }

            // Error
            if (!string.IsNullOrEmpty(download.error))
            {
                m_DownloadErrors.Add(www.Key, string.Format("Failed downloading bundle {0} from {1}: {2}", www.Key, download.url, download.error));
                removeList.Add(www.Key);
                continue;
            }

            // few frame
            if (download.isDone)
            {
                if (m_BundleDebugLog)
                    Debug.Log("------------------UpdateLoadOperations - download.isDone");

                AssetBundle assetBundle = download.assetBundle;
                // Unity's bool conversion on an Object is false for both null and destroyed
                // objects.
                if (!assetBundle)
                {
                    if (m_BundleDebugLog)
                        Debug.Log("------------------UpdateLoadOperations - bundle is null");

                    m_DownloadErrors.Add(www.Key, string.Format("{0} is not a valid asset bundle.", www.Key));
                    removeList.Add(www.Key);

                    continue;
                }
                
                // Stored under the exact request key, which is what UnloadBundleInternal's
                // exact-key lookup expects.
                m_LoadedAssetBundles.Add(www.Key, new LoadedAssetBundle(download.assetBundle));
                if (m_BundleDebugLog)
                    Debug.Log("------------------UpdateLoadOperations - new loaded bundle");

                removeList.Add(www.Key);
            }
        }

        foreach (string key in removeList)
        {
            if (string.IsNullOrEmpty(key))
                continue;
            
            // Disposing and removing the entry is the signal the polling loops wait for; after
            // that, success or failure is read from the two tables.
            WWW w = m_WWWs[key];
            if (w != null)
            {
                w.Dispose();
            }
            m_WWWs.Remove(key);

            if (m_BundleDebugLog)
                Debug.Log("------------------UpdateLoadOperations - remove www");
        }

        if(m_InLoadOperations != null && m_InLoadOperations.Count> 0)
        {
            if (m_BundleDebugLog)
                Debug.LogFormat("------------------UpdateLoadOperations - m_InLoadOperations Count - {0}", m_InLoadOperations.Count);

            // update
            LoadOperation[] removedListLoad = new LoadOperation[m_InLoadOperations.Count];
            for (int i = 0; i < m_InLoadOperations.Count; i++)
            {
                if (m_InLoadOperations[i] != null)
                {
                    if (m_InLoadOperations[i].UpdateLoadOperation() == false)
                    {
                        removedListLoad[i] = m_InLoadOperations[i];

                        if (m_BundleDebugLog)
                            Debug.LogFormat("------------------UpdateLoadOperations - m_InLoadOperations RemoveAt - {0}", i);
                    }
                }
            }

            // remove
            for (int i = 0; i < removedListLoad.Length;++i )
            {
                if (removedListLoad[i] != null)
                    m_InLoadOperations.Remove(removedListLoad[i]);
            }
            removedListLoad = null;
        }
    }
    
    /// <summary>
    /// Keys starting with "Resources/" (or any key under m_TotalPackage) become Resources paths.
    /// Example: "Resources/Prefabs/UI/Adv/NAdv001.prefab" becomes "prefabs/ui/adv/nadv001". Other
    /// keys get an "Assets/" prefix if they lack one, are mapped to a bundle by FindBundle, and
    /// have their bundles started in local mode; the asset name is the file name, for example
    /// "Hero.prefab". Returns null when no bundle covers the key.
    /// </summary>
    private LoadAssetOperation CreateLoadAssetOperation(string key, System.Type type, bool async, bool add_oper = true)
    {
        if(string.IsNullOrEmpty(key))
        {
            Debug.LogError("GameLoader::CreateLoadAssetOperation - key is null");
            return null;
        }

        LoadAssetOperation operation = null;

        int index = key.IndexOf("Resources/");

        if (index == 0 || m_TotalPackage)
        {
            string newKey = key.ToLower();
            if(index == 0)
            {
                // The prefix index comes from the original key but the cut is made on the
                // lowercased copy; both have the same length, so the offset of 10 characters still
                // fits.
                int subIndex = index + "Resources/".Length;
                newKey = newKey.Substring(subIndex, newKey.Length - subIndex);
            }
            // The extension is stripped because Resources paths are written without one.
            if(newKey.LastIndexOf(".") >= 0)
            {
                newKey = newKey.Substring(0, newKey.LastIndexOf("."));
            }
		
            operation = new ResourcesLoadAssetOperation(newKey, type, async);
        }
        else
        {
            string newKey = key;
            if(key.IndexOf("Assets/") < 0)
            {
                newKey = string.Format("Assets/{0}", key);
            }

            string bundleName = FindBundle(newKey);
            if (string.IsNullOrEmpty(bundleName))
                return null;
            
            // Local-mode start of the bundle and its dependencies. A bundle already loaded only
            // gets its reference count raised here, and the operation finishes its work in later
            // frames.
            DownloadAndLoadDependenciesAll(bundleName, false);
            operation = new BundleLoadAssetOperation(bundleName, Path.GetFileName(key), type, async);
        }

        if(operation != null)
        {
            // With add_oper false the caller owns the ticking, as LoadAsset does. Otherwise Update
            // ticks the operation until it reports done.
            if (add_oper)
                m_InLoadOperations.Add(operation);
        }

		return operation;
    }

    /// <summary>
    /// Scenes that Unity can already load by name, for example "Stage01" from
    /// "Scenes/Stage01.unity", load directly. Otherwise the scene's bundle is found and started in
    /// local mode and a bundle scene operation is created. The operation is always registered for
    /// Update to tick, and null comes back when no bundle covers the key.
    /// </summary>
    private LoadOperation CreateLoadLevelOperation(string key, bool isAdditive, bool async)
    {
        if(string.IsNullOrEmpty(key))
        {
            Debug.LogError("GameLoader::CreateLoadLevelOperation - key is null");
            return null;
        }

        LoadOperation op = null;

        string levelName = Path.GetFileNameWithoutExtension(key);
  		if (Application.CanStreamedLevelBeLoaded (levelName))
        {
            op = new LoadLevelOperation(levelName, isAdditive, async);
        }
        else
        {
            string newKey = key;
            if (key.IndexOf("Assets/") < 0)
            {
                newKey = string.Format("Assets/{0}", key);
            }

            string bundleName = FindBundle(newKey);
            if (string.IsNullOrEmpty(bundleName))
                return null;

            DownloadAndLoadDependenciesAll(bundleName, false);

            op = new BundleLoadLevelOperation(bundleName, Path.GetFileNameWithoutExtension(key), async, isAdditive);
        }

        if (op != null)
        {
            m_InLoadOperations.Add(op);            
        }

		return op;
    }

    /// <summary>
    /// Releases one reference on each loaded bundle whose info entry fails CompareTag for the given
    /// tags. Loaded bundles without an info entry are left alone.
    /// </summary>
    public static void UnloadBundlesExceptTag(string[] except_tags, bool unloadAll)
    {
		string[] bundleNames = GetLoadedBundleNamesExceptTag(except_tags);
        if (bundleNames == null)
            return;
        
        if(sm_Instance != null)
            sm_Instance.DebugLogCat("UnloadBundlesExceptTag", bundleNames);

		for (int i = 0; i < bundleNames.Length;++i )
        {
            UnloadBundleInternal(bundleNames[i], unloadAll);
        }
    }
	
    /// <summary>
    /// Releases one reference on each bundle in the bundle list that CompareTag matches. Null or
    /// empty tags do nothing, and bundles that are not loaded are ignored inside
    /// UnloadBundleInternal.
    /// </summary>
    public static void UnloadBundles(string[] tags, bool unloadAll)
    {
		if(tags == null)
			return;

		if(tags.Length <= 0)
			return;

		string[] bundleNames = GetBundleNames(tags);
        if (bundleNames == null)
            return;

        if(sm_Instance != null)
            sm_Instance.DebugLogCat("UnloadBundles", bundleNames);

        for (int i = 0; i < bundleNames.Length; i++)
        {
            UnloadBundleInternal(bundleNames[i], unloadAll);
        }
    }

    /// <summary>
    /// Releases one reference per listed name. Repeated names release repeatedly.
    /// </summary>
    public static void UnloadBundlesByName(string[] bundleNames, bool unloadAll)
    {
        if (bundleNames == null)
            return;

        if (sm_Instance != null)
            sm_Instance.DebugLogCat("UnloadBundles", bundleNames);

        for (int i = 0; i < bundleNames.Length; i++)
        {
            UnloadBundleInternal(bundleNames[i], unloadAll);
        }
    }

    /// <summary>
    /// Maps asset keys to bundle names, prefixing "Assets/" where missing, for example
    /// "Models/Hero.prefab" becomes "Assets/Models/Hero.prefab". It then releases each distinct
    /// bundle once with unloadAll false, so objects already loaded from those bundles stay alive.
    /// Keys with no bundle are skipped.
    /// </summary>
    public static void UnloadUnUsedBundles(List<string> remove_keys)
    {
        if (sm_Instance == null)
            return;

        if (remove_keys == null || remove_keys.Count == 0)
            return;

        List<string> removeBundleKey = new List<string>();
        foreach(string aKey in remove_keys)
        {
            string newKey = aKey;
            if (aKey.IndexOf("Assets/") < 0)
            {
                newKey = string.Format("Assets/{0}", aKey);
            }

            string bundleName = sm_Instance.FindBundle(newKey);
            if(string.IsNullOrEmpty(bundleName))
            {
                continue;
            }

            // This compares against the stored bundle names, so each bundle name is added only
            // once.
            if (removeBundleKey.FindIndex(s => { return string.Compare(s, bundleName, StringComparison.OrdinalIgnoreCase) == 0; }) >= 0)
                continue;

            removeBundleKey.Add(bundleName);
        }

        if(removeBundleKey.Count > 0)
        {
            UnloadBundlesByName(removeBundleKey.ToArray(), false);
        }
    }

    /// <summary>
    /// Walks every bundle named in the manifest and releases one reference on each loaded one.
    /// Without a manifest nothing happens.
    /// </summary>
    public static void UnloadBundles(bool unloadAll)
    {
        string[] bundles = null;

        if(m_Manifest != null) {
            bundles = m_Manifest.GetAllAssetBundles();

            for (int i = 0; i < bundles.Length; ++i)
            {
                UnloadBundleInternal(bundles[i], unloadAll);
            }
        }
    }

    /// <summary>
    /// Mirror of DownloadAndLoadDependenciesAll: it releases one reference on every transitive
    /// dependency and then on the bundle itself, matching the references that call added.
    /// </summary>
    public static void UnloadBundleDependenciesAll(string bundleName){
        if(m_Manifest == null)
        {
            Debug.LogError("GameLoader::UnloadBundleDependenciesAll - m_Manifest is null");
            return;
        }
        
        if (string.IsNullOrEmpty(bundleName))
        {
            Debug.LogError("GameLoader::UnloadBundleDependenciesAll - download bundle name is null");
            return;
        }

        string[] dependencies = m_Manifest.GetAllDependencies(bundleName);
        
        // shared bundles - 다른 번들에서 품
        if (dependencies != null)
        {
            for (int d = 0; d < dependencies.Length; ++d)
            {
                string dependency = dependencies[d];
                if (string.IsNullOrEmpty(dependency))
                    continue;

                UnloadBundleInternal(dependency);
            }
        }

        UnloadBundleInternal(bundleName);
    }

    /// <summary>
    /// Takes one reference away. At zero or below, the dependency record is dropped, the bundle is
    /// unloaded and it leaves the loaded table. Example: a count of 2 goes to 1 and the bundle
    /// stays; the next call reaches 0 and unloads it. unloadAllLoadedObject true also destroys
    /// objects already loaded from the bundle. The lookup is exact-key, and unknown names return
    /// without logging.
    /// </summary>
    public static void UnloadBundleInternal(string bundleName, bool unloadAllLoadedObject = false)
    {
        if(string.IsNullOrEmpty(bundleName))
        {
            return;
        }

        LoadedAssetBundle refCountBundle = null;
        m_LoadedAssetBundles.TryGetValue(bundleName, out refCountBundle);

        if (refCountBundle == null)
            return;

        LoadedAssetBundle loaded = refCountBundle;
        if ((--loaded.m_ReferencedCount) <= 0)
        {
            if (m_Dependencies.ContainsKey(bundleName))
                m_Dependencies.Remove(bundleName);
            

            if (refCountBundle.m_AssetBundle != null) refCountBundle.m_AssetBundle.Unload(unloadAllLoadedObject);
            m_LoadedAssetBundles.Remove(bundleName);
        }

        Debug.LogFormat("UnloadBundleInternal - {0}, ref {1}", bundleName, refCountBundle.m_ReferencedCount);
    }

    /// <summary>
    /// Keeps the names whose manifest hash is not in Unity's cache for the DownloadURL address,
    /// with duplicates dropped. An empty array means everything is cached, and null means there is
    /// no input or no manifest.
    /// </summary>
    private string[] CheckVersionCached(string[] bundleNames)
    {
        if (bundleNames == null || m_Manifest == null)
            return null;

        List<string> cachedList = new List<string>();

        for (int i = 0; i < bundleNames.Length;++i )
        {
            string bundleFileName = bundleNames[i];
            if (string.IsNullOrEmpty(bundleFileName))
                continue;

            string downloadURL = DownloadURL + "/" + bundleFileName;
            Hash128 version = m_Manifest.GetAssetBundleHash(bundleFileName);

            if (Caching.IsVersionCached(downloadURL, version))
                continue;

            if (cachedList.Contains(bundleFileName) == false)
                cachedList.Add(bundleFileName);            
        }

        return cachedList.ToArray();
    }

    private string[] CheckPreload(string[] bundleNames)
    {
        if (bundleNames == null)
            return null;

        List<string> preList = new List<string>();

        for (int i = 0; i < bundleNames.Length; ++i)
        {
            string bundleFileName = bundleNames[i];
            if (string.IsNullOrEmpty(bundleFileName))
                continue;

            BundleInfomation infomation = null;
            m_BundleInfomations.TryGetValue(bundleFileName, out infomation);

            if (infomation == null)
                continue;

            if (preList.Contains(infomation.Name) == false && infomation.IsPreload)
                preList.Add(infomation.Name);
        }

        return preList.ToArray();
    }

    /// <summary>
    /// Sums BundleInfomation.Size over the bundles, including dependencies, that would still need
    /// downloading. Example: a tag selects "ui" (300) whose dependency "shared" (200) is cached,
    /// giving 300. Bundles without an info entry add nothing. With m_DownloadAllAtOnce the tags are
    /// ignored and every manifest bundle is considered.
    /// </summary>
    public long CheckPreloadSize(string[] bundleTags)
    {
        long total = 0;
        if (m_DownloadAllAtOnce == true)
        {
            if (m_Manifest != null)
            {
                string[] bundleNames = m_Manifest.GetAllAssetBundles();
                if (bundleNames == null)
                    return 0;

                string[] notVersionCache = CheckVersionCached(CollectDependencies(bundleNames));
                if (notVersionCache == null)
                    return 0;

                for (int i = 0; i < notVersionCache.Length; ++i)
                {
                    string bundleFileName = notVersionCache[i];
                    if (string.IsNullOrEmpty(bundleFileName))
                        continue;

                    BundleInfomation infomation = null;
                    m_BundleInfomations.TryGetValue(bundleFileName, out infomation);
                    if (infomation == null)
                        continue;

                    total += infomation.Size;
                }
            }
        }
        else
        {
            string[] bundleNames = GetBundleNames(bundleTags);
            if (bundleNames == null)
                return 0;
            
            string[] notVersionCache = CheckVersionCached(CollectDependencies(bundleNames));
            if (notVersionCache == null)
                return 0;

            for (int i = 0; i < notVersionCache.Length; ++i)
            {
                string bundleFileName = notVersionCache[i];
                if (string.IsNullOrEmpty(bundleFileName))
                    continue;

                BundleInfomation infomation = null;
                m_BundleInfomations.TryGetValue(bundleFileName, out infomation);
                if (infomation == null)
                    continue;

                total += infomation.Size;
            }
        }

        return total;
    }

    /// <summary>
    /// Collects the distinct names of bundle list entries that CompareTag accepts for this single
    /// tag string.
    /// </summary>
    public static string[] GetBundleNames(string tags)
    {
        List<string> bundle_names = new List<string>();

        foreach (KeyValuePair<string, BundleInfomation> info in m_BundleInfomations)
        {
            BundleInfomation information = info.Value;
            if(information == null)
                continue;

            if (bundle_names.Contains(information.Name) == false && information.CompareTag(tags))
                bundle_names.Add(information.Name);
        }

        return bundle_names.ToArray();
    }

    /// <summary>
    /// Array form of the tag lookup. Null tags return null, and an empty result is an empty array.
    /// </summary>
    public static string[] GetBundleNames(string[] tags)
    {
        if (tags == null)
            return null;

        List<string> bundle_names = new List<string>();

        foreach (KeyValuePair<string, BundleInfomation> info in m_BundleInfomations)
        {
            BundleInfomation information = info.Value;
            if (information == null)
                continue;

            if (bundle_names.Contains(information.Name) == false && information.CompareTag(tags))
                bundle_names.Add(information.Name);
        }

        return bundle_names.ToArray();
	}

    /// <summary>
    /// Only bundles that are both loaded and in the bundle list are considered; those CompareTag
    /// rejects are returned for release.
    /// </summary>
    private static string[] GetLoadedBundleNamesExceptTag(string[] except_tag)
    {
        if (except_tag == null)
            return null;

        List<string> bundle_names = new List<string>();

        foreach (var loadedBundle in m_LoadedAssetBundles)
        {
            if (loadedBundle.Value == null)
                continue;

            BundleInfomation info;
            if (!m_BundleInfomations.TryGetValue(loadedBundle.Key, out info))
                continue;

            if (!info.CompareTag(except_tag))
                bundle_names.Add(info.Name);
        }

        return bundle_names.ToArray();
    }

    private static string[] GetBundleNamesExceptTag(string[] except_tag)
    {
        List<string> bundle_names = new List<string>();

        if (except_tag == null)
        {
            foreach (KeyValuePair<string, BundleInfomation> info in m_BundleInfomations)
            {
                BundleInfomation information = info.Value;
                if (information == null)
                    continue;

                bundle_names.Add(information.Name);
            }
        }
        else
        {
            foreach (KeyValuePair<string, BundleInfomation> info in m_BundleInfomations)
            {
                BundleInfomation information = info.Value;
                if (information == null)
                    continue;

                if (bundle_names.Contains(information.Name) == false && !information.CompareTag(except_tag)) // except tag
                    bundle_names.Add(information.Name);
            }
        }

        return bundle_names.ToArray();
    }

    /// <summary>
    /// Order example: ["a","b"] where "a" depends on "c" gives ["a","c","b"]. Each name comes
    /// before its transitive dependencies, and later duplicates are dropped. Empty names are
    /// skipped.
    /// </summary>
    private string[] CollectDependencies(string[] bundleNames)
    {
        if (bundleNames == null || m_Manifest == null)
            return null;
        
        List<string> retList = new List<string>();

        for (int i = 0; i < bundleNames.Length; ++i )
        {
            string name = bundleNames[i];
            if (string.IsNullOrEmpty(name))
                continue;

            if (retList.Contains(name) == false)
                retList.Add(name);
            
            string[] dependencies = m_Manifest.GetAllDependencies(name);
            foreach(string aDependency in dependencies)
            {
                if (string.IsNullOrEmpty(aDependency))
                    continue;

                if(retList.Contains(aDependency) == false)
                    retList.Add(aDependency);
            }
        }

        return retList.ToArray();
    }

    /// <summary>
    /// Maps an asset path to the bundle covering its nearest folder. The path is lowercased, its
    /// extension dropped, ".abdf" appended, and one folder is stripped after each miss. Example:
    /// "Assets/UI/Main/Button.prefab" tries "assets/ui/main/button.abdf", then
    /// "assets/ui/main.abdf", "assets/ui.abdf" and "assets.abdf", then returns empty. Matching is
    /// exact, so manifest names must be lowercase. A dot in a folder name of an extensionless key
    /// cuts the path there.
    /// </summary>
    public string FindBundle(string key)
    {
        if (string.IsNullOrEmpty(key) || m_Manifest == null)
            return string.Empty;

        string newKey = key.ToLower();

        if (newKey.LastIndexOf(".") >= 0)
        {
            newKey = newKey.Substring(0, newKey.LastIndexOf("."));
        }

        string[] bundles = m_Manifest.GetAllAssetBundles();

        while (true)
        {
            string bundleKey = string.Format("{0}.abdf", newKey);
            string retBundle = Array.Find<string>(bundles, p => { return string.Equals(p, bundleKey); });

            if (!string.IsNullOrEmpty(retBundle))
            {
                return retBundle;
            }

            int lastIndex = newKey.LastIndexOf("/");
            if (lastIndex < 0)
                break;

            newKey = newKey.Substring(0, lastIndex);
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns the transitive dependencies followed by the bundle itself, or an empty list when no
    /// bundle covers the key.
    /// </summary>
    public List<string> FindBundleAllDependencies(string key)
    {
        List<string> retBundle = new List<string>();
        string bundleName = FindBundle(key);

        if (!string.IsNullOrEmpty(bundleName))
        {
            string[] dependencies = m_Manifest.GetAllDependencies(bundleName);

            retBundle.AddRange(dependencies);
            retBundle.Add(bundleName);
        }

        return retBundle;
    }

    /// <summary>
    /// Joins the values one per line under a tag header into a single log entry.
    /// </summary>
    public void DebugLogCat(string tag, string[] values)
    {
        if (m_BundleDebugLog || values != null)
        {
            string finalValue = string.Empty;
            foreach (string v in values)
            {
                finalValue = (string.IsNullOrEmpty(finalValue)) ? string.Format("{0}\n", v) : string.Format("{0}{1}\n", finalValue, v);
            }

            Debug.LogFormat("!@!@!@!@!@!@!@!@-------------{0}\n{1}", tag, finalValue);
        }
    }

    /// <summary>
    /// Null input falls back to ClearCaching(false). Otherwise each cached object is sorted:
    /// UseKeep survives only if its key is listed (case-insensitive), Immortality always survives,
    /// and any other type is dropped. The bundles of surviving keys and their dependencies are
    /// protected. Each dropped entry's bundle is then released once, unless it is protected.
    /// </summary>
    public static void ClearUnUsedResource(string[] usedKeyList)
    {
        if (usedKeyList == null)
        {
            ClearCaching(false);
            return;
        }

        List<string> destroyList = new List<string>();
        List<string> usedKeys = new List<string>();
        usedKeys.AddRange(usedKeyList);

        foreach (KeyValuePair<string, GameCachingObject> pair in m_Cachings)
        {
            bool isDestroy = false;
            switch (pair.Value.destroyType)
            {
                case CachingType.UseKeep:
                    {
                        bool isFind = false;
                        for (int i = 0; i < usedKeyList.Length; ++i)
                        {
                            if (string.Compare(pair.Key, usedKeyList[i], StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                isFind = true;
                                break;
                            }
                        }
                        if (isFind == false)
                        {
                            isDestroy = true;
                        }
                    }
                    break;
                case CachingType.Immortality:
                    break;
                default:
                    isDestroy = true;
                    break;
            }
            if (isDestroy == false)
            {
                if (usedKeys.Contains(pair.Key) == false)
                {
                    usedKeys.Add(pair.Key);
                }
            }
            else
            {
                if (destroyList.Contains(pair.Key) == false)
                {
                    destroyList.Add(pair.Key);
                }
            }
        }

        List<string> allUsedBundleList = new List<string>();
        for (int a = 0; a < usedKeys.Count; ++a)
        {
            if (string.IsNullOrEmpty(usedKeys[a]))
                continue;

            string checkKey = usedKeys[a];

            if(usedKeys[a].IndexOf("Assets/", StringComparison.OrdinalIgnoreCase) < 0){
                checkKey = string.Format("Assets/{0}", usedKeys[a]);
            }

            // sm_Instance must exist here, because bundle lookup is an instance method.
            List<string> depRef = sm_Instance.FindBundleAllDependencies(checkKey);
            for (int b = 0; b < depRef.Count; ++b)
            {
                if (allUsedBundleList.Contains(depRef[b]) == false)
                    allUsedBundleList.Add(depRef[b]);
            }
        }

        if (destroyList.Count > 0)
        {
            List<string> unloadList = new List<string>();
            for (int i = 0; i < destroyList.Count; ++i)
            {
                if(string.IsNullOrEmpty(destroyList[i]))
                    continue;

                // Removing the entry only drops this cache's reference. UnloadUnUsed follows with
                // Resources.UnloadUnusedAssets to free unreferenced objects.
                m_Cachings.Remove(destroyList[i]);

                string checkKey = destroyList[i];

                if (destroyList[i].IndexOf("Assets/", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    checkKey = string.Format("Assets/{0}", destroyList[i]);
                }

                // Keys with no bundle, such as Resources keys, give an empty name; it ends up in
                // the list, and UnloadBundleInternal ignores it.
                string bundleKey = sm_Instance.FindBundle(checkKey);
                if (!allUsedBundleList.Contains(bundleKey))
                {
                    if (!unloadList.Contains(bundleKey))
                    {
                        unloadList.Add(bundleKey);
                    }
                }
            }

            UnloadBundlesByName(unloadList.ToArray(), false);
        }
    }

    /// <summary>
    /// The instance pool is emptied on every call. unloadAll true empties the object cache.
    /// Otherwise only Mortality_LoadStep entries go, collected first because removing during
    /// foreach would throw.
    /// </summary>
    public static void ClearCaching(bool unloadAll)
    {
        ClearModelInst();
        if (unloadAll)
        {
            m_Cachings.Clear();
        }
        else
        {
            List<string> destroyList = new List<string>();
            foreach (KeyValuePair<string, GameCachingObject> pair in m_Cachings)
            {
                if (pair.Value.destroyType == CachingType.Mortality_LoadStep)
                {
                    destroyList.Add(pair.Key);
                }
            }
            foreach (string key in destroyList)
            {
                m_Cachings.Remove(key);
            }
        }
	}
	
	/// <summary>
	/// Case-insensitive linear scan. The "as T" cast gives null when the cached object has another
	/// type, so a cached Texture looked up as a GameObject reads as missing.
	/// </summary>
	public static T GetCaching<T>(string key) where T : UnityEngine.Object
	{
        if(string.IsNullOrEmpty(key))
            return null;
		
		foreach(KeyValuePair<string, GameCachingObject> pair in m_Cachings)
		{
			if(string.Compare(pair.Key, key, StringComparison.OrdinalIgnoreCase) == 0)
				return pair.Value.loadedObject as T;
		}

		return null;
	}
	
    /// <summary>
    /// The first object stored under a key wins. The GameObject lookup catches a case-different key
    /// already holding a GameObject, while TryGetValue catches an exact match of any type.
    /// </summary>
    public static void AddCaching(string key, UnityEngine.Object caching, CachingType destroy_type = CachingType.Mortality_LoadStep)
    {
        if(string.IsNullOrEmpty(key))
            return;

        if(caching == null)
            return;

		if(GetCaching<UnityEngine.GameObject>(key) != null)
			return;

        GameCachingObject result = null;
        if(m_Cachings.TryGetValue(key, out result) == false)
        {
            result = new GameCachingObject(caching, destroy_type);
            m_Cachings.Add(key, result);
        }
    }

    /// <summary>
    /// Exact-key removal only, unlike the case-insensitive GetCaching.
    /// </summary>
    public static void RemoveCaching(string key)
    {
        if (string.IsNullOrEmpty(key))
            return;

        if(m_Cachings.ContainsKey(key))
        {
            m_Cachings.Remove(key);
        }
    }

    /// <summary>
    /// Adds instCount inactive copies to the pool kept for that prefab. DontDestroyOnLoad lets
    /// pooled copies survive scene changes until ClearModelInst destroys them.
    /// </summary>
    public static void CreateModelInst(GameObject prefabKey, int instCount = 1)
    {
        if(prefabKey != null)
        {
            List<GameObject> keys = null;

            if (m_ModelInstCachings.ContainsKey(prefabKey))
            {
                keys = m_ModelInstCachings[prefabKey];
            }
            else
            {
                keys = new List<GameObject>();
                m_ModelInstCachings[prefabKey] = keys;
            }

            if (keys == null)
                return;

            for (int i = 0; i < instCount; ++i)
            {
                GameObject aModel = Instantiate(prefabKey) as GameObject;
                if (aModel != null)
                {
                    DontDestroyOnLoad(aModel);
                    aModel.SetActive(false);
                    keys.Add(aModel);
                }
            }
        }
    }

    public static void ClearModelInst()
    {
        // Only copies still waiting in the pool are destroyed. Instances already handed out by
        // GetModelInst are no longer listed and stay alive.
        if (m_ModelInstCachings != null)
        {
            foreach(KeyValuePair<GameObject, List<GameObject>> aPair in m_ModelInstCachings)
            {
                List<GameObject> instKeys = aPair.Value;
                for (int i = 0; i < instKeys.Count;++i )
                {
                    if (instKeys[i] != null)
                        Destroy(instKeys[i]);
                }
                instKeys.Clear();
            }

            m_ModelInstCachings.Clear();
        }
    }

    /// <summary>
    /// Hands out the first pooled copy and activates it. When the pool is empty or missing, a fresh
    /// copy is instantiated; it is active as the prefab dictates and not marked DontDestroyOnLoad.
    /// </summary>
    public static GameObject GetModelInst(GameObject prefabKey)
    {
        GameObject inst = null;

        if (m_ModelInstCachings.ContainsKey(prefabKey))
        {
            List<GameObject> instKeys = m_ModelInstCachings[prefabKey];
            if (instKeys.Count > 0)
            {
                inst = instKeys[0];
                instKeys.Remove(inst);
                inst.SetActive(true);
            }
        }

        if(inst == null)
        {
            if(prefabKey != null)
                inst = Instantiate(prefabKey) as GameObject;
        }

        return inst;
    }

    #region 04.18 수정

    /// <summary>
    /// Keys with a load in progress. LoadAsset returns null for such a key, and Load_Asset waits
    /// until it clears, so one key is never loaded twice at once.
    /// </summary>
    [HideInInspector]
    public List<string> m_Loads = new List<string>();

    /// <summary>
    /// Becomes true in Start. Load_Asset and Load_LevelCo wait for it before doing any work.
    /// </summary>
    public bool Prepare{
        get { return m_Prepare; } 
    }

    private bool m_Prepare = false;
    
    public bool IsPreLoading
    {
        get{ return m_IsPreLoading; }
    }

    protected bool m_IsPreLoading = false;

    /// <summary>
    /// Prefab keys that PreLoad_PoolingCo loads and turns into one pooled instance each before
    /// clearing the list.
    /// </summary>
    protected List<string> m_PoolingList;
    public List<string> PoolingList
    {
        get { return m_PoolingList; }
    }

    /// <summary>
    /// Items PreLoad_ResCo loads before the screen fades in. GetUsageList reports their keys so
    /// cleanup keeps their bundles.
    /// </summary>
    protected List<PreloadObject> m_PreloadObject;
    public List<PreloadObject> PreloadObject
    {
        get { return m_PreloadObject; }
    }

    void Awake()
    {
        // The lists are created here rather than in Start, so other components can fill them
        // during their own Start.
        sm_Instance = this;

        m_PreloadObject = new List<PreloadObject>();
        m_PoolingList = new List<string>();
    }

    protected void Start()
    {
        m_Prepare = true;

        // Caching Setting
        Caching.maximumAvailableDiskSpace = m_ChchingSize * 1024L * 1024L;
        Caching.compressionEnabled = true;

		if(m_TotalPackage)
			m_UseBundleSystem = false;
    }

    protected void OnDestroy()
	{
		// Releases every cached object and one reference on each loaded bundle, destroying objects
		// loaded from them, before the static instance is cleared.
		UnloadAll(true, true);
        
		sm_Instance = null;
	}
	
	public void Update()
	{
        // Harvesting finished requests depends on this, so pending bundles never reach the loaded
        // table while the component is disabled.
        UpdateLoadOperations();
	}

    /// <summary>
    /// Synchronous load. It checks the cache, creates an operation that is not registered, ticks it
    /// once and reads the asset. It returns null with no instance, for an empty key, or while the
    /// same key is already loading. The key is marked in m_Loads only for the duration of the load,
    /// and successful results are cached under the given type.
    /// </summary>
    public static T LoadAsset<T>(string key, bool use_caching = true, CachingType cachingType = CachingType.Mortality_LoadStep) where T : UnityEngine.Object
    {
        T aRetObject = null;
        if (sm_Instance != null)
        {
			if(sm_Instance.m_Loads.Contains(key))
				return null;
			
            if (string.IsNullOrEmpty(key) == false)
            {
                aRetObject = GetCaching<T>(key);
                if (aRetObject == null)
                {
					sm_Instance.m_Loads.Add(key);

                    LoadAssetOperation request = sm_Instance.CreateLoadAssetOperation(key, typeof(T), false, false);
                    if (request != null)
                    {
                        request.UpdateLoadOperation();
                        aRetObject = request.GetAsset<T>();
                        request.Unload();
                    }

					sm_Instance.m_Loads.Remove(key);

                    if (use_caching && aRetObject != null)
                    {
                        AddCaching(key, aRetObject, cachingType);
                    }
				}
			}
		}

		return aRetObject;
	}

    public static void UnloadUnusedAssets() {
        
    }

	/// <summary>
	/// Runs Load_LevelCo on the instance; without one the request is dropped.
	/// </summary>
	public static void LoadLevel(string key, bool isAdditive = false, bool async = false)
	{
		if(sm_Instance != null)
		{
			sm_Instance.StartCoroutine(sm_Instance.Load_LevelCo(key, isAdditive, async));
		}
	}
    
	/// <summary>
	/// Coroutine form of LoadAsset. It waits for Start and for Unity's cache, waits out other loads
	/// of the same key, and returns cached objects. Otherwise, in bundle mode, it loads the key's
	/// bundle with dependencies from local paths first. result is called only for a non-empty key
	/// and not when the manifest is missing.
	/// </summary>
	public IEnumerator Load_Asset<T>(string key, Action<T> result, bool async = false, bool use_caching = true, CachingType destroy_type = CachingType.Mortality_LoadStep) where T : UnityEngine.Object
	{
        while(!m_Prepare || !Caching.ready)
            yield return new WaitForEndOfFrame();

		T aRetObject = null;
		if(string.IsNullOrEmpty(key) == false)
		{
			while(m_Loads.Contains(key))
				yield return new WaitForEndOfFrame();

			aRetObject = GetCaching<T>(key);
			if(aRetObject == null)
			{
                if(UseBundleSystem)
                {
                    if (m_Manifest == null)
                    {
                        Debug.LogError("Loader::Load_Asset - m_Manifest is null");
                        yield break;
                    }
                    string chechBundle = key;

                    // Example: "Models/Hero.prefab" becomes "assets/Models/Hero.prefab".
                    // FindBundle lowercases the whole path, so the mixed case here does not
                    // matter.
                    if (chechBundle.IndexOf("Assets/") < 0 && chechBundle.IndexOf("assets/") < 0)
                    {
                        chechBundle = string.Format("assets/{0}", chechBundle);
                    }
					string bundle_name = FindBundle(chechBundle); 
						
                    if (string.IsNullOrEmpty(bundle_name) == false && GetLoadedAssetBundle(bundle_name) == null)
                    {
                        yield return StartCoroutine(DownloadOrCollectBundles(new string[] { bundle_name.ToLower() }, false, false));
                    }
                }

                m_Loads.Add(key);

                // Registered by default, so Update also ticks this operation while its own
                // coroutine waits on it.
                LoadAssetOperation request = CreateLoadAssetOperation(key, typeof(T), async);
                if (request != null)
                {
                    yield return sm_Instance.StartCoroutine(request.WaitForLoadingCo());

                    aRetObject = request.GetAsset<T>();
                    request.Unload();
                }

                m_Loads.Remove(key);

                if (use_caching && aRetObject != null)
                {
                    AddCaching(key, aRetObject, destroy_type);
                }
			}

			result(aRetObject);
		}
	}

	public IEnumerator Load_LevelCo(string key, bool isAdditive = false, bool async = false)
	{
        while (!Prepare)
			yield return new WaitForEndOfFrame();

        LoadOperation request = CreateLoadLevelOperation(key, isAdditive, async);
        if (request != null)
        {
            yield return sm_Instance.StartCoroutine(request.WaitForLoadingCo());

            request.Unload();
        }
    }

    /// <summary>
    /// Each of these unload helpers clears the object cache, releases bundles, and then runs
    /// Resources.UnloadUnusedAssets and a garbage collection so the dropped objects can be
    /// reclaimed.
    /// </summary>
    public static void UnloadExceptTag(string[] tags, bool unload_caching_all, bool unloadAll)
    {
        ClearCaching(unload_caching_all);
        UnloadBundlesExceptTag(tags, unloadAll);

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    public static void Unload(string[] tags, bool unload_caching_all, bool unloadAll)
    {
        ClearCaching(unload_caching_all);
        UnloadBundles(tags, unloadAll);

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public static void UnloadUnUsed(string[] usedKeyList)
    {
        ClearUnUsedResource(usedKeyList);
        
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public static void UnloadAll(bool unload_caching_all, bool unloadAll)
    {
        ClearCaching(unload_caching_all);     
        UnloadBundles(unloadAll);

        Resources.UnloadUnusedAssets();
        System.GC.Collect();   
    }
    #endregion

    #region 05.26 수정
    private static void UnloadScenes()
    {
        List<UnityEngine.SceneManagement.Scene> removeList = new List<UnityEngine.SceneManagement.Scene>();

        UnityEngine.SceneManagement.Scene currentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        for (int i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCount; ++i)
        {
            UnityEngine.SceneManagement.Scene aScene = UnityEngine.SceneManagement.SceneManager.GetSceneAt(i);
            if (aScene.Equals(currentScene))
                continue;

            removeList.Add(aScene);
        }

        foreach(var removeScene in removeList)
        {
            if (string.IsNullOrEmpty(removeScene.name) == false)
            {
                UnityEngine.SceneManagement.SceneManager.UnloadScene(removeScene.name);
            }
            else
            {
                UnityEngine.SceneManagement.SceneManager.UnloadScene(removeScene.buildIndex);
            }
        }
    }
    #endregion

	public void GameLoadErrors()
    {
       
    }

	#region 사용 리스트 (언로딩 방지 - Resources, bundle)
    /// <summary>
    /// Collects the keys of pending preload items, which may include null entries, or returns null
    /// when there are none. StartDownloadAndLoad uses it to keep those items' bundles loaded
    /// through cleanup.
    /// </summary>
    public string[] GetUsageList()
    {
        if(m_PreloadObject == null || m_PreloadObject.Count == 0)
            return null;

        int keyIndex = 0;
        string[] removeList = new string[m_PreloadObject.Count];
        foreach (PreloadObject aObj in m_PreloadObject)
        {
            removeList[keyIndex] = aObj.load_key;
            ++keyIndex;
        }

        return removeList;
    }
    #endregion 사용 리스트 (언로딩 방지 - Resources, bundle)
    #region 사전로딩, 다운로드와 로딩

    // 사전 로딩 - 스타트부터 플래시를 가릴 때까지 로딩
    protected virtual IEnumerator PreLoad_ResCo(LoadAndDownloadStep loadStep = LoadAndDownloadStep.PreloadObject)
	{
		// Max covers both preload items and pooling keys, and PreLoad_PoolingCo keeps raising
		// Current toward it. Example: 3 items and 2 keys give Max 5, so the ratio is 0.6 after
		// this coroutine.
		CurrentStep = loadStep;

		Current		= 0;
		Max			= sm_Instance.PreloadObject.Count + sm_Instance.PoolingList.Count;

        List<PreloadObject> preloadObject = new List<PreloadObject>();
        // The loop runs over a copy, so items added during the yields do not disturb it. The clear
        // at the end still removes them unprocessed.
        preloadObject.AddRange(sm_Instance.PreloadObject);

        for (int i = 0; i < preloadObject.Count; ++i)
		{
			++Current;
            LastPreloadObject = preloadObject[i].load_key;

			if (!string.IsNullOrEmpty(preloadObject[i].load_key))
			{
				// Items already cached as a GameObject are skipped. Others load with their own
				// async, caching and destroy settings.
				if( GetCaching<UnityEngine.GameObject>(preloadObject[i].load_key) == null)
				{
                    UnityEngine.Object loadedObj = null;

                    yield return sm_Instance.StartCoroutine(sm_Instance.Load_Asset<UnityEngine.Object>(preloadObject[i].load_key, value =>
                    {
                        loadedObj = value;

                    }, preloadObject[i].loadingType == LoadingType.Async, preloadObject[i].use_caching, preloadObject[i].destroyType));

                    if (loadedObj == null)
                        continue;

                    if (preloadObject[i].use_preLoadTexture)
                    {
                        PreloadTexture(loadedObj as GameObject);
                    }
                }
			}
		}

        sm_Instance.PreloadObject.Clear();
    }

	/// <summary>
	/// One pooled instance per key, loaded synchronously with caching, yielding one frame per key
	/// so the progress display can update.
	/// </summary>
	protected virtual IEnumerator PreLoad_PoolingCo()
	{
        List<string> preloadPooling = new List<string>();
        preloadPooling.AddRange(sm_Instance.PoolingList);

        for (int i = 0; i < preloadPooling.Count; ++i)
		{
			++Current;

            GameObject prefab = LoadAsset<GameObject>(preloadPooling[i]);
			if(prefab != null)
			{
                CreateModelInst(prefab, 1);
            }

			yield return null;
        }

        sm_Instance.PoolingList.Clear();
    }

    public static void PreloadTexture(GameObject tarObj) {
        if (tarObj == null)
            return;

        Renderer[] renderers = tarObj.GetComponentsInChildren<Renderer>(true);
        foreach (Renderer aRenderer in renderers)
        {
            if (aRenderer == null || aRenderer.sharedMaterials == null || aRenderer.sharedMaterials.Length <= 0)
                continue;

            foreach (Material aMat in aRenderer.sharedMaterials)
            {
                if (aMat == null)
                    continue;

                var texture = aMat.mainTexture;
            }
        }
    }

    // 사전 로딩 - 스타트부터 플래시를 가릴 때까지 로딩
    public virtual IEnumerator OnPre_Load(NSceneStage toSceneStage = NSceneStage.SceneStage_Game, string scenePath = "")
    {
        // With async scene loading enabled, the target scene starts loading first. For the game
        // stage, the scene path comes from the stage data at its random index; other stages switch
        // through NManagerBase; None loads scenePath directly. Preload items and pool instances
        // then load before the fade-out receives scenePath. IsPreLoading stays true throughout.
        m_IsPreLoading = true;
        bool async = NConstantsCS.USE_ASYNC_SCENE_LOAD;
        if (NManagerBase.sm_BaseInstance != null)
            NManagerBase.sm_BaseInstance.AsyncLoad = async;

        if (async)
        {
            if(toSceneStage == NSceneStage.SceneStage_Game)
            {
                NStageData stageData = null;
                if (NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData != null)
                {
                    stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
                }

                if (stageData != null && NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
                {
                    scenePath = stageData.GetStageScenePath(NStageInstance.sm_Instance.TryGameData.m_RandStageIdx);
                    if (!string.IsNullOrEmpty(scenePath))
                    {
                        LoadLevel(scenePath, false, async);
                    }
                }
            }
            else if (toSceneStage != NSceneStage.SceneStage_None)
            {
                NManagerBase.ChangeStage(toSceneStage);
            }
            else
            {
                LoadLevel(scenePath, false, async);
            }
        }
        
        yield return sm_Instance.StartCoroutine(PreLoad_ResCo(LoadAndDownloadStep.PreloadObject));
        yield return sm_Instance.StartCoroutine(PreLoad_PoolingCo());
        NScreenFadeGui.StartScreenFadeGuiOut(scenePath);

        m_IsPreLoading = false;
		yield return null;
    }

    // Downloading
    public virtual IEnumerator StartDownloadAndLoad()
    {
        // Bundle mode reads the download, load and unload tag lists from NLoadingBase and
        // lowercases them. It then either downloads and releases everything, or cleans up unused
        // resources and releases unload-tagged bundles. Finally it loads, from local paths, the
        // tagged bundles plus the bundles behind the pending preload keys. Outside bundle mode
        // only the Resources cleanup runs.
        if (UseBundleSystem)
        {
            string[] download_tags = NLoadingBase.sm_Instance.m_DownLoadBundleTag.ToArray();
            string[] collect_tags = NLoadingBase.sm_Instance.m_LoadBundleTag.ToArray();
            string[] unload_tags = NLoadingBase.sm_Instance.m_UnLoadBundleTag.ToArray();
            string[] usage_list = sm_Instance.GetUsageList();
            bool cleanUpUnUsed = NLoadingBase.sm_Instance.CleanUpUnUsedResource();
            
            if (UseBundleSystem == false)
                yield break;

            if (m_Manifest == null)
            {
                Debug.LogError("GameLoader::StartDownloadAndLoad - m_Manifest is null");
                yield break;
            }

            // download tags
            List<string> lower_download = new List<string>();

            if (download_tags != null)
            {
                foreach (string atag in download_tags)
                {
                    lower_download.Add(atag.ToLower());
                }
            }

            // collect tags
            List<string> lower_collect = new List<string>();

            if (collect_tags != null)
            {
                foreach (string atag in collect_tags)
                {
                    lower_collect.Add(atag.ToLower());
                }
            }

            // unload tags
            List<string> lower_unload = new List<string>();

            if (unload_tags != null)
            {
                foreach (string atag in unload_tags)
                {
                    lower_unload.Add(atag.ToLower());
                }
            }

            // download
            bool downLoadBundle = true;
            // With m_DownloadAllAtOnce, downloading happens only while the session is in the patch
            // stage or when there is no session; other stages go straight to cleanup.
            if (m_DownloadAllAtOnce == true && NSession.sm_Session != null && NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Patch)
            {
                downLoadBundle = false;
            }

            if (downLoadBundle == true)
            {
				yield return StartCoroutine(DownloadOrCollectBundles(m_DownloadAllAtOnce ? m_Manifest.GetAllAssetBundles() : GetBundleNames(lower_download.ToArray()), true));
                // After downloading, every cached object is dropped and one reference is released
                // on each manifest bundle before the collect pass loads what is needed.
                UnloadAll(true, true);
            }
            else
            {
                if (cleanUpUnUsed)
                {
                    UnloadUnUsed(usage_list);
                }

                // unload
                UnloadBundles(unload_tags, false);
            }

            // collect assetbundle
            string[] collect_bundles = GetBundleNames(lower_collect.ToArray());
            List<string> collect_total = new List<string>();

            if (collect_bundles != null && collect_bundles.Length > 0)
            {
                collect_total.AddRange(collect_bundles);
            }

            // Bundles and dependencies behind pending preload keys are added, so PreLoad_ResCo
            // finds them loaded and cleanup does not release them.
            if (usage_list != null)
            {
                for (int i = 0; i < usage_list.Length; ++i)
                {
                    string checkKey = usage_list[i];
                    if (string.IsNullOrEmpty(checkKey))
                        continue;

                    if (checkKey.IndexOf("Assets/", StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        checkKey = string.Format("Assets/{0}", usage_list[i]);
                    }

                    List<string> depRef = sm_Instance.FindBundleAllDependencies(checkKey);
                    for (int d = 0; d < depRef.Count; ++d)
                    {
                        if (collect_total.Contains(depRef[d]) == false)
                            collect_total.Add(depRef[d]);
                    }
                }
            }

            // Local-mode load; bundles already loaded only gain a reference through the per-bundle
            // checks inside.
            yield return StartCoroutine(DownloadOrCollectBundles(collect_total.ToArray(), false));
        }
        else
        {
            if (NLoadingBase.sm_Instance.CleanUpUnUsedResource())
            {
                UnloadUnUsed(sm_Instance.GetUsageList());
            }
        }

        // Notifies the loading flow that the bundle phase is finished, in both bundle and
        // non-bundle mode.
        if (NLoadingBase.sm_Instance)
        {
            NLoadingBase.sm_Instance.OnNotify_OnDownLoadBundle();
        }
    }

    #endregion
}
