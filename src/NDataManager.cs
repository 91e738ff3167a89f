/*
 * Holds the game's static data tables for one Unity component. For each data kind it keeps a list
 * of source file paths, a loaded flag and the dictionary or list that parsed records go into.
 * Awake publishes the component through the static sm_Instance so other code can reach it without
 * a scene lookup. Most public accessors load their table on first read: they check the kind's
 * flag, call the matching Load method when the flag is false, and then return the shared
 * collection itself. A few accessors skip that check and return whatever the collection holds at
 * the time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security;
using UnityEngine;

/** 게임 데이터 매니저 */
public partial class NDataManager : MonoBehaviour
{
    /// <summary>
    /// The three XML list paths are public, so Unity serializes them. A value saved on the
    /// component in the Inspector replaces these initializers when the scene or prefab loads, so
    /// editing a literal here does not change objects that already have a saved value.
    /// </summary>
    public string m_XmlLoadingPath = "bundle/xml/xmlLoadingList.xml";
    public string m_XmlCheckLoadingPath = "bundle/xml/xmlCheckLoadingList.xml";
    public string m_XmlMd5CheckLoadingPath = "bundle/xml/md5CheckLoadingList.xml";

    /// <summary>
    /// Each data kind has a path list here, a load flag in the protected block below and a target
    /// collection further down. The names do not always line up. For example, m_xmlPostSendePaths
    /// pairs with m_PostSenderDataLoad and m_PostSenderData, so search by the kind's name rather
    /// than by exact prefixes when tracing one kind.
    /// </summary>
    private List<string> m_CostumeDataPaths = new List<string>();
    private List<string> m_SuccessorDataPaths = new List<string>();
    private List<string> m_ItemDataPaths = new List<string>();
    private List<string> m_ItemSetDataPaths = new List<string>();
    private List<string> m_CardDataPaths = new List<string>();
    private List<string> m_CardHotDataPaths = new List<string>();
    private List<string> m_CardEmotionPaths = new List<string>();
    private List<string> m_SkillDataPaths = new List<string>();
    private List<string> m_TroopDataPaths = new List<string>();
    private List<string> m_TroopEquipSetPaths = new List<string>();
    private List<string> m_TroopDevilSetPaths = new List<string>();
    private List<string> m_StageDataPaths = new List<string>();
    private List<string> m_BuffDataPaths = new List<string>();
    private List<string> m_ProductDataPaths = new List<string>();
    private List<string> m_CRMProductDataPaths = new List<string>();
    private List<string> m_InAppDataPaths = new List<string>();
    private List<string> m_ChanceTablePaths = new List<string>();
    private List<string> m_ChanceTableDataPaths = new List<string>();
    private List<string> m_CardFactorDataPaths = new List<string>();
    private List<string> m_ItemCombineDataPaths = new List<string>();
    private List<string> m_CutSceneDataPaths = new List<string>();
    private List<string> m_ProjectileDataPaths = new List<string>();
    private List<string> m_ExplosionDataPaths = new List<string>();
    private List<string> m_BuffTypeDataPaths = new List<string>();
    private List<string> m_ItemRecommandDataPaths = new List<string>();
    private List<string> m_AbilityDataPaths = new List<string>();
    private List<string> m_AchievementDataPaths = new List<string>();
    private List<string> m_AchievementDetailDataPaths = new List<string>();
    private List<string> m_AttendanceDataPaths = new List<string>();
    private List<string> m_StringDataPaths = new List<string>();
    private List<string> m_SlangDataPaths = new List<string>();
    private List<string> m_ChapterDataPaths = new List<string>();
    private List<string> m_WorldDataPaths = new List<string>();
    private List<string> m_OnHitDataPaths = new List<string>();
    private List<string> m_QuestDataPaths = new List<string>();
    private List<string> m_StoryDataPaths = new List<string>();
    private List<string> m_TrapDataPaths = new List<string>();
    private List<string> m_TowerDataPaths = new List<string>();
    private List<string> m_TutoDataPaths = new List<string>();
    private List<string> m_RewardDataPaths = new List<string>();
    private List<string> m_RewardPvpDataPaths = new List<string>();
    private List<string> m_PvpMMRPointDataPaths = new List<string>();
    private List<string> m_xmlPostSendePaths = new List<string>();
    private List<string> m_GuildDungeonPaths = new List<string>();
    private List<string> m_GuildSkillPaths = new List<string>();
    private List<string> m_GuildRewardPaths = new List<string>();
    private List<string> m_GuildWarRewardPaths = new List<string>();
    private List<string> m_GuildWarRankPointDataPaths = new List<string>();
    /// <summary>
    /// Death temple rewards have no load flag of their own among the flags below, and their map is
    /// read through DATA_DEATHTEMPLE_MAP with no load check.
    /// </summary>
    private List<string> m_RewardDeathTempleDataPaths = new List<string>();
    private List<string> m_CollectDataPaths = new List<string>();
    private List<string> m_InvadeConsumePointDataPaths = new List<string>();
    private List<string> m_xmlBookInfoPaths = new List<string>();
    private List<string> m_xmlSpecialBookInfoPaths = new List<string>();
    private List<string> m_xmlItemAmplifyDataPath = new List<string>();
    private List<string> m_xmlDailyDungeonDataPath = new List<string>();
    private List<string> m_xmlEpicDungeonDataPath = new List<string>();
    private List<string> m_xmlRaidDataPath = new List<string>();
    private List<string> m_xmlRaidRewardDataPath = new List<string>();
    private List<string> m_xmlCardSpecialRebirthDataPath = new List<string>();
    private List<string> m_xmlInvadeDefenceToolDataPath = new List<string>();
    private List<string> m_xmlAccountSkillDataPath = new List<string>();
    private List<string> m_PriceItemUnEquipDataPaths = new List<string>();
    private List<string> m_ContentsDataPaths = new List<string>();
    private List<string> m_xmlDiceEventDataPath = new List<string>();

