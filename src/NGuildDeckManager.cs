/*
 * Guild-war variant of the hero manager. It publishes itself in a static field from Awake until
 * OnDestroy, reports the guild-war troop type, and selects troop 1's spawn deck at index 0 once
 * the base Start has run.
 */
using UnityEngine;

public class NGuildDeckManager : NRtHeroManager 
{
	public static NGuildDeckManager sm_GuildDeckManagerInst = null;

	protected override void Awake()
	{
		base.Awake();
		sm_GuildDeckManagerInst = this;
	}

	protected override void Start()
	{
		base.Start();
		SetSpawnDeckList (NTroopsNo.TroopsNo_1, 0);
	}

	public override TroopType GetTroopType()
	{
		return TroopType.Troop_GuildWar;
	}
	
	protected override void SetCurrentStage(NSceneStage curStage)
	{
		if(NSession.sm_Session)
		{
			// The current stage is saved into ToSceneStage before it is overwritten; the guild
			// deck stage is then pushed onto the session's stage stack.
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_GuildDeck; 
			
			NSession.sm_Session.PushSceneStage (NSession.sm_Session.CurrentStage);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_GuildDeckManagerInst = null;
	}
}
