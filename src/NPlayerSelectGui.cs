/*
 * Handles a hero-select slot in the troop screen. A click either plays the hero's intro social
 * animation or opens the hero detail view. Dropping a card on the slot runs a chain of checks
 * before asking the session to move that card into this deck slot. OnDragDropRelease stores the
 * card, troop type and troops number in fields, and _SendTroopsCardChange reads those fields
 * later, either directly or from a yes/no box callback, so the two must run in that order. A
 * rejection opens an OK box whose callback name is ClearTroopInGuiList, which resets the deck info
 * list and re-enables the player select GUI.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class NPlayerSelectGui : NGuiAttachment
{
    /// <summary>
    /// Deck slot this GUI stands for; dropped cards are compared against this slot and sent to it.
    /// </summary>
    protected int m_DeckSlot;

    /// <summary>
    /// Drop state is kept between OnDragDropRelease and _SendTroopsCardChange because the send can
    /// wait until a yes/no box is confirmed.
    /// </summary>
    protected NCardInstance m_SendCardInst;
    protected TroopType m_SendTroopType;
    protected NTroopsNo m_SelectTroopsNo;

    public NPlayerSelectGui()
    {
    }

    public int DeckSlot
    {
        get { return this.m_DeckSlot; }
        set { this.m_DeckSlot = value; }
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Needs the attached object to carry an NPlayerTouch and the hero root GUI to exist; otherwise
    /// nothing happens.
    /// </summary>
    public void OnClick_SelectPlayer()
    {
        NPlayerTouch playerTouch = null;
        if (this.m_AttachObj != null)
        {
            playerTouch = this.m_AttachObj.GetComponent<NPlayerTouch>();
        }

        if (playerTouch != null && NSceneHeroRootGui.sm_Instance != null)
        {
            if (NSceneHeroRootGui.sm_Instance.HeroDetailMode == NSceneHeroRootGui.NHeroDetailMode.Detail)
            {
                if (NConstants.sm_Instance != null)
                {
                    // Already in detail mode, so a click only plays the intro social animation,
                    // and only when the constants instance exists.
                    playerTouch.m_Player.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);
                }
            }
            else if (NSceneHeroRootGui.sm_Instance.HeroDetailMode != NSceneHeroRootGui.NHeroDetailMode.Detail)
            {
                // Outside detail mode: bump the touch lock counter, record the card guid as the
                // session's selected card, then switch the hero manager to the detail view.
                playerTouch.m_LockSimpleTouchCount++;

                NSession.sm_Session.SelectCardGuid = playerTouch.m_Player.CardInst.m_CardGuid;

                if (NHeroManager.sm_Instance != null)
                {
                    NHeroManager.sm_Instance.ChangeToDetail();
                }
            }
        }
    }

    /// <summary>
    /// Checks run in this order: the inventory allows the card in, the card has data, no same-group
    /// card sits elsewhere in the troop, the card is not already in this slot, and the card fits
    /// the slot as melee or ranged, which only warns. The first failure shows a message and stops.
    /// </summary>
    public void OnDragDropRelease(NCardInstance cardInst)
    {
        // Returns quietly when the inventory rejects the card; no message box is shown.
        if (!NCardTroopInven.sm_Instance.CheckTroopIn(cardInst))
        {
            return;
        }

        m_SendCardInst = cardInst;
        if (m_SendCardInst == null || m_SendCardInst.m_CardData == null)
        {
            NOkMessageBox.OpenMessageBox(
                NUtil.Localize("Label_Common_Notify"),
                NUtil.Localize("NotExistCard"),
                this,
                "ClearTroopInGuiList"
                );
            return;
        }

        // Troop type defaults to Troop_Base and is replaced by the session's pre-stage type for
        // index 0 when a session exists.
        m_SendTroopType = TroopType.Troop_Base;
        if (NSession.sm_Session != null)
            m_SendTroopType = NSession.sm_Session.GetPreStageTroopType(0);

        // The hero manager's spawn troops number wins over the inventory's selection when the
        // manager exists.
        m_SelectTroopsNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;
        if (NHeroManager.sm_Instance)
        {
            m_SelectTroopsNo = NHeroManager.sm_Instance.m_SpawnTroopsNo;
        }


        List<NCardInstance> cardInstList = null;
        // Invade decks are fetched by type alone; every other type is fetched by type and troops
        // number.
        if (m_SendTroopType == TroopType.Troop_Invade)
        {
            cardInstList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(m_SendTroopType);
        }
        else
        {
            cardInstList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(m_SendTroopType, m_SelectTroopsNo);
        }

        if (cardInstList != null)
        {
            // Looks for another card of the same card group in the deck. It skips null entries,
            // the dropped card itself, cards already in this slot of this troop, and cards of
            // another group.
            for (int i = 0; i < cardInstList.Count; ++i)
            {
                NCardInstance targetCardInst = cardInstList[i];
                if (targetCardInst == null || targetCardInst.CardData == null)
                    continue;
                if (m_SendCardInst.Card_Seq == targetCardInst.Card_Seq)
                    continue;

                if (targetCardInst.GetDeckSlotPos(m_SendTroopType, m_SelectTroopsNo) == m_DeckSlot)
                    continue;
                if (m_SendCardInst.m_CardData.m_CardGroup != targetCardInst.m_CardData.m_CardGroup)
                    continue;
                int targetDeckSlot = targetCardInst.GetDeckSlotPos(m_SendTroopType);
                NTroopsNo targetTroopsNo = targetCardInst.GetTroopNo(m_SendTroopType);
                // Position is read again by troop type only. A same-group card whose own slot and
                // troops number match this target counts as the same worker and is let through;
                // any other match is a duplicate.
                if (targetDeckSlot == m_DeckSlot && 
                    targetTroopsNo == m_SelectTroopsNo)
                {
                    // Same Worker
                }
                else
                {
                    // Duplicated Worker
                    switch (m_SendTroopType)
                    {
                        case TroopType.Troop_Base:
							NOkMessageBox.OpenMessageBox(
		                        NUtil.Localize("Label_Common_Notify"),
		                        String.Format(NUtil.Localize("Message_Hero_Troop_Error_001")),
		                        this,
		                        "ClearTroopInGuiList"
		                        );
							break;
                        case TroopType.Troop_Pvp:
							NOkMessageBox.OpenMessageBox(
		                        NUtil.Localize("Label_Common_Notify"),
		                        String.Format(NUtil.Localize("Message_Hero_Troop_Error_002")),
		                        this,
		                        "ClearTroopInGuiList"
		                        );
							break;
                        case TroopType.Troop_Invade:
							// Only the Invade message is formatted, with the other card's troops
							// number cast to int.
							NOkMessageBox.OpenMessageBox(
		                        NUtil.Localize("Label_Common_Notify"),
		                        String.Format(NUtil.Localize("Message_Hero_Troop_Error_003"), (int)targetTroopsNo),
		                        this,
		                        "ClearTroopInGuiList"
		                        );
							break;
                        default:
							NOkMessageBox.OpenMessageBox(
		                        NUtil.Localize("Label_Common_Notify"),
		                        String.Format(NUtil.Localize("Message_Hero_Troop_Error_001")),
		                        this,
		                        "ClearTroopInGuiList"
		                        );
							break;
                    }
                    // Stops at the first duplicate found, after one message box.
                    return;
                }
            }
        }

        // This list is fetched with the inventory's selected troops number, while the slot test
        // inside it uses m_SelectTroopsNo.
        List<NCardInstance> targetList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(m_SendTroopType, NCardTroopInven.sm_Instance.SelectedTroopsNo);
        NCardInstance findCard = null;
        NCardInstance findSlotCard = null;
        if (targetList != null && m_SendCardInst != null)
        {
            findCard = targetList.Find(
                delegate (NCardInstance card)
                {
                    return (ulong)card.BaseInfo.card_seq == m_SendCardInst.Card_Seq;
                }
                );

            findSlotCard = targetList.Find(
                delegate (NCardInstance card)
                {
                    return card.BaseInfo.GetDeckSlotPos(m_SendTroopType, m_SelectTroopsNo) == m_DeckSlot;
                }
                );

            // If the card found by sequence is the card already at this slot, the drop would
            // change nothing, so error 004 is shown and nothing is sent.
            if (findCard != null && findSlotCard != null && findCard.Card_Seq == findSlotCard.Card_Seq)
            {
                NOkMessageBox.OpenMessageBox(
                    NUtil.Localize("Label_Common_Notify"),
                    String.Format(NUtil.Localize("Message_Hero_Troop_Error_004")),
                    this,
                    "ClearTroopInGuiList"
                    );
                return;
            }
        }

        {
            // Slot fit is checked only when the card's base skill 0 has skill data; without it the
            // card is sent at once.
            NSkillData skillData = NDataManager.sm_Instance.FindSkillData(m_SendCardInst.CardData.m_BaseSkillDataId0);
            if (skillData != null)
            {
                NFormationType formationType = NCardTroopInven.sm_Instance.GetCampFormation(m_SendTroopType, m_SelectTroopsNo, 0);
                int[] AvailableSlots = null;
                // Maps the formation to the slots treated as melee slots, with Invade getting one
                // fewer slot than other troop types. FormationType_41 under Invade and any
                // unlisted formation leave the array null, so no slot fits.
                switch (formationType)
                {
                    case NFormationType.FormationType_32:
                        if (m_SendTroopType == TroopType.Troop_Invade)
                            AvailableSlots = new int[] { 1 };
                        else
                            AvailableSlots = new int[] { 1, 2 };
                        break;
                    case NFormationType.FormationType_23:
                        if (m_SendTroopType == TroopType.Troop_Invade)
                            AvailableSlots = new int[] { 1, 2 };
                        else
                            AvailableSlots = new int[] { 1, 2, 3 };
                        break;
                    case NFormationType.FormationType_41:
                        if (m_SendTroopType != TroopType.Troop_Invade)
                            AvailableSlots = new int[] { 1 };
                        break;
                    case NFormationType.FormationType_14:
                        if (m_SendTroopType == TroopType.Troop_Invade)
                            AvailableSlots = new int[] { 1, 2, 3 };
                        else
                            AvailableSlots = new int[] { 1, 2, 3, 4 };
                        break;
                }

                bool isMeleeType = skillData.m_TargetingType == NTargetingType.Melee;
                // Example: FormationType_23 with Troop_Pvp gives {1, 2, 3}. A melee card on slot 4
                // raises the melee warning and a ranged card on slot 2 raises the ranged warning,
                // while melee on 2 or ranged on 4 passes.
                bool isFit_AvailableSlots = AvailableSlots != null && Array.FindIndex(AvailableSlots, s => s == m_DeckSlot) >= 0;

                bool warning1_meleeInvalidSlots = isMeleeType && !isFit_AvailableSlots;
                bool warning2_projInvalidSlots = !isMeleeType && isFit_AvailableSlots;

                if (warning1_meleeInvalidSlots)
                {
                    // Yes calls _SendTroopsCardChange by name, which uses the stored fields; the
                    // no handler is null, so declining sends nothing.
                    NMessageBoxYesNo.OpenMessageBoxYesNo(
                        NUtil.Localize("Label_Troop_WaringMeele"),
                        new NEventDelegate(this, "_SendTroopsCardChange"), null);
                    return;
                }
                if (warning2_projInvalidSlots)
                {
                    NMessageBoxYesNo.OpenMessageBoxYesNo(
                        NUtil.Localize("Label_Troop_WaringProj"),
                        new NEventDelegate(this, "_SendTroopsCardChange"), null);
                    return;
                }
            }
        }
        _SendTroopsCardChange();

    }
    /// <summary>
    /// Sends the stored card, troop type, troops number and slot through the session's
    /// Process_TroopsCardChange coroutine with true as the last argument, and does nothing without
    /// a session. It is public because the yes/no box calls it by name.
    /// </summary>
    public void _SendTroopsCardChange()
    {
        if (NSession.sm_Session)
        {
            NSession.sm_Session.StartCoroutine(
            NSession.sm_Session.Process_TroopsCardChange(
                m_SendCardInst, m_SendTroopType, m_SelectTroopsNo, m_DeckSlot, true)
            );
        }
	}



    /// <summary>
    /// Callback named in each OK box above. It clears the hero deck info GUI's troop-in list and
    /// re-enables the player select GUI on the RT hero manager, each only when present.
    /// </summary>
    public void ClearTroopInGuiList()
    {
        if (NHeroDeckInfoGui.sm_Instance)
        {
            NHeroDeckInfoGui.sm_Instance.ClearTroopInGuiList();
        }


        if (NRtHeroManager.sm_RtInstance)
        {
            NRtHeroManager.sm_RtInstance.SetActivePlayerSelectGui(true);
        }
    }
}
