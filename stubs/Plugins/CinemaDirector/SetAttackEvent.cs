// Stand-in for the Cinema Director cut-scene plug-in: SetAttackEvent, the timeline signal that applies the cutscene's skill:
// at its firetime it tells the actor (OnCineSignal_Attack).
using UnityEngine;

namespace CinemaDirector
{
	public class SetAttackEvent : CinemaActorEvent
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

		public override void Trigger(GameObject actor)
		{
			actor.SendMessage("OnCineSignal_Attack", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
