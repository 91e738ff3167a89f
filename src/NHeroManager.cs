/*
 * Runs the hero scene: camera placement, the intro cutscene, switching between hero detail and
 * deck views, and moving to other scene stages. Start reads NSession's SessionAction and last
 * stage to decide whether to skip the spawn effect, go straight to detail, or apply a pending
 * troop in, out or move. It then starts a coroutine that sets the root GUI to Detail or Deck one
 * frame later. Update frames the camp formation once after the cutscene ends in Deck view, and
 * consumes the emotion signal. Spawn, player-list and troop-type hooks are meant to be overridden
 * by subclasses.
 */
using UnityEngine;
using CinemaDirector;
using System.Collections.Generic;
using System.Collections;

public class NHeroManager : NManagerBase
{
    public NPlayer[] m_PlayerList;

    /// <summary>
    /// Passed to SetSpawnDeckList when ChangeToPreStage leaves a detail view that the session
    /// opened.
    /// </summary>
    public NTroopsNo m_SpawnTroopsNo;

    public NUpdateCardInstInfo m_selectCard;

    public Cutscene m_PresentCutScene;
    public NMainCamera m_MainCamera;
    public GameObject m_CamPosDetail;
    public GameObject m_CamTarDetail;
    public Vector2 m_MainCamMax;
    public GameObject m_PlayerDetailObj;

    public GameObject m_CampGroupObj;
    public GameObject[] m_CampTypeList;

    /// <summary>
    /// Set true in Start when the session arrives with the HeroDetail action.
    /// </summary>
    protected bool m_SkipSpawnEff = false;

    /// <summary>
    /// True when hero detail was requested from the Item or Invade stage. ChangeToPreStage then
    /// leaves the scene instead of dropping back to Deck view, and clears the flag.
    /// </summary>
    protected bool m_DirectDetail = false;
    public bool DirectDetail
    {
        get { return m_DirectDetail; }
        set { m_DirectDetail = value; }
    }

    /// <summary>
    /// Saved when entering detail view, and restored by the non-detail branch of
    /// SetHeroDetailCamera.
    /// </summary>
    protected Vector3 m_CamPosBackup;

    protected NPlayer m_PlayerDetail;
    public NPlayer PlayerDetail
    {
        get { return m_PlayerDetail; }
    }

    /// <summary>
    /// Guards the one-time formation framing in Update. SetHeroDetailCamera sets it so that framing
    /// is skipped, and SetCameraForDirectDetail clears it so framing runs again after the replayed
    /// cutscene.
    /// </summary>
    protected bool m_InitCamera = false;
    public Vector3 m_CamTarOffset;

    /// <summary>
    /// Raised by SetEmotionSignal and cleared by Update, so several signals in one frame cause one
    /// refresh.
    /// </summary>
    protected bool m_EmotionSignal = false;

    /// <summary>
    /// SetHeroDetailCamera only ever writes 2 or 1 here, and returns early when the requested mode
    /// is already current.
    /// </summary>
    protected int m_DetailMode = 0; // 0 : None, 1 : Normal, 2 : Detail

    public int DetailMode { get { return m_DetailMode; } set { m_DetailMode = value; } }

