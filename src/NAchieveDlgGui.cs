using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Achievement dialog with a daily, a weekly and a monthly tab. Each tab lists its achievements
/// with the ones ready to claim first and the claimed ones last.
/// </summary>
public class NAchieveDlgGui : NAddScrollViewItem
{
	public enum AchieveTab
	{
		Day,
		Weeks,
		Month,
	}

	public static NAchieveDlgGui	sm_Instance = null;

	// Indexed by AchieveTab.
	public UIToggle[]	m_TabToggles;

	protected AchieveTab	m_Tab = AchieveTab.Day;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		if (NAchieveInven.sm_Instance != null)
			m_Tab = NAchieveInven.sm_Instance.TryAchievePage;

		SetToggles();

		// The reply of a list request redraws the dialog; without one it is drawn now.
		if (NAchieveInven.sm_Instance == null || NAchieveInven.sm_Instance.Request_AchieveList(false) == false)
			UpdateGui();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	void SetToggles()
	{
		if (m_TabToggles == null)
			return;

		for (int i = 0; i < m_TabToggles.Length; ++i)
		{
			if (m_TabToggles[i] != null)
				m_TabToggles[i].Set(i == (int)m_Tab, false);
		}
	}

	/// <summary>
	/// Opens the given tab (an AchieveTab value).
	/// </summary>
	public void SetTryToggle(int tab)
	{
		m_Tab = (AchieveTab)tab;
		if (NAchieveInven.sm_Instance != null)
			NAchieveInven.sm_Instance.TryAchievePage = m_Tab;

		SetToggles();
		UpdateGui();
	}

	public void OnToggle_Day(UIToggle tg)
	{
		if (tg != null && tg.value)
			SetTryToggle((int)AchieveTab.Day);
	}

	public void OnToggle_Weeks(UIToggle tg)
	{
		if (tg != null && tg.value)
			SetTryToggle((int)AchieveTab.Weeks);
	}

	public void OnToggle_Month(UIToggle tg)
	{
		if (tg != null && tg.value)
			SetTryToggle((int)AchieveTab.Month);
	}

	bool IsInTab(NAchieveType achieveType)
	{
		switch (m_Tab)
		{
			case AchieveTab.Day:	return achieveType == NAchieveType.Daily || achieveType == NAchieveType.DailyAll;
			case AchieveTab.Weeks:	return achieveType == NAchieveType.Weekly || achieveType == NAchieveType.WeeklyAll;
			case AchieveTab.Month:	return achieveType == NAchieveType.Monthly || achieveType == NAchieveType.MonthlyAll;
		}
		return false;
	}

	static int StateOrder(NAchieveState state)
	{
		if (state == NAchieveState.Complete)
			return 0;
		if (state == NAchieveState.Rewarded)
			return 2;
		return 1;
	}

	/// <summary>
	/// Rebuilds the list of the open tab from the achievement inventory.
	/// </summary>
	public void UpdateGui()
	{
		ClearScrollView();

		if (NAchieveInven.sm_Instance == null || NAchieveInven.sm_Instance.m_AchieveInstances == null)
			return;

		List<NAchieveInven.AchieveInstance> list = NAchieveInven.sm_Instance.m_AchieveInstances.FindAll(
			s => s != null && s.m_Data != null && IsInTab(s.m_Data.m_AchieveType));
		list.Sort((s1, s2) => StateOrder(s1.State).CompareTo(StateOrder(s2.State)));

		foreach (NAchieveInven.AchieveInstance unit in list)
		{
			GameObject child = AddItemSelf();
			if (child == null)
				continue;

			NAchieveObjectGui gui = child.GetComponent<NAchieveObjectGui>();
			if (gui != null)
			{
				gui.Unit = unit;
				gui.UpdateGui();
			}
		}

		ResetPosition();
	}

	/// <summary>
	/// Redraws only the rows of the achievements just claimed.
	/// </summary>
	public void UpdateGui(uint[] takes)
	{
		if (mGrid == null || takes == null)
			return;

		for (int i = 0; i < mGrid.transform.childCount; i++)
		{
			NAchieveObjectGui gui = mGrid.transform.GetChild(i).GetComponent<NAchieveObjectGui>();
			if (gui == null || gui.Unit == null)
				continue;

			if (Array.IndexOf(takes, gui.Unit.Data_ID) >= 0)
				gui.UpdateGui();
		}
	}
}
