using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of the skill enhance scene: the chosen skill of the chosen hero and its description at
/// the current and the next level.
/// </summary>
public class NSceneSkillEnhanceRootGui : NSceneRootGuiBase
{
	public static NSceneSkillEnhanceRootGui	sm_Instance = null;

	public NSkillEnhanceInfo	m_SelectSkill;
	// The screen's own unit for the skill's figures, holding the card (the enhance reply updates that card).
	[System.NonSerialized]
	public NPlayer				m_Player;

	public UILabel	m_TxSkillName;
	public UILabel	m_TxSkillLevel;
	public UILabel	m_TxSkillDesc;
	public UILabel	m_TxNextSkillDesc;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		SelectSessionSkill();
	}

	// The hero chosen in the session and its skill picked before the scene change (m_SelectSkillIndex).
	void SelectSessionSkill()
	{
		if (NSession.sm_Session == null || NCardTroopInven.sm_Instance == null || m_SelectSkill == null)
			return;

		NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
		if (cardInst == null)
			return;

		if (m_Player == null)
			m_Player = NCardData.GetDummyPlayer();
		if (m_Player != null)
			m_Player.BuildPlayerNoModel(cardInst);

		NSkillInstance[] skillInsts = cardInst.SkillInstList;
		if (skillInsts != null)
		{
			foreach (NSkillInstance skillInst in skillInsts)
			{
				if (skillInst != null && skillInst.m_SkillData != null && skillInst.m_SkillData.m_SkillIndex == NSession.sm_Session.m_SelectSkillIndex)
				{
					m_SelectSkill.m_SkillType = skillInst.m_SkillType;
					break;
				}
			}
		}

		m_SelectSkill.CardInst = cardInst;
		UpdateSkillDesc(m_SelectSkill.SkillInst);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		NCardData.ReturnDummyPlayer(m_Player);
		if (sm_Instance == this)
			sm_Instance = null;
	}

	// The enhance button: the cost box of the skill, whose yes sends the enhancement.
	public void OnClick_SkillEnhance()
	{
		if (m_SelectSkill != null && m_SelectSkill.SkillInst != null)
			NPanelSkillEnhanceBoxYesNo.OpenSkillEnhanceBoxYesNo(m_SelectSkill, new NEventDelegate(this, "SendSkillEnhance"));
	}

	// Called by name from the cost box: the stones of the skill, the devil crystal's for its skill.
	public void SendSkillEnhance()
	{
		NSkillInstance skillInst = m_SelectSkill != null ? m_SelectSkill.SkillInst : null;
		if (skillInst == null || skillInst.m_SkillData == null || NSession.sm_Session == null)
			return;

		List<NetUseMaterial> stones = NItemInven.sm_Instance.GetNetUseMaterials(m_SelectSkill.m_StoneIndex, m_SelectSkill.m_StoneCost);
		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_SkillEnhance(skillInst.m_SkillData.m_SkillIndex, skillInst.m_SkillType == NSKillInstType.Skill_Devil, stones ?? new List<NetUseMaterial>()));
	}

	/// <summary>
	/// At the top level the next-level text is left empty.
	/// </summary>
	public void UpdateSkillDesc(NSkillInstance skillInst)
	{
		if (skillInst == null || skillInst.m_SkillData == null)
			return;

		NAbilityBase ability = m_Player != null ? m_Player.m_Ability : null;
		int skillLevel = skillInst.SkillLevel;

		if (m_TxSkillName != null)
			m_TxSkillName.text = skillInst.m_SkillData.GetSkillName();
		if (m_TxSkillLevel != null)
			m_TxSkillLevel.text = string.Format("Lv.{0}", skillLevel);
		if (m_TxSkillDesc != null)
			m_TxSkillDesc.text = skillInst.m_SkillData.GetSkillDesc(ability, skillLevel);
		if (m_TxNextSkillDesc != null)
			m_TxNextSkillDesc.text = skillInst.IsPossibleLevelUp ? skillInst.m_SkillData.GetSkillDesc(ability, skillLevel + 1) : string.Empty;
	}
}
