/*
 * Places the selected card into one deck slot of the current guild gate troop. InitTroopIn sets
 * the slot. OnClick_GuildTroopIn checks the war state, the guild castle, the chosen card,
 * duplicates and formation fit, and then _SendTroopsCardChange asks the session to send the
 * change. Error notices name ClearTroopInGuiList as their callback, and it clears the gate
 * management dialog's troop-in list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuildTroopInGui : MonoBehaviour
{
    /// <summary>
    /// Target slot; 0 until InitTroopIn is called.
    /// </summary>
    byte                        m_DeckSlot = 0;

    #region Virtual
    void Start()
    {
    }

    void Update()
    {
    }
    #endregion

    #region Logic
    public void InitTroopIn(byte deckSlot)
    {
        m_DeckSlot = deckSlot;
    }

    public void ClearTroopInGuiList()
    {
        if (NPanelGuildGateManagementDlg.sm_Instance)
        {
            NPanelGuildGateManagementDlg.sm_Instance.ClearGuildTroopIn();
        }
    }
    #endregion

    #region OnClick
    public void OnClick_GuildTroopIn()
    {
        // Squads cannot change once the war is at the ready stage or later.
        if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.WarState >= NGuildWarState.Ready) 
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                NUtil.Localize("Cant_Gate_Deck_In_War"),
                null,
                string.Empty);
            return;
        }

        NGuildCastleInstance castleInst = null;
        // Without NGuildInven.sm_Instance no castle is found and the missing card notice is shown.
        if(NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null)
            castleInst = NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst;        

        if (castleInst == null || castleInst.TroopDic == null)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                NUtil.Localize("NotExistCard"),
                this,
                "ClearTroopInGuiList");
            return;
        }

        // The chosen card comes from the session's SelectCardGuid, converted to a sequence number
        // and looked up among the cards sent to troops.
        NCardInstance select_card = NGuildInven.sm_Instance.Find_CardInst_InSendTroops(
            System.Convert.ToUInt64(NSession.sm_Session.SelectCardGuid));

        if (select_card == null || select_card.m_CardData == null || castleInst == null)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                NUtil.Localize("NotExistCard"),
                this,
                "ClearTroopInGuiList");
            return;
        }

        TroopType sendTroopType = TroopType.Troop_GuildGate;
        // The deck checked is the gate troop given by NConfigManager.LastGuildGate; the same value
        // is cast to NTroopsNo here and to NGuildGate for the formation below.
        NTroopsNo selectTroopsNo = (NTroopsNo)NConfigManager.LastGuildGate;
        List<NCardInstance> cardList = castleInst.TroopDic.GetDeckCardList(sendTroopType, selectTroopsNo);

        NCardInstance findCard = null;
        NCardInstance findDeckCard = null;

        if (cardList != null)
        {
            //중복 선택 검사
            for (int i = 0; i < cardList.Count; i++)
            {
                NCardInstance card = cardList[i];
                if (card == null || card.CardData == null)
                    continue;

                // The chosen card itself is skipped, so its current place in this troop never
                // triggers the group check.
                if (select_card.Card_Seq == card.Card_Seq)
                    continue;

                // 길드 관문은 다른 부대의 영웅 중복해서 넣을 수 있음
                if (card.GetDeckSlotPos(sendTroopType, selectTroopsNo) != m_DeckSlot)
                {
                    //같은 슬롯에 다른 카드가 있는지 확인
                    if (select_card.m_CardData.m_CardGroup == card.m_CardData.m_CardGroup)
                    {
                        // Another card of the same group passes only when its recorded slot and
                        // troop for this troop type are this slot and the selected troop; any
                        // other placement stops with error 001.
                        int orgDeckIndex = card.GetDeckSlotPos(sendTroopType);
                        NTroopsNo orgTroopsNo = card.GetTroopNo(sendTroopType);
                        if (orgDeckIndex != m_DeckSlot || orgTroopsNo != selectTroopsNo)
                        {
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                                string.Format(NUtil.Localize("Message_Hero_Troop_Error_001")),
                                this,
                                "ClearTroopInGuiList");
                            return;
                        }
                    }
                }
            }

            //--- 같은 카드 유무
            findCard = cardList.Find(delegate (NCardInstance card)
            {
                return ((UInt64)card.BaseInfo.card_seq == (UInt64)select_card.BaseInfo.card_seq);
            });

            findDeckCard = cardList.Find(delegate (NCardInstance card)
            {
                return card.BaseInfo.GetDeckSlotPos(sendTroopType, selectTroopsNo) == m_DeckSlot;
            });

            if (findCard != null && findDeckCard != null && findCard.Card_Seq == findDeckCard.Card_Seq)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                    string.Format(NUtil.Localize("Message_Hero_Troop_Error_004")),
                    this,
                    "ClearTroopInGuiList");
                return;
            }
        }

        NSkillData skillData = NDataManager.sm_Instance.FindSkillData(select_card.CardData.m_BaseSkillDataId0);
        if (skillData != null)
        {
            // A troop whose formation reads FormationType_Max is treated as FormationType_32. Each
            // case lists the front slot numbers, e.g. only slot 1 for FormationType_41 and slots 1
            // to 4 for FormationType_14.
            NFormationType formationType = castleInst.GetDeckCampType((NGuildGate)NConfigManager.LastGuildGate);
            if (formationType == NFormationType.FormationType_Max)
                formationType = NFormationType.FormationType_32;

            int[] meleeSlots = null;
            switch (formationType)
            {
                case NFormationType.FormationType_32: meleeSlots = new int[] { 1, 2 }; break;
                case NFormationType.FormationType_23: meleeSlots = new int[] { 1, 2, 3 }; break;
                case NFormationType.FormationType_41: meleeSlots = new int[] { 1 }; break;
                case NFormationType.FormationType_14: meleeSlots = new int[] { 1, 2, 3, 4 }; break;
            }

            // The base skill's targeting is compared with the slot's row. E.g. with
            // FormationType_32 a melee card in slot 3 gets the melee warning and a non-melee card
            // in slot 1 gets the ranged warning. A warning sends only after the player confirms.
            // Without skill data no warning is shown.
            bool bMelee = skillData.m_TargetingType == NTargetingType.Melee;
            bool bMeleeDeckIndex = meleeSlots != null && (Array.FindIndex(meleeSlots, s => s == m_DeckSlot) >= 0);

            bool bMeleeMeleeGap = bMelee && bMeleeDeckIndex == false;
            bool bProjMeleeGap = !bMelee && bMeleeDeckIndex == true;

            if (bMeleeMeleeGap)
            {
                NMessageBoxYesNo.OpenMessageBoxYesNo(
                    NUtil.Localize("Label_Troop_WaringMeele"),
                    new NEventDelegate(this, "_SendTroopsCardChange"));
                return;
            }
            else if (bProjMeleeGap)
            {
                NMessageBoxYesNo.OpenMessageBoxYesNo(
                    NUtil.Localize("Label_Troop_WaringProj"),
                    new NEventDelegate(this, "_SendTroopsCardChange"));
                return;
            }
        }

        _SendTroopsCardChange();
    }

    /// <summary>
    /// Public because the yes/no box calls it by name. The coroutine runs on this component, so
    /// Unity stops it if this object is deactivated or destroyed.
    /// </summary>
    public void _SendTroopsCardChange()
    {
        if (NSession.sm_Session != null)
            StartCoroutine(NSession.sm_Session.Process_GuildTroopIn(m_DeckSlot));
    }
    #endregion
}
