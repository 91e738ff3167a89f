using System.ComponentModel;
using UnityEngine;

/// <summary>
/// Each value indexes one saved-progress field. Max is a count sentinel that follows the last real
/// entry, so new entries go before it.
/// </summary>
public enum NSaveData
{
	All,
	LastPlayWorld,
	LastPlayChapter,
	LastPlayStage,
	LastPlayDifficulty,
	Max,
};

/// <summary>
/// The values are implicit, so inserting or reordering members renumbers every later member. Keep
/// the order stable wherever these numbers cross the wire.
/// </summary>
public enum NFlatBufferType
{
	None = 0,

	Header,
	DBBigSync,
	DBUpdateSync,
	UserData,
	DBList,
	DBOption,
	Menu,
	Item,
	Monster,
	Sysyem,
	Quest,
	Access,

	/// <summary>
	/// A count sentinel that equals the number of entries including None. Loops bounded by it will
	/// cover any entry added above it.
	/// </summary>
	Max,
};

/// <summary>
/// None is 0, so an unset field of this type reads as None.
/// </summary>
public enum NPacketType
{
	None,
	JSon,
	FlattBuffer,
};

public enum NServerType
{
	Server_Game,
	Server_Trade,
};

/// <summary>
/// The values are positional from 0. Any table or switch keyed by the numeric value has to follow
/// this order.
/// </summary>
public enum NVitalDealType
{
	None,
	AdDamage,
	ApDamage,
	FireDamage,
	WaterDamage,
	WindDamage,
	EarthDamage,
	DarkDamage,
	LightDamage,
	SuperDamage,
	CriticalDamage,
	Recover,
	Buff,
	DeBuff,
	Spend,
	Static,
	Max,
};

/// <summary>
/// Each member names one content area that policy can lock. None (0) is the value of an unset
/// field.
/// </summary>
public enum NPolicyLockContent
{
	None,
	StoryMode,		//스토리
	Guild_War,		//길드전
	Mercenary,		//용병단
	Successor,		//후계자
	ShowCase,		//쇼케이스
	BirthDay,		//생일 선물
	Coupon,			//쿠폰
};

public enum NEditTextState
{
	InputOK,			//입력 가능함
	NoValidLength,		//입력 글자수 부족
	OverLength,			//입력 글자수 초과
	InputNoAvilable,	//입력 불가능한 글자 포함됨
};

/// <summary>
/// Unlike the engine touch phases, this adds None last, at value 5, so default(NTouchPhase) is
/// Began rather than None.
/// </summary>
public enum NTouchPhase
{
	Began,
	Moved,
	Stationary,
	Ended,
	Canceled,
	None,
};

public enum NPeriodtype
{
	None,
	Duration,
	Attendance,
};

public enum NPlayerState
{
	Enable,
	Disable,
	Destroy,		//Destroy때는 목적지까지 잘 이동해 가야하기 때문에 따로 return은 잘해주자
};

public enum NTeamFlag
{
	None,
	User,
	Enemy,
	Npc,
};

public enum NElementType
{
	None,
	Water,
	Fire,
	Wind,
	Earth,
	Dark,
	Light,
};

public enum NShaderParamType
{
	Param_Float,
	Param_Alpha,
	Param_Color,
};

/// <summary>
/// Max is a count sentinel that equals the number of targeting kinds including None.
/// </summary>
public enum NTargetingType
{
	None,
	Melee,
	MeleeSpot,
	Projectile,
	ProjectileCenter,
	ProjectileSpawn,
	ProjectileSpot,
	Explosion,
	ExplosionCenter,
	ExplosionSpawn,
	ExplosionSpot,
	ExplosionRand,
	Max
};

public enum NSellingState
{
	None,
	Selling,					//판매상태
	ApproachingSoldOut,			//품절 임박
	SoldOut,					//품절
	Ready,						//준비중
	Max,
};

/// <summary>
/// DefaultValue only annotates the type for serializers and designers. default(NProductType) is 0
/// either way, which is Normal here.
/// </summary>
[DefaultValue(NProductType.Normal)]
public enum NProductType
{
	Normal,
	Series,
	LimitCountMonth,
	LimitCountWeek,
	LimitCountDay,
	LimitCountAccount,
	CoolTimeFirstBuy,
	CoolTimeMaxBuy,
	Cash,
	CashNormal,
};

/// <summary>
/// The page numbers are positional. ShopPage_Max is the count sentinel, and new pages go before it.
/// </summary>
public enum NShopPage
{
	ShopPage_None,
	ShopPage_Package,
	ShopPage_Ticket,
	ShopPage_Jewel,
	ShopPage_Honor,
	ShopPage_Coin,
	ShopPage_Gold,
	ShopPage_CardLottery,
	ShopPage_ItemLottery,
	ShopPage_DevilLottery,
	ShopPage_Event,
	ShopPage_Guild,
	ShopPage_Special,
	ShopPage_Diamond,
	ShopPage_Raid,
	ShopPage_Achievement,
	ShopPage_Daily,
	ShopPage_GameKey,
	ShopPage_Exchange,
	ShopPage_Limited,
	ShopPage_Ruby,
	ShopPage_Trophy,
	ShopPage_Costume,
	ShopPage_Max,
};

/// <summary>
/// The values are pinned explicitly and start at -1 for the unsupported case, so any mapping from a
/// native integer result is direct.
/// </summary>
public enum NStatusResponse
{
	PLATFORM_NOT_SUPPORTED										= -1,	// ANDROID VERSION 이 낮아서 PERMISSION 이 필요하지 않는다.
	PERMISSION_RESPONSE_GRANTED									= 0,		// PERMISSION 을 얻었을 경우
	PERMISSION_RESPONSE_PROVIDE_RATIONALE				= 1,		// 사용자 설정 또는 앱 설정에 의해 PERMISSION 을 요청해야만 할 경우
	PERMISSION_RESPONSE_CAN_REQUEST							= 2,		// PERMISSION 을 요청할 수 있음
}
;
/// <summary>
/// The survival variants share the same range notes. Max is a count sentinel at value 8.
/// </summary>
public enum NWavePurpose
{
	Eliminate,          //제거
	Protect,            //지키기
	SurvivalTime,		//서바이벌 01분~99분
	SurvivalWave,		//서바이벌 100웨이브~999웨이브
	SurvivalWave10s,	//서바이벌 100웨이브~999웨이브
	SurvivalWave5s,		//서바이벌 100웨이브~999웨이브
	SurvivalTimeWave10s,//서바이벌 01분~99분
	SurvivalTimeWave5s,  //서바이벌 01분~99분
	Max,
};

/// <summary>
/// Max is a count sentinel that equals the number of stage categories.
/// </summary>
public enum NStageDepth
{
	Adventure,
	Infinity,
	Dragon,
	DeathTower,
	Story,
	Event,
	Max,
};

public enum NStageSlotState
{
	Close,
	Open,
	Try,
	OpenNew,
	Clear,
};

/// <summary>
/// None is 0 and Max is the count sentinel, so real job types run from 1 to Max-1.
/// </summary>
public enum NJobType
{
	None, 
	Warrior,
	Mage,
	Hunter,
	Core,
	Fairy,
	Max,
};

