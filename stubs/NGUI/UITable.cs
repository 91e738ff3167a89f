// Stand-in for NGUI: UITable, which lays its active children out in a table sized by their widgets.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	// Children per row; 0 puts every child on one row.
	public int columns = 0;

	protected virtual void Start()
	{
		Reposition();
	}

	// The active children, in sibling order.
	List<Transform> GetChildList()
	{
		Transform t = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf) list.Add(child);
		}
		return list;
	}

	// Each column is as wide as its widest child and each row as high as its highest; every child's
	// widgets start at the top-left of their cell, the first cell at the table's origin.
	public virtual void Reposition()
	{
		List<Transform> list = GetChildList();
		int count = list.Count;
		if (count == 0) return;

		int perLine = columns > 0 ? columns : count;
		int cols = Mathf.Min(perLine, count);
		int rows = (count + perLine - 1) / perLine;

		Bounds[] bounds = new Bounds[count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < count; ++i)
		{
			bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i], list[i]);
			Vector3 scale = list[i].localScale;
			int c = i % perLine, r = i / perLine;
			colWidth[c] = Mathf.Max(colWidth[c], bounds[i].size.x * scale.x);
			rowHeight[r] = Mathf.Max(rowHeight[r], bounds[i].size.y * scale.y);
		}

		float y = 0f;
		for (int r = 0; r < rows; ++r)
		{
			float x = 0f;
			for (int c = 0; c < cols; ++c)
			{
				int i = r * perLine + c;
				if (i >= count) break;
				Transform t = list[i];
				Vector3 scale = t.localScale;
				Bounds b = bounds[i];
				t.localPosition = new Vector3(x - b.min.x * scale.x, y - b.max.y * scale.y, t.localPosition.z);
				x += colWidth[c];
			}
			y -= rowHeight[r];
		}
	}
}
