using System;
using ProtoBuf;

/// <summary>
/// A player on a death temple ranking.
/// </summary>
[Serializable, ProtoContract(Name = @"NetDeathTempleRankingInfo")]
public class NetDeathTempleRankingInfo
{
}
