/*
 * Bundles the login platform and OS codes with one slot for each platform's own auth message. The
 * four auth slots start null, and a null slot is not written, so the receiver sees only the slots
 * the sender filled. platform_type and os_type go as varints of their enum values.
 */
using System;
using ProtoBuf;

/// <summary>
/// The sign-in the client logs in with: the platform, the device's OS and the platform's own auth data.
/// </summary>
[Serializable, ProtoContract(Name = @"NetPlatformAuthInfo")]
public class NetPlatformAuthInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"platform_type", DataFormat = DataFormat.TwosComplement)]
	public PlatformCode platform_type = default(PlatformCode);

	[ProtoMember(2, IsRequired = false, Name = @"os_type", DataFormat = DataFormat.TwosComplement)]
	public OSCode os_type = default(OSCode);

	[ProtoMember(3, IsRequired = false, Name = @"aosAuth", DataFormat = DataFormat.Default)]
	public NetGooglePlayAuth aosAuth = default(NetGooglePlayAuth);

	[ProtoMember(4, IsRequired = false, Name = @"iosAuth", DataFormat = DataFormat.Default)]
	public NetGameCenterAuth iosAuth = default(NetGameCenterAuth);

	[ProtoMember(5, IsRequired = false, Name = @"faceBookAuth", DataFormat = DataFormat.Default)]
	public NetFaceBookAuth faceBookAuth = default(NetFaceBookAuth);

	/// <summary>
	/// Holds a NetOneSdkAuth, whose DFLog travels inside this message as a further nested
	/// sub-message.
	/// </summary>
	[ProtoMember(6, IsRequired = false, Name = @"onesdkAuth", DataFormat = DataFormat.Default)]
	public NetOneSdkAuth onesdkAuth = default(NetOneSdkAuth);
}
