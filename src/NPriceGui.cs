/*
 * Displays one price entry. SetGui stores the currency, amount and optional fixed text and raises
 * a dirty flag, and the next Update applies them through UpdateGui.
 */
using UnityEngine;

// Price정보를 표기해 주는 컴포넌트.
public class NPriceGui : MonoBehaviour 
{
	#region member variable	
	public UITable m_UITable;				//!< UI 테이블
	public UISprite[] m_WealthIcons;		//!< 캐릭터 부 요소 이미지(골드, 루비,..)
	public UILabel m_lbPrice;				//!< 가격

	protected WealthType m_Wealth;			//!< 캐릭터 부 요소
	protected uint m_Price;					//!< 가격
	protected string m_Fix;					//!< 고정 스트링.			
	private bool m_NeedUpdate = false;		//!< Gui 업데이트 유무
	#endregion
        
	#region System function
	void Start () {}

	void Update()
	{		
		if( m_NeedUpdate == false )
			return;

		m_NeedUpdate = false;

		UpdateGui();
	}	
	#endregion
    
	#region Base Function

	public void UpdateGui()
	{
		if( m_WealthIcons != null )
		{
			int idx = (int)m_Wealth;
			// The only icon left active is the one whose array index equals the numeric WealthType
			// value. For example, a value of 2 shows m_WealthIcons[2] and hides the rest.
			for( int Ii = 0; Ii < m_WealthIcons.Length; ++Ii )
			{
				if( m_WealthIcons[Ii] == null )
					continue;
				m_WealthIcons[Ii].gameObject.SetActive( idx == Ii );
			}
		}

		if( m_lbPrice != null )
			m_lbPrice.text = string.IsNullOrEmpty(m_Fix) == false ? m_Fix : NUtil.GetMoneyString( (double)m_Price, 0 );

		if( m_UITable )
			m_UITable.Reposition();
	}
		
	public void SetGui( WealthType wealth, uint price, string fix = "" )
	{
		m_Wealth = wealth;
		m_Price = price;
		m_Fix = fix;

		m_NeedUpdate = true;
	}	
	#endregion
}
