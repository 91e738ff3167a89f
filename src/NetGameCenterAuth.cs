using System;
using ProtoBuf;

/// <summary>
/// Game Center sign-in data.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGameCenterAuth")]
public class NetGameCenterAuth
{
}
