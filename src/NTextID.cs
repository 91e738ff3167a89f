/// <summary>
/// String table keys passed to NUtil.Localize.
/// </summary>
public static class NTextID
{
	public const string Time_Value_Day = "Time_Value_Day";
	public const string Time_Value_Hour = "Time_Value_Hour";
	public const string Time_Value_D2_Minute = "Time_Value_D2_Minute";
	public const string Time_Value_D2_Second = "Time_Value_D2_Second";
}
