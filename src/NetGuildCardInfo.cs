/*
 * Declares the protobuf message for a card sent to the guild castle: the owner's seq and nickname,
 * the card's seq, index and growth values, its costume, and the troop number and slot position it
 * holds. A guild member's cards may arrive as many such entries, each placed by its troop_num and
 * troop_slot_pos.
 */
using System;
using ProtoBuf;

/// <summary>
/// A card a guild member sent to defend the guild castle, and the slot it holds there.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildCardInfo")]
public class NetGuildCardInfo
{
	/// <summary>
	/// The seqs are fixed 8-byte ulongs like those in NetCardInfo, so card_seq compares directly
	/// with the player's own card_seq values.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"user_seq", DataFormat = DataFormat.FixedSize)]
	public ulong user_seq = default(ulong);

	[ProtoMember(2, IsRequired = false, Name = @"nick_name", DataFormat = DataFormat.Default)]
	public string nick_name = default(string);

	[ProtoMember(3, IsRequired = false, Name = @"card_seq", DataFormat = DataFormat.FixedSize)]
	public ulong card_seq = default(ulong);

	[ProtoMember(4, IsRequired = false, Name = @"card_index", DataFormat = DataFormat.TwosComplement)]
	public uint card_index = default(uint);

	/// <summary>
	/// The growth fields share names with NetCardInfo but not tag numbers: card_exp is tag 5 here
	/// and tag 4 there, so the two messages cannot be decoded as each other.
	/// </summary>
	[ProtoMember(5, IsRequired = false, Name = @"card_exp", DataFormat = DataFormat.TwosComplement)]
	public uint card_exp = default(uint);

	[ProtoMember(6, IsRequired = false, Name = @"card_enhance_point", DataFormat = DataFormat.TwosComplement)]
	public uint card_enhance_point = default(uint);

	[ProtoMember(7, IsRequired = false, Name = @"card_transcendence", DataFormat = DataFormat.TwosComplement)]
	public byte card_transcendence = default(byte);

	[ProtoMember(8, IsRequired = false, Name = @"card_heir_level", DataFormat = DataFormat.TwosComplement)]
	public uint card_heir_level = default(uint);

	[ProtoMember(9, IsRequired = false, Name = @"costume", DataFormat = DataFormat.TwosComplement)]
	public uint costume = default(uint);

	/// <summary>
	/// troop_num is an NTroopsNo enum written as its number. Together with troop_slot_pos, it gives
	/// the card's place, as troop_no and troop_slot do in NetCardTroopInfo.
	/// </summary>
	[ProtoMember(10, IsRequired = false, Name = @"troop_num", DataFormat = DataFormat.TwosComplement)]
	public NTroopsNo troop_num = default(NTroopsNo);

	[ProtoMember(11, IsRequired = false, Name = @"troop_slot_pos", DataFormat = DataFormat.TwosComplement)]
	public byte troop_slot_pos = default(byte);
}
