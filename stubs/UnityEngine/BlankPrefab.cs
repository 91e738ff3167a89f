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

		// The component a blank object gives when asked for a type: a prefab is named after the screen it holds
		// ("NPanelInvadeStartDlg", "NPanelGuildDetailDlgPreFab"), so asked for a base class of that screen (PushDialog asks
		// for NGuiBase) it holds the screen itself; otherwise the asked type, if it can be held.
		internal static Type Held(string objectName, Type asked)
		{
			string name = objectName.Replace("(Clone)", "").Trim();
			if (name.IndexOf('.') > 0) name = name.Substring(0, name.IndexOf('.'));
			foreach (string suffix in new[] { "PreFab", "Prefab" })
				if (name.EndsWith(suffix)) name = name.Substring(0, name.Length - suffix.Length);
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				string an = assembly.GetName().Name;
				if (an == "UnityEngine" || an == "NGUI" || an == "Plugins" || assembly.IsDynamic) continue;
				Type named = assembly.GetType(name, false);
				if (named != null && named != asked && asked.IsAssignableFrom(named) && Holds(named)) return named;
			}
			return Holds(asked) ? asked : null;
		}

		static bool IsTween(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
				if (t.Name == "UITweener") return true;
			return false;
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
						// A serialized array is never null after loading: a prefab that sets none holds an empty one.
						if (f.FieldType.IsArray)
						{
							f.SetValue(component, Array.CreateInstance(f.FieldType.GetElementType(), 0));
							continue;
						}
						if (f.FieldType != typeof(GameObject) && f.FieldType != typeof(Transform) && !Holds(f.FieldType))
							continue;
						// A tween's end runs what the prefab wired to it (a closing dialog's tween ends in its close), which a
						// blank cannot know: a blank holds no tweens.
						if (IsTween(f.FieldType))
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
