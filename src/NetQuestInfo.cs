using System;
using ProtoBuf;

/// <summary>
/// The player's state of one quest; selecte_reward_index is -1 until a reward is chosen.
/// </summary>
[Serializable, ProtoContract(Name = @"NetQuestInfo")]
public class NetQuestInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"quest_index", DataFormat = DataFormat.TwosComplement)]
	public int quest_index = default(int);

	[ProtoMember(2, IsRequired = false, Name = @"selecte_reward_index", DataFormat = DataFormat.ZigZag)]
	public sbyte selecte_reward_index = default(sbyte);
}
