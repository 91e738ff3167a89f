using System;
using ProtoBuf;

/// <summary>
/// A timed account buff and the time it ends.
/// </summary>
[Serializable, ProtoContract(Name = @"NetBuffInfo")]
public class NetBuffInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"buff_index", DataFormat = DataFormat.TwosComplement)]
	public uint buff_index = default(uint);

	[ProtoMember(2, IsRequired = false, Name = @"end_date", DataFormat = DataFormat.WellKnown)]
	public DateTime end_date = default(DateTime);
}
