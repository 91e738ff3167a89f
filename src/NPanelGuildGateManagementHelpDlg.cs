using UnityEngine;
using GameLoad;

/// <summary>
/// Help screen only. All behavior comes from NGuiBase.
/// </summary>
public class NPanelGuildGateManagementHelpDlg : NGuiBase
{
	// Use this for initialization
	protected override void Start()
	{
		base.Start();
	}
}
