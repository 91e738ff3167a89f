/*
 * Shows a devil crystal's skill and contract price before a contract, and passes the player's
 * confirmation on to the manager. Setting Player or ItemInst refreshes the view, but only when
 * ItemInst has item data. The skill panel gets a new skill instance that wraps the item's skill
 * data. The click handler calls AskContract and then always closes this dialog.
 */
using UnityEngine;

public class NDevilCrystalContractGui : NGuiBase
{
    public NUpdateSkillInfo		m_UpdateSkillInfo;
	public UILabel				m_NeedGold;

	protected NPlayer			m_Player;
	protected NItemInstance		m_ItemInst;
	
	public NPlayer Player
    {
        set 
        {
			m_Player = value;
			UpdateDevilCrystalContractGui();
        }
    }

    public NItemInstance ItemInst
    {
        set
        {
			m_ItemInst = value;
			UpdateDevilCrystalContractGui();
        }
    }

	public void OnClick_DevilCrystalContract()
    {
		if (NDevilCrystalManager.sm_Instance != null)
		{
			NDevilCrystalManager.sm_Instance.AskContract(m_ItemInst);
		}
        
        OnClick_Close();
    }

	void UpdateDevilCrystalContractGui()
    {	        
        if (m_ItemInst == null || m_ItemInst.ItemData == null)
        {
            return;
        }

        if (m_UpdateSkillInfo != null)
        {
            NSkillInstance skillInst = new NSkillInstance();
            skillInst.m_SkillData = m_ItemInst.ItemData.m_SkillData;

            m_UpdateSkillInfo.Player = m_Player;
            m_UpdateSkillInfo.Skill_Inst = skillInst;
        }
		
	    // The price depends only on the item grade. The manager computes it the same way, so the
	    // shown and charged amounts match.
	    int priceGetItem = NDataManager.GetPriceDevilContract(m_ItemInst.GetItemGrade());

        if (m_NeedGold != null)
        {
            m_NeedGold.text = NUtil.GetMoneyString(priceGetItem.ToString());
        }
    }
}
