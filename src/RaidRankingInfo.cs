/*
 * Holds one entry of a raid boss damage ranking as a protobuf message, matched by tag numbers 1 to
 * 7, not by field names.
 */
using System;
using ProtoBuf;

/// <summary>
/// A player on a raid boss's damage ranking.
/// </summary>
[Serializable, ProtoContract(Name = @"RaidRankingInfo")]
public class RaidRankingInfo
{
	/// <summary>
	/// FixedSize writes the ulong as 8 bytes whatever its value, so a rank of 1 takes as many bytes
	/// as a huge one.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"rank", DataFormat = DataFormat.FixedSize)]
	public ulong rank = default(ulong);

	[ProtoMember(2, IsRequired = false, Name = @"user_seq", DataFormat = DataFormat.FixedSize)]
	public ulong user_seq = default(ulong);

	[ProtoMember(3, IsRequired = false, Name = @"nick_name", DataFormat = DataFormat.Default)]
	public string nick_name = default(string);

	[ProtoMember(4, IsRequired = false, Name = @"guild_name", DataFormat = DataFormat.Default)]
	public string guild_name = default(string);

	/// <summary>
	/// TwosComplement writes the uint as a varint: an exp of 300 takes two bytes.
	/// </summary>
	[ProtoMember(5, IsRequired = false, Name = @"user_exp", DataFormat = DataFormat.TwosComplement)]
	public uint user_exp = default(uint);

	[ProtoMember(6, IsRequired = false, Name = @"master_card_index", DataFormat = DataFormat.TwosComplement)]
	public uint master_card_index = default(uint);

	[ProtoMember(7, IsRequired = false, Name = @"damage", DataFormat = DataFormat.FixedSize)]
	public ulong damage = default(ulong);
}
