using System;
using ProtoBuf;

/// <summary>
/// A web page the lobby notice shows; type 1 is a game notice, any other an event.
/// </summary>
[Serializable, ProtoContract(Name = @"NetUrlInfo")]
public class NetUrlInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"type", DataFormat = DataFormat.TwosComplement)]
	public byte type = default(byte);

	[ProtoMember(2, IsRequired = false, Name = @"URL", DataFormat = DataFormat.Default)]
	public string URL = default(string);

	[ProtoMember(3, IsRequired = false, Name = @"Link", DataFormat = DataFormat.Default)]
	public string Link = default(string);
}
