using System;
using ProtoBuf;

/// <summary>
/// The end of a guild war.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildWarResult")]
public class NetGuildWarResult
{
	[ProtoMember(1, IsRequired = false, Name = @"guildWarInfo", DataFormat = DataFormat.Default)]
	public NetGuildWarInfo guildWarInfo = default(NetGuildWarInfo);
}
