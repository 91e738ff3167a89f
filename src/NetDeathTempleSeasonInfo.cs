using System;
using ProtoBuf;

/// <summary>
/// The current death temple season.
/// </summary>
[Serializable, ProtoContract(Name = @"NetDeathTempleSeasonInfo")]
public class NetDeathTempleSeasonInfo
{
}
