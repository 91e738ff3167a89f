/*
 * Extends UIGrid with a prefab that AddChild instantiates and attaches to the grid; GetChildRect
 * always returns a zero vector.
 */
using UnityEngine;

/// <summary>
/// NGrid.
/// </summary>
public class NGrid : UIGrid 
{
	public GameObject m_Prefab = null;

	public void AddChild()
	{
		if (m_Prefab == null)
		{
			return;
		}
		
		GameObject child = Instantiate (m_Prefab) as GameObject;
		if (child != null)
		{
			AddChild (child.transform);
		}
	}

	public Vector2 GetChildRect()
	{
		return Vector2.zero;
	}
}
