using UnityEngine;

/// <summary>
/// One action of the tactical command panel: a skill of the selected hero, or the move order
/// when it has no skill.
/// </summary>
public class NTacticalActionGui : MonoBehaviour
{
	public UISprite m_SpSkill = null;
	public string m_MoveSpriteName = "icon_move";

	protected NSkillData m_SkillData = null;
	public NSkillData SkillData { get { return m_SkillData; } }

	public bool IsMoveAction { get { return m_SkillData == null; } }

	public void InitTacticalAction(NSkillData skillData)
	{
		m_SkillData = skillData;

		if (m_SpSkill == null)
			return;

		if (skillData != null)
		{
			m_SpSkill.atlas = skillData.GetSkillAtlas();
			m_SpSkill.spriteName = skillData.GetSkillSpriteName();
		}
		else
		{
			m_SpSkill.spriteName = m_MoveSpriteName;
		}
	}

	public void OnClick_TacticalAction()
	{
		if (NTacticalSystemGui.sm_Instance == null)
			return;

		if (IsMoveAction == true)
			NTacticalSystemGui.sm_Instance.SetTacticalMode(NTacticalSystemGui.NTacticalMode.Select_Move);
		else
			NTacticalSystemGui.sm_Instance.OpenTacticalModeForSkill(m_SkillData);
	}
}
