// Stand-in for NGUI: UIToggle, an on/off check box; toggles sharing a group act as radio buttons.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	// Enabled toggles, to find the others of a group.
	public static List<UIToggle> list = new List<UIToggle>();

	// The toggle whose onChange list is running.
	public static UIToggle current;

	// Toggles with the same non-zero group: switching one on switches the others off.
	public int group = 0;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool mIsActive = false;

	public bool value
	{
		get { return mIsActive; }
		set { Set(value, true); }
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	// A click switches the toggle over; a grouped toggle that is on stays on.
	public virtual void OnClick()
	{
		if (!enabled) return;
		if (group != 0 && mIsActive) return;
		Set(!mIsActive, true);
	}

	public void Set(bool state, bool notify = true)
	{
		if (mIsActive == state) return;

		if (state && group != 0)
		{
			foreach (UIToggle other in list.ToArray())
			{
				if (other != this && other.group == group && other.mIsActive) other.Set(false, notify);
			}
		}

		mIsActive = state;

		if (notify && onChange.Count > 0)
		{
			UIToggle previous = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = previous;
			}
		}
	}
}
