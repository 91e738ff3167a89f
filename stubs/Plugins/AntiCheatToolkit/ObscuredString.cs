// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat): ObscuredString keeps a plain string and converts to and from it.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public sealed class ObscuredString : IEquatable<ObscuredString>
	{
		string m_Value;

		ObscuredString(string value)
		{
			m_Value = value;
		}

		// A null string stays null both ways.
		public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
		public static implicit operator string(ObscuredString value) { return value == null ? null : value.m_Value; }

		public bool Equals(ObscuredString other) { return (object)other != null && m_Value == other.m_Value; }
		public override bool Equals(object obj) { return Equals(obj as ObscuredString); }
		public override int GetHashCode() { return m_Value.GetHashCode(); }

		public override string ToString() { return m_Value; }
	}
}
