/*
 * Shows one price row per currency a product costs, inside a UITable. Setting ProductInstance only
 * raises a dirty flag, so several sets in one frame cost one rebuild, done by the next Update with
 * the last value. UpdateGui passes the table's children to NGuiBase.UnActiveChild, adds rows
 * through AddGui, then repositions the table. AddGui reuses a child found by GetUnActiveChild
 * before instantiating m_PriceObj.
 */
using UnityEngine;

public class NPriceGroupGui : MonoBehaviour
{	
	#region member variable
	public UITable m_PriceTable;				
	public GameObject m_PriceObj;				//!< 가격 정보 UI
	
	protected NProductInstance m_ProductInstance = null;
	
	private bool m_NeedUpdate = false;			//!< Gui 업데이트 유무
	#endregion
    
	#region get, set.
	//!< 상품 내용물 설정
	public NProductInstance ProductInstance
	{	set	{	m_ProductInstance = value; m_NeedUpdate = true;	}	}
	#endregion
    
	#region System Function
    	
	void Start () { }

	void Update()
	{		
		if( m_NeedUpdate == false )
			return;

		m_NeedUpdate = false;

		UpdateGui();
	}
    #endregion    
    
    #region Base function
	private void UpdateGui()
	{
		if( m_PriceTable != null )
			NGuiBase.UnActiveChild(m_PriceTable.transform);

		// 상품 정보가 있을 때만 가격을 추가 하도록 한다.
		if( m_ProductInstance != null && m_ProductInstance.ProductData != null )
		{
			// 현금 추가.
			string cashPrice = string.Empty;
			if( NShopInven.sm_Instance != null )
				cashPrice = NShopInven.sm_Instance.GetCashPrice( m_ProductInstance.ProductData.m_ProductIndex );
			
			// The cash price arrives as a ready-made string, so it is passed as the fix text with
			// WealthType.None and an amount of 0. An empty string adds no cash row.
			if( string.IsNullOrEmpty(cashPrice) == false )
				AddGui(WealthType.None, 0, cashPrice);
			
			// 골드 추가.
			int goldPrice = m_ProductInstance.ProductData.GetGoldPrice(true);
			// Rows are added in the order cash, gold, ruby, diamond, dragon scales. Each is added
			// only for a price above zero, which also keeps the uint cast from wrapping a negative
			// value.
			if( goldPrice > 0 )
				AddGui( WealthType.Gold, (uint)goldPrice );
			
			// 루비 추가.
			int jewelPrice = m_ProductInstance.ProductData.GetJewelPrice(true);
			if( jewelPrice > 0 )
				AddGui( WealthType.Ruby, (uint)jewelPrice );

			// zen(diamond) 추가.
			int DiamondPrice = m_ProductInstance.ProductData.GetDiamondPrice(true);
			if( DiamondPrice > 0 )
				AddGui( WealthType.Diamond, (uint)DiamondPrice );
			
			// 용의 비늘 추가.
			int dragonScalesPrice = m_ProductInstance.ProductData.GetDragonScalesPrice(true);
			if( dragonScalesPrice > 0 )
				AddGui( WealthType.DragonScales, (uint)dragonScalesPrice );
		}
		
		// Reposition also runs when no product is set, so the table lays itself out again after
		// its rows were passed to UnActiveChild.
		if( m_PriceTable != null )
			m_PriceTable.Reposition();
	}

	private void AddGui( WealthType wealth, uint price, string fix = "" )
	{
		if( m_PriceTable == null || m_PriceObj == null )
			return;

		// 비활성화 되어 있는 프리셋이 있으면 해당 개체를 사용하고 없으면 새로 생성하도록 한다.
		GameObject priceItem = NGuiBase.GetUnActiveChild<NPriceGui>( m_PriceTable.transform );
		if( priceItem == null )
		{
			priceItem = NGuiBase.AddChild( m_PriceTable.gameObject, m_PriceObj, false );
		}

		NPriceGui priceItemGui = priceItem != null ? priceItem.GetComponent<NPriceGui>() : null;
		if( priceItemGui != null )
		{
			priceItemGui.SetGui( wealth, price, fix );
		}
	}	
	#endregion
}
