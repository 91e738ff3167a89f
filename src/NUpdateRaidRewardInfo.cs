/*
 * Reward row for a raid. The label shows the row's value range formatted by reward type. A single
 * child shows a reward amount computed from the selected boss's raid level, the menu type and the
 * boss difficulty. The scroll view is cleared first, existing grid children are hidden, an
 * inactive child is reused or the prefab is added, and the position is reset last.
 */
using UnityEngine;

public class NUpdateRaidRewardInfo : NAddScrollViewItem
{
	public UILabel			m_lbRank;

	public void start()
	{
	}

	public void InitRewardInfo(NRaidRewardData	rewardInfo, int menutype)
	{
		this.ClearScrollView();

		if(rewardInfo != null)
		{
			string str = string.Empty;

			// An unmatched type leaves the format empty, so the label text comes out empty.
			switch(rewardInfo.m_RewardType)
			{
			case (int)NRAIDREWARD_TYPE.RANKING:
				str = NUtil.Localize("Format_Rankings");
				break;

			case (int)NRAIDREWARD_TYPE.PERCENTAGE:
				str = "{0}%";
				break;

			case (int)NRAIDREWARD_TYPE.LEVEL:
				str = "Lv.{0}";
				break;
			}

			if(m_lbRank != null)
			{
				// Equal bounds show one value. Otherwise both are joined, such as "Lv.10~Lv.20".
				if(rewardInfo.m_ValueMin == rewardInfo.m_ValueMax)
				{
					m_lbRank.text = string.Format(str, rewardInfo.m_ValueMax);
				}
				else
				{
					m_lbRank.text = string.Format(str, rewardInfo.m_ValueMin) + "~" + string.Format(str, rewardInfo.m_ValueMax);
				}
			}

			int nRewardScale = 0;
			uint raidlv = 0;
			if(NRaidDetailInfo.sm_Instance != null && NRaidDetailInfo.sm_Instance.SelectBoss != null && NRaidDetailInfo.sm_Instance.SelectBoss.RaidInfo != null)
			{
				raidlv = System.Convert.ToUInt32(NRaidDetailInfo.sm_Instance.SelectBoss.RaidInfo.RaidLevel);
			}

			// A raid level of zero, or no selected boss, is treated as level 1.
			if(raidlv == 0)
			{
				raidlv = 1;
			}

			switch(menutype)
			{
			//참가보상
			case 0:
				{
					// If the constants were 0.5 and 1 at level 4, the base is 3.0. A factor of 2.5
					// gives 7.5, which truncates to 7. A menu type other than 0 to 2 leaves the
					// amount at 0.
					float reward = System.Convert.ToSingle(NConstantsCS.Raid.JOIN_REWARD_MUL_FACTOR * raidlv + NConstantsCS.Raid.JOIN_REWARD_ADD_FACTOR);
					nRewardScale = System.Convert.ToInt32(System.Math.Truncate(reward * rewardInfo.m_JoinRewardFactor));
				}
				break;

			//완료보상
			case 1:
				{
					float reward = System.Convert.ToSingle(NConstantsCS.Raid.CLEAR_REWARD_MUL_FACTOR * raidlv + NConstantsCS.Raid.CLEAR_REWARD_ADD_FACTOR);
					nRewardScale = System.Convert.ToInt32(System.Math.Truncate(reward * rewardInfo.m_ClearRewardFactor));
				}
				break;

			//랭킹보상
			case 2:
				// Ranking rewards ignore the raid level and scale only with m_ValueMin.
				nRewardScale = System.Convert.ToInt32(System.Math.Truncate(NConstantsCS.Raid.DEFAULT_REWARD_ADD_FACTOR + rewardInfo.m_ValueMin * NConstantsCS.Raid.DEFAULT_REWARD_MUL_FACTOR));
				break;
			}

			if(NRaidDetailInfo.sm_Instance != null && NRaidDetailInfo.sm_Instance.SelectBoss != null && NRaidDetailInfo.sm_Instance.SelectBoss.RaidInfoData != null)
			{
				// Only Easy and Epic rescale the amount, with Epic using HARD_MUL_FACTOR.
				// Math.Round rounds halves to even, so 10.5 becomes 10.
				switch(NRaidDetailInfo.sm_Instance.SelectBoss.RaidInfoData.GetLevelOfDifficulty())
				{
				case NLevelOfDifficulty.Easy:
					{
						float temp = nRewardScale * NConstantsCS.Raid.EASY_MUL_FACTOR;
						nRewardScale = System.Convert.ToInt32(System.Math.Round(temp));
					}
					break;

				case NLevelOfDifficulty.Epic:
					{
						float temp = nRewardScale * NConstantsCS.Raid.HARD_MUL_FACTOR;
						nRewardScale = System.Convert.ToInt32(System.Math.Round(temp));
					}
					break;
				}
			}

			NGuiBase.UnActiveChild(mGrid);
			if(mGrid != null && mChildPrefab != null)
			{
				// An inactive child under the grid is reused before a new one is added from the
				// prefab.
				GameObject child = NGuiBase.GetUnActiveChild<NUpdateRaidRewardInfo>(mGrid.transform);
				if(child == null)
					child = NGuiBase.AddChild(mGrid.gameObject, mChildPrefab);

				NRaidRewardInfo rewardGui = null;
				if(child != null)
				{
					rewardGui = child.GetComponent<NRaidRewardInfo>();
				}

				if(rewardGui != null)
				{
					// The amount is always shown against the ScalesInven wealth item.
					NItemData itemData = NConstants.GetWealthData(NRewardReposit.ScalesInven);
					rewardGui.InitInfo(itemData, nRewardScale);
				}
			}

			ResetPosition();
		}
	}
}
