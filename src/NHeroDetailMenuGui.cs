/*
 * Drives the hero detail panel, where a row of toggles picks which detail frame is visible and
 * action buttons lead to the enhance, promote, transcend, random-level, successor, compose, devil
 * crystal and skill-stone screens. Start hides every frame and switches on a remembered tab. The
 * toggle callback shows the matching frame and writes the index back to the hero manager. Init
 * must run with the card before the buttons are useful: it stores the card, feeds the item and
 * skill inventories, and sets each button's state from level, enhance and transcendence. Most
 * click handlers recheck their conditions, show a localized message box on failure, and otherwise
 * request a scene change or open a dialog.
 */
using System.Collections.Generic;

using UnityEngine;

using GameLoad;
using static NConstantsCS;

public class NHeroDetailMenuGui : NGuiBase
{
    /// <summary>
    /// Card currently shown. It stays null until Init receives a card, and most handlers answer a
    /// null card with the "no hero" message box instead of acting.
    /// </summary>
    private NCardInstance m_CardInst = null;

    /// <summary>
    /// Toggles are indexed by EN_DETAIL_MENU_INDEX values and run parallel to m_DetailFrameList, so
    /// slot i in both arrays belongs to the same tab.
    /// </summary>
    public UIToggle[] m_TgMenuList = null;
    public UIWidget[] m_DetailFrameList = null;

    public NItemInvenGui m_ItemInvenGui = null;
    public NSkillInvenGui m_SkillInvenGui = null;

    public UIButton m_BtnRandLv = null;
    public UIButton m_BtnEnhance = null;
    public UIButton m_BtnTranscend = null;
    public UIButton m_BtnPromote = null;
    public UIButton m_BtnCompose = null;
    public UIButton m_BtnDevil = null;
    public UIButton m_BtnSkillExtra = null;
    public UIButton m_BtnSuccessor = null;
    /// <summary>
    /// Marker shown only when compose is possible and another deck card qualifies as material; see
    /// the deck scan in Init.
    /// </summary>
    public GameObject m_objComposeCheck = null;
    protected override void Start()
    {
        base.Start();

        // Every frame starts hidden. OnToggle_DetailMenu is what activates the frame of a toggle
        // that is on.
        foreach (UIWidget widget in m_DetailFrameList)
        {
            if (widget)
                widget.gameObject.SetActive(false);
        }

        // The item tab is the fallback when neither the lottery stage nor a hero manager supplies
        // an index.
        int lastSelectTabIndex = (int)EN_DETAIL_MENU_INDEX.INDEX_ITEM;
        if( NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_LotteryCard_10 )
        {
            // 카드획득연출씬의 10연차에서는 이전에 선택했었던 페이지로 이동하지 않고 강화탭으로 고정 시킨다.
            lastSelectTabIndex = (int)EN_DETAIL_MENU_INDEX.INDEX_SKILL_UP;
        }
        else if (NRtHeroManager.sm_RtInstance != null)
        {
            // Restores the tab last chosen in this scene, which OnToggle_DetailMenu stores
            // whenever the tab changes.
            lastSelectTabIndex = NRtHeroManager.sm_RtInstance.m_SelectedDetailMenuIndex;
        }
	    // A remembered index past the toggle count, or an empty toggle slot, leaves no tab
	    // switched on instead of throwing.
	    if( m_TgMenuList != null && lastSelectTabIndex < m_TgMenuList.Length && m_TgMenuList[lastSelectTabIndex] != null )
	    {
	        m_TgMenuList[lastSelectTabIndex].value = true;
	    }
    }

