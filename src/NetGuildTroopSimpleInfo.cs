/*
 * One element of NetGuildCastleInfo.guild_troop_simple_list that places a card at a troop and a
 * slot. It carries both the card's table index as a varint and its instance sequence as a fixed
 * 64-bit value.
 */
using System;
using ProtoBuf;

/// <summary>
/// Which card holds a slot of a castle gate's troop.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildTroopSimpleInfo")]
public class NetGuildTroopSimpleInfo
{
	/// <summary>
	/// The troop number is an enum, while the slot is a plain byte from 0 to 255.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"troop_num", DataFormat = DataFormat.TwosComplement)]
	public NTroopsNo troop_num = default(NTroopsNo);

	[ProtoMember(2, IsRequired = false, Name = @"troop_slot_pos", DataFormat = DataFormat.TwosComplement)]
	public byte troop_slot_pos = default(byte);

	[ProtoMember(3, IsRequired = false, Name = @"card_index", DataFormat = DataFormat.TwosComplement)]
	public uint card_index = default(uint);

	/// <summary>
	/// card_seq uses the same fixed encoding as NetGuildTroopInfo.card_seq.
	/// </summary>
	[ProtoMember(4, IsRequired = false, Name = @"card_seq", DataFormat = DataFormat.FixedSize)]
	public ulong card_seq = default(ulong);
}
