using System;
using System.Globalization;

/// <summary>
/// Text conversions for stored settings, table cells and labels. Parsing never throws except
/// ParseEnum: unreadable text gives the type's zero value.
/// </summary>
public static class NEncoder
{
	public static string Int32ToStr(int value)
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}

	public static string LongToStr(long value)
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}

	public static string FloatToStr(float value)
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}

	// "True"/"False" as written by bool.ToString, in any case; "1" and "0" are read too.
	public static bool StrToBool(string str)
	{
		if (string.IsNullOrEmpty(str))
			return false;

		str = str.Trim();
		bool result;
		if (bool.TryParse(str, out result))
			return result;

		return str == "1";
	}

	public static byte StrToByte(string str)
	{
		byte result;
		if (string.IsNullOrEmpty(str) || !byte.TryParse(str.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
			return 0;
		return result;
	}

	public static int StrToInt32(string str)
	{
		int result;
		if (string.IsNullOrEmpty(str) || !int.TryParse(str.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
			return 0;
		return result;
	}

	public static long StrToLong(string str)
	{
		long result;
		if (string.IsNullOrEmpty(str) || !long.TryParse(str.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
			return 0;
		return result;
	}

	public static ulong StrToULong(string str)
	{
		ulong result;
		if (string.IsNullOrEmpty(str) || !ulong.TryParse(str.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
			return 0;
		return result;
	}

	public static float StrToSingle(string str)
	{
		float result;
		if (string.IsNullOrEmpty(str) || !float.TryParse(str.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
			return 0.0f;
		return result;
	}

	/// <summary>
	/// Case-sensitive, like the enum names in the tables. Throws on text that names no member, so
	/// the caller can fall back to its own default.
	/// </summary>
	public static T ParseEnum<T>(string str) where T : struct
	{
		return (T)Enum.Parse(typeof(T), str.Trim());
	}

	/// <summary>
	/// Remaining time as "HH:MM:SS" with total hours, e.g. 1 day 2 hours 5 seconds gives
	/// "26:00:05". A negative span shows "00:00:00".
	/// </summary>
	public static string TimeToString(TimeSpan span)
	{
		if (span.Ticks < 0)
			span = TimeSpan.Zero;

		return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds);
	}
}
