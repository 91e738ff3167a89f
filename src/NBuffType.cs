using UnityEngine;

/// <summary>
/// 버프 타입.
/// </summary>
public enum NBuffType
{
    /// <summary>
    /// Every later member is numbered implicitly from here, so the numbering depends on position
    /// alone. New buffs belong just before the closing Max; inserting one anywhere else renumbers
    /// all the buffs after it.
    /// </summary>
    None = 0,                   // 미사용

    Strength,                   // 근력
    Agility,                    // 민첩
    Intelligence,               // 지능
    Stamina,                    // 체력
    AD,                         // 물리공격력
    AP,                         // 마법공격력
    /// <summary>
    /// ApDamage and ApDamageStatic are separate values even though their comments read the same.
    /// The same holds for AdDamage/AdDamageStatic and the Dec/DecPersent and Pass/PassPersent pairs
    /// below.
    /// </summary>
    ApDamage,                   // 마법 데미지 (고정값)
    ApDamageStatic,             // 마법 데미지 (고정값)
    ApIncDamagePersent,         // 마법공격력
    AdDamage,                   // 물리 데미지 (고정값)
    AdDamageStatic,             // 물리 데미지 (고정값)
    AdIncDamagePersent,         // 물리 데미지 증가 (고정값)
    CriticalDamagePersent,      // 크리티컬 데미지
    /// <summary>
    /// Only CriticalChance's comment gives a base of 5%; the enum itself holds no amounts.
    /// </summary>
    CriticalChance,             // 크리티컬 확률 (base = 5%)
    Armor,                      // 방어력
    ArmorDec,                   // 방어력 감소
    ArmorDecPersent,            // 방어력 감소
    ArmorPass,                  // 방어력 관통
    ArmorPassPersent,           // 방어력 관통
    Resist,                     // 마법저항력
    ResistDec,                  // 마법저항력 감소
    ResistDecPersent,           // 마법저항력 감소
    ResistPass,                 // 마법저항력 관통
    ResistPassPersent,          // 마법저항력 관통
    Life,                       // 생명력
    Mana,                       // 마나
    Speed,                      // 이동 속도
    AttSpeedPersent,            // 공격 속도
    DecLife,                    // 생명력 감소
    DecMana,                    // 마나 감소
    DecSpeed,                   // 이동 속도 감소
    DecAttSpeedPersent,         // 공격 속도 감소
    SunFlame,                   // 선더 프레쉬 (인식조정 1번)
    Strong,                     // 해당 타입의 방어력과 저항력을 적용받음(실제 타입 방어력은 적용 안받음)
    DecCooling,                 // 쿨타임 감소
    Hydra,                      // 메두사의 저주(체력을 감소 시키는 효과)
    RunaanArrow,                // 루나안의 화살(마나를 감소 시키는 효과)
    AdSucking,                  // 체인 베기/1010 – 흡혈(물. 공을 감소 흡혈-> 방어 결정)
    ApSucking,                  // 그라비타스 아이스 랜스(냉기로 마법force 감소->마저 결정)
    Blind,                      // 가이아의 수정 마인드(적 명중률 감소)
    GhostRunner,                // 헤카테의 악몽(적 회피율 감소)
    LightJail,                  // 라잇핑 실드의 라잇 블리츠(빛 속성적에게 주는 마법 데미지가 감소)
    RuneJail,                   // 루나 스킬 룬봄베(가끔 해당 유닛을 기절 시킴)
    PlantJail,                  // 유디케 스킬 프룻 오브 라이프(이동 속도 감소)
    DarkJail,                   // 다크 스킬 다크 베리언트(적 공격 속도 감소)
    TrapJail,                   // 다크 베인(다크 가젯 소환)
    TreeJail,                   // 임페리얼 스톰 발키리(대상 결빙, 하러만 마법에 속성 증폭)
    MagicJail,                  // 타크 데미지-1010
    Stun,                       // 스킬 – 일루젼 나이트 체인 트릭 항상
    Slow,                       // 체인 베기: 항상
    Bleed,                      // 시간 및 dot damge(화씨, 마 1010 .계산식 설명)일정 시간동안 출혈이 법접대상에 입힘 Time
    Injury,                     // 부상
    /// <summary>
    /// DecStrong and ImmuneDecStrong pair with Strong. The Immune* members further down mirror the
    /// effect kinds above them by name, not by number.
    /// </summary>
    DecStrong,                  // 저항력 감소
    Ignition,
    Poison,                     // 독
    Airbone,                    // 뿌림을 효과 생존시켜 체력 유지
    Silent,                     // 일정 시간 동안 침묵하게
    AbsTimeStun,                // 절대 시간 동안 절대 시간 연장 항상
    LifeRegen,                  // 틱당 체력 회복
    ManaRegen,                  // 틱당 마나 회복
    LifeRegenPersent,           // 체력 회복량
    ManaRegenPersent,           // 마나 회복량
    DecLifeRegen,               // 틱당 체력 회복 감소
    DecManaRegen,               // 틱당 마나 회복 감소
    DecLifeRegenPersent,        // 체력 회복량 감소
    DecManaRegenPersent,        // 마나 회복량 감소
    ImmuneAD,                   // 타입의 물리 공격 무시 1번
    ImmuneAP,                   // 타입의 마법 공격 무시 1번
    ImmuneCC,                   // 무효화 시전하는 시간 동안(조요, 잠글, 침묵 무시)
    ImmuneStun,                 // 타입의 스턴 무시 1번
    ImmuneSlow,                 // 타입의 슬로우 무시 1번
    ImmuneBleed,                // 타입의 출혈 무시 1번
    ImmuneDecStrong,            // 감소효과 무시
    ImmuneIgnition,
    ImmunePoison,               // 타입의 도팅데미지 무시 1번
    ImmuneJail,                 // 타입의 봉인 무시 1번
    ImmuneAirbone,              // 타입의 공중에 띄우는 효과 무시 1번

