using UnityEngine;

/// <summary>
/// Picks the world under the finger. A press, its moves and its release are turned into
/// ProcInputDown, ProcInputMove and ProcInputUp with the collider hit on GetColliderLayers();
/// subclasses decide what a pick means. A press that lands on the GUI is left to the GUI unless
/// m_IgnoreGui is set.
/// </summary>
public class NPickManagerBase : MonoBehaviour
{
	public static NPickManagerBase sm_Instance = null;

	public LayerMask m_ColliderLayers;
	public float m_PickDistance = 1000.0f;

	protected bool m_IgnoreGui = false;

	// Touch in progress; null while no press is held.
	protected NTouchInfo m_TouchInfo = null;
	protected Vector3 m_LastScreenPos = Vector3.zero;

	public bool IgnoreGui
	{
		get { return m_IgnoreGui; }
		set { m_IgnoreGui = value; }
	}

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected virtual void Start()
	{
	}

	protected virtual void OnDestroy()
	{
		if (sm_Instance == this)
			sm_Instance = null;
	}

	protected virtual void Update()
	{
		if (Input.GetMouseButtonDown(0))
			ProcTouch(Input.mousePosition, NTouchPhase.Began);
		else if (Input.GetMouseButtonUp(0))
			ProcTouch(Input.mousePosition, NTouchPhase.Ended);
		else if (Input.GetMouseButton(0))
			ProcTouch(Input.mousePosition, NTouchPhase.Moved);
	}

	/// <summary>
	/// Feeds one touch phase at a screen position, as if the player had touched there.
	/// </summary>
	public void CustumClick(Vector3 screenPos, NTouchPhase phase)
	{
		ProcTouch(screenPos, phase);
	}

	protected void ProcTouch(Vector3 screenPos, NTouchPhase phase)
	{
		switch (phase)
		{
			case NTouchPhase.Began:
				{
					if (!m_IgnoreGui && UICamera.hoveredObject != null)
					{
						m_TouchInfo = null;
						return;
					}

					m_TouchInfo = new NTouchInfo();
					m_TouchInfo.m_Draged = false;
					m_TouchInfo.m_Hit = PickWorld(screenPos);
					m_LastScreenPos = screenPos;

					ProcInputDown(m_TouchInfo, screenPos);
				}
				break;

			case NTouchPhase.Moved:
			case NTouchPhase.Stationary:
				{
					if (m_TouchInfo == null)
						return;

					Vector3 delta = screenPos - m_LastScreenPos;
					if (delta.sqrMagnitude <= 0.0f)
						return;

					m_TouchInfo.m_Hit = PickWorld(screenPos);
					m_LastScreenPos = screenPos;

					ProcInputMove(m_TouchInfo, screenPos, delta);
				}
				break;

			case NTouchPhase.Ended:
			case NTouchPhase.Canceled:
				{
					if (m_TouchInfo == null)
						return;

					NTouchInfo tcInfo = m_TouchInfo;
					m_TouchInfo = null;
					tcInfo.m_Hit = PickWorld(screenPos);

					ProcInputUp(tcInfo, screenPos);
				}
				break;
		}
	}

	// Ray from the main camera through the screen position; an empty hit when nothing is struck.
	protected RaycastHit PickWorld(Vector3 screenPos)
	{
		RaycastHit hit = new RaycastHit();

		Camera cam = NUtil.GetMainCamera();
		if (cam == null)
			return hit;

		Ray ray = cam.ScreenPointToRay(screenPos);
		if (!Physics.Raycast(ray, out hit, m_PickDistance, GetColliderLayers()))
			hit = new RaycastHit();

		return hit;
	}

	protected virtual int GetColliderLayers()
	{
		return m_ColliderLayers;
	}

	protected virtual void ProcInputDown(NTouchInfo tcInfo, Vector3 newScreenPos)
	{
	}

	protected virtual void ProcInputUp(NTouchInfo tcInfo, Vector3 newScreenPos)
	{
	}

	protected virtual void ProcInputMove(NTouchInfo tcInfo, Vector3 newScreenPos, Vector3 delta)
	{
	}
}
