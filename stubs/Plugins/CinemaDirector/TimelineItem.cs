// Stand-in for the Cinema Director cut-scene plug-in: TimelineItem, an item placed at a time on a cutscene's timeline.
using UnityEngine;

namespace CinemaDirector
{
	public abstract class TimelineItem : MonoBehaviour
	{
		[SerializeField]
		protected float firetime = 0f;

		public float Firetime
		{
			get { return firetime; }
			set { firetime = value; }
		}

		// The cutscene that holds this item, up the hierarchy.
		public Cutscene Cutscene
		{
			get { return GetComponentInParent<Cutscene>(); }
		}
	}
}
