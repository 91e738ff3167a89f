// Stand-in for the Unity engine API: the field copy behind Instantiate (serialized fields, references into the copied tree remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly HashSet<string> s_StandInAssemblies = new HashSet<string> { "UnityEngine", "NGUI", "Plugins" };

		internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool standIn = s_StandInAssemblies.Contains(t.Assembly.GetName().Name);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					if (!standIn && !IsSerialized(f)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
				}
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (f.IsPublic) return true;
			return f.IsDefined(typeof(SerializeField), true);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType || value is Delegate || depth > 7) return value;
			if (value is Array arr)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)value) list.Add(CopyValue(e, map, depth + 1));
				return list;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.IsClass && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object copy = Activator.CreateInstance(type, true);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || f.IsLiteral) continue;
						f.SetValue(copy, IsSerialized(f) ? CopyValue(f.GetValue(value), map, depth + 1) : f.GetValue(value));
					}
				}
				return copy;
			}
			// Any other class instance, such as one without [Serializable] or a Dictionary, is
			// shared with the copy by reference; Unity does not serialize these, so its copy keeps
			// its own value instead.
			return value;
		}
	}
}