    /// <summary>
    /// Each element resist has a matching percent variant later (Resist_FirePersent and the rest).
    /// The two are distinct values and are not adjacent.
    /// </summary>
    Resist_Fire,				// 화염계 피해 감소
    Resist_Wind,				// 권풍계 피해 감소
    Resist_Water,				// 수계 피해 감소
    Resist_Earth,				// 대지계 피해 감소
    Resist_Dark,				// 암흑계 피해 감소
    Resist_Light,				// 광계 피해 감소

    /// <summary>
    /// Damage_Dec holds a flat reduction and Damage_Dec_Per a percentage, per their comments.
    /// </summary>
    Damage_Dec,					// 모든 데미지를 몇 감소시킴
    Damage_Dec_Per,				// 모든 데미지를 몇 % 감소시킴

    Area_HardCheer,             // 체미궁
    HardCheer,                  // 체미궁 버프
    StrongWill,                 // 강인한 의지	
    RapidBlade,                 // 신속한 칼날
    Hit_BranchArrest,           // 호랑이 제 힘을 얻다 
    Matchless,                  // 무적   (+큰곰) 미구현

    ///////////////////////////////////////////////////////////////////////////////////////////////////////

    Courage,                    // 용기 
    Heal,                       // 재생 (지속 회복)
    InstantHeal,                // 즉발회복
    PainBear,                   // 고통을 참는 곰
    TeamArmorPersent,           // 체력에 갑옷으로 변환 (곰)
    Endure,                     // 인내 (받는 피해 감소) 현재 미구현 
    CounterAttack,              // 보복
    Dueler,                     // 결투가
    Response,                   // 대응
    RoughSkin,                  // 가시 갑옷
    Mercilessness,              // 무자비 (명치공격 )
    TyrantEnergy,               // 폭군의기운
    MapleStom,                  // 메이플 스톰
    WestWind,                    // 서풍의 언덕
    Glide,                      // 활공
    KnockBack,                  // 밀치기
    
    CriticalAttack,             // 치명적인 공격
    SoulSteal,                  // 해골의 영혼빼앗기
    BlackShield,                // 검은 방패(물리 방어력)
    GroundStrike,               // 바닥치기(방어력 감소)
    KickMarker,                 // 발길질 표식
    DamageReflect,              // 받은 물리공격 피해의 일정 수치% 만금 되돌림.
    Meditation,                 // 선덕여왕
    PittSword,                  // 어리석은 피트의 소드
    WhiteShield,                // 하얀 방패(마법 저항력)
    LightShield,                // 빛의 방패(빛 속성 저항력)
    AbsorptionExp,              // 흡수형용 경험치

    WindShield,                 // 바람 방패

    /// <summary>
    /// The On* buffs apply when attacking and the Hit* buffs when being hit, each with an Inc/Dec
    /// pair.
    /// </summary>
    OnAdDamageIncBuff,          // 물리공격을 할때 공격력이 n% 증가
    OnAdDamageDecBuff,          // 물리공격을 할때 공격력이 n% 감소
    HitAdDamageIncBuff,         // 물리공격을 당할때 공격력이 n% 증가
    HitAdDamageDecBuff,         // 물리공격을 당할때 공격력이 n% 감소
    OnApDamageIncBuff,          // 마법공격을 할때 공격력이 n% 증가
    OnApDamageDecBuff,          // 마법공격을 할때 공격력이 n% 감소
    HitApDamageIncBuff,         // 마법공격을 당할때 공격력이 n% 증가
    HitApDamageDecBuff,         // 마법공격을 당할때 공격력이 n% 감소
    ArmorIncBuff,               // 방어력이 n% 증가
    ArmorDecBuff,               // 방어력이 n% 감소
    ResistIncBuff,              // 마법방어력이 n% 증가
    ResistDecBuff,              // 마법방어력이 n% 감소
    ArmorPassIncBuff,           // 방어력 관통이 n% 증가
    ArmorPassDecBuff,           // 방어력 관통이 n% 감소
    ResistPassIncBuff,          // 마법방어력 관통이 n% 증가
    ResistPassDecBuff,          // 마법방어력 관통이 n% 감소
    HpRegenUpBuff,              // 체력 리젠이 n% 증가
    HpRegenDnBuff,              // 체력 리젠이 n% 감소
    ManaRegenUpBuff,            // 마나 리젠이 n% 증가
    ManaRegenDnBuff,            // 마나 리젠이 n% 감소

    ///////////////////////////////////////////////////////////////////////////////////////////////////////

    StrengthInc,                // 근력 증가
    AgilityInc,                 // 민첩 증가
    IntelligenceInc,            // 지능 증가
    StaminaInc,                 // 체력 증가 

    ///////////////////////////////////////////////////////////////////////////////////////////////////////

    LightSword,                 // 빛의 칼날

    /////////////////////////////////////////////////////////