    /// <summary>
    /// Starts as null and is set in Awake, so code that runs before this component's Awake sees
    /// null. Unity does not order Awake calls across different objects. Being static, the reference
    /// is shared by every NDataManager, and the most recently awoken one wins.
    /// </summary>
    public static NDataManager sm_Instance = null;

    //File Load 제어를 위한 Bool
    public static bool sm_LoadedComplete = false;

    /// <summary>
    /// An instance property that only reports the static flag, so it returns the same value on
    /// every NDataManager.
    /// </summary>
    public bool LoadComplete
    {
        get { return sm_LoadedComplete; }
    }

    /// <summary>
    /// The assignment is unconditional. If two NDataManager components exist, the one whose Awake
    /// runs last replaces the earlier reference.
    /// </summary>
    void Awake()
    {
        sm_Instance = this;
    }

    void OnDestroy()
    {
        // The identity check stops a destroyed duplicate from clearing a reference that points at
        // a different, living component. Example: A awakes and sets the instance, B awakes and
        // replaces it, then A is destroyed; sm_Instance stays B.
        if (sm_Instance == this)
            sm_Instance = null;
    }

    /// <summary>
    /// Both toggles are public, so Unity serializes them and they can be set per object in the
    /// Inspector. The saved value there overrides the false initializer.
    /// </summary>
    public bool m_ReadFromBin = false;
    public bool m_WriteToBin = false;

