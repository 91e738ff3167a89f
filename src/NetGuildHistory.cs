using System;
using ProtoBuf;

/// <summary>
/// One line of the guild log. History_Data holds the values of the line, separated by commas.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildHistory")]
public class NetGuildHistory
{
	[ProtoMember(1, IsRequired = false, Name = @"Sub_Cd", DataFormat = DataFormat.TwosComplement)]
	public NGuildHistory Sub_Cd = default(NGuildHistory);

	[ProtoMember(2, IsRequired = false, Name = @"History_Data", DataFormat = DataFormat.Default)]
	public string History_Data = default(string);

	[ProtoMember(3, IsRequired = false, Name = @"reg_time", DataFormat = DataFormat.WellKnown)]
	public DateTime reg_time = default(DateTime);
}
