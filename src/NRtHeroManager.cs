/*
 * Lays out the hero deck in the camp scene. Each NPlayer slot in m_PlayerList is moved to a spawn
 * point of the formation object chosen from m_CampTypeList, given a model for its deck card, and
 * paired with head-up and select GUI dialogs; slots whose card has left the deck are cleared and
 * hidden. Either SetSpawnDeckList overload starts this: it stops any running spawn, resets models
 * that no longer match, then runs SetSpawnDeckListCo, which builds new models over several frames.
 * The two GUI lists are shared state: BuildHeroGui fills them, while DestroyPlayerGui and the
 * coroutine destroy and remove entries. A separate single-hero model, m_PlayerDetail, is built by
 * SpawnPlayerDetail for detail view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class NRtHeroManager : NHeroManager
{
    public Vector3 m_MoveOffset = Vector3.zero;

    /// <summary>
    /// Asset path loaded by CreateSpawnEff; an empty or null path means no spawn effect is shown.
    /// </summary>
    public string m_SpawnEffPath;
    /// <summary>
    /// Asset path loaded by CreateUnSpawnEff; an empty or null path means no unspawn effect is
    /// shown.
    /// </summary>
    public string m_UnSpawnEffPath;
    /// <summary>
    /// Pushed as a dialog for each hero that gets a model in BuildHeroGui; the instances are
    /// tracked in m_PlayerHeadUpCampGuiList.
    /// </summary>
    public GameObject m_PlayerHeadUpCampGuiPrefab;
    public GameObject m_PlayerSelectGuiPrefab;
    /// <summary>
    /// These lists hold the live GUI instances. Each removal in this class also calls Destroy on
    /// the entry's GameObject, so the list and the scene stay in step.
    /// </summary>
    private List<NPlayerHeadUpGui> m_PlayerHeadUpCampGuiList = new List<NPlayerHeadUpGui>();
    private List<NPlayerSelectGui> m_PlayerSelectGuiList = new List<NPlayerSelectGui>();

    /// <summary>
    /// Name of the cine played on the detail player in RandomLevelPresent; m_RandLevelDlgPath is
    /// the result dialog pushed after it.
    /// </summary>
    public string m_cineRandomLevelUp;
    public string m_RandLevelDlgPath;

    /// <summary>
    /// Set in Awake and reset to null in OnDestroy, so it is non-null only while this component
    /// exists.
    /// </summary>
    public static NRtHeroManager sm_RtInstance = null;

    /// <summary>
    /// Handle of the running SetSpawnDeckListCo, kept so that a new SetSpawnDeckList call can stop
    /// it before starting another.
    /// </summary>
    private Coroutine m_DeckSpawnCo = null;
    /// <summary>
    /// True from the start of a spawn run until the coroutine completes. If a new request sees it
    /// still set, the last run was cut short, so every model is cleared rather than matched.
    /// </summary>
    private bool m_IsDeckSpawn = false;

    /// <summary>
    /// Remembered visibility that BuildHeroGui applies to GUIs it creates later, so new GUIs follow
    /// the last SetActivePlayerSelectGui call.
    /// </summary>
    private bool m_ActivePlayerSelectGui = true;
    /// <summary>
    /// Read by ChangeToDetail to open the deck edit dialog instead of switching to detail mode.
    /// </summary>
    private bool m_DeckEditMode = false;
    public bool DeckEditMode { get { return m_DeckEditMode; } }


    protected override void Awake()
    {
        base.Awake();

        sm_RtInstance = this;
    }

    protected override void Start()
    {
        base.Start();

        // Marks the card-detail first-time account step as done, but only when a user instance
        // exists.
        if (NUserInstance.sm_Instance != null)
            NUserInstance.sm_Instance.Account1stDone(NAccount1st.CardDetail);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_RtInstance = null;
    }

    [HideInInspector] public int m_SelectedDetailMenuIndex = 2;

    /// <summary>
    /// Activates the camp object at index formation value minus one and deactivates every other
    /// one. For example, a type whose value is 3 shows index 2. FormationType_None hides them all.
    /// </summary>
    private void ShowCampType(NFormationType campType)
    {
        if (campType == NFormationType.FormationType_None)
        {
            foreach (GameObject campObj in m_CampTypeList)
            {
                if (campObj == null) continue;
                campObj.SetActive(false);
            }
            return;
        }

        int ranType = (int)campType - 1;

        for (int i = 0; i < m_CampTypeList.Length; ++i)
        {
            if (m_CampTypeList[i] == null) continue;

            if (ranType == i)
                m_CampTypeList[i].SetActive(true);
            else
                m_CampTypeList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Maps a 1-based deck slot to its spawn point in the first active camp object that has enough
    /// points. For example, deckSlot 3 returns m_GameObjs[2]. Slot 0 or below returns null, as does
    /// a slot beyond every active list.
    /// </summary>
    private GameObject GetCampTypeObj(int deckSlot)
    {
        int slotIdx = deckSlot - 1;
        if (slotIdx < 0) return null;

        for (int i = 0; i < m_CampTypeList.Length; ++i)
        {
            if (m_CampTypeList[i] == null) continue;
            else if (false == m_CampTypeList[i].activeSelf) continue;

            NGameObjList posList = m_CampTypeList[i].GetComponent<NGameObjList>();
            if (posList != null && posList.m_GameObjs != null && slotIdx < posList.m_GameObjs.Length)
            {
                return posList.m_GameObjs[slotIdx];
            }
        }

        return null;
    }

    /// <summary>
    /// m_SpawnTroopsNo is stored before the early return, so the troop number is still recorded
    /// during a hero detail session action, even though no formation lookup or spawn happens then.
    /// </summary>
    public override void SetSpawnDeckList(NTroopsNo troopsNo, byte deck_slot_pos = 0)
    {
        m_SpawnTroopsNo = troopsNo;

        if (NSession.sm_Session != null && NSession.sm_Session.SessionAction == NSessionAction.SessionAction_HeroDetail)
            return;

        NFormationType formationType = NCardTroopInven.sm_Instance.GetCampFormation(GetTroopType(), troopsNo, 0ul);
        SetSpawnDeckList(m_SpawnTroopsNo, formationType, deck_slot_pos);
    }

    public override void SetSpawnDeckList(NTroopsNo troopsNo, NFormationType formationType, byte deck_slot_pos)
    {
        // Stopping first keeps two runs from moving players and building models at the same time.
        if (m_DeckSpawnCo != null)
            StopCoroutine(m_DeckSpawnCo);
        m_DeckSpawnCo = null;

        // Clear Deck Model
        if (m_IsDeckSpawn)
        {
            // An interrupted run may have left half-built models, so every player with a model
            // loses its card, model and ability effects before the new list is matched.
            m_IsDeckSpawn = false;

            for (int i = 0; i < m_PlayerList.Length; ++i)
            {
                NPlayer player = m_PlayerList[i];
                if (player != null && player.ModelObjList.Count > 0)
                {
                    player.CardInst = null;
                    player.ClearModel();
                    player.m_Ability.ClearAblilityEff();
                }
            }
        }

        // Without a session deckList stays null, so the pairing pass below is skipped and the
        // coroutine ends early.
        NCardInstance[] deckList = null;
        if (NSession.sm_Session != null)
        {
            deckList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(GetTroopType(), troopsNo);
        }

        if (deckList != null)
        {
            // A player at array index i keeps its model only if some deck card reports slot
            // position i + 1. Otherwise its model, effects, card and GUIs are removed now, before
            // the coroutine rebuilds the others.
            for (int i = 0; i < m_PlayerList.Length; ++i)
            {
                NPlayer player = m_PlayerList[i];
                if (player == null || player.ExistModel() == false) continue;

                // pair player & cardInst
                bool bExist = false;
                foreach (NCardInstance deckCard in deckList)
                {
                    if (deckCard == null) continue;

                    if (i + 1 == deckCard.BaseInfo.GetDeckSlotPos(GetTroopType(), troopsNo))
                    {
                        bExist = true; break;
                    }
                }

                // update player
                if (bExist == false)
                {
                    player.ClearModel();
                    player.m_Ability.ClearAblilityEff();
                    player.CardInst = null;

                    DestroyPlayerGui(player.gameObject);
                }
            }
        }

        // The flag is set before the coroutine starts so that a call arriving mid-run knows to
        // clear models.
        m_IsDeckSpawn = true;
        m_DeckSpawnCo = StartCoroutine(SetSpawnDeckListCo(troopsNo, formationType, deck_slot_pos));
    }

    /// <summary>
    /// List.Find returns the first match, so only one head-up and one select GUI attached to obj
    /// are destroyed and removed.
    /// </summary>
    void DestroyPlayerGui(GameObject obj)
    {
        NPlayerHeadUpGui pHeadUp = m_PlayerHeadUpCampGuiList.Find(s => s.m_AttachObj == obj);
        if (pHeadUp != null)
        {
            Destroy(pHeadUp.gameObject);
            m_PlayerHeadUpCampGuiList.Remove(pHeadUp);
        }

        NPlayerSelectGui pSelectUp = m_PlayerSelectGuiList.Find(s => s.m_AttachObj == obj);
        if (pSelectUp != null)
        {
            Destroy(pSelectUp.gameObject);
            m_PlayerSelectGuiList.Remove(pSelectUp);
        }
    }

    /// <summary>
    /// Runs in order: destroy all GUIs, show the formation, place players, build or reuse models,
    /// clear players whose card is gone, then hide empty slots and build their select GUIs.
    /// </summary>
    private IEnumerator SetSpawnDeckListCo(NTroopsNo troopsNo, NFormationType formationType, byte deck_slot_pos)
    {
        // These early exits, like the ones below, skip the reset at the end, so m_IsDeckSpawn
        // stays true and the next SetSpawnDeckList call clears every model.
        if (m_PlayerList == null || m_PlayerList.Length == 0 || m_CampTypeList == null || m_CampTypeList.Length == 0)
            yield break;

        // Every GUI is rebuilt on each run, which is why the reuse branch below can call
        // BuildHeroGui without making duplicates.
        foreach (NPlayerHeadUpGui pHeadUp in m_PlayerHeadUpCampGuiList)
        {
            Destroy(pHeadUp.gameObject);
        }
        m_PlayerHeadUpCampGuiList.Clear();

        foreach (NPlayerSelectGui pSelectUp in m_PlayerSelectGuiList)
        {
            Destroy(pSelectUp.gameObject);
        }
        m_PlayerSelectGuiList.Clear();

        NCardInstance[] deckList = null;
        if (NSession.sm_Session != null)
        {
            deckList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(GetTroopType(), troopsNo);
        }

        if (deckList == null) yield break;

        // A deck with no stored formation falls back to FormationType_32.
        if (formationType == NFormationType.FormationType_None)
            formationType = NFormationType.FormationType_32;

        ShowCampType(formationType);

        // Converts the formation value to a 0-based camp index; for example, value 3 becomes index
        // 2. A value of 0 clamps to index 0 instead of going negative.
        int intTroopsFormation = Mathf.Clamp(((int)formationType) - 1, 0, (int)formationType);

        NGameObjList posList = null;
        // An index past the camp list leaves posList null, which ends the run.
        if (intTroopsFormation < m_CampTypeList.Length)
        {
            posList = m_CampTypeList[intTroopsFormation].GetComponent<NGameObjList>();
        }

        if (posList == null || posList.m_GameObjs == null || posList.m_GameObjs.Length == 0) yield break;

        // pos
        for (int i = 0; i < m_PlayerList.Length; ++i)
        {
            // Player i is moved to spawn point i and activated. Players beyond the number of
            // points keep their old transform and active state.
            NPlayer player = m_PlayerList[i];

            if (player != null && posList.m_GameObjs.Length > i)
            {
                player.transform.position = posList.m_GameObjs[i].transform.position;
                player.transform.rotation = posList.m_GameObjs[i].transform.rotation;

                player.gameObject.SetActive(true);
            }
        }

        // create / update player
        for (int i = 0; i < deckList.Length; i++)
        {
            NCardInstance cardInst = deckList[i];
            if (cardInst == null)
                continue;

            // Slot positions are 1-based. A card at slot 0 or below is not placed, and a slot past
            // m_PlayerList finds no player; both are skipped.
            int slotIdx = cardInst.GetDeckSlotPos(GetTroopType(), troopsNo) - 1;
            if (slotIdx < 0) continue;

            NPlayer player = null;
            if (slotIdx < m_PlayerList.Length)
            {
                player = m_PlayerList[slotIdx];
            }

            if (player == null) continue;

            // When the same card (matched by m_CardGuid) is already shown, only its GUI is
            // rebuilt. There is no model rebuild, spawn effect or wait.
            if (player.ExistModel() && player.CardInst != null && player.CardInst.m_CardGuid == cardInst.m_CardGuid)
            {
                BuildHeroGui(player, IsDetailMode() == false && m_ActivePlayerSelectGui, slotIdx + 1);
                continue;
            }
            else
            {
                // After the build, HP and mana are set to their maximums and the collider is sized
                // to the new model's radius and height.
                player.BuildPlayer(cardInst, false, null, false);
                {
                    player.m_Ability.Hp = player.m_Ability.GetTotalLifeMax();
                    player.m_Ability.Mana = player.m_Ability.GetTotalManaMax();
                    player.SetColliderSize(player.GetRadius(), player.GetHeight());
                }

                if (player.m_Ai != null)
                {
                    player.m_Ai.AniState_Stand(1);
                    player.m_Ai.PlayAniState("idlestand");
                }

                // m_SkipSpawnEff suppresses effects for one run only; it is set back to false
                // after the loop.
                if (m_SkipSpawnEff == false)
                    CreateSpawnEff(player.transform.position);

                // gui
                BuildHeroGui(player, IsDetailMode() == false && m_ActivePlayerSelectGui, slotIdx + 1);

                // In detail view the deck model is faded with zero time, so it does not appear
                // behind the detail hero.
                if (IsDetailMode() || (NSession.sm_Session != null && NSession.sm_Session.SessionAction == NSessionAction.SessionAction_HeroDetail))
                {
                    player.SetFadeModel(true, 0.0f);
                }

                // Only newly built heroes wait here. Five new models take about 1 second to appear
                // one by one, while reused ones add no delay.
                yield return new WaitForSeconds(0.2f);
            }
        }

        // remove useless player
        for (int i = 0; i < m_PlayerList.Length; ++i)
        {
            // This pass matches by Card_Seq rather than slot. It removes players still holding a
            // card that is no longer in the deck, along with their GUIs.
            NPlayer player = m_PlayerList[i];

            if (player != null && player.CardInst != null)
            {
                bool bExist = false;
                for (int j = 0; j < deckList.Length; ++j)
                {
                    if (deckList[j] == null) continue;
                    if (deckList[j].Card_Seq == player.CardInst.Card_Seq)
                    {
                        bExist = true; break;
                    }
                }

                if (bExist) continue;

                player.CardInst = null;
                player.ClearModel();
                player.m_Ability.ClearAblilityEff();

                DestroyPlayerGui(player.gameObject);
            }
        }

        // Slots left without a card are hidden. Calling BuildHeroGui with a null player builds
        // only a select GUI, anchored to the slot's spawn point from GetCampTypeObj and raised one
        // unit.
        for (int i = 0; i < m_PlayerList.Length; ++i)
        {
            NPlayer player = m_PlayerList[i];

            if (player != null
                && player.CardInst == null)
            {
                player.gameObject.SetActive(false);

                BuildHeroGui(null, IsDetailMode() == false && m_ActivePlayerSelectGui, i + 1);
            }
        }

        // The deck ability panel exists only under the V3 root GUI, so other roots skip the
        // refresh.
        NSceneHeroV3RootGui sceneHeroV3RootGui = NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui;
        if (sceneHeroV3RootGui != null && sceneHeroV3RootGui.m_HeroDeckAbilityGui != null)
        {
            sceneHeroV3RootGui.m_HeroDeckAbilityGui.UpdateHeroDeckAbilityGui(GetTroopType());
        }

        m_SkipSpawnEff = false;

        // 상세정보 필요한 녀석 체크..
        bool needTroopDetail = false;
        // One dirty card is enough to request detail for the whole troop. The request runs on the
        // session object, so it continues after this coroutine ends.
        for (int i = 0; i < deckList.Length; ++i)
        {
            NCardInstance cardInst = deckList[i];
            if (cardInst != null && cardInst.DirtyFlag)
            {
                needTroopDetail = true;
                break;
            }
        }

        // 서버에 상세정보 요청..
        if (needTroopDetail && NSession.sm_Session != null)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopsDetailInfo(GetTroopType(), troopsNo));
        }

        // Clearing both marks the run as complete, so the next SetSpawnDeckList matches models
        // instead of wiping them all.
        m_DeckSpawnCo = null;
        m_IsDeckSpawn = false;

        yield return null;
    }

    /// <summary>
    /// If a select GUI is already attached to nPlayer, the method returns and builds nothing,
    /// including no head-up. A head-up is built only for a non-null player. Both dialogs start with
    /// the visibility given by initActive.
    /// </summary>
    private void BuildHeroGui(NPlayer nPlayer, bool initActive, int deckSlot)
    {
        if (nPlayer != null && m_PlayerSelectGuiList != null)
        {
            for (int i = 0; i < m_PlayerSelectGuiList.Count; ++i)
            {
                if (m_PlayerSelectGuiList[i] != null && m_PlayerSelectGuiList[i].m_AttachObj != null
                    && m_PlayerSelectGuiList[i].m_AttachObj.GetComponent<NPlayer>() == nPlayer)
                {
                    return;
                }
            }
        }

        if (nPlayer != null && m_PlayerHeadUpCampGuiPrefab != null && NHeroManager.sm_Instance != null)
        {
            GameObject headUpDlg = NHeroManager.sm_Instance.PushDialog(m_PlayerHeadUpCampGuiPrefab);
            NPlayerHeadUpGui pHeadUp = headUpDlg.GetComponent<NPlayerHeadUpGui>();
            if (pHeadUp != null)
            {
                pHeadUp.UpdatePlayerHeadUpGui(nPlayer);
                m_PlayerHeadUpCampGuiList.Add(pHeadUp);
            }
            headUpDlg.SetActive(initActive);
        }


        if (m_PlayerSelectGuiPrefab != null && NHeroManager.sm_Instance != null)
        {
            GameObject selectDlg = NHeroManager.sm_Instance.PushDialog(m_PlayerSelectGuiPrefab);
            NPlayerSelectGui pSelect = selectDlg.GetComponent<NPlayerSelectGui>();
            if (pSelect != null)
            {
                pSelect.DeckSlot = deckSlot;

                if (nPlayer != null)
                {
                    pSelect.m_AttachObj = nPlayer.gameObject;
                }
                else
                {
                    // An empty slot has no player to follow, so the GUI is pinned to the
                    // formation's spawn point for this slot. It may be null if no active camp
                    // object has that slot.
                    pSelect.m_AttachObj = GetCampTypeObj(deckSlot);

                    pSelect.m_Offset = new Vector3(0, 1.0f, 0);
                }

                m_PlayerSelectGuiList.Add(pSelect);
            }
            selectDlg.SetActive(initActive);
        }
    }


    /// <summary>
    /// Unassigned elements are skipped, like in the other loops over
    /// m_PlayerList.
    /// </summary>
    public override void RemovePlayerList()
    {
        // The unspawn effect plays only where a model exists, but every non-null player has its
        // model and effects cleared. CardInst and the GUIs are left as they are.
        foreach (NPlayer player in m_PlayerList)
        {
            if (player == null) continue;

            if (player.ExistModel())
                CreateUnSpawnEff(player.transform.position);

            {
                player.ClearModel();
                player.m_Ability.ClearAblilityEff();
            }
        }
    }
   

    /// <summary>
    /// Nothing is shown in detail mode. Otherwise the effect asset is loaded with load-step caching
    /// and a new instance is placed at pos with no parent.
    /// </summary>
    void CreateSpawnEff(Vector3 pos)
    {
        if (NSceneHeroRootGui.sm_Instance != null && NSceneHeroRootGui.sm_Instance.HeroDetailMode == NSceneHeroRootGui.NHeroDetailMode.Detail) return;

        if (!string.IsNullOrEmpty(m_SpawnEffPath))
        {
            GameObject spawnEffObj = AssetLoader.LoadAsset<GameObject>(m_SpawnEffPath, true, GameLoad.CachingType.Mortality_LoadStep);
            if (spawnEffObj == null)
            {
                Debug.Log("not exist " + m_SpawnEffPath);
                return;
            }

            GameObject eff = Instantiate(spawnEffObj) as GameObject;
            if (eff != null)
            {
                eff.transform.position = pos;
            }
        }
    }

    /// <summary>
    /// Works like CreateSpawnEff, but with the unspawn path, and is called from RemovePlayerList.
    /// </summary>
    void CreateUnSpawnEff(Vector3 pos)
    {
        if (NSceneHeroRootGui.sm_Instance != null && NSceneHeroRootGui.sm_Instance.HeroDetailMode == NSceneHeroRootGui.NHeroDetailMode.Detail) return;

        if (!string.IsNullOrEmpty(m_UnSpawnEffPath))
        {
            GameObject unSpawnEffObj = AssetLoader.LoadAsset<GameObject>(m_UnSpawnEffPath, true, GameLoad.CachingType.Mortality_LoadStep);
            if (unSpawnEffObj == null)
            {
                Debug.Log("not exist " + m_UnSpawnEffPath);
                return;
            }

            GameObject eff = Instantiate(unSpawnEffObj) as GameObject;
            if (eff != null)
            {
                eff.transform.position = pos;
            }
        }
    }

    /// <summary>
    /// Turns each slot player's BoxCollider on or off; players without one are skipped.
    /// </summary>
    public void SetHeroDeckCollision(bool collision)
    {
        if (m_PlayerList != null)
        {
            for (int i = 0; i < m_PlayerList.Length; ++i)
            {
                if (m_PlayerList[i] == null) continue;

                BoxCollider collider = m_PlayerList[i].GetComponent<BoxCollider>();
                if (collider != null)
                {
                    collider.enabled = collision;
                }
            }
        }
    }

    /// <summary>
    /// Fades the deck models and, through the inverse of fade, hides or shows all slot GUIs and the
    /// camp group together.
    /// </summary>
    public void FadeDeckModel(bool fade, float fadeTime)
    {
        if (m_PlayerList == null) return;

        foreach (NPlayer player in m_PlayerList)
        {
            if (player == null) continue;

            player.SetFadeModel(fade, fadeTime);
        }

        SetActivePlayerSelectGui(!fade);

        if (m_CampGroupObj != null)
        {
            m_CampGroupObj.SetActive(!fade);
        }
    }

    /// <summary>
    /// Stores the flag before applying it, so GUIs built by later spawn runs use the same
    /// visibility.
    /// </summary>
    public void SetActivePlayerSelectGui(bool active)
    {
        m_ActivePlayerSelectGui = active;

        foreach (NPlayerSelectGui pUp in m_PlayerSelectGuiList)
        {
            if (pUp != null)
            {
                pUp.gameObject.SetActive(active);
            }
        }

        foreach (NPlayerHeadUpGui pUp in m_PlayerHeadUpCampGuiList)
        {
            if (pUp != null)
            {
                pUp.gameObject.SetActive(active);
            }
        }
    }

    /// <summary>
    /// The current detail player is faded out with a 0.5-second fade and its reference is dropped.
    /// A null cardInst therefore only removes it; otherwise a new player is created at the local
    /// origin of m_PlayerDetailObj.
    /// </summary>
    public void SpawnPlayerDetail(NCardInstance cardInst)
    {
        if (m_PlayerDetail != null)
        {
            m_PlayerDetail.SetFadeModel(true, 0.5f, true);
            m_PlayerDetail = null;
        }

        if (cardInst != null && m_PlayerDetailObj != null)
        {
            GameObject newPlayer = NCardData.CreatePlayer();

            if (newPlayer != null)
            {
                newPlayer.transform.parent = m_PlayerDetailObj.transform;
                newPlayer.transform.localPosition = Vector3.zero;
                newPlayer.transform.localRotation = Quaternion.identity;

                m_PlayerDetail = newPlayer.GetComponent<NPlayer>();
            }

            if (m_PlayerDetail != null)
            {
                {
                    m_PlayerDetail.SetTeamFlag(NTeamFlag.User);
                    m_PlayerDetail.BuildPlayer(cardInst, false, null, false);

                    m_PlayerDetail.SetFadeModel(false, 0.3f, false);
                    m_PlayerDetail.SetUseLOD(false);

                    if (m_PlayerDetail.m_Ai)
                    {
                        m_PlayerDetail.m_Ai.AniState_Stand(1);
                        m_PlayerDetail.m_Ai.PlayAniState("idlestand");

                        m_PlayerDetail.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);
                    }

                    {
                        // Ability totals are known only after BuildPlayer, so HP and mana are
                        // filled to their maximums after it.
                        m_PlayerDetail.m_Ability.Hp = m_PlayerDetail.m_Ability.GetTotalLifeMax();
                        m_PlayerDetail.m_Ability.Mana = m_PlayerDetail.m_Ability.GetTotalManaMax();
                    }

                    // The emotion is set only when the card sits in a deck slot of this troop
                    // type, that is, at a position above 0.
                    if (m_PlayerDetail.CardInst.GetDeckSlotPos(GetTroopType()) > 0 && NCardEmotionManager.sm_Instance != null)
                    {
                        NCardEmotionManager.sm_Instance.SetFeelEmotion(m_PlayerDetail, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only when the root GUI is the V3 type and it is in Detail mode; other root types always
    /// give false.
    /// </summary>
    public bool IsDetailMode()
    {
        NSceneHeroV3RootGui sceneHeroV3RootGui = NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui;

        if (sceneHeroV3RootGui != null && sceneHeroV3RootGui.HeroDetailMode == NSceneHeroRootGui.NHeroDetailMode.Detail)
            return true;

        return false;
    }

    /// <summary>
    /// Rebuilds the detail GUI, then turns the detail camera on only when the V3 root is in Detail
    /// mode.
    /// </summary>
    public void UpdateDetailPlayer()
    {
        NSceneHeroV3RootGui sceneHeroV3RootGui = NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui;

        if (sceneHeroV3RootGui != null)
        {
            NSceneHeroRootGui.sm_Instance.BuildDetailGui();

            bool detailCameraOn = (sceneHeroV3RootGui.HeroDetailMode == NSceneHeroRootGui.NHeroDetailMode.Detail);
            SetHeroDetailCamera(detailCameraOn, true);
        }
    }

    /// <summary>
    /// Leaving edit mode also clears the deck info GUI's troop entries, but only when the V3 root
    /// exists.
    /// </summary>
    public void SetDeckEditMode(bool deckEdit)
    {
        m_DeckEditMode = deckEdit;

        NSceneHeroV3RootGui sceneHeroV3RootGui = NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui;

        if (sceneHeroV3RootGui)
        {
            sceneHeroV3RootGui.ShowDeckEdit(deckEdit);
            if (deckEdit == false && NHeroDeckInfoGui.sm_Instance != null)
            {
                NHeroDeckInfoGui.sm_Instance.ClearTroopInGuiList();
            }
        }
    }

    /// <summary>
    /// With a V3 root, the switch happens within this scene. Without one, the session's target
    /// stage is set to Detail and a scene load begins.
    /// </summary>
    public override void ChangeToDetail()
    {
        NSceneHeroV3RootGui sceneHeroV3RootGui = NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui;

        if (sceneHeroV3RootGui != null)
        {
            if (m_DeckEditMode)
                NSceneHeroRootGui.sm_Instance.OpenDeckEditdlg();
            else
                NSceneHeroRootGui.sm_Instance.SetHeroDetailMode(NSceneHeroRootGui.NHeroDetailMode.Detail, true, false);
        }
        else
        {
            NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Detail;
            LoadToSceneStage();
        }
    }

    /// <summary>
    /// Must run as a coroutine. Touch input is blocked for its duration: the cine plays on the
    /// detail player, a 1-second wait follows, the result dialog opens, then the hero GUIs are
    /// refreshed before input is released.
    /// </summary>
    public IEnumerator RandomLevelPresent(NCardInstance cardInst, int afterExp)
    {
        NPopupNoTouchBox.OpenPopupNoTouchBox(false);

        GameObject cineObj = null;
        if (m_PlayerDetail != null && false == string.IsNullOrEmpty(m_cineRandomLevelUp))
        {
            bool loadDirect = false;
            cineObj = m_PlayerDetail.m_CineHandle.PlayCine(m_cineRandomLevelUp, Vector3.one, 1.0f, false, loadDirect);
        }

        yield return new WaitForSeconds(1.0f);

        // The dialog is pushed even when no cine was played, such as when there is no detail
        // player.
        GameObject resultDlgObj = PushDialog(m_RandLevelDlgPath, GameLoad.CachingType.Mortality_LoadStep);
        if (resultDlgObj != null)
        {
            NRandomLevelResultDlg resultDlg = resultDlgObj.GetComponent<NRandomLevelResultDlg>();
            if (resultDlg != null)
            {
                resultDlg.UpdateRandomLevelResultDlg(cardInst, afterExp);
            }
        }

        if (NSceneHeroRootGui.sm_Instance != null)
        {
            NSceneHeroRootGui.sm_Instance.UpdateGui();
        }

        if (NHeroDeckInvenGui.sm_Instance != null && cardInst != null)
        {
            NHeroDeckInvenGui.sm_Instance.UpdateCharCardGui(cardInst.m_CardGuid);
        }

        if (NHeroDetailInfoGui.sm_Instance != null)
        {
            NHeroDetailInfoGui.sm_Instance.UpdateDetailAbility();
        }

        foreach (NPlayerHeadUpGui pUp in m_PlayerHeadUpCampGuiList)
        {
            if (pUp != null)
            {
                pUp.UpdatePlayerInfo();
            }
        }

        Debug.Log("ClosePopupNoTouchBox - RandomLevelPresent");
        NPopupNoTouchBox.ClosePopupNoTouchBox();

        yield return null;
    }

    /// <summary>
    /// Abilities are rebuilt only for slot players that have a card and are active and enabled, and
    /// then for the detail player under the same rules.
    /// </summary>
    public void UpdateDeckAbility()
    {
        foreach (NPlayer player in m_PlayerList)
        {
            if (player == null) continue;
            else if (player.CardInst == null) continue;
            else if (player.isActiveAndEnabled == false) continue;

            player.m_Ability.BuildAbility(player.CardInst);
        }

        if (m_PlayerDetail != null && m_PlayerDetail.CardInst != null && m_PlayerDetail.isActiveAndEnabled)
        {
            m_PlayerDetail.m_Ability.BuildAbility(m_PlayerDetail.CardInst);
        }
    }

}
