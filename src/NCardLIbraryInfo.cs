using System;
using ProtoBuf;

/// <summary>
/// One card of the user's card library (book): the card is owned, and whether it reached the max
/// level once.
/// </summary>
[Serializable, ProtoContract(Name = @"card_library_info")]
public class NCardLIbraryInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"card_index", DataFormat = DataFormat.TwosComplement)]
	public uint card_index = default(uint);

	[ProtoMember(2, IsRequired = false, Name = @"is_max_level", DataFormat = DataFormat.Default)]
	public bool is_max_level = default(bool);
}
