using UnityEngine;

/// <summary>
/// Base of the item widgets: holds the item (an instance, or table data alone) and redraws when
/// it is set. Subclasses clear their widgets in InitItemInfo and draw in UpdateByItemInst.
/// </summary>
public class NUpdateItem : MonoBehaviour
{
	protected NItemData mItemData = null;
	protected NItemInstance mItemInst = null;

	public NItemData Item_Data
	{
		get { return mItemData; }
		set
		{
			mItemData = value;
			UpdateByItemInst();
		}
	}

	/// <summary>
	/// Setting null also drops the item data, so the widget is left blank.
	/// </summary>
	public NItemInstance Item_Inst
	{
		get { return mItemInst; }
		set
		{
			mItemInst = value;
			if (value == null)
				mItemData = null;

			UpdateByItemInst();
		}
	}

	/// <summary>
	/// Clears what the widget shows; the base holds no widgets of its own.
	/// </summary>
	public virtual void InitItemInfo()
	{
	}

	/// <summary>
	/// A held instance decides the item data.
	/// </summary>
	protected virtual void UpdateByItemInst()
	{
		if (mItemInst != null)
			mItemData = mItemInst.ItemData;
	}
}
