/*
 * Drives the hero compose screen, where one owner card is combined with one material card picked
 * from a hero deck inventory panel. Start waits one frame, creates and anchors the panel if none
 * exists, then calls RefreshGui, which runs Init. Init loads the owner from the session guid,
 * builds its preview model on NHeroComposeManager, sets the panel filters, clears the material and
 * fills the grade icons, name, level, attribute flag and gold cost. SetMaterialCard tracks the
 * material and its preview model, and UpdateGui refreshes the material display, compose button and
 * notice. OnClick_CardCompose asks for confirmation when either card has transcendence, then
 * SendCardCompose asks the manager to compose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameSort;

public class NSceneHeroComposeGui : NSceneRootGuiBase
{
    #region SceneGui
    //--------------------------------
    public static NSceneHeroComposeGui sm_Instance;

    /// <summary>
    /// When assigned, Init gives it the owner card as its Card_Inst.
    /// </summary>
    [HideInInspector]
    public NUpdateCardInstInfo      m_selectCardInfo;
    /// <summary>
    /// Hero being composed; null when none is chosen. Set by Init or SetOwnerCard and cleared by
    /// ResetOwner or SetOwnerCard(null).
    /// </summary>
    [HideInInspector]
    public NCardInstance            m_OwnerCard;
    /// <summary>
    /// The single material card; the compose button is enabled only while this is not null.
    /// </summary>
    [HideInInspector]
    public NCardInstance            m_MatCard;
    /// <summary>
    /// Filled only when InitHeroDeckInven creates the panel; if an NHeroDeckInvenGui already exists
    /// it stays null and every panel call here is skipped.
    /// </summary>
    [HideInInspector]
    public NHeroDeckInvenGui m_HeroInven;

    /// <summary>
    /// Children act as grade icons: for grade N the first N children are shown and the rest hidden.
    /// </summary>
    public UIGrid               m_selectHeroGrade;
    public UIGrid               m_matHeroGrade;
    public UILabel              m_lbComposeGold;

    public UIButton             m_btnCompose;
    public UILabel              m_lbSelectName;
    public UILabel              m_lbMatName;
    public UILabel              m_lbSelectLevel;
    public UILabel              m_lbMatLevel;
    public UISprite             m_spSelectAtt;
    public UISprite             m_spMatAtt;

    /// <summary>
    /// Instantiated under m_HeroDeckInvenParent by InitHeroDeckInven.
    /// </summary>
    public GameObject   m_HeroDeckInvenGuiPrefab;
    public GameObject   m_HeroDeckInvenParent;

    public UILabel m_lbComposeNotice;
    //--------------------------------
    #endregion

    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;

        // The material grade grid stays hidden until UpdateMatHeroGrade receives a card.
        if (m_matHeroGrade)
        {
            m_matHeroGrade.gameObject.SetActive(false);
        }
    }

    protected override void Start()
    {
        base.Start();

        StartCoroutine(InitHeroDeckInven());
    }

    IEnumerator InitHeroDeckInven()
    {
        // Resumes after the current frame has rendered, so the panel is added after that frame's
        // Start calls have run.
        yield return new WaitForEndOfFrame();

        if (m_HeroDeckInvenGuiPrefab != null && m_HeroDeckInvenParent != null)
        {
            if (NHeroDeckInvenGui.sm_Instance == null)
            {
                GameObject giHeroDeckInvenGui = NGuiBase.AddChild(m_HeroDeckInvenParent, m_HeroDeckInvenGuiPrefab, false);

                if (giHeroDeckInvenGui != null)
                {
                    m_HeroInven = giHeroDeckInvenGui.GetComponent<NHeroDeckInvenGui>();

                    if (m_HeroInven != null)
                    {
                        // Anchors top and bottom to the parent, applies them with ResetAnchors and
                        // UpdateAnchors, then SetAnchor(null) detaches the rect so it keeps the
                        // computed layout.
                        UIRect rect = m_HeroInven.GetComponent<UIRect>();
                        rect.topAnchor.target = m_HeroDeckInvenParent.transform;
                        rect.bottomAnchor.target = m_HeroDeckInvenParent.transform;
                        rect.ResetAnchors();
                        rect.UpdateAnchors();
                        rect.SetAnchor((Transform)null);

                        m_HeroInven.HideTopMenu(NUtil.Localize("Label_Reborn_MaterialHero"));
                    }
                }
            }
        }

        // Runs even when no panel was created, so the owner display still fills.
        RefreshGui();
    }

    /// <summary>
    /// m_MatCard is dropped with the singleton so no material selection outlives the screen.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
        m_MatCard = null;
    }

    public void Init()
    {
        // With no session or an empty guid, m_OwnerCard keeps its previous value, which is null on
        // first entry.
        if (NSession.sm_Session != null && !string.IsNullOrEmpty(NSession.sm_Session.SelectCardGuid))
        {
            m_OwnerCard = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
        }

        // All three owner widgets are hidden first and shown again below only when an owner
        // exists.
        if (m_lbSelectName != null)
            m_lbSelectName.gameObject.SetActive(false);

        if (m_lbSelectLevel != null)
            m_lbSelectLevel.gameObject.SetActive(false);

        if (m_spSelectAtt != null)
            m_spSelectAtt.gameObject.SetActive(false);


        if (m_OwnerCard != null)
        {
            if (m_selectCardInfo != null)
            {
                m_selectCardInfo.Card_Inst = m_OwnerCard;
            }

            // The preview model gets full HP and mana and an idle stand with the intro social
            // animation; SetOwnerCard repeats the same sequence.
            if (NHeroComposeManager.sm_Instance.m_SelectCharacter != null)
            {
                NHeroComposeManager.sm_Instance.m_SelectCharacter.BuildPlayer(m_OwnerCard, false);
                NHeroComposeManager.sm_Instance.m_SelectCharacter.m_Ability.Hp = NHeroComposeManager.sm_Instance.m_SelectCharacter.m_Ability.GetTotalLifeMax();
                NHeroComposeManager.sm_Instance.m_SelectCharacter.m_Ability.Mana = NHeroComposeManager.sm_Instance.m_SelectCharacter.m_Ability.GetTotalManaMax();

                if (NHeroComposeManager.sm_Instance.m_SelectCharacter.m_Ai != null)
                {
                    NHeroComposeManager.sm_Instance.m_SelectCharacter.m_Ai.AniState_Stand(1);
                    NHeroComposeManager.sm_Instance.m_SelectCharacter.m_Ai.PlayAniState("idlestand", 0, 0.0f);
                    NHeroComposeManager.sm_Instance.m_SelectCharacter.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);
                }
            }
        }

        // 재료창 리셋..
        SetHeroInven();
        // Deselects any previous material both in the troop inventory and in the panel, and clears
        // its preview model.
        ClearMaterialCard();

        if (m_selectHeroGrade != null)
        {
            // Grade 3 on a grid of 6 children shows children 0 to 2 and hides 3 to 5; with no
            // owner the grade stays 0 and all are hidden.
            int iGrade = 0;
            if (m_OwnerCard != null)
            {
                iGrade = m_OwnerCard.GetCardGrade();
            }
            for( int i = 0; i < m_selectHeroGrade.transform.childCount; i++)
            {
                GameObject objChild = m_selectHeroGrade.transform.GetChild(i).gameObject;
                if(i < iGrade)
                {
                    objChild.SetActive(true);
                }
                else
                {
                    objChild.SetActive(false);
                }
            }
            // Re-lays the grid because the set of active children just changed.
            m_selectHeroGrade.Reposition();

            if (m_OwnerCard != null)
            {
                if (m_lbSelectName != null)
                {
                    m_lbSelectName.text = m_OwnerCard.GetCardName();
                    m_lbSelectName.gameObject.SetActive(true);
                }

                if (m_lbSelectLevel != null)
                {
                    m_lbSelectLevel.text = string.Format("Lv.{0}", m_OwnerCard.Level);
                    m_lbSelectLevel.gameObject.SetActive(true);
                }

                if (m_spSelectAtt != null)
                {
                    // The flag sprite name is "flag_" plus the attribute, lower-cased; an
                    // attribute printing as Water gives flag_water.
                    string attname = string.Format("flag_{0}", m_OwnerCard.CardData.m_Attribute);

                    m_spSelectAtt.spriteName = attname.ToLower();
                    m_spSelectAtt.gameObject.SetActive(true);
                }

                // The gold cost depends only on the owner's grade.
                int iComposeGold = NDataManager.GetPriceCardComposeGold(m_OwnerCard.GetCardGrade());
                if (m_lbComposeGold != null)
                {
                    m_lbComposeGold.text = NUtil.GetMoneyString(iComposeGold.ToString());
                }
            }
        }

        UpdateGui();
    }

    /// <summary>
    /// False sets the material-picking filters, with the level threshold at MaxCardLevel and the
    /// owner's grade and guid passed in; true sets owner-picking filters with threshold 0, no guid
    /// exception and no SetSelectCardGrade call.
    /// </summary>
    public void SetHeroInven(bool SetOwner = false)
    {
        if (m_HeroInven == null)
            return;

        if (SetOwner == false)
        {
            m_HeroInven.SetPoupList(SortTool.CardInvenMaterial);
            m_HeroInven.SetExceptMasterCard(true);
            m_HeroInven.SetExceptSendGuild(true);
            m_HeroInven.SetExceptSendTraining(true);
            m_HeroInven.SetGroupCheck(false);
            m_HeroInven.SetExceptPeriod(true);
            m_HeroInven.SetExceptionTroop(false);

            m_HeroInven.SetExceptLockCard(false);

            // The material list passes MaxCardLevel as the level threshold, where owner mode
            // passes 0.
            m_HeroInven.SetExceptUnderLevel((int)NConstantsCS.Restriction.MaxCardLevel);
            m_HeroInven.SetSelectCardEnhance(NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL);

            if (m_OwnerCard != null)
            {
                int iGrade = m_OwnerCard.GetCardGrade();
                m_HeroInven.SetSelectCardGrade(iGrade); // 주인공 등급보다 낮아야하므로..
                m_HeroInven.SetExceptCardGuid(m_OwnerCard.CardGuid);
            }
        }
        else
        {
            m_HeroInven.SetPoupList(SortTool.CardInvenMaterial);
            m_HeroInven.SetExceptMasterCard(true);
            m_HeroInven.SetExceptSendGuild(true);
            m_HeroInven.SetExceptSendTraining(true);
            m_HeroInven.SetGroupCheck(false);
            m_HeroInven.SetExceptPeriod(true);
            m_HeroInven.SetExceptionTroop(false);

            m_HeroInven.SetExceptLockCard(false);

            m_HeroInven.SetExceptUnderLevel(0);
            m_HeroInven.SetSelectCardEnhance(NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL);
            m_HeroInven.SetExceptCardGuid(string.Empty);
        }

        // Both modes sort by grade and show the same empty-list message.
        m_HeroInven.SetSortType(GameSort.SortType.Grade);

        if (m_HeroInven.m_lbEmptyMessage != null)
            m_HeroInven.m_lbEmptyMessage.text = NUtil.Localize("Label_Reborn_NOHero");

        // Called with true here, while RefreshGui calls it again with false after Init.
        m_HeroInven.UpdateHeroDeckInvenBySession(true);
    }

    /// <summary>
    /// A null card hides the grade grid, name, level and flag; a card shows its grade icons and
    /// details. It always ends by updating the compose button.
    /// </summary>
    public void UpdateMatHeroGrade(NCardInstance cardInst)
    {
        bool bActive = false;
        if(cardInst != null)
            bActive = true;

        m_matHeroGrade.gameObject.SetActive(bActive);

        // Hidden first, then shown again below only for a non-null card.
        if (m_lbMatName != null)
            m_lbMatName.gameObject.SetActive(false);

        if (m_lbMatLevel != null)
            m_lbMatLevel.gameObject.SetActive(false);

        if (m_spMatAtt != null)
            m_spMatAtt.gameObject.SetActive(false);

        if (bActive == true)
        {
            if (m_matHeroGrade != null)
            {
                int iGrade = cardInst.GetCardGrade();
                for (int i = 0; i < m_matHeroGrade.transform.childCount; i++)
                {
                    GameObject objChild = m_matHeroGrade.transform.GetChild(i).gameObject;
                    if (i < iGrade)
                    {
                        objChild.SetActive(true);
                    }
                    else
                    {
                        objChild.SetActive(false);
                    }
                }
                m_matHeroGrade.Reposition();
            }

            if (cardInst != null)
            {
                if (m_lbMatName != null)
                {
                    // 참고로 재료는 + 안붙여줌..
                    m_lbMatName.text = cardInst.GetCardName();
                    m_lbMatName.gameObject.SetActive(true);
                }

                if (m_lbMatLevel != null)
                {
                    m_lbMatLevel.text = string.Format("Lv.{0}", cardInst.Level);
                    m_lbMatLevel.gameObject.SetActive(true);
                }

                    if (m_spMatAtt != null)
                {
                    string attname = string.Format("flag_{0}", cardInst.CardData.m_Attribute);

                    m_spMatAtt.spriteName = attname.ToLower();
                    m_spMatAtt.gameObject.SetActive(true);
                }
            }
        }

        // The button follows m_MatCard, not the cardInst argument; UpdateGui passes m_MatCard, so
        // both match there.
        UpdateComposeBtn();
    }

    //--------------------------------
    public void RefreshGui()
    {
        // 카드,아이템 갱신..
        Init();

        if (m_HeroInven != null)
        {
            // Init already refreshed the panel through SetHeroInven, so this is a second refresh
            // with false.
            m_HeroInven.UpdateHeroDeckInvenBySession(false);
        }
    }

    /// <summary>
    /// A null card clears the owner model and switches the panel to owner-picking mode. Otherwise
    /// it applies the same owner setup as Init without the session lookup.
    /// </summary>
    public void SetOwnerCard(NCardInstance info)
    {
        // With no select character the call does nothing, and m_OwnerCard keeps its old value.
        if (NHeroComposeManager.sm_Instance.m_SelectCharacter == null)
            return;

        NHeroComposeManager mgr = NHeroComposeManager.sm_Instance;

        if (info == null)
        {
            mgr.m_SelectCharacter.ClearModel();
            m_OwnerCard = null;
            
            HeroListReset();
            return;
        }
        
        m_OwnerCard = info;
        mgr.m_SelectCharacter.BuildPlayer(m_OwnerCard, false);
        mgr.m_SelectCharacter.m_Ability.Hp = mgr.m_SelectCharacter.m_Ability.GetTotalLifeMax();
        mgr.m_SelectCharacter.m_Ability.Mana = mgr.m_SelectCharacter.m_Ability.GetTotalManaMax();

        if (mgr.m_SelectCharacter.m_Ai != null)
        {
            mgr.m_SelectCharacter.m_Ai.AniState_Stand(1);
            mgr.m_SelectCharacter.m_Ai.PlayAniState("idlestand", 0, 0.0f);
            mgr.m_SelectCharacter.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);
        }

        // 재료창 리셋..
        SetHeroInven();
        // A new owner always drops the current material, since the material filters depend on the
        // owner.
        ClearMaterialCard();

        if (m_selectHeroGrade != null)
        {
            int iGrade = 0;
            if (m_OwnerCard != null)
            {
                iGrade = m_OwnerCard.GetCardGrade();
            }
            for (int i = 0; i < m_selectHeroGrade.transform.childCount; i++)
            {
                GameObject objChild = m_selectHeroGrade.transform.GetChild(i).gameObject;
                if (i < iGrade)
                {
                    objChild.SetActive(true);
                }
                else
                {
                    objChild.SetActive(false);
                }
            }
            m_selectHeroGrade.Reposition();

            // m_OwnerCard is non-null on this path, so unlike Init no owner check is needed before
            // filling the labels.
            if (m_lbSelectName != null)
            {
                m_lbSelectName.text = m_OwnerCard.GetCardName();
                m_lbSelectName.gameObject.SetActive(true);
            }

            if (m_lbSelectLevel != null)
            {
                m_lbSelectLevel.text = string.Format("Lv.{0}", m_OwnerCard.Level);
                m_lbSelectLevel.gameObject.SetActive(true);
            }

            if (m_spSelectAtt != null)
            {
                string attname = string.Format("flag_{0}", m_OwnerCard.CardData.m_Attribute);

                m_spSelectAtt.spriteName = attname.ToLower();
                m_spSelectAtt.gameObject.SetActive(true);
            }

            int iComposeGold = NDataManager.GetPriceCardComposeGold(m_OwnerCard.GetCardGrade());
            if (m_lbComposeGold != null)
            {
                m_lbComposeGold.text = NUtil.GetMoneyString(iComposeGold.ToString());
            }
        }

        UpdateGui();
    }

    /// <summary>
    /// Compares by Card_Seq, so m_OwnerCard must be set. On a match it deselects the material,
    /// clears both preview models, resets the owner display and switches the panel to owner-picking
    /// mode, then returns true. A non-match returns false with no changes.
    /// </summary>
    public bool IsOwnerCard( NCardInstance info)
    {
        if (m_OwnerCard.Card_Seq == info.Card_Seq)
        {
            NHeroComposeManager mgr = NHeroComposeManager.sm_Instance;
            mgr.m_SelectCharacter.ClearModel();

            if (m_MatCard != null)
            {
                NUpdateCardInstInfo matGui = null;
                if (m_HeroInven != null)
                {
                    matGui = m_HeroInven.FindCharCardGui(m_MatCard);
                }
                if (matGui)
                {
                    matGui.SetSelected(false);
                }
            }
            m_MatCard = null;
            mgr.m_MaterialCharacter.ClearModel();

            // ResetOwner nulls m_OwnerCard, so the following UpdateGui in HeroListReset shows the
            // default notice.
            ResetOwner();
            HeroListReset();

            return true;
        }
        return false;
    }

    /// <summary>
    /// Hides every grade icon and the owner labels, shows a gold cost of 0, clears the owner model
    /// and nulls m_OwnerCard.
    /// </summary>
    private void ResetOwner()
    {
        for (int i = 0; i < m_selectHeroGrade.transform.childCount; i++)
        {
            GameObject objChild = m_selectHeroGrade.transform.GetChild(i).gameObject;
            if (objChild.activeSelf == true)
            {
                objChild.SetActive(false);
            }
        }

        if (m_lbSelectName != null)
        {
            m_lbSelectName.gameObject.SetActive(false);
        }

        if (m_lbSelectLevel != null)
        {
            m_lbSelectLevel.gameObject.SetActive(false);
        }

        if (m_spSelectAtt != null)
        {
            m_spSelectAtt.gameObject.SetActive(false);
        }

        // 각성 비용..
        if (m_lbComposeGold != null)
        {
            m_lbComposeGold.text = NUtil.GetMoneyString("0");
        }

        NHeroComposeManager.sm_Instance.m_SelectCharacter.ClearModel();
        m_OwnerCard = null;
    }

    /// <summary>
    /// Puts the panel in owner-picking mode (threshold 0, no guid exception) and then refreshes the
    /// material display and notice.
    /// </summary>
    private void HeroListReset()
    {
        SetHeroInven(true);
        UpdateGui();
    }

    /// <summary>
    /// Deselects the material by Card_Seq in the troop inventory and in the panel, then clears its
    /// model. m_MatCard ends null even when nothing was selected.
    /// </summary>
    private void ClearMaterialCard()
    {
        if (m_MatCard != null)
        {
            if (NCardTroopInven.sm_Instance != null)
                NCardTroopInven.sm_Instance.SetSelected(m_MatCard.Card_Seq, false);

            NUpdateCardInstInfo matGui = null;
            if (m_HeroInven != null)
                matGui = m_HeroInven.FindCharCardGui(m_MatCard);
            if (matGui != null)
                matGui.SetSelected(false);

            if (NHeroComposeManager.sm_Instance != null && NHeroComposeManager.sm_Instance.m_MaterialCharacter != null)
                NHeroComposeManager.sm_Instance.m_MaterialCharacter.ClearModel();
        }
        m_MatCard = null;
    }

    /// <summary>
    /// With select true: no material takes the card, and a different card replaces the old one
    /// after deselecting it. The same card again falls to the else branch and clears the material,
    /// so a second selection toggles it off. With select false, the material is cleared only if it
    /// is this card. Null info or Card_Inst returns without changes.
    /// </summary>
    public void SetMaterialCard(NUpdateCardInstInfo info, bool select)
    {
        if ((null == info) || (null == info.Card_Inst))
            return;

        if (select == true)
        {
            bool bBuildModel = false;

            // 재료 선택..
            if (m_MatCard == null)
            {
                m_MatCard = info.Card_Inst;
                bBuildModel = true;
            }
            else if (m_MatCard != info.Card_Inst)
            {
                if (NCardTroopInven.sm_Instance != null)
                {
                    NCardTroopInven.sm_Instance.SetSelected(m_MatCard.Card_Seq, false);
                }

                // 역으로.. 혹시나해서..
                NUpdateCardInstInfo matGui = null;
                if (m_HeroInven)
                {
                    matGui = m_HeroInven.FindCharCardGui(m_MatCard);
                }
                if (matGui != null)
                {
                    matGui.SetSelected(false);
                }
                m_MatCard = info.Card_Inst;
                bBuildModel = true;
            }

            if (bBuildModel == true)
            {
                // The preview is built from a new NCardInstance made from the card's data entry,
                // not from the owned instance. It is skipped when there is no session or no data
                // entry, while m_MatCard is still set.
                NCardData tmpCardData = null;
                NCardInstance tmpCardInstance = null;
                if (NSession.sm_Session != null)
                {
                    tmpCardData = NDataManager.sm_Instance.FindCardData(info.Card_Inst.m_CardIndex);

                    if (tmpCardData != null)
                        tmpCardInstance = new NCardInstance(tmpCardData);
                }

                if (NHeroComposeManager.sm_Instance.m_MaterialCharacter != null && tmpCardInstance != null)
                {
                    NHeroComposeManager.sm_Instance.m_MaterialCharacter.BuildPlayer(tmpCardInstance, false);
                    NHeroComposeManager.sm_Instance.m_MaterialCharacter.m_Ability.Hp = NHeroComposeManager.sm_Instance.m_MaterialCharacter.m_Ability.GetTotalLifeMax();
                    NHeroComposeManager.sm_Instance.m_MaterialCharacter.m_Ability.Mana = NHeroComposeManager.sm_Instance.m_MaterialCharacter.m_Ability.GetTotalManaMax();

                    if (NHeroComposeManager.sm_Instance.m_MaterialCharacter.m_Ai != null)
                    {
                        NHeroComposeManager.sm_Instance.m_MaterialCharacter.m_Ai.AniState_Stand(1);
                        NHeroComposeManager.sm_Instance.m_MaterialCharacter.m_Ai.PlayAniState("idlestand", 0, 0.0f);
                        NHeroComposeManager.sm_Instance.m_MaterialCharacter.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);
                    }
                }
            }
            else
            {
                NHeroComposeManager.sm_Instance.m_MaterialCharacter.ClearModel();
                m_MatCard = null;
            }
        }
        else
        {
            // A deselect of any other card leaves the current material untouched.
            if (m_MatCard == info.Card_Inst)
            {
                NHeroComposeManager.sm_Instance.m_MaterialCharacter.ClearModel();
                m_MatCard = null;
            }
        }

        UpdateGui();
    }

    //--------------------------------
    public bool IsSameMaterialCard(NUpdateCardInstInfo info)
    {
        if (m_MatCard == null || info == null)
            return false;

        if (m_MatCard == null || m_MatCard == info.Card_Inst)
            return true;

        return false;
    }

    public void UpdateGui()
    {
        UpdateMatHeroGrade(m_MatCard);

        UpdateComposeNotice();
    }

    /// <summary>
    /// Grade 6 owner wins first, so a grade-6 Core owner with a Core material still gets the 6G
    /// notice. Otherwise both owner and material must be Core for the Core notice, and all other
    /// cases keep the default text.
    /// </summary>
    private void UpdateComposeNotice()
    {
        string strNotice = NUtil.Localize("Label_Reborn_Notice");

        bool isSelect6G = false;
        bool isOwnerCore = false;
        if (m_OwnerCard != null)
        {
            isSelect6G = (m_OwnerCard.GetCardGrade() == 6);
            isOwnerCore = (m_OwnerCard.GetJobType() == NJobType.Core);
        }
        
        bool isMatCore = false;
        if (m_MatCard != null)
        {
            isMatCore = (m_MatCard.GetJobType() == NJobType.Core);
        }

        if (isSelect6G == true)
        {
            strNotice = NUtil.Localize("Label_Reborn_Notice_6G");
        }
        else if (isOwnerCore == true && isMatCore == true)
        {
            strNotice = NUtil.Localize("Label_Reborn_Notice_Core");
        }

        if (m_lbComposeNotice != null)
            m_lbComposeNotice.text = strNotice;
    }

    /// <summary>
    /// Only the material is checked here; the owner is checked when the button is clicked.
    /// </summary>
    private void UpdateComposeBtn()
    {
        bool bEnabled = false;
        if (m_MatCard != null)
        {
            bEnabled = true;
        }

        if (m_btnCompose != null)
        {
            m_btnCompose.isEnabled = bEnabled;
        }
    }

    /// <summary>
    /// The back button delegates to NHeroComposeManager when it exists and does nothing otherwise.
    /// </summary>
    public void OnClick_PreSceneStage()
    {
        if (NHeroComposeManager.sm_Instance != null)
            NHeroComposeManager.sm_Instance.ChangeToPreSceneStage();
    }

    public void OnClick_CardCompose()
    {
        if (m_OwnerCard == null || m_MatCard == null)
            return;

        // Either card with transcendence above 0 opens a yes/no box whose yes calls
        // SendCardCompose by name; with both at 0 the request is sent at once.
        if (m_OwnerCard.m_CardTranscendence > 0 || m_MatCard.m_CardTranscendence > 0)
        {
            NMessageBoxYesNo.OpenMessageBoxYesNo(
                NUtil.Localize("Message_Reborn_Mat_Transcend_Card"), new NEventDelegate(this, "SendCardCompose"), null);
        }
        else
            SendCardCompose();
    }

    /// <summary>
    /// Checks both cards again because this can run later from the confirmation box, after the
    /// selection may have changed.
    /// </summary>
    public void SendCardCompose()
    {
        if (m_OwnerCard == null || m_MatCard == null)
            return;

        if(NHeroComposeManager.sm_Instance)
            NHeroComposeManager.sm_Instance.CardCompose();
    }
}