    /// <summary>
    /// One "already loaded" flag per data kind, each false at construction. The lazy accessors
    /// below test a flag before calling its Load method, so while a flag stays false, every read of
    /// that accessor calls the load again. The flags are protected, so subclasses can read or reset
    /// them to force a reload.
    /// </summary>
    protected bool m_CostumeDataLoad = false;
    protected bool m_SuccessorDataLoad = false;
    protected bool m_ItemDataLoad = false;
    protected bool m_ItemSetDataLoad = false;
    protected bool m_CardDataLoad = false;
    protected bool m_CardHotDataLoad = false;
    protected bool m_CardEmotionLoad = false;
    protected bool m_SkillDataLoad = false;
    protected bool m_TroopDataLoad = false;
    protected bool m_TroopEquipSetLoad = false;
    protected bool m_TroopDevilSetLoad = false;
    protected bool m_StageDataLoad = false;
    protected bool m_BuffDataLoad = false;
    protected bool m_ProductDataLoad = false;
    protected bool m_CRMProductDataLoad = false;
    protected bool m_InAppDataLoad = false;
    protected bool m_ChanceTableLoad = false;
    protected bool m_ChanceTableDataLoad = false;
    protected bool m_CardFactorDataLoad = false;
    protected bool m_ItemCombineDataLoad = false;
    protected bool m_CutSceneDataLoad = false;
    protected bool m_ProjectileDataLoad = false;
    protected bool m_ExplosionDataLoad = false;
    protected bool m_BuffTypeDataLoad = false;
    protected bool m_ItemRecommandDataLoad = false;
    protected bool m_AbilityDataLoad = false;
    protected bool m_AchieveDataLoad = false;
    protected bool m_AchieveDetailDataLoad = false;
    protected bool m_AttendanceDataLoad = false;
    protected bool m_StringDataLoad = false;
    protected bool m_SlangDataLoad = false;
    protected bool m_ChapterDataLoad = false;
    protected bool m_WorldDataLoad = false;
    protected bool m_OnHitDataLoad = false;
    protected bool m_QuestDataLoad = false;
    protected bool m_StoryDataLoad = false;
    protected bool m_TrapDataLoad = false;
    protected bool m_TowerDataLoad = false;
    protected bool m_TutoDataLoad = false;
    protected bool m_RewardDataLoad = false;
    protected bool m_RewardPvpDataLoad = false;
    protected bool m_PvpMMRPointDataLoad = false;
    protected bool m_PostSenderDataLoad = false;
    protected bool m_GuildDungeonLoad = false;
    protected bool m_GuildSkillLoad = false;
    protected bool m_GuildRewardLoad = false;
    protected bool m_GuildWarRewardLoad = false;
    protected bool m_GuildWarRankPointDataLoad = false;
    protected bool m_CollectDataLoad = false;
    protected bool m_InvadeConsumePointDataLoad = false;
    protected bool m_BookInfoDataLoad = false;
    protected bool m_SpecialBookInfoDataLoad = false;
    protected bool m_NItemAmplifyDataLoad = false;
    protected bool m_DailyDungeonDataLoad = false;
    protected bool m_EpicDungeonDataLoad = false;
    protected bool m_RaidInfoDataLoad = false;
    protected bool m_RaidRewardDataLoad = false;
    protected bool m_xmlCardSpecialRebirthDataLoad = false;
    protected bool m_xmlInvadeDefenceToolDataLoad = false;
    protected bool m_xmlAccountSkillDataLoad = false;
    protected bool m_PriceItemUnEquipDataLoad = false;
    protected bool m_DiceEventDataLoad = false;


