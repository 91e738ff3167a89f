/*
 * OpenInGameSkillInfoPopup closes any popup still held in sm_Instance, pushes a new dialog through
 * the base manager and fills it with SetSkill, while the new popup registers itself in Awake.
 * OnDestroy and CloseInGameSkillInfoPopup both clear the shared reference, so the next open starts
 * from an empty slot.
 */
using UnityEngine;

/// <summary>
/// Skill info shown while a skill button is held in battle: icon, name and description of the
/// skill at the unit's skill level. Only one is open at a time.
/// </summary>
public class NInGameSkillInfoPopup : NGuiBase
{
	public static NInGameSkillInfoPopup sm_Instance = null;

	public UISprite m_SpSkill = null;
	public UILabel m_TxSkillName = null;
	public UILabel m_TxSkillDesc = null;

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Clears the field only while it still points here, so an older popup destroyed after a
		// newer one opened leaves the newer one registered.
		if (sm_Instance == this)
			sm_Instance = null;
	}

	public void SetSkill(NSkillData skillData, NPlayer nPlayer)
	{
		if (skillData == null)
			return;

		if (m_SpSkill != null)
		{
			m_SpSkill.atlas = skillData.GetSkillAtlas();
			m_SpSkill.spriteName = skillData.GetSkillSpriteName();
		}

		if (m_TxSkillName != null)
			m_TxSkillName.text = skillData.GetSkillName();

		if (m_TxSkillDesc != null)
		{
			NAbilityBase ability = null;
			// With no player, the description is built with no ability and at skill level 1.
			int skillLevel = 1;
			if (nPlayer != null)
			{
				ability = nPlayer.m_Ability;
				if (nPlayer.m_SkillInven != null)
					skillLevel = nPlayer.m_SkillInven.GetSkillLevel(skillData);
			}

			m_TxSkillDesc.text = skillData.GetSkillDesc(ability, skillLevel);
		}
	}

	public static NInGameSkillInfoPopup OpenInGameSkillInfoPopup(NSkillData skillData, NPlayer nPlayer)
	{
		// Closing first dismisses the previous popup before the new one overwrites sm_Instance in
		// its Awake.
		CloseInGameSkillInfoPopup();

		if (skillData == null || NManagerBase.sm_BaseInstance == null)
			return null;

		GameObject popupObj = NManagerBase.sm_BaseInstance.PushDialog(NConstants.NInGameSkillInfoPopup_Path, GameLoad.CachingType.Mortality_LoadStep);
		if (popupObj == null)
			return null;

		NInGameSkillInfoPopup popup = popupObj.GetComponent<NInGameSkillInfoPopup>();
		if (popup != null)
			popup.SetSkill(skillData, nPlayer);

		return popup;
	}

	public static void CloseInGameSkillInfoPopup()
	{
		if (sm_Instance != null)
		{
			sm_Instance.OnNotify_Close();
			// The reference is dropped at once, so a second call does nothing even while the
			// closing popup still exists.
			sm_Instance = null;
		}
	}
}
