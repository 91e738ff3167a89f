// Stand-in for the ProudNet networking library (Nettention.Proud): NetClient, a client connection. It sends each
// message over a TCP socket to the host and port given to Connect, as a 4-byte little-endian length and the bytes.
using System;
using System.Net.Sockets;

namespace Nettention.Proud
{
	public class NetClient : IRmiHost
	{
		TcpClient m_Client = null;
		NetworkStream m_Stream = null;

		public bool SimplePacketMode = true;

		public bool Connect(string host, int port)
		{
			Disconnect();
			try
			{
				m_Client = new TcpClient();
				m_Client.Connect(host, port);
				m_Stream = m_Client.GetStream();
				return true;
			}
			catch (SocketException)
			{
				Disconnect();
				return false;
			}
		}

		public void Disconnect()
		{
			if (m_Stream != null)
				m_Stream.Dispose();
			if (m_Client != null)
				m_Client.Dispose();
			m_Stream = null;
			m_Client = null;
		}

		public bool IsConnected()
		{
			return m_Client != null && m_Client.Connected;
		}

		public void AttachProxy(RmiProxy proxy)
		{
			proxy.core = this;
		}

		public bool IsSimplePacketMode()
		{
			return SimplePacketMode;
		}

		// Every message goes to the one connected server, whatever the remotes.
		public bool Send(HostID[] remotes, RmiContext rmiContext, Message msg)
		{
			if (!IsConnected())
				return false;
			try
			{
				byte[] data = msg.Data;
				m_Stream.Write(BitConverter.GetBytes(data.Length), 0, 4);
				m_Stream.Write(data, 0, data.Length);
				return true;
			}
			catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException)
			{
				return false;
			}
		}
	}
}
