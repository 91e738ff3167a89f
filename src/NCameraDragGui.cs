using UnityEngine;
using HedgehogTeam.EasyTouch;

/// <summary>
/// Moves the adventure map camera sideways while the player drags over the map. The camera and
/// its target move together and stay within m_DragMoveMin.x to m_DragMoveMax.x; a bound of 0 is
/// no bound. Lock stops dragging, e.g. while a pick is being made.
/// </summary>
public class NCameraDragGui : MonoBehaviour
{
	public static NCameraDragGui	sm_Instance = null;

	public Vector2	m_DragMoveMin = Vector2.zero;
	public Vector2	m_DragMoveMax = Vector2.zero;
	// World units moved per screen pixel dragged.
	public float	m_DragSpeed = 0.02f;

	protected bool	m_Dragging = false;

	public bool Lock { get; set; }

	void Awake()
	{
		sm_Instance = this;
	}

	void OnDestroy()
	{
		if (sm_Instance == this)
			sm_Instance = null;
	}

	NMainCamera GetCamera()
	{
		if (NAdventureManager.sm_Instance == null)
			return null;
		return NAdventureManager.sm_Instance.m_MainCamera;
	}

	public void CamMoveStart(Gesture gesture)
	{
		m_Dragging = Lock == false && GetCamera() != null;
	}

	/// <summary>
	/// Dragging right moves the view left, so the map follows the finger.
	/// </summary>
	public void CamMove(Gesture gesture)
	{
		if (m_Dragging == false || Lock || gesture == null)
			return;

		NMainCamera camera = GetCamera();
		if (camera == null)
			return;

		float move = -gesture.deltaPosition.x * m_DragSpeed;
		Vector3 camPos = camera.CamPos;
		Vector3 camTarPos = camera.CamTarPos;

		float targetX = camTarPos.x + move;
		if (m_DragMoveMin.x != 0.0f && targetX < m_DragMoveMin.x)
			targetX = m_DragMoveMin.x;
		if (m_DragMoveMax.x != 0.0f && targetX > m_DragMoveMax.x)
			targetX = m_DragMoveMax.x;

		move = targetX - camTarPos.x;
		camPos.x += move;
		camTarPos.x += move;

		camera.CamPos = camPos;
		camera.CamTarPos = camTarPos;
		camera.ApplyCamPosition(0.0f);
	}

	public void CamMoveEnd(Gesture gesture)
	{
		m_Dragging = false;
	}
}
