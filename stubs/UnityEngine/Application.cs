// Stand-in for the Unity engine API: Application, SystemInfo, Screen, Input and other player settings.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20, tvOS = 31, Switch = 32
	}
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish,
		Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		ChineseSimplified, ChineseTraditional, Unknown
	}
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ApplicationInstallMode { Unknown, Store, DeveloperBuild, Adhoc, Enterprise, Editor }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static event Action quitting;

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback cb = logMessageReceived;
			if (cb != null) cb(condition, stackTrace, type);
		}

		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static bool isEditor { get { return EngineHost.Platform == RuntimePlatform.WindowsEditor || EngineHost.Platform == RuntimePlatform.OSXEditor || EngineHost.Platform == RuntimePlatform.LinuxEditor; } }
		public static bool isMobilePlatform { get { return EngineHost.Platform == RuntimePlatform.Android || EngineHost.Platform == RuntimePlatform.IPhonePlayer; } }
		/// <summary>
		/// Always true here; Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static bool isFocused { get { return true; } }
		public static string version { get { return EngineHost.Version; } }
		public static string identifier { get { return EngineHost.Identifier; } }
		[Obsolete("use identifier")]
		public static string bundleIdentifier { get { return EngineHost.Identifier; } }
		public static string productName { get; set; } = "Game";
		public static string companyName { get; set; } = "Company";
		public static string unityVersion { get { return "2017.4.0f1"; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.Language; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static ApplicationInstallMode installMode { get { return ApplicationInstallMode.Store; } }
		public static bool genuine { get { return true; } }
		public static bool genuineCheckAvailable { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		public static string dataPath { get { return EngineHost.DataFolder; } }
		/// <summary>
		/// Both folders are made under the host's data folder here, unlike Unity, which uses a
		/// per-platform user folder.
		/// </summary>
		public static string persistentDataPath { get { return Folder("persistent"); } }
		public static string temporaryCachePath { get { return Folder("cache"); } }
		public static string streamingAssetsPath { get { return Path.Combine(EngineHost.DataFolder, "StreamingAssets"); } }
		static string Folder(string name)
		{
			string path = Path.Combine(EngineHost.DataFolder, name);
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>
		/// Only logs the address here; Unity opens it with the system's handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// The quitting event is raised at once here; Unity ignores Quit in the editor and
		/// otherwise raises quitting as the player shuts down.
		/// </summary>
		public static void Quit()
		{
			EngineHost.QuitRequested = true;
			Action q = quitting;
			if (q != null) q();
		}
		/// <summary>
		/// Only the name or index is checked here, not the scenes in the build settings as Unity
		/// does.
		/// </summary>
		public static bool CanStreamedLevelBeLoaded(string levelName) { return !string.IsNullOrEmpty(levelName); }
		public static bool CanStreamedLevelBeLoaded(int levelIndex) { return levelIndex >= 0; }
		[Obsolete("use SceneManager.LoadScene")]
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		[Obsolete("use SceneManager.LoadScene")]
		public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
		[Obsolete("use SceneManager.LoadSceneAsync")]
		public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }
		[Obsolete("use SceneManager.GetActiveScene")]
		public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
		[Obsolete("use SceneManager.GetActiveScene")]
		public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public static class SystemInfo
	{
		public static string deviceModel { get { return "Headless"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		/// <summary>
		/// A new random value on each run here, where Unity keeps one value per device.
		/// </summary>
		public static string deviceUniqueIdentifier { get; } = Guid.NewGuid().ToString("N");
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int graphicsMemorySize { get { return 1024; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static int graphicsShaderLevel { get { return 50; } }
		public static bool supportsImageEffects { get { return true; } }
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}
	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static float dpi { get { return 160f; } }
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
		public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
		/// <summary>
		/// The size changes at once here; Unity applies it later, and the refresh-rate overload
		/// ignores its rate here.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
		public static void SetResolution(int w, int h, bool fullscreen, int preferredRefreshRate) { SetResolution(w, h, fullscreen); }
	}

	public static class QualitySettings
	{
		static readonly string[] s_Names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static string[] names { get { return s_Names; } }
		public static int GetQualityLevel() { return s_Level; }
		static int s_Level = 3;
		public static void SetQualityLevel(int index) { s_Level = Mathf.Clamp(index, 0, s_Names.Length - 1); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
		public static int vSyncCount { get; set; }
		public static int antiAliasing { get; set; }
		public static int masterTextureLimit { get; set; }
		public static float shadowDistance { get; set; }
		public static int pixelLightCount { get; set; }
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		LeftShift = 304, RightShift = 303, LeftControl = 306, RightControl = 305, LeftAlt = 308, RightAlt = 307,
		Mouse0 = 323, Mouse1, Mouse2
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	// No device: no key, button or touch is ever pressed.
	public static class Input
	{
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetKey(string name) { return false; }
		public static bool GetKeyDown(string name) { return false; }
		public static bool GetKeyUp(string name) { return false; }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		/// <summary>
		/// Settable here, unlike Unity, where it is read-only.
		/// </summary>
		public static Vector3 mousePosition { get; set; }
		public static bool anyKey { get { return false; } }
		public static bool anyKeyDown { get { return false; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index), "Index out of bounds."); }
		public static bool multiTouchEnabled { get; set; } = true;
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		public static string inputString { get { return ""; } }
	}
}
