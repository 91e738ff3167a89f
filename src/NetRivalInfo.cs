/*
 * Carries one candidate PvP opponent: id, nickname, guild, master card and two point values.
 * user_seq is fixed at 8 bytes; the names are length-prefixed strings that are left out when null.
 */
using System;
using ProtoBuf;

/// <summary>
/// A player offered as a PvP opponent.
/// </summary>
[Serializable, ProtoContract(Name = @"NetRivalInfo")]
public class NetRivalInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"user_seq", DataFormat = DataFormat.FixedSize)]
	public ulong user_seq = default(ulong);

	[ProtoMember(2, IsRequired = false, Name = @"nick_name", DataFormat = DataFormat.Default)]
	public string nick_name = default(string);

	[ProtoMember(3, IsRequired = false, Name = @"guild_name", DataFormat = DataFormat.Default)]
	public string guild_name = default(string);

	[ProtoMember(4, IsRequired = false, Name = @"marstercard_index", DataFormat = DataFormat.TwosComplement)]
	public uint marstercard_index = default(uint);

	[ProtoMember(5, IsRequired = false, Name = @"battle_point", DataFormat = DataFormat.TwosComplement)]
	public uint battle_point = default(uint);

	/// <summary>
	/// mmr_point and battle_point are separate uint varints; this message keeps no relation between
	/// them.
	/// </summary>
	[ProtoMember(6, IsRequired = false, Name = @"mmr_point", DataFormat = DataFormat.TwosComplement)]
	public uint mmr_point = default(uint);
}