/// <summary>
/// The scene ids are positional. Appending at the end keeps existing numeric values, while
/// inserting in the middle shifts every later scene.
/// </summary>
public enum NSceneStage
{
	SceneStage_None,
	SceneStage_Logo,
	SceneStage_Patch,
	SceneStage_Title,
	SceneStage_Lobby,
	SceneStage_LobbyInvade,
	SceneStage_LobbyVisit,
	SceneStage_LobbyLoading,
	SceneStage_Hero,
	SceneStage_Detail,
	SceneStage_HeroItem,
	SceneStage_Promote,
	SceneStage_PromotePresent,
	SceneStage_Enhance,
	SceneStage_EnhancePresent,
	SceneStage_RandLevel,
	SceneStage_RandLevelPresent,
	SceneStage_SkillEnhance,
	SceneStage_Compose,
	SceneStage_SpecialCompose,
	SceneStage_ComposeDirection,
	SceneStage_SealPresent,
	SceneStage_StructCastle,
	SceneStage_Item,
	SceneStage_ItemMake,
	SceneStage_ItemTrade,
	SceneStage_ItemCombine,
	SceneStage_ItemCombinePresent,
	SceneStage_ItemEnhance,
	SceneStage_ItemEnhancePresent,
	SceneStage_Rune,
	SceneStage_Guild,
	SceneStage_GuildSendTroop,
	SceneStage_GuildBuildPresent,
	SceneStage_GuildDeck,
	SceneStage_Friend,
	SceneStage_Achieve,
	SceneStage_Books,
	SceneStage_BooksDetail,
	SceneStage_PromoteDetail,
	SceneStage_Shop,
	SceneStage_SummonShop,
	SceneStage_Aventure,
	SceneStage_AventureLoading,
	SceneStage_Game,
	SceneStage_GameLoading,
	SceneStage_GameResult,
	SceneStage_Invade,
	SceneStage_Multi,
	SceneStage_Lottery,
	SceneStage_LotterySelect,
	SceneStage_ItemLottery,
	SceneStage_LotteryCard_10,
	SceneStage_LotteryItem_10,
	SceneStage_CutScene,
	SceneStage_CutSceneLoading,
	SceneStage_InfiniteSelect,
	SceneStage_Survival,
	SceneStage_SurvivalDeck,
	SceneStage_Challenge,
	SceneStage_ChallengeDeck,
	SceneStage_BattleSelect,
	SceneStage_Temple,
	SceneStage_Story,
	SceneStage_Quest,
	SceneStage_DevilCrystal,
	SceneStage_DevilCrystalPresent,
	SceneStage_DevilCrystalEnhance,
	SceneStage_GameView,
	SceneStage_GameViewLoading,
	SceneStage_SelectServer,
	SceneStage_Dual,
	SceneStage_DualPick,
	SceneStage_Raid,
	SceneStage_RaidDeck,
	SceneStage_RegistLoading,
	SceneStage_Regist,
	SceneStage_Transcend,
	SceneStage_TranscendPresent,
	SceneStage_Daily,
	SceneStage_VisitHero,
	SceneStage_ItemBook,
	SceneStage_RoadTrial,
	SceneStage_RoadTrialDeck,
	SceneStage_ShopPackage,
	SceneStage_SpecialBooks,
	SceneStage_Costume,
	SceneStage_CostumeSet,
	SceneStage_CoinDozer,
	SceneStage_ShowcaseLoading,
	SceneStage_Showcase,
	SceneStage_InfinityDeck,
	SceneStage_Successor,
	SceneStage_HeroDetail,
};

/// <summary>
/// Every action is positional from SessionAction_None = 0. Add new actions at the end to keep
/// stored or sent values valid.
/// </summary>
public enum NSessionAction
{
	SessionAction_None,
	SessionAction_ByGui,
	SessionAction_TroopIn,
	SessionAction_TroopOut,
	SessionAction_TroopMove,
	SessionAction_SerialPurchase,
	SessionAction_RandLevel,
	SessionAction_Trans,
	SessionAction_ToGuildWar,
	SessionAction_GuildSendTroop,
	SessionAction_GuildCastleEdit,
	SessionAction_GuildWatch,
	SessionAction_BookDetail,
	SessionAction_Invade,
	SessionAction_Visit,
	SessionAction_InvadeLog,
	SessionAction_InvadeDeckEdit,
	SessionAction_ChallengeDeckEdit,
	SessionAction_NextAdventure,
	SessionAction_CollectToAdventure,
	SessionAction_HeroDetail,
	SessionAction_RaidDeckEdit,
	SessionAction_SkipTuto,
};

/// <summary>
/// The states progress from Count to CheckConsume to Consume. Max is a count sentinel.
/// </summary>
public enum NConsumEventState
{
	None,
	Count,							//구매개수
	CheckConsume,					//구매가능체크
	Consume,						//실제 구매
	Max,							
};

/// <summary>
/// Idle (0) is the value of an unset result. Only Yse means the purchase may proceed, and every
/// other value is a reason it may not.
/// </summary>
public enum NConsumeResult
{
	Idle,								//idle
	Yse,								//구매가능
	NotCash,							//재화부족
	NotUserLvl,							//유저레벨 체크
	NotDepend,							//선행상품 미구매
	NotBuyLimit,						//구매제한
	Fail,								//실패
};

/// <summary>
/// The values run from -5 to 1, and NONE sits at 2 as an out-of-band value. default(NElementBonus)
/// is 0, which is Plus, not NONE.
/// </summary>
public enum NElementBonus
{
	NegativeZero				          = -5, // 대폭 감소
	Negative                           = -4, // 감소
	NormalNegative                        = -3, // 약간 감소
	SamE                               = -2, // 같은 느낌 상성
	Normal                             = -1, // 보통
	Plus                               = 0,  // 상승
	HighPlus                              = 1,  // 대폭 상승
	NONE                               = 2,  // 예외값
};

/// <summary>
/// Max is a count sentinel at value 4.
/// </summary>
public enum NSkillType
{
	Use,					//1회 사용
	Switch,				//On / Off 선택해서 사용(배치해서 사용된다.)
	Passive,			    //패시브
	Base,					//기본
    Max,
};

/// <summary>
/// Each name lists the parts a skill description shows. Max is the count sentinel.
/// </summary>
public enum NSkillDescType
{
	None,
	DAP,
	DAP_TBuf,
	DAP_SBuf,
	Def_Ad,
	Def_Ap,
	Def_Ad_Ap,
	Def_Ad_Ap_SBuf,
	Def_Ad_Ap_TBuf,
	Def_Ad_Ap_Att,
	Def_Ad_Ap_Att_SBuf,
	Def_Ad_Ap_Att_TBuf,
	Def_Ad_Ap_Att_SSec_SBuf,
	Def_Ad_Ap_Att_TSec_TBuf,
	Def_Ad_Ap_Sec_Per,
	Def_Ad_Ap_Att_SBuf_TBuf,
	Def_Ad_SM_SSec_Att,
	Def_Ad_TM_TSec_Att,
	Def_Ap_SM_SSec_Att,
	Def_Ap_TM_TSec_Att,
	Def_Ad_Ap_SM_SSec_Att,
	Def_Ad_Ap_TM_TSec_Att,
	Def_Ap_SBuf,
	Def_Ap_TBuf,
	Def_Ap_SM_SBuf,
	Def_Ap_TM_TBuf,
	SBuf,
	TBuf,
	SBuf_TBuf,
	SSec,
	TSec,
	SSec_Def,
	TSec_Def,
	SSec_SBuff,
	Max,
};

