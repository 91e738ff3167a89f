using System.Collections.Generic;
using WebPacket;

/// <summary>
/// Result of the finished stage run as the result screens show it. Clear() resets the values of
/// one run; the last-point values (raid, pvp, invade, honor) are running totals and are kept.
/// </summary>
public class NResultGameData
{
	public bool Success = false;

	// 서버가 보내준 게임 결과 (보상 목록)
	public NetGameResultInfo baseInfo = null;

	public uint m_LastUserExp = 0;
	public bool m_IsFistClear = false;
	public bool m_IsBonusExcess = false;
	public int m_ClearWaveCount = 0;

	// PvP
	public uint PvpLastPoint = 0;
	public int PvpLastGetPoint = 0;
	public bool IsFistTierGroupJoin = false;
	public uint LastTrophy = 0;
	public uint LastBonusTrophy = 0;
	public uint HonorLastPoint = 0;

	// Invade
	public int InvadeLastPoint = 0;
	public int InvadeClearStep = 0;
	public int Guild_Invade_Damage = 0;

	// Raid
	public int Raid_LastPoint = 0;
	public int Raid_CurPoint = 0;
	public ulong Raid_BossHp = 0;
	public int Raid_Damage = 0;

	/// <summary>
	/// The rewards of baseInfo as an array, null while there is no result.
	/// </summary>
	public NetRewardData[] result_reward_datas
	{
		get
		{
			if (baseInfo == null || baseInfo.reward_data_list == null)
				return null;

			return baseInfo.reward_data_list.ToArray();
		}
	}

	public void Clear()
	{
		Success = false;
		baseInfo = null;

		m_LastUserExp = 0;
		m_IsFistClear = false;
		m_IsBonusExcess = false;
		m_ClearWaveCount = 0;

		PvpLastGetPoint = 0;
		IsFistTierGroupJoin = false;
		LastTrophy = 0;
		LastBonusTrophy = 0;

		InvadeClearStep = 0;
		Guild_Invade_Damage = 0;

		Raid_CurPoint = 0;
		Raid_BossHp = 0;
		Raid_Damage = 0;
	}

	/// <summary>
	/// Sums the gold rewards of the result: gold dropped by enemies goes to dropGold, every other
	/// gold reward (clear, first clear, bonus) to clearGold.
	/// </summary>
	public void GetResultGold(out int clearGold, out int dropGold)
	{
		clearGold = 0;
		dropGold = 0;

		if (baseInfo == null || baseInfo.reward_data_list == null)
			return;

		foreach (NetRewardData rewardData in baseInfo.reward_data_list)
		{
			if (rewardData == null || rewardData.RewardReposit != NRewardReposit.GoldInven)
				continue;

			if ((rewardData.RewardWay & NRewardWay.Drop) != 0)
				dropGold += (int)rewardData.RewardCount;
			else
				clearGold += (int)rewardData.RewardCount;
		}
	}
}
