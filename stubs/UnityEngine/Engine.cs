// Stand-in for the Unity engine API: the player loop (scene registry, life cycle messages, destroys, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		static readonly List<GameObject> s_Roots = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// ---- scene registry ----
		internal static void AddRoot(GameObject go) { if (!go.m_IsAsset && !s_Roots.Contains(go)) s_Roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }
		internal static int RootIndex(GameObject go) { return s_Roots.IndexOf(go); }
		internal static GameObject[] Roots() { s_Roots.RemoveAll(g => g.m_Destroyed); return s_Roots.ToArray(); }
		internal static void Register(MonoBehaviour mb) { s_Behaviours.Add(mb); }

		internal static IEnumerable<GameObject> AllGameObjects(bool includeInactive)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject r in Roots()) Walk(r, includeInactive, l);
			return l;
		}
		static void Walk(GameObject go, bool includeInactive, List<GameObject> l)
		{
			if (!includeInactive && !go.m_ActiveSelf) return;
			l.Add(go);
			foreach (Transform c in go.transform.ChildrenCopy()) Walk(c.m_GameObject, includeInactive, l);
		}
		internal static List<Object> FindAll(Type type, bool includeInactive)
		{
			List<Object> l = new List<Object>();
			foreach (GameObject go in AllGameObjects(includeInactive))
			{
				if (type.IsInstanceOfType(go)) l.Add(go);
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c) && !c.m_Destroyed) l.Add(c);
			}
			return l;
		}
		internal static GameObject FindGameObject(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			if (path.IndexOf('/') < 0)
			{
				foreach (GameObject go in AllGameObjects(false)) if (go.name == path) return go;
				return null;
			}
			bool absolute = path[0] == '/';
			string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
			IEnumerable<GameObject> starts = absolute ? (IEnumerable<GameObject>)Roots() : AllGameObjects(false);
			foreach (GameObject go in starts)
			{
				if (go.name != parts[0] || !go.activeInHierarchy) continue;
				Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		// ---- life cycle ----
		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			Dictionary<string, MethodInfo> byName;
			lock (s_Methods)
			{
				if (!s_Methods.TryGetValue(type, out byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo>();
				string key = name + "/" + paramCount;
				if (byName.TryGetValue(key, out MethodInfo found)) return found;
				MethodInfo m = null;
				for (Type t = type; t != null && m == null && t != typeof(Object); t = t.BaseType)
				{
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length == paramCount && !mi.IsGenericMethodDefinition) { m = mi; break; }
				}
				byName[key] = m;
				return m;
			}
		}

		// Calls a message method; returns what it returned. Exceptions are logged like the engine does.
		internal static object Call(Object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); }
			catch (ArgumentException e) { Debug.LogException(e, target); }
			return null;
		}
		internal static void Message(Object target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name, 0);
			if (m == null) return;
			object r = Call(target, m, null);
			if (r is IEnumerator routine && target is MonoBehaviour mb && !mb.m_Destroyed) StartCoroutine(mb, routine, name);
		}
		internal static bool SendMessageTo(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), name, 1);
				if (m != null && (value != null || !m.GetParameters()[0].ParameterType.IsValueType))
				{
					Call(mb, m, new[] { value });
					received = true;
					continue;
				}
				m = FindMethod(mb.GetType(), name, 0);
				if (m != null)
				{
					object r = Call(mb, m, null);
					if (r is IEnumerator routine) StartCoroutine(mb, routine, name);
					received = true;
				}
			}
			return received;
		}
		internal static IEnumerator CallRoutine(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = value != null ? FindMethod(mb.GetType(), name, 1) : null;
			if (m != null) return Call(mb, m, new[] { value }) as IEnumerator;
			m = FindMethod(mb.GetType(), name, 0);
			if (m == null) m = FindMethod(mb.GetType(), name, 1);
			if (m == null) return null;
			return Call(mb, m, m.GetParameters().Length == 0 ? null : new object[] { value }) as IEnumerator;
		}

		// Brings one component's Awake/OnEnable/OnDisable up to date with its object's state.
		internal static void RefreshComponent(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.m_Destroyed) return;
			GameObject go = mb.m_GameObject;
			bool active = go.activeInHierarchy;
			if (active && !mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Message(mb, "Awake");
				if (mb.m_Destroyed || !go.activeInHierarchy) return;
			}
			bool live = active && mb.m_Enabled;
			if (live && !mb.m_Live) { mb.m_Live = true; Message(mb, "OnEnable"); }
			else if (!live && mb.m_Live) { mb.m_Live = false; Message(mb, "OnDisable"); }
			if (!active) Coroutines.StopAll(mb);
		}
		internal static void RefreshActivation(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray()) RefreshComponent(c);
			foreach (Transform child in go.transform.ChildrenCopy()) RefreshActivation(child.m_GameObject);
		}

		// ---- frame passes ----
		internal static MonoBehaviour[] LiveBehaviours()
		{
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			return s_Behaviours.ToArray();
		}
		internal static void RunStarts()
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (mb.m_Destroyed || !mb.m_Live || mb.m_Started) continue;
				mb.m_Started = true;
				Message(mb, "Start");
			}
		}
		internal static void RunPass(string name)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (mb.m_Destroyed || !mb.m_Live || !mb.m_Started) continue;
				MethodInfo m = FindMethod(mb.GetType(), name, 0);
				if (m != null) Call(mb, m, null);
			}
		}
		// ---- destroy ----
		internal static void DestroyLater(Object obj, float delay)
		{
			if (!Object.IsAlive(obj)) return;
			s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
		}
		internal static void RunPendingDestroys()
		{
			List<KeyValuePair<Object, float>> due = s_PendingDestroy.FindAll(p => p.Value <= Time.time);
			s_PendingDestroy.RemoveAll(p => p.Value <= Time.time);
			foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
		}
		internal static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj)) return;
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Transform t) Debug.LogError("Destroying the transform component is not allowed. Destroy the GameObject instead: " + t.name);
			else if (obj is Component c) DestroyComponent(c);
			else obj.m_Destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.m_Live) { mb.m_Live = false; Message(mb, "OnDisable"); }
				if (mb.m_Awoken) Message(mb, "OnDestroy");
				Coroutines.StopAll(mb);
				Invokes.Cancel(mb, null);
			}
			c.m_Destroyed = true;
			if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
		}
		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			Collect(go, tree);
			foreach (GameObject g in tree)
				foreach (Component c in g.m_Components.ToArray())
					if (c is MonoBehaviour mb && mb.m_Live && !mb.m_Destroyed) { mb.m_Live = false; Message(mb, "OnDisable"); }
			foreach (GameObject g in tree)
				foreach (Component c in g.m_Components.ToArray())
					if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) { mb.m_Awoken = false; Message(mb, "OnDestroy"); }
			Transform t = go.transform;
			if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
			else RemoveRoot(go);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.m_Components)
				{
					c.m_Destroyed = true;
					if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
				}
				g.m_Destroyed = true;
			}
		}
		static void Collect(GameObject go, List<GameObject> l)
		{
			l.Add(go);
			foreach (Transform c in go.transform.m_Children) Collect(c.m_GameObject, l);
		}
		/// <summary>
		/// Here the root of the object's hierarchy is marked and kept, unlike Unity, which keeps
		/// only root GameObjects and logs a warning when DontDestroyOnLoad is given an object that
		/// has a parent.
		/// </summary>
		internal static void MarkDontDestroy(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}
		// A single scene load: every root object not kept with DontDestroyOnLoad goes.
		internal static void UnloadSceneObjects()
		{
			foreach (GameObject go in Roots()) if (!go.m_DontDestroyOnLoad) DestroyNow(go);
			s_PendingDestroy.RemoveAll(p => !Object.IsAlive(p.Key));
		}

		// ---- coroutines / invokes ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!mb.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(mb, routine, methodName);
		}
		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match) { Coroutines.Stop(mb, match); }
		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat) { Invokes.Add(mb, name, time, repeat); }
		internal static void CancelInvoke(MonoBehaviour mb, string name) { Invokes.Cancel(mb, name); }
		internal static bool IsInvoking(MonoBehaviour mb, string name) { return Invokes.IsInvoking(mb, name); }

		// ---- cloning (Instantiate) ----
		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(srcGo, map);
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component src && !(src is Transform)) Cloner.CopyFields(src, (Component)p.Value, map);
			clone.name = srcGo.name + "(Clone)";
			Transform ct = clone.transform;
			if (parent != null)
			{
				if (position.HasValue)
				{
					ct.m_Parent = parent; parent.m_Children.Add(ct);
					ct.position = position.Value; ct.rotation = rotation.Value;
				}
				else if (worldStays)
				{
					ct.m_Parent = parent; parent.m_Children.Add(ct);
					ct.position = srcGo.transform.position; ct.rotation = srcGo.transform.rotation;
				}
				else { ct.m_Parent = parent; parent.m_Children.Add(ct); }
			}
			else
			{
				ct.m_LocalPosition = position ?? srcGo.transform.position;
				ct.m_LocalRotation = rotation ?? srcGo.transform.rotation;
				AddRoot(clone);
			}
			RefreshActivation(clone);
			return original is GameObject ? (Object)clone : map[original];
		}
		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, true);
			go.m_IsAsset = false;
			go.m_Blank = src.m_Blank;
			go.layer = src.layer; go.tag = src.tag; go.isStatic = src.isStatic;
			go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
			map[st] = t;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_GameObject = go;
				if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
				go.m_Components.Add(nc);
				if (nc is MonoBehaviour mb) Register(mb);
				map[c] = nc;
			}
			foreach (Transform child in st.m_Children)
			{
				GameObject cc = CloneTree(child.m_GameObject, map);
				cc.transform.m_Parent = t;
				t.m_Children.Add(cc.transform);
			}
			return go;
		}
	}
}
