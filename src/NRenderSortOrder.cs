/*
 * Checks m_SortingOrder every frame and, when it changes, writes it to every Renderer under this
 * object, zero and negative values included. The last value starts at 0, so a setting of 0 is not
 * applied at Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NRenderSortOrder : MonoBehaviour 
{
	public int m_SortingOrder = 0;

	private int m_LastSortingOrder;

	void Start ()
	{
		if( m_LastSortingOrder != m_SortingOrder )
			ReflashRenderSortOrder();
	}

	void Update()
	{
		if( m_LastSortingOrder != m_SortingOrder )
		{
			ReflashRenderSortOrder();
		}
	}

	public void ReflashRenderSortOrder()
	{
		m_LastSortingOrder = m_SortingOrder;		

		StartCoroutine(SetRenderSortOrderCo());
	}

	private IEnumerator SetRenderSortOrderCo()
	{
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		if( renderers != null )
		{
			foreach( Renderer r in renderers )
			{
				if( r == null )
					continue;
								
				r.sortingOrder = m_SortingOrder;
			}
		}

		yield return null;
	}
}
