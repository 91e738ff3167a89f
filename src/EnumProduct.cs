/// <summary>
/// Shop product indexes that the purchase screen treats specially; each name carries its index,
/// e.g. Product_0101001 is product 101001.
/// </summary>
public enum EnumProduct
{
	Product_0101001 = 101001,	// 무료 소환 재화
	Product_0104001 = 104001,	// 무료 승급 재화
	Product_0201001 = 201001,	// 무료 소환 재화
	Product_0204001 = 204001,	// 무료 승급 재화
	Product_0305001 = 305001,	// 무료 승급 재화
}
