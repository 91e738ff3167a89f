/*
 * Describes an owned item as a protobuf-net message: its instance sequence and table index, stack
 * count, enhance and amp points, equip and lock state, trade count, awakening buffs and expiry.
 * FixedSize is used for the two sequences, WellKnown timestamps for the dates, and varints for
 * everything else.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// An item as the server stores it. card_seq is the card wearing it, 0 when not equipped.
/// </summary>
[Serializable, ProtoContract(Name = @"NetItemInfo")]
public class NetItemInfo
{
	/// <summary>
	/// item_seq identifies this item instance, while item_index is its table entry.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"item_seq", DataFormat = DataFormat.FixedSize)]
	public ulong item_seq = default(ulong);

	[ProtoMember(2, IsRequired = false, Name = @"item_index", DataFormat = DataFormat.TwosComplement)]
	public uint item_index = default(uint);

	/// <summary>
	/// The stack count is a ushort, 0 to 65535. Adding past 65535 wraps in unchecked code.
	/// </summary>
	[ProtoMember(3, IsRequired = false, Name = @"item_count", DataFormat = DataFormat.TwosComplement)]
	public ushort item_count = default(ushort);

	[ProtoMember(4, IsRequired = false, Name = @"item_enhance_point", DataFormat = DataFormat.TwosComplement)]
	public uint item_enhance_point = default(uint);

	[ProtoMember(5, IsRequired = false, Name = @"item_amp_point", DataFormat = DataFormat.TwosComplement)]
	public uint item_amp_point = default(uint);

	[ProtoMember(6, IsRequired = false, Name = @"card_seq", DataFormat = DataFormat.FixedSize)]
	public ulong card_seq = default(ulong);

	/// <summary>
	/// The lock flag is a byte, not a bool, so values other than 0 and 1 can arrive.
	/// </summary>
	[ProtoMember(7, IsRequired = false, Name = @"is_lock", DataFormat = DataFormat.TwosComplement)]
	public byte is_lock = default(byte);

	/// <summary>
	/// How many more times the item may be sold on the trade market.
	/// </summary>
	[ProtoMember(8, IsRequired = false, Name = @"tradableCount", DataFormat = DataFormat.TwosComplement)]
	public byte tradableCount = default(byte);

	/// <summary>
	/// buffs starts as an empty list, never null. When protobuf-net deserializes into an existing
	/// object, it adds entries to this list.
	/// </summary>
	[ProtoMember(9, Name = @"buffs", DataFormat = DataFormat.Default)]
	public List<NetItemBuffInfo> buffs = new List<NetItemBuffInfo>();

	/// <summary>
	/// expire_type is an enum sent as its integer value and is paired with expire_date.
	/// </summary>
	[ProtoMember(10, IsRequired = false, Name = @"expire_type", DataFormat = DataFormat.TwosComplement)]
	public NItemExpireType expire_type = default(NItemExpireType);

	[ProtoMember(11, IsRequired = false, Name = @"expire_date", DataFormat = DataFormat.WellKnown)]
	public DateTime expire_date = default(DateTime);

	/// <summary>
	/// If reg_date is absent, it keeps default(DateTime).
	/// </summary>
	[ProtoMember(12, IsRequired = false, Name = @"reg_date", DataFormat = DataFormat.WellKnown)]
	public DateTime reg_date = default(DateTime);
}
