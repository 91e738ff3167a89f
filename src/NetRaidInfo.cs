/*
 * Describes one raid boss: its sequence and index, level, attribute, progress state, current and
 * maximum HP, start and end times, the player's attack count and whether a reward can be claimed.
 * Enum members such as attribute and IsProgress go on the wire as varints of their numeric values.
 */
using System;
using ProtoBuf;

/// <summary>
/// A raid boss: its progress and health, the time it runs and the player's attacks on it.
/// </summary>
[Serializable, ProtoContract(Name = @"NetRaidInfo")]
public class NetRaidInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"RaidSeq", DataFormat = DataFormat.FixedSize)]
	public ulong RaidSeq = default(ulong);

	[ProtoMember(2, IsRequired = false, Name = @"RaidIdx", DataFormat = DataFormat.TwosComplement)]
	public uint RaidIdx = default(uint);

	[ProtoMember(3, IsRequired = false, Name = @"RaidLevel", DataFormat = DataFormat.TwosComplement)]
	public uint RaidLevel = default(uint);

	[ProtoMember(4, IsRequired = false, Name = @"attribute", DataFormat = DataFormat.TwosComplement)]
	public NAttribute attribute = default(NAttribute);

	[ProtoMember(5, IsRequired = false, Name = @"IsProgress", DataFormat = DataFormat.TwosComplement)]
	public RaidProgress IsProgress = default(RaidProgress);

	/// <summary>
	/// CurHP and MaxHP are signed longs sent as plain varints, so 1000 takes 2 bytes while a
	/// negative value takes 10.
	/// </summary>
	[ProtoMember(6, IsRequired = false, Name = @"CurHP", DataFormat = DataFormat.TwosComplement)]
	public long CurHP = default(long);

	[ProtoMember(7, IsRequired = false, Name = @"MaxHP", DataFormat = DataFormat.TwosComplement)]
	public long MaxHP = default(long);

	/// <summary>
	/// Both times use the protobuf Timestamp form.
	/// </summary>
	[ProtoMember(8, IsRequired = false, Name = @"StartDateTime", DataFormat = DataFormat.WellKnown)]
	public DateTime StartDateTime = default(DateTime);

	[ProtoMember(9, IsRequired = false, Name = @"EndDateTime", DataFormat = DataFormat.WellKnown)]
	public DateTime EndDateTime = default(DateTime);

	/// <summary>
	/// AttackCount is an int varint; counts below 128 take 1 byte.
	/// </summary>
	[ProtoMember(10, IsRequired = false, Name = @"AttackCount", DataFormat = DataFormat.TwosComplement)]
	public int AttackCount = default(int);

	[ProtoMember(11, IsRequired = false, Name = @"CanRecvReward", DataFormat = DataFormat.Default)]
	public bool CanRecvReward = default(bool);
}
