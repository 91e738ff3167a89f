/*
 * Lets the user pick the minimum battle power a guild requires to join. On Start, each option
 * object's label is filled from its NParamComp value, or with a "none" text when the value is zero
 * or below. A click pushes the chosen value to whichever guild create or management dialog is
 * open, then closes.
 */
using UnityEngine;

public class NPanelGuildJoinBattleConditionDlg : NGuiBase
{
	public GameObject[] m_ConditionList;

	protected override void Start()
	{
		UpdateGuildJoinBattleConditionGui();
	}

	/// <summary>
	/// Walks every entry in m_ConditionList and skips nulls, and entries missing a child label or
	/// an NParamComp. A positive m_ParamA is formatted into the localized troop condition text.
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
                        infoWidget.text = string.Format(NUtil.Localize("Format_Guild_TroopCondition"), paramComp.m_ParamA);
                    else
                        infoWidget.text = NUtil.Localize("Label_None");
				}
			}
		}
	}

    /// <summary>
    /// If both the create and the management dialog are open, both receive the value.
    /// </summary>
    public void OnClick_TroopBattle(int battlePoint)
	{
        if (NPanelGuildCreateDlg.sm_Instance != null)
            NPanelGuildCreateDlg.sm_Instance.SetGuildJoinCondition_Battle(battlePoint);

        if (NPanelGuildManagementDlg.sm_Instance != null)
            NPanelGuildManagementDlg.sm_Instance.SetGuildJoinCondition_Battle(battlePoint);

        OnClick_Close();
	}
}
