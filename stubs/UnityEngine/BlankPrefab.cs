// Stand-in for the Unity engine API: the prefabs are not in the repo, so a prefab key gives a blank GameObject that stands
// for the prefab with what the game asks of it. A component asked for on it (GetComponent) is there, and a component put
// on it finds its serialized references (GameObject, Transform and component fields that the prefab would have wired)
// filled with blank child objects named after the field (animations left out); a child holding one of the game's own
// components is blank too; a GameObject field that the host pairs with a row screen (EngineHost.PrefabScreen) holds a
// prefab of its own with that screen, and a field that the host gives a prefab for (EngineHost.FieldPrefab) an instance of
// it; asked for an abstract NGUI type, it holds the concrete widget.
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
		// ("NPanelInvadeStartDlg", "NPanelGuildDetailDlgPreFab", in any case as the asset keys are), so asked for a base
		// class of that screen (PushDialog asks for NGuiBase) it holds the screen itself, and none of the game's other
		// components; otherwise the asked type, if it can be held.
		internal static Type Held(string objectName, Type asked)
		{
			string name = objectName.Replace("(Clone)", "").Trim();
			if (name.IndexOf('.') > 0) name = name.Substring(0, name.IndexOf('.'));
			if (name.EndsWith("prefab", StringComparison.OrdinalIgnoreCase)) name = name.Substring(0, name.Length - "prefab".Length);
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				string an = assembly.GetName().Name;
				if (an == "UnityEngine" || an == "NGUI" || an == "Plugins" || assembly.IsDynamic) continue;
				Type named = assembly.GetType(name, false, true);
				if (named != null && named != asked && asked.IsAssignableFrom(named) && Holds(named)) return named;
				// A prefab named after one of the game's screens holds no other of the game's own components.
				if (named != null && named != asked && Holds(named) && !named.IsAssignableFrom(asked) && asked.Assembly == assembly) return null;
			}
			return Holds(asked) ? asked : Concrete(asked);
		}

		// The screen a blank prefab is named after (one of the game's own components), which its template holds from the
		// start as the prefab would; null when the name names none.
		internal static Type Screen(string objectName)
		{
			string name = objectName.Replace("(Clone)", "").Trim();
			if (name.IndexOf('.') > 0) name = name.Substring(0, name.IndexOf('.'));
			Type paired = EngineHost.PrefabScreen != null ? EngineHost.PrefabScreen(name) : null;
			if (paired != null) return paired;
			if (name.EndsWith("prefab", StringComparison.OrdinalIgnoreCase)) name = name.Substring(0, name.Length - "prefab".Length);
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				string an = assembly.GetName().Name;
				if (an == "UnityEngine" || an == "NGUI" || an == "Plugins" || assembly.IsDynamic) continue;
				Type named = assembly.GetType(name, false, true);
				if (named != null && Holds(named)) return named;
			}
			return null;
		}

		// Asked for an abstract NGUI type (UIRect), a blank holds the kind the widgets are made of (UIWidget): the
		// concrete subclass that most of NGUI's types derive from.
		static Type Concrete(Type asked)
		{
			if (!asked.IsAbstract || asked.Assembly.GetName().Name != "NGUI")
				return null;
			Type[] types = asked.Assembly.GetTypes();
			Type held = null;
			int heldCount = 0;
			foreach (Type type in types)
			{
				if (!Holds(type) || !asked.IsAssignableFrom(type))
					continue;
				int count = 0;
				foreach (Type other in types)
					if (type.IsAssignableFrom(other))
						count++;
				if (count > heldCount)
				{
					held = type;
					heldCount = count;
				}
			}
			return held;
		}

		static bool IsTween(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
				if (t.Name == "UITweener") return true;
			return false;
		}

		// The screen whose row prefab is being filled: the row's link to its list is wired to it.
		static Component s_RowHolder;

		static Component Holder(Transform parent, Type type)
		{
			for (Transform t = parent; t != null; t = t.parent)
				foreach (Component c in t.gameObject.m_Components)
					if (type.IsInstanceOfType(c) && !c.m_Destroyed)
						return c;
			return s_RowHolder != null && type.IsInstanceOfType(s_RowHolder) ? s_RowHolder : null;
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
						// A tween's end runs what the prefab wired to it (a closing dialog's tween ends in its close), which a
						// blank cannot know: a blank holds no tweens.
						if (f.FieldType != typeof(GameObject) && f.FieldType != typeof(Transform) && (!Holds(f.FieldType) || IsTween(f.FieldType)))
							continue;
						// A row prefab that the host pairs with the field ("NPostBoxGui.m_PostPrefab") is a prefab of its own holding
						// its row screen.
						Type row = f.FieldType == typeof(GameObject) && EngineHost.PrefabScreen != null ? EngineHost.PrefabScreen(component.GetType().Name + "." + f.Name) : null;
						if (row != null)
						{
							GameObject prefab = new GameObject(f.Name, true) { m_Blank = true };
							Component outer = s_RowHolder;
							s_RowHolder = component;
							try { prefab.AddComponent(row); }
							finally { s_RowHolder = outer; }
							f.SetValue(component, prefab);
							continue;
						}
						// A reference to a screen that holds this one (a row's link to its list) is wired to that screen.
						Component holder = Holder(component.transform.parent, f.FieldType);
						if (holder != null)
						{
							f.SetValue(component, holder);
							continue;
						}
						// A field that the host gives a prefab for holds an instance of it.
						GameObject referred = EngineHost.FieldPrefab != null && Holds(f.FieldType) ? EngineHost.FieldPrefab(f.FieldType) : null;
						if (referred != null)
						{
							GameObject instance = Object.Instantiate(referred, component.transform, false);
							instance.name = f.Name;
							f.SetValue(component, instance.GetComponent(f.FieldType));
							continue;
						}
						GameObject child = new GameObject(f.Name);
						child.transform.SetParent(component.transform, false);
						if (f.FieldType == typeof(GameObject))
						{
							f.SetValue(component, child);
						}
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
