using System;
using ProtoBuf;

/// <summary>
/// One reward: where it goes (RewardReposit), what it is (RewardIndex) and how much.
/// RewardGuid is the card or item made for it; FinalCount is the total held after the reward.
/// </summary>
[Serializable, ProtoContract(Name = @"NetRewardData")]
public class NetRewardData
{
	[ProtoMember(1, IsRequired = false, Name = @"RewardReposit", DataFormat = DataFormat.TwosComplement)]
	public NRewardReposit RewardReposit = default(NRewardReposit);

	[ProtoMember(2, IsRequired = false, Name = @"RewardIndex", DataFormat = DataFormat.TwosComplement)]
	public uint RewardIndex = default(uint);

	[ProtoMember(3, IsRequired = false, Name = @"RewardGuid", DataFormat = DataFormat.FixedSize)]
	public ulong RewardGuid = default(ulong);

	[ProtoMember(4, IsRequired = false, Name = @"RewardCount", DataFormat = DataFormat.TwosComplement)]
	public uint RewardCount = default(uint);

	[ProtoMember(5, IsRequired = false, Name = @"FinalCount", DataFormat = DataFormat.TwosComplement)]
	public uint FinalCount = default(uint);

	[ProtoMember(6, IsRequired = false, Name = @"RewardWay", DataFormat = DataFormat.TwosComplement)]
	public NRewardWay RewardWay = default(NRewardWay);

	[ProtoMember(7, IsRequired = false, Name = @"is_lock", DataFormat = DataFormat.TwosComplement)]
	public byte is_lock = default(byte);

	[ProtoMember(8, IsRequired = false, Name = @"expireType", DataFormat = DataFormat.TwosComplement)]
	public NItemExpireType expireType = default(NItemExpireType);

	[ProtoMember(9, IsRequired = false, Name = @"expireDate", DataFormat = DataFormat.WellKnown)]
	public DateTime expireDate = default(DateTime);
}
