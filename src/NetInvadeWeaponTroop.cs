using System;
using ProtoBuf;

/// <summary>
/// Where a defence tool is placed: troop number and slot.
/// </summary>
[Serializable, ProtoContract(Name = @"NetInvadeWeaponTroop")]
public class NetInvadeWeaponTroop
{
	[ProtoMember(1, IsRequired = false, Name = @"weapon_idx", DataFormat = DataFormat.TwosComplement)]
	public uint weapon_idx = default(uint);

	[ProtoMember(2, IsRequired = false, Name = @"troop_num", DataFormat = DataFormat.TwosComplement)]
	public byte troop_num = default(byte);

	[ProtoMember(3, IsRequired = false, Name = @"troop_slot", DataFormat = DataFormat.TwosComplement)]
	public byte troop_slot = default(byte);
}
