using System;
using ProtoBuf;

/// <summary>
/// The day an attendance reward was taken: which attendance, which day and when.
/// </summary>
[Serializable, ProtoContract(Name = @"NetAttendenceCheckInfo")]
public class NetAttendenceCheckInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"AttendenceIndex", DataFormat = DataFormat.TwosComplement)]
	public uint AttendenceIndex = default(uint);

	[ProtoMember(2, IsRequired = false, Name = @"Day", DataFormat = DataFormat.TwosComplement)]
	public byte Day = default(byte);

	[ProtoMember(3, IsRequired = false, Name = @"reg_dt", DataFormat = DataFormat.WellKnown)]
	public DateTime reg_dt = default(DateTime);
}
