using System;
using ProtoBuf;

/// <summary>
/// One inventory item spent by a request: which stack and how many from it.
/// </summary>
[Serializable, ProtoContract(Name = @"NetUseMaterial")]
public class NetUseMaterial
{
	[ProtoMember(1, IsRequired = false, Name = @"ItemSeq", DataFormat = DataFormat.FixedSize)]
	public ulong ItemSeq = default(ulong);

	[ProtoMember(2, IsRequired = false, Name = @"UseCount", DataFormat = DataFormat.TwosComplement)]
	public uint UseCount = default(uint);
}
