// Stand-in for the EasyTouch input plug-in (HedgehogTeam.EasyTouch): Gesture, what a touch event reports.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	public class Gesture
	{
		public Vector2 deltaPosition;
		// The object under the touch, if any.
		public GameObject pickedObject;
	}
}
