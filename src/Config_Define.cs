/*
 * Declares the shared enums and constants that the rest of the client uses for account states,
 * chat results, region, language and currency codes, equipment slots, events, achievements, stage
 * and world depths, AI states and skill targeting. It also declares three interfaces for login,
 * recording and statistics calls, and a static class of constant settings. Members without an
 * explicit value number up from the one before, so inserting or reordering members changes every
 * later integer a cast or stored value depends on.
 */
using UnityEngine;
using System.ComponentModel;

/// <summary>
/// The declared order gives N=0, P=1, E=2, U=3, S=4, while the comments give the transition order
/// as N→P→U→E, so comparing two states with &lt; or &gt; does not tell which comes later in that
/// order.
/// </summary>
public enum AccountStateCode
{
    N,         // 'N' 신규             N→P→U→E 순으로 상태 전이 됨.
    P,         // 'P' Platform이 생성됨.
    E,         // 'E' End (player_id 까지 생성된 상태)
    U,         // 'U' player_id를 사용해 유저를 생성한 상태.
    S,        // 'S' 정지 (계정의 사용이 정지되었음)
};

/// <summary>
/// The codes fall into three bands: 0–3, the room errors at 1001 and 1002, and 100001. Casting an
/// unlisted int to this enum does not throw, so Enum.IsDefined is needed to tell a known code from
/// an unknown one.
/// </summary>
public enum ChatResultCode
{
    OK = 0,
    PacketError = 1,
    PacketBuildException = 2,
    TEMP = 3,
    ERROR_ROOM_USER_MAX = 1001,
    ERROR_ROOM_ID_INVALID = 1002,
    RET_COMMAND_RELOGIN = 100001,
};

/// <summary>
/// Code for country.
/// </summary>
public enum CountryCode
{
    KR,     // Korea
    US,     // United stated
    CN,     // China
    JP,     // Japan
    HK,     // Hongkong
    AU,     // Australia
    TW,     // Taiwan
    ZZ,     // other
};

public enum Coupon_platformCode
{
    /// <summary>
    /// Numbering starts at 1 and None is 99, so default(Coupon_platformCode) is 0, which no member
    /// names, and is not None.
    /// </summary>
    forKakao = 1,
    withNaver = 2,
    Facebook = 3,
    OneAccount = 4,
	GameCenter = 5,
	GooglePlay = 6,        // Hide 서버호출용이라 사용X
    None = 99
};


public enum Currency_Code
{
    /// <summary>
    /// Values start at 1, so an unset field (0) matches no currency.
    /// </summary>
    USD = 1,
    KRW = 2,
    JPY = 3,
    NTD = 4
};


public enum DBPublisher
{
    None,
    _433,
    _Torvotia,
    _ServerTeam
};


/// <summary>
/// DefaultValueAttribute is only metadata for tools and serializers that read it.
/// default(EquipSlot) is 0 either way, which here is also EquipSlot_None; the later slots run from
/// Weapon=1 to RuneArmor=10.
/// </summary>
[DefaultValueAttribute(EquipSlot.EquipSlot_None)]
public enum EquipSlot
{
    EquipSlot_None = 0,
    EquipSlot_Weapon,
    EquipSlot_Armor,
    EquipSlot_Gloves,
    EquipSlot_Shose,
    EquipSlot_Ring,
    EquipSlot_Necklace,
    EquipSlot_DevilCrystal,
    EquipSlot_RuneAd,
    EquipSlot_RuneAp,
    EquipSlot_RuneArmor,
};

public enum EventProvideType
{
    EVENT_PROVIDE_ONCE = 0,     // 최초 1회 지급
    EVENT_PROVIDE_DAILY,        // 매일 지급
}

public enum EventSeriveType
{
    EVENT_SERVICE_EVENT = 0,
    EVENT_SERVICE_PUSH,
    EVNET_SERVICE_COUPON,
}

//Hide PVP에서는 사용 안함
public enum FriendListType
{
    GameFriend,
    RequestRecv,
    RequestSend,
    Recommend,
    /// <summary>
    /// Max is 4, the number of list types before it, so it can size an array indexed by this enum
    /// or bound a loop over it.
    /// </summary>
    Max,
};


