using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One death temple ranking list (m_RankingsType): asked from the server the first time it is
/// shown, then one row per ranked player, numbered from 1.
/// </summary>
public class NSurvivalRankerListGui : NAddScrollViewItem
{
	public RankingsType	m_RankingsType = RankingsType.High;

	public void SurvivalInfoSet()
	{
		if (NSurvivalInven.sm_Instance == null)
			return;

		List<NetDeathTempleRankingInfo> rankList = null;
		if (NSurvivalInven.sm_Instance.m_RankingDic.TryGetValue(m_RankingsType, out rankList) == false)
		{
			// The reply stores the list and shows the screen again.
			if (NSession.sm_Session != null)
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_SurvivalRank(m_RankingsType));
			return;
		}

		UnActiveChild();

		if (rankList != null)
		{
			for (int i = 0; i < rankList.Count; ++i)
			{
				GameObject obj = AddItemSelf();
				if (obj == null)
					continue;

				UILabel rankLabel = obj.GetComponentInChildren<UILabel>();
				if (rankLabel != null)
					rankLabel.text = (i + 1).ToString();
			}
		}

		ResetPosition();
	}
}
