using System;

/// <summary>
/// One troop placement of a card: which troop, which squad of it and which slot (1-based, 0 for
/// none).
/// </summary>
[Serializable]
public class NetCardTroopInfo
{
	public TroopType troop_type;
	public NTroopsNo troop_no;
	public byte troop_slot;

	public NetCardTroopInfo()
	{
	}

	public NetCardTroopInfo(NetCardTroopInfo rObject)
	{
		troop_type = rObject.troop_type;
		troop_no = rObject.troop_no;
		troop_slot = rObject.troop_slot;
	}
}
