using System;
using ProtoBuf;

/// <summary>
/// A card in guild training and the time it entered.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildTrainingInfo")]
public class NetGuildTrainingInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"cardSeq", DataFormat = DataFormat.FixedSize)]
	public ulong cardSeq = default(ulong);

	[ProtoMember(2, IsRequired = false, Name = @"trainingEnterDate", DataFormat = DataFormat.WellKnown)]
	public DateTime trainingEnterDate = default(DateTime);
}
