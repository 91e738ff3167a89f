/*
 * Lets the user pick the minimum user level a guild requires to join. On Start, each option's
 * label shows its NParamComp value through the level condition format, or a "none" text when the
 * value is zero or below. A click passes the level to whichever guild create or management dialog
 * is open, then closes.
 */
using UnityEngine;

public class NPanelGuildJoinLevelConditionDlg : NGuiBase
{
	public GameObject[] m_ConditionList;

	protected override void Start()
	{
		UpdateGuildJoinBattleConditionGui();
	}

	/// <summary>
	/// Skips null entries and entries lacking a child label or an NParamComp, so a partly built
	/// option list still fills the rest.
	/// </summary>
	void UpdateGuildJoinBattleConditionGui()
	{
		if (m_ConditionList != null)
		{
			for (int i = 0; i < m_ConditionList.Length; i++)
			{
				GameObject cond = m_ConditionList[i];
				if (cond == null) continue;

				UILabel infoWidget = cond.GetComponentInChildren<UILabel>();
				NParamComp paramComp = cond.GetComponent<NParamComp>();

                if (infoWidget != null && paramComp != null)
                {
                    if (paramComp.m_ParamA > 0)
                        infoWidget.text = string.Format(NUtil.Localize("Format_Guild_LevelCondition"), paramComp.m_ParamA);
                    else
                        infoWidget.text = NUtil.Localize("Label_None");
                }
			}
		}
	}

	/// <summary>
	/// Both dialogs get the level when both are open, and neither does when none is.
	/// </summary>
	public void OnClick_UserLevel(int userLevel)
	{
        if (NPanelGuildCreateDlg.sm_Instance != null)
            NPanelGuildCreateDlg.sm_Instance.SetGuildJoinCondition_UserLevel(userLevel);

        if (NPanelGuildManagementDlg.sm_Instance != null)
            NPanelGuildManagementDlg.sm_Instance.SetGuildJoinCondition_UserLevel(userLevel);

        OnClick_Close();
	}
}
