using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// The summary of a finished battle as the server counted it.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGameResultInfo")]
public class NetGameResultInfo
{
	[ProtoMember(1, Name = @"reward_data_list", DataFormat = DataFormat.Default)]
	public List<NetRewardData> reward_data_list = new List<NetRewardData>();
}
