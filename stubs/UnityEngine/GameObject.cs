// Stand-in for the Unity engine API: GameObject, the node of the scene hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;          // a loaded prefab: a template outside the scene
		internal bool m_Blank;            // stands for a prefab whose content is not in the repo (see BlankPrefab)
		internal bool m_DontDestroyOnLoad;
		Transform m_Transform;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_IsAsset = asset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset) Engine.AddRoot(this);
		}

		/// <summary>
		/// Every primitive gets a BoxCollider here, and its MeshFilter is given no mesh, unlike
		/// Unity, which gives spheres a SphereCollider, capsules and cylinders a CapsuleCollider
		/// and planes and quads a MeshCollider, and fills the MeshFilter with the shape's mesh.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			return go;
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept here, unlike Unity, which accepts only layers 0 to 31 and logs an error
		/// for any other value.
		/// </summary>
		public int layer { get; set; }
		public bool isStatic { get; set; }
		/// <summary>
		/// Any string is taken as a tag here, unlike Unity, whose setter throws a UnityException
		/// for a tag that is not defined.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool CompareTag(string tag) { return m_Tag == tag; }
		/// <summary>
		/// This always gives the active scene, unlike Unity, which gives the scene the object
		/// belongs to, such as the DontDestroyOnLoad scene for kept objects.
		/// </summary>
		public SceneManagement.Scene scene { get { return SceneManagement.SceneManager.GetActiveScene(); } }

		// ---- activation ----
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed) return false;
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf || t.m_GameObject.m_IsAsset) return false;
				}
				return true;
			}
		}
		// Active up the tree; unlike activeInHierarchy this also holds inside a loaded prefab template.
		internal bool ActiveChain
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false;
				return !m_Destroyed;
			}
		}
		[Obsolete("use activeSelf / SetActive")]
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (m_Destroyed || m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Engine.RefreshActivation(this);
		}
		[Obsolete("use SetActive")]
		public void SetActiveRecursively(bool state)
		{
			SetActive(state);
			foreach (Transform c in m_Transform.ChildrenCopy()) c.gameObject.SetActiveRecursively(state);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_Transform;
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour script) SerializedFields.Initialize(script);
			if (m_Blank) BlankPrefab.FillReferences(c);
			if (c is MonoBehaviour mb) Engine.Register(mb);
			if (c is Behaviour || c is MonoBehaviour) Engine.RefreshComponent(c);
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) return t; Type held = m_Blank ? BlankPrefab.Held(name, typeof(T)) : null; return held != null ? (T)(object)AddComponent(held) : default(T); }
		public Component GetComponent(Type type) { foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c; Type held = m_Blank ? BlankPrefab.Held(name, type) : null; return held != null ? AddComponent(held) : null; }
		public Component GetComponent(string type) { foreach (Component c in m_Components) if (c.GetType().Name == type && !c.m_Destroyed) return c; return null; }
		public T[] GetComponents<T>() { List<T> l = new List<T>(); GetComponents(l); return l.ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) results.Add(t); }
		public Component[] GetComponents(Type type) { List<Component> l = new List<Component>(); foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) l.Add(c); return l.ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { T[] all = GetComponentsInChildren<T>(includeInactive); return all.Length > 0 ? all[0] : default(T); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { Component[] all = GetComponentsInChildren(type, includeInactive); return all.Length > 0 ? all[0] : null; }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { List<T> l = new List<T>(); GetComponentsInChildren(includeInactive, l); return l.ToArray(); }
		public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			CollectInChildren(this, includeInactive, c => { if (c is T t) results.Add(t); });
		}
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> l = new List<Component>();
			CollectInChildren(this, includeInactive, c => { if (type.IsInstanceOfType(c)) l.Add(c); });
			return l.ToArray();
		}
		static void CollectInChildren(GameObject go, bool includeInactive, Action<Component> add)
		{
			if (!includeInactive && !go.ActiveChain) return;
			foreach (Component c in go.m_Components.ToArray()) if (!c.m_Destroyed) add(c);
			foreach (Transform child in go.m_Transform.ChildrenCopy()) CollectInChildren(child.m_GameObject, includeInactive, add);
		}

		public T GetComponentInParent<T>() { T[] all = GetComponentsInParent<T>(false); return all.Length > 0 ? all[0] : default(T); }
		public Component GetComponentInParent(Type type) { for (Transform t = m_Transform; t != null; t = t.m_Parent) { Component c = t.m_GameObject.GetComponent(type); if (c != null && t.m_GameObject.ActiveChain) return c; } return null; }
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> l = new List<T>();
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!includeInactive && !t.m_GameObject.ActiveChain) continue;
				foreach (Component c in t.m_GameObject.m_Components) if (c is T x && !c.m_Destroyed) l.Add(x);
			}
			return l.ToArray();
		}

		// ---- messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Engine.SendMessageTo(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = m_Transform; t != null; t = t.m_Parent) received |= Engine.SendMessageTo(t.m_GameObject, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = Broadcast(this, methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			if (!go.activeInHierarchy) return false;
			bool received = Engine.SendMessageTo(go, methodName, parameter);
			foreach (Transform c in go.m_Transform.ChildrenCopy()) received |= Broadcast(c.m_GameObject, methodName, parameter);
			return received;
		}

		// ---- search ----
		public static GameObject Find(string name) { return Engine.FindGameObject(name); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
		/// a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject go in Engine.AllGameObjects(false)) if (go.m_Tag == tag) l.Add(go);
			return l.ToArray();
		}
	}
}
