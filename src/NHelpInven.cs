using UnityEngine;

/// <summary>
/// Opens the help dialog on a page: the left tab (the game area) and a page of it, which the help
/// dialog reads when it opens.
/// </summary>
public class NHelpInven : MonoBehaviour
{
	public static NHelpInven sm_Instance = null;

	public const string NHelpDlg_Path = "bundle/gui/help/NHelpDlg.prefab";

	public NHelpLeftTabType LeftTab { get; protected set; }

	public NHelpTopTabType TopTab { get; protected set; }

	private void Awake()
	{
		sm_Instance = this;
	}

	private void OnDestroy()
	{
		sm_Instance = null;
	}

	/// <summary>
	/// The first page of each left tab; the pages of a tab follow it in NHelpTopTabType.
	/// </summary>
	static NHelpTopTabType FirstTopTab(NHelpLeftTabType leftTab)
	{
		switch (leftTab)
		{
			case NHelpLeftTabType.Skill:		return NHelpTopTabType.Skill_Help_01;
			case NHelpLeftTabType.Equip:		return NHelpTopTabType.Equip_Help_01;
			case NHelpLeftTabType.Tower:		return NHelpTopTabType.Tower;
			case NHelpLeftTabType.Guild:		return NHelpTopTabType.Guild_Help_01;
			case NHelpLeftTabType.Emotion:		return NHelpTopTabType.Emotion;
			case NHelpLeftTabType.Buff:			return NHelpTopTabType.Buff_Help_01;
			case NHelpLeftTabType.RoadTrial:	return NHelpTopTabType.RoadTrial_Help_01;
		}
		return NHelpTopTabType.None;
	}

	/// <summary>
	/// Opens the help on page topIndex (0-based) of the left tab.
	/// </summary>
	public void OpenHelp(NHelpLeftTabType leftTab, int topIndex = 0)
	{
		LeftTab = leftTab;
		NHelpTopTabType firstTab = FirstTopTab(leftTab);
		TopTab = firstTab == NHelpTopTabType.None ? NHelpTopTabType.None : (NHelpTopTabType)((int)firstTab + topIndex);

		if (NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.PushDialog(NHelpDlg_Path, GameLoad.CachingType.Mortality_LoadStep);
	}
}
