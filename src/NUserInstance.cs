/// <summary>
/// Keeps the signed-in account's client-side state in one Unity component exposed through the
/// static sm_Instance, which Awake sets and OnDestroy clears. Most counters read and write a
/// replaceable BaseInfo record. Crystal, Dagger and Skull also get timed WealthInfo entries, which
/// Update polls once per unscaled second and which the property getters prefer once they are ready.
/// Stage depths, star grades, per-troop skill macros, tutorial records, attendance and locally
/// saved world and story choices are kept alongside. Static helpers apply server reward records and
/// check storage room and balances, while a tutorial chain picks the next step from cleared indices
/// and the current scene.
/// </summary>
public class NUserInstance : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Gates the polling in Update. StartWealthSync sets it and ClearWealth resets it; Clear also
    /// reaches ClearWealth. So no wealth request goes out between an account reset and the next
    /// StartWealthSync.
    /// </summary>
    protected bool m_UpdateWealthSync = false;
    /// <summary>
    /// Unscaled seconds since the last poll. StartWealthSync seeds it with 1.0, so the very next
    /// Update crosses the one-second threshold and polls at once. Each poll resets it to 0 before
    /// any early return, so a skipped poll is retried one second later rather than on every frame.
    /// </summary>
    protected float m_ProcTime = 0f;
    /// <summary>
    /// Backing record for BaseInfo. Awake creates it and Clear replaces it with a fresh NUserInfo.
    /// Most counter properties below dereference BaseInfo without a null check, so they rely on one
    /// of those having run.
    /// </summary>
    private NUserInfo _baseUserInfo = null;
    /// <summary>
    /// Compared by enum order, not by equality. IsCommander is true for any type above Normal, and
    /// IsLockContent applies platform policy locks only to types below Streamer.
    /// </summary>
    [UnityEngine.HideInInspector]
    public UserType m_UserType;
    public string m_UserId = null;
    [UnityEngine.HideInInspector]
    public bool m_IsGetBirthdayReward = false;
    /// <summary>
    /// Shop tab chosen by the last CheckWealthBalance call, which resets it to ShopPage_None each
    /// time. GoShop reads it and forwards it to the shop only when it is not ShopPage_None.
    /// </summary>
    [UnityEngine.HideInInspector]
    public NShopPage m_NSopPage = NShopPage.ShopPage_None;
    [UnityEngine.HideInInspector]
    public bool m_ContinueTuto = false;
    /// <summary>
    /// Card-library entries keyed by card index. Awake allocates it empty. UpdateExistedCard only
    /// adds to it after RequestExistedCardList has cleared the dirty flag. Clear leaves its
    /// contents in place and only marks it dirty.
    /// </summary>
    protected System.Collections.Generic.Dictionary<uint, NCardLIbraryInfo> m_ExistedCardData = null;
    /// <summary>
    /// Highest cleared stage per NStageDepth, stored as anti-cheat obscured ints. Awake allocates
    /// six slots and Clear zeroes them; GetStageDepth reads 0 for any depth past the array.
    /// </summary>
    protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] m_StageDepthList = null;
    [UnityEngine.HideInInspector]
    public bool m_Dirty_WorldStepDepth = false;
    /// <summary>
    /// SetWorldSaveData sets this only when a value actually changes or a new entry is added.
    /// SendWorldSaveData clears it before writing, so repeated sends without changes do nothing.
    /// </summary>
    private bool m_WorldSaveDirty = false;
    /// <summary>
    /// Last-played world choices. GetWorldSaveData builds this lazily from PlayerPrefs keys made of
    /// "Adv" plus the NSaveData name, and each value is held as a byte.
    /// </summary>
    public System.Collections.Generic.List<NetSaveData> m_WorldSaveDataList = null;
    private bool m_StorySaveDirty = false;
    /// <summary>
    /// Story counterpart of m_WorldSaveDataList. It uses PlayerPrefs keys prefixed "Story" and its
    /// own dirty flag, m_StorySaveDirty.
    /// </summary>
    public System.Collections.Generic.List<NetSaveData> m_StorySaveDataList = null;
    public System.DateTime m_Occupation_time = default(System.DateTime);
    public bool m_AdventureWealthPass = false;
    public bool m_AdventurePeriodCardPass = false;
    public bool m_AdventurePeriodItemPass = false;
    public bool m_AdventureOverridePass = false;
    /// <summary>
    /// Tutorial progress records, either received or added by GetTutorialInfo. A record counts as
    /// cleared when bit 4 of TutorialState is set. When this is null, every index reads as not
    /// cleared and GetLastTutorialIndex returns 0.
    /// </summary>
    public System.Collections.Generic.List<NetTutorialInfo> m_Tutolist = null;
    protected bool m_NotifyUserLevel = false;
    protected int m_LastStageIdx = 0;
    /// <summary>
    /// Raid id last shown. Only the LastRaid setter changes it, and only for a non-zero value that
    /// differs from the stored one; Clear sets it back to 0.
    /// </summary>
    protected ulong m_LastRaid = 0;
    protected bool m_bShowRaid = false;
    [UnityEngine.HideInInspector]
    public NetInvadeHistory m_Invade_history = null;
    private System.DateTime m_LastLoginTime = default(System.DateTime);
    /// <summary>
    /// Skill macro lists per troop: three for base troop numbers 1 to 3 and one each for the other
    /// modes. Every one stays null until LoadSkillMacro or GetSkillMacro creates it, and Clear sets
    /// all of them back to null.
    /// </summary>
    protected System.Collections.Generic.List<NetSkillMacroInfo> m_AdvSkillMacroInfoList1 = null;
    protected System.Collections.Generic.List<NetSkillMacroInfo> m_AdvSkillMacroInfoList2 = null;
    protected System.Collections.Generic.List<NetSkillMacroInfo> m_AdvSkillMacroInfoList3 = null;
    protected System.Collections.Generic.List<NetSkillMacroInfo> m_PvpSkillMacroInfoList = null;
    protected System.Collections.Generic.List<NetSkillMacroInfo> m_RaidSkillMacroInfoList = null;
    protected System.Collections.Generic.List<NetSkillMacroInfo> m_RoadSkillMacroInfoList = null;
    protected System.Collections.Generic.List<NetSkillMacroInfo> m_GuildWarSkillMacroInfoList = null;
    protected System.Collections.Generic.List<NetSkillMacroInfo> m_TowerSkillMacroInfoList = null;
    protected System.Collections.Generic.List<NetSkillMacroInfo> m_DragonSkillMacroInfoList = null;
    public bool AdvMoveStage = false;
    public NStageData AdvMoveStageData;
    public bool CollectMoveStage = false;
    public NStageData CollectMoveStageData;
    /// <summary>
    /// Timed wealth entries by type. CreateWealthInfo puts Crystal, Dagger and Skull in it, and
    /// ClearWealth empties it. GetWealthInfo, UpdateWealthCount and GetWealthCount all treat a
    /// missing type as absent rather than failing.
    /// </summary>
    protected System.Collections.Generic.Dictionary<WealthType, WealthInfo> m_WealthInfoMap = new System.Collections.Generic.Dictionary<WealthType, WealthInfo>();
    /// <summary>
    /// Scratch set rebuilt on every poll in Update. Because it is keyed by type, an entry is
    /// refreshed once, not twice, when the top menu's main wealth and the game mode's wealth are
    /// the same.
    /// </summary>
    protected System.Collections.Generic.Dictionary<WealthType, WealthInfo> m_CheckWealthInfos = new System.Collections.Generic.Dictionary<WealthType, WealthInfo>();
    /// <summary>
    /// Attendance wrappers. BuildAttendenceInstance rebuilds the list, and SetAttendenceInfo and
    /// RemoveAttendence edit it; Clear empties it.
    /// </summary>
    public System.Collections.Generic.List<AttendenceInstance> m_AttendenceInstance = new System.Collections.Generic.List<AttendenceInstance>();
    public System.Collections.Generic.List<NetAttendenceCheckInfo> m_AttendenceCheckList = new System.Collections.Generic.List<NetAttendenceCheckInfo>();
    /// <summary>
    /// Adds each of the three timed wealth entries only when it is missing. Calling it again, as
    /// StartWealthSync does, keeps existing counts and timers instead of replacing them.
    /// </summary>
    public void CreateWealthInfo() {
        if (!m_WealthInfoMap.ContainsKey(WealthType.Crystal)) {
            m_WealthInfoMap[WealthType.Crystal] = new CrystalInfo();
        }
        if (!m_WealthInfoMap.ContainsKey(WealthType.Dagger)) {
            m_WealthInfoMap[WealthType.Dagger] = new DaggerInfo();
        }
        if (!m_WealthInfoMap.ContainsKey(WealthType.Skull)) {
            m_WealthInfoMap[WealthType.Skull] = new SkullInfo();
        }
    }
    /// <summary>
    /// Stops polling and drops every timed wealth entry. Afterwards the Crystal, Dagger and
    /// SkulStamina getters fall back to BaseInfo until StartWealthSync recreates the entries.
    /// </summary>
    public void ClearWealth() {
        m_UpdateWealthSync = false;
        if (m_WealthInfoMap != null) {
            m_WealthInfoMap.Clear();
        }
    }
    /// <summary>
    /// Recreates any missing entries before enabling polling, so Update never polls an empty map
    /// after a ClearWealth.
    /// </summary>
    public void StartWealthSync() {
        CreateWealthInfo();
        m_UpdateWealthSync = true; 
        m_ProcTime = 1.0f;
    }
    /// <summary>
    /// Polls at most once per second of unscaled time, so a time scale of zero does not stop it.
    /// Example: at 60 frames per second each frame adds about 0.0167, so roughly 60 frames pass
    /// after a poll before the sum reaches 1.0 again. A poll picks at most two wealth types and
    /// refreshes their remaining time against server time. It then asks each unlocked entry that
    /// reports dirty to request fresh data.
    /// </summary>
    void Update() {
        if (m_UpdateWealthSync) {     
            m_ProcTime += UnityEngine.Time.unscaledDeltaTime;
            if (m_ProcTime >= 1.0f) {
                m_ProcTime = 0.0f;
                // A session that exists but has no key yet skips the poll. With no session object
                // at all the poll goes ahead, and the time below falls back to the local clock.
                if (NSession.sm_Session != null && string.IsNullOrEmpty(NSession.sm_Session.SessoinKey)) {
                    return;
                }
                // The poll is also skipped while the application reports CheckSeedTime as false.
                // The timer was already reset, so the next attempt comes one second later.
                if (NApplication.sm_Instance != null && NApplication.sm_Instance.CheckSeedTime() == false) {
                    return;
                }
                m_CheckWealthInfos.Clear();
                // 기본 자원으 업데이트 한다.
                if (NPanelTopMenu.sm_Instance != null) { 
                    // Wealth shown as the top menu's main one. Only types present in
                    // m_WealthInfoMap are added, so a type without a timed entry is ignored.
                    WealthType eWealth = NPanelTopMenu.sm_Instance.MainWealthType;
                    WealthInfo info = null;
                    if (m_WealthInfoMap.TryGetValue(eWealth, out info) == true) {
                        if (m_CheckWealthInfos.ContainsKey(eWealth) == false) {
                            m_CheckWealthInfos.Add(eWealth, info);
                        }
                    }
                }
                // 모드별로 자원을 업데이트
                if (NGameManager.sm_GameManager != null) {
                    // Wealth tied to the current game mode. It is added only if the top menu did
                    // not already pick the same type.
                    WealthType eWealth = NGameManager.sm_GameManager.GetWealthByMode();
                    WealthInfo info = null;
                    if (m_WealthInfoMap.TryGetValue(eWealth, out info) == true) {
                        if (m_CheckWealthInfos.ContainsKey(eWealth) == false) {
                            m_CheckWealthInfos.Add(eWealth, info);
                        }
                    }
                }
                // Server time when a session exists, otherwise the local clock, so the
                // remaining-time math still runs without a session.
                System.DateTime serverTimeNow = (NSession.sm_Session != null) ?  NSession.sm_Session.GetServerTimeNow(): System.DateTime.Now;
                foreach (var item in m_CheckWealthInfos) {
                    // Remaining time is refreshed even for locked entries; the lock only holds
                    // back the server request that follows.
                    item.Value.Update_RemainedTime(serverTimeNow);
                    if (item.Value.IsLock == true) { continue; }
                    if (item.Value.IsDirty(serverTimeNow) == true) {
                        item.Value.Request_WealthInfo();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns null for any type without a timed entry. That covers every type before
    /// CreateWealthInfo runs, and LightKey always, since CreateWealthInfo does not add it.
    /// </summary>
    public WealthInfo GetWealthInfo(WealthType eWealth) {
        WealthInfo info = null;
        if (m_WealthInfoMap.TryGetValue(eWealth, out info) == true) {
            return info;
        }
        return null;
    }
    /// <summary>
    /// Mirrors a new count into the timed entry when one exists. For other types it does nothing,
    /// so the BaseInfo field the caller wrote stays the only copy.
    /// </summary>
    public void UpdateWealthCount(WealthType eWealth, uint count) {
        WealthInfo info = null;
        if (m_WealthInfoMap.TryGetValue(eWealth, out info) == true) {
            info.SetCount((int)count);
        }
    }
    /// <summary>
    /// Reads the timed entry's count directly, without the IsReady check the properties use, and
    /// returns 0 when the type has no entry.
    /// </summary>
    public uint GetWealthCount(WealthType eWealth) {
        WealthInfo info = null;
        if (m_WealthInfoMap.TryGetValue(eWealth, out info) == true) {
            return info.Count;
        }
        return 0;
    }    
    // Baseinfo
    public NUserInfo BaseInfo { 
        get {
            return _baseUserInfo;
        }
        set {
            _baseUserInfo = value;
        }
    }
    

    /// <summary>
    /// Static, so it can be read without holding a reference; it is false while no instance exists.
    /// </summary>
    public static bool IsCommander {
        get {
            if (NUserInstance.sm_Instance != null) {
                return NUserInstance.sm_Instance.m_UserType > UserType.Normal;
            }
            return false;
        }
    }

    private ulong MasterCardSeq {
        get;
        set;
    }

    public NCardInstance MasterCardInst {
        get;
        set;
    }
    //  내가 사용중인 지휘소 Index
	public uint SkillIndex {
		get {
			return (uint)BaseInfo.user_skill ;
		}
		set {
			BaseInfo.user_skill = value;
		}
	}

    /// <summary>
    /// A plain forward of BaseInfo.user_special_skill with a uint cast each way, like SkillIndex
    /// above; Clear resets it by replacing BaseInfo.
    /// </summary>
    public uint SpecialSkillIndex {
        get {
            return (uint)BaseInfo.user_special_skill;
        }
        set {
            BaseInfo.user_special_skill = value;            
        }
    }

    /// <summary>
    /// Returns the timed entry's count once IsReady is true, otherwise BaseInfo.dagger. The setter
    /// writes both, so they agree after any assignment, such as a reward applying a new total.
    /// </summary>
    public uint Dagger {
        get {
            WealthInfo info = GetWealthInfo(WealthType.Dagger);
            if (info != null) {
                if (info.IsReady == true) {
                    return info.Count;
                }
            }
            return (uint)BaseInfo.dagger; 
        }
        set {
            BaseInfo.dagger = value;
            UpdateWealthCount(WealthType.Dagger, value);
        }
    }

    /// <summary>
    /// Crystal auto-charge cap by account level, growing piecewise. It adds 2 per level from the
    /// base constant through level 20, then 3 per level to 30, 4 to 40, 3 to 50, 2 to 70, and 1
    /// beyond. The bands meet at their edges: level 30 gives 48+30=78 and level 31 gives 78+4=82;
    /// level 50 gives 118+30=148; level 70 gives 148+40=188, and level 75 gives 193. Without an
    /// instance or BaseInfo it returns the base constant.
    /// </summary>
    public uint CrystalAutoChargeCount {
        get {
            uint result = NConstantsCS.WealthDefine.GCRYSTAL_AUTO_CHARGE_CNT_MAX;
            if (sm_Instance != null && BaseInfo != null) {
                // level is unsigned, so the first band's level minus one relies on UserLevel being
                // at least 1.
                uint level = (uint)UserLevel;
                if (level < 21) {
                    result = NConstantsCS.WealthDefine.GCRYSTAL_AUTO_CHARGE_CNT_MAX + ((level - 1) * 2);
                }
                else if (level < 31) {
                    result = (uint)48 + ((level - 20) * 3);
                }
                else if (level < 41) {
                    result = (uint)78 + ((level - 30) * 4);
                }
                else if (level < 51) {
                    result = (uint)118 + ((level - 40) * 3);
                }
                else if (level < 71) {
                    result = (uint)148 + ((level - 50) * 2);
                }
                else {
                    result = (uint)188 + (level - 70);
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Same fallback rule as Dagger, using the Crystal entry. GCrystal below reads and writes
    /// exactly the same entry and field, so the two properties are interchangeable.
    /// </summary>
    public uint Crystal {
        get {
            WealthInfo info = GetWealthInfo(WealthType.Crystal);
            if (info != null) {
                if (info.IsReady == true) {
                    return info.Count;
                }
            }
            return (uint)BaseInfo.crystal;
        }
        set {
            BaseInfo.crystal = value;
            UpdateWealthCount(WealthType.Crystal, value);
        }
    }

    public uint GCrystal {
        get {
            WealthInfo info = GetWealthInfo(WealthType.Crystal);
            if (info != null) {
                if (info.IsReady == true) {
                    return info.Count;
                }
            }
            return (uint)BaseInfo.crystal;
        }
        set {
            BaseInfo.crystal = value;
            UpdateWealthCount(WealthType.Crystal, value);
        }
    }    

    /// <summary>
    /// Backed by the Skull timed entry, with BaseInfo.skull as the fallback until that entry is
    /// ready.
    /// </summary>
    public uint SkulStamina {
        get {
            WealthInfo info = GetWealthInfo(WealthType.Skull);
            if (info != null) {
                if (info.IsReady == true) {
                    return info.Count;
                }
            }
            return (uint)BaseInfo.skull;
        }
        set {
            BaseInfo.skull = value;
            UpdateWealthCount(WealthType.Skull, value);
        }
    }

    /// <summary>
    /// Looks up a LightKey entry, which CreateWealthInfo never adds. With no such entry the getter
    /// returns BaseInfo.light_key, and the setter's UpdateWealthCount call does nothing.
    /// </summary>
    public uint TowerKey {
        get {
            WealthInfo info = GetWealthInfo(WealthType.LightKey);
            if (info != null) {
                if (info.IsReady == true) {
                    return info.Count;
                }
            }
            return (uint)BaseInfo.light_key;
        }
        set {
            BaseInfo.light_key = value;
            UpdateWealthCount(WealthType.LightKey, value);
        }
    }
    
    /// <summary>
    /// Trophy through Seal below forward directly to BaseInfo fields with no timed entry. Reads
    /// always reflect the last assignment, whether it came from a setter or from a new BaseInfo.
    /// </summary>
    public uint Trophy {
        get {
            return (uint)BaseInfo.trophy;
        }
        set {
            BaseInfo.trophy = value;
        }
    }

    public uint Daily {
        get {
            return (uint)BaseInfo.daily;
        }
        set {
            BaseInfo.daily = value;
        }
    }

    public uint Ruby {
        get {
            return (uint)BaseInfo.ruby;
        }
        set {
            BaseInfo.ruby = value;
        }
    }

    public uint Diamond {
        get {
            return (uint)BaseInfo.diamond;                
        }
        set {
            BaseInfo.diamond = value;
        }
    }

    //  계정 레벨 업에 따른 경험치
    public uint UserExp {
        get {
            return (uint)BaseInfo.user_exp;
        }
        set {
            BaseInfo.user_exp = value;
        }
    }

    public uint Honor {
        get {
            return (uint)BaseInfo.honor;
        }
        set {
            BaseInfo.honor = value;
        }
    }

    public uint Scales {
        get {
            return (uint)BaseInfo.scales;
        }
        set {
            BaseInfo.scales = value;
        }
    }

    public uint Flag {
        get {
            return (uint)BaseInfo.flag;
        }
        set {
            BaseInfo.flag = value;
        }
    }

    public uint Mileage {
        get {
            return (uint)BaseInfo.mileage;
        }
        set {
            BaseInfo.mileage = value;
        }
    }

    public uint Seal {
        get {
            return (uint)BaseInfo.seal;
        }
        set {
            BaseInfo.seal = value;
        }
    }

    /// <summary>
    /// Exposed as long but stored as uint. The getter casts through uint, so it always yields 0 to
    /// uint.MaxValue, and the setter truncates its value to uint. ApplyRewardDatas assigns it from
    /// FinalCount cast to int, and the capacity checks subtract it from the gold cap as a long.
    /// </summary>
    public long Gold {
        get {
            return (uint)BaseInfo.gold;
        }
        set {
            BaseInfo.gold = (uint)value;
        }
    }

    public string m_NickName {
        get {
            return BaseInfo.nick_name;
        }
        set {
            BaseInfo.nick_name = value;
        }
    }

    /// <summary>
    /// Held only on this component, not in BaseInfo, so Clear does not reset it.
    /// </summary>
    public string Introduction { get; set; }

    public System.DateTime m_SupportGoldTime {
        get {
            return BaseInfo.support_gold_time;
        }
        set {
            BaseInfo.support_gold_time = value;
        }
    }

    /// <summary>
    /// Starts true, so the first reader sees lobby info as needing a refresh. This class only
    /// stores the flag.
    /// </summary>
    protected bool m_Dirty_LobbyInfo = true;
    public bool Dirty_LobbyInfo  {
        get {
            return m_Dirty_LobbyInfo;
        }
        set {
            m_Dirty_LobbyInfo = value;
        }
    }

    public System.Collections.Generic.Dictionary<uint, NCardLIbraryInfo> ExistedCardData  {
        get {
            return m_ExistedCardData;
        }
    }
    /// <summary>
    /// True from construction and again after Clear. While it is true, UpdateExistedCard ignores
    /// new cards; RequestExistedCardList clears it when it starts a fetch.
    /// </summary>
    protected bool m_Dirty_ExistedCard = true;

    /// <summary>
    /// Forwards to BaseInfo.stamina_update_time, so it resets whenever Clear replaces BaseInfo.
    /// </summary>
    public System.DateTime m_LastStaminaTime  {
        get {
            return BaseInfo.stamina_update_time;
        }
        set {
            BaseInfo.stamina_update_time = value;
        }
    }

    /// <summary>
    /// ApplyRewardDatas raises this when an account-exp reward increases the level; this class
    /// never lowers it.
    /// </summary>
    public bool NotifyUserLevel {
        get {
            return m_NotifyUserLevel;
		}
		set {
			m_NotifyUserLevel = value;
		}
	}

    public int LastStageIdx{
        get {
            return m_LastStageIdx;
        }
        set {
            m_LastStageIdx = value;
        }
    }

    /// <summary>
    /// Setter rules: 0 hides the raid marker but keeps the stored id. A new non-zero id is stored
    /// and shown, and the same id again changes nothing. Example: stored 7, set 7 → nothing; set 9
    /// → stored 9 and ShowRaid true; set 0 → ShowRaid false and 9 still stored.
    /// </summary>
    public ulong LastRaid {
        get {
            return m_LastRaid;
        }
        set {
            if (value == 0) {
                ShowRaid = false;
            }
            else if (m_LastRaid != value) {
                m_LastRaid = value;
                ShowRaid = true;
            }
        }
    }

    /// <summary>
    /// Below the raid unlock level the marker is forced off whatever value is assigned. The lobby's
    /// OnBattleNew runs on every assignment, even when the value does not change.
    /// </summary>
    public bool ShowRaid {
        get {
            return m_bShowRaid;
        }
        set {
            if (UserLevel < NConstantsCS.ContentsLock.raidUserLevel) {
                m_bShowRaid = false;
            }
            else {
                m_bShowRaid = value;   
            }            
            if (NSceneLobbyRootGui.sm_Instance) {
                NSceneLobbyRootGui.sm_Instance.OnBattleNew();                
            }
        }
    }

    public System.DateTime LastLoginTime {
        get {
            return m_LastLoginTime;
        }
        set {
            m_LastLoginTime = value;            
        }
    } 

    /// <summary>
    /// 어드벤쳐 지휘소 강화 타입별 레벨(CampType/NFormationType)
    /// </summary>
    public int[] m_CampTypeLevelList = new int[4];
    /// <summary>
    /// 타입별 지휘소 강화 레벨을 가져온다.
    /// </summary>
    public int GetCampTypeLevel(NFormationType camptype)
    {
        // NFormationType values are offset by one: value 1 maps to slot 0 and value 4 to slot 3.
        // Any value outside 1 to 4 reads as level 1. Clear zeroes the slots, so a reset slot reads
        // 0, not 1.
        int index = ((int)camptype) - 1;

        if (index >= 0 && index < m_CampTypeLevelList.Length)
        {
            return m_CampTypeLevelList[index];
        }
        return 1;
    }
    /// <summary>
    /// 타입별 지휘소 강화 레벨을 설정
    /// </summary>
    public void SetCampTypeLevel(NFormationType camptype, int value)
    {
        // Uses the same offset as GetCampTypeLevel; values outside the four slots are dropped
        // without effect.
        int index = ((int)camptype) - 1;

        if (index >= 0 && index < m_CampTypeLevelList.Length)
        {
            m_CampTypeLevelList[index] = value;
        }
    }

    /// <summary>
    /// True until LoadSkillMacro finishes and again after Clear, telling callers the macro lists
    /// still need loading.
    /// </summary>
    protected bool m_DirtySkillMacro = true;
    public bool DirtySkillMacro {
        get {
            return m_DirtySkillMacro;
        }
        set {
            m_DirtySkillMacro = value;
        }
    }

    /// <summary>
    /// Appends each record's macros to the list for its troop type; for base troops, only troop
    /// numbers 1 to 3 are handled. Other troop numbers and unlisted types are skipped. Lists are
    /// not cleared first, so loading the same data twice doubles the entries; Clear nulls them
    /// beforehand. The argument and every record's skillmacro_info_list must be non-null, since
    /// foreach and AddRange reject null.
    /// </summary>
    public void LoadSkillMacro(System.Collections.Generic.List<NetSkillMacroData> listSkillMacroData) {
        foreach(NetSkillMacroData item in listSkillMacroData) {
            if(item == null) { continue; }
            switch(item.troopType) {
            case TroopType.Troop_Base: {
                    if(item.troopsNo == NTroopsNo.TroopsNo_1) {
                        if(m_AdvSkillMacroInfoList1 == null) {
                            m_AdvSkillMacroInfoList1 = new System.Collections.Generic.List<NetSkillMacroInfo>();
                        }
                        m_AdvSkillMacroInfoList1.AddRange(item.skillmacro_info_list);
                    }
                    else if(item.troopsNo == NTroopsNo.TroopsNo_2) {
                        if(m_AdvSkillMacroInfoList2 == null) {
                            m_AdvSkillMacroInfoList2 = new System.Collections.Generic.List<NetSkillMacroInfo>();
                        }
                        m_AdvSkillMacroInfoList2.AddRange(item.skillmacro_info_list);
                    }
                    else if(item.troopsNo == NTroopsNo.TroopsNo_3) {
                        if(m_AdvSkillMacroInfoList3 == null) {
                            m_AdvSkillMacroInfoList3 = new System.Collections.Generic.List<NetSkillMacroInfo>();
                        }
                        m_AdvSkillMacroInfoList3.AddRange(item.skillmacro_info_list);
                    }
                }break;
            case TroopType.Troop_Pvp: {
                    if(m_PvpSkillMacroInfoList == null) {
                        m_PvpSkillMacroInfoList = new System.Collections.Generic.List<NetSkillMacroInfo>();
                    }
                    m_PvpSkillMacroInfoList.AddRange(item.skillmacro_info_list);
                }break;
            case TroopType.Troop_Raid: {
                    if(m_RaidSkillMacroInfoList == null) {
                        m_RaidSkillMacroInfoList = new System.Collections.Generic.List<NetSkillMacroInfo>();
                    }
                    m_RaidSkillMacroInfoList.AddRange(item.skillmacro_info_list);
                }break;
            case TroopType.Troop_RoadTrial: {
                    if(m_RoadSkillMacroInfoList == null) {
                        m_RoadSkillMacroInfoList = new System.Collections.Generic.List<NetSkillMacroInfo>();
                    }
                    m_RoadSkillMacroInfoList.AddRange(item.skillmacro_info_list);
                }break;
            case TroopType.Troop_GuildWar: {
                    if(m_GuildWarSkillMacroInfoList == null) {
                        m_GuildWarSkillMacroInfoList = new System.Collections.Generic.List<NetSkillMacroInfo>();
                    }
                    m_GuildWarSkillMacroInfoList.AddRange(item.skillmacro_info_list);
                }break;
            case TroopType.Troop_Tower: {
                    if(m_TowerSkillMacroInfoList == null) {
                        m_TowerSkillMacroInfoList = new System.Collections.Generic.List<NetSkillMacroInfo>();
                    }
                    m_TowerSkillMacroInfoList.AddRange(item.skillmacro_info_list);
                }break;
            case TroopType.Troop_Dragon: {
                    if(m_DragonSkillMacroInfoList == null) {
                        m_DragonSkillMacroInfoList = new System.Collections.Generic.List<NetSkillMacroInfo>();
                    }
                    m_DragonSkillMacroInfoList.AddRange(item.skillmacro_info_list);
                }break;
            }
        }
        m_DirtySkillMacro = false;
    }

    /// <summary>
    /// Returns the stored list itself, not a copy, so MatchSkillMacro, RemoveSkillMacro and other
    /// callers edit it in place. An empty list is created on first access. Base troops with a troop
    /// number other than 1 to 3, and troop types with no case here, yield null.
    /// </summary>
    public System.Collections.Generic.List<NetSkillMacroInfo> GetSkillMacro(TroopType troopType, NTroopsNo troopsNo) {
        System.Collections.Generic.List<NetSkillMacroInfo> listSkillMacroInfo = null;
        switch(troopType) {
        case TroopType.Troop_Base: {
                if(troopsNo == NTroopsNo.TroopsNo_1) {
                    if(m_AdvSkillMacroInfoList1 == null) {
                        m_AdvSkillMacroInfoList1 = new System.Collections.Generic.List<NetSkillMacroInfo>();
                    }
                    listSkillMacroInfo = m_AdvSkillMacroInfoList1;
                }
                else if(troopsNo == NTroopsNo.TroopsNo_2) {
                    if(m_AdvSkillMacroInfoList2 == null) {
                        m_AdvSkillMacroInfoList2 = new System.Collections.Generic.List<NetSkillMacroInfo>();
                    }
                    listSkillMacroInfo = m_AdvSkillMacroInfoList2;
                }
                else if(troopsNo == NTroopsNo.TroopsNo_3) {
                    if(m_AdvSkillMacroInfoList3 == null) {
                        m_AdvSkillMacroInfoList3 = new System.Collections.Generic.List<NetSkillMacroInfo>();
                    }
                    listSkillMacroInfo = m_AdvSkillMacroInfoList3;
                }
            }
            break;
        case TroopType.Troop_Pvp: {
                if(m_PvpSkillMacroInfoList == null) {
                    m_PvpSkillMacroInfoList = new System.Collections.Generic.List<NetSkillMacroInfo>();
                }
                listSkillMacroInfo = m_PvpSkillMacroInfoList;
            }
            break;
        case TroopType.Troop_Raid: {
                if (m_RaidSkillMacroInfoList == null) {
                    m_RaidSkillMacroInfoList = new System.Collections.Generic.List<NetSkillMacroInfo>();
                }
                listSkillMacroInfo = m_RaidSkillMacroInfoList;
            }
            break;
        case TroopType.Troop_RoadTrial: {
                if (m_RoadSkillMacroInfoList == null) {
                    m_RoadSkillMacroInfoList = new System.Collections.Generic.List<NetSkillMacroInfo>();
                }
                listSkillMacroInfo = m_RoadSkillMacroInfoList;
            }
            break;
        case TroopType.Troop_GuildWar: {
                if (m_GuildWarSkillMacroInfoList == null) {
                    m_GuildWarSkillMacroInfoList = new System.Collections.Generic.List<NetSkillMacroInfo>();
                }
                listSkillMacroInfo = m_GuildWarSkillMacroInfoList;
            }
            break;
        case TroopType.Troop_Tower: {
                if (m_TowerSkillMacroInfoList == null) {
                    m_TowerSkillMacroInfoList = new System.Collections.Generic.List<NetSkillMacroInfo>();
                }
                listSkillMacroInfo = m_TowerSkillMacroInfoList;
            }
            break;
        case TroopType.Troop_Dragon: {
                if (m_DragonSkillMacroInfoList == null) {
                    m_DragonSkillMacroInfoList = new System.Collections.Generic.List<NetSkillMacroInfo>();
                }
                listSkillMacroInfo = m_DragonSkillMacroInfoList;
            }
            break;
        }
        return listSkillMacroInfo;
    }

    /// <summary>
    /// Drops every macro whose card group matches no non-null card in the deck. Example: deck
    /// groups 5 and 7 with macros for 5 and 9 → the macro for 9 is removed. Removals are gathered
    /// first and applied after the scan, so the index loop is not disturbed. A null deck changes
    /// nothing, while a deck of only null slots removes every non-null macro.
    /// </summary>
    public void MatchSkillMacro(NCardInstance[] deckList, TroopType troopType, NTroopsNo troopsNo) {
        if(deckList == null) { return; }
        System.Collections.Generic.List<NetSkillMacroInfo> skillMacroInfoList = GetSkillMacro(troopType, troopsNo);
        if(skillMacroInfoList == null || skillMacroInfoList.Count == 0) { return; }
        System.Collections.Generic.List<NetSkillMacroInfo> listDeleteSkillMacroInfo = new System.Collections.Generic.List<NetSkillMacroInfo>();
        for(int i = 0;i < skillMacroInfoList.Count;i++) {
            NetSkillMacroInfo netSkillMacroInfo = skillMacroInfoList[i];
            if(netSkillMacroInfo == null) { continue; }
            bool IsContains = false;
            for(int j = 0;j < deckList.Length;j++) {
                if(deckList[j] != null && netSkillMacroInfo.card_group == deckList[j].CardData.m_CardGroup) {
                    IsContains = true;
                    break;
                }
            }
            if(IsContains == false) {
                listDeleteSkillMacroInfo.Add(netSkillMacroInfo);
            }
        }
        for(int i = 0;i < listDeleteSkillMacroInfo.Count;i++) {
            skillMacroInfoList.Remove(listDeleteSkillMacroInfo[i]);
        }
    }

    /// <summary>
    /// Removes only the first macro with the given card group. The Find delegate reads card_group
    /// from every entry it visits.
    /// </summary>
    public void RemoveSkillMacro(TroopType troopType, NTroopsNo troopsNo, int cardGroup) {
        System.Collections.Generic.List<NetSkillMacroInfo> skillMacroInfoList = GetSkillMacro(troopType, troopsNo);
        if(skillMacroInfoList != null) {
            NetSkillMacroInfo netSkillMacroInfo = skillMacroInfoList.Find(delegate (NetSkillMacroInfo s) {
                return s.card_group == cardGroup;
            });
            if(netSkillMacroInfo != null) {
                skillMacroInfoList.Remove(netSkillMacroInfo);
            }
        }
    }

    /// <summary>
    /// Registers this component as the singleton and allocates the per-account containers. A later
    /// instance's Awake takes over sm_Instance.
    /// </summary>
    void Awake() {
        sm_Instance = this;
        _baseUserInfo = new NUserInfo();
        m_ExistedCardData = new System.Collections.Generic.Dictionary<uint, NCardLIbraryInfo>();
        m_StageDepthList = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[6];
        MasterCardInst = null;
    }
    
    /// <summary>
    /// Marks all 20 chapters × 4 difficulties dirty, so the first Request_AdventureCrystalInfo for
    /// each pair starts a fetch.
    /// </summary>
    void Start() {
        m_Dirty_WorldStepDepth = true;
        
        for (int i = 0; i < 20; ++i) {
            for(int j = 0;j < 4;j++){
                m_Dirty_ChapterInfo[i,j] = true;
            }
        }
    }
    /// <summary>
    /// Clears the static reference unconditionally, so destroying any instance nulls sm_Instance.
    /// </summary>
    void OnDestroy() {
        sm_Instance = null;
    }
    
    
    /// <summary>
    /// Resets per-account state for a new sign-in. It creates a new BaseInfo, clears attendance and
    /// star grades, zeroes stage depths and camp levels, and marks every chapter dirty. It also
    /// nulls tutorials and skill macros and stops timed wealth. m_ExistedCardData, the save-data
    /// lists, Introduction and the login time keep their values; existed cards and skill macros are
    /// only flagged dirty.
    /// </summary>
    public void Clear() {
        MasterCardInst = null;
        m_UserId = string.Empty;

        _baseUserInfo = new NUserInfo();
        m_AttendenceInstance.Clear();
        m_AttendenceCheckList.Clear();

        
        // Zeroing each slot in place keeps the six-slot array from Awake, so GetStageDepth's
        // bounds stay the same.
        if (m_StageDepthList != null) {
            for (int i = 0; i < m_StageDepthList.Length; ++i) {
                m_StageDepthList[i] = 0;
            }
        }
        
        m_StageClearStars.Clear();
        
        m_Dirty_WorldStepDepth = true;

        if (m_Dirty_ChapterInfo != null) {
            for (int i = 0; i < 20; ++i) {
                for (int j = 0; j < 4; j++) {
                    m_Dirty_ChapterInfo[i, j] = true;
                }
            }
        }
        // Camp levels go to 0, while GetCampTypeLevel's out-of-range default is 1.
        if (m_CampTypeLevelList != null) {
            for (int i = 0; i < m_CampTypeLevelList.Length; i++) {
                m_CampTypeLevelList[i] = 0;
            }
        }

        // With the tutorial list nulled, IsTutorialClear is false for every index and
        // GetLastTutorialIndex returns 0 until new records arrive.
        m_Tutolist = null;
        m_LastRaid = 0;
        ClearWealth();
        m_Dirty_ExistedCard = true;
        m_DirtySkillMacro = true;
        m_AdvSkillMacroInfoList1 = null;
        m_AdvSkillMacroInfoList2 = null;
        m_AdvSkillMacroInfoList3 = null;
        m_PvpSkillMacroInfoList = null;
        m_RaidSkillMacroInfoList = null;
        m_RoadSkillMacroInfoList = null;
        m_GuildWarSkillMacroInfoList = null;
        m_TowerSkillMacroInfoList = null;
        m_DragonSkillMacroInfoList = null;
    }
    
    /// <summary>
    /// Compares only the date parts of the stored login time and the server time. Example: last
    /// login 23:50 on one day and server time 00:05 the next → the dates differ → OnChangeLoginTime
    /// runs. A second call that same day finds equal dates and does nothing.
    /// </summary>
    public void UpdateChangeLoginTime()
    {
        System.DateTime servertime = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;

        if (sm_Instance != null)
        {
            if (sm_Instance.LastLoginTime.Date != servertime.Date)
            {
                OnChangeLoginTime();
            }
        }
    }

    /// <summary>
    /// Stores the new login time first, which keeps UpdateChangeLoginTime from firing again the
    /// same day. It then flags the shop, package, event and invasion views to refresh their daily
    /// data.
    /// </summary>
    void OnChangeLoginTime() {
        System.DateTime serverTimeNow = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
        sm_Instance.LastLoginTime = serverTimeNow;
        if (NShopPackageInven.sm_Instance != null) {
            NShopPackageInven.sm_Instance.DirtyDay_7DayEvent = true;
            NShopPackageInven.sm_Instance.DirtyDay_7DayRuby = true;
        }
        if (NShopInven.sm_Instance != null) {
            NShopInven.sm_Instance.DirtyFlag = true;
            NShopInven.sm_Instance.DirtyDay = true;
        }
        if (NShopPackageInven.sm_Instance != null) {
            NShopPackageInven.sm_Instance.DirtyDay = true;
        }
        if (NEventInven.sm_Instance != null) {
            NEventInven.sm_Instance.OnChangeLoginTime();
        }
        if (NSceneInvadeRootGui.sm_Instance != null) {
            NSceneInvadeRootGui.sm_Instance.RefreshInfo = true;
        }
    }
    
    /// <summary>
    /// Per chapter and difficulty, true when the adventure crystal info should be fetched again. It
    /// has 20 chapter rows and 4 difficulty columns, all set true by Start and Clear.
    /// </summary>
    [UnityEngine.HideInInspector]
    public bool[,] m_Dirty_ChapterInfo = new bool[20, 4];   // 스테이지 별 상태 정보
    /// <summary>
    /// Starts at most one fetch per dirty flag: the flag is cleared before the coroutine starts,
    /// and only then does the call return true. Chapters at or past 20 return false. The chapter
    /// must not be negative, the difficulty's integer value must be 0 to 3, and a session must
    /// exist, since it is used without a check.
    /// </summary>
    public bool Request_AdventureCrystalInfo(int chapter, NLevelOfDifficulty difficulty) {
        if (m_Dirty_ChapterInfo != null && chapter < m_Dirty_ChapterInfo.GetLength(0)) {
            if (m_Dirty_ChapterInfo[chapter, (int)difficulty] == true) {
                m_Dirty_ChapterInfo[chapter, (int)difficulty] = false;
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_AdventureCrystalInfo(chapter, difficulty));
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Example: with depth 12, index 12 counts as cleared and 13 does not.
    /// </summary>
    public bool IsClearStage(NStageDepth stageDepth, int index) {
        return (GetStageDepth(stageDepth) >= index);
    }


    /// <summary>
    /// Depths at or past the six slots read as 0, meaning nothing cleared.
    /// </summary>
    public int GetStageDepth(NStageDepth stageDepth) {
        if ((int)stageDepth >= m_StageDepthList.Length) {
            return 0;
        }
        return m_StageDepthList[(int)stageDepth];
    }

    /// <summary>
    /// Only Adventure gets a real answer; every other depth reads Easy, as does Adventure when no
    /// stage data is found. It looks at the stage after the highest cleared one, unless that stage
    /// belongs to a locked world; then it uses the highest cleared stage. Example: depth 30 → stage
    /// 31; if stage 31's world is locked or stage 31 is missing, stage 30's difficulty is returned.
    /// </summary>
    public NLevelOfDifficulty GetLevelOfDifficulty(NStageDepth stageDepth) {
        if ((int)stageDepth >= m_StageDepthList.Length) {
            return NLevelOfDifficulty.Easy;
        }

        int stageDepth_value = GetStageDepth(stageDepth);

        if(stageDepth == NStageDepth.Adventure) {
            NStageData stageData = null;
            if(NDataManager.sm_Instance != null) {
                stageData = NDataManager.sm_Instance.FindStageData(stageDepth_value + 1);
                if(stageData != null) {
                    NWorldData worldData = NDataManager.sm_Instance.FindWorldDataMap((int)stageData.m_World);
                    if(worldData != null && worldData.m_LockWorkd == true) {
                        stageData = NDataManager.sm_Instance.FindStageData(stageDepth_value);
                    }
                }
                if(stageData == null) {
                    stageData = NDataManager.sm_Instance.FindStageData(stageDepth_value);
                }
            }
            if(stageData != null) {
                return stageData.m_LevelOfDifficulty;
            }
        }

        return NLevelOfDifficulty.Easy;
    }

    /// <summary>
    /// With check_clear true the depth only rises. Example: current 20, set 15 → ignored; set 25 →
    /// stored. Passing false allows lowering it.
    /// </summary>
    public void SetStageDepth(NStageDepth stageDepth, int depth, bool check_clear = true) {
        if (IsClearStage(stageDepth, depth) == true && check_clear == true) {
            return;
        }
        if ((int)stageDepth > m_StageDepthList.Length) { return; }
        m_StageDepthList[(int)stageDepth] = depth;
    }

    /// <summary>
    /// Best star grade per stage index. Grades only ever increase through SetStageClearStar, and
    /// Clear empties the map.
    /// </summary>
    protected System.Collections.Generic.Dictionary<int, byte> m_StageClearStars = new System.Collections.Generic.Dictionary<int, byte>();
    public byte GetStageClearStar(int stageIdx) {
        if (m_StageClearStars.ContainsKey(stageIdx)) {
            return m_StageClearStars[stageIdx];
        }
        return 0;
    }

    /// <summary>
    /// True only when every stage in the chapter's list for that difficulty slot is non-null and
    /// has at least MAX_CLEAR_STAR stars. A list for that slot that exists but is empty returns
    /// true, since the loop finds nothing to reject.
    /// </summary>
    public bool IsPerfectChapterClear(int chater, int lod) {
        if (NDataManager.sm_Instance == null) { return false; }

        NChapterData data = NDataManager.sm_Instance.FindChapterData(chater);
        if (data == null) {
            return false;
        }
        if (lod >= data.m_StageList.Length) { return false; }
        if (data.m_StageList[lod] == null) { return false; }

        foreach (NStageData stageData in data.m_StageList[lod]) {
            if (stageData == null) { return false; }
            if (m_StageClearStars.ContainsKey((int)stageData.m_StageIndex) == false) {
                return false;
            }
            if (m_StageClearStars[(int)stageData.m_StageIndex] < NConstantsCS.AdventureDefine.MAX_CLEAR_STAR) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Keeps the best grade. Example: stored 2, new 3 → 3; stored 3, new 1 → stays 3. Stage index 0
    /// and grade 0 are ignored.
    /// </summary>
    public void SetStageClearStar(int stageIdx, byte grade) {
        if (stageIdx == 0 || grade == 0) {
            return;
        }
        if (!m_StageClearStars.ContainsKey(stageIdx)) {
            m_StageClearStars.Add(stageIdx, grade);
        } else {
            if (m_StageClearStars[stageIdx] < grade) {
                m_StageClearStars[stageIdx] = grade;
            }
        }
    }

    /// <summary>
    /// Parses one comma-separated grade per stage, where position i is stage number i+1 of the
    /// chapter at that difficulty. Example: "3,0,x,2" → stage 1 gets 3, stage 2 is skipped as 0,
    /// stage 3 is skipped as unparseable, and stage 4 gets 2. Entries above 255 fail ToByte and are
    /// skipped too, as are stages the data manager cannot resolve to a non-zero index.
    /// </summary>
    public void SetStageClearStar(int chater, NLevelOfDifficulty difficulty, string clearstar) {
        if (string.IsNullOrEmpty(clearstar)) {
            return;
        }

        string[] arr = clearstar.Split(',');
        if (arr == null) { return; }

        for (int i = 0; i < arr.Length; ++i) {
            byte value = 0;
            try {
                value = System.Convert.ToByte(arr[i]);
            }
            catch (System.Exception) {
                continue;
            }
            if (value == 0) {
                continue;
            }

            int stage_idx = 0;
            if (NDataManager.sm_Instance != null) {
                NStageData data = NDataManager.sm_Instance.FindStageData(chater, (i + 1), difficulty);
                if (data != null) {
                    stage_idx = (int)data.m_StageIndex;
                }
            }

            if (stage_idx == 0) {
                continue;
            }
            SetStageClearStar(stage_idx, value);
        }
    }

    public int GetAdvStageDepthMax() {
        return 0;
    }

    /// <summary>
    /// Matches the GUID against MasterCardInst only. A null or empty GUID, or no master card, gives
    /// false.
    /// </summary>
    public bool IsMasterCard(string cardGuid) {
        if (string.IsNullOrEmpty(cardGuid)) {
            return false;
        }

        if (MasterCardInst != null && MasterCardInst.m_CardGuid == cardGuid) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Recomputed from BaseInfo.user_exp on every read, so it changes as soon as UserExp is
    /// assigned. ApplyRewardDatas relies on that to compare levels before and after an exp reward.
    /// </summary>
    public int UserLevel {
        get {
            return NDataManager.GetUserLevel(System.Convert.ToInt32((uint)BaseInfo.user_exp));
        }
    }

    /// <summary>
    /// Returns true when the user is below the required level and has been shown the notice, so
    /// callers proceed only on false.
    /// </summary>
    public bool UserLevelMessage(string contentsName, int RequiredLevel) {
        if (UserLevel < RequiredLevel) { 
            string str_msg = string.Format(NUtil.Localize("Format_ShotUserLevelByContent"), contentsName, RequiredLevel);
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), str_msg);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the last stage of the Epic difficulty and compares it against the Adventure depth for
    /// every world value. A last stage of 0 never counts as cleared.
    /// </summary>
    public bool IsClearAdventure(NAdvStageDepth advStageDepth) {
        int lastStageIndex = 0;
        if (NDataManager.sm_Instance != null) {
            lastStageIndex = NDataManager.sm_Instance.GetLastStageIndex(advStageDepth, NLevelOfDifficulty.Epic);
        }
        if (lastStageIndex > 0 && lastStageIndex <= GetStageDepth(NStageDepth.Adventure)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Looks up the last stage for the world and difficulty. A result of 0, including when no data
    /// manager exists, never counts as cleared.
    /// </summary>
    public bool IsClearAdventure(NAdvStageDepth advStageDepth, NLevelOfDifficulty levelOfDifficulty) {
        int lastStageIndex = 0;
        if (NDataManager.sm_Instance != null) {
            lastStageIndex = NDataManager.sm_Instance.GetLastStageIndex(advStageDepth, levelOfDifficulty);
        }
        // World values below 4 are checked against adventure depth. Values from WorldStory1 up
        // to WorldStoryMax are checked against story depth. Any other value counts as not cleared.
        if ((int)advStageDepth < 4)
        {
            if (lastStageIndex > 0 && GetStageDepth(NStageDepth.Adventure) >= lastStageIndex)
            {
                return true;
            }
        } else if( (int)advStageDepth >= (int)NAdvStageDepth.WorldStory1 && (int)advStageDepth < (int)NAdvStageDepth.WorldStoryMax ){
            if (lastStageIndex > 0 && GetStageDepth(NStageDepth.Story) >= lastStageIndex)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Resolves the stage index through the data manager, which must exist, then applies the
    /// Adventure-depth rule below.
    /// </summary>
    public bool IsClearStage(int stageIdx) {
        return IsClearStage(NDataManager.sm_Instance.FindStageData(stageIdx));
    }

    /// <summary>
    /// Compares against the Adventure depth only, so any stage passed here is judged by adventure
    /// progress. Example: with depth 15, stage 15 is cleared and stage 16 is not; null data gives
    /// false.
    /// </summary>
    public bool IsClearStage(NStageData stageData) {
        if (stageData == null) {
            return false;
        }

        if ((int)stageData.m_StageIndex <= GetStageDepth(NStageDepth.Adventure)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same world split as IsClearAdventure, using a chapter-level last stage. A last stage of 0
    /// means no data and returns false before any depth is read.
    /// </summary>
    public bool IsClearChapter(int chapter, NLevelOfDifficulty levelOfDifficulty, NAdvStageDepth world) {
        int lastStageIndex = 0;
        if (NDataManager.sm_Instance) {
            lastStageIndex = NDataManager.sm_Instance.GetLastStageIndex(chapter, levelOfDifficulty, world);
        }
        if (lastStageIndex == 0) {
            return false;
        }
        if((int)world < 4) {
            if(lastStageIndex <= GetStageDepth(NStageDepth.Adventure)) {
                return true;
            }
        } else if( (int)world >= (int)NAdvStageDepth.WorldStory1 && (int)world < (int)NAdvStageDepth.WorldStoryMax ){
            if(lastStageIndex <= GetStageDepth(NStageDepth.Story)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Applies server reward records in order and skips null ones. Wealth reposits assign
    /// FinalCount rather than adding it, while account exp adds RewardCount. Cards are built and
    /// joined to the troop; items are created or have their count set to FinalCount. Counts of
    /// cards, grade-6 cards and items feed a single UpdateAchievement call after the loop, and
    /// unknown reposits are logged.
    /// </summary>
    public static void ApplyRewardDatas(NetRewardData[] reward_array) {
        if (reward_array == null) {
            return;
        }

        int cardGetCount = 0;
        int card6GradeCount = 0;
        int itemGetCount = 0;

        foreach (NetRewardData net_data in reward_array) {
            if (net_data == null) {
                continue;
            }

            switch (net_data.RewardReposit) {
                case NRewardReposit.CardInven: {
                        if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null) {
                            // New cards start with road trial HP and MP rates at 100.
                            NCardInstance newCard = new NCardInstance(new NCardInfo() {
                                card_index = net_data.RewardIndex,
                                card_seq = net_data.RewardGuid,
                                road_trial_hp_rate = 100,
                                road_trial_mp_rate = 100
                            });
                            newCard.newCard = true;
                            newCard.IsLock = net_data.is_lock > 0 ? true : false;

                            bool IsUpdateGui = false;
                            if (NSession.sm_Session != null && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Game) {
                                IsUpdateGui = true;
                            }
                            // The group lookup must happen before TroopJoin, or it would find the
                            // new card itself. Only main cards gained in the game scene whose
                            // group is not yet in the troop go on the notify list.
                            if (IsUpdateGui == true && NCardTroopInven.sm_Instance.TroopDic.FindCardInstByGroup(newCard.CardData.m_CardGroup) == null) {
                                if (newCard.IsMainCard()) {
                                    NCardTroopInven.sm_Instance.AddCardNotifyList(newCard);
                                }
                            }
                            // UpdateExistedCard runs after the join and is ignored while the
                            // existed-card list is dirty.
                            NCardTroopInven.sm_Instance.TroopDic.TroopJoin(newCard);
                            if (sm_Instance != null) {
                                sm_Instance.UpdateExistedCard(newCard);
                            }

                            cardGetCount++;
                            if(newCard.GetCardGrade() == 6) {
                                card6GradeCount++;
                            }
                        }
                    }
                    break;
                case NRewardReposit.ItemInven: {
                        if (NItemInven.sm_Instance != null) {
                            // Looks up by guid. A known item has its count replaced by FinalCount;
                            // an unknown one is created with FinalCount cast to ushort and added
                            // as new.
                            NItemInstance itemInst = NItemInven.sm_Instance.FindItemInst(net_data.RewardGuid);
                            if (itemInst == null) {
                                itemInst = new NItemInstance(new NItemInfo() {
                                    item_index = net_data.RewardIndex,
                                    item_seq = net_data.RewardGuid,
                                    item_count = (ushort)net_data.FinalCount
                                });
                                itemInst.newItem = true;
                                itemInst.IsLock = net_data.is_lock > 0 ? true : false;
                                NItemInven.sm_Instance.AddItemInst(itemInst);
                            }
                            else {
                                itemInst.m_ItemCount = (int)net_data.FinalCount;
                            }
                        }
                        if (NItemInven.sm_Instance != null)
                        {
                            // After each item reward the combine list is rebuilt and each entry is
                            // flagged m_Notify once. The notification is sent only when
                            // EnableCombine is on, but the flag is set either way, so those
                            // entries do not notify later.
                            NItemInven.sm_Instance.UpdateItemCombinePossibleList();
                            for (int i = 0; i < NItemInven.sm_Instance.ItemCombinePossibleList.Count; ++i)
                            {
                                if (NItemInven.sm_Instance.ItemCombinePossibleList[i].m_Notify != true)
                                {
                                    NItemInven.sm_Instance.ItemCombinePossibleList[i].m_Notify = true;
                                    if (NConfigManager.EnableCombine == true)
                                    {
                                        NItemCombineData itemCombine = NItemInven.sm_Instance.ItemCombinePossibleList[i].m_ItemCombine;
                                        NNotifyInven.sm_Instance.AddNotify(NNotifyInven.NNotifyType.ItemCombine, itemCombine.m_ItemData.GetItemNameNS());
                                    }
                                }
                            }
                        }
                        // Counted even when the item inventory is missing; the count only triggers
                        // the combine-list update in UpdateAchievement when that inventory exists.
                        itemGetCount++;
                    }
                    break;
                // Gold takes FinalCount cast to int, and the Gold setter then truncates it to
                // uint.
                case NRewardReposit.GoldInven: {
                        if (sm_Instance != null) {
                            sm_Instance.Gold = (int)net_data.FinalCount;
                        }
                    }
                    break;
                case NRewardReposit.RubyInven: {
                        if (sm_Instance != null) {
                            sm_Instance.Ruby = net_data.FinalCount;
                        }
                    }
                    break;
                case NRewardReposit.CrystalInven: {
                        if (sm_Instance != null) {
                            sm_Instance.Crystal = net_data.FinalCount;
                        }
                    }
                    break;
                case NRewardReposit.DaggerInven: {
                        if (sm_Instance != null) {
                            sm_Instance.Dagger = net_data.FinalCount;
                        }
                    }
                    break;
                case NRewardReposit.LightKeyInven: {
                        if (sm_Instance != null) {
                            sm_Instance.TowerKey = net_data.FinalCount;
                        }
                    }
                    break;
                case NRewardReposit.SkullInven: {
                        if (sm_Instance != null) {
                            sm_Instance.SkulStamina = net_data.FinalCount;
                        }
                    }
                    break;
                case NRewardReposit.DiamondInven: {
                        if (sm_Instance != null) {
                            sm_Instance.Diamond = net_data.FinalCount;
                        }
                    }
                    break;
                case NRewardReposit.HonorInven: {
                        if (sm_Instance != null) {
                            sm_Instance.Honor = net_data.FinalCount;
                        }
                    }
                    break;
                case NRewardReposit.ScalesInven: {
                        if (sm_Instance != null) {
                            sm_Instance.Scales = net_data.FinalCount;
                        }
                    }
                    break;
                case NRewardReposit.FlagInven: {
                        if (sm_Instance != null) {
                            sm_Instance.Flag = net_data.FinalCount;
                        }
                    }
                    break;
                case NRewardReposit.SealInven: {
                        if (sm_Instance != null) {
                            sm_Instance.Seal = net_data.FinalCount;
                        }
                    }
                    break;
                case NRewardReposit.TrophyInven: {
                        if (sm_Instance != null) {
                            sm_Instance.Trophy = net_data.FinalCount;
                        }
                    }
                    break;
                case NRewardReposit.AccountExpInven: {
                        if (sm_Instance != null) {
                            // The level is sampled before and after adding the exp. Example: level
                            // 9 and a reward that reaches level 11 → upLevel 2, which is passed to
                            // the achievement update. The events that follow compare the new level
                            // exactly with 3, 5, 10, 20 and 30, so that jump from 9 to 11 sends
                            // none.
                            int beforeLevel = sm_Instance.UserLevel;
                            sm_Instance.UserExp += (uint)net_data.RewardCount;
                            int newLevel = sm_Instance.UserLevel;
                            int upLevel = newLevel - beforeLevel;
                            if (upLevel > 0) {
                                // The level-up flag, the notification and the crystal auto-charge
                                // refresh all sit inside the achievement-inventory check, so none
                                // of them happen when that inventory is missing.
                                if (NAchieveInven.sm_Instance != null) {
                                    NAchieveInven.sm_Instance.UpdateAchieveCondition(NAchieveDetailType.Account_LevelUp, 0, (uint)upLevel);
                                    sm_Instance.NotifyUserLevel = true;
                                    if (NNotifyInven.sm_Instance != null)
                                    {
                                        NNotifyInven.sm_Instance.AddNotify(NNotifyInven.NNotifyType.UserLevelUp, string.Empty);
                                    }
                                
                                    WealthInfo info = sm_Instance.GetWealthInfo(WealthType.Crystal);
                                    if (info != null) {
                                        // Raises the crystal entry's auto-charge maximum to the
                                        // CrystalAutoChargeCount for the new level.
                                        info.SetAutoChargeMaxCount(sm_Instance.CrystalAutoChargeCount);
                                    }

                                    if (newLevel == 3) {
                                        OneSDK_FiveXignCodeActivityProxy.Event("Level01");
                                    }
                                    else if (newLevel == 5) {
                                        OneSDK_FiveXignCodeActivityProxy.Event("Level02");
                                    }
                                    else if (newLevel == 10) {
                                        OneSDK_FiveXignCodeActivityProxy.Event("Level03");
                                    }
                                    else if (newLevel == 20) {
                                        OneSDK_FiveXignCodeActivityProxy.Event("Level04");
                                    }
                                    else if (newLevel == 30) {
                                        OneSDK_FiveXignCodeActivityProxy.Event("Level05");
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Card exp, trade item and mileage rewards are accepted but change nothing here.
                case NRewardReposit.CardExpInven: {
                    }
                    break;
                case NRewardReposit.ItemInvenFromTrade: {
                    }
                    break;
                case NRewardReposit.MileageInven: {
                    }
                    break;
                case NRewardReposit.CostumeInven:
                    {
                        if(NDataManager.sm_Instance != null)
                        {
                            // Costume rewards are looked up by RewardIndex and registered by card
                            // group and costume index.
                            NCostumeData costumeData = NDataManager.sm_Instance.FindCostumeData((int)net_data.RewardIndex);
                            if(costumeData != null && NCostumeInven.sm_Instance != null)
                            {
                                NCostumeInven.sm_Instance.SetCostumeData((uint)costumeData.m_CardGroup, (uint)costumeData.m_CostumeIndex);
                            }
                        }
                    }
                    break;
                default: {
                        UnityEngine.Debug.LogError("Unkown Reposit Type : " + net_data.RewardReposit.ToString());
                    }
                    break;
            }
        }

        // Runs once per batch, even when nothing was counted, so the lobby's new-marks refresh
        // after every reward batch.
        UpdateAchievement(cardGetCount, card6GradeCount, itemGetCount);
    }

    /// <summary>
    /// Single-card variant. It sets the passed info's road trial rates to 100 before converting, so
    /// the caller's object is changed. Unlike ApplyRewardDatas, it sets no lock state and adds no
    /// notify entry.
    /// </summary>
    public static void ApplyRewardCard(NetCardInfo newNetCardInfo)
    {
        if (newNetCardInfo == null)
        {
            return;
        }

        int cardGetCount = 0;
        int card6GradeCount = 0;
        int itemGetCount = 0;

        if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
        {
            newNetCardInfo.road_trial_hp_rate = 100;
            newNetCardInfo.road_trial_mp_rate = 100;
            NCardInstance newCard = new NCardInstance(NCardInfo.ConverToNCardInfo(newNetCardInfo));
            newCard.newCard = true;
            
            NCardTroopInven.sm_Instance.TroopDic.TroopJoin(newCard);
            if (sm_Instance != null)
            {
                sm_Instance.UpdateExistedCard(newCard);
            }

            cardGetCount++;
            if (newCard.GetCardGrade() == 6)
            {
                card6GradeCount++;
            }
        }

        UpdateAchievement(cardGetCount, card6GradeCount, itemGetCount);
    }
    /// <summary>
    /// Collections refresh only when cards arrived and the combine list only when items arrived;
    /// the lobby's new-marks refresh on every call.
    /// </summary>
    public static void UpdateAchievement(int nGetCardCnt, int nGetCard6Grade, int nGetItemCnt) {
        if (NCollectionInven.sm_Instance != null && nGetCardCnt > 0) {
            NCollectionInven.sm_Instance.UpdateNewCollection();
        }
        if (NItemInven.sm_Instance != null && nGetItemCnt > 0) {
            NItemInven.sm_Instance.UpdateItemCombinePossibleList();
        }
        if (NSceneLobbyRootGui.sm_Instance != null) {
            NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();
        }
    }

    /// <summary>
    /// Counts the item slots a reward would need. A count item that fits into an existing stack
    /// without exceeding its max needs no slot; every other item needs one. Example: stack of 90,
    /// reward of 5, max 99 → 95 ≤ 99 → 0; reward of 20 → 110 &gt; 99 → 1. Count items require
    /// NItemInven.sm_Instance.
    /// </summary>
    public static int RewardItemInvenCheckSumCount(NRewardData.NRewardBase reward) {
        int reward_item_count = 0;
        
        NItemData[] itemdata_list = reward.GetItems();
        if(itemdata_list != null) {
            foreach(NItemData item_data in itemdata_list) {
                if(item_data == null) {
                    continue;
                }
                if(item_data.IsCountItem()) {
                    NItemInstance itemInst = NItemInven.sm_Instance.FindCountItemInstByIndexNoMax(item_data.m_ItemIndex);
                    if(itemInst != null) {
                        if(itemInst.m_ItemCount + item_data.m_ItemCount <= item_data.m_ItemCountMax) {
                            continue;
                        }
                    }
                }
                reward_item_count++;
            }
        }

        return reward_item_count;
    }

    /// <summary>
    /// Checks each reward in turn and stops at the first that does not fit, returning false with
    /// its message. An item reward needing exactly one slot from a single lottery-type item is
    /// checked against the card inventory instead. When one slot is needed but the reward holds
    /// more than one item, nothing is checked. A missing instance or null data returns false.
    /// </summary>
    public static bool CheckRepositAvailableSpace(out string error_message, NRewardData reward_data) {
        error_message = string.Empty;

        if(sm_Instance == null || reward_data == null) {
            return false;
        }
        
        foreach(NRewardData.NRewardBase reward in reward_data.m_Rewards) {
            if(reward == null) {
                continue;
            }
            if(reward.Reposit == NRewardReposit.ItemInven) {
                if(RewardItemInvenCheckSumCount(reward) == 1) {
                    NItemData[] items = reward.GetItems();
                    if(items.Length == 1) {
                        if(items[0].m_ItemType == NItemType.HighCardLottery
                        || items[0].m_ItemType == NItemType.NorCardLottery
                        || items[0].m_ItemType == NItemType.PeriodCardLottery
                        || items[0].m_ItemType == NItemType.PeriodItemLottery
                        || items[0].m_ItemType == NItemType.ChoiceCardLottery
                        || items[0].m_ItemType == NItemType.PeriodChoiceCardLottery
                        || items[0].m_ItemType == NItemType.AttendChoiceCardLottery) {
                            if(CheckRepositAvailableSpace(out error_message, NRewardReposit.CardInven, RewardItemInvenCheckSumCount(reward)) == false) {
                                return false;
                            }
                        }
                        else {
                            if(CheckRepositAvailableSpace(out error_message, reward.Reposit, RewardItemInvenCheckSumCount(reward)) == false) {
                                return false;
                            }
                        }
                    }
                }
                else {
                    if(CheckRepositAvailableSpace(out error_message, reward.Reposit, RewardItemInvenCheckSumCount(reward)) == false) {
                        return false;
                    }
                }
            }
            else {
                // Non-item rewards are checked with their maximum possible count.
                if(CheckRepositAvailableSpace(out error_message, reward.Reposit, reward.GetCount(NRewardData.NRewardBase.CountType.Max)) == false) {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Same routing as the bool overload, but it returns a result code. It gives OK when there is
    /// no instance or no data, otherwise the first non-OK code.
    /// </summary>
    public static WebResultCode CheckRepositAvailableSpace(NRewardData reward_data) {
        if(sm_Instance == null || reward_data == null) {
            return WebResultCode.OK;
        }

        foreach(NRewardData.NRewardBase reward in reward_data.m_Rewards) {
            if(reward == null) {
                continue;
            }

            WebResultCode checkResult = WebResultCode.OK;

            if(reward.Reposit == NRewardReposit.ItemInven) {
                if(RewardItemInvenCheckSumCount(reward) == 1) {
                    NItemData[] items = reward.GetItems();
                    if(items.Length == 1) {
                        if(items[0].m_ItemType == NItemType.HighCardLottery
                        || items[0].m_ItemType == NItemType.NorCardLottery
                        || items[0].m_ItemType == NItemType.PeriodCardLottery
                        || items[0].m_ItemType == NItemType.PeriodItemLottery
                        || items[0].m_ItemType == NItemType.ChoiceCardLottery
                        || items[0].m_ItemType == NItemType.PeriodChoiceCardLottery
                        || items[0].m_ItemType == NItemType.AttendChoiceCardLottery) {
                            checkResult = CheckRepositAvailableSpace(NRewardReposit.CardInven, RewardItemInvenCheckSumCount(reward));
                            if(checkResult != WebResultCode.OK) {
                                return checkResult;
                            }
                        }
                        else {
                            checkResult = CheckRepositAvailableSpace(reward.Reposit, RewardItemInvenCheckSumCount(reward));
                            if(checkResult != WebResultCode.OK) {
                                return checkResult;
                            }
                        }
                    }
                }
                else {
                    checkResult = CheckRepositAvailableSpace(reward.Reposit, RewardItemInvenCheckSumCount(reward));
                    if(checkResult != WebResultCode.OK) {
                        return checkResult;
                    }
                }
            }
            else {
                checkResult = CheckRepositAvailableSpace(reward.Reposit, reward.GetCount(NRewardData.NRewardBase.CountType.Max));
                if(checkResult != WebResultCode.OK) {
                    return checkResult;
                }
            }
        }

        return WebResultCode.OK;
    }

    /// <summary>
    /// Room is the cap minus the current amount. The result is OK when room is at least check_num,
    /// otherwise the code set for that reposit. Example: card cap 200, 198 deck cards, check 3 →
    /// room 2 → ERROR_NOT_ENOUGH_CARD_INVENTORY. Reposits with no case keep the code OK, so they
    /// always pass, and a missing or dirty inventory also returns OK.
    /// </summary>
    public static WebResultCode CheckRepositAvailableSpace(NRewardReposit reposit, long check_num = 1) {
        if(sm_Instance == null) {
            return WebResultCode.OK;
        }

        WebResultCode returnCode = WebResultCode.OK;
        long remainSpace = 0;
        switch (reposit) {
            case NRewardReposit.CardInven: {
                    if (NCardTroopInven.sm_Instance == null || NCardTroopInven.sm_Instance.TroopDic == null) {
                        return WebResultCode.OK;
                    }
                    if (NCardTroopInven.sm_Instance.DirtyFlag == true) {                        
                        return WebResultCode.OK;
                    }
                    // Card room counts the entries of GetDeckCardList against
                    // BaseInfo.card_inven_max_count.
                    remainSpace = sm_Instance.BaseInfo.card_inven_max_count - NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList().Count;
                    returnCode = WebResultCode.ERROR_NOT_ENOUGH_CARD_INVENTORY;                    
                }
                break;
            case NRewardReposit.ItemInven: {
                    if (NItemInven.sm_Instance == null) {
                        return WebResultCode.OK;
                    }
                    if(NItemInven.sm_Instance.Dirty == true) {                        
                        return WebResultCode.OK;
                    }
                    remainSpace = sm_Instance.BaseInfo.item_inven_max_count - NItemInven.sm_Instance.m_ItemMap.Count;
                    returnCode = WebResultCode.ERROR_NOT_ENOUGH_ITEM_INVENTORY;                    
                }
                break;
            case NRewardReposit.GoldInven:
                remainSpace = NConstantsCS.WealthDefine.GOLD_CNT_MAX - sm_Instance.Gold;
                string goldName = NUtil.Localize("Item_NS_Gold");
                returnCode = WebResultCode.ERROR_NOT_ENOUGH_WEALTH_INVENTORY;                
                break;
            case NRewardReposit.RubyInven:
                remainSpace = NConstantsCS.WealthDefine.RUBY_CNT_MAX - sm_Instance.Ruby;
                string rubyName = NUtil.Localize("Item_NS_Ruby");
                returnCode = WebResultCode.ERROR_NOT_ENOUGH_WEALTH_INVENTORY;                
                break;
            case NRewardReposit.FlagInven:
                remainSpace = NConstantsCS.WealthDefine.FLAG_CNT_MAX - sm_Instance.Flag;
                string flagName = NUtil.Localize("Item_NS_Flag");
                returnCode = WebResultCode.ERROR_NOT_ENOUGH_WEALTH_INVENTORY;                
                break;
            case NRewardReposit.CrystalInven:
                remainSpace = NConstantsCS.WealthDefine.CRYSTAL_CNT_MAX - sm_Instance.Crystal;
                string crystalName = NUtil.Localize("Item_NS_Cristal");
                returnCode = WebResultCode.ERROR_NOT_ENOUGH_WEALTH_INVENTORY;                
                break;
            case NRewardReposit.DiamondInven:
                remainSpace = NConstantsCS.WealthDefine.DIA_CNT_MAX - sm_Instance.Diamond;
                string diamondName = NUtil.Localize("Item_NS_Dia");
                returnCode = WebResultCode.ERROR_NOT_ENOUGH_WEALTH_INVENTORY;                
                break;
            case NRewardReposit.HonorInven:
                remainSpace = NConstantsCS.WealthDefine.HONOR_CNT_MAX - sm_Instance.Honor;
                string honorName = NUtil.Localize("Item_NS_Honor");
                returnCode = WebResultCode.ERROR_NOT_ENOUGH_WEALTH_INVENTORY;                
                break;
            case NRewardReposit.ScalesInven:
                remainSpace = NConstantsCS.WealthDefine.SCALES_CNT_MAX - sm_Instance.Scales;
                string scalesName = NUtil.Localize("Item_NS_DragonScales");
                returnCode = WebResultCode.ERROR_NOT_ENOUGH_WEALTH_INVENTORY;                
                break;
            case NRewardReposit.DaggerInven:
                remainSpace = NConstantsCS.WealthDefine.DAGGER_CNT_MAX - sm_Instance.Dagger;
                string daggerName = NUtil.Localize("Item_NS_Dagger");
                returnCode = WebResultCode.ERROR_NOT_ENOUGH_WEALTH_INVENTORY;                
                break;
            case NRewardReposit.LightKeyInven:
                remainSpace = NConstantsCS.WealthDefine.LIGHTKEY_CNT_MAX - sm_Instance.TowerKey;
                string lightKeyName = NUtil.Localize("Item_NS_TowerKey");
                returnCode = WebResultCode.ERROR_NOT_ENOUGH_WEALTH_INVENTORY;                
                break;
            case NRewardReposit.SkullInven:
                remainSpace = NConstantsCS.WealthDefine.SKULL_CNT_MAX - sm_Instance.SkulStamina;
                string skullName = NUtil.Localize("Item_NS_Skull");
                returnCode = WebResultCode.ERROR_NOT_ENOUGH_WEALTH_INVENTORY;                
                break;
            case NRewardReposit.SealInven:
                remainSpace = NConstantsCS.WealthDefine.SEAL_CNT_MAX - sm_Instance.Seal;
                string sealName = NUtil.Localize("Item_NS_Guild_Seal");
                returnCode = WebResultCode.ERROR_NOT_ENOUGH_WEALTH_INVENTORY;                
                break;
            case NRewardReposit.TrophyInven:
                remainSpace = NConstantsCS.WealthDefine.TROPHY_CNT_MAX - sm_Instance.Trophy;
                string trophyName = NUtil.Localize("Item_NS_Trophy");
                returnCode = WebResultCode.ERROR_NOT_ENOUGH_WEALTH_INVENTORY;
                break;
        }
        bool bResult = remainSpace >= check_num;
        if (bResult == true)
        {
            returnCode = WebResultCode.OK;
        }
        return returnCode;
    }
    /// <summary>
    /// Bool twin of the code overload, with different edge cases. No instance or a missing
    /// inventory gives false, and a dirty inventory gives true. Reposits with no case keep room 0,
    /// so they fail for any check_num of 1 or more, with an empty message. On success the message
    /// is cleared.
    /// </summary>
    public static bool CheckRepositAvailableSpace(out string error_message, NRewardReposit reposit, long check_num = 1) {
        error_message = string.Empty;

        if(sm_Instance == null) {
            return false;
        }

        long remainSpace = 0;
        switch (reposit) {
            case NRewardReposit.CardInven: {
                    if (NCardTroopInven.sm_Instance == null || NCardTroopInven.sm_Instance.TroopDic == null) {
                        return false;
                    }
                    if (NCardTroopInven.sm_Instance.DirtyFlag == true) {
                        return true;
                    }
                    remainSpace = sm_Instance.BaseInfo.card_inven_max_count - NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList().Count;
                    error_message = NUtil.Localize("ERROR_NOT_ENOUGH_CARD_INVENTORY");
                }
                break;
            case NRewardReposit.ItemInven: {
                    if (NItemInven.sm_Instance == null) {
                        return false;
                    }
                    if(NItemInven.sm_Instance.Dirty == true) {
                        return true;
                    }
                    remainSpace = sm_Instance.BaseInfo.item_inven_max_count - NItemInven.sm_Instance.m_ItemMap.Count;
                    error_message = NUtil.Localize("ERROR_NOT_ENOUGH_ITEM_INVENTORY");
                }
                break;
            case NRewardReposit.GoldInven:
                remainSpace = NConstantsCS.WealthDefine.GOLD_CNT_MAX - sm_Instance.Gold;
                string goldName = NUtil.Localize("Item_NS_Gold");
                error_message = string.Format(NUtil.Localize("Message_Goods_FullErr_Mail"), goldName);
                break;
            case NRewardReposit.RubyInven:
                remainSpace = NConstantsCS.WealthDefine.RUBY_CNT_MAX - sm_Instance.Ruby;
                string rubyName = NUtil.Localize("Item_NS_Ruby");
                error_message = string.Format(NUtil.Localize("Message_Goods_FullErr_Mail"), rubyName);
                break;
            case NRewardReposit.FlagInven:
                remainSpace = NConstantsCS.WealthDefine.FLAG_CNT_MAX - sm_Instance.Flag;
                string flagName = NUtil.Localize("Item_NS_Flag");
                error_message = string.Format(NUtil.Localize("Message_Goods_FullErr_Mail"), flagName);
                break;
            case NRewardReposit.CrystalInven:
                remainSpace = NConstantsCS.WealthDefine.CRYSTAL_CNT_MAX - sm_Instance.Crystal;
                string crystalName = NUtil.Localize("Item_NS_Cristal");
                error_message = string.Format(NUtil.Localize("Message_Goods_FullErr_Mail"), crystalName);
                break;
            case NRewardReposit.DiamondInven:
                remainSpace = NConstantsCS.WealthDefine.DIA_CNT_MAX - sm_Instance.Diamond;
                string diamondName = NUtil.Localize("Item_NS_Dia");
                error_message = string.Format(NUtil.Localize("Message_Goods_FullErr_Mail"), diamondName);
                break;
            case NRewardReposit.HonorInven:
                remainSpace = NConstantsCS.WealthDefine.HONOR_CNT_MAX - sm_Instance.Honor;
                string honorName = NUtil.Localize("Item_NS_Honor");
                error_message = string.Format(NUtil.Localize("Message_Goods_FullErr_Mail"), honorName);
                break;
            case NRewardReposit.ScalesInven:
                remainSpace = NConstantsCS.WealthDefine.SCALES_CNT_MAX - sm_Instance.Scales;
                string scalesName = NUtil.Localize("Item_NS_DragonScales");
                error_message = string.Format(NUtil.Localize("Message_Goods_FullErr_Mail"), scalesName);
                break;
            case NRewardReposit.DaggerInven:
                remainSpace = NConstantsCS.WealthDefine.DAGGER_CNT_MAX - sm_Instance.Dagger;
                string daggerName = NUtil.Localize("Item_NS_Dagger");
                error_message = string.Format(NUtil.Localize("Message_Goods_FullErr_Mail"), daggerName);
                break;
            case NRewardReposit.LightKeyInven:
                remainSpace = NConstantsCS.WealthDefine.LIGHTKEY_CNT_MAX - sm_Instance.TowerKey;
                string lightKeyName = NUtil.Localize("Item_NS_TowerKey");
                error_message = string.Format(NUtil.Localize("Message_Goods_FullErr_Mail"), lightKeyName);
                break;
            case NRewardReposit.SkullInven:
                remainSpace = NConstantsCS.WealthDefine.SKULL_CNT_MAX - sm_Instance.SkulStamina;
                string skullName = NUtil.Localize("Item_NS_Skull");
                error_message = string.Format(NUtil.Localize("Message_Goods_FullErr_Mail"), skullName);
                break;
            case NRewardReposit.SealInven:
                remainSpace = NConstantsCS.WealthDefine.SEAL_CNT_MAX - sm_Instance.Seal;
                string sealName = NUtil.Localize("Item_NS_Guild_Seal");
                error_message = string.Format(NUtil.Localize("Message_Goods_FullErr_Mail"), sealName);
                break;
            case NRewardReposit.TrophyInven:
                remainSpace = NConstantsCS.WealthDefine.TROPHY_CNT_MAX - sm_Instance.Trophy;
                string trophyName = NUtil.Localize("Item_NS_Trophy");
                error_message = string.Format(NUtil.Localize("Message_Goods_FullErr_Mail"), trophyName);
                break;
        }

        bool result = remainSpace >= check_num;

        if(result == true) {
            error_message = string.Empty;
        }

        return result;
    }

    /// <summary>
    /// Convenience overload: it forwards to the full version with popup type 0 and discards the
    /// outputs it does not return; the two below do the same.
    /// </summary>
    public static bool CheckWealthBalance(WealthType eWealth, int check_count) {
        string szError = string.Empty;
        string szName = string.Empty;
        long short_wealth = 0;
        return CheckWealthBalance(eWealth, check_count, out szName, out szError, out short_wealth, 0);
    }

    public static bool CheckWealthBalance(WealthType eWealth, int check_count, out string name, out string error) {
        long short_wealth = 0;
        return CheckWealthBalance(eWealth, check_count, out name, out error, out short_wealth, 0);
    }

    public static bool CheckWealthBalance(WealthType eWealth, int check_count, out long short_wealth) {
        string szError = string.Empty;
        string szName = string.Empty;
        return CheckWealthBalance(eWealth, check_count, out szName, out szError, out short_wealth, 0);
    }

    /// <summary>
    /// Sets m_NSopPage for shop-linked wealth, fills the localized name and error, and sets
    /// short_wealth to needed minus held. int minus uint is computed as long, so short_wealth goes
    /// negative when enough is held. Example: 50 crystals, need 80 → short 30, false; need 40 →
    /// short -10, true. Portal and types with no case return false. On false the package inventory,
    /// if present, is asked to show its shortage offer.
    /// </summary>
    public static bool CheckWealthBalance(WealthType eWealth, int check_count, out string name, out string error, out long short_wealth, int PoupType = 0) {
        name = string.Empty;
        error = string.Empty;
        short_wealth = 0;


        if (sm_Instance == null) {
            return false;
        }

        bool result = false;
        // Reset on each call, so GoShop does not reuse a page chosen for an earlier wealth type.
        sm_Instance.m_NSopPage = NShopPage.ShopPage_None;
        string str_msg = "";
        switch (eWealth) {
            case WealthType.Crystal: {
                    sm_Instance.m_NSopPage = NShopPage.ShopPage_Ticket; 
                    
                    name = NUtil.Localize("Message_Common_NotEnoughCristal_Name");
                    switch (PoupType) {
                        case 2:
                            error = string.Format(NUtil.Localize("Message_Goods_LackErr"), NUtil.Localize("Item_NS_Cristal"));
                            break;
                        default:
                            error = NUtil.Localize("Message_Common_NotEnoughCristal");
                            break;

                    }
                    short_wealth = check_count - sm_Instance.Crystal;
                    result = (sm_Instance.Crystal >= check_count);
                }
                break;
            case WealthType.Dagger: {
                    name = NUtil.Localize("Message_Common_NotEnoughDagger_Name");
                    error = NUtil.Localize("Message_Common_NotEnoughDagger");
                    short_wealth = check_count - sm_Instance.Dagger;
                    result = (sm_Instance.Dagger >= check_count);
                }
                break;
            // The Flag, Gold (default popup), Ruby, Honor, Diamond and DragonScales messages embed
            // the shortfall count; the other types use fixed text.
            case WealthType.Flag: {
                    name = NUtil.Localize("Message_Common_NotEnoughFlag_Name");
                	short_wealth = check_count - sm_Instance.Flag;
                    error = string.Format(NUtil.Localize("Message_Common_NotEnoughFlagCount"), short_wealth);
                    result = (sm_Instance.Flag >= check_count);
                }
                break;
            case WealthType.Gold: {
                    sm_Instance.m_NSopPage = NShopPage.ShopPage_Gold;
                    name = NUtil.Localize("Message_Common_NotEnoughGold_Name");
                	short_wealth = (check_count - sm_Instance.Gold);
                    switch (PoupType) {
                        case 2:
                            error = string.Format(NUtil.Localize("Message_Goods_LackErr"), NUtil.Localize("Item_NS_Gold"));
                            break;
                        default:
                            error = string.Format(NUtil.Localize("Message_Common_NotEnoughGoldCount"), short_wealth);
                            break;

                    }
                    result = (sm_Instance.Gold >= check_count);
                }
                break;
            case WealthType.Ruby: {
                    sm_Instance.m_NSopPage = NShopPage.ShopPage_Exchange;
                    name = NUtil.Localize("Message_Common_NotEnoughtJewel_Name");
                	short_wealth = (check_count - sm_Instance.Ruby);
                	switch(PoupType){
                        case 2:
                            str_msg = string.Format(NUtil.Localize("Message_Common_NotEnoughtJewelCount"), short_wealth);
                            error = string.Format("{0}\n{1}", str_msg, NUtil.Localize("Message_GoToShop"));
                            break;
                        default:
                            error = string.Format(NUtil.Localize("Message_Common_NotEnoughtJewelCount"), short_wealth);
                            break;
                    }
                	result = (sm_Instance.Ruby >= check_count);
                }
                break;
            case WealthType.Honor: {
                    name = NUtil.Localize("Message_Common_NotEnoughtHonor_Name");
                    short_wealth = check_count - sm_Instance.Honor;
                    error = string.Format(NUtil.Localize("Message_Common_NotEnoughtHonorCount"), short_wealth);
                    result = (sm_Instance.Honor >= check_count);
                }
                break;
            case WealthType.Diamond: {
					name = NUtil.Localize("Message_Common_NotEnoughtDiamond_Name");
					short_wealth = check_count - sm_Instance.Diamond;
                    error = string.Format(NUtil.Localize("Message_Common_NotEnoughtDiamondCount"), short_wealth);
                    result = (sm_Instance.Diamond >= check_count);
				}
				break;
			case WealthType.DragonScales:{
					name = NUtil.Localize("Message_Common_NotEnoughtScales_Name");
					short_wealth = check_count - sm_Instance.Scales;
                    error = string.Format(NUtil.Localize("Message_Common_NotEnoughtScalesCount"), short_wealth);
                    result = (sm_Instance.Scales >= check_count);
				}
				break;
			case WealthType.LightKey:{
					name = NUtil.Localize("Message_Common_NotEnoughtLightKey_Name");
                    error = NUtil.Localize("Message_Common_NotEnoughtLightKey");
					short_wealth = check_count - sm_Instance.TowerKey;
                    result = (sm_Instance.TowerKey >= check_count);
				}
				break;
            case WealthType.Portal: {
                    result = false;
                }
                break;
			case WealthType.Skull:{
					name = NUtil.Localize("Message_Common_NotEnoughtSkull_Name");
					error = NUtil.Localize("Message_Common_NotEnoughtSkull");
					short_wealth = check_count - sm_Instance.SkulStamina;
					result = (sm_Instance.SkulStamina >= check_count);
				}
				break;
            case WealthType.Seal: {
                    name = NUtil.Localize("Message_Common_NotEnoughtSeal_Name");
                    error = NUtil.Localize("Message_Common_NotEnoughtSeal");
                    short_wealth = check_count - sm_Instance.Seal;
                    result = (sm_Instance.Seal >= check_count);
                }
                break;
            case WealthType.Trophy: {
                    name = NUtil.Localize("Message_Common_NotEnoughtTrophy_Name");
                    error = NUtil.Localize("Message_Common_NotEnoughtTrophy");
                    short_wealth = check_count - sm_Instance.Trophy;
                    result = (sm_Instance.Trophy >= check_count);
                }
                break;
        }

        if (NShopPackageInven.sm_Instance && result == false) {
            NShopPackageInven.sm_Instance.Show_CRM_ShortOfWealth(eWealth);
        }
        
        return result;
    }

    /// <summary>
    /// Popup type 1 shows a plain message box. Type 2 opens the price dialog, naming GoShop as the
    /// method to call on the singleton. Any other type stays silent; in every case the result is
    /// false when the balance is short.
    /// </summary>
    public static bool CheckWealthBalance(WealthType eWealth, int check_count, int PoupType)
    {
        string szError = string.Empty;
        string szName = string.Empty;
        long short_wealth = 0;
        if(CheckWealthBalance(eWealth, check_count, out szName, out szError, out short_wealth,PoupType) == false) {
            switch (PoupType) {
                case 1:
                    NOkMessageBox.OpenMessageBox(szName, szError);
                    break;
                case 2:
                    NYSPriceDlg.OpenNYSPriceDlg(szName, szError, string.Empty, eWealth, (int)short_wealth, NUserInstance.sm_Instance, "GoShop");
                    break;
                default:
                    break;
            }            
            return false;
        }
        return true;
    }

    /// <summary>
    /// Hands the chosen page to the shop inventory, then either refreshes the open shop's tabs or
    /// switches the scene to the shop. With no session, no scene change happens.
    /// </summary>
    public void GoShop() {
        if (NShopInven.sm_Instance != null && m_NSopPage != NShopPage.ShopPage_None) {
            NShopInven.sm_Instance.TryShopPage = sm_Instance.m_NSopPage;
        }
        if (NSession.sm_Session) {
            if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Shop) {
                if (NSceneShopRootGui.m_Instance != null) {
                    NSceneShopRootGui.m_Instance.UpdateTabPage();
                }
            }
            else {
                NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Shop;
                NManagerBase.sm_BaseInstance.LoadToSceneStage();
            }
        }
    }

    /// <summary>
    /// True while the highest cleared main tutorial is below GetForceTutorial's value of 45.
    /// Example: last cleared 40 → true; 45 → false.
    /// </summary>
    public bool IsForceTutorial() {
        if (GetLastTutorialIndex() < GetForceTutorial()) {
            return true;
        }
        return false;
    }

    public int GetForceTutorial() {
        return (int)45;
    }

    /// <summary>
    /// Uses the first record with that index, and bit 4 of its state marks it cleared. Example:
    /// state 5 → 5 &amp; 4 = 4 → cleared; state 3 → 0 → not cleared.
    /// </summary>
    public bool IsTutorialClear( int tutoIdx ) {
        if(m_Tutolist != null) {
            for(int i = 0;i < m_Tutolist.Count;i++) {
                if(m_Tutolist[i].TutorialIndex == tutoIdx) {
                    int state = (int)m_Tutolist[i].TutorialState;
                    if((state & 4) != 0) {
                        return true;
                    }
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Waits for the end of the current frame, then runs ProcessTutorial.
    /// </summary>
    public System.Collections.IEnumerator ProcessTutorialCo() {
        yield return new UnityEngine.WaitForEndOfFrame();
        ProcessTutorial();
        yield return null;
    }

    /// <summary>
    /// Walks the tutorials numbered from 9000 in a fixed order and returns as soon as one leaves a
    /// tutorial playing, so earlier entries take precedence. Each one plays only while it is not
    /// cleared and its item, stage or scene condition holds. The step number chosen depends on the
    /// current scene.
    /// </summary>
    protected void ProcessTutorialCondition() {
        NSceneStage Stage = NSceneStage.SceneStage_None;
        if(NSession.sm_Session) {
            Stage = NSession.sm_Session.CurrentStage;
        }
        // 고블린 상인 튜토리얼
        if(IsTutorialClear(9005) == false) {
            NItemInstance item = null;
            if(NItemInven.sm_Instance != null) {
                // The upper bound is exclusive, so the type equal to MatSkillSuper is not
                // searched.
                for(int i = (int)NItemType.MatSkillWater;i < (int)NItemType.MatSkillSuper;i++) {
                    item = NItemInven.sm_Instance.FindItemInstByType((NItemType)i);
                    if(item != null) { break; }
                }
            }
            if(item != null) {
                if(Stage == NSceneStage.SceneStage_Lobby) {
                    NTutorialManagerGui.PlayTutorial(9005, 2);
                }
                else if(Stage == NSceneStage.SceneStage_Hero) {
                    NTutorialManagerGui.PlayTutorial(9005, 3);
                }
                else if(Stage == NSceneStage.SceneStage_SkillEnhance) {
                    NTutorialManagerGui.PlayTutorial(9005, 1);
                }
                if(NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying()) {
                    return;
                }
            }
        }

        // 드루이드 튜토리얼
        if(IsTutorialClear(9000) == false) {
            NItemInstance item = null;
            if(NItemInven.sm_Instance != null) {
                item = NItemInven.sm_Instance.FindItemInstByType(NItemType.Material);
            }
            if(item != null) {
                if(Stage == NSceneStage.SceneStage_Lobby) {
                    NTutorialManagerGui.PlayTutorial(9000, 2);
                }
                else if(Stage == NSceneStage.SceneStage_ItemMake) {
                    NTutorialManagerGui.PlayTutorial(9000, 1);
                }
                if(NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying()) {
                    return;
                }
            }
        }

        // 마왕의 수정
        if(IsTutorialClear(9010) == false) {
            NItemInstance item = null;
            if(NItemInven.sm_Instance != null) {
                item = NItemInven.sm_Instance.FindItemInstByType(NItemType.DevilCrystal);
            }
            if(item != null) {
                if(Stage == NSceneStage.SceneStage_Lobby) {
                    NTutorialManagerGui.PlayTutorial(9010, 2);
                }
                else if(Stage == NSceneStage.SceneStage_Hero) {
                    NTutorialManagerGui.PlayTutorial(9010, 3);
                }
                else if(Stage == NSceneStage.SceneStage_DevilCrystal) {
                    NTutorialManagerGui.PlayTutorial(9010, 1);
                }
                if(NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying()) {
                    return;
                }
            }
        }

        // 몬스터 변환, 괴이(크리쳐) 스킬
        if(IsTutorialClear(9020) == false && Stage == NSceneStage.SceneStage_Game && NStageInstance.sm_Instance != null) {
            // Tutorial 9020 triggers at wave 1 of stage 30 while that stage is not yet cleared.
            // Tutorials 9025 and 9030 below use stages 40 and 41 the same way.
            NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
            if(NEnemyManager.sm_Instance != null &&
               NEnemyManager.sm_Instance.m_WaveIndex == 1 &&
               stageData != null && stageData.m_StageIndex == 30 && IsClearStage(stageData) == false) {
                NTutorialManagerGui.PlayTutorial(9020, 1);
                if(NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying()) {
                    return;
                }
            }
        }

        // 아이템 사용
        if(IsTutorialClear(9025) == false && Stage == NSceneStage.SceneStage_Game && NStageInstance.sm_Instance != null) {
            NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
            if(stageData != null && stageData.m_StageIndex == 40 && IsClearStage(stageData) == false) {
                NTutorialManagerGui.PlayTutorial(9025, 1);
                if(NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying()) {
                    return;
                }
            }
        }

        // Dps Pwr
        if(IsTutorialClear(9030) == false && Stage == NSceneStage.SceneStage_Game && NStageInstance.sm_Instance != null) {
            NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
            if(stageData != null && stageData.m_StageIndex == 41 && IsClearStage(stageData) == false) {
                NTutorialManagerGui.PlayTutorial(9030, 1);
                if(NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying()) {
                    return;
                }
            }
        }

        // 패키지 상점 튜토리얼
        if(IsTutorialClear(9035) == false && IsClearStage(9)) {
            // Tutorial 9035 needs stage 9 cleared by the Adventure-depth rule, and it plays only
            // in the lobby.
            if(Stage == NSceneStage.SceneStage_Lobby) {
                NTutorialManagerGui.PlayTutorial(9035, 1);
            }
            if(NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying()) {
                return;
            }
        }
    }

    /// <summary>
    /// Picks the step of the next main tutorial from the current scene; each case acts only while
    /// that tutorial is not cleared. Level-gated cases also wait for the matching unlock level. In
    /// the game scene, NStageInstance.sm_Instance is read without a null check.
    /// </summary>
    protected void ProcessForceTutorial1() {
        NSceneStage Stage = NSceneStage.SceneStage_None;
        if(NSession.sm_Session) {
            Stage = NSession.sm_Session.CurrentStage;
        }
        switch(GetNextTutorialIndex()) {
        case 1: {
                if(IsTutorialClear(1) == false) {
                    if(Stage == NSceneStage.SceneStage_Game) {
                        NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
                        if(stageData != null && stageData.m_StageIndex == 90001 &&
                            NEnemyManager.sm_Instance != null && NEnemyManager.sm_Instance.m_WaveIndex == 0
                            ) {
                            NTutorialManagerGui.PlayTutorial(1, 1);
                        }
                    }
                    else if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(1, 2);
                    }
                }
            }
            break;
        case 10: {
                if(IsTutorialClear(10) == false) {
                    if(Stage == NSceneStage.SceneStage_Game) {
                        if(NEnemyManager.sm_Instance != null && NEnemyManager.sm_Instance.m_WaveIndex == 1) {
                            NTutorialManagerGui.PlayTutorial(10, 1);
                        }
                    }
                    else if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(10, 2);
                    }
                }
            }
            break;
        case 15: {
                if(IsTutorialClear(15) == false) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(15, 2);
                    }
                    else if(Stage == NSceneStage.SceneStage_Aventure) {
                        NTutorialManagerGui.PlayTutorial(15, 1);
                    }
                }
            }
            break;
        // The step depends on stage 1. Once it is cleared, the lobby, hero and adventure scenes
        // play steps 2, 1 and 5. Before that, the lobby and adventure scenes play steps 3 and 4.
        case 20: {
                if(IsTutorialClear(20) == false) {
                    if(IsClearStage(1)) {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            NTutorialManagerGui.PlayTutorial(20, 2);
                        }
                        else if(Stage == NSceneStage.SceneStage_Hero) {
                            NTutorialManagerGui.PlayTutorial(20, 1);
                        }
                        else if(Stage == NSceneStage.SceneStage_Aventure) {
                            NTutorialManagerGui.PlayTutorial(20, 5);
                        }
                    }
                    else {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            NTutorialManagerGui.PlayTutorial(20, 3);
                        }
                        else if(Stage == NSceneStage.SceneStage_Aventure) {
                            NTutorialManagerGui.PlayTutorial(20, 4);
                        }
                    }
                }
            }
            break;
        case 25: {
                if(IsTutorialClear(25) == false) {
                    if(IsClearStage(2)) {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            NTutorialManagerGui.PlayTutorial(25, 3);
                        }
                        else if(Stage == NSceneStage.SceneStage_Hero) {
                            NTutorialManagerGui.PlayTutorial(25, 2);
                        }
                        else if(Stage == NSceneStage.SceneStage_Aventure) {
                            NTutorialManagerGui.PlayTutorial(25, 6);
                        }
                        else if(Stage == NSceneStage.SceneStage_Enhance) {
                            NTutorialManagerGui.PlayTutorial(25, 1);
                        }
                    }
                    else {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            NTutorialManagerGui.PlayTutorial(25, 5);
                        }
                        else if(Stage == NSceneStage.SceneStage_Aventure) {
                            NTutorialManagerGui.PlayTutorial(25, 4);
                        }
                    }
                }
            }
            break;
        case 35: {
                if(IsTutorialClear(35) == false) {
                    if(Stage == NSceneStage.SceneStage_Game) {
                        NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
                        if(stageData != null && stageData.m_StageIndex == 3 &&
                            NEnemyManager.sm_Instance != null && NEnemyManager.sm_Instance.m_WaveIndex == 1) {
                            // Stage 3 at wave 1 hands off to CheckTutorial6, which plays step 1
                            // later once its battle condition is met.
                            StartCoroutine(CheckTutorial6());
                        }
                    }
                    else if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(35, 3);
                    }
                    else if(Stage == NSceneStage.SceneStage_Aventure) {
                        NTutorialManagerGui.PlayTutorial(35, 2);
                    }
                }
            }
            break;
        case 37: {
                if(IsTutorialClear(37) == false) {
                    if(IsClearStage(3)) {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            NTutorialManagerGui.PlayTutorial(37, 5);
                        }
                        else if(Stage == NSceneStage.SceneStage_Aventure) {
                            NTutorialManagerGui.PlayTutorial(37, 4);
                        }
                        else if(Stage == NSceneStage.SceneStage_Item) {
                            NTutorialManagerGui.PlayTutorial(37, 1);
                        }
                    }
                    else {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            NTutorialManagerGui.PlayTutorial(37, 3);
                        }
                        else if(Stage == NSceneStage.SceneStage_Aventure) {
                            NTutorialManagerGui.PlayTutorial(37, 2);
                        }
                    }
                }
            }
            break;
        case 40: {
                if(IsTutorialClear(40) == false) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(40, 1);
                    }
                    else if(Stage == NSceneStage.SceneStage_Aventure) {
                        NTutorialManagerGui.PlayTutorial(40, 4);
                    }
                }
            }
            break;
        // Achievement 80001 decides the step. At achievement step 0, a completed or rewarded state
        // plays step 1 and any other state plays step 2; past step 0 it plays step 1.
        case 45: {
                if(IsTutorialClear(45) == false) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        if(NAchieveInven.sm_Instance != null) {
                            NAchieveInven.AchieveInstance achieveInst = NAchieveInven.sm_Instance.FindAchieveInstances(80001);
                            if(achieveInst != null) {
                                if(achieveInst.Step == 0) {
                                    if(achieveInst.State == NAchieveState.Complete ||
                                       achieveInst.State == NAchieveState.Rewarded) {
                                        NTutorialManagerGui.PlayTutorial(45, 1);
                                    }
                                    else {
                                        NTutorialManagerGui.PlayTutorial(45, 2);
                                    }
                                }
                                else {
                                    NTutorialManagerGui.PlayTutorial(45, 1);
                                }
                            }
                        }
                    }
                }
            }
            break;
        case 50: {
                // Cases 50 to 75 also require the account level to reach each content's unlock
                // level.
                if(IsTutorialClear(50) == false && UserLevel >= NConstantsCS.ContentsLock.infiTowerUserLevel) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(50, 2);
                    }
                    else if(Stage == NSceneStage.SceneStage_InfiniteSelect) {
                        NTutorialManagerGui.PlayTutorial(50, 1);
                    }
                }
            }
            break;
        case 55: {
                if(IsTutorialClear(55) == false && UserLevel >= NConstantsCS.ContentsLock.pvpUserLevel) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(55, 2);
                    }
                    else if(Stage == NSceneStage.SceneStage_Challenge) {
                        NTutorialManagerGui.PlayTutorial(55, 1);
                    }
                }
            }
            break;
        case 60: {
                if(IsTutorialClear(60) == false && UserLevel >= NConstantsCS.ContentsLock.dailyUserLevel) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(60, 2);
                    }
                    else if(Stage == NSceneStage.SceneStage_Daily) {
                        NTutorialManagerGui.PlayTutorial(60, 1);
                    }
                }
            }
            break;
        case 65: {
                if(IsTutorialClear(65) == false && UserLevel >= NConstantsCS.ContentsLock.raidUserLevel) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(65, 2);
                    }
                    else if(Stage == NSceneStage.SceneStage_Raid) {
                        NTutorialManagerGui.PlayTutorial(65, 1);
                    }
                }
            }
            break;
        case 70: {
                if(IsTutorialClear(70) == false && UserLevel >= NConstantsCS.ContentsLock.roadTrialLevel) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(70, 2);
                    }
                    else if(Stage == NSceneStage.SceneStage_RoadTrial) {
                        NTutorialManagerGui.PlayTutorial(70, 1);
                    }
                }
            }
            break;
        case 75: {
                if(IsTutorialClear(75) == false && UserLevel >= NConstantsCS.ContentsLock.invadeUserLevel) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(75, 2);
                    }
                    else if(Stage == NSceneStage.SceneStage_Invade) {
                        NTutorialManagerGui.PlayTutorial(75, 1);
                    }
                }
            }
            break;
        case 80: {
                // Needs stage 141 cleared and the last played world difficulty saved as Hell.
                if(IsTutorialClear(80) == false && IsClearStage(141) && sm_Instance.LastLevelOfDifficulty == (int)NLevelOfDifficulty.Hell) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(80, 2);
                    }
                    else if(Stage == NSceneStage.SceneStage_Aventure) {
                        NTutorialManagerGui.PlayTutorial(80, 1);
                    }
                }
            }
            break;
        }
    }

    /// <summary>
    /// Once the forced chain is over, an optional tutorial started by ProcessTutorialCondition2
    /// ends the call. While IsForceTutorial is true, the &amp;&amp; short-circuits and the optional
    /// ones are not tried, so only the main chain runs.
    /// </summary>
    protected void ProcessForceTutorial2() {
        if(IsForceTutorial() == false && ProcessTutorialCondition2()) {
            return;
        }

        NSceneStage Stage = NSceneStage.SceneStage_None;
        if(NSession.sm_Session) {
            Stage = NSession.sm_Session.CurrentStage;
        }

        // Next index from the tutorial data, used by every case below.
        int nextTutoIndex = GetNextTutorialIndex();
        switch(nextTutoIndex) {
        case 1: {
                if(IsTutorialClear(nextTutoIndex) == false) {
                    if(Stage == NSceneStage.SceneStage_Game) {
                        if(NEnemyManager.sm_Instance != null && NEnemyManager.sm_Instance.m_WaveIndex == 0) {
                            NTutorialManagerGui.PlayTutorial(1, 1);
                        }
                    }
                    else if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(1, 2);
                    }
                }
            }
            break;
        case 10: {
                if(IsTutorialClear(nextTutoIndex) == false) {
                    if(Stage == NSceneStage.SceneStage_Game) {
                        if(NEnemyManager.sm_Instance != null && NEnemyManager.sm_Instance.m_WaveIndex == 1) {
                            NTutorialManagerGui.PlayTutorial(10, 1);
                        }
                    }
                    else if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(10, 2);
                    }
                }
            }
            break;
        case 15: {
                if(IsTutorialClear(nextTutoIndex) == false) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(15, 2);
                    }
                    else if(Stage == NSceneStage.SceneStage_Game) {
                        if(NEnemyManager.sm_Instance != null && NEnemyManager.sm_Instance.m_WaveIndex == 0) {
                            NTutorialManagerGui.PlayTutorial(15, 1);
                        }
                    }
                }
            }
            break;
        case 17: {
                if(IsTutorialClear(nextTutoIndex) == false) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(17, 2);
                    }
                    else if(Stage == NSceneStage.SceneStage_Game) {
                        if(NEnemyManager.sm_Instance != null && NEnemyManager.sm_Instance.m_WaveIndex == 1) {
                            NTutorialManagerGui.PlayTutorial(17, 1);
                        }
                    }
                }
            }
            break;
        // Before the stage a step depends on is cleared, the lobby plays a step of the previous
        // tutorial instead. Tutorial 20 falls back to 15 step 2, 25 to 20 step 2, 37 to 35 step 2,
        // 40 to 37 step 2, 43 to 40 step 2, and 45 to 43 step 4.
        case 20: {
                if(IsTutorialClear(nextTutoIndex) == false) {
                    if(IsClearStage(1)) {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            NTutorialManagerGui.PlayTutorial(20, 1);
                        }
                        else if(Stage == NSceneStage.SceneStage_Game) {
                            // In the game scene it waits until the game state is GameOverWait or
                            // later in enum order.
                            if(NGameManager.sm_GameManager != null && (int)NGameManager.sm_GameManager.m_GameState >= (int)NGameState.NGameState_GameOverWait) {
                                NTutorialManagerGui.PlayTutorial(20, 1);
                            }
                        }
                    }
                    else {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            NTutorialManagerGui.PlayTutorial(15, 2);
                        }
                    }
                }
            }
            break;
        case 25: {
                if(IsTutorialClear(nextTutoIndex) == false) {
                    if(IsClearStage(2)) {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            NTutorialManagerGui.PlayTutorial(25, 1);
                        }
                        else if(Stage == NSceneStage.SceneStage_Game) {
                            if(NGameManager.sm_GameManager != null && (int)NGameManager.sm_GameManager.m_GameState >= (int)NGameState.NGameState_GameOverWait) {
                                NTutorialManagerGui.PlayTutorial(25, 1);
                            }
                        }
                    }
                    else {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            NTutorialManagerGui.PlayTutorial(20, 2);
                        }
                    }
                }
            }
            break;
        case 35: {
                if(IsTutorialClear(nextTutoIndex) == false) {
                    if(Stage == NSceneStage.SceneStage_Game) {
                        NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
                        if(stageData != null && stageData.m_StageIndex == 3 &&
                            NEnemyManager.sm_Instance != null && NEnemyManager.sm_Instance.m_WaveIndex == 1) {
                            StartCoroutine(CheckTutorial6());
                        }
                    }
                    else if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(35, 2);
                    }
                }
            }
            break;
        case 37: {
                if(IsTutorialClear(nextTutoIndex) == false) {
                    if(IsClearStage(3)) {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            NTutorialManagerGui.PlayTutorial(37, 1);
                        }
                        else if(Stage == NSceneStage.SceneStage_Game) {
                            if(NGameManager.sm_GameManager != null && (int)NGameManager.sm_GameManager.m_GameState >= (int)NGameState.NGameState_GameOverWait) {
                                NTutorialManagerGui.PlayTutorial(37, 1);
                            }
                        }
                    }
                    else {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            NTutorialManagerGui.PlayTutorial(35, 2);
                        }
                    }
                }
            }
            break;
        case 40: {
                if(IsTutorialClear(nextTutoIndex) == false) {
                    if(IsClearStage(4)) {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            NTutorialManagerGui.PlayTutorial(40, 3);
                        }
                        else if(Stage == NSceneStage.SceneStage_Game) {
                            if(NGameManager.sm_GameManager != null && (int)NGameManager.sm_GameManager.m_GameState >= (int)NGameState.NGameState_GameOverWait) {
                                NTutorialManagerGui.PlayTutorial(40, 1);
                            }
                        }
                    }
                    else {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            NTutorialManagerGui.PlayTutorial(37, 2);
                        }
                    }
                }
            }
            break;
        case 43: {
                if(IsTutorialClear(nextTutoIndex) == false) {
                    if(IsClearStage(5)) {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            // The lobby step needs at least one card in the base troop's deck.
                            System.Collections.Generic.List<NCardInstance> listDeckCardList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(TroopType.Troop_Base);
                            if(listDeckCardList != null && listDeckCardList.Count > 0) {
                                NTutorialManagerGui.PlayTutorial(43, 2);
                            }
                        }
                        else if(Stage == NSceneStage.SceneStage_Game) {
                            if(NGameManager.sm_GameManager != null && (int)NGameManager.sm_GameManager.m_GameState >= (int)NGameState.NGameState_GameOverWait) {
                                NTutorialManagerGui.PlayTutorial(43, 3);
                            }
                        }
                        else if(Stage == NSceneStage.SceneStage_Aventure) {
                            NTutorialManagerGui.PlayTutorial(43, 1);
                        }
                    }
                    else {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            NTutorialManagerGui.PlayTutorial(40, 2);
                        }
                    }
                }
            }
            break;
        case 45: {
                if(IsTutorialClear(nextTutoIndex) == false) {
                    if(IsClearStage(6)) {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            NTutorialManagerGui.PlayTutorial(45, 1);
                        }
                    }
                    else {
                        if(Stage == NSceneStage.SceneStage_Lobby) {
                            NTutorialManagerGui.PlayTutorial(43, 4);
                        }
                    }
                }
            }
            break;
        case 50: {
                if(IsTutorialClear(nextTutoIndex) == false && UserLevel >= NConstantsCS.ContentsLock.infiTowerUserLevel) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(50, 2);
                    }
                    else if(Stage == NSceneStage.SceneStage_InfiniteSelect) {
                        NTutorialManagerGui.PlayTutorial(50, 1);
                    }
                }
            }
            break;
        case 55: {
                if(IsTutorialClear(nextTutoIndex) == false && UserLevel >= NConstantsCS.ContentsLock.pvpUserLevel) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(55, 2);
                    }
                    else if(Stage == NSceneStage.SceneStage_Challenge) {
                        NTutorialManagerGui.PlayTutorial(55, 1);
                    }
                }
            }
            break;
        case 60: {
                if(IsTutorialClear(nextTutoIndex) == false && UserLevel >= NConstantsCS.ContentsLock.dailyUserLevel) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(60, 2);
                    }
                    else if(Stage == NSceneStage.SceneStage_Daily) {
                        NTutorialManagerGui.PlayTutorial(60, 1);
                    }
                }
            }
            break;
        case 65: {
                if(IsTutorialClear(nextTutoIndex) == false && UserLevel >= NConstantsCS.ContentsLock.raidUserLevel) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(65, 2);
                    }
                    else if(Stage == NSceneStage.SceneStage_Raid) {
                        NTutorialManagerGui.PlayTutorial(65, 1);
                    }
                }
            }
            break;
        case 70: {
                if(IsTutorialClear(nextTutoIndex) == false && UserLevel >= NConstantsCS.ContentsLock.roadTrialLevel) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(70, 2);
                    }
                    else if(Stage == NSceneStage.SceneStage_RoadTrial) {
                        NTutorialManagerGui.PlayTutorial(70, 1);
                    }
                }
            }
            break;
        case 75: {
                if(IsTutorialClear(nextTutoIndex) == false && UserLevel >= NConstantsCS.ContentsLock.invadeUserLevel) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(75, 2);
                    }
                    else if(Stage == NSceneStage.SceneStage_Invade) {
                        NTutorialManagerGui.PlayTutorial(75, 1);
                    }
                }
            }
            break;
        case 80: {
                if(IsTutorialClear(nextTutoIndex) == false && IsClearStage(141) && sm_Instance.LastLevelOfDifficulty == (int)NLevelOfDifficulty.Hell) {
                    if(Stage == NSceneStage.SceneStage_Lobby) {
                        NTutorialManagerGui.PlayTutorial(80, 2);
                    }
                    else if(Stage == NSceneStage.SceneStage_Aventure) {
                        NTutorialManagerGui.PlayTutorial(80, 1);
                    }
                }
            }
            break;
        }
    }

    /// <summary>
    /// Starts at most one optional tutorial per call. bPlaying is set after each PlayTutorial call
    /// and blocks every later check. Here each tutorial is tied to a single scene, and the result
    /// tells ProcessForceTutorial2 whether one was started.
    /// </summary>
    protected bool ProcessTutorialCondition2() {
        NSceneStage Stage = NSceneStage.SceneStage_None;
        if(NSession.sm_Session) {
            Stage = NSession.sm_Session.CurrentStage;
        }
        bool bPlaying = false;
        // 드루이드 튜토리얼 
        if(IsTutorialClear(9000) == false && bPlaying == false && Stage == NSceneStage.SceneStage_ItemMake) {
            NTutorialManagerGui.PlayTutorial(9000, 1);
            bPlaying = true;
        }

        // 고블린 상인 튜토리얼
        if(IsTutorialClear(9005) == false && bPlaying == false && Stage == NSceneStage.SceneStage_SkillEnhance) {
            NTutorialManagerGui.PlayTutorial(9005, 1);
            bPlaying = true;
        }

        // 마왕의 수정
        if(IsTutorialClear(9010) == false && bPlaying == false && Stage == NSceneStage.SceneStage_DevilCrystal) {
            // The devil crystal step also needs such an item in the inventory.
            if(NItemInven.sm_Instance != null && NItemInven.sm_Instance.FindItemInstByType(NItemType.DevilCrystal) != null) {
                NTutorialManagerGui.PlayTutorial(9010, 1);
                bPlaying = true;
            }
        }

        // 몬스터 변환, 괴이(크리쳐) 스킬
        if(IsTutorialClear(9020) == false && bPlaying == false && Stage == NSceneStage.SceneStage_Game && NStageInstance.sm_Instance != null) {
            NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
            if(NEnemyManager.sm_Instance != null && NEnemyManager.sm_Instance.m_WaveIndex == 1 &&
               stageData != null && stageData.m_StageIndex == 30  && IsClearStage(stageData) == false) {
                NTutorialManagerGui.PlayTutorial(9020, 1);
                bPlaying = true;
            }
        }

        // 아이템 사용
        if(IsTutorialClear(9025) == false && bPlaying == false && Stage == NSceneStage.SceneStage_Game && NStageInstance.sm_Instance != null) {
            NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
            if(stageData != null && stageData.m_StageIndex == 40  && IsClearStage(stageData) == false) {
                NTutorialManagerGui.PlayTutorial(9025, 1);
                bPlaying = true;
            }
        }

        // Dps Pwr
        if(IsTutorialClear( 9030 ) == false && bPlaying == false && Stage == NSceneStage.SceneStage_Game && NStageInstance.sm_Instance != null) {
            NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
            if(stageData != null && stageData.m_StageIndex == 41 && IsClearStage(stageData) == false) {
                NTutorialManagerGui.PlayTutorial(9030, 1);
                bPlaying = true;
            }
        }

        // 패키지 상점 튜토리얼
        if(IsTutorialClear(9035) == false && bPlaying == false && Stage == NSceneStage.SceneStage_ShopPackage) {
            NTutorialManagerGui.PlayTutorial(9035, 1);
            bPlaying = true;
        }

        return bPlaying;
    }

    /// <summary>
    /// Virtual entry point; here it runs only ProcessForceTutorial2.
    /// </summary>
    public virtual void ProcessTutorial() {
        ProcessForceTutorial2();
    }

    /// <summary>
    /// Returns tutorial paths by the last cleared main index. Index 0 at stage 90001 gives
    /// tutorials 1 and 10, index 1 at stage 90001 gives tutorial 10, and index 6 at stage 4 gives
    /// tutorial 35. Every other case returns null. These cases read NStageInstance.sm_Instance
    /// without a null check.
    /// </summary>
    public string[] GetTutorialPathList() {
        NSceneStage Stage = NSceneStage.SceneStage_None;
        if(NSession.sm_Session) {
            Stage = NSession.sm_Session.CurrentStage;
        }
        switch(GetLastTutorialIndex()) {
        case 0: {
                NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
                if(stageData != null && stageData.m_StageIndex == 90001) {
                    string[] pathes = new string[2];
                    pathes[0] = NTutorialManagerGui.GetTutorialPath(1, 0);
                    pathes[1] = NTutorialManagerGui.GetTutorialPath(10, 0);
                    return pathes;
                }
            }
            break;
        case 1: {
                NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
                if(stageData != null && stageData.m_StageIndex == 90001) {
                    string[] pathes = new string[1];
                    pathes[0] = NTutorialManagerGui.GetTutorialPath(10, 0);
                    return pathes;
                }
            }
            break;
        case 6: {
                NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
                if(stageData != null) {
                    if(stageData.m_StageIndex == 4) {
                        string[] pathes = new string[1];
                        pathes[0] = NTutorialManagerGui.GetTutorialPath(35, 0);
                        return pathes;
                    }
                }
            }
            break;
        }

        return null;
    }

    /// <summary>
    /// Watches the two players found by card group during the battle. It plays tutorial 35 step 1
    /// when either player's HP drops below half its max, either player is missing, or 10 seconds of
    /// scaled time pass. It stops without playing if the game state leaves BattleBegin. Example:
    /// max 1000 and HP 480 → 0.48 &lt; 0.5 → plays. With no own player, totalHp stays 0 and the
    /// loop never runs.
    /// </summary>
    protected System.Collections.IEnumerator CheckTutorial6() {
        float totalHp = 0;
        float eTotalHp = 0;
        bool pSkill = false;
        int baseCardGroup = 1;
        int tarCardGroup = 1031;
        int skill = 354;
        float procTime = 0;
        NPlayer myPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(baseCardGroup);
        NPlayer ePlayer = NEnemyManager.sm_Instance.FindPlayerByCardGroup(tarCardGroup);
        if(myPlayer != null) {
            totalHp = (myPlayer.m_Ability.GetTotalLifeMax(null));
        }
        if(ePlayer != null) {
            eTotalHp = (ePlayer.m_Ability.GetTotalLifeMax(null));
        }
        while(totalHp > 0) {
            if(NGameManager.sm_GameManager != null) {
                if(NGameManager.sm_GameManager.GetGameState() != NGameState.NGameState_BattleBegin) {
                    break;
                }
            }
            if(pSkill == true) {
                if(ePlayer != null) {
                    if(ePlayer.m_Ai.IsSkillSync() == false) {
                        pSkill = false;
                        NSkillData skillData = NDataManager.sm_Instance.FindSkillData(skill);
                        if(skillData != null) {
                            ePlayer.m_Ai.SetAiState_Skill(skillData, null, false, ePlayer.transform.position, ePlayer.transform.rotation);
                        }
                    }
                }
            }

            float curTotalHp = 0.0f;
            if(myPlayer != null) {
                curTotalHp = (myPlayer.m_Ability.Hp);
            }
            float curETotalHp = 0.0f;
            if(ePlayer != null) {
                curETotalHp = (ePlayer.m_Ability.Hp);
            }
            procTime += UnityEngine.Time.deltaTime;
            if((curTotalHp / totalHp < 0.5f) || (curETotalHp / eTotalHp < 0.5f) || myPlayer == null || ePlayer == null || procTime >= 10.0f) {
                NTutorialManagerGui.PlayTutorial(35, 1);
                break;
            }
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        yield return null;
    }

    /// <summary>
    /// Checks each reward that goes to gold, ruby, honor, scales, seal or trophy, using its minimum
    /// count. The first full one returns false with the name from CheckItemData. CheckItemData has
    /// no case for DragonScales or Seal, so those always pass. Null reward data returns true.
    /// </summary>
    public bool CheckWealthType(NRewardData rewardData, NGameMode gameMode, out string message) {
        string szMessage = string.Empty;
        message = string.Empty;
        if(rewardData != null) {
            WealthType NewWealthType = WealthType.None;
            NItemData NewItemData = null;
            int ResultCount = 1;

            NRewardData.NRewardBase ForReward = null;
            for(int i = 0;i < rewardData.m_Rewards.Count;i++) {
                ForReward = rewardData.m_Rewards[i];
                if(ForReward != null) {
                    bool bCheck = false;
                    switch(ForReward.Reposit) {
                    case NRewardReposit.GoldInven: {
                            bCheck = true;
                            NewWealthType = WealthType.Gold;
                        }
                        break;
                    case NRewardReposit.RubyInven: {
                            bCheck = true;
                            NewWealthType = WealthType.Ruby;
                        }
                        break;
                    case NRewardReposit.HonorInven: {
                            bCheck = true;
                            NewWealthType = WealthType.Honor;
                        }
                        break;
                    case NRewardReposit.ScalesInven: {
                            bCheck = true;
                            NewWealthType = WealthType.DragonScales;
                        }
                        break;
                    case NRewardReposit.SealInven: {
                            bCheck = true;
                            NewWealthType = WealthType.Seal;
                        }
                        break;
                    case NRewardReposit.TrophyInven: {
                            bCheck = true;
                            NewWealthType = WealthType.Trophy;
                        }
                        break;
                    case NRewardReposit.GoodsInven: {
                        }
                        break;
                    }

                    if(bCheck == true) {
                        NewItemData = NConstants.GetWealthData(ForReward.Reposit);
                        ResultCount = ForReward.GetCount(NRewardData.NRewardBase.CountType.Min);
                        szMessage = CheckItemData(NewWealthType, gameMode, ResultCount);
                        if(szMessage.Length > 0) {
                            message = szMessage;
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Builds a comma-joined list of full wealth names. In Challenge mode each type is tested with
    /// the PvP win honor added; other modes add nothing. Example: gold and honor full → "&lt;gold
    /// name&gt;, &lt;honor name&gt;" and false. A null or empty list returns true.
    /// </summary>
    public bool CheckWealthType(System.Collections.Generic.List<WealthType> wealthTypeList, NGameMode gameMode, out string message) {
        message = string.Empty;
        if(wealthTypeList == null) {
            return true;
        }

        string szMessage = string.Empty;
        int nMessageCount = 0;      // 메세지 카운트;
        for(int i = 0;i < wealthTypeList.Count;i++) {
            string szCurMessage = string.Empty;
            switch(gameMode) {
            case NGameMode.Challenge: {
                    szCurMessage = CheckItemData(wealthTypeList[i], gameMode, NConstantsCS.Pvp.WIN_HONOR);
                }
                break;
            default: {
                    szCurMessage = CheckItemData(wealthTypeList[i], gameMode, 0);
                }
                break;
            }
            if(szCurMessage.Length > 0) {
                if(nMessageCount == 0) {
                    szMessage = szCurMessage;
                }
                else {
                    if(szMessage.Length > 0) {
                        szMessage = string.Format("{0}, {1}", szMessage, szCurMessage);
                    }
                }
                nMessageCount++;
            }
        }
        message = szMessage;
        if(szMessage.Length > 0) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A wealth counts as full when the current amount plus the added amount reaches the item cap,
    /// so exactly at the cap is full. Example: cap 999, held 999, add 0 → full. Only Gold, Ruby,
    /// Honor and Trophy are checked; any other type returns an empty string.
    /// </summary>
    public string CheckItemData(WealthType wealthType, NGameMode gameMode = NGameMode.None, int addItemCount = 0) {
        // 해당 재화가 꽉 찼는지 체크한다.
        NItemData NewItemData = null;
        string szMessage = string.Empty;
        
        if(NDataManager.sm_Instance) {
            switch(wealthType) {
            case WealthType.Gold:
                NewItemData = NDataManager.sm_Instance.FindItemDataByType(NItemType.Gold);
                if(Gold + addItemCount >= NewItemData.m_ItemCountMax) {
                    szMessage = NUtil.Localize("Item_NS_Gold");
                }
                break;
            case WealthType.Ruby:
                NewItemData = NDataManager.sm_Instance.FindItemDataByType(NItemType.Ruby);
                if(Ruby + addItemCount >= NewItemData.m_ItemCountMax) {
                    szMessage = NUtil.Localize("Item_NS_Ruby");
                }
                break;
            case WealthType.Honor:
                NewItemData = NDataManager.sm_Instance.FindItemDataByType(NItemType.Honor);
                if(Honor + addItemCount >= NewItemData.m_ItemCountMax) {
                    szMessage = NUtil.Localize("Item_NS_Honor");
                }
                break;
            case WealthType.Trophy:
                NewItemData = NDataManager.sm_Instance.FindItemDataByType(NItemType.Trophy);
                if(Trophy + addItemCount >= NewItemData.m_ItemCountMax) {
                    szMessage = NUtil.Localize("Item_NS_Trophy");
                }
                break;
            }
        }
        return szMessage;
    }

    /// <summary>
    /// Highest cleared tutorial index below 9000; the 9000 range is handled by the condition
    /// methods. Example: records 1 cleared, 10 cleared, 15 not cleared, 9005 cleared → 10.
    /// </summary>
    public int GetLastTutorialIndex() {
        int lastTuto = 0;
        if(m_Tutolist != null) {
            int tutoClearCondition = 4;
            for(int i = 0;i < m_Tutolist.Count;i++) {
                NetTutorialInfo info = m_Tutolist[i];
                if(info == null) { continue; }
                int state = (int)info.TutorialState;
                if(info.TutorialIndex < 9000 && 
                    lastTuto < info.TutorialIndex && (state & tutoClearCondition) != 0) {
                    lastTuto = (int)info.TutorialIndex;
                }
            }
        }
        return lastTuto;
    }

    /// <summary>
    /// Takes the first entry, in the map's enumeration order, whose index is above the last cleared
    /// one. If there is none, it returns the last cleared index itself. Needs
    /// NDataManager.sm_Instance.
    /// </summary>
    public int GetNextTutorialIndex() {
        int lastTutoIndex = GetLastTutorialIndex();
        foreach(var item in NDataManager.sm_Instance.DATA_TUTODATA_MAP) {
            if(item.Value.m_TutoIndex > lastTutoIndex) {
                lastTutoIndex = item.Value.m_TutoIndex;
                break;
            }
        }

        return lastTutoIndex;
    }

    /// <summary>
    /// Get-or-create. A missing record is added with only its index set, so IsTutorialClear reports
    /// it as not cleared until its state is filled in.
    /// </summary>
    public NetTutorialInfo GetTutorialInfo(int tutorialIndex) {
        if(m_Tutolist == null) {
            m_Tutolist = new System.Collections.Generic.List<NetTutorialInfo>();
        }

        NetTutorialInfo findResult = null;
        for(int i = 0;i < m_Tutolist.Count;i++) {
            if(m_Tutolist[i].TutorialIndex == tutorialIndex) {
                findResult = m_Tutolist[i];
                break;
            }
        }
        if(findResult == null) {
            findResult = new NetTutorialInfo();
            findResult.TutorialIndex = (uint)tutorialIndex;
            m_Tutolist.Add(findResult);
        }

        return findResult;
    }

    /// <summary>
    /// On first use, loads every type from LastPlayDifficulty to LastPlayStage from PlayerPrefs,
    /// defaulting to 0. If SetWorldSaveData ran first, the list already exists and nothing is
    /// loaded, so types not yet set read 0.
    /// </summary>
    public int GetWorldSaveData(NSaveData saveData) {
        int returnValue = 0;
        if (m_WorldSaveDataList == null) {
            m_WorldSaveDataList = new System.Collections.Generic.List<NetSaveData>();
            for (int i = (int)NSaveData.LastPlayDifficulty; i <= (int)NSaveData.LastPlayStage; i++) {
                NSaveData type = (NSaveData)i;
                NetSaveData netSaveData = new NetSaveData();
                netSaveData.type = type;
                netSaveData.data = (byte)UnityEngine.PlayerPrefs.GetInt("Adv" + type.ToString(), 0);
                m_WorldSaveDataList.Add(netSaveData);
            }
        }
        if (m_WorldSaveDataList != null) {
            for (int i = 0; i < m_WorldSaveDataList.Count; i++) {
                if (m_WorldSaveDataList[i] != null && m_WorldSaveDataList[i].type == saveData) {
                    returnValue = m_WorldSaveDataList[i].data;
                    break;
                }
            }
        }
        return returnValue;
    }
    
    /// <summary>
    /// Values are stored as bytes, so 300 becomes 44 and only 0 to 255 are kept intact. The dirty
    /// flag rises only when the stored byte changes or a new entry is added.
    /// </summary>
    public void SetWorldSaveData(NSaveData saveData, int val) {
        if (m_WorldSaveDataList == null) {
            m_WorldSaveDataList = new System.Collections.Generic.List<NetSaveData>();
        }
        bool IsFind = false;
        for (int i = 0; i < m_WorldSaveDataList.Count; i++) {
            if (m_WorldSaveDataList[i] != null && m_WorldSaveDataList[i].type == saveData) {
                if(m_WorldSaveDataList[i].data != (byte)val) {
                    m_WorldSaveDirty = true;
                }
                m_WorldSaveDataList[i].data = (byte)val;
                IsFind = true;
                break;
            }
        }
        if (IsFind == false) {
            NetSaveData netSaveData = new NetSaveData();
            netSaveData.type = saveData;
            netSaveData.data = (byte)val;
            m_WorldSaveDataList.Add(netSaveData);
            m_WorldSaveDirty = true;
        }
    }
    
    /// <summary>
    /// Story counterpart of GetWorldSaveData, using PlayerPrefs keys prefixed "Story"; the same
    /// load-once rule applies.
    /// </summary>
    public int GetStorySaveData(NSaveData saveData) {
        int returnValue = 0;
        if (m_StorySaveDataList == null) {
            m_StorySaveDataList = new System.Collections.Generic.List<NetSaveData>();
            for (int i = (int)NSaveData.LastPlayDifficulty; i <= (int)NSaveData.LastPlayStage; i++) {
                NSaveData type = (NSaveData)i;
                NetSaveData netSaveData = new NetSaveData();
                netSaveData.type = type;
                netSaveData.data = (byte)UnityEngine.PlayerPrefs.GetInt("Story" + type.ToString(), 0);
                m_StorySaveDataList.Add(netSaveData);
            }
        }
        if (m_StorySaveDataList != null) {
            for (int i = 0; i < m_StorySaveDataList.Count; i++) {
                if (m_StorySaveDataList[i] != null && m_StorySaveDataList[i].type == saveData) {
                    returnValue = m_StorySaveDataList[i].data;
                    break;
                }
            }
        }
        return returnValue;
    }
    
    /// <summary>
    /// Same byte and dirty-flag rules as SetWorldSaveData, applied to the story list.
    /// </summary>
    public void SetStorySaveData(NSaveData saveData, int val) {
        if (m_StorySaveDataList == null) {
            m_StorySaveDataList = new System.Collections.Generic.List<NetSaveData>();
        }
        bool IsFind = false;
        for (int i = 0; i < m_StorySaveDataList.Count; i++) {
            if (m_StorySaveDataList[i] != null && m_StorySaveDataList[i].type == saveData) {
                if(m_StorySaveDataList[i].data != (byte)val) {
                    m_StorySaveDirty = true;
                }
                m_StorySaveDataList[i].data = (byte)val;
                IsFind = true;
                break;
            }
        }
        if (IsFind == false) {
            NetSaveData netSaveData = new NetSaveData();
            netSaveData.type = saveData;
            netSaveData.data = (byte)val;
            m_StorySaveDataList.Add(netSaveData);
            m_StorySaveDirty = true;
        }
    }
    /// <summary>
    /// Writes every entry, not just the changed ones, to PlayerPrefs under "Adv" keys, and only
    /// when the list is dirty; the flag is cleared first.
    /// </summary>
    public void SendWorldSaveData() {
        if (m_WorldSaveDataList != null && m_WorldSaveDirty == true) {
            m_WorldSaveDirty = false;
            for (int i = 0; i < m_WorldSaveDataList.Count; i++) {
                NetSaveData netD = m_WorldSaveDataList[i];
                if(netD == null) {continue;}
                UnityEngine.PlayerPrefs.SetInt("Adv" + netD.type.ToString(), netD.data); 
            }
        }
    }
    
    /// <summary>
    /// Story counterpart of SendWorldSaveData, writing the "Story" keys.
    /// </summary>
    public void SendStorySaveData() {
        if (m_StorySaveDataList != null && m_StorySaveDirty == true) {
            m_StorySaveDirty = false;
            for (int i = 0; i < m_StorySaveDataList.Count; i++) {
                NetSaveData netD = m_StorySaveDataList[i];
                if(netD == null) { continue; }
                UnityEngine.PlayerPrefs.SetInt("Story" + netD.type.ToString(), netD.data);
            }
        }
    }

    /// <summary>
    /// These four properties and the Story ones below map onto the save-data entries. Reads may
    /// load PlayerPrefs, and writes mark the lists dirty until the matching Send call.
    /// </summary>
    public int LastLevelOfDifficulty {
        get {
            return GetWorldSaveData(NSaveData.LastPlayDifficulty);
        }
        set {
            SetWorldSaveData(NSaveData.LastPlayDifficulty, value);
        }
    }

    public int LastAdvWorld {
        get {
            return GetWorldSaveData(NSaveData.LastPlayWorld);
        }
        set {
            SetWorldSaveData(NSaveData.LastPlayWorld, value);
        }
    }

    public int LastChapter {
        get {
            return GetWorldSaveData(NSaveData.LastPlayChapter);
        }
        set {
            SetWorldSaveData(NSaveData.LastPlayChapter, value);
        }
    }

    public int LastAdvStage {
        get {
            return GetWorldSaveData(NSaveData.LastPlayStage);
        }
        set {
            SetWorldSaveData(NSaveData.LastPlayStage, value);
        }
    }

    public int LastStoryLevelOfDifficulty {
        get {
            return GetStorySaveData(NSaveData.LastPlayDifficulty);
        }
        set {
            SetStorySaveData(NSaveData.LastPlayDifficulty, value);
        }
    }

    public int LastStoryWorld {
        get {
            return GetStorySaveData(NSaveData.LastPlayWorld);
        }
        set {
            SetStorySaveData(NSaveData.LastPlayWorld, value);
        }
    }

    public int LastStoryChapter {
        get {
            return GetStorySaveData(NSaveData.LastPlayChapter);
        }
        set {
            SetStorySaveData(NSaveData.LastPlayChapter, value);
        }
    }

    public int LastStoryStage {
        get {
            return GetStorySaveData(NSaveData.LastPlayStage);
        }
        set {
            SetStorySaveData(NSaveData.LastPlayStage, value);
        }
    }

    /// <summary>
    /// Compares the account level with the skill's level requirement at argument 0. An unknown
    /// skill or no data manager gives false.
    /// </summary>
    public bool IsActivePossibleASkill(int index) {
        NAccountSkillData accountSkillData = null;
        if (NDataManager.sm_Instance != null) {
            accountSkillData = NDataManager.sm_Instance.FindAccountSkillData(index);
        }
        if (accountSkillData != null) {
            // 보유 스킬 ( 지휘소 )
            return (UserLevel >= accountSkillData.RequestLevel(0));
        }
        return false;
    }

    /// <summary>
    /// Starts the existed-card fetch when the list is dirty or bForce is set, clearing the dirty
    /// flag first. The flag is cleared even without a session, after which UpdateExistedCard starts
    /// accepting cards. It returns false in every case.
    /// </summary>
    public bool RequestExistedCardList(bool bForce = false) {
        if(m_Dirty_ExistedCard || bForce) {
            m_Dirty_ExistedCard = false;
            if(NSession.sm_Session != null) {
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ExistedCardList());
            }
        }
        return false;
    }
    
    /// <summary>
    /// Adds a library entry for the card's index when it is missing and marks it max level once the
    /// card reaches MaxCardLevel. That mark is never cleared here, so a lower-level copy seen later
    /// does not undo it.
    /// </summary>
    public void UpdateExistedCard(NCardInstance card) {
        if (m_Dirty_ExistedCard == true) {
            return;
        }
        if (card == null) { return; }
        if (m_ExistedCardData == null) { m_ExistedCardData = new System.Collections.Generic.Dictionary<uint, NCardLIbraryInfo>(); }
        NCardLIbraryInfo existLibraryInfo = null;
        bool find_result = m_ExistedCardData.TryGetValue(card.m_CardIndex, out existLibraryInfo);
        if(find_result == false) {
            existLibraryInfo = new NCardLIbraryInfo();
            existLibraryInfo.card_index = card.m_CardIndex;
            m_ExistedCardData.Add(existLibraryInfo.card_index, existLibraryInfo);
        }
        if (existLibraryInfo.is_max_level == true) {
            return;
        }
        existLibraryInfo.is_max_level = (card.Level >= NConstantsCS.Restriction.MaxCardLevel);
    }
        
    /// <summary>
    /// Server time of the last attendance update request. MinValue means none yet, which disables
    /// the throttle in Check_UpdateAttendence.
    /// </summary>
    private System.DateTime m_AttendenceUpdateTime = System.DateTime.MinValue;
    
    /// <summary>
    /// Linear search for the first check record whose index and day both match; returns null if
    /// none does.
    /// </summary>
    public NetAttendenceCheckInfo FindAttendenceCheckInfo(uint attendenceIndex, byte day) {
        foreach (var item in m_AttendenceCheckList) {
            if (item.AttendenceIndex == attendenceIndex && item.Day == day) {
                return item;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Replaces every wrapper, so a null or empty list leaves none. Each wrapper sets its check
    /// time from its own TodayRewarded state.
    /// </summary>
    public void BuildAttendenceInstance(System.Collections.Generic.List<NetAttendenceInfo> recv) {
        m_AttendenceInstance.Clear();
        if (recv == null || recv.Count <= 0) { return; }
        for (int i = 0; i < recv.Count; ++i) {
            if (recv[i] == null) { continue; }
            AddAttendenceInst(recv[i]);
        }
    }
    
    private void AddAttendenceInst(NetAttendenceInfo info) {
        if (info == null) { return; }
        AttendenceInstance attendanceInst = new AttendenceInstance(info);
        m_AttendenceInstance.Add(attendanceInst);
    }
    
    /// <summary>
    /// Wrappers whose net record is null are skipped, and the first match wins.
    /// </summary>
    public AttendenceInstance FindAttendenceByIndex(uint index) {
        return m_AttendenceInstance.Find(delegate (AttendenceInstance s) {
            return s.net != null && s.net.AttendenceIndex == index;
        });
    }

    public NetAttendenceInfo FindAttendenceInfo(uint attendenceIndex) {
        AttendenceInstance attendanceInst = FindAttendenceByIndex(attendenceIndex); 
        return (attendanceInst != null) ? attendanceInst.net : null;
    }

    /// <summary>
    /// Removes the first wrapper with that index, if there is one.
    /// </summary>
    public void RemoveAttendence(uint index) {
        AttendenceInstance inst = FindAttendenceByIndex(index);
        if (inst != null && m_AttendenceInstance.Contains(inst))
        {
            m_AttendenceInstance.Remove(inst);
        }
    }
    
    /// <summary>
    /// Requests an attendance refresh only for the Default-type attendance, and only after today's
    /// reward was taken and NeedAttendenceCheck agrees. Requests are throttled: nothing is sent
    /// within SERVER_SYNC_WAIT_TIME seconds of the previous request.
    /// </summary>
    public void Check_UpdateAttendence() {
        AttendenceInstance attendance = FindAttendence(NAttendanceData.NAttendanceType.Default);
        if (attendance == null || attendance.net == null) { return; }
        if (attendance.net.TodayRewarded == false) { return; }
        bool result = attendance.NeedAttendenceCheck();
        if (result == false) {
            return;
        }
        System.DateTime serverTimeNow = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
        if (m_AttendenceUpdateTime > System.DateTime.MinValue) {
            if ((serverTimeNow - m_AttendenceUpdateTime).TotalSeconds <= NConstants.SERVER_SYNC_WAIT_TIME) {
                result = false;
            }
        }
        if (result == true && NSession.sm_Session != null) {
            m_AttendenceUpdateTime = serverTimeNow;
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_AttendenceUpdate());
        }
    }
    
    public void Recv_UpdateAttendence(System.Collections.Generic.List<NetAttendenceInfo> infos) {
        BuildAttendenceInstance(infos);
    }
    
    /// <summary>
    /// Returns the first wrapper whose attendance data type matches. Wrappers without a net record
    /// or without data are skipped.
    /// </summary>
    public AttendenceInstance FindAttendence(NAttendanceData.NAttendanceType attendanceType) {
        for(int i = 0;i < m_AttendenceInstance.Count;i++) {
            if(m_AttendenceInstance[i] == null || m_AttendenceInstance[i].net == null) {
                continue;
            }
            NAttendanceData data = null;
            if(NDataManager.sm_Instance != null) {
                data = NDataManager.sm_Instance.FindAttendanceDataMap(m_AttendenceInstance[i].net.AttendenceIndex);
            }
            if(data == null) {
                continue;
            }
            if(data.m_AttendanceType == attendanceType) {
                return m_AttendenceInstance[i];
            }
        }
        return null;
    }
    
    /// <summary>
    /// Updates the existing wrapper's fields in place. check_time is not recalculated, so
    /// NeedAttendenceCheck keeps comparing against the time set when the wrapper was created.
    /// </summary>
    public void SetAttendenceInfo(NetAttendenceInfo info) {
        if (info == null) { return; }
        AttendenceInstance inst = FindAttendenceByIndex(info.AttendenceIndex);
        if (inst == null)
        {
            AddAttendenceInst(info);
        }
        else
        {
            inst.net.AttendenceIndex = info.AttendenceIndex;
            inst.net.Attendence = info.Attendence;
            inst.net.Day = info.Day;
            inst.net.TodayRewarded = info.TodayRewarded;
        }
    }

    /// <summary>
    /// Runs the first-account step once, guarded by a config flag, after the Adventure depth
    /// reaches 3. The flag is set even when no session exists.
    /// </summary>
    public void Account1stDone( NAccount1st account1st ) {
        if( NConfigManager.Account1stDone == false && GetStageDepth( NStageDepth.Adventure ) >= 3 ) {
            NConfigManager.Account1stDone = true;
            if( NSession.sm_Session != null ) {
                NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_Account1st( account1st ) );
            }
        }
    }

    /// <summary>
    /// User types below Streamer are checked against the platform policy; Streamer and above, or a
    /// missing instance, are never locked. A lock shows the update notice and returns true.
    /// </summary>
    public static bool IsLockContent(NPolicyLockContent content) {
        bool IsLock = false;
        if(sm_Instance != null) {
            if(sm_Instance.m_UserType < UserType.Streamer) {
                if(NDataManager.sm_Instance != null && NDataManager.sm_Instance.PolicyData != null) {
                    IsLock = NDataManager.sm_Instance.PolicyData.IsLock(content, UnityEngine.Application.platform);
                }
            }
        }
        if(IsLock == true) {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Plase_To_Update"));
        }
        return IsLock;
    }

    /// <summary>
    /// 1900-01-01 is treated as unset. Any other date, or a null BaseInfo, counts as set.
    /// </summary>
    public bool IsSetBirthday() {
        if(BaseInfo != null) {
            System.DateTime zeroBirthday = new System.DateTime(1900, 1, 1);
            if(BaseInfo.birthday.Year == zeroBirthday.Year && BaseInfo.birthday.Month == zeroBirthday.Month && BaseInfo.birthday.Day == zeroBirthday.Day) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Matches month and day against the local clock, not server time, so a 29 February birthday
    /// matches only in leap years.
    /// </summary>
    public bool IsBirthday() {
        if(BaseInfo != null) {
            System.DateTime curtime = System.DateTime.Now;
            if(BaseInfo.birthday.Month == curtime.Month && BaseInfo.birthday.Day == curtime.Day) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Singleton set in Awake and cleared in OnDestroy. The static helpers above return early or a
    /// default value when it is null.
    /// </summary>
    public static NUserInstance sm_Instance = null;

    /// <summary>
    /// Wraps one attendance record together with check_time, the time at which today's reward was
    /// seen as taken.
    /// </summary>
    public class AttendenceInstance
    {
        public NetAttendenceInfo net;
        public System.DateTime check_time;
        public bool test_send;
        public AttendenceInstance(NetAttendenceInfo info)
        {
            net = info;
            CheckNow();
        }

        /// <summary>
        /// check_time stays MinValue unless the record says today's reward was taken; otherwise it
        /// takes server time, or the local clock without a session.
        /// </summary>
        public void CheckNow()
        {
            check_time = System.DateTime.MinValue;
            if (net != null && net.TodayRewarded == true)
            {
                check_time = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
            }
        }
        
        /// <summary>
        /// When today's reward was taken, a check is due once the day of month differs from
        /// check_time's and the clock's seconds field exceeds SERVER_SYNC_WAIT_TIME. Example with
        /// wait W: check_time on the 14th and now the 15th at 00:00:S → due only if S &gt; W. The
        /// seconds field runs 0 to 59 within each minute. When the reward was not taken, a check is
        /// due while Day is within the step count.
        /// </summary>
        public bool NeedAttendenceCheck()
        {
            if (net == null) { return false; }
            if (net.TodayRewarded == true)
            {
                System.DateTime serverTimeNow = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
                bool result = (check_time.Day == serverTimeNow.Day) == false;
                if (result == true)
                {
                    result = (serverTimeNow.Second > NConstants.SERVER_SYNC_WAIT_TIME);
                }
                return result;
                
            }
            NAttendanceData data = null;
            if (NDataManager.sm_Instance != null)
            {
                data = NDataManager.sm_Instance.FindAttendanceDataMap(net.AttendenceIndex);
            }
            if (data == null || data.m_Step == null) { return false; }
            return net.Day <= data.m_Step.Count;
        }
    }
}
