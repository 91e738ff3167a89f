using UnityEngine;

// Defines the <see cref="NCoinPushDozer" />
public class NCoinPushDozer : MonoBehaviour
{
    /// <summary>
    /// Defines the m_DestinationPos
    /// </summary>
    public Vector3 m_DestinationPos;

    /// <summary>
    /// Defines the m_OriginalPosition
    /// </summary>
    private Vector3 m_OriginalPosition;

    /// <summary>
    /// Defines the m_Tracker
    /// </summary>
    private float m_Tracker = 0;

    /// <summary>
    /// Defines the m_Activate
    /// </summary>
    public bool m_Activate = false;

    /// <summary>
    /// Defines the m_MoveSpeed
    /// </summary>
    public float m_MoveSpeed = 6f;

    /// <summary>
    /// The Start
    /// </summary>
    private void Start()
    {
        // Captured once, so moving the object after Start does not shift the travel path.
        m_OriginalPosition = transform.position;
    }

    /// <summary>
    /// The Update
    /// </summary>
    private void Update()
    {
        if (m_Activate)
        {
            // PingPong keeps the blend in 0..1, so the pusher moves out and back between the two
            // positions; m_MoveSpeed 6 gives about three round trips a second.
            GetComponent<Rigidbody>().MovePosition(Vector3.Lerp(m_OriginalPosition, m_DestinationPos, Mathf.PingPong(m_Tracker, 1.0f)));
            m_Tracker += m_MoveSpeed * Time.deltaTime;

            // The tracker resets only while the body is back at its start point, so the jump to 0
            // causes no visible snap.
            if (NUtil.IsVecZero(GetComponent<Rigidbody>().position - m_OriginalPosition, 0.001f))
            {
                // The limit of 10 stops m_Tracker growing without bound.
                if (m_Tracker > 10f)
                    m_Tracker = 0f;
            }
        }
    }
}
