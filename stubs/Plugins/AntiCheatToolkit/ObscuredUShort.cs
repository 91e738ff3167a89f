// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat): ObscuredUShort keeps a plain ushort and converts to and from it.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredUShort : IEquatable<ObscuredUShort>, IFormattable
	{
		/// <summary>
		/// Held unencrypted in this stub, unlike the toolkit, which keeps the ushort encrypted in
		/// memory.
		/// </summary>
		ushort m_Value;

		ObscuredUShort(ushort value)
		{
			m_Value = value;
		}

		public static implicit operator ObscuredUShort(ushort value) { return new ObscuredUShort(value); }
		public static implicit operator ushort(ObscuredUShort value) { return value.m_Value; }

		public bool Equals(ObscuredUShort other) { return m_Value.Equals(other.m_Value); }
		public override bool Equals(object obj) { return obj is ObscuredUShort other && Equals(other); }
		public override int GetHashCode() { return m_Value.GetHashCode(); }

		public override string ToString() { return m_Value.ToString(); }
		public string ToString(string format, IFormatProvider provider) { return m_Value.ToString(format, provider); }
	}
}
