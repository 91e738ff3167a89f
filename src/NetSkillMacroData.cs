/*
 * Groups the skill macro steps of one troop, named by troopType and troopsNo. skillmacro_info_list
 * is a repeated field: each step is written as its own sub-message in list order.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// The skill macro of one troop.
/// </summary>
[Serializable, ProtoContract(Name = @"NetSkillMacroData")]
public class NetSkillMacroData
{
	[ProtoMember(1, IsRequired = false, Name = @"troopType", DataFormat = DataFormat.TwosComplement)]
	public TroopType troopType = default(TroopType);

	[ProtoMember(2, IsRequired = false, Name = @"troopsNo", DataFormat = DataFormat.TwosComplement)]
	public NTroopsNo troopsNo = default(NTroopsNo);

	/// <summary>
	/// Starts as an empty list, so it is not null after construction; an empty list writes nothing.
	/// </summary>
	[ProtoMember(3, Name = @"skillmacro_info_list", DataFormat = DataFormat.Default)]
	public List<NetSkillMacroInfo> skillmacro_info_list = new List<NetSkillMacroInfo>();
}
