// Stand-in for the Unity engine API: UnityEngine.Video. A player keeps its play state and time and shows nothing.
namespace UnityEngine.Video
{
	public enum VideoSource { VideoClip = 0, Url = 1 }
	public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }
	public enum VideoAudioOutputMode { None = 0, AudioSource = 1, Direct = 2 }

	public sealed class VideoClip : Object
	{
		public double length { get; internal set; }
		public ulong frameCount { get; internal set; }
		public double frameRate { get; internal set; } = 30.0;
	}

	public sealed class VideoPlayer : Behaviour, IFrameTicked
	{
		public VideoPlayer() { Ticked.Add(this); }
		public delegate void EventHandler(VideoPlayer source);
		public delegate void ErrorEventHandler(VideoPlayer source, string message);
		public event EventHandler prepareCompleted;
		public event EventHandler started;
		public event EventHandler loopPointReached;
		/// <summary>
		/// Handlers added here are dropped and never called, unlike Unity, which raises this event
		/// when playback fails.
		/// </summary>
		public event ErrorEventHandler errorReceived { add { } remove { } }

		readonly System.Collections.Generic.Dictionary<ushort, bool> m_Mute = new System.Collections.Generic.Dictionary<ushort, bool>();
		float m_Start;
		double m_Offset;

		public VideoSource source { get; set; }
		public VideoClip clip { get; set; }
		public string url { get; set; }
		public Camera targetCamera { get; set; }
		public RenderTexture targetTexture { get; set; }
		public VideoRenderMode renderMode { get; set; }
		public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.Direct;
		public bool playOnAwake { get; set; } = true;
		public bool isLooping { get; set; }
		public bool waitForFirstFrame { get; set; } = true;
		public bool skipOnDrop { get; set; } = true;
		public float playbackSpeed { get; set; } = 1f;
		public float targetCameraAlpha { get; set; } = 1f;
		public bool isPrepared { get; private set; }
		public bool isPlaying { get; private set; }
		public bool isPaused { get { return isPrepared && !isPlaying; } }
		public double length { get { return clip != null ? clip.length : 0.0; } }
		public double time { get { return isPlaying ? m_Offset + (Time.time - m_Start) * playbackSpeed : m_Offset; } set { m_Offset = value; m_Start = Time.time; } }
		public long frame { get { return (long)(time * (clip != null ? clip.frameRate : 30.0)); } set { time = value / (clip != null ? clip.frameRate : 30.0); } }
		public ulong frameCount { get { return clip != null ? clip.frameCount : 0; } }

		public void Prepare()
		{
			// Preparation ends at once and prepareCompleted fires inside this call, unlike Unity,
			// where Prepare is asynchronous and the event comes later.
			isPrepared = true;
			prepareCompleted?.Invoke(this);
		}
		public void Play()
		{
			if (!isPrepared) Prepare();
			if (isPlaying) return;
			m_Start = Time.time;
			isPlaying = true;
			started?.Invoke(this);
		}
		public void Pause() { if (isPlaying) { m_Offset = time; isPlaying = false; } }
		public void Stop() { isPlaying = false; isPrepared = false; m_Offset = 0.0; }
		public void StepForward() { frame = frame + 1; }
		public void SetDirectAudioMute(ushort trackIndex, bool mute) { m_Mute[trackIndex] = mute; }
		public bool GetDirectAudioMute(ushort trackIndex) { return m_Mute.TryGetValue(trackIndex, out bool m) && m; }
		/// <summary>
		/// This stub ignores the volume, unlike Unity, which sets the track's volume.
		/// </summary>
		public void SetDirectAudioVolume(ushort trackIndex, float volume) { }
		public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { }

		// The end of the clip: loopPointReached, then from the start again or stopped.
		void IFrameTicked.Tick()
		{
			if (!isPlaying || length <= 0.0 || time < length) return;
			loopPointReached?.Invoke(this);
			if (isLooping) time = 0.0;
			else { isPlaying = false; m_Offset = length; }
		}
	}
}
