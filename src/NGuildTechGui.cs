using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Research tab of the guild laboratory: one item per laboratory (parent i holds the laboratory
/// with value i) and the selected one marked.
/// </summary>
public class NGuildTechGui : NGuiBase
{
	public static NGuildTechGui	sm_Instance = null;

	public GameObject		m_GuildTechGuiPrefab;
	public GameObject[]		m_TechParentList;
	public UIScrollView		m_ScrollView;

	private List<NGuildTechGuiObj>	m_TechGuiObjList = null;

	protected NGuildLaboratory	m_SelectLabType = NGuildLaboratory.Castle;

	void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	// A laboratory the server has not sent is shown at level 0.
	static NetGuildLabInfo FindLabInfo(NGuildLaboratory labType)
	{
		NetGuildLabInfo labInfo = NGuildInven.sm_Instance != null ? NGuildInven.sm_Instance.FindGuildLabinfo(labType) : null;
		if (labInfo == null)
		{
			labInfo = new NetGuildLabInfo();
			labInfo.labType = labType;
		}
		return labInfo;
	}

	/// <summary>
	/// Builds the items on the first call and refreshes them afterwards.
	/// </summary>
	public void UpdateGuildTechGui()
	{
		if (m_TechGuiObjList == null)
		{
			if (m_GuildTechGuiPrefab == null || m_TechParentList == null)
				return;

			m_TechGuiObjList = new List<NGuildTechGuiObj>();
			for (int i = 0; i < m_TechParentList.Length && i < (int)NGuildLaboratory.Max; ++i)
			{
				if (m_TechParentList[i] == null)
					continue;

				GameObject techObj = AddChild(m_TechParentList[i], m_GuildTechGuiPrefab, false);
				if (techObj == null)
					continue;

				UIDragScrollView dragScrollView = techObj.GetComponent<UIDragScrollView>();
				if (dragScrollView != null)
					dragScrollView.scrollView = m_ScrollView;

				NGuildTechGuiObj itemObj = techObj.GetComponent<NGuildTechGuiObj>();
				if (itemObj == null)
					continue;

				itemObj.LabInfo = FindLabInfo((NGuildLaboratory)i);
				m_TechGuiObjList.Add(itemObj);
			}
		}
		else
		{
			foreach (NGuildTechGuiObj itemObj in m_TechGuiObjList)
			{
				if (itemObj != null && itemObj.LabInfo != null)
					itemObj.LabInfo = FindLabInfo(itemObj.LabInfo.labType);
			}
		}

		SelectGuildTechGui(m_SelectLabType);
	}

	/// <summary>
	/// Redraws only the item of one laboratory.
	/// </summary>
	public void UpdateGuildTechGui(NGuildLaboratory labType)
	{
		if (m_TechGuiObjList == null)
		{
			UpdateGuildTechGui();
			return;
		}

		foreach (NGuildTechGuiObj itemObj in m_TechGuiObjList)
		{
			if (itemObj != null && itemObj.LabInfo != null && itemObj.LabInfo.labType == labType)
			{
				itemObj.LabInfo = FindLabInfo(labType);
				break;
			}
		}
	}

	public void SelectGuildTechGui(NGuildLaboratory labType)
	{
		m_SelectLabType = labType;

		if (m_TechGuiObjList == null)
			return;

		foreach (NGuildTechGuiObj itemObj in m_TechGuiObjList)
		{
			if (itemObj == null || itemObj.m_TgSelected == null || itemObj.LabInfo == null)
				continue;

			itemObj.m_TgSelected.Set(itemObj.LabInfo.labType == labType, false);
		}
	}
}
