/*
 * Carries the player's rank, damage and reward-claimed flag for one raid boss. Rank and Damage are
 * fixed 8-byte fields, and IsRecvReward is a 0 or 1 varint.
 */
using System;
using ProtoBuf;

/// <summary>
/// The player's standing on a raid boss.
/// </summary>
[Serializable, ProtoContract(Name = @"NetRaidDetailInfo")]
public class NetRaidDetailInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"Rank", DataFormat = DataFormat.FixedSize)]
	public ulong Rank = default(ulong);

	[ProtoMember(2, IsRequired = false, Name = @"Damage", DataFormat = DataFormat.FixedSize)]
	public ulong Damage = default(ulong);

	[ProtoMember(3, IsRequired = false, Name = @"IsRecvReward", DataFormat = DataFormat.Default)]
	public bool IsRecvReward = default(bool);
}