/// <summary>
/// Fail is 0, so an unset permission reads as failure. Only SkillPermission_Success allows the
/// skill to fire.
/// </summary>
public enum NSkillPermission
{
	SkillPermission_Fail, 							//스킬 사용 실패
	SkillPermission_Success,						//스킬 사용 가능
	SkillPermission_NoSkill,						//스킬이 없음.
	SkillPermission_Mana,							//Mana부족
	SkillPermission_Hp,								//Hp부족
	SkillPermission_Cool,							//Cool 이미 사용됨
	SkillPermission_Grade,							//스킬 등급 부족
	SkillPermission_CardGroup,						//스킬을 쏠수 있는 캐릭터가 아님
	SkillPermission_State,							//현재 상태가 스킬을 사용할 수 없음. 디져서 누워있다던지.. 스턴이라던지..
	SkillPermission_Reserve,						//이전에 다른 스킬을 누르고 예약이 되어있어서 못씀..
	SkillPermission_Death,								//넌 디졌어.
	SkillPermission_Lock,						//스킬 잠겨있어
};

/// <summary>
/// DefaultValue points to Invalid (0x4000), but default(NTutorialState) is still None (0). Each
/// member occupies its own bit, so states can be OR-ed and tested with HasFlag.
/// </summary>
[DefaultValue(NTutorialState.Invalid)]
[System.FlagsAttribute]
public enum NTutorialState
{
	[Description("아무것도 할 필요 없다.")]
	None				= 0x00000,		//0000 0000 0000 0000 - 아무것도 수행할 필요가 없는 상태
	[Description("튜토리얼이 처음인가?")]
	TutorialStart		= 0x00002,		//0000 0000 0000 0010 - 튜토리얼이 처음인가?
	[Description("튜토리얼 끝")]
	TutorialClear		= 0x00004,		//0000 0000 0000 0100 - 튜토리얼을 끝낸 상태
	[Description("완료처리해버림")]
	Invalid				= 0x04000,		//0100 0000 0000 0000 - 모든 업무를 수행하지 않음.
};

/// <summary>
/// The sbyte backing limits values to -128..127, and a cast from a wider integer outside that range
/// wraps.
/// </summary>
public enum NTroopType : sbyte
{
    None = 0,
    Base,
    Pv,
    InvadeP,
};

/// <summary>
/// Slot numbers are 1-based. None = 0 means no slot.
/// </summary>
public enum NTroopSlotNum : sbyte
{
    None = 0,
    Slot_1,
    Slot_2,
    Slot_3,
    Slot_4,
    Slot_5,
};
/// <summary>
/// Troop numbers are 1-based, from 1 to 3. None = 0 means no troop.
/// </summary>
public enum NTroopNum : sbyte
{
    None = 0,
    Troop_1,
    Troop_2,
    Troop_3,
};

/// <summary>
/// TroopsNo_Max is 5, one past the last real troop number.
/// </summary>
public enum NTroopsNo
{
    TroopsNo_None = 0,
    TroopsNo_1,
    TroopsNo_2,
    TroopsNo_3,
    TroopsNo_4,
    TroopsNo_Max,
};

/// <summary>
/// The sbyte backing keeps the wire size at one byte.
/// </summary>
public enum NLoginPlatform : sbyte
{
	None,
	Dev,
	GooglePlay,
	AppleGameCenter,
	TStore,
	NaverAppStore,
};

public enum NOSType : sbyte
{
	None,
	Ios,
	Android,
	Windows,
};

public enum NPlatform
{
	None,
	Android,
	IOS,
};

public enum NItemUseType
{
	None,
	Permanent,
	Count,
	Instant,		//순삭
	Max,
};

/// <summary>
/// The values equal the number of days, so casting to int gives the period length directly. For
/// example, Day_7 casts to 7.
/// </summary>
public enum NTradeDayType
{
	Day_1 = 1,
	Day_3 = 3,
	Day_7 = 7,
};

/// <summary>
/// DefaultValue annotates only. Price is also 0, so default(T) agrees with it here.
/// </summary>
[DefaultValue(NTradeFilterType.Price)]
public enum NTradeFilterType
{
	[Description("가격")]
	Price,
	[Description("만기일")]
	ExpireDate,
};

/// <summary>
/// ASC is 0, so an unset order sorts ascending.
/// </summary>
[DefaultValue(NTradeFilterOrderType.ASC)]
public enum NTradeFilterOrderType
{
	ASC,
	DESC,
};

public enum NSlangType
{
	slang,
	character,
	pvp_bot,
};
//변경 테이블 및 컬럼 변경시 테이블따라 수정해야함 - 프로토콜
public enum NSKillInstType
{
	Skill_None,
	Skill_Base1,
	Skill_Base2,
	Skill_Base3,
	Skill_Cri,
	Skill_Active1,
	Skill_Active2,
	Skill_Active3,
	Skill_Active4,
	Skill_Active5,
	Skill_Ultimate,
	Skill_Devil,		//악마의 결정 스킬
	Skill_Leader,			//캐릭터 리더 스킬
	Skill_Successor,	//캐릭터 계승 스킬
	Skill_Max,
};

/// <summary>
/// DefaultValue and default(T) agree on None (0).
/// </summary>
[DefaultValue(SeasonScheduleWay.None)]
public enum SeasonScheduleWay
{
    [Description ("자동")]
    None = 0,	//None
    [Description("username")]
    Auto,       //회 
    [Description("발동 일자")]
    Manual,	//회 
};

public enum SeasonScheduleState
{
    [Description("시즌 진행 중")]
    Season,	//회 
    [Description("결산 진행 중")]
    Calculate,       //회 
    [Description("결산 종료")]
    EndCalculate,       //회 
};

/// <summary>
/// DefaultValue agrees with default(T): Day is 0.
/// </summary>
[DefaultValue(SeasonRotation.Day)]
public enum SeasonRotation
{
	Day,
	Week,
	Month,
	Year,
};

/// <summary>
/// Ready is 0, so an unset raid reads as Ready.
/// </summary>
[DefaultValue(RaidProgress.Ready)]
public enum RaidProgress
{
    [Description("준비중")]
    Ready,
    [Description("진행중")]
    Progress,
    [Description("종료")]
    End,
};

[DefaultValue(RaidScheduleType.Auto)]
public enum RaidScheduleType
{
    [Description("자동")]
    Auto,
    [Description("수동")]
    Manual,
};
//메세지 종류 추가될때 마다 추가 해야함.
public enum NNotiTarget
{
    [Description("전체 공지")]
    ALL,
    [Description("AOS 공지")]
    AOS,
    [Description("IOS 공지")]
    IOS,
    [Description("개별 공지")]
    EACH
};

/// <summary>
/// MAX is a count sentinel for the bulk-receive groups.
/// </summary>
public enum POST_GROUP
{
    GIFT,		//우편물 일괄수령 보석/골드/티켓
    STAMINA,	//우편물 일괄수령 스태미나
    HONOR,		//우편물 일괄수령 명예
    LOTTERY,	//우편물 일괄수령 복권
    LETTER,		//편지류
    MAX
};

