/*
 * Controls the right-hand raid panel, with a detail tab and a rank tab driven by
 * NRaidInven.m_SelectRaidSeq. OpenRaidDetailInfo records a new selection and reopens the current
 * tab. ChangeMenu shows that tab's panel, or a notice when nothing is selected, and uses cached
 * detail or rank data unless the row says a refresh is due. ShowUI then enables the list's attack
 * button only for a selected raid that has not ended.
 */
using System.Collections.Generic;
using UnityEngine;

public class NRaidInfoGui : MonoBehaviour
{
	public enum RaidDetailType
	{
		R_DetailInfo = 0,
		R_Rank = 1,
		R_None = 2,
	}

	public static NRaidInfoGui sm_Instance;

	public List<UIToggle> m_tgRaidTab;
	public UILabel m_lbNotice;
	public GameObject[] m_objInfoList;
	/// <summary>
	/// R_None is the start value. Opening before a tab is picked calls ChangeMenu with index 2.
	/// </summary>
	public RaidDetailType m_RaidDetailMenu = RaidDetailType.R_None;

	public void Awake()
	{
		sm_Instance = this;
	}

	private void Start()
	{
		// On close, OpenRaidDetailInfo(null) returns at once, so this only disables the attack
		// button.
		ShowUI(false);
	}

	private void OnDestroy()
	{
		sm_Instance = null;
	}

	public void OpenRaidDetailInfo(NUpdateRaidBossInfo raidInfo)
	{
		if (NRaidManager.sm_Instance == null || raidInfo == null)
			return;

		if (NRaidInven.sm_Instance && raidInfo.RaidInfo != null)
		{
			NRaidInven.sm_Instance.m_SelectRaidSeq = raidInfo.RaidInfo.RaidSeq;
			// Only raids that have not ended are remembered, so the progress tab can restore its
			// own selection.
			if (raidInfo.RaidInfo.IsProgress != RaidProgress.End)
				NRaidBossInvenGui.sm_LastSelectProgressRaid = raidInfo.RaidInfo.RaidSeq;
		}

		if (NRaidDetailInfo.sm_Instance)
			NRaidDetailInfo.sm_Instance.SelectBoss = raidInfo;

		ChangeMenu((int)m_RaidDetailMenu);
	}

	public void OnChange_RaidMenu(int type)
	{
		// Only the toggle that is now on switches the tab.
		if (m_tgRaidTab != null && m_tgRaidTab[type].value)
			ChangeMenu(type);
	}

	public void ChangeMenu(int type)
	{
		for (int i = 0; i < m_objInfoList.Length; i++)
		{
			if (m_objInfoList[i] != null)
				m_objInfoList[i].SetActive(false);
		}

		m_RaidDetailMenu = (RaidDetailType)type;

		NUpdateRaidBossInfo selected = null;
		// The selection is looked up among the list's visible rows, so a raid hidden by the
		// current tab counts as unselected.
		if (NRaidInven.sm_Instance && NRaidBossInvenGui.sm_Instance)
			selected = NRaidBossInvenGui.sm_Instance.RaidInfoList.Find(item => item.RaidInfo.RaidSeq == NRaidInven.sm_Instance.m_SelectRaidSeq);

		bool hasSelected = true;
		if (selected == null)
			hasSelected = false;

		if (m_lbNotice)
		{
			// Without a selection, the notice text depends on the tab. The R_None tab gets empty
			// text.
			m_lbNotice.gameObject.SetActive(!hasSelected);
			if (m_lbNotice.gameObject.activeSelf)
			{
				string notice = string.Empty;
				switch ((RaidDetailType)type)
				{
					case RaidDetailType.R_DetailInfo:
						notice = NUtil.Localize("Label_Raid_JoinRaid");
						break;
					case RaidDetailType.R_Rank:
						notice = NUtil.Localize("Label_Raid_RankRaid");
						break;
				}
				m_lbNotice.text = notice;
			}
		}

		if (m_objInfoList != null && type < m_objInfoList.Length && m_objInfoList[type] != null)
			m_objInfoList[type].SetActive(hasSelected);

		switch ((RaidDetailType)type)
		{
			case RaidDetailType.R_DetailInfo:
				if (hasSelected)
				{
					// The row decides whether its cached data is stale. If it is, the session
					// fetches fresh data; otherwise the cached data is shown without a request.
					if (selected.CheckInfoReflashTime())
						NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_RaidDetailinfo(selected));
					else
						NRaidDetailInfo.sm_Instance.InitRaidDetailInfo(selected, selected.RaidDetailInfo);
				}
				break;
			case RaidDetailType.R_Rank:
				if (hasSelected)
				{
					if (selected.CheckRankReflashTime())
						NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_RaidRank(selected));
					else
						NRaidRankGui.sm_Instance.InitRaidRankList(selected.RankList);
				}
				break;
		}

		ShowUI(true);
	}

	public void ShowUI(bool isOpen)
	{
		// The attack button is enabled only when opening with a selected raid that has not ended.
		// Closing always disables it.
		bool canAttack = isOpen;
		if (!isOpen)
		{
			OpenRaidDetailInfo(null);
		}
		else if (NRaidInven.sm_Instance && NRaidBossInvenGui.sm_Instance)
		{
			NUpdateRaidBossInfo selected = NRaidBossInvenGui.sm_Instance.RaidInfoList.Find(item => item.RaidInfo.RaidSeq == NRaidInven.sm_Instance.m_SelectRaidSeq);
			if (selected == null)
				canAttack = false;
			else if (selected.RaidInfo != null && selected.RaidInfo.IsProgress == RaidProgress.End)
				canAttack = false;
		}

		if (NRaidBossInvenGui.sm_Instance)
			NRaidBossInvenGui.sm_Instance.SetAttackButton(canAttack);
	}
}
