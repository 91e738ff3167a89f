/*
 * Carries a OneSDK login: the SDK user id and token at the top level, and a nested DFLog message
 * with device and account details. DFLog is written as a length-delimited sub-message inside field
 * 3. Its field numbers form a separate numbering, so DFLog's field 1 and the outer field 1 do not
 * clash.
 */
using System;
using ProtoBuf;

/// <summary>
/// OneSDK sign-in data: the SDK's user id and token, and the device details its log wants.
/// </summary>
[Serializable, ProtoContract(Name = @"NetOneSdkAuth")]
public class NetOneSdkAuth
{
	/// <summary>
	/// Every DFLog field but os is a string; a null string is left off the wire and reads back as
	/// null.
	/// </summary>
	[Serializable, ProtoContract(Name = @"DFLog")]
	public class DFLog
	{
		/// <summary>
		/// os is a plain int varint; 0 is not written, and a negative value would take 10 bytes.
		/// </summary>
		[ProtoMember(1, IsRequired = false, Name = @"os", DataFormat = DataFormat.TwosComplement)]
		public int os = default(int);

		[ProtoMember(2, IsRequired = false, Name = @"platform", DataFormat = DataFormat.Default)]
		public string platform = default(string);

		[ProtoMember(3, IsRequired = false, Name = @"userID", DataFormat = DataFormat.Default)]
		public string userID = default(string);

		[ProtoMember(4, IsRequired = false, Name = @"account", DataFormat = DataFormat.Default)]
		public string account = default(string);

		[ProtoMember(5, IsRequired = false, Name = @"mac", DataFormat = DataFormat.Default)]
		public string mac = default(string);

		[ProtoMember(6, IsRequired = false, Name = @"ip", DataFormat = DataFormat.Default)]
		public string ip = default(string);

		[ProtoMember(7, IsRequired = false, Name = @"device_model", DataFormat = DataFormat.Default)]
		public string device_model = default(string);

		[ProtoMember(8, IsRequired = false, Name = @"device_system", DataFormat = DataFormat.Default)]
		public string device_system = default(string);

		[ProtoMember(9, IsRequired = false, Name = @"device_ram", DataFormat = DataFormat.Default)]
		public string device_ram = default(string);

		[ProtoMember(10, IsRequired = false, Name = @"idfa", DataFormat = DataFormat.Default)]
		public string idfa = default(string);

		[ProtoMember(11, IsRequired = false, Name = @"device_id", DataFormat = DataFormat.Default)]
		public string device_id = default(string);
	}

	[ProtoMember(1, IsRequired = false, Name = @"UID", DataFormat = DataFormat.Default)]
	public string UID = default(string);

	[ProtoMember(2, IsRequired = false, Name = @"OathToken", DataFormat = DataFormat.Default)]
	public string OathToken = default(string);

	/// <summary>
	/// Starts as an empty DFLog rather than null, so callers can fill its fields without creating
	/// it first.
	/// </summary>
	[ProtoMember(3, IsRequired = false, Name = @"DFLogInfo", DataFormat = DataFormat.Default)]
	public DFLog DFLogInfo = new DFLog();
}
