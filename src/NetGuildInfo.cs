/*
 * Holds a guild's full record as a protobuf-net message with tags 1 to 28 in declaration order.
 * Profile text, emblem layers, membership and economy come first, then the join thresholds, the
 * ranking fields and the guild war record. The sequence, exp, gold and ranking values are
 * FixedSize ulongs, which always take eight bytes. The rest are varints. Every field is optional,
 * so zero, false and null values are omitted and arrive as the initializer defaults.
 */
using System;
using ProtoBuf;

/// <summary>
/// A guild as the server stores it: its profile, join conditions, rankings and guild war record.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildInfo")]
public class NetGuildInfo
{
	/// <summary>
	/// This uses the same 64-bit fixed encoding as guild_seq in NetGuildJoinReqInfo and
	/// enemy_guild_seq in NetGuildWarInfo, so the values compare directly.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"guild_seq", DataFormat = DataFormat.FixedSize)]
	public ulong guild_seq = default(ulong);

	/// <summary>
	/// Strings default to null, not empty. A null string is not written and reads back as null, so
	/// display code must allow for it.
	/// </summary>
	[ProtoMember(2, IsRequired = false, Name = @"guild_name", DataFormat = DataFormat.Default)]
	public string guild_name = default(string);

	[ProtoMember(3, IsRequired = false, Name = @"guild_master_nickname", DataFormat = DataFormat.Default)]
	public string guild_master_nickname = default(string);

	[ProtoMember(4, IsRequired = false, Name = @"guild_intro", DataFormat = DataFormat.Default)]
	public string guild_intro = default(string);

	[ProtoMember(5, IsRequired = false, Name = @"guild_notice", DataFormat = DataFormat.Default)]
	public string guild_notice = default(string);

	/// <summary>
	/// Each emblem layer is a byte from 0 to 255. It is sent as a varint, so values above 127 take
	/// two bytes.
	/// </summary>
	[ProtoMember(6, IsRequired = false, Name = @"guild_mark_layer1", DataFormat = DataFormat.TwosComplement)]
	public byte guild_mark_layer1 = default(byte);

	[ProtoMember(7, IsRequired = false, Name = @"guild_mark_layer2", DataFormat = DataFormat.TwosComplement)]
	public byte guild_mark_layer2 = default(byte);

	/// <summary>
	/// 1 lets players join without approval.
	/// </summary>
	[ProtoMember(8, IsRequired = false, Name = @"guild_autoreg", DataFormat = DataFormat.TwosComplement)]
	public byte guild_autoreg = default(byte);

	/// <summary>
	/// The member count fits in a byte, so it cannot exceed 255. In unchecked arithmetic, 255 + 1
	/// wraps to 0.
	/// </summary>
	[ProtoMember(9, IsRequired = false, Name = @"guild_membercnt", DataFormat = DataFormat.TwosComplement)]
	public byte guild_membercnt = default(byte);

	/// <summary>
	/// Exp and gold are fixed 64-bit fields, eight bytes each even when small.
	/// </summary>
	[ProtoMember(10, IsRequired = false, Name = @"guild_exp", DataFormat = DataFormat.FixedSize)]
	public ulong guild_exp = default(ulong);

	[ProtoMember(11, IsRequired = false, Name = @"guild_gold", DataFormat = DataFormat.FixedSize)]
	public ulong guild_gold = default(ulong);

	/// <summary>
	/// The ratio is a byte, so any value from 0 to 255 can be stored. The code here sets no upper
	/// bound.
	/// </summary>
	[ProtoMember(12, IsRequired = false, Name = @"guild_taxratio", DataFormat = DataFormat.TwosComplement)]
	public byte guild_taxratio = default(byte);

	/// <summary>
	/// The castle level is a ushort, 0 to 65535.
	/// </summary>
	[ProtoMember(13, IsRequired = false, Name = @"guild_castle_level", DataFormat = DataFormat.TwosComplement)]
	public ushort guild_castle_level = default(ushort);

