using System;
using System.Collections.Generic;
using UnityEngine;
using WebPacket;

/// <summary>
/// The death temple (survival) mode: the user's standing, the rewards of the last run and the
/// ranking lists.
/// </summary>
public class NSurvivalInven : MonoBehaviour
{
	public static NSurvivalInven sm_Instance = null;

	[HideInInspector]
	public NDeathTempleInfo m_DeathTempleInfo = new NDeathTempleInfo();

	// 마지막 게임 보상
	[HideInInspector]
	public List<NetRewardData> m_RewardList = new List<NetRewardData>();

	[HideInInspector]
	public Dictionary<RankingsType, List<NetDeathTempleRankingInfo>> m_RankingDic = new Dictionary<RankingsType, List<NetDeathTempleRankingInfo>>();

	private void Awake()
	{
		sm_Instance = this;
	}

	private void OnDestroy()
	{
		sm_Instance = null;
	}

	/// <summary>
	/// Points of the run being played: one per enemy killed.
	/// </summary>
	public static int GetTotalSurvivalPoint()
	{
		if (NEnemyManager.sm_Instance == null)
			return 0;

		return NEnemyManager.sm_Instance.DeckTotalKill;
	}

	/// <summary>
	/// Asks for the standing (and a season reward waiting since the last visit); returns true when
	/// a request went out.
	/// </summary>
	public bool Request_SurvivalInfo()
	{
		if (NSession.sm_Session == null)
			return false;

		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_SurvivalInfo());
		return true;
	}

	public void OnProcess_SurvivalInfo(DeathTempleInfo.Response res)
	{
		if (res == null)
			return;

		m_DeathTempleInfo.m_SeasonInfo = res.seasonInfo;
		m_DeathTempleInfo.m_myRank = res.my_rank;
		m_DeathTempleInfo.m_tierRank = res.my_tier_rank;
		m_DeathTempleInfo.SurvivalPoint = res.point;
		m_DeathTempleInfo.m_lastWave = res.last_wave;
		m_DeathTempleInfo.m_playTime = res.play_time;
		m_DeathTempleInfo.m_Skull = res.skull;
		m_DeathTempleInfo.m_SkullLastUpdateTime = res.skull_last_update_time;
		m_DeathTempleInfo.m_seasonReward = res.last_season_reward_id;
		m_DeathTempleInfo.m_seasonRewardID = res.last_season_reward_data_id;
	}

	/// <summary>
	/// The list of that ranking is replaced; null leaves it empty.
	/// </summary>
	public void OnRecv_PvpRankingLists(RankingsType type, NetDeathTempleRankingInfo[] rankList)
	{
		List<NetDeathTempleRankingInfo> list = new List<NetDeathTempleRankingInfo>();
		if (rankList != null)
		{
			foreach (NetDeathTempleRankingInfo info in rankList)
			{
				if (info != null)
					list.Add(info);
			}
		}
		m_RankingDic[type] = list;
	}
}
