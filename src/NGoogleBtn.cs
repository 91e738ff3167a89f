/*
 * Lays out a sign-in button on every OnGUI pass: a square icon as tall as the button at its
 * top-left, the label right of the icon, and the button widened to fit both. It can also toggle
 * every UIButton on the button and convert between dp and px.
 */
using UnityEngine;

public class NGoogleBtn : MonoBehaviour 
{	
	public UISprite m_GoogleIcon;
	public UISprite m_Btn;
	public UILabel m_label;
	
	void Start ()
	{	

	}
	
	void Update ()
	{
	}

	void OnGUI()
	{
		if(m_GoogleIcon == null || m_Btn == null || m_label == null)
			return;
		
		m_GoogleIcon.pivot = UIWidget.Pivot.TopLeft;
		m_Btn.pivot = UIWidget.Pivot.TopLeft;
		m_label.pivot = UIWidget.Pivot.Left;
		
		// Example: button height 60 gives a 60x60 icon and a label at icon x + 60, y -30. A label
		// width of 100 makes the button 60 + 100 + 13 =173, since 13.8 truncates to 13.
		m_GoogleIcon.height = m_Btn.height;
		m_GoogleIcon.width = m_GoogleIcon.height;
		
		m_GoogleIcon.gameObject.transform.localPosition = m_Btn.gameObject.transform.localPosition;

		Vector3 lbl_position = m_label.gameObject.transform.localPosition;
		lbl_position.x = (m_GoogleIcon.gameObject.transform.localPosition.x + m_GoogleIcon.width);
		lbl_position.y = (-m_GoogleIcon.height/2);
		m_label.gameObject.transform.localPosition = lbl_position;
		
		m_Btn.width = m_GoogleIcon.width + m_label.width + (int)(m_GoogleIcon.width * 0.23f);
		
	}

	public void SetEnable(bool value)
	{
		if(m_Btn == null)
			return;
		
		UIButton[] btns = m_Btn.GetComponents<UIButton>();
		foreach(UIButton iter in btns)
		{
			// Every UIButton on the button sprite's object is switched, not only the first.
			iter.isEnabled = value;
		}
	}

	public void SetText(string value)
	{
		if(m_label != null)
		{
			m_label.text = value;
		}
	}

    
	#region Calculate
	public float DpToPx(float dp)
	{
		// One dp is a pixel at 160 dpi, so at 320 dpi the scale is 2 and 10 dp is 20 px.
		float scale = Screen.dpi / 160;
		float px = dp * scale;
		return px;
	}
	public float PxToDp(float px)
	{
		float scale = Screen.dpi / 160;
		float dp = px / scale;
		return dp;		
	}
	#endregion
}
