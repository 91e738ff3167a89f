/*
 * Pairs a server shop record (NetShopInfo) with its product table data (NProductData). Price and
 * flag queries are forwarded to the table data, and fall back to -1 or false when that data is
 * missing. Two static helpers compare a cash product's date window with the server clock. One
 * decides whether the product is shown, the other whether it can be bought.
 */
using UnityEngine;
using System;

public class NProductInstance
{
	/// <summary>
	/// Numeric values match NetCashProductInfo.product_type, which is compared after a uint cast.
	/// </summary>
	enum NetProductType : int
	{
		None   = 0,
		Single = 1,
		Package = 2,
		Attendence = 3,
		Gacha = 4,
		Period = 5,
	}

	protected NetShopInfo _baseInfo;
	protected NProductData _productData;
	
	/// <summary>
	/// Looks up the table data by the record's ProductId. _productData is null if no row matches.
	/// </summary>
	public NProductInstance (NetShopInfo productInfo)
	{
		_baseInfo = productInfo;
		_productData = NDataManager.sm_Instance.FindProductData ((int)_baseInfo.ProductId);  
	}
	
	/// <summary>
	/// Builds a default NetShopInfo, so purchase fields such as BuyCount start at their defaults.
	/// </summary>
	public NProductInstance (NProductData productData)
	{
		_baseInfo = new NetShopInfo();
		_productData = productData;  
	}

	public NetShopInfo BaseInfo
	{
		get { return _baseInfo; }
		set { _baseInfo = value; }
	}
	
	public NProductData ProductData
	{
		get { return _productData; }
	}
	

	/// <summary>
	/// Returns -1 when there is no table data, so callers can tell this apart from a price of zero.
	/// The other price getters below follow the same rule.
	/// </summary>
	public int GetJewelPrice(bool serialSale)
	{
		if (_productData == null)
			return -1;
		
		return _productData.GetJewelPrice(serialSale);
	}

	public int GetGoldPrice(bool serialSale)
	{
		if (_productData == null)
			return -1;
		
		return _productData.GetGoldPrice(serialSale);
	}

	public int GetMedalPrice(bool serialSale)
	{
		if (_productData == null)
			return -1;
		
		return _productData.GetMedalPrice(serialSale);
	}

	public int GetHonorPrice(bool serialSale)
	{
		if (_productData == null)
			return -1;
		
		return _productData.GetHonorPrice(serialSale);
	}
	
	public int GetTrophyPrice(bool serialSale)
	{
		if (_productData == null)
			return -1;
		
		return _productData.GetTrophyPrice(serialSale);
	}
	
	public int GetDiamondPrice(bool serialSale)
	{
		if (_productData == null)
			return -1;
		
		return _productData.GetDiamondPrice(serialSale);
	}

	public int GetFlagPrice(bool serialSale)
	{
		if (_productData == null)
			return -1;
		
		return _productData.GetFlagPrice(serialSale);
	}

	public int GetDragonScalesPrice(bool serialSale)
	{
		if (_productData == null)
			return -1;
		
		return _productData.GetDragonScalesPrice(serialSale);
	}

	public bool IsCashProduct()
	{
		if (_productData == null)
			return false;

		return _productData.IsCashProduct();
	}

	public bool IsSaveMileage()
	{
		if (_productData == null)
			return false;

		return _productData.IsSaveMileage();
	}

	/// <summary>
	/// True only for the five mileage grade product indexes.
	/// </summary>
	public bool IsMileageProduct()
	{
		if (_productData != null)
		{
			if (_productData.m_ProductIndex == NConstantsCS.Shop_Mileage.R_Grade_Product ||
				_productData.m_ProductIndex == NConstantsCS.Shop_Mileage.SS_Grade_Product ||
			    _productData.m_ProductIndex == NConstantsCS.Shop_Mileage.S_Grade_Product ||
			    _productData.m_ProductIndex == NConstantsCS.Shop_Mileage.A_Grade_Product ||
			    _productData.m_ProductIndex == NConstantsCS.Shop_Mileage.B_Grade_Product)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Returns whether now falls inside the product's window, and writes that window to start and
	/// end. With a null net the window is MinValue to MaxValue, so the result is true.
	/// </summary>
	public static bool GetProductEnable(NetCashProductInfo net, ref DateTime start, ref DateTime end)
	{
		start = DateTime.MinValue;
		end = DateTime.MaxValue;
		// 상품없음.
		if (net != null)
		{
			switch (net.product_type)
			{
			case (uint)NetProductType.Period:
				{
					// A Period product uses the union of its show window and sale window. For
					// example, show days 1–10 and sale days 3–8 give days 1–10.
					start = net.show_start_date < net.start_date ? net.show_start_date : net.start_date;
					end = net.show_end_date > net.end_date ? net.show_end_date : net.end_date;
				}
				break;
			default:
				{
					start = net.start_date;
					end = net.end_date;
				}
				break;
			}
		}

		// 테이블에서 쇼핑정보 전체가 없거나 또는 해당인덱스가 없음
		DateTime nowTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
		// Both ends are inclusive.
		return (start <= nowTime) && (end >= nowTime);
	}

	/// <summary>
	/// Checks only the sale window and ignores show dates, so a Period product can be visible while
	/// this returns false.
	/// </summary>
	public static bool GetProductPossibleBuy(NetCashProductInfo net, ref DateTime start, ref DateTime end)
	{
		start = DateTime.MinValue;
		end = DateTime.MaxValue;
		// 상품없음.
		if (net != null)
		{
			start = net.start_date;
			end = net.end_date;
		}
		
		// 테이블에서 쇼핑정보 전체가 없거나 또는 해당인덱스가 없음
		DateTime nowTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
		return (start <= nowTime) && (end >= nowTime);
	}
}
