/*
 * Fills one row of the challenge reward list from an NRewardPvpData. Assigning RewardData stores
 * it and calls UpdateGui, which does all the work. UpdateGui first gathers the rank range, point
 * threshold, ruby, trophy and diamond counts and a featured item into locals. It then writes them
 * to whichever labels are assigned. Reward types 1 and 4 show a rank number, and every other type,
 * including no data, shows the tier emblem for the point threshold.
 */
using UnityEngine;

public class NChallengeRewardObjectGui : MonoBehaviour
{
	public NRewardPvpData m_RewardData;

	public UILabel m_RankNum;

	public UISprite m_GroupEmblem;

	public UILabel m_TireNum;

	public UITable m_RankPointTable;

	public UILabel m_Rank;

	public UILabel m_Point;

	public UILabel m_Desc;

	public GameObject m_RewardRubyObj;
	public UILabel m_RewardRuby;
	public GameObject m_RewardTrophyObj;
	public UILabel m_RewardTrophy;
	public UILabel m_RewardDiamond;
	public UILabel m_RewardItem;
	public UIGrid m_RewardGrid;

	/// <summary>
	/// The setter rebuilds the display at once, so assigning the same object again after changing
	/// its contents is enough to refresh the row.
	/// </summary>
	public NRewardPvpData RewardData
	{
		get { return m_RewardData; }
		set
		{
			m_RewardData = value;
			UpdateGui();
		}
	}

	
	// Use this for initialization
	void Start()
	{
	}

