// Stand-in for the Unity engine API: the frame driver that the host calls in place of the engine's player loop.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		static double s_LastReal;
		static float s_VirtualReal;

		// Seconds each frame advances (unscaled). 0 or less: the real time that passed since the last frame.
		public static float FrameDelta { get; set; } = 1f / 30f;
		// Folder under which Application's data paths and the PlayerPrefs file lie (default: the current directory).
		public static string DataFolder { get; set; } = System.IO.Directory.GetCurrentDirectory();
		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static SystemLanguage Language { get; set; } = SystemLanguage.Korean;
		public static string Version { get; set; } = "1.0.0";
		public static string Identifier { get; set; } = "com.company.game";
		// "host:port" to which every HTTP request goes, whatever address the game names (null: as named).
		public static string HttpHost { get { return HttpTransfer.HostOverride; } set { HttpTransfer.HostOverride = value; } }
		public static bool QuitRequested { get; internal set; }
		// Fixed frames wait for real time to pass, as the engine's frames do (a game that compares its time with the clock
		// sees no fast-forward).
		public static bool KeepRealTime { get; set; }
		public static bool InFrame { get; private set; }

		internal static float Realtime()
		{
			return FrameDelta > 0f ? s_VirtualReal : (float)s_Clock.Elapsed.TotalSeconds;
		}

		// One frame: time, Start, Update, invokes, coroutines, LateUpdate, end of frame, destroys, scene load.
		public static void RunFrame()
		{
			if (InFrame) throw new InvalidOperationException("RunFrame called from inside a frame");
			InFrame = true;
			try
			{
				// While a web request is out (or when the host asks for it), fixed frames keep to real time, so the game's own
				// time-outs and its checks of game time against the clock measure real time.
				if (FrameDelta > 0f && (KeepRealTime || HttpTransfer.AnyInFlight))
				{
					double wait = s_LastReal + FrameDelta - s_Clock.Elapsed.TotalSeconds;
					if (wait > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
				}
				double now = s_Clock.Elapsed.TotalSeconds;
				float dt = FrameDelta > 0f ? FrameDelta : (float)Math.Min(now - s_LastReal, Time.maximumDeltaTime);
				s_VirtualReal += FrameDelta > 0f ? FrameDelta : (float)(now - s_LastReal);
				s_LastReal = now;
				Time.frameCount++;
				Time.unscaledDeltaTime = dt;
				Time.unscaledTime += dt;
				Time.deltaTime = dt * Time.timeScale;
				Time.time += Time.deltaTime;

				Engine.RunStarts();
				Engine.RunPass("FixedUpdate");
				Engine.RunPass("Update");
				Invokes.Run();
				Ticked.Run();
				Coroutines.Resume(false);
				AsyncOperation.RunPending();
				Engine.RunPass("LateUpdate");
				Coroutines.Resume(true);
				Engine.RunPendingDestroys();
				SceneManagement.SceneManager.RunPendingLoad();
			}
			finally { InFrame = false; }
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++) RunFrame();
		}

		// Content of prefabs that the repo lacks, supplied by the host: asked with the asset key (lower case, without
		// extension) and a fresh template GameObject, it fills the template and returns true, or returns false to leave the
		// key a blank prefab.
		public static Func<string, GameObject, bool> PrefabContent { get; set; }

		// The screen a blank prefab holds where its name doesn't name it, supplied by the host: asked with the prefab's
		// name (as loaded, without extension), or with "Screen.m_Field" for a row prefab held in a screen's field, it gives
		// the screen's type, or null.
		public static Func<string, Type> PrefabScreen { get; set; }

		// The prefab that a blank prefab's field of one of the game's component types refers to, where the prefab would wire
		// one that a blank cannot stand for (a unit, whose parts refer to each other), supplied by the host: asked with the
		// field's type, it gives the template whose instance the field then holds, or null to leave the field a blank.
		public static Func<Type, GameObject> FieldPrefab { get; set; }

		// A prefab template outside the scene (not updated, no Awake until instantiated), for content a prefab refers to.
		public static GameObject CreatePrefab(string name) { return new GameObject(name, true); }

		internal static Object Content(string path, string name, Type type)
		{
			if (PrefabContent == null || (type != typeof(Object) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))) return null;
			string key = path.Replace('\\', '/').ToLowerInvariant();
			int dot = key.LastIndexOf('.');
			if (dot > key.LastIndexOf('/')) key = key.Substring(0, dot);
			GameObject go = CreatePrefab(name);
			if (!PrefabContent(key, go)) return null;
			if (type == typeof(Object) || type == typeof(GameObject)) return go;
			return type == typeof(Transform) ? go.transform : go.GetComponent(type);
		}

		// Runs frames until cond holds; false if it did not within maxFrames.
		public static bool RunUntil(Func<bool> cond, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (cond()) return true;
				RunFrame();
			}
			return cond();
		}
	}
}
