/*
 * Tab for one package product: shows the product name, and UpdateGui switches on a new mark when
 * the package inventory flags the product for notice.
 */
using UnityEngine;

public class NPackageTabGui : MonoBehaviour
{
	public UILabel 	m_TxName;
	public GameObject m_ObjNewMark;

	private NProductData 	m_ProductData;

	public void SetData( NProductData productData )
	{
		m_ProductData	= productData;
		m_TxName.text	= productData.GetProductNameNS();
		
		SetNewMark( false );
		
		UpdateGui();
	}
	
	public void UpdateGui()
	{
		if(NShopPackageInven.sm_Instance != null && m_ProductData != null)
		{
			bool bNotify = NShopPackageInven.sm_Instance.IsNotifyArchivePackage(m_ProductData);
			SetNewMark(bNotify);
		}
	}
	
	public void SetNewMark( bool active )
	{
		if( m_ObjNewMark != null )
			m_ObjNewMark.SetActive( active );
	}
}
