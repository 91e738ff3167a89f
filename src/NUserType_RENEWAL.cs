/// <summary>
/// Account rank compared with NUserInstance.m_UserType; from Master up, content that is not yet
/// shown to players (hidden cards, locked worlds) is visible.
/// </summary>
public enum NUserType_RENEWAL
{
	Master = 5,
}
