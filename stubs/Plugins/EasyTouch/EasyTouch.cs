// Stand-in for the EasyTouch input plug-in (HedgehogTeam.EasyTouch): EasyTouch, the static touch events.
// Nothing reads a screen here, so no touch raises the events.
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

	}
}
