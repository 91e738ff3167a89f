using UnityEngine;

/// <summary>
/// One troop row of the auto deck dialog: the role icon of each slot.
/// </summary>
public class NAutoDeckTroop : MonoBehaviour
{
	public UISprite[] m_SpRol = null;
}
