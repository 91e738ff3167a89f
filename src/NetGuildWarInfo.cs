/*
 * Describes the current guild war as a protobuf-net message: the war and enemy identifiers, both
 * guilds' emblems and banned countries, three schedule timestamps, both sides' total and remaining
 * hp, the result and the lp figures. Ids are FixedSize ulongs, times are WellKnown timestamps, and
 * the other numbers are varints. Fields that are absent keep their defaults.
 */
using System;
using ProtoBuf;

/// <summary>
/// The guild war the guild is in: the enemy guild, the war schedule and both castles' health.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildWarInfo")]
public class NetGuildWarInfo
{
	/// <summary>
	/// The war sequence is a FixedSize ulong, eight bytes.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"guild_war_seq", DataFormat = DataFormat.FixedSize)]
	public ulong guild_war_seq = default(ulong);

	/// <summary>
	/// enemy_guild_seq uses the same encoding as NetGuildInfo.guild_seq.
	/// </summary>
	[ProtoMember(2, IsRequired = false, Name = @"enemy_guild_seq", DataFormat = DataFormat.FixedSize)]
	public ulong enemy_guild_seq = default(ulong);

	[ProtoMember(3, IsRequired = false, Name = @"enemy_guild_name", DataFormat = DataFormat.Default)]
	public string enemy_guild_name = default(string);

	/// <summary>
	/// Enemy emblem layers are bytes, 0 to 255, like guild_mark_layer1 and guild_mark_layer2.
	/// </summary>
	[ProtoMember(4, IsRequired = false, Name = @"enemy_guild_mark_layer1", DataFormat = DataFormat.TwosComplement)]
	public byte enemy_guild_mark_layer1 = default(byte);

	[ProtoMember(5, IsRequired = false, Name = @"enemy_guild_mark_layer2", DataFormat = DataFormat.TwosComplement)]
	public byte enemy_guild_mark_layer2 = default(byte);

	/// <summary>
	/// The banned country (NCountry) of our guild; enemy_guild_ban_country that of the enemy guild.
	/// </summary>
	[ProtoMember(6, IsRequired = false, Name = @"ban_country", DataFormat = DataFormat.TwosComplement)]
	public byte ban_country = default(byte);

	/// <summary>
	/// This is a byte, like ban_country.
	/// </summary>
	[ProtoMember(7, IsRequired = false, Name = @"enemy_guild_ban_country", DataFormat = DataFormat.TwosComplement)]
	public byte enemy_guild_ban_country = default(byte);

	/// <summary>
	/// ready_dt, war_dt and rest_dt are three separate timestamps. Nothing in this class enforces
	/// any order among them.
	/// </summary>
	[ProtoMember(8, IsRequired = false, Name = @"ready_dt", DataFormat = DataFormat.WellKnown)]
	public DateTime ready_dt = default(DateTime);

	[ProtoMember(9, IsRequired = false, Name = @"war_dt", DataFormat = DataFormat.WellKnown)]
	public DateTime war_dt = default(DateTime);

	[ProtoMember(10, IsRequired = false, Name = @"rest_dt", DataFormat = DataFormat.WellKnown)]
	public DateTime rest_dt = default(DateTime);

	/// <summary>
	/// Castle hp here is a uint, but NetGuildCastleInfo uses signed long per gate. Converting a
	/// long above uint.MaxValue would overflow.
	/// </summary>
	[ProtoMember(11, IsRequired = false, Name = @"total_hp", DataFormat = DataFormat.TwosComplement)]
	public uint total_hp = default(uint);

	[ProtoMember(12, IsRequired = false, Name = @"remain_hp", DataFormat = DataFormat.TwosComplement)]
	public uint remain_hp = default(uint);

	/// <summary>
	/// Enemy totals mirror our own hp fields.
	/// </summary>
	[ProtoMember(13, IsRequired = false, Name = @"enemy_total_hp", DataFormat = DataFormat.TwosComplement)]
	public uint enemy_total_hp = default(uint);

	[ProtoMember(14, IsRequired = false, Name = @"enemy_remain_hp", DataFormat = DataFormat.TwosComplement)]
	public uint enemy_remain_hp = default(uint);

	/// <summary>
	/// 1 when the guild won.
	/// </summary>
	[ProtoMember(15, IsRequired = false, Name = @"result", DataFormat = DataFormat.TwosComplement)]
	public byte result = default(byte);

	/// <summary>
	/// guild_war_lp is unsigned, at tag 16.
	/// </summary>
	[ProtoMember(16, IsRequired = false, Name = @"guild_war_lp", DataFormat = DataFormat.TwosComplement)]
	public uint guild_war_lp = default(uint);

	/// <summary>
	/// This is the only signed field in the message, so negative amounts can be represented. A
	/// negative int32 varint takes ten bytes on the wire.
	/// </summary>
	[ProtoMember(17, IsRequired = false, Name = @"guild_war_get_lp", DataFormat = DataFormat.TwosComplement)]
	public int guild_war_get_lp = default(int);
}
