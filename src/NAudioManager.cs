/*
 * Plays Unity audio in three ways: looping music and ambience kept per numbered channel, one-shot
 * sounds created as short-lived GameObjects, and a per-frame queue that waits for clip data before
 * playing. Each one-shot object is named from the caller name plus clip name, and an NAudioTracer
 * on it registers in m_Audios. CanPlayAudio uses that list to block a repeat of the same name, and
 * the tracer unregisters itself when its object is destroyed. Volume and mute per kind come from
 * NConfigManager. Objects are tagged by kind so UpdateAudioVolume and StopAudioAll can find them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NAudioManager : MonoBehaviour
{
    /// <summary>
    /// These tag strings are assigned to created objects, so each must exist in the project's tag
    /// list, since Unity throws when an undefined tag is assigned.
    /// </summary>
    public const string TagEffect = "Audio-oneshot";
    public const string TagVoice = "Audio-voice";
    public const string TagBgm = "Audio-loop";
    /// <summary>
    /// Selects the tag, volume and priority of a played sound through GetTag, GetVolume and
    /// GetPriority.
    /// </summary>
    public enum AudioKind
    {
        oneshot = 0,    /// 一次性音效
        voice,          /// 声音
        loop            /// 背景音乐, 用-loop结尾
    };
    /// 单子模式变量
    public static NAudioManager sm_Instance;
    /// 按声道保存的音乐播放对象
    Dictionary<int, GameObject> mAudioSources = new Dictionary<int, GameObject>();
    /// 播放中的音效追踪对象集合
    List<NAudioTracer> m_Audios = new List<NAudioTracer>();
    /// <summary>
    /// One queued request consumed by Update: the clip, either a transform to attach to or a world
    /// point, the pitch and caller name, plus the seconds spent waiting for the clip to load.
    /// </summary>
    public class NAudioClipLoad
    {
        public float m_ProcTime;
        public AudioClip m_Clip;
        public Vector3 m_Point;
        public Transform m_Tm;
        public float m_Pitch;
        public string m_ObjName;
    }
    /// <summary>
    /// Created in Awake, so calls before Awake find it null; Update reads only its first entry each
    /// frame.
    /// </summary>
    private List<NAudioClipLoad> m_AudioClipLoadList;
    /// <summary>
    /// 检测是否可播放音效，如果当前要播的音效和已经在播的音效相同，则不允许重叠(指定时间时间即可播第二个)
    /// </summary>
    /// <param name="clip_name">播放物体名+资源名</param>
    /// <param name="fWaitTime">已播放的时间达到该值后才可再播</param>
    /// <returns>如果音效与正在播的资源名字相同且未播完返回false</returns>
    public bool CanPlayAudio(string clip_name, float fWaitTime = 0.8f)
    {
        // Play gives each tracer's GameObject this same key as its name, so this compares object
        // names; a destroyed tracer compares equal to null in Unity and is skipped.
        NAudioTracer tracer = m_Audios.Find(s =>
        {
            if (s == null)
                return false;

            return string.Equals(s.name, clip_name);
        });

        if (tracer == null)
            return true;

        // A matching tracer without a source counts as still busy.
        if (tracer.m_AudioSource == null)
            return false;

        // Example with the default 0.8: a source 0.5 seconds into its clip blocks the second play,
        // and one at 0.9 seconds allows it. Only the first matching tracer's playback position is
        // checked.
        return (tracer.m_AudioSource.time >= fWaitTime);
    }

    /// <summary>
    /// 播放音效时，记录器记录下播放的对象
    /// </summary>
    /// <param name="tracer"></param>
    private void PushAudioTracer(NAudioTracer tracer)
    {
        if (tracer == null)
            return;

        m_Audios.Add(tracer);
    }

    /// <summary>
    /// 当音效播放完成后，从记录器中移除对象
    /// </summary>
    /// <param name="tracer"></param>
    public void RemoveAudioTracer(NAudioTracer tracer)
    {
        if (tracer == null)
            return;

        // Called from NAudioTracer.OnDestroy, so a tracer leaves the list when its object expires.
        if (m_Audios.Contains(tracer))
            m_Audios.Remove(tracer);
    }

    void Awake()
    {
        // If several managers exist, the last Awake wins; NAudioTracer uses this static to
        // unregister.
        sm_Instance = this;
        m_AudioClipLoadList = new List<NAudioClipLoad>();
    }

    void Start()
    {

    }
    /// <summary>
    /// Queues a request that Update plays at a world point once the clip data has loaded.
    /// </summary>
    void PushAudioClipLoad(AudioClip clip, Vector3 point, float pitch, string objName)
    {
        NAudioClipLoad a = new NAudioClipLoad();
        a.m_ProcTime = 0;
        a.m_Clip = clip;
        a.m_Point = point;
        a.m_Pitch = pitch;
        a.m_ObjName = objName;
        m_AudioClipLoadList.Add(a);
    }

    /// <summary>
    /// Like the point overload, but Update attaches the sound under tm; a non-null tm takes
    /// precedence over m_Point.
    /// </summary>
    void PushAudioClipLoad(AudioClip clip, Transform tm, float pitch, string objName)
    {
        NAudioClipLoad a = new NAudioClipLoad();
        a.m_ProcTime = 0;
        a.m_Clip = clip;
        a.m_Tm = tm;
        a.m_Pitch = pitch;
        a.m_ObjName = objName;
        m_AudioClipLoadList.Add(a);
    }

    protected void OnDestroy()
    {
        sm_Instance = null;
        // Only the tracer list is cleared; channel objects in mAudioSources are left as they are.
        m_Audios.Clear();
    }

    /// <summary>
    /// Handles at most one queued request per frame, always the head, so later entries wait until
    /// it plays, fails or times out.
    /// </summary>
    void Update()
    {
        if (m_AudioClipLoadList != null)
        {
            if (m_AudioClipLoadList.Count > 0)
            {
                NAudioClipLoad a = m_AudioClipLoadList[0];
                if (a == null)
                {
                    m_AudioClipLoadList.RemoveAt(0);
               }
                else
                {
                    switch (a.m_Clip.loadState)
                    {
                        // Starts loading; the state changes in later frames while the entry stays
                        // at the head.
                        case AudioDataLoadState.Unloaded:
                            {
                                a.m_Clip.LoadAudioData();
                            }
                            break;
                        case AudioDataLoadState.Loading:
                            {
                                // Counts real time, so a paused or slowed timescale does not
                                // stretch the limit; after 5 seconds still loading, the request is
                                // dropped without playing.
                                a.m_ProcTime = a.m_ProcTime + Time.unscaledDeltaTime;
                                if (a.m_ProcTime >= 5)
                                {
                                    m_AudioClipLoadList.Remove(a);
                                   return;
                                }
                            }
                            break;
                        case AudioDataLoadState.Loaded:
                            {
                                // Plays as a one-shot and discards the returned source; Play may
                                // still refuse if the same name is already playing.
                                if (a.m_Tm != null)
                                {
                                    Play(a.m_Clip, a.m_Tm, a.m_Pitch, a.m_ObjName, NAudioManager.AudioKind.oneshot);
                                }
                                else
                                {
                                    Play(a.m_Clip, a.m_Point, a.m_Pitch, a.m_ObjName, NAudioManager.AudioKind.oneshot);
                                }
                                m_AudioClipLoadList.Remove(a);
                                return;
                            }
                        case AudioDataLoadState.Failed:
                            {
                                m_AudioClipLoadList.Remove(a);
                                return;
                            }
                    }
                }
            }
        }
    }

    public AudioSource PlayMusic(string clip_path, int chanel = 0, float volume = 1.0f, float pitch = 1.0f)
    {
        // AssetLoader supplies the clip; a null result makes PlayMusic return null.
        return PlayMusic(AssetLoader.LoadAsset<AudioClip>(clip_path, true, GameLoad.CachingType.Mortality_LoadStep), chanel, volume, pitch);
    }

    public AudioSource PlayAmb(string clip_path, int chanel = 0, float volume = 1.0f, float pitch = 1.0f)
    {
        return PlayAmb(AssetLoader.LoadAsset<AudioClip>(clip_path, true, GameLoad.CachingType.Mortality_LoadStep), chanel, volume, pitch);
    }

    public AudioSource PlayMusic(AudioClip clip)
    {
        return PlayMusic(clip, 0, 1.0f, 1.0f);
    }
    /// <summary>
    /// Each channel key owns one looping object; PlayAmb shares this dictionary, so one channel
    /// number means the same object for both. Volume follows the music mute and volume settings.
    /// </summary>
    public AudioSource PlayMusic(AudioClip clip, int chanel, float volume, float pitch)
    {
        // 空指针间中就返回
        if (clip == null)
            return null;

        GameObject emitterObj = null;
        AudioSource audioSource = null;

        // A stored object destroyed elsewhere compares equal to null, so its entry is removed and
        // a new object is built below.
        if (mAudioSources.ContainsKey(chanel))
        {
            if (mAudioSources[chanel] != null)
                emitterObj = mAudioSources[chanel].gameObject;

            if (emitterObj == null)
                mAudioSources.Remove(chanel);
            else
                audioSource = emitterObj.GetComponent<AudioSource>();
        }

        if (emitterObj == null)
        {
            emitterObj = new GameObject(TagBgm);
            emitterObj.tag = TagBgm;
            // Keeps the music object across scene loads so the channel survives them.
            DontDestroyOnLoad(emitterObj);
            mAudioSources.Add(chanel, emitterObj);
        }

        // 将位置置空
        emitterObj.transform.position = Vector3.zero;

        if (audioSource == null)
            audioSource = emitterObj.AddComponent<AudioSource>();

        // Asking for the clip already on the channel, matched by name, returns null and leaves
        // playback alone, even if that source was stopped; ReplayMusic restarts it.
        if (audioSource.clip != null)
        {
            if (audioSource.clip.name == clip.name)
                return null;
        }

        audioSource.loop = true;
        audioSource.priority = NConstants.SOUND_PRIORITY_MUSIC;
        audioSource.clip = clip;
        if (NConfigManager.MuteMusic == true)
        {
            audioSource.volume = 0.0f;
        }
        else
        {
            audioSource.volume = NConfigManager.VolumeMusic;
        }

        audioSource.pitch = pitch;
        audioSource.Play();
        return audioSource;
    }

    /// <summary>
    /// Handles channels like PlayMusic, but its new object is not marked DontDestroyOnLoad, so it
    /// is destroyed with the scene, and it sets priority after the clip.
    /// </summary>
    public AudioSource PlayAmb(AudioClip clip, int chanel = 0, float volume = 1.0f, float pitch = 1.0f)
    {
        // 空指针间中就返回
        if (clip == null)
            return null;

        GameObject emitterObj = null;
        AudioSource audioSource = null;

        if (mAudioSources.ContainsKey(chanel))
        {
            // After a scene load destroys an ambience object, this null check clears its stale
            // entry.
            if (mAudioSources[chanel] != null)
                emitterObj = mAudioSources[chanel].gameObject;

            if (emitterObj == null)
                mAudioSources.Remove(chanel);
            else
                audioSource = emitterObj.GetComponent<AudioSource>();
        }

        if (emitterObj == null)
        {
            emitterObj = new GameObject(TagBgm);
            emitterObj.tag = TagBgm;
            mAudioSources.Add(chanel, emitterObj);
        }

        // 将位置置空
        emitterObj.transform.position = Vector3.zero;

        if (audioSource == null)
            audioSource = emitterObj.AddComponent<AudioSource>();


        if (audioSource.clip != null)
        {
            if (audioSource.clip.name == clip.name)
                return null;
        }

        audioSource.loop = true;
        audioSource.clip = clip;
        if (NConfigManager.MuteMusic == true)
        {
            audioSource.volume = 0.0f;
        }
        else
        {
            audioSource.volume = NConfigManager.VolumeMusic;
        }

        audioSource.pitch = pitch;
        audioSource.priority = NConstants.SOUND_PRIORITY_MUSIC;
        audioSource.Play();
        return audioSource;
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="clip"> 音乐 </param>
    /// <param name="emitter"> 播放位置 </param>
    public AudioSource Play(AudioClip clip, Transform emitter, string objName, AudioKind audio_kind = AudioKind.oneshot)
    {
        return Play(clip, emitter, 1.0f, objName, audio_kind);
    }

    public AudioSource Play(string clip_path, Transform emitter, string objName, float pitch = 1.0f)
    {
        return Play(AssetLoader.LoadAsset<AudioClip>(clip_path, true, GameLoad.CachingType.Mortality_LoadStep), emitter, pitch, objName, AudioKind.oneshot);
    }

    /// <summary>
    /// Polls the clip state once per frame, at frame end, for up to 5 seconds of unscaled time. It
    /// gives up on Failed or on timeout; on success it calls Play again, which now passes the load
    /// check.
    /// </summary>
    IEnumerator PlayForLoadingCo(AudioClip clip, Transform emitter, float pitch, string objName, AudioKind audio_kind = AudioKind.oneshot)
    {
        float waitTime = 0;
        if (clip.loadState == AudioDataLoadState.Unloaded)
        {
            clip.LoadAudioData();
        }
        while (true)
        {
            if (clip.loadState == AudioDataLoadState.Loaded)
            {
                break;
            }
            else if (clip.loadState == AudioDataLoadState.Failed)
            {
                yield break;
            }

            waitTime += Time.unscaledDeltaTime;
            if (waitTime > 5.0f)
            {
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        Play(clip, emitter, pitch, objName, audio_kind);

        yield return null;
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="clip"> 音乐 </param>
    /// <param name="emitter"> 播放位置 </param>
    /// <param name="pitch"> 速率 </param>
    public AudioSource Play(AudioClip clip, Transform emitter, float pitch, string objName, AudioKind audio_kind = AudioKind.oneshot)
    {
        // 空指针间中就返回
        if (clip == null)
            return null;

        // A clip not yet loaded goes to PlayForLoadingCo, which calls this method again once the
        // data is ready; the caller gets null here, not the later source.
        if (clip.loadState != AudioDataLoadState.Loaded)
        {
            StartCoroutine(PlayForLoadingCo(clip, emitter, pitch, objName, audio_kind));
            return null;
        }

        if (string.IsNullOrEmpty(objName))
            objName = "NoName";

        // Example: objName Hero and clip hit give "Audio-oneshot:Hero-hit". Every kind uses this
        // key, so a voice and an effect with the same caller and clip block each other in
        // CanPlayAudio.
        string tmpAudioName = string.Format("Audio-oneshot:{0}-{1}", objName, clip.name);
        if (CanPlayAudio(tmpAudioName) == false)
            return null;

        var goAudio = new GameObject(tmpAudioName);
        goAudio.tag = GetTag(audio_kind);
        if (emitter != null)
        {
            // Parented with zero local offset, the sound follows the emitter; with a null emitter
            // the object stays at the world origin.
            goAudio.transform.parent = emitter;
            goAudio.transform.localPosition = Vector3.zero;
            goAudio.transform.localRotation = Quaternion.identity;
        }
        AudioSource audioSource = goAudio.AddComponent<AudioSource>();
        audioSource.clip = clip;
        audioSource.priority = GetPriority(audio_kind);
        audioSource.volume = GetVolume(audio_kind);
        audioSource.pitch = pitch;
        audioSource.Play();

        // 该音效不随场景切换而销毁
        DontDestroyOnLoad(goAudio);

        NDestory destory = goAudio.AddComponent<NDestory>();
        if (destory != null)
        {
            destory.m_RealTime = true;
            destory.ProcTime = 0;
            // Lifetime is 110% of the clip length, for example 2.2 seconds for a 2 second clip,
            // leaving a margin before the object and its tracer are removed.
            destory.m_LifeTime = clip.length * 1.1f;
        }
        else
        {
            Destroy(goAudio, clip.length * 1.1f);
        }

        // The tracer keeps the object's name in m_Audios until the object is destroyed, which is
        // what CanPlayAudio searches.
        NAudioTracer tracer = goAudio.AddComponent<NAudioTracer>();
        if (tracer != null && audioSource != null)
        {
            tracer.m_Kind = audio_kind;
            tracer.m_AudioSource = audioSource;
            PushAudioTracer(tracer);
        }

        return audioSource;
    }

    /// <summary>
    /// Polls the same way as the transform version, ending in the world-point Play.
    /// </summary>
    IEnumerator PlayForLoadingCo(AudioClip clip, Vector3 point, float pitch, string objName, AudioKind audio_kind = AudioKind.oneshot)
    {
        float waitTime = 0;
        if (clip.loadState == AudioDataLoadState.Unloaded)
        {
            clip.LoadAudioData();
        }
        while (true)
        {
            if (clip.loadState == AudioDataLoadState.Loaded)
            {
                break;
            }
            else if (clip.loadState == AudioDataLoadState.Failed)
            {
                yield break;
            }

            waitTime += Time.unscaledDeltaTime;
            if (waitTime > 5.0f)
            {
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        Play(clip, point, pitch, objName, audio_kind);

        yield return null;
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="clip"> 音乐 </param>
    /// <param name="point"> 播放位置 </param>
    /// <param name="pitch"> 速率 </param>
    public AudioSource Play(AudioClip clip, Vector3 point, float pitch, string objName, AudioKind audio_kind = AudioKind.oneshot)
    {
        // 空指针间中就返回
        if (clip == null)
            return null;

        if (clip.loadState != AudioDataLoadState.Loaded)
        {
            StartCoroutine(PlayForLoadingCo(clip, point, pitch, objName, audio_kind));
            return null;
        }

        if (string.IsNullOrEmpty(objName))
            objName = "NoName";

        string tmpAudioName = string.Format("Audio-oneshot:{0}-{1}", objName, clip.name);
        if (CanPlayAudio(tmpAudioName) == false)
            return null;

        var goAudio = new GameObject(tmpAudioName);
        goAudio.tag = GetTag(audio_kind);
        // Placed at a fixed world point with no parent, so it does not move with anything.
        goAudio.transform.position = point;

        AudioSource audioSource = goAudio.AddComponent<AudioSource>();
        audioSource.clip = clip;
        audioSource.priority = GetPriority(audio_kind);
        audioSource.volume = GetVolume(audio_kind);
        audioSource.pitch = pitch;
        audioSource.Play();

        // 该音效不随场景切换而销毁
        DontDestroyOnLoad(goAudio);

        NDestory destory = goAudio.AddComponent<NDestory>();
        if (destory != null)
        {
            destory.m_RealTime = true;
            destory.ProcTime = 0;
            destory.m_LifeTime = clip.length * 1.1f;
        }
        else
        {
            Destroy(goAudio, clip.length * 1.1f);
        }

        NAudioTracer tracer = goAudio.AddComponent<NAudioTracer>();
        if (tracer != null && audioSource != null)
        {
            tracer.m_Kind = audio_kind;
            tracer.m_AudioSource = audioSource;
            PushAudioTracer(tracer);
        }

        return audioSource;
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="clip"> 音乐 </param>
    /// <param name="point"> 播放位置 </param>
    public AudioSource Play(AudioClip clip, Vector3 point, string objName, AudioKind audio_kind = AudioKind.oneshot)
    {
        return Play(clip, point, 1.0f, objName, audio_kind);
    }

    public AudioSource Play(string clip_path, Vector3 point, string objName, float pitch = 1.0f)
    {
        return Play(AssetLoader.LoadAsset<AudioClip>(clip_path, true, GameLoad.CachingType.Mortality_LoadStep), point, pitch, objName, AudioKind.oneshot);
    }

    /// <summary>
    /// Reapplies GetVolume to every object with the kind's tag, after a settings change for
    /// example; channel objects carry TagBgm, so the loop kind also updates music and ambience.
    /// </summary>
    public void UpdateAudioVolume(AudioKind kind)
    {
        var audio_tag = GetTag(kind);
        // FindGameObjectsWithTag returns only active objects, so inactive ones keep their old
        // volume.
        var objs = GameObject.FindGameObjectsWithTag(audio_tag);
        if (objs == null) return;
        foreach (var it in objs)
        {
            if (it == null)
                continue;

            var source = it.GetComponent<AudioSource>();
            if (source == null)
                continue;

            source.volume = GetVolume(kind);
        }
    }

    /// <summary>
    /// Restarts the channel's source from the start with its current clip; an unknown or destroyed
    /// channel does nothing.
    /// </summary>
    public void ReplayMusic(int chanel = 0)
    {
        if (mAudioSources.ContainsKey(chanel))
        {
            if (mAudioSources[chanel] == null)
                return;

            var au = mAudioSources[chanel].GetComponent<AudioSource>();
            if (au == null)
                return;

            au.Play();
        }
    }

    /// <summary> 停止音乐(多用于背景音乐) </summary>
    public void StopMusic(int chanel = 0, bool destory = false)
    {
        if (mAudioSources.ContainsKey(chanel))
        {
            if (mAudioSources[chanel] == null)
                return;

            var au = mAudioSources[chanel].GetComponent<AudioSource>();

            if (au == null)
                return;

            // Stopping keeps the object and its clip, so ReplayMusic can restart it; destroying
            // also removes the channel entry, so the next PlayMusic or PlayAmb builds a new
            // object.
            if (!destory)
            {
                au.Stop();
            }
            else
            {
                mAudioSources.Remove(chanel);
                GameObject.Destroy(au.gameObject);
            }
        }
    }

    /// <summary>
    /// Stops sources without destroying them; one-shot objects are still removed when their
    /// lifetime ends.
    /// </summary>
    public void StopAudioAll(AudioKind kind)
    {
        var audio_tag = GetTag(kind);
        var objs = GameObject.FindGameObjectsWithTag(audio_tag);
        if (objs == null) return;
        foreach (var it in objs)
        {
            if (it == null)
                continue;

            var source = it.GetComponent<AudioSource>();
            if (source == null)
                continue;

            source.Stop();
        }
    }

    /// <summary>
    /// An enum value outside the three named kinds falls back to the effect tag.
    /// </summary>
    public string GetTag(AudioKind kind)
    {
        switch (kind)
        {
            case AudioKind.oneshot:
                return TagEffect;

            case AudioKind.voice:
                return TagVoice;

            case AudioKind.loop:
                return TagBgm;

            default:
                return TagEffect;
        }
    }

    /// <summary>
    /// A muted kind gives 0; an out-of-range kind uses the effect volume without checking mute.
    /// </summary>
    public float GetVolume(AudioKind kind)
    {
        switch (kind)
        {
            case AudioKind.oneshot:
                if (NConfigManager.MuteEffect == true)
                {
                    return 0.0f;
                }
                return NConfigManager.VolumeEffect;

            case AudioKind.voice:
                if (NConfigManager.MuteVoice == true)
                {
                    return 0.0f;
                }
                return NConfigManager.VolumeVoice;

            case AudioKind.loop:
                if (NConfigManager.MuteMusic == true)
                {
                    return 0.0f;
                }
                return NConfigManager.VolumeMusic;

            default:
                return NConfigManager.VolumeEffect;
        }
    }

    /// <summary>
    /// Every kind, and the default, returns the same effect priority; the music channel methods set
    /// their own priority.
    /// </summary>
    public int GetPriority(AudioKind kind)
    {
        switch (kind)
        {
            case AudioKind.oneshot:
                return NConstants.SOUND_PRIORITY_EFFECT;

            case AudioKind.voice:
                return NConstants.SOUND_PRIORITY_EFFECT;

            case AudioKind.loop:
                return NConstants.SOUND_PRIORITY_EFFECT;

            default:
                return NConstants.SOUND_PRIORITY_EFFECT;
        }
    }
}

/// <summary>
/// 音效播放追踪对象
/// </summary>
public class NAudioTracer : MonoBehaviour
{
    /// <summary>
    /// Play sets both right after AddComponent; CanPlayAudio reads m_AudioSource for the playback
    /// time.
    /// </summary>
    public NAudioManager.AudioKind m_Kind;
    public AudioSource m_AudioSource;

    void Start()
    {

    }

    void Update()
    {
    }

    /// <summary>
    /// Unity's bool conversion on sm_Instance skips the call when the manager is missing or
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (NAudioManager.sm_Instance)
            NAudioManager.sm_Instance.RemoveAudioTracer(this);
    }
}
