// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat): ObscuredInt keeps a plain int and converts to and from it.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>, IFormattable
	{
		/// <summary>
		/// Held unencrypted in this stub, unlike the toolkit, which keeps the int encrypted with a
		/// key in memory.
		/// </summary>
		int m_Value;

		ObscuredInt(int value)
		{
			m_Value = value;
		}

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.m_Value; }

		public static ObscuredInt operator ++(ObscuredInt input) { return new ObscuredInt(input.m_Value + 1); }
		public static ObscuredInt operator --(ObscuredInt input) { return new ObscuredInt(input.m_Value - 1); }

		public bool Equals(ObscuredInt other) { return m_Value.Equals(other.m_Value); }
		public override bool Equals(object obj) { return obj is ObscuredInt other && Equals(other); }
		public override int GetHashCode() { return m_Value.GetHashCode(); }

		public override string ToString() { return m_Value.ToString(); }
		public string ToString(string format, IFormatProvider provider) { return m_Value.ToString(format, provider); }
	}
}
