/*
 * Describes one hall of fame row as a protobuf-net message, keyed by season_number and rank. The
 * user and rank values are FixedSize ulongs, and the level, lp and card values are uint varints.
 * Strings are null when not sent.
 */
using System;
using ProtoBuf;

/// <summary>
/// A player in the hall of fame of a past PvP season.
/// </summary>
[Serializable, ProtoContract(Name = @"NetHallOfFameInfo")]
public class NetHallOfFameInfo
{
	/// <summary>
	/// Season numbers are uints, so zero is the default and is omitted on the wire.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"season_number", DataFormat = DataFormat.TwosComplement)]
	public uint season_number = default(uint);

	[ProtoMember(2, IsRequired = false, Name = @"rank", DataFormat = DataFormat.FixedSize)]
	public ulong rank = default(ulong);

	/// <summary>
	/// The user sequence is encoded like NetGuildMemberInfo.user_seq.
	/// </summary>
	[ProtoMember(3, IsRequired = false, Name = @"user_seq", DataFormat = DataFormat.FixedSize)]
	public ulong user_seq = default(ulong);

	[ProtoMember(4, IsRequired = false, Name = @"nick_name", DataFormat = DataFormat.Default)]
	public string nick_name = default(string);

	[ProtoMember(5, IsRequired = false, Name = @"guild_name", DataFormat = DataFormat.Default)]
	public string guild_name = default(string);

	[ProtoMember(6, IsRequired = false, Name = @"user_exp", DataFormat = DataFormat.TwosComplement)]
	public uint user_exp = default(uint);

	/// <summary>
	/// Lp points are a uint, so they cannot hold negative values.
	/// </summary>
	[ProtoMember(7, IsRequired = false, Name = @"lp_point", DataFormat = DataFormat.TwosComplement)]
	public uint lp_point = default(uint);

	[ProtoMember(8, IsRequired = false, Name = @"master_card_index", DataFormat = DataFormat.TwosComplement)]
	public uint master_card_index = default(uint);
}