    CriticalOnHit,              // 타격을 당한 플레이어가 크리티컬 버프가 적용
    CriticalOwnerOnHit,         // 타격을 한 플레이어가 크리티컬 버프가 적용
    Assassination,              // 기습           
    GofOfSavior,                // 구세자의 신
    GodOfAngry,                 // 분노의 신
    PollutionArea,              // 오염 지역      
    MagicSeal,                  // 부정한 마법진              
    OnceBlade,                  // 가르는 칼날 - 버프
    AirBlade,                   // 대기를 가르는 참격 -     
    BloodDrain,                 // 피의 잔치 - 버프      
    BloodSpread,                // 혈신의 물결 - 버프     
    HorizonOfVoid,              // 공허의 지평선 - 버프      
    Polymorph,                  // 뒤틀림         
    HeadButt,                   // 박치기          
    SkullFear,                  // 해골의 공포      
    Revive,                     // 부활           
    SummonDeath,                // 죽음의 소환      
    BloodSuckShield,            // 피의 흡수 보호막     
    MakeAgo,

    WordShield,                 // 말씀의 보호·         
    ArmorOfGod,                 // 신의 갑주           
    HideCritical,               // 숨어서 치명타     
    ElectricShock,              // 전기 자극           
    StarBlessing,

    StarNest,                   // 별의 둥지-버프(핸드라넥)-
    Captivation,                // 매혹                 
    DarkMarker,                 // 다크 가젯            
    Projection,                 // 투영           
    BurnCloth,

    GlideAttker,                // 활공
    Immortality,                // 불멸
    SpaceBlade,                 // 공간 도약

    /// <summary>
    /// AdUp/AdDn and ApUp/ApDn are separate values from AD, AP and the OnAdDamage* group above.
    /// </summary>
    AdUp,                       // 물리공격력 버프
    AdDn,                       // 물리공격력 디버프
    ApUp,                       // 마법공격력 버프
    ApDn,                       // 마법공격력 디버프	

    Anchor,                     // 정박	

    AttackSpeedUp,              // 공격속도 증가버프
    AttackSpeedDn,              // 공격속도 감소버프		

    CoolingPan,                 // 냉각판

    AdSuckingTime,              // 즉발형 물리 흡혈
    ApSuckingTime,              // 즉발형 마법 흡혈

    BloodLineSuck,              // 핏줄 다스림 태깅

    WaterAdUp,                  // 녹음

    WaterJail,                  // 물의 가둠

    TimeControl,                // 행운의 티
    Samsara,                    // 삼사라

    /// <summary>
    /// The Accum* buffs stack, per their comments, unlike ArmorIncBuff/ArmorDecBuff.
    /// </summary>
    AccumArmorUp,               // 방어력 증가 (누적)
    AccumArmorDn,               // 방어력 감소 (누적)
    /// <summary>
    /// Taken and Drag have the same comment but are distinct values.
    /// </summary>
    Taken,                      // 밴시의 포옹
    Drag,                       // 밴시의 포옹

    Corrosion,                  // 부식

    Outrage,                    // 패왕의 분노
    ShieldBearer,
    BloodDrink,
    Intercept,                  // 요격
    SaberTiger,					// 사브르 타이거
    WeakPointAttack,


    ShieldTent,
    JusticeProtect,


    ArmorPiercingShell,         // 철갑탄
    Reload,                     // 재장전


    SunnyDay,                   // 맑음
    StormShield,                // 돌풍의 보호막
    ShieldOfKing,               // 수호왕의 방패
    MoonLightBlade,             // 달빛 칼날

    ///////////////////////////////////////////////////////////////////////////////////////////////////////

    ArmorResistIncPer,          // 방어 상수 뎀감 증가
    ArmorResistDecPer,          // 방어 상수 뎀감 감소
    ArmorResistAdd,             // 방어 상수 뎀감 증가
    ArmorResistRemove,          // 방어 상수 뎀감 감소

    ///////////////////////////////////////////////////////////////////////////////////////////////////////

    Dazzling,                   // 눈보라의 여왕
    WhipOfPain,                 // 아픔의 채찍
    CircleOfSoul,               // 원혼의 고리
    KarmaOfFormerLife,          // 클라타 저주
    SharpBlade,                 // 칼날 회오리
    Transfusion,                // 피의 격류
    Provocation,                // 도발
    StormWindShield,			// 질주의 풍압보호막 
    SteelShock,
    SteelShield,
    SwordEnergyRelease,
    Unbeatable,
    Nightmare,
    ShadowTent,
    Sleep,
    /// <summary>
    /// Silence here and Silent earlier are both kept as separate values.
    /// </summary>
    Silence,
    TheBlackArt,
    FlameOfCurse,
    SandSoldier,
    AngrySand,
    IceMark,
    IceJail,
    ChaseAdd,
    BloodSmearedSword,
    GazeOfFear,
    StoneMaker,
    KissOfSnake,

    MirrorOfNightmare,
    ThisIsDream,
    SandFog,
    MakeChild,
    NewBlood,
    Rohan,
    Purification,
    CursedFlame,
    LightningShield,
    MoonSkyDance,               // 달과 태양의 춤
	
    OnHitDamageIncBuff,          
    OnHitDamageDecBuff,     
    Dazzlement,                 // 현혹
    HeavySnow,                  // 폭설  
    FireRing,                   // 불타는 고리
    BurnInside,                 // 체내 연소
    Referee,                    // 심판	
    Pollen,                     // 꽃가루
    HuntingTrap,                // 사냥 덫
    /// <summary>
    /// InfiIgnition and InfiIgnite further down are two distinct members.
    /// </summary>
    InfiIgnition,               // 무한의 발화
    SpiderWeb,                  // 그물 얽힘
    JeusThunder,                // 제우스의 노여움   
    SandVortex,                 // 모래 회오리
    StoneSkin,                  // 돌가죽
    WindAura,                   // 바람의 아우라
    CallOfIce,                  // 얼음의 부름
    Drunken,                    // 음주       

