/*
 * Wraps one unit's NavMeshAgent, CharacterController and BoxCollider so AI code can switch between
 * agent pathing and direct controller movement. Move and NavPosition disable the agent, while
 * SetDestination enables it again. IsNavActive counts the agent as busy only while it has or is
 * computing a path. When not pathing, Update applies gravity each frame and warps the unit back to
 * the current wave's spot after a deep fall. BuildAi binds the player and sizes all three
 * components.
 */
using UnityEngine;
using UnityEngine.AI;

public class NNaviBase : MonoBehaviour
{
	public NavMeshAgent m_NavMeshAgent;

	public CharacterController m_CharacterController;

	public BoxCollider m_BoxCollider;

	/// <summary>
	/// Set by BuildAi; until then Update applies no gravity.
	/// </summary>
	private NPlayer m_Player;

	protected bool m_UseGravity = true;

	public bool UseGravity
	{
		get
		{
			return this.m_UseGravity;
		}
		set
		{
			this.m_UseGravity = value;
		}
	}

	private void Start()
	{
	}

	/// <summary>
	/// Update does nothing while pathing, with no game manager, while an ultimate or cutscene
	/// plays, or before IsShowStageProb reports true.
	/// </summary>
	private void Update()
	{
		if (this.IsNavActive())
		{
			return;
		}
		if (NGameManager.sm_GameManager != null)
		{
			if (NGameManager.sm_GameManager.IsUltimatePlaying(null))
			{
				return;
			}
			if (!NGameManager.sm_GameManager.IsShowStageProb())
			{
				return;
			}
		}
		else
		{
			return;
		}
		if (NCutSceneDirector.sm_Instance != null && NCutSceneDirector.sm_Instance.IsPlaying())
		{
			return;
		}
		if (this.m_UseGravity && this.m_CharacterController != null && this.m_CharacterController.enabled && this.m_Player != null)
		{
			if (this.m_Player.m_Ai != null)
			{
				if (!this.m_Player.m_Ai.IsSkillSync())
				{
					// SimpleMove with zero velocity lets the controller apply only gravity; this
					// is skipped while the AI is in skill sync.
					this.m_CharacterController.SimpleMove(Vector3.zero);
				}
			}
		}
		if (NEnemyManager.sm_Instance != null)
		{
			Vector3 spotPos = NEnemyManager.sm_Instance.GetSpotPos(NEnemyManager.sm_Instance.m_WaveIndex);
			// For example, with the spot at y 10, a unit at y −41 is below −40 and is placed back
			// on the spot.
			if (base.transform.position.y < spotPos.y - 50f)
			{
				this.NavPosition(spotPos);
			}
		}
	}

	public void BuildAi(NPlayer nPlayer)
	{
		if (nPlayer == null)
		{
			return;
		}
		this.m_Player = nPlayer;
		this.SetColliderSize(nPlayer.GetRadius(), nPlayer.GetHeight());
	}

	/// <summary>
	/// Returns 120 when no agent is attached.
	/// </summary>
	public float GetAngularSpeed()
	{
		if (this.m_NavMeshAgent != null)
		{
			return this.m_NavMeshAgent.angularSpeed;
		}
		return 120f;
	}

	public void SetCollider(bool enable)
	{
		if (this.m_CharacterController != null)
		{
			this.m_CharacterController.detectCollisions = enable;
			this.m_CharacterController.enabled = enable;
		}
		if (this.m_BoxCollider != null)
		{
			this.m_BoxCollider.enabled = enable;
		}
		if (this.m_NavMeshAgent != null)
		{
			if (enable)
			{
				this.m_NavMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
			}
			else
			{
				this.m_NavMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
			}
		}
	}

	/// <summary>
	/// The agent is disabled first so it does not also drive the transform while the controller
	/// moves it.
	/// </summary>
	public void Move(Vector3 deltaPosition)
	{
		if (this.m_CharacterController != null)
		{
			if (this.m_NavMeshAgent != null)
			{
				if (this.m_NavMeshAgent.enabled)
				{
					this.m_NavMeshAgent.enabled = false;
				}
			}
			this.m_CharacterController.Move(deltaPosition);
		}
	}

	/// <summary>
	/// If the controller is not grounded, a downward ray of up to 100 units against the ground mask
	/// still counts the unit as grounded when the hit is within 0.1. Without a controller, the
	/// result stays true.
	/// </summary>
	public bool IsGrounded()
	{
		bool result = true;
		if (this.m_CharacterController)
		{
			result = this.m_CharacterController.isGrounded;
		}
		if (!result)
		{
			if (NSmartPickManager.sm_Instance != null)
			{
				Ray ray = default(Ray);
				ray.origin = base.transform.position;
				ray.direction = Vector3.down;
				RaycastHit raycastHit = default(RaycastHit);
				if (Physics.Raycast(ray, out raycastHit, 100f, NSmartPickManager.sm_Instance.m_GroundMask.value))
				{
					if ((raycastHit.point - base.transform.position).magnitude < 0.1f)
					{
						result = true;
					}
				}
			}
		}
		return result;
	}

