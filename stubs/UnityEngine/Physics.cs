// Stand-in for the Unity engine API: colliders, rigidbodies and physics queries over the held collider shapes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
	public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }
	[Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	[Serializable]
	public struct LayerMask
	{
		static readonly string[] s_Names = CreateNames();
		static string[] CreateNames()
		{
			string[] n = new string[32];
			n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
			for (int i = 0; i < 32; i++) if (n[i] == null) n[i] = "";
			return n;
		}
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }
		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? s_Names[layer] : ""; }
		// The project's own layer names take the free user layers (8..31) in the order they are first asked for.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = Array.IndexOf(s_Names, layerName);
			if (i >= 0) return i;
			// An unknown name here claims the next empty user layer and returns its index. Unity
			// returns -1 for any layer name not set up in the project.
			for (i = 8; i < 32; i++) if (s_Names[i].Length == 0) { s_Names[i] = layerName; return i; }
			return -1;
		}
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
			return mask;
		}
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		/// <summary>
		/// Always zero here; Unity gives the UV coordinate at the hit point on a mesh collider.
		/// </summary>
		public Vector2 textureCoord { get { return Vector2.zero; } }
		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
	}
	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}
	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
	}
	public class ControllerColliderHit
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public PhysicMaterial material { get; set; }
		public PhysicMaterial sharedMaterial { get; set; }
		/// <summary>
		/// The base collider is a zero-size box at the transform position, and MeshCollider does
		/// not override it. Unity gives the world-space bounding box of the actual shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Vector3 ClosestPoint(Vector3 position) { return bounds.ClosestPoint(position); }
		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			// Hits are tested against the axis-aligned bounds, not the collider's shape, so a
			// sphere or capsule is hit like a box; Unity tests the exact shape.
			if (!bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
			// The normal is the reversed ray direction, not the surface normal Unity reports.
			hitInfo = new RaycastHit { m_Collider = this, point = ray.GetPoint(d), distance = d, normal = -ray.direction };
			return true;
		}
	}
	public class PhysicMaterial : Object
	{
		public float bounciness { get; set; }
		public float dynamicFriction { get; set; } = 0.6f;
		public float staticFriction { get; set; } = 0.6f;
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { Vector3 s = transform.lossyScale; return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z))); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		/// <summary>
		/// The sphere becomes a cube of side 2r for raycasts and overlaps.
		/// </summary>
		public override Bounds bounds { get { Vector3 s = transform.lossyScale; float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); return new Bounds(transform.TransformPoint(center), Vector3.one * r * 2f); } }
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		public override Bounds bounds { get { Vector3 s = new Vector3(radius * 2f, radius * 2f, radius * 2f); s[direction] = height; return new Bounds(transform.TransformPoint(center), Vector3.Scale(s, transform.lossyScale)); } }
	}
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		public RigidbodyInterpolation interpolation { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>
		/// Sleep here means exactly zero velocities; Unity puts a body to sleep below an energy
		/// threshold, and WakeUp does nothing here.
		/// </summary>
		public bool IsSleeping() { return velocity == Vector3.zero && angularVelocity == Vector3.zero; }
		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { }
		/// <summary>
		/// The transform moves at once; Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			// Velocity changes immediately and constraints are ignored; Unity accumulates forces
			// and applies them in the next physics step.
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force)); }
		public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque / mass * Time.fixedDeltaTime; }
		/// <summary>
		/// The mode is ignored and every torque is treated as ForceMode.Force, unlike Unity.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode) { AddTorque(torque); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 dir = position - (explosionPosition - Vector3.up * upwardsModifier);
			float dist = dir.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			// The force only changes velocity; Unity applies it at a point on the body, which can
			// also make it spin.
			AddForce(dir.normalized * explosionForce * falloff, mode);
		}
	}

	public class CharacterController : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public Vector3 center { get; set; }
		public float slopeLimit { get; set; } = 45f;
		public float stepOffset { get; set; } = 0.3f;
		public bool detectCollisions { get; set; } = true;
		public bool isGrounded { get; private set; }
		// The capsule's box: radius wide, height tall, around the center.
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
				return new Bounds(transform.TransformPoint(center), new Vector3(r * 2f, Mathf.Max(height * Mathf.Abs(s.y), r * 2f), r * 2f));
			}
		}
		public Vector3 velocity { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }
		public CollisionFlags Move(Vector3 motion)
		{
			// The full motion is applied with no collision; isGrounded is true whenever motion.y
			// is zero or less. Unity stops the move at colliders and sets the flags from real
			// contacts.
			transform.position += motion;
			velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			isGrounded = motion.y <= 0f;
			collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
			return collisionFlags;
		}
		public bool SimpleMove(Vector3 speed)
		{
			// No gravity is added here; Unity's SimpleMove applies gravity itself.
			Move(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime);
			return isGrounded;
		}
	}

	// Queries go over the enabled colliders of the scene, by their bounds.
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int IgnoreRaycastLayer = 4;
		public const int AllLayers = -1;
		static readonly HashSet<int> s_IgnoredPairs = new HashSet<int>();
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers { get; set; } = true;

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore) s_IgnoredPairs.Add(key); else s_IgnoredPairs.Remove(key);
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_IgnoredPairs.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2)); }
		/// <summary>
		/// Does nothing here, so the pair still appear to each other in queries; collisions between
		/// layers are not filtered by the ignore pairs either.
		/// </summary>
		public static void IgnoreCollision(Collider collider1, Collider collider2) { }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) { }

		static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction q)
		{
			foreach (Object o in Engine.FindAll(typeof(Collider), false))
			{
				Collider c = (Collider)o;
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.isTrigger && (q == QueryTriggerInteraction.Ignore || (q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers))) continue;
				yield return c;
			}
		}

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return RaycastAll(ray, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction q)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask, q)) if (c.Raycast(ray, out RaycastHit h, maxDistance)) hits.Add(h);
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return RaycastAll(new Ray(origin, direction), maxDistance, layerMask); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return RaycastAll(new Ray(origin, direction), maxDistance); }

		public static bool Raycast(Ray ray) { return Raycast(ray, out RaycastHit h, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float maxDistance) { return Raycast(ray, out RaycastHit h, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) { return Raycast(ray, out RaycastHit h, maxDistance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask, q);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(new Ray(origin, direction)); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(new Ray(origin, direction), maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end) { return Raycast(start, end - start, (end - start).magnitude); }
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return Raycast(start, end - start, (end - start).magnitude, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { return Raycast(start, end - start, out hitInfo, (end - start).magnitude); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask); }

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return OverlapSphere(position, radius, layerMask, QueryTriggerInteraction.UseGlobal); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction q)
		{
			List<Collider> l = new List<Collider>();
			// Compares the radius with the distance to the collider's bounding box, not to its
			// actual shape.
			foreach (Collider c in Colliders(layerMask, q)) if (c.bounds.SqrDistance(position) <= radius * radius) l.Add(c);
			return l.ToArray();
		}
		public static bool CheckSphere(Vector3 position, float radius) { return OverlapSphere(position, radius).Length > 0; }
		public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return OverlapSphere(position, radius, layerMask).Length > 0; }
	}
}
