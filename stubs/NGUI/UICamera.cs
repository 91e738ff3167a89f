// Stand-in for NGUI: UICamera, the event camera.
using System.Collections.Generic;
using UnityEngine;

// Holds the last event's data and sends events (OnClick, OnPress, ...) to objects with SendMessage,
// which is how a host clicks a widget.
public class UICamera : MonoBehaviour
{
	// Enabled event cameras.
	public static List<UICamera> list = new List<UICamera>();

	// Object under the touch or mouse.
	public static GameObject hoveredObject;

	// Object whose tooltip is shown.
	public static GameObject tooltipObject;

	// Screen position of the last touch, and of the last event of any kind.
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static Vector2 lastEventPosition = Vector2.zero;

	protected virtual void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	// Sends the event to the object's components, e.g. Notify(button, "OnClick", null).
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