	public void SetNavActive(bool active)
	{
		if (this.m_NavMeshAgent != null)
		{
			if (active)
			{
				this.m_NavMeshAgent.enabled = true;
			}
			else
			{
				// isStopped is touched only while on a NavMesh, since the agent rejects it
				// otherwise.
				if (this.m_NavMeshAgent.isOnNavMesh)
				{
					this.m_NavMeshAgent.isStopped = true;
				}
				this.m_NavMeshAgent.enabled = false;
			}
		}
	}

	public void Stop()
	{
		if (this.m_NavMeshAgent != null)
		{
			if (this.IsNavActive())
			{
				if (this.m_NavMeshAgent.isOnNavMesh)
				{
					this.m_NavMeshAgent.isStopped = true;
				}
			}
			this.m_NavMeshAgent.enabled = false;
		}
	}

	/// <summary>
	/// True while a path is pending or held; every other case, including arrival, returns false.
	/// </summary>
	public bool IsNavActive()
	{
		if (this.m_NavMeshAgent == null)
		{
			return false;
		}
		if (!this.m_NavMeshAgent.enabled)
		{
			return false;
		}
		if (this.m_NavMeshAgent.pathPending)
		{
			return true;
		}
		if (this.m_NavMeshAgent.hasPath)
		{
			return true;
		}
		if (this.m_NavMeshAgent.isOnNavMesh)
		{
			if (this.m_NavMeshAgent.remainingDistance <= this.m_NavMeshAgent.stoppingDistance)
			{
				if (this.m_NavMeshAgent.pathStatus == NavMeshPathStatus.PathComplete)
				{
					return false;
				}
			}
		}
		return false;
	}

	public void SetSpeed(float speed)
	{
		if (this.m_NavMeshAgent != null)
		{
			this.m_NavMeshAgent.speed = speed;
		}
	}

	/// <summary>
	/// Enables the agent if needed and sets the destination. Returns true when a path is pending or
	/// present, or when the agent is already within stopping distance, in which case the agent is
	/// switched off.
	/// </summary>
	public bool SetDestination(Vector3 dest)
	{
		if (this.m_NavMeshAgent == null)
		{
			return false;
		}
		if (!this.m_NavMeshAgent.enabled)
		{
			this.m_NavMeshAgent.enabled = true;
		}
		this.m_NavMeshAgent.destination = dest;
		if (this.m_NavMeshAgent.pathPending)
		{
			return true;
		}
		if (this.m_NavMeshAgent.hasPath)
		{
			return true;
		}
		if (this.m_NavMeshAgent.isOnNavMesh && this.m_NavMeshAgent.remainingDistance <= this.m_NavMeshAgent.stoppingDistance)
		{
			this.SetNavActive(false);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Teleports by disabling the agent before moving the transform, so the agent does not pull the
	/// unit back.
	/// </summary>
	public void NavPosition(Vector3 dest)
	{
		if (this.m_NavMeshAgent.enabled)
		{
			this.m_NavMeshAgent.enabled = false;
		}
		base.transform.position = dest;
		if (this.m_NavMeshAgent.isOnNavMesh)
		{
			this.m_NavMeshAgent.destination = dest;
		}
	}

	/// <summary>
	/// For example, radius 0.5 and height 2 give a controller centered at y 1, a 1×2×1 box centered
	/// at y 1.1, and an agent of the same size.
	/// </summary>
	public void SetColliderSize(float radius, float height)
	{
		if (this.m_CharacterController != null)
		{
			this.m_CharacterController.radius = radius;
			this.m_CharacterController.height = height;
			this.m_CharacterController.center = new Vector3(0f, height / 2f, 0f);
		}
		if (this.m_BoxCollider != null)
		{
			this.m_BoxCollider.size = new Vector3(radius * 2f, height, radius * 2f);
			this.m_BoxCollider.center = new Vector3(0f, height / 2f + 0.1f, 0f);
		}
		if (this.m_NavMeshAgent != null)
		{
			this.m_NavMeshAgent.radius = radius;
			this.m_NavMeshAgent.height = height;
		}
	}

	/// <summary>
	/// Gives pathEndPosition only while a path exists; otherwise point is zero and the result is
	/// false.
	/// </summary>
	public bool GetLastNavPoint(out Vector3 point)
	{
		point = Vector3.zero;
		if (this.m_NavMeshAgent == null)
		{
			return false;
		}
		if (!this.m_NavMeshAgent.hasPath)
		{
			return false;
		}
		point = this.m_NavMeshAgent.pathEndPosition;
		return true;
	}
}
