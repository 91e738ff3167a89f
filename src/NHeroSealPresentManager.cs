/*
 * Runs the seal presentation scene for one hero. On start it records the scene stage in the
 * session and rebuilds the selected hero card as the on-screen player with full health and mana.
 * At the next end of frame it spawns the seal effect prefab at the player's position. sm_Instance
 * is set in Awake and cleared in OnDestroy, so it is non-null only while this manager exists.
 * SealPresentEnd hides the player, and ChangeToHero moves on to the hero stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NHeroSealPresentManager : NManagerBase
{	
	public NPlayer			m_Player;
	public static NHeroSealPresentManager sm_Instance = null;

	public string m_SealPreFabEffPath;
	
	public NHeroSealPresentManager() : base()
	{
	}

    protected override void Awake()
	{
        base.Awake();

        sm_Instance = this;
    }

	// Use this for initialization
	protected override void Start ()
	{
		base.Start();

		if( NSession.sm_Session )
		{
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Hero;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_SealPresent;
			NSession.sm_Session.PushSceneStage( NSession.sm_Session.CurrentStage );
		}

		UpdatePlayerList();

		StartCoroutine( SealPresentBegin() );
	}
	
	protected override void OnDestroy()
	{
        base.OnDestroy();

		sm_Instance = null;
	}

    public override void ChangeToHero()
    {
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Hero;

		LoadToSceneStage();
    }

	public void UpdatePlayerList()
	{
		if(m_Player != null) 
		{
			// The card to show is looked up by the guid the session holds; if that card is not in
			// the troop inventory, the player stays unbuilt.
			NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);			
			if( cardInst != null )
			{
				m_Player.BuildPlayer( cardInst, false );
				// Health and mana start at their totals, so the presented hero is always shown at
				// full values.
				m_Player.m_Ability.Hp = m_Player.m_Ability.GetTotalLifeMax( null );
				m_Player.m_Ability.Mana = m_Player.m_Ability.GetTotalManaMax( null );

				if( m_Player.m_Ai != null )
				{
					m_Player.m_Ai.AniState_Stand(001);
					m_Player.m_Ai.PlayAniState("idlestand", 0, 0.0f);
				}
			}
		}
	}

	public IEnumerator SealPresentBegin()
	{
		yield return new WaitForEndOfFrame();

		if( m_Player != null && m_Player.m_Ai != null)
		{
			m_Player.m_Ai.AniState_Stand(1);	
		}

		// A failed load only logs the path, and the coroutine still finishes without any effect.
		GameObject resMtrlObj = AssetLoader.LoadAsset<GameObject>(m_SealPreFabEffPath, true, GameLoad.CachingType.Mortality_LoadStep);

		if(resMtrlObj != null)
		{				
			if(resMtrlObj != null && m_Player != null) 
			{				
				GameObject resInst = (GameObject)(Instantiate(resMtrlObj));
								
				resInst.transform.position = m_Player.transform.position;				
			}
		}
		else 
		{			
			Debug.Log("NHeroSealPresentManager::SealPresentBegin find " + m_SealPreFabEffPath);
		}

		yield return null;
	}

	public void SealPresentEnd()
	{
		if(m_Player != null) 
		{
			m_Player.gameObject.SetActive( false );
		}
	}	
}
