using UnityEngine;

/// <summary>
/// Deck setup manager for the survival mode; its troop type keeps the survival deck separate.
/// </summary>
public class NSurvivalDeckManager : NRtHeroManager
{
	protected override void Start()
	{
		base.Start();
		SetSpawnDeckList(NTroopsNo.TroopsNo_1, 0);
	}

	protected override void SetCurrentStage(NSceneStage curStage)
	{
		if (NSession.sm_Session)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_SurvivalDeck;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}
	}

	public override TroopType GetTroopType()
	{
		return TroopType.Troop_DeathTemple;
	}
}