/// <summary>
/// The values are positional. Maintenance1 through Maintenance4 share one description but stay
/// separate values.
/// </summary>
[DefaultValue(NPostType.None)]
public enum NPostType
{
    [Description("이벤트")]
    None,
    [Description("이벤트")]
    Event,
    [Description("출석 보상")]
    Attendance,
    [Description("어둠버서커/화면보기")]
    PvpSeason,
    [Description("추격 랭킹 보상")]
    PvpTier,
    [Description("듀얼")]
    Dual,
    [Description("침략 방어 승리")]
    Invade,
    [Description("레이드 초대")]
    RaidJoin,
    [Description("레이드 종료")]
    RaidClear,
    [Description("길드전")]
    Guildwar,
    [Description("공성전")]
    Castlewar,
    [Description("튜토리얼")]
    Tutorial,
    [Description("거래소")]
    Market,
    [Description("점검 보상")]
    Maintenance1,
    [Description("점검 보상")]
    Maintenance2,
    [Description("점검 보상")]
    Maintenance3,
    [Description("점검 보상")]
    Maintenance4,
    [Description("퀘스트")]
    Achievement,
    [Description("상점")]
    Shop,
    [Description("레벨업")]
    UserLevelup,
    [Description("카드 최대레벨(최초)")]
    CardMaxLevelFirst,
    [Description("카드 최대레벨(반복)")]
    CardMaxLevel,
    [Description("설문 조사")]
    Survey,
    [Description("친구")]
    Friend,
    [Description("길드 출석")]
    GuildAttendence,
    [Description("길드 골드")]
    GuildGold,
    [Description("대격전")]
    DeathTemple,
    [Description("길드 세금")]
    Tax,
    [Description("길드 기여도")]
    Contributiveness,
    [Description("도전의 길")]
    RoadTrial,
    [Description("카드 보관함 초과")]
    Collection,
    [Description("전당포 시스템 변경으로 환급")]
    CashShop,
    [Description("7일 출석 개별상품 구매시 선물")]
    Attendance7Package,
    [Description("출석 다이아 상품 구매시 선물")]
    AttendanceDailyrRubyPackage,
    [Description("출석 골드 상품 구매시 선물")]
    AttendanceDailyGoldPackage,
    [Description("길드 탈퇴 이벤트")]
    GuildSecede,
    [Description("길드 추방 이벤트")]
    GuildDeportation,
    [Description("7일 출석 개별상품 구매시 선물(이벤트)")]
    Attendance7PackageEvent,
    [Description("7일 출석 이벤트")]
    Attendance7Event,
    [Description("Push")]
    Push,
    [Description("버그수정에 대한 사과")]
    Apology,
    [Description("길드 인벤토리")]
    GuildInven,
    [Description("출석 경험치, 골드 상품 구매시 선물")]
    AttendanceExpGoldPackage,	//추가되면 아래 전부 추가
    [Description("출석 공격력, 방어력 상품 구매시 선물")]
    AttendanceAdApPackage,
    [Description("생일 이벤트")]
    Birthday,
    [Description("선물")]
    Gift
}

/// <summary>
/// The values start at 1, so default(NPostSender) is 0, which matches no member. DefaultValue still
/// names Post_Sender_Ravi.
/// </summary>
[DefaultValue(NPostSender.Post_Sender_Ravi)]
public enum NPostSender
{
    [Description("시스템")]
    Post_Sender_Ravi = 1,
    [Description("서포터")]
    Post_Sender_Knight,
    [Description("듀얼")]
    Post_Sender_GM1,
    [Description("침략자")]
    Post_Sender_GM2,
    [Description("레이드")]
    Post_Sender_GM3,
    [Description("방어군")]
    Post_Sender_GM4,
    [Description("선물")]
    Post_Sender_GM5,
}

/// <summary>
/// OK is 0, so an unset access code reads as success.
/// </summary>
public enum NAccessCode
{
    OK,
    VERSION,
    HACK,
    IDPULL,			//중복 로그인 풀려라
    BLACK_USER,
}

public enum KakaoAppLinkType
{
	Inviting,
	Invited,
	Reward
}

public enum PIMSCode
{
    P,
    E,
    S,
    N,
    K,
    U,
};



public enum OSCode
{
    None,
    iOs,
    Android,
    Tizen,
    Windows,
    Etc,
};
/// <summary>
/// The values are explicit past Steam's implicit 8 and OneSDK's 9: Unknown is 99 and Dev is 88.
/// Adding an implicit member after OneSDK yields 10.
/// </summary>
public enum PlatformCode
{
    None = 0,
    Kakao,
    Line,
    Band,
    FaceBook,
    Guest,
    IOS,
    AOS,
    Steam,
    OneSDK,
    Unknown = 99,
    Dev = 88
};

/// <summary>
/// The values start at 1 (Create), so 0 matches no action.
/// </summary>
public enum NGuildSubAction
{
    Create = 1,	     // 길드 생성
    Join,          // 길드 참여
    Secede,        // 길드 탈퇴
    Deportation,   // 길드 추방
    Gold,

};

public enum NGuildState
{
    NGuildState_None,
    NGuildState_DeclBattle,		//공성 선포
    NGuildState_Battle,			//공성 진행
}

public enum NGuildWarState
{
    None,
    Matching,
    Ready,
    War,
    Rest,
}

public enum NGuildLastScreen
{
    None,
    GuildWar_Door,
    GuildWar_Wall,
    GuildWar_Tower,
    GuildWar_Room,
    GuildWar_Lobby,
    Guild_Member,
}

/// <summary>
/// Normal is pinned to 5, which leaves 3 and 4 unused between SubMaster and Normal.
/// default(NGuildGrade) is None.
/// </summary>
public enum NGuildGrade
{
    None = 0,
    Master,			//마스터
    SubMaster,		//부마스터
    Normal = 5,		//일반
}

public enum NGuildPermission
{
    NGuildPermission_GiftGold,		//골드 선물
    NGuildPermission_GiftLottery,	//복권 선물
    NGuildPermission_KickOut,		//추방
}

public enum NGuildRewardType
{
    CONTRIBUTIVENESS,
    TAX,
    ATTENDENCE,
}

/// <summary>
/// The history codes are explicit from 1000 to 1028. Append new codes with the next number rather
/// than reusing one.
/// </summary>
public enum NGuildHistory
{
    Guild_History_Create = 1000,    //길드가 생겼습니다.
    Guild_History_Close = 1001,     //길드가 해체되었습니다.
    Guild_History_Member_Grade_Change = 1002, //길드 부마스터가 (대상)님에서 (변경한사람)님으로 교체되었습니다.
    Guild_History_Info_Edit = 1003,   // 길드정보가 수정되었습니다.

    Guild_History_Sub_Master_Permission = 1004,     // 부마스터 권한 설정
    Guild_History_Join_Public = 1005,   // 길드에 참여되었습니다.
    Guild_History_Secede = 1006,   // 길드에 탈퇴되었습니다.
    Guild_History_Member_Deportation = 1007,   // 길드에 추방되었습니다.

    Guild_History_Join_Req = 1008,        //길드 가입 신청
    Guild_History_Join_Req_Accept = 1009,  //길드 가입 가입 수락
    Guild_History_Join_Req_Cancle = 1010,  //길드 신청 취소
    Guild_History_Join_Req_Reject = 1011,  //길드 신청 거절

    Guild_History_Attendence = 1012,	   // 출석부   
    Guild_History_Attendence_Reward = 1013,//출석부 보상
    Guild_History_Contributiveness_Reward = 1014,   // 기여도 보상
    Guild_History_Tax_Reward = 1015,   // 세금 보상

