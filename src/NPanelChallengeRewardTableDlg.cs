/*
 * Runs a three-tab reward table dialog. Start writes the point threshold of each tier into the
 * labels. Each toggle change picks a tab, and after the frame ends that tab's grid is rebuilt from
 * DATA_REWARD_PVP_MAP, filtered by reward type: 1 and 4 for tab 0, 2 for tab 1, 3 for tab 2.
 * m_Grids, m_ChildPrefabs and m_Toggles are all indexed by the same tab index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPanelChallengeRewardTableDlg : NGuiBase
{
	public static NPanelChallengeRewardTableDlg sm_Instance = null;

	public UIGrid[] m_Grids;
	public UIScrollView[] m_ScrollViews;

	public GameObject[] m_ChildPrefabs;
	public UIToggle[] m_Toggles;
	public UILabel[] m_PointLabels;

	/// <summary>
	/// -1 means no tab has been chosen yet, so the first switched-on toggle always triggers a
	/// build.
	/// </summary>
	private int m_SelectIndex = -1;

    protected override void Start()
	{
		base.Start();

		sm_Instance = this;

		// Labels are filled from Tier.Champion downward, stepping the enum back by 5 for each
		// non-null label: label 0 gets Champion's threshold and label 1 gets the tier five values
		// below it. A null label does not advance the tier.
		Tier tmpTier = Tier.Champion;
		int tmpSize = m_PointLabels.Length;
		NDataManager dm = NDataManager.sm_Instance;

		for(int i = 0; i < tmpSize; ++i)
		{
			if (m_PointLabels[i] != null)
			{
				m_PointLabels[i].text = string.Format(NUtil.Localize("Format_PointOver"), dm.FindPvpLpPointForTier(tmpTier));
				tmpTier -= 5;
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

	public void OnChange_Toggle(int index)
	{
		// Acts only when the toggle has just turned on and points at a different tab, so selecting
		// the current tab again does not rebuild it.
		if (m_Toggles != null && index < m_Toggles.Length && m_Toggles[index] != null && m_Toggles[index].value && m_SelectIndex != index)
		{
			m_SelectIndex = index;
			StartCoroutine(UpdateGuiCo());
		}
	}

	public IEnumerator UpdateGuiCo()
	{
		if (NDataManager.sm_Instance == null)
		{
			yield break;
		}

		// The rebuild happens after the current frame has finished rendering.
		yield return new WaitForEndOfFrame();

		switch(m_SelectIndex)
		{
			case 0:
			{
				UpdateRankReward();
			}
			break;

			case 1:
			{
				UpdateTireReward();
			}
			break;

			case 2:
			{
				UpdateTierFirstReward();
			}
			break;
		}
	}

	/// <summary>
	/// Builds tab 0 from reward types 1 and 4; it returns early when the grid or prefab for the
	/// selected index is missing.
	/// </summary>
	internal void UpdateRankReward()
	{
		if (m_Grids == null || m_SelectIndex >= m_Grids.Length || m_Grids[m_SelectIndex] == null)
		{
			return;
		}

		if (m_ChildPrefabs == null || m_SelectIndex >= m_ChildPrefabs.Length || m_ChildPrefabs[m_SelectIndex] == null)
		{
			return;
		}

		// Existing children go through UnActiveChild first, and inactive ones are then reused
		// below before any new instance is made.
		UnActiveChild(m_Grids[m_SelectIndex]);

		Dictionary<int, NRewardPvpData> tmpDic = NDataManager.sm_Instance.DATA_REWARD_PVP_MAP;
		if (tmpDic != null)
		{
			foreach (KeyValuePair<int, NRewardPvpData> var in tmpDic)
			{
				if (var.Value.m_RewardType != 1 && var.Value.m_RewardType != 4)
				{
					continue;
				}

				// A child comes from GetUnActiveChild when one is returned; otherwise a new one is
				// made from this tab's prefab.
				GameObject objChild = GetUnActiveChild<NChallengeRewardObjectGui>(m_Grids[m_SelectIndex].transform);
				if (objChild == null)
				{
					objChild = AddChild(m_Grids[m_SelectIndex].gameObject, m_ChildPrefabs[m_SelectIndex]);
				}

				if(objChild == null)
				{
					continue;
				}

				// In this tab the child is activated before its data is set; the other two tabs
				// set the data first.
				objChild.SetActive(true);

				NChallengeRewardObjectGui objChildGui = objChild.GetComponent<NChallengeRewardObjectGui>();
				if (objChildGui != null)
				{
					objChildGui.RewardData = var.Value;
				}
			}
		}
		// Lays the active children out again after the set has changed.
		m_Grids[m_SelectIndex].Reposition();
	}

	/// <summary>
	/// Builds tab 1 from reward type 2 entries, with the same guards and child reuse as the rank
	/// tab.
	/// </summary>
	internal void UpdateTireReward()
	{
		if (m_Grids == null || m_SelectIndex >= m_Grids.Length || m_Grids[m_SelectIndex] == null)
		{
			return;
		}

		if (m_ChildPrefabs == null || m_SelectIndex >= m_ChildPrefabs.Length || m_ChildPrefabs[m_SelectIndex] == null)
		{
			return;
		}

		UnActiveChild(m_Grids[m_SelectIndex]);

		Dictionary<int, NRewardPvpData> tmpDic = NDataManager.sm_Instance.DATA_REWARD_PVP_MAP;
		if (tmpDic != null)
		{
			foreach (KeyValuePair<int, NRewardPvpData> var in tmpDic)
			{
				if (var.Value.m_RewardType != 2)
				{
					continue;
				}

				GameObject objChild = GetUnActiveChild<NChallengeRewardObjectGui>(m_Grids[m_SelectIndex].transform);
				if (objChild == null)
				{
					objChild = AddChild(m_Grids[m_SelectIndex].gameObject, m_ChildPrefabs[m_SelectIndex]);
				}

				if (objChild == null)
				{
					continue;
				}

				NChallengeRewardObjectGui objChildGui = objChild.GetComponent<NChallengeRewardObjectGui>();
				if (objChildGui != null)
				{
					objChildGui.RewardData = var.Value;
				}

				objChild.SetActive(true);
			}
		}
		m_Grids[m_SelectIndex].Reposition();
	}

	/// <summary>
	/// Builds tab 2 from reward type 3 entries, with the same guards and child reuse as the rank
	/// tab.
	/// </summary>
	internal void UpdateTierFirstReward()
	{
		if (m_Grids == null || m_SelectIndex >= m_Grids.Length || m_Grids[m_SelectIndex] == null)
		{
			return;
		}

		if (m_ChildPrefabs == null || m_SelectIndex >= m_ChildPrefabs.Length || m_ChildPrefabs[m_SelectIndex] == null)
		{
			return;
		}

		UnActiveChild(m_Grids[m_SelectIndex]);

		Dictionary<int, NRewardPvpData> tmpDic = NDataManager.sm_Instance.DATA_REWARD_PVP_MAP;
		if (tmpDic != null)
		{
			foreach (KeyValuePair<int, NRewardPvpData> var in tmpDic)
			{
				if (var.Value.m_RewardType != 3)
				{
					continue;
				}
 
				GameObject objChild = GetUnActiveChild<NChallengeRewardObjectGui>(m_Grids[m_SelectIndex].transform);
				if (objChild == null)
				{
					objChild = AddChild(m_Grids[m_SelectIndex].gameObject, m_ChildPrefabs[m_SelectIndex]);
				}

				if (objChild == null)
				{
					continue;
				}

				NChallengeRewardObjectGui objChildGui = objChild.GetComponent<NChallengeRewardObjectGui>();
				if (objChildGui != null)
				{
					objChildGui.RewardData = var.Value;
				}

				objChild.SetActive(true);
			}
		}
		m_Grids[m_SelectIndex].Reposition();
	}
}