    IceBarrier,                 // 빙결 보호막
    HealingFactor,              // 치유 인자  

    SoulHarvest,                // 영혼 수확
    SprintRush,                 // 질주    
	RuneGate, 					// 룬 게이트
	  
    Giant,                      // 거물       
    SummonRand,                 // 소환 랜덤

    Adrenaline,                 // 투혼       
    SteelGround,                // 강철바람     
    EnergyArrest,               // 에너지 체포  
    JordanRiver,                // 요르단강     
    Stalactite,                 // 종유석       

    Snowstorm,                  // 눈보라 

    ElementDestruction,         // 파멸의 소환

    AtomCopy, //  원자의 복사

    Predict,  // 예측

    AtomDecomposition,          // 원자의 분해
    AtomAmplification,          // 원자의 증폭

    PrismShield,                // 프리즘 보호막
    BloodCocoon,                // 핏빛의 마지막 허밍

    DarkPlague,                // 암흑 역병
    DarkEnergy,                // 흡수 에너지
    DarkHeal,                  // 흡수 에너지 체력 회복
    SoulAura,                  // 소울 펜타클 아우라
    SoulFragments,             // 소울 펜타클 조각
    Heating,                   // 가열 
    CrackArmor,                // 갈라지는 갑옷   
    Invalidation,              // 무효화    
    ProtectionOfSpirit,        // 영혼의 보호   

    /// <summary>
    /// The *Stack pair is separate from OnHitDamageIncBuff/DecBuff above.
    /// </summary>
    OnHitDamageIncStack,       // 버프 받을 때, 스택형 물리 공격력 증가 
    OnHitDamageDecStack,       // 버프 받을 때, 스택형 물리 공격력 감소 


    CriticalPowerUp,           // 크리티컬 데미지

    DestroyEquip,              // 장비 파괴
    Decompose,                 // 분해
    MagneticArrest,            // 자기 구속 마법진
    Assault,                   // 급습
    Surge,                     // 쇄도
    ElecCharge,                // 전기 충전
    ElecShield,                // 전기 보호막
    ElecShock,                 // 전기 충격
    PrismLight,                // 프리즘 광 

    SummonRemover,              // 소환 해제
    SoulCrack,                  // 영혼 파열
    Neurotoxin,                 // 신경독
    ColdArrow,                  // 냉기의 화살 
    RainShower,                 // 소나기

    KnotsOfFate,               // 운명의 매듭
    Decrepitude,               // 행운의 노쇠
    SuckOfSoul,                // 영혼 흡수
    ZombieGolem,               // 좀비 골렘   
    DevilMagma,                // 악마의 용암
    ItemAdReflect,             // 아이템 - 물리 반사
    ItemApReflect,             // 아이템 - 마법 반사
    ExpOfSoul,                        // 영혼의 경험치
    Requiem,                   // 진혼곡
    MakeTarget,                // 대상확정
    FancySword,                // 화려한 검술
    FancyCounter,              // 화려한 반격
    AdApSuckingTime,           // 즉발형 물리 흡혈
    AdApSucking,               //  10초동안 물리/마법 흡혈

