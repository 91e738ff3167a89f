/*
 * Fills one row of the reward table from an NRewardDeathTempleData. UpdateGui takes the ruby,
 * trophy, diamond and item amounts from the reward's entries, shows only the widgets that have
 * something to show, and then lays the grid out again. A row of type 1 shows a rank or a rank
 * range. Any other type shows a tier emblem and a tier number, found through GetRewardTier, which
 * gets the tier's group from the tier's point cut line.
 */
using UnityEngine;

/// <summary>
/// One row of the survival reward table: a rank range (type 1) or a tier (types 2 and 3), with the
/// rubies, trophies, diamonds and item it grants.
/// </summary>
public class NSurvivalRewardObjectGui : MonoBehaviour
{
	/// <summary>
	/// Assigning this field directly does not redraw the row. Assign through RewardData, or call
	/// UpdateGui afterwards.
	/// </summary>
	public NRewardDeathTempleData m_RewardData;

	public UILabel m_RankNum;
	public UISprite m_GroupEmblem;
	public UILabel m_TireNum;

	public UILabel m_Desc;

	public GameObject m_RewardRubyObj;
	public UILabel m_RewardRuby;
	public GameObject m_RewardTrophyObj;
	public UILabel m_RewardTrophy;
	public UILabel m_RewardDiamond;
	public UILabel m_RewardItem;
	public UIGrid m_RewardGrid;

	/// <summary>
	/// Assigning the data redraws the row at once.
	/// </summary>
	public NRewardDeathTempleData RewardData
	{
		get { return m_RewardData; }
		set
		{
			m_RewardData = value;
			UpdateGui();
		}
	}

	/// <summary>
	/// Tier rewards keep the tier in m_RankMin; its group is the one of the tier's point cut line.
	/// </summary>
	public static void GetRewardTier(NRewardDeathTempleData data, out TierGroup tierGroup, out Tier tier)
	{
		tier = Tier.None;
		tierGroup = TierGroup.None;
		if (data == null)
			return;

		tier = (Tier)data.m_RankMin;
		if (tier == Tier.Champion)
		{
			tierGroup = TierGroup.Champion;
			return;
		}

		uint point = 0;
		// With no data manager the point stays 0. A negative cut line is clamped to 0 before the
		// cast to uint, so it cannot wrap around to a very large point.
		if (NDataManager.sm_Instance != null)
			point = (uint)Mathf.Max(0, NDataManager.sm_Instance.FindDeathTempleLpPointForTier(tier));
		tierGroup = NDataManager.FindDeathTempleTierGroupByLP(point);
	}

