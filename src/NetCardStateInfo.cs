using System;
using ProtoBuf;

/// <summary>
/// Health and mana left on one card after a road trial battle, in percent.
/// </summary>
[Serializable, ProtoContract(Name = @"NetCardStateInfo")]
public class NetCardStateInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"cardSeq", DataFormat = DataFormat.FixedSize)]
	public ulong cardSeq = default(ulong);

	[ProtoMember(2, IsRequired = false, Name = @"cardHpRate", DataFormat = DataFormat.TwosComplement)]
	public byte cardHpRate = default(byte);

	[ProtoMember(3, IsRequired = false, Name = @"cardMpRate", DataFormat = DataFormat.TwosComplement)]
	public byte cardMpRate = default(byte);
}