    /// <summary>
    /// On a null card this returns before touching any button, but it still overwrites m_CardInst
    /// with null. Later handlers then show their "no hero" message.
    /// </summary>
    public void Init(NCardInstance cardInst, NPlayer nPlayer)
    {
        m_CardInst = cardInst;
        if (m_CardInst == null)
            return;

        if (m_ItemInvenGui != null)
        {
            m_ItemInvenGui.CardInst = cardInst;
            m_ItemInvenGui.ReflashItemInven();
        }

        if (m_SkillInvenGui != null)
        {
            m_SkillInvenGui.Player = nPlayer;
        }

        // Reaching the maximum enhance level is what swaps the enhance button for compose further
        // down.
        bool possibleComposation = (m_CardInst.GetCardEnhance() >= NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL);
        // The random-level cap grows with transcendence: the base maximum level plus the
        // transcendence count times the per-transcendence bonus. For example, with a base of 30
        // and a bonus of 10, a card transcended twice reaches its cap at level 50.
        bool possibleRandLevel = (m_CardInst.Level >= ((long)NConstantsCS.Restriction.MaxCardLevel + (m_CardInst.m_CardTranscendence * (long)NConstantsCS.CardTranscendenceDefine.CARD_TRANSCENDENCE_ADD_LEVEL)));
        // Mirrors the checks OnClick_HeroPromote repeats: promote data must exist, enhance must be
        // at its maximum, and the level must be at least the base maximum.
        bool possiblePromote = (m_CardInst.GetCardPromoteCardData() != null && possibleComposation && m_CardInst.Level >= NConstantsCS.Restriction.MaxCardLevel);
        // Kept true on purpose; OnClick_Transcend performs all the real checks and explains each
        // failure.
        bool possibleTranscend = true;
        if (m_BtnSuccessor)
        {
            // A card can be a successor only if its card data names a successor index above zero
            // and it is not already a successor itself.
            var bCanSuccess = m_CardInst.CardData.m_SuccessorIdx > 0;
            var bActive = bCanSuccess ? true : false;
            if(m_CardInst.IsSuccessor)
                bActive = false;
            // Both steps are needed: disabling the component stops clicks, and SetState with the
            // instant flag repaints the button at once in its disabled colours.
            m_BtnSuccessor.enabled = bActive;
            m_BtnSuccessor.SetState(bActive ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
        }

        if (m_BtnRandLv != null)
        {
			// The flag is inverted on purpose: random level stays available while the card is
			// still below its cap.
			m_BtnRandLv.isEnabled = !possibleRandLevel;
		}

        if (m_BtnPromote != null)
        {
            m_BtnPromote.isEnabled = possiblePromote;
        }

        if (m_BtnTranscend != null)
        {
            // 초월버튼은 조건에 상관없이 활성화
            m_BtnTranscend.isEnabled = possibleTranscend;
        }

	    // Enhance and compose occupy the same slot. Enhance is shown until the enhance level
	    // reaches its maximum, then compose replaces it.
	    if( m_BtnEnhance != null && m_BtnCompose != null )
	    {
            m_BtnEnhance.gameObject.SetActive(!possibleComposation);
            m_BtnCompose.gameObject.SetActive(possibleComposation);

            bool bPossibleCompose = false;
            // Compose also needs the base maximum level. A card at maximum enhance but lower level
            // therefore shows a visible but disabled compose button.
            if (m_CardInst.Level >= NConstantsCS.Restriction.MaxCardLevel && (m_CardInst.GetCardEnhance() >= NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL))
            {
                bPossibleCompose = true;
            }

	        bool bHaveCard = false;
            if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
            {
                // Looks for possible material among deck cards: same grade, at least the maximum
                // level and maximum enhance. The card itself is skipped by comparing Card_Seq.
                List<NCardInstance> instList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList();
                if ( instList != null )
                {
                    foreach (NCardInstance inte in instList)
                    {
                        if (inte.Card_Seq == m_CardInst.Card_Seq) continue;
                        if ((inte.GetCardGrade() == m_CardInst.GetCardGrade()) && (inte.Level >= NConstantsCS.Restriction.MaxCardLevel) && (inte.GetCardEnhance() >= NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL))
                        {
                            bHaveCard = true;
                            break;
                        }
                    }
                }
            }

	        // Enabled from the card's own state alone. Whether material exists only drives the
	        // check marker below.
	        m_BtnCompose.isEnabled = bPossibleCompose;
	        if( m_objComposeCheck )
	            m_objComposeCheck.SetActive(bPossibleCompose && bHaveCard);
	    }

        // Shows the period frame when the card's time-limited period has ended.
        if(m_CardInst.GetPeriodEndCheck())
            SetPeriodFrame(true);
        else
            SetPeriodFrame(false);

        UpdateSkillExtra();
	}

	/// <summary>
	/// Enables the skill-extract button when the card's extraction-type skills hold any stone cost
	/// above level 1. Each skill adds the cost of every level from its current one down to 2. For
	/// example, a skill at level 3 adds cost(3) + cost(2), and a level-1 skill adds nothing. The
	/// method is public so it can be re-run after skills change.
	/// </summary>
	public void UpdateSkillExtra()
	{
	    if( m_BtnSkillExtra )
	    {
	        int nGetSkillStone = 0;
	        if (m_CardInst != null && NConstants.ExtractionTypes != null)
	        {
	            for( int s = 0; s < NConstants.ExtractionTypes.Length; s++ )
	            {
	                NSkillInstance skillInst = m_CardInst.GetSkillInst(NConstants.ExtractionTypes[s]);
	                if( skillInst == null )
                        continue;
	                // Walks downward and stops before level 1, so level 1 never adds a cost.
	                for( int i = (int)skillInst.m_SkillLevel; i > 1; i-- )
	                {
	                    // Ultimate skills read from their own cost table.
	                    if (skillInst.m_SkillType == NSKillInstType.Skill_Ultimate)
	                        nGetSkillStone += NSkillData.GetUltimateSkillStoneCost(i);
	                    else
	                        nGetSkillStone += NSkillData.GetSkillStoneCost(i);
	                }
	            }
	        }
	        m_BtnSkillExtra.isEnabled = nGetSkillStone > 0;
	    }
	}

    // 기간 판단
    public void SetPeriodFrame(bool bShow)
    {
        // Does nothing until Init has stored a card.
        if(m_PeriodFrame != null && m_CardInst != null)
            m_PeriodFrame.gameObject.SetActive(bShow);
    }

    /// <summary>
    /// Checks the card passed in rather than m_CardInst, so the frame can reflect a card other than
    /// the one stored.
    /// </summary>
    public void PeriodCheck(NCardInstance cardInst)
    {
        if(m_PeriodFrame != null)
        {
            if(cardInst.GetPeriodEndCheck())
                m_PeriodFrame.gameObject.SetActive(true);
            else
                m_PeriodFrame.gameObject.SetActive(false);
        }
    }

    public UISprite m_PeriodFrame = null;
    /// <summary>
    /// menuNo is 1-based. Clamp(menuNo - 1, 0, menuNo) maps 1 to 0 and 3 to 2, and sends 0 or
    /// anything negative to index 0.
    /// </summary>
    public void OnToggle_DetailMenu(int menuNo)
    {
        if (m_DetailFrameList != null && m_TgMenuList != null)
        {
            var detailIndex = Mathf.Clamp(menuNo - 1, 0, menuNo);
            if (detailIndex < m_TgMenuList.Length && m_TgMenuList[detailIndex] != null &&
                detailIndex < m_DetailFrameList.Length && m_DetailFrameList[detailIndex] != null)
            {
                // A toggle switched on shows its frame, and one switched off hides it; this runs
                // for both edges of the change.
                if (m_TgMenuList[detailIndex].value)
                {
                    // The info frame is shown only inside the hero root scene GUI and stays hidden
                    // anywhere else.
                    if (detailIndex == (int)EN_DETAIL_MENU_INDEX.INDEX_INFO)
                    {
                        if (NSceneHeroRootGui.sm_Instance)
                        {
                            m_DetailFrameList[detailIndex].gameObject.SetActive(true);
                        }
                        else
                        {
                            m_DetailFrameList[detailIndex].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        m_DetailFrameList[detailIndex].gameObject.SetActive(true);
                    }

                    // Runs only on a real tab change inside the hero scene. It closes any open
                    // item-info panel and records the index that Start restores later.
                    if (NRtHeroManager.sm_RtInstance &&
                        NSceneHeroRootGui.sm_Instance &&
                        NRtHeroManager.sm_RtInstance.m_SelectedDetailMenuIndex != detailIndex)
                    {
                        if (NPanelItemInfoBaseGui.sm_Instance)
                            NPanelItemInfoBaseGui.sm_Instance.OnClick_Close();

                        NRtHeroManager.sm_RtInstance.m_SelectedDetailMenuIndex = detailIndex;
                    }
                }
                else
                {
                    m_DetailFrameList[detailIndex].gameObject.SetActive(false);
                }
            }
            
            // Opening the item tab asks the V3 root GUI to open the item inventory. Any other
            // case, including the item toggle turning off, re-shows the detail info when that GUI
            // is in Detail mode with an item frame.
            if (detailIndex == (int)EN_DETAIL_MENU_INDEX.INDEX_ITEM && m_TgMenuList[detailIndex].value == true)
            {
                var pHeroV3Gui = (NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui);

                if (pHeroV3Gui != null)
                {
                    pHeroV3Gui.OpenItemInven();
                }
            }
            else
            {
                var pHeroV3Gui = (NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui);

                if (pHeroV3Gui != null && pHeroV3Gui.CurHeroDetailItemFrameGui != null && pHeroV3Gui.HeroDetailMode == NSceneHeroRootGui.NHeroDetailMode.Detail)
                {
                    pHeroV3Gui.SetActiveDetailInfo(true);

                }
            }
        }
    }

    /// <summary>
    /// Blocked without a card, during the guild castle-edit or guild-watch session actions, and
    /// once enhance is already at its maximum. Otherwise it moves to the enhance scene.
    /// </summary>
    public void OnClick_Enhance()
    {
        if (m_CardInst == null)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_SellNoneHeroErr_Name"), NUtil.Localize("Message_Hero_SellNoneHeroErr"));
            return;
        }

        if (NSession.sm_Session != null)
        {
            if (NSession.sm_Session.SessionAction == NSessionAction.SessionAction_GuildCastleEdit ||
                NSession.sm_Session.SessionAction == NSessionAction.SessionAction_GuildWatch)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_GuildTroop_0002"));
                return;
            }
        }

        if (m_CardInst.GetCardEnhance() >= NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_Reinforce_Name"), NUtil.Localize("Message_Hero_Reinforce"));
            return;
        }

        if (NManagerBase.sm_BaseInstance != null)
            NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Enhance);
    }

    /// <summary>
    /// Returns silently without a session. It then repeats the promote checks from Init in order,
    /// so each failure gets its own message.
    /// </summary>
    public void OnClick_HeroPromote()
    {
        if (NSession.sm_Session == null)
            return;

        if (m_CardInst == null)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_SellNoneHeroErr_Name"), NUtil.Localize("Message_Hero_SellNoneHeroErr"));
            return;
        }

        if (m_CardInst.GetCardPromoteCardData() == null)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Hero_Pormote_Err_001"));
            return;
        }

        if (m_CardInst.Level < NConstantsCS.Restriction.MaxCardLevel)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Hero_Err_Level_30"));
            return;
        }

        if (m_CardInst.GetCardEnhance() < NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Hero_Err_Enhant_5"));
            return;
        }


        if (NManagerBase.sm_BaseInstance != null)
            NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Promote);
    }

    /// <summary>
    /// The checks run in order: guild session actions, card present, already at the absolute
    /// maximum level, grade below the maximum grade, level or enhance below their maxima, then
    /// random level-ups still available. The first failure shows its message and stops.
    /// </summary>
    public void OnClick_Transcend()
    {
        if (NSession.sm_Session == null || NUserInstance.sm_Instance == null)
            return;

        if (NSession.sm_Session.SessionAction == NSessionAction.SessionAction_GuildCastleEdit ||
            NSession.sm_Session.SessionAction == NSessionAction.SessionAction_GuildWatch)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_GuildTroop_0002"));
            return;
        }

        if (m_CardInst == null)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_SellNoneHeroErr_Name"), NUtil.Localize("Message_Hero_SellNoneHeroErr"));
            return;
        }

        if (m_CardInst.Level >= NConstantsCS.ExpDefine.CARD_MAX_LEVEL)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Transcend_0001"));
            return;
        }

        if (m_CardInst.GetCardGrade() < NConstantsCS.Restriction.MaxCardGrade)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Transcend_0005"));
            return;
        }

        if (m_CardInst.Level < NConstantsCS.Restriction.MaxCardLevel ||
             m_CardInst.GetCardEnhance() < NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Transcend_0004"));
            return;
        }

        if (m_CardInst.IsPossibleLevelUp)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Transcend_0002"));
            return;
        }

        // Core-job cards need a yes/no confirmation first; the other cards go straight to the
        // transcend scene.
        if (m_CardInst.GetJobType() == NJobType.Core)
        {
            // NEventDelegate names the method as a string, so renaming GotoTranscend would
            // silently break this confirmation.
            NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_HeroEvo_CoreErr"), new NEventDelegate(this, "GotoTranscend"));
            return;
        }
        else
        {
            GotoTranscend();
        }
    }

    public void OnClick_RandLevel()
    {
        if (NSession.sm_Session == null || NUserInstance.sm_Instance == null)
            return;

        if (NSession.sm_Session.SessionAction == NSessionAction.SessionAction_GuildCastleEdit ||
            NSession.sm_Session.SessionAction == NSessionAction.SessionAction_GuildWatch)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_GuildTroop_0002"));
            return;
        }



        if (m_CardInst == null)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_SellNoneHeroErr_Name"), NUtil.Localize("Message_Hero_SellNoneHeroErr"));
            return;
        }

        // Random level is allowed only while the card can still level up; this matches the button
        // enabling in Init.
        if (!m_CardInst.IsPossibleLevelUp)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_RandomLUMax_Name"), NUtil.Localize("Message_Hero_RandomLUMax"));
            return;
        }

        // Returns without a message box of its own when the ruby balance check fails.
        if (!NUserInstance.CheckWealthBalance(WealthType.Ruby, (int)NConstantsCS.CardRandLevelDefine.CARD_RANDLEVEL_RUBY_FACTOR, 2))
            return;

        if( NManagerBase.sm_BaseInstance != null )
        {
            // The price dialog calls SendRandLevelUp by name when confirmed, so the ruby request
            // is sent only after the player agrees.
            GameObject objGui = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shop/NOkPriceDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
            if( objGui != null )
            {
                NOkPriceDlg okPriceGui = objGui.GetComponent<NOkPriceDlg>();
                if( okPriceGui != null )
                {
                    okPriceGui.SetEvent(this, "SendRandLevelUp");
                    okPriceGui.m_strCaption = NUtil.Localize("Message_Hero_RandomLUChkr_Name");
                    okPriceGui.m_strBtnDesc = NUtil.Localize("Label_RandomLevel");
                    okPriceGui.m_strContent = NUtil.Localize("Message_Hero_RandomLUChkr");
                    okPriceGui.AddPrice(WealthType.Ruby, (int)NConstantsCS.CardRandLevelDefine.CARD_RANDLEVEL_RUBY_FACTOR);
                }
            }
        }
    }

    /// <summary>
    /// The content lock is checked before anything else and returns silently. The level check here
    /// uses the successor level cap, whereas Init disables the button for cards that are already
    /// successors.
    /// </summary>
    public void OnClick_Successor()
    {
        if (NUserInstance.IsLockContent(NPolicyLockContent.Successor))
            return;

        if (m_CardInst == null)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_SellNoneHeroErr_Name"), NUtil.Localize("Message_Hero_SellNoneHeroErr"));
            return;
        }

        if (NSession.sm_Session != null)
        {
            if (NSession.sm_Session.SessionAction == NSessionAction.SessionAction_GuildCastleEdit ||
                NSession.sm_Session.SessionAction == NSessionAction.SessionAction_GuildWatch)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_GuildTroop_0002"));
                return;
            }
        }

        if (m_CardInst.CardData.m_SuccessorIdx <= 0)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Hero_Cant_Successor"));
            return;
        }

        if (m_CardInst.SuccessorLevel >= NConstantsCS.CardSuccessorDefine.MAX_CARD_SUCCESSOR_LEVEL)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Hero_Successor_NoMore"));
            return;
        }

        if (NManagerBase.sm_BaseInstance != null)
            NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Successor);
    }

    /// <summary>
    /// The coroutine runs on the session object, not this panel, so it keeps going even if this
    /// panel is destroyed.
    /// </summary>
    public void SendRandLevelUp()
    {
        if( NSession.sm_Session != null && m_CardInst != null )
            NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_CardRandLevel(m_CardInst.CardGuid) );
    }

    public void OnClick_DevilCrystal()
    {
        if (NManagerBase.sm_BaseInstance != null)
            NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_DevilCrystal);
    }

    /// <summary>
    /// Reuses the open recommendation dialog if there is one; otherwise it pushes a new one. Either
    /// way it binds the current card and refreshes.
    /// </summary>
    public void OnClick_RecommendGears()
    {
        NRecommandItemDlg nRecommandDlg = null;

        if (NRecommandItemDlg.sm_Instance != null)
        {
            nRecommandDlg = NRecommandItemDlg.sm_Instance;
        }
        else
        {
            GameObject goGui = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/NRecommendItemDlg.prefab", CachingType.Mortality_LoadStep);
            if (goGui != null)
                nRecommandDlg = goGui.GetComponent<NRecommandItemDlg>();
        }

        if (nRecommandDlg != null)
        {
            nRecommandDlg.m_CardInst = m_CardInst;
            nRecommandDlg.UpdateGui();
        }
    }

    public void OnClick_PeriodUnLock()
    {
        // The load coroutine runs on this panel, so it stops if the panel is destroyed first.
        var go = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/period/NPanelPeriodUnLockGui.prefab", CachingType.Mortality_LoadStep);
        if(go != null)
        {
            var periodPopup = go.GetComponent<NPeriodCardUnLockPopup>();
            if(periodPopup != null)
            {
                StartCoroutine(periodPopup.Load_Gui(m_CardInst, NUtil.Localize("Label_TimeLimit_Guide_1")));
            }
        }
    }

    public void OnClick_CardCompose()
    {
        if (m_CardInst == null)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_SellNoneHeroErr_Name"), NUtil.Localize("Message_Hero_SellNoneHeroErr"));
            return;
        }
        // A card in a troop gets a yes/no box whose confirm opens TroopInCheck, instead of a plain
        // error.
        if (m_CardInst.BaseInfo.InTroopCheck())
        {
            NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_Reborn_Name"), NUtil.Localize("Message_Reborn_Troops_Err"),
                NUtil.Localize("Label_Troop_Chk"), null, new NEventDelegate(this, "TroopInCheck"), null);
            return;
        }
        // Level and enhance below their maxima both show the same level error message.
        if (m_CardInst.Level < NConstantsCS.Restriction.MaxCardLevel)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Reborn_Name"), NUtil.Localize("Message_Reborn_HeroLevel_Err"));
            return;
        }
        if (m_CardInst.GetCardEnhance() < NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Reborn_Name"), NUtil.Localize("Message_Reborn_HeroLevel_Err"));
            return;
        }
        if (m_CardInst.IsSendTroop)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Reborn_Name"), NUtil.Localize("Message_Reborn_SendTroop_Err"));
            return;
        }
        if (m_CardInst.IsMasterCard())
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Reborn_Name"), NUtil.Localize("Message_Reborn_HeroLeader_Err"));
            return;
        }
        if (m_CardInst.IsLock)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Reborn_Name"), NUtil.Localize("Message_Reborn_HeroLock_Err"));
            return;
        }
        if(m_CardInst.GetPeriodCheck())
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Reborn_Name"), NUtil.Localize("Message_Reborn_HeroPeroid_Err"));
            return;
        }

        if (NManagerBase.sm_BaseInstance != null)
            NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Compose);
    }

    /// <summary>
    /// Confirm target of the troop warning in OnClick_CardCompose, reached through the method name
    /// string.
    /// </summary>
    public void TroopInCheck()
    {
        GameObject goObj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/hero/NTranscendCheckGui.prefab", CachingType.Mortality_LoadStep);
        if (goObj != null && m_CardInst != null)
        {
            NTranscendCheckGui gui = goObj.GetComponent<NTranscendCheckGui>();
            gui.InitGui(m_CardInst);
        }
    }

    public void GotoTranscend()
    {
        if(NManagerBase.sm_BaseInstance != null)
            NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Transcend);
    }

    /// <summary>
    /// Opens the extraction dialog only when none is open yet, so repeated clicks do not stack
    /// dialogs.
    /// </summary>
    public void OnClick_SkillStoneExtraction()
    {
        if (NPanelHeroSkillStoneExtractionDlg.sm_Instance == null)
        {
            NPanelHeroSkillStoneExtractionDlg.Open(m_CardInst);
        }
    }
}
