/*
 * Deck-setup manager for the road trial. It follows the NRtHeroManager flow, and it holds the
 * static instance from Awake until OnDestroy. On Start it opens troop slot TroopsNo_1 at index 0,
 * and it reports the road trial troop type.
 */
using UnityEngine;

public class NRoadTrialDeckManager : NRtHeroManager
{
	public static NRoadTrialDeckManager sm_RoadTrialDeckInst = null;

	protected override void Awake()
	{
		base.Awake();
		sm_RoadTrialDeckInst = this;
	}

	protected override void Start()
	{
		base.Start();

		SetSpawnDeckList(NTroopsNo.TroopsNo_1, 0);
	}

	protected override void SetCurrentStage(NSceneStage curStage)
	{
		if (NSession.sm_Session)
		{
			// Records the stage being left in ToSceneStage, then marks this scene current and
			// pushes it onto the session's stage stack.
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_RoadTrialDeck;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_RoadTrialDeckInst = null;
    }

	public override TroopType GetTroopType()
    {
        return TroopType.Troop_RoadTrial;
    }

}
