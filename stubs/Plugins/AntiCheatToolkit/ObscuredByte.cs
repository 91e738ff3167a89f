// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat): ObscuredByte keeps a plain byte and converts to and from it.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Holds the byte unencrypted, unlike the Anti-Cheat Toolkit, which keeps obscured values
	/// encrypted in memory.
	/// </summary>
	[Serializable]
	public struct ObscuredByte : IEquatable<ObscuredByte>, IFormattable
	{
		byte m_Value;

		ObscuredByte(byte value)
		{
			m_Value = value;
		}

		public static implicit operator ObscuredByte(byte value) { return new ObscuredByte(value); }
		public static implicit operator byte(ObscuredByte value) { return value.m_Value; }

		public bool Equals(ObscuredByte other) { return m_Value.Equals(other.m_Value); }
		public override bool Equals(object obj) { return obj is ObscuredByte other && Equals(other); }
		public override int GetHashCode() { return m_Value.GetHashCode(); }

		public override string ToString() { return m_Value.ToString(); }
		public string ToString(string format, IFormatProvider provider) { return m_Value.ToString(format, provider); }
	}
}
