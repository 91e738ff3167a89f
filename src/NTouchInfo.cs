using UnityEngine;

/// <summary>
/// One touch held on the battle field: what the touch ray hit last and whether it was dragged.
/// </summary>
public class NTouchInfo
{
	public RaycastHit m_Hit;
	public bool m_Draged = false;
}