    /// <summary>
    /// Every target collection is created empty at construction, so an accessor never returns null,
    /// even before any load. Most maps are keyed by int. m_InAppDataMap is keyed by string and
    /// m_AttendanceDataMap by uint, so lookups on those two need keys of the matching type.
    /// </summary>
    private Dictionary<int, NItemData> m_ItemDataMap = new Dictionary<int, NItemData>();
    private Dictionary<int, NItemSetData> m_ItemSetDataMap = new Dictionary<int, NItemSetData>();
    private Dictionary<int, NCostumeData> m_CostumeDataMap = new Dictionary<int, NCostumeData>();
    private Dictionary<int, NSuccessorData> m_SuccessorDataMap = new Dictionary<int, NSuccessorData>();
    private Dictionary<int, NCardData> m_CardDataMap = new Dictionary<int, NCardData>();
    private Dictionary<int, List<int>> m_CardKindMap = new Dictionary<int, List<int>>();
    private Dictionary<int, NCardEmotionData> m_CardEmotionDataMap = new Dictionary<int, NCardEmotionData>();
    private Dictionary<int, NSkillData> m_SkillDataMap = new Dictionary<int, NSkillData>();
    private Dictionary<int, NTroopData> m_TroopDataMap = new Dictionary<int, NTroopData>();
    private Dictionary<int, NTroopEquipSet> m_TroopEquipSetMap = new Dictionary<int, NTroopEquipSet>();
    private Dictionary<int, NTroopDevilSet> m_TroopDevilSetMap = new Dictionary<int, NTroopDevilSet>();
    private Dictionary<int, NTrapData> m_TrapDataMap = new Dictionary<int, NTrapData>();
    private Dictionary<int, NTowerData> m_TowerDataMap = new Dictionary<int, NTowerData>();
    private Dictionary<int, NStageData> m_StageDataMap = new Dictionary<int, NStageData>();
    private Dictionary<int, NBuffData> m_BuffDataMap = new Dictionary<int, NBuffData>();
    private Dictionary<int, NProductData> m_ProductDataMap = new Dictionary<int, NProductData>();
    private Dictionary<int, NCRMProductData> m_CRMProductDataMap = new Dictionary<int, NCRMProductData>();
    private Dictionary<string, NInAppData> m_InAppDataMap = new Dictionary<string, NInAppData>();
    private Dictionary<int, NChanceTable> m_ChanceTableMap = new Dictionary<int, NChanceTable>();
    private Dictionary<int, NChanceTableData> m_ChanceTableDataMap = new Dictionary<int, NChanceTableData>();
    private Dictionary<int, NCardFactorData> m_CardFactorDataMap = new Dictionary<int, NCardFactorData>();
    private Dictionary<int, NItemCombineData> m_ItemCombineDataMap = new Dictionary<int, NItemCombineData>();
    private Dictionary<int, NCutSceneData> m_CutSceneDataMap = new Dictionary<int, NCutSceneData>();
    private Dictionary<int, NProjectileData> m_ProjectileDataMap = new Dictionary<int, NProjectileData>();
    private Dictionary<int, NExplosionData> m_ExplosionDataMap = new Dictionary<int, NExplosionData>();
    private Dictionary<int, NBuffTypeData> m_BuffTypeDataMap = new Dictionary<int, NBuffTypeData>();
    private Dictionary<int, NItemRecommandData> m_ItemRecommandDataMap = new Dictionary<int, NItemRecommandData>();
    private Dictionary<int, NAbilityData> m_AbilityDataMap = new Dictionary<int, NAbilityData>();
    private Dictionary<int, string> m_StringDataMap = new Dictionary<int, string>();
    private Dictionary<int, NAchieveDetailData> m_AchieveDetailDataMap = new Dictionary<int, NAchieveDetailData>();
    private Dictionary<uint, NAttendanceData> m_AttendanceDataMap = new Dictionary<uint, NAttendanceData>();
    private Dictionary<int, NBookInfoData> m_BookInfoDataMap = new Dictionary<int, NBookInfoData>();
    private Dictionary<int, NSpecialBookInfoData> m_SpecialBookInfoDataMap = new Dictionary<int, NSpecialBookInfoData>();
    private Dictionary<int, NCollectData> m_CollectDataMap = new Dictionary<int, NCollectData>();
    private Dictionary<int, NAchieveData> m_AchieveDataMap = new Dictionary<int, NAchieveData>();
    private Dictionary<int, NChapterData> m_ChapterDataMap = new Dictionary<int, NChapterData>();
    private Dictionary<int, NWorldData> m_WorldDataMap = new Dictionary<int, NWorldData>();
    private Dictionary<int, NOnHitData> m_OnHitDataMap = new Dictionary<int, NOnHitData>();
    private Dictionary<int, NQuestData> m_QuestDataMap = new Dictionary<int, NQuestData>();
    private Dictionary<int, NStoryData> m_StoryDataMap = new Dictionary<int, NStoryData>();
    private Dictionary<int, NTutoData> m_TutoDataMap = new Dictionary<int, NTutoData>();
    private Dictionary<int, NRewardData> m_RewardDataMap = new Dictionary<int, NRewardData>();
    private Dictionary<int, NRewardPvpData> m_RewardPvpDataMap = new Dictionary<int, NRewardPvpData>();
    private Dictionary<int, NPvpRankPointData> m_PvpRankPointDataMap = new Dictionary<int, NPvpRankPointData>();
    private Dictionary<int, NRewardDeathTempleData> m_RewardDeathTempleDataMap = new Dictionary<int, NRewardDeathTempleData>();
    private Dictionary<int, NDeathTempleRankPointData> m_DeathTempleRankPointDataMap = new Dictionary<int, NDeathTempleRankPointData>();
    /// <summary>
    /// These tables are plain lists rather than maps. They carry no key, so finding one record
    /// means searching the list or indexing by position.
    /// </summary>
    private List<NPostSenderData> m_PostSenderData = new List<NPostSenderData>();
    private Dictionary<int, NEpicDungeonData> m_EpicDungeonDataMap = new Dictionary<int, NEpicDungeonData>();
    private Dictionary<int, NInvadeDefenceToolData> m_InvadeDefenceToolDataMap = new Dictionary<int, NInvadeDefenceToolData>();
    private Dictionary<int, NInvadeRankPointData> m_InvadeRankPointDataMap = new Dictionary<int, NInvadeRankPointData>();
    private Dictionary<int, NAccountSkillData> m_AccountSkillDataMap = new Dictionary<int, NAccountSkillData>();
    private List<NItemAmplifyData> m_NItemAmplifyData = new List<NItemAmplifyData>();
    private List<NDailyDungeonData> m_DailyDungeonDataList = new List<NDailyDungeonData>();
    private List<CradAbilityList> m_CardAbilityList = new List<CradAbilityList>();
    private Dictionary<int, NRaidInfoData> m_RaidInfoData = new Dictionary<int, NRaidInfoData>();
    /// <summary>
    /// Raid rewards are grouped by difficulty, with each NLevelOfDifficulty value mapping to a list
    /// of reward rows, so one lookup yields every row for that difficulty. Use TryGetValue or
    /// ContainsKey to avoid a KeyNotFoundException for a difficulty with no entry.
    /// </summary>
    private Dictionary<NLevelOfDifficulty, List<NRaidRewardData>> m_RaidRewardData = new Dictionary<NLevelOfDifficulty, List<NRaidRewardData>>();
    private Dictionary<int, NCardSpecialRebirth> m_CardSpecialRebirthDataMap = new Dictionary<int, NCardSpecialRebirth>();
    private Dictionary<int, NGuildDungeonData> m_GuildDungeonMap = new Dictionary<int, NGuildDungeonData>();
    private Dictionary<int, NGuildRewardData> m_GuildRewardDataMap = new Dictionary<int, NGuildRewardData>();
    private Dictionary<int, NGuildSkillData> m_GuildSkillMap = new Dictionary<int, NGuildSkillData>();
    private Dictionary<int, NGuildWarRewardData> m_GuildWarRewardDataMap = new Dictionary<int, NGuildWarRewardData>();
    private Dictionary<int, NGuildWarRankPointData> m_GuildWarRankPointDataMap = new Dictionary<int, NGuildWarRankPointData>();
    private Dictionary<int, NPriceItemUnEquip> m_PriceItemUnEquipDataMap = new Dictionary<int, NPriceItemUnEquip>();
    /// <summary>
    /// Created as a default NPolicyData here, so PolicyData returns an object, not null, even
    /// before loading.
    /// </summary>
    private NPolicyData m_PolicyData = new NPolicyData();
    private Dictionary<int, NDiceEventData> m_DiceEventDataMap = new Dictionary<int, NDiceEventData>();

