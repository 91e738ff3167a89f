using System;
using ProtoBuf;

/// <summary>
/// Facebook sign-in data.
/// </summary>
[Serializable, ProtoContract(Name = @"NetFaceBookAuth")]
public class NetFaceBookAuth
{
}
