using UnityEngine;

///////////////////////////////////////////////////////////////
///////////////////////////// Class //////////////////////////////
//////////////////////////////////////////////////////////////////

/////////////////////////////
// 가격 데이터
///////////////////////////
public class NPrice
{
	public WealthType			m_Type;				// 가격 타입
	public int					m_Price;			// 가격
}

/////////////////////////////
// 아이템 장착해제 값
///////////////////////////
public class NPriceItemUnEquip
{
	public int					m_Grade;					// 장비 등급

	/// <summary>
	/// Both prices are created up front so GetPrice never returns null.
	/// </summary>
	public NPrice				m_NormalPrice = new NPrice();// 일반 장착해제 데이터
	public NPrice				m_SetPrice = new NPrice();	// 세트템 장착해제 데이터

	/// <summary>
	/// Only 1 selects the set price; every other value, including 0 and negatives, gives the normal
	/// price.
	/// </summary>
	public NPrice GetPrice(int check_type)
	{
		// 1:세트템, 그 외 : 일반 장착해제 비용
		if(check_type == 1)
			return m_SetPrice;
		return m_NormalPrice;
	}
}
