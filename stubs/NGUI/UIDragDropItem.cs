// Stand-in for NGUI: UIDragDropItem, an object that can be dragged and dropped on a surface.
using UnityEngine;

// UICamera sends OnDragStart and OnDragEnd; the drop surface is UICamera.hoveredObject. With cloneOnDrag
// a copy is dragged and the original stays.
public class UIDragDropItem : MonoBehaviour
{
	// Drag a copy and leave the original in place.
	public bool cloneOnDrag = false;

	protected Transform mParent;
	protected Vector3 mStartPosition;
	protected bool mDragging;
	bool mIsClone;
	UIDragDropItem mClone;

	protected virtual void OnDragStart()
	{
		if (!enabled || mDragging) return;

		if (cloneOnDrag)
		{
			GameObject clone = NGUITools.AddChild(transform.parent != null ? transform.parent.gameObject : null, gameObject);
			clone.transform.localPosition = transform.localPosition;
			clone.transform.localRotation = transform.localRotation;
			clone.transform.localScale = transform.localScale;
			mClone = clone.GetComponent<UIDragDropItem>();
			if (mClone != null)
			{
				mClone.cloneOnDrag = false;
				mClone.mIsClone = true;
				mClone.mClone = null;
				mClone.OnClone(gameObject);
				mClone.StartDragging();
			}
			return;
		}
		StartDragging();
	}

	protected virtual void OnDragEnd()
	{
		UIDragDropItem item = mClone != null ? mClone : this;
		mClone = null;
		if (!item.mDragging) return;
		item.mDragging = false;
		item.OnDragDropRelease(UICamera.hoveredObject);
	}

	protected virtual void StartDragging()
	{
		mDragging = true;
		mParent = transform.parent;
		mStartPosition = transform.localPosition;
	}

	// Called on the copy, right after it was made from the original.
	protected virtual void OnClone(GameObject original) { }

	// Called when the item is let go over the surface (null for none): a copy is destroyed, the
	// original goes back to where the drag started.
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (mIsClone)
		{
			Destroy(gameObject);
			return;
		}
		transform.parent = mParent;
		transform.localPosition = mStartPosition;
	}
}
