/*
 * Pages through account skills in groups of AccountSkillMaxInPage and lays out each skill twice:
 * in a default table as skill type 0 and in an enhance table as type 1. Start labels each page
 * toggle with its index range, then turns on the toggle of the page holding the user's SkillIndex.
 * SetChangeStep only turns a toggle on; rows are built by UpdateGuiStep, reached through
 * OnChangeStep once that toggle reads as on. Rows are pooled: hidden children of a table are
 * reused before a new copy of m_ChildObject is added. After layout, UpdateCOC scrolls each view to
 * the row to look at.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NPanelAccountSkillListGui : NGuiBase
{
	/// <summary>
	/// Skills per page, set to 8 by the static constructor. NUpdateAccountSkillInfoGui also uses it
	/// to detect the first skill of a page.
	/// </summary>
	public static int AccountSkillMaxInPage;

	public static NPanelAccountSkillListGui sm_Instance;

	public UIToggle[] m_SkillStepToggles;

	public UILabel[] m_LbSkillSteps;

	public GameObject m_ChildObject;

	public UIScrollView m_DefaultSkillSV;

	public UITable m_DefaultTable;

	public UIScrollView m_EnhanceSkillSV;

	public UITable m_EnhanceTable;

	/// <summary>
	/// Page last built by UpdateGuiStep; -1 until the first build.
	/// </summary>
	protected int m_LastStep;

	/// <summary>
	/// Rows of the current page from both tables; RefreshGui re-renders each of them.
	/// </summary>
	private List<NUpdateAccountSkillInfoGui> m_Skillinfos;

	static NPanelAccountSkillListGui()
	{
		NPanelAccountSkillListGui.AccountSkillMaxInPage = 8;
		return;
	}

	public NPanelAccountSkillListGui()
	{
		this.m_LastStep = -1;
		this.m_Skillinfos = new List<NUpdateAccountSkillInfoGui>();
		return;
	}

	protected void Awake()
	{
		NPanelAccountSkillListGui.sm_Instance = this;
		return;
	}

	protected override void Start()
	{
		int num;
		int i;
		int num1;
		int num2;
		int num3;
		base.Start();
		if (this.m_LbSkillSteps != null)
		{
			for (i = 0; i < this.m_LbSkillSteps.Length; i++)
			{
				if (this.m_LbSkillSteps[i] == null)
				{
					continue;
				}
				// Ranges are 1-based: with 8 per page, label 0 reads 1 to 8 and label 1 reads 9 to
				// 16.
				num1 = (i * NPanelAccountSkillListGui.AccountSkillMaxInPage) + 1;
				num2 = (num1 + NPanelAccountSkillListGui.AccountSkillMaxInPage) - 1;
				this.m_LbSkillSteps[i].text = string.Format(NUtil.Localize("Label_AccountSkill_StepSection"), num1, num2);
			}
		}
		num = 0;
		if (NUserInstance.sm_Instance != null)
		{
			// SkillIndex is 1-based, so 1 is subtracted before dividing: 8 gives page 0 and 9
			// gives page 1. A SkillIndex of 0 gives -1/8, which is 0 in integer division.
			num3 = (int)NUserInstance.sm_Instance.SkillIndex - 1;
			num = num3 / NPanelAccountSkillListGui.AccountSkillMaxInPage;
		}
		this.SetChangeStep(num);
		if (NShopPackageInven.sm_Instance != null)
		{
			NShopPackageInven.sm_Instance.Show_CRM(NCRMProductData.CONDITION_TYPE.OpenAccountSkill, null);
		}
		return;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		NPanelAccountSkillListGui.sm_Instance = null;
		return;
	}

	public void OnChangeStep(int step)
	{
		// Acts only while this step's toggle is on, so a toggle being switched off does not
		// rebuild the page.
		if (this.m_SkillStepToggles != null && step < (int)this.m_SkillStepToggles.Length && this.m_SkillStepToggles[step] != null && this.m_SkillStepToggles[step].value)
		{
			this.UpdateGuiStep(step);
		}
		return;
	}

	public void OnClick_OpenHelp()
	{
		if (NHelpInven.sm_Instance != null)
		{
			NHelpInven.sm_Instance.OpenHelp(NHelpLeftTabType.Buff, 0);
		}
		return;
	}

	public void RefreshGui()
	{
		int i;
		for (i = 0; i < this.m_Skillinfos.Count; i++)
		{
			if (this.m_Skillinfos[i] == null)
			{
				continue;
			}
			this.m_Skillinfos[i].UpdateGui();
		}
		return;
	}

	public void SetChangeStep(int step)
	{
		if (this.m_SkillStepToggles != null && step < (int)this.m_SkillStepToggles.Length && this.m_SkillStepToggles[step] != null)
		{
			this.m_SkillStepToggles[step].value = true;
		}
		return;
	}

	public void UpdateGuiStep(int step)
	{
		NAccountSkillData nAccountSkillDatum;
		NUpdateAccountSkillInfoGui nUpdateAccountSkillInfoGui;
		int num;
		int i;
		int num1;
		this.m_LastStep = step;
		if (this.m_ChildObject == null || NDataManager.sm_Instance == null || this.m_DefaultTable == null || this.m_EnhanceTable == null)
		{
			return;
		}
		// Clearing the list and hiding every existing child first lets AddGui reuse hidden rows
		// instead of adding new ones.
		this.m_Skillinfos.Clear();
		NGuiBase.UnActiveChild(this.m_DefaultTable.transform);
		NGuiBase.UnActiveChild(this.m_EnhanceTable.transform);
		// First skill index of the page: step 2 with 8 per page gives 17, so indices 17 to 24 are
		// looked up. Indices with no data are skipped and leave no empty row.
		num = ((step * NPanelAccountSkillListGui.AccountSkillMaxInPage) + 1);
		i = 0;
		while (i < NPanelAccountSkillListGui.AccountSkillMaxInPage)
		{
			num1 = num + i;
			nAccountSkillDatum = NDataManager.sm_Instance.FindAccountSkillData(num1);
			if (nAccountSkillDatum != null)
			{
				nUpdateAccountSkillInfoGui = this.AddGui(this.m_DefaultTable.transform, nAccountSkillDatum, 0);
				// The Contains check keeps a pooled row from being recorded twice.
				if (nUpdateAccountSkillInfoGui != null && !this.m_Skillinfos.Contains(nUpdateAccountSkillInfoGui))
				{
					this.m_Skillinfos.Add(nUpdateAccountSkillInfoGui);
				}
				nUpdateAccountSkillInfoGui = this.AddGui(this.m_EnhanceTable.transform, nAccountSkillDatum, 1);
				if (nUpdateAccountSkillInfoGui != null && !this.m_Skillinfos.Contains(nUpdateAccountSkillInfoGui))
				{
					this.m_Skillinfos.Add(nUpdateAccountSkillInfoGui);
				}
			}
			i++;
		}
		// Each table is repositioned before its view is reset and scrolled, so UpdateCOC reads
		// final child positions.
		this.m_DefaultTable.Reposition();
		if (this.m_DefaultSkillSV != null)
		{
			this.m_DefaultSkillSV.ResetPosition();
		}
		this.UpdateCOC(this.m_DefaultSkillSV, this.m_DefaultTable.transform);
		this.m_EnhanceTable.Reposition();
		if (this.m_EnhanceSkillSV != null)
		{
			this.m_EnhanceSkillSV.ResetPosition();
		}
		this.UpdateCOC(this.m_EnhanceSkillSV, this.m_EnhanceTable.transform);
		return;
	}

	/// <summary>
	/// Returns a pooled row filled with data and skill_type. Returns null when data or parent is
	/// null, or when the row lacks NUpdateAccountSkillInfoGui; in that last case the row stays
	/// active.
	/// </summary>
	private NUpdateAccountSkillInfoGui AddGui(Transform parent, NAccountSkillData data, byte skill_type)
	{
		GameObject unActiveChild;
		NUpdateAccountSkillInfoGui nUpdateAccountSkillInfoGui;
		if (data == null || parent == null)
		{
			return null;
		}
		// Reuses a hidden child; only when none is hidden is a new copy of m_ChildObject added.
		unActiveChild = NGuiBase.GetUnActiveChild(parent);
		if (unActiveChild == null)
		{
			unActiveChild = NGuiBase.AddChild(parent.gameObject, this.m_ChildObject, false);
		}
		unActiveChild.SetActive(true);
		nUpdateAccountSkillInfoGui = unActiveChild.GetComponent<NUpdateAccountSkillInfoGui>();
		if (nUpdateAccountSkillInfoGui == null)
		{
			return null;
		}
		nUpdateAccountSkillInfoGui.Set(data, skill_type);
		return nUpdateAccountSkillInfoGui;
	}

	/// <summary>
	/// Moves the panel so the chosen row sits at its origin, shifts the clip offset by the opposite
	/// amount so the clipped area follows, then clamps the view within its content bounds.
	/// </summary>
	protected void UpdateCOC(UIScrollView scroll, Transform table)
	{
		Transform child;
		int i;
		Transform child1;
		NUpdateAccountSkillInfoGui component;
		Vector3 vector3;
		Vector3 vector31;
		Vector2 vector2;
		if (scroll == null || scroll.panel == null || table == null || table.childCount <= 0)
		{
			return;
		}
		// The first child is the fallback when no row qualifies.
		child = table.GetChild(0);
		for (i = 0; i < table.childCount; i++)
		{
			child1 = table.GetChild(i);
			if (child1 == null)
			{
				continue;
			}
			component = child1.GetComponent<NUpdateAccountSkillInfoGui>();
			if (component == null)
			{
				continue;
			}
			// The first ShortageLevel or Possible row wins and ends the search. Otherwise each
			// Active row replaces the choice, so the last Active row is used. For example, Active,
			// Active, Possible, Impossible picks the third row.
			if (component.m_ASState == NUpdateAccountSkillInfoGui.AccountSkillState.ShortageLevel || component.m_ASState == NUpdateAccountSkillInfoGui.AccountSkillState.Possible)
			{
				child = child1;
				break;
			}
			else
			{
				if (component.m_ASState != NUpdateAccountSkillInfoGui.AccountSkillState.Active)
				{
					continue;
				}
				child = child1;
			}
		}
		if (child == null)
		{
			return;
		}
		// Negating the row's position in panel space brings it to the panel origin. Axes the view
		// cannot scroll keep their current position.
		vector3 = scroll.panel.cachedTransform.InverseTransformPoint(child.position);
		vector31 = -vector3;
		if (!scroll.canMoveHorizontally)
		{
			vector31.x = scroll.panel.cachedTransform.localPosition.x;
		}
		if (!scroll.canMoveVertically)
		{
			vector31.y = scroll.panel.cachedTransform.localPosition.y;
		}
		Vector3 vector32 = scroll.panel.cachedTransform.localPosition;
		scroll.panel.cachedTransform.localPosition = vector31;
		// The change in panel position is subtracted from the clip offset, so the visible region
		// moves with the content rather than staying fixed.
		vector3 = vector31 - vector32;
		vector2 = scroll.panel.clipOffset;
		vector2.x = vector2.x - vector3.x;
		vector2.y = vector2.y - vector3.y;
		scroll.panel.clipOffset = vector2;
		// The first argument asks for an immediate clamp on the axes the view can scroll, so the
		// view does not rest past the content edge.
		scroll.RestrictWithinBounds(true, scroll.canMoveHorizontally, scroll.canMoveVertically);
		return;
	}
}
