/*
 * Holds the game's fixed tuning numbers (limits, prices, timers, rates, stage index offsets and
 * reward factors) as fields grouped into static nested classes, read as NConstantsCS.Group.Field.
 * There are no methods, so data only flows out to whatever reads these fields. Most fields are
 * static readonly: each nested class evaluates its initializers once, in textual order, when that
 * class is first touched, while Define uses const values that are copied into callers at compile
 * time. A few fields are computed from others (ExpDefine's level caps,
 * BasicExchangeRate.ONE_RUBY_TO_GOLD), which ties them to declaration order and to other groups.
 * Fields declared without an initializer hold their type's default, zero.
 */
using System;
using UnityEngine;

/// <summary>
/// Outer holder class; it is not static, so it can be instantiated, but an instance carries nothing
/// because the one direct field and every nested class are static.
/// </summary>
public class NConstantsCS
{
    /// <summary>
    /// A static readonly bool is fixed once the outer class initializes and cannot be toggled at
    /// run time; changing it means rebuilding.
    /// </summary>
    public static readonly bool USE_ASYNC_SCENE_LOAD = true;

    #region GameSettings

    /// <summary>
    /// All seven fields are single-precision floats. The F and f suffixes mean the same type, so
    /// 1.1f is stored as the nearest float and will not compare equal to the double 1.1.
    /// </summary>
    public static class GameSetting
    {
        //Game Setting
        public static readonly float
            DefAcceleration = 1.1f,

            Acceleration = 1.6F,
            AddUltiAcceleration = 2F,
            AddWaveAcceleration = 0.8f,

            AccelerationQA = 0.8F,
            SkillMonopolyTime = 0.75f,
            MonopolyTimeScale = 0.32F;
    }

    #endregion

    #region Define

    /// <summary>
    /// Unlike the other groups these are const, so their values are compiled into every caller;
    /// changing one needs the callers rebuilt as well. The grade numbers run 1 to 6 with no gaps,
    /// matching Restriction.MaxCardGrade = 6.
    /// </summary>
    public static class Define
    {
        //카드 등급 (1 ~ 6)
        public const int
            CARD_GRADE_NORMAL = 1,
            CARD_GRADE_MAGIC = 2,
            CARD_GRADE_RARE = 3,
            CARD_GRADE_LEGEND = 4,
            CARD_GRADE_MONARCH = 5,
            CARD_GRADE_DIMENSION = 6;

        //주력 카드 그룹
        public const int
            CARD_GROUP_TWICE_151 = 151,
            CARD_GROUP_THRICE_301 = 301;
    }

    #endregion

    #region Communication_Contract

    /// <summary>
    /// The four timing and retry values use three different numeric types (double, ushort, float).
    /// Arithmetic mixing SERVER_WAIT_SEC with a double promotes the float to double; 60 is exact in
    /// both, so no rounding creeps in.
    /// </summary>
    public static class CommunicationContract
    {
        // Auth Server
        public static readonly double HEAR_BEAT_TIME = 60.0;
        public static readonly ushort TRYSEND_MAX = 3;
        public static readonly double SEND_WAIT_SEC = 1.0;
        public static readonly float SERVER_WAIT_SEC = 60;
    }

    #endregion

    #region ClientVersion

    /// <summary>
    /// A ulong number fixed at type initialization; nothing in this class compares or increments
    /// it.
    /// </summary>
    public static class ClientVersion
    {
        public static readonly ulong CLIENT_VERSION = 11691;
    }

    #endregion

    #region Restriction

    /// <summary>
    /// Fields here are grouped by declaration rather than by type: ushort length limits, int
    /// inventory caps, uint level and grade caps, then unrelated encryption and mail settings.
    /// </summary>
    public static class Restriction
    {
        //닉네임 길이
        public static readonly ushort
            NICK_NAME_LENGHT_MIN = 2,
            NICK_NAME_LENGHT_MAX = 7,
            SELF_INTRODUCTION_LENGHT_MIN = 2,
            SELF_INTRODUCTION_LENGHT_MAX = 64;

        //인벤토리 
        public static readonly int MaxInvenItemCount = 200;
        public static readonly int MaxInvenCardCount = 200;

        /// <summary>
        /// MaxCardLevel is read by ExpDefine.CARD_NORMAL_MAX_LEVEL, so changing it moves
        /// ExpDefine.CARD_MAX_LEVEL too: 30 + 10 gives 40 today.
        /// </summary>
        public static readonly uint
            MaxUserLevel = 200,
            MaxCardLevel = 30,
            MaxCardGrade = 6,
            MaxItemGrade = 6,
            MaxGuildLevel = 50,
            MaxGuildGateLevel = 50,
            InfinityTowerPattern = 6;


        /// <summary>
        /// Declared as int, while the neighbouring caps are uint; comparing it with a uint promotes
        /// both sides to long, so no sign problem arises for these positive values.
        /// </summary>
        public static readonly int InfiniteTowerMaxStage = 30;

        public static readonly uint InfinityTowerDefaultSeasonDays = 7;

        /// <summary>
        /// Flag stored next to the key and IV strings that follow; as static readonly it is fixed
        /// when Restriction initializes.
        /// </summary>
        public static readonly bool UsePacketEncrypt = true;
        public static readonly string PacketEncryptKey = "YOUR_PACKET_ENCRYPT_KEY_32_CHARS";
        public static readonly string PacketEncryptIV = "YOUR_IV_16_CHARS";

        //post
        public static readonly uint
            ReadPostCount = 30, // 최대 30개 까지 조회 가능(우편 리스트)
            PostUpdateTime = 5; // 5분마다 갱신(우편 리스트)

        //Decomposition
        public static readonly uint
            HeroSellCount = 15,
            ItemSellCount = 15,
            CardDeCompose = 15,
            ItemDeCompose = 15,
            HeroDecompositionCount = 15,
            ItemDecompositionCount = 15;

        /// <summary>
        /// Zero, the default for int, so any grade passes a "grade &gt;= this" check.
        /// </summary>
        public static readonly int CardDeComposeMinGrade = 0;

