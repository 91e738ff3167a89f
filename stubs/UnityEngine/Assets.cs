// Stand-in for the Unity engine API: Resources, asset types, AsyncOperation and asset bundles.
// No engine assets exist: a text key reads a file under Resources.RootPath, a prefab key gives a blank template GameObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();
		internal bool m_Done;
		internal float m_Progress;
		internal Func<AsyncOperation, bool> m_Poll;   // true once the work is finished

		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : m_Progress; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
		public event Action<AsyncOperation> completed
		{
			add { if (m_Done) value(this); else m_Completed += value; }
			remove { m_Completed -= value; }
		}
		Action<AsyncOperation> m_Completed;

		internal static T Done<T>(T op) where T : AsyncOperation { op.Complete(); return op; }
		internal static T Pending<T>(T op, Func<AsyncOperation, bool> poll) where T : AsyncOperation
		{
			op.m_Poll = poll;
			s_Pending.Add(op);
			return op;
		}
		internal void Complete()
		{
			if (m_Done) return;
			m_Done = true;
			m_Progress = 1f;
			Action<AsyncOperation> c = m_Completed;
			if (c != null) c(this);
		}
		internal static void RunPending()
		{
			foreach (AsyncOperation op in s_Pending.ToArray())
			{
				bool finished;
				try { finished = op.m_Poll(op); }
				catch (Exception e) { Debug.LogException(e); finished = true; }
				if (!finished) continue;
				s_Pending.Remove(op);
				op.Complete();
			}
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;
		public Object asset { get { return m_Asset; } }
	}

	public static class Resources
	{
		static readonly string[] s_TextExtensions = { ".xml", ".txt", ".bytes", ".json", ".csv", ".html", ".htm", ".yaml", ".fnt", "" };
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		static string s_RootPath;

		// Folder that holds the Resources files (default: Resources in EngineHost.DataFolder).
		public static string RootPath
		{
			get { return s_RootPath ?? Path.Combine(EngineHost.DataFolder, "Resources"); }
			set { s_RootPath = value; s_Loaded.Clear(); }
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			string key = type.FullName + ":" + path;
			if (s_Loaded.TryGetValue(key, out Object cached) && cached) return cached;
			Object asset = Create(path, type);
			if (asset != null) s_Loaded[key] = asset;
			return asset;
		}
		static Object Create(string path, Type type)
		{
			string name = Path.GetFileName(path);
			string file = FindFile(path);
			if (file != null && (type == typeof(Object) || type == typeof(TextAsset)))
				return new TextAsset(File.ReadAllBytes(file)) { name = name };
			if (type == typeof(TextAsset)) return null;
			Object content = EngineHost.Content(path, name, type);
			if (content != null) return content;
			// A path with no file and no host content still gives a blank asset here, where
			// Unity's Resources.Load returns null for a missing asset; only a TextAsset request
			// comes back null.
			return Blank(name, type);
		}
		static string FindFile(string path)
		{
			foreach (string ext in s_TextExtensions)
			{
				string f = Path.Combine(RootPath, path + ext);
				if (File.Exists(f)) return f;
			}
			return null;
		}
		// A blank asset of the asked type: a template GameObject (with the component, if one was asked for) or a plain object.
		internal static Object Blank(string name, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				GameObject blank = new GameObject(name, true) { m_Blank = true };
				Type screen = BlankPrefab.Screen(name);
				if (screen != null) blank.AddComponent(screen);
				return blank;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name, true) { m_Blank = true };
				return type == typeof(Transform) ? go.transform : go.AddComponent(type);
			}
			if (type.IsAbstract) return null;
			Object o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		/// <summary>
		/// Unity's LoadAll returns every asset in the folder at the path; this stub returns at most
		/// the single asset that Load finds for the path itself.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object { Object o = Load(path, typeof(T)); return o != null ? new[] { (T)o } : new T[0]; }
		public static Object[] LoadAll(string path) { Object o = Load(path); return o != null ? new[] { o } : new Object[0]; }
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest r = new ResourceRequest();
			r.m_Asset = Load(path, type);
			// The request is already finished when it is returned, so isDone is true at once;
			// Unity loads in the background and finishes in a later frame.
			return AsyncOperation.Done(r);
		}
		/// <summary>
		/// Nothing is unloaded here; Unity frees assets that nothing references any more.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Done(new AsyncOperation()); }
		/// <summary>
		/// This only removes the asset from the Load cache, so the next Load makes a new one; Unity
		/// frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
			List<string> keys = new List<string>();
			foreach (KeyValuePair<string, Object> p in s_Loaded) if (p.Value == assetToUnload) keys.Add(p.Key);
			foreach (string k in keys) s_Loaded.Remove(k);
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() : this(new byte[0]) { }
		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public byte[] bytes { get { return m_Bytes; } }
		public string text
		{
			get
			{
				int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
			}
		}
		public override string ToString() { return text; }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(string className)
		{
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(className);
				if (t != null) return CreateInstance(t);
			}
			return null;
		}
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.Message(o, "Awake");
			Engine.Message(o, "OnEnable");
			return o;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	// ---- asset bundles: a stand-in bundle holds every asset asked of it, as a blank object ----
	public struct Hash128
	{
		readonly string m_Text;
		public Hash128(string text) { m_Text = text; }
		public static Hash128 Parse(string hashString) { return new Hash128(hashString); }
		public bool isValid { get { return !string.IsNullOrEmpty(m_Text); } }
		public override string ToString() { return m_Text ?? "00000000000000000000000000000000"; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object m_Asset;
		public Object asset { get { return m_Asset; } }
		public Object[] allAssets { get { return m_Asset != null ? new[] { m_Asset } : new Object[0]; } }
	}
	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle m_Bundle;
		public AssetBundle assetBundle { get { return m_Bundle; } }
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
		internal byte[] m_Bytes;
		internal AssetBundle() { }

		/// <summary>
		/// The bytes are stored but never read, so any data, even invalid, gives a bundle here;
		/// Unity returns null when the data is not a bundle.
		/// </summary>
		public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle { m_Bytes = binary, name = "bundle" }; }
		public static AssetBundle LoadFromFile(string path) { return File.Exists(path) ? new AssetBundle { m_Bytes = File.ReadAllBytes(path), name = Path.GetFileName(path) } : null; }
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return AsyncOperation.Done(new AssetBundleCreateRequest { m_Bundle = LoadFromMemory(binary) }); }
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return AsyncOperation.Done(new AssetBundleCreateRequest { m_Bundle = LoadFromFile(path) }); }

		public bool isStreamedSceneAssetBundle { get { return false; } }
		/// <summary>
		/// Any non-empty name counts as present until Unload; Unity checks the bundle's own asset
		/// list.
		/// </summary>
		public bool Contains(string name) { return !m_Destroyed && !string.IsNullOrEmpty(name); }
		/// <summary>
		/// Only the names asked of LoadAsset so far are listed, as type:name keys; Unity lists
		/// every asset in the bundle.
		/// </summary>
		public string[] GetAllAssetNames() { return new List<string>(m_Assets.Keys).ToArray(); }
		public string[] GetAllScenePaths() { return new string[0]; }
		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		public Object LoadAsset(string name, Type type)
		{
			if (m_Destroyed || string.IsNullOrEmpty(name)) return null;
			type = type ?? typeof(Object);
			string key = type.FullName + ":" + name;
			if (!m_Assets.TryGetValue(key, out Object asset) || !asset)
				m_Assets[key] = asset = Resources.Blank(Path.GetFileNameWithoutExtension(name), type);
			return asset;
		}
		public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return AsyncOperation.Done(new AssetBundleRequest { m_Asset = LoadAsset(name, type) }); }
		public Object[] LoadAllAssets() { return new List<Object>(m_Assets.Values).ToArray(); }
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (Object o in m_Assets.Values) Engine.DestroyNow(o);
			m_Assets.Clear();
			m_Destroyed = true;
		}
	}

	// The bundle list of the stand-in build: no bundles.
	public class AssetBundleManifest : Object
	{
		readonly Dictionary<string, string[]> m_Bundles = new Dictionary<string, string[]>();
		public string[] GetAllAssetBundles() { return new List<string>(m_Bundles.Keys).ToArray(); }
		public string[] GetAllAssetBundlesWithVariant() { return new string[0]; }
		public string[] GetAllDependencies(string assetBundleName) { return m_Bundles.TryGetValue(assetBundleName, out string[] d) ? d : new string[0]; }
		public string[] GetDirectDependencies(string assetBundleName) { return GetAllDependencies(assetBundleName); }
		/// <summary>
		/// The hash wraps the bundle name itself; Unity's manifest gives the hash of the bundle's
		/// content.
		/// </summary>
		public Hash128 GetAssetBundleHash(string assetBundleName) { return new Hash128(assetBundleName); }
	}

	public static class Caching
	{
		static readonly HashSet<string> s_Cached = new HashSet<string>();
		public static bool ready { get { return true; } }
		public static bool enabled { get; set; } = true;
		public static bool compressionEnabled { get; set; } = true;
		public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
		/// <summary>
		/// The cache takes no disk space here, so spaceFree is always the full maximum;
		/// IsVersionCached is true only for entries added through MarkCached.
		/// </summary>
		public static long spaceOccupied { get { return 0; } }
		public static long spaceFree { get { return maximumAvailableDiskSpace; } }
		public static int expirationDelay { get; set; } = 150 * 24 * 3600;
		internal static void MarkCached(string url, string version) { s_Cached.Add(url + "#" + version); }
		public static bool IsVersionCached(string url, int version) { return s_Cached.Contains(url + "#" + version); }
		public static bool IsVersionCached(string url, Hash128 hash) { return s_Cached.Contains(url + "#" + hash); }
		public static bool ClearCache() { s_Cached.Clear(); return true; }
		[Obsolete("use ClearCache")]
		public static bool CleanCache() { return ClearCache(); }
	}
}
