/*
 * Describes one trade market listing: a string id, the listed item as a nested NetItemInfo, its
 * price, a sold flag and an expiry time. ItemInfo starts null and is left off the wire when null.
 */
using System;
using ProtoBuf;

/// <summary>
/// An item on the trade market.
/// </summary>
[Serializable, ProtoContract(Name = @"NetTradeProductInfo")]
public class NetTradeProductInfo
{
	/// <summary>
	/// ProductSeq is sent as a length-prefixed string, not as a number.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"ProductSeq", DataFormat = DataFormat.Default)]
	public string ProductSeq = default(string);

	[ProtoMember(2, IsRequired = false, Name = @"ItemInfo", DataFormat = DataFormat.Default)]
	public NetItemInfo ItemInfo = default(NetItemInfo);

	[ProtoMember(3, IsRequired = false, Name = @"ProductPrice", DataFormat = DataFormat.TwosComplement)]
	public uint ProductPrice = default(uint);

	/// <summary>
	/// 1 once the item was sold.
	/// </summary>
	[ProtoMember(4, IsRequired = false, Name = @"SalesCompleted", DataFormat = DataFormat.TwosComplement)]
	public byte SalesCompleted = default(byte);

	[ProtoMember(5, IsRequired = false, Name = @"ExpireDate", DataFormat = DataFormat.WellKnown)]
	public DateTime ExpireDate = default(DateTime);
}
