using System;
using System.Collections.Generic;

/// <summary>
/// One attendance (check-in) board of the attendance table: its kind, who may join, the reward
/// for each day and the bonus rewards.
/// </summary>
[Serializable]
public class NAttendanceData
{
	public enum NAttendanceType
	{
		Default = 0,			// 일반 출석
		Day7Event,				// 7일 이벤트 출석
		PackageDay7,			// 7일 패키지
		PackageDay7Event,		// 7일 이벤트 패키지
		DailyRuby,				// 매일 루비
		DailyGold,				// 매일 골드
		DailyExpGoldBuff,		// 매일 경험치/골드 버프
		DailyAdApBuff,			// 매일 공격력 버프
	}

	[Serializable]
	public class NAttendanceStepData
	{
		public ushort m_Day;
		public NRewardData m_RewardData;
	}

	[Serializable]
	public class NAttendanceBonusData
	{
		public ushort m_Day;
		public NRewardData m_RewardData;
	}

	public uint m_DataIndex;
	public byte m_Condition;				// 참여 조건
	public NAttendanceType m_AttendanceType;
	public byte m_CheckType;
	public string m_NameNs;

	// 일차별 보상 (1일차부터)
	public Dictionary<ushort, NAttendanceStepData> m_Step = new Dictionary<ushort, NAttendanceStepData>();
	public Dictionary<ushort, NAttendanceBonusData> m_Bonus = new Dictionary<ushort, NAttendanceBonusData>();
}
