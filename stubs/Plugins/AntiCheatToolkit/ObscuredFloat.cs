// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat): ObscuredFloat keeps a plain float and converts to and from it.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>, IFormattable
	{
		/// <summary>
		/// Held unencrypted in this stub, unlike the toolkit, which keeps the value encrypted in
		/// memory.
		/// </summary>
		float m_Value;

		ObscuredFloat(float value)
		{
			m_Value = value;
		}

		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
		public static implicit operator float(ObscuredFloat value) { return value.m_Value; }

		public bool Equals(ObscuredFloat other) { return m_Value.Equals(other.m_Value); }
		public override bool Equals(object obj) { return obj is ObscuredFloat other && Equals(other); }
		public override int GetHashCode() { return m_Value.GetHashCode(); }

		public override string ToString() { return m_Value.ToString(); }
		public string ToString(string format, IFormatProvider provider) { return m_Value.ToString(format, provider); }
	}
}
