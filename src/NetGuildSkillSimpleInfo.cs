using System;
using ProtoBuf;

/// <summary>
/// A guild skill of a rival guild, carried with its troop into battle.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildSkillSimpleInfo")]
public class NetGuildSkillSimpleInfo
{
}
