using System;
using ProtoBuf;

/// <summary>
/// A defence tool the player owns and how far it was upgraded.
/// </summary>
[Serializable, ProtoContract(Name = @"NetInvadeWeapon")]
public class NetInvadeWeapon
{
	[ProtoMember(1, IsRequired = false, Name = @"weapon_idx", DataFormat = DataFormat.TwosComplement)]
	public uint weapon_idx = default(uint);

	[ProtoMember(2, IsRequired = false, Name = @"lv", DataFormat = DataFormat.TwosComplement)]
	public byte lv = default(byte);

	[ProtoMember(3, IsRequired = false, Name = @"enhance", DataFormat = DataFormat.TwosComplement)]
	public byte enhance = default(byte);

	[ProtoMember(4, IsRequired = false, Name = @"evolve", DataFormat = DataFormat.TwosComplement)]
	public byte evolve = default(byte);
}
