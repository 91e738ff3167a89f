/*
 * Shows one guild-war reward tier. Assigning RewardData redraws it. UpdateGui pulls the ruby and
 * diamond amounts and a display item from the reward list, writes the rank or point condition, and
 * fills reward labels in slot order. It also derives the tier emblem, number and description from
 * the minimum point value.
 */
using UnityEngine;

public class NGuildRankRewardGui : MonoBehaviour 
{
	public NGuildWarRewardData m_RewardData;
	public UISprite m_GroupEmblem;
	public UILabel m_TireNum;

	public UITable m_RankPointTable;
	public UILabel m_Rank;
	public UILabel m_Point;

	public UILabel m_Desc;
	public UILabel[] m_Rewards;

	public UIGrid m_RewardGrid;

	/// <summary>
	/// Assigning through the property redraws at once; writing m_RewardData directly does not.
	/// </summary>
	public NGuildWarRewardData RewardData
	{
		get { return m_RewardData; }
		set
		{
			m_RewardData = value;
			UpdateGui();
		}
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void UpdateGui()
	{
		// With no reward data these defaults stand: rewardType -1 shows the point condition with
		// 0.
		uint minPoint = 0;
		uint minRank = 0;
		uint maxRank = 0;
		int ruby = 0;
		int diamond = 0;
		int itemCount = 0;
		int rewardType = -1;

		NItemData item = null;
		if (m_RewardData != null)
		{
			rewardType = m_RewardData.m_RewardType;
			minPoint = m_RewardData.m_PointMin;
			minRank = m_RewardData.m_RankMin;
			maxRank = m_RewardData.m_RankMax;

			if (m_RewardData.m_RewardData != null)
			{
				NRewardData.NRewardBase rubyRewardBase = m_RewardData.m_RewardData.m_Rewards.Find(s => { return s.Reposit == NRewardReposit.RubyInven; });
				if (rubyRewardBase != null)
				{
					ruby = rubyRewardBase.GetCount(NRewardData.NRewardBase.CountType.None);
				}
				
				NRewardData.NRewardBase diamondRewardBase = m_RewardData.m_RewardData.m_Rewards.Find(s => { return s.Reposit == NRewardReposit.DiamondInven; });
				if (diamondRewardBase != null)
				{
					diamond = diamondRewardBase.GetCount(NRewardData.NRewardBase.CountType.None);
				}

				// A representative item takes precedence; in that case itemCount stays 0 in the
				// item text.
				if (m_RewardData.m_RewardData.m_RepresentativeItemIndex > 0)
				{
					item = NDataManager.sm_Instance.FindItemData(m_RewardData.m_RewardData.m_RepresentativeItemIndex);
				}
				else
				{
					NRewardData.NRewardBase itemRewardBase = m_RewardData.m_RewardData.m_Rewards.Find(s => { return s.Reposit == NRewardReposit.ItemInven; });
					if (itemRewardBase != null)
					{
						NItemData[] items = itemRewardBase.GetItems();
						if (items != null && items.Length > 0)
						{
							item = items[0];
						}
						itemCount = itemRewardBase.GetCount(NRewardData.NRewardBase.CountType.None);
					}
				}
			}
		}

		if (m_Rank)
		{
			m_Rank.gameObject.SetActive(true);
			// For rank rewards, a min of 1 and max of 10 gives the range pattern, and equal bounds
			// give a single rank. Every other type shows the point threshold instead.
			if (rewardType == 1)
			{
				string rank = string.Empty;
				if (minRank < maxRank)
					rank = string.Format(NUtil.Localize("Format_RankingsRange"), minRank, maxRank);
				else
					rank = string.Format(NUtil.Localize("Format_Rankings"), minRank);
				m_Rank.text = rank;
			}
			else
				m_Rank.text = string.Format(NUtil.Localize("Format_PointOver"), minPoint);
		}
		
		if (m_RankPointTable != null)
			m_RankPointTable.Reposition();

		// All slots are hidden first, then filled in order, so shown rewards have no gaps. Rewards
		// beyond the array length are dropped.
		if (m_Rewards != null)
		{
			for (int i = 0; i < m_Rewards.Length; ++i)
			{
				if (m_Rewards[i] != null)
				{
					m_Rewards[i].gameObject.SetActive(false);
				}
			}
		}

		int index = 0;
		if (ruby > 0)
		{
			index = UpdateRewardText(string.Format(NUtil.Localize("FormatChallengeRewardRuby"), ruby), index);
		}

		if (diamond > 0)
		{
			index = UpdateRewardText(string.Format(NUtil.Localize("FormatChallengeRewardDia"), diamond), index);
		}

		if (item != null)
		{
			index = UpdateRewardText(string.Format(NUtil.Localize("FormatChallengeRewardItem"), item.GetItemNameNS(), itemCount), index);
		}

		if (m_RewardGrid != null)
			m_RewardGrid.Reposition();

        // The tier is always looked up from minPoint, even for rank rewards, where it stays 0
        // unless set.
        TierGroup tierGroup = NDataManager.FindGuildWarTierGroupByLP(minPoint);
        Tier tier = NDataManager.FindGuildWarTierByLP(minPoint);

        string emblem = string.Empty;
        string tierGroupText = string.Empty;
        NPvpInfo.GetTierNames(tierGroup, tier, out emblem, out tierGroupText);
        
		if (m_Desc != null)
		{
			string message = string.Empty;
			// The description is filled only for type 3 and is empty otherwise; with no format
			// text it falls back to the tier group name alone.
			if (rewardType == 3)
			{
				string text = NUtil.Localize("FormatTagPvpTierFirstReward");
				string tierName = NUtil.Localize(string.Format("TierGroup_{0}", tierGroup));
				if (!string.IsNullOrEmpty(text))
				{
					message = string.Format(text, tierName);
				}
				else
				{
					message = tierName;

				}
			}

			m_Desc.text = message;
		}

		if (m_GroupEmblem != null)
		{
            m_GroupEmblem.spriteName = emblem;
		}

		if(m_TireNum!=null)
        {
            // Champion shows no number; other tiers hide the label when ConvertTierNum returns 0.
            if(tierGroup == TierGroup.Champion)
            {
                m_TireNum.text = string.Empty;
            }
            else
            {
                int tireNum = NPvpInfo.ConvertTierNum(tier);
                m_TireNum.gameObject.SetActive(tireNum != 0);
                m_TireNum.text = tireNum.ToString();
            }
		}
	}

	/// <summary>
	/// Returns the next free slot and advances only when a slot was filled. For example, with ruby
	/// 0 and diamond 50, the diamond text lands in slot 0.
	/// </summary>
	private int UpdateRewardText(string message, int index)
	{
		int ret = index;
		if (!string.IsNullOrEmpty(message) && m_Rewards != null && ret < m_Rewards.Length && m_Rewards[ret] != null)
		{
			m_Rewards[ret].gameObject.SetActive(true);
			m_Rewards[ret].text = message;
			++ret;
		}
		
		return ret;
	}
}
