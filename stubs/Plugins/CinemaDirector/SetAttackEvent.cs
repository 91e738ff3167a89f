// Stand-in for the Cinema Director cut-scene plug-in: SetAttackEvent, the timeline signal that applies the cutscene's skill.
using UnityEngine;

namespace CinemaDirector
{
	public class SetAttackEvent : TimelineItem
	{
		// Turns the actor toward its first target before the hit.
		public bool m_AimRotation = false;
		// Above 0, only that target (counted from 1) is hit.
		public int m_TargetOrder = 0;

		// The object this event collided with, if any.
		public GameObject m_CollideObj = null;

		public GameObject GetCollideObj()
		{
			return m_CollideObj;
		}
	}
}
