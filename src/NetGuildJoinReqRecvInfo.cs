using System;
using ProtoBuf;

/// <summary>
/// A player who asked to join the guild.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildJoinReqRecvInfo")]
public class NetGuildJoinReqRecvInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"user_seq", DataFormat = DataFormat.FixedSize)]
	public ulong user_seq = default(ulong);
}
