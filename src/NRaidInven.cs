/*
 * Keeps the player's raids in a dictionary keyed by raid sequence number, on a singleton that is
 * set in Awake. AddRaidData makes the dictionary match a list of raids: it updates known entries,
 * adds new ones and drops keys missing from the list. After the first sync, each newly added raid
 * is flagged as new. GetRaidInstance reads the raid chosen through m_SelectRaidSeq. SortRaidInfo
 * returns the raids as a list in one of two orders, for the in-progress view or the ended view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NRaidInven : MonoBehaviour
{
	/// <summary>
	/// Stays false until the first AddRaidData call ends, so raids already present at the first
	/// sync are not flagged as new by this rule.
	/// </summary>
	private bool m_firstCheck;

    public static NRaidInven sm_Instance = null;

	[HideInInspector]
	public Dictionary<ulong, NRaidInstance> m_RaidDataMap;

	[HideInInspector]
	public ulong m_SelectRaidSeq;

	[HideInInspector]
	public List<NetRewardData> m_RewardList = new List<NetRewardData>();

	private void Awake()
	{
        sm_Instance = this;

		this.m_RaidDataMap = new Dictionary<ulong, NRaidInstance>();
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
        sm_Instance = null;
		this.m_RewardList.Clear();
		this.m_RewardList = null;
	}


	public void Clear()
	{
		// Each instance's RaidData is set to null before the map is emptied, so a caller still
		// holding an instance from FindToIndex sees no data afterwards.
		foreach (KeyValuePair<ulong, NRaidInstance> current in this.m_RaidDataMap)
		{
			current.Value.RaidData = null;
		}
		this.m_RaidDataMap.Clear();
	}

	public void AddRaidData(List<NetRaidInfo> raidList)
	{
		foreach (NetRaidInfo current in raidList)
		{
			NRaidInstance nRaidInstance = null;
			// A known raid keeps its instance, including m_bNew; only its data is replaced.
			if (this.m_RaidDataMap.TryGetValue(current.RaidSeq, out nRaidInstance))
			{
				nRaidInstance.RaidData = current;
			}
			else
			{
				nRaidInstance = new NRaidInstance();
				nRaidInstance.RaidData = current;
				if (this.m_firstCheck)
				{
					nRaidInstance.m_bNew = true;
				}

				// The user's last raid is flagged when ShowRaid is set, even on the first sync.
				if (NUserInstance.sm_Instance && NUserInstance.sm_Instance.ShowRaid && nRaidInstance.RaidData.RaidSeq == NUserInstance.sm_Instance.LastRaid)
				{
					nRaidInstance.m_bNew = true;
				}

				this.m_RaidDataMap.Add(current.RaidSeq, nRaidInstance);
			}
		}
		// Every key in raidList is now in the map, so a larger map holds stale keys. Example: the
		// map holds {1,2,3} and the list is {2,3,4}; after adding, the map holds {1,2,3,4}, 4 ≠ 3,
		// and key 1 is removed.
		if (raidList.Count != this.m_RaidDataMap.Count)
		{
			// Keys are collected first because removing from a Dictionary while enumerating it
			// throws InvalidOperationException.
			List<ulong> list = new List<ulong>();
			foreach (KeyValuePair<ulong, NRaidInstance> current2 in this.m_RaidDataMap)
			{
				bool flag = false;
				foreach (NetRaidInfo current3 in raidList)
				{
					if (current2.Key == current3.RaidSeq)
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					list.Add(current2.Key);
				}
			}

			for (int i = 0; i < list.Count; i++)
			{
				this.m_RaidDataMap.Remove(list[i]);
			}
		}

		m_firstCheck = true;

	}

	public NRaidInstance FindToIndex(ulong idx)
	{
		if (null != this.m_RaidDataMap)
		{
			NRaidInstance nRaidInstance = null;
			// TryGetValue leaves the out value null when the key is absent, so a missing raid
			// returns null.
			this.m_RaidDataMap.TryGetValue(idx, out nRaidInstance);
			return nRaidInstance;
		}
		return null;
	}

	public NRaidInstance GetRaidInstance()
	{
		if (null != this.m_RaidDataMap && this.m_RaidDataMap.ContainsKey(this.m_SelectRaidSeq))
		{
			return this.m_RaidDataMap[this.m_SelectRaidSeq];
		}
		return null;
	}

	/// <summary>
	/// A raidState of 0 or 1 picks a comparer; any other value returns the entries unsorted, in
	/// dictionary order.
	/// </summary>
	public List<NRaidInstance> SortRaidInfo(int raidState)
	{
		List<NRaidInstance> list = new List<NRaidInstance>();
		foreach (KeyValuePair<ulong, NRaidInstance> current in this.m_RaidDataMap)
		{
			if (current.Value != null)
				list.Add(current.Value);
		}
		switch (raidState)
		{
		case 0:
			list.Sort(new Comparison<NRaidInstance>(this.CompareProgress));
			break;
		case 1:
			list.Sort(new Comparison<NRaidInstance>(this.CompareEnd));
			break;
		}
		return list;
	}

	/// <summary>
	/// Orders raids by difficulty ascending, then Progress first, then Ready, then raids whose
	/// reward can be received, then larger m_Time, then higher RaidLevel. Example: with equal
	/// difficulty, a in Progress and b Ended, the result is -1, so a comes first.
	/// </summary>
	public int CompareProgress(NRaidInstance a, NRaidInstance b)
	{
		if (a == null)
		{
			return -1;
		}
		if (b == null)
		{
			return 1;
		}
		// A raid with no info data sorts ahead of one that has it.
		NRaidInfoData nRaidInfoData = a.RaidInfoData();
		if (nRaidInfoData == null)
		{
			return -1;
		}
		NRaidInfoData nRaidInfoData2 = b.RaidInfoData();
		if (nRaidInfoData2 == null)
		{
			return 1;
		}
		if (nRaidInfoData.GetLevelOfDifficulty() < nRaidInfoData2.GetLevelOfDifficulty())
		{
			return -1;
		}
		if (nRaidInfoData.GetLevelOfDifficulty() > nRaidInfoData2.GetLevelOfDifficulty())
		{
			return 1;
		}
		if (a.RaidData.IsProgress == RaidProgress.Progress && b.RaidData.IsProgress != RaidProgress.Progress)
		{
			return -1;
		}
		if (a.RaidData.IsProgress != RaidProgress.Progress && b.RaidData.IsProgress == RaidProgress.Progress)
		{
			return 1;
		}
		if (a.RaidData.IsProgress == RaidProgress.Ready && b.RaidData.IsProgress != RaidProgress.Ready)
		{
			return -1;
		}
		if (a.RaidData.IsProgress != RaidProgress.Ready && b.RaidData.IsProgress == RaidProgress.Ready)
		{
			return 1;
		}
		if (!a.RaidData.CanRecvReward && b.RaidData.CanRecvReward)
		{
			return 1;
		}
		if (a.RaidData.CanRecvReward && !b.RaidData.CanRecvReward)
		{
			return -1;
		}
		if (a.m_Time < b.m_Time)
		{
			return 1;
		}
		if (a.m_Time > b.m_Time)
		{
			return -1;
		}
		if (a.RaidData.RaidLevel < b.RaidData.RaidLevel)
		{
			return 1;
		}
		if (a.RaidData.RaidLevel > b.RaidData.RaidLevel)
		{
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// Later EndDateTime comes first; on a tie, the earlier StartDateTime comes first. Example:
	/// equal end times and a starting before b gives -1, so a leads.
	/// </summary>
	public int CompareEnd(NRaidInstance a, NRaidInstance b)
	{
		if (a == null)
		{
			return -1;
		}
		if (b == null)
		{
			return 1;
		}
		NetRaidInfo raidData = a.RaidData;
		if (raidData == null)
		{
			return -1;
		}
		NetRaidInfo raidData2 = b.RaidData;
		if (raidData2 == null)
		{
			return 1;
		}
		if (raidData.EndDateTime < raidData2.EndDateTime)
		{
			return 1;
		}
		if (raidData.EndDateTime > raidData2.EndDateTime)
		{
			return -1;
		}
		if (raidData.StartDateTime > raidData2.StartDateTime)
		{
			return 1;
		}
		if (raidData.StartDateTime < raidData2.StartDateTime)
		{
			return -1;
		}
		return 0;
	}
}
