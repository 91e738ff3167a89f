/*
 * Keeps player settings and session values in the engine's local preferences store, exposed as
 * static properties, and applies the audio, graphics quality, screen resolution and frame rate
 * settings to the engine. Awake registers the instance and keeps it across scene loads. It then
 * pushes the stored volume, quality and frame settings, records the starting screen size, and
 * rescales the resolution once a quality level exists. Setters for volume, mute, quality and frame
 * rate re-apply their setting at once, while most other properties only read or write one key. On
 * first run FindOutDeviceName picks a quality level from the device model and derives a resolution
 * tier from it. Booleans are written as the "True"/"False" text of bool.ToString.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

//=====================================================
public class NConfigManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the component on the object kept across scene loads; it stays null until
    /// that Awake has run.
    /// </summary>
    public static NConfigManager sm_Instance = null;
    /// <summary>
    /// Overwritten in Awake with the screen size at startup; UpdateScreenResolution always scales
    /// from these two values, never from the current size.
    /// </summary>
    public static int m_OriginalWidth = 960;
    public static int m_OriginalHeight = 640;
    /// <summary>
    /// Written by UpdateScreenResolution with the size last passed to Screen.SetResolution; they
    /// keep their initial values until that method runs.
    /// </summary>
    public static int m_CurrentWidth = 960;
    public static int m_CurrentHeight = 640;

    const int m_MaxScreenWidth = 1920;
    const int m_MaxScreenHeight = 1080;

    /// <summary>
    /// Set to true only by DeviceNameToIosProductName for its two matching model identifiers;
    /// nothing shown here sets it back to false.
    /// </summary>
    [HideInInspector]
    static public bool sm_bIPhoneX = false;

    //======================================================================
    //----------------------------------------------- 
    void Awake()
    {
        // Static setters such as VolumeEffect work without this instance, so the assignment
        // matters only to code that reads sm_Instance.
        sm_Instance = this;

        // Keeps the object alive across scene loads, so Awake runs once for this object.
        DontDestroyOnLoad(gameObject);

        // Pushes the stored volume and quality settings before anything else reads them; the
        // volume updates do nothing if no audio manager exists yet.
        UpdateVolumeEffect();
        UpdateVolumeMusic();
        UpdateGragrapicQuality();
        UpdateRenderFrame();

        // Must run before UpdateScreenResolution, which scales from these values; a later call to
        // it after a resolution change still scales from this startup size.
        m_OriginalWidth = Screen.width;
        m_OriginalHeight = Screen.height;

        // The stored quality is -1 until one has been chosen (for example by FindOutDeviceName),
        // and in that case the resolution is left at the startup size.
        if (GragrapicQuality >= 0)
        {
            UpdateScreenResolution();
        }

        // 화면 주사율 낮으면 30으로 박는다 
        if (RenderFrame < 30)
        {
            // Because this goes through the RenderFrame setter, the value 30 is both saved and
            // applied through UpdateRenderFrame; a stored 15 is therefore replaced by 30 on every
            // start.
            RenderFrame = 30;
        }
    }

    //----------------------------------------------- 
    protected void Start()
    {

    }

    //-----------------------------------------------
    protected void OnDestroy()
    {
    }

    //-----------------------------------
    static public UInt64 LastClinetV
    {
        // Parses the stored text as a 32-bit value and widens it to the 64-bit return type. An
        // empty or missing key returns 0. Non-numeric text, or a number outside the 32-bit range
        // such as "5000000000", throws inside Convert, and the catch logs it and returns 0.
        get { string s = PlayerPrefs.GetString("N_CLIENT_V", string.Empty); if (string.IsNullOrEmpty(s)) { return 0; } UInt32 v = 0; try { v = Convert.ToUInt32(s); } catch (System.Exception) { UnityEngine.Debug.LogError("LastClinetV conver failed"); v = 0; } return v; }
        set { PlayerPrefs.SetString("N_CLIENT_V", value.ToString()); }
    }

    /// <summary>
    /// Defaults to signed in when the key has never been written; the value is stored as the text
    /// of bool.ToString.
    /// </summary>
    static public bool IsAutoSignIn
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_AUTO_SIGNIN", "True")); }
        set { PlayerPrefs.SetString("N_AUTO_SIGNIN", value.ToString()); }
    }

    static public bool IsUserLogined
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_USER_LOGINED", "False")); }
        set { PlayerPrefs.SetString("N_USER_LOGINED", value.ToString()); }
    }

    static public int LoginPlatformCode
    {
        get { return PlayerPrefs.GetInt("N_PLATFORM_CODE", 0); }
        set { PlayerPrefs.SetInt("N_PLATFORM_CODE", value); }
    }
    static public int LinkedPlatformCode
    {
        get { return PlayerPrefs.GetInt("N_LINKED_PLATFORM_CODE", 0); }
        set { PlayerPrefs.SetInt("N_LINKED_PLATFORM_CODE", value); }
    }

    static public string UserGuid
    {
        get { return PlayerPrefs.GetString("N_USER_GUID", string.Empty); }
        set { PlayerPrefs.SetString("N_USER_GUID", value); }
    }

    static public int LastSelectServer
    {
        get { return PlayerPrefs.GetInt("N_LAST_SERVER", 1); }
        // Only writes are clamped, so 0 is saved as 1 and 5 as 2; a value stored under this key by
        // other means is returned unclamped.
        set { PlayerPrefs.SetInt("N_LAST_SERVER", Mathf.Clamp(value, 1, 2)); }
    }

    /// <summary>
    /// Stored through the anti-cheat library's ObscuredPrefs rather than PlayerPrefs, so it has to
    /// be read back through ObscuredPrefs as well.
    /// </summary>
    static public string LastSessionKey
    {
        get { return ObscuredPrefs.GetString("N_LAST_SESSIONKEY", string.Empty); }
        set { ObscuredPrefs.SetString("N_LAST_SESSIONKEY", value); }
    }

    static public float VolumeEffect
    {
        get { return PlayerPrefs.GetFloat("N_EFFECT_VOLUME", 0.7f); }
        set
        {
            // The value is persisted first so that the audio manager, when refreshed on the next
            // line, can read the new setting.
            PlayerPrefs.SetFloat("N_EFFECT_VOLUME", value);

            UpdateVolumeEffect();
        }
    }
    static public bool MuteEffect
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_EFFECT_MUTE", "False")); }
        set
        {
            PlayerPrefs.SetString("N_EFFECT_MUTE", value.ToString());

            UpdateVolumeEffect();
        }
    }
    /// <summary>
    /// Refreshes one-shot sounds on the audio manager if one exists; otherwise the stored setting
    /// takes effect whenever that manager next reads it.
    /// </summary>
    static public void UpdateVolumeEffect()
    {
        if (NAudioManager.sm_Instance != null)
        {
            NAudioManager.sm_Instance.UpdateAudioVolume(NAudioManager.AudioKind.oneshot);
        }
    }

    /// <summary>
    /// Music has its own default volume and its own refresh path (loop audio), separate from
    /// effects and voice.
    /// </summary>
    static public float VolumeMusic
    {
        get { return PlayerPrefs.GetFloat("N_MUSIC_VOLUME", 0.55f); }
        set
        {
            PlayerPrefs.SetFloat("N_MUSIC_VOLUME", value);

            UpdateVolumeMusic();
        }
    }
    static public bool MuteMusic
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_MUSIC_MUTE", "False")); }
        set
        {
            PlayerPrefs.SetString("N_MUSIC_MUTE", value.ToString());

            UpdateVolumeMusic();
        }
    }
    static public void UpdateVolumeMusic()
    {
        if (NAudioManager.sm_Instance != null)
        {
            NAudioManager.sm_Instance.UpdateAudioVolume(NAudioManager.AudioKind.loop);
        }
    }

    /// <summary>
    /// Same pattern as music and effects, refreshing the voice audio kind after each write.
    /// </summary>
    static public float VolumeVoice
    {
        get { return PlayerPrefs.GetFloat("N_VOICE_VOLUME", 0.55f); }
        set
        {
            PlayerPrefs.SetFloat("N_VOICE_VOLUME", value);

            UpdateVolumeVoice();
        }
    }
    static public bool MuteVoice
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_VOICE_MUTE", "False")); }
        set
        {
            PlayerPrefs.SetString("N_VOICE_MUTE", value.ToString());

            UpdateVolumeVoice();
        }
    }
    static public void UpdateVolumeVoice()
    {
        if (NAudioManager.sm_Instance != null)
        {
            NAudioManager.sm_Instance.UpdateAudioVolume(NAudioManager.AudioKind.voice);
        }
    }

    /// <summary>
    /// -1 is the value returned when no level has been stored; Awake and FindOutDeviceName treat a
    /// negative value as "not chosen yet".
    /// </summary>
    static public int GragrapicQuality
    {
        get { return PlayerPrefs.GetInt("N_QUALITY_LEVEL", -1); }
        set
        {
            PlayerPrefs.SetInt("N_QUALITY_LEVEL", value);

            UpdateGragrapicQuality();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Applies the stored level directly with no range check, so the value must be a valid index
    /// into the project's quality levels.
    /// </summary>
    static public void UpdateGragrapicQuality()
    {
        int qualityLevel = GragrapicQuality;
        QualitySettings.SetQualityLevel(qualityLevel);
    }

    /// <summary>
    /// Derives a target height from the startup height and the stored resolution tier, then sets
    /// the screen size. For example, a 1920x1080 startup with tier 2 gives floor(1080*0.8)=864,
    /// which is clamped to 720. Off the Windows player the width becomes (int)(1.7778*720)=1280,
    /// and the result is 1280x720 fullscreen.
    /// </summary>
    static public void UpdateScreenResolution()
    {
        int screenResolution = ScreenResolution;
        int width = m_OriginalWidth;
        int height = m_OriginalHeight;

        // Tiers 0 and 1 share one branch, 2 and 3 have their own, and any other value, including
        // the unset -1, follows the tier-2 rules.
        switch (screenResolution)
        {
            case 0:
            case 1:
                height = Mathf.FloorToInt(height * 0.6f);
                // With minimum and maximum both 640, this branch always yields a height of 640
                // whatever the startup height; for a 1920x1080 startup the non-Windows width is
                // (int)(1.7778*640)=1137.
                height = Mathf.Clamp(height, 640, 640);
                break;

            // The 640 lower bound can raise the height above the scaled value: a 720-high startup
            // gives floor(576)=576, clamped up to 640.
            case 2:
                height = Mathf.FloorToInt(height * 0.8f);
                height = Mathf.Clamp(height, 640, 720);
                break;

            // Keeps the startup height but caps it at the 1080 maximum, so a 1440-high startup is
            // reduced to 1080.
            case 3:
                height = Mathf.FloorToInt(height * 1.0f);
                height = Mathf.Clamp(height, 640, m_MaxScreenHeight);
                break;

            default:

                // This changes only the local variable; the stored ScreenResolution preference
                // stays as it was.
                screenResolution = 2;

                height = Mathf.FloorToInt(height * 0.8f);
                height = Mathf.Clamp(height, 640, 720);
                break;
        }

        Debug.LogFormat("Screen Resolution Height = {0}", height);

        // htc nexus9 도금은 HD 밑으로 떨어지면 시네마틱 동영상 재생이 흑화면으로 나온다. 
        float ratio = (float)m_OriginalWidth / (float)m_OriginalHeight;
        // The ratio is taken from the startup size before any change, so the aspect ratio is
        // preserved in the non-Windows branch even after this device-specific raise to 720.
        if (SystemInfo.deviceModel.Contains("htc Nexus 9") && height < 720)
        {
            height = 720;
        }

        // On the Windows player only the height is scaled, while the width stays at the startup
        // width, and the game runs windowed (the third argument is false).
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            m_CurrentWidth = width;
            m_CurrentHeight = height;
            Screen.SetResolution(m_CurrentWidth, m_CurrentHeight, false);
        }
        else
        {
            // The width follows the startup aspect ratio, and the cast truncates any fraction, as
            // with 1137.78 becoming 1137.
            width = (int)(ratio * height);
            m_CurrentWidth = width;
            m_CurrentHeight = height;
            Screen.SetResolution(width, height, true);
        }

    }

    /// <summary>
    /// Only written here and by FindOutDeviceName; writing it does not re-apply the resolution, so
    /// callers must call UpdateScreenResolution themselves.
    /// </summary>
    static public int ScreenResolution
    {
        get { return PlayerPrefs.GetInt("N_SCREEN_RESOLUTION", -1); }
        set
        {
            PlayerPrefs.SetInt("N_SCREEN_RESOLUTION", value);
        }
    }

    /// <summary>
    /// Setting it persists the value and applies it at once; the key name's mixed case has to be
    /// kept exactly for existing saved values to be found.
    /// </summary>
    static public int RenderFrame
    {
        get { return PlayerPrefs.GetInt("N_Render_FRAME", 30); }
        set
        {
            PlayerPrefs.SetInt("N_Render_FRAME", value);
            UpdateRenderFrame();
        }
    }
    static public void UpdateRenderFrame()
    {
        // Only the stored values 15, 30 and 60 have their own cases; anything else logs a message
        // and falls back to a target of 30.
        switch (RenderFrame)
        {
            case 15:
                Application.targetFrameRate = 15;
                break;

            case 30:
                Application.targetFrameRate = 30;
                break;

            case 60:
                Application.targetFrameRate = 50;
                break;

            default:
                Debug.Log("UpdateRenderFrame::cant find frame sample.");
                Application.targetFrameRate = 30;
                break;
        }
    }

    /// <summary>
    /// Like the following toggles, this setter only persists the flag; nothing shown here applies
    /// it to the engine, so readers must query it themselves.
    /// </summary>
    static public bool GameAcceleration
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_GAME_ACCELERATION", "False")); }
        set
        {
            PlayerPrefs.SetString("N_GAME_ACCELERATION", value.ToString());
        }
    }
    static public bool GameAuto
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_GAME_AUTO", "True")); }
        set { PlayerPrefs.SetString("N_GAME_AUTO", value.ToString()); }
    }
    static public bool RepeatVibration
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_GAME_REPEAT_VIBRATION", "False")); }
        set { PlayerPrefs.SetString("N_GAME_REPEAT_VIBRATION", value.ToString()); }
    }

    /// <summary>
    /// Post-processing toggles each have their own key and default; the blur, bloom and color
    /// toggles default to on, and the others default to off.
    /// </summary>
    static public bool OnBlur
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_GAME_BLUR", "True")); }
        set
        {
            PlayerPrefs.SetString("N_GAME_BLUR", value.ToString());
        }
    }
    static public bool OnBloom
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_GAME_BLOOM", "True")); }
        set
        {
            PlayerPrefs.SetString("N_GAME_BLOOM", value.ToString());
        }
    }
    static public bool OnDof
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_GAME_DOF", "False")); }
        set
        {
            PlayerPrefs.SetString("N_GAME_DOF", value.ToString());
        }
    }
    static public bool OnScreenAmbient
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_GAME_SSAO", "False")); }
        set
        {
            PlayerPrefs.SetString("N_GAME_SSAO", value.ToString());
        }
    }
    static public bool OnColorCollect
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_GAME_COLOR_COLLECT", "True")); }
        set
        {
            PlayerPrefs.SetString("N_GAME_COLOR_COLLECT", value.ToString());
        }
    }
    static public bool OnSunshine
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_GAME_SUNSHINE", "False")); }
        set
        {
            PlayerPrefs.SetString("N_GAME_SUNSHINE", value.ToString());
        }
    }
    static public bool OnCloudShadow
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_GAME_CLOUD_SHADOW", "False")); }
        set
        {
            PlayerPrefs.SetString("N_GAME_CLOUD_SHADOW", value.ToString());
        }
    }
    static public bool OnFXAA
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_FXAA", "False")); }
        set
        {
            PlayerPrefs.SetString("N_FXAA", value.ToString());
        }
    }
    static public bool OnSkipUltimate
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_SKIP_ULTIMATE", "False")); }
        set
        {
            PlayerPrefs.SetString("N_SKIP_ULTIMATE", value.ToString());
        }
    }
    static public bool SkillFocusCamera
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_SKILL_CAMERA_FOCUS", "True")); }
        set
        {
            PlayerPrefs.SetString("N_SKILL_CAMERA_FOCUS", value.ToString());
        }
    }

    static public bool SimpleReward
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_SIMPLE_REWARD", "False")); }
        set
        {
            PlayerPrefs.SetString("N_SIMPLE_REWARD", value.ToString());
        }
    }
    static public bool EnableAchieve
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_ENABLE_ACHIEVE", "False")); }
        set
        {
            PlayerPrefs.SetString("N_ENABLE_ACHIEVE", value.ToString());
        }
    }
    static public bool EnableCombine
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_ENABLE_COMBINE", "False")); }
        set
        {
            PlayerPrefs.SetString("N_ENABLE_COMBINE", value.ToString());
        }
    }
    /// <summary>
    /// With no default given, a missing key reads as an empty string; the int properties below
    /// without defaults read as 0.
    /// </summary>
    static public string LastGuildMemberRegTime
    {
        get { return PlayerPrefs.GetString("N_GUILD_MEMBER_REG_TIME"); }
        set { PlayerPrefs.SetString("N_GUILD_MEMBER_REG_TIME", value); }
    }

    static public int GuildBattlePoint
    {
        get { return PlayerPrefs.GetInt("N_GUILD_BATTLE_POINT"); }
        set { PlayerPrefs.SetInt("N_GUILD_BATTLE_POINT", value); }
    }

    static public int LastSchoolIndex
    {
        get { return PlayerPrefs.GetInt("LAST_SCHOOL_INDEX", 0); }
        set { PlayerPrefs.SetInt("LAST_SCHOOL_INDEX", value); }
    }

    static public int LastSchoolStep
    {
        get { return PlayerPrefs.GetInt("LAST_SCHOOL_STEP", 0); }
        set { PlayerPrefs.SetInt("LAST_SCHOOL_STEP", value); }
    }

    /// <summary>
    /// Clamped both when read and when written, so a stored 7 reads as 4 and a stored 0 reads as 1.
    /// </summary>
    static public int LastDeck
    {
        get { return Mathf.Clamp(PlayerPrefs.GetInt("N_LAST_DECK", 1), 1, 4); }
        set { PlayerPrefs.SetInt("N_LAST_DECK", Mathf.Clamp(value, 1, 4)); }
    }

    /// <summary>
    /// Same 1 to 4 clamping on both read and write as LastDeck, under its own key.
    /// </summary>
    static public int LastGuildGate
    {
        get { return Mathf.Clamp(PlayerPrefs.GetInt("N_LAST_GUILD_GATE", 1), 1, 4); }
        set { PlayerPrefs.SetInt("N_LAST_GUILD_GATE", Mathf.Clamp(value, 1, 4)); }
    }

    static public int LastStoryChapter
    {
        get { return PlayerPrefs.GetInt("N_LAST_STORY_CHAPTER"); }
        set { PlayerPrefs.SetInt("N_LAST_STORY_CHAPTER", value); }
    }

    static public int UserTerms
    {
        get { return PlayerPrefs.GetInt("N_USER_TERMS"); }
        set { PlayerPrefs.SetInt("N_USER_TERMS", value); }
    }

    static public string UserEmail
    {
        get { return PlayerPrefs.GetString("N_USER_EMAIL"); }
        set { PlayerPrefs.SetString("N_USER_EMAIL", value); }
    }

    static public string LastPvpSeason
    {
        get { return PlayerPrefs.GetString("N_LAST_PVP_SEASON", "0"); }
        set { PlayerPrefs.SetString("N_LAST_PVP_SEASON", value); }
    }

    /// <summary>
    /// This and the related push and stamp values below are plain integers defaulting to 0 with no
    /// range checks.
    /// </summary>
    static public int pushDay
    {
        get
        {
            return PlayerPrefs.GetInt("N_PUSH_DAY", 0);
        }
        set { PlayerPrefs.SetInt("N_PUSH_DAY", value); }
    }
    static public int pushNight
    {
        get
        {
            return PlayerPrefs.GetInt("N_PUSH_NIGHT", 0);
        }
        set { PlayerPrefs.SetInt("N_PUSH_NIGHT", value); }
    }


    static public int pushCrystal
    {
        get
        {
            return PlayerPrefs.GetInt("N_PUSH_CRYSTRAL", 0);
        }
        set { PlayerPrefs.SetInt("N_PUSH_CRYSTRAL", value); }
    }

    static public int pushdagger
    {
        get
        {
            return PlayerPrefs.GetInt("N_PUSH_DAGGER", 0);
        }
        set { PlayerPrefs.SetInt("N_PUSH_DAGGER", value); }
    }

    static public int pushraid
    {
        get
        {
            return PlayerPrefs.GetInt("N_PUSH_RAID", 0);
        }
        set { PlayerPrefs.SetInt("N_PUSH_RAID", value); }
    }

    static public int latest_stamp
    {
        get
        {
            return PlayerPrefs.GetInt("N_LATEST_STAMP", 0);
        }
        set { PlayerPrefs.SetInt("N_LATEST_STAMP", value); }
    }

    static public bool LastTower
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_LAST_TOWER", "True")); }
        set { PlayerPrefs.SetString("N_LAST_TOWER", value.ToString()); }
    }

    static public bool CardOverlap
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_CARD_OVERLAP", "False")); }
        set { PlayerPrefs.SetString("N_CARD_OVERLAP", value.ToString()); }
    }

    /// <summary>
    /// Reads a per-skill lock flag from a key built from the enum names and both slot numbers, such
    /// as N_SKILL_LOCK_CARDGROUP_&lt;troop&gt;_&lt;no&gt;_2_3 for slot 2 and skill slot 3.
    /// </summary>
    static public bool GetSkillLock(TroopType troop_Base, NTroopsNo troopNo, byte slot, int skillSlot)
    {
        // Only slots 1 to 5 and skill slots 1 to 3 are stored; any other combination reads as
        // unlocked without touching the store.
        if (slot > 0 && slot < 6 && skillSlot > 0 && skillSlot < 4)
        {
            return PlayerPrefs.GetInt(string.Format("N_SKILL_LOCK_CARDGROUP_{0}_{1}_{2}_{3}", troop_Base.ToString(), troopNo.ToString(), slot, skillSlot), 0) > 0 ? true : false;
        }

        return false;
    }

    /// <summary>
    /// Writes 1 for locked and 0 for unlocked under the same key format as GetSkillLock, and does
    /// nothing for out-of-range slots, so the getter and setter stay in step.
    /// </summary>
    static public void SetSkillLock(TroopType troop_Base, NTroopsNo troopNo, byte slot, int skillSlot, bool skillLock)
    {
        if (slot > 0 && slot < 6 && skillSlot > 0 && skillSlot < 4)
        {
            PlayerPrefs.SetInt(string.Format("N_SKILL_LOCK_CARDGROUP_{0}_{1}_{2}_{3}", troop_Base.ToString(), troopNo.ToString(), slot, skillSlot), skillLock ? 1 : 0);
        }
    }

    /// <summary>
    /// The getter returns null until the setter has run at least once, because null is passed as
    /// the default for a missing key.
    /// </summary>
    static public string Permissions_READ_EXTERNAL_STORAGE
    {
        get { return PlayerPrefs.GetString("android.permission.READ_EXTERNAL_STORAGE", null); }
        // The assigned value is ignored; the setter stores the current status reported by
        // NPermissionInterface as text, so any assignment simply refreshes the cached status.
        set { PlayerPrefs.SetString("android.permission.READ_EXTERNAL_STORAGE", NPermissionInterface.GetAndroidPermissionStatus("android.permission.READ_EXTERNAL_STORAGE").ToString()); }
    }

    static public string Permissions_WRITE_EXTERNAL_STORAGE
    {
        get { return PlayerPrefs.GetString("android.permission.WRITE_EXTERNAL_STORAGE", null); }
        set { PlayerPrefs.SetString("android.permission.WRITE_EXTERNAL_STORAGE", NPermissionInterface.GetAndroidPermissionStatus("android.permission.WRITE_EXTERNAL_STORAGE").ToString()); }
    }

    static public string Permissions_READ_PHONE_STATE
    {
        get { return PlayerPrefs.GetString("android.permission.READ_PHONE_STATE", null); }
        set { PlayerPrefs.SetString("android.permission.READ_PHONE_STATE", NPermissionInterface.GetAndroidPermissionStatus("android.permission.READ_PHONE_STATE").ToString()); }
    }

    static public bool Event_Mission_Code_1
    { // 결함 이벤트 트리거 신고 여부 
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_MISSION_CODE_1", "False")); }
        set { PlayerPrefs.SetString("N_MISSION_CODE_1", value.ToString()); }
    }

    static public bool Review_Possible
    { // 리뷰 가능 여부 
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_REVIEW_POSSIBLE", "False")); }
        set { PlayerPrefs.SetString("N_REVIEW_POSSIBLE", value.ToString()); }
    }

    static public bool Review_Later
    { // 나중에 하기 처리 
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_REVIEW_LATER", "False")); }
        set { PlayerPrefs.SetString("N_REVIEW_LATER", value.ToString()); }
    }

    static public bool Account1stDone
    { // 패치 이후, 계정 옮기기 팝업 처리 여부 
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_ACCOUNT_1ST_DONE", "False")); }
        set { PlayerPrefs.SetString("N_ACCOUNT_1ST_DONE", value.ToString()); }
    }

    static public string LastInvadeNickName
    { // 마지막 요청된 Invade 닉네임. 튜토리얼 때 어뷰징 방지. 
        get { return PlayerPrefs.GetString("N_LAST_INVADE_NICKNAME", string.Empty); }
        set { PlayerPrefs.SetString("N_LAST_INVADE_NICKNAME", value); }
    }

    /// <summary>
    /// Always returns the fixed index 45 and is never stored, so nothing can change it at run time.
    /// </summary>
    static public int ForceTutorialIndex
    { // 강제로 실행되는 챕터 튜토리얼 인덱스
        get { return 45; }
    }

    static public int LastClearTutorialIndex
    { // 마지막으로 클리어한 챕터 튜토리얼 인덱스
        get { return PlayerPrefs.GetInt("N_LAST_CLEAR_TUTORIAL", 0); }
        set { PlayerPrefs.SetInt("N_LAST_CLEAR_TUTORIAL", value); }
    }


    static public int HeroPopSort
    {
        get { return PlayerPrefs.GetInt("N_HERO_POPSORT", 0); }
        set { PlayerPrefs.SetInt("N_HERO_POPSORT", value); }
    }

    static public bool HeroHighLow
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_HERO_HIGHLOW", "True")); }
        set { PlayerPrefs.SetString("N_HERO_HIGHLOW", value.ToString()); }
    }

    static public int ItemCategory
    {
        get { return PlayerPrefs.GetInt("N_ITEM_CATEGORY", 0); }
        set { PlayerPrefs.SetInt("N_ITEM_CATEGORY", value); }
    }

    static public int ItemPopFilter
    {
        get { return PlayerPrefs.GetInt("N_ITEM_POPFILTER", 0); }
        set { PlayerPrefs.SetInt("N_ITEM_POPFILTER", value); }
    }

    static public bool ItemHighLow
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_ITEM_HIGHLOW", "False")); }
        set { PlayerPrefs.SetString("N_ITEM_HIGHLOW", value.ToString()); }
    }

    static public bool RALLETIX_Toturial_begin
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_RALLETIX_TUTORIAL_BEGIN", "True")); }
        set { PlayerPrefs.SetString("N_RALLETIX_TUTORIAL_BEGIN", value.ToString()); }
    }

    static public bool RALLETIX_Toturial_complete
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_RALLETIX_TUTORIAL_END", "True")); }
        set { PlayerPrefs.SetString("N_RALLETIX_TUTORIAL_END", value.ToString()); }
    }

    /// <summary>
    /// Round-trips the time through DateTime.ToString and DateTime.TryParse, both of which use the
    /// current culture's format.
    /// </summary>
    static public DateTime LastFriendRegTime
    {
        get
        {
            // Server time is preferred when a session exists, so a missing key or unparsable text
            // yields the current time rather than a stale one.
            DateTime now = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
            string time = PlayerPrefs.GetString("N_FRIEND_LASTREG", now.ToString());
            DateTime result = DateTime.MinValue;
            // A value that fails to parse falls through and returns the same "now" used as the
            // default.
            if(DateTime.TryParse(time, out result))
            {
                return result;
            }

            return now;
        }
        set { PlayerPrefs.SetString("N_FRIEND_LASTREG", value.ToString()); }
    }

    static public bool FirstGatcha11
    {
        get { return NEncoder.StrToBool(PlayerPrefs.GetString("N_FIRST_GATCHA11", "True")); }
        set { PlayerPrefs.SetString("N_FIRST_GATCHA11", value.ToString()); }
    }

    /// <summary>
    /// Resets the login flags, platform codes and last deck, and zeroes the per-slot progress keys.
    /// UserGuid, LastSessionKey and the other settings are left as they are.
    /// </summary>
    static public void Clear()
    {
        IsUserLogined = false;
        LoginPlatformCode = 0;
        LinkedPlatformCode = 0;

        LastDeck = 1;

        // Covers the NSaveData values 1 through 4, writing keys built from "Adv" and "Story"
        // joined to each enum name.
        for (int i = 1; i < 5; ++i)
        {
            NSaveData save = (NSaveData)i;
            PlayerPrefs.SetInt("Adv" + save.ToString(), 0);
            PlayerPrefs.SetInt("Story" + save.ToString(), 0);
        }
    }

    /// <summary>
    /// Written from the raw device model by FindOutDeviceName, and overwritten with a display name
    /// only when DeviceNameToIosProductName finds an exact match.
    /// </summary>
    static public string smDeviceName;
    /// <summary>
    /// Records the device model, and if no quality level has been stored yet, chooses one from the
    /// model table (or 3 when the model is not listed), stores it, then derives and applies the
    /// resolution tier.
    /// </summary>
    static public void FindOutDeviceName()
    {
        smDeviceName = SystemInfo.deviceModel;
        int qualityLevel = GragrapicQuality;
        // A level that is already stored is never replaced, so after the first run this method
        // only refreshes smDeviceName.
        if (qualityLevel < 0)
        {
            qualityLevel = FindSpecGrapic(smDeviceName);
            if (qualityLevel < 0)
            {
                //default.
                qualityLevel = 3;
            }

            GragrapicQuality = qualityLevel;
            // The tier is one below the quality level, clamped to 0 to 3: level 3 gives tier 2,
            // level 2 gives tier 1, and level 0 gives tier 0 after clamping -1 up.
            ScreenResolution = Mathf.Clamp(qualityLevel-1, 0, 3);

            // The GragrapicQuality setter has already applied the level once, so this second call
            // only repeats it; the resolution call is needed because the ScreenResolution setter
            // does not apply anything.
            UpdateGragrapicQuality();
            UpdateScreenResolution();
        }
    }

    /// <summary>
    /// Checks for substrings of the model string in a fixed order and returns the first group's
    /// level. Groups are checked from the highest level down, and -1 means no entry matched.
    /// </summary>
    static public int FindSpecGrapic(string keyValue)
    {
        // IndexOf without a comparison type is a culture-sensitive, case-sensitive search, so the
        // listed text must match the reported model's case.
        if (keyValue.IndexOf("samsung SM-G930") >= 0 || keyValue.IndexOf("samsung SM-N930") >= 0 ||
            keyValue.IndexOf("samsung SM-G920") >= 0 || keyValue.IndexOf("samsung SM-G928") >= 0 || keyValue.IndexOf("samsung SM-N920") >= 0)
        {
            return 3;
        }

        // Reached only when none of the first group matched.
        if (keyValue.IndexOf("samsung SHV-E250") >= 0 || keyValue.IndexOf("LGE LG-F600") >= 0)
        {
            return 2;
        }

        if (keyValue.IndexOf("samsung SHV-E210") >= 0 || keyValue.IndexOf("samsung SM-G710") >= 0)
        {
            return 0;
        }

        // Callers treat -1 as "unknown model" and pick their own default.
        return -1;
    }

    /// <summary>
    /// Replaces smDeviceName with a readable name when the model identifier matches one entry
    /// exactly. An unmatched identifier leaves smDeviceName as it was, which is null if
    /// FindOutDeviceName has not run.
    /// </summary>
    static public void DeviceNameToIosProductName()
    {
        string deviceModel = SystemInfo.deviceModel;
        // Each branch compares the whole identifier for equality, so a partial or longer
        // identifier matches no branch.
        if (string.Compare(deviceModel, "iPhone1,1") == 0)
        {
            smDeviceName = "iPhone";
        }
        else if (string.Compare(deviceModel, "iPhone1,2") == 0)
        {
            smDeviceName = "iPhone 3G";
        }
        else if (string.Compare(deviceModel, "iPhone2,1") == 0)
        {
            smDeviceName = "iPhone 3GS";
        }
        else if (string.Compare(deviceModel, "iPhone3,1") == 0)
        {
            smDeviceName = "iPhone 4 (GSM)";
        }
        else if (string.Compare(deviceModel, "iPhone3,3") == 0)
        {
            smDeviceName = "iPhone 4 (CDMA)";
        }
        else if (string.Compare(deviceModel, "iPhone4,1") == 0)
        {
            smDeviceName = "iPhone 4S";
        }
        else if (string.Compare(deviceModel, "iPhone5,1") == 0)
        {
            smDeviceName = "iPhone 5 (A1428)";
        }
        else if (string.Compare(deviceModel, "iPhone5,2") == 0)
        {
            smDeviceName = "iPhone 5 (A1429)";
        }
        else if (string.Compare(deviceModel, "iPhone5,3") == 0)
        {
            smDeviceName = "iPhone 5c (A1456/A1532)";
        }
        else if (string.Compare(deviceModel, "iPhone5,4") == 0)
        {
            smDeviceName = "iPhone 5c (A1507/A1516/A1529)";
        }
        else if (string.Compare(deviceModel, "iPhone6,1") == 0)
        {
            smDeviceName = "iPhone 5s (A1433/A1453)";
        }
        else if (string.Compare(deviceModel, "iPhone6,2") == 0)
        {
            smDeviceName = "iPhone 5s (A1457/A1518/A1530)";
        }
        else if (string.Compare(deviceModel, "iPhone7,1") == 0)
        {
            smDeviceName = "iPhone 6 Plus";
        }
        else if (string.Compare(deviceModel, "iPhone7,2") == 0)
        {
            smDeviceName = "iPhone 6";
        }
        else if (string.Compare(deviceModel, "iPhone8,1") == 0)
        {
            smDeviceName = "iPhone 6s";
        }
        else if (string.Compare(deviceModel, "iPhone8,2") == 0)
        {
            smDeviceName = "iPhone 6s Plus";
        }
        else if (string.Compare(deviceModel, "iPhone8,4") == 0)
        {
            smDeviceName = "iPhone SE";
        }
        else if (string.Compare(deviceModel, "iPhone9,1") == 0)
        {
            smDeviceName = "iPhone 7 (A1660/A1779/A1780)";
        }
        else if (string.Compare(deviceModel, "iPhone9,2") == 0)
        {
            smDeviceName = "iPhone 7 Plus (A1661/A1785/A1786)";
        }
        else if (string.Compare(deviceModel, "iPhone9,3") == 0)
        {
            smDeviceName = "iPhone 7 (A1778)";
        }
        else if (string.Compare(deviceModel, "iPhone9,4") == 0)
        {
            smDeviceName = "iPhone 7 Plus (A1784)";
        }
        else if (string.Compare(deviceModel, "iPhone10,1") == 0 ||
                 string.Compare(deviceModel, "iPhone10,4") == 0)
        {
            smDeviceName = "iPhone 8";
        }
        else if (string.Compare(deviceModel, "iPhone10,2") == 0 ||
                 string.Compare(deviceModel, "iPhone10,5") == 0)
        {
            smDeviceName = "iPhone 8 Plus";
        }
        else if (string.Compare(deviceModel, "iPhone10,3") == 0 ||
                 string.Compare(deviceModel, "iPhone10,6") == 0)
        {
            // Apart from the display name, this is the only branch with a side effect, setting the
            // static flag used elsewhere.
            smDeviceName = "iPhone X";
            sm_bIPhoneX = true;
        }
        else if (string.Compare(deviceModel, "iPad1,1") == 0)
        {
            smDeviceName = "iPad";
        }
        else if (string.Compare(deviceModel, "iPad2,1") == 0)
        {
            smDeviceName = "iPad 2 (Wi-Fi)";
        }
        else if (string.Compare(deviceModel, "iPad2,2") == 0)
        {
            smDeviceName = "iPad 2 (GSM)";
        }
        else if (string.Compare(deviceModel, "iPad2,3") == 0)
        {
            smDeviceName = "iPad 2 (CDMA)";
        }
        else if (string.Compare(deviceModel, "iPad2,4") == 0)
        {
            smDeviceName = "iPad 2 (Wi-Fi, revised)";
        }
        else if (string.Compare(deviceModel, "iPad2,5") == 0)
        {
            smDeviceName = "iPad mini (Wi-Fi)";
        }
        else if (string.Compare(deviceModel, "iPad2,6") == 0)
        {
            smDeviceName = "iPad mini (A1454)";
        }
        else if (string.Compare(deviceModel, "iPad2,7") == 0)
        {
            smDeviceName = "iPad mini (A1455)";
        }
        else if (string.Compare(deviceModel, "iPad3,1") == 0)
        {
            smDeviceName = "iPad (3rd gen, Wi-Fi)";
        }
        else if (string.Compare(deviceModel, "iPad3,2") == 0)
        {
            smDeviceName = "iPad (3rd gen, Wi-Fi+LTE Verizon)";
        }
        else if (string.Compare(deviceModel, "iPad3,3") == 0)
        {
            smDeviceName = "iPad (3rd gen, Wi-Fi+LTE AT&T)";
        }
        else if (string.Compare(deviceModel, "iPad3,4") == 0)
        {
            smDeviceName = "iPad (4th gen, Wi-Fi)";
        }
        else if (string.Compare(deviceModel, "iPad3,5") == 0)
        {
            smDeviceName = "iPad (4th gen, A1459)";
        }
        else if (string.Compare(deviceModel, "iPad3,6") == 0)
        {
            smDeviceName = "iPad (4th gen, A1460)";
        }
        else if (string.Compare(deviceModel, "iPad4,1") == 0)
        {
            smDeviceName = "iPad Air (Wi-Fi)";
        }
        else if (string.Compare(deviceModel, "iPad4,2") == 0)
        {
            smDeviceName = "iPad Air (Wi-Fi+LTE)";
        }
        else if (string.Compare(deviceModel, "iPad4,3") == 0)
        {
            smDeviceName = "iPad Air (Rev)";
        }
        else if (string.Compare(deviceModel, "iPad4,4") == 0)
        {
            smDeviceName = "iPad mini 2 (Wi-Fi)";
        }
        else if (string.Compare(deviceModel, "iPad4,5") == 0)
        {
            smDeviceName = "iPad mini 2 (Wi-Fi+LTE)";
        }
        else if (string.Compare(deviceModel, "iPad4,6") == 0)
        {
            smDeviceName = "iPad mini 2 (Rev)";
        }
        else if (string.Compare(deviceModel, "iPad4,7") == 0)
        {
            smDeviceName = "iPad mini 3 (Wi-Fi)";
        }
        else if (string.Compare(deviceModel, "iPad4,8") == 0)
        {
            smDeviceName = "iPad mini 3 (A1600)";
        }
        else if (string.Compare(deviceModel, "iPad4,9") == 0)
        {
            smDeviceName = "iPad mini 3 (A1601)";
        }
        else if (string.Compare(deviceModel, "iPad5,1") == 0)
        {
            smDeviceName = "iPad mini 4 (Wi-Fi)";
        }
        else if (string.Compare(deviceModel, "iPad5,2") == 0)
        {
            smDeviceName = "iPad mini 4 (Wi-Fi+LTE)";
        }
        else if (string.Compare(deviceModel, "iPad5,3") == 0)
        {
            smDeviceName = "iPad Air 2 (Wi-Fi)";
        }
        else if (string.Compare(deviceModel, "iPad5,4") == 0)
        {
            smDeviceName = "iPad Air 2 (Wi-Fi+LTE)";
        }
        else if (string.Compare(deviceModel, "iPad6,3") == 0)
        {
            smDeviceName = "iPad Pro (9.7 inch) (Wi-Fi)";
        }
        else if (string.Compare(deviceModel, "iPad6,4") == 0)
        {
            smDeviceName = "iPad Pro (9.7 inch) (Wi-Fi+LTE)";
        }
        else if (string.Compare(deviceModel, "iPad6,7") == 0)
        {
            smDeviceName = "iPad Pro (12.9 inch, Wi-Fi)";
        }
        else if (string.Compare(deviceModel, "iPad6,8") == 0)
        {
            smDeviceName = "iPad Pro (12.9 inch, Wi-Fi+LTE)";
        }
        else if (string.Compare(deviceModel, "iPad7,1") == 0)
        {
            smDeviceName = "iPad Pro (12.9-inch, Wi-Fi Only - 2nd Gen)";
        }
        else if (string.Compare(deviceModel, "iPad7,2") == 0)
        {
            smDeviceName = "iPad Pro (12.9-inch, Wi-Fi/Cell - 2nd Gen)";
        }
        else if (string.Compare(deviceModel, "iPad7,3") == 0)
        {
            smDeviceName = "iPad Pro (10.5 inch, Wi-Fi Only)";
        }
        else if (string.Compare(deviceModel, "iPad7,4") == 0)
        {
            smDeviceName = "iPad Pro (10.5 inch, Wi-Fi/Cellular)";
        }
        else if (string.Compare(deviceModel, "iPod1,1") == 0)
        {
            // The table ends here with no else, so identifiers not listed fall through without
            // changes.
            smDeviceName = "iPod touch";
        }
        else if (string.Compare(deviceModel, "iPod2,1") == 0)
        {
            smDeviceName = "iPod touch (2nd gen)";
        }
        else if (string.Compare(deviceModel, "iPod3,1") == 0)
        {
            smDeviceName = "iPod touch (3rd gen)";
        }
        else if (string.Compare(deviceModel, "iPod4,1") == 0)
        {
            smDeviceName = "iPod touch (4th gen)";
        }
        else if (string.Compare(deviceModel, "iPod5,1") == 0)
        {
            smDeviceName = "iPod touch (5th gen)";
        }
        else if (string.Compare(deviceModel, "iPod7,1") == 0)
        {
            smDeviceName = "iPod touch (6th gen)";
        }
    }
}
