using UnityEngine;

namespace CinemaDirector
{
	/// <summary>
	/// Cut-scene signal that applies or removes the cut-scene's buff: at its fire time it tells the
	/// actor (NPlayer.OnCineSignal_Buff).
	/// </summary>
	public class SetBuffEvent : CinemaActorEvent
	{
		public override void Trigger(GameObject actor)
		{
			actor.SendMessage("OnCineSignal_Buff", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
