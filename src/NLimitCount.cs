/// <summary>
/// How a cash product's purchase limit is counted (NetCashProductInfo.sell_restrict).
/// </summary>
public enum NLimitCount
{
	LimitCountByMonth = 1,		// 월
	LimitCountByWeek = 2,		// 주
	LimitCountByDay = 3,		// 일
	LimitCountByAccount = 4,	// 회
}
