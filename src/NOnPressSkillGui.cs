using UnityEngine;

/// <summary>
/// Skill button: holding it shows the info of the skill m_SkillIndex (for the unit of the parent
/// deck info in battle), releasing it closes the info.
/// </summary>
public class NOnPressSkillGui : MonoBehaviour
{
	[HideInInspector]
	public int m_SkillIndex = 0;

	[HideInInspector]
	public NDeckInfoGui m_ParentDeckInfoGui = null;

	void OnPress(bool isPressed)
	{
		if (isPressed == false)
		{
			NInGameSkillInfoPopup.CloseInGameSkillInfoPopup();
			return;
		}

		if (m_SkillIndex <= 0 || NDataManager.sm_Instance == null)
			return;

		NSkillData skillData = NDataManager.sm_Instance.FindSkillData(m_SkillIndex);
		if (skillData == null)
			return;

		NPlayer nPlayer = null;
		if (m_ParentDeckInfoGui != null)
			nPlayer = m_ParentDeckInfoGui.AttachPlayer;

		NInGameSkillInfoPopup.OpenInGameSkillInfoPopup(skillData, nPlayer);
	}
}
