using System;
using WebPacket;

/// <summary>
/// The user's death temple (survival) standing: points, best wave, ranks, the skull stamina and
/// the season reward waiting to be taken.
/// </summary>
public class NDeathTempleInfo
{
	public NetDeathTempleSeasonInfo m_SeasonInfo;

	public uint SurvivalPoint { get; set; }

	public uint m_playTime;
	public uint m_lastWave;
	public ulong m_myRank;
	public ulong m_tierRank;

	public uint m_Skull;
	public DateTime m_SkullLastUpdateTime;

	// 지난 시즌 보상 (0: 없음)
	public uint m_seasonReward;
	public uint m_seasonRewardID;
}
