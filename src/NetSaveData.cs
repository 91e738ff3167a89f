using System;
using ProtoBuf;

/// <summary>
/// One value the client keeps on the server, such as the last difficulty played.
/// </summary>
[Serializable, ProtoContract(Name = @"NetSaveData")]
public class NetSaveData
{
	[ProtoMember(1, IsRequired = false, Name = @"type", DataFormat = DataFormat.TwosComplement)]
	public NSaveData type = default(NSaveData);

	[ProtoMember(2, IsRequired = false, Name = @"data", DataFormat = DataFormat.TwosComplement)]
	public byte data = default(byte);
}
