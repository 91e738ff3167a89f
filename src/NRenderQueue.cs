/*
 * Sets a render queue, and a sorting order when it is positive, on every Renderer under this
 * object. In play mode each renderer's shared material is replaced by a copy carrying the new
 * queue. Those copies are kept in m_MatList, so they can be destroyed when the values change or
 * the component is destroyed. Update compares the two public fields with the last applied values
 * and refreshes only when they differ.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NRenderQueue : MonoBehaviour
{
	public int m_RenderQueue = 3000;
	public int m_SortingOrder = 0;

	private int m_LastRenderQueue;
	private int m_LastSortingOrder;

	private List<Material> m_MatList;
	
	void Awake()
	{
		m_MatList = new List<Material>();
	}

	void Start()
	{
		// The last-applied fields start at 0, so the default queue of 3000 differs and triggers
		// the first refresh. With both fields set to 0, nothing is applied at Start.
		if( (m_LastRenderQueue != m_RenderQueue) || (m_LastSortingOrder != m_SortingOrder) )
			ReflashRenderQueue();
	}

	void OnDestroy()
	{
		if( m_MatList != null )
		{
			for( int Ii = 0; Ii < m_MatList.Count; ++Ii )
			{
				if( m_MatList[Ii] != null )
					Destroy( m_MatList[Ii] );
			}

			m_MatList = null;
		}
	}

	void Update()
	{
		if( (m_LastRenderQueue != m_RenderQueue) || (m_LastSortingOrder != m_SortingOrder) )
		{
			// The copies made by the previous refresh are destroyed and the list is emptied before
			// new copies are made.
			if( m_MatList != null )
			{
				for( int Ii = 0; Ii < m_MatList.Count; ++Ii )
				{
					if( m_MatList[Ii] != null )
						Destroy( m_MatList[Ii] );
				}

				m_MatList.Clear();
			}

			ReflashRenderQueue();
		}
	}

	public void ReflashRenderQueue()
	{
		m_LastRenderQueue = m_RenderQueue;
		m_LastSortingOrder = m_SortingOrder;		

		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		if( renderers != null )
		{
			foreach( Renderer r in renderers )
			{
				if( r == null )
					continue;

				// A sorting order of 0 or below leaves each renderer's own sortingOrder as it is.
				if( m_SortingOrder > 0 )
					r.sortingOrder = m_SortingOrder;
					
				if( Application.isPlaying == true )
				{
					if( r.sharedMaterial )
					{
						Material mat = new Material(r.sharedMaterial);
						mat.renderQueue = m_RenderQueue;
						r.sharedMaterial = mat;
						m_MatList.Add( mat );
					}
				}
				else
				{
					// Outside play mode the queue is written to r.material, and no copy is
					// tracked.
					if( r.material )
						r.material.renderQueue = m_RenderQueue;
				}
			}
		}
	}

	private IEnumerator SetRenderQueueCo()
	{
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		if( renderers != null )
		{
			foreach( Renderer r in renderers )
			{
				if( r == null )
					continue;

				if( m_SortingOrder > 0 )
					r.sortingOrder = m_SortingOrder;

				if( Application.isPlaying == true )
				{
					if( r.sharedMaterial )
					{
						Material mat = new Material(r.sharedMaterial);
						mat.renderQueue = m_RenderQueue;
						r.sharedMaterial = mat;
						m_MatList.Add( mat );
					}
				}
				else
				{
					if( r.material )
						r.material.renderQueue = m_RenderQueue;
				}
			}
		}

		yield return null;
	}
}
