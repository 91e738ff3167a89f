/*
 * Carries a subset of NetGuildInfo's profile and ranking fields for one requested guild, numbered
 * 1 to 8 on its own. Matching values use the same encodings as NetGuildInfo, so copying between
 * them is a plain field assignment. The tags differ, though, so one message cannot be parsed as
 * the other.
 */
using System;
using ProtoBuf;

/// <summary>
/// A guild the player asked to join.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildJoinReqInfo")]
public class NetGuildJoinReqInfo
{
	/// <summary>
	/// This is FixedSize, like NetGuildInfo.guild_seq, so it always takes eight bytes.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"guild_seq", DataFormat = DataFormat.FixedSize)]
	public ulong guild_seq = default(ulong);

	[ProtoMember(2, IsRequired = false, Name = @"guild_name", DataFormat = DataFormat.Default)]
	public string guild_name = default(string);

	[ProtoMember(3, IsRequired = false, Name = @"guild_master_nickname", DataFormat = DataFormat.Default)]
	public string guild_master_nickname = default(string);

	[ProtoMember(4, IsRequired = false, Name = @"guild_intro", DataFormat = DataFormat.Default)]
	public string guild_intro = default(string);

	[ProtoMember(5, IsRequired = false, Name = @"guild_mark_layer1", DataFormat = DataFormat.TwosComplement)]
	public byte guild_mark_layer1 = default(byte);

	[ProtoMember(6, IsRequired = false, Name = @"guild_mark_layer2", DataFormat = DataFormat.TwosComplement)]
	public byte guild_mark_layer2 = default(byte);

	/// <summary>
	/// The rank is tag 7 here but tag 17 in NetGuildInfo, so the value is the same but its wire
	/// position differs.
	/// </summary>
	[ProtoMember(7, IsRequired = false, Name = @"rank", DataFormat = DataFormat.FixedSize)]
	public ulong rank = default(ulong);

	[ProtoMember(8, IsRequired = false, Name = @"lastWeekRank", DataFormat = DataFormat.FixedSize)]
	public ulong lastWeekRank = default(ulong);
}
