using System;
using ProtoBuf;

/// <summary>
/// A card moved into or out of a castle gate's troop, and the slot.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildTroopInfo")]
public class NetGuildTroopInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"card_seq", DataFormat = DataFormat.FixedSize)]
	public ulong card_seq = default(ulong);

	[ProtoMember(2, IsRequired = false, Name = @"troop_num", DataFormat = DataFormat.TwosComplement)]
	public NTroopsNo troop_num = default(NTroopsNo);

	[ProtoMember(3, IsRequired = false, Name = @"troop_slot_pos", DataFormat = DataFormat.TwosComplement)]
	public byte troop_slot_pos = default(byte);
}
