/*
 * Links a PvP reward entry to a rank range and a point range, with mail and reward type codes.
 */
using UnityEngine;

public class NRewardPvpData
{
	public int m_Index;
	public int m_MailType;
	public int m_RewardType;
	public uint m_RankMin = 0;
	public uint m_RankMax = 0;
	public uint m_PointMin = 0;
	public uint m_PointMax = 0;

	public NRewardData m_RewardData = null;
}
