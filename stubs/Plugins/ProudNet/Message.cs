// Stand-in for the ProudNet networking library (Nettention.Proud): Message, a plain buffer that a remote call's id
// and arguments are written into, little-endian; a string is its UTF-8 byte count (int) and bytes.
using System;
using System.IO;
using System.Text;

namespace Nettention.Proud
{
	public class Message
	{
		MemoryStream m_Buffer = new MemoryStream();

		public bool SimplePacketMode = false;

		public int Length
		{
			get { return (int)m_Buffer.Length; }
		}

		public byte[] Data
		{
			get { return m_Buffer.ToArray(); }
		}

		void WriteBytes(byte[] bytes)
		{
			m_Buffer.Write(bytes, 0, bytes.Length);
		}

		public void Write(RmiID value) { WriteBytes(BitConverter.GetBytes((ushort)value)); }
		public void Write(byte value) { m_Buffer.WriteByte(value); }
		public void Write(int value) { WriteBytes(BitConverter.GetBytes(value)); }
		public void Write(long value) { WriteBytes(BitConverter.GetBytes(value)); }

		public void Write(string value)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
			Write(bytes.Length);
			WriteBytes(bytes);
		}
	}
}