    Judgment,                  // 심판
    SoulSprint,                // 영혼의 질주
    SoulCrying,                // 영혼의 호곡
    SuckSoulFragment,		// 영혼 파편 흡수
	Magnetic,					// 마력
	Hardness,					// 단단함
	YouthSteal,					// 젊음 빼앗기
    SkeinOfProphecy,           // 예언의 실타래
    /// <summary>
    /// The numeric suffix in SpeedSword86 and AntiMagic86 is part of the name and does not set the
    /// value.
    /// </summary>
    SpeedSword86,              // 가속의 검술
    AntiMagic86,               // 마력 방해
    BlackBrush,                // 필적 먹칠하기
    CloseEvade,                // 즉발성 회피
    SuperStrength,             // 이성 버리기
    SurvivalInstint,           // 생존 본능
    BreakArmor,                // 갑옷 부수기
    LifeExtraction,            // 생명 추축
    SpaceCollapse,             // 공간 붕괴
    WormNest,                  // 벌레 둥지
    BoomerangShield,           // 무한 보호막
    SteelWill,                 // 강철의 의지로 무장
    FireWay,                   // 그 길디 화염
    Suffocation,               // 어깨 숨쉬기 통각 깨물기
    FreeRun,                   // 호박 거리
    ProvocationBase,           // 도발 중지
    AdApUpTime,                // 도발 공격의 힘 차이 증가
    AdApDnTime,                // 일시적인 공격의 힘 감소
    Rage,                      // 격노
    InfiIgnite,                // 무한 발화
    KnockBackVerticality,      // 수직 넉백
    PurgeBufff,
    ExplosionMarker,		   // 폭발 가젯       
    ShadowMarker,              // 그림자 가젯
    ThunderStrike,             // 천둥타격            
    Betting,                   // 올인             
    WildCard,                  // 와일드 카드    
    CriticalSelfTime,
    UesEffHeal,                // 회복 저해
    ThunderInvalidate,         // 벼락의 무효화
    Sight,                     // 시야 확보
    DarkSight,                 // 어둠속 시야 확보
    BlastFurnace,              // 용광로
    LifeSuckBogs,              // 생명력 흡수 작살
    AbyssCurse,				   // 암흑의 저주	#증가당하는 bleed 타입 중 deadly끼리는 중첩 안되게 걸러 주는 소비무관 효과
    Convict,                   // 유죄통고
    SummonIfrit,               // 이프리트 소환
    SummonChickin,             // 치킨 소환
    ConnectIfrit,              // 이프리트 연결
    ColdSkin,                  // 차가운 살갗
    DragonSkin,                // 화마의 가죽
    AbsHealing,                // 절대 체력회복 - HealHP()
    DivinityProtect,		   // 티아네의 보호막
    Insight,						// 통찰력 버프
    ForceJail,						// 제네릭에서 강제봉인시키는 버프
    ForceShield,					// 서브타입에서 강제던전 방어막 적용시키는 버프
    ForceDoorOpen,					// 서브타입에서 강제던전 돌아가기 가능해지게하는 버프.
    StunPunch,                      // 기절어퍼컷
    HuntingMark,                   // 사냥꾼표식
    HuntingSpot,                    // 사격점
    IllusionKnight,                  // 적을향한 질주
    ChickenWay,                   // 칸다구 대결
    GodOfWar,                       // 전쟁의 신
    LineOfLife,             // 생명의 선
    EnergyCharge,               // 에너지 장전
    LanternFirebird,            //등불 은신
    LanternDistortion,          //등불 왜곡 
    Cheerup,                // 경기장 내 아군 유닛 사기 증가 wide effect
    BladeDance,             // 검술 춤
    NemesisU,               // 네메시스u
    Haoudsk02,              // 운명의 인연
    RageSwing,              // 분노의 스윙
    HowToUseTeam,         // 집단전투
    ReadBook,             // 독서
    WriteBook,            // 저서
    MentalCollapse,       // 정신 붕괴
    MentalExtracting,     // 정신 발산
    BattleManual,         // 투쟁 설명서
    Amazonsk01,           // 아마존 고속 비행
    Amazonsk02,           // 아마존 신체 강화
    Amazonult,            // 아마존 무쌍
    DivinityWing,           // 신성한 날개
    DivinityAngel,          // 천신
    ElasticShield,      // 탄성 보호막
    DontBully,          // 괴롭히지마
    BadLuck,            // 불운
    BodomSkill2,        // 강철의 포옹
    Phaistos,           // 회전판
    NebraSkySun,        // 네브라의 하늘 - 태양
    NebraSkyMoon,       // 네브라의 하늘 - 달
    Antikythera,           // 톱니바퀴
    Dragonflame,        // 드레곤의 분노력
    DragonHealth,         // 드레곤의 생명력
    DragonShape,          // 뜨거운 비늘
    StarMarker,           // 별 표식
    StarFragments,        // 별의 조각
    HalleyComet,        // 핼리 혜성
    ThunderHammer,  // 벼락망치
    ThunderCloud,   // 폭풍우 전조
    Betrayal,                 // 피의 배신
    EnemyAssault,             // 적을 배신
    WellofLife,               // 생명의 우물
    DestructionWave,          // 파괴의 파동
    Coma,                     // 혼수상태
    AtroceSkill1,             // 제물의 절단
    AtroceSkill2,             // 간헐
    AtroceUlt,                // 악몽의 주인
    LetonaSkill2,             // 히이이
    LetonaUlt,                // 킷
    WalterSkill01,            // 관리의 시선
    WalterSkill02,            // 강화촉진
    WalterUlt,                // 건설적인 의견
    AidaSkill02,              // 함정방지시스템
    AidaUlt,                  // 실험체
    LunaSkill02,              // 폭주의 심판
    ArticaSk1,
    BirdrasS2,                //강하게 밀어주기
    SkullknightSkill2,        //해골의 출항•돌격!
    SkullknightUltimate,      //통과 아닌 통함
    KrakenSkill1,             //흑식합(상)
    KrakenSkill2,             //장화(하)
    KrakenSkill3,             //흑강판(중)
    NannaSkill1,              //월하선자
    NannaSkill2,              //월광석륜
    AlfredSkill3,             //문『입량으로부터 몬스터를 지킵니다.』
    AlfredUltimate,           //『주인님을 가로막는 몬스터를 치우겠습니다.』
    SarSkill2,                //무한의 무기고ⅠⅠ
    /// <summary>
    /// The IW_ members are grouped by prefix; the prefix does not affect their numbers.
    /// </summary>
    IW_FairyTear, //페어리 티어
    IW_Thunder, //테에테르 체인 썬더
    IW_Roa, // 로아의 얼음 조각
    IW_DarkAx, // 다크의 폭탄 도끼
    IW_KingSord, // 킹의 은으로 만든 칼
    IW_Anger, // 빌의  분노의 망치
    IW_RedIgnition, // 크라켄의 붉은 발화
    IW_AngelShield, // 내루사인의 천사의 보호막
    IW_BloodShield, // 스트로의 피의 보호막
    IW_HpShield, // 발키리의 심판의 보호막
    IW_DelayDeath, // 뱀파의 지연된 죽음
    IW_AccAttSpeed, // 바스의 가속 주문
    IW_MagicStone, // 투기장의 마석
    IW_BoostAtt, // 이쉴의 순간
    IW_WeakExposure, // 이터
    IW_DiableStatic, // 사과를 파는 디아블로
    IW_BigWield,// 잘 주는 로버츠
    IW_SkillSilence, //스킬 사용을 못하는 상태
    IW_SkillThunder,// 발현 스킬 사용에 따른 벼락
    IW_SkillAttManaburn,// 스킬 사용에  따른 마나 소모
    IW_MindControl, // 바스의 마인드 컨트롤
    IW_HealToMana,//// 힐을 마나로
    IW_IgnoreBase,

