using UnityEngine;

/// <summary>
/// Content 비용(proc_costs.xml).
/// </summary>
public enum NCostType
{
	/// <summary>
	/// Zero is unused. The implicit values that follow are positions, so insert new costs only at
	/// the end.
	/// </summary>
	None = 0,							// 사용하지 않음

	CampEnhance,						// 군단 강화 비용
	SkillEnhanceGold,					// 스킬 강화 비용 : 골드
	SkillEnhanceMaterial,				// 스킬 강화 비용 : 카드
	HeroEnhance,						// 영웅 강화 비용
	HeroEvolution,						// 영웅 진화 비용
	HeroSell,							// 영웅 판매 비용
	HeroTranscendence,					// 영웅 초월화 비용
	HeroCompose,						// 영웅 합성 비용
	InvadeBonus,						// 침공 보너스 구입 비용
	InvadeSearch,						// 침공 찾기 비용
	ItemCombine,						// 아이템 제련 비용
	ItemEnhance,						// 아이템 강화 비용
	ItemUnEquip,						// 아이템 장착 해제 비용
	RuneCombine,						// 룬 제조 비용
	RuneConversion,						// 룬 재제조 비용
	RuneRemove,							// 룬 분해 비용

	// 2012-08-14 add
	AdventureClearGold,					// Gold 클리어 지출 비용
	AdventureClearCardExp,				// CardExp 클리어 지출 비용 
	AdventureClearAccountExp,			// AccountExp 클리어 지출 비용 
	CardExp,							// 카드 Expstar 비용.
	UserExp,							// 유저 Exp star 비용.
	RemovePeriod,						// 기간제 제거 비용.

	DevilContract,						// 악마 계약하기.
	DevilContractCancle,				// 악마 계약 재설정.

	// 2013-10-24 add
	UserLevelupAddCrystal,				// 유저 레벨업시 추가 크리스탈
	CalcRandomLevelupPrice,				// 유저 랜덤 경험치 레벨업

	/// <summary>
	/// CardSpecialRebirthGold is 28 and GuildFormationEnhance is 29.
	/// </summary>
	CardSpecialRebirthGold,			// 결혼 소비 기본 비용.

	GuildFormationEnhance,			// 길드 진형 강화 비용.
}
