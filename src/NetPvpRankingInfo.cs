/*
 * Holds one row of a PvP ranking: the player's rank, identity, guild, experience, league points
 * and master card. rank and user_seq are fixed 8-byte fields. The uint counters are varints whose
 * size grows with the value: 100 takes 1 byte, 300 takes 2.
 */
using System;
using ProtoBuf;

/// <summary>
/// A player on a PvP ranking. last_time is when the player last played.
/// </summary>
[Serializable, ProtoContract(Name = @"NetPvpRankingInfo")]
public class NetPvpRankingInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"rank", DataFormat = DataFormat.FixedSize)]
	public ulong rank = default(ulong);

	[ProtoMember(2, IsRequired = false, Name = @"user_seq", DataFormat = DataFormat.FixedSize)]
	public ulong user_seq = default(ulong);

	[ProtoMember(3, IsRequired = false, Name = @"nick_name", DataFormat = DataFormat.Default)]
	public string nick_name = default(string);

	[ProtoMember(4, IsRequired = false, Name = @"guild_name", DataFormat = DataFormat.Default)]
	public string guild_name = default(string);

	[ProtoMember(5, IsRequired = false, Name = @"user_exp", DataFormat = DataFormat.TwosComplement)]
	public uint user_exp = default(uint);

	[ProtoMember(6, IsRequired = false, Name = @"lp_point", DataFormat = DataFormat.TwosComplement)]
	public uint lp_point = default(uint);

	[ProtoMember(7, IsRequired = false, Name = @"master_card_index", DataFormat = DataFormat.TwosComplement)]
	public uint master_card_index = default(uint);

	/// <summary>
	/// A double with the Default format goes on the wire as a fixed 64-bit value.
	/// </summary>
	[ProtoMember(8, IsRequired = false, Name = @"last_time", DataFormat = DataFormat.Default)]
	public double last_time = default(double);
}
