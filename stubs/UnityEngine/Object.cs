// Stand-in for the Unity engine API: UnityEngine.Object, the base of every engine object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int s_NextId = 1;
		int m_InstanceId = s_NextId++;
		string m_Name = "";
		internal bool m_Destroyed;
		public HideFlags hideFlags { get; set; }

		public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }

		public int GetInstanceID() { return m_InstanceId; }
		public override int GetHashCode() { return m_InstanceId; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !IsAlive(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal Object ShallowCopy()
		{
			Object o = (Object)MemberwiseClone();
			o.m_InstanceId = s_NextId++;
			o.m_Destroyed = false;
			return o;
		}

		internal static bool IsAlive(Object o) { return (object)o != null && !o.m_Destroyed; }

		// A destroyed object compares equal to null, like the engine's objects.
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = !IsAlive(x), yNull = !IsAlive(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return IsAlive(o); }

		// ---- creation ----
		public static Object Instantiate(Object original) { return Engine.Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Engine.Clone(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Engine.Clone(original, parent, instantiateInWorldSpace, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Engine.Clone(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Engine.Clone(original, parent, worldPositionStays, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, true, position, rotation); }

		// ---- destruction ----
		public static void Destroy(Object obj) { Engine.DestroyLater(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.DestroyLater(obj, t); }
		public static void DestroyObject(Object obj) { Engine.DestroyLater(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Engine.DestroyLater(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		/// <summary>
		/// allowDestroyingAssets is ignored here, so assets are destroyed like any other object;
		/// Unity refuses to destroy an asset unless this flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target) { Engine.MarkDontDestroy(target); }

		// ---- search ----
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindAll(type, false)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Engine.FindAll(typeof(T), false)) list.Add((T)o);
			return list.ToArray();
		}
		// As the engine's, the array is of the asked type ("(Camera[])FindObjectsOfType(typeof(Camera))").
		public static Object[] FindObjectsOfType(Type type) { return Typed(Engine.FindAll(type, false), type); }
		public static Object[] FindSceneObjectsOfType(Type type) { return Typed(Engine.FindAll(type, false), type); }
		public static Object[] FindObjectsOfTypeAll(Type type) { return Typed(Engine.FindAll(type, true), type); }
		static Object[] Typed(List<Object> found, Type type)
		{
			Object[] typed = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			found.CopyTo(typed);
			return typed;
		}
	}
}
