// Stand-in for the Unity engine API: UnityEngine.SceneManagement. Scenes are names only; loading runs no scene content.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Keeps loaded scenes as a list whose first entry is the active scene, starting with one
	/// unnamed scene. Loads are queued and applied by RunPendingLoad, or applied a frame later when
	/// asynchronous. Any name or index loads here, unlike Unity, which rejects scenes missing from
	/// the build settings.
	/// </summary>
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene : IEquatable<Scene>
	{
		internal int m_Handle;
		internal string m_Name;
		internal int m_BuildIndex;

		public int handle { get { return m_Handle; } }
		public string name { get { return m_Name; } }
		/// <summary>
		/// Built from the name alone, unlike Unity's real asset path.
		/// </summary>
		public string path { get { return m_Name != null ? "Assets/Scenes/" + m_Name + ".unity" : null; } }
		public int buildIndex { get { return m_BuildIndex; } }
		public bool isLoaded { get { return SceneManager.IndexOf(this) >= 0; } }
		public bool IsValid() { return m_Handle != 0; }
		public int rootCount { get { return GetRootGameObjects().Length; } }
		// Every scene object lives in the active scene of the stand-in.
		public GameObject[] GetRootGameObjects()
		{
			// Scenes other than the active one give no roots here, unlike Unity.
			if (this != SceneManager.GetActiveScene()) return new GameObject[0];
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject go in Engine.Roots()) if (!go.m_DontDestroyOnLoad) l.Add(go);
			return l.ToArray();
		}
		public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
		public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
		public bool Equals(Scene other) { return m_Handle == other.m_Handle; }
		public override bool Equals(object other) { return other is Scene s && Equals(s); }
		public override int GetHashCode() { return m_Handle; }
	}

	public static class SceneManager
	{
		static readonly List<Scene> s_Loaded = new List<Scene> { new Scene { m_Handle = 1, m_Name = "", m_BuildIndex = 0 } };
		static int s_NextHandle = 2;
		static readonly List<KeyValuePair<Scene, LoadSceneMode>> s_PendingLoads = new List<KeyValuePair<Scene, LoadSceneMode>>();

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;
		public static event Action<Scene, Scene> activeSceneChanged;

		internal static int IndexOf(Scene s) { return s_Loaded.IndexOf(s); }
		public static int sceneCount { get { return s_Loaded.Count; } }
		/// <summary>
		/// Unlike Unity, this counts loaded scenes, not build settings entries.
		/// </summary>
		public static int sceneCountInBuildSettings { get { return s_Loaded.Count; } }
		public static Scene GetActiveScene() { return s_Loaded[0]; }
		public static bool SetActiveScene(Scene scene)
		{
			int i = s_Loaded.IndexOf(scene);
			if (i < 0) return false;
			Scene old = s_Loaded[0];
			s_Loaded.RemoveAt(i);
			s_Loaded.Insert(0, scene);
			activeSceneChanged?.Invoke(old, scene);
			return true;
		}
		public static Scene GetSceneAt(int index) { return s_Loaded[index]; }
		public static Scene GetSceneByName(string name) { foreach (Scene s in s_Loaded) if (s.m_Name == name) return s; return default(Scene); }
		public static Scene GetSceneByBuildIndex(int buildIndex) { foreach (Scene s in s_Loaded) if (s.m_BuildIndex == buildIndex) return s; return default(Scene); }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(New(sceneName, -1), mode); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Queue(New("", sceneBuildIndex), mode); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadAsync(New(sceneName, -1), mode); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadAsync(New("", sceneBuildIndex), mode); }

		[Obsolete("use UnloadSceneAsync")]
		public static bool UnloadScene(string sceneName) { return Unload(GetSceneByName(sceneName)); }
		[Obsolete("use UnloadSceneAsync")]
		public static bool UnloadScene(int sceneBuildIndex) { return Unload(GetSceneByBuildIndex(sceneBuildIndex)); }
		[Obsolete("use UnloadSceneAsync")]
		public static bool UnloadScene(Scene scene) { return Unload(scene); }
		/// <summary>
		/// These unload at once and return a finished operation, unlike Unity's asynchronous
		/// unload.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(string sceneName) { Unload(GetSceneByName(sceneName)); return AsyncOperation.Done(new AsyncOperation()); }
		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { Unload(GetSceneByBuildIndex(sceneBuildIndex)); return AsyncOperation.Done(new AsyncOperation()); }
		public static AsyncOperation UnloadSceneAsync(Scene scene) { Unload(scene); return AsyncOperation.Done(new AsyncOperation()); }

		static Scene New(string name, int buildIndex)
		{
			return new Scene { m_Handle = s_NextHandle++, m_Name = name ?? "", m_BuildIndex = buildIndex };
		}
		static void Queue(Scene scene, LoadSceneMode mode)
		{
			Debug.Log("LoadScene: " + scene.m_Name);
			s_PendingLoads.Add(new KeyValuePair<Scene, LoadSceneMode>(scene, mode));
		}
		static AsyncOperation LoadAsync(Scene scene, LoadSceneMode mode)
		{
			Debug.Log("LoadSceneAsync: " + scene.m_Name);
			int frame = Time.frameCount;
			return AsyncOperation.Pending(new AsyncOperation(), op =>
			{
				if (Time.frameCount <= frame) return false;
				op.m_Progress = 0.9f;
				if (!op.allowSceneActivation) return false;
				Apply(scene, mode);
				return true;
			});
		}
		static bool Unload(Scene scene)
		{
			int i = s_Loaded.IndexOf(scene);
			if (i < 0 || s_Loaded.Count == 1) return false;
			s_Loaded.RemoveAt(i);
			sceneUnloaded?.Invoke(scene);
			return true;
		}

		internal static void RunPendingLoad()
		{
			while (s_PendingLoads.Count > 0)
			{
				KeyValuePair<Scene, LoadSceneMode> p = s_PendingLoads[0];
				s_PendingLoads.RemoveAt(0);
				Apply(p.Key, p.Value);
			}
		}
		// A single load drops every scene object that is not kept with DontDestroyOnLoad.
		static void Apply(Scene scene, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				Scene old = s_Loaded[0];
				Engine.UnloadSceneObjects();
				foreach (Scene s in s_Loaded.ToArray()) { s_Loaded.Remove(s); sceneUnloaded?.Invoke(s); }
				s_Loaded.Add(scene);
				Time.s_LevelLoadTime = Time.time;
				activeSceneChanged?.Invoke(old, scene);
			}
			else s_Loaded.Add(scene);
			sceneLoaded?.Invoke(scene, mode);
		}
	}
}