    /// <summary>
    /// Slang entries are kept as bare strings and hot cards as bare ints, with no record type
    /// around them.
    /// </summary>
    private List<string> m_SlangDataList = new List<string>();
    private List<int> m_CardHotList = new List<int>();

    #region 데이터

    /// <summary>
    /// On first read with m_ItemDataLoad false, this calls LoadItemData and then returns the map.
    /// The dictionary itself is returned, not a copy, so a caller that adds or removes entries
    /// changes the shared table for every other caller. The same check, load, return pattern
    /// repeats in most of the accessors that follow.
    /// </summary>
    public Dictionary<int, NItemData> DATA_ITEM_MAP
    {
        get
        {
            if (!m_ItemDataLoad)
                LoadItemData();

            return m_ItemDataMap;
        }
    }

    public Dictionary<int, NCostumeData> DATA_COSTUME_MAP
    {
        get
        {
            if (!m_CostumeDataLoad)
                LoadCostumeData();

            return m_CostumeDataMap;
        }
    }

    public Dictionary<int, NSuccessorData> DATA_SUCCESSOR_MAP
    {
        get
        {
            if (!m_SuccessorDataLoad)
                LoadSuccessorData();

            return m_SuccessorDataMap;
        }
    }

    public Dictionary<int, NCardData> DATA_CARD_MAP
    {
        get
        {
            if (!m_CardDataLoad)
                LoadCardData();

            return m_CardDataMap;
        }
    }

    public Dictionary<int, NStageData> DATA_STAGE_MAP
    {
        get
        {
            if (!m_StageDataLoad)
                LoadStageData();

            return m_StageDataMap;
        }
    }

