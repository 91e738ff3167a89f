// Stand-in for the Unity engine API: the prefabs are not in the repo, so a prefab key gives a blank GameObject that stands
// for the prefab with what the game asks of it. A component asked for on it (GetComponent) is there, and a component put
// on it finds its serialized references (GameObject, Transform and component fields that the prefab would have wired)
// filled with blank child objects named after the field; a child holding one of the game's own components is blank too.
using System;
using System.Reflection;

namespace UnityEngine
{
	static class BlankPrefab
	{
		const int MaxDepth = 3;
		static int s_Depth;

		internal static bool Holds(Type type)
		{
			return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform)
				&& type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
		}

		internal static void FillReferences(Component component)
		{
			if (s_Depth >= MaxDepth)
				return;
			s_Depth++;
			try
			{
				for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						bool serialized = (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), true);
						if (!serialized || f.IsInitOnly || f.GetValue(component) != null)
							continue;
						if (f.FieldType != typeof(GameObject) && f.FieldType != typeof(Transform) && !Holds(f.FieldType))
							continue;
						GameObject child = new GameObject(f.Name);
						child.transform.SetParent(component.transform, false);
						if (f.FieldType == typeof(GameObject))
							f.SetValue(component, child);
						else if (f.FieldType == typeof(Transform))
							f.SetValue(component, child.transform);
						else
						{
							string assembly = f.FieldType.Assembly.GetName().Name;
							child.m_Blank = assembly != "UnityEngine" && assembly != "NGUI" && assembly != "Plugins";
							f.SetValue(component, child.AddComponent(f.FieldType));
						}
					}
				}
			}
			finally
			{
				s_Depth--;
			}
		}
	}
}
