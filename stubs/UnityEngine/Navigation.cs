// Stand-in for the Unity engine API: UnityEngine.AI. No nav mesh: an agent walks straight to its destination each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	// Built-in components that move on their own each frame.
	internal interface IFrameTicked { void Tick(); }
	internal static class Ticked
	{
		static readonly List<IFrameTicked> s_List = new List<IFrameTicked>();
		internal static void Add(IFrameTicked t) { s_List.Add(t); }
		internal static void Run()
		{
			s_List.RemoveAll(t => !Object.IsAlive((Object)t));
			foreach (IFrameTicked t in s_List.ToArray()) t.Tick();
		}
	}
}

namespace UnityEngine.AI
{
	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }
	public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4 }

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public int mask { get; set; }
		public bool hit { get; set; }
	}

	public sealed class NavMeshPath
	{
		internal Vector3[] m_Corners = new Vector3[0];
		public Vector3[] corners { get { return m_Corners; } }
		public NavMeshPathStatus status { get; internal set; }
		public void ClearCorners() { m_Corners = new Vector3[0]; }
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;
		/// <summary>
		/// Always succeeds and returns the source point itself. Unity looks for the nearest nav
		/// mesh point within maxDistance and returns false when none is found.
		/// </summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, hit = true, mask = areaMask };
			return true;
		}
		/// <summary>
		/// Always reports no obstruction (false), with the hit placed at the target. Unity stops at
		/// the first nav mesh edge on the way.
		/// </summary>
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = targetPosition, distance = Vector3.Distance(sourcePosition, targetPosition), mask = areaMask };
			return false;
		}
		/// <summary>
		/// Gives a straight two-corner path marked complete for any two points, where Unity plans a
		/// path around the nav mesh.
		/// </summary>
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.m_Corners = new[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}
	}

	public sealed class NavMeshAgent : Behaviour, IFrameTicked
	{
		Vector3 m_Destination;
		bool m_HasPath;

		public NavMeshAgent() { Ticked.Add(this); }

		public float speed { get; set; } = 3.5f;
		public float angularSpeed { get; set; } = 120f;
		public float acceleration { get; set; } = 8f;
		public float stoppingDistance { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float baseOffset { get; set; }
		public bool autoBraking { get; set; } = true;
		public bool autoRepath { get; set; } = true;
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public int avoidancePriority { get; set; } = 50;
		public int areaMask { get; set; } = -1;
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public bool isStopped { get; set; }
		public bool isOnNavMesh { get { return isActiveAndEnabled; } }
		public bool pathPending { get { return false; } }
		public bool hasPath { get { return m_HasPath && isOnNavMesh; } }
		public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
		public Vector3 pathEndPosition { get { return m_HasPath ? m_Destination : transform.position; } }
		public Vector3 steeringTarget { get { return pathEndPosition; } }
		public Vector3 nextPosition { get { return transform.position; } set { transform.position = value; } }
		public Vector3 velocity { get; set; }
		public Vector3 desiredVelocity { get { return hasPath && !isStopped ? (m_Destination - transform.position).normalized * speed : Vector3.zero; } }
		public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }
		public Vector3 destination
		{
			get { return m_HasPath ? m_Destination : transform.position; }
			set { SetDestination(value); }
		}
		public bool SetDestination(Vector3 target)
		{
			if (!isOnNavMesh) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
			m_Destination = target; m_HasPath = true;
			return true;
		}
		public void ResetPath() { m_HasPath = false; }
		// A disabled agent leaves the nav mesh: it drops its path, and comes back not stopped.
		internal override void OnEnabledChanged() { if (!enabled) { m_HasPath = false; isStopped = false; velocity = Vector3.zero; } }
		[System.Obsolete("use isStopped")] public void Stop() { isStopped = true; }
		[System.Obsolete("use isStopped")] public void Resume() { isStopped = false; }
		public bool Warp(Vector3 newPosition) { transform.position = newPosition; m_HasPath = false; return true; }
		public void Move(Vector3 offset) { transform.position += offset; }
		public bool Raycast(Vector3 targetPosition, out NavMeshHit hit) { return NavMesh.Raycast(transform.position, targetPosition, out hit, areaMask); }
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) { return NavMesh.CalculatePath(transform.position, targetPosition, areaMask, path); }
		public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit) { hit = new NavMeshHit { position = transform.position }; return false; }

		/// <summary>
		/// Moves straight at the destination at full speed from the first frame and ignores the
		/// acceleration, radius and avoidance settings. Unity accelerates and follows a planned
		/// path.
		/// </summary>
		void IFrameTicked.Tick()
		{
			if (!hasPath || isStopped || !updatePosition) { velocity = Vector3.zero; return; }
			Vector3 pos = transform.position, to = m_Destination - pos;
			float step = speed * Time.deltaTime, dist = to.magnitude;
			// Arrived (within the stopping distance or this frame's step): with auto braking the agent lets go of its path.
			if (dist <= stoppingDistance) { velocity = Vector3.zero; if (autoBraking) m_HasPath = false; return; }
			if (dist <= step) { transform.position = m_Destination; velocity = Vector3.zero; if (autoBraking) m_HasPath = false; return; }
			Vector3 dir = to / dist;
			transform.position = pos + dir * step;
			velocity = dir * speed;
			if (updateRotation && new Vector3(dir.x, 0f, dir.z).sqrMagnitude > 1e-6f)
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(new Vector3(dir.x, 0f, dir.z)), angularSpeed * Time.deltaTime);
		}
	}

	public sealed class NavMeshObstacle : Behaviour
	{
		public bool carving { get; set; }
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 1f;
	}
}