    /// <summary>
    /// The guard checks m_ProductDataLoad, but the loader it calls is LoadShopData rather than a
    /// method named after products. Look under that name when tracing where product rows come from.
    /// </summary>
    public Dictionary<int, NProductData> DATA_PRODUCT_MAP
    {
        get
        {
            if (!m_ProductDataLoad)
                LoadShopData();

            return m_ProductDataMap;
        }
    }

    public Dictionary<int, NCRMProductData> DATA_CRM_PRODUCT_MAP
    {
        get
        {
            if (!m_CRMProductDataLoad)
                LoadCRMProductData();

            return m_CRMProductDataMap;
        }
    }

    public Dictionary<int, NItemCombineData> DATA_ITEMCOMBINE_MAP
    {
        get
        {
            if (!m_ItemCombineDataLoad)
                LoadItemCombineData();

            return m_ItemCombineDataMap;
        }
    }

    /// <summary>
    /// Attendance rows are keyed by uint, so callers holding an int id must cast it before indexing
    /// this map.
    /// </summary>
    public Dictionary<uint, NAttendanceData> DATA_ATTENDANCE_MAP
    {
        get
        {
            if (!m_AttendanceDataLoad)
                LoadAttendanceData();

            return m_AttendanceDataMap;
        }
    }

    public Dictionary<int, NCollectData> DATA_COLLECT_MAP
    {
        get
        {
            if (!m_CollectDataLoad)
                LoadCollectData();

            return m_CollectDataMap;
        }
    }

    public Dictionary<int, NTutoData> DATA_TUTODATA_MAP
    {
        get
        {
            if (!m_TutoDataLoad)
                LoadTutoData();

            return m_TutoDataMap;
        }
    }

    public Dictionary<int, NRewardPvpData> DATA_REWARD_PVP_MAP
    {
        get
        {
            if (!m_RewardPvpDataLoad)
                LoadRewardPvpData();

            return m_RewardPvpDataMap;
        }
    }

    /// <summary>
    /// The map is named for rank points, while its guard is m_PvpMMRPointDataLoad, the flag that
    /// matches m_PvpMMRPointDataPaths.
    /// </summary>
    public Dictionary<int, NPvpRankPointData> DATA_PVP_RANK_POINT_MAP
    {
        get
        {
            if (!m_PvpMMRPointDataLoad)
                LoadPvpRankPointData();

            return m_PvpRankPointDataMap;
        }
    }

    /// <summary>
    /// This accessor and the next one have no load check. They return their maps as they stand,
    /// which is the empty dictionary created above unless other code has filled it, so a read early
    /// in startup can see zero entries.
    /// </summary>
    public Dictionary<int, NRewardDeathTempleData> DATA_DEATHTEMPLE_MAP
    {
        get { return m_RewardDeathTempleDataMap; }
    }

    public Dictionary<int, NDeathTempleRankPointData> DATA_DEATHTEMPLE_RANK_POINT_MAP
    {
        get { return m_DeathTempleRankPointDataMap; }
    }

    public Dictionary<int, NAchieveData> DATA_ACHIEVE_MAP
    {
        get
        {
            if (!m_AchieveDataLoad)
                LoadAchievementData();

            return m_AchieveDataMap;
        }
    }

    /// <summary>
    /// Shares its guard and loader with DATA_ACHIEVE_MAP, so whichever is read first triggers the
    /// single load. Each read then builds a new array from the map's values, which allocates on
    /// every access. The element order follows Dictionary enumeration, which does not sort by key,
    /// so sort the result if order matters. Store the result in a local before iterating it many
    /// times.
    /// </summary>
    public NAchieveData[] DATA_ACHIEVE_ARRAY
    {
        get
        {
            if (!m_AchieveDataLoad)
                LoadAchievementData();

            return m_AchieveDataMap.Values.ToArray();
        }
    }

    /// <summary>
    /// The same lazy load as the properties, exposed as a method. It returns the shared map, so
    /// changes a caller makes are seen by every other caller.
    /// </summary>
    public Dictionary<int, NChapterData> GetChapterDataMap()
    {
        if (!m_ChapterDataLoad)
            LoadChapterData();

        return m_ChapterDataMap;
    }

