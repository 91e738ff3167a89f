/*
 * Builds and maintains the guild training screen: a scroll list of training slots plus an embedded
 * hero deck inventory from which cards are chosen. On start it asks NGuildInven for training data,
 * and it builds the list at that point only when the request call returns false.
 * UpdateGuildTrainingGui rebuilds every slot from the training lab level and
 * NGuildInven.TrainingInfoList. The slot queries below scan the children of mGrid, so they see
 * only the slots made by the last rebuild. SetTrainning fills the first empty one with a card
 * picked from the inventory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuildTrainingGui : NAddScrollViewItem
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy so other code can reach the live screen; a second
    /// instance would overwrite it.
    /// </summary>
    public static NGuildTrainingGui sm_Instance = null;

    public GameObject m_HeroDeckInvenGuiParent;
    public GameObject m_HeroDeckInvenGuiPrefab;
    public GameObject m_HeroDeckInvenGuiObj;

    #region Virtual
    protected virtual void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        if (NGuildInven.sm_Instance != null)
        {
            // The list is built here only when this call returns false; on true nothing is drawn
            // by this method.
            if(!NGuildInven.sm_Instance.Request_GuildTrainingInfo())
                UpdateGuildTrainingGui();
        }              
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }
    #endregion


    #region TrainingGuiObj
    /// <summary>
    /// Linear scan of the grid children; returns the first slot whose card has the given sequence,
    /// or null when none matches or mGrid is unset.
    /// </summary>
    NGuildTrainingGuiObj FindGuildTrainingGuiObj(UInt64 cardSeq)
    {
        if(mGrid != null)
        {
            for(int i=0; i< mGrid.transform.childCount; i++)
            {
                Transform child = mGrid.transform.GetChild(i);
                if (child == null)
                    continue;

                NGuildTrainingGuiObj trainingObj = child.GetComponent<NGuildTrainingGuiObj>();
                if (trainingObj != null)
                {
                    if (null != trainingObj.CardInst)
                    {
                        if (trainingObj.CardInst.Card_Seq == cardSeq)
                            return trainingObj;
                    }
                }
            }
        }

        return null;
    }

    public void UpdateGuildTrainingGui(UInt64 cardSeq)
    {
        // Refreshes only the slot showing this card by reassigning its training info, whose setter
        // re-resolves the card and redraws; does nothing when the card has no slot.
        NGuildTrainingGuiObj trainingObj = FindGuildTrainingGuiObj(cardSeq);
        if (trainingObj != null && NGuildInven.sm_Instance != null)
            trainingObj.GuildTrainingInfo = NGuildInven.sm_Instance.FindGuildTraininfo(cardSeq);
    }

    public void UpdateGuildTrainingGui()
    {
        if (m_HeroDeckInvenGuiParent != null)
        {
            UIRect parentRect = m_HeroDeckInvenGuiParent.GetComponent<UIRect>();
            if (parentRect != null)
                parentRect.SetAnchor(null);

            // The inventory GUI is instantiated once and then reused on later rebuilds.
            if (m_HeroDeckInvenGuiObj == null
                && m_HeroDeckInvenGuiPrefab != null
                && m_HeroDeckInvenGuiPrefab != null
                && m_HeroDeckInvenGuiParent != null)
            {
                m_HeroDeckInvenGuiObj = NGuiBase.AddChild(m_HeroDeckInvenGuiParent, m_HeroDeckInvenGuiPrefab, false);
            }
        }

        if (m_HeroDeckInvenGuiObj != null)
        {
            NHeroDeckInvenGui heroDeckInvenGui = m_HeroDeckInvenGuiObj.GetComponent<NHeroDeckInvenGui>();
            if (heroDeckInvenGui != null)
            {
                // The inventory filters are reapplied on each rebuild before UpdateHeroDeckInven
                // redraws the list.
                heroDeckInvenGui.SetPoupList(GameSort.SortTool.CardInvenDefault);
                heroDeckInvenGui.SetExceptMasterCard(false);
                heroDeckInvenGui.SetExceptSendGuild(true);
                heroDeckInvenGui.SetExceptSendTraining(true);
                heroDeckInvenGui.SetGroupCheck(false);
                heroDeckInvenGui.SetExceptPeriod(true);
                heroDeckInvenGui.SetExceptionTroop(false);
                heroDeckInvenGui.SetExceptLockCard(false);
                heroDeckInvenGui.SetExceptionMaxLevel(true);

                heroDeckInvenGui.UpdateHeroDeckInven();
            }
        }

        int training_cnt = 0;
        if (NGuildInven.sm_Instance != null)
        {           
            // On true a lab info request was made, and the method returns before ClearScrollView,
            // so the old slots stay on screen.
            if (NGuildInven.sm_Instance.Request_GuildLabInfo(false, NGuildLaboratory.Max))
                return;

            NetGuildLabInfo netLabInfo = NGuildInven.sm_Instance.FindGuildLabinfo(NGuildLaboratory.Training);
            if (netLabInfo != null)
                training_cnt = NGuildInven.GetLabAbility_Training_TrainMemberCnt(netLabInfo.labLevel);
           
        }

        ClearScrollView();

        List<NetGuildTrainingInfo> trainingInfos = null;
        if (NGuildInven.sm_Instance != null)
            trainingInfos = NGuildInven.sm_Instance.TrainingInfoList;


        // One slot beyond the unlocked count is added until the cap is reached; e.g. with 2
        // unlocked and a cap of 5 the list gets 3 items, and the item at index 2 is drawn as Lock
        // by NGuildTrainingGuiObj.UpdateGui. With no lab info the count is 0, so a single slot is
        // made.
        int curSlotCnt = (training_cnt < NConstantsCS.GuildLaboratory.ABILITY_TRAINING_SLOT_MAX) ? training_cnt + 1 : training_cnt;

        for (int i = 0; i < curSlotCnt; i++)
        {
            GameObject itemObj = AddItemSelf();
            if (itemObj == null)
                continue;

            NGuildTrainingGuiObj guiObj = itemObj.GetComponent<NGuildTrainingGuiObj>();
            if(guiObj != null)
            {
                // Each item is stretched horizontally to the scroll view once and then detached
                // from its anchors, so RePosition can move it.
                UIRect itemRect = guiObj.GetComponent<UIRect>();
                itemRect.leftAnchor.target = mScrollView.transform;
                itemRect.rightAnchor.target = mScrollView.transform;
                itemRect.ResetAnchors();
                itemRect.UpdateAnchors();
                itemRect.SetAnchor(null);

                // Training records are matched to slots by list position; slots past the end of
                // the list get null and show as empty or locked.
                NetGuildTrainingInfo netInfo = null;
                if(trainingInfos != null && i < trainingInfos.Count)
                    netInfo = trainingInfos[i];

                // SlotIndex must be set first, because the GuildTrainingInfo setter redraws and
                // uses SlotIndex to choose between Lock and None.
                guiObj.SlotIndex = i;
                guiObj.GuildTrainingInfo = netInfo;
            }
        }

        RePosition();
    }

    /// <summary>
    /// Returns the first slot in grid order whose IsEmpty holds, so locked slots are skipped; null
    /// when every slot is taken.
    /// </summary>
    public NGuildTrainingGuiObj GetEmptyTrainingSlot()
    {
        if (mGrid != null)
        {
            for (int i = 0; i < mGrid.transform.childCount; i++)
            {
                Transform child = mGrid.transform.GetChild(i);
                if (child == null)
                    continue;

                NGuildTrainingGuiObj trainingObj = child.GetComponent<NGuildTrainingGuiObj>();
                if (trainingObj == null)
                    continue;

                if (trainingObj.IsEmpty)
                    return trainingObj;
            }
        }

        return null;
    }

    /// <summary>
    /// Compares by reference, so only this same NCardInstance object counts, not another instance
    /// with the same sequence.
    /// </summary>
    public bool IsSetTrainning(NCardInstance card_inst)
    {
        if (card_inst == null)
            return false;

        if (mGrid != null)
        {
            for (int i = 0; i < mGrid.transform.childCount; i++)
            {
                Transform child = mGrid.transform.GetChild(i);
                if (child == null)
                    continue;

                NGuildTrainingGuiObj trainingObj = child.GetComponent<NGuildTrainingGuiObj>();
                if (trainingObj == null)
                    continue;

                if (trainingObj.CardInst == card_inst)
                    return true;
            }
        }

        return false;
    }

    public bool SetTrainning(NCardInstance cardInst)
    {
        // Puts a card in the first empty slot with no server record; the slot then shows Ready or
        // Training according to the card's IsSendTraining. Returns false when no slot is free.
        NGuildTrainingGuiObj emptyGuiObj = GetEmptyTrainingSlot();
        if (emptyGuiObj == null)
            return false;

        // The record is cleared before the card is set because its setter also resets CardInst; in
        // the other order the card would be nulled again.
        emptyGuiObj.GuildTrainingInfo = null;
        emptyGuiObj.CardInst = cardInst;
        emptyGuiObj.UpdateGui();

        return true;
    }
    #endregion


    #region OnClick
    public void OnClick_OpenHelp()
    {
        if(NHelpInven.sm_Instance != null)
            NHelpInven.sm_Instance.OpenHelp(NHelpLeftTabType.Guild, 1);
    }
    #endregion
}
