using System;
using ProtoBuf;

/// <summary>
/// The badge on a shop product (NEnumShopProductMark); 0 is none.
/// </summary>
[Serializable, ProtoContract(Name = @"NetCashProductMarkInfo")]
public class NetCashProductMarkInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"shop_index", DataFormat = DataFormat.TwosComplement)]
	public uint shop_index = default(uint);

	[ProtoMember(2, IsRequired = false, Name = @"mark", DataFormat = DataFormat.TwosComplement)]
	public byte mark = default(byte);
}
