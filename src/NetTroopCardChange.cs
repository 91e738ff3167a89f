using System;
using ProtoBuf;

/// <summary>
/// A card moved to another slot of a troop.
/// </summary>
[Serializable, ProtoContract(Name = @"NetTroopCardChange")]
public class NetTroopCardChange
{
	[ProtoMember(1, IsRequired = false, Name = @"src_card_seq", DataFormat = DataFormat.FixedSize)]
	public ulong src_card_seq = default(ulong);

	[ProtoMember(2, IsRequired = false, Name = @"dest_troop_pos", DataFormat = DataFormat.TwosComplement)]
	public byte dest_troop_pos = default(byte);
}
