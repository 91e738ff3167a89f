using System;
using ProtoBuf;

/// <summary>
/// The player's story progress.
/// </summary>
[Serializable, ProtoContract(Name = @"NetStoryInfo")]
public class NetStoryInfo
{
}
