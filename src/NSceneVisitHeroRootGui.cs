using UnityEngine;

/// <summary>
/// Root of a visited player's hero screen: the chosen hero with its items and skills, redrawn
/// once the hero's details arrive from the server.
/// </summary>
public class NSceneVisitHeroRootGui : NSceneRootGuiBase
{
	public static NSceneVisitHeroRootGui	sm_Instance = null;

	public NUpdateCardInstInfo	m_UpdateCardInstInfo;
	public NItemInvenGui		m_ItemInvenGui;
	public NSkillInvenGui		m_SkillInvenGui;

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
	/// Redraws the panels already bound to a hero; unbound panels stay as they are.
	/// </summary>
	public void UpdateDetailPlayer()
	{
		if (m_UpdateCardInstInfo != null && m_UpdateCardInstInfo.Card_Inst != null)
			m_UpdateCardInstInfo.Card_Inst = m_UpdateCardInstInfo.Card_Inst;

		if (m_SkillInvenGui != null && m_SkillInvenGui.Player != null)
			m_SkillInvenGui.UpdateSkillInvenGui();

		if (m_ItemInvenGui != null && m_ItemInvenGui.CardInst != null)
		{
			m_ItemInvenGui.ReflashHeroInfo();
			m_ItemInvenGui.ReflashItemInven();
		}
	}
}
