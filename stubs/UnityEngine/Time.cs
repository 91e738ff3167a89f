// Stand-in for the Unity engine API: Time, advanced by EngineHost.RunFrame.
namespace UnityEngine
{
	public static class Time
	{
		static float s_TimeScale = 1f;
		internal static float s_LevelLoadTime;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		/// <summary>
		/// Returns the raw deltaTime, unlike Unity, which smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedTime { get { return time; } }
		public static float fixedUnscaledTime { get { return unscaledTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }
		public static int frameCount { get; internal set; }
		public static int renderedFrameCount { get { return frameCount; } }
		public static float realtimeSinceStartup { get { return EngineHost.Realtime(); } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }
		public static float captureFramerate { get; set; }
		/// <summary>
		/// Always false here; Unity gives true while FixedUpdate runs.
		/// </summary>
		public static bool inFixedTimeStep { get { return false; } }
	}
}
