// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat): ObscuredUInt keeps a plain uint and converts to and from it.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Holds the uint unencrypted, unlike the Anti-Cheat Toolkit, which keeps obscured values
	/// encrypted in memory.
	/// </summary>
	[Serializable]
	public struct ObscuredUInt : IEquatable<ObscuredUInt>, IFormattable
	{
		uint m_Value;

		ObscuredUInt(uint value)
		{
			m_Value = value;
		}

		public static implicit operator ObscuredUInt(uint value) { return new ObscuredUInt(value); }
		public static implicit operator uint(ObscuredUInt value) { return value.m_Value; }

		public bool Equals(ObscuredUInt other) { return m_Value.Equals(other.m_Value); }
		public override bool Equals(object obj) { return obj is ObscuredUInt other && Equals(other); }
		public override int GetHashCode() { return m_Value.GetHashCode(); }

		public override string ToString() { return m_Value.ToString(); }
		public string ToString(string format, IFormatProvider provider) { return m_Value.ToString(format, provider); }
	}
}