    /// <summary>
    /// The numbers in the trailing comments (239, 240 and so on) are not the enum values. The
    /// values still come from position.
    /// </summary>
    IA_BlockCritical, // 아레스의 ⇒ 받는 크리티컬을 무시한다
    /// <summary>
    /// The comment numbers skip some values (241, 243 and others). A missing number there does not
    /// mean an enum slot is missing.
    /// </summary>
    IA_IceArmor,//239   수호룩스의 ⇒ 적의 공격을 받으면 수호 시간이 감소한다   코어까지 물린 상태라면, 적의 공격을 받을 때 마다 보호막이 나타난다   최소 80
    IA_AmpAp,   //240   가신티아의 ⇒ 누적 공격력 상승량 보다 50% 높은 누적 마법 공격력 상승   2↓   같은 이름의 버프 중첩 불가
    IA_Advance, //242   단편적 선행 보호막 ⇒ 마지막 공격에 의해서 받는 피해 초과 시, 사망 방지 1회(예를 들어, 마지막 공격에 의해서 받는 피해가 5라면, 5 이상의 보호막이 생김)   3↓   같은 이름의 버프 중첩 불가
    IA_Rescue,  //244   광영선후 보호막 ⇒ 아군 영웅이 마지막 공격에 의해서 받는 피해 초과 시, 아군 영웅의 사망 방지 1회(예를 들어, 마지막 공격에 의해서 받는 피해가 5라면, 5 이상의 보호막이 생김)   3↓   같은 이름의 버프 중첩 불가
    IA_Sunflame,// 246   스톰 마틸드의 ⇒ 누적 공격력에 20% 추가 ⇒ 공격을 할 때 마다 20%의 추가 피해 발생   5↓   같은 이름의 버프 중첩 불가
    IA_AdHeal,//247   광휘의 률리우스의 ⇒ 누적 공격력 상승량 보다 50% 높은 누적 물리 공격력 상승   2↓  같은 이름의 버프 중첩 불가
    IA_CriCounter,//248	스트로젠의 ⇒ 40%의 확률로 상대에게 치명타 공격 당함   4↓
    IA_Unbeatable, // 249   조  세 ⇒  3 회 이상의 연속 공격을 받으면 무적 상태 돌입
    IA_HealAccumShield,// 250   블러드 미라지의 ⇒  체력 이외의 누적 보호막으로 변경됨   3  ↓
    IA_SkillDefeasance,// 252   빅토르의 ⇒  무효화 시전 후 짧은 순간 무적이고, 해당 무효화 버프가 소멸   4  ↓
    IA_Revive,// 253   프로그레스의 ⇒  사망시 랜덤하게 지연된 생존   5  ↓
    IA_Fear,//254   텟사유스의 ⇒ 미확정 효과 (결과가 나는 버프 아님) → 추가 버프 발생 →  공포 - 시선을 가져갈 범위를 진행 방향 부근으로 축소
    IA_AdaptedBaseAtt,
    IA_AdaptedSkill,
    IA_DelayHeal,


    /// <summary>
    /// IH_, IS_, IR_, IN_ and IT_ continue the same implicit sequence as IA_.
    /// </summary>
    IH_RandHeal,//255		마법사 /맨드로스 - 연쇄 회복
    IH_Watcher,//259		파수꾼 칼리 - 경계심
    IH_CollectKill,//261		드라큘라 네네 - 연쇄 처형
    IH_RichVein,//263		복잡한 혈맥 스트로 - 추가 사혈
    IH_DeepBleed,//264		암살자 고스트 - 감염자
    IH_Sickle,//265		완결된 원호 블렛 - 낫
    IH_RageShield,//266		전쟁의 신 아레스 - 격노의 붉은 보호막
    IH_AbsAdVein,//267		강호의 칼날 시베리 - 절개
    IH_Flame,//268		화염 마녀 베네디가 - 강력한 정화
    IH_BoostHeal,//269		초월한 정령 바스 - 화합
    IH_UltimateHp,// 270	재앙의 신 루나의 발자국 - 복속의 극
    IH_HpConAp,// 271		저승사자 그림레이퍼 - 강령술
    IH_SkillPureRange,//272	기사 슈바리에 - 용사의 포옹
    IH_SkillAttStun,//273	신세대 기사 가젤 - 주사
    IH_StaticReduce,//274	규화보전 - 규율의 중재
    IH_BeginArmorRegi,// 275	도끼를 든 피니안 우르크 - 굳은 살점

    IS_RandCool,//276	마법사 맨드로스 - 혼돈스런 경기
    IS_KillCool,//277	저격수 스나이퍼 - 관객의 환호
    IS_LostGiant,//278	몰락한 드라큘라 가일 - 거인의 노예
    IS_Hermes,//279		장수의 레미 - 전령의 전통
    IS_Pure,//280		봉인의 이터 - 팬던트
    IS_NorthGlacier,//281	결빙의 요람 알바트로스 - 북빙의 쏘쿠
    IS_BoostLife,//282		베터랑 요리사 카첼라 - 등급… 최고급..

    IS_ManaSteal,//283		웃긴의 달인 알레프 - 웃깃 도구
    IS_SkillAttBlind,//284	모험가 마이에 - 쏘ㅒ
    IS_SkillAttMp,//285	웃기는의 달인 라벤드라 - 체스
    IS_HpConShield,//286	직업 안정성DZ후보 매우 희박하고 싶은 조셔 - 최종 무기
    IS_SkillAttKnock,// 287	욱찡찡 샤프 - 욱찡떵
    IS_IgnoreDebuff,//288	적막 버ㅑ드 - 광대의 규칙

