using UnityEngine;

/// <summary>
/// Hit area of an explosion (or projectile) prefab: half size of the area on the ground, a box
/// when m_BoxCollider is set, a circle of radius m_ColliderScaleTo.x otherwise.
/// </summary>
public class NExplosionAreaSerch : MonoBehaviour
{
	public Vector3 m_ColliderScaleTo = Vector3.one;
	public BoxCollider m_BoxCollider = null;

	/// <summary>
	/// True when the unit of the given radius overlaps the area around the object.
	/// </summary>
	public bool IsInArea(Transform areaTransform, Vector3 pos, float radius)
	{
		Vector3 local = Quaternion.Inverse(areaTransform.rotation) * (pos - areaTransform.position);
		Vector3 half = Vector3.Scale(m_ColliderScaleTo, areaTransform.localScale);

		if (m_BoxCollider != null)
			return Mathf.Abs(local.x) <= half.x + radius && Mathf.Abs(local.z) <= half.z + radius;

		local.y = 0.0f;
		return local.magnitude <= half.x + radius;
	}
}
