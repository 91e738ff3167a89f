/*
 * Describes one row of the guild war member ranking: rank, nickname, level, master card, grade and
 * war points. The rank is a FixedSize ulong and the rest are varints or strings. The grade is a
 * raw byte, so code comparing it to NetGuildMemberInfo's NGuildGrade needs a cast.
 */
using System;
using ProtoBuf;

/// <summary>
/// A guild member's guild war contribution and rank.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildWarRankInfo")]
public class NetGuildWarRankInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"rank", DataFormat = DataFormat.FixedSize)]
	public ulong rank = default(ulong);

	[ProtoMember(2, IsRequired = false, Name = @"nick_name", DataFormat = DataFormat.Default)]
	public string nick_name = default(string);

	[ProtoMember(3, IsRequired = false, Name = @"user_level", DataFormat = DataFormat.TwosComplement)]
	public uint user_level = default(uint);

	[ProtoMember(4, IsRequired = false, Name = @"master_card_index", DataFormat = DataFormat.TwosComplement)]
	public uint master_card_index = default(uint);

	/// <summary>
	/// The byte holds whatever integer the server sends. Nothing here checks it against NGuildGrade
	/// values.
	/// </summary>
	[ProtoMember(5, IsRequired = false, Name = @"grade", DataFormat = DataFormat.TwosComplement)]
	public byte grade = default(byte);

	[ProtoMember(6, IsRequired = false, Name = @"guild_war_point", DataFormat = DataFormat.TwosComplement)]
	public uint guild_war_point = default(uint);
}
