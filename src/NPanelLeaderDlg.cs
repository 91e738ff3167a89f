using UnityEngine;

/// <summary>
/// Leader dialog of the hero screen: shows the card's leader skill and, on OK, puts the card
/// into slot 1 of the troop, the slot whose card leads the troop.
/// </summary>
public class NPanelLeaderDlg : NGuiBase
{
    public UILabel m_TxCardName = null;
    public UILabel m_TxSkillName = null;
    public UISprite m_SpSkillIcon = null;

    protected NCardInstance m_LeaderCardInst = null;

    public void UpdateLeaderDlg(NCardInstance leadCardInst)
    {
        m_LeaderCardInst = leadCardInst;
        if (m_LeaderCardInst == null)
            return;

        if (m_TxCardName != null)
            m_TxCardName.text = m_LeaderCardInst.GetCardName();

        NSkillInstance skillInst = m_LeaderCardInst.GetSkillInst(NSKillInstType.Skill_Leader);
        if (skillInst != null && skillInst.m_SkillData != null)
        {
            if (m_TxSkillName != null)
                m_TxSkillName.text = skillInst.m_SkillData.GetSkillName();
            if (m_SpSkillIcon != null)
            {
                m_SpSkillIcon.atlas = skillInst.m_SkillData.GetSkillAtlas();
                m_SpSkillIcon.spriteName = skillInst.m_SkillData.GetSkillSpriteName();
            }
        }
    }

    public void OnClick_OK()
    {
        if (m_LeaderCardInst != null && NSession.sm_Session != null && NHeroManager.sm_Instance != null && NCardTroopInven.sm_Instance != null)
        {
            // 리더는 1번 슬롯
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopsCardChange(m_LeaderCardInst, NHeroManager.sm_Instance.GetTroopType(), NCardTroopInven.sm_Instance.SelectedTroopsNo, 1));
        }

        OnClick_Close();
    }
}
