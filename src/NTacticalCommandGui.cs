/*
 * Builds the command panel over one hero in tactical mode. SetPlayer attaches the panel to the
 * hero, destroys the previous action widgets and adds one NTacticalActionGui per active skill,
 * then the move action last. The find methods let callers reach the widget of a given skill or of
 * the move order. CloseTacticalCommand fades the panel out and then destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Command panel over the selected hero in tactical mode: one action per active skill of the
/// hero and the move order.
/// </summary>
public class NTacticalCommandGui : NGuiAttachment
{
	public GameObject m_CommandFrame = null;
	public UIGrid m_Grid = null;
	public GameObject m_ActionPrefab = null;
	public TweenAlpha m_TwAlphaClose = null;

	protected NPlayer m_Player = null;
	protected List<NTacticalActionGui> m_ActionGuiList = new List<NTacticalActionGui>();

	public void SetPlayer(NPlayer nPlayer)
	{
		m_Player = nPlayer;
		// The attach target is set before RefreshNode so the panel follows the new hero; a null
		// player detaches it.
		m_AttachObj = (nPlayer != null) ? nPlayer.gameObject : null;
		RefreshNode();

		// Old widgets are destroyed before the early return, so calling with null empties the
		// panel.
		foreach (NTacticalActionGui actionGui in m_ActionGuiList)
		{
			if (actionGui != null)
				Destroy(actionGui.gameObject);
		}
		m_ActionGuiList.Clear();

		if (nPlayer == null || m_Grid == null || m_ActionPrefab == null)
			return;

		if (nPlayer.m_SkillInven != null && nPlayer.m_SkillInven.ActiveSkillInstList != null)
		{
			foreach (NSkillInstance skillInst in nPlayer.m_SkillInven.ActiveSkillInstList)
			{
				if (skillInst != null && skillInst.m_SkillData != null)
					AddAction(skillInst.m_SkillData);
			}
		}

		// 이동
		AddAction(null);

		// Runs once all widgets are children of the grid, so they are laid out in the order added.
		m_Grid.Reposition();
	}

	protected void AddAction(NSkillData skillData)
	{
		GameObject actionObj = NGuiBase.AddChild(m_Grid.gameObject, m_ActionPrefab);
		if (actionObj == null)
			return;

		// A clone without NTacticalActionGui stays under the grid but is not listed, so the find
		// methods and the next SetPlayer never see it.
		NTacticalActionGui actionGui = actionObj.GetComponent<NTacticalActionGui>();
		if (actionGui != null)
		{
			actionGui.InitTacticalAction(skillData);
			m_ActionGuiList.Add(actionGui);
		}
	}

	public NTacticalActionGui FindTacticalActionGuiBySkill(int skillIndex)
	{
		// Returns the first widget with that skill index, or null when there is none; the move
		// widget never matches.
		return m_ActionGuiList.Find(s => s != null && s.SkillData != null && s.SkillData.m_SkillIndex == skillIndex);
	}

	public NTacticalActionGui FindMoveTacticalActionGui()
	{
		return m_ActionGuiList.Find(s => s != null && s.IsMoveAction);
	}

	/// <summary>
	/// Fades the panel out over closeTime and destroys it.
	/// </summary>
	public void CloseTacticalCommand(float closeTime)
	{
		if (m_TwAlphaClose != null)
		{
			m_TwAlphaClose.duration = closeTime;
			// Restarts the tween from its start so the fade always runs for the full closeTime.
			m_TwAlphaClose.tweenFactor = 0.0f;
			m_TwAlphaClose.enabled = true;
		}

		// The destroy is delayed by the same time so the fade can finish; a closeTime of 0 removes
		// the panel without a visible fade.
		Destroy(gameObject, closeTime);
	}
}
