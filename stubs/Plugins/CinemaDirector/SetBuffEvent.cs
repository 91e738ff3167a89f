// Stand-in for the Cinema Director cut-scene plug-in: SetBuffEvent, the timeline signal that applies or removes the cutscene's buff.
namespace CinemaDirector
{
	public class SetBuffEvent : TimelineItem
	{
	}
}
