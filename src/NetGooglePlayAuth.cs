using System;
using ProtoBuf;

/// <summary>
/// Google Play sign-in data.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGooglePlayAuth")]
public class NetGooglePlayAuth
{
}
