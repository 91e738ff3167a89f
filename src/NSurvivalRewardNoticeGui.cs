/*
 * Fills the season reward notice from one NRewardDeathTempleData. The ruby and trophy amounts are
 * the min of the first reward entry for each repository. Reward type 1 is a rank reward, which
 * shows the rank. Every other type shows the tier emblem and tier number, and the tier comes from
 * NSurvivalRewardObjectGui.GetRewardTier. The message uses a localized format with or without a
 * trophy part.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Notice of the claimed survival season reward: the rank or tier it was given for and what it
/// grants.
/// </summary>
public class NSurvivalRewardNoticeGui : NGuiBase
{
	public UISprite m_GroupEmblem;
	public UILabel m_TireNum;
	public UILabel m_RankNum;
	public UILabel m_Message;

	protected override void Start()
	{
		base.Start();
	}

	public void UpdateGui(NRewardDeathTempleData data)
	{
		if (data == null || data.m_RewardData == null)
			return;

		List<NRewardData.RewardInfo> infos = data.m_RewardData.GetRewardAll();

		// Stays 0 when the reward has no ruby entry; the same goes for trophy below.
		int ruby = 0;
		NRewardData.RewardInfo rubyInfo = infos.Find(s => s.reposit == NRewardReposit.RubyInven);
		if (rubyInfo != null)
			ruby = rubyInfo.min;

		int trophy = 0;
		NRewardData.RewardInfo trophyInfo = infos.Find(s => s.reposit == NRewardReposit.TrophyInven);
		if (trophyInfo != null)
			trophy = trophyInfo.min;

		// A rank reward hides the emblem and the tier number and shows the rank label. Every other
		// type does the opposite.
		bool rankReward = data.m_RewardType == 1;

		TierGroup tierGroup;
		Tier tier;
		NSurvivalRewardObjectGui.GetRewardTier(data, out tierGroup, out tier);
		int tierNum = NPvpInfo.ConvertTierNum(tier);

		string groupEmblem = string.Empty;
		string tierEmblem = string.Empty;
		NPvpInfo.GetTierNames(tierGroup, tier, out groupEmblem, out tierEmblem);

		if (m_GroupEmblem != null)
		{
			m_GroupEmblem.gameObject.SetActive(!rankReward);
			m_GroupEmblem.spriteName = groupEmblem;
		}

		if (m_TireNum != null)
		{
			// For a tier reward, the number is hidden for Champion and for tiers whose number
			// converts to 0.
			m_TireNum.gameObject.SetActive(!rankReward && tierGroup != TierGroup.Champion && tierNum != 0);
			m_TireNum.text = tierNum.ToString();
		}

		string message = string.Empty;
		if (rankReward)
		{
			// A single rank shows as "5", a range as "1~10".
			string rankString = data.m_RankMax <= data.m_RankMin ?
				data.m_RankMin.ToString() : string.Format("{0}~{1}", data.m_RankMin, data.m_RankMax);

			if (m_RankNum != null)
			{
				m_RankNum.gameObject.SetActive(true);
				m_RankNum.text = rankString;
			}

			// With no trophy, the format takes rank, ruby name and ruby count. The "02" format
			// adds the trophy name and count as arguments 3 and 4.
			if (trophy <= 0)
				message = string.Format(NUtil.Localize("Format_RankRewardNotice"), rankString, NUtil.Localize("Item_NS_Ruby"), ruby);
			else
				message = string.Format(NUtil.Localize("Format_RankRewardNotice02"), rankString, NUtil.Localize("Item_NS_Ruby"), ruby, NUtil.Localize("Item_NS_Trophy"), trophy);
		}
		else
		{
			if (m_RankNum != null)
				m_RankNum.gameObject.SetActive(false);

			// The key is built from the enum name, so every TierGroup value needs a
			// TierGroup_<name> entry in the string table.
			string tierName = NUtil.Localize(string.Format("TierGroup_{0}", tierGroup));
			// A non-Champion group with tier number 2 reads as the localized group name followed
			// by "2"; Champion is the name alone.
			string tierString = tierGroup == TierGroup.Champion ? tierName : string.Format("{0} {1}", tierName, tierNum);

			// Type 3 is the reward for first reaching the tier.
			string format = data.m_RewardType == 3 ? "Format_FirstGradeRewardNotice" : "Format_GradeRewardNotice";
			// The trophy variant's key is the chosen format key with "02" appended, so both keys
			// must exist for types 3 and others.
			if (trophy <= 0)
				message = string.Format(NUtil.Localize(format), tierString, NUtil.Localize("Item_NS_Ruby"), ruby);
			else
				message = string.Format(NUtil.Localize(format + "02"), tierString, NUtil.Localize("Item_NS_Ruby"), ruby, NUtil.Localize("Item_NS_Trophy"), trophy);
		}

		if (m_Message != null)
			m_Message.text = message;
	}
}
