using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Collection dialog: every collection group with its required heroes or jobs, and the chosen
/// group's description and reward button. A group's reward can be taken once all its slots are
/// achieved; it is sent to the mailbox.
/// </summary>
public class NCollectionDlg : NAddScrollViewItem
{
	public static NCollectionDlg	sm_Instance = null;

	public UILabel		m_TxSelectName;
	public UILabel		m_TxSelectDesc;
	public UIButton		m_BtnTake;

	protected NCollectData	m_SelectData = null;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		if (NCollectionInven.sm_Instance != null)
			NCollectionInven.sm_Instance.RequestCollectInfo(false);

		UpdateGui();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Rebuilds the groups in index order; the first group is chosen when none is.
	/// </summary>
	public void UpdateGui()
	{
		ClearScrollView();

		if (NDataManager.sm_Instance == null || NDataManager.sm_Instance.DATA_COLLECT_MAP == null)
			return;

		List<NCollectData> dataList = new List<NCollectData>(NDataManager.sm_Instance.DATA_COLLECT_MAP.Values);
		dataList.Sort((a, b) => a.m_Index.CompareTo(b.m_Index));

		foreach (NCollectData data in dataList)
		{
			if (data == null)
				continue;

			GameObject obj = AddItemSelf();
			if (obj == null)
				continue;

			NCollectGroupGui groupGui = obj.GetComponent<NCollectGroupGui>();
			if (groupGui != null)
				groupGui.Set(data);
		}

		ResetPosition();

		if (m_SelectData == null && dataList.Count > 0)
			m_SelectData = dataList[0];

		SeleteCollectData(m_SelectData);
	}

	/// <summary>
	/// Redraws the one group whose reward was just taken.
	/// </summary>
	public void UpdateGui_Datakey(int dataKey)
	{
		if (mGrid != null)
		{
			for (int i = 0; i < mGrid.transform.childCount; ++i)
			{
				NCollectGroupGui groupGui = mGrid.transform.GetChild(i).GetComponent<NCollectGroupGui>();
				if (groupGui != null && groupGui.Data != null && groupGui.Data.m_Index == dataKey)
				{
					groupGui.UpdateGui();
					break;
				}
			}
		}

		if (m_SelectData != null && m_SelectData.m_Index == dataKey)
			SeleteCollectData(m_SelectData);
	}

	public void SeleteCollectData(NCollectData data)
	{
		m_SelectData = data;

		if (mGrid != null)
		{
			for (int i = 0; i < mGrid.transform.childCount; ++i)
			{
				NCollectGroupGui groupGui = mGrid.transform.GetChild(i).GetComponent<NCollectGroupGui>();
				if (groupGui != null && groupGui.m_TgSelected != null)
					groupGui.m_TgSelected.Set(groupGui.Data != null && groupGui.Data == data, false);
			}
		}

		if (m_TxSelectName != null)
			m_TxSelectName.text = data != null ? NUtil.Localize(data.m_NameNS) : string.Empty;
		if (m_TxSelectDesc != null)
			m_TxSelectDesc.text = data != null ? NUtil.Localize(data.m_DescNS) : string.Empty;
		if (m_BtnTake != null)
			m_BtnTake.isEnabled = data != null && NCollectionInven.sm_Instance != null && NCollectionInven.sm_Instance.IsPossibleTake(data.m_Index);
	}

	public void OnClick_Take()
	{
		if (m_SelectData == null || NCollectionInven.sm_Instance == null || NCollectionInven.sm_Instance.IsPossibleTake(m_SelectData.m_Index) == false)
			return;

		NTroopsNo troopsNo = NCardTroopInven.sm_Instance != null ? NCardTroopInven.sm_Instance.SelectedTroopsNo : NTroopsNo.TroopsNo_1;

		if (NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CollectionClear((uint)m_SelectData.m_Index, m_SelectData.m_CollectType, troopsNo));
	}
}
