// Stand-in for the Unity engine API: audio clips and sources. They hold their values and play nothing.
namespace UnityEngine
{
	public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
		public int samples { get; internal set; }
		public int channels { get; internal set; } = 1;
		public int frequency { get; internal set; } = 44100;
		public bool preloadAudioData { get; internal set; } = true;
		public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Unloaded;
		/// <summary>
		/// Loading always succeeds and finishes at once; Unity can pass through the Loading state
		/// or end in Failed.
		/// </summary>
		public bool LoadAudioData() { loadState = AudioDataLoadState.Loaded; return true; }
		public bool UnloadAudioData() { loadState = AudioDataLoadState.Unloaded; return true; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
		}
	}

	// Playback position follows Time while playing; a clip that is not looped stops at its end.
	public sealed class AudioSource : Behaviour
	{
		float m_StartTime, m_StartPos;
		bool m_Playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public float spatialBlend { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public AudioRolloffMode rolloffMode { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public float panStereo { get; set; }

		float Position { get { return m_StartPos + (Time.unscaledTime - m_StartTime) * pitch; } }
		public bool isPlaying
		{
			get
			{
				if (!m_Playing) return false;
				if (!loop && clip != null && Position >= clip.length) m_Playing = false;
				return m_Playing;
			}
		}
		public float time
		{
			get
			{
				if (!m_Playing) return m_StartPos;
				float len = clip != null ? clip.length : 0f;
				return len > 0f ? (loop ? Position % len : Mathf.Min(Position, len)) : 0f;
			}
			set { m_StartPos = value; m_StartTime = Time.unscaledTime; }
		}
		public void Play() { m_Playing = clip != null; m_StartPos = 0f; m_StartTime = Time.unscaledTime; }
		/// <summary>
		/// The delay is ignored and playback starts at once; Unity waits before playing.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { m_Playing = false; m_StartPos = 0f; }
		public void Pause() { if (m_Playing) { m_StartPos = time; m_Playing = false; } }
		public void UnPause() { if (clip != null && !m_Playing) { m_Playing = true; m_StartTime = Time.unscaledTime; } }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