/// <summary>
/// These are const fields, so their values are copied into every call site at compile time. Any
/// assembly that references them has to be rebuilt after a change.
/// </summary>
static class GLinkConfig
{
    // 네이버 로그인 발급 받은 코드
    public const string NaverLoginClientId = "";
    public const string NaverLoginClientSecret = "";
    // 포스트 번호
    public const int CafeId = 0;
    public const string NeoIdConsumerKey = "YOUR_NEOID_CONSUMER_KEY";
    public const int CommunityId = 0;

    // 언어셋 세팅 비우면 자동 설정
    public const string Language = "";
}


public enum GameEvent
{
    GachaRebuyDiscount = 1,         // 소환상점 가챠 재구매 할인 이벤트
    RubyFirstbuy = 2,               // 루비 첫구매 할인 이벤트
    LimitPackage = 3,               // 한정 패키지 구매 이벤트
    StepBuy = 4,                    // 스탭 구매 이벤트
    ChargeBobus = 5,                // 충전 보상 이벤트
    IngameMultiBonus = 6,           // 인게임 다중 보상
    ExchangeItem = 7,               // 재료 교환 이벤트
    ConnectTime = 8,                // 접속시간
};

public enum HaveItem
{
    UnEquip = 0,
    Equip = 1,
}

public interface IGLinkNaverId
{
    // clientId, clientId 발급받은 코드 입력
    void init(string clientId, string clientSecret);

    // 로그인
    void login();

    // 로그아웃
    void logout();

    bool isLogin();

    /// <summary>
    /// getProfile returns void, so profile data cannot come back through its return value.
    /// </summary>
    void getProfile();
}

public interface IGLinkRecord
{
    void startRecord();

    void stopRecord();
}

public interface IGLinkStatistics
{
    void sendNewUser(string gameUserId, string market);

    /// <summary>
    /// The amount is a double and the currency travels as a separate string.
    /// </summary>
    void sendPayUser(string gameUserId, double pay, string productCode, string currency, string market);
}

public enum IngameMultiBonusType
{
    AdventureCardExp = 1,
    AdventureItemDrop = 2,
    AdventureGoldDrop = 3,
    PvpHonor = 4,
    DailyDungeonReward = 5,
};



public enum InvadeWinLose
{
    Win = 1,
    Lose = 2,
};

/// <summary>
/// default(JoinPathCode) is 0, which no member names. The attribute only records Normal (1) for
/// code that reads it.
/// </summary>
[DefaultValueAttribute(JoinPathCode.Normal)]
public enum JoinPathCode
{
    Normal = 1,
    KakaoInvite = 2,
    Event = 3,
    PPI = 4,
    CPI = 5,
}

/// <summary>
/// Code for language.
/// </summary>
public enum LanguageCode
{
    /// <summary>
    /// Codes start at 2, so 0 and 1 map to no language.
    /// </summary>
    ko = 2,
    en = 3,
    vi = 4,
    id = 5,
    zh_cn = 6,
    zh_tw = 7,
    ja = 8,
    fr = 9,
    de = 10,
    it = 11,
    pt = 12,
    tr = 13,
    es = 14,
    th = 15,
};


//Hide 자주 사용하는 아이템 선별 분류 기능
public enum MakeItemSort
{
    None = 0,
    Grade,
    Attack,
    Magic,
    Defence,
    Regist,
    Life,
    Mana,
    Critical,
    DevilCristal,
    HeroItem,
    /// <summary>
    /// Max is 11, one past HeroItem, so it can bound a loop over the sort kinds.
    /// </summary>
    Max,
};


/// <summary>
/// The numbers are explicit and leave gaps (2–10, 17), so a new market needs an unused number and
/// existing numbers must not change.
/// </summary>
public enum MarketType   // DB::STORE 테이블에 중복없이 저장됨. 현재 마켓 추가시 NSTORE 코드를 추가하세요
{
    None = 0,
    Dev = 1,
    AppStore = 11,
    AndroidMarket = 12,
    OneStore = 13,
    Olleh = 14,
    OZ = 15,
    Samsung = 16,
    NStore = 18,
    Steam = 19,
    Gash_TW = 20,
    MOL_TW = 21,
    Etc = 99,
};