	/// <summary>
	/// The two join thresholds are unsigned, so zero is the lowest value and also the one left off
	/// the wire.
	/// </summary>
	[ProtoMember(14, IsRequired = false, Name = @"condition_user_level", DataFormat = DataFormat.TwosComplement)]
	public uint condition_user_level = default(uint);

	[ProtoMember(15, IsRequired = false, Name = @"condition_user_battle_point", DataFormat = DataFormat.TwosComplement)]
	public uint condition_user_battle_point = default(uint);

	/// <summary>
	/// The troop-sending count is a byte, 0 to 255.
	/// </summary>
	[ProtoMember(16, IsRequired = false, Name = @"send_troops_count", DataFormat = DataFormat.TwosComplement)]
	public byte send_troops_count = default(byte);

	/// <summary>
	/// The rank, rank_point and lastWeekRank fields are all FixedSize ulongs, eight bytes each on
	/// the wire.
	/// </summary>
	[ProtoMember(17, IsRequired = false, Name = @"rank", DataFormat = DataFormat.FixedSize)]
	public ulong rank = default(ulong);

	[ProtoMember(18, IsRequired = false, Name = @"rank_point", DataFormat = DataFormat.FixedSize)]
	public ulong rank_point = default(ulong);

	/// <summary>
	/// lastWeekRank keeps the camel-case wire name given in its attribute. Renaming the C# field
	/// does not change the wire, but changing the Name string or the tag does.
	/// </summary>
	[ProtoMember(19, IsRequired = false, Name = @"lastWeekRank", DataFormat = DataFormat.FixedSize)]
	public ulong lastWeekRank = default(ulong);

	/// <summary>
	/// The war state enum is sent as its integer value.
	/// </summary>
	[ProtoMember(20, IsRequired = false, Name = @"guild_war_state", DataFormat = DataFormat.TwosComplement)]
	public NGuildWarState guild_war_state = default(NGuildWarState);

	/// <summary>
	/// The war rank is a uint varint, unlike the FixedSize general rank at tag 17.
	/// </summary>
	[ProtoMember(21, IsRequired = false, Name = @"guild_war_rank", DataFormat = DataFormat.TwosComplement)]
	public uint guild_war_rank = default(uint);

	/// <summary>
	/// The mmr and lp fields are separate unsigned counters at tags 22 and 23.
	/// </summary>
	[ProtoMember(22, IsRequired = false, Name = @"guild_war_mmr", DataFormat = DataFormat.TwosComplement)]
	public uint guild_war_mmr = default(uint);

	[ProtoMember(23, IsRequired = false, Name = @"guild_war_lp", DataFormat = DataFormat.TwosComplement)]
	public uint guild_war_lp = default(uint);

	/// <summary>
	/// The win, lose and draw counts are independent uints, each at its own tag. Nothing in this
	/// class keeps them consistent with each other.
	/// </summary>
	[ProtoMember(24, IsRequired = false, Name = @"guild_war_win_count", DataFormat = DataFormat.TwosComplement)]
	public uint guild_war_win_count = default(uint);

	[ProtoMember(25, IsRequired = false, Name = @"guild_war_lose_count", DataFormat = DataFormat.TwosComplement)]
	public uint guild_war_lose_count = default(uint);

	[ProtoMember(26, IsRequired = false, Name = @"guild_war_draw_count", DataFormat = DataFormat.TwosComplement)]
	public uint guild_war_draw_count = default(uint);

	/// <summary>
	/// The two streak counters are separate fields. Nothing here makes one zero when the other is
	/// set.
	/// </summary>
	[ProtoMember(27, IsRequired = false, Name = @"guild_war_successive_win_count", DataFormat = DataFormat.TwosComplement)]
	public uint guild_war_successive_win_count = default(uint);

	/// <summary>
	/// This is the last tag. A new field needs tag 29 or higher so older peers skip it instead of
	/// misreading it.
	/// </summary>
	[ProtoMember(28, IsRequired = false, Name = @"guild_war_successive_lose_count", DataFormat = DataFormat.TwosComplement)]
	public uint guild_war_successive_lose_count = default(uint);
}
