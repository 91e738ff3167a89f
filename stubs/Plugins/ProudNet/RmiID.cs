// Stand-in for the ProudNet networking library (Nettention.Proud): RmiID, the number of a remote call.
namespace Nettention.Proud
{
	public enum RmiID : ushort
	{
		None = 0,
	}
}
