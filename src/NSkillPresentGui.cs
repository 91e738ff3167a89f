using UnityEngine;

/// <summary>
/// Banner shown when a unit fires its base skill in battle: the hero's portrait and name with the
/// skill's icon and name, on the user's side or the enemy's side by team.
/// </summary>
public class NSkillPresentGui : NGuiBase
{
	// Roots of the two layouts; only the one for the casting team is shown.
	public GameObject m_UserRoot = null;
	public GameObject m_EnemyRoot = null;

	public UISprite m_SpCard = null;
	public UILabel m_TxCardName = null;
	public UISprite m_SpSkill = null;
	public UILabel m_TxSkillName = null;

	public void InitSkillPresentGui(NTeamFlag teamFlag, NCardData cardData, NSkillData skillData)
	{
		bool isUser = teamFlag != NTeamFlag.Enemy;
		if (m_UserRoot != null)
			m_UserRoot.SetActive(isUser);
		if (m_EnemyRoot != null)
			m_EnemyRoot.SetActive(!isUser);

		if (cardData != null)
		{
			if (m_SpCard != null)
			{
				m_SpCard.atlas = cardData.GetCardAtlas();
				m_SpCard.spriteName = cardData.GetCardSpriteName();
			}

			if (m_TxCardName != null)
				m_TxCardName.text = cardData.GetCardNameNS();
		}

		if (skillData != null)
		{
			if (m_SpSkill != null)
			{
				m_SpSkill.atlas = skillData.GetSkillAtlas();
				m_SpSkill.spriteName = skillData.GetSkillSpriteName();
			}

			if (m_TxSkillName != null)
				m_TxSkillName.text = skillData.GetSkillName();
		}
	}
}
