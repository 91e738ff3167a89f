using UnityEngine;

/// <summary>
/// One skill slot of the skill screen with what its next enhancement costs: the skill stone of the
/// card's attribute (devil crystal stone for the devil skill) and gold.
/// </summary>
public class NSkillEnhanceInfo : MonoBehaviour
{
	public NSKillInstType m_SkillType = NSKillInstType.Skill_Active1;
	public UISprite m_spSkillStone = null;
	public UILabel m_lbStonCost = null;

	[HideInInspector]
	public int m_GoldCost = 0;
	// The stone item and how many of it the next level takes.
	[HideInInspector]
	public int m_StoneIndex = 0;
	[HideInInspector]
	public int m_StoneCost = 0;

	protected NCardInstance m_CardInst = null;
	protected NSkillInstance m_SkillInst = null;

	/// <summary>
	/// Setting the card takes its skill of this slot and shows what enhancing it costs.
	/// </summary>
	public NCardInstance CardInst
	{
		get { return m_CardInst; }
		set
		{
			m_CardInst = value;
			SkillInst = m_CardInst != null ? m_CardInst.GetSkillInst(m_SkillType) : null;
		}
	}

	/// <summary>
	/// Setting the skill (e.g. after an enhancement changed its level) shows the new cost.
	/// </summary>
	public NSkillInstance SkillInst
	{
		get { return m_SkillInst; }
		set
		{
			m_SkillInst = value;
			UpdateInfo();
		}
	}

	/// <summary>
	/// Costs of going from the current level to the next: stones as NSkillData gives them (devil
	/// skills by their own factor), gold the level times the factor of the skill kind.
	/// </summary>
	void UpdateInfo()
	{
		m_GoldCost = 0;
		m_StoneIndex = 0;
		int stoneCost = 0;
		NItemData stoneData = null;

		NSkillInstance skillInst = m_SkillInst;
		if (skillInst != null)
		{
			int level = skillInst.SkillLevel;
			switch (m_SkillType)
			{
				case NSKillInstType.Skill_Ultimate:
					stoneCost = NSkillData.GetUltimateSkillStoneCost(level + 1);
					m_GoldCost = level * NConstantsCS.SkillDefine.ULTIMATE_SKILL_ENHANCE_GOLD_FACTOR;
					break;
				case NSKillInstType.Skill_Devil:
					stoneCost = level * NConstantsCS.SkillDefine.DEVIL_SKILL_ENHANCE_STONE_FACTOR;
					m_GoldCost = level * NConstantsCS.SkillDefine.DEVIL_SKILL_ENHANCE_GOLD_FACTOR;
					break;
				default:
					stoneCost = NSkillData.GetSkillStoneCost(level + 1);
					m_GoldCost = level * NConstantsCS.SkillDefine.NORMAL_SKILL_ENHANCE_GOLD_FACTOR;
					break;
			}

			if (NDataManager.sm_Instance != null && m_CardInst != null && m_CardInst.CardData != null)
			{
				NItemType stoneType = m_SkillType == NSKillInstType.Skill_Devil ? NItemType.MaterialDevilStone : NDataManager.sm_Instance.GetAttributeToItemType(m_CardInst.CardData.m_Attribute);
				stoneData = NDataManager.sm_Instance.FindItemDataByType(stoneType);
			}
		}
		m_StoneCost = stoneCost;
		if (stoneData != null)
			m_StoneIndex = stoneData.m_ItemIndex;

		if (m_lbStonCost != null)
			m_lbStonCost.text = skillInst != null ? stoneCost.ToString() : string.Empty;

		if (m_spSkillStone != null)
		{
			m_spSkillStone.atlas = stoneData != null ? stoneData.GetItemAtlas() : null;
			m_spSkillStone.spriteName = stoneData != null ? stoneData.GetItemSpriteName() : string.Empty;
		}
	}
}
