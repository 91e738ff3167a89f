// Stand-in for the Unity engine API: what the engine's serializer gives a script's serialized fields when the script is
// created (added, or loaded with its scene or prefab): an array or list field of a type that it serializes is never
// null, it is empty when nothing was set. Fields that it does not serialize (a list of lists, an array of a plain
// class) keep their own value.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class SerializedFields
	{
		static readonly Dictionary<Type, FieldInfo[]> s_Collections = new Dictionary<Type, FieldInfo[]>();

		internal static void Initialize(MonoBehaviour script)
		{
			foreach (FieldInfo f in CollectionsOf(script.GetType()))
			{
				if (f.GetValue(script) != null)
					continue;
				Type type = f.FieldType;
				f.SetValue(script, type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type));
			}
		}

		// The serialized array and list fields of a script class, its base classes' included.
		static FieldInfo[] CollectionsOf(Type scriptType)
		{
			FieldInfo[] fields;
			lock (s_Collections)
				if (s_Collections.TryGetValue(scriptType, out fields))
					return fields;
			List<FieldInfo> found = new List<FieldInfo>();
			for (Type t = scriptType; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), true);
					if (!serialized || f.IsInitOnly)
						continue;
					Type type = f.FieldType;
					if ((type.IsArray && type.GetArrayRank() == 1 && IsElement(type.GetElementType()))
						|| (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && IsElement(type.GetGenericArguments()[0])))
						found.Add(f);
				}
			}
			fields = found.ToArray();
			lock (s_Collections)
				s_Collections[scriptType] = fields;
			return fields;
		}

		// An element type the serializer stores: a plain value, a string, an engine object or value, or a serializable
		// class or struct of the game's; never a collection.
		static bool IsElement(Type type)
		{
			if (type.IsArray || type.IsGenericType || type.IsInterface)
				return false;
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
				return true;
			if (type.IsValueType && type.Namespace == "UnityEngine")
				return true;
			return !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false);
		}
	}
}
