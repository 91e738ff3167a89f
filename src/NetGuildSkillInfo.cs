using System;
using ProtoBuf;

/// <summary>
/// One guild skill: its level, and the time its research ends while skillState is Research.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildSkillInfo")]
public class NetGuildSkillInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"skillSeq", DataFormat = DataFormat.TwosComplement)]
	public uint skillSeq = default(uint);

	[ProtoMember(2, IsRequired = false, Name = @"skillLevel", DataFormat = DataFormat.TwosComplement)]
	public ushort skillLevel = default(ushort);

	[ProtoMember(3, IsRequired = false, Name = @"skillState", DataFormat = DataFormat.TwosComplement)]
	public NGuildSkillState skillState = default(NGuildSkillState);

	[ProtoMember(4, IsRequired = false, Name = @"skillResearchDate", DataFormat = DataFormat.WellKnown)]
	public DateTime skillResearchDate = default(DateTime);
}
