// Stand-in for the Cinema Director cut-scene plug-in: CinemaGlobalAction, an action on no actor that the cutscene runs over its span.
namespace CinemaDirector
{
	public abstract class CinemaGlobalAction : TimelineAction
	{
		// Called when the cutscene starts playing.
		public abstract void Initialize();

		// Called when the running time reaches the firetime.
		public abstract void Trigger();

		// Called each frame inside the span; time counts from the firetime.
		public abstract void UpdateTime(float time, float deltaTime);

		// Called when the running time leaves the span or the cutscene stops.
		public abstract void End();
	}
}
