/*
 * Runs the PVP deck screen as the deck-scene manager: Awake publishes the instance in a static
 * field that OnDestroy clears, and Start calls SetSpawnDeckList for PVP troop 1.
 */
using UnityEngine;

public class NChallengeDeckManager : NRtHeroManager
{
	public static NChallengeDeckManager sm_ChallengeDeckInst = null;

	protected override void Awake()
	{
		base.Awake();
		sm_ChallengeDeckInst = this;
	}

	protected override void Start()
	{
		base.Start();
		SetSpawnDeckList(NTroopsNo.TroopsNo_1, 0);
	}

	public override TroopType GetTroopType()
	{
		return TroopType.Troop_Pvp;
	}

	protected override void SetCurrentStage(NSceneStage curStage)
	{
		if (NSession.sm_Session)
		{
			// The old CurrentStage is copied into ToSceneStage before it is overwritten, so these
			// two assignments must stay in this order.
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_ChallengeDeck;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_ChallengeDeckInst = null;
	}

}
