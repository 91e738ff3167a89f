using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// The player's road trial run: the gates cleared, the difficulty chosen for each gate and the run's state
/// (NetRoadTrialState).
/// </summary>
[Serializable, ProtoContract(Name = @"NetRoadTrialInfo")]
public class NetRoadTrialInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"stageClearIndex", DataFormat = DataFormat.TwosComplement)]
	public ushort stageClearIndex = default(ushort);

	[ProtoMember(2, Name = @"difficulty", DataFormat = DataFormat.Default)]
	public List<ushort> difficulty = new List<ushort>();

	[ProtoMember(3, IsRequired = false, Name = @"roadTrialState", DataFormat = DataFormat.TwosComplement)]
	public byte roadTrialState = default(byte);

	[ProtoMember(4, IsRequired = false, Name = @"isReward", DataFormat = DataFormat.Default)]
	public bool isReward = default(bool);

	/// <summary>
	/// How many times the run was reset today.
	/// </summary>
	[ProtoMember(5, IsRequired = false, Name = @"initCount", DataFormat = DataFormat.TwosComplement)]
	public byte initCount = default(byte);

	[ProtoMember(6, IsRequired = false, Name = @"roadTrialEnterDate", DataFormat = DataFormat.WellKnown)]
	public DateTime roadTrialEnterDate = default(DateTime);
}
