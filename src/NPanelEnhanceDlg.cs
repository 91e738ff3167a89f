/*
 * Declares an NGuiBase panel with a parameterless constructor and an OnClick_Enhance handler.
 */
using UnityEngine;


public class NPanelEnhanceDlg : NGuiBase 
{
	public NPanelEnhanceDlg(){}

	public void OnClick_Enhance()
	{
	}
}
