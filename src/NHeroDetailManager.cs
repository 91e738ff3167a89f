/*
 * Runs the hero detail scene. Start records the scene stage in the session, plays the intro
 * cutscene and asks for the static CardInstance's assets to load. When loading ends,
 * OnEndInstanceAssetLoad starts UpdatePlayerCo, which rebuilds the display player, refills its
 * stats, sets its animations and passes the card and player to the GUI. The camera is framed on
 * the player only once the cutscene has stopped playing: either in that coroutine or once in
 * Update after a model exists. OnDestroy clears the static instance and card.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class NHeroDetailManager : NManagerBase
{
    /// <summary>
    /// Set in Awake and reset to null in OnDestroy.
    /// </summary>
    public static NHeroDetailManager sm_Instance = null;
    public string		m_SpawnEffPath;
    
    public NPlayer		m_DetailPlayer;
    public float		m_IntroWaitTime;

    public NMainCamera	m_MainCamera;
    public GameObject	m_CamPosDetail;
    public GameObject	m_CamTarDetail;
    public float		m_CamHeightOffset;
    public CinemaDirector.Cutscene      m_PresentCutScene;

    /// <summary>
    /// Static, so it can be assigned before this scene starts; Start then loads whatever it holds.
    /// </summary>
    public static NCardInstance CardInstance { get; set; }

    /// <summary>
    /// Keeps the one-time camera framing in Update from repeating every frame.
    /// </summary>
    protected bool			m_InitCamera;

    // Init
    protected override void Awake()
    {
        base.Awake();
        sm_Instance = this;
    }

    protected override void Start()
    {
        if (NSession.sm_Session)
        {
            // Remembers the previous stage before switching to hero detail, then pushes the new
            // stage so ChangeToPreStage can pop back.
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_HeroDetail;
            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }        

        base.Start();

        if (m_PresentCutScene != null)
        {
            m_PresentCutScene.Play();
        }

        // Forced because CardInstance already equals itself, so the early return in UpdatePlayer
        // would otherwise skip loading.
        UpdatePlayer(CardInstance, true);
    }
    
    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
        CardInstance = null;
    }
        
    protected override void Update()
    {
        base.Update();

        // Waits until a model is built and the cutscene has finished; with no cutscene assigned,
        // this framing never runs.
        if(m_InitCamera==false && m_DetailPlayer!=null && m_DetailPlayer.ModelObjList.Count > 0 && m_PresentCutScene && (!m_PresentCutScene.IsPlaying))
        {
            m_InitCamera = true;

            List<GameObject> zoomObjList = new List<GameObject>();
            zoomObjList.Add(m_DetailPlayer.gameObject);

            float zoomRatio = m_MainCamera.GetZoomRatio() + 0.1f;
            Vector3 vecHit = m_DetailPlayer.GetHitPosition();
            Vector3 vecView = m_DetailPlayer.GetViewPosition();

            // Blends hit and view positions, e.g. a zoom ratio of 0.4 becomes 0.5 and gives the
            // midpoint, while 0.9 becomes 1.0 and gives the hit position alone.
            Vector3 camTarPos = vecHit * zoomRatio + vecView * (1.0f - zoomRatio);
            // The camera offset is the fixed detail camera point minus the blended target.
            m_MainCamera.SetCameraFit(zoomObjList, 0.0f, m_CamPosDetail.transform.position - camTarPos, camTarPos);
        }
    }
    
    public void UpdatePlayer(NCardInstance cardInst, bool bForce = false )
    {
        // Passing the card already shown does nothing unless bForce is set.
        if (CardInstance == cardInst && bForce==false)
            return;

        CardInstance = cardInst;		
        if (CardInstance == null)
        {
            Debug.Log("UpdatePlayer::CardInstance is null");
            return;
        }

		uint CostumeID_Custom = (uint)cardInst.BaseInfo.costume_index;
		// Loading finishes asynchronously and then calls OnEndInstanceAssetLoad.
		StartInstanceAssetModelLoading(CardInstance.CardData, (int)CostumeID_Custom, CardInstance.IsSuccessor);
    }

    public override void OnEndInstanceAssetLoad()
    {
        StopCoroutine(UpdatePlayerCo());
        StartCoroutine(UpdatePlayerCo());
    }

    public IEnumerator UpdatePlayerCo()
    {
        if (CardInstance == null)
        {
            yield return null;
        }

        if (m_DetailPlayer)
        {
            m_DetailPlayer.ClearModel();
            m_DetailPlayer.BuildPlayer(CardInstance, false);

            // The display player starts with full life and mana.
            m_DetailPlayer.m_Ability.Hp = m_DetailPlayer.m_Ability.GetTotalLifeMax();
            m_DetailPlayer.m_Ability.Mana = m_DetailPlayer.m_Ability.GetTotalManaMax();
            if (m_DetailPlayer.m_Ai != null)
            {
                m_DetailPlayer.m_Ai.AniState_Stand((int)ANI_STAND_TYPE.ANI_STAND_TYPE_BATTLE);
                m_DetailPlayer.m_Ai.PlayAniState("idlestand");
                m_DetailPlayer.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);
            }
        }

        if (NSceneHeroDetailRootGui.sm_Instance != null)
        {
            NSceneHeroDetailRootGui.sm_Instance.SetItemInvenCardInst(CardInstance);
            NSceneHeroDetailRootGui.sm_Instance.SetSkillInvenPlayer(m_DetailPlayer);
        }

        // Same framing as in Update, applied right after a rebuild if the cutscene is already
        // over.
        if (m_PresentCutScene && (!m_PresentCutScene.IsPlaying))
        {
            List<GameObject> zoomObjList = new List<GameObject>();
            zoomObjList.Add(m_DetailPlayer.gameObject);
            
            float zoomRatio = m_MainCamera.GetZoomRatio() + 0.1f;
            Vector3 vecHit = m_DetailPlayer.GetHitPosition();
            Vector3 vecView = m_DetailPlayer.GetViewPosition();

            Vector3 camTarPos = vecHit * zoomRatio + vecView * (1.0f - zoomRatio);
            m_MainCamera.SetCameraFit(zoomObjList, 0.0f, m_CamPosDetail.transform.position - camTarPos, camTarPos);
        }

        // Holds the coroutine for the intro wait before it ends.
        if(m_IntroWaitTime > 0)
            yield return new WaitForSeconds(m_IntroWaitTime);

        yield return null;
    }  

    public void ChangeToPreStage()
    {
        // Ignores the request while a screen fade is in progress.
        if (IsScreenFadePresent())
        {
            return;
        }

        if (NSession.sm_Session != null) {
            NSession.sm_Session.ToSceneStage= NSceneStage.SceneStage_Lobby;
            // The destination comes from the stage stack pushed in Start.
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
        }
        LoadToSceneStage();
    }

	//-------------------------------------------------------------------------------------------
	// 카메라
	//-------------------------------------------------------------------------------------------
	public override void OnNotify_CameraZoom()
    {
        if (m_MainCamera != null && m_DetailPlayer != null)
        {
            float zoomRatio = m_MainCamera.GetZoomRatio();

            Vector3 vecHit = m_DetailPlayer.GetHitPosition();
            Vector3 vecView = m_DetailPlayer.GetViewPosition();

            // Unlike the initial framing, the zoom ratio is used here without the 0.1 bias.
            m_MainCamera.CamTarPos = vecHit * zoomRatio + vecView * (1.0f - zoomRatio);
        }
    }
}
