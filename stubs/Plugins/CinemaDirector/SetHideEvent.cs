// Stand-in for the Cinema Director cut-scene plug-in: SetHideEvent, the timeline signal that hides or shows units and scenery.
namespace CinemaDirector
{
	public class SetHideEvent : TimelineItem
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
	}
}
