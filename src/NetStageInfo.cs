using System;
using ProtoBuf;

/// <summary>
/// The player's stage progress, kept by NStageInstance.
/// </summary>
[Serializable, ProtoContract(Name = @"NetStageInfo")]
public class NetStageInfo
{
}
