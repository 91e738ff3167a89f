using UnityEngine;

public enum NEventType
{
	/// <summary>
	/// Active events use explicit codes from 1001 upward, so values 1 to 1000 are never used.
	/// </summary>
	None = 0,					        			// 미사용
	/// <summary>
	/// New events need an explicit unused code, since the values here are fixed to match the
	/// server.
	/// </summary>
	ShopRepurchaseDiscount = 1001,					// 상점 재구매 일정 횟수 이하 할인 이벤트
	ShopFirstRubyPurchase = 1002,					// 상점 첫 루비 구매 시 이벤트
	StageClearAttendence = 1003,					// 스테이지 클리어에 따른 클리어 보상 이벤트
	MultipleReward = 1004,							// 진행하는 컨텐츠에서 받는 보상이 크게 증가하는 이벤트
	ExchangeObject = 1005,							// 교환 시 특별 보상 지급
	RubyChargeBonus = 1006,							// 스토어 루비 구매 보너스
	/// <summary>
	/// The codes are consecutive through 1021. Keep them unique, because two members with the same
	/// number are both accepted.
	/// </summary>
	LoginTimeReward = 1007,							// 월간 로긴 타임 보상
	DiceGame = 1008,                                   // 다이스 게임
    RouletteGame = 1009,                               // 룰렛 게임
    Expedition = 1010,                               // 원정대 모집
    PurchaseTime = 1011,                             // 결제 시간에 따른 보상
    PurchaseStep = 1012,                             // 결제 횟수에 따른 보상
    ShopRateUp = 1013,                               // 상점 : RateUp
    ShopPlusOne = 1014,                              // 상점 : PlusOne
    ExpeditionReturnUser = 1015,                             // 원정대 모집 : return user 
    Attendence = 1016,                             // 보상 : Attendence
    WeekAttribute = 1017,                          // 주기별 속성 치우치는 현상
    AppointTarget = 1018,                          // 지정 대상
    LimitCard = 1019,						// 카드 한정 수량 이벤트
    BingoGame = 1020,						// 빙고 이벤트
    CoinDozer = 1021,						// 코인 도저
}
