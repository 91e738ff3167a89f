/*
 * Reuses the hero deck info view, reporting the PvP troop type to its base.
 */
using UnityEngine;

public class NChallengeDeckInfoGui : NHeroDeckInfoGui 
{
	public	NChallengeDeckInfoGui()
	{
		
	}

	protected override void Start ()
	{
		base.Start();
	}
		
	public override TroopType GetTroopType()
	{
		return TroopType.Troop_Pvp;
	}
}
