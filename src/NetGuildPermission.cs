/*
 * Eight independent boolean flags at tags 1 to 8. False is the default and is omitted, so both a
 * new instance and an empty message grant nothing.
 */
using System;
using ProtoBuf;

/// <summary>
/// What the guild master lets sub-masters do.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildPermission")]
public class NetGuildPermission
{
	/// <summary>
	/// join and joincondition are separate tags, so one can be granted without the other.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"join", DataFormat = DataFormat.Default)]
	public bool join = default(bool);

	[ProtoMember(2, IsRequired = false, Name = @"joincondition", DataFormat = DataFormat.Default)]
	public bool joincondition = default(bool);

	[ProtoMember(3, IsRequired = false, Name = @"notice", DataFormat = DataFormat.Default)]
	public bool notice = default(bool);

	[ProtoMember(4, IsRequired = false, Name = @"deportation", DataFormat = DataFormat.Default)]
	public bool deportation = default(bool);

	[ProtoMember(5, IsRequired = false, Name = @"laboratory", DataFormat = DataFormat.Default)]
	public bool laboratory = default(bool);

	[ProtoMember(6, IsRequired = false, Name = @"sendtroop", DataFormat = DataFormat.Default)]
	public bool sendtroop = default(bool);

	[ProtoMember(7, IsRequired = false, Name = @"dungeon", DataFormat = DataFormat.Default)]
	public bool dungeon = default(bool);

	/// <summary>
	/// gold is the last tag. Another permission would take tag 9.
	/// </summary>
	[ProtoMember(8, IsRequired = false, Name = @"gold", DataFormat = DataFormat.Default)]
	public bool gold = default(bool);
}
