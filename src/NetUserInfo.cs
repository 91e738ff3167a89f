/*
 * Carries the account snapshot the server sends: nickname, experience, skill points, a set of
 * currency balances, inventory caps, highest cleared stages and a series of timestamps. All
 * members are independent fields with no logic. Each currency is a uint varint, so a balance of
 * 100 takes 1 byte and 1000000 takes 3. Zero values are omitted on the wire, so a missing field
 * and a balance of 0 read back the same. Field numbers, not names, identify each member, so a new
 * currency must take a new number after 30.
 */
using System;
using ProtoBuf;

/// <summary>
/// The account as the server sends it at login: currencies, inventory sizes and timers.
/// </summary>
[Serializable, ProtoContract(Name = @"NetUserInfo")]
public class NetUserInfo
{
	/// <summary>
	/// A null nickname is not written and reads back as null.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"nick_name", DataFormat = DataFormat.Default)]
	public string nick_name = default(string);

	/// <summary>
	/// Only the raw experience total is sent; the message holds no level.
	/// </summary>
	[ProtoMember(2, IsRequired = false, Name = @"user_exp", DataFormat = DataFormat.TwosComplement)]
	public uint user_exp = default(uint);

	/// <summary>
	/// birthday and the other DateTime members use the protobuf Timestamp form of seconds and
	/// nanoseconds.
	/// </summary>
	[ProtoMember(3, IsRequired = false, Name = @"birthday", DataFormat = DataFormat.WellKnown)]
	public DateTime birthday = default(DateTime);

	[ProtoMember(4, IsRequired = false, Name = @"user_skill", DataFormat = DataFormat.TwosComplement)]
	public uint user_skill = default(uint);

	[ProtoMember(5, IsRequired = false, Name = @"user_special_skill", DataFormat = DataFormat.TwosComplement)]
	public uint user_special_skill = default(uint);

	/// <summary>
	/// Fields 6 to 19 are currency balances; as uints they range from 0 up to uint.MaxValue and
	/// cannot carry a negative amount.
	/// </summary>
	[ProtoMember(6, IsRequired = false, Name = @"gold", DataFormat = DataFormat.TwosComplement)]
	public uint gold = default(uint);

	[ProtoMember(7, IsRequired = false, Name = @"ruby", DataFormat = DataFormat.TwosComplement)]
	public uint ruby = default(uint);

	[ProtoMember(8, IsRequired = false, Name = @"diamond", DataFormat = DataFormat.TwosComplement)]
	public uint diamond = default(uint);

	[ProtoMember(9, IsRequired = false, Name = @"crystal", DataFormat = DataFormat.TwosComplement)]
	public uint crystal = default(uint);

	[ProtoMember(10, IsRequired = false, Name = @"dagger", DataFormat = DataFormat.TwosComplement)]
	public uint dagger = default(uint);

	[ProtoMember(11, IsRequired = false, Name = @"skull", DataFormat = DataFormat.TwosComplement)]
	public uint skull = default(uint);

	[ProtoMember(12, IsRequired = false, Name = @"light_key", DataFormat = DataFormat.TwosComplement)]
	public uint light_key = default(uint);

	[ProtoMember(13, IsRequired = false, Name = @"trophy", DataFormat = DataFormat.TwosComplement)]
	public uint trophy = default(uint);

	[ProtoMember(14, IsRequired = false, Name = @"daily", DataFormat = DataFormat.TwosComplement)]
	public uint daily = default(uint);

	[ProtoMember(15, IsRequired = false, Name = @"honor", DataFormat = DataFormat.TwosComplement)]
	public uint honor = default(uint);

	[ProtoMember(16, IsRequired = false, Name = @"scales", DataFormat = DataFormat.TwosComplement)]
	public uint scales = default(uint);

	[ProtoMember(17, IsRequired = false, Name = @"flag", DataFormat = DataFormat.TwosComplement)]
	public uint flag = default(uint);

	[ProtoMember(18, IsRequired = false, Name = @"mileage", DataFormat = DataFormat.TwosComplement)]
	public uint mileage = default(uint);

	[ProtoMember(19, IsRequired = false, Name = @"seal", DataFormat = DataFormat.TwosComplement)]
	public uint seal = default(uint);

	/// <summary>
	/// The two inventory caps are maximum counts; this message does not carry how many cards or
	/// items are held.
	/// </summary>
	[ProtoMember(20, IsRequired = false, Name = @"card_inven_max_count", DataFormat = DataFormat.TwosComplement)]
	public uint card_inven_max_count = default(uint);

	[ProtoMember(21, IsRequired = false, Name = @"item_inven_max_count", DataFormat = DataFormat.TwosComplement)]
	public uint item_inven_max_count = default(uint);

	/// <summary>
	/// Highest cleared adventure stage and story index; 0 travels as an absent field.
	/// </summary>
	[ProtoMember(22, IsRequired = false, Name = @"highest_clear_advstage_index", DataFormat = DataFormat.TwosComplement)]
	public uint highest_clear_advstage_index = default(uint);

	[ProtoMember(23, IsRequired = false, Name = @"highest_clear_story_index", DataFormat = DataFormat.TwosComplement)]
	public uint highest_clear_story_index = default(uint);

	/// <summary>
	/// Fields 24 to 29 are times tied to the named resources or actions; the message keeps no rule
	/// linking them to the balances above.
	/// </summary>
	[ProtoMember(24, IsRequired = false, Name = @"stamina_update_time", DataFormat = DataFormat.WellKnown)]
	public DateTime stamina_update_time = default(DateTime);

	[ProtoMember(25, IsRequired = false, Name = @"dagger_update_time", DataFormat = DataFormat.WellKnown)]
	public DateTime dagger_update_time = default(DateTime);

	[ProtoMember(26, IsRequired = false, Name = @"skull_update_time", DataFormat = DataFormat.WellKnown)]
	public DateTime skull_update_time = default(DateTime);

	[ProtoMember(27, IsRequired = false, Name = @"support_gold_time", DataFormat = DataFormat.WellKnown)]
	public DateTime support_gold_time = default(DateTime);

	[ProtoMember(28, IsRequired = false, Name = @"castle_repair_time", DataFormat = DataFormat.WellKnown)]
	public DateTime castle_repair_time = default(DateTime);

	[ProtoMember(29, IsRequired = false, Name = @"engineer_send_time", DataFormat = DataFormat.WellKnown)]
	public DateTime engineer_send_time = default(DateTime);

	/// <summary>
	/// server_time carries the server's clock in the same Timestamp form as the other times.
	/// </summary>
	[ProtoMember(30, IsRequired = false, Name = @"server_time", DataFormat = DataFormat.WellKnown)]
	public DateTime server_time = default(DateTime);
}
