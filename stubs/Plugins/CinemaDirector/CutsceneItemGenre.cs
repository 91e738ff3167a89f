// Stand-in for the Cinema Director cut-scene plug-in: CutsceneItemGenre, the kinds of track an item may go on.
namespace CinemaDirector
{
	public enum CutsceneItemGenre
	{
		RadialBlurItem,
	}
}
