using System;
using ProtoBuf;

/// <summary>
/// A OneSDK purchase the server still waits to confirm.
/// </summary>
[Serializable, ProtoContract(Name = @"NetTWPurchaseRequestInfo")]
public class NetTWPurchaseRequestInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"order_id_onesdk", DataFormat = DataFormat.Default)]
	public string order_id_onesdk = default(string);
}
