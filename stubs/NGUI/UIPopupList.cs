// Stand-in for NGUI: UIPopupList, a drop-down list of strings with the chosen one as its value.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	// The list whose onChange list is running.
	public static UIPopupList current;

	public List<string> items = new List<string>();

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set { Set(value, true); }
	}

	public void AddItem(string text)
	{
		items.Add(text);
	}

	public void Clear()
	{
		items.Clear();
	}

	// A value set is told to onChange even when it is the one already chosen: the screens set it again to redraw with
	// it (NHeroDeckInvenGui.Start once it may draw, NPanelItemInvenGui.SetPopupList after a new filter list).
	public void Set(string value, bool notify = true)
	{
		mSelectedItem = value;
		if (notify && onChange.Count > 0)
		{
			UIPopupList previous = current;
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
