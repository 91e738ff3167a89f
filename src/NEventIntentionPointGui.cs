/*
 * Lists the achievements linked to the AppointTarget event. The achievement ids come from the
 * event's twenty data fields. UpdateGui picks the matching achievement instances, sorts them by id
 * in descending order, and fills one grid row for each, reusing inactive rows before creating new
 * ones from m_Prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class NEventIntentionPointGui : NEventPage
{
	public UILabel m_TxEventTime;
	public UIScrollView m_UIScrollView;
	public UIGrid m_UIGrid;
	public GameObject m_Prefab;
	void Start()
	{
		UpdateGui();
	}
	
	/// <summary>
	/// Keeps each positive field once, in field order. For example, Data1 5, Data2 5, Data3 0 and
	/// Data4 7 give [5, 7]. A null event gives null.
	/// </summary>
	public List<int> GetAppointAchiveIndexs(NetEventInfo net)
	{
		if(net == null)
			return null;
		List<int> result = new List<int>();
		if(net.Data1 > 0 && !result.Contains(net.Data1))
			result.Add(net.Data1);
		if(net.Data2 > 0 && !result.Contains(net.Data2))
			result.Add(net.Data2);
		if(net.Data3 > 0 && !result.Contains(net.Data3))
			result.Add(net.Data3);
		if(net.Data4 > 0 && !result.Contains(net.Data4))
			result.Add(net.Data4);
		if(net.Data5 > 0 && !result.Contains(net.Data5))
			result.Add(net.Data5);
		if(net.Data6 > 0 && !result.Contains(net.Data6))
			result.Add(net.Data6);
		if(net.Data7 > 0 && !result.Contains(net.Data7))
			result.Add(net.Data7);
		if(net.Data8 > 0 && !result.Contains(net.Data8))
			result.Add(net.Data8);
		if(net.Data9 > 0 && !result.Contains(net.Data9))
			result.Add(net.Data9);
		if(net.Data10 > 0 && !result.Contains(net.Data10))
			result.Add(net.Data10);
		if(net.Data11 > 0 && !result.Contains(net.Data11))
			result.Add(net.Data11);
		if(net.Data12 > 0 && !result.Contains(net.Data12))
			result.Add(net.Data12);
		if(net.Data13 > 0 && !result.Contains(net.Data13))
			result.Add(net.Data13);
		if(net.Data14 > 0 && !result.Contains(net.Data14))
			result.Add(net.Data14);
		if(net.Data15 > 0 && !result.Contains(net.Data15))
			result.Add(net.Data15);
		if(net.Data16 > 0 && !result.Contains(net.Data16))
			result.Add(net.Data16);
		if(net.Data17 > 0 && !result.Contains(net.Data17))
			result.Add(net.Data17);
		if(net.Data18 > 0 && !result.Contains(net.Data18))
			result.Add(net.Data18);
		if(net.Data19 > 0 && !result.Contains(net.Data19))
			result.Add(net.Data19);
		if(net.Data20 > 0 && !result.Contains(net.Data20))
			result.Add(net.Data20);
		return result;
	}
	public override void UpdateGui()
	{
		if(m_UIGrid==null || m_Prefab==null)
			return;
		// This runs before any of the early returns below, so it happens even when no rows are
		// filled.
		UnActiveChild(m_UIGrid);

		if(NAchieveInven.sm_Instance == null)
			return;
		// When this call returns true, nothing more is shown during this refresh.
		if(NAchieveInven.sm_Instance.Request_AchieveList(false))
			return;

		NetEventInfo net = NEventInven.sm_Instance != null ? NEventInven.sm_Instance.GetEnableEvent(NEventType.AppointTarget) : null;
		if(net == null)
			return;

		if(m_TxEventTime!=null)
		{
			string beginH = string.Format("{0:00}:00:00",net.beginHour);
			string endH = string.Format("{0:00}:00:00",net.endHour);
			m_TxEventTime.text = string.Format("{0} {1} ~ {2} {3}"
			                                   ,net.beginDate.ToString("yyyy-MM-dd")
			                                   ,beginH
			                                   ,net.endDate.ToString("yyyy-MM-dd")
			                                   ,endH);
		}

		List<int> idxs = GetAppointAchiveIndexs(net);
		if(idxs == null || idxs.Count <= 0)
			return;
		List<NAchieveInven.AchieveInstance> achList = new List<NAchieveInven.AchieveInstance>();
		if(NAchieveInven.sm_Instance.m_AchieveInstances != null && NAchieveInven.sm_Instance.m_AchieveInstances.Count > 0)
		{
			for(int i= 0; i < NAchieveInven.sm_Instance.m_AchieveInstances.Count; i++)
			{
				NAchieveInven.AchieveInstance inst = NAchieveInven.sm_Instance.m_AchieveInstances[i];
				if(inst == null)
					continue;
				// Keeps only instances whose Data_ID is one of the listed ids, and each instance
				// only once.
				if(idxs.FindIndex((int s)=> { return s == inst.Data_ID; }) < 0)
					continue;
				if(!achList.Contains(inst))
					achList.Add(inst);
			}
		}
		if(achList == null || achList.Count <= 0)
			return;
		// Sorts by Data_ID in descending order, so ids 5 and 7 are listed as 7, then 5.
		achList.Sort((NAchieveInven.AchieveInstance s1,NAchieveInven.AchieveInstance s2)=>
		{
			if(s1==null)
				return -1;
			if(s2==null)
				return 1;
			if(s1.Data_ID > s2.Data_ID)
				return -1;
			else if(s1.Data_ID < s2.Data_ID)
				return 1;
			return 0;
		});
		foreach(NAchieveInven.AchieveInstance ach in achList)
		{
			// Reuses an inactive row that has NAchieveObjectGui when one exists and creates a new
			// one from m_Prefab otherwise.
			GameObject obj = GetUnActiveChild<NAchieveObjectGui>(m_UIGrid.transform);
			if(obj == null)
			{
				obj = AddChild(m_UIGrid.gameObject,m_Prefab, false);
			}
			obj.SetActive(true);
			
			NAchieveObjectGui item = obj.GetComponent<NAchieveObjectGui>();
			if(item != null)
			{
				item.Unit = ach;
				item.UpdateGui();
			}
		}
		// The grid is laid out again after rows are filled, and the scroll view goes back to its
		// start.
		m_UIGrid.Reposition();
		if(m_UIScrollView!=null)
		{
			m_UIScrollView.ResetPosition();
		}
	}
}