    IR_StealAp,//289		대왕 박쥐 제누스 - 몬스터 시력 통제
    IR_RangeMana,//290		상위자 클라바 - 기도
    IR_ManaRecycle,//291		군주 에두칸 - 결사적인 항쟁
    IR_BoostSuck,// 292		북부의 욕망 요그 - 욕망공장가동
    IR_BoostAd,//293		학계의 기대주 서현 - 개지 중요해
    IR_ApBoost,//294		일만살 생명체 스나이드 - 영체자
    IR_PenetrateShot,//295		선구자 마네마이어 - 본때 보이기
    IR_UltimateUp,// 296	에이스 미샤 - 필살기 업!
    IR_SkillRangeMana,//297	도박사 로데카 - MISSION
    IR_SkillAttZombie,//298	덩굴 구더기 지엔 - 치료약 만들기
    IR_ArmorRegiDn,//299	바이킹 갈드라 - 항마무의 지도
    IR_LifeWellBaseAtt,// 300	전설의 용사 크라우드 - 마지막 수단 생명의 우물

    IN_RandImmunity,//301	현명한 자 레미 - 면역의 일각수
    IN_Spirit,//302	마당쇠 페르 - 영혼 세척
    IN_AttSpirit, //303   기사단장 슈바르츠 - 유일신의 기운
    IN_RandShield ,//304   독 차잉 - 일렉트로 솔루션
    IN_ChainBall,//306   호수의 여신 메티스 - 거대 연쇄 회복
    IN_SurvivalWill,//307   영웅의 완력 파르토스 - 생존 의지
    IN_LastCri,//308   건축가 카잘스 - 반전
    IN_LastManaShield,//309   영원한 부활자 거스 - 마나 실드
    IN_LastImmunity,//310   시초의 존재 그림콜 - 면역의 영웅 래피드
    IN_KillHpMpRegen,//311   리듬의 혁명 루비콘 - 자극적인 리듬
    IN_SkillAttMeteo,//313   폭풍우의 지배자 도곰 - 강제병합 117579
    IN_SkillStealEquip,//314   전지전능 율리어스 - 가끔 필요할 때
    IN_SkillAttSpeedDn,//315   공포의 해물 스폰지 밥 - 5회 한정 절단
    IN_SkillEarthquake,//316   침몰해가는 소속사 파벨 - 땅먹기
    IT_UltiOrder,//317   신들을 속박하는 머큐리 - 인과를 조종하는 자[신에 대한 모독]


    IT_AdReflectMax,//318   개발자를 저지한 아카르마 - ‘’양날의 검      
    IT_ApReflectMax,//319   활을 역사하는 엘비라 - ‘‘옐룡       
    IT_AllReflectMax,//320   부활로 회귀한 투라카 - ‘’ 부활.E       

    /// <summary>
    /// These marker names also exist in NBuffDescType but in a different order, so match them by
    /// name.
    /// </summary>
    MobRaidMarker,
    MobBossMarker,
    MobMidBossMarker,                    
    MobWarriorMarker,                  
    MobHunterMarker,                    
    MobMageMarker,                       

    ///////////////////////////////////////////////////////////////////////////////////////////////////////
    // 이펙트 표시때문에... 추가 버프번호가 다른 버프번호랑 연결되어 있는게 아님

    ArmorPersent,                       //갑옷 퍼센트
    ADPersent,                          //ad 퍼센트
    APPersent,                          //ap 퍼센트
    Resist_WaterPersent,				// 수계 피해 감소 퍼센트 
    Resist_FirePersent,				// 화염계 피해 감소 퍼센트 
    Resist_WindPersent,				// 권풍계 피해 감소 퍼센트 
    Resist_EarthPersent,				// 대지계 피해 감소 퍼센트 
    Resist_DarkPersent,				// 암흑계 피해 감소 퍼센트 
    Resist_LightPersent,				// 광계 피해 감소 퍼센트 
    Resist_APPersent,					// 마법방어율

    /// <summary>
    /// The Emo_ members repeat earlier effects as separate values, and the "2" set repeats them
    /// once more.
    /// </summary>
    Emo_CriticalDamagePersent,          // 크리티컬 데미지
    Emo_CriticalChance,                 // 크리티컬 확률 (base = 5%)
    Emo_AdUp,                           // 물리공격력 버프
    Emo_ApUp,                           // 마법공격력 버프
    Emo_AttackSpeedUp,                  // 공격속도 증가버프

    Emo_ArmorIncBuff,                   // 방어력이 n% 증가
    Emo_ResistIncBuff,                  // 마법방어력이 n% 증가
    Emo_ArmorPassIncBuff,               // 방어력 관통이 n% 증가
    Emo_ResistPassIncBuff,              // 마법방어력 관통이 n% 증가
    Emo_HpRegenUpBuff,                  // 체력 리젠이 n% 증가
    Emo_ManaRegenUpBuff,                // 마나 리젠이 n% 증가

    /////////////////////////////////////////////////////////////
    Emo_CriticalDamagePersent2,          // 크리티컬 데미지
    Emo_CriticalChance2,                 // 크리티컬 확률 (base = 5%)
    Emo_AdUp2,                           // 물리공격력 버프
    Emo_ApUp2,                           // 마법공격력 버프
    Emo_AttackSpeedUp2,                  // 공격속도 증가버프

    Emo_ArmorIncBuff2,                   // 방어력이 n% 증가
    Emo_ResistIncBuff2,                  // 마법방어력이 n% 증가
    Emo_ArmorPassIncBuff2,               // 방어력 관통이 n% 증가
    Emo_ResistPassIncBuff2,              // 마법방어력 관통이 n% 증가
    Emo_HpRegenUpBuff2,                  // 체력 리젠이 n% 증가
    Emo_ManaRegenUpBuff2,                // 마나 리젠이 n% 증가

