using UnityEngine;

namespace CinemaDirector
{
	/// <summary>
	/// Cut-scene signal that applies the cut-scene's skill: at its fire time it tells the actor
	/// (NPlayer.OnCineSignal_Attack).
	/// </summary>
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
