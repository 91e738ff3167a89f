using UnityEngine;

// Defines the <see cref="NRollingRewardGui" />
public class NRollingRewardGui : MonoBehaviour
{
    /// <summary>
    /// Defines the m_SpIcon
    /// </summary>
    public UISprite m_SpIcon;

    /// <summary>
    /// Defines the m_RollingReward
    /// </summary>
    protected NRollingReward m_RollingReward;

    /// <summary>
    /// Gets or sets the RollingReward
    /// </summary>
    public NRollingReward RollingReward
    {
        get { return m_RollingReward; }
        set
        {
            m_RollingReward = value;

            if (m_SpIcon != null)
            {
                // Sprite name follows the enum name, e.g. "icRoll_" plus the value's name;
                // m_RollingReward must not be null here.
                m_SpIcon.spriteName = "icRoll_" + m_RollingReward.ToString();
            }
        }
    }

    /// <summary>
    /// The Start
    /// </summary>
    private void Start()
    {

    }
}