    /////////////////////////////////////////////////////////////

    Acc_AdUP,                             // 물리공격력 버프
    Acc_ArmorIncBuff,                   // 방어력이 n% 증가
    Acc_ResistIncBuff,                  // 마법방어력이 n% 증가
    Acc_ApUP,                             // 마법공격력 버프
    Acc_LifeUp,
    Acc_CoolDn,
    Acc_CriUp,
    Acc_StrongUp,


    ///////////////////////////////////////////////////////////////////////////////////////////////////////
    // 길드
    Guild_Ad,                           // 길드 AD %버프물덩어리 ***
    Guild_Armor,                        // 길드 Armor %버프******* 
    Guild_CardChance,                   // 길드 CardChance %버프생략
    Guild_GoldPersent,                  // 길드 Gold %버프생략
    Guild_Ap,                           // 길드 Ap %버프
    Guild_Resist,                       // 길드 Resist %버프
    Guild_ItemChance,                   // 길드 ItemChance %버프
    Guild_Life,                         // 길드 Life %버프
    Guild_AdAdd,                        // 길드 Ad 고정수치 버프 ***
    Guild_ArmorAdd,                     // 길드 Armor 고정수치 버프 ***
    Guild_ApAdd,                        // 길드 Ap 고정수치 버프
    Guild_ResistAdd,                    // 길드 Resist 고정수치 버프
    Guild_LifeAdd,                      // 길드 Life 고정수치 버프
    Guild_Gate_Ad,                      // 길드 성벽 AD %버프물덩어리 ***
    Guild_Gate_Ap,                      // 길드 성벽 Ap %버프물덩어리 ***
    Guild_Gate_Armor,                   // 길드 성벽 Armor %버프물덩어리 ***
    Guild_Gate_Life,                    // 길드 성벽 Life %버프물덩어리 ***


    ///////////////////////////////////////////////////////////////////////////////////////////////////////
    // 악마 계약

    Devil_Ignition,                     // 악마 계약 해당 버프 표시용
    Devil_Flame,                        // 악마 계약 해당 버프 표시용
    Devil_Judge,                        // 악마 계약 해당 버프 표시용
    Devil_ManaTree,                     // 악마 계약 해당 버프 표시용
    Devil_Patience,                     // 악마 계약 해당 버프 표시용
    Devil_Barrier,                      // 악마 계약 해당 버프 표시용
    Devil_Blessing,                     // 악마 계약 해당 버프 표시용
    Devil_Purification,                 // 악마 계약 해당 버프 표시용
    Devil_Curse,                        // 악마 계약 해당 버프 표시용
    Devil_PowerMana,                    // 악마 계약 해당 버프 표시용
    Devil_AdSucking,                    // 악마 계약 해당 버프 표시용
    Devil_ApSucking,                    // 악마 계약 해당 버프 표시용
    Devil_Accelerate,                   // 악마 계약 해당 버프 표시용
    Devil_Shock,                        // 악마 계약 해당 버프 표시용
    Devil_Rune,                         // 악마 계약 해당 버프 표시용
    Devil_CorpseSuck,                   // 악마 계약 해당 버프 표시용
    Devil_BloodWell,                    // 악마 계약 해당 버프 표시용
    Devil_Injury,                       // 악마 계약 해당 버프 표시용
    Devil_Regeneration,                 // 악마 계약 해당 버프 표시용
    Devil_Mantra,                       // 악마 계약 해당 버프 표시용
    Devil_Reset,                        // 악마 계약 해당 버프 표시용
    Devil_Zombie,                       // 악마 계약 해당 버프 표시용
    Devil_Void,                         // 악마 계약 해당 버프 표시용
    Devil_Elastic,                      // 악마 계약 해당 버프 표시용
    Devil_Reflect,                      // 악마 계약 해당 버프 표시용

    ///////////////////////////////////////////////////////////////////////////////////////////////////////
    Formation_32_Front,                 // 3-2 진형 전열 공격력 증가
    Formation_32_Back,                  // 3-2 진형 후열 마나 회복량 증가
    Formation_23_Front,                 // 2-3 진형 전열 마나 회복량 증가
    Formation_23_Back,                  // 2-3 진형 후열 공격력 증가
    Formation_41_Front,                 // 4-1 진형 전열 공격력 증가, 체력 회복량 감소
    Formation_41_Back,                  // 4-1 진형 후열 체력 회복량 증가, 공격력 증가
    Formation_14_Front,                 // 1-4 진형 원거리 영웅 마나 회복량 증가
    Formation_14_Back,                  // 1-4 진형 원거리 영웅 공격력 증가

    AC_AccExp,						// 경험치 획득 증가
    AC_ItemGet,						// 아이템 드랍률 증가
    AC_GoldGet,						// 골드 획득 증가
    AC_ExpItemGold,					// 경험치, 아이템, 골드 획득 증가
    AC_PowerUp,						// 전력 증가

    /// <summary>
    /// RoadTrial_ pairs with NGameMode.RoadTrial.
    /// </summary>
    RoadTrial_Enemy,                // 로드 오브 트라이얼 적 방어 강화
    RoadTrial_Team,                 // 로드 오브 트라이얼 팀 강화

    /// <summary>
    /// Max equals the number of members before it, so it can size per-buff arrays. It shifts
    /// whenever a member is added.
    /// </summary>
    Max
}
