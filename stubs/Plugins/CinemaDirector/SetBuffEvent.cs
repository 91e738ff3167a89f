// Stand-in for the Cinema Director cut-scene plug-in: SetBuffEvent, the timeline signal that applies or removes the cutscene's buff:
// at its firetime it tells the actor (OnCineSignal_Buff).
using UnityEngine;

namespace CinemaDirector
{
	public class SetBuffEvent : CinemaActorEvent
	{
		public override void Trigger(GameObject actor)
		{
			actor.SendMessage("OnCineSignal_Buff", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
