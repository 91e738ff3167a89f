/*
 * Runs the hero deck screen for raids. It registers a static instance, loads the selected troop's
 * deck as the spawn deck at start, and marks the session as being in the raid deck stage.
 */
using UnityEngine;

public class NRaidDeckManager : NRtHeroManager
{
	public static NRaidDeckManager sm_RaidDeckInst = null;

	protected override void Awake()
	{
		base.Awake();
		sm_RaidDeckInst = this;
	}

	protected override void Start()
	{
		base.Start();
		if (NCardTroopInven.sm_Instance)
			SetSpawnDeckList(NCardTroopInven.sm_Instance.SelectedTroopsNo, (byte)0);
	}

	public override TroopType GetTroopType()
	{
		return TroopType.Troop_Raid;
	}

	protected override void SetCurrentStage(NSceneStage curStage)
	{
		if (NSession.sm_Session)
		{
			// The stage being left is stored as the destination before the raid deck stage is made
			// current and pushed on the stage stack.
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_RaidDeck;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_RaidDeckInst = null;
	}
}
