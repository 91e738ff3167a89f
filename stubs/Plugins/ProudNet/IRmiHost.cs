// Stand-in for the ProudNet networking library (Nettention.Proud): IRmiHost, what sends a proxy's messages.
namespace Nettention.Proud
{
	public interface IRmiHost
	{
		bool IsSimplePacketMode();
		bool Send(HostID[] remotes, RmiContext rmiContext, Message msg);
	}
}