    public static NHeroManager sm_Instance = null;
    protected override void Awake()
    {
        base.Awake();
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        SetCurrentStage(NSceneStage.SceneStage_Hero);

        if (NSession.sm_Session != null && NSession.sm_Session.SessionAction == NSessionAction.SessionAction_HeroDetail)
        {
            // A HeroDetail arrival from the Item or Invade stage goes straight to detail. Arrivals
            // from other stages only skip the spawn effect.
            m_SkipSpawnEff = true;
            switch (NSession.sm_Session.LastSceneStage())
            {
                case NSceneStage.SceneStage_Item:
                case NSceneStage.SceneStage_Invade:
                    m_DirectDetail = true;
                    break;
                default:
                    // do nothing
                    break;
            }
        }

        // Outside a troop-out, the deck GUI is refreshed for the selected troop number before the
        // action switch below.
        if (NSession.sm_Session.SessionAction != NSessionAction.SessionAction_TroopOut)
            if (NHeroDeckInfoGui.sm_Instance)
                NHeroDeckInfoGui.sm_Instance.OnChange_TroopNo((int)NCardTroopInven.sm_Instance.SelectedTroopsNo);

        if (NUserInstance.sm_Instance != null)
            NUserInstance.sm_Instance.ProcessTutorial();

        if (NSession.sm_Session != null)
        {
            switch (NSession.sm_Session.SessionAction)
            {
                case NSessionAction.SessionAction_TroopIn:
                    if (NHeroDeckInfoGui.sm_Instance)
                        NHeroDeckInfoGui.sm_Instance.UpdateTroopIn();
                    // Each troop branch resets SessionAction to None, so the cutscene check
                    // further down lets the cutscene play after it.
                    NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
                    SetTroopEditCamera();
                    break;
                case NSessionAction.SessionAction_TroopOut:
                    {
                        // Looks up the card named by the session's SelectCardGuid. If the card no
                        // longer exists, a notice opens and Start returns early, so the
                        // detail-mode coroutine and the cutscene are never started.
                        NCardInstance card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);

                        if (card == null)
                        {
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("NotExistCard"), null, string.Empty);
                            return;
                        }

                        // The coroutine runs on the session object rather than on this component,
                        // using the card's current troop number for this manager's troop type.
                        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopsCardChange(card, GetTroopType(), card.GetTroopNo(GetTroopType()), 0, true));
                        NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
                    }
                    break;
                case NSessionAction.SessionAction_TroopMove:
                    if (NHeroDeckInfoGui.sm_Instance)
                        NHeroDeckInfoGui.sm_Instance.UpdateTroopIn();
                    NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
                    SetTroopEditCamera();
                    break;
            }           
        }

        // The mode switch waits for the end of this frame through the coroutine.
        StartCoroutine(OpenHeroDetailMode());

        // Only an arrival that still carries the HeroDetail action skips the intro cutscene.
        if (m_PresentCutScene != null && NSession.sm_Session != null && NSession.sm_Session.SessionAction != NSessionAction.SessionAction_HeroDetail)
            m_PresentCutScene.Play();

        m_selectCard = null;
    }

    public IEnumerator OpenHeroDetailMode()
    {
        // Waiting until the end of the frame lets this frame's other Start calls run before the
        // root GUI's mode is set.
        yield return new WaitForEndOfFrame();
        if (NSession.sm_Session != null && NSession.sm_Session.SessionAction == NSessionAction.SessionAction_HeroDetail)
        {
            if (NSceneHeroRootGui.sm_Instance != null)
                NSceneHeroRootGui.sm_Instance.SetHeroDetailMode(NSceneHeroRootGui.NHeroDetailMode.Detail);
        }
        else
        {
            if (NSceneHeroRootGui.sm_Instance != null)
                NSceneHeroRootGui.sm_Instance.SetHeroDetailMode(NSceneHeroRootGui.NHeroDetailMode.Deck, false);
        }
    }

    protected override void OnDestroy()
    {
        // Leaving the scene clears the NewMark flag on troop cards.
        if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
            NCardTroopInven.sm_Instance.TroopDic.ClearCardFlag(NTroopDic.NTroopFlagClear.NewMark);

        base.OnDestroy();
        sm_Instance = null;

        m_selectCard = null;
    }

    protected override void Update()
    {
        base.Update();

        // Framing runs once, only in Deck view, and only after the cutscene has stopped. If no
        // cutscene is assigned, the check fails and framing never happens here.
        if (NSceneHeroRootGui.sm_Instance != null && NSceneHeroRootGui.sm_Instance.HeroDetailMode == NSceneHeroRootGui.NHeroDetailMode.Deck && !m_InitCamera)
        {
            if (m_PresentCutScene && !m_PresentCutScene.IsPlaying)
            {
                m_InitCamera = true;
                NFormationType type = NCardTroopInven.sm_Instance.GetCampFormation(NCardTroopInven.sm_Instance.SelectedTroopType, NCardTroopInven.sm_Instance.SelectedTroopsNo);
                // An unset formation falls back to FormationType_32 for picking camp objects.
                if (type == NFormationType.FormationType_None)
                    type = NFormationType.FormationType_32;

                List<GameObject> targetObjList = new List<GameObject>();

                if (sm_Instance != null)
                {
                    GameObject[] camObjList = GetCampObjList(type);
                    if (camObjList != null)
                        targetObjList.AddRange(camObjList);
                }

                // Fits the camp objects while keeping the current direction from the target to the
                // camera. With no camp objects, the camera just moves to look at m_CamTarDetail.
                if (targetObjList != null && targetObjList.Count > 0)
                    m_MainCamera.SetCameraFit(targetObjList, 0.0f, m_MainCamera.CamPos - m_CamTarDetail.transform.position, m_CamTarDetail.transform.position);
                else
                    m_MainCamera.SetCameraMove(m_MainCamera.CamPos, m_CamTarDetail.transform.position, false);
            }
        }

        // hero eff
        if(m_EmotionSignal)
        {
            // The flag is cleared before the refresh.
            m_EmotionSignal = false;

            NSceneHeroV3RootGui v3gui = null;
            if (NSceneHeroRootGui.sm_Instance != null)
                v3gui = NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui;
            
            if(v3gui != null && v3gui.m_HeroDeckAbilityGui != null)
            {
                v3gui.m_HeroDeckAbilityGui.UpdateHeroDeckAbilityGui(GetTroopType());
            }
        }
    }

    public override void OnNotify_CameraZoom()
    {
        if (m_PlayerDetail != null && m_MainCamera != null)
        {
            float zoomRatio = m_MainCamera.GetZoomRatio();

            Vector3 hitPos = m_PlayerDetail.GetHitPosition();
            Vector3 viewPos = m_PlayerDetail.GetViewPosition();

            // Linear blend between the two positions. A ratio of 1 aims at the hit position and 0
            // at the view position. For example, a ratio of 0.25 with hit y 2 and view y 1 gives y
            // 1.25, before m_CamTarOffset is added.
            Vector3 camTarPos = (hitPos * zoomRatio) + viewPos * (1.0f - zoomRatio);

            m_MainCamera.CamTarPos = camTarPos + m_CamTarOffset;
        }
    }

    public void SetHeroDetailCamera(bool detailCam, bool backUpCam = true)
    {
        if (m_MainCamera == null || m_CamPosDetail == null || m_CamTarDetail == null)
            return;

        // A repeated request for the current mode does nothing, so a second detail call cannot
        // overwrite the saved normal camera position.
        if ((m_DetailMode == 2 && detailCam) || (m_DetailMode == 1 && !detailCam))
            return;

        if (detailCam)
        {
            // Setting this stops Update from reframing the camp while detail is shown.
            m_InitCamera = true;

            if (m_PresentCutScene != null && m_PresentCutScene.IsPlaying)
            {
                // A running cutscene is jumped to its end and stopped so it does not keep steering
                // the camera.
                m_PresentCutScene.SetRunningTime(m_PresentCutScene.Duration);
                m_PresentCutScene.Stop();
            }

            // m_MainCamMax.y caps the zoom distance in detail view and m_MainCamMax.x in normal
            // view.
            m_MainCamera.m_ZoomDistMax = m_MainCamMax.y;

            // Passing false keeps the earlier saved position, so the return goes back there.
            if (backUpCam)
                m_CamPosBackup = m_MainCamera.CamPos;

            List<GameObject> targetObjList = new List<GameObject>();
            targetObjList.Add(m_PlayerDetail.gameObject);
            Vector3 center = m_PlayerDetail.GetHitPosition() + m_CamTarOffset;
            // Frames the detail player around its hit position plus m_CamTarOffset, keeping the
            // direction from that center to m_CamPosDetail.
            m_MainCamera.SetCameraFit(targetObjList, 0.0f, m_CamPosDetail.transform.position - center, center);

            Vector3 autoZoom = Vector3.zero;
            autoZoom.x = 1.8f;
            // Auto-pan is along x only: 1.8 in detail view and 2.2 in normal view. The first
            // argument is a quarter of that, 0.45 and 0.55.
            m_MainCamera.SetCameraAutoPan(true, autoZoom / 4.0f, autoZoom);
        }
        else
        {
            m_MainCamera.m_ZoomDistMax = m_MainCamMax.x;

            Vector3 autoZoom = Vector3.zero;
            autoZoom.x = 2.2f;
            m_MainCamera.SetCameraAutoPan(true, autoZoom / 4.0f, autoZoom);

            // While the cutscene plays, the camera is left to it instead of moving back.
            if (m_PresentCutScene == null || !m_PresentCutScene.IsPlaying)
                m_MainCamera.SetCameraMove(m_CamPosBackup, m_CamTarDetail.transform.position, false);
        }

        if (detailCam)
            m_DetailMode = 2;
        else
            m_DetailMode = 1;
    }

    public void SetTroopEditCamera()
    {
        if (m_MainCamera == null || m_CamTarDetail == null)
            return;

        Vector3 center = m_CamTarDetail.transform.position;
        Vector3 camDir = new Vector3(0.0f, 10.0f, -5.0f);

        // Places the camera 12 units from center, along the direction from center toward (0, 10,
        // -5). With center at the origin this is about (0, 10.73, -5.37).
        m_MainCamera.SetCameraMove((camDir - center).normalized * 12.0f + center, center, false);
    }

    public virtual void ChangeToPreStage()
    {
        // Ignored while a screen fade is running.
        if (IsScreenFadePresent() == true)
        {
            return;
        }

        if (NSession.sm_Session.LastSceneStage() == NSceneStage.SceneStage_Game)
        {
            // Coming back from the game pops one stage and sends the scene to the adventure stage.
            NSession.sm_Session.PopSceneStage();

            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Aventure;
        }
        else if (! m_DirectDetail && NSceneHeroRootGui.sm_Instance != null && NSceneHeroRootGui.sm_Instance.HeroDetailMode == NSceneHeroRootGui.NHeroDetailMode.Detail)
        {
            // In Detail view without a direct arrival, back only returns to Deck view and loads
            // nothing. If the session opened the detail, the deck for m_SpawnTroopsNo is spawned
            // and the cutscene restarts.
            bool isSessionAction = false;
            if (NSession.sm_Session.SessionAction == NSessionAction.SessionAction_HeroDetail)
                isSessionAction = true;

            NSceneHeroRootGui.sm_Instance.SetHeroDetailMode(NSceneHeroRootGui.NHeroDetailMode.Deck);
            if (isSessionAction)
            {
                NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
                SetSpawnDeckList(m_SpawnTroopsNo);
                SetCameraForDirectDetail();
            }
            return;
        }
        else
        {
            // Otherwise the scene goes to the stage popped from the session's stack.
            m_DirectDetail = false;
            if(NSession.sm_Session)
            {
                NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;

                NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
            }
        }

        LoadToSceneStage();
    }

    public void ChangeToItem()
    {
        if (NSession.sm_Session)
        {
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Item;
        }

        LoadToSceneStage();
    }

    public void ChangeToCostume()
    {
        if (NSession.sm_Session)
        {
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Costume;
        }

        LoadToSceneStage();
    }

    public void ChangeToItemEnhance()
    {
        if (NSession.sm_Session)
        {
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ItemEnhance;
        }

        LoadToSceneStage();
    }

    public void ChangeToShowcase()
    {
        if (NSession.sm_Session)
        {
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ShowcaseLoading;

            NCardInstance cardInfo = null;
            
            if (NCardTroopInven.sm_Instance != null)
                cardInfo = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
            // Records the selected card's data index only when the card is found in the troop
            // inventory.
            if (cardInfo != null)
                NSession.sm_Session.m_SelectCardDataIndex = cardInfo.CardData.m_CardIndex;
        }

        LoadToSceneStage();
    }

    public virtual void ChangeToDetail()
    {
        if (NSession.sm_Session)
        {
            NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;

            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Detail;
        }

        LoadToSceneStage();
    }
    
    public void ChangeToGameView()
    {
        if (NSession.sm_Session != null)
        {
            // Cleared first so that cards from an earlier request are not sent again.
            NSession.sm_Session.m_SelectCardInstList.Clear();

            // Detail view sends only the detail hero, looked up by its sequence. Otherwise every
            // non-null card of the selected troop's deck is sent.
            if (NSceneHeroRootGui.sm_Instance.HeroDetailMode == NSceneHeroRootGui.NHeroDetailMode.Detail)
            {
                if (NRtHeroManager.sm_RtInstance != null &&
                    NRtHeroManager.sm_RtInstance.PlayerDetail != null &&
                    NRtHeroManager.sm_RtInstance.PlayerDetail.CardInst != null)
                {
                    NCardInstance inst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NRtHeroManager.sm_RtInstance.PlayerDetail.CardInst.Card_Seq);
                    if (inst != null)
                        NSession.sm_Session.m_SelectCardInstList.Add(inst);
                }
            }
            else
            {
                NCardInstance[] cardList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(NCardTroopInven.sm_Instance.SelectedTroopType, NCardTroopInven.sm_Instance.SelectedTroopsNo);

                if(cardList == null || cardList.Length == 0)
                {
                    // An empty or missing deck shows a notice and returns before the game view is
                    // requested.
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Troop_No_Info"), null, string.Empty);
                    return;
                }

                foreach (NCardInstance card in cardList)
                {
                    if (card != null)
                        NSession.sm_Session.m_SelectCardInstList.Add(card);
                }
            }
        }

        // Requested even when no session exists.
        NStageInstance.sm_Instance.SendStartGameView();
    }

    /// <summary>
    /// Empty hook. ChangeToPreStage calls it to respawn the deck.
    /// </summary>
    public virtual void SetSpawnDeckList(NTroopsNo troopsNo, byte deck_slot_pos = 0)
    {      
    }
	public virtual void SetSpawnDeckList(NTroopsNo troopsNo, NFormationType troopsType, byte deck_slot_pos)
	{
	}

	/// <summary>
	/// Empty hook for subclasses.
	/// </summary>
	public virtual void RemovePlayerList()
    {
    }

    /// <summary>
    /// Returns the first player whose card belongs to the given group. Null players, and players
    /// without card data, are skipped.
    /// </summary>
    public NPlayer FindPlayerByGroup(int group)
    {
        if (m_PlayerList == null)
            return null;

        foreach (NPlayer player in m_PlayerList)
        {
            if (player == null)
                continue;

            if (player.CardInst != null &&
                player.CardInst.CardData != null &&
                player.CardInst.CardData.m_CardGroup == group)
                return player;
        }

        return null;
    }

    /// <summary>
    /// Returns the first player whose card sequence matches, or null when none does.
    /// </summary>
    public NPlayer FindPlayer(ulong cardSeq)
    {
        if (m_PlayerList == null)
            return null;

        foreach (NPlayer player in m_PlayerList)
        {
            if (player == null)
                continue;

            if (player.CardInst != null && player.CardInst.Card_Seq == cardSeq)
                return player;
        }

        return null;
    }

    /// <summary>
    /// Used by the troop-out change in Start and by the ability refresh in Update. Subclasses can
    /// return another type.
    /// </summary>
    public virtual TroopType GetTroopType()
    {
        return TroopType.Troop_Base;
    }

    public override void OnEndInstanceAssetLoad()  
    {
        if (NSceneHeroRootGui.sm_Instance != null)
            NSceneHeroRootGui.sm_Instance.BuildDetailGui();
    }

    /// <summary>
    /// Resets the camera state and replays the cutscene from its start. Clearing m_InitCamera makes
    /// Update frame the camp again once the cutscene ends.
    /// </summary>
    public void SetCameraForDirectDetail()
    {
  		if(m_MainCamera)
		{
            m_MainCamera.SetNextCameraState(NCameraState.CameraState_None);
            m_MainCamera.SetCameraNone();
		}

        if (m_PresentCutScene)
        {
            m_PresentCutScene.Stop();
            m_PresentCutScene.Play();

            m_InitCamera = false;
        }
    }

    public GameObject[] GetCampObjList(NFormationType campType)
    {
        NGameObjList objList = null;
        // Formation value n maps to index n-1, and 0 maps to 0; for example, value 3 gives index
        // 2. An index past the end of m_CampTypeList yields null.
        int camTypeOrder = Mathf.Clamp((int)campType - 1, 0, (int)campType);
        if (camTypeOrder < m_CampTypeList.Length)
            objList = m_CampTypeList[camTypeOrder].GetComponent<NGameObjList>();

        if (objList != null)
            return objList.m_GameObjs;

        return null;
    }

    public void SetEmotionSignal()
    {
        // Only marks the request. Update does the refresh.
        m_EmotionSignal = true;
    }
}
