// Stand-in for the Cinema Director cut-scene plug-in: ActorTrackGroup, the group of tracks that animate one actor.
using UnityEngine;

namespace CinemaDirector
{
	public class ActorTrackGroup : MonoBehaviour
	{
		[SerializeField]
		Transform actor;

		public Transform Actor
		{
			get { return actor; }
			set { actor = value; }
		}

		// The cutscene that holds this group, up the hierarchy.
		public Cutscene Cutscene
		{
			get { return GetComponentInParent<Cutscene>(); }
		}
	}
}