    Guild_History_Tax_Change = 1016,   // 세율 변경

    Guild_History_Gold_Send = 1017,   // 골드 기부

    Guild_History_Lab_Research = 1018,   // 바크스 연구 완료
    Guild_Histroy_Lab_Research_Assist = 1019,   // 바크스 연구 가속 상세 기재
    Guild_History_Lab_Research_Clear = 1020,   // 바크스 연구 단계 완료 수치 완료라면 자동 발급

    Guild_History_Skill_Research = 1021,//스킬 연구 가속 사용
    Guild_Histroy_Skill_Research_Assist = 1022,// 스킬 연구 완료 수치 갱신 필요
    Guild_History_Skill_Research_Clear = 1023,	// 스킬 연구 단계 완료

    Guild_History_inven_Add = 1024,   // 아이템 입고
    Guild_History_inven_Out = 1025,   // 아이템 출고

    Guild_History_Guild_War_Reward = 1026,			// 길드전 일반 보상
    Guild_History_Guild_War_Match = 1027,			// '길드명' 길드전 매칭
    Guild_History_Guild_War_Match_Cancle = 1028,	// 길드명 길드전 매칭 취소됨
}

/// <summary>
/// Max is a count sentinel.
/// </summary>
public enum NGuildLabState
{
    Normal = 0,
    Research, //연구중
    Max
}

/// <summary>
/// Castle is 0 and Max is the count sentinel at 9, so a per-building array sized by Max covers
/// every building.
/// </summary>
public enum NGuildLaboratory
{
    Castle = 0,
    Training,   // 훈련소    
    Shop,       // 상  점   
    Dungeon,    // 던 전  
    Skill,      // 마법단
    Door,       // 성문
    Wall,       // 성벽
    Tower,      // 망루
    Room,       // 성채
    Max,
}

/// <summary>
/// The values 0 to 7 are the percent-style entries and 8 to 12 are the flat int additions. Max is
/// 13.
/// </summary>
public enum NGuildSkillType
{
    Ad = 0,				// 물리 공격력         
    Armor,				// 물리 방어력
    CardChance,			// 출전카드 + %        
    GoldPersent,		// 골드 획득량 + %
    Ap,					// 마법 공격력 
    Resist,				// 마법 방어력         
    ItemChance,			// 아이템 드랍 확률 + %
    Life,				// HP +                
    AdAdd,				// 물리 공격력 + int
    ArmorAdd,			// 물리 방어력 + int
    ApAdd,				// 마법 공격력 + int
    ResistAdd,			// 마법 방어력 + int
    LifeAdd,			// HP + int
    Max,
}

public enum NGuildSkillState
{
    Normal = 0,
    Research,
    Max
}

public enum NHelpLeftTabType
{
    Skill,
    Equip,
    Tower,
    Guild,
    Emotion,
    Buff,
    RoadTrial,
    Max,
}

/// <summary>
/// None is -1, so tab indexes start at 0 at Skill_Help_01 and run to 13 at RoadTrial_Help_02.
/// </summary>
public enum NHelpTopTabType
{
    None = -1,
    Skill_Help_01 = 0,	//레벨
    Skill_Help_02,		//영웅
    Equip_Help_01,
    Equip_Help_02,
    Equip_Help_03,
    Tower,
    Guild_Help_01,
    Guild_Help_02,
    Guild_Help_03,
    Emotion,
    Buff_Help_01,
    Buff_Help_02,
    RoadTrial_Help_01,
    RoadTrial_Help_02
}

public enum NDungeonProgress
{
    None,
    UserInfo,		//Id, 파티현황  , 자동출정 여부, 출정중인 파티, 출정시간(만료시간 or 출정시간), 최종 횟수
    UserInfoClear,	//위와 동일, 보상에 대한 데이터 추가 * 전멸 클리어 둘다 혹은 보상을 나눌까?
    ClearReward,	//보상 데이터만 가는 케이스
    GiveReward,		//클리어 보상을 지급
}

/// <summary>
/// Fail is handled the same way as an expired dispatch.
/// </summary>
public enum NDungeonPartyState
{
    None,		//초기 값
    Ready,		//출정준비
    Dispatch,	//출정완료
    Complete,	//출정완료
    Expired,	//출정기간 만료(안씀)
    Fail ,		//전멸 - 출정만료와 같은 처리
}

public enum NDungeonType
{
    None = 0,
    Dungeon,		//일반
    RelicStone,		//유물석
    FrogEgg,		//개구리알 (안씀)
    HideTreasure	//숨겨진 보물(안씀)
}
/// <summary>
/// BlackList is pinned to 10, which leaves 9 unused after Legend's 8.
/// </summary>
public enum NInvadeLeague
{
    NInvadeLeague_None,
    NInvadeLeague_Bronz,
    NInvadeLeague_Silver,
    NInvadeLeague_Gold,
    NInvadeLeague_Platinum,
    NInvadeLeague_Master,
    NInvadeLeague_Diamond,
    NInvadeLeague_Champion, //중세계
    NInvadeLeague_Legend,	//그랜드 마스터

    NInvadeLeague_BlackList = 10,//블랙리스트
}
;

public enum NInvadeLeagueStep
{
    NLeagueStep_None,
    NLeagueStep_1,
    NLeagueStep_2,
    NLeagueStep_3,
}

/// <summary>
/// The tens digit carries the league group (1 to 8) and the units digit carries the step. For
/// example, Silver_2 = 22 is group 2, step 2, so value / 10 and value % 10 split it. BlackLeague is
/// 1, outside that scheme.
/// </summary>
public enum NInvadeLeagueEx
{
    None				= 0,
    BlackLeague			= 1,
    Bronz_3				= 11, 
    Bronz_2				= 12, 
    Bronz_1				= 13, 
    Silver_3			= 21, 
    Silver_2			= 22, 
    Silver_1			= 23, 
    Gold_3				= 31, 
    Gold_2				= 32, 
    Gold_1				= 33, 
    Platinum_3			= 41, 
    Platinum_2			= 42, 
    Platinum_1			= 43, 
    Diamond_3			= 51, 
    Diamond_2			= 52, 
    Diamond_1			= 53, 
    Master_1			= 61, 
    Master_2			= 62, 
    Master_3			= 63, 
    Champion_1			= 71, 
    Champion_2			= 72, 
    Champion_3			= 73, 
    Legend				= 81,
}
/// <summary>
/// This repeats the numeric values of NInvadeLeague, including BlackList at 10, so a cast between
/// the two keeps the value.
/// </summary>
public enum NInvadeLeagueGroup
{
    NInvadeLeague_None,
    NInvadeLeague_Bronz,
    NInvadeLeague_Silver,
    NInvadeLeague_Gold,
    NInvadeLeague_Platinum,
    NInvadeLeague_Master,
    NInvadeLeague_Diamond,
    NInvadeLeague_Champion, //중세계
    NInvadeLeague_Legend,	//그랜드 마스터

    NInvadeLeague_BlackList = 10,//블랙리스트
}

public enum NInvadeType
{
    Normal,     //일반 침략
    Revenge     //복수 침략
}

public enum NLeague
{
    NLeague_None,
    NLeague_Bronz,
    NLeague_Silver,
    NLeague_Gold,
    NLeague_Platinum,
    NLeague_Master,
    NLeague_Diamond,
    NLeague_Challenge
}

