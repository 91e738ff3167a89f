using UnityEngine;

/// <summary>
/// 인앱결제 상품 
/// </summary>
public class NInAppData
{
	public int m_ProductIndex;			// 인덱스
	public string m_ProductID;			// 인앱결제 상품 ID
	public string m_ProductTitle;		// 인앱결제 상품명
	public string m_ProductDesc;		// 인앱결제 상품 설명
    /// <summary>
    /// Used as the base amount in PurchaseProduct, multiplied by 100, unless the shop has a price
    /// for the product index.
    /// </summary>
    public int m_InAppPrice;			// 인앱결제 상품 가격 (인앱결제 상품ID가 없을 경우 사용)
    public string m_LabelReward;		// 상품구매시 지급되는 상품 (string table에서 설명 가져옴)
} 
