using System;
using ProtoBuf;

/// <summary>
/// The player's progress in one attendance table.
/// </summary>
[Serializable, ProtoContract(Name = @"NetAttendenceInfo")]
public class NetAttendenceInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"AttendenceIndex", DataFormat = DataFormat.TwosComplement)]
	public uint AttendenceIndex = default(uint);

	/// <summary>
	/// The day reached, counted from 1.
	/// </summary>
	[ProtoMember(2, IsRequired = false, Name = @"Day", DataFormat = DataFormat.TwosComplement)]
	public byte Day = default(byte);

	/// <summary>
	/// The day whose reward is taken next.
	/// </summary>
	[ProtoMember(3, IsRequired = false, Name = @"Attendence", DataFormat = DataFormat.TwosComplement)]
	public byte Attendence = default(byte);

	[ProtoMember(4, IsRequired = false, Name = @"TodayRewarded", DataFormat = DataFormat.Default)]
	public bool TodayRewarded = default(bool);

	/// <summary>
	/// How many rewards of the table have been taken.
	/// </summary>
	[ProtoMember(5, IsRequired = false, Name = @"GetRewardedCnt", DataFormat = DataFormat.TwosComplement)]
	public byte GetRewardedCnt = default(byte);
}