//Hide 어카운트 창 관련
public enum NAccount1st
{
    TroopChange = 0,
    Post,
    Event,
    Shop,
    SummonShop,
    AchievementShop,
    CardDetail,
    Adventure,
    Book,
    SpecialBook,
    ItemBook,
    Collection,
};


public enum NAchieveDetailType
{
    None = 0,
    Hero_Get = 1,
    Hero_Get_Grade = 2,
    Hero_Enhance = 3,
    Hero_Enhance_Level = 4,
    Hero_Transcend = 5,
    Hero_Transcend_Target = 6,
    Hero_Promote = 7,
    Hero_Promote_Grade = 8,
    Hero_SystemFirstMaxLevel = 9,
    Hero_SystemMaxLevel = 10,
    Hero_MaxLevel = 11,
    Hero_Get_Lottery = 12,
    Deck_Strength = 13,
    Skill_Enhance = 14,
    Item_Get = 15,
    Item_Equip = 16,
    Item_Enhance = 17,
    Item_Enhance_Level = 18,
    Item_Combine = 19,
    Item_Combine_Count = 20,
    Item_DevilContract = 21,
    Item_Amplify = 22,
    Item_RunEnhance = 23,
    Item_Get_Lottery = 24,
    Item_Combine_Grade = 25,
    Item_BuffAttach = 26,
    Item_Sell = 27,
    Adven_StageClear = 28,
    Adven_PerfectChapterClear_Easy = 29,
    Adven_PerfectChapterClear_Normal = 30,
    Adven_PerfectChapterClear_Epic = 31,
    Adven_MobKill = 32,
    Adven_BossKill = 33,
    Adven_GoldGet = 34,
    Adven_Fail_Difficulty = 35,
    Epic_StageClear = 36,
    Infi_StageClear = 37,
    Dragon_StageClear = 38,
    Pvp_Complete = 39,
    Pvp_Win = 40,
    Invade_Complete = 41,
    Invade_GoldSteal = 42,
    Daily_StageClear = 43,
    Account_Interlock = 44,
    Account_LevelUp = 45,
    Account_First = 46,
    Achieve_Clear = 47,
    Achieve_Rewarded = 48,
    Shop_Buy = 49,
    /// <summary>
    /// Values are explicit and run from 1 to 69 without gaps, but related entries are not kept
    /// together; for example, Hero_Enhance_Grade (52) follows Survey (51). Add new entries at the
    /// end with the next number.
    /// </summary>
    Login_Daily = 50,
    Survey = 51,
    Hero_Enhance_Grade = 52,
    Hero_Compose = 53,
    Hero_Compose_Special = 54,
    Troop_Arrange = 55,
    Troop_Enhance = 56,
    Troop_Enhance_Level = 57,
    Troop_Change = 58,
    Raid_StageClear = 59,
    Guild_Join = 60,
    Guild_Send_Troop = 61,
    Item_Decomposition = 62,
    Hero_Enhance_Job = 63,
    Hero_MaxLevel_Job = 64,
    DeathTemple_Clear = 65,
    Trial_Road = 66,
    Guild_Training = 67,
    Troop_Death = 68,
    Hero_Change_Leader = 69,
};

public enum NAchieveMethod
{
    None = 0,
    Count = 1,
    Condition = 2,
    ConditionCount = 3,
};

public enum NAchieveRewardWay
{
    None = 0,
    Direct = 1,
    Post = 2,
};

public enum NAchieveState
{
    None = 0,
    Complete = 1,
    Rewarded = 2,
};

