/*
 * Declares the server-side card message that protobuf-net reads and writes by tag number. A card
 * is named by card_seq and card_index, then carries growth values, guild troop and training bytes,
 * a list of troop placements, expiry fields and road trial state. A field the message leaves out
 * keeps its initializer default.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// A card (hero) as the server stores it: growth, troop placements and the period of a time-limited card.
/// NCardInfo.ConverToNCardInfo turns it into the client's copy.
/// </summary>
[Serializable, ProtoContract(Name = @"NetCardInfo")]
public class NetCardInfo
{
	/// <summary>
	/// Both sequence numbers use DataFormat.FixedSize, so each is always written as 8 bytes,
	/// whatever its value, instead of as a varint.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"user_seq", DataFormat = DataFormat.FixedSize)]
	public ulong user_seq = default(ulong);

	/// <summary>
	/// card_seq has the same fixed 64-bit form as card_seq in NetCardSkillInfo and cardSeq in
	/// NetCardStateInfo, while card_index below is a plain varint.
	/// </summary>
	[ProtoMember(2, IsRequired = false, Name = @"card_seq", DataFormat = DataFormat.FixedSize)]
	public ulong card_seq = default(ulong);

	[ProtoMember(3, IsRequired = false, Name = @"card_index", DataFormat = DataFormat.TwosComplement)]
	public uint card_index = default(uint);

	/// <summary>
	/// TwosComplement on an unsigned field is a plain varint, so a value under 128 takes one byte
	/// and 300 takes two.
	/// </summary>
	[ProtoMember(4, IsRequired = false, Name = @"card_exp", DataFormat = DataFormat.TwosComplement)]
	public uint card_exp = default(uint);

	[ProtoMember(5, IsRequired = false, Name = @"card_enhance_point", DataFormat = DataFormat.TwosComplement)]
	public uint card_enhance_point = default(uint);

	/// <summary>
	/// Promotion and transcendence are bytes, so they can only hold 0 to 255.
	/// </summary>
	[ProtoMember(6, IsRequired = false, Name = @"card_promotion", DataFormat = DataFormat.TwosComplement)]
	public byte card_promotion = default(byte);

	[ProtoMember(7, IsRequired = false, Name = @"card_transcendence", DataFormat = DataFormat.TwosComplement)]
	public byte card_transcendence = default(byte);

	[ProtoMember(8, IsRequired = false, Name = @"card_heir_level", DataFormat = DataFormat.TwosComplement)]
	public uint card_heir_level = default(uint);

	[ProtoMember(9, IsRequired = false, Name = @"card_heir_point", DataFormat = DataFormat.TwosComplement)]
	public uint card_heir_point = default(uint);

	[ProtoMember(10, IsRequired = false, Name = @"costume_index", DataFormat = DataFormat.TwosComplement)]
	public uint costume_index = default(uint);

	/// <summary>
	/// Guild troop and training are single bytes sent as varints. With IsRequired false, a 0 is
	/// left off the wire and reads back as 0.
	/// </summary>
	[ProtoMember(11, IsRequired = false, Name = @"card_guild_troop", DataFormat = DataFormat.TwosComplement)]
	public byte card_guild_troop = default(byte);

	[ProtoMember(12, IsRequired = false, Name = @"card_guild_training", DataFormat = DataFormat.TwosComplement)]
	public byte card_guild_training = default(byte);

	/// <summary>
	/// is_lock and is_mercenary travel as bytes rather than bool, so tests on them are numeric
	/// comparisons.
	/// </summary>
	[ProtoMember(13, IsRequired = false, Name = @"is_lock", DataFormat = DataFormat.TwosComplement)]
	public byte is_lock = default(byte);

	[ProtoMember(14, IsRequired = false, Name = @"is_mercenary", DataFormat = DataFormat.TwosComplement)]
	public byte is_mercenary = default(byte);

	/// <summary>
	/// As a repeated field this has no IsRequired. Each element is one NetCardTroopInfo, and the
	/// list starts empty.
	/// </summary>
	[ProtoMember(15, Name = @"card_troop_info", DataFormat = DataFormat.Default)]
	public List<NetCardTroopInfo> card_troop_info = new List<NetCardTroopInfo>();

	/// <summary>
	/// The enum is written as its numeric value, so renumbering NItemExpireType members changes
	/// what stored or received data decodes to.
	/// </summary>
	[ProtoMember(16, IsRequired = false, Name = @"expire_type", DataFormat = DataFormat.TwosComplement)]
	public NItemExpireType expire_type = default(NItemExpireType);

	/// <summary>
	/// WellKnown dates use the protobuf Timestamp form of seconds and nanoseconds. A date left out
	/// stays default(DateTime).
	/// </summary>
	[ProtoMember(17, IsRequired = false, Name = @"expire_date", DataFormat = DataFormat.WellKnown)]
	public DateTime expire_date = default(DateTime);

	[ProtoMember(18, IsRequired = false, Name = @"reg_date", DataFormat = DataFormat.WellKnown)]
	public DateTime reg_date = default(DateTime);

	/// <summary>
	/// Day of the year the card last entered the road trial.
	/// </summary>
	[ProtoMember(19, IsRequired = false, Name = @"road_trial_enter_day", DataFormat = DataFormat.TwosComplement)]
	public ushort road_trial_enter_day = default(ushort);

	/// <summary>
	/// Health and mana left in the road trial, in percent.
	/// </summary>
	[ProtoMember(20, IsRequired = false, Name = @"road_trial_hp_rate", DataFormat = DataFormat.TwosComplement)]
	public byte road_trial_hp_rate = default(byte);

	/// <summary>
	/// The mp rate is a byte percent like the hp rate above. NetCardStateInfo carries the same pair
	/// as cardHpRate and cardMpRate.
	/// </summary>
	[ProtoMember(21, IsRequired = false, Name = @"road_trial_mp_rate", DataFormat = DataFormat.TwosComplement)]
	public byte road_trial_mp_rate = default(byte);
}
