// Stand-in for the Cinema Director cut-scene plug-in: CharacterTrackGroup, the track group of a character actor.
namespace CinemaDirector
{
	public class CharacterTrackGroup : ActorTrackGroup
	{
	}
}
