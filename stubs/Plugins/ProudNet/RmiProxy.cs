// Stand-in for the ProudNet networking library (Nettention.Proud): RmiProxy, the base of generated proxies that build
// remote call messages and hand them to the host they are attached to.
namespace Nettention.Proud
{
	public abstract class RmiProxy
	{
		// Set when the proxy is attached to a host, e.g. NetClient.AttachProxy.
		public IRmiHost core;

		public abstract RmiID[] GetRmiIDList();

		// Returns false when the proxy is not attached or the send fails.
		public bool RmiSend(HostID[] remotes, RmiContext rmiContext, Message msg, string rmiName, RmiID rmiId)
		{
			if (core == null)
				return false;
			return core.Send(remotes, rmiContext, msg);
		}
	}
}
