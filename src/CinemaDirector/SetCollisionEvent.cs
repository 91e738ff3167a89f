using UnityEngine;

namespace CinemaDirector
{
	/// <summary>
	/// Attack signal given by a collision: it tells the actor (NPlayer.OnCineSignal_Collision) only
	/// when it has collided with an object.
	/// </summary>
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
