// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat): ObscuredLong keeps a plain long and converts to and from it.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredLong : IEquatable<ObscuredLong>, IFormattable
	{
		/// <summary>
		/// Held unencrypted in this stub, unlike the toolkit, which keeps the long encrypted with a
		/// key in memory.
		/// </summary>
		long m_Value;

		ObscuredLong(long value)
		{
			m_Value = value;
		}

		public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
		public static implicit operator long(ObscuredLong value) { return value.m_Value; }

		public static ObscuredLong operator ++(ObscuredLong input) { return new ObscuredLong(input.m_Value + 1); }
		public static ObscuredLong operator --(ObscuredLong input) { return new ObscuredLong(input.m_Value - 1); }

		public bool Equals(ObscuredLong other) { return m_Value.Equals(other.m_Value); }
		public override bool Equals(object obj) { return obj is ObscuredLong other && Equals(other); }
		public override int GetHashCode() { return m_Value.GetHashCode(); }

		public override string ToString() { return m_Value.ToString(); }
		public string ToString(string format, IFormatProvider provider) { return m_Value.ToString(format, provider); }
	}
}
