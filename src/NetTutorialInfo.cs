/*
 * Pairs a tutorial index with its state; both go as varints, the enum as its numeric value, so a
 * state of 0 is not written.
 */
using System;
using ProtoBuf;

/// <summary>
/// The state of one tutorial.
/// </summary>
[Serializable, ProtoContract(Name = @"NetTutorialInfo")]
public class NetTutorialInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"TutorialIndex", DataFormat = DataFormat.TwosComplement)]
	public uint TutorialIndex = default(uint);

	[ProtoMember(2, IsRequired = false, Name = @"TutorialState", DataFormat = DataFormat.TwosComplement)]
	public NTutorialState TutorialState = default(NTutorialState);
}
