using UnityEngine;

/// <summary>
/// Shows a buff text label, with an optional value in parentheses, and lets callers recolour it.
/// </summary>
public class NBuffPresentGui : NGuiAttachment 
{
	public UILabel m_BuffLabel;
	public int m_BuffPresentValue;
	public string m_BuffString = string.Empty;

	private NBuffData m_BuffData;
	
	public NBuffData BuffData
	{
		get
		{
			return m_BuffData;
		}
		set
		{
			m_BuffData = value;
			
			// The label is refreshed only while the object is active.
			if(gameObject.activeSelf == true)
			{
				UpdateBuffPresentGui();
			}
		}
	}

	protected override void Start ()
	{
		base.Start ();
	}

	public void UpdateBuffPresentGui()
	{
		if(m_BuffLabel != null && string.IsNullOrEmpty(m_BuffString) == false)
		{
			// With text X, a value of 5 shows X(5) and a value of 0 shows X alone.
			if(m_BuffPresentValue != 0)
			{
				m_BuffLabel.text = m_BuffString + "(" + m_BuffPresentValue.ToString() + ")";
			}
			else
			{
				m_BuffLabel.text = m_BuffString;
			}
		}
	}

	public void SetTextColor(Color textColor)
	{
		if(m_BuffLabel != null)
		{
			m_BuffLabel.color = textColor;
		}
	}
}
