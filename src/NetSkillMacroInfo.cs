using System;
using ProtoBuf;

/// <summary>
/// One step of a skill macro: the card (by group) and skill it fires, and the seconds it waits.
/// </summary>
[Serializable, ProtoContract(Name = @"NetSkillMacroInfo")]
public class NetSkillMacroInfo
{
	/// <summary>
	/// Position in the macro, counted from 1.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"macro_order", DataFormat = DataFormat.TwosComplement)]
	public byte macro_order = default(byte);

	[ProtoMember(2, IsRequired = false, Name = @"card_group", DataFormat = DataFormat.TwosComplement)]
	public int card_group = default(int);

	[ProtoMember(3, IsRequired = false, Name = @"skill_index", DataFormat = DataFormat.TwosComplement)]
	public int skill_index = default(int);

	[ProtoMember(4, IsRequired = false, Name = @"macro_wait_sec", DataFormat = DataFormat.TwosComplement)]
	public byte macro_wait_sec = default(byte);

	public NetSkillMacroInfo()
	{
	}

	public NetSkillMacroInfo(NetSkillMacroInfo rObject)
	{
		macro_order = rObject.macro_order;
		card_group = rObject.card_group;
		skill_index = rObject.skill_index;
		macro_wait_sec = rObject.macro_wait_sec;
	}
}