    /// <summary>
    /// Guarded by m_xmlInvadeDefenceToolDataLoad, one of the flags carrying an xml prefix, unlike
    /// the map it protects.
    /// </summary>
    public Dictionary<int, NInvadeDefenceToolData> InvadeDefenceToolDataMap
    {
        get
        {
            if (!m_xmlInvadeDefenceToolDataLoad)
                LoadInvadeDefenceToolData();

            return m_InvadeDefenceToolDataMap;
        }
    }

    public Dictionary<int, NAccountSkillData> AccountSkillDataMap
    {
        get
        {
            if (!m_xmlAccountSkillDataLoad)
                LoadAccountSkillData();

            return m_AccountSkillDataMap;
        }
    }

    /// <summary>
    /// Raid info is stored in m_RaidInfoData, a map whose field name lacks the Map suffix used
    /// elsewhere. It is loaded once through LoadRaidData when the flag is false.
    /// </summary>
    public Dictionary<int, NRaidInfoData> DATA_RAIDINFO_MAP
    {
        get
        {
            if (!m_RaidInfoDataLoad)
                LoadRaidData();

            return m_RaidInfoData;
        }
    }

    /// <summary>
    /// Returns the shared difficulty-to-list map. Appending to one of its lists changes the rows
    /// seen by every later caller for that difficulty.
    /// </summary>
    public Dictionary<NLevelOfDifficulty, List<NRaidRewardData>> DATA_RAID_REWARD_MAP
    {
        get
        {
            if (!m_RaidRewardDataLoad)
                LoadRaidRewardData();

            return m_RaidRewardData;
        }
    }

    /// <summary>
    /// Returns the shared list itself, so callers should copy it before sorting or filtering in
    /// place if other readers expect the loaded order.
    /// </summary>
    public List<NDailyDungeonData> DATA_DAILY_DUNGEON_LIST
    {
        get 
        {
            if (!m_DailyDungeonDataLoad)
                LoadDailyDungeonData();

            return m_DailyDungeonDataList; 
        }
    }

    /// <summary>
    /// Guarded by m_xmlCardSpecialRebirthDataLoad. As with the other lazy accessors, a false flag
    /// after loading makes every read call the loader again.
    /// </summary>
    public Dictionary<int, NCardSpecialRebirth> DATA_CARDPECIALREBIRTHDATA_MAP
    {
        get
        {
            if (!m_xmlCardSpecialRebirthDataLoad)
                LoadCardSpecialRebirthData();

            return m_CardSpecialRebirthDataMap;
        }
    }

    /// <summary>
    /// Unlike the accessors around it, this one does not consult m_GuildDungeonLoad. It returns
    /// m_GuildDungeonMap without starting a load, so the map stays empty unless other code fills it
    /// before the read.
    /// </summary>
    public Dictionary<int, NGuildDungeonData> GuildDungeonMap
    {
        get { return m_GuildDungeonMap; }
    }

    /// <summary>
    /// Guild rewards, guild skills and guild war rewards below all load lazily through their own
    /// flags, so reading one does not load the others.
    /// </summary>
    public Dictionary<int, NGuildRewardData> GuildRewardDataMap
    {
        get
        {
            if (!m_GuildRewardLoad)
                LoadGuildRewardData();

            return m_GuildRewardDataMap;
        }
    }

    public Dictionary<int, NGuildSkillData> GuildSkillMap
    {
        get
        {
            if (!m_GuildSkillLoad)
                LoadGuildSkillData();

            return m_GuildSkillMap;
        }
    }

    public Dictionary<int, NGuildWarRewardData> GuildWarRewardDataMap
    {
        get
        {
            if (!m_GuildWarRewardLoad)
                LoadGuildWarRewardData();

            return m_GuildWarRewardDataMap;
        }
    }

    /// <summary>
    /// Loads unequip prices through LoadPriceItemUnEquipData on first read and then returns the
    /// shared map.
    /// </summary>
    public Dictionary<int, NPriceItemUnEquip> PriceItemUnEquipDataMap
    {
        get
        {
            if (!m_PriceItemUnEquipDataLoad)
                LoadPriceItemUnEquipData();

            return m_PriceItemUnEquipDataMap;
        }
    }

    /// <summary>
    /// Filled by LoadContentsData during loading; before that it is the empty policy made above.
    /// </summary>
    public NPolicyData PolicyData
    {
        get { return m_PolicyData; }
    }

#endregion
}
