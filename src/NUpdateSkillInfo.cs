/*
 * Setting Skill_Inst clears every widget, then refills the icon, name, level and description from
 * the instance's skill data, so a null instance or one without data leaves the widget blank.
 * Player is read only during this redraw, so changing it alone does not change the shown
 * description.
 */
using UnityEngine;

/// <summary>
/// Widget showing one skill: icon, name, level and description. The description uses the
/// abilities of Player when one is set.
/// </summary>
public class NUpdateSkillInfo : MonoBehaviour
{
	public UISprite m_SpIcon = null;
	public UILabel m_TxName = null;
	public UILabel m_TxLevel = null;
	public UILabel m_TxDesc = null;

	protected NSkillInstance mSkillInst = null;

	public NPlayer Player { get; set; }

	public NSkillInstance Skill_Inst
	{
		get { return mSkillInst; }
		// Redraws at once, even when the same instance is assigned again.
		set
		{
			mSkillInst = value;
			UpdateBySkillInst();
		}
	}

	public void InitSkillInfo()
	{
		if (m_SpIcon != null)
		{
			m_SpIcon.atlas = null;
			m_SpIcon.spriteName = string.Empty;
		}
		if (m_TxName != null)
			m_TxName.text = string.Empty;
		if (m_TxLevel != null)
			m_TxLevel.text = string.Empty;
		if (m_TxDesc != null)
			m_TxDesc.text = string.Empty;
	}

	protected void UpdateBySkillInst()
	{
		// Clearing first keeps nothing of a previous skill on screen when the new one has no data.
		InitSkillInfo();

		if (mSkillInst == null || mSkillInst.m_SkillData == null)
			return;

		NSkillData skillData = mSkillInst.m_SkillData;

		if (m_SpIcon != null)
		{
			m_SpIcon.atlas = skillData.GetSkillAtlas();
			m_SpIcon.spriteName = skillData.GetSkillSpriteName();
		}
		if (m_TxName != null)
			m_TxName.text = skillData.GetSkillName();
		if (m_TxLevel != null)
			m_TxLevel.text = string.Format("Lv {0}", mSkillInst.SkillLevel);
		if (m_TxDesc != null)
		{
			NAbilityBase ability = Player != null ? Player.m_Ability : null;
			m_TxDesc.text = skillData.GetSkillDesc(ability, mSkillInst.SkillLevel);
		}
	}
}
