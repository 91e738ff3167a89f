// Stand-in for the Cinema Director cut-scene plug-in: RevertMode, whether an item's changes are undone or kept when
// the cutscene stops.
namespace CinemaDirector
{
	public enum RevertMode
	{
		Revert,
		Finalize,
	}
}
