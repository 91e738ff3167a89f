using UnityEngine;

/// <summary>
/// Icon over a hero showing what it has queued in tactical mode: its first reserved skill, or the
/// move order while it walks.
/// </summary>
public class NTacticalReserveGui : NGuiAttachment
{
	public UISprite m_SpReserve = null;
	public string m_MoveSpriteName = "icon_move";

	public void InitTacticalReserve(NPlayer nPlayer)
	{
		m_AttachObj = (nPlayer != null) ? nPlayer.gameObject : null;
		RefreshNode();

		if (nPlayer == null || nPlayer.m_Ai == null || m_SpReserve == null)
			return;

		if (nPlayer.m_Ai.SkillReserveInfoList.Count > 0 && nPlayer.m_Ai.SkillReserveInfoList[0].m_ReserveSkillData != null)
		{
			NSkillData skillData = nPlayer.m_Ai.SkillReserveInfoList[0].m_ReserveSkillData;
			m_SpReserve.atlas = skillData.GetSkillAtlas();
			m_SpReserve.spriteName = skillData.GetSkillSpriteName();
		}
		else
		{
			m_SpReserve.spriteName = m_MoveSpriteName;
		}
	}
}
