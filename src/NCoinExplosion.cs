using UnityEngine;

// Defines the <see cref="NCoinExplosion" />
public class NCoinExplosion : MonoBehaviour
{
    /// <summary>
    /// Defines the m_WaitTime
    /// </summary>
    public float m_WaitTime;

    /// <summary>
    /// Defines the explosion
    /// </summary>
    private bool explosion = false;

    /// <summary>
    /// The Start
    /// </summary>
    private void Start()
    {

    }

    /// <summary>
    /// The Update
    /// </summary>
    private void Update()
    {
        // Counts m_WaitTime down before the push, then reuses it to count up to one second before
        // the coin is destroyed.
        if (!explosion)
        {
            m_WaitTime -= Time.deltaTime;

            if (m_WaitTime > 0.0f)
                return;

            if (m_WaitTime < 0.0f)
                m_WaitTime = 0.0f;

            explosion = true;

            // Force origin sits 0.1 below the coin, so the push lifts it; radius 0.6, force 10.
            GetComponent<Rigidbody>().AddExplosionForce(10f, transform.position + new Vector3(0f, -0.1f, 0f), 0.6f);
        }
        else
        {
            // Starts from 0 because any overshoot below zero was clamped first.
            m_WaitTime += Time.deltaTime;

            if (m_WaitTime >= 1.0f)
                Object.Destroy(gameObject);
        }
    }
}
