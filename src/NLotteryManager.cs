/*
 * Runs a lottery reveal scene. Start registers the scene's stage with the session, plays the intro
 * cutscene and reads the pending try-shop results from NShopInven. A first card is loaded as a
 * player model, and otherwise a first item is shown through the lottery GUI. Card and item results
 * are also bound by index to the on-screen card objects. Update waits for the cutscene to end,
 * then shows the info GUIs and fits the camera around the cards. Touch notifications spawn an open
 * effect and move the 10-draw GUI to End_Open once every slot of the touched kind is open.
 */
using CinemaDirector;
using GameLoad;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class NLotteryManager : NManagerBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to a live manager only while this scene
    /// is loaded.
    /// </summary>
    public static NLotteryManager sm_Instance = null;

    public NPlayer m_Player = null;

    /// <summary>
    /// Seconds SpawnCardCo waits after the model loads; zero or negative skips the wait.
    /// </summary>
    public float m_CardAppearTime;
    /// <summary>
    /// Seconds SpawnItemCo waits before updating the GUI; zero or negative skips the wait.
    /// </summary>
    public float m_ItemAppearTime;

    public GameObject m_CardOpenEffPrefab = null;
    public Vector3 m_CardOpenEffOffset;
    public Vector3 m_CardOpenEffScale;

    public Material m_MatSilverCard = null;

    /// <summary>
    /// Slots filled by index from NShopInven's try-shop lists; null slots are skipped everywhere,
    /// and slots past the end of a list are left unassigned.
    /// </summary>
    public NLotteryCardHero[] m_LotteryCardHeroList = null;
    public NLotteryCardItem[] m_LotteryCardItemList = null;

    public GameObject[] m_UpdateCardGuis;

    public AudioClip m_CardOpenSound = null;

    public NUpdateItemInfo m_UpdateItemInfo;

    public Cutscene m_CutScene = null;

    public NMainCamera m_MainCamera = null;
    /// <summary>
    /// Latches the one-time camera and GUI setup in Update so it runs on a single frame.
    /// </summary>
    protected bool m_InitCamera = false;


    /// <summary>
    /// Stage this scene registered with the session; OnDestroy removes this same value.
    /// </summary>
    NSceneStage m_CurrentStage;

    public override bool IsChatNoticeView
    {
        get { return false; }
    }

    protected override void Awake()
    {
        base.Awake();
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();
        
        // Defaults to the single lottery stage; only an explicit request for the 10-card stage
        // switches it.
        m_CurrentStage = NSceneStage.SceneStage_Lottery;
        if (NSession.sm_Session)
        {
            if (NSession.sm_Session.ToSceneStage == NSceneStage.SceneStage_LotteryCard_10)
            {
                m_CurrentStage = NSceneStage.SceneStage_LotteryCard_10;
            }
   
            // The requested stage is consumed: ToSceneStage now holds the stage we came from, and
            // this scene's stage is made current and pushed onto the session's stage stack.
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
            NSession.sm_Session.CurrentStage = m_CurrentStage;
            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }

        if (m_CutScene != null)
        {
            m_CutScene.Play();
        }

        // Called after Play, so its SetInfoGuiActive(false) hides the info GUIs while the cutscene
        // runs.
        StartLottert();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;

        if (NSession.sm_Session != null)
        {
            NSession.sm_Session.RemoveSceneStage(m_CurrentStage);
        }
    }

    protected override void Update()
    {
        base.Update();

        // Runs on the first frame the cutscene is not playing. Without a cutscene it never runs,
        // so the camera is not fitted and the GUIs keep their scene state.
        if (!m_InitCamera && m_CutScene != null && !m_CutScene.IsPlaying)
        {
            SetInfoGuiActive(true);

            m_InitCamera = true;

            List<GameObject> targets = new List<GameObject>();

            List<Vector3> cardPositions = new List<Vector3>();
            if (m_LotteryCardHeroList != null)
            {
                for (int i = 0; i < m_LotteryCardHeroList.Length; i++)
                {
                    if (m_LotteryCardHeroList[i] != null)
                    {
                        targets.Add(m_LotteryCardHeroList[i].gameObject);
                        cardPositions.Add(m_LotteryCardHeroList[i].transform.position);
                    }
                }
            }

            if (m_LotteryCardItemList != null)
            {
                for (int i = 0; i < m_LotteryCardItemList.Length; i++)
                {
                    if (m_LotteryCardItemList[i] != null)
                    {
                        targets.Add(m_LotteryCardItemList[i].gameObject);
                        cardPositions.Add(m_LotteryCardItemList[i].transform.position);
                    }
                }
            }

            // Centroid of all non-null card positions. For example, cards at x=0 and x=4 give x=2;
            // with no cards it stays at the origin.
            var ltPosition = Vector3.zero;
            if (cardPositions.Count > 0)
            {
                for (int i = 0; i < cardPositions.Count; i++)
                {
                    ltPosition += cardPositions[i];
                }

                ltPosition /= cardPositions.Count;
            }            

            if (m_MainCamera != null)
            {
                // Passes the vector from the centroid to the camera's current position, along with
                // the centroid, so the fit is built around the middle of the cards.
                m_MainCamera.SetCameraFit(targets, 0f, m_MainCamera.transform.position - ltPosition, ltPosition);
            }
        }
    }

    public void ChangeToPreSceneStage()
    {
        // Returns early while a screen fade is present, so presses during a transition do not pop
        // the stage stack more than once.
        if (IsScreenFadePresent())
            return;

        // The popped stage becomes the target that LoadToSceneStage loads.
        NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
        LoadToSceneStage();
    }

    public void SetInfoGuiActive(bool bActive)
    {
        if (m_UpdateCardGuis == null)
        {
            return;
        }

        for (int i = 0; i < m_UpdateCardGuis.Length; i++)
        {
            if (m_UpdateCardGuis[i] == null)
            {
                continue;
            }
            m_UpdateCardGuis[i].SetActive(bActive);
        }        
    }

    public void StartLottert()
    {
        // Cards take priority. When a first try-shop card exists, the item reveal coroutine is not
        // started even if items are present.
        if (NShopInven.sm_Instance.m_TryShopCards.Count > 0 && NShopInven.sm_Instance.m_TryShopCards[0] != null)
        {
            NCardInstance cardInstance = NShopInven.sm_Instance.m_TryShopCards[0];
            if (cardInstance != null)
            {
                var costumeIdx = (uint)cardInstance.BaseInfo.costume_index;
                // The card reveal continues in OnEndInstanceAssetLoad, which starts SpawnCardCo
                // for this same first card.
                StartInstanceAssetModelLoading(cardInstance.CardData, (int)costumeIdx, cardInstance.IsSuccessor);
            }
        }
        else if (NShopInven.sm_Instance.m_TryShopItems.Count > 0 && NShopInven.sm_Instance.m_TryShopItems[0] != null)
        {            
            StartCoroutine(SpawnItemCo(NShopInven.sm_Instance.m_TryShopProductInst, NShopInven.sm_Instance.m_TryShopItems[0]));
        }

        // Slot binding runs whichever branch above ran, including when neither branch matched.
        UpdateLotteryCard();
        UpdateLotteryItem();

        if (m_CutScene != null)
        {
            SetInfoGuiActive(false);
        }
    }

    public override void OnEndInstanceAssetLoad()
    {
        // Reads index 0 of the try-shop cards, the same card StartLottert passed to
        // StartInstanceAssetModelLoading.
        StartCoroutine(SpawnCardCo(NShopInven.sm_Instance.m_TryShopProductInst, NShopInven.sm_Instance.m_TryShopCards[0]));
    }

    void SetClearColor(Color clearColor)
    {
        Camera mainCamera = Camera.main;
        if (mainCamera != null)
        {
            mainCamera.backgroundColor = clearColor;
        }
    }

    public IEnumerator SpawnCardCo(NProductInstance proInst, NCardInstance cardInst)
    {
        GameObject model = null;
        if (AssetLoader.sm_Instance != null && cardInst != null && cardInst.CardData != null)
        {
            // The model is delivered through the callback. It stays null if there is no
            // AssetLoader or no card data, and BuildPlayer then receives null.
            string modelPath = cardInst.CardData.GetModelPath(cardInst.IsSuccessor);
            yield return AssetLoader.sm_Instance.StartCoroutine(AssetLoader.sm_Instance.Load_Asset<GameObject>(modelPath, (GameObject value) =>
            {
                model = value;
            },
            false, true, CachingType.Mortality_LoadStep));
        }

        if (m_CardAppearTime > 0)
        {
            yield return new WaitForSeconds(m_CardAppearTime);
        }

        if (m_Player != null)
        {
            // Builds the player from the card and the loaded model, sets a standing idle and the
            // intro social animation, then starts a 0.5-second model fade.
            m_Player.BuildPlayer(cardInst, false, model, false);
            if (m_Player.m_Ai != null)
            {
                m_Player.m_Ai.AniState_Stand(1);
                m_Player.m_Ai.PlayAniState("idlestand", 0, 0f);
                m_Player.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);
            }
            m_Player.SetFadeModel(false, 0.5f, false);
        }

        if (NSceneLotteryRootGui.sm_Instance != null)
        {
            // The GUI is updated after the appear delay and model build, so the panel can use the
            // built player.
            NSceneLotteryRootGui.sm_Instance.UpdateLotteryRootGuiForCard(proInst, cardInst, m_Player);
        }

        yield return null;
    }

    public IEnumerator SpawnItemCo(NProductInstance proInst, NItemInstance itemInst)
    {
        if (m_ItemAppearTime > 0)
        {
            yield return new WaitForSeconds(m_ItemAppearTime);
        }

        if (NSceneLotteryRootGui.sm_Instance != null)
        {
            NSceneLotteryRootGui.sm_Instance.UpdateLotteryRootGuiForItem(proInst, itemInst);
        }

        yield return null;
    }

    void UpdateLotteryCard()
    {
        if (m_LotteryCardHeroList == null || m_LotteryCardHeroList.Length == 0)
        {
            return;
        }

        if (NShopInven.sm_Instance == null || NShopInven.sm_Instance.m_TryShopCards == null)
        {
            return;
        }

        // Only the first card at or above GOLD_CARD_HERO_GRADE gets the special material. For
        // example, grades low, high, high give false, true, false. Every other bound slot is
        // explicitly set to false.
        bool goldCardMat = false;
        for (int i = 0; i < NShopInven.sm_Instance.m_TryShopCards.Count; i++)
        {
            NCardInstance card = NShopInven.sm_Instance.m_TryShopCards[i];
            if (card == null)
            {
                continue;
            }

            if (i < m_LotteryCardHeroList.Length && m_LotteryCardHeroList[i] != null)
            {
                m_LotteryCardHeroList[i].Card_Inst = card;

                bool bSet = false;
                if (!goldCardMat)
                {
                    bool bCheck = (card != null) ? card.GetCardGrade() >= NConstants.GOLD_CARD_HERO_GRADE : false;
                    if (bCheck)
                    {
                        goldCardMat = true;
                        bSet = true;
                    }
                }

                m_LotteryCardHeroList[i].SetMaterialCard(bSet);
            }
        }
    }

    void UpdateLotteryItem()
    {
        if (m_LotteryCardItemList == null || m_LotteryCardItemList.Length == 0)
        {
            return;
        }

        if (NShopInven.sm_Instance == null || NShopInven.sm_Instance.m_TryShopCards == null)
        {
            return;
        }

        bool goldCardMat = false;
        // Same rule as UpdateLotteryCard, applied to items with GOLD_CARD_ITEM_GRADE: only the
        // first qualifying item gets the special material.
        for (int i = 0; i < NShopInven.sm_Instance.m_TryShopItems.Count; i++)
        {
            NItemInstance item = NShopInven.sm_Instance.m_TryShopItems[i];
            if (item == null)
            {
                continue;
            }

            if (i < m_LotteryCardItemList.Length && m_LotteryCardItemList[i] != null)
            {
                m_LotteryCardItemList[i].Item_Inst = item;

                bool bSet = false;
                if (!goldCardMat)
                {
                    bool bCheck = (item != null) ? item.GetItemGrade() >= NConstants.GOLD_CARD_ITEM_GRADE : false;
                    if (bCheck)
                    {
                        goldCardMat = true;
                        bSet = true;
                    }
                }

                m_LotteryCardItemList[i].SetMaterialCard(bSet);
            }
        }
    }

    /// <summary>
    /// The 10-draw GUI advances only when every non-null hero slot reports OpenClicked. A null list
    /// or all-null slots therefore advance it on the first touch.
    /// </summary>
    public void OnNotify_LotteryCardTouch(NLotteryCardHero cardHero)
    {
        SpawnCardOpenEff(cardHero.gameObject, m_CardOpenEffPrefab);

        bool allOpanCard = true;
        if (m_LotteryCardHeroList != null)
        {
            for (int i = 0; i < m_LotteryCardHeroList.Length; i++)
            {
                if (m_LotteryCardHeroList[i] != null && !m_LotteryCardHeroList[i].OpenClicked)
                {
                    allOpanCard = false;
                    break;
                }
            }
        }

        if (!allOpanCard)
        {
            return;
        }

        if (NSceneLottery10RootGui.sm_Instance != null)
        {
            NSceneLottery10RootGui.sm_Instance.UpdateState(NSceneLottery10RootGui.Lottery10State.End_Open);
        }
    }

    /// <summary>
    /// Only item slots are checked here, so the hero slots' open state does not affect this path.
    /// </summary>
    public void OnNotify_LotteryItemTouch(NLotteryCardItem cardItem)
    {
        SpawnCardOpenEff(cardItem.gameObject, m_CardOpenEffPrefab);

        bool allOpanCard = true;
        if (m_LotteryCardItemList != null)
        {
            for (int i = 0; i < m_LotteryCardItemList.Length; i++)
            {
                if (m_LotteryCardItemList[i] != null && !m_LotteryCardItemList[i].OpenClicked)
                {
                    allOpanCard = false;
                    break;
                }
            }
        }

        if (!allOpanCard)
        {
            return;
        }

        if (NSceneLottery10RootGui.sm_Instance != null)
        {
            NSceneLottery10RootGui.sm_Instance.UpdateState(NSceneLottery10RootGui.Lottery10State.End_Open);
        }
    }

    public void SpawnCardOpenEff(GameObject obj, GameObject cardOpenEffPrefab)
    {
        if (obj == null || cardOpenEffPrefab == null)
        {
            return;
        }

        // The effect is placed at the card's world position plus m_CardOpenEffOffset and scaled by
        // m_CardOpenEffScale; it is not parented to the card.
        GameObject effObj = (GameObject)Instantiate(cardOpenEffPrefab);
        if (effObj != null)
        {
            effObj.transform.localScale = m_CardOpenEffScale;
            effObj.transform.position = obj.transform.position + m_CardOpenEffOffset;
        }
    }

    /// <summary>
    /// Opens every non-null slot of both kinds, then plays the open sound once for the whole batch
    /// rather than once per card.
    /// </summary>
    public void OpenAll()
    {
        if (m_LotteryCardHeroList != null)
        {
            for (int i = 0; i < m_LotteryCardHeroList.Length; i++)
            {
                if (m_LotteryCardHeroList[i] != null)
                {
                    m_LotteryCardHeroList[i].OpenLotteryCard();
                }
            }
        }

        if (m_LotteryCardItemList != null)
        {
            for (int i = 0; i < m_LotteryCardItemList.Length; i++)
            {
                if (m_LotteryCardItemList[i] != null)
                {
                    m_LotteryCardItemList[i].OpenLotteryCard();
                }
            }
        }

        PlayCardOpenSound();
    }

    public void PlayCardOpenSound()
    {
        if(m_CardOpenSound != null &&  NAudioManager.sm_Instance)       {
            NAudioManager.sm_Instance.Play(m_CardOpenSound, null, this.name, NAudioManager.AudioKind.oneshot);
        }
    }

    /// <summary>
    /// Returns false while the card or item info panel is visible or the 10-draw GUI is at
    /// End_Open. Otherwise it returns true, including when neither GUI exists.
    /// </summary>
    public bool IsPresentCut()
    {
        if (NSceneLotteryRootGui.sm_Instance != null && NSceneLotteryRootGui.sm_Instance.m_CardInfo != null && NSceneLotteryRootGui.sm_Instance.m_CardInfo.gameObject.activeSelf)
            return false;

        if (NSceneLotteryRootGui.sm_Instance != null && NSceneLotteryRootGui.sm_Instance.m_ItemInfo != null && NSceneLotteryRootGui.sm_Instance.m_ItemInfo.gameObject.activeSelf)
            return false;

        if (NSceneLottery10RootGui.sm_Instance != null && NSceneLottery10RootGui.sm_Instance.Lottery_State == NSceneLottery10RootGui.Lottery10State.End_Open)
        {
            return false;
        }

        return true;
    }   
}
