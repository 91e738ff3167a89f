using System;
using ProtoBuf;

/// <summary>
/// A store purchase the client reports to the server for checking: the store, the buyer and the receipt.
/// </summary>
[Serializable, ProtoContract(Name = @"NetPurchaseInfo")]
public class NetPurchaseInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"market", DataFormat = DataFormat.TwosComplement)]
	public MarketType market = default(MarketType);

	[ProtoMember(2, IsRequired = false, Name = @"platform", DataFormat = DataFormat.TwosComplement)]
	public PlatformCode platform = default(PlatformCode);

	[ProtoMember(3, IsRequired = false, Name = @"usertype", DataFormat = DataFormat.TwosComplement)]
	public UserType usertype = default(UserType);

	[ProtoMember(4, IsRequired = false, Name = @"country", DataFormat = DataFormat.TwosComplement)]
	public CountryCode country = default(CountryCode);

	[ProtoMember(5, IsRequired = false, Name = @"language", DataFormat = DataFormat.TwosComplement)]
	public LanguageCode language = default(LanguageCode);

	[ProtoMember(6, IsRequired = false, Name = @"purchase_seq", DataFormat = DataFormat.FixedSize)]
	public ulong purchase_seq = default(ulong);

	[ProtoMember(7, IsRequired = false, Name = @"store_prod_id", DataFormat = DataFormat.Default)]
	public string store_prod_id = default(string);

	[ProtoMember(8, IsRequired = false, Name = @"phone_idx", DataFormat = DataFormat.Default)]
	public string phone_idx = default(string);

	[ProtoMember(9, IsRequired = false, Name = @"receipt_key", DataFormat = DataFormat.Default)]
	public string receipt_key = default(string);

	[ProtoMember(10, IsRequired = false, Name = @"receipt", DataFormat = DataFormat.Default)]
	public string receipt = default(string);

	/// <summary>
	/// Set when an earlier purchase is restored rather than a new one made.
	/// </summary>
	[ProtoMember(11, IsRequired = false, Name = @"restore", DataFormat = DataFormat.Default)]
	public bool restore = default(bool);
}
