using UnityEngine;

/// <summary>
/// Fill bar that springs toward the amount it is given instead of jumping (hp, mana, loading).
/// </summary>
public class NFillSpring : MonoBehaviour
{
	public UISprite m_Sprite = null;
	public float m_Strength = 8.0f;

	protected float m_TargetFill = 1.0f;

	void Awake()
	{
		if (m_Sprite == null)
			m_Sprite = GetComponent<UISprite>();

		if (m_Sprite != null)
			m_TargetFill = m_Sprite.fillAmount;
	}

	void Update()
	{
		if (m_Sprite == null || Mathf.Approximately(m_Sprite.fillAmount, m_TargetFill))
			return;

		// Unscaled, so the bar still settles while the game is paused or slowed.
		float factor = 1.0f - Mathf.Exp(-m_Strength * Time.unscaledDeltaTime);
		float fill = Mathf.Lerp(m_Sprite.fillAmount, m_TargetFill, factor);

		if (Mathf.Abs(fill - m_TargetFill) < 0.001f)
			fill = m_TargetFill;

		m_Sprite.fillAmount = fill;
	}

	public void SetFillAmount(float fillAmount)
	{
		m_TargetFill = Mathf.Clamp01(fillAmount);
	}
}
