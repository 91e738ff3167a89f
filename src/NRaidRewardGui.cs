/*
 * Reward tab panel for the selected raid boss. Start loads the reward table for the boss's
 * difficulty, falling back to Easy, and builds a default list of MAX_RANK_LIST_COUNT entries, one
 * per rank. OnChange_RewardMenu is called with a tab index. It sets the description text and
 * refills the grid: tabs 0 and 1 use the difficulty table and tab 2 uses the default list.
 */
using System.Collections.Generic;
using UnityEngine;

public class NRaidRewardGui : NAddScrollViewItem
{
	public static NRaidRewardGui sm_Instance;

	public UIToggle[] m_toggle;

	public UILabel m_lbRaidReward;

	private List<NRaidRewardData> m_RewardDataList;

	private List<NRaidRewardData> m_DefaultRewardDataList = new List<NRaidRewardData>();

	protected override void Start()
	{
		base.Start();
        // The singleton is set in Start, not Awake, so it stays null until this Start has run.
        NRaidRewardGui.sm_Instance = this;
		if (NDataManager.sm_Instance != null)
		{
			NLevelOfDifficulty levelofDifficulty = NLevelOfDifficulty.Easy;
			if (NRaidDetailInfo.sm_Instance != null && NRaidDetailInfo.sm_Instance.SelectBoss != null && NRaidDetailInfo.sm_Instance.SelectBoss.RaidInfoData != null)
			{
				levelofDifficulty = NRaidDetailInfo.sm_Instance.SelectBoss.RaidInfoData.GetLevelOfDifficulty();
			}
			// If no table exists for the difficulty, m_RewardDataList stays null, and the check in
			// OnChange_RewardMenu then leaves every tab empty, including tab 2.
			if (NDataManager.sm_Instance.DATA_RAID_REWARD_MAP.ContainsKey(levelofDifficulty))
			{
				this.m_RewardDataList = NDataManager.sm_Instance.DATA_RAID_REWARD_MAP[levelofDifficulty];
			}
		}
		// Each default entry covers a single rank: the first gets min 1 and max 1, the second min
		// 2 and max 2, and so on.
		for (uint num = 0u; num < NConstantsCS.Raid.MAX_RANK_LIST_COUNT; num += 1u)
		{
			NRaidRewardData nRaidRewardData = new NRaidRewardData();
			nRaidRewardData.m_RewardType = 3;
			nRaidRewardData.m_ValueMin = num + 1u;
			nRaidRewardData.m_ValueMax = num + 1u;
			this.m_DefaultRewardDataList.Add(nRaidRewardData);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
        NRaidRewardGui.sm_Instance = null;
    }

    public void OnChange_RewardMenu(int menutype)
	{
		// The menu is rebuilt only when the toggle at that index is on and the index is within the
		// array.
		if (this.m_toggle != null && this.m_toggle.Length > menutype && this.m_toggle[menutype].value)
		{
			switch (menutype)
			{
			case 0:
				if (this.m_lbRaidReward != null)
				{
					this.m_lbRaidReward.text = NUtil.Localize("Raid_Reward_Attend_Desc");
				}
				break;
			case 1:
				if (this.m_lbRaidReward != null)
				{
					this.m_lbRaidReward.text = NUtil.Localize("Raid_Reward_Suppress_Desc");
				}
				break;
			case 2:
				if (this.m_lbRaidReward != null)
				{
					this.m_lbRaidReward.text = NUtil.Localize("Raid_Reward_Basic_Desc");
				}
				break;
			}
			// Rows are hidden first, and an inactive NUpdateRaidRewardInfo child is reused before
			// a new prefab child is added.
			NGuiBase.UnActiveChild(this.mGrid);
			if (this.m_RewardDataList != null && null != this.mGrid && null != this.mChildPrefab)
			{
				// Tab 2 shows the default per-rank list; every other tab shows the difficulty
				// table.
				List<NRaidRewardData> list = (menutype != 2) ? this.m_RewardDataList : this.m_DefaultRewardDataList;
				using (List<NRaidRewardData>.Enumerator enumerator = list.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						NRaidRewardData current = enumerator.Current;
						if (current != null)
						{
							GameObject gameObject = NGuiBase.GetUnActiveChild<NUpdateRaidRewardInfo>(this.mGrid.transform);
							if (null == gameObject)
							{
								gameObject = NGuiBase.AddChild(this.mGrid.gameObject, this.mChildPrefab);
							}
							if (!(null == gameObject))
							{
								NUpdateRaidRewardInfo component = gameObject.GetComponent<NUpdateRaidRewardInfo>();
								if (component != null)
								{
									component.InitRewardInfo(current, menutype);
								}
							}
						}
					}
				}
			}
			this.ResetPosition();
		}
	}
}
