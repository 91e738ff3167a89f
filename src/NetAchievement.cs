using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// Achievement changes the server attaches to a reply: the ids that are gone and the updated ones,
/// packed as AchievementParser reads them.
/// </summary>
[Serializable, ProtoContract(Name = @"NetAchievement")]
public class NetAchievement
{
	[ProtoMember(1, Name = @"deleteList", DataFormat = DataFormat.Default)]
	public List<uint> deleteList = new List<uint>();

	[ProtoMember(2, IsRequired = false, Name = @"updateRawData", DataFormat = DataFormat.Default)]
	public byte[] updateRawData = default(byte[]);
}
