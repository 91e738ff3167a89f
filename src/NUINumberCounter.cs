using UnityEngine;

/// <summary>
/// Sits on a UILabel and counts the shown number up (or down) to m_Number over m_Duration
/// seconds, e.g. gained gold on a result screen. The text is prefix + number, in brackets when
/// m_Bracket is set.
/// </summary>
public class NUINumberCounter : MonoBehaviour
{
	public int		m_Number = 0;
	public string	m_Prefix = string.Empty;
	public bool		m_Bracket = false;
	public float	m_Duration = 1.0f;

	protected UILabel	m_Label = null;
	protected int		m_Shown = 0;
	protected int		m_From = 0;
	protected int		m_Target = 0;
	protected float		m_Elapsed = 0.0f;

	public UILabel Label
	{
		get
		{
			if (m_Label == null)
				m_Label = GetComponent<UILabel>();
			return m_Label;
		}
	}

	/// <summary>
	/// Setting it starts a new count from the number shown now.
	/// </summary>
	public int Number
	{
		get { return m_Number; }
		set { m_Number = value; }
	}

	/// <summary>
	/// Writes the text as is; a number in it becomes the count's new starting point.
	/// </summary>
	public void SetText(string text)
	{
		if (Label != null)
			Label.text = text;

		int shown = 0;
		if (int.TryParse(text, out shown))
			m_Shown = shown;

		m_From = m_Shown;
		m_Elapsed = 0.0f;
	}

	// The count restarts whenever m_Number changes, including when it is set directly.
	void Update()
	{
		if (m_Target != m_Number)
		{
			m_Target = m_Number;
			m_From = m_Shown;
			m_Elapsed = 0.0f;
		}

		if (m_Shown == m_Target && m_Elapsed > 0.0f)
			return;

		m_Elapsed += Time.unscaledDeltaTime;
		float rate = m_Duration > 0.0f ? Mathf.Clamp01(m_Elapsed / m_Duration) : 1.0f;
		m_Shown = Mathf.RoundToInt(Mathf.Lerp(m_From, m_Target, rate));
		UpdateText();
	}

	void UpdateText()
	{
		if (Label == null)
			return;

		string text = m_Prefix + NUtil.GetMoneyString(m_Shown.ToString());
		if (m_Bracket)
			text = "(" + text + ")";

		Label.text = text;
	}
}