/// <summary>
/// Max is a count sentinel at 4.
/// </summary>
public enum NLevelOfDifficulty
{
    [Description("쉬움")]
    Easy = 0,
    [Description("보통")]
    Normal,
    [Description("어려움")]
    Epic,
    [Description("매우 어려움")]
    Hell,
    Max,
}

/// <summary>
/// Grades 1 to 6 run from lowest to highest. ItemGrade_Max is 7.
/// </summary>
public enum NItemGrade
{
    [Description("없음")]
    ItemGrade_None = 0,
    [Description("노말")]
    ItemGrade_1,
    [Description("고급")]
    ItemGrade_2,
    [Description("레어")]
    ItemGrade_3,
    [Description("영웅")]
    ItemGrade_4,
    [Description("전설")]
    ItemGrade_5,
    [Description("신화")]
    ItemGrade_6,
    ItemGrade_Max,
};
/// <summary>
/// Each value is an item kind id. Max follows TranscendenceStone (77) and is 78.
/// </summary>
[DefaultValue(NItemType.None)]
[System.FlagsAttribute]
public enum NItemType
{
    None			= 0,
    Weapon			= 1,
    Armor			= 2,
    Gloves			= 3,
    Shose			= 4,
    Ring			= 5,		//반지
    Necklace		= 6,

    DevilCrystal	= 7,

    HighCardLottery = 8,
    HighItemLottery = 9,
    NorCardLottery  = 10,
    NorItemLottery  = 11,
    CardLottery11   = 12,
    ItemLottery11   = 13,

    ChoiceItemLottery       = 14,   // 장비 상자
    ChoiceCardLottery       = 15,   // 카드 상자
    PeriodChoiceCardLottery = 16,   // 기간제 카드 상자
    AttendChoiceCardLottery = 17,   // 출첵 카드 상자
    PeriodChoiceItemLottery = 18,   // 기간제 장비 상자
    PeriodCardLottery		= 19,	// 기간제 카드 뽑기
    PeriodItemLottery		= 20,	// 기간제 장비 뽑기
	HBoxLottery				= 21,	// 세계의 상자
	DBoxLottery				= 22,	// 세계의 상자

    GoodsLottery            = 23,   // 특별상품

    Crystal			= 24,
    Dagger			= 25,
    Flag			= 26,
    Gold			= 27,
    Ruby			= 28,
    Diamond         = 29,
    Medal			= 30,
    LightKey        = 31,
    Portal			= 32,
    Skull			= 33,
    DailyDungeon    = 34,
    Honor           = 35,
    Scales          = 36,
	Seal			= 37,		//인장

    Material        = 38,
    MaterialDevilStone= 39,
    MaterialEnhance = 40,   //강화재료

    MatSkillWater   = 41,
    MatSkillFire    = 42,
    MatSkillWind    = 43,
    MatSkillEarth   = 44,
    MatSkillDark    = 45,
    MatSkillLight   = 46,
    MatSkillSuper   = 47,

    RuneAd          = 48,
    RuneAp          = 49,
    RuneArmor       = 50,
    AutoSkillTicket = 51,
    RelieveTicketHero = 52,
    RelieveTicketItem = 53,
    MaterialAmplify = 54,                   // 장비 진화재료
    BrokeAmplifyProtect = 55,               // 진화 대파방지권
    CardPeriodRemove	= 56,               //기간제 영웅제거권
    ItemPeriodRemove	= 57,               //기간제 장비제거권
    WePeriodRemove		= 58,				//기간제 무기 제거권
    ArPeriodRemove		= 59,				//기간제 갑옷 제거권
    AcPeriodRemove		= 60,				//기간제 악세사리 제거권
    TranscendenceKeep	= 61,				//초월 결정 보호 횟수
    RebornMaterial		= 62,				//소울보석
    MoneyMaterial		= 63,				//머니재료
    Mithril				= 64,		        //미스릴

    RebornTicket		= 65,		        //환생 티켓
    InvenBox			= 66,		        //인벤토리 상자
    FormationBox		= 67,		        //진형 개방권
    AccountExpItem		= 68,		        //계정 경험치 포인트

    UnEquipFree			= 69,		//장착해제
    ContractCancleFree	= 70,		//계약해제

    BuffItem			= 71,				//버프아이템

    Skill100Extract		= 72,	//100% 스킬 추출권
    DisenchantFree		= 73,	// 분해 무료
    Trophy				= 74,	//트로피

    FreeTicketDailyDungeon		= 75,	// 데일리 던전 정령의 성(무료)
    FreeTicketRaid				= 76,	// 15.05 레이드 무료 입장권

	TranscendenceStone			= 77,
    Max,
};

public enum NItemAmplifyFailType
{
    None,
    Minus,
    Zero,
    Broken,
}

public enum NItemBuffType
{
    Item_None,
    Item_Normal,
    Item_Amp,
    Item_Set,
}

public enum NItemDBCategory
{
    None,
    Ruby,
    Gold,
    Coin,
    Crystal,
    Item,
    Card,
}

/// <summary>
/// DefaultValue is None, which is also 0, so an empty Expire field maps to None.
/// </summary>
[DefaultValue(NItemExpireType.None)]    // Expire가 비어있는 경우 None으로
public enum NItemExpireType
{
    None,
    PeriodEnable,
    PeriodDisable,
    AttendenceNotUse,
    AttendenceEnable,
    AttendenceDisable,

}

[DefaultValue(NItemGroup.None)]    // GroupType이 비어있는 경우 None;으로
[System.FlagsAttribute]
public enum NItemGroup
{
    None,
    Card,                       // 영웅 카드
    Item,                       // 장비
    Material,                   // 재료 아이템
    Lottery,                    // 뽑기 아이템 - 선택권 카드, 선택 권장에 사용 가능한 뽑기아이템, 선택권 기간제 아이템, 장비 상자, 영웅 상자
    ItemLottery,                // 뽑기 아이템 - 장비 뽑기
    CardLottery,                // 뽑기 아이템 - 영웅 뽑기
    Goods,                      // 기타 상품
    Ticket,                     // 각종 이용 가능한 티켓
    WeType,                     // 무기
    ArType,                     // 갑옷
    AcType,                     // 장신구
}

/// <summary>
/// The values line up with NItemGrade: None through Myth are 0 to 6, and End is 7.
/// </summary>
public enum NItemGradeName
{
    [Description("없음")]
    None = 0,
    [Description("노말")]
    Nomal,
    [Description("고급")]
    Luxury,
    [Description("레어")]
    Rare,
    [Description("영웅")]
    Hero,
    [Description("전설")]
    Legend,
    [Description("신화")]
    Myth,
    End
}

/// <summary>
/// Disable is 0, so a missing trade flag means the item is not tradable.
/// </summary>
[DefaultValue(NItemTrade.Disable)]    // 거래여부가 없는 경우 거래금지
public enum NItemTrade
{
    Disable = 0,                // 거래 불가능. 보상에서 바로 Inven으로
    Able = 1,                   // 거래 가능. 보상 상태는 TradeInven.
}

[DefaultValue(NItemTradeCategory.None)]
public enum NItemTradeCategory
{
    None = 0,
    Weapons = 1,
    Armors = 2,
    Accessory = 3,
    Etc = 4,
}

