/*
 * Fills the survival result panel after a run. Set_Result first runs the base result setup, then
 * shows the total survival points and works out the tier and tier group from the stored survival
 * point value to set the emblem sprite and tier number. Any pending survival rewards are pushed to
 * the reward list GUI once and then cleared from the inventory. Pressing Next only leaves for the
 * previous stage once the button container has been switched on.
 */
using UnityEngine;

public class NPanelSurvivalRewardGui : NPanelRewardGui
{
    public UISprite m_GroupEmblem;
    public UILabel m_TierNum;
    public NUINumberCounter m_SurvivalPoint;

    public NSurvivalRewardGui m_RewardGui;

    protected override void Set_Result()
    {
        base.Set_Result();

        if (m_SurvivalPoint != null)
        {
            // This counter uses the total survival point, while the tier below is looked up from
            // the point value stored in the death temple info.
            m_SurvivalPoint.Number = NSurvivalInven.GetTotalSurvivalPoint();
        }

        NDeathTempleInfo inven = NSurvivalInven.sm_Instance.m_DeathTempleInfo;
        Tier newTierType = NDataManager.FindDeathTempleTierByLP(inven.SurvivalPoint);
        TierGroup newGroupType = NDataManager.FindDeathTempleTierGroupByLP(inven.SurvivalPoint);

        string groupEmblem = string.Empty;
        string emblemName = string.Empty;
        NPvpInfo.GetTierNames(newGroupType, newTierType, out groupEmblem, out emblemName);

        if (m_GroupEmblem != null) m_GroupEmblem.spriteName = groupEmblem;
        if (m_TierNum != null)
        {
            // The Champion group has no tier number, so its label is left empty.
            if (newGroupType == TierGroup.Champion)
            {
                m_TierNum.text = string.Empty;
            }
            else
            {
                int tierNum = NPvpInfo.ConvertTierNum(newTierType);
                // A converted tier number of 0 hides the label instead of showing "0".
                m_TierNum.gameObject.SetActive(tierNum != 0);
                m_TierNum.text = tierNum.ToString();
            }
        }

        // The list is cleared after the GUI reads it, so the same rewards are not shown again on a
        // later result.
        if (NSurvivalInven.sm_Instance.m_RewardList.Count > 0)
        {
            m_RewardGui.UpdateRewardData();
            NSurvivalInven.sm_Instance.m_RewardList.Clear();
        }
        SetActive_ButtonContainer(true);
    }

    public override void OnClick_RewardNext()
    {
        // Until Set_Result has turned the button container on, Next presses do nothing.
        if (m_ButtonContainer != null && m_ButtonContainer.gameObject.active == true && NGameManager.sm_GameManager != null)
        {
            NGameManager.sm_GameManager.ChangePreStage();
        }
    }
}
