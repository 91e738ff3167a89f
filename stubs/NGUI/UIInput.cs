// Stand-in for NGUI: UIInput, a text field that holds its value and shows it on its label.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	// The input whose onChange list is running.
	public static UIInput current;

	// Label that shows the value.
	public UILabel label;

	// Longest value kept; 0 for no limit.
	public int characterLimit = 0;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (mValue == v) return;
			mValue = v;
			if (label != null) label.text = v;
			if (onChange.Count > 0)
			{
				UIInput previous = current;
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
}
