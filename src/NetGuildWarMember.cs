using System;
using ProtoBuf;

/// <summary>
/// A guild member in the guild war member ranking.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildWarMember")]
public class NetGuildWarMember
{
}
