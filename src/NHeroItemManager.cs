/*
 * Drives the hero item screen. On start it records the stage it came from as the session's target,
 * then marks the hero item stage as current and pushes it. Its buttons route to other stages by
 * setting the session's target stage and calling LoadToSceneStage. A static instance field lets
 * the screen's GUI reach it, and UpdatePlayer looks up the selected card in the troop inventory
 * before starting the player refresh coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NHeroItemManager : NManagerBase
{
    public static NHeroItemManager sm_Instance = null;

    public NPlayer m_HeroItemPlayer;

    protected override void Awake()
    {
        base.Awake();
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        // 세션 스테이지를 갱신합니다.
        if (NSession.sm_Session)
        {
            // The old current stage must become the target before CurrentStage is overwritten;
            // swapping these two assignments would lose it.
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_HeroItem;
            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    public void UpdatePlayer()
    {
        NCardInstance cardInst = null;
        if (NSession.sm_Session != null)
        {
            // gui에 표시할 Card의 정보를 읽는다.
            cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst( NSession.sm_Session.SelectCardGuid );
        }

        if(cardInst != null)
        {
            StartCoroutine(UpdateHeroItemPlayerCo(cardInst));
        }
        else
        {
            // With no session or no matching card, a notice box is shown instead of the refresh.
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("NotExistCard"), null, string.Empty);
        }
    }

    //	ScreenFade
    public void ChangeToPreSceneStage()
    {
        // A click during a screen fade neither pops the stage stack nor starts a second load.
        if (IsScreenFadePresent()) return;

		// 세션 스테이지 전환.
        NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();		
        LoadToSceneStage();
	}

    public void ChangeToItemCombine()
    { 
		// 세션 스테이지 전환.
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ItemCombine;        
        LoadToSceneStage();
    }
    
    public void ChangeToDevilCrystalEnhance()
    { 
		// 세션 스테이지 전환.
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_DevilCrystalEnhance;        
        LoadToSceneStage();
    }
    
    public void ChangeToItemEnhance()
    { 
		// 세션 스테이지 전환.
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ItemEnhance;        
        LoadToSceneStage();
    }

	// -----------------------------------------------------

    public IEnumerator UpdateHeroItemPlayerCo(NCardInstance cardInst)
    {
        yield return null;
	}

}
