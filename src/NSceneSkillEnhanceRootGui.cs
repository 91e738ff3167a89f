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
