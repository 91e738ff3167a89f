// Stand-in for the Cinema Director cut-scene plug-in: SetCollisionEvent, an attack signal given by a collision.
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
	}
}
