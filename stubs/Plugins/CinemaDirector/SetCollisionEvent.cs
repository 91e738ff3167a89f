// Stand-in for the Cinema Director cut-scene plug-in: SetCollisionEvent, an attack signal given by a collision: it tells the
// actor (OnCineSignal_Collision) only when it has collided with an object.
using UnityEngine;

namespace CinemaDirector
{
	public class SetCollisionEvent : SetAttackEvent
	{
		// Skips the hit stop on collision.
		public bool m_StiffenDisable = false;

		// The actor group that holds this event, up the hierarchy.
		public ActorTrackGroup ActorTrackGroup
		{
			get { return GetComponentInParent<ActorTrackGroup>(); }
		}

		public override void Trigger(GameObject actor)
		{
			if (m_CollideObj != null)
				actor.SendMessage("OnCineSignal_Collision", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
