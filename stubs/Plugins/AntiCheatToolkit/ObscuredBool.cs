// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat): ObscuredBool keeps a plain bool and converts to and from it.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		bool m_Value;

		ObscuredBool(bool value)
		{
			m_Value = value;
		}

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.m_Value; }

		public bool Equals(ObscuredBool other) { return m_Value == other.m_Value; }
		public override bool Equals(object obj) { return obj is ObscuredBool other && Equals(other); }
		public override int GetHashCode() { return m_Value.GetHashCode(); }

		public override string ToString() { return m_Value.ToString(); }
	}
}