	/// <summary>
	/// With no data every value keeps its default: counts of 0, hidden currency objects, and a
	/// reward type of -1, which takes the tier branch at a point threshold of 0.
	/// </summary>
	public void UpdateGui()
	{
		uint pointMin = 0;
		uint rankMin = 0;
		uint rankMax = 0;

		int ruby = 0;
		int trophy = 0;
		int dia = 0;
		int itemCount = 0;

		int rewardType = -1;

		NItemData item = null;
		
		if (m_RewardData != null)
		{
			rewardType = m_RewardData.m_RewardType;
			pointMin = m_RewardData.m_PointMin;
			rankMin = m_RewardData.m_RankMin;
			rankMax = m_RewardData.m_RankMax;

			if (m_RewardData.m_RewardData != null)
			{
				// Find returns only the first reward stored in each repository, so a second ruby,
				// trophy or diamond entry is not added in.
				var rewardBaseRubyData = m_RewardData.m_RewardData.m_Rewards.Find(s => s.Reposit == NRewardReposit.RubyInven);
				if (rewardBaseRubyData != null)
				{
					ruby = rewardBaseRubyData.GetCount();
				}
				
				var rewardBaseTropyData = m_RewardData.m_RewardData.m_Rewards.Find(s => s.Reposit == NRewardReposit.TrophyInven);
				if (rewardBaseTropyData != null)
				{
					trophy = rewardBaseTropyData.GetCount();
				}

				var rewardBaseDiaData = m_RewardData.m_RewardData.m_Rewards.Find(s => s.Reposit == NRewardReposit.DiamondInven);
				if (rewardBaseDiaData != null)
				{
					dia = rewardBaseDiaData.GetCount();
				}

				// A positive representative index overrides the item reward list, and itemCount
				// then stays 0 in the item label.
				if (m_RewardData.m_RewardData.m_RepresentativeItemIndex > 0)
				{
					item = NDataManager.sm_Instance.FindItemData(m_RewardData.m_RewardData.m_RepresentativeItemIndex);
				}
				else
				{
					var rewardBaseItemData = m_RewardData.m_RewardData.m_Rewards.Find(s => s.Reposit == NRewardReposit.ItemInven);
					if (rewardBaseItemData != null)
					{
						var items = rewardBaseItemData.GetItems();
						// Only the first item of the item reward is named, while itemCount comes
						// from the reward's own count.
						if (items != null && items.Length > 0)
							item = items[0];
						itemCount = rewardBaseItemData.GetCount();
					}
				}
			}
		}

		if (m_Rank)
		{
			m_Rank.gameObject.SetActive(rewardType == 1);
			if (rewardType == 1)
			{
				var txt = string.Empty;
				// A range such as 1 and 10 uses the range format, while equal bounds, or a minimum
				// above the maximum, show only rankMin.
				if(rankMin < rankMax)
				{
					txt = string.Format(NUtil.Localize("Format_RankingsRange"), rankMin, rankMax);
				}
				else
				{
					txt = string.Format(NUtil.Localize("Format_Rankings"), rankMin);
				}
				m_Rank.text = txt;
			}
		}

		if (m_Point)
		{
			m_Point.text = string.Format(NUtil.Localize("Format_PointOver"), pointMin);
		}

		// Rank and point labels may have just changed visibility or width, so the table is laid
		// out again after they are written.
		if (m_RankPointTable != null)
		{
			m_RankPointTable.Reposition();
		}

		if (m_RewardRubyObj)
		{
			m_RewardRubyObj.SetActive(ruby > 0);
		}

		if (m_RewardRuby)
		{
			m_RewardRuby.text = NUtil.GetMoneyString(ruby.ToString());
		}

		if (m_RewardTrophyObj)
		{
			m_RewardTrophyObj.SetActive(trophy > 0);
		}

		if (m_RewardTrophy)
		{
			m_RewardTrophy.text = NUtil.GetMoneyString(trophy.ToString());
		}

		if (m_RewardDiamond)
		{
			m_RewardDiamond.text = string.Format(NUtil.Localize("FormatChallengeRewardDia"), dia);
		}

		if (m_RewardItem != null)
		{
			if (item != null)
			{
				m_RewardItem.gameObject.SetActive(true);
				m_RewardItem.text = string.Format(NUtil.Localize("FormatChallengeRewardItem"), item.GetItemNameNS(), itemCount);
			}
			else
			{
				m_RewardItem.gameObject.SetActive(false);
			}
		}

		// Repositioned after the item label is shown or hidden, so the grid closes any gap.
		if (m_RewardGrid != null)
		{
			m_RewardGrid.Reposition();
		}
		
		if (rewardType == 1 || rewardType == 4) // rank
		{
			if (m_GroupEmblem != null)
			{
				m_GroupEmblem.gameObject.SetActive(false);
			}

			if (m_RankNum != null)
			{
				m_RankNum.gameObject.SetActive(true);
				var txt = string.Empty;
				// Bounds 1 and 10 give "1 ~ 10". Otherwise type 1 shows rankMax alone, and type 4
				// shows it as a percentage, so 5 becomes "5%".
				if (rankMax > rankMin && rankMin > 0)
				{
					txt = string.Format("{0} ~ {1}", rankMin, rankMax);
				}
				else
				{
					txt = rewardType == 1 ? rankMax.ToString() : string.Format("{0}%", rankMax);
				}
				m_RankNum.text = txt;
			}
		}
		else
		{
			if (m_RankNum != null)
			{
				m_RankNum.gameObject.SetActive(false);
			}

			TierGroup tierGroup = NDataManager.FindPvpTierGroupByLP(pointMin);
			Tier tier = NDataManager.FindPvpTierByLP(pointMin);

			string lpGroupSpriteName = string.Empty;
			string lpTierSpriteName = string.Empty;
			NPvpInfo.GetTierNames(tierGroup, tier, out lpGroupSpriteName, out lpTierSpriteName);
			
			if (m_Desc != null)
			{
				string txt = string.Empty;
				// Only reward type 3 gets a description. Any other type in this branch clears the
				// label.
				if (rewardType == 3)
				{
					string tagFormat = NUtil.Localize("FormatTagPvpTierFirstReward");
					string groupName = NUtil.Localize(string.Format("TierGroup_{0}", tierGroup));

					// If the localized format is empty, the group name is shown alone.
					if (!string.IsNullOrEmpty(tagFormat))
					{
						txt = string.Format(tagFormat, groupName);
					}
					else
					{
						txt = groupName;
					}
				}
				m_Desc.text = txt;
			}
			
			if (m_GroupEmblem != null)
			{
				m_GroupEmblem.gameObject.SetActive(true);
				
				m_GroupEmblem.spriteName = lpGroupSpriteName;
			}
			
			if (m_TireNum != null)
			{
				// The Champion group has no tier number, so its text is cleared but its active
				// state is left unchanged.
				if (tierGroup == TierGroup.Champion)
				{
					m_TireNum.text = string.Empty;
				}
				else
				{
					var tierNum = NPvpInfo.ConvertTierNum(tier);
					// A tier number of 0 hides the label rather than showing "0".
					m_TireNum.gameObject.SetActive(tierNum != 0);
					m_TireNum.text = tierNum.ToString();
				}
			}
		}
	}
}
