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
		internal static void Initialize(MonoBehaviour script)
		{
			for (Type t = script.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), true);
					if (!serialized || f.IsInitOnly || f.GetValue(script) != null)
						continue;
					Type type = f.FieldType;
					if (type.IsArray && type.GetArrayRank() == 1 && IsElement(type.GetElementType()))
						f.SetValue(script, Array.CreateInstance(type.GetElementType(), 0));
					else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && IsElement(type.GetGenericArguments()[0]))
						f.SetValue(script, Activator.CreateInstance(type));
				}
			}
		}

		// An element type the serializer stores: a plain value, a string, an engine object or value, or a serializable
		// class or struct of the game's; never a collection.
		static bool IsElement(Type type)
		{
			if (type.IsArray || type.IsGenericType || type.IsAbstract || type.IsInterface)
				return typeof(Object).IsAssignableFrom(type) && !type.IsGenericType && !type.IsArray;
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
				return true;
			if (type.IsValueType && type.Namespace == "UnityEngine")
				return true;
			return type.IsDefined(typeof(SerializableAttribute), false);
		}
	}
}
