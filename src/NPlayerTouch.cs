using UnityEngine;

/// <summary>
/// Touch target on a hero shown outside battle. It links the touched object to its NPlayer and
/// counts the locks that keep a simple touch from acting while another view takes over.
/// </summary>
public class NPlayerTouch : MonoBehaviour
{
	public NPlayer m_Player = null;
	public int m_LockSimpleTouchCount = 0;

	protected virtual void Awake()
	{
		// The player may sit on this object or on a parent of the touched collider.
		if (m_Player == null)
			m_Player = GetComponentInParent<NPlayer>();
	}
}
