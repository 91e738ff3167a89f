/// <summary>
/// The store whose product catalogue the shop asks for (ShopProductInfo.market_code).
/// </summary>
public enum NetMarketType : byte
{
	APPSTORE = 1,
	GOOGLEPLAY = 2,
	ONESTORE = 3,
}
