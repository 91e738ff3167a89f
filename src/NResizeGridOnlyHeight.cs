/*
 * Resizes an NGUI grid's cells along the height of a watched widget whenever that widget changes.
 * It divides the widget height by a fixed or computed count of rows, resizes every child widget to
 * the new cell, repositions the grid, resets the scroll view and raises onChange.
 */
using System.Collections.Generic;
using UnityEngine;

public class NResizeGridOnlyHeight : MonoBehaviour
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
		if (m_Widget != null)
		{
			// Subscribes once in Awake, so changes to the widget drive every later layout pass.
			m_Widget.onChange += OnChangeWidget;
		}

		if (m_uiGrid != null)
		{
			// The grid's starting cell size is kept as the base item size for later passes, which
			// overwrite the grid's values.
			itemWidth = (int)m_uiGrid.cellWidth;
			itemHeight = (int)m_uiGrid.cellHeight;
		}
	}

	public void OnChangeWidget()
	{
		if (m_uiGrid == null || m_Widget == null)
			return;

		float width = m_Widget.height;
		// A positive maxOfColums fixes the count. Otherwise it is computed from the item size,
		// e.g. a height of 640 with items 150 high gives 4, so each cell becomes 160.
		if (maxOfColums > 0)
		{
			width = width / maxOfColums;
		}
		else
		{
			//! 칸수가 지정되지않은경우, 계산해서 셋팅한다.
			if (itemWidth>0)
			{
				numOfColumns = m_Widget.height / itemHeight; 
			}
			else
			{
				//! 아이템사이즈가 미정인경우 설정한 값으로 .cellHeight로 계산해본다.(버블때문에 추가)
				numOfColumns = m_Widget.height / (int)m_uiGrid.cellHeight; 
			}

			// A widget smaller than one cell gives a count of 0. The method stops there without
			// dividing and without changing the grid.
			if (numOfColumns == 0)
				return;

			// maxPerLine is updated only if the grid already uses a line limit.
			if (m_uiGrid.maxPerLine > 0)
				m_uiGrid.maxPerLine = numOfColumns;

			width = width / numOfColumns;
		}
		m_uiGrid.cellHeight = (int)(width);

		//! 기준점의 위치
		if ((int)m_uiGrid.pivot == 0)
		{
			int diff = 0;
			if (itemWidth>0)
			{
				diff = (int)width - itemHeight;
				m_uiGrid.cellHeight = (int)(itemHeight + diff);
			}

			int posx = -(m_Widget.height / 2) + (int)(m_uiGrid.cellHeight / 2);
			var pos = m_uiGrid.transform.localPosition;
			m_uiGrid.transform.localPosition = new Vector3(pos.x, (float)posx, pos.z);
		}

		m_childList = m_uiGrid.GetChildList();
		foreach (Transform t in m_childList)
		{
			UIWidget cardItem = t.GetComponent<UIWidget>();
			// Every child needs a UIWidget, and each one is given the full cell size.
			cardItem.SetRect(0, 0, m_uiGrid.cellWidth, m_uiGrid.cellHeight);
		}

		m_uiGrid.Reposition();

		if (m_uiScrollView != null)
		{
			m_uiScrollView.ResetPosition();
		}

		if (onChange != null)
			onChange();
	}
}
