// Stand-in for NGUI: UIGrid, which lays its active children out in rows of fixed-size cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// Cells per row; 0 puts every child on one row.
	public int maxPerLine = 0;

	// Which point of the laid-out block sits at the grid's origin.
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

	// Set to lay the children out on the next Update.
	public bool repositionNow = false;

	protected virtual void Start()
	{
		Reposition();
	}

	protected virtual void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	// The active children, in sibling order.
	public List<Transform> GetChildList()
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

	// The index-th active child, or null.
	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index >= 0 && index < list.Count ? list[index] : null;
	}

	public void AddChild(Transform trans)
	{
		if (trans == null) return;
		trans.parent = transform;
		Reposition();
	}

	// Places each active child in its cell, left to right and then downwards.
	public virtual void Reposition()
	{
		List<Transform> list = GetChildList();
		int count = list.Count;
		if (count == 0) return;

		int perLine = maxPerLine > 0 ? maxPerLine : count;
		int cols = Mathf.Min(perLine, count);
		int rows = (count + perLine - 1) / perLine;

		// The block spans from the first cell centre (0, 0) to the last (right, -down).
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		float fx = Mathf.Lerp(0f, (cols - 1) * cellWidth, po.x);
		float fy = Mathf.Lerp(-(rows - 1) * cellHeight, 0f, po.y);

		for (int i = 0; i < count; ++i)
		{
			Transform t = list[i];
			int x = i % perLine;
			int y = i / perLine;
			float z = t.localPosition.z;
			t.localPosition = new Vector3(x * cellWidth - fx, -y * cellHeight - fy, z);
		}
	}
}
