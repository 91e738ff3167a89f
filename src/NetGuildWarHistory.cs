using System;
using ProtoBuf;

/// <summary>
/// One attack on a castle gate in the guild war log.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildWarHistory")]
public class NetGuildWarHistory
{
	[ProtoMember(1, IsRequired = false, Name = @"nick_name", DataFormat = DataFormat.Default)]
	public string nick_name = default(string);

	[ProtoMember(2, IsRequired = false, Name = @"damage", DataFormat = DataFormat.FixedSize)]
	public ulong damage = default(ulong);

	[ProtoMember(3, IsRequired = false, Name = @"reg_dt", DataFormat = DataFormat.WellKnown)]
	public DateTime reg_dt = default(DateTime);
}
