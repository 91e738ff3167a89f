// Stand-in for the Cinema Director cut-scene plug-in: TimelineAction, a timeline item that lasts for a duration.
using UnityEngine;

namespace CinemaDirector
{
	public abstract class TimelineAction : TimelineItem
	{
		[SerializeField]
		protected float duration = 0f;

		public float Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		public float EndTime
		{
			get { return firetime + duration; }
		}
	}
}
