/*
 * Help panel that sets its message label's text when the label is assigned.
 */
using UnityEngine;

public class NPanelHelpBaseGui : NGuiBase 
{	
	public UILabel m_lbHeltMessage;
	
	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
	}
	
	public void UpdateMessage(string message)
	{
		if(m_lbHeltMessage != null)
			m_lbHeltMessage.text = message;
	}
}
