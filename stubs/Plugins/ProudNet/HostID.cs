// Stand-in for the ProudNet networking library (Nettention.Proud): HostID, the id of a host on the network.
namespace Nettention.Proud
{
	public enum HostID
	{
		HostID_None = 0,
		HostID_Server = 1,
	}
}
