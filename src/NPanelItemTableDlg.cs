using UnityEngine;

/// <summary>
/// Item table panel with only the base setup.
/// </summary>
public class NPanelItemTableDlg : NGuiBase
{
	// Use this for initialization
	protected override void Start () 
	{
		base.Start ();
	}
}
