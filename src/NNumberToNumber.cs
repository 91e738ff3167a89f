using UnityEngine;

/// <summary>
/// Sits on a UILabel and rolls the shown number from its current value to Target over
/// m_Duration seconds, e.g. the gold a sale will give.
/// </summary>
public class NNumberToNumber : MonoBehaviour
{
	public float m_Duration = 0.5f;

	protected UILabel m_Label = null;
	protected int m_Target = 0;
	protected int m_From = 0;
	protected int m_Shown = 0;
	protected float m_Elapsed = 0f;

	/// <summary>
	/// Setting it starts a roll from the number shown now.
	/// </summary>
	public int Target
	{
		get { return m_Target; }
		set
		{
			m_Target = value;
			m_From = m_Shown;
			m_Elapsed = 0f;
		}
	}

	void Awake()
	{
		m_Label = GetComponent<UILabel>();
	}

	void Update()
	{
		if (m_Shown == m_Target)
			return;

		m_Elapsed += Time.unscaledDeltaTime;
		float rate = m_Duration > 0f ? Mathf.Clamp01(m_Elapsed / m_Duration) : 1f;
		m_Shown = Mathf.RoundToInt(Mathf.Lerp(m_From, m_Target, rate));

		if (m_Label != null)
			m_Label.text = NUtil.GetMoneyString(m_Shown.ToString());
	}
}