        //Post Command
        public static readonly DateTime PostMinValue = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Local);
        /// <summary>
        /// Declared int, while the neighbouring PostMaxCnt is uint, so comparisons between the two
        /// widen both to long.
        /// </summary>
        public static readonly int PostMessageMax = 80;
        public static readonly uint PostMaxCnt = 100; //리스트화면 총 표시될 우편 갯수
    }

    #endregion

    #region FiveDefine

    /// <summary>
    /// DropNone has no initializer, so it is 0 and stays distinct from the two count limits of 3.
    /// </summary>
    public static class FiveDefine
    {
        //드랍아이템
        public static readonly uint
            DropNone,
            StageDropItemMaxCount = 3,
            StageRewardItemMaxCount = 3;

        /// <summary>
        /// BaseTroopNumber has no initializer and is therefore 0, one below PvpTroopNumber.
        /// </summary>
        public static readonly byte
            BaseTroopNumber,
            PvpTroopNumber = 1;

        //Pvp Mode Point 초기값
        public static readonly int PvpInitPoint = 800;

        //Check Unequip
        public static readonly byte
            DaggerDecreaseCount = 1,
            FlagDecreaseCount = 1,
            SkullDecreaseCount = 1,
            InfiniteTowerUseLightKey = 1;
    }

    #endregion

    #region WealthDefine

    /// <summary>
    /// All caps are uint, whose ceiling is about 4.29 billion. GOLD_CNT_MAX at 999,999,999 leaves
    /// room for adding two full balances (1,999,999,998) without wrapping.
    /// </summary>
    public static class WealthDefine
    {
        //max wealth cout (가질 수 있는 최대한도)
        public static readonly uint
            GOLD_CNT_MAX = 999999999,
            RUBY_CNT_MAX = 99999999,
            DIA_CNT_MAX = 99999,
            HONOR_CNT_MAX = 10000,
            CRYSTAL_AUTO_CHARGE_CNT_MAX = 10,
            CRYSTAL_CNT_MAX = 9999;

        /// <summary>
        /// Expressed in seconds: 600 s is 10 minutes per automatic crystal, up to
        /// CRYSTAL_AUTO_CHARGE_CNT_MAX. The ruby purchase below trades 15 rubies for 10 crystals.
        /// </summary>
        public static readonly double CRYSTAL_AUTO_CHARGE_SEC = 600;

        //충전하는데 필요한 루비 , 충전으로 얻을수 있는 개수
        public static readonly uint
            CRYSTAL_CHARGE_NEED_RUBY = 15,
            CRYSTAL_CHARGE_CNT_BY_RUBY = 10;

        //dagger cout (가질 수 있는 최대한도)
        public static readonly uint DAGGER_AUTO_CHARGE_CNT_MAX = 5, DAGGER_CNT_MAX = 5; //자동충전, 최대한도 개수

        /// <summary>
        /// 30 * 60 is integer math giving 1800, then widened to double, so the value is exactly
        /// 1800.0 seconds. GCRYSTAL, LIGHTKEY and SKULL repeat the same expression as separate
        /// fields, so editing one does not change the others.
        /// </summary>
        public static readonly double DAGGER_AUTO_CHARGE_SEC = 30 * 60;

        //충전하는데 필요한 루비 , 충전으로 얻을수 있는 개수
        public static readonly uint DAGGER_CHARGE_NEED_RUBY = 30;


        //gcrystal cout (가질 수 있는 최대한도) // 남은 갯수
        public static readonly uint GCRYSTAL_AUTO_CHARGE_CNT_MAX = 10, GCRYSTAL_CNT_MAX = 5; //자동충전, 최대한도 개수

        public static readonly double GCRYSTAL_AUTO_CHARGE_SEC = 30 * 60;

        //충전하는데 필요한 루비 , 충전으로 얻을수 있는 개수
        public static readonly uint GCRYSTAL_CHARGE_NEED_RUBY = 30;

        //light key cout (가질 수 있는 최대한도)
        public static readonly uint LIGHTKEY_AUTO_CHARGE_CNT_MAX = 5, LIGHTKEY_CNT_MAX = 9999; // 자동충전, 최대한도 개수

        public static readonly double LIGHTKEY_AUTO_CHARGE_SEC = 30 * 60;

        //충전하는데 필요한 루비 , 충전으로 얻을수 있는 개수
        public static readonly uint LIGHTKEY_CHARGE_NEED_RUBY = 30;


        //skull cout (가질 수 있는 최대한도)
        public static readonly uint SKULL_AUTO_CHARGE_CNT_MAX = 5, SKULL_CNT_MAX = 5; // 자동충전, 최대한도 개수

        public static readonly double SKULL_AUTO_CHARGE_SEC = 30 * 60;

        //충전하는데 필요한 루비 , 충전으로 얻을수 있는 개수
        public static readonly uint SKULL_CHARGE_NEED_RUBY = 30;

        // Daily Count Max
        public static readonly uint DAILY_CNT_MAX = 1;

        //Flag CntMax
        public static readonly uint FLAG_CNT_MAX = 999999999;

        //user level up add crystal factor
        public static readonly int USER_LEVEL_UP_ADD_CRYSTAL_FACTOR = 10;

        //신성 포탈 구입 가능횟수
        public static readonly ushort PORTAL_CNT_MAX = 5;

        //SCALES
        public static readonly uint SCALES_CNT_MAX = 999999999;
        
        //SEAL
        public static readonly uint SEAL_CNT_MAX = 9999;
        
        //Trophy
        public static readonly uint TROPHY_CNT_MAX = 999999;



    }

    #endregion WealthDefine

    #region CCU

    /// <summary>
    /// Interval as an int; no unit is stated in the code.
    /// </summary>
    public static class CCU
    {
        //CCU 체크 간격
        public static readonly int CCU_CHECK_TIME = 3;
    }

    #endregion

    #region RoadTrialDefine

    public static class RoadTrialDefine
    {
        /// <summary>
        /// No initializer, so MAX_INIT_COUNT is 0, unlike MAX_INIT_RUBY_COUNT = 1 below it.
        /// </summary>
        public static readonly byte MAX_INIT_COUNT;

        /// <summary>
        /// Stage index base as int; RoadTrial shares the numbering space with the other offsets in
        /// this file (7001, 8001, 40001, 50001, 71000, 81000, 90000, 91001), so a new offset must
        /// not overlap these ranges.
        /// </summary>
        public static readonly int START_STAGE_INDEX = 71000;

        //Ruby 카운트 
        public static readonly uint INIT_RUBY_NUM = 500;

        //최대 카운트
        public static readonly byte MAX_INIT_RUBY_COUNT = 1;

        /// <summary>
        /// Byte caps allow values up to 255; both the stage and difficulty caps are 10.
        /// </summary>
        public static readonly byte MAX_STAGE_INDEX = 10;

        //최대 난이도
        public static readonly byte MAX_DIFFICULTY = 10;
    }

    #endregion

    #region InvadeDefine

    /// <summary>
    /// Mixes uint counts, gold amounts, minutes and shield times in one declaration; the only
    /// grouping is the blank lines between them.
    /// </summary>
    public static class InvadeDefine
    {
        //패기 강화 양이 바뀌는 단계
        public static readonly uint
            MAX_MINING_PER_DAY = 10,
            MINING_MINUTE = 60,
            UPDATE_GOLD = 10000,
            UPDATE_GOLD_BAR = 1,
            UPDATE_MITHRIL = 1,
            UPDATE_SEAL = 1,

            BASE_MINING_ENHANCE_GOLD = 6000,
            CHANGE_MINING_ENHANCE_GOLD = 40000,

            BASE_MINING_COUNT = 50,
            MINING_ENHANCE_CHANGE_FACTOR = 15,
            CHANGE_MINING_ENHANCE = 20,
            MAX_MINING_ENHANCE = 40,

            GOLD_ORE_STORAGE_CHANGE_FATOR = 1500,
            START_GOLD_ORE_STORAGE_MAX = 5000,


            DEFAULT_SHEILD_TIME = 3,
            INVADED_SHEILD_TIME = 3;

        /// <summary>
        /// No initializer, so WEAPON_ENHANCE_FACTOR is 0; a product with it is 0 and a division by
        /// it fails.
        /// </summary>
        public static readonly uint
            WEAPON_ENHANCE_FACTOR;

        //방어도구 강화 종류 (enhance_type)
        public enum eINVADE_ENCHANT_TYPE
        {
            /// <summary>
            /// Enum members take implicit values LevelUp = 0, Enchant = 1, Evolve = 2; reordering
            /// them changes any stored or transmitted number.
            /// </summary>
            LevelUp,
            Enchant,
            Evolve,
        }

        //대환전 수수료
        public static readonly double
            GOLD_EXCHANGE = 0.025,
            GOLD_BAR_EXCHANGE = 2500,
            MITHRIL_EXCHANGE = 5000,
            SEAL_EXCHANGE = 5000,

            MINING_ENHANCE_FACTOR = 0.1,
            GOLD_ORE_STORAGE_FATOR = 0.1;

        //시스템 채굴 조각
        public static readonly double INVADE_GOLDORE_SYSTEM;

        //최대 패기 강화 x레벨
        public static readonly byte
            MAX_WEAPON_ENHANCE = 5,
            INVADE_WEAPON_MAX_LEVEL = 30,
            INVADE_WEAPON_MAX_ENHANCE = 5,
            INVADE_WEAPON_MAX_EVOLVE = 5;

        //Invade Stage Index 시작
        public static readonly int START_INVADE_STAGE = 91001;

        //매칭비용
        public static readonly uint MATCH_NEED_GOLD_ORE = 1429;

        //무기강화 5까지 가능
        public static readonly uint
            INVADE_WEAPON_LEVEL_UP_RUBY = 10,
            INVADE_WEAPON_LEVEL_UP_GOLD = 30000,
            INVADE_WEAPON_ENHANCE_RUBY = 100,
            INVADE_WEAPON_ENHANCE_GOLD = 300000,
            INVADE_WEAPON_EVOLVE_RUBY = 200,
            INVADE_WEAPON_EVOLVE_MITHRIL = 6;

        // matching시 제외 유저 숫자
        public static readonly int INVADE_EXCEPT_FIND_USER_CNT = 10;

        //매칭 하려는 유저가 없을 경우 짐승에게 선물할 채굴조각을 조회할 리스트 갯수
        public static readonly long MAX_GET_MATCH_TAKE_CNT = 50;

        //침공전 채굴 조각 획득량 상대방 보유량 실시간 계산값
        public static readonly double INVADE_GOLDORE_USER = 0.7;

        //침공 제한 시간
        public static readonly double INVADE_GAME_LIMIT_TIME = 600;

        //침공 연승 숫자
        public static readonly ushort INVADE_CONTINUITY_MAX_COUNT = 15;
    }

    #endregion InvadeDefine

    #region InvadeStealPenalty

    /// <summary>
    /// Six double penalty rates rising from 0.05 to 0.95, then ten uint gold caps. The caps are
    /// repeated in MaxStealGoldByLevel below as separate literals.
    /// </summary>
    public static class InvadeStealPenalty
    {
        //스틸 패널티
        public static readonly double STEAL_PENALTY_1 = 0.05,
            STEAL_PENALTY_2 = 0.1,
            STEAL_PENALTY_3 = 0.25,
            STEAL_PENALTY_4 = 0.5,
            STEAL_PENALTY_5 = 0.75,
            STEAL_PENALTY_6 = 0.95;

        //레벨 별 패널티 최대값
        public static readonly uint
            STEAL_GOLD_MAX_1 = 5000,
            STEAL_GOLD_MAX_2 = 10000,
            STEAL_GOLD_MAX_3 = 25000,
            STEAL_GOLD_MAX_4 = 50000,
            STEAL_GOLD_MAX_5 = 75000,

            STEAL_GOLD_MAX_6 = 100000,
            STEAL_GOLD_MAX_7 = 150000,
            STEAL_GOLD_MAX_8 = 200000,
            STEAL_GOLD_MAX_9 = 250000,
            STEAL_GOLD_MAX_10 = 300000;

        /// <summary>
        /// Ten entries, indexes 0 to 9, where index 0 holds the same 5000 as STEAL_GOLD_MAX_1 and
        /// index 9 the same 300000 as STEAL_GOLD_MAX_10. It is an independent copy, so editing the
        /// uint fields does not update it. Being readonly, only the reference is fixed; any code
        /// can still overwrite an element and every reader sees the change.
        /// </summary>
        public static readonly int[] MaxStealGoldByLevel = new int[]
        {
            5000,
            10000,
            25000,
            50000,
            75000,
            100000,
            150000,
            200000,
            250000,
            300000
        };
    }
    #endregion InvadeStealPenalty

    #region BasicExchangeRate

    /// <summary>
    /// Exchange base ratios: CASH, GOLD and the two HIGH_CLASS values are ushort, while RUBY and
    /// ADVENTURE_PLAY_TIME_MINUTE are double.
    /// </summary>
    public static class BasicExchangeRate
    {
        // 기본 환율 비율
        public static readonly ushort CASH = 100;
        public static readonly ushort GOLD = 4000;
        public static readonly double RUBY = 1;
        public static readonly ushort HIGH_CLASS_CARD = 30; // 별5
        public static readonly ushort HIGH_CLASS_ITEM = 20;
        public static readonly double ADVENTURE_PLAY_TIME_MINUTE = 1.5;

        /// <summary>
        /// Dividing ushort GOLD by double RUBY gives floating-point division: 4000 / 1.0 = 4000.0.
        /// This line must stay below GOLD and RUBY; initializers run top to bottom, so if it were
        /// moved above them it would compute 0 / 0.0 and store NaN.
        /// </summary>
        public static readonly double ONE_RUBY_TO_GOLD = (GOLD / RUBY);
    }

    #endregion BasicExchangeRate

    #region CardEnhanceDefine

    /// <summary>
    /// Two ushort factors 4 and 8; ItemSellDefine uses the same field names with double the values
    /// (8 and 16), so callers must qualify the class name.
    /// </summary>
    public static class CardSellDefine
    {
        public static readonly ushort VARIABLE_1 = 4; // 임의의 변수(V)

        public static readonly ushort VARIABLE_2 = 8; // 임의의 변수(V)
    }

    #endregion CardEnhanceDefine

    #region ItemEnhanceDefine

    public static class ItemSellDefine
    {
        public static readonly ushort VARIABLE_1 = 8; // 임의의 변수(V)

        public static readonly ushort VARIABLE_2 = 16; // 임의의 변수(V)

        /// <summary>
        /// Int gold amount; 50000 also fits ushort, but int keeps products from overflowing for
        /// reasonable multipliers.
        /// </summary>
        public static readonly int GOLD_METERIAL = 50000;
    }

    #endregion ItemEnhanceDefine

    #region CardRandLevelDefine

    /// <summary>
    /// The minimum and maximum random levels are short, 2 and 6, so min &lt; max holds; the ruby
    /// factor is a separate ushort.
    /// </summary>
    public static class CardRandLevelDefine
    {
        //Random Level - 카드 루비 가격 비율
        public static readonly ushort CARD_RANDLEVEL_RUBY_FACTOR = 30;

        //최소 발생 레벨
        public static readonly short CARD_RANDLEVEL_MIN = 2;

        //최대 발생 레벨
        public static readonly short CARD_RANDLEVEL_MAX = 6;
    }

    #endregion CardRandLevelDefine

    #region CardEnhanceDefine

    /// <summary>
    /// Multiplying the ushort factors here by other ushorts promotes the math to int in C#, so
    /// results do not wrap at 65535.
    /// </summary>
    public static class CardEnhanceDefine
    {
        //강화 기본 팩터
        public static readonly ushort MAX_CARD_ENHANCE_LEVEL = 5; // 카드 강화 레벨 최대 (1 ~ 5)

        /// <summary>
        /// The integer point factor 13 pairs with double multipliers 1.1 and 1.3 for higher grades;
        /// any expression mixing them becomes double.
        /// </summary>
        public static readonly ushort CARD_ENHANCE_POINT_FACTOR = 13; // 전투력 인자
        public static readonly double CARD_ENHANCE_POINT_FACTOR_5_GRADE = 1.1; // 하늘, 그림자 카드 추가 인자
        public static readonly double CARD_ENHANCE_POINT_FACTOR_6_GRADE = 1.3; // 달 카드 추가 인자

        //강화 골드 가격 비율
        public static readonly ushort CARD_ENHANCE_GOLD_FACTOR = 160;

        //1회 강화시 소모되는 최대 재료 카드 갯수
        public static readonly ushort MAX_CARD_ENHANCE_METERIAL_CNT = 12;
    }

    #endregion CardEnhanceDefine

    #region CardSuccessorDefine

    /// <summary>
    /// Requirements for the successor step are bytes: grade 6 matches the highest grade in Define,
    /// and level 40 equals ExpDefine.CARD_MAX_LEVEL, not the plain card cap of 30.
    /// </summary>
    public static class CardSuccessorDefine
    {
        //카드 전승 필요조건
        public static readonly byte
            CARD_SUCCESSOR_NEED_GRADE = 6, // 별님 이상
            CARD_SUCCESSOR_NEED_LEVEL = 40; // 40레벨 이상

        public static readonly byte CARD_SUCCESSOR_NEED_ENHANCE = 5;


        //카드 전승 MAX 레벨
        public static readonly ushort MAX_CARD_SUCCESSOR_LEVEL = 5;

        //전승 포인트 증가 비용
        public static readonly ushort CARD_SUCCESSOR_POINT_UP_NEED_GOLD = 500;

        //전승 레벨 비용
        public static readonly uint CARD_SUCCESSOR_LEVEL_UP_NEED_GOLD = 1000000;
        /// <summary>
        /// Grade 6 again, declared separately from CARD_SUCCESSOR_NEED_GRADE, so the two can be
        /// changed independently.
        /// </summary>
        public static readonly byte CARD_SUCCESSOR_LEVEL_UP_CORE_GRADE = 6;

        // 전승 시 전투력 Factor (1+(2.35*2.35-1.8*DestinyPoint-CardLevel*3)/100)
        public static readonly ushort
            CARD_SUCCESSOR_POINT_MUL_FACTOR_01 = 5; // DestinyPoint에 곱해지는 인자 ( value1 * DestinyPoint + value4 ) / 100

        /// <summary>
        /// Factors 02 and 05 are ushort while 03, 04 and the add factor are float; any expression
        /// combining them is computed in float, for example 2 * 0.1f = 0.2f.
        /// </summary>
        public static readonly ushort CARD_SUCCESSOR_POINT_MUL_FACTOR_02 = 2; // cardLevel 에 곱해지는 인자
        public static readonly float CARD_SUCCESSOR_POINT_MUL_FACTOR_03 = 0.1f; // 1.8  = DestinyPoint 1포인트당 증가량
        public static readonly float CARD_SUCCESSOR_POINT_MUL_FACTOR_04 = 0.01f; // 0.03 = CardLevel 1 포인트당 증가량 한번만
        public static readonly ushort CARD_SUCCESSOR_POINT_MUL_FACTOR_05 = 160; // 전투력 수식에서 사용하는 N인자
        public static readonly float CARD_SUCCESSOR_POINT_ADD_FACTOR_01 = 0.7f; // 카드포인트+ floor(원본 카드전투력 * 0.7 / 12)
    }

    #endregion CardSuccessorDefine

    #region CardPromoteDefine

    /// <summary>
    /// 40000 fits ushort (max 65535), but multiplying it by a level promotes to int, so 40000 * 5 =
    /// 200000 is not truncated.
    /// </summary>
    public static class CardPromoteDefine
    {
        //승급비용
        public static readonly ushort CARD_PROMOTE_GOLD_FACTOR = 40000;
    }

    #endregion CardPromoteDefine

    #region CardTranscendenceDefine

    public static class CardTranscendenceDefine
    {
        /// <summary>
        /// No initializer, so the material item index is 0; the group index 2131 below is set
        /// separately.
        /// </summary>
        public static readonly uint CARD_TRANSCENDENCE_MATERIAL_ITEM_INDEX;

        //환생카드 MAX 5단계
        public static readonly ushort CARD_TRANSCENDENCE_MAX_LEVEL = 5;

        public static readonly ushort CARD_TRANSCENDENCE_ADD_LEVEL = 2;

        //필요 골드
        public static readonly uint CARD_TRANSCENDENCE_NEED_GOLD = 300000;

        //필요 재료(소울 성)
        public static readonly uint CARD_TRANSCENDENCE_MATERIAL_GROUP_INDEX = 2131;

        //강화 성급
        public static readonly uint CARD_TRANSCENDENCE_NEED_GRADE = 6,

            CARD_TRANSCENDENCE_NEED_ENHANCE = 5;
    }

    #endregion CardTranscendenceDefine

    #region CardComposeDefine

    public static class CardComposeDefine
    {
        /// <summary>
        /// Factor 1 is double, factors 2 and 3 are ushort, the chance id is a byte (170 of a 255
        /// range), and the costs are uint.
        /// </summary>
        public static readonly double CARD_COMPOSE_FACTOR_1 = 4.2;
        public static readonly ushort CARD_COMPOSE_FACTOR_2 = 40000;
        public static readonly ushort CARD_COMPOSE_FACTOR_3 = 10000; //드래곤카드는 강화 레벨 상관없이 고정

        public static readonly byte CARD_COMPOSE_CHANCE_ID = 170;
        public static readonly uint CARD_COMPOSE_NEED_DIA = 100;
        public static readonly uint CARD_COMPOSE_6GRADE_NEED_GOLD = 650000;
        public static readonly uint CARD_COMPOSE_6GRADE_NEED_DIA = 150;
    }

    #endregion CardComposeDefine

    #region CardSpecialComposeDefine

    public static class CardSpecialComposeDefine
    {
        /// <summary>
        /// The literal 1.75F is a float widened to double; 1.75 is exactly representable, so the
        /// stored double is exactly 1.75.
        /// </summary>
        public static readonly double CARD_SPECIAL_COMPOSE_FACTOR_1 = 1.75F;
        public static readonly ushort CARD_SPECIAL_COMPOSE_FACTOR_2 = 30000; // 전설 카드 Max 한강 강화 재료갯수
        /// <summary>
        /// No initializer, so factor 3 is 0.
        /// </summary>
        public static readonly ushort CARD_SPECIAL_COMPOSE_FACTOR_3;
    }

    #endregion CardSpecialComposeDefine

    #region CardDeCombineDefine

    /// <summary>
    /// The two arrays are read in parallel: entry i of BASE_COUNT goes with entry i of
    /// REWARD_ITEM_INDEX. For example index 1 pairs count 2 with item 8100, and index 3 pairs count
    /// 1 with 8104. Both have six entries, and adding to one needs the same slot in the other.
    /// </summary>
    public static class CardDeCombineDefine
    {
        //- 분해 시 지급되는 아이템 1 이상 : 기본 지급량 × 지급 확률 / 100

        //- 강화석 - 역천조각을 제외한 재료 아이템 갯수
        public static readonly uint[] CARD_DECOMBINE_REWARD_ITEM_BASE_COUNT = {1, 2, 3, 1, 1, 1};

        /// <summary>
        /// The first three entries repeat 8100, so the index of an entry, not the item number,
        /// tells slots 0 to 2 apart.
        /// </summary>
        public static readonly uint[] CARD_DECOMBINE_REWARD_ITEM_INDEX =
        {
            8100, // 강화석
            8100, // 강화석
            8100, // 강화석
            8104, // 창세주조
            8105, // 용맹의주조
            8106 // 지옥불주조
        };
    }

    #endregion CardDeCombineDefine

    #region ItemEnhanceDefine

    public static class ItemEnhanceDefine
    {
        //강화 기본 팩터
        public static readonly ushort MAX_ITEM_ENHANCE_LEVEL = 5; // 카드 강화 레벨 최대 (1 ~ 5)

        /// <summary>
        /// Item point factor 6 versus 13 for cards; the grade multipliers 1.1 and 1.3 match
        /// CardEnhanceDefine's but are separate fields.
        /// </summary>
        public static readonly ushort ITEM_ENHANCE_POINT_FACTOR = 6; // 전투력 인자

        public static readonly double ITEM_ENHNACE_PINT_5_GRADE_FACTOR = 1.1; // 하늘, 그림자 무기 전투력 인자
        public static readonly double ITEM_ENHNACE_PINT_6_GRADE_FACTOR = 1.3; // 달 무기 전투력 인자

        //강화 골드 가격 비율
        public static readonly ushort ITEM_ENHANCE_GOLD_FACTOR = 160;

        //1회 강화시 소모되는 최대 재료 카드 갯수
        public static readonly ushort MAX_ITEM_ENHANCE_METERIAL_CNT = 12;
    }

    #endregion ItemEnhanceDefine

    #region ItemCombineDefine

    /// <summary>
    /// A single uint gold factor; no other field here refers to it.
    /// </summary>
    public static class ItemCombineDefine
    {
        public static readonly uint ITEM_COMBINE_NEED_GOLD_FACTOR = 3200;
    }

    #endregion ItemCombineDefine

    #region ItemDecomposition

    public static class ItemDecomposition
    {
        /// <summary>
        /// The plain and D variants hold identical values (3000 gold, 1 ruby) as independent
        /// fields, so they can diverge if one is edited.
        /// </summary>
        public static readonly uint ITEM_DECOMPOSITION_GOLD_FACTOR = 3000;
        public static readonly uint ITEM_DECOMPOSITION_RUBY_FACTOR = 1;

        public static readonly uint ITEM_DECOMPOSITION_D_GOLD_FACTOR = 3000;
        public static readonly uint ITEM_DECOMPOSITION_D_RUBY_FACTOR = 1;
    }

    #endregion ItemDecomposition

    #region ItemBuffAwaken

    public static class ItemBuffAwaken
    {
        /// <summary>
        /// Each line pairs a gold factor with a stone factor for one operation: make 50000/50,
        /// change 10000/25, amplify level up 20000/10.
        /// </summary>
        public static readonly uint ITEM_BUFF_MAKE_FACTOR_GOLD = 50000, ITEM_BUFF_MAKE_FACTOR_STONE = 50; //각성수치 최초 설정
        public static readonly uint ITEM_BUFF_CHANGE_FACTOR_GOLD = 10000, ITEM_BUFF_CHANGE_FACTOR_STONE = 25; //각성수치 변경
        public static readonly uint ITEM_BUFF_AMPLIFY_LEVEL_UP_GOLD = 20000, ITEM_BUFF_AMPLIFY_LEVEL_UP_STONE = 10; //각성수치 증폭 레벨 상승

        /// <summary>
        /// Ushort cap of 10 amplify levels, separate from the uint reward factors.
        /// </summary>
        public static readonly ushort ITEM_BUFF_MAX_AMPLIFY_LEVEL = 10; //최대 각성수치 증폭 레벨

        public static readonly uint ITEM_BUFF_RESET_REWARD_COUNT_FACTOR = 50; //각성 초기화 보상 갯수 산정 인수
        public static readonly uint ITEM_BUFF_RESET_AMP_REWARD_COUNT_FACTOR = 30; //각성 증폭수치 초기화 보상 갯수 산정 인수

        /// <summary>
        /// Uint item index given directly as a number here instead of being looked up.
        /// </summary>
        public static readonly uint ITEM_BUFF_RESET_REWARD_ITEM_INDEX = 5900; //고각강석(서버에 DB가 셋업되지 않기때문에 테이블에 설정값을 넣어줘야한다)
    }

    #endregion ItemBuffAwaken

    #region ItemRuneCombineDefine

    public static class ItemRuneCombineDefine
    {
        /// <summary>
        /// Uint count of materials for one rune upgrade.
        /// </summary>
        public static readonly uint ITEM_RUNE_UPGRADE_MATERIAL_CNT = 5;
    }

    #endregion ItemRuneCombineDefine

    #region ItemDevilCrystalDefine

    public static class ItemDevilCrystalDefine
    {
        /// <summary>
        /// Ushort factors; 40000 is near the ushort limit but products are computed in int.
        /// </summary>
        public static readonly ushort DEVIL_CONTRACT_GOLD_FACTOR = 40000;
        public static readonly ushort DEVIL_UNCONTRACT_DIAMOND_FACTOR = 13;
        public static readonly ushort DEVIL_UNCONTRACT_RUBY_FACTOR = 20;
    }

    #endregion ItemDevilCrystalDefine

    #region SkillDefine

    public static class SkillDefine
    {
        /// <summary>
        /// Grade 4 as ushort, matching Define.CARD_GRADE_LEGEND in value but not linked to it.
        /// </summary>
        public static readonly ushort MIN_CARD_GRADE = 4;

        public static readonly ushort MAX_SKILL_LEVEL = 10;
        /// <summary>
        /// Normal skills cost 10000 gold, ultimate and devil 20000; the stone factors below follow
        /// the same 10/20/20 pattern.
        /// </summary>
        public static readonly ushort NORMAL_SKILL_ENHANCE_GOLD_FACTOR = 10000, ULTIMATE_SKILL_ENHANCE_GOLD_FACTOR = 20000, DEVIL_SKILL_ENHANCE_GOLD_FACTOR = 20000;

        public static readonly ushort NORMAL_SKILL_ENHANCE_STONE_FACTOR = 10,
            ULTIMATE_SKILL_ENHANCE_STONE_FACTOR = 20,
            DEVIL_SKILL_ENHANCE_STONE_FACTOR = 20;
    }

    #endregion SkillDefine

    #region SkillExtraction

    public static class SkillExtraction
    {
        /// <summary>
        /// Ushort minimum ticket count of 1 and a uint ruby price of 100.
        /// </summary>
        public static readonly ushort NEED_TICKET_MIN = 1;

        //필요 ruby 가격
        public static readonly uint NEED_RUBY_PRICE = 100;
    }

    #endregion SkillExtraction

    #region ExpDefine

    /// <summary>
    /// The level caps below are computed at type initialization from Restriction.MaxCardLevel (30)
    /// and CardTranscendenceDefine (5 * 2 = 10, ushort multiply promoted to int, then
    /// Convert.ToUInt32), giving CARD_MAX_LEVEL = 40. They rely on textual order: CARD_MAX_LEVEL is
    /// declared after the two parts it adds; moved above them it would read both as 0.
    /// </summary>
    public static class ExpDefine
    {
        public static readonly float CARD_EXP_FACTOR = 5.5f;
        /// <summary>
        /// A separate literal, not computed from CARD_EXP_FACTOR, so changing 5.5 alone leaves this
        /// at 11.0.
        /// </summary>
        public static readonly float CARD_EXP_TRANSCENDENCE_FACTOR = 11.0f; // Card Exp Factor(5.5) * 2
        public static readonly float CARD_EXP_GRADE_FACTOR = 1.7f;

        public static readonly short USER_EXP_FACTOR = 64;
        /// <summary>
        /// Short factors; user and guild exp factors double per tier in the values here (64, 128,
        /// 512 for the gate).
        /// </summary>
        public static readonly short USER_EXP_INCREASE_LEVEL = 40;

        public static readonly short GUILD_EXP_FACTOR = 128;
        /// <summary>
        /// INCREASE_OF_GUILD_EXP_LEVEL is int while the neighbouring guild values are short; mixed
        /// arithmetic promotes to int.
        /// </summary>
        public static readonly int INCREASE_OF_GUILD_EXP_LEVEL = 11;
        public static readonly short INCREASE_OF_GUILD_EXP_MUL = 5;

        public static readonly short GUILD_GATE_EXP_FACTOR = 512;

        // 카드 최대 레벨 = 30(Max) + 환생 카드 +10 레벨 추가 * 5 단계 강화
        public static readonly uint
            CARD_NORMAL_MAX_LEVEL = Restriction.MaxCardLevel,
            CARD_TRANSCENDENCE_ADD_LEVEL = Convert.ToUInt32(CardTranscendenceDefine.CARD_TRANSCENDENCE_MAX_LEVEL *
                                                            CardTranscendenceDefine.CARD_TRANSCENDENCE_ADD_LEVEL),
            CARD_TRANSCENDENCE_SUBTRAC_EXP = 13900,
            CARD_MAX_LEVEL = CARD_NORMAL_MAX_LEVEL + CARD_TRANSCENDENCE_ADD_LEVEL; // 카드 최대 레벨 = 40 (Lv Max + 환생 레벨);
    }

    #endregion ExpDefine

    #region RemovePeriodDefine

    public static class RemovePeriodDefine
    {
        // 다이아 <-> 시간(분) <-> 기간제 한시 구매
        public static readonly short DIAMOND_FACTOR = 20;

        /// <summary>
        /// 60 * 24 * 7 = 10080, computed as int at type initialization; all five lottery periods
        /// hold this same value as separate fields.
        /// </summary>
        public static readonly int AttendenceChoiceCardLotteryPeriod = 60 * 24 * 7;
        public static readonly int ChoiceCardLotteryPeriod = 60 * 24 * 7;
        public static readonly int ChoiceItemLotteryPeriod = 60 * 24 * 7;
        public static readonly int CardLotteryPeriod = 60 * 24 * 7;
        public static readonly int ItemLotteryPeriod = 60 * 24 * 7;
        /// <summary>
        /// -1, a value none of the positive periods above can take.
        /// </summary>
        public static readonly int UnLimit = -1;
    }

    #endregion RemovePeriodDefine

    #region EventGame

    public static class EventGame
    {
        /// <summary>
        /// 스테이지 90000번대 부터 이벤트 게임 시작, 이벤트 게임은 게임별 State를 교체하여 해당 이벤트 처리
        /// </summary>
        public static readonly int EVENT_GAME_STAGE_BEGIN = 90000;


        /// <summary>
        /// 이벤트 불도저 게임 Point 최대값
        /// </summary>
        public static readonly int EVENT_GAME_DOZER_ADD_RUBY_MAX = 800;
        /// <summary>
        /// Four int caps beside the ruby cap of 800: gold bars 10, boxes 5, coins 999, stars 30.
        /// </summary>
        public static readonly int EVENT_GAME_DOZER_ADD_GOLD_BAR_MAX = 10;
        public static readonly int EVENT_GAME_DOZER_ADD_BOX_MAX = 5;
        public static readonly int EVENT_GAME_DOZER_COIN_MAX = 999;
        public static readonly int EVENT_GAME_DOZER_STAR_MAX = 30;
    }

    #endregion EventGame

    #region Exchange

    //화폐 교환 관련 출력
    public static class Exchange
    {
        /// <summary>
        /// Uint rate of 200 gold per ruby, distinct from BasicExchangeRate.ONE_RUBY_TO_GOLD
        /// (4000.0); the two are unrelated fields.
        /// </summary>
        public static readonly uint GOLD_PER_RUBY = 200; //루비 당 골드 교환량 
    }

    #endregion Exchange

    #region ItemUnEquip 

    public static class ItemUnEquip
    {
        /// <summary>
        /// Six entries ordered as the trailing comment lists them; the first three are 0 and index
        /// 5 holds 100000, the same value as SET_UNEQUIP_FACTOR but as a separate literal. Elements
        /// can be overwritten at run time because only the array reference is readonly.
        /// </summary>
        public static readonly uint[] UNEQUIP_FACTOR = { 0, 0, 0, 25000, 50000, 100000 }; //weapon, helm, armor, Ring, neck, set
        public static readonly uint SET_UNEQUIP_FACTOR = 100000;

        public static readonly ushort NEED_FREE_TICKET_MIN = 1;
    }

    #endregion ItemUnEquip 

    #region CampEnhanceDefine 

    /// <summary>
    /// Ushort factors; VARIABLE_2_GUIlD is 10000, ten times VARIABLE_2, and keeps its mixed-case
    /// spelling.
    /// </summary>
    public static class CampEnhanceDefine
    {
        public static readonly ushort VARIABLE_1 = 300;
        public static readonly ushort VARIABLE_2 = 1000;
        public static readonly ushort VARIABLE_2_GUIlD = 10000;
    }

    #endregion CampEnhanceDefine 

    #region Adventure 

    public static class AdventureDefine
    {
        //<!--1회전 기본금 펙터
        public static readonly double CLEAR_GOLD_BASIC_GOLD = 650;

        //최대 스타
        public static readonly byte MAX_CLEAR_STAR = 3,

            STAR_REWARD_DIVISION_FACTOR = 5;

        //-난이도 펙터(스테이지 난이도별 틀 개량으로 신규 추가)
        public static readonly double
            CLEAR_GOLD_DIFFICULTY_EASY = 1.0, //1-3
            CLEAR_GOLD_DIFFICULTY_NORMAL = 2.0, //1-6
            CLEAR_GOLD_DIFFICULTY_EPIC = 3.0, //1-9
            CLEAR_GOLD_DIFFICULTY_WORLD2_EASY = 3.5, //2-1
            CLEAR_GOLD_DIFFICULTY_WORLD2_NORMAL = 4.0, //2-6
            CLEAR_GOLD_DIFFICULTY_WORLD2_EPIC = 4.5, //2-9
            CLEAR_GOLD_DIFFICULTY_WORLD3_EASY = 5.0, //3-1
            CLEAR_GOLD_DIFFICULTY_WORLD3_NORMAL = 5.5, //3-6
            CLEAR_GOLD_DIFFICULTY_WORLD3_EPIC = 6.0; //3-9

        //<!--카드 경험치 획득-->
        public static readonly double CARD_EXP_FACTOR_1 = 100;

        /// <summary>
        /// A ushort next to the double CARD_EXP_FACTOR_1; mixing them yields double.
        /// </summary>
        public static readonly ushort CARD_EXP_FACTOR_2 = 15;

        //1회전 펙터
        public static readonly double CARD_EXP_FIRST_FACTOR = 2,

            //2회전 펙터
            CARD_EXP_REPEAT_FACTOR = 0.7;

        //<!--계정 경험치-->
        public static readonly double
            ACCOUNT_EXP_FACTOR_1 = 600,
            ACCOUNT_EXP_FACTOR_LOG = 1.1;

        //모험 계속 루비
        public static readonly uint COMMON_CONTINUE_RUBY = 220;
        /// <summary>
        /// Four entries each; for CONTINUE_RUBY index 0 is 10 and index 3 jumps to 50. The dungeon
        /// and diamond arrays below also have four entries, so the same index range 0 to 3 applies
        /// to all four.
        /// </summary>
        public static readonly uint[] CONTINUE_RUBY = { 10, 12, 14, 50 };
        public static readonly uint[] CONTINUE_DUNGEON_RUBY = { 20, 50, 80, 110 };

        //모험 계속 신성
        public static readonly uint[]
            CONTINUE_DIAMOND = { 1, 2, 2, 4 },
            CONTINUE_DUNGEON_DIAMOND = { 2, 5, 8, 11 };

        /// <summary>
        /// Uint seconds and price; 3600 seconds is one hour.
        /// </summary>
        public static readonly uint
            NADVENTURE_LIMIT_TIME = 3600, //config 밖으로 뺏음
            AUTO_CONTINUE_GAME_PRICE = 200;

        //<!--스테이지별 클리어 시간, 루프형: 초단위-->
        public static readonly uint[] ADVENTURE_CLEARTIME = { 60, 90, 90, 120, 120, 150, 90, 120 };

        /// <summary>
        /// The charge counts fall as difficulty rises: easy 5, normal 2, epic 1.
        /// </summary>
        public static readonly uint
            EPIC_MONSERT_CHARGE_EASY = 5,
            EPIC_MONSERT_CHARGE_NORMAL = 2,
            EPIC_MONSERT_CHARGE_EPIC = 1,
            ACHIEVEMENT_CARD_LEVEL_MAX_COUNT = 200;
    }


    #endregion Adventure

    #region InfinityDefine

    public static class InfinityDefine
    {
        /// <summary>
        /// Ushort floor cap of 30, equal to Restriction.InfiniteTowerMaxStage but declared
        /// separately; MAX_PATTERN is a byte 3.
        /// </summary>
        public static readonly ushort MAX_FLOOR = 30; //Infinity 최대 층
        public static readonly byte MAX_PATTERN = 3; //무한 패턴수

        public static readonly ushort CHARGE_KEY_RUBY_FACTOR = 30; //Key 충전 1 key당 30 ruby

        /// <summary>
        /// Uint base cost of 20; the factor below is a ushort 2, so any product of the two is
        /// computed as uint.
        /// </summary>
        public static readonly uint CONTINUE_RUBY = 20; // 째시 Change Level에서 ContinueCount 0이면 20Ruby, 실패시 마다 1Ruby씩 추가

        public static readonly uint CONTINUE_DIAMOND = 3;

        /// <summary>
        /// Int stage offsets 40001 and 50001 are 10000 apart.
        /// </summary>
        public static readonly int START_INFI_STAGE_OFFSET = 40001;
        public static readonly int START_DRAGON_STAGE_OFFSET = 50001;

        public static readonly ushort CONTINUE_RUBY_FACTOR = 2; // 2.5 :해당 비율로 Continue금액이 추가됨
    }

    #endregion InfinityDefine

    #region 퀘스트 보상Define
    public static class QuestStageRewardDefine
    {
        /// <summary>
        /// SEL_QUEST_NONE has no initializer and is 0; the reward kinds follow as 1 to 5 in byte.
        /// </summary>
        public static readonly byte
            SEL_QUEST_NONE,
            SEL_QUEST_REWARD_EXP = 1,
            SEL_QUEST_REWARD_JEWEL = 2,
            SEL_QUEST_REWARD_GOLD = 3,
            SEL_QUEST_REWARD_ITEM = 4,
            SEL_QUEST_REWARD_CARD = 5;
    }

    #endregion

    #region 퀘스트 클리어State

    public static class QuestClear
    {
        /// <summary>
        /// QUEST_NOT_CLEAR defaults to 0 and QUEST_CLEAR is 1.
        /// </summary>
        public static readonly byte
            QUEST_NOT_CLEAR,
            QUEST_CLEAR = 1;
    }

    #endregion 퀘스트 클리어State

    #region GuildDefine

    public static class GuildDefine
    {
        //길드 경험치 쌓이는 기본값
        public static readonly uint GUILD_EXP_BASE_FACTOR = 128;
        /// <summary>
        /// Neither field has an initializer, so both are 0.
        /// </summary>
        public static readonly int CASTLE_DEVELOP_BASE_MIN, DEVELOP_BASE_MIN;

        /// <summary>
        /// Int limits; RANK_COUNT_MAX is 100 and the guildless rank count is half that at 50.
        /// </summary>
        public static readonly int GUILD_MEMBER_GRADE_OVER_DAY = 20, //20일이 지나면 길드장 마스터 인담
            TAX_RATIO_MAX = 50, //세율 최대값
            RANK_PAGE_MAX = 10,
            RANK_COUNT_MAX_NONE_GUILD = 50,
            RANK_COUNT_MAX = 100;

        /// <summary>
        /// Byte limits, each at most 255; the largest here is GUILD_JOIN_RECV_USER_MAX at 100.
        /// </summary>
        public static readonly byte SEND_GOLD_DAILY_MAX_CNT = 5, //일일 최대 선물할 수 있는 횟수
            GUILD_DEFAULT_MEMBER_COUNT = 10, //길드 멤버 수
            GUILD_INCREASE_MEMBER_COUNT = 5, //길드 멤버 증가되는 수
            GUILD_SUB_MASTER_MAX = 2, //부마스터 길이 최대 수
            GUILD_JOIN_RECV_USER_MAX = 100, //길드 가입 요청수 최대
            GUILD_JOIN_REQ_USER_DAILY_MAX = 10, //길드 신청 최대(일별)
            GUILD_LEAVE_INTERVAL = 1; //길드 가입 신청 재수락 제한

        public static readonly ushort INCREASE_OF_DEVELOP_LEVEL = 10;

        //조각상 인자
        public static readonly int CASTLE_DEVELOP_MUL_MIN = 800; // 384 ± ( (생성자의 길드레벨 - 10) x 24 )
        /// <summary>
        /// Float factor beside int multipliers; multiplying CASTLE_DEVELOP_MUL_MIN (800) by it
        /// gives float 8000.
        /// </summary>
        public static readonly float CASTLE_DEVELOP_INCREASE_MIN_FACTOR = 10F; // DEVELOP_INCREASE_MIN_FACTOR 레벨당 24씩 감소

        //헤라클레스 인자
        public static readonly int DEVELOP_MUL_MIN = 300; // 200 ± ( (생성자의 길드레벨 - 10) x 10 )
        public static readonly float DEVELOP_INCREASE_MIN_FACTOR = 10F; // DEVELOP_INCREASE_MIN_FACTOR 레벨당 10씩 감소

        //조각상 인자
        public static readonly int
            CASTLE_DEVELOP_MUL_GOLD = 10000, // 500 * ( 개발 룬의 레벨 + ( (생성자의 길드레벨 - 10) / 10 ) )
            CASTLE_DEVELOP_BASE_GOLD = 15000; // 5000 * ( 개발 룬의 레벨 + ( (생성자의 길드레벨 - 10) / 10 ) );

        //ADD 5000gold per guildlv
        public static readonly float CASTLE_DEVELOP_INCREASE_GOLD_FACTOR = 5F;

        //헤라클레스 인자
        public static readonly int DEVELOP_MUL_GOLD = 5000,
            DEVELOP_BASE_GOLD = 10000;

        //ADD 1000gold per guildlv
        public static readonly float DEVELOP_INCREASE_GOLD_FACTOR = 5F;


        //개발 스킬 발전 비율
        public static readonly int DEVELOP_SKILL_MUL_MIN = 720, DEVELOP_SKILL_BASE_MIN = 300;
        /// <summary>
        /// The skill min factor is float 5, paired with int bases 720 and 300.
        /// </summary>
        public static readonly float DEVELOP_SKILL_MIN_FACTOR = 5F;

        public static readonly int DEVELOP_SKILL_MUL_GOLD = 5000, DEVELOP_SKILL_BASE_GOLD = 50000;
        public static readonly float DEVELOP_SKILL_INCREASE_GOLD_FACTOR = 5F;
    }

    #endregion GuildDefine

    #region GuildCreateDefine

    public static class GuildCreateDefine
    {
        /// <summary>
        /// Uint gold cost of 200000 for creating a guild.
        /// </summary>
        public static readonly uint NEED_GOLD_GUILD_CREATE = 200000;
    }

    #endregion GuildCreateDefine

    #region GuildDefine

    public static class GuildTraining
    {
        /// <summary>
        /// Two uint values: 20 flags and a 10 minute stop time.
        /// </summary>
        public static readonly uint NEED_FLAG_GUILD_TRAINING = 20,
            TRAIN_STOP_MIN_TIME = 10; //길드 훈련장에 전원 정지 가능시간 10분(GuildTrainingSummary 쿼리에서 사용됨, 10분 넘으면 정지로 인한 출석으로 체크되어 저장됨)
    }

    public static class GuildSkill
    {
        /// <summary>
        /// Uint skill cap of 10, separate from GuildLaboratory.MAX_SKILL_LEVEL, which is 20.
        /// </summary>
        public static readonly uint MAX_SKILL_LEVEL = 10;

        //<!--돕기에서 필요한 골드비용에 대한 상수값-->
        public static readonly int
            ASSIST_MIN_PER_GOLD = 30000,
            ASSIST_MIN_PER_RUBY = 10,
            ASSIST_ABLE_MIN = 10;

        //길드 스킬 인자
        public static readonly float
            ABILITY_SKILL_AD_MUL = 0.2F,
            ABILITY_SKILL_AD_BASE = 2F,
            ABILITY_SKILL_AD_PLUS_MUL = 4F,
            ABILITY_SKILL_AD_PLUS_BASE = 5F,
            ABILITY_SKILL_ARMOR_MUL = 0.2F,
            ABILITY_SKILL_ARMOR_BASE = 2F,
            ABILITY_SKILL_ARMOR_PLUS_MUL = 4F,
            ABILITY_SKILL_ARMOR_PLUS_BASE = 5F,
            ABILITY_SKILL_CARD_MUL = 1F,
            ABILITY_SKILL_CARD_BASE = 2F,
            ABILITY_SKILL_GOLD_MUL = 1F,
            ABILITY_SKILL_GOLD_BASE = 2F,
            ABILITY_SKILL_AP_MUL = 0.2F,
            ABILITY_SKILL_AP_BASE = 2F,
            ABILITY_SKILL_AP_PLUS_MUL = 4F,
            ABILITY_SKILL_AP_PLUS_BASE = 5F,
            ABILITY_SKILL_RESIST_MUL = 0.2F,
            ABILITY_SKILL_RESIST_BASE = 2F,
            ABILITY_SKILL_RESIST_PLUS_MUL = 4F,
            ABILITY_SKILL_RESIST_PLUS_BASE = 5F,
            ABILITY_SKILL_ITEM_MUL = 1F,
            ABILITY_SKILL_ITEM_BASE = 2F,
            ABILITY_SKILL_LIFE_MUL = 0.2F,
            ABILITY_SKILL_LIFE_BASE = 2F,
            ABILITY_SKILL_LIFE_PLUS_MUL = 5F,
            ABILITY_SKILL_LIFE_PLUS_BASE = 45F;

        /// <summary>
        /// Int rate of 2, beside the float factors above.
        /// </summary>
        public static readonly int ABILITY_SKILL_ITEM_RATE = 2;
    }

    #endregion GuildDefine

    #region GuildLaboratory

    public static class GuildLaboratory //헤라 연구, 헤라클래스 연구
    {
        /// <summary>
        /// Laboratory and skill caps are both 20 but independent fields.
        /// </summary>
        public static readonly uint MAX_LABORATORY_LEVEL = 20;
        public static readonly uint MAX_SKILL_LEVEL = 20;
        public static readonly uint BASE_RESEARCH_ASSIST_GOLD = 30000;
        public static readonly uint BASE_RESEARCH_ASSIST_RUBY = 10;

        /// <summary>
        /// Same names as GuildSkill's assist fields with one tenth the gold (3000 against 30000)
        /// and one tenth the ruby (1 against 10); callers must qualify the class to get the right
        /// set.
        /// </summary>
        public static readonly int
            ASSIST_MIN_PER_GOLD = 3000,
            ASSIST_MIN_PER_RUBY = 1,
            ASSIST_ABLE_MIN = 10;

        #region 길드레벨 스킬 팩터

        /// <summary>
        /// All float; the max support pair is 10000 each while the others stay between 1 and 10.
        /// </summary>
        public static readonly float
            ABILITY_CASTLE_MEMBER_MUL = 5.0f,
            ABILITY_CASTLE_MEMBER_BASE = 5.0f,
            ABILITY_CASTLE_SUPPORT_MUL = 5.0F,
            ABILITY_CASTLE_SUPPORT_BASE = 10.0F,
            ABILITY_CASTLE_MAX_SUPPORT_MUL = 10000F,
            ABILITY_CASTLE_MAX_SUPPORT_BASE = 10000F,
            ABILITY_CASTLE_BUILDING_MUL = 1F,
            ABILITY_CASTLE_BUILDING_BASE = 1F,
            ABILITY_DUNGEON_DIFFICULT_MUL = 1F,
            ABILITY_DUNGEON_DIFFICULT_BASE = 1F,
            ABILITY_DUNGEON_COUNT_MUL = 3.3F,
            ABILITY_DUNGEON_COUNT_BASE = 1F,
            ABILITY_DUNGEON_USE_MUL = 1.6F,
            ABILITY_DUNGEON_USE_BASE = 3F;

        //트레이닝장
        public static readonly int
            ABILITY_TRAINING_SLOT_MIN = 1, //트레이닝장 슬롯 최초 지급 슬롯 indx 1
            ABILITY_TRAINING_SLOT_FACTOR = 3, //트레이닝 슬롯 지급 갱신 레벨(3 -> 3,6,9,12)
            ABILITY_TRAINING_INCREASE_SLOT_FACTOR = 5, //트레이닝 슬롯 지급 개수
            ABILITY_TRAINING_SLOT_MAX = 5;

        /// <summary>
        /// Float training and shop factors; the training exp minimum 10 is below the base 50.
        /// </summary>
        public static readonly float
            ABILITY_TRAINING_SLOT_SUM = 0.2F,
            ABILITY_TRAINING_SLOT_BASE = 1F,
            ABILITY_TRAINING_EXP_MUL = 50F,
            ABILITY_TRAINING_DECREASE_EXP_MUL = 25F,
            ABILITY_TRAINING_EXP_BASE = 50F,
            ABILITY_TRAINING_EXP_MIN = 10F,
            ABILITY_SHOP_SLOT_MUL = 0.9F,
            ABILITY_SHOP_SLOT_BASE = 1F,
            ABILITY_SHOP_COUNT_MUL = 0.9F,
            ABILITY_SHOP_COUNT_BASE = 1F,
            ABILITY_SKILL_LEVEL_MUL = 1F,
            ABILITY_SKILL_LEVEL_BASE = 1F,
            ABILITY_GATE_LEVEL_MUL = 1F,
            ABILITY_GATE_LEVEL_BASE = 2F;

        #endregion
    }

    #endregion GuildLaboratory

    #region GuildLevel

    public static class GuildLevel
    {
        /// <summary>
        /// Uint level cap of 10, independent of Restriction.MaxGuildLevel (50).
        /// </summary>
        public static readonly uint MAX_GUILD_LEVEL = 10; //지금 최대 레벨 10임
        public static readonly uint BASE_GUILD_EXP = 2500;
    }

    #endregion GuildLevel

    #region GuildInven

    public static class GuildInven
    {
        /// <summary>
        /// Byte cap of 2, set apart from the uint slot and gold limits below.
        /// </summary>
        public static readonly byte MAX_RECV_ITEM_COUNT = 2; // 1인당 길드 아이템 요청수 2개

        public static readonly uint
            MAX_INVEN_SLOT = 30, // 길드 창고 최대 갯수 30개 제한
            TO_GUILD_GOLD = 50000, //길드 마스터 -> 길드창고 -> 일반멤버
            TO_MEMBER_GOLD = 50000; //길드 마스터 -> 일반멤버(선물)
    }

    #endregion GuildInven

    #region GuildSetting

    public static class GuildSetting
    {
        /// <summary>
        /// Ushort troop count of 40, while the related list and send limits below are int.
        /// </summary>
        public static readonly ushort SendTroopInvenMax = 40; //보유 부대수

        /// <summary>
        /// Int timers in seconds per the trailing comments; war time (600) is twice the matching,
        /// wait and peace timers (300).
        /// </summary>
        public static readonly int
            SendTroopList_Max = 10, //보낸 부대 리스트 정보 수
            SendTroop_Max = 3, //보낸 부대 정보 수
            UpgradeSendTroop_Max = 5, //부대 강화 수
            GuildTroopMax = 4, //응원 부대 수
            GuildGateMax = 4, //길드 성문 레벨
            RecommendRefreshTime = 30, //길드 추천리스트 갱신 주기(초)
            SupportGoldTime = 10, //응원하기 쿨타임(초)
            SupportGoldPerTime = 1000, //응원상자에 적립되는 응원골드: (기여도 X 이 상수값)
            AutoMatchingTimeMax = 300, //자동매칭 시간(카운트다운제한 초)
            WarWaitTimeMax = 300, //자동매칭 상대와 매칭되면 전면전 대기화면에 대한 카운트다운(초)
            WarTimeMax = 600, //전면전시 싸울수 있는 시간(초)
            PeaceTimeMax = 300, //자동으로 평화상태로 갈수 있는 시간(초)
            RepairCoolTimeMax = 600, //성벽 수리 가능한 쿨타임 시간
            EngineerSendCoolTimeMax = 600; //공병 보내기 위한 쿨타임


        /// <summary>
        /// Two prefix strings paired with the counts of 18 below.
        /// </summary>
        public static readonly string
            GuildMarkFramePrefix = "GuildFrame",
            GuildMarkSymbolPrefix = "GuildSymbol";


        public static readonly int GuildMarkFrameCount = 18, // 기본 1-18
            GuildMarkSymbolCount = 18; // 기본 1-18

        /// <summary>
        /// Double timer of 60 seconds, unlike the int timers above.
        /// </summary>
        public static readonly double WarSimpleInfoTime_Max = 60; //전면전 또는 평화상태 중에 평화 돌입 대기 시간(소스만들면서 버그방지용, 실사용없음)

        /// <summary>
        /// Int limits; the guild name must be between 2 and 14 characters.
        /// </summary>
        public static readonly int
            Guild_Name_Length_Min = 2, //길드명 최소 글자수
            Guild_Name_Length_Max = 14, //길드명 최대 글자수
            Guild_Intro_Length_Max = 50,
            Guild_Attendence_Reward_Id = 120100,
            GUILD_GOLD_SEND_MAX = 100000,
            GuildReqExpireDay = 1,
            MAX_GUILD_CARD_SEND_CNT = 4;

        /// <summary>
        /// Uint gate values: base HP 30000 plus a 3000 factor, capped at level 21.
        /// </summary>
        public static readonly uint
            GuildGateMaxLevel = 21,
            GuildGateBaseHP = 30000,
            GuildGateHPFactor = 3000,
            GuildWarMatchingCost = 10000;
    }

    #endregion GuildSetting

    #region GuildWarDefine

    public static class GuildWarDefine
    {
        /// <summary>
        /// Int phase values (matching 5, ready 5, end 10, rest 5) alongside a 50000 price and a
        /// seal count of 1.
        /// </summary>
        public static readonly int
            GUILD_WAR_MATCHING_PRICE = 50000,
            GUILD_WAR_MATCHING = 5,
            GUILD_WAR_READY = 5,
            GUILD_WAR_END = 10,
            GUILD_WAR_REST = 5,
            GUILD_WAR_NEED_SEAL_CNT = 1;

        /// <summary>
        /// Float delays; the war delay of 10 is a sixth of the normal delay of 60.
        /// </summary>
        public static readonly float
            GUILD_STATE_WAR_DELAYTIME = 10,
            GUILD_STATE_NOMAL_DELAYTIME = 60,
            GUILD_STATE_TOGGLE_DELAYTIME = 5;

        /// <summary>
        /// 2 * 60 = 120 as uint; rewards are 100000 gold and 100 rubies.
        /// </summary>
        public static readonly uint
            GUILD_WAR_REWARD_GOLD = 100000,
            GUILD_WAR_REWARD_RUBY = 100,
            GUILD_WAR_LIMIT_TIME = 2 * 60;
    }

    #endregion GuildWarDefine

    #region CastleRepairDefine

    public static class CastleRepairDefine
    {
        /// <summary>
        /// Each grade doubles the previous one: 10 * 2^(grade - 1), so grade 4 is 80 and grade 6 is
        /// 320.
        /// </summary>
        public static readonly int
            CASTLE_REPAIR_POINT_GRADE_1 = 10,
            CASTLE_REPAIR_POINT_GRADE_2 = 20,
            CASTLE_REPAIR_POINT_GRADE_3 = 40,
            CASTLE_REPAIR_POINT_GRADE_4 = 80,
            CASTLE_REPAIR_POINT_GRADE_5 = 160,
            CASTLE_REPAIR_POINT_GRADE_6 = 320;
    }

    #endregion CastleRepairDefine

    #region DailyDungeon

    public static class DailyDungeon
    {
        /// <summary>
        /// Int stage base of 7001.
        /// </summary>
        public static readonly int START_STAGE_INDEX = 7001;

        /// 예전 이아르는 계속하면 못싸워서 계속기능음슴
        ///계속하기에 필요한 비용 PVE
        ///쉬움,보통,어려움,지옥,화염지옥
        public static readonly uint[] CONTINUE_RUBY = { 2, 6, 30, 50, 80 };
        /// <summary>
        /// Four entries, while CONTINUE_RUBY above has five, so indexes valid for the ruby array go
        /// one past the end of this one.
        /// </summary>
        public static readonly uint[] CONTINUE_DIAMOND = { 1, 4, 31, 43 };

        /// <summary>
        /// Byte here is System.Byte, the same type as byte, resolved through the using System
        /// directive; the daily cap is 3.
        /// </summary>
        public static readonly Byte DAILY_MAX_START_COUNT = 3; //하루 최대 던전 입장 횟수

        public static readonly uint NEED_TICKET = 1;
    }

    #endregion DailyDungeon

    #region DailyDungeonStartAgainRuby

    public static class DailyDungeonStartAgainRuby //일일던전 재시작 Ruby
    {
        /// <summary>
        /// Uint ruby costs rising with difficulty from 40 to 1600.
        /// </summary>
        public static readonly uint
            DAILY_DUNGEON_START_AGAIN_RUBY_EASY = 40,
            DAILY_DUNGEON_START_AGAIN_RUBY_NORMAL = 120,
            DAILY_DUNGEON_START_AGAIN_RUBY_EPIC = 600,
            DAILY_DUNGEON_START_AGAIN_RUBY_HELL = 1000,
            DAILY_DUNGEON_START_AGAIN_RUBY_FIRE_HELL = 1600;
    }

    #endregion DailyDungeonStartAgainRuby

    #region DailyDungeonStartOtherDayRuby

    public static class DailyDungeonStartOtherDayRuby //일일던전 다른날 재시작 Ruby
    {
        /// <summary>
        /// Each value is exactly 1.6 times the matching field in DailyDungeonStartAgainRuby (40 to
        /// 64, 120 to 192, 1600 to 2560), but as separate literals, so changing one class does not
        /// update the other.
        /// </summary>
        public static readonly uint
            DAILY_DUNGEON_START_AGAIN_RUBY_EASY = 64,
            DAILY_DUNGEON_START_AGAIN_RUBY_NORMAL = 192,
            DAILY_DUNGEON_START_AGAIN_RUBY_EPIC = 960,
            DAILY_DUNGEON_START_AGAIN_RUBY_HELL = 1600,
            DAILY_DUNGEON_START_AGAIN_RUBY_FIRE_HELL = 2560;
    }

    #endregion DailyDungeonStartOtherDayRuby

    #region Trade

    public static class Trade
    {
        /// <summary>
        /// Uint price cap of 100,000,000, below the uint ceiling.
        /// </summary>
        public static readonly uint PRODUCT_PRICE_MAX = 100000000;
    }

    #endregion Trade

    #region Pvp

    public static class Pvp
    {
        /// <summary>
        /// LOSE_POINT has no initializer and is 0.0; DRAW_POINT's 0.5F widens exactly to 0.5.
        /// </summary>
        public static readonly double
            WIN_POINT = 1.0, //승리 시 수식에 사용
            LOSE_POINT,
            DRAW_POINT = 0.5F,
            MMR_RANGE = 400.0;

        /// <summary>
        /// GAP_0 is 0. The default MMR and LP match MIN_MMR (800) and FiveDefine.PvpInitPoint, all
        /// separate literals.
        /// </summary>
        public static readonly uint
            GAP_0,
            DEFUALT_MMR = 800,
            DEFUALT_LP = 800,
            BRONS_5_LP = 800;

        /// <summary>
        /// Ranked and unranked coefficients are both 10.0 in separate fields.
        /// </summary>
        public static readonly double
            COEFFICIENT_VALUE = 10.0,
            UNRANK_COEFFICIENT_VALUE = 10.0;


        public static readonly uint
            MIN_MMR = 800,
            MAX_MMR = 9999;

        /// <summary>
        /// Int hour value of 5.
        /// </summary>
        public static readonly int PVP_SEASON_CALCULATE_HOUR = 5;


        //listUp Matching
        public static readonly int NewbieDuelMaxCount = 10;

        //Pvp Game LimitTime
        public static readonly double PVP_GAME_LIMIT_TIME = 10 * 60;

        //--------------------------------------pvp reward-------------------------------
        public static readonly ushort WIN_HONOR = 5, LOSE_HONOR = 3;
        /// <summary>
        /// Ushort trophy rewards: win 5, loss 1, with a bonus of 1 tied to a count of 3.
        /// </summary>
        public static readonly ushort WIN_TROPHY = 5, LOSE_TROPHY = 1, SUCCESSIVEWIN_BONUS_TROPHY = 1, SUCCESSIVEWIN_BONUS_COUNT = 3;
        public static readonly ushort SEASON_FIRST_WIN_TROPHY = 10, SEASON_FIRST_LOSE_TROPHY = 5;
        //--------------------------------------pvp reward-------------------------------

        public static readonly uint
            GAP_50 = 50,
            GAP_25 = 25;


        /// <summary>
        /// Win values rise from 3 to 7 across the five gaps while the lose values fall from 7 to 3,
        /// so WIN_GAP_x + LOSE_GAP_x = 10 for each gap.
        /// </summary>
        public static readonly uint
            WIN_GAP_LOW_50 = 3,
            WIN_GAP_LOW_25 = 4,
            WIN_GAP_0 = 5,
            WIN_GAP_HIGH_25 = 6,
            WIN_GAP_HIGH_50 = 7;

        public static readonly uint
            LOSE_GAP_LOW_50 = 7,
            LOSE_GAP_LOW_25 = 6,
            LOSE_GAP_0 = 5,
            LOSE_GAP_HIGH_25 = 4,
            LOSE_GAP_HIGH_50 = 3;

        //tier down Condition
        public static readonly uint TIER_DOWN_LOSE_COUNT = 5;

        //랭크표시
        public static readonly uint GET_RANK_COUNT = 50;

        //MMR차이 별 매칭 범위
        public static readonly uint GET_MATCH_MMR_RANGE_1 = 30;
        /// <summary>
        /// The four match ranges grow 30, 60, 150, 300.
        /// </summary>
        public static readonly uint GET_MATCH_MMR_RANGE_2 = 60;
        public static readonly uint GET_MATCH_MMR_RANGE_3 = 150;
        public static readonly uint GET_MATCH_MMR_RANGE_4 = 300;

        //매칭 하려는 유저가 없을 경우 짐승에게 저장할 리스트 갯수
        public static readonly long MAX_GET_MATCH_TAKE_CNT = 10;

        //pvp skill wait
        public static readonly float PVP_SKILL_WAIT_MIN = 0.5f;
        // 매칭 선택 리스트
        public static readonly uint PVP_SELECTMATCH_LIST = 10;
        /// <summary>
        /// Uint select count 5 against a list size of 10, with a 50 ruby cost.
        /// </summary>
        public static readonly uint PVP_SELECTMATCH_COUNT = 5;
        public static readonly uint PVP_SELECTMATCH_DECREASERUBY = 50; // 루비 감소


    }

    #endregion Pvp

    #region Raid

    public static class Raid
    {
        //최대 공격 가능 횟수
        public static readonly byte MAX_ATTACK_COUNT = 3;

        /// <summary>
        /// Byte rank list size of 50.
        /// </summary>
        public static readonly byte MAX_RANK_LIST_COUNT = 50;

        public static readonly uint NEED_RUBY = 100; //레이드 입장에 필요한 비용
        public static readonly uint NEED_TICKET = 1; //레이드 입장에 필요한 비용


        /// <summary>
        /// The minimum of 1 and the maximum of 3 are bytes.
        /// </summary>
        public static readonly byte NEXT_RAID_TIME_MIN = 1;
        public static readonly byte NEXT_RAID_TIME_MAX = 3;

        public static readonly byte MAX_RAID_LEVEL = 50;
        public static readonly byte DEFAULT_RAID_COUNT = 4;

        /// <summary>
        /// Double limit of 300 beside an int stage offset of 8001.
        /// </summary>
        public static readonly double RAID_GAME_LIMIT_TIME = 300;
        public static readonly int START_RAID_STAGE_OFFSET = 8001;

        public static readonly byte RAID_END_TIME = 4;
        public static readonly byte NEXT_RAID_TIME = 1;
        public static readonly byte RESTART_RAID_TIME = 3;
        public static readonly uint RAID_END_COUNT_MAX = 10;
        public static readonly byte NEXT_RAID_ATTRIBUTE_MAX = 7; // 불, 물, 땅, 령, 명, 암, 무, 
        public static readonly uint RAID_ENTRANCE_LIMITATIONS_BATTLE_POINIT_01 = 10000;
        public static readonly uint RAID_ENTRANCE_LIMITATIONS_BATTLE_POINIT_02 = 20000;

        //레이드 보상
        public static readonly double RESTART_RAID_TIMEOUT_TIME_FACTOR = 0.5;

        /// <summary>
        /// Uint clear and join factors; clear is 6 and 4, join is 3 and 2.
        /// </summary>
        public static readonly uint
            CLEAR_REWARD_MUL_FACTOR = 6,
            CLEAR_REWARD_ADD_FACTOR = 4,
            JOIN_REWARD_MUL_FACTOR = 3,
            JOIN_REWARD_ADD_FACTOR = 2;

        /// <summary>
        /// Float factor of 0.2 paired with a uint add factor of 1; mixing them yields float.
        /// </summary>
        public static readonly float DEFAULT_REWARD_MUL_FACTOR = 0.2F;

        public static readonly uint DEFAULT_REWARD_ADD_FACTOR = 1;

        /// <summary>
        /// Easy scales down by 0.7 and hard up by 1.2.
        /// </summary>
        public static readonly float EASY_MUL_FACTOR = 0.7F,
            HARD_MUL_FACTOR = 1.2F;
    }

    #endregion Raid

    #region Chat_Setting

    public static class Chat
    {
        /// <summary>
        /// Ushort chat limits; both broadcast grades are 5.
        /// </summary>
        public static readonly ushort MAX_CHAT_LENGTH = 50;
        public static readonly ushort BROADCAST_HERO_GRADE = 5;
        public static readonly ushort BROADCAST_ITEM_GRADE = 5;

    }

    #endregion

    #region ContentsLock

    public static class ContentsLock
    {
        /// <summary>
        /// Ushort unlock levels from 4 up to 10; guild creation and the death tower both need 10.
        /// </summary>
        public static readonly ushort
            infiTowerUserLevel = 4,
            storyUserLevel = 5,
            pvpUserLevel = 5,
            dailyUserLevel = 6,
            raidUserLevel = 7,
            roadTrialLevel = 8,
            invadeUserLevel = 9,
            guildCreateUserLevel = 10,
            deathTowerUserLevel = 10;
    }

    #endregion

    #region TroopsDefine

    public static class Troops
    {
        /// <summary>
        /// Ushort troop cap of 3; member caps below are uint 5 and 3.
        /// </summary>
        public static readonly ushort Base_Troop_Max = 3;

        public static readonly uint
            Troop_Member_Max = 5,
            Invade_Troop_Member_Max = 3;

        public static readonly ushort
            maxLevel = 80,
            Formationbox_Level = 40;


        /// <summary>
        /// Mob_Class_Normal is 0; the other classes are 5, 7 and 9.
        /// </summary>
        public static readonly int

            Mob_Class_Normal,
            Mob_Class_MidBoss = 5,
            Mob_Class_Boss = 7,
            Mob_Class_Raid = 9;
    }

    #endregion

    #region CardInvenDefine

    public static class CardInven
    {
        //카드 인벤 최초 갯수
        //기본 확장 카운트
        //확장하기 위한 ruby 가격 표시를 위한 인자, totalCnt * factor 의 결과값
        public static readonly ushort DEFAULT_COUNT = 100,
            EXTEND_COUNT = 10,
            EXTEND_RUBY_FACTOR = 80;
    }

    #endregion

    #region ItemInvenDefine

    public static class ItemInven
    {
        public static readonly ushort DEFAULT_COUNT = 100,
            EXTEND_COUNT = 10,
            EXTEND_RUBY_FACTOR = 80;
    }

    #endregion

    #region ItemLockLevelDefine

    public static class ItemLockLevel
    {
        /// <summary>
        /// Uint lock levels: 25 for rings and 30 for necklaces.
        /// </summary>
        public static readonly uint
            ITEM_LOCKLEVEL_RING = 25,
            ITEM_LOCKLEVEL_NECKLACE = 30;
    }

    #endregion

    #region CardLockGradeDefine

    public static class CardLockGrade
    {
        /// <summary>
        /// Int grade 5, equal to Define.CARD_GRADE_MONARCH in value.
        /// </summary>
        public static readonly int CARD_LOCK_GRADE = 5;
    }

    #endregion

    #region AbilityDefine

    public static class Ability
    {
        /// <summary>
        /// Float speed cap of 5.
        /// </summary>
        public static readonly float MAX_MOVE_SPEED = 5f;
    }

    #endregion

    #region FriendDefine

    public static class Friend
    {
        /// <summary>
        /// Uint friend limits; deletions are capped at 10 and sending gives 10 with a reward of 5.
        /// </summary>
        public static readonly uint RequestMaxCount = 30;
        public static readonly uint FriendMaxCount = 100;
        public static readonly uint FriendDeleteMaxCount = 10;
        public static readonly uint SendHonor = 10;
        public static readonly uint SendHonorReward = 5;
        public static readonly uint RecommandFriendMaxCount = 30;
        /// <summary>
        /// Int range of 5, unlike the uint counts above.
        /// </summary>
        public static readonly int RecommandFriendRange = 5; //ENF-플레이어 레벨 + 5
    }

    #endregion

    #region SurvivalMode

    public static class Survival
    {
        /// <summary>
        /// Int wave values: 30 waves, an interval of 5 and 500 gold per wave factor.
        /// </summary>
        public static readonly int MaxSuvivalWave = 30;
        public static readonly int SuvivalInterval = 5;
        public static readonly int WAVE_REWARD_FACTOR_GOLD = 500;
    }

    #endregion SurvivalMode

    #region StoryDefine

    public static class StoryDefine
    {
        /// <summary>
        /// Int stage offset of 81000.
        /// </summary>
        public static readonly int StageOffset = 81000;
    }

    #endregion

    #region Shop_Mileage

    public static class Shop_Mileage
    {
        /// <summary>
        /// Uint mileage values fall from R (3000) to B (255); the product numbers below run 50005
        /// down to 50001 in the same order.
        /// </summary>
        public static readonly uint
            R_Grade_Mileage = 3000,
            SS_Grade_Mileage = 1500,
            S_Grade_Mileage = 900,
            A_Grade_Mileage = 360,
            B_Grade_Mileage = 255;

        //뽑기시 마일리지 상품 미출현을 위한 상품 번호
        public static readonly int
            R_Grade_Product = 50005,
            SS_Grade_Product = 50004,
            S_Grade_Product = 50003,
            A_Grade_Product = 50002,
            B_Grade_Product = 50001;

        //선택권 뽑기시 마일리지 추가 획득량
        public static readonly uint Save_Mileage_Factor = 40;

        //최소 마일리지 획득량
        public static readonly uint Save_Mileage = 3;
    }

    #endregion

    #region DefineTacitial

    public static class DefineTactical
    {
        /// <summary>
        /// Float of 180.
        /// </summary>
        public static readonly float TACTICAL_TIME = 180f;
    }

    #endregion

    #region Mercenaray

    public static class Mercenary
    {
        /// <summary>
        /// DOWNPAYMENT_MIN has no initializer and is 0, so the down payment spans 0 to 5000.
        /// </summary>
        public static readonly uint DOWNPAYMENT_MIN;
        public static readonly uint DOWNPAYMENT_MAX = 5000;
        public static readonly uint REGIST_PRICE = 1000;
        public static readonly uint HIRE_PRICE = 500;
        public static readonly uint ENHANCE_RUBY_FACTOR = 200;
        public static readonly byte ENHANCE_MAX = 10;
        public static readonly float PROFITS_TAX = 0.2f;
        /// <summary>
        /// 24 * 3 = 72 hours, computed as int and stored as double 72.0.
        /// </summary>
        public static readonly double HIRE_TIME_HOUR = 24 * 3;
    }

    #endregion

    #region Birthday

    public static class Birthday
    {
        /// <summary>
        /// Int reward id of 2.
        /// </summary>
        public static readonly int BIRTHDAY_REWARDID = 2;
    }

    #endregion
}
