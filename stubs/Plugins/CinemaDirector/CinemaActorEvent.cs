// Stand-in for the Cinema Director cut-scene plug-in: CinemaActorEvent, a signal on an actor's track that the cutscene
// fires at its firetime to the actor of the track group above it.
using UnityEngine;

namespace CinemaDirector
{
	public abstract class CinemaActorEvent : TimelineItem
	{
		// Called when the running time reaches the firetime.
		public abstract void Trigger(GameObject actor);

		// Called when the cutscene stops after the event fired.
		public virtual void Reverse(GameObject actor)
		{
		}

		// The actor of the track group above this event, if one is bound.
		public GameObject Actor
		{
			get
			{
				ActorTrackGroup group = GetComponentInParent<ActorTrackGroup>();
				return group != null && group.Actor != null ? group.Actor.gameObject : null;
			}
		}
	}
}
