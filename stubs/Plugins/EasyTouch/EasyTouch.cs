// Stand-in for the EasyTouch input plug-in (HedgehogTeam.EasyTouch): EasyTouch, the static touch events.
// Nothing reads a screen here; Raise_* sends a gesture to the listeners as a touch would.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	public class EasyTouch : MonoBehaviour
	{
		public delegate void TouchStartHandler(Gesture gesture);
		public delegate void TouchDownHandler(Gesture gesture);
		public delegate void SimpleTapHandler(Gesture gesture);
		public delegate void DragStartHandler(Gesture gesture);
		public delegate void DragHandler(Gesture gesture);
		public delegate void DragEndHandler(Gesture gesture);

		public static event TouchStartHandler On_TouchStart;
		public static event TouchDownHandler On_TouchDown;
		public static event SimpleTapHandler On_SimpleTap;
		public static event DragStartHandler On_DragStart;
		public static event DragHandler On_Drag;
		public static event DragEndHandler On_DragEnd;

		public static void Raise_TouchStart(Gesture gesture) { if (On_TouchStart != null) On_TouchStart(gesture); }
		public static void Raise_TouchDown(Gesture gesture) { if (On_TouchDown != null) On_TouchDown(gesture); }
		public static void Raise_SimpleTap(Gesture gesture) { if (On_SimpleTap != null) On_SimpleTap(gesture); }
		public static void Raise_DragStart(Gesture gesture) { if (On_DragStart != null) On_DragStart(gesture); }
		public static void Raise_Drag(Gesture gesture) { if (On_Drag != null) On_Drag(gesture); }
		public static void Raise_DragEnd(Gesture gesture) { if (On_DragEnd != null) On_DragEnd(gesture); }
	}
}
