// Stand-in for the game's chat server: not the real server, a TCP listener on 127.0.0.1 that takes the
// messages the client's chat proxy (ChatC2S over the ProudNet stand-in) sends, each a 4-byte little-endian
// length and the message: the remote call's id (ushort) and its arguments. It keeps each message it takes
// and answers nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class ChatServerStandIn : IDisposable
{
	// One message taken from a client: the remote call's id and its arguments as sent.
	public class Message
	{
		public ushort RmiId;
		public byte[] Arguments;

		// The string argument (a UTF-8 byte count and the bytes) at the offset in the arguments.
		public string ReadString(int offset)
		{
			int length = BitConverter.ToInt32(Arguments, offset);
			return Encoding.UTF8.GetString(Arguments, offset + 4, length);
		}
	}

	readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
	readonly List<Message> m_Received = new List<Message>();

	public int Port { get; private set; }

	// The messages taken so far, oldest first.
	public List<Message> Received
	{
		get
		{
			lock (m_Received)
				return new List<Message>(m_Received);
		}
	}

	public void Start()
	{
		m_Listener.Start();
		Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Dispose()
	{
		m_Listener.Stop();
	}

	void Serve()
	{
		while (true)
		{
			TcpClient client;
			try { client = m_Listener.AcceptTcpClient(); }
			catch (Exception) { return; }
			new Thread(() => Read(client)) { IsBackground = true }.Start();
		}
	}

	void Read(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			byte[] header = new byte[4];
			while (ReadFully(stream, header))
			{
				byte[] data = new byte[BitConverter.ToInt32(header, 0)];
				if (!ReadFully(stream, data) || data.Length < 2)
					return;
				Message message = new Message { RmiId = BitConverter.ToUInt16(data, 0), Arguments = new byte[data.Length - 2] };
				Array.Copy(data, 2, message.Arguments, 0, message.Arguments.Length);
				Console.WriteLine("chat server: " + message.RmiId);
				lock (m_Received)
					m_Received.Add(message);
			}
		}
	}

	static bool ReadFully(Stream stream, byte[] buffer)
	{
		int read = 0;
		try
		{
			while (read < buffer.Length)
			{
				int n = stream.Read(buffer, read, buffer.Length - read);
				if (n <= 0)
					return false;
				read += n;
			}
		}
		catch (IOException)
		{
			return false;
		}
		return true;
	}
}
