using UnityEngine;

// Defines the <see cref="NCoinRoller" />
public class NCoinRoller : MonoBehaviour
{
    #region member variable

    /// <summary>
    /// Defines the m_TwRot
    /// </summary>
    public TweenRotation m_TwRot;

    /// <summary>
    /// Defines the m_TurnAniStep
    /// </summary>
    private int m_TurnAniStep = 0;

    /// <summary>
    /// Defines the m_CurRot
    /// </summary>
    private Quaternion m_CurRot;

    /// <summary>
    /// Defines the m_ProcRatio
    /// </summary>
    private float m_ProcRatio = 0.0f;

    #endregion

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
        if (m_TurnAniStep == 1)
        {
            // At 8 per second each step lasts about 1/8 s, so each tilt is roughly 15 * 0.125 ≈
            // 1.9 degrees.
            m_ProcRatio += 8f * Time.deltaTime;
            transform.rotation *= Quaternion.AngleAxis(15f * Time.deltaTime, Vector3.right);

            if (m_ProcRatio >= 1f)
            {
                m_ProcRatio = 0f;
                m_TurnAniStep = 2;
            }
        }
        else if (m_TurnAniStep == 2)
        {
            m_ProcRatio += 8f * Time.deltaTime;
            // Reverses the step-1 tilt by the same rate, so the net turn is only approximately
            // zero because frame times differ.
            transform.rotation *= Quaternion.AngleAxis(-15f * Time.deltaTime, Vector3.right);

            if (m_ProcRatio >= 1f)
            {
                m_ProcRatio = 0f;
                m_TurnAniStep = 0;
            }
        }
    }

    /// <summary>
    /// The OnNotify_EndOfRolling
    /// </summary>
    public void OnNotify_EndOfRolling()
    {
        // Starts the two-step settle tilt; m_CurRot is stored but Update never reads it.
        m_TurnAniStep = 1;
        m_CurRot = transform.rotation;
        m_ProcRatio = 0.0f;
    }

    /// <summary>
    /// The IsRolling
    /// </summary>
    /// <returns>The <see cref="bool"/></returns>
    public bool IsRolling()
    {
        // Counts as rolling while the tween plays or the settle tilt has not returned to step 0.
        if (m_TwRot != null && m_TwRot.enabled)
            return true;
        if (m_TurnAniStep > 0)
            return true;

        return false;
    }
}
