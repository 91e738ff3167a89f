// Stand-in for the Android Native plug-in: AndroidDialog, the device's native popup with a yes and a no button. Nothing is
// drawn; the popup stays open, on an object of its own, until the native side reports its button (onPopUpCallBack).
using System;
using UnityEngine;

public class AndroidDialog : MonoBehaviour
{
	public string title = string.Empty;
	public string message = string.Empty;

	// Raised with the button pressed.
	public event Action<AndroidDialogResult> ActionComplete = delegate { };

	public static AndroidDialog Create(string title, string message)
	{
		GameObject popup = new GameObject("AndroidPopUp");
		DontDestroyOnLoad(popup);
		AndroidDialog dialog = popup.AddComponent<AndroidDialog>();
		dialog.title = title;
		dialog.message = message;
		return dialog;
	}

	// The native side's answer: the index of the button pressed, 0 yes and 1 no.
	public void onPopUpCallBack(string buttonIndex)
	{
		ActionComplete(buttonIndex == "0" ? AndroidDialogResult.YES : AndroidDialogResult.NO);
		Destroy(gameObject);
	}
}
