/*
 * Resizes an NGUI grid's cells to fill the width of a watched widget whenever that widget changes.
 * It splits the width into a fixed or computed number of columns, resizes every child to the new
 * cell, repositions the grid, resets the scroll view and raises onChange.
 */
using System.Collections.Generic;
using UnityEngine;

public class NResizeGridOnlyWidth : MonoBehaviour
{
	public delegate void OnDimensionsChanged();

	public OnDimensionsChanged onChange;

	public UIWidget m_Widget;
	public UIScrollView m_uiScrollView;
	public UIGrid m_uiGrid;
	protected int itemWidth = 0;
	protected int itemHeight = 0;
	public int maxOfColums;
	public int numOfColumns = 1;

	List<Transform> m_childList = new List<Transform>();
	
	void Awake()
	{
		if(m_Widget!=null)
		{
			// Registers for the widget's change events once in Awake and caches the grid's
			// starting cell size as the base item size.
			m_Widget.onChange += OnChangeWidget;
		}

		if(m_uiGrid!=null)
		{
			itemWidth = (int)m_uiGrid.cellWidth;
			itemHeight = (int)m_uiGrid.cellHeight;
		}
	}

	public void OnChangeWidget()
	{
		if(m_uiGrid==null || m_Widget==null)
			return;
			
		float width = m_Widget.width;
		// A positive maxOfColums fixes the columns. Otherwise, e.g. a width of 500 with items 120
		// wide gives 4 columns of 125.
		if(maxOfColums>0)
		{
			width = width/maxOfColums;
		}
		else 
		{
			if(itemWidth>0)
			{
				numOfColumns = m_Widget.width/itemWidth; 
			}
			else 
			{
				numOfColumns = m_Widget.width/(int)m_uiGrid.cellWidth; 
			}
			
			// A count of 0 means the widget is narrower than one item, and the layout is left
			// untouched.
			if(numOfColumns==0)
				return;
			
			if(m_uiGrid.maxPerLine>0)
				m_uiGrid.maxPerLine = numOfColumns;

			width = width/numOfColumns;
		}	
		m_uiGrid.cellWidth = (int)(width);
		
		//! 기준점의 위치
		if((int)m_uiGrid.pivot == 0)
		{
			int diff = 0;
			if(itemWidth>0)
			{
				// The height grows by the same amount as the width, e.g. 125 - 120 = 5 added to
				// the base item height.
				diff = (int)width-itemWidth;
				m_uiGrid.cellHeight = (int)(itemHeight+diff);
			}
			
			// The grid is moved so the first column's centre sits half a cell from the left edge.
			// For example, -250 + 62 = -188 uses the truncated half of 125.
			int posx = -(m_Widget.width/2)+(int)(m_uiGrid.cellWidth/2);
			var pos = m_uiGrid.transform.localPosition;
			m_uiGrid.transform.localPosition = new Vector3((float)posx,pos.y,pos.z);
		}
		
		m_childList = m_uiGrid.GetChildList();
		foreach(Transform t in m_childList)
		{
			UIWidget cardItem = t.GetComponent<UIWidget>();
			cardItem.SetRect(0,0,m_uiGrid.cellWidth,m_uiGrid.cellHeight);
		}
		
		m_uiGrid.Reposition();
		
		if(m_uiScrollView!=null)
		{
			m_uiScrollView.ResetPosition();
		}

		if(onChange!=null)
			onChange();
	}
}