public enum NCardGenderType
{
    None = 0,
    Male = 1,
    Female = 2
}

// 클라이언트와 서버 양쪽 모두에서 오버롤이 없는 형태로 체크할 수 있으나 쪼개는 것도 그리 기분이 좋진 않구려.
// 상품을 기간제로 판매할 때 아이템 그룹 타입이 None상태로 온다.
[DefaultValue(NRewardReposit.None)]    // 아이템 검증 시 벨류값 None 처리
public enum NRewardReposit
{
    None = 0,
    CardInven       = 1,                       // 인벤토리 - 영웅카드
    ItemInven       = 2,                       // 인벤토리 - 장비아이템
    GoldInven       = 3,                       // 인벤토리 - 게임 재화 - 골드
    RubyInven       = 4,                       // 인벤토리 - 게임 재화 - 다이아
    FlagInven       = 5,                       // 인벤토리 - 화폐 재화 - 투기장의 증표
    CrystalInven    = 6,                       // 인벤토리 - 게임 재화 - 크리스탈
    DiamondInven    = 7,                       // 인벤토리 - 화폐 재화 - 모험의 결정
    HonorInven      = 8,                       // 인벤토리 - 사용 불가능한 재화
    AccountExpInven   = 9,                       // 인벤토리 - 게임 재화 - 계정 경험치
    CardExpInven    = 10,                       // 인벤토리 - 게임 재화 - 카드 경험치
    ItemInvenFromTrade   = 11,                       // 인벤토리 - 장비아이템 (거래 가능한 장비아이템이 가는 인벤토리입니다)
    DaggerInven     = 12,                   // 인벤토리 - 화폐 재화 - 단검
    LightKeyInven    = 13,               // 인벤토리 - 화폐 재화 - 빛의 열쇠
    PortalInven     = 14,                   // 인벤토리 - 화폐 재화 - 유물석
    SkullInven      = 15,                    // 인벤토리 - 화폐 재화 - 해골
    MileageInven      = 16,                  // 인벤토리 - 화폐 재화 - 길드 코인
    ScalesInven     = 17,                   // 인벤토리 - 화폐 재화 - 투기장의 천칭
    GoodsInven      = 18,                   // 인벤토리 - 특별상품
	SealInven		= 19,					// 인벤토리 - 인장
	TrophyInven		= 20,					// 인벤토리 - 트로피
	CostumeInven	= 21,					// 인벤토리 - 코스튬
    Max
}

/// <summary>
/// These are single bits, so a result may carry several at once. Testing Obtain with == fails if
/// another bit is also set.
/// </summary>
[System.FlagsAttribute]
public enum NRewardResult
{
    None         = 0,                        // 초기값
    Obtain       = 1 << 0,                   // 결과 Flag - 아이템을 얻을 수 있음 , if (NRewardResult.Obatin == Result) { Inven Add }
    Error        = 1 << 1,                   // 결과 Flag - 에러 발생함
    DataError    = 1 << 2                   // 결과 Flag - 데이터값 오류
}

/// <summary>
/// Each path is one bit from 0 to 19, so they combine with |. None is 0 and never matches a HasFlag
/// test except on itself.
/// </summary>
[DefaultValue(NRewardWay.None)]             // 획득 경로가 없는 경우 가상의 경로, 있을 수 업슴
[System.FlagsAttribute]
public enum NRewardWay
{
    None            = 0 << 0,
    Clear           = 1 << 0,                   // 획득 경로 - 클리어
    First           = 1 << 1,                   // 획득 경로 - 최초
    Drop            = 1 << 2,                   // 획득 경로 - 드롭
    Event           = 1 << 3,                   // 획득 경로 - 이벤트
    QuestTalk       = 1 << 4,              // 획득 경로 - 대화 - 미사용
    Post            = 1 << 5,                   // 획득 경로 - 우편
    TutorialClear   = 1 << 6,          // 획득 경로 - 튜토리얼
    Push            = 1 << 7,                   // 획득 경로 - 푸쉬
    QuestSelect     = 1 << 8,          // 획득 경로 - 퀘스트 - 미사용
    Market          = 1 << 9,                   // 획득 경로 - 거래소
    Shop            = 1 << 10,                  // 획득 경로 - 상점
    ShopBonus       = 1 << 11,              // 획득 경로 - 추가 보상(상점)
    Gimmick         = 1 << 12,                  // 획득 경로 - 기믹(황금상자, 뽑기등)
    Bonus           = 1 << 13,              // 획득 경로 - 추가 보상(상점, 황금 상자 등?)
    EpicDrop        = 1 << 14,           // 획득 경로 - 에픽 모표 드랍
    Decomposition   = 1 << 15,      // 획득 경로 - 분해 - 경로에도 드랍할 의도라면 테스트 할 때 문제 발생 가능함
    Mine            = 1 << 16,           // 획득 경로 - 광산
	Guild			= 1 << 17,			// 길드
    GuildWar        = 1 << 18,          // 길드전
	BuffReset		= 1 << 19,					//버프리셋의 보상
}

/// <summary>
/// Nothing is the last value, at 5, and stands for an empty cell.
/// </summary>
public enum NRollingReward
{
    Seven,    //컬정시 리스트 맨 위 7  
    Goldbar,   //금괴 
    Box,
    Ruby,   // 다이아몬드 
    Wall,    // 벽돌 
    Nothing  //. - 빈칸 
}

