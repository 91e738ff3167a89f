using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// What a stage will drop, told at its start: card and item indices and whether gold or ruby drops.
/// </summary>
[Serializable, ProtoContract(Name = @"NetDropRewardInfo")]
public class NetDropRewardInfo
{
	[ProtoMember(1, Name = @"drop_card_indices", DataFormat = DataFormat.Default)]
	public List<uint> drop_card_indices = new List<uint>();

	[ProtoMember(2, Name = @"drop_item_indices", DataFormat = DataFormat.Default)]
	public List<uint> drop_item_indices = new List<uint>();

	[ProtoMember(3, IsRequired = false, Name = @"is_drop_gold", DataFormat = DataFormat.Default)]
	public bool is_drop_gold = default(bool);

	[ProtoMember(4, IsRequired = false, Name = @"is_drop_ruby", DataFormat = DataFormat.Default)]
	public bool is_drop_ruby = default(bool);
}
