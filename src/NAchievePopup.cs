/*
 * Fills a scroll list with the daily achievements held by the NAchieveInven singleton, sorted by
 * state and progress, and refreshes single rows after rewards are taken. Start rebuilds the whole
 * list through UpdateGui(). UpdateGui(uint[]) only re-renders existing NAchieveObjectGui rows
 * whose unit ID is in the given array. The static sm_Instance is set in Awake so other code can
 * reach the live popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NAchievePopup : NAddScrollViewItem
{
	public static NAchievePopup sm_Instance = null;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start ();
		UpdateGui();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = this;
	}

	/// <summary>
	/// Refreshes only rows already in mGrid whose unit's Data_ID appears in takes. Rows without an
	/// NAchieveObjectGui component, or not listed, are left as they are, and nothing is added or
	/// reordered.
	/// </summary>
	public void UpdateGui(uint[] takes)
	{
		if (mGrid == null || takes == null)
			return;

		for (int i = 0; i < mGrid.transform.childCount; i++)
		{
			NAchieveObjectGui w = mGrid.transform.GetChild(i).GetComponent<NAchieveObjectGui>();
			if (w == null)
				continue;

			int idx = Array.FindIndex(takes, s => { return s == w.Unit.Data_ID; } );
			if (idx < 0)
				continue;

			w.UpdateGui();
		}
	}
	
	/// <summary>
	/// Rebuilds the list from scratch: it clears the list, then copies only Daily achievements
	/// whose m_Data is set, sorts them and adds one row per entry. When the NAchieveInven singleton
	/// or its list is missing, it returns with the list left empty.
	/// </summary>
	public void UpdateGui()
	{
		ClearScrollView();

		List<NAchieveInven.AchieveInstance> lobbyList = null;
		if (NAchieveInven.sm_Instance != null)
			lobbyList = NAchieveInven.sm_Instance.m_AchieveInstances;

		if (lobbyList == null)
			return;

		List<NAchieveInven.AchieveInstance> list = new List<NAchieveInven.AchieveInstance>();

		for (int i = 0; i < lobbyList.Count; i++)
		{
			if (lobbyList == null)
				continue;

			NAchieveData data = lobbyList[i].m_Data;
			if (data == null)
				continue;

			if (data.m_AchieveType != NAchieveType.Daily)
				continue;

			list.Add(lobbyList[i]);
		}

		// Order: Complete comes before any other state, then None before Rewarded. Between two
		// entries that are both not Rewarded, the higher progress ratio comes first, e.g. 3 of 5
		// (0.6) sorts before 1 of 4 (0.25).
		list.Sort( (s1, s2) => {
			if(s2.State == NAchieveState.Complete && s1.State != NAchieveState.Complete)
				return 1;
			if(s1.State == NAchieveState.Complete && s2.State != NAchieveState.Complete)
				return -1;
			if(s2.State == NAchieveState.Rewarded && s1.State == NAchieveState.None)
				return -1;
			if(s1.State == NAchieveState.Rewarded && s2.State == NAchieveState.None)
				return 1;
			if(s1.State != NAchieveState.Rewarded && s2.State != NAchieveState.Rewarded && NDataManager.sm_Instance != null)
			{
				float f1 = 0f, f2 = 0f;
				NAchieveData d1 = s1.m_Data;
				if(d1 != null)
				{
					uint cur1 = 0, max1 = 0;
					d1.GetAchieveProgress(s1, out cur1, out max1);
					// The ratio is clamped to 0..1 and stays 0 when max is 0, so there is no
					// division by zero.
					if(max1 > 0)
						f1 = Mathf.Clamp(cur1 / (float)max1, 0f, 1f);
				}
				NAchieveData d2 = s2.m_Data;
				if(d2 != null)
				{
					uint cur2 = 0, max2 = 0;
					d2.GetAchieveProgress(s2, out cur2, out max2);
					if(max2 > 0)
						f2 = Mathf.Clamp(cur2 / (float)max2, 0f, 1f);
				}

				if(f1 > f2)
					return -1;
				else if(f1 < f2)
					return 1;
			}
			return 0;
		});

		foreach (NAchieveInven.AchieveInstance unit in list)
		{
			GameObject child = base.AddItemSelf();
			if (child == null)
				continue;

			NAchieveObjectGui gui = child.GetComponent<NAchieveObjectGui>();
			if (gui != null)
			{
				gui.Unit = unit;
				gui.UpdateGui();
			}
		}
		
		// Called once, after all rows are added, so the scroll position is recomputed for the new
		// content.
		ResetPosition();
	}
}
