/*
 * Carries one guild castle's state as a protobuf-net message. It has sixteen gate fields, four per
 * gate in the fixed order level, current hp, max hp and formation, followed by the card list at
 * tag 17. The serializer matches fields by tag, not by name or declaration order. Gate g's k-th
 * field (k from 1 to 4) has tag 4×(g−1)+k; for example, gate 3's max hp is 4×2+3 = 11.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// A guild castle: the level, health and formation of its four gates (door, wall, tower, room)
/// and the cards holding them.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildCastleInfo")]
public class NetGuildCastleInfo
{
	/// <summary>
	/// IsRequired is false, so a level of zero is the default and is left off the wire. The
	/// receiver then reads zero either way.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"castle_gate_1_level", DataFormat = DataFormat.TwosComplement)]
	public uint castle_gate_1_level = default(uint);

	/// <summary>
	/// Hit points are signed 64-bit varints. A small positive value takes a few bytes, but any
	/// negative value takes ten.
	/// </summary>
	[ProtoMember(2, IsRequired = false, Name = @"castle_gate_1_current_hp", DataFormat = DataFormat.TwosComplement)]
	public long castle_gate_1_current_hp = default(long);

	[ProtoMember(3, IsRequired = false, Name = @"castle_gate_1_max_hp", DataFormat = DataFormat.TwosComplement)]
	public long castle_gate_1_max_hp = default(long);

	/// <summary>
	/// The formation enum travels as its integer value in a varint.
	/// </summary>
	[ProtoMember(4, IsRequired = false, Name = @"gate_1_formation", DataFormat = DataFormat.TwosComplement)]
	public NFormationType gate_1_formation = default(NFormationType);

	[ProtoMember(5, IsRequired = false, Name = @"castle_gate_2_level", DataFormat = DataFormat.TwosComplement)]
	public uint castle_gate_2_level = default(uint);

	[ProtoMember(6, IsRequired = false, Name = @"castle_gate_2_current_hp", DataFormat = DataFormat.TwosComplement)]
	public long castle_gate_2_current_hp = default(long);

	[ProtoMember(7, IsRequired = false, Name = @"castle_gate_2_max_hp", DataFormat = DataFormat.TwosComplement)]
	public long castle_gate_2_max_hp = default(long);

	[ProtoMember(8, IsRequired = false, Name = @"gate_2_formation", DataFormat = DataFormat.TwosComplement)]
	public NFormationType gate_2_formation = default(NFormationType);

	[ProtoMember(9, IsRequired = false, Name = @"castle_gate_3_level", DataFormat = DataFormat.TwosComplement)]
	public uint castle_gate_3_level = default(uint);

	[ProtoMember(10, IsRequired = false, Name = @"castle_gate_3_current_hp", DataFormat = DataFormat.TwosComplement)]
	public long castle_gate_3_current_hp = default(long);

	[ProtoMember(11, IsRequired = false, Name = @"castle_gate_3_max_hp", DataFormat = DataFormat.TwosComplement)]
	public long castle_gate_3_max_hp = default(long);

	[ProtoMember(12, IsRequired = false, Name = @"gate_3_formation", DataFormat = DataFormat.TwosComplement)]
	public NFormationType gate_3_formation = default(NFormationType);

	[ProtoMember(13, IsRequired = false, Name = @"castle_gate_4_level", DataFormat = DataFormat.TwosComplement)]
	public uint castle_gate_4_level = default(uint);

	[ProtoMember(14, IsRequired = false, Name = @"castle_gate_4_current_hp", DataFormat = DataFormat.TwosComplement)]
	public long castle_gate_4_current_hp = default(long);

	[ProtoMember(15, IsRequired = false, Name = @"castle_gate_4_max_hp", DataFormat = DataFormat.TwosComplement)]
	public long castle_gate_4_max_hp = default(long);

	[ProtoMember(16, IsRequired = false, Name = @"gate_4_formation", DataFormat = DataFormat.TwosComplement)]
	public NFormationType gate_4_formation = default(NFormationType);

	/// <summary>
	/// The list starts empty, not null, so code can add to it or loop over it without a null check.
	/// Each element names its own troop and slot, so a card's placement comes from those fields,
	/// not from its index in the list.
	/// </summary>
	[ProtoMember(17, Name = @"guild_troop_simple_list", DataFormat = DataFormat.Default)]
	public List<NetGuildTroopSimpleInfo> guild_troop_simple_list = new List<NetGuildTroopSimpleInfo>();
}
