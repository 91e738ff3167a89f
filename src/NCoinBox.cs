/*
 * Draws the assigned box collider as a colored cube in the editor view, so the volume is visible
 * while placing it.
 */
using UnityEngine;

public class NCoinBox : MonoBehaviour
{
    public BoxCollider m_Collider;
    public Color m_ColliderColor;

    // Use this for initialization
    protected virtual void Start()
    {

    }

    void OnDrawGizmos()
    {
        if (m_Collider != null)
        {
            Gizmos.color = m_ColliderColor;

            // Size is scaled per axis by local scale, but the center offset is added unscaled and
            // rotation is ignored.
            Gizmos.DrawCube(transform.position + m_Collider.center, new Vector3(transform.localScale.x * m_Collider.size.x,
                                                                              transform.localScale.y * m_Collider.size.y,
                                                                              transform.localScale.z * m_Collider.size.z));
        }
    }

}