	public void UpdateGui()
	{
		int ruby = 0;
		int trophy = 0;
		int dia = 0;
		int itemCount = 0;
		// When the data is null this stays -1, so the row falls through to the tier branch with
		// Tier.None and every reward widget hidden.
		int rewardType = -1;
		uint rankMin = 0;
		uint rankMax = 0;

		NItemData item = null;

		if (m_RewardData != null)
		{
			rewardType = m_RewardData.m_RewardType;
			rankMin = m_RewardData.m_RankMin;
			rankMax = m_RewardData.m_RankMax;

			NRewardData reward = m_RewardData.m_RewardData;
			if (reward != null)
			{
				// Find returns only the first entry of each repository, so a second ruby entry in
				// the same reward is not added in.
				var rubyReward = reward.m_Rewards.Find(s => s.Reposit == NRewardReposit.RubyInven);
				if (rubyReward != null)
					ruby = rubyReward.GetCount();

				var trophyReward = reward.m_Rewards.Find(s => s.Reposit == NRewardReposit.TrophyInven);
				if (trophyReward != null)
					trophy = trophyReward.GetCount();

				var diaReward = reward.m_Rewards.Find(s => s.Reposit == NRewardReposit.DiamondInven);
				if (diaReward != null)
					dia = diaReward.GetCount();

				// The representative item wins over the item reward; its count is then not shown.
				if (reward.m_RepresentativeItemIndex > 0 && NDataManager.sm_Instance != null)
				{
					item = NDataManager.sm_Instance.FindItemData(reward.m_RepresentativeItemIndex);
				}
				else
				{
					var itemReward = reward.m_Rewards.Find(s => s.Reposit == NRewardReposit.ItemInven);
					if (itemReward != null)
					{
						NItemData[] items = itemReward.GetItems();
						if (items != null && items.Length > 0)
							item = items[0];
						itemCount = itemReward.GetCount();
					}
				}
			}
		}

		if (m_RewardRubyObj != null)
			m_RewardRubyObj.SetActive(ruby > 0);
		if (m_RewardRuby != null)
			m_RewardRuby.text = NUtil.GetMoneyString(ruby.ToString());

		if (m_RewardTrophyObj != null)
			m_RewardTrophyObj.SetActive(trophy > 0);
		if (m_RewardTrophy != null)
			m_RewardTrophy.text = NUtil.GetMoneyString(trophy.ToString());

		if (m_RewardDiamond != null)
		{
			m_RewardDiamond.gameObject.SetActive(dia > 0);
			// The text is written even while the label is hidden, so it shows 0 diamonds if it is
			// turned on elsewhere.
			m_RewardDiamond.text = string.Format(NUtil.Localize("FormatChallengeRewardDia"), dia);
		}

		if (m_RewardItem != null)
		{
			m_RewardItem.gameObject.SetActive(item != null);
			if (item != null)
				m_RewardItem.text = string.Format(NUtil.Localize("FormatChallengeRewardItem"), item.GetItemNameNS(), itemCount);
		}

		if (m_RewardGrid != null)
			m_RewardGrid.Reposition();

		// Examples: min 4 and max 10 show "4 ~ 10"; min 0 and max 3 show "3"; min 5 and max 5 show
		// "5".
		if (rewardType == 1)
		{
			if (m_GroupEmblem != null)
				m_GroupEmblem.gameObject.SetActive(false);
			if (m_TireNum != null)
				m_TireNum.gameObject.SetActive(false);

			if (m_RankNum != null)
			{
				m_RankNum.gameObject.SetActive(true);
				// A range needs a nonzero minimum below the maximum; otherwise the single rank.
				if (rankMax > rankMin && rankMin > 0)
					m_RankNum.text = string.Format("{0} ~ {1}", rankMin, rankMax);
				else
					m_RankNum.text = rankMax.ToString();
			}

			if (m_Desc != null)
			{
				// This tests only min < max. So min 0 and max 3 get the range wording, while the
				// number label above shows just 3.
				if (rankMin < rankMax)
					m_Desc.text = string.Format(NUtil.Localize("Format_RankingsRange"), rankMin, rankMax);
				else
					m_Desc.text = string.Format(NUtil.Localize("Format_Rankings"), rankMin);
			}
			return;
		}

		// Every type other than 1 takes this path, including the -1 of a null row.
		if (m_RankNum != null)
			m_RankNum.gameObject.SetActive(false);

		TierGroup tierGroup;
		Tier tier;
		GetRewardTier(m_RewardData, out tierGroup, out tier);

		string groupSpriteName = string.Empty;
		string tierSpriteName = string.Empty;
		NPvpInfo.GetTierNames(tierGroup, tier, out groupSpriteName, out tierSpriteName);

		if (m_GroupEmblem != null)
		{
			m_GroupEmblem.gameObject.SetActive(true);
			m_GroupEmblem.spriteName = groupSpriteName;
		}

		if (m_TireNum != null)
		{
			// Champion has no tier number.
			int tierNum = NPvpInfo.ConvertTierNum(tier);
			m_TireNum.gameObject.SetActive(tierGroup != TierGroup.Champion && tierNum != 0);
			// The number is written even when its label is hidden, for example the value for
			// Tier.None.
			m_TireNum.text = tierNum.ToString();
		}

		if (m_Desc != null)
		{
			// The key is built from the enum name, so TierGroup.Champion looks up
			// "TierGroup_Champion".
			string groupName = NUtil.Localize(string.Format("TierGroup_{0}", tierGroup));
			string txt = groupName;
			// Only the first reaching of a tier (type 3) gets the first-reward wording.
			if (rewardType == 3)
			{
				string tagFormat = NUtil.Localize("FormatTagPvpTierFirstReward");
				// When the format string is empty or missing, the plain group name is kept.
				if (!string.IsNullOrEmpty(tagFormat))
					txt = string.Format(tagFormat, groupName);
			}
			m_Desc.text = txt;
		}
	}
}