public enum NAchieveType
{
    None = 0,
    Normal = 1,
    Daily = 2,
    DailyAll = 3,
    Weekly = 4,
    WeeklyAll = 5,
    Monthly = 6,
    MonthlyAll = 7,
    Adventure = 8,
    Event = 9,
    System = 10,
    Event_Mission = 11,
    Event_ReturnMission = 12,
    Event_AppointTarget = 13,
    Event_Bingo = 14,
    Beginning = 15,
    Intermediate = 16,
    High = 17,
    Professional = 18,
    Professional_2 = 19,
    Master = 20,
    School = 21,
    AdventurePackage = 22,
    LevelPackage = 23,
    /// <summary>
    /// Max is 24, one past the last real type, LevelPackage=23.
    /// </summary>
    Max = 24,
};
// Hide (Stage Page 에서만 사용)
[DefaultValueAttribute(NAdvStageDepth.None)]
public enum NAdvStageDepth
{
    // 스테이지 
    None = 0,
    /// <summary>
    /// Implicit numbering gives World1=1, World2=2, World3=3 and AdvMax=4, then the dungeon names
    /// from WorldNameEpic=5 to WorldNameBattleTest=11, then WorldStory1=12, WorldStoryMax=13 and
    /// Max=14. Adding a member anywhere shifts every value after it.
    /// </summary>
    World1,
    World2,
    World3,
    AdvMax,
    // 던젼 
    WorldNameEpic,
    WorldNameRaid,
    WorldNameDaily,
    WorldNameInfinity,
    WorldNameDragon,
    WorldNameEvent,
    WorldNameBattleTest,  // BattleTest
    // 스토리 
    WorldStory1,
    WorldStoryMax,
    Max,
};

public enum NAdventureWorld
{
    Adv_World0 = 0,
    Adv_World1,
    Adv_World2,
    Adv_World3,
    /// <summary>
    /// Max is 4, one past Adv_World3.
    /// </summary>
    Max,
};

public enum NAiState
{
    AiState_None = 0,
    AiState_Move,
    AiState_Attack,
    AiState_AttackMove,
    AiState_Hold,
    AiState_Skill,
    AiState_Sync,
    AiState_Mecanim,
    /// <summary>
    /// AiState_Max is 8.
    /// </summary>
    AiState_Max,
}
public enum NApplyType
{
    None = 0,
    Enemy,
    EnemyAll,
    EnemyDeath,
    EnemyDeathAny,
    Team,
    TeamAll,
    TeamDeath,
    TeamDeathAny,
    TeamExcept,
    Self,
    All,
    AllExcept,
    /// <summary>
    /// Max is 13, one past AllExcept=12.
    /// </summary>
    Max,
};

public enum NAttribute
{
    None = 0,
    Fire = 1,
    Water = 2,
    Wind = 3,
    Earth = 4,
    Dark = 5,
    Light = 6,
    Super = 7,
    /// <summary>
    /// Max is 8, one past Super=7.
    /// </summary>
    Max = 8,
};

public enum NAutoSkillFlag
{
    None = 0,
    /// <summary>
    /// Despite the name, the values are consecutive integers from 0 to 20, not powers of two, so
    /// they cannot be combined with bitwise OR.
    /// </summary>
    AS_Close = 1,
    AS_CloseRand = 2,
    AS_Center = 3,
    AS_Random = 4,
    AS_AfterBase = 5,
    // 나오는 조건 
    AS_Revive = 6,
    AS_Evade = 7,
    AS_Heal = 8,
    AS_Tanker = 9,
    // 우선 타겟 
    AS_Ad = 10,
    AS_AdCenter = 11,
    AS_Ap = 12,
    AS_ApCenter = 13,
    AS_OnHit = 14,
    AS_HalfDeath = 15,
    // 추가 
    AS_SelfAlmostDeath = 16,
    AS_Purification = 17,
    AS_DeSpel = 18,
    AS_Far = 19,
    AS_Armor = 20,
};

public enum NBroadcastChatWay
{
    /// <summary>
    /// Each value is explicit, from 0 to 10, so the integer for each way stays fixed if entries are
    /// reordered.
    /// </summary>
    None = 0,
    Adventrue = 1,
    Shop = 2,
    ShopTen = 3,
    LotteryItem = 4,
    SelectItem = 5,
    MakeItem = 6,
    Evolution = 7,
    Compose = 8,
    SpecialCompose = 9,
    Make = 10,
};
