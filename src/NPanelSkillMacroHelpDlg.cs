/*
 * Help dialog that adds no behaviour beyond the base Start.
 */
using UnityEngine;

public class NPanelSkillMacroHelpDlg : NGuiBase
{
	protected override void Start()
	{
		base.Start();
	}
}