/// <summary>
/// Granted is 0 and denied is -1, so any negative value reads as not granted.
/// </summary>
public enum NNativeAndroidPermissionStatus
{
    PERMISSION_GRANTED = 0,      // PERMISSION 을 얻었을 경우
    PERMISSION_DENIED = -1,
}
;
//01. 파라미터
public enum AnalyticsType
{
    Currency_Type,          //필수! 결제 재화명 
    Currency_Amount,        //필수! 결제 재화량 
    Currency_balance,       //필수! 결제이후 재화 보유량 
    Currency_Event,          //필수! 재화소모시도 or 재화획득  
    Currency_Reason         //결제 재화 사용된 이유 
}
//02. 파라미터
public enum TutorialAnalytics
{
    Tutorial_Ver,          //필수! tutorial 버전
    Tutorial_Step,         //필수! Tutorial 버전별 Tutorial 단계 
}
//03. 파라미터
public enum StageSelectAnalytics
{
    Stage_Code,          //필수! 스테이지 코드(스테이지 위치) 
    Stage_Name,          //필수! 스테이지 타입(아수라 신전, 죽음의 성)
    Select_TroopCode,    //필수! 참여진형 코드 
    Select_Difficult,    //필수! 선택난이도(레이드, 과거 안보임) 
}
//04. 파라미터
public enum StageEndAnalytics
{
    Stage_Code,          //필수! 스테이지 코드(스테이지 위치) 
    StageEnd_Result       //기간 이벤트 머니
}
//05. 파라미터
public enum StartGuildWarAnalytics
{
    Guild_name,          //필수! 소속 길드 명 
    War_Type,            //필수! 길드전 or 길드 레이드 
}
//06. 파라미터
public enum EndGuildWarAnalytics
{
    Guild_name,          //필수! 소속 길드 명 
    War_Type,            //필수! 길드전 or 길드 레이드 
    War_Result,          //필수! 리그 결과 승리 or 패배  
    War_Reward_Currency, //필수! 보상 통화종류 (ex: Gold, Ruby, KeyLight )
    War_Reward_Count     //필수! 보상 통화량 (ex : 20, 25, 30 ) 
}
//07. 파라미터
public enum Start_PVPAnalytics
{
    League_Group_Ranking,          //필수! 소속 리그 그룹 랭킹 (ex: 8000) 
    War_Type            ,            //필수! 일반 or 복수혈전  
}
//08. 파라미터
public enum End_PVPAnalytics
{
    League_Group_Ranking,          //필수! 소속 리그 그룹 랭킹 (ex: 8000) 
    League_Group,                  //필수! 소속 리그 그룹 명 BlackList 2Group
    War_Type            ,           //필수! 일반 or 복수혈전  
    War_Result,                     //필수! 리그 결과 승리 or 패배  
    War_Reward_Currency,            //필수! 보상 통화종류 (ex: Gold, Ruby, KeyLight )
    War_Reward_Count,               //필수! 보상 통화량 (ex : 20, 25, 30 )
    Total_Count                    //필수! Invade (루비 구입 포함) 진입 총 획들을 다 차감한 잔입 횟수 
}
//09. 파라미터
public enum Start_CastleWarAnalytics
{
    Map_Event_code,          //필수! 공정전 이벤트 코드 
    Map_Event_Name,          //필수! 공성전 이벤트 
    Select_Level,           //필수! 난이도 1,2,3,4 
    Select_Troopcode,       //필수! 참여 진형 코드 
}
public enum StartCrusaderConAnalytics
{
    Left_Time,          // 남은 시간 
    Current_Room,          //현재 참여 방 
    Select_Troop_code,  //참여 진형
}
public enum EndCrusaderConAnalytics
{
    Left_Time,          // 남은 시간 
    Current_Room,          //현재 참여 방 
    Select_Troop_code,  //참여 진형
}
public enum EndCastle_WarAnalytics
{
    Map_Event_code,          //필수! 공정전 이벤트 코드 
    Select_Level,           //필수! 난이도 1,2,3,4  
    League_Result,          //필수! 리그 결과 승리 or 패배   
    Game_Reward_Currency,   //필수! 보상 통화 종류 (ex : Gold, Ruby, KeyLight ) 
    Game_Reward_Count,      //필수! 보상 통화량 (ex : 25000, 999999) 
    Game_Progress_Floor,   //필수! 진행 단계 (ex : 1단계, 2단계, 3단계) 
    Select_Troopcode,       //필수! 참여 진형 코드 
    Total_Count             // 필수! Invade 진입 총 획들을 다 차감한 잔입 횟수 
}
//10. 파라미터
public enum StartLobbyLinkAnalytics
{
    Current_Room,          //현재 방  
    Link_Domain,          //링크 도메인 
    ActivityCampaign,     //필수! 어뷰저 참조용 
}
//11. 파라미터
public enum EnterPaidPackageAnalytics
{
}
//13. 파라미터
public enum ExitPaidPackageAnalytics
{
    Buy_Success_YN      // Y, N 
}
//16. 파라미터
public enum ContentPause_StartAnalytics
{
    Content_Pause_cause       //컨텐츠 일시 중지 이유 
}
//17. 파라미터
public enum ContentPause_ENDAnalytics
{
    AdEnd_PlayPlay_Token       //광고 실행으로 사용하지 않는 방식 해당안됨 
}
//18. 파라미터
public enum ContentPlayPause_StartAnalytics
{
}
//19. 파라미터
public enum ContentPlayPause_ENDAnalytics
{
}
//20. 파라미터
public enum BaseTroopChangeAnalytics
{
    TroopChange_Page               //전역 진형교체 버튼이 있는 곳 표시   EX : Lobby, Deck, Home   
}
//21. 파라미터
public enum CashShopFlatFormAnalytics
{
    Cash_shop_page_visit_type                       //캐쉬샵 어떤 화면에서 방문 했는지 어떤 컨텐츠를 보기 위해 방문했는지 까지 구분  EX : Play Free Reward, Upgades Magic Tokens   
}
//22. 파라미터
public enum CashShopBuyAnalytics
{
    Cash_Shop_Buy_Product,               //구매 상품 
    Cash_Shop_Buy_Price            ,     //재화 가격  VAT포함된 원화값 int
}
//23. 파라미터
public enum HeroSummonGasyaAnalytics
{
    Gasya_Select_Product,               //구매 상품 
    Gasya_Select_Price        ,         //재화 가격  VAT포함된 원화값 int
    Current_Room,                       //현재 방 
}
//24. 파라미터
public enum HeroSummonResultAnalytics
{
    Summon_Reward_Count_5_Star      ,         //5성 등급 영웅 수  int
    Summon_Reward_Count_4_Star,               //4성 등급 영웅수   int
    Summon_Step                       ,       //소환 단계 ( ex : Pre-Stage, main, Mid, Post Stage )
    Summon_Type                               //소환 타입
}
//25. 파라미터
public enum EquipSummonGasyaAnalytics
{
    Gasya_Select_Product,               //구매 상품 
    Gasya_Select_Price        ,         //재화 가격  VAT포함된 원화값 int
    Current_Room,                       //현재 방 
}
//26. 파라미터
public enum EquipSummonResultAnalytics
{
    Summon_Reward_Count_B_Grade      ,         //B 이상 등급  장비 수  int
    Summon_Reward_Count_A_Grade,               //A 이상 등급  장비 수  int
    Summon_Step                     ,          //소환 단계 ( ex : Pre-Stage, main, Mid, Post Stage )
    Summon_Type                               //소환 타입
}
//27. 파라미터
public enum HeroEnchantAnalytics
{
    Enchant_Select_Quality                     ,       //강화 선택 등급  ( ex : 이상의 등급카드 N, R, H, E, L, All Checked Grade )
    Enchant_Card_cnt                           ,       //강화 카드 (재료) 비중         
    Enchant_Select_Material                    ,       //강화 선택 재료  ( ex : 재료 N, R, H, E, L, All Checked Grade )  
    Enchant_Material_class                             //강화재료 종류
}
//28. 파라미터
public enum DailyDungeonEnterAnalytics
{
    Left_Count            ,       // 남은 입장 횟수  
    Select_Stage_cnt,             //일일 던전 진행 단계 
    Select_Troop_code,             //참여 진형 코드 
}
public enum DailyDungEnterFreeTicket
{
    Left_Count            ,       // 남은 입장 횟수   
    Select_Stage_cnt,             //일일 던전 진행 단계 
    Select_Troop_code,             //참여 진형 코드 
}
//29. 파라미터
public enum DailyDungeonEndAnalytics
{
    Stage_Count          ,       //일일 던전 진행 단계 
    Current_Troopcode,    //남은 입장 횟수 
    Dungeon_Result,     //던전 결과 진행 실패/성공  
}
public enum DailyDungEndFreeTicket
{
    Stage_Count          ,       //일일 던전 진행 단계 
    Current_Troopcode,    //남은 입장 횟수 
    Dungeon_Result,     //던전 결과 진행 실패/성공  
}
//30. 파라미터
public enum StartGuestDungeonAnalytics
{
    Stage_count        ,       // 클리어한 단계 
    Select_Troop_code  ,       //참여 진형 코드 
}
public enum DownloadAssetsComplete
{
    BuildID        ,       // 클리어한 단계 
}
;
