// Stand-in for the Android Native plug-in: AndroidMessage, the device's native message popup with one button. Nothing is
// drawn; the popup stays open, on an object of its own, until the native side reports its button (onPopUpCallBack).
using System;
using UnityEngine;

public class AndroidMessage : MonoBehaviour
{
	public string title = string.Empty;
	public string message = string.Empty;

	// Raised when the button is pressed.
	public event Action ActionComplete = delegate { };

	public static AndroidMessage Create(string title, string message)
	{
		GameObject popup = new GameObject("AndroidPopUp");
		DontDestroyOnLoad(popup);
		AndroidMessage dialog = popup.AddComponent<AndroidMessage>();
		dialog.title = title;
		dialog.message = message;
		return dialog;
	}

	// The native side's answer: the index of the button pressed.
	public void onPopUpCallBack(string buttonIndex)
	{
		ActionComplete();
		Destroy(gameObject);
	}
}
