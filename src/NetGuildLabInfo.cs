using System;
using ProtoBuf;

/// <summary>
/// One guild laboratory: its level, and the time its research ends while labState is Research.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildLabInfo")]
public class NetGuildLabInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"labType", DataFormat = DataFormat.TwosComplement)]
	public NGuildLaboratory labType = default(NGuildLaboratory);

	[ProtoMember(2, IsRequired = false, Name = @"labLevel", DataFormat = DataFormat.TwosComplement)]
	public ushort labLevel = default(ushort);

	[ProtoMember(3, IsRequired = false, Name = @"labState", DataFormat = DataFormat.TwosComplement)]
	public NGuildLabState labState = default(NGuildLabState);

	[ProtoMember(4, IsRequired = false, Name = @"labResearchDate", DataFormat = DataFormat.WellKnown)]
	public DateTime labResearchDate = default(DateTime);
}
