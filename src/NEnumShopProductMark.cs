/// <summary>
/// The badge the server sets on a shop product (NetCashProductMarkInfo.mark).
/// </summary>
public enum NEnumShopProductMark
{
	NEW = 1,	// 신규
	HOT = 2,	// 인기
	REVS = 3,	// 리뉴얼
}
