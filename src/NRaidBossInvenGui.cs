/*
 * Shows the raid boss list as recycled grid rows, one tab for running raids and one for ended
 * ones. A tab change calls UpdateRaidInfoGui, which either requests the list from the server
 * through the session or re-sorts the cached NRaidInven data, depending on a five second throttle.
 * UpdateSortInven rebuilds the rows, updates the tab counters and the attack count label, then
 * picks a row to open. The row's details are opened through NRaidInfoGui, which writes the chosen
 * sequence back into NRaidInven.m_SelectRaidSeq and sm_LastSelectProgressRaid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NRaidBossInvenGui : NAddScrollViewItem
{
	public enum RaidToggleType
	{
		RT_PROGRESS = 0,
		RT_END = 1,
	}

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other raid panels must null-check it before
	/// reaching the row list.
	/// </summary>
	public static NRaidBossInvenGui sm_Instance = null;

	[HideInInspector]
	public static ulong sm_LastSelectProgressRaid;

	/// <summary>
	/// True for five seconds after a server list request. While it is set, tab changes re-sort
	/// local data instead of asking the server again.
	/// </summary>
	protected bool m_ReflashCheck;
	public UILabel m_lbAttackCount;
	public UIButton m_btnAttak;
	public UIToggle[] m_ToggleSort;
	public UIToggle m_CheckParticipation;
	protected bool m_isRaidEnd;
	public UILabel[] m_lbRaid;
	public UILabel[] m_lbEndRaid;
	public GameObject m_objRewardCheck;

	/// <summary>
	/// Holds only the rows made active by the last UpdateRaidInfo. Every selection lookup searches
	/// it by RaidSeq, so a raid filtered out of the current tab cannot be found here.
	/// </summary>
	protected List<NUpdateRaidBossInfo> m_RaidInfoList = new List<NUpdateRaidBossInfo>();

	public List<NUpdateRaidBossInfo> RaidInfoList
	{
		get { return m_RaidInfoList; }
	}

	public void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		// The attack button stays disabled until NRaidInfoGui.ShowUI confirms a selected raid that
		// has not ended.
		SetAttackButton(false);
		UpdateRaidInfoGui(RaidToggleType.RT_PROGRESS);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	public void UpdateRaidInfoGui(RaidToggleType Type)
	{
		if (NSession.sm_Session != null)
		{
			// The first call requests data and starts the timer that clears the flag. A second
			// call within five seconds, for example switching tabs, only re-sorts what NRaidInven
			// already holds.
			if (!m_ReflashCheck)
			{
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_RaidInfoList(Type));
				m_ReflashCheck = true;
				StartCoroutine(ReflashTime());
			}
			else
			{
				UpdateSortInven(Type);
			}
		}
	}

	public IEnumerator ReflashTime()
	{
		yield return new WaitForSeconds(5f);
		m_ReflashCheck = false;
	}

	public void UpdateRaidInven(List<NetRaidInfo> raidList, RaidToggleType type)
	{
		if (NRaidInven.sm_Instance == null)
			return;

		// Server results are merged into the shared inventory first, so the sort below sees them.
		NRaidInven.sm_Instance.AddRaidData(raidList);
		UpdateSortInven(type);
	}

	public void UpdateSortInven(RaidToggleType Type)
	{
		if (NRaidInven.sm_Instance == null)
			return;

		List<NRaidInstance> sortedList = NRaidInven.sm_Instance.SortRaidInfo((int)Type);
		// An empty sort returns early, so the rows, counters and label from the previous draw
		// remain on screen.
		if (sortedList.Count == 0)
			return;

		UpdateRaidInfo(sortedList, Type);

		if (m_lbAttackCount)
		{
			int attackCount = 0;
			// Shows the attack count of the selected raid, or 0 when that raid is not among this
			// tab's rows. For example, 2 attacks with a maximum of 3 reads "2 / 3".
			NUpdateRaidBossInfo selected = m_RaidInfoList.Find(item => item.RaidInfo.RaidSeq == NRaidInven.sm_Instance.m_SelectRaidSeq);
			if (selected != null)
				attackCount = selected.RaidInfo.AttackCount;

			m_lbAttackCount.text = string.Format("{0} / {1}", attackCount, NConstants.sm_Instance.Raid_Attack_Max);
		}

		// The grid is repositioned before a row is chosen, so the choice is made against the
		// finished layout.
		ResetPosition();
		OpenRaidInfo(Type);
	}

	public void UpdateRaidInfo(List<NRaidInstance> list, RaidToggleType Type)
	{
		if (list == null)
			return;

		// Rows are recycled: every child is deactivated, inactive ones are reused, and a new
		// prefab instance is created only when none is left.
		m_RaidInfoList.Clear();
		NGuiBase.UnActiveChild(mGrid);

		if (mGrid != null && mChildPrefab != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] == null || list[i].RaidData == null)
					continue;

				bool skip = true;
				// The end tab keeps only raids in the End state. The progress tab keeps every
				// other state, so Ready raids appear there too.
				if (Type == RaidToggleType.RT_END)
					skip = list[i].RaidData.IsProgress != RaidProgress.End;
				else
					skip = list[i].RaidData.IsProgress == RaidProgress.End;

				if (skip)
					continue;

				// Raids with a claimable reward are marked new. The mark is cleared when
				// NRaidDetailInfo.InitRaidDetailInfo opens them.
				if (list[i].RaidData.CanRecvReward)
					list[i].m_bNew = true;

				GameObject child = NGuiBase.GetUnActiveChild<NUpdateRaidBossInfo>(mGrid.transform);
				if (child == null)
					child = NGuiBase.AddChild(mGrid.gameObject, mChildPrefab, false);

				child.SetActive(true);

				NUpdateRaidBossInfo bossInfo = child.GetComponent<NUpdateRaidBossInfo>();
				if (bossInfo != null)
				{
					bossInfo.RaidInfo = list[i].RaidData;
					m_RaidInfoList.Add(bossInfo);
				}
			}
		}

		ResetPosition();

		int progressCount = 0;
		int endCount = 0;
		bool hasReward = false;
		// Counts cover the whole sorted list, not just the rows shown, so both tab labels stay
		// correct whichever tab is open.
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] == null || list[i].RaidData == null)
				continue;

			if (list[i].RaidData.IsProgress == RaidProgress.End)
			{
				endCount++;
				if (list[i].RaidData.CanRecvReward)
					hasReward = true;
			}
			else
			{
				progressCount++;
			}
		}

		bool participation = m_CheckParticipation != null ? m_CheckParticipation.value : false;

		// The reward marker lights up if any ended raid still has a reward to collect, even while
		// the progress tab is open.
		if (m_objRewardCheck)
			m_objRewardCheck.SetActive(hasReward);

		if (m_lbRaid != null)
		{
			string text = string.Format("{0}({1})", NUtil.Localize("Raid_Progress_Boss"), progressCount);
			// Every copy of the tab label gets the same text, the localized title followed by the
			// count, such as "(4)" for four running raids.
			for (int i = 0; i < m_lbRaid.Length; i++)
				m_lbRaid[i].text = text;
		}

		if (m_lbEndRaid != null)
		{
			string text = string.Format("{0}({1})", NUtil.Localize("Raid_End_Boss"), endCount);
			for (int i = 0; i < m_lbEndRaid.Length; i++)
				m_lbEndRaid[i].text = text;
		}
	}

	public NUpdateRaidBossInfo FindRaidInfo(uint idx)
	{
		NUpdateRaidBossInfo info = null;
		info = m_RaidInfoList.Find(item => item.RaidInfo.RaidSeq == idx);
		return info;
	}

	public void SetAttackButton(bool isAct)
	{
		if (m_btnAttak)
			m_btnAttak.isEnabled = isAct;
	}

	public void OpenRaidInfo(RaidToggleType Type)
	{
		ulong selectRaidSeq = 0ul;
		// Walks the ended raids in sorted order and keeps the last one among the first
		// RAID_END_COUNT_MAX. With a maximum of 3 and five ended raids, the third one is chosen.
		if (Type == RaidToggleType.RT_END)
		{
			List<NRaidInstance> sortedList = NRaidInven.sm_Instance.SortRaidInfo((int)Type);
			if (sortedList != null)
			{
				int count = 0;
				for (int i = 0; i < sortedList.Count; i++)
				{
					if (sortedList[i] == null || sortedList[i].RaidData == null)
						continue;

					if (sortedList[i].RaidData.IsProgress != RaidProgress.End)
						continue;

					if (count < NConstantsCS.Raid.RAID_END_COUNT_MAX)
					{
						count++;
						selectRaidSeq = sortedList[i].RaidData.RaidSeq;
					}
				}
			}
		}
		else
		{
			// Restores the last running raid the user opened. If it is no longer in the rows, the
			// first row is used, and with no rows the sequence stays 0 and nothing is opened.
			selectRaidSeq = sm_LastSelectProgressRaid;
			NUpdateRaidBossInfo last = m_RaidInfoList.Find(item => item.RaidInfo.RaidSeq == selectRaidSeq);
			if (last == null && m_RaidInfoList.Count > 0 && m_RaidInfoList[0] != null && m_RaidInfoList[0].RaidInfo != null)
				selectRaidSeq = m_RaidInfoList[0].RaidInfo.RaidSeq;
		}

		NUpdateRaidBossInfo selected = m_RaidInfoList.Find(item => item.RaidInfo.RaidSeq == selectRaidSeq);
		if (selected != null && NRaidInfoGui.sm_Instance)
			NRaidInfoGui.sm_Instance.OpenRaidDetailInfo(selected);

		// Called even when no row was found, which clears all highlights.
		UpdateSelect(selected);
	}

	public void UpdateSelect(NUpdateRaidBossInfo select = null)
	{
		NUpdateRaidBossInfo current = null;
		// With no argument, the attack label follows the inventory's selected sequence. Highlights
		// are still compared against the null argument, so every row is unhighlighted.
		if (select == null)
			current = m_RaidInfoList.Find(item => item.RaidInfo.RaidSeq == NRaidInven.sm_Instance.m_SelectRaidSeq);
		else
			current = select;

		if (m_lbAttackCount && current != null)
		{
			int attackCount = current.RaidInfo.AttackCount;
			m_lbAttackCount.text = string.Format("{0} / {1}", attackCount, NConstants.sm_Instance.Raid_Attack_Max);
		}

		if (m_RaidInfoList != null)
		{
			foreach (NUpdateRaidBossInfo info in m_RaidInfoList)
			{
				if (info == select)
					info.ShowSelect(true);
				else
					info.ShowSelect(false);
			}
		}
	}

	/// <summary>
	/// Only the toggle that is now on triggers an update, so the callback from the toggle being
	/// switched off does nothing. The toggle index is cast directly to RaidToggleType.
	/// </summary>
	public void OnChange_RaidSort(int nParam)
	{
		if (m_ToggleSort != null && m_ToggleSort.Length > nParam && m_ToggleSort[nParam].value)
			UpdateRaidInfoGui((RaidToggleType)nParam);
	}
}
