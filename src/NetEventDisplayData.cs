using System;
using ProtoBuf;

/// <summary>
/// Whether the client opens the CRM package popup and the event notice on entering the lobby.
/// </summary>
[Serializable, ProtoContract(Name = @"NetEventDisplayData")]
public class NetEventDisplayData
{
	[ProtoMember(1, IsRequired = false, Name = @"IsCRMDisplay", DataFormat = DataFormat.Default)]
	public bool IsCRMDisplay = default(bool);

	[ProtoMember(2, IsRequired = false, Name = @"IsEventDisplay", DataFormat = DataFormat.Default)]
	public bool IsEventDisplay = default(bool);
}
