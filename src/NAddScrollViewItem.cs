using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the list screens: a scroll view whose grid holds one row per entry. Rows are hidden
/// (UnActiveChild) and taken back (AddItemSelf) when a list is rebuilt, or destroyed with
/// ClearScrollView.
/// </summary>
public class NAddScrollViewItem : NGuiBase
{
	public UIGrid mGrid = null;
	public UIScrollView mScrollView = null;
	public GameObject mChildPrefab = null;	// 행 프리팹

	/// <summary>
	/// A row from mChildPrefab: a hidden row of the grid when there is one, else a new one.
	/// </summary>
	public GameObject AddItemSelf()
	{
		if (mGrid == null)
			return null;

		GameObject child = GetUnActiveChild(mGrid);
		if (child == null && mChildPrefab != null)
		{
			child = AddChild(mGrid.gameObject, mChildPrefab);
		}

		if (child != null)
			child.SetActive(true);

		return child;
	}

	/// <summary>
	/// A new row from another prefab, for grids that mix kinds of rows.
	/// </summary>
	public GameObject AddItem(GameObject prefab, bool forceBringForward = false)
	{
		if (mGrid == null || prefab == null)
			return null;

		GameObject child = AddChild(mGrid.gameObject, prefab, forceBringForward);
		if (child != null)
			child.SetActive(true);

		return child;
	}

	/// <summary>
	/// Hides every row so the next build can take them back.
	/// </summary>
	public void UnActiveChild()
	{
		UnActiveChild(mGrid);
	}

	/// <summary>
	/// Destroys every row and moves the view back to its start.
	/// </summary>
	public void ClearScrollView()
	{
		if (mGrid != null)
		{
			List<GameObject> children = new List<GameObject>();
			for (int i = 0; i < mGrid.transform.childCount; ++i)
			{
				children.Add(mGrid.transform.GetChild(i).gameObject);
			}

			// Destroy waits for the end of the frame, so the rows are also taken off the grid now
			// and cannot be handed out again by AddItemSelf.
			foreach (GameObject child in children)
			{
				child.SetActive(false);
				Destroy(child);
			}
			mGrid.transform.DetachChildren();
		}

		if (mScrollView != null)
			mScrollView.ResetPosition();
	}

	public int GetActiveChildCnt()
	{
		if (mGrid == null)
			return 0;

		int count = 0;
		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			if (mGrid.transform.GetChild(i).gameObject.activeSelf)
				count++;
		}
		return count;
	}

	/// <summary>
	/// Lays the rows out now. With resetScroll the view goes back to the first row; without, it
	/// stays where it is, kept inside the new bounds (e.g. after a row was removed).
	/// </summary>
	public void RePosition(bool resetScroll = true)
	{
		if (mGrid != null)
			mGrid.Reposition();

		if (mScrollView == null)
			return;

		if (resetScroll)
			mScrollView.ResetPosition();
		else
			mScrollView.RestrictWithinBounds(true, mScrollView.canMoveHorizontally, mScrollView.canMoveVertically);
	}

	/// <summary>
	/// Lays the rows out on the grid's next update.
	/// </summary>
	public void RepositionGrid()
	{
		if (mGrid != null)
			mGrid.repositionNow = true;
	}

	/// <summary>
	/// Lays the rows out and moves the view back to the first row.
	/// </summary>
	public void ResetPosition()
	{
		RePosition(true);
	}

	/// <summary>
	/// ResetPosition one frame later, once rows added this frame have their size.
	/// </summary>
	public IEnumerator ResetPositionCo()
	{
		yield return null;

		ResetPosition();
	}

	/// <summary>
	/// Scrolls so the row is at the view's origin, kept inside the scroll bounds; axes that do not
	/// scroll stay as they are.
	/// </summary>
	public void UpdateCOC(GameObject target)
	{
		if (target == null || mScrollView == null || mScrollView.panel == null)
			return;

		Transform panelTransform = mScrollView.panel.cachedTransform;
		Vector3 constrain = -panelTransform.InverseTransformPoint(target.transform.position);

		if (!mScrollView.canMoveHorizontally)
			constrain.x = panelTransform.localPosition.x;
		if (!mScrollView.canMoveVertically)
			constrain.y = panelTransform.localPosition.y;

		Vector3 delta = constrain - panelTransform.localPosition;
		panelTransform.localPosition = constrain;

		// The clip moves opposite to the panel so the rows stay in place on screen.
		Vector2 clipOffset = mScrollView.panel.clipOffset;
		clipOffset.x -= delta.x;
		clipOffset.y -= delta.y;
		mScrollView.panel.clipOffset = clipOffset;

		mScrollView.RestrictWithinBounds(true, mScrollView.canMoveHorizontally, mScrollView.canMoveVertically);
	}
}
