// Stand-in for the ProudNet networking library (Nettention.Proud): RmiContext, how a remote call is sent.
namespace Nettention.Proud
{
	public class RmiContext
	{
		public bool reliable;

		public RmiContext(bool reliable)
		{
			this.reliable = reliable;
		}
	}
}
