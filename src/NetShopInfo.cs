using System;
using ProtoBuf;

/// <summary>
/// The player's purchases of one shop product.
/// </summary>
[Serializable, ProtoContract(Name = @"NetShopInfo")]
public class NetShopInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"ProductId", DataFormat = DataFormat.TwosComplement)]
	public uint ProductId = default(uint);

	[ProtoMember(2, IsRequired = false, Name = @"BuyCount", DataFormat = DataFormat.TwosComplement)]
	public int BuyCount = default(int);

	/// <summary>
	/// When the cool time of the product began.
	/// </summary>
	[ProtoMember(3, IsRequired = false, Name = @"StartCooltime", DataFormat = DataFormat.WellKnown)]
	public DateTime StartCooltime = default(DateTime);
}
