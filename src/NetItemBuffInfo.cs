using System;
using ProtoBuf;

/// <summary>
/// One awakening option on an item; buffIdx is the buff table index.
/// </summary>
[Serializable, ProtoContract(Name = @"NetItemBuffInfo")]
public class NetItemBuffInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"buffIdx", DataFormat = DataFormat.TwosComplement)]
	public int buffIdx = default(int);
}
