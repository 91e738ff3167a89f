using System;
using ProtoBuf;

/// <summary>
/// A cash product on sale in the shop. Products of type 5 (combination packages) are shown from
/// show_start_date but sold only from start_date.
/// </summary>
[Serializable, ProtoContract(Name = @"NetCashProductInfo")]
public class NetCashProductInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"shop_index", DataFormat = DataFormat.TwosComplement)]
	public uint shop_index = default(uint);

	[ProtoMember(2, IsRequired = false, Name = @"product_type", DataFormat = DataFormat.TwosComplement)]
	public uint product_type = default(uint);

	/// <summary>
	/// Price in dollars.
	/// </summary>
	[ProtoMember(3, IsRequired = false, Name = @"price", DataFormat = DataFormat.Default)]
	public float price = default(float);

	/// <summary>
	/// How purchases are limited (NLimitCount); 0 is no limit.
	/// </summary>
	[ProtoMember(4, IsRequired = false, Name = @"sell_restrict", DataFormat = DataFormat.TwosComplement)]
	public byte sell_restrict = default(byte);

	[ProtoMember(5, IsRequired = false, Name = @"sell_restrict_cnt", DataFormat = DataFormat.TwosComplement)]
	public uint sell_restrict_cnt = default(uint);

	/// <summary>
	/// "y" while the product is on sale.
	/// </summary>
	[ProtoMember(6, IsRequired = false, Name = @"use_yn", DataFormat = DataFormat.Default)]
	public string use_yn = default(string);

	[ProtoMember(7, IsRequired = false, Name = @"start_date", DataFormat = DataFormat.WellKnown)]
	public DateTime start_date = default(DateTime);

	[ProtoMember(8, IsRequired = false, Name = @"end_date", DataFormat = DataFormat.WellKnown)]
	public DateTime end_date = default(DateTime);

	[ProtoMember(9, IsRequired = false, Name = @"show_start_date", DataFormat = DataFormat.WellKnown)]
	public DateTime show_start_date = default(DateTime);

	[ProtoMember(10, IsRequired = false, Name = @"show_end_date", DataFormat = DataFormat.WellKnown)]
	public DateTime show_end_date = default(DateTime);
}
