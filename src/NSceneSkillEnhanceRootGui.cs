using UnityEngine;

/// <summary>
/// Root of the skill enhance scene: the chosen skill of the chosen hero and its description at
/// the current and the next level.
/// </summary>
public class NSceneSkillEnhanceRootGui : NSceneRootGuiBase
{
	public static NSceneSkillEnhanceRootGui	sm_Instance = null;

	public NSkillEnhanceInfo	m_SelectSkill;
	[HideInInspector]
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
		if (sm_Instance == this)
			sm_Instance = null;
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
