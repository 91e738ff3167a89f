using UnityEngine;

namespace CinemaDirector
{
	/// <summary>
	/// Cut-scene signal that hides or shows units and scenery: it tells the actor at its fire time
	/// (NPlayer.OnSignal_ShowFlag) and undoes it when the cut-scene stops (OnSignal_UndoShowFlag).
	/// </summary>
	public class SetHideEvent : CinemaActorEvent
	{
		public enum ShowFlag
		{
			UnHideAll,
			HideUnUsed,
			HideAll,
			HideAllWithOutSelf,
			HideSelf,
			UnHideSelf,
		}

		public ShowFlag m_ShowFlag = ShowFlag.UnHideAll;
		// Applies to the player and enemy decks.
		public bool m_ApplyPlayer = true;
		// Applies to the static scenery.
		public bool m_ApplyStatic = false;

		public override void Trigger(GameObject actor)
		{
			actor.SendMessage("OnSignal_ShowFlag", this, SendMessageOptions.DontRequireReceiver);
		}

		public override void Reverse(GameObject actor)
		{
			actor.SendMessage("OnSignal_UndoShowFlag", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
