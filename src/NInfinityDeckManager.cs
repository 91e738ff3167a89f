using UnityEngine;

/// <summary>
/// Deck setup manager for the infinity towers: the angel tower's deck or the gold (devil) tower's,
/// as the tower chosen in the inventory.
/// </summary>
public class NInfinityDeckManager : NRtHeroManager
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
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_InfinityDeck;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}
	}

	public override TroopType GetTroopType()
	{
		if (NInfiniteInven.sm_Instance != null && !NInfiniteInven.sm_Instance.IsAngelTower)
			return TroopType.Troop_DevilTower;
		return TroopType.Troop_AngelTower;
	}
}
