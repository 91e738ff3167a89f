using UnityEngine;

// Defines the <see cref="NCoinScoreGui" />
public class NCoinScoreGui : NGuiBase
{
    /// <summary>
    /// Defines the m_TxCoinName
    /// </summary>
    public UILabel m_TxCoinName;

    /// <summary>
    /// Defines the m_TxCoinCount
    /// </summary>
    public UILabel m_TxCoinCount;

    /// <summary>
    /// Defines the m_Velocity
    /// </summary>
    public Vector3 m_Velocity = Vector3.up;

    /// <summary>
    /// Defines the m_Offset
    /// </summary>
    public Vector3 m_Offset = Vector3.zero;

    /// <summary>
    /// The Start
    /// </summary>
    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// The SetCoinInfo
    /// </summary>
    /// <param name="coinType">The coinType<see cref="NCoinDozerManager.NCoinType"/></param>
    /// <param name="count">The count<see cref="int"/></param>
    public void SetCoinInfo(NCoinDozerManager.NCoinType coinType, int count)
    {
        if (m_TxCoinName != null)
        {
            // The enum name is the localization key, so renaming a coin type changes which text is
            // shown.
            m_TxCoinName.text = NUtil.Localize(coinType.ToString());
        }

        if (m_TxCoinCount != null)
        {
            // Zero or negative counts show no number, leaving only the name.
            if (count > 0)
                m_TxCoinCount.text = count.ToString();
            else
                m_TxCoinCount.text = string.Empty;
        }
    }

    /// <summary>
    /// The Update
    /// </summary>
    protected void Update()
    {
        // Moves in local space at m_Velocity units per second, so the label drifts relative to its
        // parent.
        Vector3 pos = transform.localPosition;

        pos += m_Velocity * Time.deltaTime;

        transform.localPosition = pos;
    }
}
