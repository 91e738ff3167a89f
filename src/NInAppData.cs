/*
 * Plain record describing one in-app product entry and its price.
 */
using UnityEngine;

#region NInAppData

public class NInAppData
{
	public int m_InAppIndex;
	public string m_ProductID;
	public string m_ProductTitle;
	public string m_ProductDesc;
	public int m_InAppPrice;
}

#endregion
