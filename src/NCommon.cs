/// <summary>
/// Values shared by the battle and deck screens.
/// </summary>
public static class NCommon
{
	/// <summary>
	/// Active skill slots per card (NCardData.m_ActiveSkillDatas); the ultimate takes the slot at
	/// this index.
	/// </summary>
	public const int MaxActiveSkillCount = 5;
}
